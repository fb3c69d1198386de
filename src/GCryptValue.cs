using System;
using UnityEngine;

/// <summary>
/// Holds one value of a saved or guarded field. A new instance holds default(T).
/// </summary>
[Serializable]
public class GCryptValue<T>
{
    [SerializeField]
    private T m_value;

    public T value
    {
        get { return m_value; }
        set { m_value = value; }
    }

    public GCryptValue()
    {
    }

    public GCryptValue(T value)
    {
        m_value = value;
    }
}
