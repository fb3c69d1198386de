/*
 * Lazily builds and caches the world map's popups and HUD counters, loading each prefab from
 * Resources only when its property is first read. Scene anchors (a popup layer, an upper popup
 * layer and four HUD counter locations) are found by hierarchy path and cached. Most popup
 * properties pass a prefab path and one of those anchors to CreateObj, which instantiates, hides,
 * parents and resets the object. Each cache is tested with Unity's overloaded null comparison, so
 * an object destroyed with its scene is found or built again on the next read. Popups come back
 * inactive; GetPopupTutorial instead returns a new, active instance on every call.
 */
using UnityEngine;

/// <summary>
/// The cache fields have no setters. The only way to replace a popup is to destroy its object and
/// let the getter rebuild it on the next read, because a destroyed UnityEngine.Object compares
/// equal to null.
/// </summary>
public class PWorldMapUIManager : GSingletonMono<PWorldMapUIManager>
{
    /// <summary>
    /// Cached parent for the regular popup layer. Shops, quest, level, mailbox, lab and battle zone
    /// popups are parented here, while confirmations, shortage warnings and notices go under
    /// tmPopupUpper.
    /// </summary>
    Transform m_tmPopup;
    public Transform tmPopup
    {
        get 
        {
            // Unity's == returns true for a Transform whose object has been destroyed, so after a
            // scene change the lookup runs again instead of returning a dead reference.
            if (null == m_tmPopup)
            {
                // A slash path matches a child named "Popup" under an object named "Panel
                // (Popup)". GameObject.Find only returns active objects, so the panel must be
                // active the first time this is read.
                GameObject objPopup = GameObject.Find("Panel (Popup)/Popup");
                // If nothing is found the field stays null and the property returns null, so the
                // next read searches again. A popup parented to a null anchor ends up at the scene
                // root.
                if(null != objPopup)
                    m_tmPopup = objPopup.transform;
            }
            return m_tmPopup;
        }
    }

    Transform m_tmPopupUpper;
    /// <summary>
    /// Second popup layer, kept apart from tmPopup. Dialogs that are opened while another popup is
    /// showing in this manager, such as purchase confirmations, shortage warnings and rewards, are
    /// parented here.
    /// </summary>
    public Transform tmPopupUpper
    {
        get
        {
            // The lookup runs only while the cached Transform is null or destroyed; after that
            // every read returns the cached anchor without searching the hierarchy.
            if (null == m_tmPopupUpper)
                m_tmPopupUpper = GameObject.Find("Panel (Popup upper)/Popup").transform;
            return m_tmPopupUpper;
        }
    }

    Transform m_tmMail;
    /// <summary>
    /// HUD anchor where the mail counter instance is parented; it is read only when hudMailCount is
    /// first built.
    /// </summary>
    public Transform tmMail
    {
        get
        {
            if (null == m_tmMail)
                m_tmMail = GameObject.Find("Panel (HUD)/HUD/Bottom/Mail/Location (Mail Counter)").transform;
            return m_tmMail;
        }
    }

    Transform m_tmLab;
    /// <summary>
    /// HUD anchor for the lab counter created by hudLabCount.
    /// </summary>
    public Transform tmLab
    {
        get
        {
            if (null == m_tmLab)
                m_tmLab = GameObject.Find("Panel (HUD)/HUD/Left/Lab/Lab/Location (Lab Counter)").transform;
            return m_tmLab;
        }
    }

    Transform m_tmBattleZone;
    /// <summary>
    /// HUD anchor for the battle zone counter created by hudBattleZoneCount.
    /// </summary>
    public Transform tmBattleZone
    {
        get
        {
            if (null == m_tmBattleZone)
                m_tmBattleZone = GameObject.Find("Panel (HUD)/HUD/Left/BattleZone/BattleZone/Location (BattleZome Counter)").transform;
            return m_tmBattleZone;
        }
    }

    Transform m_tmQuest;
    /// <summary>
    /// HUD anchor for the quest counter created by hudQuestCount.
    /// </summary>
    public Transform tmQuest
    {
        get
        {
            if (null == m_tmQuest)
                m_tmQuest = GameObject.Find("Panel (HUD)/HUD/Left/Quest/Location (Quest Counter)").transform;
            return m_tmQuest;
        }
    }

    PUIPopupAppClose m_uiPoupAppClose;
    /// <summary>
    /// Exit popup, built inline with the same steps CreateObj performs and parented to tmPopup.
    /// </summary>
    public PUIPopupAppClose uiPoupAppClose
    {
        get
        {
            if (null == m_uiPoupAppClose)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/Worldmap/Exit Game")) as GameObject;
                Transform trans = obj.transform;
                // The popup is switched off straight after Instantiate so it stays hidden until
                // its caller chooses to show it.
                obj.SetActive(false);
                // Assigning Transform.parent keeps the world position, rotation and scale, so the
                // next two lines reset the local position and scale. This places the popup at the
                // anchor's origin at unit scale.
                trans.parent = tmPopup;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                // The cached value is the component, not the GameObject; callers reach the object
                // through the component's gameObject or transform.
                m_uiPoupAppClose = obj.GetComponent<PUIPopupAppClose>();
            }
            return m_uiPoupAppClose;
        }
    }

    PUIPopupStrawberryShop m_uiPoupStrawberryShop;
    /// <summary>
    /// Strawberry shop, built inline like the exit popup and parented to tmPopup.
    /// </summary>
    public PUIPopupStrawberryShop uiPoupStrawberryShop
    {
        get
        {
            if (null == m_uiPoupStrawberryShop)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/Shop/Strawberry Shop")) as GameObject;
                Transform trans = obj.transform;
                obj.SetActive(false);
                trans.parent = tmPopup;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                m_uiPoupStrawberryShop = obj.GetComponent<PUIPopupStrawberryShop>();
                // Only this getter checks for a missing component. When it is missing a warning is
                // logged, the new object stays under tmPopup and the field stays null, so the next
                // read instantiates another copy.
                if (null == m_uiPoupStrawberryShop)
                    Debug.LogWarning("PWorldMapUIManager:uiPopupStrawberryShop() null");
            }
            return m_uiPoupStrawberryShop;
        }
    }

    PUIPopupConfirmItemPurchase m_uiPopupConfirmItemPurchase;
    public PUIPopupConfirmItemPurchase uiPopupConfirmItemPurchase
    {
        get
        {
            if (null == m_uiPopupConfirmItemPurchase)
            {
                // CreateObj performs the instantiate, hide, parent and reset steps. This
                // confirmation is placed on the upper layer, not beside the shops on tmPopup.
                GameObject obj = CreateObj("Prefabs/Popup/Shop/Confirm (ItemPurchase)", tmPopupUpper);
                m_uiPopupConfirmItemPurchase = obj.GetComponent<PUIPopupConfirmItemPurchase>();
            }
            return m_uiPopupConfirmItemPurchase;
        }
    }

    PUIPopupAppOption m_uiPopupAppOption;
    /// <summary>
    /// Options popup, also built inline and parented to tmPopup.
    /// </summary>
    public PUIPopupAppOption uiPopupAppOption
    {
        get
        {
            if (null == m_uiPopupAppOption)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/Worldmap/Option (Map)")) as GameObject;
                Transform trans = obj.transform;
                obj.SetActive(false);
                trans.parent = tmPopup;
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;
                m_uiPopupAppOption = obj.GetComponent<PUIPopupAppOption>();
            }
            return m_uiPopupAppOption;
        }
    }

    PUIPopupHeartShop m_uiPopupHeartShop;
    /// <summary>
    /// Unlike the strawberry shop and the item shop, the heart shop is parented to the upper layer.
    /// </summary>
    public PUIPopupHeartShop uiPopupHeartShop
    {
        get
        {
            if (null == m_uiPopupHeartShop)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Shop/Heart Shop", tmPopupUpper);
                m_uiPopupHeartShop = obj.GetComponent<PUIPopupHeartShop>();                
            }
            return m_uiPopupHeartShop;
        }
    }

    PHudCount m_hudMailCount;
    public PHudCount hudMailCount
    {
        get
        {
            if (null == m_hudMailCount)
            {
                // The same counter prefab is instantiated separately for mail, quest, lab and
                // battle zone. This gives four independent PHudCount objects, each cached in its
                // own field and parented to its own HUD location.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Notification (Counter)", tmMail);
                m_hudMailCount = obj.GetComponent<PHudCount>();
            }
            return m_hudMailCount;
        }
    }

    PUIPopupQuestNotify m_uiPopupQuestNotify;
    public PUIPopupQuestNotify uiPopupQuestNotify
    {
        get
        {
            if (null == m_uiPopupQuestNotify)
            {
                // The quest notification goes on the upper layer, while the quest popup it relates
                // to is built under tmPopup by the next property.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Quest (Notification)", tmPopupUpper);
                m_uiPopupQuestNotify = obj.GetComponent<PUIPopupQuestNotify>();
            }
            return m_uiPopupQuestNotify;
        }
    }

    PUIPopupQuest m_uiPopupQuest;
    public PUIPopupQuest uiPopupQuest
    {
        get
        {
            if (null == m_uiPopupQuest)
            {
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Quest", tmPopup);
                m_uiPopupQuest = obj.GetComponent<PUIPopupQuest>();
            }
            return m_uiPopupQuest;
        }
    }

    PHudCount m_hudQuestCount;
    public PHudCount hudQuestCount
    {
        get
        {
            if (null == m_hudQuestCount)
            {
                // A separate copy of the counter prefab for the quest HUD location; changing one
                // counter's state does not touch the other three.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Notification (Counter)", tmQuest);
                m_hudQuestCount = obj.GetComponent<PHudCount>();
            }
            return m_hudQuestCount;
        }
    }

    PUIPopupDailyGift m_uiPopupDailyGift;
    public PUIPopupDailyGift uiPopupDailyGift
    {
        get
        {
            if (null == m_uiPopupDailyGift)
            {
                // Daily gift and roulette are both parented to tmPopup; only the roulette result
                // below goes on the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Daily Gift", tmPopup);
                m_uiPopupDailyGift = obj.GetComponent<PUIPopupDailyGift>();
            }
            return m_uiPopupDailyGift;
        }
    }

    PUIPopupRoulette m_uiPopupRoulette;
    public PUIPopupRoulette uiPopupRoulette
    {
        get
        {
            if (null == m_uiPopupRoulette)
            {
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Roulette", tmPopup);
                m_uiPopupRoulette = obj.GetComponent<PUIPopupRoulette>();
            }
            return m_uiPopupRoulette;
        }
    }

    PUIPopupRouletteResult m_uiPopupRouletteResult;
    public PUIPopupRouletteResult uiPopupRouletteResult
    {
        get
        {
            if (null == m_uiPopupRouletteResult)
            {
                // The result dialog sits on the upper layer, apart from the roulette popup under
                // tmPopup.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Roulette (Result)", tmPopupUpper);
                m_uiPopupRouletteResult = obj.GetComponent<PUIPopupRouletteResult>();
            }
            return m_uiPopupRouletteResult;
        }
    }

    PUIPopupNotEnoughClover m_uiPopupNotEnoughClover;
    public PUIPopupNotEnoughClover uiPopupNotEnoughClover
    {
        get
        {
            if (null == m_uiPopupNotEnoughClover)
            {
                // The clover and berry shortage dialogs both load from the WorldMap folder and are
                // parented to the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/NotEnough (Clover)", tmPopupUpper);
                m_uiPopupNotEnoughClover = obj.GetComponent<PUIPopupNotEnoughClover>();
            }
            return m_uiPopupNotEnoughClover;
        }
    }

    PUIPopupNotEnoughBerry m_uiPopupNotEnoughBerry;
    public PUIPopupNotEnoughBerry uiPopupNotEnoughBerry
    {
        get
        {
            if (null == m_uiPopupNotEnoughBerry)
            {
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/NotEnough (Berry)", tmPopupUpper);
                m_uiPopupNotEnoughBerry = obj.GetComponent<PUIPopupNotEnoughBerry>();
            }
            return m_uiPopupNotEnoughBerry;
        }
    }


    PUIPopupItemShop m_uiPopupItemShop;
    public PUIPopupItemShop uiPopupItemShop
    {
        get
        {
            if (null == m_uiPopupItemShop)
            {
                // Item shop, parented to tmPopup like the strawberry shop.
                GameObject obj = CreateObj("Prefabs/Popup/Shop/Item Shop", tmPopup);
                m_uiPopupItemShop = obj.GetComponent<PUIPopupItemShop>();
            }
            return m_uiPopupItemShop;
        }
    }

    PUIPopupNotification m_uiPopupNotification;
    public PUIPopupNotification uiPopupNotification
    {
        get
        {
            if (null == m_uiPopupNotification)
            {
                // Activity notification, placed on the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/HUD Activity (Notification)", tmPopupUpper);
                m_uiPopupNotification = obj.GetComponent<PUIPopupNotification>();
            }
            return m_uiPopupNotification;
        }
    }

    PUIPopupLab m_uiPopupLab;
    public PUIPopupLab uiPopupLab
    {
        get
        {
            if (null == m_uiPopupLab)
            {
                // Lab popup under tmPopup; its clover and slot-release confirmations below go on
                // the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Lab", tmPopup);
                m_uiPopupLab = obj.GetComponent<PUIPopupLab>();
            }
            return m_uiPopupLab;
        }
    }

    PHudCount m_hudLabCount;
    public PHudCount hudLabCount
    {
        get
        {
            if (null == m_hudLabCount)
            {
                // Lab copy of the shared counter prefab, parented to the lab HUD location.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Notification (Counter)", tmLab);
                m_hudLabCount = obj.GetComponent<PHudCount>();
            }
            return m_hudLabCount;
        }
    }

    PUIPopupLabCloverConfirm m_uiPopupLabCloverConfirm;
    public PUIPopupLabCloverConfirm uiPopupLabCloverConfirm
    {
        get
        {
            if (null == m_uiPopupLabCloverConfirm)
            {
                // Clover confirmation for the lab, parented to the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Confirm (Lab)", tmPopupUpper);
                m_uiPopupLabCloverConfirm = obj.GetComponent<PUIPopupLabCloverConfirm>();
            }
            return m_uiPopupLabCloverConfirm;
        }
    }

    PUIPopupLabUnlockConfirm m_uiPopupLabUnlockConfirm;
    public PUIPopupLabUnlockConfirm uiPopupLabUnlockConfirm
    {
        get
        {
            if (null == m_uiPopupLabUnlockConfirm)
            {
                // Slot-release confirmation: a different prefab from the clover confirmation, with
                // its own component type and cache.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Confirm (Lab) Slot Release", tmPopupUpper);
                m_uiPopupLabUnlockConfirm = obj.GetComponent<PUIPopupLabUnlockConfirm>();
            }
            return m_uiPopupLabUnlockConfirm;
        }
    }

    PHudCount m_hudBattleZoneCount;
    public PHudCount hudBattleZoneCount
    {
        get
        {
            if (null == m_hudBattleZoneCount)
            {
                // Battle zone copy of the shared counter prefab.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Notification (Counter)", tmBattleZone);
                m_hudBattleZoneCount = obj.GetComponent<PHudCount>();
            }
            return m_hudBattleZoneCount;
        }
    }

    PUIPopupBattleZone m_uiPopupBattleZone;
    public PUIPopupBattleZone uiPopupBattleZone
    {
        get
        {
            if (null == m_uiPopupBattleZone)
            {
                // Battle zone popup, parented to tmPopup.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/BattleZone", tmPopup);
                m_uiPopupBattleZone = obj.GetComponent<PUIPopupBattleZone>();
            }
            return m_uiPopupBattleZone;
        }
    }

    PUIPopupCheckMailBox m_uiPopupCheckMailBox;
    public PUIPopupCheckMailBox uiPopupCheckMailBox
    {
        get
        {
            if (null == m_uiPopupCheckMailBox)
            {
                // Mailbox check alert, parented to the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Check MailBox", tmPopupUpper);
                m_uiPopupCheckMailBox = obj.GetComponent<PUIPopupCheckMailBox>();
            }
            return m_uiPopupCheckMailBox;
        }
    }

    PUIPopupLevel m_uiPopupLevel;
    public PUIPopupLevel uiPopupLevel
    {
        get
        {
            if (null == m_uiPopupLevel)
            {
                // The four level popups load from the "Worldmap" folder spelling. Resources paths
                // must match the asset folder names, so this spelling is tied to where those
                // prefabs are stored.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Level", tmPopup);
                m_uiPopupLevel = obj.GetComponent<PUIPopupLevel>();
            }
            return m_uiPopupLevel;
        }
    }

    PUIPopupLevelLocked m_uiPopupLevelLocked;
    public PUIPopupLevelLocked uiPopupLevelLocked
    {
        get
        {
            if (null == m_uiPopupLevelLocked)
            {
                // The locked-level popup is a separate object from the regular level popup, so
                // both can exist under tmPopup at the same time.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Level (Locked)", tmPopup);
                m_uiPopupLevelLocked = obj.GetComponent<PUIPopupLevelLocked>();
            }
            return m_uiPopupLevelLocked;
        }
    }

    PUIPopupLevelMaxClear m_uiPopupLevelMaxClear;
    public PUIPopupLevelMaxClear uiPopupLevelMaxClear
    {
        get
        {
            if (null == m_uiPopupLevelMaxClear)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Level (MaxLevelClear)", tmPopup);
                m_uiPopupLevelMaxClear = obj.GetComponent<PUIPopupLevelMaxClear>();
            }
            return m_uiPopupLevelMaxClear;
        }
    }

    PUIPopupLevelReward m_uiPopupLevelReward;
    public PUIPopupLevelReward uiPopupLevelReward
    {
        get
        {
            if (null == m_uiPopupLevelReward)
            {
                // Level rewards go on the upper layer, while the other level popups use tmPopup.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Level (Rewards)", tmPopupUpper);
                m_uiPopupLevelReward = obj.GetComponent<PUIPopupLevelReward>();
            }
            return m_uiPopupLevelReward;
        }
    }

    PUIPopupDonPushLogin m_uiPopupDonPushLogin;
    PUIPopupDonPushRanking m_uiPopupDonPushRanking;

    PUIPopupMailBox m_uiPopupMailBox;
    public PUIPopupMailBox uiPopupMailBox
    {
        get
        {
            if (null == m_uiPopupMailBox)
            {
                // Mailbox under tmPopup; its confirmation below goes on the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/MailBox", tmPopup);
                m_uiPopupMailBox = obj.GetComponent<PUIPopupMailBox>();
            }
            return m_uiPopupMailBox;
        }
    }

    PUIPopupMailBoxConfirm m_uiPopupMailBoxConfirm;
    public PUIPopupMailBoxConfirm uiPopupMailBoxConfirm
    {
        get
        {
            if (null == m_uiPopupMailBoxConfirm)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Confirm (MailBox)", tmPopupUpper);
                m_uiPopupMailBoxConfirm = obj.GetComponent<PUIPopupMailBoxConfirm>();
            }
            return m_uiPopupMailBoxConfirm;
        }
    }

    PUIPopupCloudService m_uiPopupCloudService;
    public PUIPopupCloudService uiPopupCloudService
    {
        get
        {
            if (null == m_uiPopupCloudService)
            {
                // Cloud save/load dialog, loaded from a nested folder and parented to the upper
                // layer.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Cloud Service/Cloud Save_Load", tmPopupUpper);
                m_uiPopupCloudService = obj.GetComponent<PUIPopupCloudService>();
            }
            return m_uiPopupCloudService;
        }
    }

    PUIPopupNoResponse m_uiPopupNoResponse;
    public PUIPopupNoResponse uiPopupNoResponse
    {
        get
        {
            if (null == m_uiPopupNoResponse)
            {
                // No-response dialog on the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/NoResponse", tmPopupUpper);
				m_uiPopupNoResponse = obj.GetComponent<PUIPopupNoResponse>();
            }
            return m_uiPopupNoResponse;
        }
    }

    PUIPopupConfirmGetFreeHeart m_uiPopupConfirmGetFreeHeart;
    public PUIPopupConfirmGetFreeHeart uiPopupConfirmGetFreeHeart
    {
        get
        {
            if (null == m_uiPopupConfirmGetFreeHeart)
            {
                // Free heart confirmation, loaded from the Shop folder and parented to the upper
                // layer.
                GameObject obj = CreateObj("Prefabs/Popup/Shop/Confirm (GetFreeHeart)", tmPopupUpper);
                m_uiPopupConfirmGetFreeHeart = obj.GetComponent<PUIPopupConfirmGetFreeHeart>();
            }
            return m_uiPopupConfirmGetFreeHeart;
        }
    }



    PUIPopupFBConnected m_uiPopupFBConnected;
    public PUIPopupFBConnected uiPopupFBConnected
    {
        get
        {
            if (null == m_uiPopupFBConnected)
            {
                // The FB popups load from the Intro folder. Connected and ConnectCheck go under
                // tmPopup, Shared goes on the upper layer, and Need Connection is placed on each
                // read.
                GameObject obj = CreateObj("Prefabs/Popup/Intro/FB Connected", tmPopup);
                m_uiPopupFBConnected = obj.GetComponent<PUIPopupFBConnected>();
            }
            return m_uiPopupFBConnected;            
        }
    }

    PUIPopupFBConnetCheck m_uiPopupFBConnectCheck;
    public PUIPopupFBConnetCheck uiPopupFBConnectCheck
    {
        get
        {
            if (null == m_uiPopupFBConnectCheck)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Intro/FB ConnectCheck", tmPopup);
                m_uiPopupFBConnectCheck = obj.GetComponent<PUIPopupFBConnetCheck>();
            }
            return m_uiPopupFBConnectCheck;
        }
    }

    PUIPopupFBNeedConnection m_uiPopupFBNeedConnection;
    public PUIPopupFBNeedConnection uiPopupFBNeedConnection
    {
        get
        {
            if (null == m_uiPopupFBNeedConnection)
            {
                // Created with a null parent, which leaves it at the scene root, because its
                // parent is chosen on every read below.
                GameObject obj = CreateObj("Prefabs/Popup/Intro/FB Need Connection", null);
                m_uiPopupFBNeedConnection = obj.GetComponent<PUIPopupFBNeedConnection>();
            }
            // This block runs on every read, not only when the popup is created. Each time, the
            // popup is moved under the current anchor and its local position and scale are reset.
            Transform trans = m_uiPopupFBNeedConnection.transform;
            // The upper layer is preferred; tmPopup is used only when tmPopupUpper comes back
            // null.
            trans.parent = (null == tmPopupUpper) ? tmPopup : tmPopupUpper;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            return m_uiPopupFBNeedConnection;
        }
    }

    PUIPopupFBShared m_uiPopupFBShared;
    public PUIPopupFBShared uiPopupFBShared
    {
        get
        {
            if (null == m_uiPopupFBShared)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Intro/FB Shared", tmPopupUpper);
                m_uiPopupFBShared = obj.GetComponent<PUIPopupFBShared>();
            }
            return m_uiPopupFBShared;
        }
    }

    PUIPopupInputCoupon m_uiPopupInputCoupon;

    PUIPopupInputHungryCoupon m_uiPopupInputHungryCoupon;
    public PUIPopupInputHungryCoupon uiPopupInputHungryCoupon
    {
        get
        {
            if (null == m_uiPopupInputHungryCoupon)
            {
                // The coupon input is under tmPopup, while its wrong-number message below is on
                // the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Coupon/Input Coupon_HungryApp", tmPopup);
                m_uiPopupInputHungryCoupon = obj.GetComponent<PUIPopupInputHungryCoupon>();
            }
            return m_uiPopupInputHungryCoupon;
        }
    }

    PUIPopupWrongCouponNumber m_uiPopupWrongCouponNumber;
    public PUIPopupWrongCouponNumber uiPopupWrongCouponNumber
    {
        get
        {
            if (null == m_uiPopupWrongCouponNumber)
            {
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Coupon/Wrong CouponNumber", tmPopupUpper);
                m_uiPopupWrongCouponNumber = obj.GetComponent<PUIPopupWrongCouponNumber>();
            }
            return m_uiPopupWrongCouponNumber;
        }
    }

#region PowerPuff
	PUIPopupNotEnoughTCoin m_uiPopupNotEnoughTCoin;
	public PUIPopupNotEnoughTCoin uiPopupNotEnoughTCoin
	{
		get
		{
			if (null == m_uiPopupNotEnoughTCoin)
			{
				// TCoin shortage dialog, loaded from the Shop folder and parented to the upper
				// layer.
				GameObject obj = CreateObj("Prefabs/Popup/Shop/NotEnough (TCoin)", tmPopupUpper);
				m_uiPopupNotEnoughTCoin = obj.GetComponent<PUIPopupNotEnoughTCoin>();
			}
			return m_uiPopupNotEnoughTCoin;
		}
	}

	PUIPopupGameNotice m_uiPopupGameNotice;
	public PUIPopupGameNotice uiPopupGameNotice
	{
		get
		{
			if (null == m_uiPopupGameNotice)
			{
				// Notice list under tmPopup; the detail notices below go on the upper layer.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice", tmPopup);
				m_uiPopupGameNotice = obj.GetComponent<PUIPopupGameNotice>();

			}
			return m_uiPopupGameNotice;
		}
	}

	PUIShowGameNotice m_uiShowGameNotice_BerryLevel;
	public PUIShowGameNotice uiShowGameNotice_BerryLevel
	{
		get
		{
			if (null == m_uiShowGameNotice_BerryLevel)
			{
				// The four detail-notice properties share the PUIShowGameNotice type, but each
				// loads its own prefab into its own field. They are separate instances that can
				// exist at the same time.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice (Detail)_BerryLevel", tmPopupUpper);
				m_uiShowGameNotice_BerryLevel = obj.GetComponent<PUIShowGameNotice>();

			}
			return m_uiShowGameNotice_BerryLevel;
		}
	}

	PUIShowGameNotice m_uiShowGameNotice_FB;
	public PUIShowGameNotice uiShowGameNotice_FB
	{
		get
		{
			if (null == m_uiShowGameNotice_FB)
			{
				// FB detail notice: same component type as the berry-level notice, different
				// prefab.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice (Detail)_FB", tmPopupUpper);
				m_uiShowGameNotice_FB = obj.GetComponent<PUIShowGameNotice>();
			}
			return m_uiShowGameNotice_FB;
		}
	}

	PUIShowGameNotice m_uiShowGameNotice_Update;
	public PUIShowGameNotice uiShowGameNotice_Update
	{
		get
		{
			if (null == m_uiShowGameNotice_Update)
			{
				// Update detail notice, placed on the upper layer.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice (Detail)_Update", tmPopupUpper);
				m_uiShowGameNotice_Update = obj.GetComponent<PUIShowGameNotice>();
			}
			return m_uiShowGameNotice_Update;
		}
	}

	PUIShowGameNotice m_uiShowGameNotice_EndEvent;
	public PUIShowGameNotice uiShowGameNotice_EndEvent
	{
		get
		{
			if (null == m_uiShowGameNotice_EndEvent)
			{
				// End-event and start-event notices are separate prefabs and separate caches.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice (Detail)_EndEvent", tmPopupUpper);
				m_uiShowGameNotice_EndEvent = obj.GetComponent<PUIShowGameNotice>();
			}
			return m_uiShowGameNotice_EndEvent;
		}
	}

	PUIShowGameNotice m_uiShowGameNotice_StartEvent;
	public PUIShowGameNotice uiShowGameNotice_StartEvent
	{
		get
		{
			if (null == m_uiShowGameNotice_StartEvent)
			{
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Game Notice/GameNotice (Detail)_StartEvent", tmPopupUpper);
				m_uiShowGameNotice_StartEvent = obj.GetComponent<PUIShowGameNotice>();
			}
			return m_uiShowGameNotice_StartEvent;
		}
	}
	#region WorldMap Navi
	PUIPopupWorldNavi m_uiPopupWorldNavi;
	public PUIPopupWorldNavi uiPopupWorldNavi
	{
		get
		{
			if( null == m_uiPopupWorldNavi )
			{
				// World navigation popup, parented to tmPopup.
				GameObject obj = CreateObj( "Prefabs/Popup/WorldMap/World Navi/Worldmap Navi", tmPopup );
				m_uiPopupWorldNavi = obj.GetComponent<PUIPopupWorldNavi>();
			}
			return m_uiPopupWorldNavi;
		}
	}
	
	PUIPopupWorldMapNext m_uiPopupWorldMapNext;
	public PUIPopupWorldMapNext uiPopupWorldMapNext
	{
		get
		{
			if( null == m_uiPopupWorldMapNext )
			{
				// End-of-world popup on the upper layer.
				GameObject obj = CreateObj( "Prefabs/Popup/WorldMap/World Navi/End of world", tmPopupUpper );
				m_uiPopupWorldMapNext = obj.GetComponent<PUIPopupWorldMapNext>();
			}
			return m_uiPopupWorldMapNext;
		}
	}

	PUIWorldMapLoading m_uiWorldMapLoading;
	public PUIWorldMapLoading uiWorldMapLoading
	{
		get
		{
			if( null == m_uiWorldMapLoading )
			{
				// World loading overlay on the upper layer. Like every cached popup, it starts
				// inactive.
				GameObject obj = CreateObj( "Prefabs/Popup/WorldMap/World Navi/World Loading", tmPopupUpper );
				m_uiWorldMapLoading = obj.GetComponent<PUIWorldMapLoading>();
			}
			return m_uiWorldMapLoading;
		}
    }

    PUIPopupGetCrossAdsRewards m_uiCrossAdsRewards;
    public PUIPopupGetCrossAdsRewards uiCrossAdsRewards
    {
        get
        {
            if (null == m_uiCrossAdsRewards)
            {
                // The cross-promotion reward confirmation loads from the Worldmap folder and is
                // parented to the upper layer.
                GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Confirm (GetCrossAdsHeart)", tmPopupUpper);
                m_uiCrossAdsRewards = obj.GetComponent<PUIPopupGetCrossAdsRewards>();
            }
            return m_uiCrossAdsRewards;
        }
    }
	#endregion

	#region Exchange
	NutExchange m_uiPopupExchange;
	/// <summary>
	/// Exchange popup; its cached component type is NutExchange.
	/// </summary>
	public NutExchange uiPopupExchange
	{
		get
		{
			if(null == m_uiPopupExchange)
			{
				// Exchange under tmPopup; the nut alert and nut shortage dialogs below go on the
				// upper layer.
				GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Exchange/Exchange", tmPopup);
				m_uiPopupExchange = obj.GetComponent<NutExchange>();
			}
			return m_uiPopupExchange;
		}
	}

	UIPopupGetNutAlert m_uiPopupGetNutAlert;
	public UIPopupGetNutAlert uiPopupGetNutAlert
	{
		get
		{
			if( null == m_uiPopupGetNutAlert)
			{
				// Nut alert, loaded from the Exchange subfolder.
				GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Exchange/Check MailBox for Exchange", tmPopupUpper);
				m_uiPopupGetNutAlert = obj.GetComponent<UIPopupGetNutAlert>();
			}
			return m_uiPopupGetNutAlert;
		}
	}

	UIPopupNotEnoughNut m_uiPopupNotenoughNut;
	public UIPopupNotEnoughNut uiPopupNotenoughNut
	{
		get
		{
			if( null == m_uiPopupNotenoughNut)
			{
				// Nut shortage dialog, parented to the upper layer.
				GameObject obj = CreateObj("Prefabs/Popup/Worldmap/Exchange/NotEnough (Nut)", tmPopupUpper);
				m_uiPopupNotenoughNut = obj.GetComponent<UIPopupNotEnoughNut>();
			}
			return m_uiPopupNotenoughNut;
		}
	}
	#endregion

	#region Events
	PUIPopupEventDetails m_uiPopupEventDetails;
	public PUIPopupEventDetails uiPopupEventDetails
	{
		get
		{
			if (null == m_uiPopupEventDetails)
			{
				// Event details on the upper layer; the event list below is under tmPopup.
				GameObject obj = CreateObj ("Prefabs/Popup/Worldmap/Events/Events (Detail)", tmPopupUpper);
				m_uiPopupEventDetails = obj.GetComponent<PUIPopupEventDetails>();
			}
			return m_uiPopupEventDetails;
		}
	}

	PUIPopupEventList m_uiPopupEventList;
	public PUIPopupEventList uiPopupEventList
	{
		get
		{
			if (null == m_uiPopupEventList)
			{
				// Event list, parented to tmPopup.
				GameObject obj = CreateObj ("Prefabs/Popup/WorldMap/Events/Events", tmPopup);
				m_uiPopupEventList = obj.GetComponent<PUIPopupEventList>();
			}
			return m_uiPopupEventList;
		}
	}

	PUIPopupEventLevel m_uiPopupEventLevel;
	public PUIPopupEventLevel uiPopupEventLevel
	{
		get
		{
			if(null == m_uiPopupEventLevel)
			{
				// Event level popup, parented to tmPopup.
				GameObject obj = CreateObj ("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level", tmPopup);
				m_uiPopupEventLevel = obj.GetComponent<PUIPopupEventLevel>();
			}
			return m_uiPopupEventLevel;
		}
	}

	PUIPopupRewardLevelClear m_uiPopupRewardLevelClear;
	public PUIPopupRewardLevelClear uiPopupRewardLevelClear
	{
		get
		{
			if(null == m_uiPopupRewardLevelClear)
			{
				// Level-clear reward and flower reward are separate prefabs, both parented to
				// tmPopup.
				GameObject obj = CreateObj ("Prefabs/Popup/WorldMap/Events/Event (Reward) Level Clear", tmPopup);
				m_uiPopupRewardLevelClear = obj.GetComponent<PUIPopupRewardLevelClear>();
			}
			return m_uiPopupRewardLevelClear;
		}
	}

	PUIPopupRewardGetFlower m_uiPopupRewardGetFlower;
	public PUIPopupRewardGetFlower uiPopupRewardGetFlower
	{
		get
		{
			if(null == m_uiPopupRewardGetFlower)
			{
				// Flower reward under tmPopup.
				GameObject obj = CreateObj ("Prefabs/Popup/WorldMap/Events/Event (Reward) Get Flower", tmPopup);
				m_uiPopupRewardGetFlower = obj.GetComponent<PUIPopupRewardGetFlower>();
			}
			return m_uiPopupRewardGetFlower;
		}
	}

	PUIPopupRewardStrawberryLevelClear m_uiPopupRewardStrawberryLevel_A;
	public PUIPopupRewardStrawberryLevelClear uiPopupRewardStrawberryLevel_A
	{
		get
		{
			if(null == m_uiPopupRewardStrawberryLevel_A)
			{
				// The five reward properties A to E share PUIPopupRewardStrawberryLevelClear. The
				// letter only selects the prefab path and the cache field, so five separate
				// objects can be built.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level-A (Reward)", tmPopup);
				m_uiPopupRewardStrawberryLevel_A = obj.GetComponent<PUIPopupRewardStrawberryLevelClear>();
			}
			return m_uiPopupRewardStrawberryLevel_A;
		}
	}

	PUIPopupRewardStrawberryLevelClear m_uiPopupRewardStrawberryLevel_B;
	public PUIPopupRewardStrawberryLevelClear uiPopupRewardStrawberryLevel_B
	{
		get
		{
			if(null == m_uiPopupRewardStrawberryLevel_B)
			{
				// Variant B of the reward popup.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level-B (Reward)", tmPopup);
				m_uiPopupRewardStrawberryLevel_B = obj.GetComponent<PUIPopupRewardStrawberryLevelClear>();
			}
			return m_uiPopupRewardStrawberryLevel_B;
		}
	}

	PUIPopupRewardStrawberryLevelClear m_uiPopupRewardStrawberryLevel_C;
	public PUIPopupRewardStrawberryLevelClear uiPopupRewardStrawberryLevel_C
	{
		get
		{
			if(null == m_uiPopupRewardStrawberryLevel_C)
			{
				// Variant C of the reward popup.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level-C (Reward)", tmPopup);
				m_uiPopupRewardStrawberryLevel_C = obj.GetComponent<PUIPopupRewardStrawberryLevelClear>();
			}
			return m_uiPopupRewardStrawberryLevel_C;
		}
	}

	PUIPopupRewardStrawberryLevelClear m_uiPopupRewardStrawberryLevel_D;
	public PUIPopupRewardStrawberryLevelClear uiPopupRewardStrawberryLevel_D
	{
		get
		{
			if(null == m_uiPopupRewardStrawberryLevel_D)
			{
				// Variant D of the reward popup.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level-D (Reward)", tmPopup);
				m_uiPopupRewardStrawberryLevel_D = obj.GetComponent<PUIPopupRewardStrawberryLevelClear>();
			}
			return m_uiPopupRewardStrawberryLevel_D;
		}
	}

	PUIPopupRewardStrawberryLevelClear m_uiPopupRewardStrawberryLevel_E;
	public PUIPopupRewardStrawberryLevelClear uiPopupRewardStrawberryLevel_E
	{
		get
		{
			if(null == m_uiPopupRewardStrawberryLevel_E)
			{
				// Variant E, parented to tmPopup like the other four.
				GameObject obj = CreateObj("Prefabs/Popup/WorldMap/Event Levels/Strawberry Level-E (Reward)", tmPopup);
				m_uiPopupRewardStrawberryLevel_E = obj.GetComponent<PUIPopupRewardStrawberryLevelClear>();
			}
			return m_uiPopupRewardStrawberryLevel_E;
		}
	}
	#endregion


	#endregion
	/// <summary>
	/// Shared builder behind most properties; its steps match the inline code in the exit,
	/// strawberry shop and options getters. The result is an inactive object sitting at tmParent's
	/// origin at unit scale.
	/// </summary>
	GameObject CreateObj(string pathPrefab, Transform tmParent)
    {
        // Resources.Load returns null when nothing exists at pathPrefab, and Instantiate then
        // throws, so every prefab path must name an existing asset under a Resources folder.
        GameObject obj = Instantiate(Resources.Load(pathPrefab)) as GameObject;
        Transform trans = obj.transform;
        // The object is hidden before it is reparented and stays hidden; showing it is left to the
        // caller.
        obj.SetActive(false);
        // A null tmParent leaves the object at the scene root; uiPopupFBNeedConnection relies on
        // this and reparents afterwards.
        trans.parent = tmParent;
        // This reset is needed because the parent setter keeps the world transform; without it the
        // popup would keep its prefab's world position and scale.
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// Writes the optional arguments into the delegate's first two parameters, then makes dele the
    /// only onClick handler: EventDelegate.Set clears the list before adding, so earlier handlers
    /// are dropped. A null argument leaves that parameter unchanged, so a parameter cannot be
    /// cleared to null here. For example, SetClickEvent(trigger, dele, 3) sets parameters[0] to 3,
    /// leaves parameters[1] alone, and needs dele to already expose at least one parameter.
    /// </summary>
    public void SetClickEvent(UIEventTrigger trigger, EventDelegate dele, object value = null, object value2 = null)
    {
        if (null != value)
            dele.parameters[0].value = value;
        if (null != value2)
            dele.parameters[1].value = value2;
        EventDelegate.Set(trigger.onClick, dele);
    }

    /// <summary>
    /// Only logs. No objects are built here, because every popup and anchor is created on the first
    /// read of its property.
    /// </summary>
    public void Init()
    {
        Debug.Log("PWorldMapUIManager:Init()");
    }

	/// <summary>
	/// Builds the path from the stage and type. For example, nStageID 12 with type "B" gives
	/// "Prefabs/Tutorial/Tutorial-12-B". Nothing is cached, so each call adds a new object under
	/// tmPopupUpper.
	/// </summary>
	public PUIPopupTutorial GetPopupTutorial(int nStageID, string type)
	{
		Object prefab = Resources.Load ( "Prefabs/Tutorial/Tutorial-" + nStageID.ToString() + "-" + type );
		// A stage with no tutorial prefab returns null without creating anything, so callers can
		// use null to mean "no tutorial here".
		if (null == prefab)
			return null;

		GameObject obj = Instantiate(prefab) as GameObject;
		Transform trans = obj.transform;
		obj.SetActive(false);
		trans.parent = tmPopupUpper;
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		// Unlike the cached popups, the tutorial is switched on before it is returned, so it is
		// shown as soon as this call ends.
		obj.SetActive(true);
		// Returns null when the prefab lacks PUIPopupTutorial, even though the new object has
		// already been added and activated.
		return obj.GetComponent<PUIPopupTutorial>();
	}
}
