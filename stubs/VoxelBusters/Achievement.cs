// Stand-in for VoxelBusters NativePlugins' Achievement and AchievementDescription (SDK stand-in, see
// README): plain records handed out by GameServices. An Achievement carries its global id and the
// percentage completed reported so far; a description carries the id it describes.
namespace VoxelBusters.NativePlugins
{
    public class Achievement
    {
        public delegate void ReportProgressCompletion(bool success, string error);

        internal Achievement(string globalIdentifier, double percentageCompleted)
        {
            GlobalIdentifier = globalIdentifier;
            PercentageCompleted = percentageCompleted;
        }

        public string GlobalIdentifier { get; private set; }

        public double PercentageCompleted { get; private set; }

        public override string ToString()
        {
            return GlobalIdentifier + " " + PercentageCompleted + "%";
        }
    }

    public class AchievementDescription
    {
        internal AchievementDescription(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; private set; }

        public override string ToString()
        {
            return Identifier;
        }
    }
}
