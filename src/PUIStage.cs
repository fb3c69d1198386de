/*
 * Stage button on the world map. Awake looks up optional children by name: roads, lock decoration,
 * reward marker, level label and button sprite. It also routes clicks to OnClickStage. SetClear
 * swaps in a clear effect and toggles the lock or road visuals from the clear rating, and a stage
 * with the lock decoration gets a release effect instead of a rating effect. Clicks are ignored
 * while navigation is moving, and only stages up to the current index open the level popup.
 */
using UnityEngine;

public class PUIStage : PUIBase
{
	private Transform m_tmCache;
	private Transform m_tmRoadUnclear;
	private Transform m_tmRoadClear;
	private Transform m_tmLocked;
	private UILabel	m_uiLablNum;
	private int		m_nStageID;
	private UISprite[] m_uiSpriteChild;
	private UILabel[] m_uiLabelChild;
	private UISprite m_uiStageButton;

	private GameObject		m_goClear;		///< 스테이지 클리어
	private Animator		m_animatorClear;

	public string id { get; set; }
	public Vector3 pos { get; set; }
	public int stageIndex { get; set; }
	public bool lockStage { get; set; }
	public bool reward { get; set; }
	private bool m_IsClear;

	/// <summary>
	/// Enables or disables every sprite and label found at Awake without deactivating the object;
	/// before Awake the arrays are null and nothing happens.
	/// </summary>
	public bool visible
	{
		set
		{
			if (m_uiSpriteChild != null)
			{
				for (int i = 0 ; i < m_uiSpriteChild.Length ; ++i)
					m_uiSpriteChild[i].enabled = value;
			}

			if (m_uiLabelChild != null)
			{
				for (int i = 0 ; i < m_uiLabelChild.Length ; ++i)
					m_uiLabelChild[i].enabled = value;
			}
		}
	}

	public Transform tmCache
	{
		get
		{
			if (null == m_tmCache)
				m_tmCache = transform;

			return m_tmCache;
		}
	}

	/**
	 @brief 스테이지 아이디
	*/
	public int stageID
	{
		get
		{
			return m_nStageID;
		}

		set
		{
			m_nStageID = value;
			// The number label is written only when there is no lock decoration, so lock stages
			// keep whatever text their label already has.
			if (null != m_uiLablNum && null == m_tmLocked)
				m_uiLablNum.text = "" + m_nStageID;
		}
	}

	public override void Awake()
	{
		base.Awake();
		
		m_tmRoadUnclear = tmCache.FindChild("Sprite (Road) D");
		m_tmRoadClear = tmCache.FindChild("Sprite (Road)");
		m_tmLocked = tmCache.FindChild("Stage Lock (Deco)");
		if (null != tmCache.FindChild("Reward Level"))
			reward = true;
		else
			reward = false;

		Transform tmLabel = tmCache.FindChild("Label (Level)");
		
		if (null != tmLabel)
			m_uiLablNum = tmLabel.gameObject.GetComponent<UILabel>();

		m_uiSpriteChild = GetComponentsInChildren<UISprite>();
		m_uiLabelChild = GetComponentsInChildren<UILabel>();

		// 버튼
		for (int i = 0 ; i < m_uiSpriteChild.Length ; ++i)
		{
			if (m_uiSpriteChild[i].name.Equals("Sprite (StageBtn)"))
			{
				m_uiStageButton = m_uiSpriteChild[i];
				break;
			}
		}

		UIButtonMessage btn = gameObject.AddComponent<UIButtonMessage>();
		btn.target = gameObject;
		btn.functionName = "OnClickStage";
	}

	// 클리어 상태 설정
	public void SetClear(int nClear, bool IsAnimation)
	{
		// An nClear above zero means cleared and also picks the rating prefab, so 2 loads "Level
		// Rating on Map-2". Zero or less skips the effect and only toggles the lock or roads.
		m_IsClear = nClear > 0 ? true : false;

		if (m_IsClear == true)
		{
			// 기존 이펙트 삭제
			if(null != m_goClear)
				Destroy(m_goClear);

            string strObjClear = "";
            string strAni = "";

            if (null != m_tmLocked)
            {
                strObjClear = "Prefabs/Worldmap/Level Release on Map";
                strAni = "MapObj Stay";
            }
            else
            {
                strObjClear = "Prefabs/Worldmap/Level Rating on Map-" + nClear.ToString();
                strAni = "Level Rating on Map (Stay)";
            }

            // The stay trigger is set only when IsAnimation is false, so a non-animated call jumps
            // to the settled state; otherwise the prefab's Animator keeps its own start state.
            if (null != (m_goClear = Instantiate(Resources.Load(strObjClear)) as GameObject))
			{
				Transform tm = m_goClear.transform;
				tm.parent = tmCache;
				tm.localPosition = Vector3.zero;
				tm.localRotation = Quaternion.identity;
				tm.localScale = Vector3.one;

				if (null != (m_animatorClear = m_goClear.GetComponentInChildren<Animator>()))
					if (!IsAnimation)
						m_animatorClear.SetTrigger(strAni);
			}

			m_uiStageButton.spriteName = "StageButton";
		}

		// 자물쇠
		if (null != m_tmLocked)
		{
			m_tmLocked.gameObject.SetActive(!m_IsClear);
		}
		else
		{
			if (null != m_tmRoadUnclear)
				m_tmRoadUnclear.gameObject.SetActive(!m_IsClear);
	
			if (null != m_tmRoadClear)
				m_tmRoadClear.gameObject.SetActive(m_IsClear);
		}
	}

	public void OnClickStage()
	{
		// 네비게이션 이동중 터치방지
		if (GSingletonMono<PWorldMapManager>.Inst.naviMoving)
			return;

		if (lockStage)
		{
			// 새로운 스테이지 잠금해제 팝업
			if (GSingletonMono<PWorldMapManager>.Inst.nowStageIndex == stageIndex)
			{
				GSingletonMono<PWorldMapUIManager>.Inst.uiPopupLevelLocked.Init(m_nStageID);
			}
		}
		else
		{
			// 해금 안된 레벨 터치 방지
			if (GSingletonMono<PWorldMapManager>.Inst.nowStageIndex < stageIndex)
				return;

			// 레벨 팝업
			GSingletonMono<PWorldMapUIManager>.Inst.uiPopupLevel.Init(stageID, stageIndex, reward);
		}
	}
}
