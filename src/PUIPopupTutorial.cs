using UnityEngine;

/// <summary>
/// Popup with no behaviour of its own beyond PUIBase.
/// </summary>
public class PUIPopupTutorial : PUIBase
{
}
