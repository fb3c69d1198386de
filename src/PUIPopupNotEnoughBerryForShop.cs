using UnityEngine;

/// <summary>
/// Notice of too few berries for a level-clear package: the berries held and how many are missing
/// (the caller passes the shortfall as held minus price); its button or the back key closes it.
/// </summary>
public class PUIPopupNotEnoughBerryForShop : PUIBase
{
	public UILabel lbDesc;

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClick");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void Init(int nHave, int nNeed)
	{
		lbDesc.text = string.Format(Localization.Get("PopShop_notenoughberry"), nHave, Mathf.Abs(nNeed));
	}

	public void OnClick()
	{
		gameObject.SetActive(false);
	}
}
