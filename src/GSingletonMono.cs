using UnityEngine;

/// <summary>
/// MonoBehaviour 싱글톤 베이스.
/// Inst finds the live instance (one placed in the scene, or one made before) and otherwise makes one
/// on a new GameObject named after the class. The instance is kept across scene loads.
/// </summary>
public class GSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_inst;

    public static T Inst
    {
        get
        {
            // A destroyed instance compares equal to null, so a new one is looked up or made.
            if (null == s_inst)
            {
                s_inst = FindObjectOfType<T>();
                if (null == s_inst)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    // Awake registers the new component as the instance before anything it calls
                    // can ask for Inst again.
                    T inst = go.AddComponent<T>();
                    if (null == s_inst)
                        s_inst = inst;
                }
            }
            return s_inst;
        }
    }

    /// <summary>
    /// True while an instance is alive; unlike Inst it never makes one.
    /// </summary>
    public static bool IsValid()
    {
        return null != s_inst;
    }

    public virtual void Awake()
    {
        if (null == s_inst)
            s_inst = this as T;

        if (s_inst == this)
            DontDestroyOnLoad(gameObject);
    }
}
