using LitJson;

/// <summary>
/// Level-editor item for the coin pile. EditMapEditor adds it to the Edit_FallCoin prefab; a new
/// level saves it at once, so it starts from the prefab's layout and CoinCount 50. The panel's
/// second input sets the coin count, as it sets a conveyor's friction.
/// </summary>
public class EditFallCoin : EditFix
{
    private int CoinCount = 50;

    protected override void Awake()
    {
        Sname = "Edit_FallCoin";
        mTagerType = EditMapEditor.TagerType.FallCoin;
        base.Awake();
        sEditorLis.ED_ChangeRectObj_02 += OnChangeCoinCount;
        sEditorLis.ChangeInput02(CoinCount);
    }

    /// <summary>
    /// The second input carries the coin count; a fraction is cut off and the panel shows the
    /// whole number kept.
    /// </summary>
    private void OnChangeCoinCount(float count)
    {
        CoinCount = (int)count;
        sEditorLis.ChangeInput02(CoinCount);
    }

    public override void LoadJson(JsonData Json_LineData)
    {
        base.LoadJson(Json_LineData);
        CoinCount = int.Parse(Json_LineData["CoinCount"].ToString());
        sEditorLis.ChangeInput02(CoinCount);
    }

    public override string ToJson()
    {
        return base.ToJson() + ",\"CoinCount\":\"" + CoinCount + "\"";
    }
}
