/*
 * Calls each DebugModel command directly through the ClickCallBack of its GetCfg entry and checks
 * the PlayerPrefs keys, manager state or level session it changes. Commands are addressed by list
 * index, so reordering the list changes what each call does. The move and quick-pass commands run
 * only after a level has been entered. The wipe runs last because it removes the keys the earlier
 * checks read.
 */
using System.Collections.Generic;
using LoveGame;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// DebugModel's commands: nothing in the game shows the menu, so the test is its caller.
/// </summary>
public class DebugModelTests
{
    [Fact]
    public void EachCommandReachesTheSavedProfileOrTheLevel()
    {
        Play.Start(() =>
        {
            PlayerPrefs.SetInt("Level", 2);
            PlayerPrefs.SetInt("LifeCountKey", 3);
        });
        List<DebugCfg> cfg = DebugModel.GetCfg();
        Assert.Equal(11, cfg.Count);
        int coins = User.Coin, crystals = User.Crystal;
        int gloves = BaseManager<MUserInfoManager>.Instance.GetGoodsCount(201);

        cfg[0].ClickCallBack("3", "");
        // A non-number argument comes after "3" and the level still reads 3, so it leaves the
        // level as it was.
        cfg[0].ClickCallBack("x", "");
        cfg[1].ClickCallBack("100", "");
        cfg[3].ClickCallBack("2", "");
        cfg[4].ClickCallBack("5", "");
        cfg[5].ClickCallBack("", "");
        cfg[8].ClickCallBack("", "");
        cfg[9].ClickCallBack("201", "4");
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("Shovel"));
        Assert.Equal(crystals + 5, PlayerPrefs.GetInt("crystal"));
        Assert.False(AdManager.Instance.AdRecoverd());
        Assert.Equal(2, PlayerPrefs.GetInt("LifeCountKey"));
        Assert.Equal(gloves + 4, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(201));
        Assert.Contains("CoinNumberText \"" + (coins + 100) + "\"", Engine.Show());
        cfg[10].ClickCallBack("", "");
        Assert.Equal(MLife.LifeMaxCount, PlayerPrefs.GetInt("LifeCountKey"));

        // In a level: five moves burnt, then the quick pass runs the bonus and the win.
        Tap(Home + "EnterGame/StartButton");
        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage");
        Engine.Run(4f);
        int moves = SessionInfo.current.GetMovesCount();
        cfg[6].ClickCallBack("", "");
        Assert.Equal(moves - 5, SessionInfo.current.GetMovesCount());
        Assert.Contains("moveCount \"" + (moves - 5) + "\"", Engine.Show());
        cfg[7].ClickCallBack("", "");
        Engine.Run(5f);
        Assert.Equal(PlayingMode.YouWin, SessionInfo.current.rule.GetMode());
        // The clear reward is 50 plus 10 per move left: with 20 moves left after the five burnt,
        // 50 + 10 * 20 = 250.
        Assert.Equal(50 + 10 * (moves - 5), BaseManager<LevelHelper>.Instance.LevelClearReward);
        // The profile was at level 3, so the win raises it to 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
        Assert.Contains("GameWinPanel(Clone)", Engine.Show());

        cfg[2].ClickCallBack("", "");
        Assert.False(PlayerPrefs.HasKey("Level"));
        Assert.False(PlayerPrefs.HasKey("Coin"));
    }
}
