/*
 * Daily gift popup. Each time it is enabled, it grants a new random gift if at least a full day
 * has passed since the stored timestamp. It then initialises seven day nodes from the user's gift
 * status list. FixedUpdate refreshes the countdown to the next gift every physics step.
 */
using UnityEngine;

public class PUIPopupDailyGift : PUIBase {
	public UILabel nextRewardCounting;

	public void OnClose () {
		gameObject.SetActive(false);
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "DailyGift", "Close DailyGift", 0);
	}
	
	void OnDisable () {		
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	override public void OnEnable () {
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
		if (IsDailyReward()) {
			AddReward();
		}
		// The scene objects Day-1 to Day-7 receive the indices 0 to 6. A node component is added
		// to any day object that lacks one.
		for (int i = 1 ; i <= 7 ; i++) {
			GameObject go = transform.Find("Animation/Gift List/Day-" + i).gameObject;
			PUIPopupDailyGiftNode node = go.GetComponent<PUIPopupDailyGiftNode>();
			if (null == node) {
				node = go.AddComponent<PUIPopupDailyGiftNode>();
			}
			node.Init(i - 1);
		}
	}

	/// <summary>
	/// This method is not just a query. When it returns true, it also stamps the current time as
	/// the new gift time, so a second call right after returns false.
	/// </summary>
	public bool IsDailyReward () {
        if (false == string.IsNullOrEmpty(GSingletonMono<PUserManager>.Inst.StrDailyGift))
        {
            var dt = System.DateTime.Parse(GSingletonMono<PUserManager>.Inst.StrDailyGift);
            var elapsed = System.DateTime.Now - dt;
            // Days is the number of whole days elapsed. For example, 23 hours after the stamp
            // gives 0, so no gift; the gift becomes available after a rolling 24 hours, not at a
            // calendar change.
            if (0 >= elapsed.Days)
            {
                return false;
            }
        }

        GSingletonMono<PUserManager>.Inst.StrDailyGift = System.DateTime.Now.ToString();
        GSingletonMono<PUserManager>.Inst.changed = true;
		return true;
	}

	void AddReward () {
		PDailyGift csv = GSingletonMono<PCsvManager>.Inst.csvDailyGift.GetRandom();
		if (null == csv) {
			Debug.LogError("PUIPopupDailyGift null == csv");
			return;
		}
		
		// The counter is incremented first; when it exceeds 7 the cycle restarts at 1 with an
		// empty status list, today's gift being the first of the new cycle.
		if (7 < (++GSingletonMono<PUserManager>.Inst.DailyGiftCnt)) {
			GSingletonMono<PUserManager>.Inst.DailyGiftCnt = 1;
			GSingletonMono<PUserManager>.Inst.listDailyGiftStatus.Clear();
		}

		// The new gift starts unclaimed and without an expiry, and records which random CSV row it
		// came from.
		PDailyGiftStatus status = new PDailyGiftStatus();
		status.rewarded = false;
		status.expireTime = null;
		status.csvSeq = csv.seq;
		GSingletonMono<PUserManager>.Inst.listDailyGiftStatus.Add(status);
		GSingletonMono<PUserManager>.Inst.changed = true;
	}

	public void NextRewardTime()
	{
	    if (false == string.IsNullOrEmpty(GSingletonMono<PUserManager>.Inst.StrDailyGift))
	    {
	        System.DateTime dt = System.DateTime.Parse(GSingletonMono<PUserManager>.Inst.StrDailyGift);
	        System.TimeSpan elapsed = System.DateTime.Now.Subtract(dt);
	        // Only the hours, minutes and seconds of the elapsed time count. For example, an
	        // elapsed time of 1:30:15 is 5415 s, so nLeft = 80985. That gives 22 hours, 29 minutes
	        // and 45 seconds, shown as "22:29:45" without zero padding.
	        int nLeft = 86400 - ((elapsed.Hours * 60 + elapsed.Minutes) * 60 + elapsed.Seconds);
	        int nHour = nLeft / 3600;
	        int nMin = nLeft / 60 % 60;
	        int nSec = nLeft % 60;
	        nextRewardCounting.text = Localization.Get("DG_remaintime") + nHour + ":" + nMin + ":" + nSec;
	    }
	}

	void FixedUpdate () {
	    NextRewardTime();
	}
}
