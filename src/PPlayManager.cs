/*
 * Runs one match-three level as a state machine of coroutines: each E_STATE value has a private
 * On<State>State coroutine, and _NextState starts the one named after m_eState once the current
 * coroutine has set the next value. A player move flows Idle, BlockDragBegin, BlockCheck,
 * BlockDelete, BlockMoving and back to BlockCheck, looping until nothing more matches; ClearCheck
 * then spends the turn and picks Idle, Success or Failure. m_listCheck is the shared queue of
 * slots to re-examine and m_listMatch the slots to delete, and both the states and the
 * special-block coroutines append to them. Input handlers act only in Idle, and score, moves and
 * mission counts push their changes to the HUD.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 게임 진행에 관련된 관리자
/// </summary>
public class PPlayManager : GSingletonMono<PPlayManager> {
	/// <summary>
	/// Each member except Total names a coroutine On&lt;member&gt;State that _NextState looks up by
	/// reflection, so a member and its method must be renamed together. Total is the value held
	/// before Init first runs.
	/// </summary>
	public enum E_STATE {
		Start,				// 시작.
		Idle,				// 대기 상태.
		BlockDragBegin,		// 블록 드래그.
		BlockDragEnd,		// 블록 드래그.
		BlockCheck,			// 일치 블록 체크.
		BlockDelete,		// 블록 삭제.
		BlockMoving,		// 블록 이동.
		ClearCheck,			// 제거 체크.
		Success,			// 성공.
		Failure,			// 실패.
		UseItem,			// 아이템 사용.
		Total,
	}
	/// <summary>
	/// A pending creation of one special block, queued by _AddSpecialData during BlockCheck and
	/// consumed in BlockDelete. listSlot holds the origin slot first, then the other slots of the
	/// match that formed it, and the new block goes into the first of them left empty; nValue is
	/// the origin item's value.
	/// </summary>
	public struct S_Special {
		public List<PBlockSlot> listSlot;
		public PBlockItem.E_SPECIAL eSpecial;
		public int nValue;
	}


	//==========================================================
	// VALUE
	//==========================================================
	// STATE
	[SerializeField] private E_STATE m_eState = E_STATE.Total;

	// PROPERTY
	public E_STATE state {
		// Writing the setter does not call _NextState; the new value only takes effect when a
		// coroutine that polls m_eState, such as Idle or Failure, notices it.
		get { return m_eState; }
		set { m_eState = value;	}
	}

	// PROPERTY - CV
	public int moveLimit {
		// Remaining moves, held in a GCryptValue created on first access. The setter updates the
		// moves HUD only when the value actually changes.
		get { if(null == m_cvMoveLimit) { m_cvMoveLimit = new GCryptValue<int>(); } return m_cvMoveLimit.value; }
		set {
			if(null == m_cvMoveLimit) { m_cvMoveLimit = new GCryptValue<int>(); }
			if(m_cvMoveLimit.value != value) {
				m_cvMoveLimit.value = value;
				GSingletonMono<PUIManager>.Inst.hudMoves.SetMoves(value);
			}
		}
	}
	/// <summary>
	/// Reset to 0 on each entry to Idle and incremented for each matching BlockCheck pass with no
	/// swap pair pending, so it counts chain reactions within one move. It scales the combo bonus
	/// in every score calculation.
	/// </summary>
	public int combo {
		get { if(null == m_cvCombo) { m_cvCombo = new GCryptValue<int>(); } return m_cvCombo.value; }
		set {
			if(null == m_cvCombo) { m_cvCombo = new GCryptValue<int>(); }
			if(m_cvCombo.value != value) {
				m_cvCombo.value = value;
			}
		}
	}
	/// <summary>
	/// The setter pushes to the HUD only on a change, which is why Init writes -1 before 0.
	/// </summary>
	public int score {
		get { if(null == m_cvScore) { m_cvScore = new GCryptValue<int>(); } return m_cvScore.value; }
		set {
			if(null == m_cvScore) { m_cvScore = new GCryptValue<int>(); }
			if(m_cvScore.value != value) {
				m_cvScore.value = value;
				GSingletonMono<PUIManager>.Inst.hudMoves.SetScore(value);
			}
		}
	}
	/// <summary>
	/// Set by OnSuccessState while it detonates leftover specials, so OnClearCheckState sends later
	/// passes back to Success instead of Idle.
	/// </summary>
	public bool success {
		get { if(null == m_cvSuccess) { m_cvSuccess = new GCryptValue<bool>(); } return m_cvSuccess.value; }
		set {
			if(null == m_cvSuccess) { m_cvSuccess = new GCryptValue<bool>(); }
			m_cvSuccess.value = value;
		}
	}

	// EVENT
	private PBlockSlot m_slotSelect;	// 선택.
	/// <summary>
	/// m_slotSelect is the pressed slot and m_slotDrag the neighbour it was dragged onto; while
	/// both are set, BlockCheck treats the pass as the player's swap rather than a cascade.
	/// </summary>
	private PBlockSlot m_slotDrag;		// 드래그.
	/// <summary>
	/// Slots to re-examine for matches and to hand to the block manager's moving update.
	/// Special-delete coroutines append to it and each deletes only the range between the counts it
	/// saw before and after collecting.
	/// </summary>
	private List<PBlockSlot> m_listCheck = new List<PBlockSlot>();
	/// <summary>
	/// Slots whose items OnBlockDeleteState deletes; filled by SearchSameItem and by the swap and
	/// unicorn handling.
	/// </summary>
	private List<PBlockSlot> m_listMatch = new List<PBlockSlot>();
	/// <summary>
	/// Slots whose delete returned true; BlockDelete waits until each of them has no item.
	/// </summary>
	private List<PBlockSlot> m_listMatchAni = new List<PBlockSlot>();
	/// <summary>
	/// Slots cleared by DeleteNearBlock during a pass, merged into m_listCheck at the end of
	/// BlockDelete.
	/// </summary>
	private List<PBlockSlot> m_listDeleteNear = new List<PBlockSlot>();
	/// <summary>
	/// Specials to create once the current delete pass has finished.
	/// </summary>
	private List<S_Special> m_listSpecial = new List<S_Special>();

	// HINT
	private GCryptValue<int> m_cvMoveLimit;
	private GCryptValue<int> m_cvCombo;
	private GCryptValue<int> m_cvScore;
	private Coroutine m_coroutineHint;
	/// <summary>
	/// Only ever increases, so every special coroutine gets a distinct key in m_hashCoroutine.
	/// </summary>
	private int m_nCoroutineIndex = 0;					// 코루틴 인덱스.
	/// <summary>
	/// Running special-delete coroutines by index; each removes its own entry when it ends, and
	/// BlockDelete waits for the dictionary to empty.
	/// </summary>
	private Dictionary<int, Coroutine> m_hashCoroutine = new Dictionary<int, Coroutine>();
	/// <summary>
	/// Remaining target per mission slot, indexed like map.missionType; an unused slot starts at 0,
	/// and the level counts as complete when no entry is above 0.
	/// </summary>
	private GCryptValue<int>[] m_cvMissionCnt = new GCryptValue<int>[3];
	/// <summary>
	/// Per-slot pause used by BlockDelete; set after a unicorn-plus-special swap and reduced inside
	/// the delete loop.
	/// </summary>
	private float m_fDeleteDelay = 0f;
	private List<PBlockSlot> m_listSlotArrow = new List<PBlockSlot>();	// 화살표 몬스터용.
	private List<PBlockSlot> m_listSeedBottle = new List<PBlockSlot>();	// 씨앗 물병용.
	/// <summary>
	/// Set only by a player swap in BlockDragBegin; ClearCheck spends a move and advances turn
	/// objects only while it is true, so boosters and success passes cost no move.
	/// </summary>
	private bool m_IsUpdateTurn = false;
	private GCryptValue<bool> m_cvSuccess;
	/// <summary>
	/// Specials still to detonate after the level is won; each Success pass fires one chosen at
	/// random.
	/// </summary>
	private List<PBlockSlot> m_listSuccess = new List<PBlockSlot>();
	/// <summary>
	/// Moves ran out while the board still had work; held across the extra BlockCheck passes so
	/// Failure follows once ClearCheck finds nothing left to resolve.
	/// </summary>
	private bool m_IsFailure = false;
	/// <summary>
	/// Makes BlockCheck run BlockMoving once more even without a match; set when a reshuffle or
	/// turn processing moved or cleared something.
	/// </summary>
	private bool m_IsCheckMoving = false;
	private bool m_IsEnablePopupZombie = true;


	//==========================================================
	// FUNCTION ( API )
	//==========================================================
	// FUNCTION - FREE REGIONS
	public void Reset() {
		// Resets the block and random-skill managers and the mission HUD, then restarts play
		// through Init.
		GSingletonMono<PBlockManager>.Inst.Reset();
		GSingletonMono<PRandomSkillManager>.Inst.Reset();
		GSingletonMono<PUIManager>.Inst.hudMission.Init();
		Init();
	}
	/// <summary>
	/// Release stops every coroutine, including the running state, so no old state can call
	/// _NextState after the restart. Moves come from map.limit and mission counts from
	/// map.missionCnt before Start is entered directly.
	/// </summary>
	public void Init() {
		Release();

		// EVENT
		m_slotSelect = null;
		m_slotDrag = null;
		success = false;
		m_IsFailure = false;
		m_IsEnablePopupZombie = true;

		// Writing -1 first forces the following 0 through the setter's change check, so the HUD
		// shows 0 even when score was already 0.
		score = -1; // hack
		score = 0;
		combo = 0;
		moveLimit = GSingletonMono<PBlockManager>.Inst.map.limit;
		for(int i = 0; i < m_cvMissionCnt.Length; i++) {
			if(null == m_cvMissionCnt[i]) { m_cvMissionCnt[i] = new GCryptValue<int>(); }
			// An unused mission slot gets 0 so it never holds back _IsCompleteMission.
			if(EMission.None == GSingletonMono<PBlockManager>.Inst.map.missionType[i]) {
				m_cvMissionCnt[i].value = 0;
			} else {
				m_cvMissionCnt[i].value = GSingletonMono<PBlockManager>.Inst.map.missionCnt[i];
			}
		}

		// START
		m_eState = E_STATE.Start;
		_NextState();
	}
	/// <summary>
	/// Decrements every mission slot of this type that is still above 0 and reports the new count
	/// to the HUD. Counts stop at 0, so hits beyond the target are ignored, and two slots with the
	/// same type both decrease.
	/// </summary>
	public void UpdateMission(EMission eMission) {
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.missionType.Length; i++) {
			if(eMission == GSingletonMono<PBlockManager>.Inst.map.missionType[i] && 0 < m_cvMissionCnt[i].value) {
				m_cvMissionCnt[i].value--;
				GSingletonMono<PUIManager>.Inst.hudMission.Complete(i, m_cvMissionCnt[i].value);

			}
		}
	}

	/// <summary>
	/// StopAllCoroutines keeps the special coroutines from removing their own keys, so
	/// m_hashCoroutine is cleared here as well; otherwise BlockDelete would wait on it
	/// indefinitely.
	/// </summary>
	public void Release() {
		m_listCheck.Clear();
		m_listMatch.Clear();
		m_listMatchAni.Clear();
		m_listDeleteNear.Clear();
		m_listSpecial.Clear();
		m_hashCoroutine.Clear();
		m_listSuccess.Clear();
		StopAllCoroutines();
		m_coroutineHint = null;
		m_IsCheckMoving = false;
    }
    /// <summary>
    /// Queues the slot once and sets BlockCheck. A waiting Idle coroutine picks this up, while a
    /// state that assigns m_eState itself before calling _NextState overwrites it.
    /// </summary>
    public void ChangeBlockState(PBlockSlot blockSlot) {
		if(false == m_listCheck.Contains(blockSlot)) {
			m_listCheck.Add(blockSlot);
		}
		m_eState = E_STATE.BlockCheck;
	}

	
	// FUNCTION - CALL BACK REGIONS ( EVENT HANDLE )
	// common
	public void DeleteNearBlock(int x, int y) {
		// Ignores missing slots and slots already queued for a check or already hit, so a slot is
		// cleared at most once before BlockDelete empties m_listDeleteNear.
		PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, y);
		if(null == slot || true == m_listCheck.Contains(slot) || true == m_listDeleteNear.Contains(slot)) { return; }
		slot.DeleteItem(0, false, true);
		m_listDeleteNear.Add(slot);
	}
	/// <summary>
	/// Returns true only once every slot in m_listMatchAni has lost its item, clearing the list at
	/// that point; an empty list returns true at once.
	/// </summary>
	private bool _EndAnimationMatchItem() {
		for(int i = 0, max = m_listMatchAni.Count; i < max; i++) {
			if(null != m_listMatchAni[i].item) { return false; }
		}
		m_listMatchAni.Clear();
		return true;
	}
	/// <summary>
	/// Normal and Total mean no special was formed. The origin slot goes first, then each slot
	/// SearchSameItem appended from nOffset on, skipping duplicates. Example: m_listMatch held 4
	/// slots and a 5-match at (2,3) added 5 more; with nOffset 4, listSlot is the (2,3) slot
	/// followed by the new entries other than itself.
	/// </summary>
	private void _AddSpecialData(int x, int y, PBlockItem.E_SPECIAL eSpecial, int nValue, List<PBlockSlot> listMatch, int nOffset) {
		if(PBlockItem.E_SPECIAL.Normal == eSpecial || PBlockItem.E_SPECIAL.Total == eSpecial) { return; }
		S_Special data;
		data.eSpecial = eSpecial;
		data.nValue = nValue;
		data.listSlot = new List<PBlockSlot>();
		data.listSlot.Add(GSingletonMono<PBlockManager>.Inst.FindSlot(x, y));
		for(int i = nOffset; i < listMatch.Count; i++) {
			if(true == data.listSlot.Contains(listMatch[i])) { continue; }
			data.listSlot.Add(listMatch[i]);
		}
		m_listSpecial.Add(data);
	}
	/// <summary>
	/// Also true when every mission slot is unused, since those start at 0.
	/// </summary>
	private bool _IsCompleteMission() {
		for(int i = 0; i < m_cvMissionCnt.Length; i++) {
			if(0 < m_cvMissionCnt[i].value) { return false; }
		}
		return true;
	}


	// common - user event
	public void OnPressItem(PBlockItem item, bool isDown) {
		// Input is taken only in Idle; releasing clears the selection so a later drag does
		// nothing.
		if(E_STATE.Idle != m_eState) { return; }
		if(true == isDown) {
			m_slotSelect = item.slot;
		} else {
			m_slotSelect = null;
		}
	}
	/// <summary>
	/// The larger drag axis decides the direction, with ties going horizontal, and a positive y
	/// drag lowers the row index. Example: a drag of (0.2, -0.9) from slot (3,4) targets (3,5).
	/// </summary>
	public void OnDragItem(PBlockItem item, Vector2 drag) {
		if(E_STATE.Idle != m_eState) { return; }
		if(null == m_slotSelect) { m_slotSelect = null; return; }
		// 드래그 방향에 따른 인덱스.
		int nIndexX = m_slotSelect.x;
		int nIndexY = m_slotSelect.y;
		if(Mathf.Abs(drag.x) < Mathf.Abs(drag.y)) {
			// 세로 이동.
			if(0f < drag.y) { nIndexY--; } else { nIndexY++; }
		} else {
			// 가로 이동.
			if(0f < drag.x) { nIndexX++; } else { nIndexX--; }
		}

		// GetEnableSwapItem returns the target slot when the swap is allowed, and setting
		// BlockDragBegin lets the waiting Idle coroutine move on. A refused drag keeps
		// m_slotSelect, so a further drag during the same press can try again.
		if(null != (m_slotDrag = GSingletonMono<PBlockManager>.Inst.GetEnableSwapItem(m_slotSelect.x, m_slotSelect.y, nIndexX, nIndexY))) {
			m_eState = E_STATE.BlockDragBegin;
		}
	}
	/// <summary>
	/// BlockDelete waits until every slot added here has been removed again through RemoveArrowPet.
	/// </summary>
	public void AddArrowPet(PBlockSlot slot) {
		if(null == slot) { return; }
		m_listSlotArrow.Add(slot);
	}
	/// <summary>
	/// A slot left without an item is queued in m_listCheck so the following moving and check
	/// passes include it.
	/// </summary>
	public void RemoveArrowPet(PBlockSlot slot) {
		if(null == slot) { return; }
		if(null == slot.item && false == m_listCheck.Contains(slot)) {
			m_listCheck.Add(slot);
		}
		m_listSlotArrow.Remove(slot);
	}
	/// <summary>
	/// Duplicates are ignored; the list is consumed and cleared in BlockDelete.
	/// </summary>
	public void AddSeedBottle(PBlockSlot slot) {
		if(false == m_listSeedBottle.Contains(slot)) {
			Debug.Log(string.Format("AddSeedBottle slot x={0} y={1}", slot.x, slot.y));
			m_listSeedBottle.Add(slot);
		}
	}


	// FUNCTION - LOGIC STATE
	private IEnumerator OnHint(List<List<PBlockSlot>> listHints) {
		// Loops while the state stays Idle: wait 5 s, play the Hint motion on one randomly chosen
		// group, wait 5 s more, stop it, and repeat with the same group. Setting m_coroutineHint
		// to null on exit is what OnIdleState waits for.
		const float fTimeHintWait = 5f;
		float fTime = 0f;	// 시간 측정.
		int nSel = Random.Range(0, listHints.Count);
		while(E_STATE.Idle == m_eState) {
			List<PBlockSlot> listHint = listHints[nSel];
			fTime = 0f;
			while(E_STATE.Idle == m_eState) {
				fTime += Time.deltaTime;
				if(fTimeHintWait <= fTime) {
					for(int i = 0, max = listHint.Count; i < max; i++) {
						// A hinted block that disappeared drops this hint from the list and another is
						// chosen. When none remain, the loop exits.
						if(null == listHint[i].item) { listHints.RemoveAt(nSel); nSel = Random.Range(0, listHints.Count); break; }
						listHint[i].item.motion = PBlockItem.E_MOTION.Hint;
					}
					break;
				}
				yield return null;
			}

			fTime = 0f;
			while(E_STATE.Idle == m_eState) {
				fTime += Time.deltaTime;
				if(fTimeHintWait <= fTime) { break; }
				yield return null;
			}

			// Uses the group chosen at the start of the cycle, so blocks of a dropped group that
			// already received Hint are stopped as well.
			for(int i = 0, max = listHint.Count; i < max; i++) {
				if(null == listHint[i].item) { continue; }
				listHint[i].item.motion = PBlockItem.E_MOTION.HintStop;
			}

			// HACK
			if(0 == listHints.Count) { break; }

			fTime = 0f;
		}
		m_coroutineHint = null;
	}

	/// <summary>
	/// Runs a special block's effect once: enableSpecialDelete is cleared before starting, so a
	/// later hit on the same item returns early. A value of 0 is replaced by the item's own value
	/// when that is non-zero.
	/// </summary>
	public void DeleteSpcialBlock(PBlockSlot slot, int nValue, PBlockItem.E_SPECIAL eSpecial, bool IsBomb) {
		if(null == slot || null == slot.item || false == slot.item.enableSpecialDelete) { return; }
		if(0 == nValue && 0 != slot.item.value) { nValue = slot.item.value; }
		slot.item.enableSpecialDelete = false;
		_StartCoroutineSpecialBlock(slot, nValue, eSpecial, IsBomb);
	}
	/// <summary>
	/// Starts the matching coroutine and registers it under a fresh index so BlockDelete waits for
	/// it. With IsBomb, Horz and Vert start the three-line versions and Bomb the double blast,
	/// while Unicorn starts nothing; Normal and Total start nothing in either case.
	/// </summary>
	private void _StartCoroutineSpecialBlock(PBlockSlot slot, int nValue, PBlockItem.E_SPECIAL eSpecial, bool IsBomb) {
		if(true == IsBomb) {
			switch(eSpecial){
			case PBlockItem.E_SPECIAL.Horz:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnHorzBombDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			case PBlockItem.E_SPECIAL.Vert:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnVertBombDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			case PBlockItem.E_SPECIAL.Bomb:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnBombBombDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			}
		} else {
			switch(eSpecial){
			case PBlockItem.E_SPECIAL.Horz:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnHorzDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			case PBlockItem.E_SPECIAL.Vert:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnVertDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			case PBlockItem.E_SPECIAL.Bomb:		m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnBombDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			case PBlockItem.E_SPECIAL.Unicorn:	m_nCoroutineIndex++; m_hashCoroutine.Add(m_nCoroutineIndex, StartCoroutine(OnUnicornDeleteBlock(slot, nValue, m_nCoroutineIndex))); break;
			}
		}
	}
	/// <summary>
	/// Clears the source's whole row; the effect prefab is chosen by the source item's value while
	/// it still has an item.
	/// </summary>
	private IEnumerator OnHorzDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Rocket)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		int x = slotSrc.x;
		int y = slotSrc.y;
		nValue = (null != slotSrc.item) ? slotSrc.item.value : nValue;
		PFXAnimation.Create(string.Format("Prefabs/Fx/Block/Rocket/Fx-Block-{0}-Hor", nValue), slotSrc.tmCache);

		// FIND.
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.width; i++) {
			// Adds x+i then x-i for i from 0, so slots are queued outward from the source,
			// alternating right and left, with the source added once at i = 0. Example: width 5
			// and x = 1 give 1, 2, 0, 3, 4. Slots already in m_listCheck are skipped, so another
			// running effect's slots are not taken twice.
			int nP = x + i;
			int nM = x - i;

			if(nP < GSingletonMono<PBlockManager>.Inst.map.width) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(nP, y);
				if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
			}
			if(0 <= nM) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(nM, y);
				if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		// Every collected slot scores, empty or not, and a combo bonus is rounded up. Example:
		// were SCORE_BLOCK_NORMAL 10 and SCORE_COMBO_RATE 0.1 at combo 2, 7 slots give 70 +
		// ceil(70 × 0.2) = 84.
		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd && i < m_listCheck.Count; i++) {
			// One slot per ROCKET_DELETE_DELAY produces the sweep; the extra Count bound ends the
			// loop if the shared list became shorter meanwhile. Items whose delete returned true
			// are kept to wait on.
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
			yield return new WaitForSeconds(PConfig.ROCKET_DELETE_DELAY);
		}

		// Checks the first remaining item each frame and drops it once its aniMatch is false.
		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		// Dropping the registration lets BlockDelete continue once every effect is done.
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// For each distance i it adds, row by row from y-1 to y+1, the slot i to the right and i to
	/// the left; coordinates for which FindSlot returns null are skipped. The effect uses nValue as
	/// passed, not the source item's value.
	/// </summary>
	private IEnumerator OnHorzBombDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Rocket Bomb)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		int x = slotSrc.x;
		PFXAnimation.Create(string.Format("Prefabs/Fx/Block/Bomb_Rocket/Fx-Block-{0}-HorB", nValue), slotSrc.tmCache);

		// FIND.
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.width; i++) {
			for(int y = slotSrc.y - 1; y <= slotSrc.y + 1; y++) {
				int nP = x + i;
				int nM = x - i;

				if(nP < GSingletonMono<PBlockManager>.Inst.map.width) {
					PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(nP, y);
					if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
				}
				if(0 <= nM) {
					PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(nM, y);
					if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
				}
			} // end of y
		} // end of i

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd; i++) {
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
			// Pauses 0.05 s after each absolute index divisible by 3, not after every third
			// deleted slot; with nBegin 4 the pauses follow indexes 6, 9, 12 and so on.
			if(0 == i % 3) { yield return new WaitForSeconds(0.05f); }
		}

		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// Clears the source's whole column outward, taking the higher row index before the lower one
	/// at each distance, one slot per ROCKET_DELETE_DELAY.
	/// </summary>
	private IEnumerator OnVertDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Rocket)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		int x = slotSrc.x;
		int y = slotSrc.y;
		PFXAnimation.Create(string.Format("Prefabs/Fx/Block/Rocket/Fx-Block-{0}-Ver", nValue), slotSrc.tmCache);

		// FIND.
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.height; i++) {
			int nP = y + i;
			int nM = y - i;

			if(nP < GSingletonMono<PBlockManager>.Inst.map.height) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, nP);
				if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
			}
			if(0 <= nM) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, nM);
				if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd && i < m_listCheck.Count; i++) {
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
			yield return new WaitForSeconds(PConfig.ROCKET_DELETE_DELAY);
		}
		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// Covers three full columns, x-1 to x+1, with the same pause after indexes divisible by 3 as
	/// the horizontal version.
	/// </summary>
	private IEnumerator OnVertBombDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Rocket Bomb)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		int y = slotSrc.y;
		PFXAnimation.Create(string.Format("Prefabs/Fx/Block/Bomb_Rocket/Fx-Block-{0}-VerB", nValue), slotSrc.tmCache);

		// FIND.
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.height; i++) {
			for(int x = slotSrc.x - 1; x <= slotSrc.x + 1; x++) {
				int nP = y + i;
				int nM = y - i;

				if(nP < GSingletonMono<PBlockManager>.Inst.map.height) {
					PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, nP);
					if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
				}
				if(0 <= nM) {
					PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, nM);
					if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
				}
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd; i++) {
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
			if(0 == i % 3) { yield return new WaitForSeconds(0.05f); }
		}
		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// Clears the 3×3 square around the source in one frame; only the wait for match animations
	/// follows.
	/// </summary>
	private IEnumerator OnBombDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Bomb Explore)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		PFXAnimation.Create("Prefabs/Fx/Block/Bomb/Fx-Bomb", slotSrc.tmCache);

		// FIND.
		for(int y = slotSrc.y - 1; y <= slotSrc.y + 1; y++) {
			for(int x = slotSrc.x - 1; x <= slotSrc.x + 1; x++) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, y);
				if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd; i++) {
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
		}

		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// Covers the 5×5 square around the source, collected as the inner 3×3 first and then the outer
	/// ring.
	/// </summary>
	private IEnumerator OnBombBombDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Bomb Explore)");

		List<PBlockItem> listAniItem = new List<PBlockItem>();
		int nBegin = m_listCheck.Count;

		PFXAnimation.Create("Prefabs/Fx/Block/Bomb/Fx-Bomb_Bomb", slotSrc.tmCache);

		// FIND.
		int nSelDelay = 0;
		for(int m = 0; m <= 1; m++) {
			int nCheckCount = m_listCheck.Count;
			for(int y = slotSrc.y - m - 1; y <= slotSrc.y + m + 1; y++) {
				for(int x = slotSrc.x - m - 1; x <= slotSrc.x + m + 1; x++) {
					PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, y);
					if(null != slot && false == m_listCheck.Contains(slot)) { m_listCheck.Add(slot); }
				}
			}
			// nSelDelay ends as the last index added by the latest pass that added anything.
			// Example: from nBegin 0 the inner pass fills indexes 0–8 and the ring 9–24, giving
			// 24; with no ring slots it stays 8.
			if(nCheckCount != m_listCheck.Count) {
				nSelDelay = m_listCheck.Count - 1;
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd; i++) {
			if(m_listCheck[i].DeleteItem(nValue)) { listAniItem.Add(m_listCheck[i].item); }
			// The only BOMB_BOMB_DELAY pause comes right after index nSelDelay is deleted.
			if(nSelDelay == i) { yield return new WaitForSeconds(PConfig.BOMB_BOMB_DELAY); }
		}

		while(0 < listAniItem.Count) {
			if(false == listAniItem[0].aniMatch) { listAniItem.RemoveAt(0); continue; }
			yield return null;
		}
		if(0 <= nCoroutinIndex) { m_hashCoroutine.Remove(nCoroutinIndex); }
	}
	/// <summary>
	/// Two swapped unicorns: targets every other slot holding an item. Each target gets wait++ and
	/// an effect from the source, one per UNICORN_DELETE_ALL_DELAY, the first as an animation and
	/// the rest as bullets; the targets are not deleted here. Once IsSlotWait turns false the
	/// source is deleted. BlockCheck waits on this directly, so it is not registered.
	/// </summary>
	private IEnumerator OnUnicornUnicornDeleteBlock(PBlockSlot slotSrc) {
		int nBegin = m_listCheck.Count;

		// FIND.
		for(int y = 0; y < GSingletonMono<PBlockManager>.Inst.map.height; y++) {
			for(int x = 0; x < GSingletonMono<PBlockManager>.Inst.map.width; x++) {
				PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(x, y);
				if(null == slot || slotSrc == slot) { continue; }
				if(null == slot.item) { continue; }
				if(true == m_listCheck.Contains(slot)) { continue; }
				m_listCheck.Add(slot);
			}
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		// UPDATE.
		for(int i = nBegin; i < nEnd; i++) {
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Unicorn Thunder)");
			m_listCheck[i].wait++;
			if(i == nBegin) {
				PFXAnimation.Create("Prefabs/Fx/Block/Unicorn/Fx-Unicorn-0", slotSrc.tmCache, m_listCheck[i]);
			} else {
				PFXBullet.Create("Prefabs/Fx/Block/Unicorn/Fx-Unicorn-1", slotSrc.tmCache, m_listCheck[i]);
			}
			yield return new WaitForSeconds(PConfig.UNICORN_DELETE_ALL_DELAY);
		}


		while(GSingletonMono<PBlockManager>.Inst.IsSlotWait()) { yield return null; }

		slotSrc.DeleteItem(0, true);
	}
	private IEnumerator OnUnicornDeleteBlock(PBlockSlot slotSrc, int nValue, int nCoroutinIndex) {
		// With no value given, a random value from 1 to petCount is picked.
		if(0 == nValue) { nValue = Random.Range(0, GSingletonMono<PBlockManager>.Inst.map.petCount) + 1; }

		int nBegin = m_listCheck.Count;
		// Targets the slots GetSameNormalItem returns for that value, skipping empty ones and ones
		// already queued.
		List<PBlockSlot> listSameNormalItem = GSingletonMono<PBlockManager>.Inst.GetSameNormalItem(nValue, true);

		for(int i = 0, max = listSameNormalItem.Count; i < max; i++) {
			if(null == listSameNormalItem[i].item) { continue; }
			if(true == m_listCheck.Contains(listSameNormalItem[i])) { continue; }
			m_listCheck.Add(listSameNormalItem[i]);
		}

		int nEnd = m_listCheck.Count;

		yield return null;

		int nScore = (nEnd - nBegin) * PConfig.SCORE_BLOCK_NORMAL;
		nScore += Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
		score += nScore;
		PFXScore.Create(slotSrc.tmCache, nScore);

		for(int i = nBegin; i < nEnd; i++) {
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Unicorn Thunder)");
			m_listCheck[i].wait++;
			if(i == nBegin) {
				PFXAnimation.Create("Prefabs/Fx/Block/Unicorn/Fx-Unicorn-0", slotSrc.tmCache, m_listCheck[i]);
			} else {
				PFXBullet.Create("Prefabs/Fx/Block/Unicorn/Fx-Unicorn-1", slotSrc.tmCache, m_listCheck[i]);
			}
			yield return new WaitForSeconds(PConfig.UNICORN_DELETE_BLOCK_DELAY);
		}

		// Once IsSlotWait turns false the unicorn is taken out of m_listMatch and deleted here, so
		// BlockDelete does not delete it a second time.
		while(GSingletonMono<PBlockManager>.Inst.IsSlotWait()) { yield return null; }
		m_listMatch.Remove(slotSrc);
		slotSrc.DeleteItem(nValue, true);
		// BlockCheck passes -1 because it waits on this coroutine instead of registering it.
		if(0 <= nCoroutinIndex) {
			m_hashCoroutine.Remove(nCoroutinIndex);
		}
	}
	/// <summary>
	/// Unicorn swapped with another special: each same-valued normal item gets an effect carrying
	/// that special's map type and is added to m_listMatch, so BlockDelete deletes them all after
	/// this returns. The unicorn itself is removed from m_listMatch and deleted here.
	/// </summary>
	private IEnumerator OnUnicornChangeBlock(PBlockSlot slotSrc, int nValue, PMapData.E_TYPE eMapType) {
		List<PBlockSlot> listSameNormalItem = GSingletonMono<PBlockManager>.Inst.GetSameNormalItem(nValue, true);
		for(int i = 0, max = listSameNormalItem.Count; i < max; i++) {
			if(null == listSameNormalItem[i].item) { continue; }
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Pet (Unicorn Rocket Thunder)");
			listSameNormalItem[i].wait++;
			if(0 == i) { PFXAnimation.Create("Prefabs/Fx/Block/Unicorn_Bomb_Rocket/Fx-Unicorn_Bomb_Rocket-0", slotSrc.tmCache, listSameNormalItem[i], (int)eMapType); }
			else { PFXBullet.Create("Prefabs/Fx/Block/Unicorn_Bomb_Rocket/Fx-Unicorn_Bomb_Rocket-1", slotSrc.tmCache, listSameNormalItem[i], (int)eMapType); }
			if(false == m_listMatch.Contains(listSameNormalItem[i])) { m_listMatch.Add(listSameNormalItem[i]); }
			yield return new WaitForSeconds(PConfig.UNICORN_CHANGE_BLOCK_DELAY);
		}

		while(GSingletonMono<PBlockManager>.Inst.IsSlotWait()) { yield return null; }

		m_listMatch.Remove(slotSrc);
		slotSrc.DeleteItem(nValue, true);
	}

	/// <summary>
	/// Opening sequence: an optional tutorial popup and then the mission popup, each awaited until
	/// its object goes inactive, then a 1 s pause. Every slot is then queued so the first
	/// BlockCheck resolves matches already present on the starting board.
	/// </summary>
	private IEnumerator OnStartState() {
		// m_IsEnablePopupZombie is cleared when the board holds no monster block.
		if (!GSingletonMono<PBlockManager>.Inst.IsInMonsterBlock())
        {
			m_IsEnablePopupZombie = false;
        }

        if (GSingletonMono<PBlockManager>.Inst.map.header.tutorial) {
			int nStageID = GSingletonMono<PWorldMapManager>.Inst.GetStageID(GSingletonMono<PWorldMapManager>.Inst.playStageIndex);
			PUIPopupTutorial ui = GSingletonMono<PTutorialManager>.Inst.Show(nStageID);
			if(null != ui) {
				while(ui.gameObject.activeSelf) { yield return null; }
			}
		}

		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Mission (Show)");
		GSingletonMono<PUIManager>.Inst.uiPopupMission.Create();
		while(GSingletonMono<PUIManager>.Inst.uiPopupMission.gameObject.activeSelf) { yield return null; }

		yield return new WaitForSeconds(1f);

		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.slots.Length; i++) {
			if(null == GSingletonMono<PBlockManager>.Inst.slots[i]) { continue; }
			m_listCheck.Add(GSingletonMono<PBlockManager>.Inst.slots[i]);
		}

		yield return null;

		m_eState = E_STATE.BlockCheck;
		_NextState();
	}
	/// <summary>
	/// Entered after each move settles, which is why combo resets here. With no possible move the
	/// board is reshuffled if the block manager allows it, and otherwise the level fails. With
	/// hints it waits while the state stays Idle and then for the hint coroutine to stop, so hint
	/// motions end before the next state starts.
	/// </summary>
	private IEnumerator OnIdleState() {
		const int nHintNum = 20;
		GSingletonMono<PBlockManager>.Inst.IdleBlockTwinkle(nHintNum);
		m_slotSelect = null;
		m_slotDrag = null;
		combo = 0;
		List<List<PBlockSlot>> listHints = null;

		bool IsReset = false;
		listHints = GSingletonMono<PBlockManager>.Inst.SearchHint();
		if(0 == listHints.Count) {
			if(false == GSingletonMono<PBlockManager>.Inst.IsEnableResetAllItem()) {
				// No reshuffle is possible: neither branch below runs and _NextState enters
				// Failure directly.
				m_eState = E_STATE.Failure;
			} else {
				GSingletonMono<PUIManager>.Inst.popupNoMoreMatch.SetActive(true);
				yield return new WaitForSeconds(PConfig.POPUP_NO_MORE_MATCH_RESET_DELAY);
				GSingletonMono<PBlockManager>.Inst.ResetAllItem();
				yield return new WaitForSeconds(PConfig.POPUP_NO_MORE_MATCH_CLOSE_TIME);
				GSingletonMono<PUIManager>.Inst.popupNoMoreMatch.SetActive(false);

				IsReset = true;
			}
		}

		if(true == IsReset) {
			for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.slots.Length; i++) {
				if(null == GSingletonMono<PBlockManager>.Inst.slots[i]) { continue; }
				// After a reshuffle every slot is checked; DeleteArrive returning true for any
				// slot sets m_IsCheckMoving so a moving pass runs even if nothing matches.
				if(true == GSingletonMono<PBlockManager>.Inst.slots[i].DeleteArrive()) { m_IsCheckMoving = true; }
				if(false == m_listCheck.Contains(GSingletonMono<PBlockManager>.Inst.slots[i])) {
					m_listCheck.Add(GSingletonMono<PBlockManager>.Inst.slots[i]);
				}
			}
			m_eState = E_STATE.BlockCheck;
		} else if(0 < listHints.Count) {
			m_coroutineHint = StartCoroutine(OnHint(listHints));
			// A drag sets BlockDragBegin through OnDragItem; any other assignment to m_eState or
			// state also ends this wait and is entered next.
			while(E_STATE.Idle == m_eState) { yield return null; }
			while(null != m_coroutineHint) { yield return null; }
		}
		_NextState();
	}
	/// <summary>
	/// Each item gets the other slot's position as its target, PBlockSlot.Swap exchanges the slot
	/// contents, and the coroutine polls until neither item is enabled. Both slots are then queued,
	/// and m_IsUpdateTurn marks the move as costing a turn.
	/// </summary>
	private IEnumerator OnBlockDragBeginState() {
		GSingletonMono<GSoundManager>.Inst.Add("Sounds/PetMatch (Swap)");
		m_slotSelect.item.swiching = true;
		m_slotSelect.item.targetPos = m_slotDrag.tmCache.localPosition;
		m_slotDrag.item.swiching = true;
		m_slotDrag.item.targetPos = m_slotSelect.tmCache.localPosition;
		PBlockSlot.Swap(m_slotSelect, m_slotDrag);
		while(m_slotSelect.item.enabled || m_slotDrag.item.enabled) { yield return null; }
		m_slotSelect.EndMovingItem();
		m_slotDrag.EndMovingItem();

		m_listCheck.Add(m_slotSelect);
		m_listCheck.Add(m_slotDrag);
		m_IsUpdateTurn = true;
		m_eState = E_STATE.BlockCheck;
		_NextState();
	}
	/// <summary>
	/// Runs only when BlockCheck found nothing for the swap: after 0.1 s the same swap is played
	/// back, the pair is cleared, no turn is spent and play returns to Idle.
	/// </summary>
	private IEnumerator OnBlockDragEndState() {
		const float fTimeWait = 0.1f;
		yield return new WaitForSeconds(fTimeWait);

		GSingletonMono<GSoundManager>.Inst.Add("Sounds/PetMatch (Fail)");
		m_slotSelect.item.swiching = true;
		m_slotSelect.item.targetPos = m_slotDrag.tmCache.localPosition;
		m_slotDrag.item.swiching = true;
		m_slotDrag.item.targetPos = m_slotSelect.tmCache.localPosition;
		PBlockSlot.Swap(m_slotSelect, m_slotDrag);
		while(m_slotSelect.item.enabled || m_slotDrag.item.enabled) { yield return null; }
		m_slotSelect.EndMovingItem();
		m_slotDrag.EndMovingItem();
		m_slotSelect = null;
		m_slotDrag = null;

		m_IsUpdateTurn = false;
		m_eState = E_STATE.Idle;
		_NextState();
	}
	/// <summary>
	/// MakeRandomItem runs first on every pass. With a swap pair set, unicorn swaps and
	/// special-plus-special swaps are handled as combinations and skip the normal search; otherwise
	/// each queued slot holding an item is searched, with matches appended to m_listMatch, scored
	/// and any resulting special recorded. The outcome selects BlockDelete, BlockDragEnd for a swap
	/// with no result, BlockMoving or ClearCheck.
	/// </summary>
	private IEnumerator OnBlockCheckState() {
		GSingletonMono<PBlockManager>.Inst.MakeRandomItem();

		if(0 < m_listCheck.Count) {
			// 서로 스왑하여 매칭시.
			bool IsCheck = true;
			if(null != m_slotSelect && null != m_slotDrag) {
				if(PBlockItem.E_SPECIAL.Unicorn == m_slotSelect.item.special || PBlockItem.E_SPECIAL.Unicorn == m_slotDrag.item.special) {
					// Two unicorns: the selected one is deleted at once and the other clears every
					// remaining item on the board.
					if(PBlockItem.E_SPECIAL.Unicorn == m_slotSelect.item.special && PBlockItem.E_SPECIAL.Unicorn == m_slotDrag.item.special) {
						m_slotSelect.item.enableSpecialDelete = false;
						m_slotDrag.item.enableSpecialDelete = false;
						m_slotSelect.DeleteItem(0, true);
						yield return StartCoroutine(OnUnicornUnicornDeleteBlock(m_slotDrag));
						m_slotSelect = null;
						m_slotDrag = null;
						IsCheck = false;
					} else if(PBlockItem.E_TYPE.Special == m_slotSelect.item.type && PBlockItem.E_TYPE.Special == m_slotDrag.item.type) {
						PBlockSlot slotNormal = null;
						PBlockSlot slotSpecial = null;
						if(PBlockItem.E_SPECIAL.Unicorn == m_slotSelect.item.special) { slotNormal = m_slotDrag; slotSpecial = m_slotSelect; }
						else { slotNormal = m_slotSelect; slotSpecial = m_slotDrag; }

						m_listCheck.Remove(slotNormal);
						slotSpecial.item.enableSpecialDelete = false;
						m_listMatch.Add(slotSpecial);
						yield return StartCoroutine(OnUnicornChangeBlock(slotSpecial, slotNormal.item.value, slotNormal.item.mapType));
						m_fDeleteDelay = PConfig.DELETE_SPECIAL_BLOCK_DELAY;
						m_slotSelect = null;
						m_slotDrag = null;
						IsCheck = false;
					} else { // 유니콘 + 일반 블록
						PBlockSlot slotNormal = null;
						PBlockSlot slotSpecial = null;
						if(PBlockItem.E_SPECIAL.Unicorn == m_slotSelect.item.special) { slotNormal = m_slotDrag; slotSpecial = m_slotSelect; }
						else { slotNormal = m_slotSelect; slotSpecial = m_slotDrag; }

						// These map types cannot be used in a unicorn swap: both lists are cleared
						// and, since the pair is still set, the swap is played back through
						// BlockDragEnd.
						if(PMapData.E_TYPE.CARROT == slotNormal.item.mapType || PMapData.E_TYPE.VACCINE == slotNormal.item.mapType || PMapData.E_TYPE.SEED == slotNormal.item.mapType || PMapData.E_TYPE.SEED_BOTTLE == slotNormal.item.mapType || PMapData.E_TYPE.VIRUS_BOTTLE == slotNormal.item.mapType) {
							m_listMatch.Clear();
							m_listCheck.Clear();
						} else {
							m_listCheck.Remove(slotNormal);
							slotSpecial.item.enableSpecialDelete = false;
							m_listMatch.Add(slotSpecial);
							// Waits for the full unicorn effect before continuing; -1 keeps it out
							// of m_hashCoroutine.
							yield return StartCoroutine(OnUnicornDeleteBlock(slotSpecial, slotNormal.item.value, -1));
						
							m_slotSelect = null;
							m_slotDrag = null;
							IsCheck = false;
						}
					}
				} else if(PBlockItem.E_TYPE.Special == m_slotSelect.item.type && PBlockItem.E_TYPE.Special == m_slotDrag.item.type) {
					// Two bombs: the dragged slot fires the double blast and both slots are queued
					// for deletion, while clearing enableSpecialDelete on the selected one makes
					// DeleteSpcialBlock ignore it.
					if(PBlockItem.E_SPECIAL.Bomb == m_slotSelect.item.special && PBlockItem.E_SPECIAL.Bomb == m_slotDrag.item.special) {
						m_listMatch.Add(m_slotSelect);
						m_listMatch.Add(m_slotDrag);
						m_slotSelect.item.enableSpecialDelete = false;
						DeleteSpcialBlock(m_slotDrag, m_slotDrag.item.value, PBlockItem.E_SPECIAL.Bomb, true);
						m_slotSelect = null;
						m_slotDrag = null;
						IsCheck = false;
					} else if((PBlockItem.E_SPECIAL.Bomb == m_slotSelect.item.special && PBlockItem.E_TYPE.Special == m_slotDrag.item.type) || (PBlockItem.E_SPECIAL.Bomb == m_slotDrag.item.special && PBlockItem.E_TYPE.Special == m_slotSelect.item.type)) {
						PBlockSlot slotBomb = null;
						PBlockSlot slotDir = null;
						if(PBlockItem.E_SPECIAL.Bomb == m_slotSelect.item.special) { slotBomb = m_slotSelect; slotDir = m_slotDrag; }
						else { slotBomb = m_slotDrag; slotDir = m_slotSelect; }
						m_listMatch.Add(m_slotSelect);
						m_listMatch.Add(m_slotDrag);
						m_slotSelect.item.enableSpecialDelete = false;
						DeleteSpcialBlock(m_slotDrag, m_slotDrag.item.value, slotDir.item.special, true);
						m_slotSelect = null;
						m_slotDrag = null;
						IsCheck = false;
					} else {
						// Any other special pair is only queued for deletion, and the pair stays
						// set, so the DeleteArrive branch below runs for both slots.
						m_listMatch.Add(m_slotSelect);
						m_listMatch.Add(m_slotDrag);
						IsCheck = false;
					}
					
				}
			}
			if(true == IsCheck && 0 < m_listCheck.Count) {
				for(int i = 0, iMax = m_listCheck.Count; i < iMax; i++) {
					if(null == m_listCheck[i].item) { continue; }
					int nMatchingCount = 0;
					int nMatchCount = m_listMatch.Count;
					// SearchSameItem appends the slots it matches to m_listMatch and reports the
					// length and any special formed; nMatchCount marks where this slot's additions
					// begin.
					PBlockItem.E_SPECIAL eSpecial = GSingletonMono<PBlockManager>.Inst.SearchSameItem(m_listCheck[i].x, m_listCheck[i].y, m_listMatch, out nMatchingCount);
					_AddSpecialData(m_listCheck[i].x, m_listCheck[i].y, eSpecial, m_listCheck[i].item.value, m_listMatch, nMatchCount);

					// Matched count times SCORE_BLOCK_NORMAL, plus the special's flat bonus, plus
					// a combo bonus on the base part only. Example: were SCORE_BLOCK_NORMAL 10,
					// the rocket bonus 50 and SCORE_COMBO_RATE 0.1, a 4-match at combo 1 gives 40
					// + 50 + ceil(4) = 94.
					if(3 <= nMatchingCount) {
						int nAddScore = 0;
						switch(eSpecial) {
						case PBlockItem.E_SPECIAL.Horz: nAddScore = PConfig.SCORE_BLOCK_SPECIAL_ROCKET; break;
						case PBlockItem.E_SPECIAL.Vert: nAddScore = PConfig.SCORE_BLOCK_SPECIAL_ROCKET; break;
						case PBlockItem.E_SPECIAL.Bomb: nAddScore = PConfig.SCORE_BLOCK_SPECIAL_BOMB; break;
						case PBlockItem.E_SPECIAL.Unicorn: nAddScore = PConfig.SCORE_BLOCK_SPECIAL_UNICORN; break;
						}
						int nScore = nMatchingCount * PConfig.SCORE_BLOCK_NORMAL;
						nScore = nScore + nAddScore + Mathf.CeilToInt(nScore * (combo * PConfig.SCORE_COMBO_RATE));
						score += nScore;
						// 이펙트 재생.
						if(nMatchCount != m_listMatch.Count) {
							// The score popup appears on a random slot among those this search
							// added.
							int nSel = Random.Range(nMatchCount, m_listMatch.Count);
							PFXScore.Create(m_listMatch[nSel].tmCache, nScore);
						}
					}
				}
				// Cleared only after a normal search; the combination branches leave the queued
				// slots for BlockDelete and BlockMoving.
				m_listCheck.Clear();
			}
		}

		// Leftover queued slots also lead to BlockDelete, which is how combination swaps reach it.
		if(0 < m_listMatch.Count || 0 < m_listCheck.Count) {
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/PetMatch (Match)");
			m_eState = E_STATE.BlockDelete;
			if(null == m_slotDrag && null == m_slotSelect) {
				// 일반적인 매칭시.
				combo++;

				// Voice lines play at combo 2, 4 and 6, and from combo 3 on a combo sound plays
				// with its number capped at 9, so combo 12 uses the -9 sound.
				string strVoice = string.Empty;
				switch(combo) {
				case 2: strVoice = PConfig.SOUND_VOICE_2_COMBO[Random.Range(0, PConfig.SOUND_VOICE_2_COMBO.Length)]; break;
				case 4: strVoice = PConfig.SOUND_VOICE_4_COMBO[Random.Range(0, PConfig.SOUND_VOICE_4_COMBO.Length)]; break;
				case 6: strVoice = PConfig.SOUND_VOICE_6_COMBO[Random.Range(0, PConfig.SOUND_VOICE_6_COMBO.Length)]; break;
				}
				if(false == string.IsNullOrEmpty(strVoice)) { GSingletonMono<GSoundManager>.Inst.Add(strVoice); }
				if(2 < combo) { int nCombo = Mathf.Min(9, combo); GSingletonMono<GSoundManager>.Inst.Add("Sounds/PetMatch (Combo)-" + nCombo); }
			} else {
				// The swap itself matched: the pair stays set until BlockDelete clears it, so the
				// swap's own match does not raise combo.
				m_slotSelect.DeleteArrive();
				m_slotDrag.DeleteArrive();
			}
		} else if(null != m_slotSelect && null != m_slotDrag) {
			m_eState = E_STATE.BlockDragEnd;
		} else if(m_IsCheckMoving) {
			// Consumed here so the extra moving pass happens only once.
			m_eState = E_STATE.BlockMoving;
			m_IsCheckMoving = false;
		} else {
			m_eState = E_STATE.ClearCheck;
		}
		yield return null;
		_NextState();
	}
	/// <summary>
	/// Deletes everything in m_listMatch and queues those slots for the next check, then waits in
	/// turn for match animations, every registered special coroutine and all arrow pets.
	/// Seed-bottle seeds, queued specials and near-deleted slots are handled only after these
	/// waits, so they are placed after every running blast has finished.
	/// </summary>
	private IEnumerator OnBlockDeleteState() {
		if(0 < m_listMatch.Count) {
			for(int i = 0, max = m_listMatch.Count; i < max; i++) {
				int nValue = (null == m_listMatch[i].item) ? 0 : m_listMatch[i].item.value;
				if(true == m_listMatch[i].DeleteItem(nValue)) { m_listMatchAni.Add(m_listMatch[i]); }
				if(false == m_listCheck.Contains(m_listMatch[i])) { m_listCheck.Add(m_listMatch[i]); }
				// An item still present after DeleteItem gets the matching effect.
				if(null != m_listMatch[i].item) {
					PFXAnimation.Create("Prefabs/Fx/Block/Fx-PetMatching", m_listMatch[i].tmCache);
				}
				// m_fDeleteDelay stays unchanged for indexes below DELETE_BLOCK_DEC_DELAY_COUNT,
				// then drops by DELETE_BLOCK_DEC_DELAY after each later slot; at 0 or less the
				// remaining slots go without a pause. It keeps the reduced value until set again.
				if(0 < m_fDeleteDelay) { yield return new WaitForSeconds(m_fDeleteDelay); if(PConfig.DELETE_BLOCK_DEC_DELAY_COUNT <= i) { m_fDeleteDelay -= PConfig.DELETE_BLOCK_DEC_DELAY; } }
			}
			m_listMatch.Clear();
			m_slotSelect = null;
			m_slotDrag = null;
		}

		while(false == _EndAnimationMatchItem()) { yield return null; }

		// 특수 블록 생성 대기.
		while(0 < m_hashCoroutine.Count) { yield return null; }

		// 씨앗 물병.
		if(0 < m_listSeedBottle.Count) {
			for(int i = 0, max = m_listSeedBottle.Count; i < max; i++) {
				List<PBlockSlot> listSlot = GSingletonMono<PBlockManager>.Inst.FindSeedEnableSlot(m_listSeedBottle[i].x, m_listSeedBottle[i].y);
				// Each bottle spreads 1 to 3 seeds, capped by the free slots found; each seed item
				// starts at the bottle's offset from its slot and is given the slot's own position
				// as target, so it moves from the bottle into the slot.
				int nLoop = Random.Range(0, 3) + 1;
				nLoop = Mathf.Min(listSlot.Count, nLoop);
				for(int j = 0; j < nLoop; j++) {
					listSlot[j].DeleteItemPool();
					PBlockItem item = PBlockItem.Create(listSlot[j], PMapData.E_TYPE.SEED, m_listSeedBottle[i].tmCache.localPosition - listSlot[j].tmCache.localPosition, 0);
					item.targetPos = listSlot[j].tmCache.localPosition;
				}
			}
			m_listSeedBottle.Clear();
		}


		// 화살표 학습 몬스터.
		while(0 < m_listSlotArrow.Count) { yield return null; }


		// 특수 블록 생성.
		if(0 < m_listSpecial.Count) {
			for(int i = 0, max = m_listSpecial.Count; i < max; i++) {
				// Special values map to map types here; anything unmapped stays TOTAL and is
				// skipped.
				PMapData.E_TYPE eType = PMapData.E_TYPE.TOTAL;
				switch(m_listSpecial[i].eSpecial) {
				case PBlockItem.E_SPECIAL.Horz:		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Block (Rocket Pet)"); eType = PMapData.E_TYPE.Special_Horz; break;
				case PBlockItem.E_SPECIAL.Vert:		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Block (Rocket Pet)"); eType = PMapData.E_TYPE.Special_Vert; break;
				case PBlockItem.E_SPECIAL.Bomb:		GSingletonMono<GSoundManager>.Inst.Add("Sounds/Block (Bomb Pet)"); eType = PMapData.E_TYPE.Special_Bomb; break;
				case PBlockItem.E_SPECIAL.Unicorn:	GSingletonMono<GSoundManager>.Inst.Add("Sounds/Block (Unicorn)"); eType = PMapData.E_TYPE.Special_Unicorn; break;
				}
				if(PMapData.E_TYPE.TOTAL != eType) {
					if(0 < m_listSpecial[i].listSlot.Count) {
						bool IsException = true;
						// The new special goes into the first empty slot of the match, origin
						// first; if none is empty, the origin's current item is changed into the
						// special instead.
						for(int j = 0, jMax = m_listSpecial[i].listSlot.Count; j < jMax; j++) {
							if(null == m_listSpecial[i].listSlot[j].item) {
								PBlockItem.Create(m_listSpecial[i].listSlot[j], eType, Vector3.zero, m_listSpecial[i].nValue);
								if(false == m_listCheck.Contains(m_listSpecial[i].listSlot[j])) { m_listCheck.Add(m_listSpecial[i].listSlot[j]); }
								IsException = false;
								break;
							}
						}
						if(true == IsException) {
							GSingletonMono<PBlockManager>.Inst.ChangeItem(m_listSpecial[i].listSlot[0].item, eType, m_listSpecial[i].nValue);
						}
					}
				}
			}
			m_listSpecial.Clear();
		}


		if(0 < m_listDeleteNear.Count) {
			for(int i = 0, max = m_listDeleteNear.Count; i < max; i++) {
				// Near-deleted slots join m_listCheck so the moving pass includes them.
				if(false == m_listCheck.Contains(m_listDeleteNear[i])) { m_listCheck.Add(m_listDeleteNear[i]); }
			}
			m_listDeleteNear.Clear();
		}

		m_eState = E_STATE.BlockMoving;
		_NextState();
	}
	private IEnumerator OnBlockMovingState() {
		// UpdateSlotMovingItem is called with m_listCheck every frame until it returns false, and
		// the moved slots are then checked again.
		while(true == GSingletonMono<PBlockManager>.Inst.UpdateSlotMovingItem(m_listCheck)) {
			yield return null;
		}
		m_eState = E_STATE.BlockCheck;
		_NextState();
	}
	private IEnumerator OnClearCheckState() {
		// Snapshot used to detect whether turn processing queued new slots.
		int nCheckCount = m_listCheck.Count;
		if(true == m_IsUpdateTurn) {
			// 폭탄 블록 카운트 갱신.
			PFXAnimation fxAnimation = null;
			// After a player swap, a non-null animation from UpdateBombCount means a bomb ran out;
			// once it has played the level fails.
			if(null != (fxAnimation = GSingletonMono<PBlockManager>.Inst.UpdateBombCount())) {
				while(fxAnimation.gameObject.activeInHierarchy) { yield return null; }
				m_eState = E_STATE.Failure;
			} else {
				// 블록 이동 체크.
				if(GSingletonMono<PBlockManager>.Inst.SetTurnMovingItem()) {
					GSingletonMono<GSoundManager>.Inst.Add("Sounds/Object (MovingWalk)");
				}
				m_IsCheckMoving = GSingletonMono<PBlockManager>.Inst.UpdateTurnMovingItem(m_listCheck);
				while(!GSingletonMono<PBlockManager>.Inst.IsEndMovingItem()) { yield return null; }
			}
		}
		if(m_eState != E_STATE.Failure) {
			// Missions done means Success before any move is spent or random skill runs.
			if(_IsCompleteMission()) {
				m_eState = E_STATE.Success;
			} else {
				GSingletonMono<PRandomSkillManager>.Inst.OnMatched();
				while(GSingletonMono<PRandomSkillManager>.Inst.wait) { yield return null; }
				while(GSingletonMono<PBlockManager>.Inst.IsSlotWait()) { yield return null; }

				// 턴이 변경될 경우만 제한수 갱신.
				if(true == m_IsUpdateTurn) {
					// 좀비 블록 갱신.
					if(GSingletonMono<PBlockManager>.Inst.ProcessTurn(m_listCheck)) {
						m_IsCheckMoving = true;
					}

					while(!GSingletonMono<PBlockManager>.Inst.IsEndMovingItem()) { yield return null; }
					while(GSingletonMono<PBlockManager>.Inst.IsSlotWait()) { yield return null; }

					// Spent only after turn objects settle; reaching 0 only sets m_IsFailure,
					// since the board may still need resolving.
					moveLimit--;
						if(0 >= moveLimit) {
							m_IsFailure = true;
						}
				}

				// More queued slots or pending movement go back through BlockCheck; m_IsUpdateTurn
				// is cleared below, so no further move is spent and m_IsFailure waits for the
				// final pass.
				if(nCheckCount != m_listCheck.Count || true == m_IsCheckMoving) {
					// 턴 변경시 씨앗/뿌리 체크 왔수다.
					m_eState = E_STATE.BlockCheck;
				} else if(m_IsFailure) {// 새로운 버전.
					m_eState = E_STATE.Failure;
					m_IsFailure = false;
				} else {
					m_eState = E_STATE.Idle;
				}
			}
			// Keeps routing passes back to Success while leftover specials are being detonated.
			if(true == success) { m_eState = E_STATE.Success; }
		}
		// Cleared so the resolve passes that follow a move do not spend more moves.
		m_IsUpdateTurn = false;
		_NextState();
	}
	private IEnumerator OnSuccessState()
	{
		// On first entry with moves left, each remaining move turns a random normal item into a
		// special through a bonus effect and decrements moveLimit, with the delay shrinking by
		// BONUS_CHANGE_DEC_DELAY down to BONUS_CHANGE_MIN_DELAY. While m_listSuccess then holds
		// slots, one random slot goes through BlockDelete with success set and returns here via
		// ClearCheck; when the list is empty on entry, the level-clear path runs.
		GSingletonMono<PBlockManager>.Inst.GetSpecialAllItem(m_listSuccess);
		if(0 < moveLimit) {
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Fx-Bonus");
			GSingletonMono<PUIManager>.Inst.uiPopupBonus.gameObject.SetActive(true);
			while(GSingletonMono<PUIManager>.Inst.uiPopupBonus.gameObject.activeSelf) { yield return null; }

			List<PFXAnimation> listFx = new List<PFXAnimation>();
			float fDelay = PConfig.BONUS_CHANGE_INIT_DELAY;

			for(int i = moveLimit; i > 0; i--)
            {
				yield return new WaitForSeconds(fDelay);

				PBlockItem item = GSingletonMono<PBlockManager>.Inst.GetRandomItemNormal(true);
				// Stops early when no normal item is left, leaving the unconverted moves in
				// moveLimit.
				if(null == item) { break; }
				// The bonus type is an int from Special_Horz up to but not including
				// Special_Unicorn, since Random.Range with ints excludes its upper bound.
				listFx.Add(PFXAnimation.Create("Prefabs/Fx/Bonus/Fx BonusBlock Show", item.slot.tmCache, item.slot, Random.Range((int)PMapData.E_TYPE.Special_Horz, (int)PMapData.E_TYPE.Special_Unicorn)));
				m_listSuccess.Add(item.slot);
				GSingletonMono<GSoundManager>.Inst.Add("Sounds/Pet (BonusBlock Show)");
				moveLimit--;
				fDelay -= PConfig.BONUS_CHANGE_DEC_DELAY;
				fDelay = Mathf.Max(fDelay, PConfig.BONUS_CHANGE_MIN_DELAY);
			}

			while(0 < listFx.Count) {
				if(false == listFx[0].gameObject.activeInHierarchy) { listFx.RemoveAt(0); continue; }
				yield return null;
			}
        }

		if(0 == m_listSuccess.Count)
        {
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Level Clear");
			int nStageID = GSingletonMono<PWorldMapManager>.Inst.GetStageID(GSingletonMono<PWorldMapManager>.Inst.playStageIndex);
			// The grade is computed from the final score together with the map header's score and
			// step values.
			int nGrade = PUserManager.GetGrade(score, GSingletonMono<PBlockManager>.Inst.map.header.score, GSingletonMono<PBlockManager>.Inst.map.header.step);
            // Event stages skip the level-clear popup: they grant a heart unless
            // HeratEvent.OnHeart is set, mark the matching strawberry entry as cleared and load
            // another scene directly.
            if(GSingletonMono<PGameEventManager>.Inst.CheckStrawBerryLevel == false)
            { 
				GSingletonMono<PUIManager>.Inst.uiPopupLevelClear.Init(nStageID, score, nGrade);
			}
            else
			{
                if (GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart == false)
                    GSingletonMono<PUserManager>.Inst.Heart++;

                for(int i=0;i< GSingletonMono<PGameEventManager>.Inst.StrawberryClearList.Length;i++)
                {
                    if (GSingletonMono<PWorldMapManager>.Inst.eventStageIndex ==GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[i].Name)
                    {
                        GSingletonMono<PGameEventManager>.Inst.StrawberryClearList[i].IsClearStrawberry = 1;
                        
                    }
                }
                GSingletonMono<PUserManager>.Inst.StageFailed = false;
                SceneManager.LoadScene("Admob");
				}
		} else {
			// Each pass detonates one random remaining special; m_IsUpdateTurn stays false, so
			// ClearCheck spends no move.
			int nSel = Random.Range(0, m_listSuccess.Count);
			m_listMatch.Add(m_listSuccess[nSel]);
			m_IsUpdateTurn = false;
			success = true;
			m_eState = E_STATE.BlockDelete;
			_NextState();
		}
	}
	private IEnumerator OnFailureState()
	{
		// The out-of-moves popup appears only when moves are exactly 0, not when a bomb ran out or
		// no move was left with moves remaining.
		if(0 == moveLimit)
        {
			GSingletonMono<PUIManager>.Inst.uiPopupOutOfMoves.gameObject.SetActive(true);
			while(GSingletonMono<PUIManager>.Inst.uiPopupOutOfMoves.gameObject.activeSelf) { yield return null; }
		}

		// Checked after the popup closes: if the state was set to Idle meanwhile, play resumes
		// from Idle instead of showing the level-fail popup.
		if(state != E_STATE.Idle) {
			GSingletonMono<PUIManager>.Inst.uiPopupLevelFail.Show();
			while(GSingletonMono<PUIManager>.Inst.uiPopupLevelFail.gameObject.activeSelf) { yield return null; }
		} else {
			_NextState();
		}
	}
	private IEnumerator OnUseItemState() {
		// Read before the switch, so for Unicorn it is the item's value before conversion and
		// selects the items the unicorn clears. m_IsUpdateTurn is not set in this state, so a
		// booster costs no move.
		int nValue = GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect.item.value;
		switch(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.type) {
		case PItemManager.E_TYPE.PetDelete: // 특정 블록 제거.
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Booster-0 (Helly)");
			// The slot is queued before the effect runs so the moving pass after it includes the
			// slot.
			m_listCheck.Add(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect);
			PFXBoosterPetDelete fxPetDelete = PFXBoosterPetDelete.Create(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect);
			while(fxPetDelete.gameObject.activeSelf) { yield return null; }
			m_eState = E_STATE.BlockMoving;
			break;

		case PItemManager.E_TYPE.ChangePos: // 블록 위치 변경.
			GSingletonMono<GSoundManager>.Inst.Add("Sounds/Booster-1 (Switch)");
			yield return new WaitForSeconds(PConfig.BOOSTER_CHANGE_FX_DELAY);

			GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect.fxWarp = false;
			GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotChange.fxWarp = false;
			m_listCheck.Add(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect);
			m_listCheck.Add(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotChange);
			PFXBoosterChangePos fxSelect = PFXBoosterChangePos.Create(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect, GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotChange);
			PFXBoosterChangePos fxChange = PFXBoosterChangePos.Create(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotChange, GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect);
			while(fxSelect.gameObject.activeSelf || fxChange.gameObject.activeSelf) { yield return null; }
			m_eState = E_STATE.BlockMoving;
			break;

		case PItemManager.E_TYPE.Cross: // 십자 블록.
			// Row and column sweeps run from the same slot; the first collects the source slot,
			// and both are registered so BlockDelete waits for both.
			_StartCoroutineSpecialBlock(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect, nValue, PBlockItem.E_SPECIAL.Horz, false);
			_StartCoroutineSpecialBlock(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect, nValue, PBlockItem.E_SPECIAL.Vert, false);
			m_eState = E_STATE.BlockDelete;
			break;

		case PItemManager.E_TYPE.Bomb: // 폭탄 블록.
			_StartCoroutineSpecialBlock(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect, nValue, PBlockItem.E_SPECIAL.Bomb, false);
			m_eState = E_STATE.BlockDelete;
			break;

		case PItemManager.E_TYPE.Unicorn: // 유니콘 블록.
			GSingletonMono<PBlockManager>.Inst.ChangeItem(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect.item, PMapData.E_TYPE.Special_Unicorn);
			_StartCoroutineSpecialBlock(GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect, nValue, PBlockItem.E_SPECIAL.Unicorn, false);
			// Cleared so DeleteSpcialBlock ignores the converted unicorn while its own coroutine
			// runs.
			GSingletonMono<PUIManager>.Inst.uiPopupBoosterChoice.slotSelect.item.enableSpecialDelete = false;
			m_eState = E_STATE.BlockDelete;
			break;
		}
		yield return null;

		_NextState();
	}
	private void _NextState() {
		// Looks up the private instance method named On<state>State by reflection and starts the
		// IEnumerator it returns. Each state coroutine calls this after setting m_eState, so
		// states run one after another; a path that does not call it, such as the level-fail popup
		// or level clear, ends the loop until Init.
		string strFunction = "On" + m_eState + "State";
		System.Reflection.MethodInfo function = GetType().GetMethod(strFunction, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		StartCoroutine((IEnumerator)function.Invoke(this, null));
	}
}
