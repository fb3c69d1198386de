// Stand-in for the Google Mobile Ads SDK's InterstitialAd (GoogleMobileAds.Api; SDK stand-in, see
// README): LoadAd loads an ad at once (IsLoaded becomes true, OnAdLoaded is raised); Show shows the
// loaded ad and closes it at once (OnAdClosed is raised) and uses it up, so the next Show needs a new
// LoadAd; Show without a loaded ad does nothing. Events are raised before the call returns. A destroyed
// interstitial ignores further calls. Each call is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        readonly string m_adUnitId;
        bool m_loaded;
        bool m_destroyed;

        public InterstitialAd(string adUnitId)
        {
            m_adUnitId = adUnitId;
        }

        public bool IsLoaded() { return m_loaded; }

        public void LoadAd(AdRequest request)
        {
            if (m_destroyed)
            {
                Debug.LogWarning("InterstitialAd " + m_adUnitId + ": LoadAd after Destroy ignored");
                return;
            }
            Debug.Log("InterstitialAd " + m_adUnitId + ": LoadAd (loaded)");
            m_loaded = true;
            EventHandler<EventArgs> handler = OnAdLoaded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (m_destroyed || !m_loaded)
            {
                Debug.LogWarning("InterstitialAd " + m_adUnitId + ": Show with no loaded ad ignored");
                return;
            }
            Debug.Log("InterstitialAd " + m_adUnitId + ": Show (shown and closed at once)");
            m_loaded = false;
            EventHandler<EventArgs> handler = OnAdClosed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("InterstitialAd " + m_adUnitId + ": Destroy");
            m_destroyed = true;
            m_loaded = false;
        }
    }
}
