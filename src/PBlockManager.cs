using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match-3 board. Declared with the members PPlayManager and the HUD use; the board itself
/// comes with the play issue.
/// </summary>
public class PBlockManager : GSingletonMono<PBlockManager>
{
    public PMapData map { get; set; }
    public PBlockSlot[] slots { get; set; }

    public void Init(int stageID) { throw new System.NotImplementedException("PBlockManager.Init"); }
    public void Init(string eventLevel) { throw new System.NotImplementedException("PBlockManager.Init"); }
    public void Reset() { throw new System.NotImplementedException("PBlockManager.Reset"); }
    public PBlockSlot FindSlot(int x, int y) { throw new System.NotImplementedException("PBlockManager.FindSlot"); }
    public PBlockSlot GetEnableSwapItem(int x, int y, int nIndexX, int nIndexY) { throw new System.NotImplementedException("PBlockManager.GetEnableSwapItem"); }
    public bool IsSlotWait() { throw new System.NotImplementedException("PBlockManager.IsSlotWait"); }
    public List<PBlockSlot> GetSameNormalItem(int nValue, bool p1) { throw new System.NotImplementedException("PBlockManager.GetSameNormalItem"); }
    public bool IsInMonsterBlock() { throw new System.NotImplementedException("PBlockManager.IsInMonsterBlock"); }
    public void IdleBlockTwinkle(int nValue) { throw new System.NotImplementedException("PBlockManager.IdleBlockTwinkle"); }
    public List<List<PBlockSlot>> SearchHint() { throw new System.NotImplementedException("PBlockManager.SearchHint"); }
    public bool IsEnableResetAllItem() { throw new System.NotImplementedException("PBlockManager.IsEnableResetAllItem"); }
    public void ResetAllItem() { throw new System.NotImplementedException("PBlockManager.ResetAllItem"); }
    public void MakeRandomItem() { throw new System.NotImplementedException("PBlockManager.MakeRandomItem"); }
    public PBlockItem.E_SPECIAL SearchSameItem(int x, int y, List<PBlockSlot> listMatch, out int nMatchingCount) { throw new System.NotImplementedException("PBlockManager.SearchSameItem"); }
    public List<PBlockSlot> FindSeedEnableSlot(int x, int y) { throw new System.NotImplementedException("PBlockManager.FindSeedEnableSlot"); }
    public void ChangeItem(PBlockItem item, PMapData.E_TYPE eType, int nValue = 0) { throw new System.NotImplementedException("PBlockManager.ChangeItem"); }
    public bool UpdateSlotMovingItem(List<PBlockSlot> listSlot) { throw new System.NotImplementedException("PBlockManager.UpdateSlotMovingItem"); }
    public PFXAnimation UpdateBombCount() { throw new System.NotImplementedException("PBlockManager.UpdateBombCount"); }
    public bool SetTurnMovingItem() { throw new System.NotImplementedException("PBlockManager.SetTurnMovingItem"); }
    public bool UpdateTurnMovingItem(List<PBlockSlot> listSlot) { throw new System.NotImplementedException("PBlockManager.UpdateTurnMovingItem"); }
    public bool IsEndMovingItem() { throw new System.NotImplementedException("PBlockManager.IsEndMovingItem"); }
    public bool ProcessTurn(List<PBlockSlot> listSlot) { throw new System.NotImplementedException("PBlockManager.ProcessTurn"); }
    public void GetSpecialAllItem(List<PBlockSlot> listSlot) { throw new System.NotImplementedException("PBlockManager.GetSpecialAllItem"); }
    public PBlockItem GetRandomItemNormal(bool p0) { throw new System.NotImplementedException("PBlockManager.GetRandomItemNormal"); }
}
