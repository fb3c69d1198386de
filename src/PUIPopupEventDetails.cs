/*
 * Fills an event's detail popup: the localized title with the target count, the start and end
 * dates, the player's progress against ClearCount (flowers gathered for a GetFlower event, levels
 * cleared otherwise) and each reward slot. While it is shown it sits on the escape stack, so the
 * back key closes it.
 */
using UnityEngine;

/// <summary>
/// One event's details: its title, period, the player's count towards the target and the rewards.
/// </summary>
public class PUIPopupEventDetails : PUIBase
{
	// Icon of each RewardType, in its order, as the reward popups show them.
	static readonly string[] REWARD_ICONS = { "ItemBox-Chain", "Item-0", "Item-1", "Item-2", "Item-3", "Item-4", "Item-5", "Cloverleaf", "Heart", "Strawberry" };

	public UILabel lbTitle;
	public UILabel lbPeriod;
	public UILabel lbCount;
	public RewardList[] Rewardlist;

	public static string Title(EventList ev)
	{
		// The event list's node titles use this as well.
		return string.Format(Localization.Get("EventList_" + ev.Type), ev.ClearCount);
	}

	public void Init(EventList ev)
	{
		lbTitle.text = Title(ev);
		lbPeriod.text = ev.StartTime.ToString("yyyy-MM-dd") + " ~ " + ev.EndTime.ToString("yyyy-MM-dd");
		int count = (EType.GetFlower == ev.Type) ? GSingletonMono<PGameEventManager>.Inst.GetFlower : GSingletonMono<PGameEventManager>.Inst.LevelClear;
		lbCount.text = string.Format("{0}/{1}", count, ev.ClearCount);

		// Runs over ev.reward, so Rewardlist must have at least as many slots; a None reward hides
		// its count but still gets an icon.
		for (int i = 0; i < ev.reward.Length; i++)
		{
			bool none = (RewardType.None == ev.reward[i].rewardtype);
			Rewardlist[i].CountSprite.SetActive(!none);
			Rewardlist[i].textLabel.gameObject.SetActive(!none);
			Rewardlist[i].textLabel.text = ev.reward[i].rewardCount.ToString();
			Rewardlist[i].Icon.spriteName = REWARD_ICONS[(int)ev.reward[i].rewardtype];
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClose");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
	}

	public void OnClose()
	{
		this.gameObject.SetActive(false);
	}
}
