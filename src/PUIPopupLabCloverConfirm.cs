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
    /// The callback runs before the popup hides.
    /// </summary>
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
