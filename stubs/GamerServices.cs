// Stand-in for Microsoft.Xna.Framework.GamerServices, XNA's Xbox LIVE sign-in and marketplace service,
// which MonoGame does not have. It is not that service: one local gamer, named after this machine's user,
// signs in on whichever pad asks, and the marketplace always answers that the game is not bought (trial).
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The component XNA needs before any Guide or Gamer call; here it has nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static bool signedIn = false;

        /// <summary>
        /// Asked for by the game; the stand-in answers unpaid whatever it is set to.
        /// </summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>
        /// No purchase can be made here: true, unless a test's own call sets it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// Signs the local gamer in.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            signedIn = true;
        }

        internal static SignedInGamer LocalGamer()
        {
            return signedIn ? new SignedInGamer(Environment.UserName) : null;
        }

        /// <summary>
        /// The one storage device there is, chosen at once.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            Task<StorageDevice> selection = Task.FromResult(new StorageDevice());
            if (callback != null)
            {
                callback(selection);
            }
            return selection;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; private set; }

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
            : base(gamertag)
        {
        }
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// The gamer signed in on a pad: the local gamer once signed in, else null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Guide.LocalGamer(); }
        }
    }
}
