/*
 * Item shop popup that manages its back-key registration and closing. With debug on, Awake grants
 * 100 berries, clovers and hearts. In Update, key 1 adds 100 of each and key 2 sets all three to
 * zero.
 */
using UnityEngine;

public class PUIPopupItemShop : PUIBase {

    public bool debug = false;

    public override void Awake()
    {
        base.Awake();

        if (debug)
        {
            GSingletonMono<PUserManager>.Inst.Berry += 100;
            GSingletonMono<PUserManager>.Inst.Clover += 100;
            GSingletonMono<PUserManager>.Inst.Heart += 100;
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
    }

    /// <summary>
    /// Alpha2 is checked only when Alpha1 was not pressed in the same frame.
    /// </summary>
    void Update()
    {
        if (false == debug)
            return;

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GSingletonMono<PUserManager>.Inst.Berry += 100;
            GSingletonMono<PUserManager>.Inst.Clover += 100;
            GSingletonMono<PUserManager>.Inst.Heart += 100;
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GSingletonMono<PUserManager>.Inst.Berry = 0;
            GSingletonMono<PUserManager>.Inst.Clover = 0;
            GSingletonMono<PUserManager>.Inst.Heart = 0;
        }
    }

}
