using UnityEngine;

/// <summary>
/// Tells whether the Facebook login worked; success is set before it is shown.
/// </summary>
public class PUIPopupFBConnetCheck : PUIBase
{
    public bool success { get; set; }
}
