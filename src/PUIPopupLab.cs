/*
 * Lab list popup. On Awake it adds a PUIPopupLabNode to each LabItem-N child, with N from 1 to
 * PConfig.LAB_NODE_COUNT, and passes the zero-based index N-1. It also handles back-key
 * registration and closing.
 */
using UnityEngine;

public class PUIPopupLab : PUIBase
{
	
    public override void Awake()
    {
        base.Awake();
        for(int seq = 1; seq <= PConfig.LAB_NODE_COUNT; seq++)
        {
            string path = "Animation/Panel (List)/Grid/LabItem-" + seq;
            PUIPopupLabNode node = transform.Find(path).gameObject.AddComponent<PUIPopupLabNode>();
            node.Init(seq-1);
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();

        GSingletonMono<PEscapeManager>.Inst.Push(this.gameObject, "OnClose");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(this.gameObject);
    } 

    public void OnClose()
    {
        this.gameObject.SetActive(false);

        GSingletonMono<GGoogleAnalyticsManager>.Inst.Log("Contents", "Lab", "Close lab", 0);
    }
}
