// Stand-in for the Google Analytics V4 Unity plugin (GoogleAnalyticsV4, AppViewHitBuilder; SDK
// stand-in, see README). Nothing is sent anywhere: the tracker records the hits it is given, in order,
// as text ("session start", "screen <name>", "event <category>/<action>/<label>/<value>",
// "item <transaction>/<name>/<sku>/<category>/<price>/<quantity>",
// "transaction <id>/<affiliation>/<revenue>/<tax>/<shipping>/<currency>") in Hits, and logs each. The
// first tracker to wake while none is alive becomes instance and is kept across scenes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    List<string> m_hits = new List<string>();

    /// <summary>The hits recorded by this tracker, oldest first.</summary>
    public IList<string> Hits { get { return new ReadOnlyCollection<string>(m_hits); } }

    void Awake()
    {
        m_hits = new List<string>();
        if (instance != null) return;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartSession() { Hit("session start"); }

    public void StopSession() { Hit("session stop"); }

    public void LogScreen(string title) { Hit("screen " + title); }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Hit("screen " + (builder == null ? null : builder.GetScreenName()));
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Hit(Format("event {0}/{1}/{2}/{3}", eventCategory, eventAction, eventLabel, value));
    }

    public void LogItem(string transID, string name, string sku, string category, double price, long quantity)
    {
        Hit(Format("item {0}/{1}/{2}/{3}/{4}/{5}", transID, name, sku, category, price, quantity));
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        Hit(Format("transaction {0}/{1}/{2}/{3}/{4}/{5}", transID, affiliation, revenue, tax, shipping, currencyCode));
    }

    static string Format(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }

    void Hit(string hit)
    {
        m_hits.Add(hit);
        Debug.Log("GoogleAnalytics " + hit);
    }
}

public class AppViewHitBuilder
{
    string m_screenName;

    public AppViewHitBuilder SetScreenName(string screenName)
    {
        m_screenName = screenName;
        return this;
    }

    public string GetScreenName() { return m_screenName; }
}
