/*
 * Runs a roulette popup where a spin costs either 6 clovers or one completed rewarded ad. Each
 * spin picks a random row from the roulette table and uses it as an Animator trigger. The
 * animation's end event clears the busy flag and shows the result popup with the prize name in the
 * current language. It then counts a quest step and mails the prize unless its type is Total.
 * While an animation plays, closing and both spin buttons do nothing, and ad requests try Unity
 * Ads first with one AdColony fallback on error.
 */
using UnityEngine;

public class PUIPopupRoulette : PUIBase
{
	private Animator m_animator;
	public Animator animator
	{
		get
		{
			if (null == m_animator)
				m_animator = GetComponentInChildren<Animator>();

			return m_animator;
		}
	}

	private PAnimationEvent m_aniEvent;
	public PAnimationEvent aniEvent
	{
		get
		{
			if (null == m_aniEvent)
			{
				m_aniEvent = GetComponentInChildren<PAnimationEvent>();
				// The end callback is hooked on the first access, and Awake touches this property
				// so OnEndAnimation is wired before any spin can start.
				m_aniEvent.cbEnd = OnEndAnimation;
			}

			return m_aniEvent;
		}
	}

	public UILabel spinClover;
	private PRoulette	picked;
	/// <summary>
	/// Set by PlayAni and cleared by OnEndAnimation; it guards OnClose, OnFreeSpin and OnSpin so a
	/// spin can't restart and the popup can't close mid-animation.
	/// </summary>
	private bool		isPlayAnimation;
	private bool		m_IsAdsRetry;
	
	public override void Awake()
	{
		base.Awake();

		aniEvent.enabled = true;
	}

	public override void OnEnable ()
	{
		base.OnEnable ();

		// The label shows the same fixed cost that OnSpin deducts, rendered as "-6".
		spinClover.text = string.Format("[b]-{0}[/b]", 6);

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public void OnClose()
	{
		if (isPlayAnimation)
			return;

		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRoulette.gameObject.SetActive(false);

		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Roulette", "Close Roulette");
	}

	public void OnFreeSpin()
	{
		if (isPlayAnimation)
			return;

		// 인터넷 연결 체크
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNoResponse.gameObject.SetActive(true);
			return;
		}

		// 광고
		m_IsAdsRetry = false;
		RequestUnityAds();
	}

	void RequestUnityAds()
	{
		GSingletonMono<UnityAdsRewaredManager>.Inst.ShowRewardedAd(OnAdsCompleteCB);
	}

	void RequestAdcolonyAds()
	{
		GSingletonMono<AdcolonyManager>.Inst.RequestAd(OnAdsCompleteCB);
	}

	/// <summary>
	/// Both ad providers report here. With no error the spin starts; an error retries through
	/// AdColony only while m_IsAdsRetry is false, so a second failure ends with nothing.
	/// </summary>
	void OnAdsCompleteCB(bool error, int nRewardQty)
	{
		if (!error)
		{
			PlayAni();

			GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Roulette", "Spin Free", 1);
		}
		else if (false == m_IsAdsRetry)
		{
			// 광고시작 에러 재시도 (한 번만)
			m_IsAdsRetry = true;
			RequestAdcolonyAds();
		}
	}

	public void OnSpin()
	{
		if (isPlayAnimation)
			return;

		// Example: with 8 clovers the spin runs and leaves 2; with 5 the not-enough-clover popup
		// opens and nothing is deducted.
		if (6 <= GSingletonMono<PUserManager>.Inst.Clover)
		{
			GSingletonMono<PUserManager>.Inst.Clover -= 6;

			PlayAni();

			GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Roulette", "Spin with clover", 1);
		}
		else
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughClover.gameObject.SetActive(true);
		}
	}

	void PlayAni()
	{
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Roulette (Spin)");

		isPlayAnimation = true;

		// picked is kept in a field because ShowResult runs later, from the animation end event.
		picked = GSingletonMono<PCsvManager>.Inst.csvRoulette.GetRandom();

		animator.SetTrigger(picked.ani);
	}

	void OnEndAnimation()
	{
		isPlayAnimation = false;

		ShowResult();
	}

	void ShowResult()
	{
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRouletteResult.gameObject.SetActive(true);

		string itemname = picked.desc;

		switch (Localization.language)
		{
		case "Korean":
			itemname = picked.kr;
			break;

		case "Japanese":
			itemname = picked.jp;
			break;

		case "Chinese":
			itemname = picked.cn;
			break;

		case "Portuguese":
			itemname = picked.br;
			break;

		case "Thai":				// 태국어
			itemname = picked.thai;
			break;

		default:					// 영어
			itemname = picked.en;
			break;
		}

		// The result popup treats a count above zero as a win; Total-typed prizes return below
		// before anything is mailed.
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRouletteResult.Init((0 < picked.count), picked.type, itemname, picked.count);

		GSingletonMono<PQuestManager>.Inst.AddCount("Contents", "Spin");

		if (picked.type == PItemManager.E_TYPE.Total)
			return;

		RewardToMailBox();
	}

	void RewardToMailBox()
	{
		GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_ROULETTE, picked.type, picked.count);
	}
}
