using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 블록 관리자: the match-3 board of a level. Init reads the level's data file (Resources/Level/<stage
/// ID or event level name>) and lays out its slots; the pieces move, match, fall and refill as
/// PPlayManager's states ask.
/// </summary>
public class PBlockManager : GSingletonMono<PBlockManager> {
	private const string PATH_LEVEL = "Level/";
	private const int RESET_TRY = 100;

	public PMapData map { get; set; }
	public PBlockSlot[] slots { get; set; }

	private Transform m_tmBoard;
	private List<PBlockSlot> m_listTurnMoving = new List<PBlockSlot>();


	//==========================================================
	// FUNCTION ( API )
	//==========================================================
	public void Init(int stageID) {
		Init(stageID.ToString());
	}
	public void Init(string levelName) {
		map = PMapData.Load(Resources.Load<TextAsset>(PATH_LEVEL + levelName).text);
		Reset();
	}

	/// <summary>
	/// Lays the board out again as the level data gives it.
	/// </summary>
	public void Reset() {
		if(null != m_tmBoard) { Destroy(m_tmBoard.gameObject); }
		m_tmBoard = new GameObject("Panel (Puzzle)").transform;
		Vector3 vSlotPos = PConfig.POS_SLOT_PANEL_6;
		switch(map.width) {
		case 6: vSlotPos = PConfig.POS_SLOT_PANEL_6; m_tmBoard.localScale = PConfig.SCALE_PANEL_6; break;
		case 7: vSlotPos = PConfig.POS_SLOT_PANEL_7; m_tmBoard.localScale = PConfig.SCALE_PANEL_7; break;
		case 8: vSlotPos = PConfig.POS_SLOT_PANEL_8; m_tmBoard.localScale = PConfig.SCALE_PANEL_8; break;
		case 9: vSlotPos = PConfig.POS_SLOT_PANEL_9; m_tmBoard.localScale = PConfig.SCALE_PANEL_9; break;
		}

		slots = new PBlockSlot[map.width * map.height];
		for(int y = 0; y < map.height; y++) {
			for(int x = 0; x < map.width; x++) {
				string strCell = map.cells[y][x];
				if("x" == strCell) { continue; }
				PBlockSlot slot = PBlockSlot.Create(m_tmBoard, x, y, vSlotPos + new Vector3(x * PConfig.BLOCK_WIDTH, -y * PConfig.BLOCK_HEIGHT));
				slots[y * map.width + x] = slot;
				_CreateCellItem(slot, strCell);
			}
		}
	}
	private void _CreateCellItem(PBlockSlot slot, string strCell) {
		PMapData.E_TYPE eType = PMapData.E_TYPE.PET;
		int nValue = 0;
		int nCount = 1;
		switch(strCell[0]) {
		case '.': return;
		case 'H': eType = PMapData.E_TYPE.Special_Horz; nValue = int.Parse(strCell.Substring(1)); break;
		case 'V': eType = PMapData.E_TYPE.Special_Vert; nValue = int.Parse(strCell.Substring(1)); break;
		case 'B': eType = PMapData.E_TYPE.Special_Bomb; nValue = int.Parse(strCell.Substring(1)); break;
		case 'U': eType = PMapData.E_TYPE.Special_Unicorn; nValue = int.Parse(strCell.Substring(1)); break;
		case 'C': eType = PMapData.E_TYPE.CARROT; break;
		case 'I': eType = PMapData.E_TYPE.VACCINE; break;
		case 'S': eType = PMapData.E_TYPE.SEED; break;
		case 'O': eType = PMapData.E_TYPE.SEED_BOTTLE; break;
		case 'Q': eType = PMapData.E_TYPE.VIRUS_BOTTLE; break;
		case 'M': eType = PMapData.E_TYPE.MOVING; break;
		case 'Z': eType = PMapData.E_TYPE.ZOMBIE; nCount = int.Parse(strCell.Substring(1)); break;
		case 'T': eType = PMapData.E_TYPE.BOMB; nCount = int.Parse(strCell.Substring(1)); nValue = Random.Range(0, map.petCount) + 1; break;
		case 'A': eType = PMapData.E_TYPE.ARROW; nValue = Random.Range(0, map.petCount) + 1; break;
		case 'D': eType = PMapData.E_TYPE.VIRUS; nValue = Random.Range(0, map.petCount) + 1; break;
		default: nValue = int.Parse(strCell); break;
		}
		PBlockItem.Create(slot, eType, Vector3.zero, nValue).count = nCount;
	}

	public PBlockSlot FindSlot(int x, int y) {
		if(null == slots || 0 > x || 0 > y || map.width <= x || map.height <= y) { return null; }
		return slots[y * map.width + x];
	}

	/// <summary>
	/// The neighbour to swap with, when both pieces can move.
	/// </summary>
	public PBlockSlot GetEnableSwapItem(int x, int y, int nIndexX, int nIndexY) {
		PBlockSlot slot = FindSlot(x, y);
		PBlockSlot slotDrag = FindSlot(nIndexX, nIndexY);
		if(null == slot || null == slotDrag || false == _IsSwapable(slot.item) || false == _IsSwapable(slotDrag.item)) { return null; }
		return slotDrag;
	}
	private bool _IsSwapable(PBlockItem item) {
		return null != item && item.swapable;
	}

	public bool IsSlotWait() {
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && 0 < slots[i].wait) { return true; }
		}
		return false;
	}

	/// <summary>
	/// The slots holding a normal pet of that colour; IsExceptWait leaves out those an effect is
	/// already flying to.
	/// </summary>
	public List<PBlockSlot> GetSameNormalItem(int nValue, bool IsExceptWait) {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		for(int i = 0; i < slots.Length; i++) {
			if(false == _IsNormalPet(slots[i]) || nValue != slots[i].item.value) { continue; }
			if(true == IsExceptWait && 0 < slots[i].wait) { continue; }
			listSlot.Add(slots[i]);
		}
		return listSlot;
	}
	private bool _IsNormalPet(PBlockSlot slot) {
		return null != slot && null != slot.item && false == slot.item.aniMatch && PMapData.E_TYPE.PET == slot.item.mapType;
	}

	public bool IsInMonsterBlock() {
		return 0 < _FindItems(PMapData.E_TYPE.ZOMBIE).Count;
	}
	private List<PBlockSlot> _FindItems(PMapData.E_TYPE eType) {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && null != slots[i].item && false == slots[i].item.aniMatch && eType == slots[i].item.mapType) { listSlot.Add(slots[i]); }
		}
		return listSlot;
	}

	/// <summary>
	/// Up to nCount random pets twinkle while the board waits for the player.
	/// </summary>
	public void IdleBlockTwinkle(int nCount) {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		for(int i = 0; i < slots.Length; i++) {
			if(true == _IsNormalPet(slots[i])) { listSlot.Add(slots[i]); }
		}
		for(int i = 0; i < nCount && 0 < listSlot.Count; i++) {
			int nSel = Random.Range(0, listSlot.Count);
			listSlot[nSel].item.motion = PBlockItem.E_MOTION.Twinkle;
			listSlot.RemoveAt(nSel);
		}
	}

	/// <summary>
	/// Every possible move: the two slots to swap, then the slots it would match.
	/// </summary>
	public List<List<PBlockSlot>> SearchHint() {
		List<List<PBlockSlot>> listHints = new List<List<PBlockSlot>>();
		for(int i = 0; i < slots.Length; i++) {
			if(null == slots[i]) { continue; }
			for(int nDir = 0; nDir < 2; nDir++) {
				PBlockSlot slot = slots[i];
				PBlockSlot slotDrag = GetEnableSwapItem(slot.x, slot.y, slot.x + 1 - nDir, slot.y + nDir);
				if(null == slotDrag) { continue; }
				List<PBlockSlot> listHint = new List<PBlockSlot>() { slot, slotDrag };
				bool IsSpecial = (PBlockItem.E_TYPE.Special == slot.item.type && PBlockItem.E_TYPE.Special == slotDrag.item.type)
					|| (PBlockItem.E_SPECIAL.Unicorn == slot.item.special && PMapData.E_TYPE.PET == slotDrag.item.mapType)
					|| (PBlockItem.E_SPECIAL.Unicorn == slotDrag.item.special && PMapData.E_TYPE.PET == slot.item.mapType);
				PBlockSlot.Swap(slot, slotDrag);
				_AddMatchLine(slot, listHint);
				_AddMatchLine(slotDrag, listHint);
				PBlockSlot.Swap(slot, slotDrag);
				if(true == IsSpecial || 2 < listHint.Count) { listHints.Add(listHint); }
			}
		}
		return listHints;
	}

	/// <summary>
	/// True when the pets on the board could be shuffled into a move: some colour has three.
	/// </summary>
	public bool IsEnableResetAllItem() {
		int[] arrCount = new int[map.petCount + 1];
		for(int i = 0; i < slots.Length; i++) {
			if(true == _IsNormalPet(slots[i]) && slots[i].item.value < arrCount.Length && 3 <= ++arrCount[slots[i].item.value]) { return true; }
		}
		return false;
	}

	/// <summary>
	/// Shuffles the pets over their slots until the board has a move and no match, and moves them
	/// there.
	/// </summary>
	public void ResetAllItem() {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		List<PBlockItem> listItem = new List<PBlockItem>();
		for(int i = 0; i < slots.Length; i++) {
			if(false == _IsNormalPet(slots[i])) { continue; }
			listSlot.Add(slots[i]);
			listItem.Add(slots[i].item);
		}
		for(int nTry = 0; nTry < RESET_TRY; nTry++) {
			for(int i = listItem.Count - 1; i > 0; i--) {
				int nSel = Random.Range(0, i + 1);
				PBlockItem item = listItem[i];
				listItem[i] = listItem[nSel];
				listItem[nSel] = item;
			}
			for(int i = 0; i < listSlot.Count; i++) { listSlot[i].item = listItem[i]; }
			if(false == _IsAnyMatch() && 0 < SearchHint().Count) { break; }
		}
		for(int i = 0; i < listSlot.Count; i++) {
			listItem[i].slot = listSlot[i];
			listItem[i].targetPos = listSlot[i].tmCache.localPosition;
		}
	}
	private bool _IsAnyMatch() {
		List<PBlockSlot> listMatch = new List<PBlockSlot>();
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i]) { _AddMatchLine(slots[i], listMatch); }
		}
		return 0 < listMatch.Count;
	}

	/// <summary>
	/// Fills every empty slot with a random pet that makes no match with the pets left of and above
	/// it.
	/// </summary>
	public void MakeRandomItem() {
		for(int i = 0; i < slots.Length; i++) {
			if(null == slots[i] || null != slots[i].item) { continue; }
			PBlockSlot slot = slots[i];
			int nValue = 0;
			for(int nTry = 0; nTry < RESET_TRY; nTry++) {
				nValue = Random.Range(0, map.petCount) + 1;
				if(false == _IsSameValue(slot.x - 1, slot.y, slot.x - 2, slot.y, nValue) && false == _IsSameValue(slot.x, slot.y - 1, slot.x, slot.y - 2, nValue)) { break; }
			}
			PBlockItem.Create(slot, PMapData.E_TYPE.PET, Vector3.zero, nValue);
		}
	}
	private bool _IsSameValue(int x1, int y1, int x2, int y2, int nValue) {
		PBlockSlot slot1 = FindSlot(x1, y1);
		PBlockSlot slot2 = FindSlot(x2, y2);
		return _IsMatchable(slot1) && _IsMatchable(slot2) && nValue == slot1.item.value && nValue == slot2.item.value;
	}

	/// <summary>
	/// The match through (x, y): the slots of three or more in a row and of the rows crossing them,
	/// added to listMatch (nMatchingCount of them new), and the special they make: five in a row a
	/// unicorn, a row crossing a column a bomb, four in a row a rocket along that row.
	/// </summary>
	public PBlockItem.E_SPECIAL SearchSameItem(int x, int y, List<PBlockSlot> listMatch, out int nMatchingCount) {
		nMatchingCount = 0;
		PBlockSlot slot = FindSlot(x, y);
		if(false == _IsMatchable(slot) || true == listMatch.Contains(slot)) { return PBlockItem.E_SPECIAL.Normal; }

		List<PBlockSlot> listHorz = _GetLine(slot, 1, 0);
		List<PBlockSlot> listVert = _GetLine(slot, 0, 1);
		List<PBlockSlot> listAll = new List<PBlockSlot>();
		bool IsCross = false;
		int nLongest = 0;
		for(int nDir = 0; nDir < 2; nDir++) {
			List<PBlockSlot> listLine = (0 == nDir) ? listHorz : listVert;
			if(3 > listLine.Count) { continue; }
			nLongest = Mathf.Max(nLongest, listLine.Count);
			_AddRange(listAll, listLine);
			for(int i = 0; i < listLine.Count; i++) {
				List<PBlockSlot> listCross = (0 == nDir) ? _GetLine(listLine[i], 0, 1) : _GetLine(listLine[i], 1, 0);
				if(3 > listCross.Count) { continue; }
				IsCross = true;
				nLongest = Mathf.Max(nLongest, listCross.Count);
				_AddRange(listAll, listCross);
			}
		}
		if(0 == listAll.Count) { return PBlockItem.E_SPECIAL.Normal; }

		for(int i = 0; i < listAll.Count; i++) {
			if(true == listMatch.Contains(listAll[i])) { continue; }
			listMatch.Add(listAll[i]);
			nMatchingCount++;
		}
		if(5 <= nLongest) { return PBlockItem.E_SPECIAL.Unicorn; }
		if(true == IsCross) { return PBlockItem.E_SPECIAL.Bomb; }
		if(4 == listHorz.Count) { return PBlockItem.E_SPECIAL.Horz; }
		if(4 == listVert.Count) { return PBlockItem.E_SPECIAL.Vert; }
		return PBlockItem.E_SPECIAL.Normal;
	}
	private void _AddRange(List<PBlockSlot> listTo, List<PBlockSlot> listFrom) {
		for(int i = 0; i < listFrom.Count; i++) {
			if(false == listTo.Contains(listFrom[i])) { listTo.Add(listFrom[i]); }
		}
	}
	private void _AddMatchLine(PBlockSlot slot, List<PBlockSlot> listMatch) {
		if(false == _IsMatchable(slot)) { return; }
		List<PBlockSlot> listHorz = _GetLine(slot, 1, 0);
		List<PBlockSlot> listVert = _GetLine(slot, 0, 1);
		if(3 <= listHorz.Count) { _AddRange(listMatch, listHorz); }
		if(3 <= listVert.Count) { _AddRange(listMatch, listVert); }
	}
	/// <summary>
	/// The run of pieces of the slot's colour through it, along (dx, dy).
	/// </summary>
	private List<PBlockSlot> _GetLine(PBlockSlot slot, int dx, int dy) {
		List<PBlockSlot> listLine = new List<PBlockSlot>() { slot };
		for(int nSign = -1; nSign <= 1; nSign += 2) {
			for(int i = 1; ; i++) {
				PBlockSlot slotNext = FindSlot(slot.x + dx * i * nSign, slot.y + dy * i * nSign);
				if(false == _IsMatchable(slotNext) || slot.item.value != slotNext.item.value) { break; }
				listLine.Add(slotNext);
			}
		}
		return listLine;
	}
	private bool _IsMatchable(PBlockSlot slot) {
		return null != slot && null != slot.item && slot.item.matchable;
	}

	/// <summary>
	/// The slots around (x, y) holding a normal pet, in random order.
	/// </summary>
	public List<PBlockSlot> FindSeedEnableSlot(int x, int y) {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		for(int yy = y - 1; yy <= y + 1; yy++) {
			for(int xx = x - 1; xx <= x + 1; xx++) {
				PBlockSlot slot = FindSlot(xx, yy);
				if(true == _IsNormalPet(slot) && 0 == slot.wait) { listSlot.Insert(Random.Range(0, listSlot.Count + 1), slot); }
			}
		}
		return listSlot;
	}

	public void ChangeItem(PBlockItem item, PMapData.E_TYPE eType, int nValue = 0) {
		if(null == item) { return; }
		item.Change(eType, (0 == nValue) ? item.value : nValue);
	}

	/// <summary>
	/// Lets the pieces fall into the empty slots below them (past cells with no slot and pieces that
	/// stay in place) and fills the columns from the top with new random pets; every slot that gets a
	/// piece is added to listCheck. Once all have landed, carrots and vaccines at the bottom leave.
	/// True while pieces are still matching or moving.
	/// </summary>
	public bool UpdateSlotMovingItem(List<PBlockSlot> listCheck) {
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && null != slots[i].item && true == slots[i].item.aniMatch) { return true; }
		}

		for(int x = 0; x < map.width; x++) {
			int nEmpty = 0;
			for(int y = map.height - 1; y >= 0; y--) {
				PBlockSlot slot = FindSlot(x, y);
				if(null == slot || null != slot.item) { continue; }
				PBlockSlot slotFrom = null;
				for(int yy = y - 1; yy >= 0 && null == slotFrom; yy--) {
					PBlockSlot slotUp = FindSlot(x, yy);
					if(null != slotUp && null != slotUp.item && false == slotUp.item.fixedPos) { slotFrom = slotUp; }
				}
				if(null == slotFrom) {
					nEmpty++;
					continue;
				}
				PBlockSlot.Swap(slot, slotFrom);
				slot.item.targetPos = slot.tmCache.localPosition;
				if(false == listCheck.Contains(slot)) { listCheck.Add(slot); }
			}
			// New pets come from above the top row, in the order they land.
			for(int y = 0, nMade = 0; y < map.height && nMade < nEmpty; y++) {
				PBlockSlot slot = FindSlot(x, y);
				if(null == slot || null != slot.item) { continue; }
				PBlockItem.Create(slot, PMapData.E_TYPE.PET, new Vector3(0f, nEmpty * PConfig.BLOCK_HEIGHT, 0f), Random.Range(0, map.petCount) + 1);
				nMade++;
				if(false == listCheck.Contains(slot)) { listCheck.Add(slot); }
			}
		}

		if(false == IsEndMovingItem()) { return true; }
		bool IsArrive = false;
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && true == slots[i].DeleteArrive()) { IsArrive = true; }
		}
		return IsArrive;
	}

	/// <summary>
	/// Counts every bomb down a turn; the explosion of the first that reaches zero, or null.
	/// </summary>
	public PFXAnimation UpdateBombCount() {
		PFXAnimation fxAnimation = null;
		List<PBlockSlot> listSlot = _FindItems(PMapData.E_TYPE.BOMB);
		for(int i = 0; i < listSlot.Count; i++) {
			listSlot[i].item.count--;
			if(0 >= listSlot[i].item.count && null == fxAnimation) {
				fxAnimation = PFXAnimation.Create("Prefabs/Fx/Block/Bomb/Fx-TimeBomb", listSlot[i].tmCache);
			}
		}
		return fxAnimation;
	}

	/// <summary>
	/// Picks the moving objects that walk this turn, each turning back where it can't go on; true when
	/// any will.
	/// </summary>
	public bool SetTurnMovingItem() {
		m_listTurnMoving = _FindItems(PMapData.E_TYPE.MOVING);
		for(int i = m_listTurnMoving.Count - 1; i >= 0; i--) {
			PBlockItem item = m_listTurnMoving[i].item;
			if(null == _GetMovingTarget(m_listTurnMoving[i])) { item.count = -item.count; }
			if(null == _GetMovingTarget(m_listTurnMoving[i])) { m_listTurnMoving.RemoveAt(i); }
		}
		return 0 < m_listTurnMoving.Count;
	}
	private PBlockSlot _GetMovingTarget(PBlockSlot slot) {
		PBlockSlot slotTarget = FindSlot(slot.x + slot.item.count, slot.y);
		return (null != slotTarget && true == _IsSwapable(slotTarget.item)) ? slotTarget : null;
	}

	/// <summary>
	/// Walks the picked moving objects a cell, trading places with the piece there; true when any
	/// did.
	/// </summary>
	public bool UpdateTurnMovingItem(List<PBlockSlot> listCheck) {
		bool IsMove = false;
		for(int i = 0; i < m_listTurnMoving.Count; i++) {
			PBlockSlot slotTarget = _GetMovingTarget(m_listTurnMoving[i]);
			if(null == slotTarget) { continue; }
			_SwapMove(m_listTurnMoving[i], slotTarget, listCheck);
			IsMove = true;
		}
		m_listTurnMoving.Clear();
		return IsMove;
	}
	private void _SwapMove(PBlockSlot slotA, PBlockSlot slotB, List<PBlockSlot> listCheck) {
		PBlockSlot.Swap(slotA, slotB);
		slotA.item.targetPos = slotA.tmCache.localPosition;
		slotB.item.targetPos = slotB.tmCache.localPosition;
		if(false == listCheck.Contains(slotA)) { listCheck.Add(slotA); }
		if(false == listCheck.Contains(slotB)) { listCheck.Add(slotB); }
	}

	public bool IsEndMovingItem() {
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && null != slots[i].item && true == slots[i].item.enabled) { return false; }
		}
		return true;
	}

	/// <summary>
	/// 좀비: each zombie (at most PConfig.MAX_CHANGE_ZOMBIE of them) takes the place of a random pet
	/// next to it; true when any did.
	/// </summary>
	public bool ProcessTurn(List<PBlockSlot> listCheck) {
		List<PBlockSlot> listZombie = _FindItems(PMapData.E_TYPE.ZOMBIE);
		int nChange = 0;
		for(int i = 0; i < listZombie.Count && nChange < PConfig.MAX_CHANGE_ZOMBIE; i++) {
			PBlockSlot slot = listZombie[i];
			List<PBlockSlot> listPet = new List<PBlockSlot>();
			foreach(PBlockSlot slotNear in new PBlockSlot[] { FindSlot(slot.x - 1, slot.y), FindSlot(slot.x + 1, slot.y), FindSlot(slot.x, slot.y - 1), FindSlot(slot.x, slot.y + 1) }) {
				if(true == _IsNormalPet(slotNear)) { listPet.Add(slotNear); }
			}
			if(0 == listPet.Count) { continue; }
			_SwapMove(slot, listPet[Random.Range(0, listPet.Count)], listCheck);
			nChange++;
		}
		return 0 < nChange;
	}

	/// <summary>
	/// Gathers the slots holding a special piece (the bonus round fires them).
	/// </summary>
	public void GetSpecialAllItem(List<PBlockSlot> listSlot) {
		listSlot.Clear();
		for(int i = 0; i < slots.Length; i++) {
			if(null != slots[i] && null != slots[i].item && PBlockItem.E_TYPE.Special == slots[i].item.type) { listSlot.Add(slots[i]); }
		}
	}

	/// <summary>
	/// A random normal pet; IsExceptWait leaves out those an effect is flying to.
	/// </summary>
	public PBlockItem GetRandomItemNormal(bool IsExceptWait) {
		List<PBlockSlot> listSlot = new List<PBlockSlot>();
		for(int i = 0; i < slots.Length; i++) {
			if(true == _IsNormalPet(slots[i]) && (false == IsExceptWait || 0 == slots[i].wait)) { listSlot.Add(slots[i]); }
		}
		if(0 == listSlot.Count) { return null; }
		return listSlot[Random.Range(0, listSlot.Count)].item;
	}
}
