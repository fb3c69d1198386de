// Stand-in for VoxelBusters NativePlugins' GameServices (SDK stand-in, see README): a sign-in stand-in
// that is always available. Its LocalUser belongs to the component, so destroying the component signs
// the user out (NPBinding adds a fresh one). Achievement progress and leaderboard scores are kept in
// memory for the whole run, for the one local player, and reported back: ReportProgressWithGlobalID
// keeps the highest percentage (0 to 100) per achievement, ReportScoreWithGlobalID the best score per
// leaderboard; LoadAchievements answers what was reported, LoadAchievementDescriptions one description
// per achievement of NPSettings.GameServicesSettings. The native UIs are not there: showing them logs
// and reports the view closed. Callbacks are called before the call returns.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope { TODAY = 0, WEEK = 1, ALL_TIME = 2 }

    public enum eLeaderboardPageDirection { PREVIOUS = 0, NEXT = 1 }

    public class GameServices : MonoBehaviour
    {
        public delegate void GameServiceViewClosed(string error);
        public delegate void LoadAchievementDescriptionsCompletion(AchievementDescription[] descriptions, string error);
        public delegate void LoadAchievementsCompletion(Achievement[] achievements, string error);

        /// <summary>Progress (percent) per achievement id, in the order first reported.</summary>
        static readonly List<KeyValuePair<string, double>> s_progress = new List<KeyValuePair<string, double>>();

        /// <summary>The local player's best score per leaderboard id.</summary>
        static readonly Dictionary<string, long> s_bestScores = new Dictionary<string, long>();

        readonly LocalUser m_localUser = new LocalUser();

        public LocalUser LocalUser { get { return m_localUser; } }

        public bool IsAvailable() { return true; }

        /// <summary>
        /// Answers at most the signed-in local user, and only when its identifier is among the ids
        /// asked for; any other id gives nothing. The plugin itself looks those players up on the
        /// platform's game service instead.
        /// </summary>
        public void LoadUsers(string[] userIDs, User.LoadUsersCompletion onCompletion)
        {
            Debug.Log("GameServices.LoadUsers " + (userIDs == null ? string.Empty : string.Join(",", userIDs)));
            List<User> users = new List<User>();
            if (userIDs != null && m_localUser.IsAuthenticated && Array.IndexOf(userIDs, m_localUser.Identifier) >= 0)
                users.Add(m_localUser);
            if (onCompletion != null) onCompletion(users.ToArray(), null);
        }

        // ---------------------------------------------------------------- leaderboards

        public Leaderboard CreateLeaderboardWithGlobalID(string globalID)
        {
            return new Leaderboard(globalID);
        }

        public void ReportScoreWithGlobalID(string globalID, long score, Score.ReportScoreCompletion onCompletion)
        {
            Debug.Log("GameServices.ReportScoreWithGlobalID " + globalID + " " + score);
            if (string.IsNullOrEmpty(globalID))
            {
                if (onCompletion != null) onCompletion(false, "Leaderboard id is empty");
                return;
            }
            if (!s_bestScores.TryGetValue(globalID, out long best) || score > best) s_bestScores[globalID] = score;
            if (onCompletion != null) onCompletion(true, null);
        }

        /// <summary>The scores of a leaderboard, best first, ranked from 1.</summary>
        internal static List<Score> Scores(string globalID)
        {
            List<Score> scores = new List<Score>();
            if (globalID != null && s_bestScores.TryGetValue(globalID, out long best))
                scores.Add(new Score(globalID, new User(LocalUser.LocalIdentifier, LocalUser.LocalName), best, 1));
            return scores;
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, GameServiceViewClosed onCompletion)
        {
            Debug.Log("GameServices.ShowLeaderboardUIWithGlobalID " + globalID + " " + timeScope + " (no native view here)");
            if (onCompletion != null) onCompletion(null);
        }

        // ---------------------------------------------------------------- achievements

        public Achievement CreateAchievementWithGlobalID(string globalID)
        {
            return new Achievement(globalID, Progress(globalID));
        }

        public int GetNoOfStepsForCompletingAchievement(string globalID)
        {
            IDContainer entry = AchievementEntry(globalID);
            if (entry == null)
            {
                Debug.LogWarning("GameServices: no achievement " + globalID + " in the settings");
                return 0;
            }
            return entry.NoOfSteps;
        }

        public void ReportProgressWithGlobalID(string globalID, double percentage, Achievement.ReportProgressCompletion onCompletion)
        {
            Debug.Log("GameServices.ReportProgressWithGlobalID " + globalID + " " + percentage);
            string error = string.IsNullOrEmpty(globalID) ? "Achievement id is empty"
                : double.IsNaN(percentage) || double.IsInfinity(percentage) ? "Invalid progress " + percentage
                : null;
            if (error != null)
            {
                if (onCompletion != null) onCompletion(false, error);
                return;
            }
            double value = Math.Max(0.0, Math.Min(100.0, percentage));
            int index = s_progress.FindIndex(p => p.Key == globalID);
            if (index < 0) s_progress.Add(new KeyValuePair<string, double>(globalID, value));
            else if (value > s_progress[index].Value) s_progress[index] = new KeyValuePair<string, double>(globalID, value);
            if (onCompletion != null) onCompletion(true, null);
        }

        public void LoadAchievements(Action<Achievement[], string> onCompletion)
        {
            Debug.Log("GameServices.LoadAchievements");
            List<Achievement> list = new List<Achievement>();
            foreach (KeyValuePair<string, double> p in s_progress) list.Add(new Achievement(p.Key, p.Value));
            if (onCompletion != null) onCompletion(list.ToArray(), null);
        }

        public void LoadAchievementDescriptions(Action<AchievementDescription[], string> onCompletion)
        {
            Debug.Log("GameServices.LoadAchievementDescriptions");
            List<AchievementDescription> list = new List<AchievementDescription>();
            IDContainer[] ids = NPSettings.GameServicesSettings.AchievementIDCollection;
            if (ids != null)
                foreach (IDContainer id in ids)
                    if (id != null) list.Add(new AchievementDescription(id.GlobalID));
            if (onCompletion != null) onCompletion(list.ToArray(), null);
        }

        public void ShowAchievementsUI(GameServiceViewClosed onCompletion)
        {
            Debug.Log("GameServices.ShowAchievementsUI (no native view here)");
            if (onCompletion != null) onCompletion(null);
        }

        static double Progress(string globalID)
        {
            foreach (KeyValuePair<string, double> p in s_progress)
                if (p.Key == globalID) return p.Value;
            return 0.0;
        }

        static IDContainer AchievementEntry(string globalID)
        {
            IDContainer[] ids = NPSettings.GameServicesSettings.AchievementIDCollection;
            if (ids == null) return null;
            foreach (IDContainer id in ids)
                if (id != null && id.GlobalID == globalID) return id;
            return null;
        }
    }
}
