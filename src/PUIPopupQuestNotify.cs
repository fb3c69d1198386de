using UnityEngine;

/// <summary>
/// The notice that a quest is finished; closes on its button or escape.
/// </summary>
public class PUIPopupQuestNotify : PUIBase
{
    public UILabel lbMsg;

    public override void OnEnable()
    {
        base.OnEnable();
        GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClick");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
    }

    public void OnClick()
    {
        gameObject.SetActive(false);
    }

    public void Init(string desc)
    {
        lbMsg.text = string.Format(Localization.Get("Quest_done"), desc);
    }
}
