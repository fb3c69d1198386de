/*
 * Error popup for a wrong coupon number that hides itself from its close button or from Escape
 * while enabled.
 */
using UnityEngine;

public class PUIPopupWrongCouponNumber : PUIBase
{
	public UILabel uiLableMsg;

	public override void OnEnable ()
	{
		base.OnEnable ();
		
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClickClose");
	}
	
	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClickClose()
	{
		gameObject.SetActive(false);
	}
}
