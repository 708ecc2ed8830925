/*
 * Tests for the editor's piece controls. Each test opens a level, either All or a JSON string of
 * its own, selects a piece by clicking its clone under P, works the panel fields and the drag
 * handles, and then reads the piece's saved JSON back through Piece. Most saved values are
 * strings: V parses "x|y" pairs and F parses single numbers, both in the invariant culture. Drag
 * builds its command from At, so each handle is moved relative to where it stands at that moment.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PieceTests : Editing
{
    /// <summary>
    /// Invariant parsing, so a culture that uses a decimal comma can't misread "2.5" as 25.
    /// </summary>
    static float F(LitJson.JsonData d) { return float.Parse((string)d, CultureInfo.InvariantCulture); }

    static Vector2 V(LitJson.JsonData d)
    {
        // "65|26" gives (65, 26); only the first two fields are read, so longer lists such as vec
        // need their own parsing.
        string[] a = ((string)d).Split('|');
        return new Vector2(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture));
    }

    static Vector2 At(string path) { return Host.Find(path).position; }

    /// <summary>Drags the object at path from where it is to the world point to.</summary>
    static void Drag(string path, Vector2 to)
    {
        Vector2 from = At(path);
        // Invariant formatting keeps '.' as the decimal mark in the command Run parses.
        Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3} {4}", path, from.x, from.y, to.x, to.y));
    }

    /// <summary>
    /// Centre, mirror and angle of the panel and the move, resize and rotate handles, for each kind, as its JSON
    /// keys (null: the kind has no such control).
    /// </summary>
    [Theory]
    [InlineData("Fix03", "ObjIcon/btn_select", "Editor_Fixation", "pos", null, "rotate", "rotate")]
    [InlineData("Rocket", "ObjIcon/btn_select", "Editor_Fixation", "pos", null, "rotate", "rotate")]
    [InlineData("Prefab", "ObjIcon/btn_select", "Editor_Fixation", "pos", null, "rot", "rot")]
    [InlineData("AirFan", "ObjIcon/btn_select", "Editor_Fixation", "pos", null, "rotate", "rotate")]
    [InlineData("Antigravity", "ObjIcon/btn_select", "Editor_Fixation", "pos", "size", "rotate", "rotate")]
    [InlineData("NoDraw", "ObjIcon/btn_select", "Editor_Fixation", "pos", "size", "rotate", "rotate")]
    [InlineData("Conveyor", "ObjIcon/btn_select", "Editor_Fixation", "pos", "size", "rotate", "rotate")]
    [InlineData("MountPoint", "ObjIcon/btn_select", "Editor_Fixation", "pos", null, null, null)]
    [InlineData("Portal", "Portal_01", "Editor_Fixation", "linepos01", null, "rotate01", "rotate01")]
    [InlineData("Spine", "ObjIcon/btn_select", "Editor_Fixation", "linepos", null, "target_rot", null)]
    [InlineData("Image", "ObjIcon/btn_select", "Editor_Fixation", "linepos", "size", null, null)]
    [InlineData("TipsArc", "ObjIcon", "Editor_Fixation", "linepos", "size", "rotate", "rotate")]
    [InlineData("Line", "Line/btn_select", "Editor_Fixation", "linepos", null, "rotate", "rotate")]
    [InlineData("Trajectory", "Line/btn_select", "Editor_Fixation", "linepos", null, "rotate", "rotate")]
    [InlineData("SolidObj", "ObjIcon/btn_select", "Editor/Editor_Fixation", "pos", "size", "rotate", "rotate")]
    [InlineData("Rubber", "Line/select", null, "linepos", null, "rotate", null)]
    [InlineData("TipsText", "selectmask", null, "pos", null, null, null)]
    public void PanelAndHandlesChangePieceAndJson(string kind, string select, string fix, string pos, string size, string angle, string turn)
    {
        Open(All);
        // p is the piece's clone path and f the path of its handle group; f is only used when fix
        // isn't null.
        string p = P + "Edit_" + kind + "(Clone)/", f = p + fix + "/";
        Run("click " + p + select);
        Vector2 v = V(Piece(kind)[pos]);
        Run("click lis_Mirror");
        // Mirror negates x and keeps y.
        Assert.Equal(new Vector2(-v.x, v.y), V(Piece(kind)[pos]));
        Run("click lis_Centered");
        // Centring puts x at 0, which gives the handle steps below a known start.
        Assert.Equal(new Vector2(0, v.y), V(Piece(kind)[pos]));
        if (fix != null)
        {
            Drag(f + "fix_move", At(f + "fix_move") + new Vector2(40, 0));
            // From x = 0, moving the handle 40 to the right stores x = 40.
            Assert.Equal(new Vector2(40, v.y), V(Piece(kind)[pos]));
        }
        if (size != null)
        {
            Vector2 s = V(Piece(kind)[size]);
            Drag(f + "fix_size", At(f + "fix_size") + new Vector2(20, 10));
            // The size grows by twice the drag: a drag of (20, 10) adds (40, 20).
            Assert.Equal(s + new Vector2(40, 20), V(Piece(kind)[size]));
        }
        if (turn != null)
        {
            // The handle is dropped 60 units left of the handle group's centre, which gives an
            // angle of 90 degrees (checked to two decimal places).
            Drag(f + "fix_rotate", At(p + fix) + new Vector2(-60, 0));
            Assert.Equal(90, F(Piece(kind)[turn]), 2);
        }
        if (angle != null)
        {
            // Typed after the rotate drag, so the typed angle is the last value written and is
            // what gets checked.
            Run("type lis_Angle 30");
            Assert.Equal("30", (string)Piece(kind)[angle]);
        }
    }

    [Theory, InlineData("Conveyor", "friction", "2.5", "2.5"), InlineData("FallCoin", "CoinCount", "7.9", "7")]
    public void SecondInputSetsFrictionOrCoinCount(string kind, string key, string typed, string kept)
    {
        Open(All);
        Run("click " + P + "Edit_" + kind + "(Clone)/ObjIcon/btn_select", "type lis_Input02 " + typed);
        // Friction keeps the decimal; the coin count drops the fraction, so 7.9 becomes 7, and the
        // field shows the stored value too.
        Assert.Equal(kept, (string)Piece(kind)[key]);
        Assert.Equal(kept, Find<InputField>("lis_Input02").text);
    }

    [Theory]
    [InlineData("AirFan", "ObjIcon/Editor_Fixation_01/fix_size", 20, 10, "area", "240|320")]
    [InlineData("Portal", "Editor_Fixation_01/fix_move", 40, 0, "linepos02", "65|26")]
    [InlineData("Spine", "Editor_Fixation_01/fix_move", 40, 0, "target_pos", "71|32")]
    public void SecondHandlesSetAreaGateOrTarget(string kind, string handle, float dx, float dy, string key, string json)
    {
        Open(All);
        string p = P + "Edit_" + kind + "(Clone)/";
        // A Portal's second gate is chosen by clicking Portal_02; the other kinds are selected
        // through their icon.
        Run("click " + p + (kind == "Portal" ? "Portal_02" : "ObjIcon/btn_select"));
        Drag(p + handle, At(p + handle) + new Vector2(dx, dy));
        Assert.Equal(json, (string)Piece(kind)[key]);
    }

    [Fact]
    public void SolidShapeAndRotationControls()
    {
        Open("{\"name\":\"Edit_SolidObj\",\"type\":0,\"functiontype\":3,\"size\":\"100|100\",\"pos\":\"0|0\"}");
        string f = P + "Edit_SolidObj(Clone)/Editor/Editor_Fixation/fix_size";
        // Functiontype 3 gives the "rotate" texture and shows the SetRotate panel.
        Assert.Equal("rotate", (string)Piece("SolidObj")["texture"]);
        Assert.NotNull(GameObject.Find("SetRotate"));
        Drag(f, At(f) + new Vector2(20, 10));
        Run("type lis_Time 2.5", "click lis_Direction", "click lis_Direction");
        // Type 0 keeps both sides equal, so a drag of (20, 10) turns 100|100 into 140|140, not
        // 140|120.
        Assert.Equal("140|140", (string)Piece("SolidObj")["size"]);
        Assert.Equal(2.5, (double)Piece("SolidObj")["rot_time"]);
        // Each click on Direction flips it, so two clicks leave 0 and a third gives 1.
        Assert.Equal(0, (int)Piece("SolidObj")["rot_directio"]);
        Run("click lis_Direction");
        Assert.Equal(1, (int)Piece("SolidObj")["rot_directio"]);
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // rot_time is stored as a number, so reading it under a culture that uses a decimal comma
        // still gives 2.5.
        try { Assert.Equal(2.5, (double)Piece("SolidObj")["rot_time"]); } finally { CultureInfo.CurrentCulture = culture; }
        Find<EditSolidObj>(P + "Edit_SolidObj(Clone)").SetTypeAndAttribute(EditSolidObj.ObjType.Rectangle, EditSolidObj.AttributeType.Gravity);
        // Deselecting and selecting again reloads the panel from the changed piece; only one piece
        // is selected afterwards.
        Run("click BackGround", "click " + P + "Edit_SolidObj(Clone)/ObjIcon/btn_select");
        Assert.Single(Selected);
        Assert.Equal("gravity", (string)Piece("SolidObj")["texture"]);
        Assert.Equal(1, (int)Piece("SolidObj")["type"]);
    }

    [Fact]
    public void SolidMoveSpeedAndPath()
    {
        Open(All);
        string pt = P + "Edit_SolidObj(Clone)/Edit_Tips(Clone)/tips_points/tips_point1";
        Run("type lis_Speed 4");
        Drag(pt, new Vector2(60, 70));
        Assert.Equal(4, (int)Piece("SolidObj")["move_speed"]);
        // The first path point stays at the origin; only point 1 moves, to (60, 70).
        Assert.Equal("0|0|60|70", (string)Piece("SolidObj")["vec"]);
        Assert.NotNull(GameObject.Find("SetMove"));
    }

    [Fact]
    public void RubberEndsMoveAndRotation()
    {
        Open(All);
        string p = P + "Edit_Rubber(Clone)/";
        Run("click " + p + "Line/select");
        // Selecting the rubber puts its Move point on the line's position.
        Assert.Equal(At(p + "Line"), At(p + "EditorPoint/Move"));
        Drag(p + "Line/Editor/Right", At(p + "Line/Editor/Right") + new Vector2(50, 0));
        Drag(p + "Line/Editor/Left", At(p + "Line/Editor/Left") + new Vector2(-50, 30));
        Drag(p + "EditorPoint/Move", At(p + "EditorPoint/Move") + new Vector2(25, 34));
        // The drag goes from (130, 40), 100 to the right of linepos (30, 40), past the 45-degree
        // point to (30, 140), 100 above it: a quarter turn, saved as rotate "90".
        Run("drag " + p + "Line/Editor/Rotate 130 40 100.7107 110.7107 30 140");
        // Start and end stay mirror images of each other about linepos, whichever end was dragged.
        Assert.Equal("{\"name\":\"Edit_Rubber\",\"linepos\":\"30|40\",\"rotate\":\"90\",\"start\":\"-150|0\",\"end\":\"150|0\",\"texture\":\"Rubber_mid\"}",
            Piece("Rubber").ToJson());
        Assert.Equal("90", Find<InputField>("lis_Angle").text);
        Run("type lis_Angle 0", "drag " + p + "Line/Editor/Rotate 130 40 30 140 100.7107 110.7107");
        // After typing 0, a drag ending at the 45-degree point gives 45, so the angle follows
        // where the pointer ends, not the typed value.
        Assert.Equal(45, F(Piece("Rubber")["rotate"]), 2);
    }

    [Fact]
    public void GuideTipPointsAddRemoveDragCentreMirror()
    {
        Open(All);
        string p = P + "Edit_Tips(Clone)/";
        Run("click " + p + "tips_select", "click tips_add");
        // Adding a point gives a path of four points, (0,0), (100,0), (100,100) and (200,100).
        Assert.Equal("0|0|100|0|100|100|200|100", (string)Piece("Tips")["vec"]);
        Run("click tips_remove", "click tips_remove", "click tips_remove");
        Drag(p + "tips_points/tips_point1", new Vector2(100, 50));
        Run("click lis_Centered", "click lis_Mirror");
        // Three removals leave two points, (0,0) and (100,50); centring moves them to (-50,0) and
        // (50,50), and mirroring gives (50,0) and (-50,50).
        Assert.Equal("50|0|-50|50", (string)Piece("Tips")["vec"]);
        Assert.Equal(1, (int)Piece("Tips")["loop"]);
    }

    [Fact]
    public void TrajectoryPointsDragged()
    {
        Open(All);
        string p = P + "Edit_Trajectory(Clone)/Line/EditorPoint/beziera";
        Run("click " + P + "Edit_Trajectory(Clone)/Line/btn_select");
        Drag(p, At(p) + new Vector2(0, 50));
        Assert.Equal("50|100", (string)Piece("Trajectory")["beziera"]);
    }

    [Theory, InlineData("TipsPen", "other_10", "Pen01"), InlineData("TipsText", "other_05", "Text01")]
    public void TipChooserAndNameField(string kind, string button, string prefab)
    {
        Open();
        string p = P + "Edit_" + kind + "(Clone)/";
        Run("click btn_other", "click " + button);
        // An unknown prefab name is refused with the logged error checked here.
        Assert.Contains("没有这个物体的预制", MapListTests.Errors(() => Run("type PrefabName Nope")));
        // Picking the first entry closes the chooser, puts the chosen prefab under the tip and
        // saves its name.
        Run("click " + p + "Editor_Prefab/TrackContent/0");
        Assert.False(Host.Find(p + "Editor_Prefab").gameObject.activeSelf);
        Assert.NotNull(Host.Find(p + prefab + "(Clone)"));
        Assert.Equal(prefab, (string)Piece(kind)["prefab_name"]);
    }

    [Fact]
    public void TextTipWithNoPrefabMirrorsAndSaves()
    {
        Open();
        Run("click btn_other", "click other_05");
        Drag(P + "Edit_TipsText(Clone)/dragmask", new Vector2(30, 20));
        // A text tip with no prefab chosen still mirrors without logging an error; (30, 20)
        // becomes (-30, 20).
        Assert.Empty(MapListTests.Errors(() => Run("click lis_Mirror")));
        Assert.Equal("-30|20", (string)Piece("TipsText")["pos"]);
    }

    [Fact]
    public void TextTipDragMovesText()
    {
        Open(All);
        Run("click " + P + "Edit_TipsText(Clone)/selectmask");
        Drag(P + "Edit_TipsText(Clone)/dragmask", new Vector2(53, 44));
        Assert.Equal("53|44", (string)Piece("TipsText")["pos"]);
    }

    [Fact]
    public void TipsArcTakesItsTextureAndKeepsItsSavedSize()
    {
        Open("{\"name\":\"Edit_TipsArc\",\"texture\":\"curvebig\",\"linepos\":\"1|2\",\"size\":\"10|10\",\"rotate\":\"0\"}");
        // The saved texture and size are kept on load and not replaced by the kind's defaults.
        Assert.Equal("curvebig", (string)Piece("TipsArc")["texture"]);
        Assert.Equal("10|10", (string)Piece("TipsArc")["size"]);
    }

    [Fact]
    public void PrefabNameFieldSwapsScenePrefab()
    {
        Open(All);
        string p = P + "Edit_Prefab(Clone)/ObjIcon/";
        Run("click " + p + "btn_select");
        Assert.Contains("没有这个物体的预制", MapListTests.Errors(() => Run("type PrefabName Nope")));
        Assert.Null(Host.Find(p.TrimEnd('/')).Find("P_Box(Clone)"));
        // The unknown name is still saved, even though no prefab is shown for it.
        Assert.Equal("Nope", (string)Piece("Prefab")["prefab_name"]);
        Run("type PrefabName Box");
        Assert.NotNull(Host.Find(p + "P_Box(Clone)"));
        Assert.Equal("Box", (string)Piece("Prefab")["prefab_name"]);
    }
}
