/*
 * Wraps the Facebook Unity SDK in one scene object. It handles login with read permissions and
 * optional publish permissions, app invites and app requests, feed and link sharing, Graph API
 * reads of the player and friends with their scores, score posting, and cached profile picture
 * downloads. Each operation stores the caller's delegate in a field and gives the SDK one of the
 * private result handlers, which later call that delegate with (error, cancelled), where success
 * is (null, false). Each kind of operation has one field, so starting a second one before the
 * first answers replaces the earlier delegate. Start runs FB.Init, and Logout stops downloads and
 * empties the picture cache.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

public class GFaceBookManager : GSingletonMono<GFaceBookManager> 
{
    /// <summary>
    /// Completion signature for login, invite, request, friend, my-info and score calls: error is
    /// null on success, and IsCancelled is true only when the user dismissed a dialog.
    /// </summary>
    public delegate void func(string error, bool IsCancelled);
    /// <summary>
    /// Share completion: postID carries result.PostId on success and an empty string on error or
    /// cancel.
    /// </summary>
    public delegate void funcShare(string postID, string error, bool IsCancelled);
    public delegate void funcTexture(Texture2D texutre);

    /// <summary>
    /// Profile data filled from Graph API replies by OnFriendCallback and OnMyInfoCallback; score
    /// stays 0 when a reply has no scores entry.
    /// </summary>
    public struct User
    {
        public string id;
        public string name;
        public int score;
        public string url;
        public bool silhouette;
    }

    /// <summary>
    /// Shared by Login, LoginForPublish, AppInvite and Request, so only the latest of these gets an
    /// answer; the result handlers set it to null after calling it, except while a publish login is
    /// being chained.
    /// </summary>
    func m_onCallback;
    func m_onFriendCallback;
    func m_onMyInfoCallback;
    func m_onPostScoreCallback;
    funcShare m_onCallbackShare;
    /// <summary>
    /// When true, a successful read-permission login without publish_actions is followed by a
    /// publish-permission login before the caller hears of success.
    /// </summary>
    bool m_IsPublishActions;

    /// <summary>
    /// Held by value, so the myInfo getter hands out a copy; the stored fields change only in
    /// OnMyInfoCallback.
    /// </summary>
    User m_myInfo = new User();
    List<User> m_listFriend = new List<User>();

    /// <summary>
    /// Downloaded textures by URL; entries stay until Logout clears the map.
    /// </summary>
    Dictionary<string, Texture2D> m_hashPicture = new Dictionary<string, Texture2D>();
    /// <summary>
    /// URLs with a download in progress, each mapped to the delegates waiting for it; the first
    /// delegate queued for a URL is what starts its coroutine.
    /// </summary>
    Dictionary<string, List<funcTexture>> m_hashPictureCallback = new Dictionary<string, List<funcTexture>>();

    public bool connected
    {
        get { return FB.IsLoggedIn;}
    }

    public bool publishAction
    {
        // The token lookup runs only after FB.IsLoggedIn is true; the result is true only when the
        // current token lists publish_actions.
        get
        {
            if (false == FB.IsLoggedIn)
                return false;

            if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                return false;

            return true;
        }
    }

    public User myInfo
    {
        get{ return m_myInfo;}
    }

    /// <summary>
    /// Returns the live list, which OnFriendCallback clears and refills on each successful load.
    /// </summary>
    public List<User> listFriend
    {
        get{ return m_listFriend;}
    }

	// Use this for initialization
	void Start () 
	{
        // OnHideUnity is passed as the hide callback, so game time stops while the SDK covers the
        // game.
        FB.Init(this.OnInitComplete, this.OnHideUnity, null);
	}

    /// <summary>
    /// Requests read permissions. HandleResult then reports to onCallback, or chains
    /// LoginForPublish with the same delegate when IsPublishActions is set and the token lacks
    /// publish_actions.
    /// </summary>
    public void Login(func onCallback, bool IsPublishActions = true)
    {
        Debug.Log("GFacebookManager::Login");
        m_onCallback = onCallback;
        m_IsPublishActions = IsPublishActions;
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, HandleResult);
    }

    public void LoginForPublish(func onCallback)
    {
        Debug.Log("GFacebookManager::LoginForPublish");
        // Cleared first so HandleResult, when it gets this login's result, reports to the caller
        // instead of chaining another publish login.
        m_IsPublishActions = false;
        m_onCallback = onCallback;
        List<string> permissions = new List<string>();
        permissions.Add("publish_actions");
        FB.LogInWithPublishPermissions(permissions, HandleResult);
    }

    public void Logout()
    {
        FB.LogOut();

        // Stopping coroutines ends every picture download in progress; delegates waiting in
        // m_hashPictureCallback are dropped with the map and never called.
        StopAllCoroutines();
        m_hashPicture.Clear();
        m_hashPictureCallback.Clear();
    }

    public void AppInvite(string url, func onCallback, Uri previewImageUrl = null)
    {
        m_onCallback = onCallback;
        // url is parsed by new Uri right away, so it must be an absolute URI string or the
        // constructor throws before the SDK is reached.
        FB.Mobile.AppInvite(new Uri(url), previewImageUrl, InviteResult);
    }

    public void LoadFriend(func onCallback)
    {
        m_onFriendCallback = onCallback;
        // Asks for each friend's name, a 100x100 picture and scores; OnFriendCallback parses the
        // reply into m_listFriend.
        FB.API("me/friends?fields=name,picture.width(100).height(100),scores", HttpMethod.GET, OnFriendCallback);
    }

    public void GetMyInfo(func onCallback)
    {
        m_onMyInfoCallback = onCallback;
        // Same fields as LoadFriend, but for the logged-in user; OnMyInfoCallback writes them into
        // m_myInfo.
        FB.API("me?fields=name,picture.width(100).height(100),scores", HttpMethod.GET, OnMyInfoCallback);
    }

    public void PostScore(int nScore, func onCallback)
    {
        m_onPostScoreCallback = onCallback;
        var formData = new Dictionary<string, string>();
        formData["score"] = nScore.ToString();
        // The score goes as form field score; OnPostScoreCallback answers and leaves
        // m_onPostScoreCallback assigned.
        FB.API("/me/scores", HttpMethod.POST, OnPostScoreCallback, formData);
    }

    public void Share(string url, string title, string caption, string desc, string imageUrl, funcShare onCallback)
    {
        m_onCallbackShare = onCallback;
        // Share and ShareLink both use m_onCallbackShare and ShareResult; url and imageUrl go
        // through new Uri, so both must be absolute.
        FB.FeedShare(string.Empty, new Uri(url), title, caption, desc, new Uri(imageUrl), string.Empty, ShareResult);
    }

    public void ShareLink(string url, string title, string desc, string imageUrl, funcShare onCallback)
    {
        m_onCallbackShare = onCallback;
        FB.ShareLink(new Uri(url), title, desc, new Uri(imageUrl), ShareResult);
    }

    /// <summary>
    /// Answers through onSuccess, at once if the URL is cached, otherwise when the download ends.
    /// Callers asking for a URL that is still downloading join one list, and only the first starts
    /// OnPictureCB, so each URL is fetched once. Example: three calls for URL A before it finishes
    /// give a list of three delegates and one coroutine, and all three get the same texture. A null
    /// or empty url returns without calling onSuccess.
    /// </summary>
    public void GetPicture(string url, funcTexture onSuccess)
    {
        if (String.IsNullOrEmpty(url))
            return;

        Texture2D texture = null;

        if (m_hashPicture.TryGetValue(url, out texture))
        {
            if (onSuccess != null)
                onSuccess(texture);

            return;
        }

        List<funcTexture> listCB = null;

        if (false == m_hashPictureCallback.TryGetValue(url, out listCB))
        {
            listCB = new List<funcTexture>();
            m_hashPictureCallback.Add(url, listCB);
        }
        
        // A null onSuccess is still queued and counts as the first caller; OnPictureCB skips null
        // entries when it calls them.
        listCB.Add(onSuccess);

        if (listCB.Count == 1)
            StartCoroutine(OnPictureCB(url));
    }

    public void Request(func onCallback, string message, string requestID, string objectID, string data, string title)
    {
        m_onCallback = onCallback;
        // An app request reports its own result, so no publish login is chained from it.
        m_IsPublishActions = false;
        // requestID is split on commas into the recipient list; an empty string gives one empty
        // entry.
        FB.AppRequest(message, OGActionType.SEND, objectID, requestID.Split(','), data, title, callback: HandleResult);
    }

    void InviteResult(IAppInviteResult result)
    {
        // Checks error, then cancel, then a non-empty RawResult. A result that matches none of
        // these is only logged, and m_onCallback stays assigned.
        if (null == result || !String.IsNullOrEmpty(result.Error))
        {
            string error = (null == result) ? "unknown error" : result.Error;
            Debug.LogError("GFacebookManager::InviteResult : " + error);
            if (m_onCallback != null)
            {
                m_onCallback(error, false);
                m_onCallback = null;
            }

            return;
        }
        
        if (result.Cancelled)
        {
            if (m_onCallback != null)
            {
                m_onCallback(null, true);
                m_onCallback = null;
            }
            
            return;
        }

        if (false == String.IsNullOrEmpty(result.RawResult))
        {
            if (m_onCallback != null)
            {
                m_onCallback(null, false);
                m_onCallback = null;
            }
            
            return;
        }

        Debug.LogError("GFacebookManager::InviteResult result empty ");
    }

    void ShareResult(IShareResult result)
    {
        // Same order of checks as InviteResult; only the success branch passes a post ID.
        if (null == result || !String.IsNullOrEmpty(result.Error))
        {
            string error = (null == result) ? "unknown error" : result.Error;
            Debug.LogError("GFacebookManager::ShareResult : " + error);
            if (m_onCallbackShare != null)
            {
                m_onCallbackShare(String.Empty, error, false);
                m_onCallbackShare = null;
            }
            
            return;
        }

        if (result.Cancelled)
        {
            if (m_onCallbackShare != null)
            {
                m_onCallbackShare(string.Empty, null, true);
                m_onCallbackShare = null;
            }

            return;
        }

        if (false == String.IsNullOrEmpty(result.RawResult))
        {
            if (m_onCallbackShare != null)
            {
                m_onCallbackShare(result.PostId, null, false);
                m_onCallbackShare = null;
            }
            
            return;
        }
        
        Debug.LogError("GFacebookManager::ShareResult result empty ");
    }

    /// <summary>
    /// Result handler for Login, LoginForPublish and Request, with the same order of checks as
    /// InviteResult.
    /// </summary>
    void HandleResult(IResult result) 
    {
        if (null == result || !String.IsNullOrEmpty(result.Error))
        {
            string error = (null == result) ? "unknown error" : result.Error;
            Debug.LogError("GFacebookManager::HandleResult : " + error);
            if (m_onCallback != null)
            {
                m_onCallback(error, false);
                m_onCallback = null;
            }

            return;
        }
        
        if (result.Cancelled)
        {
            if (m_onCallback != null)
            {
                m_onCallback(null, true);
                m_onCallback = null;
            }
            
            return;
        }

        if (false == String.IsNullOrEmpty(result.RawResult))
        {
            if (m_onCallback != null)
            {
                // With publish requested but not granted, m_onCallback is kept so
                // OnLoginForPublish can pass it on. Invoke runs that login 0.5 s later on this
                // object rather than from inside the SDK callback.
                if (m_IsPublishActions && !AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    Debug.Log("Facebook login request publish_actions permission");
                    Invoke("OnLoginForPublish", 0.5f);
                }
                else
                {
                    m_onCallback(null, false);
                    m_onCallback = null;
                }
            }

            return;
        }
        
        Debug.LogError("GFacebookManager::HandleResult result empty ");
    }

    void OnLoginForPublish()
    {
        // Passes on the delegate that HandleResult kept; LoginForPublish clears
        // m_IsPublishActions, so this chain runs at most once per Login.
        LoginForPublish(m_onCallback);
    }

    void OnPostScoreCallback(IGraphResult result)
    {
        // Unlike HandleResult, this and the other Graph callbacks do not clear their delegate
        // after calling it.
        if (null != result && String.IsNullOrEmpty(result.Error))
        {
            if (m_onPostScoreCallback != null)
                m_onPostScoreCallback(null, false);

            return;
        }

        string error = (null == result) ? "unknown error" : result.Error;
        Debug.LogError(error);
        if (m_onPostScoreCallback != null)
            m_onPostScoreCallback(error, false);
    }

    void OnFriendCallback(IGraphResult result)
    {
        if (null != result && String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("GFacebookManager::OnFriendCallback = " + result.ToString());
            IDictionary<string, object> dic = result.ResultDictionary;
            // The casts depend on the reply's shape; a missing key or a different type throws
            // here, before the callback runs.
            List<object> listData = (List<object>)dic["data"];
            // Cleared only after the data list has been read, so a failed request leaves the
            // previous friend list in place.
            m_listFriend.Clear();

            foreach (object data in listData)
            {
                Dictionary<string, object> unit = (Dictionary<string, object>)data;

                User stUser = new User();
                stUser.id = (string)unit["id"];
                stUser.name = (string)unit["name"];
                Dictionary<string, object> picture = (Dictionary<string, object>)((Dictionary<string, object>)unit["picture"])["data"];
                stUser.url = (string)picture["url"];
                stUser.silhouette = (bool)picture["is_silhouette"];
                stUser.score = 0;
                if (unit.ContainsKey("scores"))
                {
                    Dictionary<string, object> scores = (Dictionary<string, object>)unit["scores"];
                    List<object> dataScore = (List<object>)scores["data"];
                    // Each entry in scores.data overwrites score, so the last one wins; entries 10
                    // then 25 leave 25.
                    foreach (object scoreUnit in dataScore)
                    {
                        Dictionary<string, object> scoreData = (Dictionary<string, object>)scoreUnit;
                        stUser.score = GValueParse.IntParse(scoreData["score"].ToString());
                    }
                }

                m_listFriend.Add(stUser);
            }

            if (m_onFriendCallback != null)
                m_onFriendCallback(null, false);

            return;
        }
        
        string error = (null == result) ? "unknown error" : result.Error;
        Debug.LogError(error);
        if (m_onFriendCallback != null)
            m_onFriendCallback(error, false);
    }

    void OnMyInfoCallback(IGraphResult result)
    {
        if (null != result && String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("GFacebookManager::OnMyInfoCallback = " + result.ToString());
            Dictionary<string, object> dic = (Dictionary<string, object>)result.ResultDictionary;

            // m_myInfo is written field by field, so an exception partway through leaves earlier
            // fields already replaced.
            m_myInfo.id = (string)dic["id"];
            m_myInfo.name = (string)dic["name"];
            Dictionary<string, object> picture = (Dictionary<string, object>)((Dictionary<string, object>)dic["picture"])["data"];
            m_myInfo.url = (string)picture["url"];
            m_myInfo.silhouette = (bool)picture["is_silhouette"];
            m_myInfo.score = 0;
                        
            if (dic.ContainsKey("scores"))
            {                
                Dictionary<string, object> scores = (Dictionary<string, object>)dic["scores"];
                List<object> dataScore = (List<object>)scores["data"];
                // As with friends, the last score entry in the list is the one kept.
                foreach (object scoreUnit in dataScore)
                {
                    Dictionary<string, object> scoreData = (Dictionary<string, object>)scoreUnit;
                    m_myInfo.score = GValueParse.IntParse(scoreData["score"].ToString());
                }
            }
            
            if (m_onMyInfoCallback != null)
                m_onMyInfoCallback(null, false);
            
            return;
        }
        
        string error = (null == result) ? "unknown error" : result.Error;
        Debug.LogError(error);
        if (m_onMyInfoCallback != null)
            m_onMyInfoCallback(error, false);
    }

    void OnInitComplete()
    {
        // ActivateApp runs only after FB.Init reports completion.
        FB.ActivateApp();
    }
    
    void OnHideUnity(bool isGameShown)
    {
        // timeScale 0 freezes scaled time while the SDK hides the game; picture downloads count
        // unscaled time, so their timeout keeps running.
        if (isGameShown)
            Time.timeScale = 1;
        else
            Time.timeScale = 0;
    }

    /// <summary>
    /// Retries one URL until a download succeeds. A request that errors or runs past 5 seconds of
    /// unscaled time is disposed, and the outer loop starts a new one. On success the texture is
    /// cached, every delegate queued for the URL is called, and the URL leaves
    /// m_hashPictureCallback so later GetPicture calls use the cache. StopAllCoroutines in Logout
    /// also ends it.
    /// </summary>
    IEnumerator OnPictureCB(string url)
    {
        while (true)
        {
            float fTime = 0;
            var www = new WWW(url);
            // Yields one frame before the first check of the new request.
            yield return null;

            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                fTime += Time.unscaledDeltaTime;
                // At 60 fps this is about 300 frames before the request is dropped and retried.
                if (5f < fTime)
                {
                    www.Dispose();
                    www = null;
                    break;
                }
                yield return null;
            }
            
            if (null != www)
            {
                // An error leaves www null, so the outer loop starts a fresh request for the same
                // URL.
                if (!string.IsNullOrEmpty(www.error))
                {
                    www.Dispose();
                    www = null;
                }
                else
                {
                    // Add throws if the URL is already cached. That cannot happen through
                    // GetPicture, which starts only one download per URL. Each read of www.texture
                    // makes a new texture, so it is read once and the request released.
                    Texture2D texture = www.texture;
                    www.Dispose();
                    m_hashPicture.Add(url, texture);
                    
                    List<funcTexture> listCB = null;
                    if (m_hashPictureCallback.TryGetValue(url, out listCB))
                    {
                        // Delegates run after the texture is in m_hashPicture, so a callback that
                        // asks for the same URL again is answered from the cache.
                        int i = 0, iMax = listCB.Count;
                        while (i < iMax)
                        {
                            if (null != listCB[i])
                                listCB[i](texture);
                            
                            ++i;
                        }
                        
                        listCB.Clear();
                    }
                    
                    m_hashPictureCallback.Remove(url);
                    break;
                }
            }
        }
    }
};
