/*
 * Sells berries in packs of 10, 30, 70 and 120 through store billing or Tapjoy currency, plus one
 * free berry per completed rewarded ad. Awake overwrites each price label with the store price
 * when that product is found. Store purchases record the pack size in amount and raise goCollider
 * to block further taps. OnBillingBuyCB then grants and reports the pack and lowers the collider
 * whatever the result. Tapjoy and ad rewards go straight to cbReward, which adds berries and opens
 * the purchase-confirm popup.
 */
using UnityEngine;

public class PUIPopupStrawberryShop : PUIBase
{
	public UILabel	lbFree;
	public UILabel	lbPrice10;
	public UILabel	lbPrice30;
	public UILabel	lbPrice70;
	public UILabel	lbPrice120;
	public GameObject goCollider;

	/// <summary>
	/// The amount is held through GCryptValue, whose wrapper is created lazily on the first get or
	/// set.
	/// </summary>
	private GCryptValue<int>	m_cvAmount;
	public int amount
	{
		get
		{
			if (m_cvAmount == null)		m_cvAmount = new GCryptValue<int>();
			return m_cvAmount.value;
		}

		set
		{
			if (m_cvAmount == null)		m_cvAmount = new GCryptValue<int>();
			m_cvAmount.value = value;
		}
	}
	/// <summary>
	/// Set when the offerwall is opened and reset on each enable; while it is set, closing the shop
	/// skips the close placement.
	/// </summary>
	private bool m_IsTapjoyAd;
	private bool m_IsAdsRetry;

	public override void Awake()
	{
		base.Awake();

		VoxelBusters.NativePlugins.BillingProduct product = null;
		product = GSingletonMono<GVBBillingManager>.Inst.GetProduct("berry10");
		if (product != null)
			lbPrice10.text = product.LocalizedPrice;

		product = GSingletonMono<GVBBillingManager>.Inst.GetProduct("berry30");
		if (product != null)
			lbPrice30.text = product.LocalizedPrice;

		product = GSingletonMono<GVBBillingManager>.Inst.GetProduct("berry70");
		if (product != null)
			lbPrice70.text = product.LocalizedPrice;

		product = GSingletonMono<GVBBillingManager>.Inst.GetProduct("berry120");
		if (product != null)
			lbPrice120.text = product.LocalizedPrice;

		// 중복방지
		goCollider.SetActive(false);
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");

		// Resetting here means the close placement shows again on every new opening unless the
		// offerwall is opened during that visit.
		m_IsTapjoyAd = false;
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);

		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "BerryShop", "Close Berryshop");

		if (!m_IsTapjoyAd)
		{
			GSingletonMono<GTapJoyManager>.Inst.ShowPlacement(PConfig.TAPJOY_CLOSE_BERRY_SHOP);
		}
	}

	public void OnFree()
	{
		// 인터넷 연결 체크
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNoResponse.gameObject.SetActive(true);
			return;
		}
		
		m_IsAdsRetry = false;
		RequestUnityAds();
	}

	void RequestUnityAds()
	{
		GSingletonMono<UnityAdsRewaredManager>.Inst.ShowRewardedAd(OnAdsCompleteCB);
	}

	void RequestAdcolonyAds()
	{
		GSingletonMono<AdcolonyManager>.Inst.RequestAd(OnAdsCompleteCB);
	}

	/// <summary>
	/// The ad reward is a single berry. An error triggers one AdColony retry, and a second failure
	/// grants nothing.
	/// </summary>
	void OnAdsCompleteCB(bool error, int nRewardQty)
	{
		if (!error)
		{
			amount = 1;
			cbReward(1);

			GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "BerryShop", "Get FreeBerry", 1);
		}
		else if (false == m_IsAdsRetry)
		{
			// The AdColony fallback is tried once.
			m_IsAdsRetry = true;
			RequestAdcolonyAds();
		}
	}

	public void OnBuy10()
	{
		// The collider stays up until OnBillingBuyCB runs, and amount must be set before Buy
		// because the callback reads it to choose which pack to grant and report.
		goCollider.SetActive(true);
		amount = 10;
		
		GSingletonMono<GVBBillingManager>.Inst.Buy("berry10", OnBillingBuyCB);
	}

	public void OnBuy30()
	{
		goCollider.SetActive(true);
		amount = 30;
		
		GSingletonMono<GVBBillingManager>.Inst.Buy("berry30", OnBillingBuyCB);
	}

	public void OnBuy70()
	{
		goCollider.SetActive(true);
		amount = 70;

        GSingletonMono<GVBBillingManager>.Inst.Buy("berry70", OnBillingBuyCB);
	}

	public void OnBuy120()
	{
		goCollider.SetActive(true);
		amount = 120;

        GSingletonMono<GVBBillingManager>.Inst.Buy("berry120", OnBillingBuyCB);
	}

	public void OnTapjoyBuy10()
	{
		// Tapjoy prices are 2, 7, 13 and 21 coins for 10, 30, 70 and 120 berries. With a balance
		// of 5 the 10-pack leaves 3, while the 30-pack opens the not-enough-coin popup.
		if (2 > GSingletonMono<GTapJoyManager>.Inst.currencyBalance)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughTCoin.gameObject.SetActive(true);
			return;
		}

		// The local balance is lowered at once, the spend is also sent to Tapjoy, and the reward
		// is granted right after SpendCurrency returns.
		GSingletonMono<GTapJoyManager>.Inst.currencyBalance -= 2;
		GSingletonMono<GTapJoyManager>.Inst.SpendCurrency(2);

		amount = 10;
		cbReward(amount);
	}

	public void OnTapjoyBuy30()
	{
		if (7 > GSingletonMono<GTapJoyManager>.Inst.currencyBalance)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughTCoin.gameObject.SetActive(true);
			return;
		}
		
		GSingletonMono<GTapJoyManager>.Inst.currencyBalance -= 7;
		GSingletonMono<GTapJoyManager>.Inst.SpendCurrency(7);
		
		amount = 30;
		cbReward(amount);
	}

	public void OnTapjoyBuy70()
	{
		if (13 > GSingletonMono<GTapJoyManager>.Inst.currencyBalance)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughTCoin.gameObject.SetActive(true);
			return;
		}
		
		GSingletonMono<GTapJoyManager>.Inst.currencyBalance -= 13;
		GSingletonMono<GTapJoyManager>.Inst.SpendCurrency(13);
		
		amount = 70;
		cbReward(amount);
	}

	public void OnTapjoyBuy120()
	{
		if (21 > GSingletonMono<GTapJoyManager>.Inst.currencyBalance)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughTCoin.gameObject.SetActive(true);
			return;
		}
		
		GSingletonMono<GTapJoyManager>.Inst.currencyBalance -= 21;
		GSingletonMono<GTapJoyManager>.Inst.SpendCurrency(21);
		
		amount = 120;
		cbReward(amount);
	}

	public void OnClickTapjoyAd()
	{
		m_IsTapjoyAd = true;
		GSingletonMono<GTapJoyManager>.Inst.ShowPlacement(PConfig.TAPJOY_OFFERWALL);
	}

	public void cbReward(int count)
	{
		GSingletonMono<PUserManager>.Inst.Berry += count;

		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupConfirmItemPurchase.gameObject.SetActive(true);
	}

	/// <summary>
	/// Does the same as cbReward: it adds count berries and opens the confirm popup.
	/// </summary>
	public void igaPurchaseTracking(int count)
	{
		GSingletonMono<PUserManager>.Inst.Berry += count;

		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupConfirmItemPurchase.gameObject.SetActive(true);
	}

	void OnBillingBuyCB(GVBBillingManager.E_BILLING_RESULT eResult, VoxelBusters.NativePlugins.BillingTransaction billing)
	{
		// Only Success grants anything; any other result just lowers the collider at the end.
		if (eResult == GVBBillingManager.E_BILLING_RESULT.Success)
		{
			// 아이템 지급
			cbReward(amount);
			
			// amount is the pack chosen by the last OnBuy call, and each case reports that pack's
			// KRW price, so 30 berries is logged as 8900. A value outside the four sizes still
			// grants berries but logs neither event.
			switch (amount)
			{
			case 10:
				GSingletonMono<GIgawManager>.Inst.purchase("oid_1", "pid_1", "Berry_10", 3000, 1, GSingletonMono<GIgawManager>.Inst.Currency, "Worldmap.HUD.berryShop.berry");
				
				UnityEngine.Analytics.Analytics.Transaction("10 Berry", 3000.00m, "KRW");
				
				break;
				
			case 30:
				GSingletonMono<GIgawManager>.Inst.purchase("oid_2", "pid_2", "Berry_30", 8900, 1, GSingletonMono<GIgawManager>.Inst.Currency, "Worldmap.HUD.berryShop.berry");
				
				UnityEngine.Analytics.Analytics.Transaction("30 Berry", 8900.00m, "KRW");
				
				break;
				
			case 70:
				GSingletonMono<GIgawManager>.Inst.purchase("oid_3", "pid_3", "Berry_70", 17900, 1, GSingletonMono<GIgawManager>.Inst.Currency, "Worldmap.HUD.berryShop.berry");
				
				UnityEngine.Analytics.Analytics.Transaction("70 Berry", 17900.00m, "KRW");
				
				break;
				
			case 120:
				GSingletonMono<GIgawManager>.Inst.purchase("oid_4", "pid_4", "Berry_120", 27900, 1, GSingletonMono<GIgawManager>.Inst.Currency, "Worldmap.HUD.berryShop.berry");
				
				UnityEngine.Analytics.Analytics.Transaction("120 Berry", 27900.00m, "KRW");
				
				break;
			}
			
			// The Google Analytics log uses the store product's price, with a tenth of it as the
			// next argument, and is skipped when the product id isn't found.
			VoxelBusters.NativePlugins.BillingProduct product = GSingletonMono<GVBBillingManager>.Inst.GetProduct(billing.ProductIdentifier);                
			if(product != null)
				GSingletonMono<GGoogleAnalyticsManager>.Inst.Log(billing.TransactionIdentifier , "BerryShop", product.Price, product.Price * 0.1d, 0d, product.CurrencyCode);
		}
		
		// Runs on every result, so a failed or cancelled purchase frees the buttons again.
		goCollider.SetActive(false);
	}
}
