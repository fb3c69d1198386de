/*
 * Confirms a completed nut exchange: Init fills the localized "ExchangeMsg" text with the nut and
 * berry counts, and the popup closes through OnClose or PEscapeManager.
 */
using UnityEngine;

public class UIPopupGetNutAlert : PUIBase
{	
	public UILabel alertMsg;

	public override void Awake()
	{
		base.Awake();
	}

	public override void OnEnable()
	{
		base.OnEnable();	
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClose()
	{
		gameObject.SetActive(false);
	}

	public void Init(int nutQty, int berryQty)
	{
		alertMsg.text = string.Format(Localization.Get("ExchangeMsg"), nutQty, berryQty);
	}
}
