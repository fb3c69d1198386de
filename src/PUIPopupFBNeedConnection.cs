/*
 * Fills its label with the localized FB_NeedConnection text on each enable; while it is active,
 * PEscapeManager maps the back key to OnClickClose, and OnDisable pops that entry again.
 */
using UnityEngine;

/// <summary>
/// Tells that sharing needs a Facebook connection first.
/// </summary>
public class PUIPopupFBNeedConnection : PUIBase
{
    public UILabel uiLabelMsg;

    public override void OnEnable()
    {
        base.OnEnable();
        uiLabelMsg.text = Localization.Get("FB_NeedConnection");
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
