// Stand-in for Unity's UnityEvent and UnityAction (UnityEngine.Events): plain listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Invoke runs over a snapshot, so listeners may be added or removed, and Invoke may nest,
    // while invoking.
    public class UnityEvent
    {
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

        public void Invoke()
        {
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
