using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Anything living on the board: slot contents, mixes, boosters. Initialize registers it, Kill ends it.
/// </summary>
public abstract class ILiveContent : MonoBehaviour
{
    static List<ILiveContent> living = new List<ILiveContent>();

    bool killed;

    /// <summary>
    /// Every living content of type T that passes the filter.
    /// </summary>
    public static List<T> GetAll<T>(Func<T, bool> filter = null) where T : ILiveContent
    {
        living.RemoveAll(c => c == null);
        return living.OfType<T>().Where(c => filter == null || filter(c)).ToList();
    }

    public virtual bool isActiveContent
    {
        get { return this && !killed; }
    }

    public virtual void Initialize()
    {
        if (!living.Contains(this))
        {
            living.Add(this);
        }
    }

    /// <summary>
    /// OnKill, then the object goes; a second call does nothing.
    /// </summary>
    public void Kill()
    {
        if (killed)
        {
            return;
        }
        killed = true;
        living.Remove(this);
        OnKill();
        Destroy(gameObject);
    }

    public virtual void OnKill()
    {
    }
}
