using UnityEngine;

/// <summary>
/// Asks before spending clovers; desc fills the localized message.
/// </summary>
public class PUIPopupLabCloverConfirm : PUIBase
{

    public System.Action cbYes;
    public UILabel lbMsg;

    public void Init(string desc)
    {
        lbMsg.text = string.Format(Localization.Get("PopLab_needclover"), desc);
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

    /// <summary>
    /// The popup hides before the callback runs, so a notice the callback opens stays on top.
    /// </summary>
    public void OnYes()
    {
        this.gameObject.SetActive(false);
        if (null != cbYes) cbYes();
    }

    public void OnNo()
    {
        this.gameObject.SetActive(false);
    }
}
