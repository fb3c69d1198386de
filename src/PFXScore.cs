using UnityEngine;

/// <summary>
/// 점수 이펙트: the score won, floating at a slot until its clip ends.
/// </summary>
public class PFXScore : MonoBehaviour {
	public UILabel lbScore;

	public static void Create(Transform parent, int nScore) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add("Prefabs/Fx/Fx-Score", parent);
		go.GetComponent<PFXScore>().lbScore.text = nScore.ToString("N0");
		go.SetActive(true);
	}

	void Awake() {
		GetComponent<Animator>();
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}
}
