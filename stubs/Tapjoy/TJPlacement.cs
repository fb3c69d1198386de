// Stand-in for the Tapjoy SDK's TJPlacement and TJActionRequest (TapjoyUnity; SDK stand-in, see README).
// A placement is a named ad slot. RequestContent loads an ad at once when Tapjoy is connected (raises
// OnRequestSuccess, then OnContentReady; otherwise OnRequestFailure). ShowContent plays a loaded ad to
// its end: OnContentShow, Tapjoy.OnVideoStart, Tapjoy.OnVideoComplete, then OnContentDismiss; the ad is
// then used up, so the placement needs a new request before the next show. Events are raised at once,
// and only when someone subscribed. A TJActionRequest (made by
// the SDK, never here) only notes that it was completed.
using UnityEngine;

namespace TapjoyUnity
{
    public class TJPlacement
    {
        public delegate void OnRequestSuccessHandler(TJPlacement placement);
        public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
        public delegate void OnContentReadyHandler(TJPlacement placement);
        public delegate void OnContentShowHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);
        public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
        public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

        public static event OnRequestSuccessHandler OnRequestSuccess;
        public static event OnRequestFailureHandler OnRequestFailure;
        public static event OnContentReadyHandler OnContentReady;
        public static event OnContentShowHandler OnContentShow;
        public static event OnContentDismissHandler OnContentDismiss;
        public static event OnPurchaseRequestHandler OnPurchaseRequest;
        public static event OnRewardRequestHandler OnRewardRequest;

        readonly string m_name;
        bool m_available;

        TJPlacement(string name)
        {
            m_name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            Debug.Log("TJPlacement.CreatePlacement " + placementName);
            return new TJPlacement(placementName);
        }

        public string GetName() { return m_name; }

        public bool IsContentAvailable() { return m_available; }

        public void RequestContent()
        {
            Debug.Log("TJPlacement.RequestContent " + m_name);
            if (!Tapjoy.IsConnected)
            {
                OnRequestFailureHandler failure = OnRequestFailure;
                if (failure != null) failure(this, "Tapjoy is not connected");
                return;
            }
            m_available = true;
            OnRequestSuccessHandler success = OnRequestSuccess;
            if (success != null) success(this);
            OnContentReadyHandler ready = OnContentReady;
            if (ready != null) ready(this);
        }

        public void ShowContent()
        {
            if (!m_available)
            {
                Debug.LogWarning("TJPlacement.ShowContent " + m_name + ": no content loaded");
                return;
            }
            Debug.Log("TJPlacement.ShowContent " + m_name);
            m_available = false;
            OnContentShowHandler show = OnContentShow;
            if (show != null) show(this);
            Tapjoy.VideoStarted();
            Tapjoy.VideoCompleted();
            OnContentDismissHandler dismiss = OnContentDismiss;
            if (dismiss != null) dismiss(this);
        }
    }

    public class TJActionRequest
    {
        readonly string m_requestId;
        bool m_completed;

        internal TJActionRequest(string requestId)
        {
            m_requestId = requestId;
        }

        public void Completed()
        {
            if (m_completed) return;
            m_completed = true;
            Debug.Log("TJActionRequest.Completed " + m_requestId);
        }
    }
}
