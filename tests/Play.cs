using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LoveGame;
using Solsalor.GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: a fresh data folder, a fresh process state, scene Start.
/// </summary>
public static class Play
{
    public const string Home = "HomeScene/MainPanel/ContentInterface/HomePageInterface/";
    public const string Popups = "UiManager/Pop/";

    static StandIn.GameServer server;

    /// <summary>
    /// A new data folder; prefs are written before the game starts, as a saved profile would hold them.
    /// </summary>
    public static string Start(Action prefs = null)
    {
        ResetStatics();
        if (server == null)
        {
            server = new StandIn.GameServer();
            server.Start();
        }
        URLConfig.HOST = server.Url;
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Engine.Start(data);
        if (prefs != null)
        {
            prefs();
        }
        SceneManager.LoadScene("Start");
        Engine.Run(1f);
        return data;
    }

    /// <summary>
    /// A new player's start: level 1 from the Start scene, its target panel gone, the board waiting for a move.
    /// </summary>
    public static SessionInfo StartLevelOne()
    {
        Start();
        Engine.Run(4f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        Assert.DoesNotContain("LoadingTip", Engine.Show());
        return SessionInfo.current;
    }

    /// <summary>
    /// Plays level NUMBER as GameStart starts a level, once its target panel is gone and the board waits.
    /// </summary>
    public static SessionInfo StartLevel(int number)
    {
        BaseManager<LevelsManager>.Instance.loadLevel(number);
        BaseManager<LevelsManager>.Instance.StartLevel(number);
        Engine.Run(5f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        return SessionInfo.current;
    }

    /// <summary>
    /// A profile at level 20, where the home screen's features are open, with the prefs given; the home
    /// screen's BUTTON is tapped.
    /// </summary>
    public static MUserInfoManager OpenHome(string button, Action prefs)
    {
        Start(() =>
        {
            PlayerPrefs.SetInt("Level", 20);
            prefs();
        });
        Assert.True(Engine.Click(Home + button));
        return BaseManager<MUserInfoManager>.Instance;
    }

    public static MUserInfo User
    {
        get { return BaseManager<MUserInfoManager>.Instance.userInfo; }
    }

    /// <summary>
    /// Taps what the path names (it must be there) and runs the frames that follow.
    /// </summary>
    public static void Tap(string path, float seconds = 1f)
    {
        Assert.True(Engine.Click(path), "nothing to tap at " + path);
        Engine.Run(seconds);
    }

    /// <summary>
    /// Taps the slot and lets the board settle.
    /// </summary>
    public static void Tap(int x, int y, float seconds = 3f)
    {
        Tap("Field/Slot_" + x + "_" + y, seconds);
    }

    public static Slot At(int x, int y)
    {
        return Slot.all[new int2(x, y)];
    }

    public static void Paint(int x, int y, ItemColor color)
    {
        ISlotContent.Repaint(At(x, y).chip, color);
    }

    /// <summary>
    /// Every plain chip in a checker of the two colours: no group anywhere.
    /// </summary>
    public static void PaintNoGroups(ItemColor even = ItemColor.Green, ItemColor odd = ItemColor.Yellow)
    {
        foreach (Slot slot in Slot.all.Values.Where(s => s.chip is SimpleChip))
        {
            Paint(slot.x, slot.y, (slot.x + slot.y) % 2 == 0 ? even : odd);
        }
    }

    /// <summary>
    /// A move that brings no goal of levels 1 and 3 nearer: the slot and the one above it turn purple (none
    /// of their colours), and the slot is tapped.
    /// </summary>
    public static void SpendMove(int x, int y)
    {
        Paint(x, y, ItemColor.Purple);
        Paint(x, y + 1, ItemColor.Purple);
        Tap(x, y, 1f);
    }

    /// <summary>
    /// While the board waits (20 moves at most), taps the largest group of a colour the goals still want,
    /// else the largest group.
    /// </summary>
    public static void PlayTheGoals()
    {
        SessionInfo session = SessionInfo.current;
        for (int i = 0; i < 20 && session.rule.GetMode() == PlayingMode.Wait; i++)
        {
            List<Slot> group = Slot.allActive.Values.Select(s => session.rule.FindGroup(s)).Where(g => g.Count >= 2)
                .OrderByDescending(g => session.GetGoals().Cast<CollectionGoal>().Any(x => x.target.color == g[0].color && x.GetRemaining() > 0))
                .ThenByDescending(g => g.Count).First();
            Tap("Field/" + group[0].name);
        }
    }

    /// <summary>
    /// The plain singletons live as long as the process: a new start drops them as a new process would.
    /// </summary>
    static void ResetStatics()
    {
        foreach (Type type in typeof(GameStart).Assembly.GetTypes())
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && !t.ContainsGenericParameters &&
                    (t.GetGenericTypeDefinition() == typeof(BaseManager<>) || t.GetGenericTypeDefinition() == typeof(CommonSingleton<>)))
                {
                    t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
        }
        foreach (Type type in new[] { typeof(ChestRandomReward), typeof(SuperChestRandomReward) })
        {
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
