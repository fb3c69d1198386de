/*
 * Mailbox popup whose close button runs the PCheckEvent check on the scene object named
 * "CheckEvent" before hiding the popup.
 */
using UnityEngine;

public class PUIPopupCheckMailBox : PUIBase {
	GameObject CheckEvent;
	override public void Awake () {
		base.Awake();
		CheckEvent = GameObject.Find("CheckEvent");
	}

	override public void OnEnable () {
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}
	
	void OnDisable () {		
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClose () {
		CheckEvent.GetComponent<PCheckEvent>().CheckEvent();
		gameObject.SetActive(false);
	}
}
