// Stand-in for the AdColony SDK (namespace AdColony; SDK stand-in, see README), called by the game's own
// wrapper AdcolonyManager. Configure remembers the app's zones; a configured zone always has a rewarded
// ad ready, which plays to its end at once and rewards 1 (onFinished(true, 1)). Showing in a zone that
// was not configured answers onFinished(false, 0). Every call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public static class Ads
    {
        static readonly HashSet<string> s_zones = new HashSet<string>();
        static string s_appId;

        public static void Configure(string appId, string[] zoneIds)
        {
            s_appId = appId;
            s_zones.Clear();
            if (zoneIds != null)
                foreach (string zone in zoneIds)
                    if (!string.IsNullOrEmpty(zone)) s_zones.Add(zone);
            Debug.Log("AdColony.Configure " + s_appId + " zones: " + string.Join(",", s_zones));
        }

        public static bool IsReady(string zoneId)
        {
            return zoneId != null && s_zones.Contains(zoneId);
        }

        public static void ShowRewardedAd(string zoneId, Action<bool, int> onFinished)
        {
            bool ready = IsReady(zoneId);
            Debug.Log("AdColony.ShowRewardedAd " + zoneId + (ready ? ": played to the end, reward 1" : ": zone not configured"));
            if (onFinished != null)
            {
                if (ready) onFinished(true, 1);
                else onFinished(false, 0);
            }
        }
    }
}
