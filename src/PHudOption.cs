/*
 * Click handler that shows the options popup held by the UI manager.
 */
using UnityEngine;

public class PHudOption : PUIBase {
  public void OnClick() {
    PUIManager.Inst.uiPopupOption.gameObject.SetActive(true);
  }
}
