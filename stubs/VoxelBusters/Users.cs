// Stand-in for VoxelBusters NativePlugins' User and LocalUser (SDK stand-in, see README). The local user
// is signed in on the spot: Authenticate makes it "local-player" / "Player" and answers success;
// SignOut forgets it. There is nobody else, so LoadFriends answers an empty list. Callbacks are called
// before the call returns.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class User
    {
        public delegate void LoadUsersCompletion(User[] users, string error);

        internal User(string identifier, string name)
        {
            Identifier = identifier;
            Name = name;
        }

        public string Identifier { get; internal set; }

        public string Name { get; internal set; }

        public override string ToString()
        {
            return Name + " (" + Identifier + ")";
        }
    }

    public class LocalUser : User
    {
        public delegate void AuthenticationCompletion(bool success, string error);
        public delegate void SignOutCompletion(bool success, string error);
        public delegate void LoadFriendsCompletion(User[] friends, string error);

        internal const string LocalIdentifier = "local-player";
        internal const string LocalName = "Player";

        internal LocalUser() : base(null, null) { }

        public bool IsAuthenticated { get; private set; }

        public void Authenticate(AuthenticationCompletion onCompletion)
        {
            Debug.Log("GameServices.LocalUser.Authenticate");
            IsAuthenticated = true;
            Identifier = LocalIdentifier;
            Name = LocalName;
            if (onCompletion != null) onCompletion(true, null);
        }

        public void SignOut(SignOutCompletion onCompletion)
        {
            Debug.Log("GameServices.LocalUser.SignOut");
            IsAuthenticated = false;
            Identifier = null;
            Name = null;
            if (onCompletion != null) onCompletion(true, null);
        }

        public void LoadFriends(LoadFriendsCompletion onCompletion)
        {
            Debug.Log("GameServices.LocalUser.LoadFriends");
            if (onCompletion != null) onCompletion(new User[0], null);
        }
    }
}
