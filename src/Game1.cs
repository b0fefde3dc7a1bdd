/*
 * Runs the game's top-level loop: a staged start-up that loads content one step per frame behind a
 * splash image and progress bar, then a single active GameState object that is replaced whenever
 * it asks for another state. Each frame, once loading is done, the loop copies the player's save
 * data back from the active state and performs any requested swap. It then moves the top-down
 * camera: it follows the active character, zooms in at level start, and zooms out and pans while
 * paused. Last, it updates the state and feeds it gamepad input. Draw hands the camera matrices
 * and a ground-plane rectangle around the camera to the state. Progress lives in one SaveGameData
 * value that is created during loading, handed to every new state, and written as XML for a
 * signed-in gamer on the main-menu, victory and quit transitions.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    /// <summary>
    /// Owns the shared resources (fonts, audio banks, the Inventory item set, the level list and
    /// the save data) and hands them to whichever GameState is active; states report what they want
    /// next through changeStateTo, and this class builds the replacement.
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Values are compared as ints against activeGame.changeStateTo, so their order is part of
        /// the contract with the states. The fourteen Play* and Tutorial1 targets first pass
        /// through a LoadingScreen. QuickPlay, Defeat and Instructions have no case in
        /// ChangeGameState and reach its default branch, which shows an ErrorScreen.
        /// </summary>
        public enum ChangeGameStateTo { Nothing, MainMenu, Profile, QuickPlay, PlayDemo, Tutorial1, Victory, Defeat, Quit, LevelMenu, OptionsMenu, Instructions, PlayNewEsterbrook, PlayPladimo, PlayQiZhang, PlaySundale, PlayClarkstown, PlayNatoba, PlayEspea, PlayTritan, PlayAquilis, PlayLanden, PlayTheris, PlayKanagoji };

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public Texture2D introScreen, progressBar;
        /// <summary>
        /// Pixel position of the progress bar's top-left corner on the 1280x720 back buffer during
        /// start-up.
        /// </summary>
        public Vector2 progressBarPosition = new Vector2(430,558);
        public bool controllerFound;
        public PlayerIndex controllerNumber = PlayerIndex.One;
        /// <summary>
        /// Requested back-buffer size, 1280x720; LoadContent reads the actual size from the
        /// viewport, so the draw rectangle follows whatever the device grants.
        /// </summary>
        private int ScreenWidth = 1280;
        private int ScreenHeight = 720;
        private int CAMERA_INCREMENT = 5; //how much to increment when changing the cameraPosition.Y's value via the keyboard
        /// <summary>
        /// Upper height limit for manual raising while paused; the check happens before the step,
        /// so the camera can end up at 705.
        /// </summary>
        private int MAX_CAMERA_Y = 700;
        private int CAMERA_PAUSE_HEIGHT = 400; //the height of the camera when we zoom out before a pause
        private int MAX_ZOOM_OUT = 250; //max height of the camera while in pause menu
        private int MIN_CAMERA_Y = 80; //minimum height of the camera while in pause menu
        private int CAMERA_ZOOM_HEIGHT = 150; //height of the camera during dynamic zoom
        int MAX_CAMERA_X = 256;
        int MIN_CAMERA_X = -256;
        int MAX_CAMERA_Z = 256;
        int MIN_CAMERA_Z = -256;
        float CAMERA_OFFSET = 0.01f;
        /// <summary>
        /// Ground-plane rectangle around the camera, rebuilt every frame in CameraUpdate and passed
        /// to activeGame.Draw.
        /// </summary>
        private double CameraBoundsTop, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight;
        public AudioEngine engine;
        public SoundBank soundBank;
        public WaveBank waveBank;
        public AudioCategory allSounds;
        /// <summary>
        /// Zoom durations count Update calls, not seconds; with the default fixed 60 Hz step, 150
        /// calls take 2.5 seconds and 30 take 0.5 seconds.
        /// </summary>
        private int INTRO_ZOOM_DURATION = 150;
        private int PAUSE_ZOOM_DURATION = 30;
        /// <summary>
        /// -1 means no zoom is in progress; pause zooms use it to know they must compute increments
        /// on their first frame, and the intro zoom is started by setting it to 0.
        /// </summary>
        public int zoomTimer = -1;//The timer of how long a zoom in/out should be, I know it could've been done within the loops but I did not expect it to be this large, therefore we set a time so that it wont be several loops
        /// <summary>
        /// Per-frame camera step along each axis, filled in by GetZoomValues and added once per
        /// Update while a zoom runs.
        /// </summary>
        public float zoomXIncrement = 0;
        public float zoomYIncrement = 0;
        public float zoomZIncrement = 0;

        public Inventory itemSet;

        /// <summary>
        /// Copied from the press-start state in ChangeGameState; SaveGame writes nothing while it
        /// is null, and ResetPlayer takes the gamertag from it.
        /// </summary>
        private SignedInGamer profileSignedIn; //signed in player
        private StorageDevice device; //storage device for use <--- ganna need this for the save data since it accesses the storage device
        /// <summary>
        /// A struct, so each assignment copies its fields, but its arrays are shared references
        /// between copies.
        /// </summary>
        private SaveGameData currentPlayer; //hold the current players save
        private Viewport viewport;
        private Rectangle viewportRect;
        /// <summary>
        /// Gamepad state from the previous Update, kept so states and the D-pad checks can react to
        /// a press only on the frame it starts.
        /// </summary>
        private GamePadState previousState;
        private bool GameLoadRequested = true;
        private LevelsManager levelList = new LevelsManager();
        /// <summary>
        /// Shared random source for the game; it is created in Load2, so nothing may use it before
        /// that loading step has run.
        /// </summary>
        public static Random r;

        private Matrix cameraProjectionMatrix;
        private Matrix cameraViewMatrix;
        /// <summary>
        /// Starts 700 units above the origin; the 0.1 offset in Z keeps the look direction from
        /// being exactly parallel to Vector3.Up, which CreateLookAt cannot build a view from.
        /// </summary>
        private Vector3 cameraPosition = new Vector3(0, 700f, 0.1f);
        /// <summary>
        /// Last camera position a view matrix was built for; CameraUpdate compares against it so
        /// the matrix is rebuilt only after the camera moves.
        /// </summary>
        private Vector3 tempCameraPosition = new Vector3(0, 700f, 0.1f);
        private Vector3 cameraLookAt = new Vector3(0, 0, 0);

        public SpriteFont smallestFont, smallFont, mediumFont, largeFont;
        public int survivors = 0;
        /// <summary>
        /// Created here but not loaded until Load10, the last start-up step, so Update and Draw
        /// keep away from it until introState reaches Done.
        /// </summary>
        private GameState activeGame = new PressStart();
        private bool GameSaveRequested = false;

        /// <summary>
        /// Start-up progress; Update runs one loading step per frame for each value and increments
        /// it, and both Update and Draw branch on whether it has reached Done.
        /// </summary>
        public IntroScreens introState = IntroScreens.First;
        public enum IntroScreens { First, Second, Third, Fourth, Fifth, Sixth, Seventh, Eighth, Ninth, Tenth, Done };


        private IAsyncResult result;

        public Game1()
        {
            // The GraphicsDeviceManager has to be created in the constructor so the preferred
            // back-buffer size and profile set below are applied when the device is made.
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;

            //So we can draw patterned planes on the levels
            graphics.GraphicsProfile = GraphicsProfile.Reach;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Keeps gamer services from reporting trial mode while the game runs.
            Guide.SimulateTrialMode = false;

            // Gamer services must be registered as a component before base.Initialize so that
            // sign-in data and the storage device are available to the states that use them.
            Components.Add(new GamerServicesComponent(this));
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Both the viewport and the full-screen rectangle are captured once here; every later
            // full-screen draw uses viewportRect.
            viewport = GraphicsDevice.Viewport;
            viewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);

            // Only the splash image and the first progress image are loaded here, so the first
            // frame can draw something before the slower loading steps run.
            introScreen = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\3");
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress1");

            // The Inventory is created and initialized with the content manager here because Load3
            // through Load9 all call into it.
            itemSet = new Inventory();
            itemSet.Initialize(Content);
        }

        /// <summary>
        /// Second start-up step: random sources, camera matrices, the default guest profile, fonts
        /// and the audio engine; engine is used every Update once loading is done, so this step
        /// must run first.
        /// </summary>
        private void Load2()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress2");

            r = new Random();
            Character.r2 = new Random();


            // Initial view straight down from (0, 700, 0.1) onto the origin; CameraUpdate rebuilds
            // it whenever the camera moves.
            cameraViewMatrix = Matrix.CreateLookAt(cameraPosition, cameraLookAt, Vector3.Up);
            // 45 degree field of view with the viewport's aspect ratio, about 1.78 at 1280x720;
            // the far plane at 1000 keeps the ground visible from the starting height of 700.
            cameraProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), graphics.GraphicsDevice.Viewport.AspectRatio, 1f, 1000f);

            // Every session starts from a fresh guest profile; this value is what activeGame
            // receives in Load10.
            currentPlayer = CreateNewProfile("Guest"); //creates a new profile. name will be changed later with automated GamerTag

            smallestFont = Content.Load<SpriteFont>(@"Fonts\Font2");
            smallFont = Content.Load<SpriteFont>(@"Fonts\Font3");
            mediumFont = Content.Load<SpriteFont>(@"Fonts\LargeFont1");
            largeFont = Content.Load<SpriteFont>(@"Fonts\Font1");
                       
            //sfx and music
            engine = new AudioEngine(@"Content\Audio\EvacuationSounds.xgs");
            soundBank = new SoundBank(engine, @"Content\Audio\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\Audio\Wave Bank.xwb");
            // Category handle for the sounds in the "Default" category, exposed publicly so states
            // can adjust them as one group.
            allSounds = engine.GetCategory("Default");
        }
        /// <summary>
        /// Each LoadN step swaps in the next progress image before its slow work, so the bar seen
        /// during the next Draw reflects the step just done.
        /// </summary>
        private void Load3()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress3");

            itemSet.LoadInstancedModels();

        }

        /// <summary>
        /// Leaves the progress image from Load3 in place; the bar advances again in Load6.
        /// </summary>
        private void Load4()
        {
            itemSet.LoadItemAndVehicleModels();
        }

        /// <summary>
        /// Instances are built after the instanced and item models from Load3 and Load4 exist, and
        /// they need the graphics device.
        /// </summary>
        private void Load5()
        {
            itemSet.InitializeInstances(GraphicsDevice);
        }

        private void Load6()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress4");

            itemSet.LoadIndicators();
        }

        private void Load7()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress5");

            itemSet.LoadMainMenu();
            itemSet.LoadPCModels();
        }
        public void Load8()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress6");
            itemSet.LoadHUD();
        }
        public void Load9()
        {
            progressBar = Content.Load<Texture2D>(@"Splashscreens\IntroScreens\Progress7");
            itemSet.LoadCrates();
        }
        /// <summary>
        /// Final start-up step: reads the level list, then loads the initial press-start state with
        /// the guest profile and the medium font; the next frame runs the game branch of Update.
        /// </summary>
        public void Load10()
        {
            levelList.Load();
            activeGame.Load(levelList, currentPlayer, this);
            activeGame.SetFont(mediumFont);
        }
        public void LoadSettings()
        {
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Sets per-frame increments that move the camera from its current place to position over
        /// the zoom's duration. position.Y is never read; the height target is CAMERA_ZOOM_HEIGHT,
        /// or CAMERA_PAUSE_HEIGHT when zooming out. Example: with the camera at (0, 700, 0.1) and a
        /// character at (60, y, -30), the intro zoom gives X 60/150 = 0.4, Y (150 - 700)/150 ≈
        /// -3.67 and Z (-30 - 0.1)/150 ≈ -0.2 per frame, reaching (60, 150, -30) after 150 frames.
        /// Other statuses leave the old increments untouched.
        /// </summary>
        private void GetZoomValues(Vector3 position)
        {
            if (activeGame.status == GameState.StatusType.IntroZoom || activeGame.status == GameState.StatusType.WaitAtLoadingScreen)
            {
                zoomXIncrement = (position.X - cameraPosition.X) / INTRO_ZOOM_DURATION;

                // Integer minus float gives a float result here, so the step is not truncated.
                zoomYIncrement = (CAMERA_ZOOM_HEIGHT - cameraPosition.Y) / INTRO_ZOOM_DURATION;
                zoomZIncrement = (position.Z - cameraPosition.Z) / INTRO_ZOOM_DURATION;
            }
            else if (activeGame.status == GameState.StatusType.PauseZoomIn || activeGame.status == GameState.StatusType.PauseZoomOut)
            {
                zoomXIncrement = (position.X - cameraPosition.X) / PAUSE_ZOOM_DURATION;
                zoomZIncrement = (position.Z - cameraPosition.Z) / PAUSE_ZOOM_DURATION;

                // A pause zoom-out climbs toward 400; from 150 that is (400 - 150)/30 ≈ 8.33 units
                // per frame.
                if (activeGame.status == GameState.StatusType.PauseZoomOut)
                {
                    zoomYIncrement = (CAMERA_PAUSE_HEIGHT - cameraPosition.Y) / PAUSE_ZOOM_DURATION;
                }
                else
                {
                    zoomYIncrement = (CAMERA_ZOOM_HEIGHT - cameraPosition.Y) / PAUSE_ZOOM_DURATION;
                }

            }
        }

        /// <summary>
        /// True while a LoadingScreen stands between the previous state and the level it will
        /// start; the level branch of the switch resets it so the next level request shows the
        /// loading screen again.
        /// </summary>
        public bool startedLoadingScreen = false;
        /// <summary>
        /// Called every frame; it copies the player's save data back from the active state and,
        /// when changeStateTo is not Nothing, replaces activeGame with the requested state. Level
        /// requests take two passes. On the first, a LoadingScreen is built and given the target.
        /// On the second, the switch builds the level and carries the loading screen's image and
        /// hint over.
        /// </summary>
        public void ChangeGameState() //<-- new game state implementation
        {
            // Runs every frame, even when no change is requested, so unlocks or scores the state
            // recorded in its copy of the struct are what SaveGame later writes.
            currentPlayer = activeGame.currentPlayer;

            // -2 is the level index of the press-start state; leaving it copies the chosen
            // controller, the signed-in gamer and the storage device that SaveGame depends on.
            if (activeGame.levelIndex == -2)//When we go from the Press Start Screen to the Main Menu
            {
                controllerNumber = activeGame.controllerNumber;
                profileSignedIn = activeGame.profileSignedIn;
                device = activeGame.device; //copy them into memory so when saving we can access profileData
            }
            else if (activeGame.levelIndex != -1 && activeGame.changeStateTo != (int)ChangeGameStateTo.Nothing)//exit means we weren't in a level, no need to cleanup from such a state
            {
                // -1 marks states that are not levels, so only a real level with a pending change
                // is cleaned up here.
                activeGame.GameCleanup();
            }

            //If we are trying to load a level and this is the first loading screen for that level
            if (!startedLoadingScreen && (activeGame.changeStateTo == (int)ChangeGameStateTo.PlayDemo || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayNatoba
                        || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayNewEsterbrook || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayPladimo || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayQiZhang || activeGame.changeStateTo == (int)ChangeGameStateTo.PlaySundale
                        || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayClarkstown || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayEspea || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayTritan
                        || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayAquilis || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayLanden || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayTheris 
                        || activeGame.changeStateTo == (int)ChangeGameStateTo.PlayKanagoji || activeGame.changeStateTo == (int)ChangeGameStateTo.Tutorial1)
                )
            {
                // Cleans up the outgoing state before it is dropped, then keeps the requested
                // target so the loading screen carries it to the second pass.
                activeGame.GameCleanup();
                startedLoadingScreen = true;
                int tempChangeGameStateTo = activeGame.changeStateTo;

                activeGame = null;
                activeGame = new LoadingScreen(); //if at loading screen, loads the loading screen
                activeGame.SetFont(largeFont);
                activeGame.Load(levelList, currentPlayer, this);
                // Set after Load so nothing in the loading screen's Load can overwrite the pending
                // target.
                activeGame.changeStateTo = tempChangeGameStateTo;

            }
            else
            { //if not loading the loading screen it loads the state of that menu, or loads up the loading screen
                // Read before the switch because every case replaces activeGame; on a level's
                // second pass these come from the loading screen being replaced.
                Texture2D tempLoadingScreenImage = activeGame.loadingScreenImage;
                string tempLoadingScreenHint = activeGame.loadingScreenHint;
                switch (activeGame.changeStateTo)
                {
                    // No request this frame: the current state keeps running untouched.
                    case (int)ChangeGameStateTo.Nothing:
                        break;
                    case (int)ChangeGameStateTo.MainMenu:
                        activeGame = null;
                        activeGame = new MainMenu();
                        activeGame.SetFont(largeFont);
                        activeGame.itemSet = itemSet;
                        activeGame.Load(levelList, currentPlayer, this);
                        // Saves on every return to the main menu, so progress from the previous
                        // state is written when a gamer is signed in.
                        SaveGame();
                        activeGame.itemSet = itemSet;
                        // Music is started only if nothing is playing already, so moving between
                        // menus does not restart the track; the volume comes from the profile.
                        if (MediaPlayer.State != MediaState.Playing)
                        {
                            MediaPlayer.Play(activeGame.music);
                            MediaPlayer.Volume = currentPlayer.Music_Volume;
                        }
                        break;
                    case (int)ChangeGameStateTo.PlayDemo:
                        // Clearing the flag lets the next level request go through the loading
                        // screen again.
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new PlayDemo();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        // With the camera back at its start, a timer of 0 and increments from
                        // GetZoomValues let Update play the intro zoom down onto the active
                        // character, provided the level's Load left it in IntroZoom or
                        // WaitAtLoadingScreen.
                        zoomTimer = 0;

                        // Reads activePC right after Load, so the level's Load must already have
                        // chosen an active character here.
                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.Tutorial1:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Tutorial1();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayNewEsterbrook:
                        startedLoadingScreen = false;
                        activeGame = null;
                        // Unlike PlayDemo and Tutorial1, the numbered levels get levelDataList
                        // before Load, so their Load can read it.
                        activeGame = new Level1();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);

                        
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);

                        break;
                    case (int)ChangeGameStateTo.PlayPladimo:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level2();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput

                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        // Guards the zoom setup against a level that has no active character after
                        // Load; the increments then keep their earlier values.
                        if (activeGame.activePC != null)
                        {
                            GetZoomValues(activeGame.activePC.position);
                        }
                        break;
                    case (int)ChangeGameStateTo.PlayQiZhang:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level3();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlaySundale:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new PlayDemo();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayClarkstown:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level5();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayNatoba:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level6();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayEspea:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level7();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayTritan:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level8();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayAquilis:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level9();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayLanden:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level12();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayTheris:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level10();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.PlayKanagoji:
                        startedLoadingScreen = false;
                        activeGame = null;
                        activeGame = new Level13();
                        activeGame.loadingScreenHint = tempLoadingScreenHint;
                        activeGame.loadingScreenImage = tempLoadingScreenImage;
                        activeGame.SetFont(mediumFont);
                        activeGame.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        activeGame.Load(levelList, currentPlayer, this); //this is game is only to load the cammera into XInput
                        //reset camera
                        cameraPosition = new Vector3(0, 700f, 0.1f);
                        tempCameraPosition = new Vector3(0, 700f, 0.1f);
                        cameraLookAt = new Vector3(0, 0, 0);
                        zoomTimer = 0;

                        GetZoomValues(activeGame.activePC.position);
                        break;
                    case (int)ChangeGameStateTo.Victory:
                        // Evacuated count and the level index are read from the finished level
                        // before it is dropped, since the victory screen is built from them.
                        survivors = activeGame.evacuated;
                        // The commendations earned in the level are carried to the victory screen,
                        // which decides what to show from them.
                        bool[] oldCommendations = activeGame.newCommendations; //need these to check if we need to show a commendation next round
                        int oldLevelIndex = activeGame.levelIndex;
                        activeGame = null;
                        activeGame = new VictoryScreen();
                        activeGame.SetScore(survivors);
                        activeGame.PassLevelIndex(oldLevelIndex);
                        activeGame.SetFont(largeFont);
                        activeGame.newCommendations = oldCommendations;
                        activeGame.levelDataList = levelList;
                        activeGame.newCommendations = oldCommendations;
                        activeGame.Load(levelList, currentPlayer, this);
                        activeGame.PassLevelIndex(oldLevelIndex);
                        activeGame.levelDataList = levelList;
                        // Saves after the victory screen's Load so whatever that Load records in
                        // the profile is included.
                        SaveGame();
                        break;
                    case (int)ChangeGameStateTo.Quit:
                        //exit the game
                        SaveGame();
                        // Saved before Exit so the last progress is written while the storage
                        // device is still open to use.
                        Exit();
                        break;
                    case (int)ChangeGameStateTo.LevelMenu:
                        activeGame = null;
                        activeGame = new LevelMenu();
                        activeGame.SetFont(smallFont);
                        // The LevelMenu gets its own EnvironmentManager; its item set is assigned
                        // after Load, so Load itself cannot rely on it.
                        activeGame.environmentManager = new EnvironmentManager();
                        activeGame.Load(levelList, currentPlayer, this);
                        activeGame.environmentManager.itemSet = itemSet;
                        activeGame.levelDataList = levelList;
                        break;
                    case (int)ChangeGameStateTo.OptionsMenu:
                        activeGame = null;
                        activeGame = new OptionsMenu();
                        activeGame.Load(levelList, currentPlayer, this);
                        break;
                    case (int)ChangeGameStateTo.Profile://needs to load the profile state that lets you enter name and saves the character
                        activeGame = null;
                        activeGame = new ProfileScreen();
                        activeGame.SetFont(smallestFont);
                        activeGame.Load(levelList, currentPlayer, this);
                        activeGame.levelDataList = levelList;
                        activeGame.environmentManager = new EnvironmentManager();
                        activeGame.environmentManager.itemSet = itemSet;
                        break;
                    // Any changeStateTo value without a case, including QuickPlay, Defeat and
                    // Instructions, lands on the error screen.
                    default:
                        activeGame = null;
                        activeGame = new ErrorScreen();
                        activeGame.Load(levelList, currentPlayer, this);
                        break;
                }
            }
        }


        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            /*
             * XNA games default to a fixed time step, where Update executes at a consistent 60Hz rate,
             * regardless of how often Draw is called. When running at 60 frames per second, this makes the fixed time step 
             * updates a perfect lockstep, with exactly one Update call per frame. 
             * However, if we run our game at higher frame rates, such as on a modern PC with the vertical sync option disabled,
             * frames will become faster than the update rate.
             * 
             * perform the update here
             */

            if (introState == IntroScreens.Done)
            {
                // Input is read only from the controller chosen on the press-start screen.
                GamePadState state = GamePad.GetState(controllerNumber);
                engine.Update();
                // State swaps happen before the camera and the state update, so a new level's
                // camera reset and zoom setup apply in the same frame it starts.
                ChangeGameState();
                CameraControls(state, previousState);
                CameraUpdate();
                // The intro zoom moves camera and look-at together in X and Z and lowers only the
                // camera in Y, so the view stays straight down while it descends.
                if (activeGame.status == GameState.StatusType.IntroZoom)
                {
                    // If the active character is missing the zoom ends at once and play begins
                    // from wherever the camera is.
                    if (zoomTimer < INTRO_ZOOM_DURATION && activeGame.activePC != null)
                    {
                        cameraPosition.X += zoomXIncrement;
                        cameraLookAt.X += zoomXIncrement;
                        cameraPosition.Z += zoomZIncrement;
                        cameraLookAt.Z += zoomZIncrement;
                        cameraPosition.Y += zoomYIncrement;
                        zoomTimer++;
                         
                    }
                    else // finish the zoom intro
                    {
                        zoomTimer = -1;
                        activeGame.status = GameState.StatusType.Play;
                    }
                }
                else if (activeGame.status == GameState.StatusType.PauseZoomIn || activeGame.status == GameState.StatusType.PauseZoomOut)
                {
                    //end the zooming if either we are at the required position, or we were unable to find the character
                    if (cameraLookAt == activeGame.activePC.position && cameraPosition.Y == CAMERA_ZOOM_HEIGHT && activeGame.status == GameState.StatusType.PauseZoomIn)
                    {
                        // Equality is exact, so this early exit happens only when the camera is
                        // already precisely over the character at zoom height; otherwise the timed
                        // zoom runs.
                        activeGame.status = GameState.StatusType.Play;
                    }
                    else
                    {
                        // First frame of a pause zoom: compute increments only and start the
                        // count, so the camera begins moving on the next frame.
                        if (zoomTimer == -1)
                        {
                            zoomTimer = 0;
                            if (activeGame.status == GameState.StatusType.PauseZoomOut)
                            {
                                // The height passed here is not read by GetZoomValues; a zoom-out
                                // always heads for CAMERA_PAUSE_HEIGHT.
                                GetZoomValues(new Vector3(activeGame.activePC.position.X, MAX_CAMERA_Y, activeGame.activePC.position.Z));
                            }
                            else
                            {
                                if (activeGame.activePC != null)
                                {
                                    GetZoomValues(new Vector3(activeGame.activePC.position.X, CAMERA_ZOOM_HEIGHT, activeGame.activePC.position.Z));
                                }
                                else
                                {
                                    // With no active character the zoom-in aims at the origin, but
                                    // the stepping branch needs a character, so the zoom then ends
                                    // on the next frame without moving.
                                    GetZoomValues(new Vector3(0, CAMERA_ZOOM_HEIGHT, 0));
                                }
                            }
                        }
                        else if (zoomTimer < PAUSE_ZOOM_DURATION && activeGame.activePC != null)
                        {
                            // Runs up to 30 frames; after that the else branch below sets the
                            // final status.
                            cameraPosition.X += zoomXIncrement;
                            cameraLookAt.X += zoomXIncrement;
                            cameraPosition.Z += zoomZIncrement;
                            cameraLookAt.Z += zoomZIncrement;
                            cameraPosition.Y += zoomYIncrement;

                            zoomTimer++;
                        }
                        else
                        {
                            // A finished zoom-in resumes play; a finished zoom-out enters the
                            // pause, where the thumbstick can pan the camera.
                            if (activeGame.status == GameState.StatusType.PauseZoomIn)
                            {
                                zoomTimer = -1;
                                activeGame.status = GameState.StatusType.Play;
                            }
                            else
                            {
                                zoomTimer = -1;
                                activeGame.status = GameState.StatusType.Pause;
                            }
                        }
                    }
                }
                // The state is updated after the camera so it works with this frame's camera
                // position.
                activeGame.Update(gameTime);

                activeGame.HandleInput(state, previousState);
                // Stored last, so next frame both the camera and the state compare against the
                // input from this frame.
                previousState = state;
            }
            else
            {
                // Each start-up step runs in its own Update, letting Draw show the splash and the
                // updated progress bar between steps; First does nothing, so the splash is drawn
                // before any loading happens.
                switch (introState)
                {
                    case IntroScreens.First:
                        break;

                    case IntroScreens.Second:
                        Load2();
                        break;

                    case IntroScreens.Third:
                        Load3();
                        break;

                    case IntroScreens.Fourth:
                        Load4();
                        break;
                    case IntroScreens.Fifth:
                        Load5();
                        break;
                    case IntroScreens.Sixth:
                        Load6();
                        break;
                    case IntroScreens.Seventh:
                        Load7();
                        break;
                    case IntroScreens.Eighth:
                        Load8();
                        break;
                    case IntroScreens.Ninth:
                        Load9();
                        break;
                    case IntroScreens.Tenth:
                        Load10();
                        break;
                }
                introState++; //each intro step runs once, in order, whatever the frame timing
            }


            // Lets registered components, including gamer services, update.
            base.Update(gameTime);
        }

        #region camera methods

        /// <summary>
        /// Play mode ties the camera to the active character and allows a small height range; pause
        /// mode allows panning within the level bounds, a wider height range and switching
        /// characters from the D-pad.
        /// </summary>
        public void CameraControls(GamePadState gamePadState, GamePadState previousState)
        {
            if (activeGame.status == GameState.StatusType.Play)
            {
                if (activeGame.activePC != null)
                {
                    // The look-at follows the character exactly; the camera sits at the same X and
                    // 0.01 further along Z, keeping the view almost straight down.
                    cameraLookAt = activeGame.activePC.position;
                    cameraPosition.X = activeGame.activePC.position.X; //get the players position
                    cameraPosition.Z = activeGame.activePC.position.Z + CAMERA_OFFSET; //offset the camera by a little bit so it knows the axis to rotate about
                }
                // The limit is tested before the step, so from 80 one more frame reaches 75;
                // holding the button moves 5 units per frame, 300 per second at 60 Hz.
                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed && cameraPosition.Y >= MIN_CAMERA_Y)
                {
                    cameraPosition.Y -= CAMERA_INCREMENT;
                }
                // In play the camera may rise only a step past zoom height, from 150 to 155, so
                // manual zooming never leaves the close view.
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed && cameraPosition.Y <= CAMERA_ZOOM_HEIGHT)
                {
                    cameraPosition.Y += CAMERA_INCREMENT;
                }
            }
            else if (activeGame.status == GameState.StatusType.Pause)
            {
                // Stick axes run from -1 to 1, so panning is at most 2 units per frame; stick Y is
                // subtracted from Z so pushing up moves toward -Z, the top of the screen for this
                // view.
                cameraLookAt.X += gamePadState.ThumbSticks.Left.X * 2; //Added multiplier 
                cameraPosition.X += gamePadState.ThumbSticks.Left.X * 2;
                cameraLookAt.Z -= gamePadState.ThumbSticks.Left.Y * 2;
                cameraPosition.Z -= gamePadState.ThumbSticks.Left.Y * 2;
                // Clamps keep the panned view inside the level's bounds as given by its
                // EnvironmentManager; X clamps move both points to the same value.
                if (cameraPosition.X > activeGame.environmentManager.maxXBound)
                {
                    cameraPosition.X = activeGame.environmentManager.maxXBound;
                    cameraLookAt.X = activeGame.environmentManager.maxXBound;
                }
                if (cameraPosition.X < activeGame.environmentManager.minXBound)
                {
                    cameraPosition.X = activeGame.environmentManager.minXBound;
                    cameraLookAt.X = activeGame.environmentManager.minXBound;
                }
                if (cameraPosition.Z > activeGame.environmentManager.maxZBound)
                {
                    // The Z clamps keep the camera 0.01 past the look-at, the same offset used in
                    // play, so the view direction never lines up with Vector3.Up.
                    cameraPosition.Z = activeGame.environmentManager.maxZBound + 0.01f;
                    cameraLookAt.Z = activeGame.environmentManager.maxZBound;
                }
                if (cameraPosition.Z < activeGame.environmentManager.minZBound)
                {
                    cameraPosition.Z = activeGame.environmentManager.minZBound + 0.01f;
                    cameraLookAt.Z = activeGame.environmentManager.minZBound;
                }

                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed && cameraPosition.Y >= MIN_CAMERA_Y)
                {
                    cameraPosition.Y -= CAMERA_INCREMENT;
                }
                // In pause the camera can climb to MAX_CAMERA_Y (700), or 705 with the last step.
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed && cameraPosition.Y <= MAX_CAMERA_Y)
                {
                    cameraPosition.Y += CAMERA_INCREMENT;
                }
                //activate another player
                if (gamePadState.DPad.Up == ButtonState.Pressed && previousState.DPad.Up != ButtonState.Pressed)
                {
                    // Each D-pad direction selects a fixed slot: Up picks allPCs[0], Right [1],
                    // Down [2] and Left [3]; an empty slot is ignored, and a press counts only on
                    // the frame it starts.
                    if (activeGame.environmentManager.allPCs[0] != null)
                    {

                        //change first people's idle animation update
                        activeGame.activePC.SwitchFromThisCharacter();
                        // The camera jumps straight to the new character rather than zooming,
                        // keeping the play-mode 0.01 Z offset.
                        activeGame.activePC = activeGame.environmentManager.allPCs[0];
                        cameraLookAt.X = activeGame.activePC.position.X;
                        cameraPosition.X = activeGame.activePC.position.X;
                        cameraLookAt.Z = activeGame.activePC.position.Z;
                        cameraPosition.Z = activeGame.activePC.position.Z + CAMERA_OFFSET;
                    }
                   

                }
                if (gamePadState.DPad.Left == ButtonState.Pressed && previousState.DPad.Left != ButtonState.Pressed)
                {
                    if (activeGame.environmentManager.allPCs[3] != null)
                    {
                        activeGame.activePC.SwitchFromThisCharacter();
                        activeGame.activePC = activeGame.environmentManager.allPCs[3];
                        cameraLookAt.X = activeGame.activePC.position.X;
                        cameraPosition.X = activeGame.activePC.position.X;
                        cameraLookAt.Z = activeGame.activePC.position.Z;
                        cameraPosition.Z = activeGame.activePC.position.Z + CAMERA_OFFSET;
                    }
                   
                }
                if (gamePadState.DPad.Down == ButtonState.Pressed && previousState.DPad.Down != ButtonState.Pressed)
                {
                    if (activeGame.environmentManager.allPCs[2] != null)
                    {
                        //change first people's idle animation update
                        activeGame.activePC.SwitchFromThisCharacter();
                        activeGame.activePC = activeGame.environmentManager.allPCs[2];
                        cameraLookAt.X = activeGame.activePC.position.X;
                        cameraPosition.X = activeGame.activePC.position.X;
                        cameraLookAt.Z = activeGame.activePC.position.Z;
                        cameraPosition.Z = activeGame.activePC.position.Z + CAMERA_OFFSET;
                    }
   
                }
                if (gamePadState.DPad.Right == ButtonState.Pressed && previousState.DPad.Right != ButtonState.Pressed)
                {
                    if (activeGame.environmentManager.allPCs[1] != null)
                    {
                        activeGame.activePC.SwitchFromThisCharacter();
                        activeGame.activePC = activeGame.environmentManager.allPCs[1];
                        cameraLookAt.X = activeGame.activePC.position.X;
                        cameraPosition.X = activeGame.activePC.position.X;
                        cameraLookAt.Z = activeGame.activePC.position.Z;
                        cameraPosition.Z = activeGame.activePC.position.Z + CAMERA_OFFSET;
                    }
   
                }
            }
       }

        /// <summary>
        /// Rebuilds the view matrix only when the camera has moved, then recomputes the ground
        /// rectangle passed to Draw.
        /// </summary>
        private void CameraUpdate()
        {
            // Only the position is compared, so a change to cameraLookAt alone does not rebuild
            // the view.
            if (cameraPosition != tempCameraPosition)
            {
                tempCameraPosition = cameraPosition;
                cameraViewMatrix = Matrix.CreateLookAt(cameraPosition, cameraLookAt, Vector3.Up);
            }

            // The rectangle extends Y in Z and Y times the aspect ratio in X around the camera; at
            // height 150 and aspect 1.78 that is X from -267 to +267 and Z from -150 to +150
            // around the camera's position.
            float ar = graphics.GraphicsDevice.Viewport.AspectRatio;
            CameraBoundsTop = (cameraPosition.Z + cameraPosition.Y);
            CameraBoundsBottom = (cameraPosition.Z - cameraPosition.Y);
            CameraBoundsLeft = cameraPosition.X - (cameraPosition.Y * ar);
            CameraBoundsRight = cameraPosition.X + (cameraPosition.Y * ar);
        }

  
        #endregion camera methods
        /// <summary>
        /// Handles updating/drawing the current game state.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear to black before drawing either the game or the start-up screens.
            GraphicsDevice.Clear(Color.Black);


            // NonPremultiplied blending treats texture alpha as straight alpha.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            // Set after Begin: in Deferred mode the batch applies its own render states only when
            // End flushes it, so 3D drawing done inside activeGame.Draw keeps depth testing.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            if (introState == IntroScreens.Done)
            {
                // The bounds are passed in the order bottom, left, right, top.
                activeGame.Draw(cameraProjectionMatrix, cameraViewMatrix, spriteBatch, viewportRect, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);
            }
            else
            {

                // Start-up screen: the splash fills the viewport and the current progress image is
                // drawn over it at its fixed position.
                spriteBatch.Draw(introScreen, viewportRect, Color.White);
                spriteBatch.Draw(progressBar, progressBarPosition, Color.White);
            }
            spriteBatch.End();
            base.Draw(gameTime); //so we draw whats left, up top a bit
        }

        #region profiles and saving
        //create profile
        public SaveGameData CreateNewProfile(string inputName)
        {
            // Builds a profile with nothing earned: 12 level slots with only the first unlocked,
            // 26 seen-before flags, 26 commendation flags, zero score and funds, full effects
            // volume and music at 0.2.
            SaveGameData tempSave = new SaveGameData();
            tempSave.name = inputName;
            tempSave.highdifficulty = false;
            tempSave.Scores = new int[12];
            tempSave.LevelsUnlocked = new bool[12];
            for (int i = 0; i < 12; i++)
            {
                tempSave.Scores[i] = 0;
                tempSave.LevelsUnlocked[i] = false;
            }//default for all of the scores

            // Sized to the 26 entries of ItemsVehiclesSeenBefore, so those enum values can index
            // it.
            tempSave.seenBeforeList = new bool[26];

            for (int i = 0; i < tempSave.seenBeforeList.Length; i++)//clear the list
            {
                tempSave.seenBeforeList[i] = false;
            }
            tempSave.commendationList = new bool[26];

            for (int i = 0; i < tempSave.commendationList.Length; i++)//clear the list
            {
                tempSave.commendationList[i] = false;
            }
            tempSave.totalScore = 0;
            tempSave.availableFunds = 0;
            tempSave.SFX_Volume = 1f;
            tempSave.Music_Volume = 0.2f;
            tempSave.LevelsUnlocked[0] = true;//Set first Demo Chapter to be always unlocked

            // Marked as a first-time player; ResetPlayer sets this to false instead.
            tempSave.firstTime = true;

            return tempSave;
        }

        /// <summary>
        /// Resets the current profile in place to the same defaults as CreateNewProfile but keeps
        /// the signed-in gamertag as its name and sets firstTime to false. The returned copy shares
        /// its new arrays with the field.
        /// </summary>
        public SaveGameData ResetPlayer()
        {
            // With no signed-in gamer the name falls back to "Guest".
            if (profileSignedIn != null)
            {
                currentPlayer.name = profileSignedIn.Gamertag;
            }
            else
            {
                currentPlayer.name = "Guest";
            }

            currentPlayer.highdifficulty = false;

            currentPlayer.Scores = new int[12];
            currentPlayer.LevelsUnlocked = new bool[12];
            for (int i = 0; i < 12; i++)
            {
                currentPlayer.Scores[i] = 0;
                currentPlayer.LevelsUnlocked[i] = false;
            }//default for all of the scores

            currentPlayer.seenBeforeList = new bool[26];

            for (int i = 0; i < currentPlayer.seenBeforeList.Length; i++)//clear the list
            {
                currentPlayer.seenBeforeList[i] = false;
            }

            currentPlayer.commendationList = new bool[26];

            for (int i = 0; i < currentPlayer.commendationList.Length; i++)//clear the list
            {
                currentPlayer.commendationList[i] = false;
            }

            currentPlayer.totalScore = 0;
            currentPlayer.availableFunds = 0;
            currentPlayer.SFX_Volume = 1f;
            currentPlayer.Music_Volume = 0.2f;
            currentPlayer.LevelsUnlocked[0] = true;//Set first Demo Chapter to be always unlocked
            currentPlayer.firstTime = false;

            return currentPlayer;
        }

        /// <summary>
        /// Writes the current profile as XML for a signed-in gamer only; failures while opening or
        /// writing close whatever was opened and are otherwise ignored, so the game keeps running
        /// without a save.
        /// </summary>
        public void SaveGame()
        {
            if (profileSignedIn != null)//only save for people that signed in
            {
                StorageContainer container = null;
                FileStream fs = null;
                try
                {
                    //save data
                    container = device.OpenContainer("Evacuation");
                    // One file per gamertag inside the game's storage container, so each profile
                    // keeps its own save.
                    string filename = Path.Combine(container.Path, profileSignedIn.Gamertag + "_PlayerProfile.sav");
                    // FileMode.Create replaces any earlier save with the current data.
                    fs = File.Open(filename, FileMode.Create);

                    // XmlSerializer writes the struct's public fields; the nested enums are type
                    // declarations, not fields, so they are not stored.
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                    serializer.Serialize(fs, currentPlayer);

                    fs.Close();
                    container.Dispose();
                }
                catch
                {
                    // Both resources are closed here as well, so a failed save does not leave the
                    // container or file open.
                    if (fs != null) fs.Close();
                    if (container != null) container.Dispose();
                }
            }
        }

        /// <summary>
        /// Everything the profile stores; all fields are public so XmlSerializer can read and write
        /// them.
        /// </summary>
        [Serializable()]
        public struct SaveGameData
        {
            public bool[] seenBeforeList; //for new vehicles, pickups, and powerups to track if the user has seen it before.

            public bool[] commendationList;

            /// <summary>
            /// Names for commendations, used as indices into commendationList.
            /// </summary>
            public enum CommendationsList { GuardianAngel, InsaneDriver, Roadkill, Expendable, Kaboom, Nuked, Meatlover, WeAllScream, Traitor, PoorPlanning, Squish, Soldier, Catastrophe, TopOfClass, MiracleWorker, AllAccess, Grit, SecondAmendment, Firepower, NoOneExpendable };
            public enum ItemsVehiclesSeenBefore { Bullhorn, PoliceCaller, RoadBlock, Barrier, SpeedBoost, Shockwave, SuperShockwave, TheCure, ZombieOff, Reinforcements, Stealth, LightTurret, BagOfGuns, PileOfMeat, Motorcycle, PoliceCar, SchoolBus, Bulldozer, MeatTruck, IceCreamTruck, Ambulance, RepulsionField, HumanSpeedBoost, RateOfFireBoost, ItemTeleporter, PersonalDefenseCannon };
            public string name;
            public bool highdifficulty;
            /// <summary>
            /// Scores and LevelsUnlocked are both sized to 12 levels by CreateNewProfile and
            /// ResetPlayer.
            /// </summary>
            public int[] Scores;
            public bool[] LevelsUnlocked;
            public int totalScore;
            public int availableFunds;
            public float SFX_Volume;
            public float Music_Volume;
            public bool firstTime;
        }
        #endregion saving and profiles

      }
}
