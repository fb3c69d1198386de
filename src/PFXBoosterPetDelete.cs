using UnityEngine;
using System.Collections;

/// <summary>
/// 펫 낚아채기 부스터 이펙트: flies from one of the booster start points of the choice popup to the
/// chosen slot in PConfig.BOOSTER_PET_DELETE_BLOCK_MOVING_SPEED seconds, plays its snatch clip there
/// (the clip's animation event deletes the slot's piece) and flies on to one of the end points in
/// BOOSTER_PET_DELETE_END_MOVING_SPEED seconds; then it goes back to the pool, inactive.
/// </summary>
public class PFXBoosterPetDelete : MonoBehaviour {
	private const string PREFAB_FX = "Prefabs/Fx/Booster/Fx-Booster-0";
	private const string ANI_SNATCH = "Snatch";

	private PBlockSlot m_slot;

	public static PFXBoosterPetDelete Create(PBlockSlot slot) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(PREFAB_FX, slot.tmCache.parent);
		PFXBoosterPetDelete fx = go.GetComponent<PFXBoosterPetDelete>();
		fx.m_slot = slot;
		go.SetActive(true);
		fx.StartCoroutine(fx.OnSnatch());
		return fx;
	}

	private IEnumerator OnSnatch() {
		PUIPopupBoosterChoice uiChoice = GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice;
		yield return StartCoroutine(_Move(uiChoice.GetStartPos().position, m_slot.tmCache.position, PConfig.BOOSTER_PET_DELETE_BLOCK_MOVING_SPEED));
		GetComponent<Animator>().SetTrigger(ANI_SNATCH);
		while(null != m_slot) { yield return null; }
		yield return StartCoroutine(_Move(transform.position, uiChoice.GetEndPos().position, PConfig.BOOSTER_PET_DELETE_END_MOVING_SPEED));
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}

	private IEnumerator _Move(Vector3 vFrom, Vector3 vTo, float fTime) {
		for(float fTimer = 0f; fTimer < fTime; fTimer += Time.deltaTime) {
			transform.position = vFrom + (vTo - vFrom) * (fTimer / fTime);
			yield return null;
		}
		transform.position = vTo;
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		if(ANI_SNATCH != state || null == m_slot) { return; }
		PFXAnimation.Hit(m_slot, 0);
		m_slot = null;
	}
}
