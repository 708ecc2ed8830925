/*
 * The select button only raises EveneBtnSelect. The panel's centre and mirror buttons move ObjIcon
 * and then reset the handles to its position and size at angle 0. Handle drags flow back into the
 * icon's position and size. LoadJson reads "texture", "linepos" and "size" as "x|y" pairs, and
 * ToJson writes the same keys under the name Edit_Image.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Level-editor item for a plain image: moved and resized by its handles; it has no angle. The
/// texture has no control here: it is kept from LoadJson and written back.
/// </summary>
public class EditImage : MonoBehaviour
{
    public ED_Void EveneBtnSelect;

    private RectTransform ObjIcon;
    private EditFixation Editor_Fixation;
    private EditorLis sEditorLis;

    private string TextureName = string.Empty;

    public bool IsSelect
    {
        set
        {
            sEditorLis.gameObject.SetActive(value);
            Editor_Fixation.gameObject.SetActive(value);
        }
    }

    private void Awake()
    {
        InitUI();
    }

    #region 初始化UI,点击选中
    private void InitUI()
    {
        ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
        WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>().onClick.AddListener(OnClickSelect);

        Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
        Editor_Fixation.Event_DragSize += OnChangeSize;

        sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (EditorLis panel) =>
        {
            // Only centring and mirroring are wired; the panel's angle input is not subscribed for
            // this item.
            panel.EditorTypr = EditMapEditor.TagerType.Image;
            panel.ED_Centered += OnClickCentered;
            panel.ED_Mirroring += OnClickMirroring;
        });
    }

    private void OnClickSelect()
    {
        EveneBtnSelect?.Invoke();
    }
    #endregion

    #region 控制
    private void OnClickCentered()
    {
        ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
        // Angle 0 is passed so the handle frame stays upright whatever the icon's rotation.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, 0);
    }

    private void OnClickMirroring()
    {
        ObjIcon.anchoredPosition = new Vector2(ObjIcon.anchoredPosition.x * -1, ObjIcon.anchoredPosition.y);
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, 0);
    }

    private void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
    {
        // The angle p3 is dropped, so a rotate-handle drag turns only the handle frame and leaves
        // the icon upright.
        ObjIcon.anchoredPosition = p1;
        // Unlike EditFix, this item takes the dragged size. EditFixation sets it to twice the size
        // handle's offset from the centre, so a handle at (60, 40) gives 120 x 80.
        ObjIcon.sizeDelta = p2;
    }
    #endregion

    #region 数据部分
    public void LoadJson(JsonData Json_LineData)
    {
        TextureName = Json_LineData["texture"].ToString();
        string[] linepos = Json_LineData["linepos"].ToString().Split('|');
        string[] size = Json_LineData["size"].ToString().Split('|');

        ObjIcon.anchoredPosition = new Vector2(float.Parse(linepos[0]), float.Parse(linepos[1]));
        ObjIcon.sizeDelta = new Vector2(float.Parse(size[0]), float.Parse(size[1]));
        // Puts the handles on the loaded layout; no panel input is updated, since this item has no
        // angle.
        Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, 0);
    }

    public string ToJson()
    {
        string json = "\"name\":\"Edit_Image\",";
        json += "\"texture\":\"" + TextureName + "\",";
        json += "\"linepos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y + "\",";
        // Size is written in the same "w|h" form that LoadJson splits, so LoadJson can read back
        // what this writes.
        json += "\"size\":\"" + ObjIcon.sizeDelta.x + "|" + ObjIcon.sizeDelta.y + "\"";
        return json;
    }
    #endregion
}
