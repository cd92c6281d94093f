using UnityEngine;

/// <summary>
/// Scene singleton: the instance is the component whose Awake ran, kept across scene loads.
/// Instance is null until then; it is never found or created on demand.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        Instance = (T)this;
        DontDestroyOnLoad(gameObject);
    }

    public virtual void OnDestroy()
    {
        if (ReferenceEquals(Instance, this))
        {
            Instance = null;
        }
    }
}
