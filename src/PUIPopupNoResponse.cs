using UnityEngine;

/// <summary>
/// Notice that the ad could not be shown; its button or the back key closes it.
/// </summary>
public class PUIPopupNoResponse : PUIBase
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
