// Stand-in for NGUI's EventDelegate (NGUI stand-in, see README): a call to a named method of a script,
// kept in lists such as UIEventTrigger.onClick. The method is found by name on the target's type and its
// base types (public or private); parameters holds one Parameter per argument of that method, whose
// value the game fills in. Execute calls the method with those values (a missing value of a value type
// goes in as its default; an IConvertible value is converted to the expected type); a destroyed or
// null target, or a missing method, does nothing. A method that returns an IEnumerator is started as a
// coroutine on the target, and an exception thrown by the method is passed on as it was thrown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
    public class Parameter
    {
        public object value { get; set; }

        public Type expectedType { get; private set; }

        internal Parameter(Type expectedType)
        {
            this.expectedType = expectedType ?? typeof(object);
        }

        internal object Argument()
        {
            if (value == null)
                return expectedType.IsValueType ? Activator.CreateInstance(expectedType) : null;
            if (expectedType.IsInstanceOfType(value)) return value;
            if (expectedType.IsEnum) return value is string s ? Enum.Parse(expectedType, s) : Enum.ToObject(expectedType, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(expectedType))
                return Convert.ChangeType(value, expectedType, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }

    MonoBehaviour m_target;
    string m_methodName;
    MethodInfo m_method;
    Parameter[] m_parameters;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    public MonoBehaviour target
    {
        get { return m_target; }
        set { m_target = value; Forget(); }
    }

    public string methodName
    {
        get { return m_methodName; }
        set { m_methodName = value; Forget(); }
    }

    public Parameter[] parameters
    {
        get
        {
            if (m_parameters == null)
            {
                MethodInfo m = Method();
                ParameterInfo[] infos = m == null ? new ParameterInfo[0] : m.GetParameters();
                m_parameters = new Parameter[infos.Length];
                for (int i = 0; i < infos.Length; ++i) m_parameters[i] = new Parameter(infos[i].ParameterType);
            }
            return m_parameters;
        }
    }

    void Forget()
    {
        m_method = null;
        m_parameters = null;
    }

    MethodInfo Method()
    {
        if (m_method != null) return m_method;
        if (ReferenceEquals(m_target, null) || string.IsNullOrEmpty(m_methodName)) return null;
        for (Type t = m_target.GetType(); t != null && m_method == null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == m_methodName && !m.IsGenericMethodDefinition)
                {
                    m_method = m;
                    break;
                }
            }
        }
        return m_method;
    }

    /// <summary>Calls the method on the target; false when there is nothing to call.</summary>
    public bool Execute()
    {
        if (m_target == null) return false;
        MethodInfo m = Method();
        if (m == null)
        {
            Debug.LogWarning("EventDelegate: " + m_target.GetType().Name + " has no method " + m_methodName);
            return false;
        }
        Parameter[] ps = parameters;
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; ++i) args[i] = ps[i].Argument();
        object result;
        try
        {
            result = m.Invoke(m_target, args);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
        if (result is IEnumerator routine && m_target != null && m_target.gameObject.activeInHierarchy)
            m_target.StartCoroutine(routine);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }

    /// <summary>Makes del the only delegate of the list.</summary>
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        if (del != null) list.Add(del);
    }

    /// <summary>Adds del unless the list already calls the same method on the same target.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null || del == null) return;
        foreach (EventDelegate d in list)
            if (d != null && ReferenceEquals(d.m_target, del.m_target) && d.m_methodName == del.m_methodName) return;
        list.Add(del);
    }

    public override string ToString()
    {
        return (ReferenceEquals(m_target, null) ? "null" : m_target.GetType().Name) + "/" + m_methodName;
    }
}
