/*
 * Component that waits a given time, then runs an optional callback on the target and destroys it
 * when asked.
 */
using System;
using UnityEngine;

//显示在一定时间后自动销毁的特效
public class EffectContet : MonoBehaviour {
    GameObject go;
    bool isAutoDestroy;
    Action<GameObject> fun;

    public void ShowEffect(GameObject go, float time, bool isAutoDestroy = true, Action<GameObject> fun = null)
    {
        this.go = go;
        this.isAutoDestroy = isAutoDestroy;
        this.fun = fun;
        // Invoke finds the method by its name string, so renaming EffectComplete breaks the timer
        // without a compile error.
        Invoke("EffectComplete", time);
    }

    private void EffectComplete()
    {
        if (fun != null)
        {
            fun(go);
        }
        if (isAutoDestroy)
        {
            Destroy(go);
        }
    }
}
