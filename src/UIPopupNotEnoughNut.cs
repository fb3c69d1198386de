/*
 * Tells the player a nut exchange failed for lack of nuts, formatting the count with the same
 * localized key NutExchange uses. A click or PEscapeManager hides it.
 */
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
	/// The text shows the player's current nut count.
	/// </summary>
	public void Init(int currentNut)
	{
		currentNutQty.text = string.Format(Localization.Get("Exchange_Desc_CurrentQty"), currentNut);
	}
}
