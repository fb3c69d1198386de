// Builds the scenes the game loads (Intro, Map, Level, Admob) as the Unity scenes held them: each scene
// script's object, the named objects the code looks up, and the managers a scene carried with their
// inspector values (PGameEventManager's, from src/Resources/Settings). Nothing more: everything else
// is made by the game's own code from (placeholder) prefabs.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Build(string scene)
    {
        Debug.Log("Building scene " + scene);
        switch (scene)
        {
            case "Intro": Intro(); break;
            case "Map": Map(); break;
            case "Level": Level(); break;
            case "Admob": Root("SceneAdmob", typeof(PSceneAdmob)); break;
            default: Debug.LogError("No scene named " + scene); break;
        }
    }

    static void Intro()
    {
        PopupPanels();
        Root("GoogleAnalyticsV4", typeof(GoogleAnalyticsV4), typeof(GGoogleAnalyticsSetting));
        GameObject events = new GameObject("PGameEventManager");
        events.SetActive(false);
        PGameEventManager manager = events.AddComponent<PGameEventManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Settings/PGameEventManager").text, manager);
        events.SetActive(true);
        Root("SceneIntro", typeof(PSceneIntro));
    }

    static void Map()
    {
        PopupPanels();
        Path("Panel (HUD)/HUD/Bottom/Mail/Location (Mail Counter)");
        Path("Panel (HUD)/HUD/Left/Lab/Lab/Location (Lab Counter)");
        Path("Panel (HUD)/HUD/Left/BattleZone/BattleZone/Location (BattleZome Counter)");
        Path("Panel (HUD)/HUD/Left/Quest/Location (Quest Counter)");
        Path("UI Root (2D)").AddComponent<UIRoot>();
        Path("UI Root (2D)/Drag region (Map)/Drag").AddComponent<UIDragScrollView>();
        Root("SceneWorldMap", typeof(PSceneWorldMap));
        Root("CheckEvent", typeof(PCheckEvent));
        Root("Coupon", typeof(CheckCouponDate));
    }

    static void Level()
    {
        PopupPanels();
        foreach (string end in new[] { "Start", "Fin" })
            for (int i = 1; i <= 3; ++i)
                Path("Panel (HUD)/Fx-Booster/Booster-0 (" + end + ")/Position-" + i);
        Root("ScenePlay", typeof(PScenePlay));
    }

    static void PopupPanels()
    {
        Path("Panel (Popup)/Popup");
        Path("Panel (Popup upper)/Popup");
    }

    /// <summary>A root object with the given scripts, woken once all of them are on it.</summary>
    static GameObject Root(string name, params Type[] scripts)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in scripts) go.AddComponent(t);
        go.SetActive(true);
        return go;
    }

    /// <summary>The object at an "a/b/c" path from the scene root, made where missing.</summary>
    static GameObject Path(string path)
    {
        Transform parent = null;
        foreach (string part in path.Split('/'))
        {
            Transform next = null;
            if (parent == null)
            {
                foreach (GameObject go in Engine.ActiveObjects())
                    if (go.transform.parent == null && go.name == part) { next = go.transform; break; }
            }
            else next = parent.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.parent = parent;
            }
            parent = next;
        }
        return parent.gameObject;
    }
}
