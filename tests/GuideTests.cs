using UnityEngine;
using Xunit;

public class GuideTests
{
    // Back home after a won level: the level-clear reward plays, then HomePageInterface shows its guide.
    static string HomeAfterWin()
    {
        BaseManager<LevelHelper>.Instance.LevelClearReward = 50;
        MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Home);
        Engine.Run(5f);
        return Engine.Show();
    }

    [Fact]
    public void TreasureMapGuideShowsOnceAtLevelTwelveAndGoesOnContinue()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 12));
        Engine.Run(1f);

        string screen = HomeAfterWin();
        Assert.Contains("GuideManager/GuideCanvas/GuideInHome12_0(Clone)/Des \"The treasure map is open! Tap it to dig.\"", screen);
        Assert.True(Engine.Click("GuideManager/GuideCanvas/GuideInHome12_0(Clone)/Continue"));
        Engine.Run(1f);
        Assert.Equal(0, MonoSingleton<GuideManager>.Instance.canvas.childCount);

        Assert.DoesNotContain("GuideInHome12_0", HomeAfterWin());
    }

    [Fact]
    public void HideGuideHidesTheGuides()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 12));
        MonoSingleton<DebugConfig>.Instance.hideGuide = true;

        Assert.DoesNotContain("GuideInHome12_0", HomeAfterWin());
        MonoSingleton<GuideManager>.Instance.ShowGuide(GuideType.InGame, 1);
        Assert.Equal(0, MonoSingleton<GuideManager>.Instance.canvas.childCount);
    }
}
