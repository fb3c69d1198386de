// Stand-in for UnityEngine.Object (engine stand-in, see README): a named object that compares equal to
// null once destroyed, as Unity's overloaded == does. Instantiate clones a GameObject tree (components
// are copied field by field, references inside the tree point at the copies), Destroy takes effect at
// the end of the frame, DontDestroyOnLoad keeps a root object across scene loads and FindObjectOfType
// looks through the live objects of the running scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = string.Empty;
        internal bool m_destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && m_destroyed;
        }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return (T)(Object)Cloner.Clone(go);
            if (original is Component c)
            {
                GameObject copy = Cloner.Clone(c.gameObject);
                return (T)(Object)copy.m_components[c.gameObject.m_components.IndexOf(c)];
            }
            // A plain object's copy keeps the original's name unchanged, unlike Unity, which
            // appends "(Clone)" to the name of every instantiated object; here only a GameObject
            // copy (and so a component's copy, through its GameObject) gets that suffix.
            Object o = (Object)original.MemberwiseClone();
            o.m_destroyed = false;
            return (T)o;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marking goes to the root of whatever object is given, so a child keeps its whole
            // tree; Unity instead only honours DontDestroyOnLoad for root GameObjects or
            // components on them and logs a warning for anything else.
            if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.LiveObjects())
                if (o is T t && IsActive(o)) return t;
            return null;
        }

        static bool IsActive(Object o)
        {
            if (o is GameObject go) return go.activeInHierarchy;
            if (o is Behaviour b) return b.isActiveAndEnabled;
            if (o is Component c) return c.gameObject.activeInHierarchy;
            return true;
        }
    }

    /// <summary>Copies a GameObject tree for Instantiate.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            copy.m_activeSelf = false;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c) Engine.Attached(c);
            copy.SetActive(original.m_activeSelf);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_placeholder = src.m_placeholder;
            dst.m_activeSelf = src.m_activeSelf;
            if (parent != null) dst.transform.AttachTo(parent);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component copy = c.CloneForInstantiate();
                copy.m_gameObject = dst;
                dst.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children.ToArray())
                CopyTree(child.gameObject, dst.transform, map);
            return dst;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // References are remapped only in fields that hold an Object directly, an Object array
            // or a generic list of Objects; a reference kept inside a nested serializable class or
            // struct still points into the original tree, whereas Unity remaps those as well.
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; ++i)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
