using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartSceneRunsTheClockThroughTheEventManager()
    {
        Play.Start();
        var ticks = new List<object>();
        // Subscribing after the start means the count depends on where the clock's second falls,
        // so 10.5 seconds gives 10 or 11 ticks.
        EventManager.Subscribe(EventManagerType.PassOneSecond, ticks.Add);

        Engine.Run(10.5f);
        Assert.InRange(ticks.Count, 10, 11);
    }

    [Fact]
    public void NewPlayerGoesStraightIntoLevelOne()
    {
        Play.Start();

        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LevelDesign.selected.number);
        // A new profile holds 3 of goods 100.
        Assert.Equal(3, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100));

        // Back in level 1 after using a booster, a restart keeps the stock.
        Play.Start(() => PlayerPrefs.SetString("GoodsCount", "{\"100\":2}"));
        // The saved stock of 2 must win over the new-player grant of 3.
        Assert.Equal(2, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100));
    }

    [Fact]
    public void AClearedBundleLoadsAgainOnItsNextRequest()
    {
        Play.Start();

        // Each of the two asset managers is cleared through its own call and must load the bundle
        // again when a prefab is next asked for.
        CommonSingleton<PrefabsManager>.Instance.ClearBundle("publicpanel");
        Assert.NotNull(CommonSingleton<PrefabsManager>.Instance.GetPrefab("publicpanel", "GameLifePanel"));
        Assets.Game.Scripts.DataManager.AssetsManager.ClearBunlWithNames(new[] { "publicpanel" });
        Assert.NotNull(Assets.Game.Scripts.DataManager.AssetsManager.GetPrefab("publicpanel", "GameLifePanel"));
    }

    [Fact]
    public void ReturningPlayerSeesTheHomeScreen()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Level", 5);
            PlayerPrefs.SetInt("LifeCountKey", 3);
        });

        Engine.Run(1f);
        string screen = Engine.Show();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("HeartNumberText \"3\"", screen);
        // The pattern accepts any time from 14:00 to 15:59, allowing for the clock moving between
        // start and the check.
        Assert.Matches("TimeText \"1[45]:[0-9][0-9]\"", screen);
        Assert.Contains("CoinNumberText \"500\"", screen);
        Assert.Contains("LevelText \"5\"", screen);
        Assert.Contains("SettingButton [button]", screen);
    }

    [Fact]
    public void RestartFromHomeBuildsTheHomeScreenAgain()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));

        // Going from Home back to Start must lead to Home again and build it afresh.
        MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Start);
        Engine.Run(2f);

        string screen = Engine.Show();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("LevelText \"2\"", screen);
        // Each pattern must match exactly one whole line, so a second copy of UiManager or
        // HomeScene left over from the first pass fails the test.
        Assert.Single(Regex.Matches(screen, "^UiManager$", RegexOptions.Multiline));
        Assert.Single(Regex.Matches(screen, "^HomeScene$", RegexOptions.Multiline));
    }
}
