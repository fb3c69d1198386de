/*
 * World navigation popup. Awake spawns a marker and wires each button from "World-1" up to the
 * last world map id to OnClickWorldMap. Each enable moves the marker under the position for the
 * current stage's navi map. Clicking another map closes the popup and starts loading that map,
 * while clicking the current map does nothing.
 */
using UnityEngine;

public class PUIPopupWorldNavi : PUIBase
{
	public Transform[] tmMarkerPos;

	private GameObject m_goMarker;

	public override void Awake()
	{
		base.Awake();

		m_goMarker = Instantiate(Resources.Load("Prefabs/Popup/Worldmap/World Navi/World Navi (Marker)")) as GameObject;

		// 월드맵 버튼 "World-<id>": OnClickWorldMap 이 이름에서 아이디를 읽는다.
		for (int id = 1; id <= GSingletonMono<PWorldMapManager>.Inst.worldMapData.lastWorldMapID; ++id)
		{
			UIButtonMessage btn = transform.Find("World-" + id).gameObject.AddComponent<UIButtonMessage>();
			btn.target = gameObject;
			btn.functionName = "OnClickWorldMap";
		}
	}

	public void OnClose()
	{
		gameObject.SetActive(false);

		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "World Navi", "Close World Navi");
	}

	void OnDisable ()
	{
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
	}
	
	public override void OnEnable ()
	{
		base.OnEnable ();
		
		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");

		// 마커 옮기기
		Transform tm = m_goMarker.transform;
		// GetNaviMapID counts from 1 and tmMarkerPos from 0, so navi map 3 puts the marker under
		// tmMarkerPos[2].
		tm.parent = tmMarkerPos[GSingletonMono<PWorldMapManager>.Inst.worldMapData.GetNaviMapID(GSingletonMono<PWorldMapManager>.Inst.nowStageIndex) - 1];
		tm.localPosition = Vector3.zero;
		tm.localRotation = Quaternion.identity;
		tm.localScale = Vector3.one;
	}
	
	

	public void OnClickWorldMap(GameObject go)
	{
		string[] splits = go.name.Split('-');
		// The id is the part after the first '-', so "World-4" gives 4.
		int nWorldMapID = GValueParse.IntParse(splits[1]);

		// 같은 월드맵 체크
		if (GSingletonMono<PWorldMapManager>.Inst.worldMapID == nWorldMapID)
			return;

		OnClose();

		// 월드맵 로딩
		GSingletonMono<PWorldMapUIManager>.Inst.uiWorldMapLoading.ChangeMap(nWorldMapID);
	}
}
