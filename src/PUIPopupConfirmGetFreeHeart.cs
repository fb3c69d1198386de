/*
 * Confirmation popup. Its OnClose calls the callback given to Init, then hides the popup; the
 * callback is kept, so it runs again on every later close.
 */
using UnityEngine;

public class PUIPopupConfirmGetFreeHeart : PUIBase {
	System.Action cbCallback;

	public void Init (System.Action cbCallback) {
		this.cbCallback = cbCallback;
	}

	override public void OnEnable () {
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}
	
	void OnDisable () {		
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClose () {
		if (null != cbCallback) {
			cbCallback();
		}
		gameObject.SetActive(false);
	}
}
