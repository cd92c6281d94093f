// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): plain listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call set in the Inspector (in a view: ".Button.onClick = [Path:Component.Method]"). It is saved
    // with the object, so a copy calls the copied component.
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
    }

    // Invoke runs over a snapshot, so listeners may be added or removed, and Invoke may nest,
    // while invoking. As in Unity, the Inspector's calls run before the runtime listeners.
    [Serializable]
    public class UnityEvent
    {
        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        // Runtime listeners are not part of the saved object: a copy starts with none.
        [NonSerialized]
        private List<UnityAction> listeners_;

        private List<UnityAction> listeners
        {
            get { return listeners_ ?? (listeners_ = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        internal void AddPersistentCall(Object target, string method)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = method });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), call.target, call.method))();
            }
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        // Runtime listeners are not part of the saved object: a copy starts with none.
        [NonSerialized]
        private List<UnityAction<T0>> listeners_;

        private List<UnityAction<T0>> listeners
        {
            get { return listeners_ ?? (listeners_ = new List<UnityAction<T0>>()); }
        }

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
