using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene flow: each Scenes member names a scene file (Start, Home, Game).
/// </summary>
public class GameBase : MonoSingleton<GameBase>
{
    public enum Scenes
    {
        Start,
        Home,
        Game
    }

    /// <summary>
    /// Closes every pop, shows the loading cover when showLoading is set, then loads the scene.
    /// Home hides the cover itself (HomeScene.Start).
    /// Start restarts the game: the kept singletons go first, so the Start scene makes new ones.
    /// </summary>
    public void SwitchScene(Scenes scene, bool showLoading = true)
    {
        UiManager ui = MonoSingleton<UiManager>.Instance;
        if (ui != null)
        {
            ui.ClearPop();
            if (showLoading && scene != Scenes.Start)
            {
                ui.StartCoroutine(ui.ShowLoadingTip());
            }
        }
        if (scene == Scenes.Start)
        {
            DestroyKept();
        }
        SceneManager.LoadScene(scene.ToString());
    }

    public bool InGame()
    {
        return SceneManager.GetActiveScene().name == Scenes.Game.ToString();
    }

    /// <summary>
    /// Destroys (at the end of this frame, before the scene loads) the objects kept across scene
    /// loads: every MonoSingleton. The home screen and the task counter go first, so they can
    /// still unsubscribe from the event manager.
    /// </summary>
    private void DestroyKept()
    {
        Kill(HomeScene.Instance);
        Kill(MonoSingleton<TaskManager>.Instance);
        Kill(MonoSingleton<GuideManager>.Instance);
        Kill(MonoSingleton<UiManager>.Instance);
        Kill(MonoSingleton<ServerDataManager>.Instance);
        Kill(MonoSingleton<HttpRequestTool2>.Instance);
        Kill(MonoSingleton<SystemClock>.Instance);
        Kill(MonoSingleton<DebugConfig>.Instance);
        Kill(MonoSingleton<EventManager>.Instance);
        Kill(this);
    }

    private static void Kill(Component c)
    {
        if (c != null)
        {
            Destroy(c.transform.root.gameObject);
        }
    }
}
