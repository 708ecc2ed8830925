/*
 * Tests for the map list screen, driven by Run's text commands against the scene built by Host and
 * the folder in Maps. Errors captures what a step writes to Console.Error, so a refused input can
 * be checked by its message. Restart resets Player, stops every tween and builds the scene again,
 * so a value seen after it must have been kept in PlayerPrefs or on disk. Content, Thumb and
 * Titles look the list up again on each call, so they stay valid after a rebuild.
 */
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapListTests : Scene
{
    /// <summary>What the game logs as an error while a runs.</summary>
    internal static string Errors(Action a)
    {
        // The finally puts the old writer back even when a throws, so later tests write to the
        // real stream again; the captured text is returned only if a completes.
        TextWriter old = Console.Error;
        StringWriter w = new StringWriter();
        Console.SetError(w);
        try { a(); } finally { Console.SetError(old); }
        return w.ToString();
    }

    static void Restart()
    {
        Player.Reset();
        // Tweens from the old scene are killed before the rebuild, so they don't keep running into
        // it.
        DOTween.KillAll();
        Host.BuildScene();
    }

    static Transform Content { get { return Host.Find("Content"); } }

    /// <summary>
    /// Cells are named by zero-based index, so cell "0" shows level 1.
    /// </summary>
    static RawImage Thumb(string cell) { return Content.Find(cell + "/img_map").GetComponent<RawImage>(); }

    /// <summary>
    /// One lb_title per group of ten, in the order they sit under Content.
    /// </summary>
    static string[] Titles { get { return Content.GetComponentsInChildren<Text>().Where(t => t.name == "lb_title").Select(t => t.text).ToArray(); } }

    [Fact]
    public void SceneStartPutsListAndHiddenAdaptiveUnderCanvas()
    {
        Transform list = Host.Find("Edit_MapLis");
        Assert.Equal("Canvas", list.parent.name);
        Assert.False(list.parent.Find("Adaptive").gameObject.activeSelf);
    }

    [Fact]
    public void MapsFolderMadeKeptAndThumbnailsReloaded()
    {
        Directory.CreateDirectory(Path.Combine(Maps, "MapBrief"));
        // A 3 by 2 image saved as level 1's thumbnail, so its width of 3 tells this texture apart
        // from any other.
        File.WriteAllBytes(Path.Combine(Maps, "MapBrief", "level_1.png"), new Texture2D(3, 2).EncodeToPNG());
        Assert.Null(Thumb("0").texture);
        Run("type InputPath " + Maps);
        Assert.True(Directory.Exists(Path.Combine(Maps, "MapConfig")));
        // Setting the path creates MapConfig and reloads the thumbnails without a restart.
        Assert.Equal(3, Thumb("0").texture.width);
        Restart();
        Assert.Equal(Maps, Find<InputField>("InputPath").text);
    }

    [Fact]
    public void EmptyPathRefusedAndLastSavedPathBack()
    {
        Run("type InputPath " + Maps);
        // An empty path is refused: the error is logged and the field goes back to the last good
        // path.
        string err = Errors(() => Run("type InputPath"));
        Assert.Contains(Common.GetString("@1079"), err);
        Assert.Equal(Maps, Find<InputField>("InputPath").text);
        Assert.Equal(Maps, PlayerPrefs.GetString("Edit_MapConfigPath", ""));
    }

    [Fact]
    public void LevelsInGroupsOfTenWithThumbnailOrBlank()
    {
        Directory.CreateDirectory(Path.Combine(Maps, "MapBrief"));
        File.WriteAllBytes(Path.Combine(Maps, "MapBrief", "level_2.png"), new Texture2D(3, 2).EncodeToPNG());
        PlayerPrefs.SetString("Edit_MapConfigPath", Maps);
        Restart();
        Assert.Equal(new[] { Common.GetString("@1009", "1-10"), Common.GetString("@1009", "11-20") }, Titles);
        // Cell index 1 carries the number 2, and only it gets the level_2 thumbnail.
        Assert.Equal("2", Content.Find("1/lb_num").GetComponent<Text>().text);
        Assert.Null(Thumb("0").texture);
        Assert.Equal(3, Thumb("1").texture.width);
    }

    [Fact]
    public void AddTenKeptAndRebuiltAtNextStartAndScrolledTo()
    {
        Run("click btn_update", "wait 1.1");
        Assert.Equal(10, PlayerPrefs.GetInt("Edit_MapConfigAddCount", 0));
        Assert.Equal(Common.GetString("@1009", "21-30"), Titles[2]);
        Transform first = Content.Cast<Transform>().First(c => c.Find("lb_num") != null && c.Find("lb_num").GetComponent<Text>().text == "21");
        // About 1.1 s after the click the list has scrolled so that the first added level, 21,
        // sits at the top of the visible area.
        Assert.Equal(0, Content.localPosition.y + first.localPosition.y, 1);
        // The added count comes back from PlayerPrefs, so the rebuilt list already reaches 30 and
        // the next click adds 31 to 40.
        Restart();
        Run("click btn_update");
        Assert.Equal(Common.GetString("@1009", "31-40"), Titles[3]);
        Assert.Equal(20, PlayerPrefs.GetInt("Edit_MapConfigAddCount", 0));
    }

    [Fact]
    public void ListOpensAtLevelOneAndDragScrollsItWithinItsEnds()
    {
        Run("type InputPath " + Maps);
        // At start, level 1's cell sits at 400 - 60 - 100 = 240 in the parent's space.
        Assert.Equal(400 - 60 - 100, Content.localPosition.y + Content.Find("0").localPosition.y, 1);
        Run("drag Content 0 0 0 400 0 800", "click 0");
        // After the drag, the object named "0" opens level 6, so cell objects are reused for other
        // levels as the list scrolls.
        Assert.Equal(Common.GetString("@1009", 6), Find<Text>("tx_level").text);
        Restart();
        Run("drag 2 0 0 0 2000 0 9000");
        // A 9000-unit drag is stopped at the list's end: cell "4" holds level 20, the last one, at
        // -300.
        Assert.Equal(-400 + 100, Content.localPosition.y + Content.Find("4").localPosition.y, 1);
        Run("click 4");
        Assert.Equal(Common.GetString("@1009", 20), Find<Text>("tx_level").text);
        Restart();
        Run("drag 2 0 0 0 2000 0 9000", "drag Content 0 0 0 -9000", "click 0");
        // Dragging back by 9000 stops at the top again, where cell "0" holds level 1.
        Assert.Equal(Common.GetString("@1009", 1), Find<Text>("tx_level").text);
    }

    [Fact]
    public void OpenLevelShowsEditorForThatTemplateAndHidesList()
    {
        OpenLevel("3");
        // The argument is a zero-based cell index, so "3" opens level 4.
        Assert.Equal(Common.GetString("@1009", 4), Find<Text>("tx_level").text);
        Assert.False(Host.Find("Edit_MapEditor(Clone)").parent.Find("Edit_MapLis").gameObject.activeSelf);
    }

    [Fact]
    public void OpenWithNoFolderRefused()
    {
        // With both folder paths cleared, opening any level is refused and the list stays up.
        EditMapLis.MapConfig = EditMapLis.MapBrief = string.Empty;
        Restart();
        Assert.Contains(Common.GetString("@1078"), Errors(() => Run("click 0")));
        Assert.True(Host.Find("Edit_MapLis").gameObject.activeSelf);
        Assert.Null(GameObject.Find("Edit_MapEditor(Clone)"));
    }
}
