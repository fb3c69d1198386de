using UnityEngine;

/// <summary>
/// Base of every popup and HUD widget. Subclasses override Awake and OnEnable and call the base
/// first; OnDisable stays with each subclass (Unity finds it by name).
/// </summary>
public class PUIBase : MonoBehaviour
{
    public virtual void Awake()
    {
    }

    public virtual void OnEnable()
    {
    }
}
