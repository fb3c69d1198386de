/*
 * Wraps the Voxel Busters native plugin's game services, reached through NPBinding.GameServices,
 * as a singleton for login, friends and users, leaderboards and achievements. Awake copies the
 * configured leaderboard and achievement global IDs into lists. Most public calls first check
 * IsAvailable, and when the service is missing they call the caller's delegate right away with a
 * failure value instead of reaching the plugin. Score loading works on the leaderboard last made
 * by CreateLeaderboardWithGlobalID, and loaded achievements and descriptions are cached by
 * identifier. The static methods at the end only log results and can be passed as completion
 * delegates.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.Collections.Generic;

public class GVBGameServicesManager : GSingletonMono<GVBGameServicesManager> 
{
    /// <summary>
    /// Completion for achievement loads; the argument is true when loading failed or the service is
    /// unavailable.
    /// </summary>
    public delegate void func(bool error);

    List<string> m_listLeaderboard = new List<string>();    
    List<string> m_listAchievement = new List<string>();

    /// <summary>
    /// Set by CreateLeaderboardWithGlobalID; while it is null the three score-loading methods
    /// return without calling back.
    /// </summary>
    Leaderboard m_curLeaderboard;
    /// <summary>
    /// Keyed by GlobalIdentifier and filled by OnLoadAchievementsCB; a later load overwrites
    /// entries with the same key and never removes any.
    /// </summary>
    Dictionary<string, Achievement> m_hashAchievement = new Dictionary<string, Achievement>();
    /// <summary>
    /// Keyed by description Identifier and filled by OnLoadAchievementDescriptionsCB the same way.
    /// </summary>
    Dictionary<string, AchievementDescription> m_hashAchievementDesc = new Dictionary<string, AchievementDescription>();
    func m_onAchievement;
    func m_onAchievementDesc;
    /// <summary>
    /// Kept for OnGameServiceLoginCB, which both the plugin reply and the timeout call.
    /// </summary>
    LocalUser.AuthenticationCompletion m_onLoginCallback;
    /// <summary>
    /// Timeout in seconds from the latest Login; 0 or less schedules no timer.
    /// </summary>
    float m_fTimeOut;

    public bool initState = true;

    public List<string> listLeaderboard
    {
        get{ return m_listLeaderboard;}
    }

	public List<string> listAchievement
    {
        get{ return m_listAchievement;}
    }

    public bool available
    {
        get{ return NPBinding.GameServices.IsAvailable();}
    }

    public bool authenticated
    {
        get{ return NPBinding.GameServices.LocalUser.IsAuthenticated;}
    }

    public override void Awake()
    {
        // The base Awake runs first, then the IDs are appended in the order the settings list
        // them.
        base.Awake();
        
        IDContainer[] leaderboard = NPSettings.GameServicesSettings.LeaderboardIDCollection;
        
        IDContainer[] achievement = NPSettings.GameServicesSettings.AchievementIDCollection;

        for (int i = 0; i < leaderboard.Length; ++i)
            m_listLeaderboard.Add(leaderboard[i].GlobalID);

        for (int i = 0; i < achievement.Length; ++i)
            m_listAchievement.Add(achievement[i].GlobalID);
    }

    void OnEnable()
    {
    }

    public void Reset()
    {
        // Removes the plugin's GameServices component from the NPBinding object, if one is
        // attached.
        GameServices gs = NPBinding.Instance.GetComponent<GameServices>();
        if (null != gs)
        {
            Debug.Log("GVBGameServicesManager::Reset GameServices=" + gs);
            Object.Destroy(gs);
        }
    }

    /// <summary>
    /// When the service is unavailable, onCallback gets (false, "error") at once and no timer
    /// starts. Otherwise any earlier timeout is cancelled and a new one scheduled, so repeated
    /// logins keep one pending timer. Example: Login(cb, 10f) calls cb(false, "Game service login
    /// time out") after 10 s unless the plugin answers first.
    /// </summary>
    public void Login(LocalUser.AuthenticationCompletion onCallback, float fTimeOut = 0f)
    {
        m_fTimeOut = fTimeOut;

        if (!available)
        {
            if (null != onCallback)
                onCallback(false, "error");
            
            return;
        }

        m_onLoginCallback = onCallback;

        CancelInvoke("OnLoginTimeOut");
        if (0f < m_fTimeOut)
            Invoke("OnLoginTimeOut", m_fTimeOut);

        NPBinding.GameServices.LocalUser.Authenticate(OnGameServiceLoginCB);
    }

    public void Logout(LocalUser.SignOutCompletion onCallback)
    {
        if (!available)
        {
            if (null != onCallback)
                onCallback(false, "error");
            
            return;
        }

        NPBinding.GameServices.LocalUser.SignOut(onCallback);
    }

    public void LoadFriend(LocalUser.LoadFriendsCompletion onCallback)
    {
        if (!available)
        {
            if (null != onCallback)
                onCallback(null, "error");
            
            return;
        }

        NPBinding.GameServices.LocalUser.LoadFriends(onCallback);
    }

    public void LoadLocalUser(User.LoadUsersCompletion onCallback)
    {
        if (!available)
        {
            if (null != onCallback)
                onCallback(null, "error");
            
            return;
        }

        // Wraps the local user's identifier in a one-element array so LoadUsers can fetch that
        // profile.
        string [] userIDList = new string[1] { NPBinding.GameServices.LocalUser.Identifier };
        LoadUsers (userIDList, onCallback);
    }

    public void LoadUsers(string [] strUserIDList, User.LoadUsersCompletion onCallback)
    {
        if (!available)
        {
            if (null != onCallback)
                onCallback(null, "error");
            
            return;
        }

        NPBinding.GameServices.LoadUsers(strUserIDList, onCallback);
    }

    public Leaderboard CreateLeaderboardWithGlobalID(string strGID, int nMaxScoreResult = 20)
    {
        // Replaces the leaderboard used by the score-loading methods; MaxResults defaults to 20
        // entries per load.
        m_curLeaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(strGID); 
        m_curLeaderboard.MaxResults = nMaxScoreResult;
        
        return m_curLeaderboard;
    }

    public void LoadPlayerCenteredScores(Leaderboard.LoadScoreCompletion onCallback)
    {
        // With no leaderboard created yet, this returns without calling onCallback.
        if (null == m_curLeaderboard)
            return;

        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(null, null, "error");
            
            return;
        }

        m_curLeaderboard.LoadPlayerCenteredScores(onCallback);
    }

    public void LoadTopScores(Leaderboard.LoadScoreCompletion onCallback) 
    {
        if (null == m_curLeaderboard)
            return;

        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(null, null, "error");
            
            return;
        }

        m_curLeaderboard.LoadTopScores(onCallback);
    }

    public void LoadMoreScores(eLeaderboardPageDirection eDirection, Leaderboard.LoadScoreCompletion onCallback) 
    {
        if (null == m_curLeaderboard)
            return;

        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(null, null, "error");
            
            return;
        }

        // eDirection is passed straight to the plugin to page through the current leaderboard.
        m_curLeaderboard.LoadMoreScores(eDirection, onCallback);
    }

    public void ReportScoreWithGlobalID(string strGID, long nScore, Score.ReportScoreCompletion onCallback)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(false, "error");
            
            return;
        }

        NPBinding.GameServices.ReportScoreWithGlobalID(strGID, nScore, onCallback);
    }

    public Achievement CreateAchievementWithGlobalID(string strGID)
    {
        return NPBinding.GameServices.CreateAchievementWithGlobalID(strGID); 
    }

    /// <summary>
    /// onCallback gets true (failed) at once if the service is unavailable; otherwise it is stored
    /// until OnLoadAchievementDescriptionsCB runs.
    /// </summary>
    public void LoadAchievementDescriptions(func onCallback)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(true);

            return;
        }

        m_onAchievementDesc = onCallback;
        NPBinding.GameServices.LoadAchievementDescriptions(OnLoadAchievementDescriptionsCB);
    }

    public void LoadAchievements(func onCallback)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(true);
            
            return;
        }

        m_onAchievement = onCallback;
        NPBinding.GameServices.LoadAchievements(OnLoadAchievementsCB);
    }

    public void ReportProgressWithGlobalID(string strGID, int nPoint, Achievement.ReportProgressCompletion onCallback)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback(false, "error");
            
            return;
        }

        int nSteps = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(strGID);
        // Turns steps into a percentage: 3 of 10 steps gives 30. An nSteps of 0 gives infinity, or
        // NaN when nPoint is also 0, because double division does not throw.
        double dPercent = nPoint / (double)nSteps * 100f;

        NPBinding.GameServices.ReportProgressWithGlobalID(strGID, dPercent, onCallback);
    }

    /// <summary>
    /// Returns null until LoadAchievements has stored an achievement with this global ID.
    /// </summary>
    public Achievement FindAchievement(string strGID)
    {
        Achievement stAchievement = null;
        if (m_hashAchievement.TryGetValue(strGID, out stAchievement))
            return stAchievement;

        return null;
    }

    public void ShowAchievementsUI(GameServices.GameServiceViewClosed onCallback = null)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback("error");
            
            return;
        }

        NPBinding.GameServices.ShowAchievementsUI(onCallback);
    }

    public void ShowLeaderboardUIWithGlobalID(string strGID, eLeaderboardTimeScope eTimeScope, GameServices.GameServiceViewClosed onCallback = null)
    {
        if (!NPBinding.GameServices.IsAvailable())
        {
            if (null != onCallback)
                onCallback("error");
            
            return;
        }

        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(strGID, eTimeScope, onCallback);
    }

    void OnLoginTimeOut()
    {
        // Reports failure through the same path as a plugin reply.
        OnGameServiceLoginCB(false, "Game service login time out");
    }

    void OnGameServiceLoginCB(bool success, string error)
    {
        // Cancelling here stops a pending timeout once a reply has arrived.
        CancelInvoke("OnLoginTimeOut");

        if (null != m_onLoginCallback)
            m_onLoginCallback(success, error);
    }

	void OnLoadAchievementDescriptionsCB (AchievementDescription[] _descriptions, string _error)
	{
        // The delegate runs before the descriptions are stored, so it is called even on error and
        // sees m_hashAchievementDesc as earlier loads left it.
        if (null != m_onAchievementDesc)
            m_onAchievementDesc(!string.IsNullOrEmpty(_error));

		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (null != _descriptions)
		{
            int iMax = _descriptions.Length;

			for (int i = 0; i < iMax; ++i)
				m_hashAchievementDesc[_descriptions[i].Identifier] = _descriptions[i];
		}
	}

	void OnLoadAchievementsCB (Achievement[] _achievements, string _error)
	{
		// An error is logged, and the delegate below still gets true.
		if (!string.IsNullOrEmpty(_error))
		{
            Debug.LogError(_error);
		}
		else if (null != _achievements)
		{
            int iMax = _achievements.Length;
            for (int i = 0; i < iMax; ++i)
                m_hashAchievement[_achievements[i].GlobalIdentifier] = _achievements[i];
		}

        // Runs after m_hashAchievement is updated, so FindAchievement inside the callback sees the
        // loaded achievements.
        if (null != m_onAchievement)
            m_onAchievement(!string.IsNullOrEmpty(_error));
	}
	
	#region Event Listner Methods
	
	/// <summary>
	/// On error this logs and returns; on success it logs the local user's details.
	/// </summary>
	public static void OnLoginCB (bool _success, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_success)
		{
			Debug.Log(string.Format("Local user details= {0}.", NPBinding.GameServices.LocalUser));
		}
	}
	
	public static void OnLogoutCB (bool _success, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_success)
		{
			Debug.Log("Local user is signed out successfully!");
		}
	}
	
	/// <summary>
	/// Logs each friend's name; a null array logs nothing.
	/// </summary>
	public static void OnLoadFriendCB (User[] _friends, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_friends != null)
		{
			// Loaded friend list
			foreach (User _user in _friends)
			{
				Debug.Log(_user.Name);
			}
		}
	}

	public static void OnLoadUserCB (User[] _users, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_users != null)
		{
			foreach (User _user in _users)
			{
				Debug.Log(_user.Name);
			}
		}
	}

	/// <summary>
	/// Logs the entry count, the local user's score or NULL, and each entry by index; nothing is
	/// logged when _scores is null.
	/// </summary>
	public static void OnLoadScoresCB (Score[] _scores, Score _localUserScore, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_scores != null)
		{
			int _noOfScoreEntries = _scores.Length;
			Debug.Log(string.Format("Totally {0} score entries were loaded.", _noOfScoreEntries)); 

			Debug.Log(string.Format("Local user score= {0}.", (_localUserScore == null) ? "NULL" : _localUserScore.ToString()));

			for (int _count = 0; _count < _noOfScoreEntries; _count++)
			{
				Debug.Log(string.Format("[Index {0}]: {1}.", _count, _scores[_count]));
			}
		}
	}

	public static void OnReportScoresCB (bool _success, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_success)
			Debug.Log("Request to report score to leaderboard finished successfully");
	}

	/// <summary>
	/// Logs a message only when _status is true and there is no error.
	/// </summary>
	public static void OnReportProgressWithGlobalIDCB (bool _status, string _error)
	{
		if (!string.IsNullOrEmpty(_error))
		{
			Debug.LogError(_error);
			return;
		}
		
		if (_status)
			Debug.Log("Request to report progress of achievement with finished successfully.");
	}
	#endregion
};
