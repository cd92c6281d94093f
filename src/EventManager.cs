/*
 * Keeps a table from EventManagerType keys to lists of Action<object> handlers on one scene
 * component, and lets any code check, subscribe, unsubscribe and fire handlers through static
 * methods. Every static method reaches the table through MonoSingleton<EventManager>.Instance, and
 * if that is null it logs an error and does nothing. Fire passes one optional object argument to
 * each handler of a key, in the order the handlers were subscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 事件管理器
/// </summary>
[DisallowMultipleComponent]
public class EventManager : MonoSingleton<EventManager> {
    /// <summary>
    /// When ticked in the Inspector, Fire logs every key it fires, even keys that have no handlers.
    /// </summary>
    [Tooltip("是否输出EventLog")]
    public bool ShowEventLog;

    //事件表
    private Dictionary<EventManagerType, List<Action<object>>> m_EventHandlers;


    private void Awake() {
        // If Instance is already set when Awake runs, this component logs an error and returns
        // before base.Awake, so it never creates its own table.
        if (MonoSingleton<EventManager>.Instance != null) {
            Debug.LogError("more than one EventManager !");
            return;
        }

        base.Awake();

        // Keys get a list only when first subscribed, so an unknown key simply means no handlers.
        m_EventHandlers = new Dictionary<EventManagerType, List<Action<object>>>();
    }

    public static bool Check(EventManagerType key, Action<object> handler) {
        if (MonoSingleton<EventManager>.Instance == null) {
            Debug.LogError("EventManager did not init");
            return false;
        }

        if (MonoSingleton<EventManager>.Instance.m_EventHandlers.ContainsKey(key)) {
            var list = MonoSingleton<EventManager>.Instance.m_EventHandlers[key];
            if (list == null) {
                return false;
            }

            for (int i = 0; i < list.Count; i++) {
                // Delegate Equals matches the same method on the same target, so a method group
                // passed again is found even though it is a new delegate instance.
                if (list[i].Equals(handler)) {
                    return true;
                }
            }

            return false;

        } else {
            return false;
        }
    }


    /// <summary>
    /// 订阅本类中的事件
    /// 使用事列: EventManager.Subscribe(EventManagerType.Example, Example);
    /// </summary>
    public static void Subscribe(EventManagerType key, Action<object> handler) {
        if (MonoSingleton<EventManager>.Instance == null) {
            Debug.LogError("EventManager did not init");
            return;
        }

        List<Action<object>> Handlers;
        if (MonoSingleton<EventManager>.Instance.m_EventHandlers.ContainsKey(key)) {
            Handlers = MonoSingleton<EventManager>.Instance.m_EventHandlers[key];

        } else {
            Handlers = new List<Action<object>>();
            // A missing key gets its list here, and Unsubscribe removes the key again once its
            // list becomes empty.
            MonoSingleton<EventManager>.Instance.m_EventHandlers.Add(key, Handlers);
        }
        
		// isNew stays true while no equal handler has been found, so a key never holds the same
		// handler twice through this method.
		bool isNew = true;
		for (int i = 0; i < Handlers.Count; i++) {
			if (Handlers [i].Equals (handler)) {
				isNew = false;
				Debug.LogError ("Subscribe same handler by key : " + key);
				break;
			}
		}
		if (isNew) {
			Handlers.Add (handler);
		}
    }

    /// <summary>
    /// 移除某个事件订阅
    /// </summary>
    public static void Unsubscribe(EventManagerType key, Action<object> handler) {
        if (MonoSingleton<EventManager>.Instance == null) {
            Debug.LogError("EventManager did not init");
            return;
        }

        List<Action<object>> Handlers;
        if (MonoSingleton<EventManager>.Instance.m_EventHandlers.ContainsKey(key)) {
            Handlers = MonoSingleton<EventManager>.Instance.m_EventHandlers[key];

        } else {
            return;
        }
        bool isError = true;

        // Walking backwards keeps RemoveAt from shifting entries not yet visited; for example, [A,
        // B, A] with handler A removes index 2, skips B, removes index 0 and leaves [B].
        for (int i = Handlers.Count - 1; i >= 0; i--) {
            if (Handlers[i].Equals(handler)) {
                isError = false;
                Handlers.RemoveAt(i);
            }
        }
		// Dropping the emptied key keeps Check and Fire from finding a key with an empty list.
		if (Handlers.Count == 0) {
			MonoSingleton<EventManager>.Instance.m_EventHandlers.Remove (key);
		}
		
        // isError is still true only when no equal handler was found; nothing else happens apart
        // from the log.
        if(isError) {
            Debug.LogError("Subscribe same handler by key : " + key);
        }
    }
    /// <summary>
    /// 移除所有指定的事件
    /// </summary>
    public static void Unsubscribe(EventManagerType key) {
        if (MonoSingleton<EventManager>.Instance == null) {
            Debug.LogError("EventManager did not init");
            return;
        }

        if (MonoSingleton<EventManager>.Instance.m_EventHandlers.ContainsKey(key)) {
            // Drops every handler of the key at once, with no error if the key is absent.
            MonoSingleton<EventManager>.Instance.m_EventHandlers.Remove(key);
        }
    }

    /// <summary>
    /// 派发/通知订阅了某个key的事件
    /// </summary>
    public static void Fire(EventManagerType key, object arg = null) {
        if (MonoSingleton<EventManager>.Instance == null) {
            Debug.LogError("EventManager did not init");
            return;
        }
        
        if(MonoSingleton<EventManager>.Instance.ShowEventLog) {
            Debug.Log("EventManager Fire Event : " + key);
        }

        if (MonoSingleton<EventManager>.Instance.m_EventHandlers.ContainsKey(key)) {
            List<Action<object>> list = MonoSingleton<EventManager>.Instance.m_EventHandlers[key];
            if(list == null) {
                Debug.LogError("List<Action> is null in key : " + key);
                return;
            }
            // Handlers run from a copy, so a handler that subscribes or unsubscribes during Fire
            // does not change the list being walked; an exception from a handler stops the
            // handlers after it.
            foreach(var item in list.ToArray()) {
				item(arg);
            }
        }
    }
}
