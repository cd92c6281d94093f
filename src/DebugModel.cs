/*
 * Builds the debug menu entries. Each entry pairs a title with a callback that takes two input
 * strings and changes player, life, ad or session state through the game's managers. GetCfg
 * creates a new list on each call, in a fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugCfg
{
    public string TitleStr { get; set; }

    public Action<string, string> ClickCallBack { get; set; }
}
public class DebugModel
{
    static Action<string, string> jumpLevel = (inputText1, inputText2) =>
    {
        // TryParse leaves count at 0 for text that is not a number. The count > 0 check then
        // ignores that input, as well as zero and negative values.
        if (!String.IsNullOrEmpty(inputText1))
        {
            int count = 0;
            int.TryParse(inputText1, out count);
            if(count > 0)
            {
                BaseManager<MUserInfoManager>.Instance.SetLevel(count);
            }
        }
    };
    static Action<string, string> addCoin = (inputText1,inputText2) => {
        if (String.IsNullOrEmpty(inputText1))
            return;
        // int.Parse throws on text that is not a number. Only empty input is filtered out first. A
        // negative value lowers the coin total through AddCoin.
        int count = int.Parse(inputText1);
        BaseManager<MUserInfoManager>.Instance.AddCoin(count);
    };
    static Action<string, string> clearLocalData = (inputText1, inputText2) => {
        PlayerPrefs.DeleteAll();
    };
    static Action<string, string> addShovel = (inputText1, inputText2) => {
        if (String.IsNullOrEmpty(inputText1))
            return;
        int count = int.Parse(inputText1);
        // Adds to the current shovel count rather than replacing it. A negative input lowers it.
        BaseManager<MUserInfoManager>.Instance.userInfo.Shovel += count;
    };
    static Action<string, string> addCrystal = (inputText1, inputText2) => {
        if (String.IsNullOrEmpty(inputText1))
            return;
        int count = int.Parse(inputText1);
        // Adds to the current crystal count rather than replacing it. A negative input lowers it.
        BaseManager<MUserInfoManager>.Instance.userInfo.Crystal += count;
    };
    static Action<string, string> consumeAd = (inputText1, inputText2) => {
        AdManager.Instance.ConsumeAd();
    };
    static Action<string, string> burnMoves = (inputText1, inputText2) => {
        // Removes five moves from the current session by calling BurnMove five times. It needs
        // SessionInfo.current to be set.
        SessionInfo.current.BurnMove();
        SessionInfo.current.BurnMove();
        SessionInfo.current.BurnMove();
        SessionInfo.current.BurnMove();
        SessionInfo.current.BurnMove();
    };
    static Action<string, string> quickPass = (inputText1, inputText2) => {
        // Switches the current session's rule to Bonus mode.
        SessionInfo.current.rule.SetMode(PlayingMode.Bonus);
    };
    static Action<string, string> consumeLife = (inputText1, inputText2) => {
        BaseManager<MLifeManager>.Instance.ConsumeLife(1);
    };
    static Action<string, string> adjustGoods = (inputText1, inputText2) => {
        // Both inputs go straight to int.Parse with no empty check. Either field being empty or
        // not a number throws before AddGoods runs.
        BaseManager<MUserInfoManager>.Instance.AddGoods(int.Parse(inputText1), int.Parse(inputText2));
    };
    static Action<string, string> addLife = (inputText1, inputText2) => {
        // Always adds 7 lives, whatever the inputs contain.
        BaseManager<MLifeManager>.Instance.AddLife(7, false);
    };
    public static List<DebugCfg> GetCfg()
    {
        return new List<DebugCfg>() {
            new DebugCfg{TitleStr = "跳关",ClickCallBack = jumpLevel },
            new DebugCfg{TitleStr = "设置金币",ClickCallBack = addCoin },
            new DebugCfg{TitleStr = "清理本地数据",ClickCallBack = clearLocalData},
            new DebugCfg{TitleStr = "设置铲子",ClickCallBack = addShovel},
            new DebugCfg{TitleStr = "设置水晶",ClickCallBack = addCrystal},
            new DebugCfg{TitleStr = "消耗广告",ClickCallBack = consumeAd},
            new DebugCfg{TitleStr="消耗步数",ClickCallBack = burnMoves},
            new DebugCfg{TitleStr="快速通关",ClickCallBack = quickPass},
            new DebugCfg{TitleStr="消耗一个体力",ClickCallBack = consumeLife},
            new DebugCfg{TitleStr="调整道具数量",ClickCallBack = adjustGoods},
            new DebugCfg{TitleStr="增加7个体力 max5",ClickCallBack = addLife}
        };
    }
}
