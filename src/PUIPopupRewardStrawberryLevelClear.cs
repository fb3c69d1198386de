/*
 * Shows and hands out the rewards for one strawberry event level, chosen by the name of the
 * instantiated popup. OnEnable registers OnGet with PEscapeManager and maps the clone's name to an
 * entry of PGameEventManager.StrawberryClearList, storing that entry's Name. Code assigns Rewards
 * and calls ListChange to fill the slots. OnGet mails every non-None reward under
 * E_STRAWBERRYLEVEL, sets IsClearStrawberry to 2 on each entry whose Name matches, saves, and
 * hides itself.
 */
using UnityEngine;
using System;

public class PUIPopupRewardStrawberryLevelClear : PUIBase
{	
	/// <summary>
	/// Set in OnEnable from the matched StrawberryClearList entry and compared in OnGet to find
	/// which entry to mark as rewarded.
	/// </summary>
	public string Name;

	public RewardList[] Rewardlist;

	/// <summary>
	/// Assigned by code before ListChange or OnGet. Its length sets how many Rewardlist slots are
	/// used, so Rewardlist must be at least as long.
	/// </summary>
	[System.NonSerialized]
	public EventReward[] Rewards;
	
	GameObject CheckEvent;
	
	public override void Awake()
	{
		base.Awake();
		
		CheckEvent = GameObject.Find("CheckEvent");
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
		
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnGet");

		Debug.Log("GameObject NAME= "+gameObject.name);

		// Unity appends "(Clone)" to instantiated objects, so only instantiated copies match. For
		// example, "Strawberry Level-C (Reward)(Clone)" takes entry 2. Any other name leaves Name
		// as it was, and OnGet then marks whichever entry matches that old value, if any.
		switch(gameObject.name)
		{			
		case "Strawberry Level-A (Reward)(Clone)":
			Name =  GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[0].Name;
			break;
			
		case "Strawberry Level-B (Reward)(Clone)":
			Name =  GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[1].Name;
			break;
			
		case "Strawberry Level-C (Reward)(Clone)":
			Name =  GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[2].Name;
			break;

		case "Strawberry Level-D (Reward)(Clone)":
			Name =  GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[3].Name;
			break;
			
		case "Strawberry Level-E (Reward)(Clone)":
			Name =  GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[4].Name;
			break;
		}
	}

	void OnDisable()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	/// <summary>
	/// Fills slot i from Rewards[i]. None hides the badge and label behind "ItemBox-Chain". Other
	/// listed types show rewardCount and their sprite, so Item_StarwBerry with 5 shows "5" with
	/// "Strawberry".
	/// </summary>
	public void ListChange()
	{		
		for (int i=0;i<Rewards.Length; i++)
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
	/// Mails each reward under E_STRAWBERRYLEVEL. The Booster0 to Booster5 order matches the Item-0
	/// to Item-5 icons in ListChange. None and unlisted types are skipped.
	/// </summary>
	public void OnGet()
	{		
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Event", "StrawberryLevel Event", "Get reward of StrawberryLevel", 0);
		for (int i =0;i <Rewards.Length; i++)
		{
			switch (Rewards[i].rewardtype)
			{
			case RewardType.None:
				break;
			
			case RewardType.Booster0:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.PetDelete, 
			                                           Rewards[i].rewardCount);
				break;
			case RewardType.Booster1:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.ChangePos, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster2:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.MoveInc, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster3:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Cross, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster4:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Bomb, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Booster5:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Unicorn, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Clover:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Clover, 
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_Heart:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Heart,  
				                                        Rewards[i].rewardCount);
				break;
			case RewardType.Item_StarwBerry:
				GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL, PItemManager.E_TYPE.Berry, 
				                                        Rewards[i].rewardCount);			
				break;
			}			
		}
		
		// Every entry whose Name equals this popup's Name is set to 2, so duplicate names would
		// all be marked. PUIPopupStrawBerryLevel.OnGo starts a level only when its entry is 0, so
		// a marked level cannot be replayed from there.
		for (int i=0;i<GSingletonMono<PGameEventManager>.Inst.StrawberryClearList.Length;i++)
		{
			// only reward a time every level 
			if (Name == GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[i].Name)
			{
				GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[i].IsClearStrawberry = 2;				
			}
		}
		
		GSingletonMono<PGameEventManager>.Inst.Save();
		GCryptPlayerPrefs.Save();
		// Unlike the other reward popups, this one hides its own object, not a field on
		// PWorldMapUIManager. OnDisable still pops the PEscapeManager entry.
		gameObject.SetActive(false);
	}
}
