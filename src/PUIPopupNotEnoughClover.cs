using UnityEngine;

/// <summary>
/// Notice of too few clovers; its button or the back key closes it.
/// </summary>
public class PUIPopupNotEnoughClover : PUIBase
{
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
}
