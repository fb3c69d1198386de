// Stand-in for UnityEngine.Component, Behaviour and Collider (engine stand-in, see README).
// A component belongs to one GameObject; Behaviour.enabled raises OnEnable/OnDisable on an active
// object as Unity does.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

        internal override string GetName() { return m_gameObject == null ? string.Empty : m_gameObject.name; }
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

        /// <summary>Engine hooks for built-in components, run beside the script messages.</summary>
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }

        internal virtual Component CloneForInstantiate()
        {
            Component c = (Component)MemberwiseClone();
            c.m_awoken = false;
            c.m_destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy || !m_awoken) return;
                if (value) Engine.Enable(this); else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }

    public class Collider : Component
    {
        /// <summary>
        /// The flag is only stored. No physics runs here, so switching it changes nothing, whereas
        /// in Unity a disabled collider takes no part in collisions or raycasts.
        /// </summary>
        public bool enabled { get; set; } = true;
    }
}
