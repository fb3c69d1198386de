/*
 * Booster button in the play HUD. Assigning type rebuilds the slot's icon and lock state from the
 * booster table, and a click then uses, targets or buys that booster. A move booster is spent at
 * once; other boosters pass this slot to the choice popup, and an empty slot passes it to the
 * purchase popup. Both popups later call UpdateAmount to refresh the count shown here.
 */
using UnityEngine;

public class PUIItemSlot : PUIBase {
  public GameObject goAmount;
  public GameObject goBuy;
  public GameObject goLock;
  public UILabel uiLabelAmount;
  public Collider colliderButton;

  private GameObject m_goIcon;
  private PItemManager.E_TYPE m_eType = PItemManager.E_TYPE.Total;

  public PItemManager.E_TYPE type {
    set {
      if (null != m_goIcon) {
        Destroy(m_goIcon);
      }
      m_eType = value;

      // A type with no table entry leaves the slot locked with its button collider turned off.
      PBooster data = PCsvManager.Inst.csvBooster.Get(value);
      if (data != null) {
        colliderButton.enabled = true;
        goLock.SetActive(false);
        UpdateAmount();

        m_goIcon = Instantiate(Resources.Load("Prefabs/Booster/" + data.prefab)) as GameObject;
        Transform tm = m_goIcon.transform;
        tm.parent = transform;
        tm.localPosition = Vector3.zero;
        tm.localRotation = Quaternion.identity;
        tm.localScale = Vector3.one;
      } else {
        colliderButton.enabled = false;
        goAmount.SetActive(false);
        goBuy.SetActive(false);
        goLock.SetActive(true);
      }
    }
  }

  public void OnClickItem() {
    // Clicks count only while the play state is Idle.
    if (PPlayManager.Inst.state != PPlayManager.E_STATE.Idle) {
      return;
    }

    // A second click while the choice popup is open closes that popup instead of choosing again.
    if (PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf) {
      PUIManager.Inst.uiPopupBoosterChoice.OnClickClose();
      return;
    }
    if (0 < PItemManager.Inst.GetAmount(m_eType)) {
      if (m_eType == PItemManager.E_TYPE.MoveInc) {
        PFXBoosterMoveInc.Create();
        PItemManager.Inst.Use(m_eType);
        UpdateAmount();
      } else {
        PUIManager.Inst.uiPopupBoosterChoice.type = m_eType;
        PUIManager.Inst.uiPopupBoosterChoice.uiItemSlot = this;
        PUIManager.Inst.uiPopupBoosterChoice.gameObject.SetActive(true);
      }
    } else {
      PUIManager.Inst.uiPopupBossterPurchase.uiItemSlot = this;
      PUIManager.Inst.uiPopupBossterPurchase.type = m_eType;
      PUIManager.Inst.uiPopupBossterPurchase.gameObject.SetActive(true);
    }
  }

  public void UpdateAmount() {
    int amount = PItemManager.Inst.GetAmount(m_eType);
    // An amount of zero shows the buy badge in place of the count.
    if (amount > 0) {
      goAmount.SetActive(true);
      goBuy.SetActive(false);
    } else {
      goAmount.SetActive(false);
      goBuy.SetActive(true);
    }

    uiLabelAmount.text = amount.ToString();
  }
}
