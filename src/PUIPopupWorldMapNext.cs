/*
 * Confirm popup for moving on: OnNext stops scroll-position updating, asks the loading UI to load
 * the world map whose id is one above the current one, then hides itself, and Escape calls
 * OnClose.
 */
using UnityEngine;

public class PUIPopupWorldMapNext : PUIBase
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

	public void OnNext()
	{
		// 월드맵 로딩
		GSingletonMono<PWorldMapManager>.Inst.updateScrollPos = false;
		GSingletonMono<PWorldMapUIManager>.Inst.uiWorldMapLoading.ChangeMap(GSingletonMono<PWorldMapManager>.Inst.worldMapID + 1);

		gameObject.SetActive(false);
	}
}
