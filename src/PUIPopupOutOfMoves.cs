using UnityEngine;

/// <summary>
/// Out of moves: offers PConfig.ADD_MOVE more moves for PConfig.ADD_MOVE_BERRY berries. Buying sets
/// play back to Idle, which resumes it; closing lets the level fail.
/// </summary>
public class PUIPopupOutOfMoves : PUIBase
{
    public UILabel lbDesc;

    public override void OnEnable()
    {
        base.OnEnable();
        lbDesc.text = string.Format(Localization.Get("PopLevel_outofmoves"), PConfig.ADD_MOVE, PConfig.ADD_MOVE_BERRY);
        PEscapeManager.Inst.Push(gameObject, "OnClose");
    }

    void OnDisable()
    {
        PEscapeManager.Inst.Pop(gameObject);
    }

    public void OnBuy()
    {
        if (PUserManager.Inst.Berry < PConfig.ADD_MOVE_BERRY)
        {
            PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.SetActive(true);
            return;
        }
        PUserManager.Inst.Berry -= PConfig.ADD_MOVE_BERRY;
        PPlayManager.Inst.moveLimit += PConfig.ADD_MOVE;
        PPlayManager.Inst.state = PPlayManager.E_STATE.Idle;
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
