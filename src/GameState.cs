/*
 * Runs one playable level: Load takes the player's save data, level content and shared audio, and
 * LoadLevel then builds the HUD, terrain and the EnvironmentManager world from a colour mask and
 * spawns its characters. After that, Update, HandleInput and Draw each branch on the shared status
 * field. Only the Play branch changes the world, updating civilians and zombies as queued tasks in
 * three interleaved batches and removing converted, dead or spent entities after each loop.
 * HandleInput moves status and pMode through the loading screen, play, pause menus, instruction
 * pages and pop-ups, and reports a level exit by writing changeStateTo. Draw culls entities to the
 * camera rectangle, groups them by model and draws each group with one instanced call; GameCleanup
 * awards commendations from the level's counters and unloads the level's content.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Collections.Generic;
#endregion

namespace Evacuation
{
    /// <summary>
    /// Provide a basic template for playable game levels, objects will be extended from this template for different levels
    /// </summary>
    public class GameState
    {
        #region Level State Fields

        public Vector2 hintPosition = new Vector2(206, 600);

        /// <summary>
        /// Set by a derived level; Update starts it through MediaPlayer after the loading screen is
        /// left, and musicPlaying keeps it from being restarted on later frames.
        /// </summary>
        public  Song music = null;
        public  bool musicPlaying = false;
        public  bool popupsEnabled = true;
       


        /// <summary>
        /// Sub-state read only while status is Pause: Normal shows the pause overlay and takes menu
        /// buttons, Instructions1 to Instructions8 are pages stepped with the triggers, and the
        /// three confirmation modes wait for A to act or B to return to Normal. Draw reads the same
        /// value to choose which image to show.
        /// </summary>
        public enum PauseMode
        {
            Normal,
            Instructions1,
            Instructions2,
            Instructions3,
            Instructions4,
            Instructions5,
            Instructions6,
            Instructions7,
            Instructions8,
            QuitConfirmation,
            WithdrawalConfirmation,
            RestartConfirmation
        }

        /// <summary>
        /// Top-level state that picks the branch in Update, HandleInput and Draw.
        /// WaitAtLoadingScreen shows the loading image until a button press, Play advances the
        /// world, Pause runs the menus and PopUpPause holds input for a countdown. IntroZoom,
        /// PauseZoomIn, PauseZoomOut, Menu and Unset have no per-frame logic in this class.
        /// </summary>
        public enum StatusType
        {
            Unset,
            Play,
            Pause,
            IntroZoom,
            PauseZoomIn,
            PauseZoomOut,
            PopUpPause,
            Menu,
            WaitAtLoadingScreen,
        }

		public enum TriggerType {
			None,
			NewZombieSpawn,
			RavagerSwarm,
			TankZombie,
			ProximityZombie,
			ApplyPressure,
			SomeCopsFlee,
			AllCopsFlee,
			ZombieBomb,
		}

		public int highlightAlpha = 0;
		public bool highlightCountUp = true;

		public Microsoft.Xna.Framework.Graphics.Texture2D loadingScreenImage;
		public string loadingScreenHint;
		/// <summary>
		/// Top-left screen position, in pixels, where Draw places the quit, restart or withdrawal
		/// confirmation image over the pause overlay.
		/// </summary>
		public Microsoft.Xna.Framework.Vector2 pauseConfirmationPosition = new Vector2(426, 58);
		/// <summary>
		/// Top-left screen position of the press-A overlay that DrawLoadingscreen draws over the
		/// full-screen loading image.
		/// </summary>
		public Microsoft.Xna.Framework.Vector2 waitingForLoadPressAPosition = new Vector2(206, 590);

		public Microsoft.Xna.Framework.Graphics.Texture2D pressAOverlay;
		public StorageDevice device;
		public SignedInGamer profileSignedIn;
		/// <summary>
		/// LoadLevel replaces this with a fresh 100-slot array whose entries all start null.
		/// </summary>
		public TriggeredEventInfo[] triggeredEventHandler;
		/// <summary>
		/// -1 means no level was passed; PassLevelIndex sets it. The minimap switch in LoadLevel
		/// and the restart menu both map the values 1 to 12 to a level, and GameCleanup reads
		/// levelDataList entry levelIndex - 1, so level 1 uses entry 0.
		/// </summary>
		public int levelIndex = -1;
		public int scoreMultiplier = 1;
		/// <summary>
		/// Outgoing request read outside this class: it stays 0 until CheckEndGame or a confirmed
		/// pause-menu choice stores a Game1.ChangeGameStateTo value cast to int.
		/// </summary>
		public int changeStateTo = 0;
		public EnvironmentManager environmentManager;
		/// <summary>
		/// Content manager owned by this level: created in Load, handed to Character in LoadLevel
		/// and unloaded in GameCleanup, so the HUD message font, the minimap image and character
		/// content loaded through it do not outlive the level.
		/// </summary>
		public ContentManager LevelContent;
		public SpriteFont levelFont;
		public SpriteFont HUDmessageFont;
		public PauseMode pMode = PauseMode.Normal;
		public StatusType status = StatusType.Unset;

		public HUD hud = null;
		/// <summary>
		/// The PC driven by the gamepad; every other PC runs AutoPilotUpdate in Play. LoadLevel
		/// starts with allPCs[0], and the d-pad switches among indices 0 to 3.
		/// </summary>
		public PC activePC = null;
		/// <summary>
		/// Not assigned in this class, so it must be set before LoadLevel. It is handed to
		/// environmentManager and used for character and item updates, pickups, on-demand
		/// instruction pages and every instanced model in Draw. LoadLevel separately reads
		/// g.itemSet for shared textures.
		/// </summary>
		public Inventory itemSet = null;

		/// <summary>
		/// Supplies the difficulty flag, the music and sound effect volumes and the commendation
		/// list.
		/// </summary>
		public Game1.SaveGameData currentPlayer;

		public AudioEngine engine;
		public SoundBank soundBank;
		public WaveBank waveBank;
		/// <summary>
		/// Sound effect category taken from the game in Load, where the player's SFX volume is
		/// applied; GameCleanup stops it.
		/// </summary>
		public AudioCategory allSounds;

		public Texture2D pauseOverlay;
		public Texture2D confirmExit;
		public Texture2D confirmWithdraw;
		public Texture2D confirmRestart;

		/// <summary>
		/// -1 means the pop-up countdown has not started. PopUpPause arms it at
		/// CONTROL_LOCK_DURATION and counts it down to 0; only then does A close the pop-up, and
		/// HandleInput sets it back to -1.
		/// </summary>
		public int controlLock = -1;
		public int CONTROL_LOCK_DURATION = 20;

		/// <summary>
		/// Pixel colours of the level mask. Together with colormaskBase, whose Width sets the HUD
		/// scale and the mask width, it must be set before LoadLevel, which gives it to
		/// EnvironmentManager to build the level.
		/// </summary>
		public Color[] colormask;
		public Texture2D colormaskBase;

		public Color[] nodemask;
		public Texture2D nodemaskBase;

		public PlayerIndex controllerNumber;
		public int controllerPressedStart = -1;

		/// <summary>
		/// Running total of people evacuated. Each Play frame adds the count Evacuate returns; the
		/// HUD shows it, and GameCleanup compares it with commendation thresholds.
		/// </summary>
		public int evacuated = 0;

		/// <summary>
		/// Multiplier that LoadLevel applies to the terrain size, the world bounds and the HUD
		/// scale; at 1.0 the bounds stay at -256 to 256.
		/// </summary>
		public float worldScale = 1.0f;

		public Vector2 instructionsPosition = new Vector2(160, 50);

		public LevelsManager levelDataList;

		/// <summary>
		/// 22 flags, all false until a derived level's SetAllowedItems sets some. LoadLevel hands
		/// this same array object to environmentManager, so later changes are visible there as
		/// well.
		/// </summary>
		public bool[] allowedItems = new bool[22];

		public WorldLight light;

		/// <summary>
		/// Instruction page textures. LoadLevel copies them from itemSet, and the pause menu
		/// refreshes each one when it loads that page on demand.
		/// </summary>
		public Texture2D instructions1;
		public Texture2D instructions2;
		public Texture2D instructions3;
		public Texture2D instructions4;
		public Texture2D instructions5;
		public Texture2D instructions6;
		public Texture2D instructions7;
		public Texture2D instructions8;

		/// <summary>
		/// Commendations earned in this level, indexed by CommendationsList values. Load creates it
		/// only while it is still null, with the same length as the player's commendation list, and
		/// GameCleanup only ever sets entries to true.
		/// </summary>
		public bool[] newCommendations;

		#endregion

		#region statistic Models

		public Terrain terrain = new Terrain();

        /// <summary>
        /// World extents on X and Z before scaling. LoadLevel multiplies each by worldScale and
        /// then passes the two minimums to environmentManager as offsets.
        /// </summary>
        public int minXBound = -256;
        public int maxXBound = 256;
        public int minZBound = -256;
        public int maxZBound = 256;

        /// <summary>
        /// numZombies, numCivilians, numPolice and numMarines set how many of each LoadLevel
        /// spawns; a derived level can change them before LoadLevel runs.
        /// </summary>
        public int numZombies = 0;
        public int numCivilians = 800;
        public int numPCs = 4;
        public int numPolice = 4;
        public int numMarines = 0;

		public float zombieSpeed = 0.09f;
		public float civilianSpeed = 0.07f;
        public float copSpeed = 0.11f;
        public float PCSpeed = 0.32f;
        public float speedVariation = 0.02f;

        /// <summary>
        /// Passed to environmentManager as the residence and police station populations.
        /// </summary>
        public int policestationPopulation = 15;
        public int apartmentPopulation = 100;

        public int rateOfNeedMoreZombiesIncrease = 450; // Lower Affects MORE. Higher affects LESS. = the rate that extra zombies get introduced to the scene
                                                        // 200 * # of buildings with police stations in it is the number of Needmorezombie triggers that it takes to max out the zombie spawn rate
                                                        // a value of 100 would be catastrophic (at 300 zombies are already unfeasibly high!)
                                                        //int 450 * percentOfCiviliansBitten / 100 (100 is 100% of civilians)

        #endregion

        public Vector3 cameraPosition = new Vector3(0, 100.0f, 0.01f);
        public Vector3 cameraLookAt = new Vector3(0, 0, 0);

        /// <summary>
        /// Direction, diffuse colour and ambient colour of the WorldLight built in LoadLevel, which
        /// is then shared by the terrain and environmentManager.
        /// </summary>
        public Vector3 lightDir = new Vector3(-1.0f, -1.0f, -1.0f);
        public Vector3 lightColor = new Vector3(0.55f, 0.55f, 0.5f);
        public Vector3 ambientColor = new Vector3(0.5f, 0.5f, 0.6f);
		/// <summary>
		/// Receives the civilian and zombie update tasks queued from Update; both batches of a
		/// frame share this one queue.
		/// </summary>
		public ThreadedTaskQueue taskQueue = new ThreadedTaskQueue(2, true); //2 threads
		public const double ANIMATION_SPEED = 0.4;
		public const int HIGHLIGHT_ALPHA_INCREMENT = 3;
		public const int CULLING_FEATHER = 10;
		/// <summary>
		/// Number of interleaved sublists that civilians and zombies are split into each Play
		/// frame; each sublist becomes one queued task.
		/// </summary>
		public const int NUM_PARALLEL_TASKS = 3;

		#region Initialization

		/// <summary>
		/// This is the entry point for 
		/// when your game first starts up.
		/// Load optional resources for this screen that are required to display
		/// the loading screen
		/// </summary>
		public virtual void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
		{
			// Load must run before LoadLevel: it creates LevelContent, which LoadLevel loads from,
			// and stores currentPlayer, whose difficulty and volumes later steps read.
			LevelContent = new ContentManager(g.Services, "Content");

    	    currentPlayer = player;
			// newCommendations outlives repeated Load calls, so it is created only once. If the
			// save has no commendation list yet, a 26-entry list is made first so that both arrays
			// have the same length.
			if (newCommendations == null) {
				if (currentPlayer.commendationList == null) {
					currentPlayer.commendationList = new bool[26];
					for (int q = 0; q < currentPlayer.commendationList.Length;q++) {
						currentPlayer.commendationList[q] = false;
					}
				}
				newCommendations = new bool[currentPlayer.commendationList.Length];
			}


			try
			{
				// Audio objects are shared from the game, not created per level; SetVolume applies
				// the player's sound effect volume to the whole category.
				engine = g.engine;
				soundBank = g.soundBank; 
				waveBank = g.waveBank;
				allSounds = g.allSounds;
				allSounds.SetVolume(currentPlayer.SFX_Volume);
			}
			catch
			{
			}
		}

        /// <summary>
        /// Builds the playable level after Load. It requires colormask, colormaskBase, itemSet and
        /// levelIndex to be set, and levelFont to be set through SetFont, because the HUD receives
        /// it here. The steps run in dependency order: the light before the terrain and
        /// environment, the scaled bounds before they become environment offsets, the world from
        /// the mask before the first PC is read, and the content manager before characters are
        /// created. It leaves status at WaitAtLoadingScreen.
        /// </summary>
        public virtual void LoadLevel(Game1 g)
        {
			#region Stat Specific Code for the levels
			// High difficulty halves the rate, so 450 becomes 225; by the comment on the field, a
			// lower value brings extra zombies in faster.
			if (currentPlayer.highdifficulty){ rateOfNeedMoreZombiesIncrease /= 2; }
			#endregion

			pauseOverlay = g.itemSet.pauseOverlay;
			confirmExit = g.itemSet.confirmExit;
			confirmRestart = g.itemSet.confirmRestart;
			confirmWithdraw = g.itemSet.confirmWithdraw;

			// Until HandleInput sees a button press, Draw shows only the loading screen, and
			// Update neither starts music nor runs the simulation.
			status = StatusType.WaitAtLoadingScreen;

            triggeredEventHandler = new TriggeredEventInfo[100];

			light = new WorldLight(lightDir, lightColor, ambientColor);

			//HUD
			#region HUD


			if (!g.itemSet.HUDLoaded) {
				// HUD textures are loaded into itemSet once and reused by later levels.
				g.itemSet.LoadHUD();
			}
			HUDmessageFont = LevelContent.Load<SpriteFont>("Fonts\\Font3");

			hud = new HUD();
			hud.SetMainPanel(g.itemSet.HUD_MainBar, g.itemSet.HUD_Alarm);
			hud.SetFont(levelFont);
			// The HUD scale uses half the colour mask width; a 512-pixel mask gives 256.
			hud.SetScale(worldScale, colormaskBase.Width / 2);
			hud.ToggleOn();

			// levelIndex picks the minimap image; any value outside 1 to 12 leaves the HUD without
			// a minimap.
			switch (levelIndex) {
				case 1 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\newesterbrook"));
					break;
				case 4 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\pladimo"));
					break;
				case 3 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\qizhang"));
					break;
				case 2 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\sundale"));
					break;
				case 9 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\clarkstown"));
					break;
				case 12 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\natoba"));
					break;
				case 6 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\espea"));
					break;
				case 5 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\tritan"));
					break;
				case 8 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\aquilis"));
					break;
				case 7 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\landen"));
					break;
				case 10 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\theris"));
					break;
				case 11 :
					hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\kanagoji"));
					break;
			}

			#endregion

			//TERRAIN
			terrain.Initialize(5.12f*worldScale);
			// The terrain must have the level light before it is drawn; its size was set just
			// above as 5.12 times worldScale.
			terrain.SetLighting(light);

            // The casts truncate toward zero: at worldScale 1.3, 256 becomes 332.8 and then 332,
            // and -256 becomes -332. The bounds are scaled before environmentManager reads the
            // minimums as its offsets.
            minXBound = (int)(minXBound * worldScale);
            maxXBound = (int)(maxXBound * worldScale);
            minZBound = (int)(minZBound * worldScale);
            maxZBound = (int)(maxZBound * worldScale);

            // Runs before the array reaches environmentManager, so a derived level can fill
            // allowedItems first.
            SetAllowedItems();

            //NEVIRONMENT CREATE
            environmentManager = new EnvironmentManager();
            environmentManager.allowedItems = allowedItems;
			environmentManager.colormask = colormask;
			environmentManager.rateOfZombieIncrease = rateOfNeedMoreZombiesIncrease;
			environmentManager.ownedGame = this;
            environmentManager.maskRatio = 2;
            environmentManager.xOffset = minXBound;
            environmentManager.zOffset = minZBound;
            // Initialize gets the mask width as an argument; maskWidth is stored again on the next
            // line.
            environmentManager.Initialize(worldScale, colormaskBase.Width, soundBank);
            environmentManager.maskWidth = colormaskBase.Width;
			environmentManager.residencePopulation = apartmentPopulation;
			environmentManager.policeStationPopulation = policestationPopulation;
			environmentManager.itemSet = itemSet;
			environmentManager.SetLevelLight(light);
            // Builds the level from the mask. This must happen before allPCs and itemSet's ready
            // overlay are read below; allPCs[0] must exist, and the d-pad and pickup code later
            // index PCs 0 to 3.
            environmentManager.CreateWholeLevelFromMask(colormask);
            pressAOverlay = environmentManager.itemSet.readyPressA_overlay;

			activePC = environmentManager.allPCs[0];
			
            //CHARACTER CREATE
            Character.SetContentManager(LevelContent);
				
            // Characters are spawned only after Character.SetContentManager, so their content
            // comes from LevelContent. Each loop passes its index, and a count of 0 spawns none.
            for (int a = 0; a < numZombies; a++)
            {
                environmentManager.CreateZombie(a);
            }				

            for (int a = 0; a < numCivilians; a++)
            {
				environmentManager.CreateCivilian(a, true);
            }

            for (int a = 0; a < numPolice; a++)
            {
                environmentManager.CreatePolice(a);
            }

            for (int a = 0; a < numMarines; a++)
            {
                environmentManager.CreateMarine(a);
            }

			// Copies whatever itemSet holds now; pages not yet loaded are fetched and copied again
			// when the pause menu opens them.
			instructions1 = g.itemSet.instructions1;
			instructions2 = g.itemSet.instructions2;
			instructions3 = g.itemSet.instructions3;
			instructions4 = g.itemSet.instructions4;
			instructions5 = g.itemSet.instructions5;
			instructions6 = g.itemSet.instructions6;
			instructions7 = g.itemSet.instructions7;
			instructions8 = g.itemSet.instructions8;

			// Stops any playing track, so the level's own song can be started by Update once the
			// loading screen is left.
			if (MediaPlayer.State == MediaState.Playing) {
				MediaPlayer.Stop();
			}

        }

		#endregion

		/// <summary>
		/// Empty here; derived levels override it to switch on entries of allowedItems before
		/// LoadLevel passes the array on.
		/// </summary>
		public virtual void SetAllowedItems()
        {

        }

        public void SetFont(SpriteFont inputFont)
        {
            levelFont = inputFont;
        }

        /// <summary>
        /// Empty hook for derived levels.
        /// </summary>
        public virtual void SetScore(int newScore)
        {
        }

        /// <summary>
        /// Advances the level by one tick according to status. Only the Play branch changes the
        /// world; PopUpPause only counts down controlLock.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
			// Starts the music once the loading screen is left, if a song is set and the music
			// volume is not 0; musicPlaying then blocks restarts. With volume 0 the test repeats
			// on every call and nothing plays.
			if (!musicPlaying && currentPlayer.Music_Volume != 0 && music != null && status != StatusType.WaitAtLoadingScreen) {
				MediaPlayer.Play(music);
				MediaPlayer.Volume = currentPlayer.Music_Volume;
				musicPlaying = true;
			}
			#region AI Sensors
			#endregion
			switch (status) {
                #region WaitAtLoadingScreen
				case StatusType.WaitAtLoadingScreen:
				{


				}
				break;
                #endregion

                #region Unset

                case StatusType.Unset:
                    {



                    }
                    break;

                #endregion

                #region Play

                // Order within one tick: environment, zones, vehicles, civilians in parallel,
                // police, vigilantes, marines, PCs and evacuation, buildings, item spawners,
                // items, zombies in parallel, effects, and finally the end-game check.
                case StatusType.Play:
                    {
						//UPDATES ALL LEVEL OBJECTS
						environmentManager.Update();
						
					//update the zones.
					foreach (Zone z in environmentManager.zoneList) {
						z.Update();
					}

					#region Clean the Vehicles
					// Entities to drop are gathered during each loop and removed after it, because
					// removing from a List while foreach walks it throws
					// InvalidOperationException.
					List<Vehicle> vehiclesToRemove = new List<Vehicle>();
					
					foreach (Vehicle v in environmentManager.allVehicles) {
						v.Update(environmentManager);
	
						if (v.status == Vehicle.StatusType.ToRemove) {
							vehiclesToRemove.Add(v);
						}
					}
					environmentManager.ClearVehicles(vehiclesToRemove);
					#endregion

					#region Update Civilians
					//loop breakdown == for each value (of i) from 0 to 2, create a new "sublist" that is every 3rd Civilian, plus the offset of i
					for (int i = 0; i < NUM_PARALLEL_TASKS; i++) {
						// Each sublist is copied into a new List, so its task walks a fixed
						// snapshot even if the shared list changes. By the comment above, 7
						// civilians split into indices 0,3,6, then 1,4, then 2,5, so each civilian
						// is updated once.
						UpdateCivilians(new List<Civilian>(environmentManager.EveryNthCivilian(i, NUM_PARALLEL_TASKS)), gameTime);
					}
					// Called once all three civilian tasks are queued and before any other
					// character type is updated.
					taskQueue.AssistUntilEmpty();
					#endregion

					//UPDATES ALL CHARACTER OBJECTS AND HANDLES COLLISIONS
					#region Something for the police
					List<Character> copsToConvert = new List<Character>();
					// Rising officers become zombies, dead ones become corpses, and ToRemove ones
					// are simply dropped; all three kinds leave the police list in one
					// ClearCharacters call after the loop.
					foreach (Police p in environmentManager.allPolice) {
						p.Update(gameTime, environmentManager, itemSet);
                        if (p.health == Character.status.Rising)
                        {
                            environmentManager.CharacterToZombie(p);
                            copsToConvert.Add(p);
                        }
                        else if(p.health == Character.status.Dead)
                        {
                            //Show As Dead
                            environmentManager.CharacterToCorpse(p);
                            copsToConvert.Add(p);
                        }
                        else if (p.health == Character.status.ToRemove)
                        {
                            copsToConvert.Add(p);
                        }
					}
					environmentManager.ClearCharacters(copsToConvert);
					#endregion

					#region Something for the Vigilantes
					List<Character> vigToConvert = new List<Character>();
					// Same conversion rules as the police loop.
					foreach (Vigilante v in environmentManager.allVigilantes) {
						v.Update(gameTime, environmentManager, itemSet);
                        if (v.health == Character.status.Rising)
                        {
                            environmentManager.CharacterToZombie(v);
                            vigToConvert.Add(v);
                        }
                        else if (v.health == Character.status.Dead)
                        {
                            environmentManager.CharacterToCorpse(v);
                            vigToConvert.Add(v);
                        }
                        else if (v.health == Character.status.ToRemove)
                        {
                            vigToConvert.Add(v);
                        }
					}
					environmentManager.ClearCharacters(vigToConvert);
					#endregion

					#region Marines
					List<Character> marinesToConvert = new List<Character>();
					// Same conversion rules as the police loop.
					foreach (Marine marine in environmentManager.allMarines) {
						marine.Update(gameTime, environmentManager, itemSet);

                        if (marine.health == Character.status.Rising)
                        {
                            environmentManager.CharacterToZombie(marine);
                            marinesToConvert.Add(marine);
                        }
                        else if (marine.health == Character.status.Dead)
                        {
                            //Show As Dead
                            environmentManager.CharacterToCorpse(marine);
                            marinesToConvert.Add(marine);
                        }
                        else if (marine.health == Character.status.ToRemove)
                        {
                            marinesToConvert.Add(marine);
                        }
					}
					environmentManager.ClearCharacters(marinesToConvert);
					#endregion

					#region PCs
					// PCs are never removed. A Rising PC dies, leaves a zombie in its place and
					// respawns; a Dead or ToRemove PC only respawns. A PC that respawns gets no
					// Update on that tick.
					foreach (PC pc in environmentManager.allPCs) {
						if (pc.health == Character.status.Rising)
                        {
							pc.Death(environmentManager);
                            environmentManager.CharacterToZombie(pc);
							pc.Respawn(environmentManager);
                        }
                        else if (pc.health == Character.status.Dead)
                        {
                            pc.Respawn(environmentManager);
                        }
                        else if (pc.health == Character.status.ToRemove)
                        {
                            pc.Respawn(environmentManager);
                        }
						else {
							// Only the active PC takes player-driven Update; the others move on
							// their own through AutoPilotUpdate.
							if (pc == activePC) {
								pc.Update(gameTime, environmentManager, itemSet);
							}
							else {
								pc.AutoPilotUpdate(environmentManager, itemSet);
							}
						}						
					}
					// Evacuate returns how many were evacuated on this tick, and the count is
					// added to the running total.
					evacuated += environmentManager.Evacuate();
					#endregion

					foreach (Building b in environmentManager.allBuildings) {
						b.Update(environmentManager);
					}

					foreach (ItemSpawnPoint spawner in environmentManager.allItemSpawnPoints) {

						spawner.Update(environmentManager);
					}

					#region Update Items
					List<Item> itemsToRemove = new List<Item>();

					foreach (Item item in environmentManager.allItems) {

						item.Update(gameTime, environmentManager);

						// An item is removed when it is discarded, has no hit points left, or is
						// consumable or deployed with no ammo left. A deployed item at ammo 0
						// goes, while an undeployed, non-consumable one at ammo 0 stays.
						if (item.discarded || item.hitPoints <= 0 || (item.consumable && item.ammo <= 0) || (item.deployed && item.ammo <= 0)) {
							itemsToRemove.Add(item);
						}
					}

					// Pickups are skipped while there is no active PC.
					if (activePC != null) {
						foreach (Item item in environmentManager.suppliesForPickup) {
							// Checks PCs 0 to 3 in order, so allPCs needs at least four entries.
							// The first PC in range whose PickUpItem succeeds takes the item, and
							// break stops later PCs from trying. For example, with rangeSquared 9,
							// a PC 2 units away gives 4 < 9 and is in range.
							for (int i = 0; i < 4; i++) {
								if (environmentManager.allPCs[i].DistanceToTargetSquared(item.position) < item.rangeSquared) {
									if (item.PickUpItem(environmentManager.allPCs[i], environmentManager, itemSet)) {
										itemsToRemove.Add(item);
										break;
									}
								}
							}
						}
					}

					environmentManager.ClearItems(itemsToRemove);

					#endregion

					#region Update Zombies

					//loop breakdown == for each value (of i) from 0 to 2, create a new "sublist" that is every 3rd Zombie, plus the offset of i
					for (int i = 0; i < NUM_PARALLEL_TASKS; i++) {
						// Zombies use the same three-way interleaved split as the civilians, after
						// items and buildings have been updated.
						UpdateZombies(new List<Zombie>(environmentManager.EveryNthZombie(i, NUM_PARALLEL_TASKS)), gameTime);
					}
					taskQueue.AssistUntilEmpty();
					#endregion

					#region Animations and Effects!
					// Remove Old Effects
					List<AnimationEffect> effectsToRemove = new List<AnimationEffect>();

					foreach( AnimationEffect effect in environmentManager.allAnimationEffects )
					{
						effect.Update(gameTime, environmentManager);
						// Effects whose timer has run down to 0 or below after this update are
						// removed.
						if ( effect.timer <= 0 )
							effectsToRemove.Add(effect);
					}
					environmentManager.ClearAnimations(effectsToRemove);

					#endregion

					// The return value is not used here; a win is reported through changeStateTo.
					CheckEndGame();
	
					break;
                }

                #endregion

                #region Pause

                case StatusType.Pause:
                    {
                        break;
                    }

                #endregion

                #region IntroZoom

                case StatusType.IntroZoom:
                    {



                        break;
                    }

                #endregion

                #region PauseZoomIn

                case StatusType.PauseZoomIn:
                    {



                        break;
                    }

                #endregion

                #region PauseZoomOut

                case StatusType.PauseZoomOut:
                    {



                        break;
                    }

                #endregion

                #region PopUpPause
                // Shares controlLock with the PopUpPause case in HandleInput. The first call arms
                // it at CONTROL_LOCK_DURATION and later calls count it down. At 0 only HandleInput
                // acts, on an A press. Both methods decrement it, so it reaches 0 sooner when both
                // run.
                case StatusType.PopUpPause:
                    {
                        if (controlLock == -1)
                        {
                            controlLock = CONTROL_LOCK_DURATION; ;
                        }

                        else if (controlLock > 0)
                        {
                            controlLock--;
                            //Do not listen for the player to press the A button
                        }
                        else
                        {

                        }
                        break;
                    }
                #endregion

                #region  Menu

                case StatusType.Menu:
                    {



                        break;

                    }

                #endregion
            }

			#region AI Reasoning
			#endregion
        }

		/// <summary>
		/// Queues one task that updates the given civilians and then removes those that turned,
		/// died or are marked ToRemove. The list must be a private copy, because the task is queued
		/// rather than run here and may walk the list while the shared civilian list changes. The
		/// lambda's parameter is not read.
		/// </summary>
		public void UpdateCivilians(List<Civilian> copyOfCivilians, GameTime gameTime) {
			ThreadedTask task = new ThreadedTask((pass) =>{
				List<Character> civiliansToConvert = new List<Character>();	
				foreach (Civilian civilian in copyOfCivilians) {
					civilian.Update(gameTime, environmentManager, itemSet);
					if (civilian.health == Character.status.Rising)
					{
						environmentManager.CharacterToZombie(civilian);
						civiliansToConvert.Add(civilian);
					}
					else if (civilian.health == Character.status.Dead)
					{
						//Show As Dead
						environmentManager.CharacterToCorpse(civilian);
						civiliansToConvert.Add(civilian);
					}
					else if (civilian.health == Character.status.ToRemove)
					{
						civiliansToConvert.Add(civilian);
					}

				}
				environmentManager.ClearCharacters(civiliansToConvert);

			});

			taskQueue.Enqueue(task);
		}

		/// <summary>
		/// Queues one task for the given zombies. Health is checked before each zombie's Update, so
		/// a zombie that dies during this Update is turned into a corpse on the next tick's pass.
		/// Unlike civilians, Rising is not handled here.
		/// </summary>
		public void UpdateZombies(List<Zombie> copyOfZombies, GameTime gameTime) {
			ThreadedTask task = new ThreadedTask((pass) => {
				List<Character> zombiesToConvert = new List<Character>();
				foreach (Zombie zombie in copyOfZombies) {
					if (zombie.health == Character.status.Dead) {
						//Show As Dead
						environmentManager.CharacterToCorpse(zombie);
						zombiesToConvert.Add(zombie);
					}
					else if (zombie.health == Character.status.ToRemove) {
						zombiesToConvert.Add(zombie);
					}

					zombie.Update(gameTime, environmentManager, itemSet);
				}
				environmentManager.ClearCharacters(zombiesToConvert);
			});

			taskQueue.Enqueue(task);
		}


		/// <summary>
		/// Returns false here; derived levels may override it.
		/// </summary>
		public virtual bool WallCollision(Character character)
        {
			return false;
        }

        /// <summary>
        /// Reports a win once no evacuation zones remain, or once no civilians are left on the map
        /// and no building still holds any. For example, an empty civilian list with one building
        /// at civilianPopulation 5 returns false. Both win paths store Victory in changeStateTo.
        /// </summary>
        public virtual bool CheckEndGame()
        {
            if (environmentManager.evacZones.Count <= 0)
            {
                changeStateTo = (int)Game1.ChangeGameStateTo.Victory;
                return true;
            }
            else if (environmentManager.allCivilians.Count < 1)
            {
				// Civilians still inside buildings count as remaining, so one building with
				// population above 0 prevents the win.
				foreach (Building b in environmentManager.allBuildings) {
					if (b.civilianPopulation > 0) {
						return false;
					}
				}

				changeStateTo = (int)Game1.ChangeGameStateTo.Victory;

                return true;
            }
            else
            {
                return false;
            }
        }

		/// <summary>
		/// Awards commendations from this level's counters, then stops all audio and unloads
		/// LevelContent. The awards are skipped when no level index was passed or the level was
		/// never built.
		/// </summary>
		public virtual void GameCleanup() {
			if (levelIndex > 0 && environmentManager != null) {
				// levelIndex is 1-based: level 3 compares against levelDatabase[2].population.
				if (evacuated >= levelDataList.levelDatabase[levelIndex - 1].population) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.GuardianAngel] = true;
				}
				if (environmentManager.zombiesKilledByCar >= 50) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Roadkill] = true;
				}
				if (environmentManager.humansKilledByCar >= 50) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.InsaneDriver] = true;
				}
				if (environmentManager.agentsDead >= 10) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Expendable] = true;
				}
				// Requires zero agent deaths and at least 100 evacuated; Expendable above needs 10
				// or more deaths, so both are never earned in the same level.
				if (environmentManager.agentsDead == 0 && evacuated >= 100) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.NoOneExpendable] = true;
				}
				if (environmentManager.mostHumansKilledByShockwave >= 50) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Traitor] = true;
				}
				if (environmentManager.mostZomibesKilledByShockwave >= 20) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Kaboom] = true;
				}
				if (environmentManager.mostZombiesKilledBySuperShockwave >= 50) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Nuked] = true;
				}
				if (environmentManager.humansKilledByTurrets >= 30) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.PoorPlanning] = true;
				}
				if (environmentManager.killedWithABarrier) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Squish] = true;
				}
				if (environmentManager.humansKilledByIceCreamTruck >= 20) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.WeAllScream] = true;
				}
				if (environmentManager.tenMeatpiles) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Meatlover] = true;
				}
				if (environmentManager.zombiesDead >= 300) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Soldier] = true;
				}
				if (environmentManager.humansDead >= 500) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Catastrophe] = true;
				}
				if (environmentManager.peopleCured >= 30) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.MiracleWorker] = true;
				}
				// Only for level 12, on high difficulty, with at least 500 evacuated.
				if (levelIndex == 12 && evacuated >= 500 && currentPlayer.highdifficulty) {
					newCommendations[(int)Game1.SaveGameData.CommendationsList.Grit] = true;
				}
			}
			// Unloading LevelContent disposes the assets loaded through it, so the HUD font and
			// minimap must not be drawn after this.
			allSounds.Stop(AudioStopOptions.AsAuthored);
            MediaPlayer.Stop();

            LevelContent.Unload();
        }

		#region Input Handle
		/// <summary>
        /// This handles user input. It also holds any state that needs to update
        /// even while inputs are not read normally.
        /// </summary>
        public virtual void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
			// Every button test below compares against previousState, so an action fires once, on
			// the frame the button goes down, and does not repeat while the button is held.
			Cue menusound;
            #region Handle input for GameState

            switch (status)
            {
                #region WaitAtLoadingScreen
				case StatusType.WaitAtLoadingScreen: {
					// && binds tighter than ||, so each pair of lines is one button's fresh press;
					// any fresh A, B, X, Y or Start leaves the loading screen. The siren cue comes
					// from environmentManager.sounds, not from soundBank.
					if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed
						|| gamePadState.Buttons.B == ButtonState.Pressed
						&& previousState.Buttons.B != ButtonState.Pressed
						|| gamePadState.Buttons.Y == ButtonState.Pressed
						&& previousState.Buttons.Y != ButtonState.Pressed
						|| gamePadState.Buttons.X == ButtonState.Pressed
						&& previousState.Buttons.X != ButtonState.Pressed
						|| gamePadState.Buttons.Start == ButtonState.Pressed
						&& previousState.Buttons.Start != ButtonState.Pressed)
					{
						status = StatusType.IntroZoom;

						menusound = environmentManager.sounds.GetCue("airraid");
						menusound.Play();
					}
					break;
				}
                #endregion

                #region Unset

                case StatusType.Unset:
                    {



                        break;
                    }

                #endregion
				
                #region Play

                case StatusType.Play:
                    {
						//UPDATES ALL INPUT LEVEL SPECIFIC COMMANDS

						#region PC Character Control
						if (activePC != null)
						{
							// PC input is handled before the pause and switch checks, so the PC
							// still receives this frame's input on the frame Start pauses the
							// game.
							activePC.HandleInput(gamePadState, previousState, environmentManager, itemSet);
						}
						#endregion

						#region Pause Controls

						if (gamePadState.Buttons.Start == ButtonState.Pressed && previousState.Buttons.Start != ButtonState.Pressed)
                        {
							// Start goes to the zoom-out transition rather than straight to Pause,
							// and resets the pause menu to its top level.
							status = StatusType.PauseZoomOut;
							pMode = PauseMode.Normal;
                        }
						// switch the active character via the d-pad
						if (gamePadState.DPad.Up == ButtonState.Pressed && previousState.DPad.Up != ButtonState.Pressed)
						{
							// The d-pad picks a PC by direction: Up is 0, Right 1, Down 2, Left 3.
							// Pressing toward the current PC does nothing; otherwise the old PC is
							// switched away from before the new one is switched to.
							if (activePC != environmentManager.allPCs[0]) {
								activePC.SwitchFromThisCharacter();
								activePC = environmentManager.allPCs[0];
								activePC.SwitchToThisCharacter();
							}
						}
						if (gamePadState.DPad.Left == ButtonState.Pressed && previousState.DPad.Left != ButtonState.Pressed)
						{
							if (activePC != environmentManager.allPCs[3]) {
								activePC.SwitchFromThisCharacter();
								activePC = environmentManager.allPCs[3];
								activePC.SwitchToThisCharacter();
							}
						}
						if (gamePadState.DPad.Down == ButtonState.Pressed && previousState.DPad.Down != ButtonState.Pressed)
						{
							if (activePC != environmentManager.allPCs[2]) {
								activePC.SwitchFromThisCharacter();
								activePC = environmentManager.allPCs[2];
								activePC.SwitchToThisCharacter();
							}
						}
						if (gamePadState.DPad.Right == ButtonState.Pressed && previousState.DPad.Right != ButtonState.Pressed)
						{
							if (activePC != environmentManager.allPCs[1]) {
								activePC.SwitchFromThisCharacter();
								activePC = environmentManager.allPCs[1];
								activePC.SwitchToThisCharacter();
							}
						}
						#endregion

						break;
                     }

                #endregion

                #region Pause

                case StatusType.Pause:
                    {
						#region Pause Menus
						// The top-level pause menu: Start resumes, Back asks to quit, X asks to
						// withdraw, A opens the first instruction page and Y asks to restart.
						if (pMode == PauseMode.Normal) {
							if (gamePadState.Buttons.Start == ButtonState.Pressed
								&& previousState.Buttons.Start != ButtonState.Pressed) {
								//force return to the PC's intended weapon mode
								status = StatusType.PauseZoomIn;
								activePC.SwitchToThisCharacter();
							}

							// These checks are not chained with else, so several buttons pressed
							// in the same frame all act, and the last one tested sets pMode; Back
							// and X together end in WithdrawalConfirmation.
							if (gamePadState.Buttons.Back == ButtonState.Pressed
								&& previousState.Buttons.Back != ButtonState.Pressed) {
								menusound = soundBank.GetCue("menu_validate");
								menusound.Play();

								pMode = PauseMode.QuitConfirmation;
							}
							if (gamePadState.Buttons.X == ButtonState.Pressed
								&& previousState.Buttons.X != ButtonState.Pressed) {
								menusound = soundBank.GetCue("menu_validate");
								menusound.Play();

								pMode = PauseMode.WithdrawalConfirmation;
							}

							if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed) {
								// The first instruction page is loaded only when first needed; the
								// field is refreshed right after, since LoadLevel copied it before
								// it was loaded.
								if (!itemSet.inst1Loaded) {
									itemSet.LoadInstructions(1);
									instructions1 = itemSet.instructions1;
								}
								pMode = PauseMode.Instructions1;
							}
							if (gamePadState.Buttons.Y == ButtonState.Pressed
								&& previousState.Buttons.Y != ButtonState.Pressed) {
								pMode = PauseMode.RestartConfirmation;
							}
						}
						else if (pMode == PauseMode.QuitConfirmation) {
							if (gamePadState.Buttons.B == ButtonState.Pressed &&
								previousState.Buttons.B != ButtonState.Pressed) {
								pMode = PauseMode.Normal;
							}
							if (gamePadState.Buttons.A == ButtonState.Pressed &&
								previousState.Buttons.A != ButtonState.Pressed) {
								// Only stores the request; pMode and status are left as they are.
								changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
							}
						}
						else if (pMode == PauseMode.WithdrawalConfirmation) {
							if (gamePadState.Buttons.B == ButtonState.Pressed &&
								previousState.Buttons.B != ButtonState.Pressed) {
								pMode = PauseMode.Normal;
							}
							if (gamePadState.Buttons.A == ButtonState.Pressed &&
								previousState.Buttons.A != ButtonState.Pressed) {
								// Withdrawal stores Victory, the same value CheckEndGame uses for
								// a win.
								changeStateTo = (int)Game1.ChangeGameStateTo.Victory;
							}
						}
						else if (pMode == PauseMode.RestartConfirmation) {
							if (gamePadState.Buttons.B == ButtonState.Pressed &&
								previousState.Buttons.B != ButtonState.Pressed) {
								pMode = PauseMode.Normal;
							}
							if (gamePadState.Buttons.A == ButtonState.Pressed &&
								previousState.Buttons.A != ButtonState.Pressed) {
								//kick back to specific load level
								switch (levelIndex) {
									// -1, meaning no level was passed, leaves changeStateTo
									// unchanged; 1 to 12 restart the same level, matching the
									// minimap switch in LoadLevel; any other value falls back to
									// the main menu.
									case -1:
										break;
									case 1:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayNewEsterbrook;
										break;
									case 4:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayPladimo;
										break;
									case 3:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayQiZhang;
										break;
									case 2:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlaySundale;
										break;
									case 9:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayClarkstown;
										break;
									case 12:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayNatoba;
										break;
									case 6:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayEspea;
										break;
									case 5:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayTritan;
										break;
									case 8:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayAquilis;
										break;
									case 7:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayLanden;
										break;
									case 10:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayTheris;
										break;
									case 11:
										changeStateTo = (int)Game1.ChangeGameStateTo.PlayKanagoji;
										break;
									default:
										changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu; //default to main menu
										break;
								}
							}
						}
						else {
							// Only the eight instruction modes reach this branch; A returns to the
							// top-level pause menu.
							if (gamePadState.Buttons.A == ButtonState.Pressed &&
								previousState.Buttons.A != ButtonState.Pressed) {
								pMode = PauseMode.Normal;
							}

							// A trigger counts as pressed above 0.2, and a page turns only on the
							// frame it crosses that threshold. Left is tested first, so if both
							// triggers cross together only the previous page is shown.
							// Instructions1 has no earlier page and Instructions8 no later one.
							if (gamePadState.Triggers.Left > 0.2 && previousState.Triggers.Left <= 0.2) {
								if (pMode == PauseMode.Instructions2) { pMode = PauseMode.Instructions1; }
								else if (pMode == PauseMode.Instructions3) { pMode = PauseMode.Instructions2; }
								else if (pMode == PauseMode.Instructions4) { pMode = PauseMode.Instructions3; }
								else if (pMode == PauseMode.Instructions5) { pMode = PauseMode.Instructions4; }
								else if (pMode == PauseMode.Instructions6) { pMode = PauseMode.Instructions5; }
								else if (pMode == PauseMode.Instructions7) { pMode = PauseMode.Instructions6; }
								else if (pMode == PauseMode.Instructions8) { pMode = PauseMode.Instructions7; }
							}
							else if (gamePadState.Triggers.Right > 0.2 && previousState.Triggers.Right <= 0.2) {
								if (pMode == PauseMode.Instructions1) { 
									// Each page is loaded on first use, and its field is refreshed
									// right after, because LoadLevel copied it before it was
									// loaded.
									if (!itemSet.inst2Loaded) {
										itemSet.LoadInstructions(2);
										instructions2 = itemSet.instructions2;
									}
									pMode = PauseMode.Instructions2; 
								}
								else if (pMode == PauseMode.Instructions2) { 
									if (!itemSet.inst3Loaded) {
										itemSet.LoadInstructions(3);
										instructions3 = itemSet.instructions3;
									}
									pMode = PauseMode.Instructions3; 
								}
								else if (pMode == PauseMode.Instructions3) { 
									if (!itemSet.inst4Loaded) {
										itemSet.LoadInstructions(4);
										instructions4 = itemSet.instructions4;
									}
									pMode = PauseMode.Instructions4; 
								}
								else if (pMode == PauseMode.Instructions4) { 
									if (!itemSet.inst5Loaded) {
										itemSet.LoadInstructions(5);
										instructions5 = itemSet.instructions5;
									}
									pMode = PauseMode.Instructions5; 
								}
								else if (pMode == PauseMode.Instructions5) { 
									if (!itemSet.inst6Loaded) {
										itemSet.LoadInstructions(6);
										instructions6 = itemSet.instructions6;
									}
									pMode = PauseMode.Instructions6; 
								}
								else if (pMode == PauseMode.Instructions6) { 
									if (!itemSet.inst7Loaded) {
										itemSet.LoadInstructions(7);
										instructions7 = itemSet.instructions7;
									}
									pMode = PauseMode.Instructions7; 
								}
								else if (pMode == PauseMode.Instructions7) { 
									if (!itemSet.inst8Loaded) {
										itemSet.LoadInstructions(8);
										instructions8 = itemSet.instructions8;
									}
									pMode = PauseMode.Instructions8; 
								}
							}
						}
						                        
						#endregion 

                        break;
                    }

                #endregion

                #region IntroZoom

                case StatusType.IntroZoom:
                    {



                        break;
                    }

                #endregion

                #region PauseZoomIn

                case StatusType.PauseZoomIn:
                    {
                        break;
                    }

                #endregion

                #region PauseZoomOut

                case StatusType.PauseZoomOut:
                    {

                        break;
                    }

                #endregion

                #region PopUpPause

                case StatusType.PopUpPause:
                    {
                        // Same countdown as in Update. Starting from -1: one call arms it at 20,
                        // twenty more bring it to 0, and only then does A return to Play, reset
                        // the lock to -1 and clear the pop-up.
                        if (controlLock == -1)
                        {
                            controlLock = CONTROL_LOCK_DURATION;
                        }
                        else if (controlLock > 0)
                        {
                            controlLock--;
                            //Do not listen for the player to press the A button
                        }
                        else
                        {
                            if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                            {
                                //Back to normal
                                status = StatusType.Play;
                                controlLock = -1;//reset the lock
                                environmentManager.currentPopUp = null;
                            }
                        }

                        break;
                    }

                #endregion

                #region  Menu

                case StatusType.Menu:
                    {
                        break;

                    }

                #endregion

			}

			#endregion

        }
		#endregion
		#region Pass Data
		/// <summary>
		/// Must be called before LoadLevel, which chooses the minimap from this value.
		/// </summary>
		public virtual void PassLevelIndex(int passedValue)
        {
            levelIndex = passedValue;
        }

        /// <summary>
        /// Returns -1 here; derived levels may override it.
        /// </summary>
        public virtual int CheckNewHighScore()
        {
            return -1;
        }

		#endregion

		#region Draw

		/// <summary>
		/// Before any button is pressed, only the loading screen is drawn. After that, entities
		/// inside the camera rectangle are sorted into per-model lists, the HUD or pause images are
		/// queued, then the terrain, corpses, indicators, items and instanced characters are drawn,
		/// followed by vehicles, effects and PCs drawn one by one.
		/// </summary>
		public virtual void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
			if (status != StatusType.WaitAtLoadingScreen) {
				#region Culling and Z - Sort Each item
				// Each group fills its own lists, and each list later becomes one instanced draw
				// call.
				List<Civilian> normalCivilians = new List<Civilian>();
				List<Civilian> dyingCivilians = new List<Civilian>();
				SortCivilianDrawLists(normalCivilians, dyingCivilians, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);
				List<Zombie> normalZombies = new List<Zombie>();
				List<Zombie> shotZombies = new List<Zombie>();
				List<Zombie> tankZombies = new List<Zombie>();
				List<Zombie> shotTankZombies = new List<Zombie>();
				List<Zombie> ravagerZombies = new List<Zombie>();
				List<Zombie> shotRavagerZombies = new List<Zombie>();
				List<Zombie> proximityZombies = new List<Zombie>();
				List<Zombie> shotProximityZombies = new List<Zombie>();
				List<Zombie> bombZombies = new List<Zombie>();
				List<Zombie> shotBombZombies = new List<Zombie>();
				SortZombieDrawLists(normalZombies, shotZombies, tankZombies, shotTankZombies, ravagerZombies, shotRavagerZombies, proximityZombies, shotProximityZombies, bombZombies, shotBombZombies, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				List<Vigilante> normalVigilantes = new List<Vigilante>();
				List<Vigilante> dyingVigilantes = new List<Vigilante>();
				List<Vigilante> firingVigilantes = new List<Vigilante>();
				SortVigilanteDrawLists(normalVigilantes, dyingVigilantes, firingVigilantes, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);


				List<Police> normalPolice = new List<Police>();
				List<Police> dyingPolice = new List<Police>();
				List<Police> firingPolice = new List<Police>();
				SortPoliceDrawLists(normalPolice, dyingPolice, firingPolice, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				List<Marine> normalMarine = new List<Marine>();
				List<Marine> dyingMarine = new List<Marine>();
				List<Marine> firingMarine = new List<Marine>();
				SortMarineDrawLists(normalMarine, dyingMarine, firingMarine, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				List<Corpse> corpseList = new List<Corpse>();
				SortCorpseDrawList(corpseList, environmentManager, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);
				
				#endregion
				#region Draw any HUD if there is one
				// An open instruction page replaces the HUD, pop-up and pause overlay entirely.
				if (status == StatusType.Pause && pMode != GameState.PauseMode.Normal && pMode != GameState.PauseMode.QuitConfirmation && pMode != GameState.PauseMode.RestartConfirmation && pMode != GameState.PauseMode.WithdrawalConfirmation) {
					if (pMode == PauseMode.Instructions1) {
						spriteBatch.Draw(instructions1, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions2) {
						spriteBatch.Draw(instructions2, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions3) {
						spriteBatch.Draw(instructions3, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions4) {
						spriteBatch.Draw(instructions4, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions5) {
						spriteBatch.Draw(instructions5, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions6) {
						spriteBatch.Draw(instructions6, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions7) {
						spriteBatch.Draw(instructions7, instructionsPosition, Color.White);
					}
					else if (pMode == PauseMode.Instructions8) {
						spriteBatch.Draw(instructions8, instructionsPosition, Color.White);
					}
				}
				else {
					if (hud != null)
					{
						if (hud.IsActive())
						{
							hud.Draw(activePC, spriteBatch, evacuated, environmentManager.evacZones.Count, environmentManager, viewportRect);
							hud.DrawMinimap(environmentManager, spriteBatch); //must be after other things drawn
						}
					}
					if (environmentManager.currentPopUp != null) {//drawn as a HUD element
						environmentManager.currentPopUp.Draw(spriteBatch, viewportRect, HUDmessageFont);
					}
					// The pause overlay is stretched over the whole viewport, and the chosen
					// confirmation image is drawn on top of it.
					if (status == StatusType.Pause) {
						spriteBatch.Draw(pauseOverlay, viewportRect, Color.White);
						if (pMode == PauseMode.QuitConfirmation) {
							spriteBatch.Draw(confirmExit, pauseConfirmationPosition, Color.White);
						}
						else if (pMode == PauseMode.RestartConfirmation) {
							spriteBatch.Draw(confirmRestart, pauseConfirmationPosition, Color.White);
						}
						else if (pMode == PauseMode.WithdrawalConfirmation) {
							spriteBatch.Draw(confirmWithdraw, pauseConfirmationPosition, Color.White);
						}
					}
				}
				#endregion
                #region Draw Terrain

                // Terrain is drawn before every model, with the same camera matrices.
                terrain.Draw(cameraProjectionMatrix, cameraViewMatrix);
				#endregion

				#region InstancedDrawCalls
				// Corpses, ground indicators and deployed items come before the characters;
				// vehicles, effects and PCs come last.
				DrawInstancedCorpses(corpseList, cameraProjectionMatrix, cameraViewMatrix);

				DrawAllIndicators(cameraProjectionMatrix, cameraViewMatrix, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				DrawAllItems(cameraProjectionMatrix, cameraViewMatrix, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				DrawInstancedCivilians(normalCivilians, dyingCivilians, cameraProjectionMatrix, cameraViewMatrix);

				DrawInstancedVigilantes(normalVigilantes, dyingVigilantes, firingVigilantes, cameraProjectionMatrix, cameraViewMatrix);

				DrawInstancedPolice(normalPolice, dyingPolice, firingPolice, cameraProjectionMatrix, cameraViewMatrix);

				DrawInstancedMarines(normalMarine, dyingMarine, firingMarine, cameraProjectionMatrix, cameraViewMatrix);

				DrawInstancedZombies(normalZombies, shotZombies, tankZombies, shotTankZombies, ravagerZombies, shotRavagerZombies, proximityZombies, shotProximityZombies, bombZombies, shotBombZombies, cameraProjectionMatrix, cameraViewMatrix);
				#endregion

				#region individually drawn
				DrawAllVehicles(cameraProjectionMatrix, cameraViewMatrix, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				DrawAllAnimationEffects(cameraProjectionMatrix, cameraViewMatrix, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);

				DrawAllPCs(cameraProjectionMatrix, cameraViewMatrix, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);
				
				#endregion
			}
			else {
				DrawLoadingscreen(cameraProjectionMatrix, cameraViewMatrix, spriteBatch, viewportRect, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop);
			}
				

        }

		private void DrawLoadingscreen(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			spriteBatch.Draw(loadingScreenImage, viewportRect, Color.White);
			spriteBatch.Draw(pressAOverlay, waitingForLoadPressAPosition, Color.White);
		}


		/// <summary>
		/// Dying is tested first, so a dying marine that fired goes to the dying list; a marine
		/// appears in at most one list.
		/// </summary>
		private void SortMarineDrawLists(List<Marine> normalMarine, List<Marine> dyingMarine, List<Marine> firingMarine, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (Marine m in environmentManager.allMarines) {
				if (InsideCamera(m.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					if (m.health == Character.status.Dying) {
						dyingMarine.Add(m);
					}
					else if (m.weaponFired) {
						firingMarine.Add(m);
					}
					else {
						normalMarine.Add(m);
					}
				}
			}
		}

		private void SortCorpseDrawList(List<Corpse> corpseList, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (Corpse c in environmentManager.allCorpses) {
				if (InsideCamera(c.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					corpseList.Add(c);
				}
			}
		}
		
		private void SortPoliceDrawLists(List<Police> normalPolice, List<Police> dyingPolice, List<Police> firingPolice, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
		{
			foreach (Police p in environmentManager.allPolice) {
				// Officers in a vehicle (sweetRide set) are not drawn here, even inside the
				// camera; the dying-before-firing precedence is the same as for marines.
				if (p.sweetRide == null && InsideCamera(p.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					if (p.health == Character.status.Dying) {
						dyingPolice.Add(p);
					}
					else if (p.weaponFired) {
						firingPolice.Add(p);
					}
					else {
						normalPolice.Add(p);
					}
				}
			}
		}
		
		private void SortVigilanteDrawLists(List<Vigilante> normalVigilantes, List<Vigilante> dyingVigilantes, List<Vigilante> firingVigilantes, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (Vigilante v in environmentManager.allVigilantes) {
				if (InsideCamera(v.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					if (v.health == Character.status.Dying) {
						dyingVigilantes.Add(v);
					}
					else if (v.weaponFired) {
						firingVigilantes.Add(v);
					}
					else {
						normalVigilantes.Add(v);
					}
				}				
			}
		}

		private void SortZombieDrawLists(List<Zombie> normalZombies, List<Zombie> shotZombies, List<Zombie> tankZombies, List<Zombie> shotTankZombies, List<Zombie> ravagerZombies, List<Zombie> shotRavagerZombies, List<Zombie> proximityZombies, List<Zombie> shotProximityZombies, List<Zombie> bombZombies, List<Zombie> shotBombZombies, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
		{
			foreach (Zombie z in environmentManager.allZombies) {
				// Only living zombies are drawn by the instanced pass, each in the list for its
				// type and whether it was shot last frame; a type not listed in the switch is
				// skipped.
				if (InsideCamera(z.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop) && z.health == Character.status.Alive) {
					switch (z.zombieType) {
						case Character.TypesOfZombies.Normal:
							if (z.iWasShotLastFrame) {
								shotZombies.Add(z);
							}
							else {
								normalZombies.Add(z);
							}
							break;
						case Character.TypesOfZombies.Bomb:
							if (z.iWasShotLastFrame) {
								shotBombZombies.Add(z);
							}
							else {
								bombZombies.Add(z);
							}
							break;
						case Character.TypesOfZombies.Proximity:
							if (z.iWasShotLastFrame) {
								shotProximityZombies.Add(z);
							}
							else {
								proximityZombies.Add(z);
							}
							break;
						case Character.TypesOfZombies.Ravager:
							if (z.iWasShotLastFrame) {
								shotRavagerZombies.Add(z);
							}
							else {
								ravagerZombies.Add(z);
							}
							break;
						case Character.TypesOfZombies.Tank:
							if (z.iWasShotLastFrame) {
								shotTankZombies.Add(z);
							}
							else {
								tankZombies.Add(z);
							}
							break;
					}
				}
			}
		}


        public void SortCivilianDrawLists(List<Civilian> normalCivilians, List<Civilian> dyingCivilians, EnvironmentManager environmentManager, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
			foreach (Civilian c in environmentManager.allCivilians) {
				// Civilians in a vehicle are skipped; Alive ones use the normal model, Dying and
				// Rising ones share the dying model, and any other state is not drawn.
				if (c.sweetRide == null && InsideCamera(c.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					if (c.health == Character.status.Alive) {
						normalCivilians.Add(c);
					}
					else if (c.health == Character.status.Dying || c.health == Character.status.Rising) {
						dyingCivilians.Add(c);
					}
				}
			}
        }

        private void DrawAllVigilantes(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            //Drawing Order
            //1) Draw Every Zone with a PC in it, plus every adjacent zone
            Zone currentZone;
            Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						//skip this if it's already been drawn
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;

						foreach (Vigilante v in adjacentZone.allVigilantes) {
							if (v.type != Character.charType.Corpse && v.type != Character.charType.PC && v.movement != Character.movementMode.InVehicle) {
								if (InsideCamera(v.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
									v.Draw(cameraProjectionMatrix, cameraViewMatrix);
								}
							}
						}

					}
				}
			}

            //reset the drawn bools.
            ResetDrawnZones();
        }

		/// <summary>
		/// Vehicles are drawn one by one, culled to the camera rectangle.
		/// </summary>
		private void DrawAllVehicles(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (Vehicle v in environmentManager.allVehicles) {
				if (InsideCamera(v.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					v.Draw(cameraProjectionMatrix, cameraViewMatrix);
				}
			}
		}

        /// <summary>
        /// During Pause, IntroZoom and PauseZoomOut each PC's indicator is drawn even when the PC
        /// is off camera; the PC model itself is drawn only outside a vehicle and inside the
        /// camera.
        /// </summary>
        private void DrawAllPCs(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
		{
			//Drawing Order
			//1) Draw Every Zone with a PC in it, plus every adjacent zone
            Zone currentZone;
            Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null && (status == StatusType.Pause || status == StatusType.IntroZoom || status == StatusType.PauseZoomOut)) {
					pc.DrawIndicator(cameraProjectionMatrix, cameraViewMatrix);
				}
				if (pc != null && pc.movement != Character.movementMode.InVehicle) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;
					}
					if (InsideCamera(pc.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
						pc.Draw(cameraProjectionMatrix, cameraViewMatrix);
					}
				}
			}
		}

		private void DrawAllMarines(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			// Drawing Order
			// 1) Draw Every Zone with a PC in it, plus every adjacent zone
			Zone currentZone;
			Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						//skip this if it's already been drawn
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;

						foreach (Marine m in adjacentZone.allMarines) {
							if (m.type != Character.charType.Corpse && m.type != Character.charType.PC && m.movement != Character.movementMode.InVehicle) {
								if (InsideCamera(m.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
									m.Draw(cameraProjectionMatrix, cameraViewMatrix);
								}
							}
						}

					}
				}
			}
			// reset the drawn bools.
			ResetDrawnZones();
		}

		private void DrawAllPolice(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
		{
            //Drawing Order
            //1) Draw Every Zone with a PC in it, plus every adjacent zone
            Zone currentZone;
            Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						//skip this if it's already been drawn
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;

						foreach (Police cop in adjacentZone.allPolice) {
							if (cop.type != Character.charType.Corpse && cop.type != Character.charType.PC && cop.movement != Character.movementMode.InVehicle) {
								if (InsideCamera(cop.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
									cop.Draw(cameraProjectionMatrix, cameraViewMatrix);
								}
							}
						}

					}
				}
			}
            //reset the drawn bools.
            ResetDrawnZones();
		}
		
		        private void DrawAllCivilians(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            //Drawing Order
            //1) Draw Every Zone with a PC in it, plus every adjacent zone
            int numberCiviliansDrawn = 0;
            Zone currentZone;
            Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						//skip this if it's already been drawn
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;

						foreach (Civilian civ in adjacentZone.allCivilians) {
							if (civ.type != Character.charType.Corpse && civ.type != Character.charType.PC && civ.movement != Character.movementMode.InVehicle) {
								if (InsideCamera(civ.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
									civ.Draw(cameraProjectionMatrix, cameraViewMatrix);
									numberCiviliansDrawn++;
								}
							}
						}

					}
				}
			}
            //reset the drawn bools.
            ResetDrawnZones();
        }

        private void DrawAllItems(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {

			foreach (Item i in environmentManager.allItems) {
				if (i.deployed) {
					if (InsideCamera(i.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
						i.Draw(cameraProjectionMatrix, cameraViewMatrix);
					}
				}
			}
        }//end function

        private void DrawAllZombies(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
			//Drawing Order
            //1) Draw Every Zone with a PC in it, plus every adjacent zone
            Zone currentZone;
            Zone adjacentZone;
			foreach (PC pc in environmentManager.allPCs) {
				if (pc != null) {
					currentZone = environmentManager.zoneList[pc.zone];

					List<Zone> theseAdjacencies = currentZone.adjacency;

					foreach (Zone zone in theseAdjacencies) {
						adjacentZone = zone;
						//skip this if it's already been drawn
						if (adjacentZone.drawnThisFrame) continue;
						adjacentZone.drawnThisFrame = true;

						foreach (Zombie z in adjacentZone.allZombies) {
							if (z.type != Character.charType.Corpse && z.type != Character.charType.PC && z.movement != Character.movementMode.InVehicle) {
								if (InsideCamera(z.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
									z.Draw(cameraProjectionMatrix, cameraViewMatrix);
								}
							}
						}

					}
				}
			}
            //reset the drawn bools.
            ResetDrawnZones();
        }//end function

		/// <summary>
		/// Ground markers are always drawn for indicators in view; the raised markers only appear
		/// in the same three overview states as the PC indicators.
		/// </summary>
		private void DrawAllIndicators(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (Indicator i in environmentManager.allIndicators) {
				if (InsideCamera(i.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					i.DrawOnGround(cameraProjectionMatrix, cameraViewMatrix);
					if (status == GameState.StatusType.IntroZoom || status == GameState.StatusType.Pause || status == GameState.StatusType.PauseZoomOut) {
						i.DrawInAir(cameraProjectionMatrix, cameraViewMatrix);
					}
				}
			}
		}

		private void DrawAllAnimationEffects(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop) {
			foreach (AnimationEffect animEffect in environmentManager.allAnimationEffects) {
				if (InsideCamera(animEffect.position, CameraBoundsBottom, CameraBoundsLeft, CameraBoundsRight, CameraBoundsTop)) {
					animEffect.Draw(cameraProjectionMatrix, cameraViewMatrix);
				}
			}
		}

        private void ResetDrawnZones()
        {
            foreach (Zone z in environmentManager.zoneList)
            {
                z.drawnThisFrame = false;
            }
        }

		/// <summary>
		/// A single transform buffer reused by every instanced draw; it is resized before each
		/// group, so its length always equals that group's instance count.
		/// </summary>
		Matrix[] characterTransforms;

		private void DrawInstancedCivilians(List<Civilian> normalCivilians, List<Civilian> dyingCivilians, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {
			// Array.Resize creates the array when it is still null and reallocates it when the
			// length differs. For example, 5 dying civilians followed by 12 normal ones give a
			// 5-element array, then a 12-element one; a count of 0 passes an empty array.
			Array.Resize<Matrix>(ref characterTransforms, dyingCivilians.Count);
			for (int i = 0; i < dyingCivilians.Count; i++) {
				characterTransforms[i] = dyingCivilians[i].Transform;
			}
			itemSet.civilianDyingInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, normalCivilians.Count);
			for (int i = 0; i < normalCivilians.Count; i++) {
				characterTransforms[i] = normalCivilians[i].Transform;
			}
			itemSet.civilianInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}

		/// <summary>
		/// Ten separate instanced draws, one per zombie type and shot state, each with its own
		/// model from itemSet.
		/// </summary>
		private void DrawInstancedZombies(List<Zombie> normalZombies, List<Zombie> shotZombies, List<Zombie> tankZombies, List<Zombie> shotTankZombies, List<Zombie> ravagerZombies, List<Zombie> shotRavagerZombies, List<Zombie> proximityZombies, List<Zombie> shotProximityZombies, List<Zombie> bombZombies, List<Zombie> shotBombZombies, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {
			Array.Resize<Matrix>(ref characterTransforms, normalZombies.Count);
			for (int i = 0; i < normalZombies.Count; i++) {
				characterTransforms[i] = normalZombies[i].Transform;
			}
			itemSet.zombieInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);


			Array.Resize<Matrix>(ref characterTransforms, shotZombies.Count);
			for (int i = 0; i < shotZombies.Count; i++) {
				characterTransforms[i] = shotZombies[i].Transform;
			}
			itemSet.zombieShotInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);


			Array.Resize<Matrix>(ref characterTransforms, tankZombies.Count);
			for (int i = 0; i < tankZombies.Count; i++) {
				characterTransforms[i] = tankZombies[i].Transform;
			}
			itemSet.zombieTankInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, shotTankZombies.Count);
			for (int i = 0; i < shotTankZombies.Count; i++) {
				characterTransforms[i] = shotTankZombies[i].Transform;
			}
			itemSet.zombieTankShotInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, ravagerZombies.Count);
			for (int i = 0; i < ravagerZombies.Count; i++) {
				characterTransforms[i] = ravagerZombies[i].Transform;
			}
			itemSet.zombieRavagerInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, shotRavagerZombies.Count);
			for (int i = 0; i < shotRavagerZombies.Count; i++) {
				characterTransforms[i] = shotRavagerZombies[i].Transform;
			}
			itemSet.zombieRavagerShotInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, bombZombies.Count);
			for (int i = 0; i < bombZombies.Count; i++) {
				characterTransforms[i] = bombZombies[i].Transform;
			}
			itemSet.zombieBombInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, shotBombZombies.Count);
			for (int i = 0; i < shotBombZombies.Count; i++) {
				characterTransforms[i] = shotBombZombies[i].Transform;
			}
			itemSet.zombieBombShotInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}

		private void DrawInstancedMarines(List<Marine> normalMarine, List<Marine> dyingMarine, List<Marine> firingMarine, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {

			Array.Resize<Matrix>(ref characterTransforms, dyingMarine.Count);
			for (int i = 0; i < dyingMarine.Count; i++) {
				characterTransforms[i] = dyingMarine[i].Transform;
			}
			itemSet.marineDyingInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, normalMarine.Count);
			for (int i = 0; i < normalMarine.Count; i++) {
				characterTransforms[i] = normalMarine[i].Transform;
			}
			itemSet.marineInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, firingMarine.Count);
			for (int i = 0; i < firingMarine.Count; i++) {
				characterTransforms[i] = firingMarine[i].Transform;
			}
			itemSet.marineFiringInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}

		private void DrawInstancedCorpses(List<Corpse> corpses, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {
			Array.Resize<Matrix>(ref characterTransforms, corpses.Count);
			for (int i = 0; i < corpses.Count; i++) {
				characterTransforms[i] = corpses[i].Transform;
			}
			itemSet.corpseInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}

		private void DrawInstancedPolice(List<Police> normalPolice, List<Police> dyingPolice, List<Police> firingPolice, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {
			Array.Resize<Matrix>(ref characterTransforms, dyingPolice.Count);
			for (int i = 0; i < dyingPolice.Count; i++) {
				characterTransforms[i] = dyingPolice[i].Transform;
			}
			itemSet.policeDyingInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, normalPolice.Count);
			for (int i = 0; i < normalPolice.Count; i++) {
				characterTransforms[i] = normalPolice[i].Transform;
			}
			itemSet.policeInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, firingPolice.Count);
			for (int i = 0; i < firingPolice.Count; i++) {
				characterTransforms[i] = firingPolice[i].Transform;
			}
			itemSet.policeFiringInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}

		private void DrawInstancedVigilantes(List<Vigilante> normalVigilantes, List<Vigilante> dyingVigilantes, List<Vigilante> firingVigilantes, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix) {
			Array.Resize<Matrix>(ref characterTransforms, dyingVigilantes.Count);
			for (int i = 0; i < dyingVigilantes.Count; i++) {
				characterTransforms[i] = dyingVigilantes[i].Transform;
			}
			itemSet.vigilanteDyingInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, normalVigilantes.Count);
			for (int i = 0; i < normalVigilantes.Count; i++) {
				characterTransforms[i] = normalVigilantes[i].Transform;
			}
			itemSet.vigilanteInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);

			Array.Resize<Matrix>(ref characterTransforms, firingVigilantes.Count);
			for (int i = 0; i < firingVigilantes.Count; i++) {
				characterTransforms[i] = firingVigilantes[i].Transform;
			}
			itemSet.vigilanteFiringInstancedModel.DrawInstances(characterTransforms, cameraViewMatrix, cameraProjectionMatrix);
		}


		/// <summary>
		/// A point is inside when its X lies between left and right and its Z between bottom and
		/// top, edges included; Y is ignored. With left -10, right 10, bottom -5 and top 5, (10,
		/// 50, -5) is inside and (10.1, 0, 0) is not.
		/// </summary>
		public virtual bool InsideCamera(Vector3 position, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            if (position.X < CameraBoundsLeft ||
                position.X > CameraBoundsRight ||
                position.Z > CameraBoundsTop ||
                position.Z < CameraBoundsBottom)
            {
                return false;
            }

            return true;
        }
		#endregion
	}

}
