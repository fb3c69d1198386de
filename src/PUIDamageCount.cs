/*
 * Pooled floating label that shows a damage number. Create takes an instance from the pool, sets
 * the value, replays its tweens and shows it, and OnEndAnimation hands it back to the pool.
 */
using UnityEngine;

public class PUIDamageCount : PUIBase {
  public UILabel uiLabelValue;

  private UITweener[] m_tweener;

  public override void Awake() {
    base.Awake();
    m_tweener = GetComponentsInChildren<UITweener>();
  }

  public void OnEndAnimation() {
    GPoolManager.Inst.Delete(gameObject);
  }

  public static PUIDamageCount Create(Transform tmParent, int nValue) {
    GameObject go = GPoolManager.Inst.Add("Prefabs/Puzzle/Zombie/DamageCount", tmParent);
    PUIDamageCount uiView = go.GetComponent<PUIDamageCount>();
    uiView.uiLabelValue.text = nValue.ToString();

    for (int i = 0; i < uiView.m_tweener.Length; ++i) {
      // Resetting first makes a reused pooled instance replay from the start.
      uiView.m_tweener[i].ResetToBeginning();
      uiView.m_tweener[i].PlayForward();
    }
    go.SetActive(true);

    return uiView;
  }
}
