using UnityEngine;
using System.Collections;

/// <summary>
/// 랜덤 스킬: after a turn settles, now and then (RATE percent) a pet runs onto the board for
/// PConfig.RANDOM_SKILL_REWARD_RND_PET_SPEED seconds and leaves a rocket or bomb in place of a random
/// pet; play waits while it runs.
/// </summary>
public class PRandomSkillManager : GSingletonMono<PRandomSkillManager>
{
    private const int RATE = 10;

    public bool wait { get; set; }

    public void Init()
    {
        Release();
    }

    public void Reset()
    {
        Release();
    }

    public void Release()
    {
        StopAllCoroutines();
        wait = false;
    }

    public void OnMatched()
    {
        if (RATE <= Random.Range(0, 100))
            return;

        PBlockItem item = GSingletonMono<PBlockManager>.Inst.GetRandomItemNormal(true);
        if (null != item)
            StartCoroutine(OnRewardPet(item));
    }

    private IEnumerator OnRewardPet(PBlockItem item)
    {
        wait = true;
        PBlockSlot slot = item.slot;
        GameObject go = GSingletonMono<GPoolManager>.Inst.Add("Prefabs/RandomSkill/Pet", slot.tmCache);
        go.SetActive(true);
        GSingletonMono<GSoundManager>.Inst.Add("Sounds/RandomSkill (Pet)");
        yield return new WaitForSeconds(PConfig.RANDOM_SKILL_REWARD_RND_PET_SPEED);

        GSingletonMono<GPoolManager>.Inst.Delete(go);
        if (item == slot.item)
            GSingletonMono<PBlockManager>.Inst.ChangeItem(item, (PMapData.E_TYPE)Random.Range((int)PMapData.E_TYPE.Special_Horz, (int)PMapData.E_TYPE.Special_Unicorn));
        wait = false;
    }
}
