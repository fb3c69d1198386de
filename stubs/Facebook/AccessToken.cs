// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity; SDK stand-in, see README): the token of
// the local user the FB stand-in signed in. CurrentAccessToken is null while nobody is signed in;
// Permissions are the ones granted by the logins so far (a publish login adds to a read login's).
using System.Collections.Generic;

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

        public static AccessToken CurrentAccessToken { get; internal set; }

        public IEnumerable<string> Permissions { get { return m_permissions.AsReadOnly(); } }

        internal string TokenString { get; private set; }

        internal string UserId { get; private set; }
    }
}
