using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Evacuation
{
    /// <summary>
    /// The first screen: waits for Start on any controller, then signs that controller's gamer in,
    /// picks a storage device, loads the gamer's profile (or makes a new one) and goes to the main menu
    /// </summary>
    public class PressStart : GameState
    {
        //All of the textures loaded from the ItemSet class
        private Texture2D background;
        private Texture2D overlay;

        //The game, kept to make a new profile when there is no save
        private Game1 g;

        //Previous state of each of the four controllers, to catch Start being newly pressed
        private GamePadState[] previousStates = new GamePadState[4];

        //The sign in guide has been shown for the controller that pressed Start
        private bool signInShown = false;

        //The storage device selector, while it is open
        private IAsyncResult storageResult = null;

        private Cue soundSelect;

        /// <summary>
        /// The Press Start screen is marked by levelIndex -2, so Game1 copies the controller, gamer and device from it
        /// </summary>
        public PressStart()
        {
            levelIndex = -2;
        }

        /// <summary>
        /// Load the Press Start screen
        /// </summary>
        /// <param name="levelList"></param>
        /// <param name="player"></param>
        /// <param name="g"></param>
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            this.g = g;
            background = g.itemSet.background;
            overlay = g.itemSet.pressStartOverlay;

            base.Load(levelList, player, g);
        }

        /// <summary>
        /// Performed each frame to pulse the overlay and, once Start is pressed, to sign in and load the profile
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            //Determine overlay transparrency value
            if (highlightCountUp)
            {
                highlightAlpha += HIGHLIGHT_ALPHA_INCREMENT;
                // Once the alpha reaches 224 it jumps to 255, so the peak is always fully opaque
                // whatever the increment.
                if (highlightAlpha >= 224)
                {
                    highlightAlpha = 255;
                    highlightCountUp = false;
                }
            }
            else
            {
                highlightAlpha -= HIGHLIGHT_ALPHA_INCREMENT;
                if (highlightAlpha <= 0)
                {
                    // The bottom of the pulse stops at 1 instead of 0 before it climbs again.
                    highlightAlpha = 1;
                    highlightCountUp = true;
                }
            }

            // SignIn only runs after a controller has pressed Start. It stops once a state change
            // is pending, so it does not run again after the main menu has been requested.
            if (controllerPressedStart != -1 && changeStateTo == (int)Game1.ChangeGameStateTo.Nothing) SignIn();
        }

        /// <summary>
        /// Game1 only passes the state of controller One, so all four controllers are read here
        /// </summary>
        /// <param name="gamePadState"></param>
        /// <param name="previousState"></param>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // The four entries match PlayerIndex One to Four.
            for (int i = 0; i < previousStates.Length; i++)
            {
                GamePadState padState = GamePad.GetState((PlayerIndex)i);

                //The first controller to press Start becomes the controller of the game
                if (controllerPressedStart == -1 && padState.Buttons.Start == ButtonState.Pressed && previousStates[i].Buttons.Start != ButtonState.Pressed)
                {
                    // A value of -1 means no controller yet. Once it is set, Start on the other
                    // controllers is ignored until SignIn resets it.
                    controllerPressedStart = i;
                    controllerNumber = (PlayerIndex)i;

                    //Sound
                    soundSelect = soundBank.GetCue("menu_validate");
                    soundSelect.Play();
                }

                // Every pad's previous state is stored each frame, even after one has been chosen.
                // That keeps press detection correct if the choice is reset to -1.
                previousStates[i] = padState;
            }
        }

        /// <summary>
        /// Takes the gamer and the storage device of the controller that pressed Start, then the profile.
        /// Steps that wait on the guide carry on in a later frame
        /// </summary>
        private void SignIn()
        {
            //The gamer signed in on that controller
            if (profileSignedIn == null)
            {
                // This is null when nobody is signed in on that controller.
                profileSignedIn = Gamer.SignedInGamers[controllerNumber];

                if (profileSignedIn == null)
                {
                    if (!signInShown)
                    {
                        // The guide opens over later frames. The flag stops it being reopened
                        // every frame while it is showing.
                        Guide.ShowSignIn(1, false);
                        signInShown = true;
                    }
                    else if (!Guide.IsVisible)
                    {
                        //Nobody signed in: wait for Start again
                        signInShown = false;
                        controllerPressedStart = -1;
                    }
                    // Nothing more happens until a gamer is signed in. The next frame reads
                    // SignedInGamers again.
                    return;
                }
            }

            //The storage device for the save
            if (storageResult == null)
            {
                // The selector is started only once, and its result is kept so later frames wait
                // on the same request.
                storageResult = Guide.BeginShowStorageDeviceSelector(controllerNumber, null, null);
            }
            // The selector finishes asynchronously, so this waits over several frames.
            if (!storageResult.IsCompleted) return;

            // The device may be null. LoadProfile then keeps a new profile.
            device = Guide.EndShowStorageDeviceSelector(storageResult);

            currentPlayer = LoadProfile(profileSignedIn.Gamertag);
            changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
        }

        /// <summary>
        /// Reads the gamer's profile back from the storage device, the mirror of Game1.SaveGame.
        /// A new profile when there is no save or it cannot be read
        /// </summary>
        /// <param name="gamertag"></param>
        /// <returns></returns>
        private Game1.SaveGameData LoadProfile(string gamertag)
        {
            // Starting from a new profile means a null device, a missing file or a failed read all
            // return a usable profile.
            Game1.SaveGameData profile = g.CreateNewProfile(gamertag);

            if (device != null)
            {
                FileStream fs = null;
                StorageContainer container = null;
                try
                {
                    //load data
                    container = device.OpenContainer("Evacuation");
                    // Each gamer has their own file, e.g. gamertag "Player1" reads
                    // "Player1_PlayerProfile.sav" in the container.
                    string filename = Path.Combine(container.Path, gamertag + "_PlayerProfile.sav");

                    if (File.Exists(filename))
                    {
                        fs = File.Open(filename, FileMode.Open, FileAccess.Read);

                        XmlSerializer serializer = new XmlSerializer(typeof(Game1.SaveGameData));

                        profile = (Game1.SaveGameData)serializer.Deserialize(fs);

                        fs.Close();
                    }
                    // The container is disposed on success as well, so it is not left open for the
                    // next save.
                    container.Dispose();
                }
                catch
                {
                    //keep the new profile, and free the file and the container so it can be saved over
                    if (fs != null) fs.Close();
                    if (container != null) container.Dispose();
                }
            }

            return profile;
        }

        /// <summary>
        /// Performed each frame to draw the background and the pulsing Press Start overlay
        /// </summary>
        /// <param name="cameraProjectionMatrix"></param>
        /// <param name="cameraViewMatrix"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="viewportRect"></param>
        /// <param name="CameraBoundsBottom"></param>
        /// <param name="CameraBoundsLeft"></param>
        /// <param name="CameraBoundsRight"></param>
        /// <param name="CameraBoundsTop"></param>
        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            //Set transparency value for the overlay
            Color overlayColor = new Color(255, 255, 255, highlightAlpha);

            //The overlay is centred on the screen
            Vector2 overlayPosition = new Vector2(viewportRect.X + (viewportRect.Width - overlay.Width) / 2, viewportRect.Y + (viewportRect.Height - overlay.Height) / 2);

            // The background is drawn first so the overlay blends over it. For example, a 1280
            // wide viewport with a 400 wide overlay puts the overlay at X 440.
            spriteBatch.Draw(background, viewportRect, Color.White);
            spriteBatch.Draw(overlay, overlayPosition, overlayColor);
        }
    }
}
