/*
 * Loading overlay that swaps the world map. ChangeMap ignores calls while the overlay is already
 * active; otherwise it shows the overlay and runs OnLoading. OnLoading waits a frame, sets the new
 * map id on the world map manager and calls its Init, then waits another frame and hides the
 * overlay. Load destroys the current map, instantiates the "Map-<id>" prefab under the first UI
 * root and points each drag region at the matching scroll view of the new map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PUIWorldMapLoading : PUIBase
{
	/// <summary> 월드맵 </summary>
	private PUIWorldmap m_uiWorldmap;
	public PUIWorldmap uiWorldmap
	{
		get
		{
			return m_uiWorldmap;
		}
		
		set
		{
			m_uiWorldmap = value;
		}
	}

	/// <summary> UIDragScrollView </summary>
	private UIDragScrollView[]	m_uiDragScrollViews;
	public UIDragScrollView[]	uiDragScrollViews
	{
		get
		{
			// dragscroll view가 안잡혀있다면 잡는다.
			if (m_uiDragScrollViews == null)
			{
				GameObject go = GameObject.Find("UI Root (2D)/Drag region (Map)");
				m_uiDragScrollViews = go.GetComponentsInChildren<UIDragScrollView>();
			}
			return m_uiDragScrollViews;
		}
	}

	public void ChangeMap(int id)
	{
		if (gameObject.activeSelf) return;
		
		gameObject.SetActive(true);
		StartCoroutine(OnLoading(id));
	}

	public PUIWorldmap Load(int id)
	{
		if (null != uiWorldmap)
		{
			Destroy(uiWorldmap.gameObject);
		}

		GameObject go = Instantiate(Resources.Load("Prefabs/Worldmap/Map-" + id)) as GameObject;

		if (null != go)
		{		
			if (null != (uiWorldmap = go.GetComponent<PUIWorldmap>()))
			{
				Transform tm = uiWorldmap.transform;
				tm.parent = UIRoot.list[0].transform;
				tm.localPosition = Vector3.zero;
				tm.localRotation = Quaternion.identity;
				tm.localScale = Vector3.one;

				// Regions are paired by index, so the new map needs at least as many uiScrollViews
				// as there are drag regions.
				for (int i = 0; i < uiDragScrollViews.Length; i++)
				{
					uiDragScrollViews[i].scrollView = uiWorldmap.uiScrollViews[i];
				}
			}
		}

		return uiWorldmap;
	}

	private IEnumerator OnLoading(int id)
	{
		yield return null;
		
		// 월드맵 아이디에 해당하는 맵을 로딩하여 월드맵에다 셋팅
		GSingletonMono<PWorldMapManager>.Inst.updateScrollPos = false;
		GSingletonMono<PWorldMapManager>.Inst.worldMapID = id;
		GSingletonMono<PWorldMapManager>.Inst.Init();

		yield return null;

		// UI 끄기
		gameObject.SetActive(false);
	}
}
