/*
 * Drives one strawberry event level button on the world map. Start maps setLevel's object name to
 * an index into StrawberryClearList. That index supplies the level name and the "xN" reward text,
 * and changeClearedLevel replaces the text with CLEAR! once the entry's IsClearStrawberry is 1 or
 * more. OnGo starts only unplayed entries. With no hearts it opens the heart shop and passes
 * ChangeLevelScene as the callback; otherwise it launches directly, spending a heart unless the
 * heart event is on.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

[Serializable]
public class StrawBerryLevel
{
	public string Level;
}

public class PUIPopupStrawBerryLevel : MonoBehaviour 
{
	[SerializeField][Header("Berry Level Set (no need type)")]
	public StrawBerryLevel BerryLevel;
	public UILabel rewardBerryQty;

	/// <summary>
	/// Created lazily by IsBerryLevelEnable on first get or set.
	/// </summary>
	GCryptValue<bool> m_BerryLevelEnable;
	public GameObject setLevel;

	/// <summary>
	/// The code uses this as the index into StrawberryClearList (SetLevel sets 0 to 4). The 0/1/2
	/// states live in each entry's IsClearStrawberry.
	/// </summary>
	[Header("0: not played, 1: Cleared 2: Rewarded")]
	public int checkLevelClear;
	
	private PMapData m_map = new PMapData();
	
	void Start()
	{
		SetLevel(setLevel.name);			
	}	

	void changeClearedLevel()
	{
		if (GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[checkLevelClear].IsClearStrawberry >= 1)
		{		
			rewardBerryQty.text = "CLEAR!";		// 새로운 표시 방식: 스트로베리 아이콘 대신 CLEAR!가 표시됨
		}
	}
	
	public void SetLevel(string lvName)
	{
		switch(lvName)
		{
			case "Event Level-A":				
				BerryLevel.Level = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[0].Name; 
				// Only the first reward's count is shown, so a count of 5 reads "x5".
				rewardBerryQty.text = "x" + GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[0].Rewards[0].rewardCount.ToString();		
				checkLevelClear = 0;
				break;
				
			case "Event Level-B":				
				BerryLevel.Level = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[1].Name;
				rewardBerryQty.text = "x" + GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[1].Rewards[0].rewardCount.ToString();
				checkLevelClear = 1;
				break;
				
			case "Event Level-C":
				BerryLevel.Level = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[2].Name;
				rewardBerryQty.text = "x" + GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[2].Rewards[0].rewardCount.ToString();
				checkLevelClear = 2;
				break;

			case "Event Level-D":
				BerryLevel.Level = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[3].Name;
				rewardBerryQty.text = "x" + GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[3].Rewards[0].rewardCount.ToString();
				checkLevelClear = 3;
				break;
				
			case "Event Level-E":
				BerryLevel.Level = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[4].Name;
				rewardBerryQty.text = "x" + GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[4].Rewards[0].rewardCount.ToString();
				checkLevelClear = 4;
				break;				
		
			// Leaves checkLevelClear unchanged, so changeClearedLevel and OnGo read the entry at
			// its current index.
			default:
				BerryLevel.Level = "Need to add at code!!";
				break;
		}
		
		// check whether it is cleared already
		changeClearedLevel();
	}
	
	public void OnGo()
	{
		// Only state 0 starts the level. Cleared (1) and rewarded (2) entries do nothing.
		if (GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[checkLevelClear].IsClearStrawberry == 0)
		{
			GSingletonMono<PGameEventManager>.Inst.CheckStrawBerryLevel = true;
			
			string stageName = string.Format("Map/{0}", BerryLevel.Level);
			
			
			// Zero or fewer hearts opens the shop, which can run ChangeLevelScene later.
			// updateScrollPos is set only on the direct path.
			if (GSingletonMono<PUserManager>.Inst.Heart <= 0) 
			{
				GSingletonMono<PWorldMapUIManager>.Inst.uiPopupHeartShop.gameObject.SetActive(true);
				GSingletonMono<PWorldMapUIManager>.Inst.uiPopupHeartShop.Init(()=>{ this.ChangeLevelScene(); });
			}
			else
			{
				GSingletonMono<PWorldMapManager>.Inst.updateScrollPos = true;
				ChangeLevelScene();				
			}
		}
	}
	
	void ChangeLevelScene()
	{
		// A heart is spent only when the heart event's OnHeart is false.
		if (!GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart)
		{
			GSingletonMono<PUserManager>.Inst.Heart--;
		}
		
		// eventStageIndex must be set before LoadScene so the "Level" scene can read which event
		// level to load.
		GSingletonMono<PWorldMapManager>.Inst.eventStageIndex = BerryLevel.Level;
		SceneManager.LoadScene("Level");
	}
	
	public bool IsBerryLevelEnable  
	{
		get 
		{ 
			if (m_BerryLevelEnable == null) 
            {
                m_BerryLevelEnable = new GCryptValue<bool>();
            }
			
            return m_BerryLevelEnable.value; 
		}
		set 
		{ 
			if ( m_BerryLevelEnable == null)
			{
				m_BerryLevelEnable = new GCryptValue<bool>();
			}
			m_BerryLevelEnable.value = value;
			
		}
	}	
}
