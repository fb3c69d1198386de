using UnityEngine;

/// <summary>
/// Tells whether the Facebook login worked; success is set before it is shown.
/// </summary>
public class PUIPopupFBConnetCheck : PUIBase
{
    public UILabel uiLabelMsg;

    public bool success { get; set; }

    public override void OnEnable()
    {
        base.OnEnable();
        uiLabelMsg.text = Localization.Get(success ? "FB_Connected" : "FB_ConnectFailed");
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
