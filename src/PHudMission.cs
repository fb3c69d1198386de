using UnityEngine;

/// <summary>
/// Play-scene mission HUD: one label for each of the level's missions with the count still to go.
/// </summary>
public class PHudMission : PUIBase
{
    public UILabel[] lbMission;

    public void Init()
    {
        PMapData map = GSingletonMono<PBlockManager>.Inst.map;
        for (int i = 0; i < lbMission.Length; i++)
        {
            bool IsMission = i < map.missionType.Length && EMission.None != map.missionType[i];
            lbMission[i].gameObject.SetActive(IsMission);
            if (IsMission)
                Complete(i, map.missionCnt[i]);
        }
    }

    public void Complete(int nMission, int nRemain)
    {
        lbMission[nMission].text = string.Format(Localization.Get("Mission_" + GSingletonMono<PBlockManager>.Inst.map.missionType[nMission]), nRemain);
    }

    public void Destory()
    {
        for (int i = 0; i < lbMission.Length; i++)
            lbMission[i].text = string.Empty;
    }
}
