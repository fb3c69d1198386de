/*
 * Popup that pushes OnClose to PEscapeManager when enabled and pops it when disabled; OnClose only
 * hides it.
 */
using UnityEngine;

public class PUIPopupGetCrossAdsRewards : PUIBase 
{
    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push( this.gameObject, "OnClose" );
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop( this.gameObject );
    }


    public void OnClose()
    {
        this.gameObject.SetActive( false );
    }
}
