// Stand-in for Unity's Transform and RectTransform (UnityEngine): the hierarchy, plus positions,
// rotations and sizes kept as plain values (position = parent.position + localPosition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localEulerAngles { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform()
        {
        }

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            localRotation = src.localRotation;
            localEulerAngles = src.localEulerAngles;
            localScale = src.localScale;
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public Vector3 right
        {
            get { return new Vector3(1, 0, 0); }
        }

        public Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            localPosition = localPosition + translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentValue == null ? this : parentValue.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsLastSibling()
        {
            if (parentValue != null)
            {
                Engine.RemoveRef(parentValue.children, this);
                parentValue.children.Add(this);
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.Refresh(gameObject);
        }

        // Moves in the hierarchy without lifecycle messages.
        internal void AttachTo(Transform p)
        {
            if (parentValue != null)
            {
                Engine.RemoveRef(parentValue.children, this);
            }
            else
            {
                Engine.RemoveRef(Engine.roots, gameObject);
            }
            parentValue = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            else if (!gameObject.detached)
            {
                Engine.roots.Add(gameObject);
            }
        }

        // Finds a child (active or not) by name, or by a path "a/b".
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }

        // Around a centred pivot.
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                anchoredPosition = r.anchoredPosition;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
