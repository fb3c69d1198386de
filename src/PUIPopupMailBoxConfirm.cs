/*
 * Init puts the mail count into the localized MailBox_recvall text. Yes runs cbYes, when one is
 * set, while the popup is still active and then hides it. No and the back key only hide it,
 * receiving nothing.
 */
using UnityEngine;

/// <summary>
/// Asks before receiving every mail at once; cbYes receives them.
/// </summary>
public class PUIPopupMailBoxConfirm : PUIBase
{
    public System.Action cbYes;
    public UILabel lbMsg;

    public void Init(int nCount)
    {
        lbMsg.text = string.Format(Localization.Get("MailBox_recvall"), nCount);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnNo");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
    }

    public void OnYes()
    {
        if (null != cbYes) cbYes();
        this.gameObject.SetActive(false);
    }

    public void OnNo()
    {
        this.gameObject.SetActive(false);
    }
}
