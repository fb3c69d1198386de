// Stand-in for UnityEngine.Transform (engine stand-in, see README): parent and children, local position,
// rotation and scale. Re-parenting raises OnEnable/OnDisable when it changes whether the object is active
// in the hierarchy. Find (and the old FindChild) look a child up by name or "a/b" path; on a placeholder
// object a missing child is made, as the missing prefab would have held it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        Transform m_parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get
            {
                if (m_parent == null) return localPosition;
                // World position only scales the local offset by the parents' lossyScale and adds
                // the parent's position; parent rotation is ignored, unlike Unity, where a rotated
                // parent also turns the child's offset.
                Vector3 p = m_parent.position, s = m_parent.lossyScale;
                return new Vector3(p.x + localPosition.x * s.x, p.y + localPosition.y * s.y, p.z + localPosition.z * s.z);
            }
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 p = m_parent.position, s = m_parent.lossyScale;
                localPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_parent == null) return localScale;
                Vector3 s = m_parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_parent) return;
            Vector3 world = position;
            Engine.ChangeHierarchy(gameObject, () => AttachTo(newParent));
            if (worldPositionStays) position = world;
        }

        internal void AttachTo(Transform newParent)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = newParent;
            if (newParent != null) newParent.m_children.Add(this);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index) { return m_children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.gameObject.m_placeholder) return null;
                    GameObject go = new GameObject(part);
                    go.m_placeholder = true;
                    go.transform.AttachTo(t);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
