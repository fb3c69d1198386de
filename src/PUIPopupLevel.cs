using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// World-map level popup: the stage's number, its target score (from the level data), its best
/// grade and, on a reward stage, the prize of the RewardLevel table. Play spends a heart (none
/// during the heart event; with no hearts the heart shop opens and play follows through its
/// callback) and starts scene Level with the stage.
/// </summary>
public class PUIPopupLevel : PUIBase
{
	public UILabel		lbLevel;
	public GameObject[]	goGrade;		///< 별 (등급 수만큼 켜짐)
	public GameObject	goReward;		///< 보상 스테이지의 보상 (아이콘)
	public UILabel		lbRewardCount;
	public UILabel		lbTarget;		///< 목표 점수 (레벨 데이터)

	private int			m_nStageIndex;
	private GameObject	m_goIcon;

	public override void OnEnable ()
	{
		base.OnEnable ();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);

		if (null != m_goIcon)
		{
			GSingletonMono<GPoolManager>.Inst.Delete(m_goIcon);
			m_goIcon = null;
		}
	}

	public void Init(int nStageID, int nStageIndex, bool IsReward)
	{
		gameObject.SetActive(true);
		m_nStageIndex = nStageIndex;

		lbLevel.text = string.Format(Localization.Get("PopLevel_lv"), nStageID);
		PMapData map = PMapData.Load(Resources.Load<TextAsset>("Level/" + nStageID).text);
		lbTarget.text = string.Format(Localization.Get("PopLevel_target"), map.header.score.ToString("N0"));

		int nGrade = GSingletonMono<PWorldMapManager>.Inst.GetStageClearGrade(nStageID);
		for (int i = 0; i < goGrade.Length; ++i)
			goGrade[i].SetActive(i < nGrade);

		int nCount = 0;
		PItemManager.E_TYPE type = PItemManager.E_TYPE.Total;
		if (IsReward)
			nCount = GSingletonMono<PWorldMapManager>.Inst.worldMapData.GetReward(nStageID, out type);

		goReward.SetActive(0 < nCount);
		lbRewardCount.text = 0 < nCount ? "x" + nCount : string.Empty;
		if (0 < nCount)
			m_goIcon = PItemManager.MakeBoosterIcon(type, goReward.transform);
	}

	public void OnPlay()
	{
		if (GSingletonMono<PUserManager>.Inst.Heart <= 0)
		{
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupHeartShop.gameObject.SetActive(true);
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupHeartShop.Init(ChangeLevelScene);
			return;
		}

		ChangeLevelScene();
	}

	void ChangeLevelScene()
	{
		// 하트 이벤트 중에는 하트를 쓰지 않는다.
		if (!GSingletonMono<PGameEventManager>.Inst.HeratEvent.OnHeart)
			GSingletonMono<PUserManager>.Inst.Heart--;

		GSingletonMono<PWorldMapManager>.Inst.playStageIndex = m_nStageIndex;
		GSingletonMono<PGameEventManager>.Inst.CheckStrawBerryLevel = false;
		SceneManager.LoadScene("Level");
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
