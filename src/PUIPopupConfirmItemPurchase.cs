/*
 * Plain confirmation popup that hides itself on close, including when the back key is pressed
 * through the escape manager.
 */
using UnityEngine;

public class PUIPopupConfirmItemPurchase : PUIBase {
	override public void OnEnable () {
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}
	
	void OnDisable () {		
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClose () {
		gameObject.SetActive(false);
	}
}
