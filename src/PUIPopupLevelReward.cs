using UnityEngine;

/// <summary>
/// Shown on a reward stage's first clear: the stage's prize from the RewardLevel table, which goes
/// to the mailbox.
/// </summary>
public class PUIPopupLevelReward : PUIBase
{
	public Transform	tmIcon;
	public UILabel		lbCount;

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

	public void Init(int nStageID)
	{
		gameObject.SetActive(true);

		PItemManager.E_TYPE type;
		int nCount = GSingletonMono<PWorldMapManager>.Inst.worldMapData.GetReward(nStageID, out type);
		m_goIcon = PItemManager.MakeBoosterIcon(type, tmIcon);
		lbCount.text = "x" + nCount;

		GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_LEVELCLEAR, type, nCount);
	}

	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
