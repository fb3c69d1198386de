/*
 * Wraps the Tapjoy SDK as a singleton. It connects once, keeps named placements and their
 * readiness, shows them, and mirrors the server-side virtual currency balance locally. SDK events
 * are hooked in OnEnable and unhooked in OnDisable, and each handler updates either a placement
 * entry in m_hashPlacement or the cached balance. AddPlacement must run after a successful
 * connect, because it returns early otherwise, and ShowPlacement only acts on names added earlier.
 * Spend, award and balance requests set m_IsReqCurrency, and every matching success or failure
 * callback clears it, so reqCurrency reports a request in flight.
 */
using UnityEngine;
using System;

public class GTapJoyManager : GSingletonMono<GTapJoyManager>
{
	public delegate void funcConnect(bool error) ;
	public delegate void funcVideo(bool error) ;

	/// <summary>
	/// Set by InitSDK; called with true on connect failure and false on success.
	/// </summary>
	private funcConnect m_onConnectCB ;
	/// <summary>
	/// A single slot shared by all placements. Each ShowPlacement call replaces it, even with null,
	/// so only the most recent caller hears video results or a failed wait.
	/// </summary>
	private funcVideo m_onVideoCB ;
	/// <summary>
	/// Local copy of the balance. Balance, spend and award responses replace it, and
	/// earned-currency events add to it.
	/// </summary>
	private int m_nCurrencyBalance = 0 ;
	private bool m_IsReqCurrency = false ;

	public int currencyBalance
	{
		get { return m_nCurrencyBalance ; }
		set { m_nCurrencyBalance = value ; }
	}
	public bool connected
	{
		get { return TapjoyUnity.Tapjoy.IsConnected ; }
	}
	/// <summary>
	/// True only while connected and a currency request is outstanding. A disconnect makes it false
	/// even if the flag is still set.
	/// </summary>
	public bool reqCurrency
	{
		get 
		{
			if( true == connected && true == m_IsReqCurrency )
			{
				return true ;
			}
			return false ;
		}
	}

	/// <summary>
	/// Load state for one placement name. IsReady is set when content arrives and IsFailed when the
	/// request fails or has no content. A dismiss clears both and starts a new request.
	/// </summary>
	private class S_Placement
	{
		public TapjoyUnity.TJPlacement	placement ;
		public bool						IsReady ;
		public bool						IsFailed ;	// the request failed or brought no content

		public S_Placement(){}
	}

	/// <summary>
	/// Seconds waited after a dismiss or a finished video before the balance request runs.
	/// </summary>
	private	const float		DELAY_REQ_CURRENCY = 3.5f ;
	/// <summary>
	/// Keyed by placement name. The SDK callbacks find their entry through placement.GetName(), so
	/// the key must be the name passed to CreatePlacement.
	/// </summary>
	private	System.Collections.Generic.Dictionary<string, S_Placement>	m_hashPlacement = new System.Collections.Generic.Dictionary<string, S_Placement>() ;

	/// <summary>
	/// The SDK events are static, so every handler added here must also be removed in OnDisable, or
	/// it stays subscribed after this object is disabled.
	/// </summary>
	void OnEnable()
	{
		// Register delegates
		TapjoyUnity.Tapjoy.OnConnectSuccess += OnConnectSuccess ;
		TapjoyUnity.Tapjoy.OnConnectFailure += OnConnectFailure ;

		TapjoyUnity.TJPlacement.OnRequestSuccess	+= OnPlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure	+= OnPlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady		+= OnPlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow		+= OnPlacementContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss	+= OnPlacementContentDismiss;

		// Set purchase request callbacks.
		TapjoyUnity.TJPlacement.OnPurchaseRequest	+= OnPurchaseRequest;
		// Set reward callbacks.
		TapjoyUnity.TJPlacement.OnRewardRequest		+= OnRewardRequest;

		TapjoyUnity.Tapjoy.OnVideoStart		+= OnVideoStart;
		TapjoyUnity.Tapjoy.OnVideoError		+= OnVideoError;
		TapjoyUnity.Tapjoy.OnVideoComplete	+= OnVideoComplete;

		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse			+= OnGetCurrencyBalanceResponse ;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure	+= OnGetCurrencyBalanceResponseFailure ;

		TapjoyUnity.Tapjoy.OnEarnedCurrency	+= OnEarnedCurrency ;

		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse			+= OnSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure	+= OnSpendCurrencyResponseFailure;

		TapjoyUnity.Tapjoy.OnAwardCurrencyResponse			+= OnAwardCurrencyResponse;
		TapjoyUnity.Tapjoy.OnAwardCurrencyResponseFailure	+= OnAwardCurrencyResponseFailure;
	}
	void OnDisable()
	{
		// Unregister delegates
		TapjoyUnity.Tapjoy.OnConnectSuccess -= OnConnectSuccess ;
		TapjoyUnity.Tapjoy.OnConnectFailure -= OnConnectFailure ;

		TapjoyUnity.TJPlacement.OnRequestSuccess	-= OnPlacementRequestSuccess;
		TapjoyUnity.TJPlacement.OnRequestFailure	-= OnPlacementRequestFailure;
		TapjoyUnity.TJPlacement.OnContentReady		-= OnPlacementContentReady;
		TapjoyUnity.TJPlacement.OnContentShow		-= OnPlacementContentShow;
		TapjoyUnity.TJPlacement.OnContentDismiss	-= OnPlacementContentDismiss;

		TapjoyUnity.TJPlacement.OnPurchaseRequest	-= OnPurchaseRequest;
		TapjoyUnity.TJPlacement.OnRewardRequest		-= OnRewardRequest;

		TapjoyUnity.Tapjoy.OnVideoStart		-= OnVideoStart;
		TapjoyUnity.Tapjoy.OnVideoError		-= OnVideoError;
		TapjoyUnity.Tapjoy.OnVideoComplete	-= OnVideoComplete;

		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse			-= OnGetCurrencyBalanceResponse ;
		TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure	-= OnGetCurrencyBalanceResponseFailure ;

		TapjoyUnity.Tapjoy.OnEarnedCurrency	-= OnEarnedCurrency ;

		TapjoyUnity.Tapjoy.OnSpendCurrencyResponse			-= OnSpendCurrencyResponse;
		TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure	-= OnSpendCurrencyResponseFailure;

		TapjoyUnity.Tapjoy.OnAwardCurrencyResponse			-= OnAwardCurrencyResponse;
		TapjoyUnity.Tapjoy.OnAwardCurrencyResponseFailure	-= OnAwardCurrencyResponseFailure;
	}
	public override void Awake()
	{
		base.Awake();
	}
	/// <summary>
	/// Resuming (pause == false) refreshes the cached balance.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if( false == pause ){
			OnReqGetCurrencyBalance() ;
		}
	}
	
	/// <summary>
	/// The callback is stored even when already connected. In that case Connect is skipped, so this
	/// call starts no new connect.
	/// </summary>
	public void InitSDK( string sdkKey, funcConnect onConnect )
	{
		m_onConnectCB = onConnect ;
		if( false == TapjoyUnity.Tapjoy.IsConnected ){
			TapjoyUnity.Tapjoy.Connect(sdkKey);
		}
	}
	public void SetUserID( string uid )
	{
		TapjoyUnity.Tapjoy.SetUserID( uid );
	}
	/// <summary>
	/// Does nothing, silently, before a connect. An existing entry is reused rather than
	/// duplicated. Its failure flag is cleared before content is requested again, so a waiting
	/// coroutine sees the new attempt.
	/// </summary>
	public void AddPlacement( string strName )
	{
		if( false == TapjoyUnity.Tapjoy.IsConnected )
		{
			// TapJoy가 초기화가 안되었습니다.
			return ;
		}

		S_Placement		stPlacement = null ;
		if( false == m_hashPlacement.TryGetValue( strName, out stPlacement ) )
		{
			stPlacement = new S_Placement() ;
			stPlacement.placement = TapjoyUnity.TJPlacement.CreatePlacement(strName) ;
			m_hashPlacement.Add( strName, stPlacement ) ;
		}
		stPlacement.IsFailed = false ;
		stPlacement.placement.RequestContent() ;
	}
	/// <summary>
	/// Unknown names are ignored and onVideoCB is not called. A ready placement is shown at once;
	/// otherwise a coroutine polls until the content is ready or has failed.
	/// </summary>
	public void ShowPlacement( string strName, funcVideo onVideoCB = null )
	{
		S_Placement		stPlacement = null ;
		m_onVideoCB = onVideoCB ;
		if( true == m_hashPlacement.TryGetValue( strName, out stPlacement ) )
		{
			if( true == stPlacement.IsReady ){
				stPlacement.placement.ShowContent() ;
			}else{
				StartCoroutine( OnWaitPlacement( stPlacement ) ) ;
			}
		}
	}
	/// <summary>
	/// Returns false for names never added.
	/// </summary>
	public bool IsReadyPlacement( string strName )
	{
		S_Placement		stPlacement = null ;
		if( true == m_hashPlacement.TryGetValue( strName, out stPlacement ) )
		{
			return stPlacement.IsReady ;
		}

		return false ;
	}
	public void SpendCurrency( int nAmount )
	{
		m_IsReqCurrency = true ;
		TapjoyUnity.Tapjoy.SpendCurrency(nAmount);
	}
	public void AwardCurrency( int nAmount )
	{
		m_IsReqCurrency = true ;
		TapjoyUnity.Tapjoy.AwardCurrency(nAmount);
	}
	public void TrackPurchase(string skuDetails, string purchaseData, string dataSignature, string campaignId = null)
	{
		TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(skuDetails, purchaseData, dataSignature, campaignId);
	}
	/// <summary>
	/// false means no error. A balance request follows each successful connect.
	/// </summary>
	public void OnConnectSuccess()
	{
		if( null != m_onConnectCB ){
			m_onConnectCB(false) ;
		}

		OnReqGetCurrencyBalance() ;
	}
	public void OnConnectFailure()
	{
		if(null != m_onConnectCB){
			m_onConnectCB(true) ;
		}
	}
	public void OnPlacementRequestSuccess(TapjoyUnity.TJPlacement placement)
	{
	}
	/// <summary>
	/// Marks the entry failed, which ends any coroutine waiting on it.
	/// </summary>
	public void OnPlacementRequestFailure(TapjoyUnity.TJPlacement placement, string error)
	{
		S_Placement		stPlacement = null ;
		if( true == m_hashPlacement.TryGetValue( placement.GetName(), out stPlacement ) )
		{
			stPlacement.IsFailed = true ;
		}
	}
	/// <summary>
	/// Content that arrives but is not available counts as a failure, the same as a failed request.
	/// </summary>
	public void OnPlacementContentReady(TapjoyUnity.TJPlacement placement)
	{
		if( true == placement.IsContentAvailable() )
		{
			S_Placement		stPlacement = null ;
			if( true == m_hashPlacement.TryGetValue( placement.GetName(), out stPlacement ) )
			{
				stPlacement.IsReady = true ;
			}
		}
		else
		{
			Debug.Log("C#: no content");
			S_Placement		stPlacement = null ;
			if( true == m_hashPlacement.TryGetValue( placement.GetName(), out stPlacement ) )
			{
				stPlacement.IsFailed = true ;
			}
		}
	}
	public void OnPlacementContentShow(TapjoyUnity.TJPlacement placement)
	{
	}
	/// <summary>
	/// Clears both flags and requests fresh content so the placement can be shown again.
	/// CancelInvoke drops any pending delayed call on this component. So several dismisses or
	/// completed videos in quick succession yield a single balance request 3.5 seconds after the
	/// last one.
	/// </summary>
	public void OnPlacementContentDismiss(TapjoyUnity.TJPlacement placement)
	{
		S_Placement		stPlacement = null ;
		if( true == m_hashPlacement.TryGetValue( placement.GetName(), out stPlacement ) )
		{
			stPlacement.IsReady = false ;
			stPlacement.IsFailed = false ;
			stPlacement.placement.RequestContent() ;
		}

		CancelInvoke() ;
		// Invoked by name, so renaming OnReqGetCurrencyBalance breaks this call without a compile
		// error.
		Invoke("OnReqGetCurrencyBalance", DELAY_REQ_CURRENCY ) ;
	}
	/// <summary>
	/// The action request is completed before the purchase starts, then the product id is passed to
	/// the billing manager.
	/// </summary>
	public void OnPurchaseRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string productId)
	{
		request.Completed() ;
		GVBBillingManager.Inst.Buy( productId, OnBillingBuyCB ) ;
	}
	/// <summary>
	/// On success, a fixed 70 berries are added whatever the product, the confirmation popup is
	/// shown, and the sale is logged with the product price and a tenth of it. For a price of 2.0
	/// the fourth argument is 0.2. Other results do nothing.
	/// </summary>
	private void OnBillingBuyCB( GVBBillingManager.E_BILLING_RESULT eResult, VoxelBusters.NativePlugins.BillingTransaction billing )
	{
		if( GVBBillingManager.E_BILLING_RESULT.Success == eResult )
		{
			// 아이템 구매성공.
			PUserManager.Inst.Berry += 70 ;
			PWorldMapUIManager.Inst.uiPopupConfirmItemPurchase.gameObject.SetActive( true ) ;

			// 구글 analytics에 구매정보 보냄.
			VoxelBusters.NativePlugins.BillingProduct product = GVBBillingManager.Inst.GetProduct(billing.ProductIdentifier) ;
			if(null != product){
				GGoogleAnalyticsManager.Inst.Log( billing.TransactionIdentifier, "BerryShop", (double)product.Price, product.Price * 0.1, 0.0, product.CurrencyCode ) ;
			}
		}
	}
	/// <summary>
	/// The rewarded quantity is sent to the server as an award. The cached balance updates when
	/// OnAwardCurrencyResponse arrives.
	/// </summary>
	public void OnRewardRequest(TapjoyUnity.TJPlacement placement, TapjoyUnity.TJActionRequest request, string itemId, int quantity)
	{
		request.Completed();
		AwardCurrency(quantity);
	}
	public void OnVideoStart()
	{
	}
	public void OnVideoError(string status)
	{
		if( null != m_onVideoCB ){
			m_onVideoCB(true) ;
		}
	}
	/// <summary>
	/// After reporting success, schedules the same delayed balance refresh as a dismiss.
	/// </summary>
	public void OnVideoComplete()
	{
		if( null != m_onVideoCB ){
			m_onVideoCB(false) ;
		}

		CancelInvoke() ;
		Invoke("OnReqGetCurrencyBalance", DELAY_REQ_CURRENCY ) ;
	}
	public void OnGetCurrencyBalanceResponse( string currencyName, int balance )
	{
		currencyBalance = balance ;
		m_IsReqCurrency = false ;
	}
	/// <summary>
	/// Every response handler, success or failure, clears m_IsReqCurrency so reqCurrency does not
	/// stay true after a failed request.
	/// </summary>
	public void OnGetCurrencyBalanceResponseFailure( string error )
	{
		if( false == String.IsNullOrEmpty(error) )
		{
		}

		m_IsReqCurrency = false ;
	}
	/// <summary>
	/// Adds the amount to the cached balance rather than replacing it. A balance of 100 plus an
	/// earned 25 gives 125.
	/// </summary>
	public void OnEarnedCurrency( string currencyName, int amount )
	{
		currencyBalance = currencyBalance + amount ;
		m_IsReqCurrency = false ;
	}
	/// <summary>
	/// Writes the field directly, which has the same effect as the currencyBalance setter.
	/// </summary>
	public void OnSpendCurrencyResponse(string currencyName, int balance)
	{
		m_nCurrencyBalance = balance ;
		m_IsReqCurrency = false ;
	}
	public void OnSpendCurrencyResponseFailure(string error)
	{
		if( false == String.IsNullOrEmpty(error) )
		{
		}

		m_IsReqCurrency = false ;
	}
	public void OnAwardCurrencyResponse(string currencyName, int balance)
	{
		currencyBalance = balance ;
		m_IsReqCurrency = false ;
	}
	public void OnAwardCurrencyResponseFailure(string error)
	{
		if( false == String.IsNullOrEmpty(error) )
		{
		}

		m_IsReqCurrency = false ;
	}

	/// <summary>
	/// Polls once per frame. If content never becomes ready and no failure is reported, the loop
	/// keeps running.
	/// </summary>
	private System.Collections.IEnumerator OnWaitPlacement( S_Placement stPlacement )
	{
		// A failed request ends the wait and reports an error to the video callback.
		while( false == stPlacement.IsReady && false == stPlacement.IsFailed )
		{
			yield return null ;
		}

		// If the placement is ready, its content is shown. Otherwise it failed, and the current
		// video callback, if any, gets true.
		if( true == stPlacement.IsReady ){
			stPlacement.placement.ShowContent() ;
		}else if( null != m_onVideoCB ){
			m_onVideoCB(true) ;
		}
	}

	/// <summary>
	/// Called on connect, on resume, and 3.5 seconds after a dismiss or a finished video.
	/// </summary>
	private void OnReqGetCurrencyBalance()
	{
		m_IsReqCurrency = true ;
		TapjoyUnity.Tapjoy.GetCurrencyBalance() ;
	}
}
