using UnityEngine;

/// <summary>
/// Yes runs cbYes then hides; No and the back key just hide.
/// </summary>
public class PUIPopupLabUnlockConfirm : PUIBase
{
    public System.Action cbYes;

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
