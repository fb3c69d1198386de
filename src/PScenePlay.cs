/*
 * Sets up a play session. It picks the level to load, initializes the block, UI, play and skill
 * managers in that order, and hides the banner. On disable it tears down the mission HUD and
 * releases play and skill state.
 */
using UnityEngine;

public class PScenePlay : MonoBehaviour
{
    public int CheckLevel;
    // Use this for initialization

    [Header("For testing berry level")]
    public bool berryLevelCheck;

    public string CheckEventLevel = string.Empty;

    void Start()
    {
        GSoundManager.Inst.AddBGM("Sounds/Bgm/Bgm(InGame)");
        GGoogleAnalyticsManager.Inst.Log("InGame", "InGame");

        // Without a valid world map manager, the inspector values of CheckLevel and
        // CheckEventLevel are used.
        if (true == PWorldMapManager.IsValid())
        {
            CheckLevel = PWorldMapManager.Inst.GetStageID(PWorldMapManager.Inst.playStageIndex);
            CheckEventLevel = PWorldMapManager.Inst.eventStageIndex;
        }

        // With berryLevelCheck set, the event level is always used. Otherwise the event manager's
        // strawberry flag chooses between the numeric stage id and the event level name.
        if (!berryLevelCheck)
        {
            if (!PGameEventManager.Inst.CheckStrawBerryLevel)
            {
                PBlockManager.Inst.Init(CheckLevel);
            }
            else
            {                                  
                PBlockManager.Inst.Init(CheckEventLevel);
            }
                
        }
        else
        {

            PBlockManager.Inst.Init(CheckEventLevel);
        }

        PUIManager.Inst.Init();
        PPlayManager.Inst.Init();
        PRandomSkillManager.Inst.Init();

        GAdmobManager.Inst.HideBanner();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDisable()
    {
        if (null != PUIManager.Inst.hudMission)
        {
            PUIManager.Inst.hudMission.Destory();
        }

        PPlayManager.Inst.Release();
        PRandomSkillManager.Inst.Release();
    }
}
