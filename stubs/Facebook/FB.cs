// Stand-in for the Facebook SDK's FB (Facebook.Unity; SDK stand-in, see README): a plain sign-in stand-in
// with no network. Init answers at once. A login signs the local user in (state in memory only) with the
// permissions asked for; a publish login adds its permissions to the current token. FB.API answers the
// Graph paths the game uses from that state: "me" (id, name, picture, and the posted score once there is
// one), "me/friends" (an empty friend list), "me/scores" (POST stores formData["score"]; GET lists it);
// any Graph call made while signed out fails with "not logged in", an unknown path fails too. Shares
// succeed with a new post id; app requests and invites succeed with a new request id. Every callback is
// called before the call returns, and every call is logged. Only a test may make logins fail, by setting
// the internal loginError (visible to the Game.Tests assembly only); a login then answers that error and
// signs nobody in.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        const string UserName = "Player";

        /// <summary>Set by a test to make logins answer this error.</summary>
        internal static string loginError;

        static long s_nextId;
        static long? s_score;

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse = null)
        {
            Debug.Log("FB.Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions " + Join(permissions));
            Answer(callback, LogIn(permissions, false));
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithPublishPermissions " + Join(permissions));
            Answer(callback, LogIn(permissions, true));
        }

        public static void LogOut()
        {
            Debug.Log("FB.LogOut");
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Debug.Log("FB.API " + method + " " + query);
            Answer(callback, Graph(query ?? string.Empty, method, formData));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("FB.FeedShare " + link + " \"" + linkName + "\"");
            Answer(callback, Share());
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("FB.ShareLink " + contentURL + " \"" + contentTitle + "\"");
            Answer(callback, Share());
        }

        public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback = null)
        {
            Debug.Log("FB.AppRequest " + actionType + " to " + Join(to) + " \"" + message + "\"");
            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["request"] = NewId();
            answer["to"] = to == null ? new List<object>() : new List<object>(to);
            Answer(callback, FacebookResult.Success(answer));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Debug.Log("FB.Mobile.AppInvite " + appLinkUrl);
                Dictionary<string, object> answer = new Dictionary<string, object>();
                answer["didComplete"] = true;
                answer["request"] = NewId();
                Answer(callback, FacebookResult.Success(answer));
            }
        }

        // ---------------------------------------------------------------- the local user

        static FacebookResult LogIn(IEnumerable<string> permissions, bool publish)
        {
            if (loginError != null) return FacebookResult.Failure(loginError);
            List<string> granted = new List<string>();
            if (publish && AccessToken.CurrentAccessToken != null) granted.AddRange(AccessToken.CurrentAccessToken.Permissions);
            if (permissions != null)
                foreach (string p in permissions)
                    if (!string.IsNullOrEmpty(p) && !granted.Contains(p)) granted.Add(p);

            AccessToken token = new AccessToken(Guid.NewGuid().ToString("N"), UserId(), granted);
            AccessToken.CurrentAccessToken = token;

            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["access_token"] = token.TokenString;
            answer["user_id"] = token.UserId;
            answer["granted_permissions"] = string.Join(",", granted);
            answer["declined_permissions"] = string.Empty;
            return FacebookResult.Success(answer);
        }

        /// <summary>A Graph-style numeric id, the same on every run on this machine.</summary>
        static string UserId()
        {
            string hex = SystemInfo.deviceUniqueIdentifier;
            ulong n = ulong.Parse(hex.Substring(0, 12), NumberStyles.HexNumber);
            return (100000000000000UL + n % 900000000000000UL).ToString(CultureInfo.InvariantCulture);
        }

        static string NewId()
        {
            ++s_nextId;
            return DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + s_nextId.ToString(CultureInfo.InvariantCulture);
        }

        static FacebookResult Share()
        {
            string user = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : UserId();
            string postId = user + "_" + NewId();
            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["postId"] = postId;
            return FacebookResult.Success(answer, postId);
        }

        // ---------------------------------------------------------------- Graph

        static FacebookResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn) return FacebookResult.Failure("not logged in");

            string path = query.TrimStart('/');
            int queryStart = path.IndexOf('?');
            if (queryStart >= 0) path = path.Substring(0, queryStart);
            path = path.TrimEnd('/');

            if (path == "me" && method == HttpMethod.GET) return FacebookResult.Success(Me());
            if (path == "me/friends" && method == HttpMethod.GET)
            {
                Dictionary<string, object> friends = new Dictionary<string, object>();
                friends["data"] = new List<object>();
                return FacebookResult.Success(friends);
            }
            if (path == "me/scores" && method == HttpMethod.POST)
            {
                string text = null;
                if (formData == null || !formData.TryGetValue("score", out text) || !long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long score))
                    return FacebookResult.Failure("(#100) score must be an integer, not '" + text + "'");
                s_score = score;
                Dictionary<string, object> answer = new Dictionary<string, object>();
                answer["success"] = true;
                return FacebookResult.Success(answer);
            }
            if (path == "me/scores" && method == HttpMethod.GET) return FacebookResult.Success(Scores());
            return FacebookResult.Failure("unsupported Graph request: " + method + " " + query);
        }

        static Dictionary<string, object> Me()
        {
            string id = AccessToken.CurrentAccessToken.UserId;
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["url"] = "https://graph.facebook.com/" + id + "/picture?width=100&height=100";
            data["is_silhouette"] = true;
            Dictionary<string, object> picture = new Dictionary<string, object>();
            picture["data"] = data;

            Dictionary<string, object> me = new Dictionary<string, object>();
            me["id"] = id;
            me["name"] = UserName;
            me["picture"] = picture;
            if (s_score.HasValue) me["scores"] = Scores();
            return me;
        }

        static Dictionary<string, object> Scores()
        {
            List<object> list = new List<object>();
            if (s_score.HasValue)
            {
                Dictionary<string, object> entry = new Dictionary<string, object>();
                entry["score"] = s_score.Value;
                list.Add(entry);
            }
            Dictionary<string, object> scores = new Dictionary<string, object>();
            scores["data"] = list;
            return scores;
        }

        static void Answer<T>(FacebookDelegate<T> callback, FacebookResult result) where T : class, IResult
        {
            if (callback != null) callback(result as T);
        }

        static string Join(IEnumerable<string> items)
        {
            return items == null ? string.Empty : string.Join(",", items);
        }
    }
}
