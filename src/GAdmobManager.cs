/*
 * Shows Google ads through two objects made by RequestAds, which has to run first: until then
 * ShowBanner and HideBanner do nothing and ShowInterstitial answers error at once. The callback
 * given to ShowInterstitial is held in m_onInterstitial until the ad's closed event hands it back.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Google Mobile Ads wrapper: RequestAds loads the banner and the interstitial once;
/// ShowInterstitial answers through its callback when the ad closes (error true when none was
/// loaded) and loads the next one.
/// </summary>
public class GAdmobManager : GSingletonMono<GAdmobManager>
{
    private const string BANNER_ID = "YOUR_ADMOB_BANNER_ID";
    private const string INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";

    private BannerView m_banner;
    private InterstitialAd m_interstitial;
    private System.Action<bool> m_onInterstitial;

    public void RequestAds()
    {
        if (null == m_banner)
        {
            m_banner = new BannerView(BANNER_ID, AdSize.Banner, AdPosition.Bottom);
            m_banner.LoadAd(new AdRequest.Builder().Build());
            // The banner starts hidden once its load is asked for; it appears only when ShowBanner
            // is called.
            m_banner.Hide();
        }

        if (null == m_interstitial)
        {
            m_interstitial = new InterstitialAd(INTERSTITIAL_ID);
            // Subscribed once, when the interstitial is made, so each close runs
            // OnInterstitialClosed a single time.
            m_interstitial.OnAdClosed += OnInterstitialClosed;
            m_interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    public void ShowBanner()
    {
        if (null != m_banner)
            m_banner.Show();
    }

    public void HideBanner()
    {
        if (null != m_banner)
            m_banner.Hide();
    }

    public void ShowInterstitial(System.Action<bool> onCallback)
    {
        if (null == m_interstitial || false == m_interstitial.IsLoaded())
        {
            if (null != onCallback)
                onCallback(true);
            return;
        }

        m_onInterstitial = onCallback;
        m_interstitial.Show();
    }

    void OnInterstitialClosed(object sender, System.EventArgs args)
    {
        // The same InterstitialAd object is loaded again, so a later ShowInterstitial can find it
        // loaded.
        m_interstitial.LoadAd(new AdRequest.Builder().Build());

        System.Action<bool> onCallback = m_onInterstitial;
        // Cleared before the call, so a close with no pending show answers nobody, and a callback
        // that calls ShowInterstitial again keeps the callback it stores.
        m_onInterstitial = null;
        if (null != onCallback)
            onCallback(false);
    }
}
