/*
 * Bonus popup that hides itself when its child PFXAnimation fires the first event callback, which
 * is wired in Awake.
 */
using UnityEngine;

public class PUIPopupBonus : PUIBase {
  private PFXAnimation m_fxAnimation;
  public PFXAnimation fxAnimation {
    get {
      if (null == m_fxAnimation) {
        m_fxAnimation = GetComponentInChildren<PFXAnimation>();
      }

      return m_fxAnimation;
    }
  }

  public override void Awake() {
    base.Awake();
    fxAnimation.cbEvents[0] = OnAniEnd;
  }

  public void OnAniEnd() {
    gameObject.SetActive(false);
  }
}
