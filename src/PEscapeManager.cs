/*
 * Stands in for the Android back key by keeping a stack of open popups. Popups call Push when they
 * open and Pop when they close. When Escape is released, Update acts on the newest entry, either
 * deactivating its GameObject or sending it the named message. That handling leaves the entry on
 * the stack, so it comes off only through Pop. With nothing on the stack, Escape instead opens the
 * app-close or option popup of the active scene, and a scene load drops entries whose GameObject
 * was destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 안드로이드 ESC 키 대체.
/// </summary>
public class PEscapeManager : GSingletonMono<PEscapeManager>
{
    /// <summary>
    /// The last element is the top of the stack; nothing else reorders the list.
    /// </summary>
    List<PEscape> stack = new List<PEscape>();

    public void Push(GameObject go, string func = null)
    {
        PEscape esc = new PEscape();
        esc.go = go;
        esc.func = func;

        Debug.LogWarning(string.Format("Esc:Push() go={0},func={1} remain before={2}", go.name, func, stack.Count));
        stack.Add(esc);
    }

    public void Clear()
    {
        stack.Clear();
    }

    public override void Awake()
    {
        base.Awake();
        // A scene load destroys the scene's popups, so their entries go with them; popups the new
        // scene opened already keep theirs.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Unity's == reports a destroyed GameObject as null, so this removes exactly the entries
        // whose popup died with the old scene.
        stack.RemoveAll(item => null == item.go);
    }

    public void Pop(GameObject go)
    {
        if (0 >= stack.Count) return;

        // 제일 마지막 것을 지워야만 한다 (ESC 이기때문에).
        var item = stack[stack.Count - 1];
        // Matching is by name, not by reference, and only the top entry can be removed: with
        // "PopupShop" on top, Pop of "PopupOption" logs an error and removes nothing.
        if (item.go.name != go.name)
        {
            Debug.LogError(string.Format("Esc:Pop() ERR go={0},func={1} remain={2}", item.go.name, item.func, stack.Count));
            return;
        }

        stack.RemoveAt(stack.Count - 1);
        Debug.LogWarning(string.Format("Esc:Pop() go={0},func={1} remain={2}", item.go.name, item.func, stack.Count));
    }

    bool PopByEsc()
    {
        if (0 >= stack.Count) return false;

        // 제일 마지막 것을 지워야만 한다 (ESC 이기때문에).
        var item = stack[stack.Count - 1];
        Debug.LogWarning(string.Format("Esc:Pop() go={0},func={1} remain={2}", item.go.name, item.func, stack.Count));

        if (string.IsNullOrEmpty(item.func))
        {
            item.go.SetActive(false);    // 지정된 함수가 없으면 obj 를 끄자.
        }
        else
        {
            item.go.SendMessage(item.func);
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape)) return;

        // True means a popup took the key, so no app-level popup opens this time.
        if (PopByEsc()) return;

        Debug.LogWarning("Esc:Pop() app exit!");
        // Scenes other than these three ignore Escape when the stack is empty.
        switch (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            case "Intro":
                if (!PWorldMapUIManager.Inst.uiPoupAppClose.gameObject.activeSelf)
                {
                    PWorldMapUIManager.Inst.uiPoupAppClose.gameObject.SetActive(true);
                }
                break;
            case "Map":
                if (!PWorldMapUIManager.Inst.uiPopupAppOption.gameObject.activeSelf)
                {
                    PWorldMapUIManager.Inst.uiPopupAppOption.gameObject.SetActive(true);
                }
                break;
            case "Level":
                if (!PUIManager.Inst.uiPopupOption.gameObject.activeSelf)
                {
                    PUIManager.Inst.uiPopupOption.gameObject.SetActive(true);
                }
                break;
        }
    }
}
