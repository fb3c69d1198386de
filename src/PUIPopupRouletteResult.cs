/*
 * Shows a roulette prize. Init toggles the won and empty views, builds an item icon under tmIcon
 * and fills the message with the name and count. OnClose hides the popup and returns that icon to
 * the pool, and Escape is routed to OnClose while the popup is enabled.
 */
using UnityEngine;

public class PUIPopupRouletteResult : PUIBase
{
	public UILabel		lbMsg;
	public GameObject	goGetItem;
	public GameObject	goEmptyItem;
	public Transform	tmIcon;
	private	GameObject	goIcon;		///< 아이콘

	public override void OnEnable ()
	{
		base.OnEnable ();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}
	
	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
		
	public void Init(bool isSuccess, PItemManager.E_TYPE type, string itemName, int count)
	{
		goGetItem.SetActive(isSuccess);
		goEmptyItem.SetActive(!isSuccess);

		goIcon = PItemManager.MakeBoosterIcon(type, tmIcon);

		if (isSuccess)
			lbMsg.text = string.Format(Localization.Get("PopRoulette_result"), itemName, count);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);

		if (null != goIcon)
		{
			GSingletonMono<GPoolManager>.Inst.Delete(goIcon);
			goIcon = null;
		}
	}
}
