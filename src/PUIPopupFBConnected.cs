/*
 * Shows the localized FB_Connected text each time it is enabled and pushes itself to
 * PEscapeManager so the back key calls OnClickClose; OnDisable pops that entry.
 */
using UnityEngine;

/// <summary>
/// Tells that Facebook is connected.
/// </summary>
public class PUIPopupFBConnected : PUIBase
{
    public UILabel uiLabelMsg;

    public override void OnEnable()
    {
        base.OnEnable();
        uiLabelMsg.text = Localization.Get("FB_Connected");
        GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClickClose");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
