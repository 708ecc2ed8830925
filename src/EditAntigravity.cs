/*
 * Edits an antigravity element made of one icon, whose position, size and rotation are set by a
 * single EditFixation drag handle, plus an EditorLis panel for centering, mirroring and angle
 * entry. Panel actions change the icon and then re-seed the handle through SetSizeStart so it
 * matches. Handle drags write back to the icon and to the panel's angle field. LoadJson and ToJson
 * use the keys size, pos and rotate.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditAntigravity : MonoBehaviour {

	public ED_Void EveneBtnSelect;
	
	private RectTransform ObjIcon;
	private LineRenderer Line_Track;
	
	private EditFixation Editor_Fixation;

	private BoxCollider2D sBoxCollider2D;
	private EditorLis sEditorLis;
	private bool isSelect = true;
	
	/// <summary>
	/// Toggles only the handle and the panel, while the icon stays visible; this needs Awake to
	/// have run first.
	/// </summary>
	public bool IsSelect
	{
		get
		{
			return isSelect;
		}
		set
		{
			isSelect = value;
			Editor_Fixation.gameObject.SetActive(isSelect);
			sEditorLis.gameObject.SetActive(isSelect);
		}
	}

	private void Awake() {
		InitUI();
	}

	
	private void InitUI()
	{
		ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
		sBoxCollider2D = WJUtils.FindComponent<BoxCollider2D>(gameObject, "ObjIcon");
		Line_Track = WJUtils.FindComponent<LineRenderer>(gameObject, "Line_Track");
		Button Btn_select = WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>();
		Btn_select.onClick.AddListener(OnClickSelect);
		
		Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
		Editor_Fixation.Event_DragSize += OnChangeSize;

		sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
		{
			panel.EditorTypr = EditMapEditor.TagerType.Antigravity;
			panel.ED_Centered += OnClickCentered;
			panel.ED_Mirroring += OnClickMirroring;
			panel.ED_ChangeRectObj_01 += OnChangeAngles01;
		});
		
	}

	#region  控制


	private void OnClickCentered()
	{
		// Keeps y, so (40, 25) becomes (0, 25), then re-seeds the handle with the new pose.
		ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

	}

	private void OnClickMirroring()
	{
		ObjIcon.anchoredPosition = new Vector2( ObjIcon.anchoredPosition.x *-1, ObjIcon.anchoredPosition.y);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

	}

	private void OnChangeAngles01(float angles)
	{
		ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
		
	}
	
	/// <summary>
	/// Here the drag also resizes the icon, which takes all three values from the handle.
	/// </summary>
	void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
	{
		ObjIcon.anchoredPosition = p1;
		ObjIcon.sizeDelta = p2;
		ObjIcon.localEulerAngles = new Vector3(0, 0,p3);
		
		sEditorLis.ChangeInput01(p3);
	}
	
	
	void OnClickSelect()
	{
		if (EveneBtnSelect != null)
			EveneBtnSelect();
	}
	#endregion

	#region 数据部分

	public void LoadJson(LitJson.JsonData Json_LineData)
	{
		// Size and pos are "x|y" text split on the bar; for example, "64|32" gives a width of 64
		// and a height of 32.
		string[] str_Size = Json_LineData["size"].ToString().Split('|');
		string[] str_Pos = Json_LineData["pos"].ToString().Split('|');

		float float_angles = float.Parse(Json_LineData["rotate"].ToString());

		ObjIcon.anchoredPosition = new Vector2(float.Parse(str_Pos[0]),float.Parse(str_Pos[1]));
		ObjIcon.sizeDelta = new Vector2(float.Parse(str_Size[0]),float.Parse(str_Size[1]));
		ObjIcon.localEulerAngles = new Vector3(0, 0, float_angles);

		// The handle is seeded only after position, size and angle are all applied, so it starts
		// from the loaded pose.
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

		sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
	}

	public string ToJson()
	{
		// The output is a fragment with no braces, whose keys match LoadJson, and every value,
		// rotate included, is written as a quoted string.
		string json = "\"name\":\"Edit_Antigravity\",";
		json += "\"size\":\"" + ObjIcon.sizeDelta.x + "|" + ObjIcon.sizeDelta.y +"\",";
		json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y +"\",";
		json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z +"\"";
		return json;
	}

	#endregion
}
