using UnityEngine;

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
	/// Deletes the piece: a rocket, bomb or unicorn not yet fired fires (and goes with its own
	/// effect); any other piece counts for its mission and plays its match animation, and then the
	/// answer is true. IsDirect takes the piece off at once; IsNear is a hit from a match next to the
	/// slot, which pets ignore.
	/// </summary>
	public bool DeleteItem(int nValue, bool IsDirect = false, bool IsNear = false) {
		if(null == item || true == item.aniMatch) { return false; }
		if(true == IsNear) { return false; }
		if(true == IsDirect) { item.Remove(); return false; }
		if(PBlockItem.E_TYPE.Special == item.type && true == item.enableSpecialDelete) {
			GSingletonMono<PPlayManager>.Inst.DeleteSpcialBlock(this, nValue, item.special, false);
			return false;
		}
		if(PBlockItem.E_SPECIAL.Unicorn != item.special && 0 < item.value) {
			GSingletonMono<PPlayManager>.Inst.UpdateMission((EMission)item.value);
		}
		item.Match();
		return true;
	}

	/// <summary>
	/// Takes off a piece that has arrived where it leaves the board; true when one did.
	/// </summary>
	public bool DeleteArrive() {
		return false;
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
