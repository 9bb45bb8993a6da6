// Stand-in for Xbox LIVE sign-in: nobody is signed in. Only a test's own call to SignIn adds a
// gamer; nothing in the game does.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection(new List<SignedInGamer>());
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; internal set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public AvatarDescription Avatar { get; } = AvatarDescription.CreateRandom();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; }
    }

    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> gamers)
            : base(gamers)
        {
        }

        /// <summary>
        /// The gamer signed in on that pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                    if (gamer.PlayerIndex == index)
                        return gamer;
                return null;
            }
        }

        internal SignedInGamer SignIn(PlayerIndex index)
        {
            SignedInGamer gamer = new SignedInGamer { PlayerIndex = index };
            Items.Add(gamer);
            return gamer;
        }

        internal void SignOutAll()
        {
            Items.Clear();
        }
    }
}
