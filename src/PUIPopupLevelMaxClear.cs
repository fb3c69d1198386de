using UnityEngine;

/// <summary>
/// Shown when the last stage of the world-map data is cleared; it only closes.
/// </summary>
public class PUIPopupLevelMaxClear : PUIBase
{
	public override void OnEnable ()
	{
		base.OnEnable ();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
