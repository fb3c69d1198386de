/*
 * Waits for the player to pick board slots for a booster. For most types, assigning slotSelect
 * once spends the booster; ChangePos needs two picks and marks each with a warp effect. Spending
 * sets the play state to UseItem, takes one item from the count, refreshes the calling slot and
 * starts the hide animation, whose end event deactivates the popup. Picks are cleared on each
 * enable, and the popup stays on the escape stack while it is active.
 */
using UnityEngine;

public class PUIPopupBoosterChoice : PUIBase {
  public UILabel uiLabelDesc;

  public PUIItemSlot uiItemSlot { get; set; }
  private PItemManager.E_TYPE m_eType;
  public PItemManager.E_TYPE type {
    get { return m_eType; }
    set {
      _ResetFX();
      m_eType = value;
      if (m_eType == PItemManager.E_TYPE.ChangePos) {
        uiLabelDesc.text = Localization.Get("BC_twopet");
      } else {
        uiLabelDesc.text = Localization.Get("BC_onepet");
      }
    }
  }

  private Animator m_animator;
  public Animator animator {
    get {
      if (null == m_animator) {
        m_animator = GetComponentInChildren<Animator>();
      }

      return m_animator;
    }
  }

  private PAnimationEvent m_aniEvent;
  public PAnimationEvent aniEvent {
    get {
      if (null == m_aniEvent) {
        m_aniEvent = GetComponentInChildren<PAnimationEvent>();
        // The end callback is wired on first access, and OnClickClose makes that access before it
        // starts the hide animation.
        m_aniEvent.cbEnd = OnEndAnimation;
      }

      return m_aniEvent;
    }
  }

  private PBlockSlot m_slotSelect;
  public PBlockSlot slotSelect {
    get { return m_slotSelect; }
    set {
      if (type != PItemManager.E_TYPE.ChangePos) {
        m_slotSelect = value;

        _UseItem();
      } else {
        if (null == m_slotSelect) {
          m_slotSelect = value;
          // The first ChangePos pick is only stored and highlighted; the second pick completes the
          // pair and spends the item.
          m_slotSelect.fxWarp = true;
        } else {
          m_slotChange = value;
          m_slotChange.fxWarp = true;
          
          _UseItem();
        }
      }
    }
  }

  private PBlockSlot m_slotChange;
  public PBlockSlot slotChange {
    get { return m_slotChange; }
  }

  private Transform[] m_tmFXStartPos;
  private Transform[] m_tmFXEndPos;

  public override void Awake() {
    base.Awake();
    Transform tmPos = GameObject.Find("Panel (HUD)/Fx-Booster/Booster-0 (Start)").transform;
    m_tmFXStartPos = new Transform[tmPos.childCount];
    for (int i = 0; i < m_tmFXStartPos.Length; ++i) {
      m_tmFXStartPos[i] = tmPos.GetChild(i);
    }

    tmPos = GameObject.Find("Panel (HUD)/Fx-Booster/Booster-0 (Fin)").transform;
    m_tmFXEndPos = new Transform[tmPos.childCount];
    for (int i = 0; i < m_tmFXEndPos.Length; ++i) {
      m_tmFXEndPos[i] = tmPos.GetChild(i);
    }
  }

  public override void OnEnable() {
    base.OnEnable();
    // Both picks are cleared so that each opening starts with nothing selected.
    m_slotSelect = null;
    m_slotChange = null;
    PEscapeManager.Inst.Push(gameObject, "OnClickClose");
  }

  private void OnDisable() {
    PEscapeManager.Inst.Pop(gameObject);
  }

  public void OnClickClose() {
    if (null != aniEvent) {
      animator.SetTrigger("Booster Guide Hide");
    }
    _ResetFX();
  }

  public Transform GetStartPos() {
    // Integer Random.Range excludes its upper bound, so any child of the start holder can be
    // returned.
    int nRand = Random.Range(0, m_tmFXStartPos.Length);
    return m_tmFXStartPos[nRand];
  }

  public Transform GetEndPos() {
    int nRand = Random.Range(0, m_tmFXEndPos.Length);
    return m_tmFXEndPos[nRand];
  }

  private void OnEndAnimation() {
    gameObject.SetActive(false);
  }

  private void _UseItem() {
    // Skips spending when an item use is already under way.
    if (PPlayManager.Inst.state == PPlayManager.E_STATE.UseItem) {
      return;
    }
    PPlayManager.Inst.state = PPlayManager.E_STATE.UseItem;

    PItemManager.Inst.Use(type);
    uiItemSlot.UpdateAmount();
    OnClickClose();
  }

  private void _ResetFX() {
    // Clears the highlight of a lone pick; once both swap slots are set, their warp effects are
    // left on.
    if (null != m_slotSelect && null == m_slotChange) {
      m_slotSelect.fxWarp = false;
    }
  }
}
