using System;
using UnityEngine;

/// <summary>
/// Callbacks for the end events of an object's animations (a shaking can, a tip view).
/// </summary>
public class AnimEnd : MonoBehaviour
{
    public Action Action0;
    public Action Action1;
}
