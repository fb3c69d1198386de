using UnityEngine;

/// <summary>
/// World-map popup for a locked stage: it unlocks for PConfig.UNLOCK_STAGE_BERRY berries (too few
/// opens the not-enough-berry notice). An unlocked stage counts as cleared, so the next stage opens
/// and the map plays the release as after a first clear.
/// </summary>
public class PUIPopupLevelLocked : PUIBase
{
	public UILabel	lbBerry;

	private int		m_nStageID;

	public override void OnEnable ()
	{
		base.OnEnable ();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}

	public void Init(int nStageID)
	{
		gameObject.SetActive(true);
		m_nStageID = nStageID;

		lbBerry.text = PConfig.UNLOCK_STAGE_BERRY.ToString();
	}

	public void OnUnlock()
	{
		if (GSingletonMono<PUserManager>.Inst.Berry < PConfig.UNLOCK_STAGE_BERRY)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughBerry.gameObject.SetActive(true);
			return;
		}

		GSingletonMono<PUserManager>.Inst.Berry -= PConfig.UNLOCK_STAGE_BERRY;
		gameObject.SetActive(false);

		// 잠긴 스테이지는 새 스테이지일 때만 열린다 (PUIStage.OnClickStage).
		PWorldMapManager mgr = GSingletonMono<PWorldMapManager>.Inst;
		mgr.UpdateStageClearGrade(m_nStageID, 1);
		mgr.AddStageClearCount(m_nStageID);
		mgr.playStageIndex = mgr.nowStageIndex;
		mgr.nowStageIndex++;
		mgr.nextPopup = true;
		mgr.Init();
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
