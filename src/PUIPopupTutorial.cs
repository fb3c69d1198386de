using UnityEngine;

/// <summary>
/// A stage's tutorial (its art is the prefab Prefabs/Tutorial/Tutorial-<stage>-<type>); play waits
/// until its button or the back key closes it.
/// </summary>
public class PUIPopupTutorial : PUIBase
{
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
}
