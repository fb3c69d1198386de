/*
 * Shows and hands out the rewards of the GetFlower event. Rewards is filled by code, and
 * ListChange must run before the popup is seen so that each RewardList slot matches the same index
 * in Rewards. OnGet is the only claim path, from a button or from PEscapeManager, which has OnGet
 * registered while the popup is enabled. OnGet mails every non-None reward under the E_GETFLOWER
 * source, sets IsRewardGetFlower, saves through PGameEventManager and GCryptPlayerPrefs, then
 * hides the popup through PWorldMapUIManager.
 */
using UnityEngine;
using System;

/// <summary>
/// One on-screen reward slot: a count label, an icon whose sprite name is swapped per reward type,
/// and a count badge that is toggled together with the label.
/// </summary>
[Serializable]
public class RewardList
{
	public UILabel textLabel;
	public UISprite Icon;
	public GameObject CountSprite;
}

public class PUIPopupRewardGetFlower : PUIBase
{
	/// <summary>
	/// Not serialized, so it is null until code assigns it; ListChange and OnGet read
	/// Rewards.Length and would throw on null. Rewardlist needs at least as many slots as Rewards
	/// has entries.
	/// </summary>
	[System.NonSerialized]
	public EventReward[] Rewards;

	public RewardList[] Rewardlist;

	GameObject CheckEvent;
	
	public override void Awake()
	{
		base.Awake();

		CheckEvent = GameObject.Find("CheckEvent");
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		// OnGet is registered rather than a plain close, so leaving the popup through
		// PEscapeManager still claims the rewards.
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnGet");
	}
	
	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject); 
	}

	/// <summary>
	/// Walks Rewards and Rewardlist by the same index. None hides the badge and label and shows the
	/// "ItemBox-Chain" sprite. Every other listed type shows the badge and the count and picks its
	/// own sprite, so Booster2 with a count of 3 shows "3" with "Item-2". A type that is not listed
	/// leaves its slot as it was.
	/// </summary>
	public void ListChange()
	{
		for (int i = 0; i < Rewards.Length; i++)
		{
			switch (Rewards[i].rewardtype)
			{
			case RewardType.None:			
				Rewardlist[i].CountSprite.SetActive(false);
				Rewardlist[i].textLabel.gameObject.SetActive(false);
				Rewardlist[i].Icon.spriteName="ItemBox-Chain";					
				break;
			// Booster0 to Booster5 use sprites Item-0 to Item-5 in order, the same order OnGet
			// uses to map them to item types, so both switches must be changed together.
			case RewardType.Booster0:							
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text =Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-0";
				break;
			case RewardType.Booster1:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text  =Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-1";
				break;
			case RewardType.Booster2:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-2";
				break;
			case RewardType.Booster3:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-3";
				break;
			case RewardType.Booster4:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-4";
				break;
			case RewardType.Booster5:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-5";						
				break;
			case RewardType.Item_Clover:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Cloverleaf";
				break;
			case RewardType.Item_Heart:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Heart";						
				break;
			case RewardType.Item_StarwBerry:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Strawberry";				
				break;
			}			
		}
	}

	/// <summary>
	/// Booster0 to Booster5 are mailed as PetDelete, ChangePos, MoveInc, Cross, Bomb and Unicorn in
	/// that order. None, and any type not listed, adds nothing. The analytics log is sent before
	/// the loop, even when every reward is None.
	/// </summary>
	public void OnGet()
	{
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Event", "GetFlower Event", "Get reward of GetFlower Event", 0);
		for (int i = 0; i < Rewards.Length; i++)
		{
			switch (Rewards[i].rewardtype)
			{
			case RewardType.None:
				break;
				
			case RewardType.Booster0:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.PetDelete, 
			                                           Rewards[i].rewardCount);
				break;
			case RewardType.Booster1:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.ChangePos, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster2:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.MoveInc, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster3:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Cross, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster4:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Bomb, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster5:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Unicorn, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Clover:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Clover, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Heart:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Heart,  
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_StarwBerry:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_GETFLOWER, PItemManager.E_TYPE.Berry, 
				                                        Rewards[i].rewardCount);			
				break;
			}			
		}
		
		// The flag is set before both saves so that the saved state records the claim.
		// Deactivating the popup afterwards runs OnDisable, which pops it from PEscapeManager.
		GSingletonMono<PGameEventManager>.Inst.IsRewardGetFlower = true;		
		GSingletonMono<PGameEventManager>.Inst.Save();
		GCryptPlayerPrefs.Save();
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardGetFlower.gameObject.SetActive(false);
	}
}
