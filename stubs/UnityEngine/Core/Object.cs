// Stand-in for Unity's Object (UnityEngine): names, ids, Destroy, Instantiate (deep copy), null checks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && o is null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // Destroyed at the end of the frame (or after t seconds of simulated time).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }
    }

    // Deep copy used by Instantiate: copies a GameObject tree with its components and their fields;
    // references into the copied tree point at the copies, references outside are kept.
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = original as GameObject;
            if (original is Component comp)
            {
                srcGo = comp.gameObject;
            }
            if (srcGo == null)
            {
                Object copy = (Object)Copy(original, new Dictionary<object, object>(ReferenceComparer.Instance), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceComparer.Instance);
            GameObject clone = CopyTree(srcGo, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component sc)
                {
                    CopyFields(sc, (Component)pair.Value, map);
                }
            }
            clone.name = srcGo.name + "(Clone)";
            clone.detached = false;
            Engine.roots.Add(clone);
            Engine.Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            go.activeSelfValue = src.activeSelfValue;
            go.layer = src.layer;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.AttachTo(go.transform);
            }
            return go;
        }

        internal static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb)
            {
                ((Behaviour)dst).enabledValue = sb.enabledValue;
            }
            CopyObjectFields(src, dst, src.GetType(), map);
        }

        static void CopyObjectFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(src);
                    if (value != null && !IsCopyable(value.GetType()))
                    {
                        continue;
                    }
                    f.SetValue(dst, Copy(value, map, false));
                }
            }
        }

        static bool IsCopyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray)
            {
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object Copy(object value, Dictionary<object, object> map, bool top)
        {
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (value is Object uo && !top)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            object done;
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            Type t = value.GetType();
            if (value is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[value] = na;
                for (int i = 0; i < arr.Length; i++)
                {
                    na.SetValue(Copy(arr.GetValue(i), map, false), i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList nl = (IList)Activator.CreateInstance(t);
                map[value] = nl;
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                {
                    foreach (object item in src)
                    {
                        nl.Add(Copy(item, map, false));
                    }
                }
                return nl;
            }
            if (!IsCopyable(t))
            {
                return value;
            }
            object copy;
            try
            {
                copy = Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            }
            map[value] = copy;
            CopyObjectFields(value, copy, t, map);
            return copy;
        }
    }

    internal sealed class ReferenceComparer : IEqualityComparer<object>
    {
        internal static readonly ReferenceComparer Instance = new ReferenceComparer();

        public new bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object obj)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
