// Stand-in for VoxelBusters NativePlugins' settings (NPSettings, GameServicesSettings,
// ApplicationSettings, IDContainer; SDK stand-in, see README): what the plugin's inspector would hold.
// Game services know one leaderboard, "Leardboard" (the id the game asks for), and the achievement of the
// game's Achievements table, "LabComplete"; both lists can be set, e.g. by a test. An IDContainer names one leaderboard or achievement by its
// global id; an achievement also says how many steps complete it (1 unless set). The store identifier
// is a placeholder.
namespace VoxelBusters.NativePlugins
{
    public static class NPSettings
    {
        static readonly GameServicesSettings s_gameServices = new GameServicesSettings();
        static readonly ApplicationSettings s_application = new ApplicationSettings();

        public static GameServicesSettings GameServicesSettings { get { return s_gameServices; } }

        public static ApplicationSettings Application { get { return s_application; } }
    }

    public class GameServicesSettings
    {
        public IDContainer[] LeaderboardIDCollection { get; set; } = new IDContainer[] { new IDContainer { GlobalID = "Leardboard" } };

        public IDContainer[] AchievementIDCollection { get; set; } = new IDContainer[] { new IDContainer { GlobalID = "LabComplete" } };
    }

    public class ApplicationSettings
    {
        public string StoreIdentifier { get; set; } = "store-id";
    }

    public class IDContainer
    {
        public string GlobalID { get; set; }

        public int NoOfSteps { get; set; } = 1;
    }
}
