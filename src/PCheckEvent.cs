/*
 * Decides which reward popup, if any, the world map shows when this component starts. CheckEvent
 * first shows the infinite-heart icon or the heart timer, depending on PGameEventManager's heart
 * event. It then checks five strawberry-clear slots in order, and only if none is pending does it
 * walk the event list for a level-clear or flower-count reward that is due. Each branch opens a
 * popup from PWorldMapUIManager, gives it the matching reward list and calls ListChange. The
 * method returns after the first popup, so at most one appears per call.
 */
using System;

public class PCheckEvent : UnityEngine.MonoBehaviour
{
        #region 공통UI
        /// <summary>
        /// Each of these is set only when CheckEvent picks that popup, and then holds the
        /// PWorldMapUIManager instance it last showed.
        /// </summary>
        PUIPopupRewardLevelClear RewardLevelClearPopup;
        PUIPopupRewardGetFlower RewardGetFlowerPopup;
        PUIPopupRewardStrawberryLevelClear RewardStrawBerryPopup;
        #endregion
        #region 보상정보
        EventReward[] Rewards;
        #endregion
        /// <summary>
        /// After CheckEvent, exactly one of these two objects is active: the icon while the heart
        /// event is on, the timer otherwise.
        /// </summary>
        public UnityEngine.GameObject InfinityHeartIcon;
        public UnityEngine.GameObject HeartTime;
    // : Start
    private void Start()
    {
            CheckEvent();
    }

    // : Update
    private void Update()
    {
        
    }
    #region 이벤트 리스트 보상
    public void CheckEvent()
    {
            UnityEngine.Debug.Log("Check Event");
            // Read once, in local time, so every event in the loop is compared against the same
            // moment.
            DateTime time = DateTime.Now;            
            if (GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart)
            {
                InfinityHeartIcon.SetActive(true);
                HeartTime.SetActive(false);
            }
            else
            {
                InfinityHeartIcon.SetActive(false);
                HeartTime.SetActive(true);
            }
            #region 딸기 
            // Slots are checked from index 0 to 4, and the first whose IsClearStrawberry is 1
            // wins; reaching the event loop reads all five, so StrawberryClearList needs at least
            // five entries.
            if (GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[0].IsClearStrawberry == 1)
            {
                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_A.gameObject.SetActive(true);
                RewardStrawBerryPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_A;
                RewardStrawBerryPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[0].Rewards;
                RewardStrawBerryPopup.ListChange();
                // Returning here gives a pending strawberry reward precedence over every timed
                // event.
                return;
            }
            else if(GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[1].IsClearStrawberry == 1)
            {
                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_B.gameObject.SetActive(true);
                RewardStrawBerryPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_B;
                RewardStrawBerryPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[1].Rewards;
                RewardStrawBerryPopup.ListChange();
                return;
            }
            else if(GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[2].IsClearStrawberry == 1)
            {
                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_C.gameObject.SetActive(true);
                RewardStrawBerryPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_C;
                RewardStrawBerryPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[2].Rewards;
                RewardStrawBerryPopup.ListChange();
                return;
            }
            else if(GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[3].IsClearStrawberry == 1)
            {
                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_D.gameObject.SetActive(true);
                RewardStrawBerryPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_D;
                RewardStrawBerryPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[3].Rewards;
                RewardStrawBerryPopup.ListChange();
                return;
            }
            else if(GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[4].IsClearStrawberry == 1)
            {
                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_E.gameObject.SetActive(true);
                RewardStrawBerryPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardStrawberryLevel_E;
                RewardStrawBerryPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[4].Rewards;
                RewardStrawBerryPopup.ListChange();
                return;
            }
            #endregion
            for (int i=0; i<GSingletonMono<PGameEventManager>.Inst.EL.Count; i++)
            {
                // Both comparisons are strict, so an event is live only between its bounds: a time
                // equal to StartTime or EndTime counts as outside.
                if (DateTime.Compare(time, GSingletonMono<PGameEventManager>.Inst.EL[i].StartTime) > 0 &&
                    DateTime.Compare(time, GSingletonMono<PGameEventManager>.Inst.EL[i].EndTime) < 0)
                {
                    switch (GSingletonMono<PGameEventManager>.Inst.EL[i].Type)
                    {
                        case EType.LevelClear:
                            // The count must equal ClearCount exactly: with ClearCount 10, a
                            // LevelClear of 10 opens the popup but 11 does not, and
                            // IsRewardLevelClear being true suppresses it.
                            if(GSingletonMono<PGameEventManager>.Inst.IsRewardLevelClear == false && GSingletonMono<PGameEventManager>.Inst.LevelClear == GSingletonMono<PGameEventManager>.Inst.EL[i].ClearCount)
                            {
                                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardLevelClear.gameObject.SetActive(true);
                                RewardLevelClearPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardLevelClear;
                                RewardLevelClearPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.EL[i].reward;
                                RewardLevelClearPopup.ListChange();
                                return;
                            }
                            // When the condition fails, the loop moves on to later events, which
                            // may still open a popup.
                            break;
                        case EType.GetFlower:
                            // Same rule as the level-clear case, using the GetFlower counter and
                            // the IsRewardGetFlower flag.
                            if (GSingletonMono<PGameEventManager>.Inst.IsRewardGetFlower == false && GSingletonMono<PGameEventManager>.Inst.GetFlower == GSingletonMono<PGameEventManager>.Inst.EL[i].ClearCount)
                            {
                                GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardGetFlower.gameObject.SetActive(true);
                                RewardGetFlowerPopup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupRewardGetFlower;
                                RewardGetFlowerPopup.Rewards = GSingletonMono<PGameEventManager>.Inst.EL[i].reward;
                                RewardGetFlowerPopup.ListChange();
                                return;
                            }
                            break;
                    }
                }
            }

    }

    #endregion
}
