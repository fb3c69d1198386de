using UnityEngine;

/// <summary>
/// Play-scene UI registry. Declared with the members the play scene uses; its popups come with the
/// play issue.
/// </summary>
public class PUIManager : GSingletonMono<PUIManager>
{
    public PUIPopupAppOption uiPopupOption { get { throw new System.NotImplementedException("PUIManager.uiPopupOption"); } }
    public PHudMoves hudMoves { get { throw new System.NotImplementedException("PUIManager.hudMoves"); } }
    public PHudMission hudMission { get { throw new System.NotImplementedException("PUIManager.hudMission"); } }
    public PUIPopupMission uiPopupMission { get { throw new System.NotImplementedException("PUIManager.uiPopupMission"); } }
    public GameObject popupNoMoreMatch { get { throw new System.NotImplementedException("PUIManager.popupNoMoreMatch"); } }
    public PUIPopupBonus uiPopupBonus { get { throw new System.NotImplementedException("PUIManager.uiPopupBonus"); } }
    public PUIPopupLevelClear uiPopupLevelClear { get { throw new System.NotImplementedException("PUIManager.uiPopupLevelClear"); } }
    public PUIBase uiPopupOutOfMoves { get { throw new System.NotImplementedException("PUIManager.uiPopupOutOfMoves"); } }
    public PUIPopupLevelFail uiPopupLevelFail { get { throw new System.NotImplementedException("PUIManager.uiPopupLevelFail"); } }
    public PUIPopupBoosterChoice uiPopupBoosterChoice { get { throw new System.NotImplementedException("PUIManager.uiPopupBoosterChoice"); } }
    public PUIPopupBossterPurchase uiPopupBossterPurchase { get { throw new System.NotImplementedException("PUIManager.uiPopupBossterPurchase"); } }
    public PUIPopupNotEnoughBerryForShop uiPopupNotEnoughBerryForShop { get { throw new System.NotImplementedException("PUIManager.uiPopupNotEnoughBerryForShop"); } }
    public PUIPopupPackagePurchase uiPopupPackagePurchase { get { throw new System.NotImplementedException("PUIManager.uiPopupPackagePurchase"); } }
    public PUIPopupNoResponse uiPopupNoResponse { get { throw new System.NotImplementedException("PUIManager.uiPopupNoResponse"); } }

    public void Init()
    {
        throw new System.NotImplementedException("PUIManager.Init");
    }
}
