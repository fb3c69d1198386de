/*
 * Trades chestnuts for berries at a fixed two-to-one rate through four preset buttons. Each button
 * sets the nut request and its berry reward, then calls exchange, which checks the balance held by
 * PUserManager. On success it deducts the nuts, adds the berries through PMailBoxManager, logs the
 * trade and opens the success alert; otherwise it opens the not-enough popup with the current
 * count. OnClose is registered with PEscapeManager while the popup is enabled and popped on
 * disable.
 */
using UnityEngine;

public class NutExchange : PUIBase
{	
	public UILabel currentNutQty;
	public int requestNut;
	public int rewardBerry;


	public override void Awake()
	{
		base.Awake();
	}

	public override void OnEnable()
	{
		base.OnEnable();	
		showNutQty();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	

	public void OnClose()
	{
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupExchange.gameObject.SetActive(false);
	}

	public void showNutQty()
	{
		currentNutQty.text = string.Format(Localization.Get("Exchange_Desc_CurrentQty"), GSingletonMono<PUserManager>.Inst.Chestnut);
	}
	
	public void Btn6()
	{	
		requestNut = 6;
		// Integer division halves the request, so 6 nuts give 3 berries and 40 give 20.
		rewardBerry = requestNut/2;

		exchange(requestNut, rewardBerry);
	}
	
	public void Btn12()
	{
		requestNut = 12;
		rewardBerry = requestNut/2;
		
		exchange(requestNut, rewardBerry);
	}
	
	public void Btn20()
	{
		requestNut =20;
		rewardBerry = requestNut/2;
		
		exchange(requestNut, rewardBerry);		
	}
	public void Btn40()
	{
		requestNut = 40;
		rewardBerry = requestNut/2;
		
		exchange(requestNut, rewardBerry);
	}

	void exchange(int nutQty, int berryQty)
	{		
		// An exact balance passes, so holding 6 and asking 6 leaves 0.
		if (GSingletonMono<PUserManager>.Inst.Chestnut >= nutQty)
		{
			GSingletonMono<PUserManager>.Inst.Chestnut -= nutQty;
			GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_EXCHANGE, PItemManager.E_TYPE.Berry, berryQty);
			
			// analytics - exchange nut with berry
			GSingletonMono<GIgawManager>.Inst.retention(string.Format("Exchanged {0} Nut with {1} Berries", nutQty, berryQty));

			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupGetNutAlert.gameObject.SetActive(true);
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupGetNutAlert.Init(nutQty, berryQty);				
			// Refreshes the label after the deduction so it shows the new balance.
			showNutQty();
		}
		else // not enough nut
		{
			showNotEnoughNut(GSingletonMono<PUserManager>.Inst.Chestnut);		
		}
	}

	void showNotEnoughNut(int myNut)
	{
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotenoughNut.gameObject.SetActive(true);
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotenoughNut.Init(myNut);				
	}
}
