// Stand-in for Unity's Component and Behaviour (UnityEngine): parts attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            // A destroyed component still returns its old GameObject here, where Unity throws
            // MissingReferenceException.
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        internal override string GetName()
        {
            return go != null ? go.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (go != null)
            {
                go.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        // OnEnable/OnDisable run when this changes on an active object.
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (this is MonoBehaviour mb && go != null && go.live && mb.awoken && !destroyed)
                {
                    Engine.SetEnabledState(mb, value);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && go != null && go.activeInHierarchy; }
        }
    }
}
