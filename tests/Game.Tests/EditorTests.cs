/*
 * Drives the level editor through its buttons, list rows and input fields and checks the outcome
 * three ways: the JSON the editor would save, the rows of its object list, and which of its parts
 * are shown. Editing writes a level_1.json under Maps and then opens level 1, so a test starts
 * either from no file or from chosen records such as All. Records, Rows, Selected and Active read
 * the state again on every access, so a value kept in a local before a command does not follow
 * later changes. Row labels are compared as the game writes them, index first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The editor open on level 1, saved (or not) with the given pieces.</summary>
public abstract class Editing : Scene
{
    /// <summary>
    /// Path prefix from the host down to the pieces placed in the editor; tests append a clone name
    /// and a child path to click a piece's select button, as in P +
    /// "Edit_Pig(Clone)/ObjIcon/btn_select".
    /// </summary>
    protected const string P = "Edit_MapEditor(Clone)/EditParent/";

    /// <summary>
    /// One piece of every kind, each at a position with x != 0 and turned 0, its keys in the order ToJson writes
    /// them (the arc's size is its sprite's).
    /// </summary>
    protected const string All = """
        {"name":"Edit_Guide","guide":"1"},{"name":"Edit_Length","three":"7.5"},
        {"name":"Edit_Fix03","pos":"10|20","rotate":"0"},{"name":"Edit_Pig","pos":"11|-300","rotate":"0"},
        {"name":"Edit_FallCoin","pos":"12|300","rotate":"0","CoinCount":"12"},
        {"name":"Edit_Rubber","linepos":"5|6","rotate":"0","start":"-100|0","end":"100|0","texture":"Rubber_mid"},
        {"name":"Edit_Antigravity","size":"100|200","pos":"13|14","rotate":"0"},{"name":"Edit_MountPoint","pos":"15|16"},
        {"name":"Edit_Conveyor","friction":"2","size":"300|40","pos":"17|18","rotate":"0"},{"name":"Edit_Rocket","pos":"19|20","rotate":"0"},
        {"name":"Edit_AirFan","area":"200|300","pos":"21|22","rotate":"0"},
        {"name":"Edit_Portal","texture":"Editor_Portal","linepos01":"23|24","linepos02":"25|26","rotate01":"0","rotate02":"0"},
        {"name":"Edit_Prefab","prefab_name":"Box","pos":"27|28","rot":"0"},
        {"name":"Edit_Spine","path":"Spine01","linepos":"29|30","target_pos":"31|32","target_rot":"0"},
        {"name":"Edit_TipsPen","prefab_name":"Pen01"},{"name":"Edit_TipsText","pos":"33|34","prefab_name":"Text01"},
        {"name":"Edit_TipsArc","texture":"curvebig","linepos":"35|36","size":"1|1","rotate":"0"},
        {"name":"Edit_Tips","linepos":"0|0","loop":1,"vec":"0|0|100|0|100|100"},
        {"name":"Edit_NoDraw","size":"50|60","pos":"37|38","rotate":"0"},{"name":"Edit_Image","texture":"component","linepos":"39|40","size":"70|80"},
        {"name":"Edit_Line","texture":"component","type":1,"loop":1,"collider":0,"rigidbody":1,"move":1,"showline":0,"rotate":"0","linewidth":"9","lineradius":"4","linepos":"41|42","vec":"-200|0|200|0"},
        {"name":"Edit_Trajectory","texture":"component","collider":1,"rigidbody":0,"showline":1,"rotate":"0","linewidth":"20","linepos":"43|44","start":"0|0","beziera":"50|50","bezierb":"100|50","end":"150|0"},
        {"name":"Edit_SolidObj","texture":"move","functiontype":4,"type":1,"rigidbody":1,"loop":1,"rot_directio":1,"rot_time":1,"move_speed":3,"vec":"0|0|50|50","size":"100|50","pos":"45|46","rotate":"0"}
        """;

    /// <summary>Saves level 1 with these records (none: no file) and opens it.</summary>
    protected void Open(string records = null)
    {
        // Runs even when no records are given; without the folder, WriteAllText would throw
        // DirectoryNotFoundException.
        Directory.CreateDirectory(Path.Combine(Maps, "MapConfig"));
        // Wraps the records in the same {"root":[...]} shape that Records reads back, so Open(All)
        // can be compared record by record with GetJson.
        if (records != null) File.WriteAllText(Path.Combine(Maps, "MapConfig", "level_1.json"), "{\"root\":[" + records + "]}");
        OpenLevel();
    }

    /// <summary>
    /// Looked up again on every access, by the clone name the editor instance carries.
    /// </summary>
    protected static EditMapEditor Editor { get { return Find<EditMapEditor>("Edit_MapEditor(Clone)"); } }

    /// <summary>The records of the editor's JSON, as a save writes it.</summary>
    protected static List<JsonData> Records { get { return JsonMapper.ToObject(Editor.GetJson())["root"].Cast<JsonData>().ToList(); } }

    /// <summary>
    /// First throws InvalidOperationException when no record has that name; the kind is given
    /// without its Edit_ prefix, as in Piece("Pig").
    /// </summary>
    protected static JsonData Piece(string kind) { return Records.First(r => (string)r["name"] == "Edit_" + kind); }

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips Text components on inactive objects;
    /// the row counts in the tests assume one shown Text per row, in hierarchy order.
    /// </summary>
    protected static string[] Rows { get { return Host.Find("ObjContent").GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); } }

    /// <summary>The list rows shown as selected.</summary>
    protected static string[] Selected { get { return Host.Find("ObjContent").Cast<Transform>().Where(r => r.Find("Select").gameObject.activeSelf).Select(r => r.Find("Name").GetComponent<Text>().text).ToArray(); } }

    /// <summary>Clicks row i of the list as the host clicks a Button (rows are not named apart).</summary>
    protected static void ClickRow(int i)
    {
        // Rows are found by position under ObjContent, so index 0 is the first child; the click
        // goes straight to onClick and skips any interactable check.
        Host.Find("ObjContent").GetChild(i).GetComponent<Button>().onClick.Invoke();
        Player.Step(0.1f);
    }

    /// <summary>Whether the editor's part of this name (inactive ones too) is shown.</summary>
    protected static bool Active(string name) { return Editor.gameObject.FindComponent<RectTransform>(name).gameObject.activeSelf; }
}

public class EditorTests : Editing
{
    [Fact]
    public void LevelWithNoFileStartsWithPigAndCoinPile()
    {
        // With no file the level starts with the pig and the coin pile as rows 0 and 1, the last
        // one selected, and the saved JSON still begins with Edit_Guide and Edit_Length.
        Open();
        Assert.Equal(Common.GetString("@1009", 1), Find<Text>("tx_level").text);
        Assert.Equal(new[] { "0- 存钱罐", "1- 金币堆" }, Rows);
        Assert.Equal(new[] { "1- 金币堆" }, Selected);
        Assert.Equal(new[] { "Edit_Guide", "Edit_Length", "Edit_Pig", "Edit_FallCoin" }, Records.Select(r => (string)r["name"]));
    }

    [Fact]
    public void SavedLevelLoadsEveryPieceGuideAndLength()
    {
        Open(All);
        // Compares the ToJson text of each record, so key order and the type of each value (the
        // string "1" against the number 1) must survive the load and the save.
        Assert.Equal(JsonMapper.ToObject("[" + All + "]").Cast<JsonData>().Select(r => r.ToJson()), Records.Select(r => r.ToJson()));
        Assert.Equal(21, Rows.Length);
        // The guide record's "1" turns tager_guide on, and the length record's "7.5" fills the
        // sStar field.
        Assert.True(Active("tager_guide"));
        Assert.Equal("7.5", Editor.gameObject.FindComponent<InputField>("sStar").text);
    }

    [Theory, InlineData("1", true), InlineData("x", false)]
    public void GuideRecordTurnsGuideOnOnlyForOne(string guide, bool on)
    {
        // Only the exact string "1" turns the guide on; anything else, here "x", loads as off and
        // is saved back as "0".
        Open("{\"name\":\"Edit_Guide\",\"guide\":\"" + guide + "\"}");
        Assert.Equal(on, Active("tager_guide"));
        Assert.Equal(on ? "1" : "0", (string)Records[0]["guide"]);
    }

    [Fact]
    public void AddButtonsAddTheirPiecesEachSelectedAlone()
    {
        Open();
        // Rows 0 and 1 hold the pig and the coin pile, so fixation_i adds row i + 1: fixation_01
        // gives row 2 and fixation_21 gives row 22, each selected alone.
        for (int i = 1; i <= 21; i++)
        {
            Run("click fixation_" + i.ToString("00"));
            Assert.Equal(new[] { i + 1 + "- 固定块" }, Selected);
        }
        // Skip(4) passes over Guide, Length, Pig and FallCoin; each fixation_NN button adds
        // Edit_FixNN in click order.
        Assert.Equal(Enumerable.Range(1, 21).Select(i => "Edit_Fix" + i.ToString("00")), Records.Skip(4).Select(r => (string)r["name"]));
        // btn_other switches tabs; the three other_ buttons then add rows 23 to 25, and only the
        // last one added is selected.
        Run("click btn_other", "click other_05", "click other_06", "click other_10");
        Assert.Equal(new[] { "25- 笔提示" }, Selected);
        Assert.Equal(new[] { "23- 文字提示", "24- 引导提示", "25- 笔提示" }, Rows.Skip(23));
        // Reverse then Take(3) reads the three newest children of EditParent, newest first:
        // other_10 made Edit_TipsPen, other_06 Edit_Tips and other_05 Edit_TipsText.
        Assert.Equal(new[] { "Edit_TipsPen(Clone)", "Edit_Tips(Clone)", "Edit_TipsText(Clone)" }, Host.Find("EditParent").Cast<Transform>().Reverse().Take(3).Select(t => t.name));
    }

    [Fact]
    public void SelectCopyDeleteThroughRowsPiecesAndBackGround()
    {
        Open();
        // fixation_01 adds row 2 and its angle is typed as 45; clicking the pig's select button
        // then selects row 0 alone and shows the pig's Editor_Fixation child.
        Run("click fixation_01", "type lis_Angle 45", "click " + P + "Edit_Pig(Clone)/ObjIcon/btn_select");
        Assert.Equal(new[] { "0- 存钱罐" }, Selected);
        Assert.True(Host.Find(P + "Edit_Pig(Clone)/Editor_Fixation").gameObject.activeSelf);
        // Clicking the background clears the selection; ClickRow(2) then selects the fixed block
        // again through its row.
        Run("click BackGround");
        Assert.Empty(Selected);
        ClickRow(2);
        Assert.Equal(new[] { "2- 固定块" }, Selected);
        // Copy adds row 3 with the same JSON as the source, angle included: Records[4] is the
        // block (after the two settings and the two starting pieces) and Records[5] is its copy.
        Run("click Copy");
        Assert.Equal(new[] { "3- 固定块" }, Selected);
        Assert.Equal(Records[4].ToJson(), Records[5].ToJson());
        Assert.Equal("45", (string)Records[5]["rotate"]);
        // DestroyLine removes the selected copy, leaving the pig, the pile and the original block,
        // so only one Edit_Fix01 clone remains.
        Run("click DestroyLine");
        Assert.Equal(3, Rows.Length);
        Assert.Single(Host.Find("EditParent").Cast<Transform>(), t => t.name == "Edit_Fix01(Clone)");
    }

    [Fact]
    public void NewPieceTakesLastFreeIndexElseCount()
    {
        Open();
        // Trace: the four blocks take rows 2 to 5, and deleting Fix01 and Fix02 frees 2 and 3.
        // Fix05 takes 3, the last free index; Fix06 takes the remaining 2; Fix07 finds no free
        // index and takes the piece count, 6.
        Run("click fixation_01", "click fixation_02", "click fixation_03", "click fixation_04", "click " + P + "Edit_Fix01(Clone)/ObjIcon/btn_select",
            "click DestroyLine", "click " + P + "Edit_Fix02(Clone)/ObjIcon/btn_select", "click DestroyLine", "click fixation_05");
        Assert.Equal(new[] { "3- 固定块" }, Selected);
        Run("click fixation_06");
        Assert.Equal(new[] { "2- 固定块" }, Selected);
        Run("click fixation_07");
        Assert.Equal(new[] { "6- 固定块" }, Selected);
    }

    [Fact]
    public void CopyOfEveryKindWritesTheSameJson()
    {
        Open(All);
        // The true argument also collects Copy buttons on inactive objects, so every placed
        // piece's button is clicked once.
        foreach (Button copy in Host.Find("EditParent").GetComponentsInChildren<Button>(true).Where(b => b.name == "Copy").ToList())
            copy.onClick.Invoke();
        // Skip(2) drops Guide and Length: 21 originals plus 19 copies make 40, because the pig and
        // the coin pile give no copy.
        List<string> json = Records.Skip(2).Select(r => r.ToJson()).ToList();
        Assert.Equal(40, json.Count);
        // Both sides are sorted because the copies need not follow the originals' order, and the
        // pig and the pile are removed from the originals before comparing.
        Assert.Equal(json.Take(21).Where(j => !j.Contains("Edit_Pig") && !j.Contains("Edit_FallCoin")).OrderBy(j => j), json.Skip(21).OrderBy(j => j));
    }

    [Fact]
    public void ListPanelSlidesOutAndBack()
    {
        Open();
        RectTransform panel = Find<RectTransform>("ListPanel");
        // Once slid out, the panel's x equals its own width (a width of 300 puts it at x 300); the
        // 0.4 s wait covers the slide, and a second click brings it back to 0.
        Run("click Btn_ShowPanel", "wait 0.4");
        Assert.Equal(panel.sizeDelta.x, panel.anchoredPosition.x);
        Run("click Btn_ShowPanel", "wait 0.4");
        Assert.Equal(0, panel.anchoredPosition.x);
    }

    [Fact]
    public void LengthPanelSetsLengthSavedAsEditLength()
    {
        Open();
        Run("click Btn_SetLength", "type sStar 12.5");
        // Records[1] is Edit_Length; its three key takes the typed text as written, so 12.5 gives
        // "12.5".
        Assert.Equal("12.5", (string)Records[1]["three"]);
        // Typed text that is not a number is saved as "0".
        Run("type sStar abc");
        Assert.Equal("0", (string)Records[1]["three"]);
        // A second click on Btn_SetLength hides the length panel.
        Run("click Btn_SetLength");
        Assert.False(Active("length"));
    }

    [Fact]
    public void GuideButtonTogglesGuideSavedAsEditGuide()
    {
        Open();
        // Records[0] is Edit_Guide; each click flips it between "1" and "0", and the first click
        // also turns tager_guide on.
        Run("click Btn_Guide");
        Assert.True(Active("tager_guide"));
        Assert.Equal("1", (string)Records[0]["guide"]);
        Run("click Btn_Guide");
        Assert.Equal("0", (string)Records[0]["guide"]);
    }

    [Fact]
    public void TabsSwitchListsAndAdaptiveToggles()
    {
        Open();
        // Each tab shows its own scroll list and hides the other one; the mask that is on belongs
        // to the tab that is not shown.
        Run("click btn_other");
        Assert.True(Active("OtherScroll") && Active("sp_solid_mask") && !Active("sp_other_mask"));
        Assert.False(Active("SolidScroll"));
        Run("click btn_solid");
        Assert.True(Active("SolidScroll") && !Active("sp_solid_mask") && Active("sp_other_mask"));
        Assert.False(Active("OtherScroll"));
        // Btn_Adaptive toggles the Adaptive object; the second check reaches it as a direct child
        // of the editor's parent.
        Run("click Btn_Adaptive");
        Assert.True(Host.Find("Adaptive").gameObject.activeSelf);
        Run("click Btn_Adaptive");
        Assert.False(Host.Find("Edit_MapEditor(Clone)").parent.Find("Adaptive").gameObject.activeSelf);
    }
}
