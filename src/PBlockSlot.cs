using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 블록 슬롯: a board cell at (x, y), y counted from the top row. It holds at most one piece (item);
/// wait counts the effects still flying to it.
/// </summary>
public class PBlockSlot : MonoBehaviour {
	public int x { get; set; }
	public int y { get; set; }
	public Transform tmCache { get; set; }
	public PBlockItem item { get; set; }
	public int wait { get; set; }
	public bool fxWarp { get; set; }	// 부스터 선택 표시.

	public static PBlockSlot Create(Transform tmParent, int x, int y, Vector3 vPos) {
		GameObject go = Instantiate(Resources.Load("Prefabs/Puzzle/Slot")) as GameObject;
		go.name = string.Format("Slot {0}-{1}", x, y);
		PBlockSlot slot = go.GetComponent<PBlockSlot>();
		slot.tmCache = go.transform;
		slot.tmCache.parent = tmParent;
		slot.tmCache.localPosition = vPos;
		slot.tmCache.localScale = Vector3.one;
		slot.x = x;
		slot.y = y;
		return slot;
	}

	/// <summary>
	/// Deletes or hits the piece; true when it starts its match animation. A rocket, bomb or unicorn
	/// not yet fired fires (and goes with its own effect); an arrow pet runs across its row; any other
	/// pet counts for its mission, hits the slots next to it and plays its match animation. Obstacles
	/// take the hit whether it comes from the slot or from a match next to it (IsNear, which pets
	/// ignore): a zombie loses a hit, a seed bottle sows seeds, a virus bottle infects a pet next to
	/// it that stays on the board (OnVirusBottle), and seeds, infected pets and moving objects are
	/// cleared; carrots and vaccines only leave at the bottom. IsDirect takes the piece off at once.
	/// </summary>
	public bool DeleteItem(int nValue, bool IsDirect = false, bool IsNear = false) {
		if(null == item || true == item.aniMatch) { return false; }
		if(true == IsDirect) { item.Remove(); return false; }
		switch(item.mapType) {
		case PMapData.E_TYPE.CARROT:
		case PMapData.E_TYPE.VACCINE:
			return false;
		case PMapData.E_TYPE.SEED_BOTTLE:
			GSingletonMono<PPlayManager>.Inst.AddSeedBottle(this);
			return false;
		case PMapData.E_TYPE.VIRUS_BOTTLE:
			StartCoroutine(OnVirusBottle());
			return false;
		case PMapData.E_TYPE.ZOMBIE:
			item.count--;
			PUIDamageCount.Create(tmCache, 1);
			if(0 < item.count) { return false; }
			return _Clear(EMission.Zombie, PConfig.FX_ZOMBIE_DELETE_TIME);
		case PMapData.E_TYPE.SEED:		return _Clear(EMission.Seed, 0f);
		case PMapData.E_TYPE.VIRUS:		return _Clear(EMission.Virus, PConfig.FX_VIRUS_DELETE_TIME);
		case PMapData.E_TYPE.MOVING:	return _Clear(EMission.None, 0f);
		}
		if(true == IsNear) { return false; }
		if(PBlockItem.E_TYPE.Special == item.type && true == item.enableSpecialDelete) {
			GSingletonMono<PPlayManager>.Inst.DeleteSpcialBlock(this, nValue, item.special, false);
			return false;
		}
		GSingletonMono<PPlayManager>.Inst.DeleteNearBlock(x - 1, y);
		GSingletonMono<PPlayManager>.Inst.DeleteNearBlock(x + 1, y);
		GSingletonMono<PPlayManager>.Inst.DeleteNearBlock(x, y - 1);
		GSingletonMono<PPlayManager>.Inst.DeleteNearBlock(x, y + 1);
		if(PMapData.E_TYPE.ARROW == item.mapType) {
			GSingletonMono<PPlayManager>.Inst.UpdateMission((EMission)item.value);
			PBlockItem arrow = item;
			arrow.slot = null;
			item = null;
			GSingletonMono<PPlayManager>.Inst.AddArrowPet(this);
			StartCoroutine(OnArrow(arrow));
			return false;
		}
		if(PMapData.E_TYPE.BOMB == item.mapType) { return _Clear(EMission.Bomb, 0f); }
		return _Clear((PBlockItem.E_SPECIAL.Unicorn != item.special) ? (EMission)item.value : EMission.None, 0f);
	}
	private bool _Clear(EMission eMission, float fTime) {
		if(EMission.None != eMission) { GSingletonMono<PPlayManager>.Inst.UpdateMission(eMission); }
		item.Match(fTime);
		return true;
	}

	/// <summary>
	/// 바이러스 물병: infects a pet next to it once the step that hit it has deleted its pieces, so the
	/// pet it picks is one that stays on the board.
	/// </summary>
	private IEnumerator OnVirusBottle() {
		while(PPlayManager.E_STATE.BlockDelete == GSingletonMono<PPlayManager>.Inst.state || PPlayManager.E_STATE.UseItem == GSingletonMono<PPlayManager>.Inst.state) { yield return null; }
		List<PBlockSlot> listSlot = GSingletonMono<PBlockManager>.Inst.FindSeedEnableSlot(x, y);
		if(0 < listSlot.Count) { PFXAnimation.Create("Prefabs/Fx/Block/Virus/Fx-Virus", tmCache, listSlot[0], (int)PMapData.E_TYPE.VIRUS); }
	}

	/// <summary>
	/// 화살표 펫: after PConfig.ARROW_DELAY the arrow runs across its row, a cell every
	/// PConfig.ARROW_MOVING_SPEED seconds, deleting what it passes; the slot it left is then refilled.
	/// </summary>
	private IEnumerator OnArrow(PBlockItem arrow) {
		yield return new WaitForSeconds(PConfig.ARROW_DELAY);
		for(int i = 0; i < GSingletonMono<PBlockManager>.Inst.map.width; i++) {
			PBlockSlot slot = GSingletonMono<PBlockManager>.Inst.FindSlot(i, y);
			if(null == slot || this == slot) { continue; }
			yield return new WaitForSeconds(PConfig.ARROW_MOVING_SPEED);
			slot.DeleteItem(arrow.value);
		}
		arrow.Remove();
		GSingletonMono<PPlayManager>.Inst.RemoveArrowPet(this);
	}

	/// <summary>
	/// Takes off a carrot or vaccine that has reached the bottom of its column, counting it for its
	/// mission; true when one did.
	/// </summary>
	public bool DeleteArrive() {
		if(null == item || true == item.aniMatch || (PMapData.E_TYPE.CARROT != item.mapType && PMapData.E_TYPE.VACCINE != item.mapType)) { return false; }
		for(int yy = y + 1; yy < GSingletonMono<PBlockManager>.Inst.map.height; yy++) {
			if(null != GSingletonMono<PBlockManager>.Inst.FindSlot(x, yy)) { return false; }
		}
		return _Clear((PMapData.E_TYPE.CARROT == item.mapType) ? EMission.Carrot : EMission.Vaccine, 0f);
	}

	/// <summary>
	/// Swaps the pieces of two slots; the pieces then move to their new slots.
	/// </summary>
	public static void Swap(PBlockSlot slotA, PBlockSlot slotB) {
		PBlockItem item = slotA.item;
		slotA.item = slotB.item;
		slotB.item = item;
		if(null != slotA.item) { slotA.item.slot = slotA; }
		if(null != slotB.item) { slotB.item.slot = slotB; }
	}

	public void EndMovingItem() {
		if(null == item) { return; }
		item.swiching = false;
		item.transform.localPosition = tmCache.localPosition;
	}

	public void DeleteItemPool() {
		if(null == item) { return; }
		item.Remove();
	}
}
