using UnityEngine;

/// <summary>
/// A HUD counter badge (mail, quest, lab, battle zone): shows a number on its label.
/// </summary>
public class PHudCount : PUIBase
{
    public UILabel lbCount;

    public void SetCount(int nCount)
    {
        lbCount.text = nCount.ToString();
    }
}
