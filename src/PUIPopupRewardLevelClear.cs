/*
 * Shows and hands out the LevelClear event rewards. Code assigns Rewards and calls ListChange to
 * fill the RewardList slots index by index. OnGet, reached from a button or from PEscapeManager
 * while enabled, mails each non-None reward under E_LEVELCLEAR, sets IsRewardLevelClear, saves
 * through PGameEventManager and GCryptPlayerPrefs, and hides the popup through PWorldMapUIManager.
 */
using UnityEngine;
using System;

public class PUIPopupRewardLevelClear : PUIBase
{
	/// <summary>
	/// Filled by code, not by the inspector. Each entry i is drawn into Rewardlist[i], so
	/// Rewardlist must be at least as long. A null array makes ListChange and OnGet throw when they
	/// read Length.
	/// </summary>
	[NonSerialized]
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

		// PEscapeManager gets OnGet, not a close method, so backing out also claims the rewards.
		// OnDisable removes the entry again.
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnGet");
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject); 
	}

	/// <summary>
	/// Entry i drives slot i. None hides the count badge and label and uses "ItemBox-Chain". Each
	/// other listed type shows both and writes rewardCount, so Item_Heart with 2 shows "2" with the
	/// "Heart" sprite. An unlisted type leaves the slot unchanged.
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
			case RewardType.Booster0:							
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text =Rewards[i].rewardCount.ToString();
				Rewardlist[i].Icon.spriteName="Item-0";
				break;
			case RewardType.Booster1:				
				Rewardlist[i].CountSprite.SetActive(true);
				Rewardlist[i].textLabel.gameObject.SetActive(true);				
				Rewardlist[i].textLabel.text = Rewards[i].rewardCount.ToString();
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
	/// Each reward is mailed under E_LEVELCLEAR with its count. Booster0 to Booster5 become
	/// PetDelete, ChangePos, MoveInc, Cross, Bomb and Unicorn, the same order as the Item-0 to
	/// Item-5 icons in ListChange. Item_StarwBerry becomes Berry. None is skipped.
	/// </summary>
	public void OnGet()
	{
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Event", "LevelClear Event", "Get reward of LevelClear Event", 0);
		for (int i = 0; i < Rewards.Length; i++)
		{
			switch (Rewards[i].rewardtype)
			{
			case RewardType.None:
				break;

			case RewardType.Booster0:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.PetDelete, 
			                                           Rewards[i].rewardCount);
				break;
			case RewardType.Booster1:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.ChangePos, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster2:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.MoveInc, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster3:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Cross, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster4:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Bomb, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster5:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Unicorn, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Clover:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Clover, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Heart:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Heart,  
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_StarwBerry:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, PItemManager.E_TYPE.Berry, 
				                                        Rewards[i].rewardCount);			
				break;
			}			
		}

		// The claim flag goes in before PGameEventManager.Save and GCryptPlayerPrefs.Save, so both
		// saves run after it is set. The popup is hidden only after the saves.
		GSingletonMono<PGameEventManager>.Inst.IsRewardLevelClear = true;		
		GSingletonMono<PGameEventManager>.Inst.Save();
		GCryptPlayerPrefs.Save();
		GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardLevelClear.gameObject.SetActive(false);
	}
}
