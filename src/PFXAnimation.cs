using UnityEngine;

/// <summary>
/// 이펙트 애니메이션: an effect made from a prefab. Its animation events call cbEvents; an effect
/// made by Create goes back to the pool when its clip ends, and one aimed at a slot then hits it:
/// nValue 0 deletes the slot's piece, any other value turns it into that PMapData.E_TYPE.
/// </summary>
public class PFXAnimation : MonoBehaviour {
	public System.Action[] cbEvents = new System.Action[1];

	private PBlockSlot m_slot;
	private int m_nValue;
	private bool m_IsCreated;

	public static PFXAnimation Create(string prefabPath, Transform parent, PBlockSlot slot = null, int nValue = 0) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(prefabPath, parent);
		PFXAnimation fx = go.GetComponent<PFXAnimation>();
		fx.m_slot = slot;
		fx.m_nValue = nValue;
		fx.m_IsCreated = true;
		go.SetActive(true);
		return fx;
	}

	/// <summary>
	/// An effect reaching its slot: the slot's piece is deleted (nValue 0) or changed, and the slot
	/// waits for one effect less.
	/// </summary>
	public static void Hit(PBlockSlot slot, int nValue) {
		if(0 == nValue) {
			slot.DeleteItem(0);
		} else {
			GSingletonMono<PBlockManager>.Inst.ChangeItem(slot.item, (PMapData.E_TYPE)nValue);
		}
		if(0 < slot.wait) { slot.wait--; }
	}

	void Awake() {
		GetComponent<Animator>();
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		for(int i = 0; i < cbEvents.Length; i++) {
			if(null != cbEvents[i]) { cbEvents[i](); }
		}
		if(false == m_IsCreated) { return; }
		if(null != m_slot) {
			Hit(m_slot, m_nValue);
			m_slot = null;
		}
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}
}
