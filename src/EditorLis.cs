using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Side panel of an editable piece: centre and mirror buttons, the angle input, a second input
/// (friction of a conveyor, coin count of a coin pile), and the sections "SetRotate" (rotation
/// time and direction) and "SetMove" (move speed), which start hidden and which the solid piece
/// shows itself. The inputs raise their events when an edit ends; the Change/Update methods only
/// show a value. It also holds the piece's "DestroyLine" and "Copy" buttons, which the map editor
/// wires.
/// </summary>
public class EditorLis : EffectWidget
{
    public event ED_Void ED_Centered;
    public event ED_Void ED_Mirroring;
    public event ED_1Param<float> ED_ChangeRectObj_01;
    public event ED_1Param<float> ED_ChangeRectObj_02;
    public event ED_1Param<float> ED_ChangeTime;
    public event ED_1Param<float> ED_ChangedSpeed;
    public event ED_Void_I ED_ChangeDirection;

    InputField lis_Angle;
    InputField lis_Input02;
    InputField lis_Time;
    InputField lis_Speed;
    Text lis_DirectionLabel;
    int mDirection;

    /// <summary>Only the conveyor and the coin pile show the second input.</summary>
    public EditMapEditor.TagerType EditorTypr
    {
        set
        {
            lis_Input02.gameObject.SetActive(value == EditMapEditor.TagerType.Conveyor || value == EditMapEditor.TagerType.FallCoin);
        }
    }

    #region -- 创建 --
    protected override void SuperOnAwake()
    {
        base.SuperOnAwake();
        WJUtils.FindComponent<Button>(gameObject, "lis_Centered").onClick.AddListener(() => { if (ED_Centered != null) ED_Centered(); });
        WJUtils.FindComponent<Button>(gameObject, "lis_Mirror").onClick.AddListener(() => { if (ED_Mirroring != null) ED_Mirroring(); });
        WJUtils.FindComponent<Button>(gameObject, "lis_Direction").onClick.AddListener(OnClickDirection);
        lis_DirectionLabel = WJUtils.FindComponent<Text>(gameObject, "lis_DirectionLabel");

        lis_Angle = WJUtils.FindComponent<InputField>(gameObject, "lis_Angle");
        lis_Angle.onEndEdit.AddListener((s) => { if (ED_ChangeRectObj_01 != null) ED_ChangeRectObj_01(ToFloat(s)); });
        lis_Input02 = WJUtils.FindComponent<InputField>(gameObject, "lis_Input02");
        lis_Input02.onEndEdit.AddListener((s) => { if (ED_ChangeRectObj_02 != null) ED_ChangeRectObj_02(ToFloat(s)); });
        lis_Time = WJUtils.FindComponent<InputField>(gameObject, "lis_Time");
        lis_Time.onEndEdit.AddListener((s) => { if (ED_ChangeTime != null) ED_ChangeTime(ToFloat(s)); });
        lis_Speed = WJUtils.FindComponent<InputField>(gameObject, "lis_Speed");
        lis_Speed.onEndEdit.AddListener((s) => { if (ED_ChangedSpeed != null) ED_ChangedSpeed(ToFloat(s)); });
    }

    /// <summary>Text that is not a number counts as 0.</summary>
    float ToFloat(string s)
    {
        float value;
        float.TryParse(s, out value);
        return value;
    }
    #endregion

    #region -- 旋转方向 --
    /// <summary>Cycles the direction 1, -1, 0 and back to 1.</summary>
    void OnClickDirection()
    {
        UpdateLabelDirection((mDirection == 1 ? -1 : mDirection == -1 ? 0 : 1) + string.Empty);
        if (ED_ChangeDirection != null)
            ED_ChangeDirection(mDirection);
    }
    #endregion

    #region -- 显示 --
    public void ChangeInput01(float value)
    {
        lis_Angle.text = value + string.Empty;
    }

    public void ChangeInput02(float value)
    {
        lis_Input02.text = value + string.Empty;
    }

    public void UpdateLabelDirection(string direction)
    {
        mDirection = int.Parse(direction);
        lis_DirectionLabel.text = direction;
    }

    public void UpdateLabelTime(string time)
    {
        lis_Time.text = time;
    }

    public void UpdateLabelSpeed(string speed)
    {
        lis_Speed.text = speed;
    }
    #endregion
}
