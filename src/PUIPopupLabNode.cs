/*
 * Controls one lab slot. Awake attaches the lock, pending, finish and fail views and wires their
 * callbacks. Init loads the slot's PLab row and sets view texts for the current language.
 * FixedUpdate shows the view matching PLabManager's status. Changes go through
 * PLabManager.SetStatus: unlock costs berries, get-now costs clovers and finishes at once, receive
 * mails the reward and restarts pending. Init uses the views Awake creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class PUIPopupLabNode : PUIBase
{
    #region IN EDITOR 
    private PUILabLock uiLock;
    private PUILabPending uiPending;
    private PUILabFinish uiFinish;
    private PUILabFail uiFail;
    private Transform tmRelease;
    private Transform tmNew;
    
    private UILabel lbCount;
    #endregion

    /// <summary>
    /// FixedUpdate activates the entry at (int)status.type, so the Add order in Awake must follow
    /// the E_TYPE value order.
    /// </summary>
    List<GameObject> listStatus = new List<GameObject>();

    /// <summary>
    /// Zero-based slot index, used as the key for both csvLab and PLabManager.
    /// </summary>
    int seq;
    PLab csv;

    public bool debug = false;


    public override void Awake()
    {
        base.Awake();

        //link with editor
        uiLock = transform.Find("Lock").gameObject.AddComponent<PUILabLock>();
        uiPending = transform.Find("Release/Laboratory (Pending)").gameObject.AddComponent<PUILabPending>();
        uiFinish = transform.Find("Release/Laboratory (Finish)").gameObject.AddComponent<PUILabFinish>();
        uiFail = transform.Find("Release/Laboratory (Fail)").gameObject.AddComponent<PUILabFail>();
        tmRelease = transform.Find("Release");
        tmNew = transform.Find("Release/New Release");
        lbCount = transform.Find("Release/Counter/Label (LabItem) Qty").GetComponent<UILabel>();

        //init
        uiLock.cbUnlock = OnUnlock;
        uiPending.cbGetNow = OnGetNow;
        uiPending.cbPendingTimeout = OnPendingTimeOut;
        uiFinish.cbReceive = OnReceive;
        uiFail.cbRetry = OnRetry;

        listStatus.Add( uiLock.gameObject );
        listStatus.Add( uiPending.gameObject );
        listStatus.Add( uiFinish.gameObject );
        listStatus.Add( uiFail.gameObject );
        
    }
    

    public void Init( int seq )
    {
        this.seq = seq;
        csv = GSingletonMono<PCsvManager>.Inst.csvLab.Get(seq);
        // A missing row or status logs an error and leaves the views without text.
        if( null == csv )
        {
            Debug.LogError( "PUIPopupLabNode:Init() seq=" + seq +" null == csv" );
            return;
        }

        PLabStatus status = GSingletonMono<PLabManager>.Inst.Get(seq);
        if (null == status)
        {
            Debug.LogError( "PUIPopupLabNode:Init() seq=" + seq + " null == status" );
            return;
        }

        //상태값 초기화
        uiLock.Init(PConfig.LAB_UNLOCK_BERRY);
        lbCount.text = string.Format("{0}", csv.count);

        // Any language not listed uses descEn.
        switch ( Localization.language )
        {
            case "Korean":
                uiPending.Init(csv.desc, csv.min*60, csv.clover);
                uiFinish.Init(csv.desc);
                uiFail.Init(csv.desc);
                break;
            case "Japanese":
                uiPending.Init(csv.descJp, csv.min*60, csv.clover);
                uiFinish.Init(csv.descJp);
                uiFail.Init(csv.descJp);
                break;
            case "Chinese":
                uiPending.Init(csv.descCn, csv.min*60, csv.clover);
                uiFinish.Init(csv.descCn);
                uiFail.Init(csv.descCn);
                break;
            case "Portuguese":
                uiPending.Init(csv.descBr, csv.min*60, csv.clover);
                uiFinish.Init(csv.descBr);
                uiFail.Init(csv.descBr);
                break;
            case "Thai":
                uiPending.Init(csv.descThai, csv.min*60, csv.clover);
                uiFinish.Init(csv.descThai);
                uiFail.Init(csv.descThai);
                break;
            default:
                uiPending.Init(csv.descEn, csv.min * 60, csv.clover);
                uiFinish.Init(csv.descEn);
                uiFail.Init(csv.descEn);
                break;
        }       
    }


    void FixedUpdate()
    {
        PLabStatus status = GSingletonMono<PLabManager>.Inst.Get(seq);

        // Release shows for any unlocked status and the New marker follows isNew; at most one
        // status view stays active.
        tmRelease.gameObject.SetActive(false == status.isLock());
        tmNew.gameObject.SetActive(status.isNew);

        for (int i=0; i < listStatus.Count; i++)
        {
            if (i == (int)status.type)
            {
                listStatus[i].SetActive(true);
            }
            else
            {
                listStatus[i].SetActive(false);
            }
        }

        //실제 핸들러가 동작하도록
        if (status.type == PLabStatus.E_TYPE.PENDING)
        {
            uiPending.UpdateTime(GSingletonMono<PLabManager>.Inst.GetRemainSeconds(seq));
        }
    }

	//called from GM
    void ResetTime()
    {
        // Clears the slot's timer in PLabManager, then resets the pending view to match.
        GSingletonMono<PLabManager>.Inst.ResetTime(seq);

        uiPending.Reset();
    }

    void Update()
    {
        if (false == debug)
            return;

        #region debug
        // Debug keys: 1 adds the unlock price in berries, 2 adds 10 clovers.
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            GSingletonMono<PUserManager>.Inst.Berry += PConfig.LAB_UNLOCK_BERRY;
        }
        else if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            GSingletonMono<PUserManager>.Inst.Clover += 10;
        }    
        #endregion
    }

    void OnRetry()
    {
        GSingletonMono<PLabManager>.Inst.SetStatus(seq, PLabStatus.E_TYPE.PENDING, true);
    }

    void OnReceive()
    {
        // Mails the reward first, then opens the mailbox prompt and returns the slot to pending
        // for another round.
        RewardToMailBox();

        GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCheckMailBox.gameObject.SetActive(true);

        GSingletonMono<PLabManager>.Inst.SetStatus(seq, PLabStatus.E_TYPE.PENDING, true);
    }

    void RewardToMailBox()
    {
        // Counts one Lab completion for quests, then mails csv.count items of the type looked up
        // from csv.prefab.
        GSingletonMono<PQuestManager>.Inst.AddCount("Contents", "Lab", 1);
        
        var itemType = PItemManager.GetTypeByPrefabName(csv.prefab);

        GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LAB, itemType, csv.count); 
    }

    void OnUnlock()
    {
        // A berry balance under PConfig.LAB_UNLOCK_BERRY only opens the not-enough-berry popup and
        // leaves the slot locked.
        if (GSingletonMono<PUserManager>.Inst.Berry < PConfig.LAB_UNLOCK_BERRY)
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughBerry.gameObject.SetActive(true);
            return;
        }

        GSingletonMono<PUserManager>.Inst.Berry -= PConfig.LAB_UNLOCK_BERRY;

        GSingletonMono<PLabManager>.Inst.SetStatus(seq, PLabStatus.E_TYPE.PENDING, true);


        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log(string.Empty, "LapRelease", "Contents01", "Contents", PConfig.LAB_UNLOCK_BERRY, 1);
    }

    void OnGetNow()
    {
        // Skipping the wait costs csv.clover clovers, and the slot moves straight to FINISH, where
        // receive collects.
        if (GSingletonMono<PUserManager>.Inst.Clover < csv.clover)    //#LP_CLOVER
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughClover.gameObject.SetActive(true);
            return;
        }

        GSingletonMono<PUserManager>.Inst.Clover -= csv.clover;

        //time out with cost
        GSingletonMono<PLabManager>.Inst.SetStatus(seq, PLabStatus.E_TYPE.FINISH, false);
    } 

    void OnPendingTimeOut()
    {
        //do nothing..
    }
}
