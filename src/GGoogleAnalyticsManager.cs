/*
 * Starts a Google Analytics v4 tracker session when this singleton starts, stops it on quit, and
 * forwards screen, event, item and transaction hits to it through four Log overloads. The tracker
 * is the static GoogleAnalyticsV4.instance. Start adopts one already in the scene, or else clones
 * the GAv4 object that GGoogleAnalyticsSetting assigns. Every Log call returns silently while no
 * tracker is registered.
 */
using UnityEngine;

public class GGoogleAnalyticsManager : GSingletonMono<GGoogleAnalyticsManager>
{
    public Object GAv4 { get; set; }
    private void Start()
    {
        // Registering a tracker found in the scene here makes the second check skip cloning GAv4.
        if(null == GoogleAnalyticsV4.instance)
        {
            GoogleAnalyticsV4 GAInstance = Object.FindObjectOfType<GoogleAnalyticsV4>();
            if(null != GAInstance){
                GoogleAnalyticsV4.instance = GAInstance;
            }
        }
        if(null == GoogleAnalyticsV4.instance)
        {
            Object.Instantiate(GAv4);
        }
        GoogleAnalyticsV4.instance.StartSession();
    }
    void OnApplicationQuit()
    {
        if(null == GoogleAnalyticsV4.instance)
            return;
        GoogleAnalyticsV4.instance.StopSession();
    }

    // 스크린뷰 호출
    public void Log(string title, string screenName)
    {
        if(null == GoogleAnalyticsV4.instance)
            return;
        // Sends one screen hit, built from screenName.
        GoogleAnalyticsV4.instance.LogScreen(new AppViewHitBuilder().SetScreenName(screenName));
    }
    // 이벤트뷰 호출
    public void Log(string eventCategory, string eventAction, string eventLabel, long value = 0)
    {
        // A call with three strings resolves to this overload with value 0, not to the two-string
        // screen overload.
        if(null == GoogleAnalyticsV4.instance)
            return;
        GoogleAnalyticsV4.instance.LogEvent(eventCategory, eventAction, eventLabel, value);
    }
    // 거래정보 항목별
    public void Log(string transID, string name, string sku, string category, double price, long quantity)
    {
        if(null == GoogleAnalyticsV4.instance)
            return;
        GoogleAnalyticsV4.instance.LogItem(transID, name, sku, category, price, quantity);
    }
    // 거래정보 거래별
    public void Log(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        if(null == GoogleAnalyticsV4.instance)
            return;
        GoogleAnalyticsV4.instance.LogTransaction(transID, affiliation, revenue, tax, shipping, currencyCode);
    }
}
