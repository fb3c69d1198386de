/*
 * Battle-zone popup. While enabled, it shows the remaining battle time, a fight button, an
 * activity value and a timeline of past battle results. It also shows a random pet and a zombie
 * model, taken from the pool manager. OnEnable builds the timeline and characters, and OnDisable
 * returns them all to the pool. FixedUpdate polls PBattleZoneManager every physics step: it
 * refreshes the time label, brings the fight button back once no battle is running, and rebuilds
 * the timeline when the status count changes. cacheStatusCount is the last count used to build the
 * timeline.
 */
using UnityEngine;
using System.Collections.Generic;

public class PUIPopupBattleZone : PUIBase {
	public Transform tmBtnFight;
	public UILabel lbBattleTime;
	public UIGrid grid;
	public PUIBattleZoneActivity bzActivity;

	List<GameObject> listNode = new List<GameObject>();

	int cacheStatusCount;
	GameObject goPet;
	GameObject goZombie;

	override public void Awake () {
		base.Awake();
	}

	override public void OnEnable () {
		base.OnEnable();

		GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
		// The fight button is only offered when no battle is running.
		tmBtnFight.gameObject.SetActive(GSingletonMono<PBattleZoneManager>.Inst.IsPlay == false);
        // During a battle the current activity is shown; otherwise the configured default value is
        // shown.
        bzActivity.SetValue(GSingletonMono<PBattleZoneManager>.Inst.IsPlay ? GSingletonMono<PBattleZoneManager>.Inst.activity : PConfig.BATTLEZONE_ACTIVITY_DEFAULT);
		MakeNode();
		MakePet();
		MakeZombie();
	}

	void OnDisable () {
		GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
		CleanPets();
		CleanNode();
		GSingletonMono<PBattleZoneManager>.Inst.HideNew();
	}

	void CleanNode () {
		for (int i = 0 ; i < listNode.Count ; ++i) {
            // Only win nodes are given Term() before being returned to the pool. Defeat nodes are
            // deleted directly.
            var timeLineNode = listNode[i].GetComponent<PUIBattleZoneWin>();
            if (null != timeLineNode)
            {
                timeLineNode.Term();
            }

            GSingletonMono<GPoolManager>.Inst.Delete(listNode[i]);
        }
		listNode.Clear();
	}

	void CleanPets () {
		if (null != goPet) {
			GSingletonMono<GPoolManager>.Inst.Delete(goPet);
			goPet = null;
		}
		if (null != goZombie) {
			GSingletonMono<GPoolManager>.Inst.Delete(goZombie);
			goZombie = null;
		}
	}

	void MakeNode () {
		// Clearing first makes MakeNode safe to call again. Each node receives MakeNode as its
		// callback and can trigger a full rebuild with it.
		CleanNode();
		cacheStatusCount = GSingletonMono<PBattleZoneManager>.Inst.GetStatusCount();
	    // Statuses are added from the highest index down to 0. With 3 statuses, for example, the
	    // nodes are created for indices 2, 1, 0 in that order.
	    for (int i = cacheStatusCount - 1 ; i >= 0 ; --i)
	    {
            PBattleZoneStatus status = GSingletonMono<PBattleZoneManager>.Inst.GetStatus(i);
            string strPrefabName = "Prefabs/Popup/WorldMap/BattleZone Timeline ";
            if (status.isWin)
                strPrefabName += "(Win)";
            else
                strPrefabName += "(Defeat)";

            var goTimeLineNode = CreateNode(strPrefabName);

            if (status.isWin)
            {
                var winTimeLineNode = goTimeLineNode.GetComponent<PUIBattleZoneWin>();
                winTimeLineNode.Init(i, status, MakeNode);
            }
            else
            {
                var defeatTimeLineNode = goTimeLineNode.GetComponent <PUIBattleZoneDefeat>();
                defeatTimeLineNode.Init(i, status, MakeNode);
            }

            listNode.Add(goTimeLineNode);
        }

		
		// Reposition lays the newly parented nodes out in the grid.
		grid.Reposition();
	}

	GameObject CreateNode (string prefabName) {
		// The pooled object is parented to the grid, reset to zero local position and unit scale,
		// then activated.
		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(prefabName, grid.transform);
		if (null == go) {
			Debug.LogError("PUIPopupBattleZone:CreateNode name=" + prefabName);
			return null;
		}
		Transform tr = go.transform;
		tr.parent = grid.transform;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		go.SetActive(true);
		return go;
	}

	public void OnClose () {
        gameObject.SetActive(false);
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Battlezone", "Close Battle", 0);
	}

	public void OnFight () {
		tmBtnFight.gameObject.SetActive(false);
		GSingletonMono<PBattleZoneManager>.Inst.StartBattle();
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Battlezone", "Fight", 1);
	}

	public void OnActivity () {
		// Buying activity needs a running battle, an activity below 5 and at least 20 clovers.
		// With activity at 4, one purchase raises it to 5, and further purchases are refused.
		if (GSingletonMono<PBattleZoneManager>.Inst.IsPlay == false) {
			return;
		}
		if (5 <= GSingletonMono<PBattleZoneManager>.Inst.activity) {
			return;
		}
		if (20 > GSingletonMono<PUserManager>.Inst.Clover)
		{
		    GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotEnoughClover.gameObject.SetActive(true);
			return;
		}

		// The clovers are spent only after every check has passed.
		GSingletonMono<PUserManager>.Inst.Clover -= 20;
		GSingletonMono<PBattleZoneManager>.Inst.activity++;
		GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Battlezone", "Add Activity via clover", 1);
    }

	void FixedUpdate () {
		string strTime = GSingletonMono<PBattleZoneManager>.Inst.GetRemainBattleTime();
		// The label is only assigned when the text differs, so it is not rewritten every step.
		if (lbBattleTime.text != strTime) {
			lbBattleTime.text = strTime;
		}

		// With no battle running, the fight button is restored and the timeline is left alone.
		if (false == GSingletonMono<PBattleZoneManager>.Inst.IsPlay) {
			if (false == tmBtnFight.gameObject.activeSelf) {
				tmBtnFight.gameObject.SetActive(true);
			}
			return;
		}

		// During a battle, the timeline is rebuilt only when the manager's status count differs
		// from the cached one.
		if (cacheStatusCount == GSingletonMono<PBattleZoneManager>.Inst.GetStatusCount()) {
			return;
		}

		MakeNode(); 
	}

	void MakePet () {
		// The integer Random.Range excludes the upper bound, so nPet is 1 to 6.
		int nPet = Random.Range(1, 7);
		string strPet = string.Format("Prefabs/RandomSkill/For BattleZone/Pet-{0}", nPet);
		// The character is placed under a fixed showcase holder found by path under this popup.
		Transform holder = transform.Find("Animation/ShowCase/Location (Pet)");
		goPet = MakeChar(strPet, holder);
	}

	void MakeZombie () {
		string strZombie = "Prefabs/RandomSkill/For BattleZone/Zombie";
		Transform holder = transform.Find("Animation/ShowCase/Location (Zombie)");
		goZombie = MakeChar(strZombie, holder);
	}

	GameObject MakeChar (string prefabName, Transform holder) {
		if (null == prefabName) {
			return null;
		}

		GameObject go = GSingletonMono<GPoolManager>.Inst.Add(prefabName, holder);
		if (null == go) {
			Debug.LogError(string.Format("PUIPopupBattleZone:MakeChar {0} not found prefab", prefabName));
			return null;
		}
		Transform tr = go.transform;
		tr.parent = holder;
		tr.localPosition = Vector3.zero;
		tr.localScale = Vector3.one;
		go.SetActive(true);
		return go;
	}
}
