/*
 * Gives each derived manager one shared instance, created by reflection on first access of
 * Instance. Init is called once at creation; the base Init only sets IsInit, so an override that
 * skips base.Init leaves IsInit false.
 */
using System;

/// <summary>
/// 管理器抽象类
/// </summary>
public abstract class BaseManager<T> : IManager where T : IManager
{
    private bool isInit = false;
    public bool IsInit
    {
        get
        {
            return isInit;
        }
    }
    protected static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // Activator.CreateInstance<T>() needs a parameterless constructor that it can
                // reach.
                instance = Activator.CreateInstance<T>();
                instance.Init();
            }

            return instance;
        }
    }
    protected BaseManager(){}

    public virtual void Clear() { }

    public virtual void Init() {
        isInit = true;
    }

    public virtual void Reset() { }
}
