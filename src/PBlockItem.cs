using UnityEngine;

/// <summary>
/// 블록 아이템: a piece on a board slot (pet, rocket, bomb, unicorn, or an obstacle of the level). It
/// moves to targetPos and disables itself there; a matched piece plays its match animation (aniMatch)
/// and leaves its slot when the animation ends. NGUI's press and drag on it go to PPlayManager.
/// </summary>
public class PBlockItem : MonoBehaviour {
	/// <summary>
	/// Normal and Total both mean no special; Total stays last.
	/// </summary>
	public enum E_SPECIAL {
		Normal,
		Horz,
		Vert,
		Bomb,
		Unicorn,
		Total,
	}

	public enum E_TYPE {
		Normal,
		Special,
	}

	public enum E_MOTION {
		Idle,
		Hint,
		HintStop,
		Twinkle,
	}

	private const string PREFAB_ITEM = "Prefabs/Puzzle/Block";
	private const string ANI_MATCH = "Match";

	public PBlockSlot slot { get; set; }
	public bool enableSpecialDelete { get; set; }
	public int value { get; set; }
	public bool aniMatch { get; set; }
	public bool swiching { get; set; }
	public E_SPECIAL special { get; set; }
	public E_TYPE type { get; set; }
	public PMapData.E_TYPE mapType { get; set; }
	/// <summary>
	/// The turns left of a bomb, the hits left of a zombie, the way a moving object walks (1 or -1).
	/// </summary>
	public int count { get; set; }

	/// <summary>
	/// Bottles, zombies and moving objects stay where they are; pieces fall past them.
	/// </summary>
	public bool fixedPos {
		get { return PMapData.E_TYPE.SEED_BOTTLE == mapType || PMapData.E_TYPE.VIRUS_BOTTLE == mapType || PMapData.E_TYPE.ZOMBIE == mapType || PMapData.E_TYPE.MOVING == mapType; }
	}
	public bool swapable {
		get { return false == fixedPos && PMapData.E_TYPE.VIRUS != mapType && false == aniMatch && false == enabled; }
	}
	/// <summary>
	/// Pets, bombs, arrow pets, rockets and bombs match by colour; a unicorn doesn't.
	/// </summary>
	public bool matchable {
		get {
			if(true == aniMatch || 0 >= value) { return false; }
			return PMapData.E_TYPE.PET == mapType || PMapData.E_TYPE.BOMB == mapType || PMapData.E_TYPE.ARROW == mapType || (E_TYPE.Special == type && E_SPECIAL.Unicorn != special);
		}
	}

	private E_MOTION m_eMotion = E_MOTION.Idle;
	public E_MOTION motion {
		get { return m_eMotion; }
		set {
			m_eMotion = value;
			// A piece playing its match animation keeps it.
			if(false == aniMatch) { animator.SetTrigger(value.ToString()); }
		}
	}

	private Vector3 m_vTargetPos;
	private float m_fSpeed;
	public Vector3 targetPos {
		get { return m_vTargetPos; }
		set {
			m_vTargetPos = value;
			m_fSpeed = PConfig.ITEM_MOVING_SPEED;
			enabled = true;
		}
	}

	private Animator m_animator;
	public Animator animator {
		get {
			if(null == m_animator) { m_animator = GetComponent<Animator>(); }
			return m_animator;
		}
	}


	public static PBlockItem Create(PBlockSlot slot, PMapData.E_TYPE eType, Vector3 offsetPos, int nValue) {
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(PREFAB_ITEM, slot.tmCache.parent);
		PBlockItem item = go.GetComponent<PBlockItem>();
		item.slot = slot;
		slot.item = item;
		item.aniMatch = false;
		item.swiching = false;
		item.m_eMotion = E_MOTION.Idle;
		item.Change(eType, nValue);
		item.transform.localPosition = slot.tmCache.localPosition + offsetPos;
		item.m_vTargetPos = item.transform.localPosition;
		item.enabled = false;
		go.SetActive(true);
		// A piece made away from its slot falls into it.
		if(Vector3.zero != offsetPos) { item.targetPos = slot.tmCache.localPosition; }
		return item;
	}

	/// <summary>
	/// Makes this piece a piece of another kind and colour, in place.
	/// </summary>
	public void Change(PMapData.E_TYPE eType, int nValue) {
		mapType = eType;
		value = nValue;
		type = E_TYPE.Normal;
		special = E_SPECIAL.Normal;
		switch(eType) {
		case PMapData.E_TYPE.Special_Horz:		special = E_SPECIAL.Horz; break;
		case PMapData.E_TYPE.Special_Vert:		special = E_SPECIAL.Vert; break;
		case PMapData.E_TYPE.Special_Bomb:		special = E_SPECIAL.Bomb; break;
		case PMapData.E_TYPE.Special_Unicorn:	special = E_SPECIAL.Unicorn; break;
		}
		if(E_SPECIAL.Normal != special) { type = E_TYPE.Special; }
		enableSpecialDelete = E_TYPE.Special == type;
		gameObject.name = string.Format("{0}-{1}", eType, nValue);
	}

	/// <summary>
	/// Starts the match animation, or an effect of fTime seconds; the piece leaves its slot when it
	/// ends.
	/// </summary>
	public void Match(float fTime = 0f) {
		aniMatch = true;
		if(0f < fTime) {
			StartCoroutine(OnMatchTime(fTime));
		} else {
			animator.SetTrigger(ANI_MATCH);
		}
	}
	private System.Collections.IEnumerator OnMatchTime(float fTime) {
		yield return new WaitForSeconds(fTime);
		Remove();
	}

	/// <summary>
	/// Takes the piece off its slot and back to the pool.
	/// </summary>
	public void Remove() {
		if(null != slot && this == slot.item) { slot.item = null; }
		slot = null;
		aniMatch = false;
		GSingletonMono<GPoolManager>.Inst.Delete(gameObject);
	}

	void Update() {
		m_fSpeed += PConfig.ITEM_MOVING_ACC * Time.deltaTime;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_vTargetPos, m_fSpeed * Time.deltaTime);
		if(m_vTargetPos == transform.localPosition) {
			transform.localPosition = m_vTargetPos;
			enabled = false;
		}
	}

	// 애니메이션 이벤트.
	void OnAnimationEvent(string state) {
		if(ANI_MATCH == state && true == aniMatch) { Remove(); }
	}

	// NGUI
	void OnPress(bool isDown) {
		// With a booster chosen, the pressed piece's slot is its target instead of a swap's start.
		if(true == isDown && GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.gameObject.activeSelf) {
			GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect = slot;
			return;
		}
		GSingletonMono<PPlayManager>.Inst.OnPressItem(this, isDown);
	}
	void OnDrag(Vector2 delta) {
		GSingletonMono<PPlayManager>.Inst.OnDragItem(this, delta);
	}
}
