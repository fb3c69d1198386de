using UnityEngine;

/// <summary>
/// 총알 이펙트: flies from a slot to a target slot in PConfig.BULLET_MOVING_SPEED seconds and hits it
/// there as PFXAnimation.Hit does (nMapType 0 deletes the piece, any other value changes it).
/// </summary>
public class PFXBullet : MonoBehaviour {
	private PBlockSlot m_slot;
	private int m_nMapType;
	private float m_fTime;

	public static void Create(string prefabPath, Transform from, PBlockSlot target, int nMapType = 0) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(prefabPath, from);
		PFXBullet fx = go.GetComponent<PFXBullet>();
		fx.m_slot = target;
		fx.m_nMapType = nMapType;
		fx.m_fTime = 0f;
		go.SetActive(true);
	}

	void Update() {
		m_fTime += Time.deltaTime;
		if(m_fTime < PConfig.BULLET_MOVING_SPEED) { return; }
		PFXAnimation.Hit(m_slot, m_nMapType);
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}
}
