/*
 * Drives one slot of a daily-gift list. Init(pos) takes the slot's status from
 * PUserManager.listDailyGiftStatus and its row from csvDailyGift, then shows the locked, release
 * or received panel. In the release panel, FixedUpdate refreshes a countdown built from
 * status.expireTime. While time remains, the clover button can skip the wait; at zero the free
 * button appears. OnClover and OnFree write the status back at pos and set PUserManager.changed.
 */
using UnityEngine;


public class PUIPopupDailyGiftNode : PUIBase
{
    public UILabel lbDay;

    public GameObject tmLock;

    public GameObject tmRelease;
    public UILabel lbNameAndCount;
    public Transform tmIcon;

    public UIProgressBar progress;
    public UILabel lbRemainTime;

    public GameObject btnFree;
    public GameObject btnClover;
    public UILabel lbCloverCount;

    public GameObject tmRecved;

    /// <summary>
    /// Icon made by PItemManager.MakeBoosterIcon; OnDisable passes it to GPoolManager.Delete and
    /// clears the field.
    /// </summary>
    GameObject goIcon;

    public bool debug;     //5초
    PDailyGift csv;
    PDailyGiftStatus status;


    /// <summary>
    /// Shared by Init, FixedUpdate and OnClover; FixedUpdate re-attaches it to status.expireTime
    /// every tick, so the stored string sets the remaining time.
    /// </summary>
    PRemainTime remainTime = new PRemainTime();

    /// <summary>
    /// Set only at the end of Init, so FixedUpdate does nothing until a slot has passed the lock
    /// and received checks.
    /// </summary>
    bool init = false;
    int pos;
    /// <summary>
    /// Latches when the countdown reaches zero or clovers are spent, so the buttons swap once and
    /// FixedUpdate stops polling; Init clears it.
    /// </summary>
    bool timeout = false;

    private void OnDisable()
    {
        if (null != goIcon)
        {
            GSingletonMono<GPoolManager>.Inst.Delete(goIcon);
            goIcon = null;
        }
    }

    /// <summary>
    /// Binds fields by child path; a renamed child makes Find return null, and the GetComponent or
    /// gameObject access after it throws.
    /// </summary>
    private void LinkPrefab()
    {
        lbDay = transform.Find("Sprite (Calendar)/Label (Day)").GetComponent<UILabel>();

        tmLock = transform.Find("Gift Lock").gameObject;

        tmRelease = transform.Find("Gift Release").gameObject;
        lbNameAndCount = transform.Find("Gift Release/Label (Gift)").GetComponent<UILabel>();
        tmIcon = transform.Find("Gift Release/Location (Item)");

        progress = transform.Find("Gift Release/Progress").GetComponent<UIProgressBar>();
        lbRemainTime = transform.Find("Gift Release/Label (RemainTime)").GetComponent<UILabel>();

        btnFree = transform.Find("Gift Release/Button (GetItem) Free").gameObject;
        btnClover = transform.Find("Gift Release/Button (GetItem) ByClover").gameObject;
        lbCloverCount = transform.Find("Gift Release/Button (GetItem) ByClover/Label (Clover Count)").GetComponent<UILabel>();

        tmRecved = transform.Find("Gift Recieved").gameObject;
    }

    void LinkEvent()
    {
        UIEventTrigger et;
        et = btnFree.GetComponent<UIEventTrigger>( );
        // The delegate names the method as a string, so renaming OnFree or OnClover breaks the
        // click without a compile error.
        GSingletonMono<PWorldMapUIManager>.Inst.SetClickEvent(et, new EventDelegate(this, "OnFree"));

        et = btnClover.GetComponent<UIEventTrigger>();
        GSingletonMono<PWorldMapUIManager>.Inst.SetClickEvent(et, new EventDelegate(this, "OnClover"));
    }

    public override void Awake()
    {
        base.Awake();
        LinkPrefab();
        LinkEvent();
    }


    public void Init(int pos)
    {
        this.pos = pos;
        timeout = false;

        //일단 다 꺼둔다
        tmLock.SetActive(false);
        tmRelease.SetActive(true);
        tmRecved.SetActive(false);
        btnFree.SetActive(false);

        // A slot past the end of the status list shows as locked; with 3 statuses, pos 3 and above
        // lock.
        if(pos >= GSingletonMono<PUserManager>.Inst.listDailyGiftStatus.Count)
        {
            tmLock.SetActive(true);
            tmRelease.SetActive(false);
            tmRecved.SetActive(false);
            return;
        }

        status = GSingletonMono<PUserManager>.Inst.listDailyGiftStatus[pos];
        csv = GSingletonMono<PCsvManager>.Inst.csvDailyGift.Get(status.csvSeq);
        
        if (status.rewarded)
        {
            tmRelease.SetActive(false);
            tmRecved.SetActive(true);
            return;
        }

        // Any language not listed falls back to descEn.
        switch ( Localization.language )
        {
            case "Korean":
                SetNameAndCount(csv.desc, csv.count);
                break;
            case "Japanese":
                SetNameAndCount(csv.descJp, csv.count);
                break;
            case "Chinese":
                SetNameAndCount(csv.descCn, csv.count);
                break;
            case "Portuguese":
                SetNameAndCount(csv.descBr, csv.count);
                break;
            case "Thai":
                SetNameAndCount(csv.descThai, csv.count);
                break;
            default:
                SetNameAndCount(csv.descEn, csv.count);
                break;
        }

        SetIcon(csv.itemType);

        // If expireTime cannot be attached, a fresh countdown starts: csv.remainTime minutes, or 5
        // seconds in debug. Its string form is stored so later ticks reuse it.
        if( false == remainTime.Attach(status.expireTime) )
        {
            if (debug)
            {
                remainTime.Reset(0, 0, 5);
            }
            else
            {
                remainTime.Reset(0, csv.remainTime, 0);
            }

            status.expireTime = remainTime.ToString();

        }

        // Total is csv.remainTime*60, so remainTime 30 makes the bar run over 1800 seconds.
        SetRemainTime(remainTime.GetRemainSeconds(), csv.remainTime * 60);

        if( 0 >= remainTime.GetRemainSeconds() )
            btnFree.SetActive(true);
        else
            btnClover.SetActive(true);


        SetCloverCount(csv.clover);


        init = true;
    }

    private void SetNameAndCount(string itemName, int count)
    {
        lbNameAndCount.text = string.Format("{0} x{1}", itemName, count);
    }

    private void SetIcon(PItemManager.E_TYPE itemType)
    {
        goIcon = PItemManager.MakeBoosterIcon(itemType, tmIcon);
    }

    private void FixedUpdate()
    {
        if (false == init)
            return;

        if (timeout)
            return;

        if (null == status)
            return;

        if (status.rewarded)
            return;

        remainTime.Attach( status.expireTime );
        UpdateTime(remainTime.GetRemainSeconds());
    }

    /// <summary>
    /// At zero it hides the clover button and shows the free one once, then always refreshes the
    /// label and bar.
    /// </summary>
    public void UpdateTime(int remainSec)
    {
        if (0 >= remainSec && !timeout)
        {
            timeout = true;
            btnClover.SetActive(false);
            btnFree.SetActive(true);
        }

        SetRemainTime(remainSec, csv.remainTime*60);
    }

    /// <summary>
    /// With total 1800 and sec 600 the label reads 10:00 and the bar fills to 0.667, the elapsed
    /// share.
    /// </summary>
    private void SetRemainTime(int sec, int total)
    {
        lbRemainTime.text = string.Format("{0:00}:{1:00}", sec / 60, sec % 60 );

        progress.value = (float)(total - sec) / (float)(total);
    }

    private void SetCloverCount(int count)
    {
        lbCloverCount.text = string.Format("x{0}", count);
    }

    /// <summary>
    /// Spends csv.clover clovers to end the wait at once: the countdown resets to zero, the latch
    /// stops polling, and the zero time goes into expireTime. Too few clovers only opens the
    /// not-enough-clover popup.
    /// </summary>
    public void OnClover()
    {
        if( GSingletonMono<PUserManager>.Inst.Clover < csv.clover)
        {
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughClover.gameObject.SetActive(true);
            return;
        }

        GSingletonMono<PUserManager>.Inst.Clover -= csv.clover;

        SetRemainTime(0, csv.remainTime*60);
        remainTime.Reset(0, 0, 0);
        timeout = true;

        btnClover.SetActive(false);
        btnFree.SetActive(true);
        status.expireTime = remainTime.ToString( );
        GSingletonMono<PUserManager>.Inst.listDailyGiftStatus[pos] = status;

        GSingletonMono<PUserManager>.Inst.changed = true;

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "DailyGift", "Get DailyItem by clover", 1);
    }

    /// <summary>
    /// Marks the status rewarded, switches to the received panel and mails csv.count of
    /// csv.itemType as a daily gift.
    /// </summary>
    public void OnFree()
    {
        tmRelease.SetActive(false);
        tmRecved.SetActive(true);
        status.rewarded = true;
        GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_DAILY_GIFT, csv.itemType, csv.count);
        GSingletonMono<PUserManager>.Inst.listDailyGiftStatus[pos] = status;

        GSingletonMono<PUserManager>.Inst.changed = true;

        //daily
        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "DailyGift", "Get DailyItem", 1); 
    }

    
}
