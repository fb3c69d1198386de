// Stand-in for VoxelBusters NativePlugins' Leaderboard and Score (SDK stand-in, see README). A
// Leaderboard made by GameServices.CreateLeaderboardWithGlobalID reads the scores GameServices keeps for
// its id: LoadTopScores answers the first page (at most MaxResults scores, best first), LoadMoreScores
// the next or previous page, LoadPlayerCenteredScores the page around the local player; each also
// answers the local player's Score (null before one was reported). Callbacks are called before the call
// returns.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class Leaderboard
    {
        public delegate void LoadScoreCompletion(Score[] scores, Score localUserScore, string error);

        readonly string m_globalID;
        int m_offset;

        internal Leaderboard(string globalID)
        {
            m_globalID = globalID;
        }

        public int MaxResults { get; set; } = 25;

        public void LoadTopScores(LoadScoreCompletion onCompletion)
        {
            Debug.Log("Leaderboard.LoadTopScores " + m_globalID);
            m_offset = 0;
            Answer(onCompletion);
        }

        public void LoadPlayerCenteredScores(LoadScoreCompletion onCompletion)
        {
            Debug.Log("Leaderboard.LoadPlayerCenteredScores " + m_globalID);
            List<Score> scores = GameServices.Scores(m_globalID);
            int mine = scores.FindIndex(s => s.User.Identifier == LocalUser.LocalIdentifier);
            m_offset = Math.Max(0, mine - PageSize() / 2);
            Answer(onCompletion);
        }

        public void LoadMoreScores(eLeaderboardPageDirection pageDirection, LoadScoreCompletion onCompletion)
        {
            Debug.Log("Leaderboard.LoadMoreScores " + m_globalID + " " + pageDirection);
            if (pageDirection == eLeaderboardPageDirection.NEXT) m_offset += PageSize();
            else m_offset = Math.Max(0, m_offset - PageSize());
            Answer(onCompletion);
        }

        int PageSize() { return Math.Max(0, MaxResults); }

        void Answer(LoadScoreCompletion onCompletion)
        {
            List<Score> scores = GameServices.Scores(m_globalID);
            Score mine = scores.Find(s => s.User.Identifier == LocalUser.LocalIdentifier);
            int count = Math.Max(0, Math.Min(PageSize(), scores.Count - m_offset));
            Score[] page = count == 0 ? new Score[0] : scores.GetRange(m_offset, count).ToArray();
            if (onCompletion != null) onCompletion(page, mine, null);
        }
    }

    public class Score
    {
        public delegate void ReportScoreCompletion(bool success, string error);

        internal Score(string leaderboardGlobalID, User user, long value, int rank)
        {
            LeaderboardGlobalID = leaderboardGlobalID;
            User = user;
            Value = value;
            Rank = rank;
        }

        public string LeaderboardGlobalID { get; private set; }

        public User User { get; private set; }

        public long Value { get; private set; }

        public int Rank { get; private set; }

        public override string ToString()
        {
            return "#" + Rank + " " + User.Name + " " + Value;
        }
    }
}
