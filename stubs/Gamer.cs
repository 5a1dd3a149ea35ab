// Host stand-in for XNA's gamer profiles (Microsoft.Xna.Framework.GamerServices), which the Xbox 360 gave the
// games and no package serves: a local profile, named after the machine's user, is signed in on every
// controller. It is not a guest and not signed in to LIVE, since there is no LIVE here, so it may buy nothing.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; protected set; }
    }

    public sealed class SignedInGamer : Gamer
    {
        readonly GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public bool IsGuest
        {
            get { return false; }
        }

        public bool IsSignedInToLive
        {
            get { return false; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public sealed class SignedInGamerCollection
    {
        readonly SignedInGamer profile = new SignedInGamer(Environment.UserName);

        public SignedInGamer this[PlayerIndex index]
        {
            get { return profile; }
        }
    }
}
