// Stand-in for the Google Mobile Ads SDK's BannerView (GoogleMobileAds.Api; SDK stand-in, see README):
// there is no screen to put a banner on, so a banner loads, shows and closes at once. Each call is
// logged; a destroyed banner ignores further calls.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly string m_adUnitId;
        readonly AdSize m_size;
        readonly AdPosition m_position;
        bool m_destroyed;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            m_adUnitId = adUnitId;
            m_size = size;
            m_position = position;
        }

        public void LoadAd(AdRequest request) { Log("LoadAd (loaded)"); }

        public void Show() { Log("Show (shown and closed at once)"); }

        public void Hide() { Log("Hide"); }

        public void Destroy()
        {
            Log("Destroy");
            m_destroyed = true;
        }

        void Log(string what)
        {
            Debug.Log("BannerView " + m_adUnitId + " " + m_size + " " + m_position + ": " + what + (m_destroyed ? " ignored, banner destroyed" : string.Empty));
        }
    }
}
