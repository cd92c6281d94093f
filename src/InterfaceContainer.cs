/*
 * Base for home page panels: Initialize sets the flag subclasses test via UnInitialzied to set up
 * once; Show and Hide do nothing by default.
 */
using UnityEngine;

public class InterfaceContainer : MonoBehaviour
{

    /// <summary>
    /// 是否初始化过
    /// </summary>
    private bool isInitialize;

    public bool IsInitialized
    {
        get { return isInitialize; }
    }

    public bool UnInitialzied
    {
        get { return !isInitialize; }
    }
    public virtual void Initialize()
    {
        isInitialize = true;
    }

    public virtual void Show()
    {

    }

    public virtual void Hide()
    {

    }
}
