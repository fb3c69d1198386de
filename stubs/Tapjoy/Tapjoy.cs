// Stand-in for the Tapjoy SDK's Tapjoy class (TapjoyUnity; SDK stand-in, see README). Connect connects at
// once (an empty SDK key fails). The virtual currency "TCoin" is kept here, in memory, starting at 0:
// GetCurrencyBalance answers the balance, SpendCurrency takes the amount when the balance covers it,
// AwardCurrency adds it; each answers through its response event with the new balance, or its failure
// event (not connected, a negative amount, a balance too low). OnVideoStart and OnVideoComplete are
// raised by TJPlacement.ShowContent. Events are raised at once, and only when someone subscribed.
// Purchase tracking, user ids and the push setting are logged.
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnConnectFailureHandler();
        public delegate void OnVideoStartHandler();
        public delegate void OnVideoErrorHandler(string status);
        public delegate void OnVideoCompleteHandler();
        public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
        public delegate void OnGetCurrencyBalanceResponseFailureHandler(string error);
        public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
        public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
        public delegate void OnSpendCurrencyResponseFailureHandler(string error);
        public delegate void OnAwardCurrencyResponseHandler(string currencyName, int balance);
        public delegate void OnAwardCurrencyResponseFailureHandler(string error);

        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnConnectFailureHandler OnConnectFailure;
        public static event OnVideoStartHandler OnVideoStart;
        /// <summary>
        /// Nothing raises this event here, so a video never fails; the Tapjoy SDK raises it when a
        /// video cannot be played.
        /// </summary>
        public static event OnVideoErrorHandler OnVideoError;
        public static event OnVideoCompleteHandler OnVideoComplete;
        public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
        public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
        /// <summary>
        /// Nothing raises this event here, AwardCurrency included; the Tapjoy SDK raises it when
        /// the user has earned currency since the last balance check.
        /// </summary>
        public static event OnEarnedCurrencyHandler OnEarnedCurrency;
        public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
        public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
        public static event OnAwardCurrencyResponseHandler OnAwardCurrencyResponse;
        public static event OnAwardCurrencyResponseFailureHandler OnAwardCurrencyResponseFailure;

        const string CurrencyName = "TCoin";
        const string NotConnected = "Tapjoy is not connected";

        static int s_balance;
        static bool s_pushDisabled;

        public static bool IsConnected { get; private set; }

        public static void Connect(string sdkKey)
        {
            Debug.Log("Tapjoy.Connect");
            if (string.IsNullOrEmpty(sdkKey))
            {
                OnConnectFailureHandler failure = OnConnectFailure;
                if (failure != null) failure();
                return;
            }
            IsConnected = true;
            OnConnectSuccessHandler success = OnConnectSuccess;
            if (success != null) success();
        }

        public static void SetUserID(string userId)
        {
            Debug.Log("Tapjoy.SetUserID " + userId);
        }

        public static void GetCurrencyBalance()
        {
            Debug.Log("Tapjoy.GetCurrencyBalance");
            if (!IsConnected)
            {
                OnGetCurrencyBalanceResponseFailureHandler failure = OnGetCurrencyBalanceResponseFailure;
                if (failure != null) failure(NotConnected);
                return;
            }
            OnGetCurrencyBalanceResponseHandler response = OnGetCurrencyBalanceResponse;
            if (response != null) response(CurrencyName, s_balance);
        }

        public static void SpendCurrency(int amount)
        {
            Debug.Log("Tapjoy.SpendCurrency " + amount);
            string error = !IsConnected ? NotConnected : amount < 0 ? "Amount must not be negative" : amount > s_balance ? "Balance too low" : null;
            if (error != null)
            {
                OnSpendCurrencyResponseFailureHandler failure = OnSpendCurrencyResponseFailure;
                if (failure != null) failure(error);
                return;
            }
            s_balance -= amount;
            OnSpendCurrencyResponseHandler response = OnSpendCurrencyResponse;
            if (response != null) response(CurrencyName, s_balance);
        }

        public static void AwardCurrency(int amount)
        {
            Debug.Log("Tapjoy.AwardCurrency " + amount);
            string error = !IsConnected ? NotConnected : amount < 0 ? "Amount must not be negative" : null;
            if (error != null)
            {
                OnAwardCurrencyResponseFailureHandler failure = OnAwardCurrencyResponseFailure;
                if (failure != null) failure(error);
                return;
            }
            s_balance += amount;
            OnAwardCurrencyResponseHandler response = OnAwardCurrencyResponse;
            if (response != null) response(CurrencyName, s_balance);
        }

        public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature, string campaignId)
        {
            Debug.Log("Tapjoy.TrackPurchaseInGooglePlayStore " + skuDetails + " " + purchaseData + " campaign=" + campaignId);
        }

        public static void SetPushNotificationDisabled(bool disabled)
        {
            // The setting is only stored and logged: nothing here reads it and no push is ever
            // sent, whereas the SDK stops its push notifications.
            s_pushDisabled = disabled;
            Debug.Log("Tapjoy.SetPushNotificationDisabled " + s_pushDisabled);
        }

        internal static void VideoStarted()
        {
            OnVideoStartHandler handler = OnVideoStart;
            if (handler != null) handler();
        }

        internal static void VideoCompleted()
        {
            OnVideoCompleteHandler handler = OnVideoComplete;
            if (handler != null) handler();
        }
    }
}
