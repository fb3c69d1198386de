// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity; SDK stand-in, see README): the token of
// the local user the FB stand-in signed in. CurrentAccessToken is null while nobody is signed in;
// Permissions are the ones granted by the logins so far (a publish login adds to a read login's). As the
// SDK keeps its token on the phone, the token is kept in facebook.txt beside the PlayerPrefs
// (Engine.PrefsFolder), so a signed-in user is still signed in at the next start.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public class AccessToken
    {
        readonly List<string> m_permissions;

        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            m_permissions = new List<string>(permissions);
        }

        static AccessToken s_current;
        static string s_loadedFrom;

        public static AccessToken CurrentAccessToken
        {
            get
            {
                string file = FilePath;
                if (file != s_loadedFrom)
                {
                    s_loadedFrom = file;
                    s_current = null;
                    if (file != null && File.Exists(file))
                    {
                        string[] lines = File.ReadAllLines(file);
                        s_current = new AccessToken(lines[0], lines[1], lines[2].Split(','));
                    }
                }
                return s_current;
            }
            internal set
            {
                s_current = value;
                s_loadedFrom = FilePath;
                if (s_loadedFrom == null) return;
                Directory.CreateDirectory(Engine.PrefsFolder);
                if (value == null) File.Delete(s_loadedFrom);
                else File.WriteAllLines(s_loadedFrom, new[] { value.TokenString, value.UserId, string.Join(",", value.m_permissions) });
            }
        }

        static string FilePath { get { return Engine.PrefsFolder == null ? null : Path.Combine(Engine.PrefsFolder, "facebook.txt"); } }

        public IEnumerable<string> Permissions { get { return m_permissions.AsReadOnly(); } }

        internal string TokenString { get; private set; }

        internal string UserId { get; private set; }
    }
}
