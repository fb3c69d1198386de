using UnityEngine;
using System.Collections;

/// <summary>
/// 자리 바꾸기 부스터 이펙트: one for each pet of the swap, played on the pet's slot. When its clip
/// ends, the pet belongs to the other slot and moves there in PConfig.BOOSTER_CHANGE_POS_MOVING_SPEED
/// seconds; then the effect goes back to the pool, inactive. The pair made for two slots exchanges
/// their pieces.
/// </summary>
public class PFXBoosterChangePos : MonoBehaviour {
	private const string PREFAB_FX = "Prefabs/Fx/Booster/Fx-Booster-1";

	private PBlockItem m_item;
	private PBlockSlot m_slotTo;

	public static PFXBoosterChangePos Create(PBlockSlot slotFrom, PBlockSlot slotTo) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(PREFAB_FX, slotFrom.tmCache);
		PFXBoosterChangePos fx = go.GetComponent<PFXBoosterChangePos>();
		fx.m_item = slotFrom.item;
		fx.m_slotTo = slotTo;
		go.SetActive(true);
		return fx;
	}

	void Awake() {
		GetComponent<Animator>();
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		if(null == m_slotTo) { return; }
		m_slotTo.item = m_item;
		if(null != m_item) { m_item.slot = m_slotTo; }
		StartCoroutine(OnMove(m_slotTo));
		m_slotTo = null;
	}

	private IEnumerator OnMove(PBlockSlot slotTo) {
		if(null != m_item) {
			Transform tmItem = m_item.transform;
			Vector3 vFrom = tmItem.localPosition;
			for(float fTimer = 0f; fTimer < PConfig.BOOSTER_CHANGE_POS_MOVING_SPEED; fTimer += Time.deltaTime) {
				tmItem.localPosition = vFrom + (slotTo.tmCache.localPosition - vFrom) * (fTimer / PConfig.BOOSTER_CHANGE_POS_MOVING_SPEED);
				yield return null;
			}
			slotTo.EndMovingItem();
		}
		m_item = null;
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}
}
