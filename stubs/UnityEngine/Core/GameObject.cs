// Stand-in for Unity's GameObject (UnityEngine): plain, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool detached;      // template (prefab asset) or still being built: not in the scene
        internal bool live;          // active in hierarchy as far as the lifecycle is concerned
        internal bool dying;
        internal bool keepOnLoad;
        string goName;

        /// <summary>
        /// Any int is kept here, while Unity's layer setter accepts only layers 0 to 31 and logs an
        /// error for others.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
            detached = false;
            Engine.roots.Add(this);
            Engine.Refresh(this);
        }

        internal GameObject(string name, Type transformType)
        {
            goName = name;
            detached = true;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
        }

        internal override string GetName()
        {
            return goName;
        }

        internal override void SetName(string value)
        {
            goName = value;
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        // Active in the scene: this and every parent active, not a template, not being destroyed.
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || dying || destroyed)
                {
                    return false;
                }
                Transform p = transform.parentValue;
                return p == null ? !detached : p.gameObject.activeInHierarchy;
            }
        }

        // Active ignoring whether the tree is a template (used by GetComponentsInChildren).
        internal bool ActiveChain
        {
            get
            {
                if (!activeSelfValue)
                {
                    return false;
                }
                Transform p = transform.parentValue;
                return p == null || p.gameObject.ActiveChain;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here, while Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (destroyed || activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return AddComponentInternal(componentType, true);
        }

        internal Component AddComponentInternal(Type type, bool runLifecycle)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type != transform.GetType() && type == typeof(RectTransform))
                {
                    ReplaceTransform(type);
                }
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type rt = req.m_Type0;
                if (!rt.IsAbstract && GetComponent(rt) == null)
                {
                    AddComponentInternal(rt, runLifecycle);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (runLifecycle && live && c is MonoBehaviour mb)
            {
                Engine.Wake(mb);
            }
            return c;
        }

        void ReplaceTransform(Type type)
        {
            Transform old = transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.go = this;
            t.CopyFrom(old);
            t.parentValue = old.parentValue;
            t.children.AddRange(old.children);
            foreach (Transform child in t.children)
            {
                child.parentValue = t;
            }
            if (old.parentValue != null)
            {
                List<Transform> siblings = old.parentValue.children;
                siblings[siblings.FindIndex(x => ReferenceEquals(x, old))] = t;
            }
            components[0] = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var tree = new List<GameObject>();
            Engine.Collect(this, tree);
            List<T> list = new List<T>();
            foreach (GameObject go in tree)
            {
                if (includeInactive || go.ActiveChain)
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }

        // Finds an active scene object by name, or by a path "A/B" ("/A/B" = from a root).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (fromRoot && go.transform.parentValue != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(path.Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
