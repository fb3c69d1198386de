using UnityEngine;

public class UIPopupNotEnoughNut : PUIBase
{	
	public UILabel currentNutQty;

	public override void OnEnable()
	{
		base.OnEnable();	
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClick");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void OnClick()
	{
		gameObject.SetActive(false);
		
	}

	/// <summary>
	/// Despite the parameter name, the caller passes the player's current nut count, and the text
	/// shows that count.
	/// </summary>
	public void Init(int lackOfNut)
	{
		currentNutQty.text = string.Format(Localization.Get("Exchange_Desc_CurrentQty"), lackOfNut);
	}
}
