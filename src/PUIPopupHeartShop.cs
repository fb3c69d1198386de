/*
 * Heart shop popup. It shows the next heart charge time, sells 8 hearts for 144 berries, and
 * grants one heart after a rewarded ad from one of two providers. When inGameContinue is set,
 * closing shows the level-fail popup again, while buying spends a heart, resets play and hides the
 * level popups. Init stores a callback that goes to the free-heart confirmation popup.
 */
using UnityEngine;

public class PUIPopupHeartShop : PUIBase {

    public UILabel lbChargeTime;
    /// <summary>
    /// Last HeartExpiredTime shown; UpdateTime rebuilds the label only when this string changes.
    /// </summary>
    string cacheTime;
    public UILabel heartPrice;

    public System.Action cbAfterAd;


    public bool inGameContinue { get; set; }

    public void Init( System.Action cb = null )
    {
        cbAfterAd = cb;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        
        heartPrice.text = 144.ToString();

        GSingletonMono<PEscapeManager>.Inst.Push( this.gameObject, "OnClose" );
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop( this.gameObject );
    } 


    void FixedUpdate()
    {
        UpdateTime( );
    }

    void UpdateTime()
    {
        string newTime = GSingletonMono<PUserManager>.Inst.HeartExpiredTime;
        if ( cacheTime == newTime ) 
            return;

        cacheTime = newTime;
        lbChargeTime.text = string.Format(Localization.Get("HS_charging"), newTime);
    }

    public void OnClose()
    {
        this.gameObject.SetActive(false);
        if ( inGameContinue )
        {
            GSingletonMono<PUIManager>.Inst.uiPopupLevelFail.Show(  );
            inGameContinue = false;
        }

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "HeartShop", "Close HeartShop", 0); 
    }

    public void OnBuy()
    {
        this.gameObject.SetActive(false);
        // The check runs after the popup is already hidden, so a shortfall leaves only the
        // not-enough-berry popup on screen.
        if (144 > GSingletonMono<PUserManager>.Inst.Berry)
        {
            //not enough berry
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughBerry.gameObject.SetActive(true);
            this.gameObject.SetActive(false);
            return;
        }

        GSingletonMono<PUserManager>.Inst.Berry -= 144;
        GSingletonMono<PUserManager>.Inst.Heart += 8;
        //buy heart
        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log(string.Empty, "Add 8 Heart", "Contents04", "Contents", 8, 1);

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "HeartShop", "Buy Heart", 1); 


		GSingletonMono<GIgawManager>.Inst.retention("Add 8 hearts at heartshot for 72 berries");

        if (inGameContinue)
        {
            // The continue uses one of the hearts just bought, so the net gain is 7.
            GSingletonMono<PUserManager>.Inst.Heart -= 1;
            GSingletonMono<PPlayManager>.Inst.Reset();
            inGameContinue = false;
            // The level's popup stayed open under the shop; play goes on without it.
            GSingletonMono<PUIManager>.Inst.uiPopupLevelFail.gameObject.SetActive(false);
            GSingletonMono<PUIManager>.Inst.uiPopupLevelClear.gameObject.SetActive(false);
        }
    }

    public void OnAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNoResponse.gameObject.SetActive(true);
            return;
        }

        // Range(0, 10) yields 0 to 9, so 0 to 4 go to Unity Ads and 5 to 9 go to AdColony, an even
        // split.
        var rand = UnityEngine.Random.Range(0, 10);
        
        if ( rand < 5 ) 
        {
            GSingletonMono<UnityAdsRewaredManager>.Inst.ShowRewardedAd(new UnityAdsRewaredManager.funcReward(OnAdsCompleteCB));
        }
        else
        {
            GSingletonMono<AdcolonyManager>.Inst.RequestAd(new AdcolonyManager.funcReward(OnAdsCompleteCB));
        }
        
    }

    /// <summary>
    /// Callback shared by both ad providers. On success it adds one heart, hides the shop and opens
    /// the confirmation popup carrying cbAfterAd; on error nothing happens.
    /// </summary>
    void OnAdsCompleteCB(bool error, int nRewardQty)
    {
        if (false == error)
        {
            GSingletonMono<PUserManager>.Inst.Heart += 1;

            this.gameObject.SetActive(false);
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupConfirmGetFreeHeart.gameObject.SetActive(true);
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupConfirmGetFreeHeart.Init(cbAfterAd);

            GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "HeartShop", "Free heart x1", 1); 

			//free heart 
			GSingletonMono<GIgawManager>.Inst.retention("Add 8 hearts at heartshot via whatching Ads");
        }
    }


}
