using UnityEngine;

/// <summary>
/// Play-scene mission popup, shown before play: the level's missions; it closes when its clip ends.
/// </summary>
public class PUIPopupMission : PUIBase
{
    public UILabel lbMission;

    public void Create()
    {
        PMapData map = GSingletonMono<PBlockManager>.Inst.map;
        string text = string.Empty;
        for (int i = 0; i < map.missionType.Length; i++)
        {
            if (EMission.None != map.missionType[i])
                text += string.Format(Localization.Get("Mission_" + map.missionType[i]), map.missionCnt[i]) + " ";
        }
        lbMission.text = text.Trim();
        GetComponent<Animator>();
        gameObject.SetActive(true);
    }

    // 애니메이션 이벤트.
    void OnAnimationEvent(string state)
    {
        gameObject.SetActive(false);
    }
}
