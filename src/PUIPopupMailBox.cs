/*
 * Builds pooled rows from PMailBoxManager each time the popup is enabled and returns them to the
 * pool on disable. MakeNode clears the old rows before rebuilding, so receiving one mail or all of
 * them just re-reads the manager and redraws. Each row's receive button carries its row index,
 * which OnRecv passes to PMailBoxManager.Recv. Receive-all goes through PUIPopupMailBoxConfirm,
 * whose cbYes is pointed at OnRecvAllYes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The mailbox popup: one row per waiting mail (where it came from, the item's icon and the count)
/// with its own receive button; receiving all asks first through the confirm popup.
/// </summary>
public class PUIPopupMailBox : PUIBase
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
        PMailBoxManager mailBox = GSingletonMono<PMailBoxManager>.Inst;
        for (int i = 0; i < mailBox.count; ++i)
        {
            PMailBoxManager.S_Mail mail = mailBox.Get(i);
            GameObject go = GSingletonMono<GPoolManager>.Inst.Add("Prefabs/Popup/WorldMap/MailBox Item", grid.transform);
            go.SetActive(true);
            Transform tm = go.transform;
            tm.Find("Label (From)").GetComponent<UILabel>().text = Localization.Get("MailBox_" + mail.source);
            tm.Find("Label (Count)").GetComponent<UILabel>().text = string.Format("x{0}", mail.count.value);
            listIcon.Add(PItemManager.MakeBoosterIcon(mail.type, tm.Find("Location (Item)")));
            UIEventTrigger et = tm.Find("Button (Get)").GetComponent<UIEventTrigger>();
            // The row index i is bound to the click; because every receive rebuilds all rows, each
            // button's index is refreshed from the manager's current order.
            GSingletonMono<PWorldMapUIManager>.Inst.SetClickEvent(et, new EventDelegate(this, "OnRecv"), i);
            listNode.Add(go);
        }
        grid.Reposition();
    }

    public void OnRecv(int idx)
    {
        GSingletonMono<PMailBoxManager>.Inst.Recv(idx);
        MakeNode();
    }

    public void OnRecvAll()
    {
        PUIPopupMailBoxConfirm confirm = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupMailBoxConfirm;
        // The count in the question is read at the moment of asking, and cbYes is reassigned on
        // every call, so Yes runs this popup's OnRecvAllYes.
        confirm.Init(GSingletonMono<PMailBoxManager>.Inst.count);
        confirm.cbYes = OnRecvAllYes;
        confirm.gameObject.SetActive(true);
    }

    void OnRecvAllYes()
    {
        GSingletonMono<PMailBoxManager>.Inst.RecvAll();
        MakeNode();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
