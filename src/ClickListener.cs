using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relays a tap on its object to onClick; Get adds it to the object the first time.
/// </summary>
public class ClickListener : MonoBehaviour, IPointerClickHandler
{
    public Action onClick;

    public static ClickListener Get(GameObject go)
    {
        ClickListener listener = go.GetComponent<ClickListener>();
        if (listener == null)
        {
            listener = go.AddComponent<ClickListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick();
        }
    }
}
