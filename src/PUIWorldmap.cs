using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Component on a world map prefab ('Prefabs/Worldmap/Map-<id>'): its scroll views, handed to the
/// scene's drag regions, and the stage nodes of world worldMapID, built from PWorldMapData as the
/// prefab held them. The navi stands on the newest open stage. After a first clear (nextPopup) the
/// cleared stage plays its clear, the navi walks on to the next stage, and the map offers the
/// stage's reward, then the next world or, after the last stage, the max-clear popup.
/// </summary>
public class PUIWorldmap : PUIBase
{
	public UIScrollView[] uiScrollViews;

	private List<PUIStage> m_listStage = new List<PUIStage>();
	private GameObject m_goNavi;
	private bool m_IsFirstClear;

	public override void Awake()
	{
		base.Awake();

		PWorldMapManager mgr = GSingletonMono<PWorldMapManager>.Inst;
		mgr.naviMoving = false;
		m_IsFirstClear = mgr.nextPopup && 1 == mgr.GetStageClearCount(mgr.GetStageID(mgr.playStageIndex));

		List<PWorldMapData.S_Stage> listStage = mgr.worldMapData.listStage;
		for (int i = 0; i < listStage.Count; ++i)
		{
			if (listStage[i].world == mgr.worldMapID)
				m_listStage.Add(MakeStage(i, listStage[i]));
		}

		m_goNavi = Instantiate(Resources.Load("Prefabs/Worldmap/Navi")) as GameObject;
		SetNavi(m_IsFirstClear ? mgr.playStageIndex : mgr.nowStageIndex);
	}

	void Start()
	{
		GSingletonMono<PWorldMapManager>.Inst.nextPopup = false;
		if (m_IsFirstClear)
			StartCoroutine(OnFirstClear(GSingletonMono<PWorldMapManager>.Inst.playStageIndex));
	}

	PUIStage MakeStage(int nStageIndex, PWorldMapData.S_Stage data)
	{
		PWorldMapManager mgr = GSingletonMono<PWorldMapManager>.Inst;
		int nStageID = mgr.GetStageID(nStageIndex);

		GameObject go = AddChild(transform, "Stage-" + nStageID);
		go.transform.localPosition = data.pos;
		AddChild(go.transform, "Label (Level)").AddComponent<UILabel>();
		AddChild(go.transform, "Sprite (StageBtn)").AddComponent<UISprite>();
		if (data.reward)
			AddChild(go.transform, "Reward Level");
		if (data.lockStage)
		{
			AddChild(go.transform, "Stage Lock (Deco)");
		}
		else
		{
			AddChild(go.transform, "Sprite (Road) D").AddComponent<UISprite>();
			AddChild(go.transform, "Sprite (Road)").AddComponent<UISprite>();
		}

		PUIStage stage = go.AddComponent<PUIStage>();
		stage.id = go.name;
		stage.pos = data.pos;
		stage.stageIndex = nStageIndex;
		stage.stageID = nStageID;
		stage.lockStage = data.lockStage;
		stage.SetClear(mgr.GetStageClearGrade(nStageID), m_IsFirstClear && nStageIndex == mgr.playStageIndex);
		return stage;
	}

	static GameObject AddChild(Transform tmParent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = tmParent;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	PUIStage FindStage(int nStageIndex)
	{
		return m_listStage.Find(stage => stage.stageIndex == nStageIndex);
	}

	// 네비를 스테이지 위에 놓는다. 이 맵에 없는 스테이지면 숨긴다.
	void SetNavi(int nStageIndex)
	{
		PUIStage stage = FindStage(nStageIndex);
		Transform tm = m_goNavi.transform;
		tm.parent = null != stage ? stage.tmCache : transform;
		tm.localPosition = Vector3.zero;
		tm.localScale = Vector3.one;
		m_goNavi.SetActive(null != stage);
	}

	IEnumerator OnFirstClear(int nStageIndex)
	{
		PWorldMapManager mgr = GSingletonMono<PWorldMapManager>.Inst;
		PWorldMapUIManager ui = GSingletonMono<PWorldMapUIManager>.Inst;

		// 네비 이동중 터치방지
		mgr.naviMoving = true;
		yield return new WaitForSeconds(PConfig.WORLDMAP_CLEAR_OBJECT_DELAY);

		PUIStage from = FindStage(nStageIndex);
		PUIStage to = FindStage(mgr.nowStageIndex);
		if (null != from && null != to)
		{
			Transform tm = m_goNavi.transform;
			tm.parent = transform;
			float fMoveTime = (to.pos - from.pos).magnitude / PConfig.NAVI_MOVING_SPEED;
			for (float fTime = 0f; fTime < fMoveTime; fTime += Time.deltaTime)
			{
				tm.localPosition = from.pos + (to.pos - from.pos) * (fTime / fMoveTime);
				yield return null;
			}
		}
		SetNavi(mgr.nowStageIndex);
		mgr.naviMoving = false;

		// 보상 스테이지: 보상은 우편함으로
		if (mgr.worldMapData.listStage[nStageIndex].reward)
		{
			ui.uiPopupLevelReward.Init(mgr.GetStageID(nStageIndex));
			while (ui.uiPopupLevelReward.gameObject.activeSelf)
				yield return null;
		}

		if (nStageIndex + 1 >= mgr.worldMapData.listStage.Count)
			ui.uiPopupLevelMaxClear.gameObject.SetActive(true);
		else if (mgr.worldMapData.IsLastStageOfWorld(nStageIndex))
			ui.uiPopupWorldMapNext.gameObject.SetActive(true);
	}
}
