/*
 * Purchase popup for one booster type. Setting type fills in the quantity, localized description,
 * price and icon from the booster table, and keeps that row for OnClickBuy. Buying trades berries
 * for the booster count, logs the sale and refreshes the item slot that opened the popup. If the
 * balance is too low, the popup closes and the not-enough-berry popup opens instead.
 */
using UnityEngine;

public class PUIPopupBossterPurchase : PUIBase {
  public UILabel uiLabelQty;
  public UILabel uiLabelDesc;
  public UILabel uiLabelPrice;
  public Transform tmParent;

  public PUIItemSlot uiItemSlot;

  private PItemManager.E_TYPE m_eType;
  public PItemManager.E_TYPE type {
    set {
      m_eType = value;

      PBooster data = PCsvManager.Inst.csvBooster.Get(value);
      m_data = data;
      uiLabelQty.text = data.count.ToString();
      // Any language other than the four listed falls back to the English description.
      switch (Localization.language) {
      case "Korean":
        uiLabelDesc.text = data.desc;
        break;
      case "Japanese":
        uiLabelDesc.text = data.descJp;
        break;
      case "Chinese":
        uiLabelDesc.text = data.descCn;
        break;
      case "Portuguese":
        uiLabelDesc.text = data.descBr;
        break;
      default:
        uiLabelDesc.text = data.descEn;
        break;
      }
      uiLabelPrice.text = data.price.ToString();

      if (null != m_goIcon) {
        Destroy(m_goIcon);
      }
      m_goIcon = Instantiate(Resources.Load("Prefabs/Booster/" + data.prefab)) as GameObject;
      Transform tm = m_goIcon.transform;
      tm.parent = tmParent;
      tm.localPosition = Vector3.zero;
      tm.localRotation = Quaternion.identity;
      tm.localScale = Vector3.one;
    }
  }

  private GameObject m_goIcon;
  private PBooster m_data;

  public override void OnEnable() {
    base.OnEnable();
    PEscapeManager.Inst.Push(gameObject, "OnClickClose");
  }

  private void OnDisable() {
    PEscapeManager.Inst.Pop(gameObject);
  }

  public void OnClickClose() {
    gameObject.SetActive(false);
  }

  public void OnClickBuy() {
    // This reads m_data, so type must be set before the buy button is used.
    if (PUserManager.Inst.Berry < m_data.price) {
      gameObject.SetActive(false);
      PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.SetActive(true);
    }
    else {
      PUserManager.Inst.Berry -= m_data.price;
      PItemManager.Inst.Add(m_eType, m_data.count);
      //구글로 보낸다.
      PBooster tmpBooster = PCsvManager.Inst.csvBooster.Get(m_eType);
      if (tmpBooster != null)
      {
        // The action name is Booster followed by the one-based type index; for example, index 0
        // gives Booster1.
        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log(string.Empty, tmpBooster.name, "Booster" + ((int)m_eType + 1).ToString("D1"), "Booster", (double)(tmpBooster.price), tmpBooster.count);
      }
      gameObject.SetActive(false);

      uiItemSlot.UpdateAmount();
    }
  }
}
