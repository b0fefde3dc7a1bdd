/*
 * Holds shared references to the game's textures, models and instanced models, and fills them from
 * an XNA ContentManager in named groups. Initialize must run first, because every loader reads
 * assets through the stored content manager. Each Load method fills one group of public fields,
 * and several of them then raise a bool flag so callers can tell which groups are ready.
 * LoadInstancedModels must run before InitializeInstances, which binds each instanced model to a
 * graphics device before it is drawn. LoadFirstTimePopup differs from the other loaders: it
 * returns the texture for one item or vehicle instead of storing it in a field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace Evacuation
{
    /// <summary>
    /// All asset fields are public and start out null, apart from the bool flags, which start
    /// false. A field stays null until the loader that assigns it has run, so code that draws from
    /// a field must run after that loader.
    /// </summary>
    public class Inventory
    {
        #region Element Declaration
        /// <summary>
        /// Both textures are assigned by LoadHUD.
        /// </summary>
        public Texture2D HUD_MainBar, HUD_Alarm;

        #region Shockwaves
        /// <summary>
        /// LoadHUD assigns all six, so they stay null until it runs.
        /// </summary>
        public Texture2D shockwaveIconReady3, shockwaveIconCooldown2, shockwaveIconReady2,
            shockwaveIconCooldown1, shockwaveIconReady1, supershockwaveIconReady;
        #endregion

        #region Items
        /// <summary>
        /// Most items have a "Ready" texture and an "Active" texture. LoadHUD loads each pair from
        /// a separate asset, so drawing code picks the texture that matches the item's state.
        /// </summary>
        public Texture2D bullhornIconReady, bullhornIconActive,
            policeCallerIconReady, policeCallerIconActive,
            zombieOffIconReady, zombieOffIconActive, zombieOffLowAmmoIconReady, zombieOffLowAmmoIconActive,
            lightTurret, speedboostIconReady, speedboostIconActive,
            speedboostLowAmmoIconReady, speedboostLowAmmoIconActive,
            barrierIconReady, bagOfGunsIconReady, catalystIconReady,
            pileOfMeatIconReady, reinforcementsIconReady, roadblockReady,
            stealthIconReady, stealthIconActive, stealthIconCooldown, theCureIconReady,
            pickupPopupFiller, pickupFirstTimeFiller, repulsionFieldIcon, repulsionFieldIconActive,
            humanSpeedBoostIcon, humanSpeedBoostIconActive, rateOfFireIcon, rateOfFireIconActive,
            selfDefenseCannonIcon, personalDefemseCannonIconActive, itemTeleporterIcon, itemTeleporterIconActive;
        #endregion

        #region SimulatedRival
        public Texture2D simulatedCivilian, simulatedZombie, simulatedCorpse,
            simulatedPolice, simulatedPoliceFiring;
        #endregion

        #region Menus
        public Texture2D pressStartOverlay;
        /// <summary>
        /// LoadMainMenu replaces this with a new two-element array each time it runs. Index 0 and
        /// index 1 come from separate animation assets.
        /// </summary>
        public Texture2D[] MainMenuSelector;
        public Texture2D background, mainMenuOverlay;
        /// <summary>
        /// LoadLevelMenu assigns this as a two-element array. It is null until then, so indexing it
        /// earlier throws a NullReferenceException.
        /// </summary>
        public Texture2D[] LevelMenuSelector;
        public Texture2D levelMenuOverlay;
        public Texture2D[] OptionsMenuSelector;
        public Texture2D optionsOverlay, profileOverlay, confirmReset, commendationInfo;
        public Texture2D[] VictoryMenuSelector;
        public Texture2D victoryOverlay, loadingScreen;

        /// <summary>
        /// Each flag is set to true at the end of its own loader. It is set only after every Load
        /// call in that loader has returned without throwing. No method in this class sets a flag
        /// back to false.
        /// </summary>
        public bool LevelMenuLoaded = false, OptionsMenuLoaded = false, ProfileMenuLoaded = false, VictoryMenuLoaded = false;
        #endregion

        #region Popups
        /// <summary>
        /// LoadFirstTimePopUps assigns these. It uses the same asset names that LoadFirstTimePopup
        /// passes to the ContentManager. The manager caches assets by name, so both paths end up
        /// holding the same texture instance.
        /// </summary>
        public Texture2D HUD_Ambulance, HUD_BagOfGuns, HUD_LightTurret, HUD_Bulldozer, HUD_Bullhorn,
            HUD_ZombieOff, HUD_Catalyst, HUD_Cure, HUD_Barrier, HUD_IceCreamTruck, HUD_Lockdown,
            HUD_MeatTruck, HUD_Motorcycle, HUD_PileOfMeat, HUD_PoliceCar, HUD_PoliceCaller,
            HUD_RoadBlock, HUD_SchoolBus, HUD_Shockwave, HUD_Reinforcements, HUD_SpeedBoost,
            HUD_Stealth, HUD_SuperShockwave, HUD_RepulsionField, HUD_HumanSpeedBoost,
            HUD_RateOfFireBoost, HUD_ItemTeleporter, HUD_PersonalDefenseCannon;
        #endregion

        #region Minimap
        /// <summary>
        /// LoadHUD assigns all of these along with the rest of the HUD.
        /// </summary>
        public Texture2D P0MiniMap, P1MiniMap, P2MiniMap, P3MiniMap, EvacActiveMiniMap, 
            EvacDeadMiniMap, ZombieSpawnMiniMap, glowMinimap, alarmGlowMinimap;
        #endregion

        #region People Counter Icons
        /// <summary>
        /// There are four state textures for each of the four indices 0 to 3. LoadHUD loads each
        /// "Dying" field from the asset whose name ends in "_dead", and each "Alert" field from the
        /// one ending in "_alarmed".
        /// </summary>
        public Texture2D PC0Active, PC0Alert, PC0Dying, PC0Normal,
            PC1Active, PC1Alert, PC1Dying, PC1Normal,
            PC2Active, PC2Alert, PC2Dying, PC2Normal,
            PC3Active, PC3Alert, PC3Dying, PC3Normal;
        #endregion

        #region Models
        /// <summary>
        /// LoadItemAndVehicleModels and LoadCrates each fill part of this list.
        /// </summary>
        public Model suppliesModel, lightTurretModel, bulldozerModel,
            meatTruckModel, truckModel, tankModel, schoolbusModel,
            policeCarModel, iceCreamTruckModel, ambulanceModel,
            barrierModel, roadblockModel, placeholderModel, pileOfMeatModel,
            generic_crate, bagofguns_crate, barrier_crate, bullhorn_crate, cure_crate,
            humanspeedboost_crate, itemteleporter_crate, lightturret_crate, meat_crate,
            policecaller_crate, rateoffireboost_crate, reinforcements_crate, repulsionfield_crate,
            roadblock_crate, speedboost_crate, stealth_crate, supershockwave_crate,
            selfdefensecannon_crate, shockwave_crate, zombieoff_crate;
        #endregion

        #region Explosions
        /// <summary>
        /// LoadItemAndVehicleModels assigns superShockwaveModel the same Model instance as
        /// shockwaveModel. Any change made to one of them therefore shows in the other.
        /// </summary>
        public Model explosionModel, shockwaveModel, superShockwaveModel,  zombieBomb;
        #endregion

        #region Indicators
        /// <summary>
        /// LoadIndicators fills each "_play" field from a "ring" asset and each "_pause" field from
        /// the matching "icon" asset. Each item's icon model has its own asset, while item_ring is
        /// a single model.
        /// </summary>
        public Model pc0Indicator, pc1Indicator, pc2Indicator, pc3Indicator,
            residenceOK_play, residenceOK_pause, residenceDanger_play, residenceDanger_pause,
            evacActive_play, evacActive_pause, evacDead_play, evacDead_pause,
            policeStation_play, policeStation_pause, zombieLab_play, zombieLab_pause,
            bagofguns_icon, barrier_icon, bullhorn_icon, cure_icon,
            humanspeedboost_icon, item_ring, itemteleporter_icon, lightturret_icon,
            meat_icon, policecaller_icon, rateoffireboost_icon, reinforcements_icon,
            repulsionfield_icon, roadblock_icon, selfdefensecannon_icon, shockwave_icon,
            speedboost_icon, stealth_icon, supershockwave_icon, zombieoff_icon;
        #endregion

        #region People
        /// <summary>
        /// LoadPCModels fills each "_dead" field from the asset whose name ends in "_dying".
        /// </summary>
        public Model P0_alive, P0_dead, P1_alive, P1_dead, P2_alive, P2_dead, P3_alive, P3_dead;
        #endregion

        #region InstancedModels
        /// <summary>
        /// LoadInstancedModels loads these. They also need InitializeInstances with a
        /// GraphicsDevice before they are drawn.
        /// </summary>
        public InstancedModel civilianInstancedModel, civilianDyingInstancedModel,
            policeInstancedModel, policeDyingInstancedModel, policeFiringInstancedModel, 
            zombieInstancedModel, zombieShotInstancedModel, zombieTankInstancedModel,
            zombieTankShotInstancedModel, zombieRavagerInstancedModel, zombieRavagerShotInstancedModel, 
            zombieProximityInstancedModel, zombieProximityShotInstancedModel,
            zombieBombInstancedModel, zombieBombShotInstancedModel, vigilanteInstancedModel, 
            vigilanteDyingInstancedModel, vigilanteFiringInstancedModel, marineInstancedModel, 
            marineDyingInstancedModel, marineFiringInstancedModel, corpseInstancedModel;
        #endregion

        #region Instructions
        /// <summary>
        /// LoadInstructions(n) loads slides one at a time, and each slide field has its own flag.
        /// </summary>
        public Texture2D instructions1, instructions2, instructions3, instructions4, instructions5, 
            instructions6, instructions7, instructions8;

        /// <summary>
        /// inst1Loaded to inst8Loaded each turn true only when LoadInstructions is called with the
        /// matching number. Callers can test a flag to skip a second Load call for a slide that is
        /// already loaded.
        /// </summary>
        public bool inst1Loaded = false, inst2Loaded = false, inst3Loaded = false, inst4Loaded = false, 
            inst5Loaded = false, inst6Loaded = false, inst7Loaded = false, inst8Loaded = false;
        #endregion

        #region Pause Overlays
        /// <summary>
        /// These are not loaded by a menu loader: LoadHUD assigns all four, so pause screens are
        /// ready whenever the HUD is.
        /// </summary>
        public Texture2D pauseOverlay, confirmRestart, confirmWithdraw, confirmExit;
        #endregion

        #region Miscellaneous
        /// <summary>
        /// LoadMainMenu assigns this, not LoadHUD.
        /// </summary>
        public Texture2D readyPressA_overlay;
        #endregion 
        #endregion

        /// <summary>
        /// Initialize sets this. Until then it is null, so any loader called first fails with a
        /// NullReferenceException on its first Load call.
        /// </summary>
        private ContentManager Content;
        /// <summary>
        /// LoadHUD sets this as its last step, so it is true only after every HUD texture has
        /// loaded.
        /// </summary>
        public bool HUDLoaded = false;

        /// <summary>
        /// LoadFirstTimePopup is keyed on these members to choose a popup asset. With no explicit
        /// values the members run from 0 (Bullhorn) to 25 (PersonalDefenseCannon). Inserting or
        /// reordering members changes those numbers for any code that stores or casts them as
        /// integers.
        /// </summary>
        public enum ItemsAndVehicles
        {
            Bullhorn,
            PoliceCaller,
            RoadBlock,
            Barrier,
            SpeedBoost,
            Shockwave,
            SuperShockwave,
            TheCure,
            ZombieOff,
            Reinforcements,
            Stealth,
            LightTurret,
            BagOfGuns,
            PileOfMeat,
            Motorcycle,
            PoliceCar,
            SchoolBus,
            Bulldozer,
            MeatTruck,
            IceCreamTruck,
            Ambulance,
            RepulsionField,
            HumanSpeedBoost,
            RateOfFireBoost,
            ItemTeleporter,
            PersonalDefenseCannon,

        }
        
        /// <summary>
        /// Call this once, before any Load method. It only stores the reference and loads nothing
        /// itself.
        /// </summary>
        public void Initialize(ContentManager passedContent)
        {
            // Every asset in this class is loaded through this manager. Assets are cached by name
            // inside the manager, and unloading the manager disposes the assets it loaded.
            Content = passedContent;
        }
        #region Load Functions
        /// <summary>
        /// Loads the HUD, including the bottom slideOut portion
        /// </summary>
        public void LoadHUD() 
        {
            // If any Load in this method throws, for example a ContentLoadException for a missing
            // asset, the method stops there. The fields after that point stay null and HUDLoaded
            // stays false.
            HUD_MainBar = Content.Load<Texture2D>("UserInterface\\MainBar");
            HUD_Alarm = Content.Load<Texture2D>("UserInterface\\MainBar_alarm");
            // The shockwave icons come in three ready variants and two cooldown variants, each
            // from its own numbered asset.
            shockwaveIconCooldown2 = Content.Load<Texture2D>("UserInterface\\ItemIcons\\shockwave_cooldown2");
            shockwaveIconCooldown1 = Content.Load<Texture2D>("UserInterface\\ItemIcons\\shockwave_cooldown1");
            shockwaveIconReady3 = Content.Load<Texture2D>("UserInterface\\ItemIcons\\shockwave_ready3");
            shockwaveIconReady2 = Content.Load<Texture2D>("UserInterface\\ItemIcons\\shockwave_ready2");
            shockwaveIconReady1 = Content.Load<Texture2D>("UserInterface\\ItemIcons\\shockwave_ready1");
            supershockwaveIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\supershockwave_ready");
            bullhornIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\bullhorn_ready");
            bullhornIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\bullhorn_active");
            policeCallerIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\policecaller_ready");
            policeCallerIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\policecaller_active");
            zombieOffIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\zombieoff_ready");
            zombieOffIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\zombieoff_active");
            zombieOffLowAmmoIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\zombieoff_lowammo_ready");
            zombieOffLowAmmoIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\zombieoff_lowammo_active");
            // This item icon has a single texture, with no ready/active pair.
            lightTurret = Content.Load<Texture2D>("UserInterface\\ItemIcons\\lightTurret");
            speedboostIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\speedboost_ready");
            speedboostIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\speedboost_active");
            speedboostLowAmmoIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\speedboost_lowammo_ready");
            speedboostLowAmmoIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\speedboost_lowammo_active");
            barrierIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\barrier_ready");
            bagOfGunsIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\bagofguns_ready");
            catalystIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\catalyst_ready");
            pileOfMeatIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\meat_ready");
            reinforcementsIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\reinforcements_ready");
            roadblockReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\roadblock_ready");
            // Stealth has a third texture, for cooldown, in addition to ready and active.
            stealthIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\stealth_ready");
            stealthIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\stealth_active");
            stealthIconCooldown = Content.Load<Texture2D>("UserInterface\\ItemIcons\\stealth_cooldown");
            theCureIconReady = Content.Load<Texture2D>("UserInterface\\ItemIcons\\cure_ready");
            repulsionFieldIcon = Content.Load<Texture2D>("UserInterface\\ItemIcons\\repulsionfield_ready");
            repulsionFieldIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\repulsionfield_active");
            humanSpeedBoostIcon = Content.Load<Texture2D>("UserInterface\\ItemIcons\\humanspeedboost_ready");
            humanSpeedBoostIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\humanspeedboost_active");
            rateOfFireIcon = Content.Load<Texture2D>("UserInterface\\ItemIcons\\rateoffireboost_ready");
            rateOfFireIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\rateoffireboost_active");
            itemTeleporterIcon = Content.Load<Texture2D>("UserInterface\\ItemIcons\\itemteleporter_ready");
            itemTeleporterIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\itemteleporter_active");
            selfDefenseCannonIcon = Content.Load<Texture2D>("UserInterface\\ItemIcons\\selfdefensecannon_ready");
            personalDefemseCannonIconActive = Content.Load<Texture2D>("UserInterface\\ItemIcons\\selfdefensecannon_active");
            // These are the people counter icons, loaded in blocks of four per index: active,
            // alarmed, dead and normal.
            PC0Active = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P0_active");
            PC0Alert = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P0_alarmed");
            PC0Dying = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P0_dead");
            PC0Normal = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P0_normal");
            PC1Active = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P1_active");
            PC1Alert = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P1_alarmed");
            PC1Dying = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P1_dead");
            PC1Normal = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P1_normal");
            PC2Active = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P2_active");
            PC2Alert = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P2_alarmed");
            PC2Dying = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P2_dead");
            PC2Normal = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P2_normal");
            PC3Active = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P3_active");
            PC3Alert = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P3_alarmed");
            PC3Dying = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P3_dead");
            PC3Normal = Content.Load<Texture2D>("UserInterface\\PC_Icons\\P3_normal");
            // The pause and confirmation overlays are loaded here, so they are ready whenever the
            // HUD is.
            pauseOverlay = Content.Load<Texture2D>("Splashscreens//pause");
            confirmExit = Content.Load<Texture2D>("Splashscreens//ExitConfirmation");
            confirmRestart = Content.Load<Texture2D>("Splashscreens//RestartConfirmation");
            confirmWithdraw = Content.Load<Texture2D>("Splashscreens//WithdrawConfirmation");
            // The minimap markers are one texture per index 0 to 3, plus markers for evacuation
            // points, zombie spawns and the two glow textures.
            P0MiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//p0");
            P1MiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//p1");
            P2MiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//p2");
            P3MiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//p3");
            EvacActiveMiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//activeevac");
            EvacDeadMiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//deadevac");
            ZombieSpawnMiniMap = Content.Load<Texture2D>("UserInterface//MiniMap//zombiespawn");
            glowMinimap = Content.Load<Texture2D>("UserInterface//MiniMap//glow");
            alarmGlowMinimap = Content.Load<Texture2D>("UserInterface//MiniMap//alarmGlow");
            
            // This is set only after every Load above has returned, so a true flag means every HUD
            // field is assigned.
            HUDLoaded = true;
        }


        /// <summary>
        /// Loads the Level Selection Menu
        /// </summary>
        public void LoadLevelMenu()
        {
            // The overlay is loaded before the selector frames. If the selector loads throw,
            // levelMenuOverlay is still assigned but LevelMenuLoaded stays false.
            levelMenuOverlay = Content.Load<Texture2D>("Splashscreens\\campaign");
            // A new array is created on each call. Code that kept a reference to the previous
            // array still holds the old frames.
            LevelMenuSelector = new Texture2D[2];
            LevelMenuSelector[0] = Content.Load<Texture2D>("Animations\\LevelMenuSelector\\1");
            LevelMenuSelector[1] = Content.Load<Texture2D>("Animations\\LevelMenuSelector\\26");

            // This marks the level menu as ready, so callers checking the flag can skip reloading
            // it.
            LevelMenuLoaded = true;
        }


        /// <summary>
        /// Loads the Options Menu
        /// </summary>
        public void LoadOptionsMenu()
        {
            // This follows the same order as LoadLevelMenu: overlay, a fresh two-frame selector
            // array, then the flag.
            optionsOverlay = Content.Load<Texture2D>("Splashscreens\\options");
            OptionsMenuSelector = new Texture2D[2];
            OptionsMenuSelector[0] = Content.Load<Texture2D>("Animations\\OptionsMenuSelector\\1");
            OptionsMenuSelector[1] = Content.Load<Texture2D>("Animations\\OptionsMenuSelector\\26");

            // This is set last, so it is true only once the overlay and both selector frames are
            // assigned.
            OptionsMenuLoaded = true;
        }


        /// <summary>
        /// Loads the Victory Menu
        /// </summary>
        public void LoadVictoryMenu()
        {
            // This follows the same overlay, selector and flag sequence as the other menu loaders.
            victoryOverlay = Content.Load<Texture2D>("Splashscreens\\Victory");
            VictoryMenuSelector = new Texture2D[2];
            VictoryMenuSelector[0] = Content.Load<Texture2D>("Animations\\VictoryMenuSelector\\1");
            VictoryMenuSelector[1] = Content.Load<Texture2D>("Animations\\VictoryMenuSelector\\26");

            // This is set only after the overlay and both selector frames have loaded.
            VictoryMenuLoaded = true;
        }

        
        /// <summary>
        /// Loads the Main Menu
        /// </summary>
        public void LoadMainMenu()
        {
            // The main menu loader assigns the shared background, the menu and press-start
            // overlays, and the ready overlay.
            background = Content.Load<Texture2D>("Splashscreens\\background");
            mainMenuOverlay = Content.Load<Texture2D>("Splashscreens\\MainMenu");
            pressStartOverlay = Content.Load<Texture2D>("Splashscreens\\Pressstart");
            // readyPressA_overlay comes from the loading screens folder but is loaded with the
            // main menu.
            readyPressA_overlay = Content.Load<Texture2D>("Splashscreens\\LoadingScreens\\Ready_PressA");
            // The two frames are loaded from the assets named "1" and "26" into indices 0 and 1.
            MainMenuSelector = new Texture2D[2];
            MainMenuSelector[0] = Content.Load<Texture2D>("Animations\\MainMenuSelector\\1");
            MainMenuSelector[1] = Content.Load<Texture2D>("Animations\\MainMenuSelector\\26");
        }


        /// <summary>
        /// Loads the Profile Screen
        /// </summary>
        public void LoadProfileScreen()
        {
            // Unlike the menu loaders, the profile screen has no selector array: only three
            // overlay textures.
            profileOverlay = Content.Load<Texture2D>("Splashscreens\\profile");
            confirmReset = Content.Load<Texture2D>("Splashscreens\\ConfirmReset");
            commendationInfo = Content.Load<Texture2D>("Splashscreens\\Commendations");

            // This is set after all three profile textures are assigned.
            ProfileMenuLoaded = true;
        }

        /// <summary>
        /// Loads the popups for the first time an item is entered into the pickup zone
        /// Customizes the popup based on which item you are acquiring; texture2D is returned
        /// </summary>
        public Texture2D LoadFirstTimePopup(ItemsAndVehicles target)
        {
            // Each case returns straight from Content.Load, so the result is not stored in a
            // field. A second call for the same member returns the instance already cached in the
            // ContentManager rather than reading the asset again.
            switch (target)
            {
                #region Vehicles
                // Ambulance is the only member under the vehicles region. The other vehicles, such
                // as PoliceCar and SchoolBus, fall under the items region, but every member still
                // maps to its own popup asset.
                case ItemsAndVehicles.Ambulance:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Ambulance");
                #endregion

                #region Items
                case ItemsAndVehicles.BagOfGuns:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_BagOfGuns");
                case ItemsAndVehicles.LightTurret:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_LightTurret");
                case ItemsAndVehicles.Bulldozer:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Bulldozer");
                case ItemsAndVehicles.Bullhorn:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Bullhorn");
                case ItemsAndVehicles.ZombieOff:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_ZombieOff");
                // TheCure maps to Popup_TheCure, while the field that LoadFirstTimePopUps fills
                // for the same asset is HUD_Cure.
                case ItemsAndVehicles.TheCure:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_TheCure");
                case ItemsAndVehicles.Barrier:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Barrier");
                case ItemsAndVehicles.IceCreamTruck:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_IceCreamTruck");
                case ItemsAndVehicles.MeatTruck:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_MeatTruck");
                case ItemsAndVehicles.Motorcycle:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Motorcycle");
                case ItemsAndVehicles.PileOfMeat:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PileOfMeat");
                case ItemsAndVehicles.PoliceCar:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PoliceCar");
                case ItemsAndVehicles.PoliceCaller:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PoliceCaller");
                case ItemsAndVehicles.RoadBlock:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RoadBlock");
                case ItemsAndVehicles.SchoolBus:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SchoolBus");
                case ItemsAndVehicles.Shockwave:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Shockwave");
                case ItemsAndVehicles.Reinforcements:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Reinforcements");
                case ItemsAndVehicles.SpeedBoost:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SpeedBoost");
                case ItemsAndVehicles.Stealth:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Stealth");
                case ItemsAndVehicles.SuperShockwave:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SuperShockwave");
                case ItemsAndVehicles.RepulsionField:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RepulsionField");
                // RateOfFireBoost maps to an asset named Popup_RateOfFireBooster. This is the same
                // asset name that LoadFirstTimePopUps loads into HUD_RateOfFireBoost.
                case ItemsAndVehicles.RateOfFireBoost:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RateOfFireBooster");
                case ItemsAndVehicles.HumanSpeedBoost:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_HumanSpeedBoost");
                case ItemsAndVehicles.ItemTeleporter:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_ItemTeleporter");
                // PersonalDefenseCannon loads the asset named Popup_SelfDefenseCannon, matching
                // the name used for HUD_PersonalDefenseCannon.
                case ItemsAndVehicles.PersonalDefenseCannon:
                    return Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SelfDefenseCannon");
                   
                #endregion

                // All 26 declared members have a case above, so only a value outside the enum
                // reaches this branch. For example, (ItemsAndVehicles)26 is one past
                // PersonalDefenseCannon (25) and returns null, so callers that cast integers must
                // handle a null texture.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Loads all pop up related textures
        /// </summary>
        public void LoadFirstTimePopUps()
        {
            // The two filler textures are loaded first. They come from the UserInterface folder
            // rather than the Messages folder.
            pickupPopupFiller = Content.Load<Texture2D>("UserInterface\\DemoItemSlide");
            pickupFirstTimeFiller = Content.Load<Texture2D>("UserInterface\\DemoPopUpPause");
            // These use the same asset names as LoadFirstTimePopup. After this runs, both paths
            // hand out the same cached textures.
            HUD_Ambulance = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Ambulance");
            HUD_BagOfGuns = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_BagOfGuns");
            HUD_LightTurret = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_LightTurret");
            HUD_Bulldozer = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Bulldozer");
            HUD_Bullhorn = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Bullhorn");
            HUD_ZombieOff = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_ZombieOff");
            HUD_Cure = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_TheCure");
            HUD_Barrier = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Barrier");
            HUD_IceCreamTruck = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_IceCreamTruck");
            HUD_MeatTruck = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_MeatTruck");
            HUD_Motorcycle = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Motorcycle");
            HUD_PileOfMeat = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PileOfMeat");
            HUD_PoliceCar = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PoliceCar");
            HUD_PoliceCaller = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_PoliceCaller");
            HUD_RoadBlock = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RoadBlock");
            HUD_SchoolBus = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SchoolBus");
            HUD_Shockwave = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Shockwave");
            HUD_Reinforcements = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Reinforcements");
            HUD_SpeedBoost = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SpeedBoost");
            HUD_Stealth = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_Stealth");
            HUD_SuperShockwave = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SuperShockwave");
            HUD_RepulsionField = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RepulsionField");
            HUD_RateOfFireBoost = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_RateOfFireBooster");
            HUD_HumanSpeedBoost = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_HumanSpeedBoost");
            HUD_ItemTeleporter = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_ItemTeleporter");
            HUD_PersonalDefenseCannon = Content.Load<Texture2D>("UserInterface\\Messages\\Popup_SelfDefenseCannon");

        }


        /// <summary>
        ///  Loads all types of crates as models
        /// </summary>
        public void LoadCrates()
        {
            // Each pickup type has its own crate model. generic_crate is not among the fields this
            // method assigns.
            bagofguns_crate = Content.Load<Model>("Models\\bagofguns_crate");
            barrier_crate = Content.Load<Model>("Models\\barrier_crate");
            bullhorn_crate = Content.Load<Model>("Models\\bullhorn_crate");
            cure_crate = Content.Load<Model>("Models\\cure_crate");
            humanspeedboost_crate = Content.Load<Model>("Models\\humanspeedboost_crate");
            itemteleporter_crate = Content.Load<Model>("Models\\itemteleporter_crate");
            lightturret_crate = Content.Load<Model>("Models\\lightturret_crate");
            rateoffireboost_crate = Content.Load<Model>("Models\\rateoffireboost_crate");
            meat_crate = Content.Load<Model>("Models\\meat_crate");
            policecaller_crate = Content.Load<Model>("Models\\policecaller_crate");
            reinforcements_crate = Content.Load<Model>("Models\\reinforcements_crate");
            repulsionfield_crate = Content.Load<Model>("Models\\repulsionfield_crate");
            roadblock_crate = Content.Load<Model>("Models\\roadblock_crate");
            speedboost_crate = Content.Load<Model>("Models\\speedboost_crate");
            stealth_crate = Content.Load<Model>("Models\\stealth_crate");
            supershockwave_crate = Content.Load<Model>("Models\\supershockwave_crate");
            selfdefensecannon_crate = Content.Load<Model>("Models\\selfdefensecannon_crate");
            shockwave_crate = Content.Load<Model>("Models\\shockwave_crate");
            zombieoff_crate = Content.Load<Model>("Models\\zombieoff_crate");
        }

        /// <summary>
        ///  Loads all types of vehicles and items as models
        /// </summary>
        public void LoadItemAndVehicleModels()
        {
            // The item models are loaded from the Models folder and the vehicles from
            // Models\Vehicles. The explosion-style models are loaded last.
            pileOfMeatModel = Content.Load<Model>("Models\\pile_of_meat");
            lightTurretModel = Content.Load<Model>("Models\\turret");
            barrierModel = Content.Load<Model>("Models\\barrier");
            roadblockModel = Content.Load<Model>("Models\\road_block");
            bulldozerModel = Content.Load<Model>("Models\\Vehicles\\bulldozer");
            meatTruckModel = Content.Load<Model>("Models\\Vehicles\\meattruck");
            truckModel = Content.Load<Model>("Models\\Vehicles\\truck");
            tankModel = Content.Load<Model>("Models\\Vehicles\\tank");
            schoolbusModel = Content.Load<Model>("Models\\Vehicles\\schoolbus");
            policeCarModel = Content.Load<Model>("Models\\Vehicles\\policecar");
            iceCreamTruckModel = Content.Load<Model>("Models\\Vehicles\\icecream");
            ambulanceModel = Content.Load<Model>("Models\\Vehicles\\ambulance");
            explosionModel = Content.Load<Model>("Models\\explosion");
            shockwaveModel = Content.Load<Model>("Models\\shockwave");
            // No separate asset is loaded for the super shockwave: both fields hold the one
            // shockwave Model.
            superShockwaveModel = shockwaveModel;
            // zombieBomb is a plain Model for the explosion effect. It is distinct from the
            // zombieBomb instanced models, which are loaded in LoadInstancedModels.
            zombieBomb = Content.Load<Model>("Models\\zombie_bomb_explosion");
        }


        /// <summary>
        /// Loads all indicators (residences, etc.) as models
        /// </summary>
        public void LoadIndicators()
        {
            // There is one indicator model for each index 0 to 3.
            pc0Indicator = Content.Load<Model>("Indicators\\p0");
            pc1Indicator = Content.Load<Model>("Indicators\\p1");
            pc2Indicator = Content.Load<Model>("Indicators\\p2");
            pc3Indicator = Content.Load<Model>("Indicators\\p3");
            // Each location kind gets a "ring" model in its _play field and an "icon" model in its
            // _pause field.
            residenceOK_play = Content.Load<Model>("Indicators\\residence_ring");
            residenceOK_pause = Content.Load<Model>("Indicators\\residence_icon");
            residenceDanger_play = Content.Load<Model>("Indicators\\residence_danger_ring");
            residenceDanger_pause = Content.Load<Model>("Indicators\\residence_danger_icon");
            evacActive_play = Content.Load<Model>("Indicators\\evacuation_point_active_ring");
            evacActive_pause = Content.Load<Model>("Indicators\\evacuation_point_active_icon");
            evacDead_play = Content.Load<Model>("Indicators\\evacuation_point_dead_ring");
            evacDead_pause = Content.Load<Model>("Indicators\\evacuation_point_dead_icon");
            policeStation_play = Content.Load<Model>("Indicators\\police_station_ring");
            policeStation_pause = Content.Load<Model>("Indicators\\police_station_icon");
            zombieLab_play = Content.Load<Model>("Indicators\\zombie_spawn_point_ring");
            zombieLab_pause = Content.Load<Model>("Indicators\\zombie_spawn_point_icon");

            // These are the item indicators. item_ring is the single ring model, and each other
            // field holds one item's icon model.
            bagofguns_icon = Content.Load<Model>("Indicators\\bagofguns_icon");
            barrier_icon = Content.Load<Model>("Indicators\\barrier_icon");
            bullhorn_icon = Content.Load<Model>("Indicators\\bullhorn_icon");
            cure_icon = Content.Load<Model>("Indicators\\cure_icon");
            humanspeedboost_icon = Content.Load<Model>("Indicators\\humanspeedboost_icon");
            item_ring = Content.Load<Model>("Indicators\\item_ring");
            itemteleporter_icon = Content.Load<Model>("Indicators\\itemteleporter_icon");
            lightturret_icon = Content.Load<Model>("Indicators\\lightturret_icon");
            meat_icon = Content.Load<Model>("Indicators\\meat_icon");
            policecaller_icon = Content.Load<Model>("Indicators\\policecaller_icon");
            rateoffireboost_icon = Content.Load<Model>("Indicators\\rateoffireboost_icon");
            reinforcements_icon = Content.Load<Model>("Indicators\\reinforcements_icon");
            repulsionfield_icon = Content.Load<Model>("Indicators\\repulsionfield_icon");
            roadblock_icon = Content.Load<Model>("Indicators\\roadblock_icon");
            selfdefensecannon_icon = Content.Load<Model>("Indicators\\selfdefensecannon_icon");
            shockwave_icon = Content.Load<Model>("Indicators\\shockwave_icon");
            speedboost_icon = Content.Load<Model>("Indicators\\speedboost_icon");
            stealth_icon = Content.Load<Model>("Indicators\\stealth_icon");
            supershockwave_icon = Content.Load<Model>("Indicators\\supershockwave_icon");
            zombieoff_icon = Content.Load<Model>("Indicators\\zombieoff_icon");
        }

        /// <summary>
        /// Loads all People Counter models (models representing P0, P1, P2, P3)
        /// </summary>
        public void LoadPCModels()
        {
            // Each of the four indices 0 to 3 gets an alive model and a model from its "_dying"
            // asset.
            P0_alive = Content.Load<Model>("Models\\p0");
            P0_dead = Content.Load<Model>("Models\\p0_dying");
            P1_alive = Content.Load<Model>("Models\\p1");
            P1_dead = Content.Load<Model>("Models\\p1_dying");
            P2_alive = Content.Load<Model>("Models\\p2");
            P2_dead = Content.Load<Model>("Models\\p2_dying");
            P3_alive = Content.Load<Model>("Models\\p3");
            P3_dead = Content.Load<Model>("Models\\p3_dying");
        }


        /// <summary>
        /// Loads all instanced models
        /// </summary>
        public void LoadInstancedModels()
        {
            // The Load<InstancedModel> calls depend on the content pipeline producing
            // InstancedModel objects for these assets. The models are only loaded here: they are
            // not drawable until InitializeInstances runs.
            civilianInstancedModel = Content.Load<InstancedModel>("Models\\civilian");
            civilianDyingInstancedModel = Content.Load<InstancedModel>("Models\\civilian_dying");
            policeInstancedModel = Content.Load<InstancedModel>("Models\\police");
            policeDyingInstancedModel = Content.Load<InstancedModel>("Models\\police_dying");
            policeFiringInstancedModel = Content.Load<InstancedModel>("Models\\police_firing");
            zombieInstancedModel = Content.Load<InstancedModel>("Models\\zombie");
            zombieShotInstancedModel = Content.Load<InstancedModel>("Models\\zombie_shot");
            zombieTankInstancedModel = Content.Load<InstancedModel>("Models\\zombie_tank");
            zombieTankShotInstancedModel = Content.Load<InstancedModel>("Models\\zombie_tank_shot");
            zombieRavagerInstancedModel = Content.Load<InstancedModel>("Models\\zombie_ravager");
            zombieRavagerShotInstancedModel = Content.Load<InstancedModel>("Models\\zombie_ravager_shot");
            zombieBombInstancedModel = Content.Load<InstancedModel>("Models\\zombie_bomb");
            zombieBombShotInstancedModel = Content.Load<InstancedModel>("Models\\zombie_bomb_shot");
            vigilanteInstancedModel = Content.Load<InstancedModel>("Models\\vigilante");
            vigilanteDyingInstancedModel = Content.Load<InstancedModel>("Models\\vigilante_dying");
            vigilanteFiringInstancedModel = Content.Load<InstancedModel>("Models\\vigilante_firing");
            marineInstancedModel = Content.Load<InstancedModel>("Models\\marine");
            marineDyingInstancedModel = Content.Load<InstancedModel>("Models\\marine_dying");
            marineFiringInstancedModel = Content.Load<InstancedModel>("Models\\marine_firing");
            corpseInstancedModel = Content.Load<InstancedModel>("Models\\corpse");
        }


        /// <summary>
        /// Loads up to eight different instructions
        /// </summary>
        /// <param name="number">Number of the instructions slide (1 to 8)</param>
        public void LoadInstructions(int number)
        {
            // Each number from 1 to 8 loads one slide and sets its flag. Any other value, such as
            // 0 or 9, matches no case, so nothing is loaded and no flag changes.
            switch (number)
            {
                // For example, LoadInstructions(1) loads the asset named "1" into instructions1
                // and then sets inst1Loaded. The flag is set after the load, so it stays false if
                // the load throws.
                case 1:
                    instructions1 = Content.Load<Texture2D>("Splashscreens\\Instructions\\1");
                    inst1Loaded = true;
                    break;
                case 2:
                    instructions2 = Content.Load<Texture2D>("Splashscreens\\Instructions\\2");
                    inst2Loaded = true;
                    break;
                case 3:
                    instructions3 = Content.Load<Texture2D>("Splashscreens\\Instructions\\3");
                    inst3Loaded = true;
                    break;
                case 4:
                    instructions4 = Content.Load<Texture2D>("Splashscreens\\Instructions\\4");
                    inst4Loaded = true;
                    break;
                case 5:
                    instructions5 = Content.Load<Texture2D>("Splashscreens\\Instructions\\5");
                    inst5Loaded = true;
                    break;
                case 6:
                    instructions6 = Content.Load<Texture2D>("Splashscreens\\Instructions\\6");
                    inst6Loaded = true;
                    break;
                case 7:
                    instructions7 = Content.Load<Texture2D>("Splashscreens\\Instructions\\7");
                    inst7Loaded = true;
                    break;
                // The last slide is 8. There is no default branch, so out-of-range numbers fall
                // through silently.
                case 8:
                    instructions8 = Content.Load<Texture2D>("Splashscreens\\Instructions\\8");
                    inst8Loaded = true;
                    break;
            }

        }


        /// <summary>
        /// Initializes all instanced models; required before drawing instanced models.
        /// </summary>
        public void InitializeInstances(GraphicsDevice g)
        {
            // This must run after LoadInstancedModels. Before that the fields are null and the
            // first Initialize call throws a NullReferenceException. The calls run in a different
            // order from the loads, but the same set of instanced models is initialized.
            civilianInstancedModel.Initialize(g);
            civilianDyingInstancedModel.Initialize(g);
            policeInstancedModel.Initialize(g);
            policeDyingInstancedModel.Initialize(g);
            policeFiringInstancedModel.Initialize(g);
            vigilanteInstancedModel.Initialize(g);
            vigilanteDyingInstancedModel.Initialize(g);
            vigilanteFiringInstancedModel.Initialize(g);
            marineInstancedModel.Initialize(g);
            marineDyingInstancedModel.Initialize(g);
            marineFiringInstancedModel.Initialize(g);
            zombieInstancedModel.Initialize(g);
            zombieShotInstancedModel.Initialize(g);
            zombieTankInstancedModel.Initialize(g);
            zombieTankShotInstancedModel.Initialize(g);
            zombieRavagerInstancedModel.Initialize(g);
            zombieRavagerShotInstancedModel.Initialize(g);
            zombieBombInstancedModel.Initialize(g);
            zombieBombShotInstancedModel.Initialize(g);
            // corpseInstancedModel is the last one initialized. If any earlier Initialize throws,
            // the models after it are left uninitialized.
            corpseInstancedModel.Initialize(g);
        }
        #endregion
    }
}
