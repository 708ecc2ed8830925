/*
 * Edits an air-fan element in the map editor, made of a movable, rotatable icon and a resizable
 * area. Awake wires a select button, two EditFixation drag handles and an EditorLis panel. The
 * first handle drives the icon's position and angle, and the second drives the area's size.
 * Centering, mirroring, angle entry and loading each re-seed the first handle through SetSizeStart
 * so it matches the icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditAirFan :MonoBehaviour {

	public ED_Void EveneBtnSelect;

	private RectTransform ObjIcon;
	private RectTransform ObjArea;
	private LineRenderer Line_Track;

	private EditFixation Editor_Fixation;
	private EditFixation Editor_Fixation_01;

	private BoxCollider2D sBoxCollider2D;
	private EditorLis sEditorLis;
	private bool isSelect = true;
	
	/// <summary>
	/// Shows or hides the area, the panel and both handles together; this needs Awake to have run,
	/// since the setter uses fields that InitUI fills.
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

			ObjArea.gameObject.SetActive(isSelect);
			sEditorLis.gameObject.SetActive(isSelect);
			Editor_Fixation_01.gameObject.SetActive(isSelect);
			Editor_Fixation.gameObject.SetActive(isSelect);
		}
	}
	private void Awake() {
		InitUI();
	}

	
	private void InitUI()
	{
		ObjIcon = WJUtils.FindComponent<RectTransform>(gameObject, "ObjIcon");
		ObjArea = WJUtils.FindComponent<RectTransform>(gameObject, "area");

		// The Button is added to the btn_select child at runtime, and its clicks are forwarded
		// through EveneBtnSelect.
		Button Btn_select = WJUtils.FindComponent<RectTransform>(gameObject, "btn_select").gameObject.AddComponent<Button>();
		Btn_select.onClick.AddListener(OnClickSelect);
		
		Editor_Fixation = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation");
		Editor_Fixation.Event_DragSize += OnChangeSize;

		Editor_Fixation_01 = WJUtils.FindComponent<EditFixation>(gameObject, "Editor_Fixation_01");
		Editor_Fixation_01.Event_DragSize += OnChangeSize_01;

		sEditorLis = PanelManager.Create<EditorLis>("UI/Prefab/Edit/EditorLis", gameObject, (panel) =>
		{
			panel.EditorTypr = EditMapEditor.TagerType.AirFan;
			panel.ED_Centered += OnClickCentered;
			panel.ED_Mirroring += OnClickMirroring;
			panel.ED_ChangeRectObj_01 += OnChangeAngles01;
		});
		
	}

	#region  控制


	private void OnClickCentered()
	{
		// Only x is reset, so an icon at (40, 25) moves to (0, 25), and the handle is then
		// re-seeded with that pose.
		ObjIcon.anchoredPosition = new Vector2(0, ObjIcon.anchoredPosition.y);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

	}

	private void OnClickMirroring()
	{
		// Mirrors across the vertical axis: an x of 35 becomes -35 and y is unchanged.
		ObjIcon.anchoredPosition = new Vector2( ObjIcon.anchoredPosition.x *-1, ObjIcon.anchoredPosition.y);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);

	}

	private void OnChangeAngles01(float angles)
	{
		ObjIcon.localEulerAngles = new Vector3(0, 0, angles);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, angles);
		
	}
	
	/// <summary>
	/// The icon takes the dragged position and angle but not the size argument, and the panel's
	/// angle field is updated to match.
	/// </summary>
	void OnChangeSize(Vector2 p1, Vector2 p2, float p3)
	{
		ObjIcon.anchoredPosition = p1;
		ObjIcon.localEulerAngles = new Vector3(0, 0,p3);

		sEditorLis.ChangeInput01(p3);
	}

	void OnChangeSize_01(Vector2 p1, Vector2 p2, float p3)
	{
		ObjArea.sizeDelta = p2;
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
		// Area and pos are stored as "x|y" text, so "120|80" gives 120 and 80.
		string[] str_Area = Json_LineData["area"].ToString().Split('|');
		string[] str_Pos = Json_LineData["pos"].ToString().Split('|');

		float float_angles = float.Parse(Json_LineData["rotate"].ToString());
		
		ObjArea.sizeDelta = new Vector2(float.Parse(str_Area[0]),float.Parse(str_Area[1]));
		
		ObjIcon.anchoredPosition = new Vector2(float.Parse(str_Pos[0]),float.Parse(str_Pos[1]));
		ObjIcon.localEulerAngles = new Vector3(0, 0, float_angles);
		Editor_Fixation.SetSizeStart(ObjIcon.anchoredPosition, ObjIcon.sizeDelta, ObjIcon.localEulerAngles.z);
		
		sEditorLis.ChangeInput01(ObjIcon.localEulerAngles.z);
		// This call comes after the area size is set, so the second handle starts from the loaded
		// size with zero rotation.
		Editor_Fixation_01.SetSizeStart(ObjArea.anchoredPosition, ObjArea.sizeDelta, 0);
	}

	public string ToJson()
	{
		// The result has no enclosing braces, and its keys match the ones LoadJson reads.
		string json = "\"name\":\"Edit_AirFan\",";
		json += "\"area\":\"" + ObjArea.sizeDelta.x + "|" + ObjArea.sizeDelta.y +"\",";
		json += "\"pos\":\"" + ObjIcon.anchoredPosition.x + "|" + ObjIcon.anchoredPosition.y +"\",";
		json += "\"rotate\":\"" + ObjIcon.localEulerAngles.z +"\"";
		return json;
	}

	#endregion
}
