/*
 * Builds and hands out the game's CSV tables through one shared GCSVManager. Awake registers each
 * table object with its resource path, picking the quest table's path from the current
 * localization language. Every public property calls Load on the manager for its table before
 * returning it. The table objects are created once as fields, so each property returns the same
 * instance on every access.
 */
using UnityEngine;

public class PCsvManager : GSingletonMono<PCsvManager>
{
    /// <summary>
    /// Shared manager that owns registration and loading of all the tables below; it is exposed as
    /// csv for callers that need it directly.
    /// </summary>
    GCSVManager m_csvMgr = new GCSVManager();
    PRouletteCsv m_csvRoulette = new PRouletteCsv();
    PLabCsv m_csvLab = new PLabCsv();
    PDailyGiftCsv m_csvDailyGift = new PDailyGiftCsv();
    PQuestCsv m_csvQuest = new PQuestCsv();
    PBattleZoneMessageCsv m_csvBattlezoneMsg = new PBattleZoneMessageCsv();
    PBattleZoneCsv m_csvBattlezone = new PBattleZoneCsv();
    PBoosterCsv m_csvBooster = new PBoosterCsv();
    PRewardLevelCsv m_csvRewardLevel = new PRewardLevelCsv();
    PAchievementsCsv m_csvAchievements = new PAchievementsCsv();

    /////////////////////////////////////////////////

    public GCSVManager csv { get { return m_csvMgr; } }

    public PRouletteCsv csvRoulette
    {
        get
        {
            // Load is called on every access, not just the first, so whether a repeat access reads
            // the file again is decided inside GCSVManager.
            m_csvMgr.Load(m_csvRoulette);
            return m_csvRoulette;
        }
    }

    public PLabCsv csvLab
    {
        get
        {
            m_csvMgr.Load(m_csvLab);
            return m_csvLab;
        }
    }

    public PDailyGiftCsv csvDailyGift
    {
        get
        {
            m_csvMgr.Load(m_csvDailyGift);
            return m_csvDailyGift;
        }
    }

    public PQuestCsv csvQuest
    {
        get
        {
            m_csvMgr.Load(m_csvQuest);
            return m_csvQuest;
        }
    }

    public PBattleZoneMessageCsv csvBattlezoneMsg
    {
        get
        {
            m_csvMgr.Load(m_csvBattlezoneMsg);
            return m_csvBattlezoneMsg;
        }
    }

    public PBattleZoneCsv csvBattlezone
    {
        get
        {
            m_csvMgr.Load(m_csvBattlezone);
            return m_csvBattlezone;
        }
    }

    public PBoosterCsv csvBooster
    {
        get
        {
            m_csvMgr.Load(m_csvBooster);
            return m_csvBooster;
        }
    }

    public PRewardLevelCsv csvRewardLevel
    {
        get
        {
            m_csvMgr.Load(m_csvRewardLevel);
            return m_csvRewardLevel;
        }
    }

    public PAchievementsCsv csvAchievements
    {
        get
        {
            m_csvMgr.Load(m_csvAchievements);
            return m_csvAchievements;
        }
    }

    /////////////////////////////////////////////////

    public override void Awake()
    {
        base.Awake();

        // Paths are resource paths under the Csv folder, and each table object is registered with
        // the manager once here.
        m_csvMgr.Add(m_csvRoulette, "Csv/Roulette");
        m_csvMgr.Add(m_csvLab, "Csv/Lab");
        m_csvMgr.Add(m_csvDailyGift, "Csv/DailyGift");

        // The language is read once here, so the quest path stays fixed for the life of this
        // object. For example "Japanese" registers Csv/Quest_JP, while any language not listed,
        // such as "French", falls through to Csv/Quest_EN.
        switch (Localization.language)
        {
            case "Korean":
                m_csvMgr.Add(m_csvQuest, "Csv/Quest");
                break;
            case "Japanese":
                m_csvMgr.Add(m_csvQuest, "Csv/Quest_JP");
                break;
            case "Chinese":
                m_csvMgr.Add(m_csvQuest, "Csv/Quest_CN");
                break;
            case "Portuguese":
                m_csvMgr.Add(m_csvQuest, "Csv/Quest_BR");
                break;
            case "Thai":
                m_csvMgr.Add(m_csvQuest, "Csv/Quest_THAI");
                break;
            default:
                m_csvMgr.Add(m_csvQuest, "Csv/Quest_EN");
                break;
        }

        m_csvMgr.Add(m_csvBattlezoneMsg, "Csv/BattlezoneMessage");
        m_csvMgr.Add(m_csvBattlezone, "Csv/Battlezone");
        m_csvMgr.Add(m_csvBooster, "Csv/Booster");
        m_csvMgr.Add(m_csvRewardLevel, "Csv/RewardLevel");
        m_csvMgr.Add(csvAchievements, "Csv/Achievements");
    }
}
