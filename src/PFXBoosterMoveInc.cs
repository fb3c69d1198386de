using UnityEngine;

/// <summary>
/// 하이 파이브 부스터 이펙트: played on the HUD; when its clip ends the level gets
/// PConfig.BOOSTER_MOVE_INC more moves (PHudMoves counts them up) and the effect goes back to the
/// pool.
/// </summary>
public class PFXBoosterMoveInc : MonoBehaviour {
	private const string PREFAB_FX = "Prefabs/Fx/Booster/Fx-Booster-2";

	public static void Create() {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(PREFAB_FX, GSingletonMono<PUIManager>.Inst.tmHud);
		go.GetComponent<PFXBoosterMoveInc>();
		go.SetActive(true);
	}

	void Awake() {
		GetComponent<Animator>();
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		GSingletonMono<PUIManager>.Inst.hudMoves.moveInc = PConfig.BOOSTER_MOVE_INC;
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}
}
