/*
 * Builds level 1 from JSON strings and checks the preview mode the editor starts from it. Level
 * writes each piece with ' in place of ", so pieces fit in C# strings, and Save joins them into
 * the root array of MapConfig/level_1.json. Preview saves, opens the level and clicks Btn_Preview.
 * The tests then check how pieces are built, that their physics waits for the first drawn stroke,
 * which strokes are allowed, the coin pile's timing, and what saving and closing write to disk.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A scene whose level 1 is saved with the given pieces (JSON written with ' for ").</summary>
public abstract class Level : Scene
{
    protected const string Pig = "{'name':'Edit_Pig','pos':'0|-300','rotate':'0'}";

    protected static string Coins(int n) { return "{'name':'Edit_FallCoin','pos':'0|300','rotate':'0','CoinCount':'" + n + "'}"; }

    protected static string Fix(string n, string pos = "0|0") { return "{'name':'Edit_Fix" + n + "','pos':'" + pos + "','rotate':'30'}"; }

    /// <summary>A solid of functiontype f, type t (0 circle, 1 rectangle), turning d at rot_time r, moving at speed s along vec.</summary>
    protected static string Solid(int f, int t = 1, int d = 0, int r = 0, int s = 0, string vec = "")
    {
        // Numeric fields are left unquoted, so they are stored as JSON numbers; vec is a quoted,
        // '|'-separated list and is empty by default.
        return "{'name':'Edit_SolidObj','texture':'t','size':'50|50','pos':'0|0','rotate':'0','functiontype':" + f + ",'type':" + t
            + ",'loop':0,'rot_directio':" + d + ",'rot_time':" + r + ",'move_speed':" + s + ",'vec':'" + vec + "'}";
    }

    protected void Save(params string[] pieces)
    {
        string dir = Path.Combine(Maps, "MapConfig");
        Directory.CreateDirectory(dir);
        // Every ' is replaced, so a piece value can't contain an apostrophe. For example,
        // Save(Pig) writes {"root":[{"name":"Edit_Pig",...}]}.
        File.WriteAllText(Path.Combine(dir, "level_1.json"), ("{'root':[" + string.Join(",", pieces) + "]}").Replace('\'', '"'));
    }

    /// <summary>Saves the level, opens it in the editor and clicks Btn_Preview.</summary>
    protected void Preview(params string[] pieces)
    {
        Save(pieces);
        OpenLevel();
        Run("click Btn_Preview");
    }

    /// <summary>One stroke of two 50-long segments on the draw panel.</summary>
    protected static void Draw() { Run("drag DrawLinePanel(Clone) 0 0 30 40 60 80"); }

    protected static Transform Part(string piece, string path = "ObjIcon") { return Host.Find(piece).Find(path); }

    protected static T Part<T>(string piece, string path = "ObjIcon") { return Part(piece, path).GetComponent<T>(); }

    protected static Transform Canvas { get { return GameObject.Find("Canvas").transform; } }

    protected static Rigidbody2D DrawnLine { get { return Part<Rigidbody2D>("DrawLinePanel(Clone)", "DrawLine(Clone)"); } }
}

public class PreviewTests : Level
{
    [Theory, InlineData(true), InlineData(false)]
    public void PreviewBuildsSavedPiecesAndEndRestoresEditor(bool adaptive)
    {
        Save(Fix("01", "100|50"), "{'name':'Edit_Tips','linepos':'0|0','loop':0,'vec':'0|0|100|0'}");
        OpenLevel();
        GameObject editor = Host.Find("Edit_MapEditor(Clone)").gameObject, adapt = Canvas.Find("Adaptive").gameObject;
        if (adaptive) Run("click Btn_Adaptive");
        Run("click Btn_Preview");
        Assert.False(editor.activeSelf || adapt.activeSelf);
        Assert.Equal(new Vector3(100, 50), Part("Object_Fix01(Clone)").localPosition);
        Assert.Equal(30, Part("Object_Fix01(Clone)").localEulerAngles.z, 3);
        Assert.Equal(100, Part<RectTransform>("Object_Tips(Clone)", "line(Clone)").sizeDelta.x);
        Run("click Btn_EndPreview");
        Assert.True(editor.activeSelf);
        Assert.Equal(adaptive, adapt.activeSelf);
        Assert.Null(GameObject.Find("Edit_Preview(Clone)"));
    }

    [Fact]
    public void StrokeEndStartsEveryWaitingPiece()
    {
        Preview(Pig, Fix("10"), Solid(1),
            "{'name':'Edit_Line','texture':'component','type':0,'loop':0,'collider':1,'rigidbody':1,'move':0,'showline':1,'rotate':'0','linewidth':'10','lineradius':'0','linepos':'0|0','vec':'0|0|50|0'}",
            "{'name':'Edit_Trajectory','texture':'component','collider':1,'rigidbody':1,'showline':1,'rotate':'0','linewidth':'10','linepos':'0|0','start':'0|0','beziera':'10|10','bezierb':'20|10','end':'30|0'}");
        Rigidbody2D pig = Part<Rigidbody2D>("Object_Pig(Clone)"), fix10 = Part<Rigidbody2D>("Object_Fix10(Clone)"),
            line = Part<Rigidbody2D>("Object_Line(Clone)", "Line"), path = Part<Rigidbody2D>("Object_Trajectory(Clone)", "Line");
        // Before any stroke, line and trajectory bodies aren't simulated, the pig and the fixed
        // piece aren't dynamic, and the gravity solid hasn't been built yet.
        Assert.False(line.simulated || path.simulated || pig.bodyType == RigidbodyType2D.Dynamic || fix10.bodyType == RigidbodyType2D.Dynamic);
        Assert.Null(Part<Rigidbody2D>("Object_Solid_Gravity(Clone)"));
        Draw();
        Assert.Equal("100", Find<Text>("Tx_Length").text);
        Assert.True(line.simulated && path.simulated && DrawnLine.simulated);
        Assert.Equal(RigidbodyType2D.Dynamic, pig.bodyType);
        Assert.Equal(RigidbodyType2D.Dynamic, fix10.bodyType);
        Assert.NotNull(Part<Rigidbody2D>("Object_Solid_Gravity(Clone)"));
    }

    [Fact]
    public void OnlyTheFirstStrokeWithASegmentBecomesALine()
    {
        Preview(Pig);
        // A stroke about 7 long makes no line.
        Run("drag DrawLinePanel(Clone) 0 0 5 5");
        Assert.Null(Host.Find("DrawLinePanel(Clone)").Find("DrawLine(Clone)"));
        Run("drag DrawLinePanel(Clone) 0 0 0 50 5 50 5 100");
        Assert.Equal(3, Part<LineRenderer>("DrawLinePanel(Clone)", "DrawLine(Clone)").positionCount);
        Assert.Equal(ColliderMessage.ColliderType.Line, Part<ColliderMessage>("DrawLinePanel(Clone)", "DrawLine(Clone)").mColliderType);
        Draw();
        // A second stroke adds no third child: only the first stroke long enough to have a segment
        // becomes a line.
        Assert.Equal(2, Host.Find("DrawLinePanel(Clone)").childCount);
        Assert.StartsWith("100.2", Find<Text>("Tx_Length").text);
    }

    [Fact]
    public void NoStrokeStartsInANoDrawAreaOrUnableDrawSolidAndOneBesideStopsAtIt()
    {
        Preview(Pig, "{'name':'Edit_NoDraw','size':'120|80','pos':'500|300','rotate':'0'}", Solid(7, 0));
        string before = Find<Text>("Tx_Length").text;
        // One stroke starts inside the NoDraw area, the other on the solid at the origin; neither
        // draws, and the length readout doesn't change.
        Run("drag DrawLinePanel(Clone) 500 300 520 300 560 300", "drag DrawLinePanel(Clone) 10 10 30 10 60 10");
        Assert.Null(Host.Find("DrawLinePanel(Clone)").Find("DrawLine(Clone)"));
        Assert.Equal(before, Find<Text>("Tx_Length").text);
        Run("drag DrawLinePanel(Clone) 380 300 400 300 420 300 450 300 420 300 400 300");
        // The NoDraw area spans x 440 to 560, so the stroke keeps 380, 400 and 420 and stops at
        // the point inside it, even though it comes back out later: three positions and a length
        // of 40.
        Assert.Equal(3, Part<LineRenderer>("DrawLinePanel(Clone)", "DrawLine(Clone)").positionCount);
        Assert.Equal("40", Find<Text>("Tx_Length").text);
    }

    [Fact]
    public void CoinPileTurnsRockerThenDropsCoinsThenCountsDown()
    {
        LevelUI ui = new GameObject("LevelUI").AddComponent<LevelUI>();
        Preview(Pig, Coins(12));
        // The pig shows its count before drawing, and the pile shows nothing until the stroke
        // ends.
        Assert.Equal("0/7", Part<Text>("Object_Pig(Clone)", "ObjIcon/coinNum").text);
        Draw();
        Assert.Equal("012", Digits(Part("Object_FallCoin(Clone)")));
        Run("wait 0.8");
        Transform pile = Part("Object_FallCoin(Clone)");
        // At 0.8 s the pile is still closed and has no coin.
        Assert.True(pile.Find("bottom/collider1").gameObject.activeSelf);
        Assert.Null(pile.Find("Object_Coin(Clone)"));
        Run("wait 0.15");
        // By 0.95 s the rocker has turned to 30 degrees, the bottom collider is off and one coin
        // has dropped.
        Assert.Equal(30, pile.Find("rocker").localEulerAngles.z, 3);
        Assert.False(pile.Find("bottom/collider1").gameObject.activeSelf);
        Assert.Single(pile.GetComponentsInChildren<ObjectCoin>());
        Run("wait 0.3");
        Assert.Equal(4, pile.GetComponentsInChildren<ObjectCoin>().Length);
        Run("wait 1");
        // All 12 coins are out by about 2.25 s; the pile reads 000, and the countdown starts only
        // 2 s later.
        Assert.Equal(12, pile.GetComponentsInChildren<ObjectCoin>().Length);
        Assert.Equal("000", Digits(pile));
        Assert.Equal(0, ui.mCountDown);
        Run("wait 2");
        Assert.Equal(3, ui.mCountDown);
        Run("wait 1");
        Assert.Equal(2, ui.mCountDown);
    }

    static string Digits(Transform pile)
    {
        string s = "";
        // Three digit labels read in order, so 12 reads "012".
        for (int i = 1; i <= 3; i++) s += pile.Find("number" + i + "/lb_digit").GetComponent<Text>().text;
        return s;
    }

    [Fact]
    public void SaveWritesLevelThenThumbnailAndListShowsIt()
    {
        OpenLevel();
        string json = Path.Combine(Maps, "MapConfig", "level_1.json"), png = Path.Combine(Maps, "MapBrief", "level_1.png");
        Run("click Btn_Save");
        Assert.NotNull(GameObject.Find("Edit_Preview(Clone)"));
        // Saving shows the preview without the end button, the length readout or the tips.
        Assert.Null(GameObject.Find("Btn_EndPreview") ?? GameObject.Find("Tx_Length") ?? GameObject.Find("EditTips"));
        Run("wait 0.3");
        Assert.False(File.Exists(json));
        Run("wait 0.1");
        // The level JSON is written between 0.3 s and 0.4 s after the click, and a 1024-wide
        // snapshot is shown.
        Assert.Contains("Edit_FallCoin", File.ReadAllText(json));
        Assert.Equal(1024, Find<RawImage>("Snapshoot").texture.width);
        Assert.False(File.Exists(png));
        Run("wait 0.1");
        Texture2D t = new Texture2D(1, 1);
        t.LoadImage(File.ReadAllBytes(png));
        // The thumbnail follows about 0.1 s later, at 512 by 512; then the snapshot is removed and
        // the save button comes back.
        Assert.Equal(new Vector2(512, 512), new Vector2(t.width, t.height));
        Assert.Null(GameObject.Find("Snapshoot"));
        Assert.NotNull(GameObject.Find("Btn_Save"));
        Run("click Btn_close", "click Close");
        Assert.Equal(512, Find<RawImage>("img_map").texture.width);
    }

    [Theory, InlineData("SaveAgain", true), InlineData("Close", false)]
    public void CloseAsksThenClosesWithOrWithoutSaving(string button, bool save)
    {
        OpenLevel();
        GameObject list = Canvas.Find("Edit_MapLis").gameObject;
        Run("click Btn_close");
        Assert.NotNull(GameObject.Find("CloseTips"));
        Run("click " + button);
        // SaveAgain keeps the list hidden while it saves; Close shows the list at once.
        Assert.Equal(!save, list.activeSelf);
        Run("wait 0.6");
        Assert.True(list.activeSelf);
        Assert.Null(GameObject.Find("Edit_MapEditor(Clone)"));
        // After 0.6 s the editor is gone either way, and a thumbnail exists only if the level was
        // saved.
        Assert.Equal(save, File.Exists(Path.Combine(Maps, "MapBrief", "level_1.png")));
    }
}
