/*
 * Coupon entry popup. OK sends the typed code to GIgawManager.CheckCoupon. The callback either
 * shows the returned message in the wrong-coupon popup, or hides itself and mails a fixed reward
 * bundle chosen by the returned quantity. While enabled, the back key goes to OnClickClose through
 * PEscapeManager.
 */
using UnityEngine;

public class PUIPopupInputHungryCoupon : PUIBase
{
    public UIInput uiInput;

    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClickClose");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
    }

    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }


    public void OnClickOK()
    {
		// Sends the text shown by the input's label; an empty entry is passed on as is.
		GSingletonMono<GIgawManager>.Inst.CheckCoupon( OnIGAWorksCouponCB, uiInput.label.text );
    }


	/// <summary>
	/// The reward bundle is chosen from quantity alone, matched against PConfig coupon constants.
	/// </summary>
	public void OnIGAWorksCouponCB( bool error, string msg, int itemKey, string itemName, long quantity )
	{
		if( error )
		{
			// On error the popup closes and the wrong-coupon popup displays msg from the coupon
			// check.
			this.gameObject.SetActive(false);
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupWrongCouponNumber.uiLableMsg.text = msg;
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupWrongCouponNumber.gameObject.SetActive(true);
			return;
		}

		// Hides the entry popup before rewarding so the check-mailbox popup is the one left
		// visible.
		this.gameObject.SetActive(false);
		
		//	if C050, then quantity =50
		//	if C180, then quantity = 180
		//	if C510, then quantity = 510
		//	if C246, then quantity = 246
		//	if C265, then quantity = 265

		//hard-coded
		switch( quantity )
		{
		// Each case adds one mailbox entry per item type under E_HUNGRY_COUPON; the amounts are
		// fixed and do not scale with quantity.
		case PConfig.IGAWORKS_COUPON_QNT_Play_X4:	
			//hungry1 방 : +20 berry, +3 heart 
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Heart, 3);
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Berry, 20);
			break;
		case PConfig.IGAWORKS_COUPON_QNT_Review:			
			//hungry2방 : +10 berry, +5 heart
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Heart, 5);
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Berry, 10);
			break;
		case PConfig.IGAWORKS_COUPON_SAMPLES:			
			//hungry3 방 :  +추가더 늘림, +20clover, +3heart, +35berry
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.PetDelete, 2);     //펫 삭제권2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.ChangePos, 2);    //펫 위치바꾸기2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.MoveInc, 2);      //이동의정석2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Cross, 2);        //고급십자가2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Bomb, 2);         //폼 프리미엄2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Unicorn, 2);      //프리미엄 유니콘2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Clover, 20);      //클로버20
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Heart, 3);       //하트3
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Berry, 35);       //열매 35
			break;
		case PConfig.IGAWORKS_COUPON_QNT_Gold_Spoon:			
			//hungry4 방 : +170 berry
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Berry, 170);
			break;
		case PConfig.IGAWORKS_COUPON_QNT_Game_Suttle:			
			//hungry5 방 : +더 늘림, +10clover, +3heart
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Cross, 2);    //고급십자가2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Bomb, 2);     //폼 프리미엄2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Unicorn, 2);   //프리미엄 유니콘2
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Clover, 10);   //클로버10
            GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_HUNGRY_COUPON, PItemManager.E_TYPE.Heart, 3);    //하트3
			break;
		// A quantity matching no constant adds nothing, yet the check-mailbox popup below still
		// opens.
		default:
			break;
		}

		// Rewards wait in the mailbox rather than being granted directly, so the player is pointed
		// there.
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCheckMailBox.gameObject.SetActive(true);

	}


}
