using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: a fresh data folder, a fresh process state, scene Start.
/// </summary>
public static class Play
{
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
