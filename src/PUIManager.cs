/*
 * Play-scene UI is built lazily: three properties find the popup, upper-popup and HUD panels in
 * the scene and cache them, and every HUD or popup property creates its prefab under one of those
 * panels on first read through CreateObj, then caches it. Because each cache field is a
 * UnityEngine object compared with null, a field whose object was destroyed with its scene reads
 * as null again, so the next access finds the panel or builds the prefab anew. Init depends on the
 * HUD panel being present, and it is what first builds the moves and mission HUD pieces.
 */
using UnityEngine;

/// <summary>
/// Play-scene UI registry: the level's HUD and popups, each made from its prefab on first access
/// (HUD pieces shown at once, popups hidden until opened).
/// </summary>
public class PUIManager : GSingletonMono<PUIManager>
{
    Transform m_tmPopup;
    public Transform tmPopup
    {
        get
        {
            if (null == m_tmPopup)
                m_tmPopup = GameObject.Find("Panel (Popup)/Popup").transform;
            return m_tmPopup;
        }
    }

    Transform m_tmPopupUpper;
    public Transform tmPopupUpper
    {
        get
        {
            if (null == m_tmPopupUpper)
                m_tmPopupUpper = GameObject.Find("Panel (Popup upper)/Popup").transform;
            return m_tmPopupUpper;
        }
    }

    Transform m_tmHud;
    public Transform tmHud
    {
        get
        {
            if (null == m_tmHud)
            {
                // Null while the level's scene is unloaded, its HUD already gone.
                GameObject objHud = GameObject.Find("Panel (HUD)");
                if (null != objHud)
                    m_tmHud = objHud.transform;
            }
            // When the panel is missing, m_tmHud stays null, so each later read repeats the lookup
            // until the panel exists.
            return m_tmHud;
        }
    }

    PUIPopupAppOption m_uiPopupOption;
    public PUIPopupAppOption uiPopupOption
    {
        get
        {
            if (null == m_uiPopupOption)
                m_uiPopupOption = CreateObj("Prefabs/Popup/Level/Option (Level)", tmPopupUpper).GetComponent<PUIPopupAppOption>();
            return m_uiPopupOption;
        }
    }

    PHudMoves m_hudMoves;
    public PHudMoves hudMoves
    {
        get
        {
            if (null == m_hudMoves)
            {
                GameObject obj = CreateObj("Prefabs/Hud/Moves", tmHud);
                m_hudMoves = obj.GetComponent<PHudMoves>();
                // HUD pieces are switched on as soon as they are made. Popups stay inactive until
                // a caller activates them.
                obj.SetActive(true);
            }
            return m_hudMoves;
        }
    }

    PHudMission m_hudMission;
    public PHudMission hudMission
    {
        get
        {
            // Unlike hudMoves, this returns null rather than building anything while tmHud is
            // null, for example during the level's unload.
            if (null == m_hudMission && null != tmHud)
            {
                GameObject obj = CreateObj("Prefabs/Hud/Mission", tmHud);
                m_hudMission = obj.GetComponent<PHudMission>();
                obj.SetActive(true);
            }
            return m_hudMission;
        }
    }

    PUIPopupMission m_uiPopupMission;
    public PUIPopupMission uiPopupMission
    {
        get
        {
            if (null == m_uiPopupMission)
                m_uiPopupMission = CreateObj("Prefabs/Popup/Level/Mission", tmPopup).GetComponent<PUIPopupMission>();
            return m_uiPopupMission;
        }
    }

    GameObject m_popupNoMoreMatch;
    public GameObject popupNoMoreMatch
    {
        get
        {
            // This is kept as the bare GameObject because no component is read from it. Callers
            // show and hide it directly.
            if (null == m_popupNoMoreMatch)
                m_popupNoMoreMatch = CreateObj("Prefabs/Popup/Level/No More Match", tmPopup);
            return m_popupNoMoreMatch;
        }
    }

    PUIPopupBonus m_uiPopupBonus;
    public PUIPopupBonus uiPopupBonus
    {
        get
        {
            if (null == m_uiPopupBonus)
                m_uiPopupBonus = CreateObj("Prefabs/Popup/Level/Bonus", tmPopup).GetComponent<PUIPopupBonus>();
            return m_uiPopupBonus;
        }
    }

    PUIPopupLevelClear m_uiPopupLevelClear;
    public PUIPopupLevelClear uiPopupLevelClear
    {
        get
        {
            if (null == m_uiPopupLevelClear)
                m_uiPopupLevelClear = CreateObj("Prefabs/Popup/Level/Level Clear", tmPopup).GetComponent<PUIPopupLevelClear>();
            return m_uiPopupLevelClear;
        }
    }

    PUIPopupOutOfMoves m_uiPopupOutOfMoves;
    public PUIPopupOutOfMoves uiPopupOutOfMoves
    {
        get
        {
            if (null == m_uiPopupOutOfMoves)
                m_uiPopupOutOfMoves = CreateObj("Prefabs/Popup/Level/Out Of Moves", tmPopup).GetComponent<PUIPopupOutOfMoves>();
            return m_uiPopupOutOfMoves;
        }
    }

    PUIPopupLevelFail m_uiPopupLevelFail;
    public PUIPopupLevelFail uiPopupLevelFail
    {
        get
        {
            if (null == m_uiPopupLevelFail)
                m_uiPopupLevelFail = CreateObj("Prefabs/Popup/Level/Level Fail", tmPopup).GetComponent<PUIPopupLevelFail>();
            return m_uiPopupLevelFail;
        }
    }

    PUIPopupBoosterChoice m_uiPopupBoosterChoice;
    public PUIPopupBoosterChoice uiPopupBoosterChoice
    {
        get
        {
            if (null == m_uiPopupBoosterChoice)
                m_uiPopupBoosterChoice = CreateObj("Prefabs/Popup/Level/Booster Choice", tmPopup).GetComponent<PUIPopupBoosterChoice>();
            return m_uiPopupBoosterChoice;
        }
    }

    PUIPopupBossterPurchase m_uiPopupBossterPurchase;
    public PUIPopupBossterPurchase uiPopupBossterPurchase
    {
        get
        {
            if (null == m_uiPopupBossterPurchase)
                m_uiPopupBossterPurchase = CreateObj("Prefabs/Popup/Level/Booster Purchase", tmPopup).GetComponent<PUIPopupBossterPurchase>();
            return m_uiPopupBossterPurchase;
        }
    }

    PUIPopupNotEnoughBerryForShop m_uiPopupNotEnoughBerryForShop;
    public PUIPopupNotEnoughBerryForShop uiPopupNotEnoughBerryForShop
    {
        get
        {
            if (null == m_uiPopupNotEnoughBerryForShop)
                m_uiPopupNotEnoughBerryForShop = CreateObj("Prefabs/Popup/Level/NotEnough (Berry for Shop)", tmPopupUpper).GetComponent<PUIPopupNotEnoughBerryForShop>();
            return m_uiPopupNotEnoughBerryForShop;
        }
    }

    PUIPopupPackagePurchase m_uiPopupPackagePurchase;
    public PUIPopupPackagePurchase uiPopupPackagePurchase
    {
        get
        {
            if (null == m_uiPopupPackagePurchase)
                m_uiPopupPackagePurchase = CreateObj("Prefabs/Popup/Level/Package Purchase", tmPopupUpper).GetComponent<PUIPopupPackagePurchase>();
            return m_uiPopupPackagePurchase;
        }
    }

    PUIPopupNoResponse m_uiPopupNoResponse;
    public PUIPopupNoResponse uiPopupNoResponse
    {
        get
        {
            if (null == m_uiPopupNoResponse)
                m_uiPopupNoResponse = CreateObj("Prefabs/Popup/Worldmap/NoResponse", tmPopupUpper).GetComponent<PUIPopupNoResponse>();
            return m_uiPopupNoResponse;
        }
    }

    GameObject CreateObj(string pathPrefab, Transform tmParent)
    {
        // Instantiating an active prefab gives an active clone, which is why it is switched off
        // straight after. Each getter then decides whether to show it.
        GameObject obj = Instantiate(Resources.Load(pathPrefab)) as GameObject;
        Transform trans = obj.transform;
        obj.SetActive(false);
        // Setting parent this way keeps the world position. The local position and scale are reset
        // right after so the object sits at the parent's origin at the parent's scale.
        trans.parent = tmParent;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// Sets the level's HUD up for the board PBlockManager holds, with the booster slots.
    /// </summary>
    public void Init()
    {
        // Reading these properties builds the two HUD pieces if they don't exist yet, then
        // initialises them. The slots and the option button below are not cached, so each call to
        // Init adds another full set of them.
        hudMoves.Init();
        hudMission.Init();
        // One booster slot a booster type, named after it (ItemSlot-PetDelete ... ItemSlot-Unicorn).
        for (PItemManager.E_TYPE eType = PItemManager.E_TYPE.PetDelete; eType <= PItemManager.E_TYPE.Unicorn; ++eType)
        {
            // The loop steps through the enum's integer values from PetDelete to Unicorn. Any
            // value declared between those two also gets a slot.
            GameObject obj = CreateObj("Prefabs/Hud/Item Slot", tmHud);
            obj.name = "ItemSlot-" + eType;
            // The type is set while the slot is still inactive, so whatever the slot does when it
            // is enabled already sees its type.
            obj.GetComponent<PUIItemSlot>().type = eType;
            obj.SetActive(true);
        }
        // The HUD's option button (PHudOption) opens uiPopupOption.
        CreateObj("Prefabs/Hud/Option", tmHud).GetComponent<PHudOption>().gameObject.SetActive(true);
    }
}
