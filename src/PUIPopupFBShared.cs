/*
 * Sets the label to the localized FB_Shared text each time it is enabled and pushes itself to
 * PEscapeManager with OnClickClose until OnDisable pops it.
 */
using UnityEngine;

/// <summary>
/// Tells that the Facebook share was posted.
/// </summary>
public class PUIPopupFBShared : PUIBase
{
    public UILabel uiLabelMsg;

    public override void OnEnable()
    {
        base.OnEnable();
        uiLabelMsg.text = Localization.Get("FB_Shared");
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
