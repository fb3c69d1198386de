using UnityEngine;

/// <summary>
/// Yes hides then runs cbYes; No and the back key just hide.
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
        this.gameObject.SetActive(false);
        if (null != cbYes) cbYes();
    }

    public void OnNo()
    {
        this.gameObject.SetActive(false);
    }
}
