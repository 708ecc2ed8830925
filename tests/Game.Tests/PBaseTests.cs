/*
 * Tests for PBase, the base of the game's scenes, through a LevelScene made new for each test.
 * They check that only a key press sends a GAME_CONTROL action, that a banner already visible
 * keeps its position, and that destroying the scene stops running tweens and sounds.
 */
using DG.Tweening;
using Platform;
using UnityEngine;
using Xunit;

public class PBaseTests : Scene
{
    /// <summary>A scene deriving from PBase, as the game's scenes do, to reach its protected banner call.</summary>
    class LevelScene : PBase
    {
        public void Banner() { OnBannerShow(); }
    }

    readonly LevelScene mScene;

    public PBaseTests() { mScene = new GameObject("LevelScene").AddComponent<LevelScene>(); }

    [Fact]
    public void ReleasedBackKeyPassesGameControlOn()
    {
        ActionBridge.Received.Clear();
        Run("wait 0.1");
        Assert.Empty(ActionBridge.Received);
        Run("key Escape");
        // One action, with an empty string, for the Escape press.
        Assert.Equal(new[] { ((int)ACTION_TYPE.GAME_CONTROL, "") }, ActionBridge.Received);
    }

    [Fact]
    public void BannerShowsOnlyWhenNoneIsVisible()
    {
        AdService.Hide();
        mScene.Banner();
        Assert.True(AdService.IsVisible);
        Assert.Equal("Bottom", AdService.Position);
        // A banner already showing at Top is left where it is.
        AdService.Show("Top");
        mScene.Banner();
        Assert.Equal("Top", AdService.Position);
    }

    [Fact]
    public void DestroyingItStopsEveryTweenAndSoundEffect()
    {
        float x = 0;
        DOTween.To(() => x, v => x = v, 10, 1);
        Common.PlaySoundEffect("SFX:hit");
        Object.Destroy(mScene.gameObject);
        Run("wait 0.5");
        Assert.Empty(SoundOutput.Playing);
        // A one-second tween to 10 would be well past 1 after 0.5 s had it kept running.
        Assert.True(x < 1);
    }
}
