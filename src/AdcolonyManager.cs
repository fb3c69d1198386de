using UnityEngine;

/// <summary>
/// AdColony rewarded-video wrapper, shaped like UnityAdsRewaredManager: RequestAd shows an ad and
/// answers funcReward with error true when none could be shown.
/// </summary>
public class AdcolonyManager : GSingletonMono<AdcolonyManager>
{
    public delegate void funcReward(bool error, int nRewardQty);

    private const string APP_ID = "YOUR_ADCOLONY_APP_ID";
    private const string ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";

    private bool m_IsConfigured;

    public void RequestAd(funcReward onCallback)
    {
        if (false == m_IsConfigured)
        {
            AdColony.Ads.Configure(APP_ID, new string[] { ZONE_ID });
            m_IsConfigured = true;
        }

        if (false == AdColony.Ads.IsReady(ZONE_ID))
        {
            if (null != onCallback)
                onCallback(true, 0);
            return;
        }

        AdColony.Ads.ShowRewardedAd(ZONE_ID, (bool success, int nRewardQty) =>
        {
            if (null != onCallback)
                onCallback(false == success, nRewardQty);
        });
    }
}
