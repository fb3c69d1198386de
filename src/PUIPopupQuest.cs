/*
 * Lists every row of PCsvManager's quest table as pooled rows, built on each enable and returned
 * to the pool on disable. The table supplies each quest's text, target and reward, while
 * PQuestManager, keyed by the quest's seq, supplies the current count and the done and rewarded
 * flags. Claiming calls PQuestManager.Reward. Only when that reports success does it show the
 * check-mailbox popup and rebuild the rows to show the new state.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The quest popup: one row per quest of the quest table with its text, progress and reward; a
/// finished quest's button claims it, and the reward goes to the mailbox.
/// </summary>
public class PUIPopupQuest : PUIBase
{
    public UIGrid grid;

    List<GameObject> listNode = new List<GameObject>();
    List<GameObject> listIcon = new List<GameObject>();

    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
        MakeNode();
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
        CleanNode();
    }

    void CleanNode()
    {
        // Icons first, so none goes back to the pool inside a row.
        for (int i = 0; i < listIcon.Count; ++i)
            GSingletonMono<GPoolManager>.Inst.Delete(listIcon[i]);
        for (int i = 0; i < listNode.Count; ++i)
            GSingletonMono<GPoolManager>.Inst.Delete(listNode[i]);
        listIcon.Clear();
        listNode.Clear();
    }

    void MakeNode()
    {
        CleanNode();
        PQuestCsv csvQuest = GSingletonMono<PCsvManager>.Inst.csvQuest;
        PQuestManager quest = GSingletonMono<PQuestManager>.Inst;
        for (int i = 0; i < csvQuest.count; ++i)
        {
            PQuestCsv.S_Quest csv = csvQuest.GetAt(i);
            GameObject go = GSingletonMono<GPoolManager>.Inst.Add("Prefabs/Popup/WorldMap/Quest Item", grid.transform);
            go.SetActive(true);
            Transform tm = go.transform;
            tm.Find("Label (Desc)").GetComponent<UILabel>().text = csv.desc;
            tm.Find("Label (Progress)").GetComponent<UILabel>().text = string.Format("{0}/{1}", quest.GetCount(csv.seq), csv.count);
            tm.Find("Label (Count)").GetComponent<UILabel>().text = string.Format("x{0}", csv.itemCount);
            listIcon.Add(PItemManager.MakeBoosterIcon(csv.itemType, tm.Find("Location (Item)")));
            GameObject btn = tm.Find("Button (Reward)").gameObject;
            // The claim button shows only for a quest that is done and not yet claimed, and
            // Rewarded shows once it is claimed; a quest that is not done shows neither.
            btn.SetActive(quest.IsDone(csv.seq) && !quest.IsRewarded(csv.seq));
            // The click passes csv.seq, not the row index, so OnReward does not depend on row
            // order.
            GSingletonMono<PWorldMapUIManager>.Inst.SetClickEvent(btn.GetComponent<UIEventTrigger>(), new EventDelegate(this, "OnReward"), csv.seq);
            tm.Find("Rewarded").gameObject.SetActive(quest.IsRewarded(csv.seq));
            listNode.Add(go);
        }
        grid.Reposition();
    }

    public void OnReward(int seq)
    {
        // When Reward refuses the claim, no notice is shown and the rows are not rebuilt.
        if (false == GSingletonMono<PQuestManager>.Inst.Reward(seq)) return;

        GSingletonMono<PWorldMapUIManager>.Inst.uiPopupCheckMailBox.gameObject.SetActive(true);
        MakeNode();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
