/*
 * Runs a scripted tutorial level as a game state. Load builds the world from a color-mask texture,
 * places twenty civilians and five roadblocks, and shows the first popup. On each Update, a stage
 * machine held in progression checks a condition for the current stage. The condition can be a
 * dismissed popup, an item in the active character's inventory, or a count of police, zombies or
 * civilians, sometimes followed by an eventDelay countdown, before a helper shows the next popup
 * and changes the world. While status is Play, Update then runs the simulation. HandleInput
 * switches characters, drives the pause menu and clears popups, which is what lets waiting stages
 * move on.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Linq;
using System.Xml.Serialization;

namespace Evacuation
{
    public class Tutorial1 : GameState
    {
        /// <summary>
        /// Popup images for the script. screen1 to screen15 are shown by the stage helpers in stage
        /// order, and screen16 is the image shown by the Zooming helper.
        /// </summary>
        Texture2D screen1, screen2, screen3, screen4, screen5, screen6, screen7, screen8, screen9, screen10, screen11, screen12, screen13, screen14, screen15, screen16;
        /// <summary>
        /// Extra popups: the victory and defeat endings, a notice shown on the first respawn, and a
        /// notice shown the first time all four inventory slots are full.
        /// </summary>
        Texture2D tutorialVictory, tutorialDefeat, respawnScreen, inventoryScreen;

        /// <summary>
        /// Order matters here, because most transitions set progression to the current stage plus
        /// one. Each entry's successor is therefore the next step of the script. Zooming sits after
        /// PrepareForOnslaught because the SwitchToSecondCharacter case jumps to
        /// PrepareForOnslaught + 1, waits, and then drops back to PrepareForOnslaught.
        /// </summary>
        private enum stage { Beginning1, Beginning2, Beginning3, MoveAround, FindBullhorn, UseBullhorn, ItemButtons, FindPoliceScanner, RallyPolice, Shootout, Return, FindResidences, SwitchToSecondCharacter, PrepareForOnslaught, Zooming, Victory, Defeat };
        /// <summary>
        /// Current stage, stored as an int and compared against casts of stage in Update's switch.
        /// </summary>
        int progression = (int)stage.Beginning1;
        /// <summary>
        /// Frame countdown shared by every stage. -1 means no wait is armed, a positive value is
        /// decremented once per Update while no popup is open, and 0 means the wait is over and the
        /// stage may fire. Each stage transition sets it back to -1.
        /// </summary>
        int eventDelay = -1;
        /// <summary>
        /// Roadblocks placed in Load. The Shootout, FindResidences and PrepareForOnslaught helpers
        /// remove slots 0, 1 and 2 in that order; slots 3 and 4 are not removed anywhere in this
        /// class.
        /// </summary>
        Item[] RoadBlocks = new Item[5];
        /// <summary>
        /// Limits the respawn popup to the first time a player character dies or rises.
        /// </summary>
        bool hasRespawned = false;
        /// <summary>
        /// Limits the full-inventory popup to a single showing.
        /// </summary>
        bool hasHadFullInventory = false;
       /// <summary>
       /// Limits the horde popup of the final stage to a single showing.
       /// </summary>
       bool hordeHasFormed = false;
       /// <summary>
       /// One light object is handed to both the terrain and the environment manager, so both use
       /// the same direction and colors.
       /// </summary>
       WorldLight light;
       /// <summary>
       /// Order is required here. Base state is loaded first, then the mask is read and worldScale
       /// derived. Next the bounds are scaled, and only then is the environment manager configured
       /// and the level built from the mask. Civilians and roadblocks are added to that built
       /// level, and the last call shows the first popup. The first popup matches the starting
       /// value of progression.
       /// </summary>
       public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList,player,g);

            light = new WorldLight(lightDir, lightColor, ambientColor);

            levelIndex = 0;

            pauseOverlay = LevelContent.Load<Texture2D>("Splashscreens//pause");
            // Starts in IntroZoom. The stage switch in Update runs only in Play, so the script
            // cannot advance until status changes.
            status = StatusType.IntroZoom;

            triggeredEventHandler = new TriggeredEventInfo[100];

            // numCivilians sets how many tutorial civilians the loop below creates. The police and
            // marine counts start at zero.
            numCivilians = 20;
            numPolice = 0;
            numMarines = 0;

            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;

            policestationPopulation = 15;

            apartmentPopulation = 30;

            rateOfNeedMoreZombiesIncrease = 200;


           
            // Every popup texture is loaded up front, so the stage helpers only wrap an existing
            // texture in a PopUpScreen.
            screen1 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial01");
           screen2 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial02");
            screen3 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial03");
            screen4 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial04");
            screen5 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial05");
            screen6 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial06");
            screen7 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial07");
            screen8 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial08");
            screen9 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial09");
            screen10 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial10");
            screen11 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial11");
            screen12 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial12");
            screen13 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial13");
            screen14 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial14");
            screen15 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Tutorial15");
            screen16 = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Zooming");
            respawnScreen = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Respawn");
            inventoryScreen = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Discard");

            tutorialDefeat = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Defeat");
            tutorialVictory = LevelContent.Load<Texture2D>("Splashscreens\\Tutorial\\Victory");

            // The level is built from this mask. Its pixels are copied into colormask, which
            // CreateWholeLevelFromMask and the environment manager read.
            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Tutorial1");
           

            // One Color per pixel, filled row by row by GetData. For example, a 1024 by 1024 mask
            // gives 1,048,576 entries.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);


            // Running total of people returned by Evacuate in Update. It is compared against 410
            // to choose victory or defeat.
            evacuated = 0;


            //update all the bounds according to the detected texture size
            worldScale = ((float)colormaskBase.Width) / 1024f;
            
            HUDmessageFont = LevelContent.Load<SpriteFont>("Fonts\\Font3");
            hud = new HUD();
            hud.SetMainPanel(g.itemSet.HUD_MainBar, g.itemSet.HUD_Alarm);
                       
            hud.SetFont(levelFont);
            hud.ToggleOn();
            // The HUD receives the same worldScale and half the mask width, for example 512 for a
            // 1024-wide mask.
            hud.SetScale(worldScale, colormaskBase.Width / 2);
            hud.SetMinimap(LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\tutorial1"));

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Tutorial1\\tutorial1_ground");
            // Terrain size follows the mask width: 5.12 at a worldScale of 1.0, or 10.24 for a
            // 2048-wide mask where worldScale is 2.0.
            terrain.Initialize(5.12f * worldScale);
           
            terrain.SetLighting(light);

            


            // worldScale is the mask width divided by 1024, so a 2048-wide mask doubles every
            // bound. The int cast truncates toward zero, so a scaled -50.5 becomes -50. These
            // scaled values feed the manager's offsets below, so this scaling must stay ahead of
            // them.
            minXBound = (int)(minXBound * worldScale);
            maxXBound = (int)(maxXBound * worldScale);
            minZBound = (int)(minZBound * worldScale);
            maxZBound = (int)(maxZBound * worldScale);

            // allowedItems must be filled before it is handed to the environment manager on the
            // next lines.
            SetAllowedItems();
            environmentManager = new EnvironmentManager();
            environmentManager.allowedItems = allowedItems;
            environmentManager.colormask = colormask;
            environmentManager.rateOfZombieIncrease = rateOfNeedMoreZombiesIncrease;
            environmentManager.ownedGame = this;
            environmentManager.maskRatio = 2;
            environmentManager.xOffset = minXBound;
            environmentManager.zOffset = minZBound;
            environmentManager.Initialize(worldScale, colormaskBase.Width, soundBank);
            environmentManager.maskWidth = colormaskBase.Width;

            environmentManager.residencePopulation = apartmentPopulation;
            // The police station population of 5 matches the five officers that RefreshCops tops
            // up to and that the RallyPolice stage waits for.
            environmentManager.policeStationPopulation = 5;

            environmentManager.itemSet = itemSet;

            environmentManager.SetLevelLight(light);


            // Builds the level from the mask once every setting above is in place. activePC is
            // then taken from slot 0 of allPCs, so this call has to come first.
            environmentManager.CreateWholeLevelFromMask(colormask);

            activePC = environmentManager.allPCs[0];





            // The character content manager is set before any tutorial civilian is created below.
            Character.SetContentManager(LevelContent);


            // Creates numCivilians tutorial civilians, passing each one its loop index and the
            // value 3.
            for (int i = 0; i < numCivilians; i++)
            {
                environmentManager.CreateTutorialCivilian(i, 3);

            }

           
            //Create the tutorial's roadblocks
            RoadBlocks[0] = new Item();
            
                

            // Each roadblock gets a position, a flag, the item set, the manager and a number, then
            // goes into allItems. The first three use 3000 and the last two use 300.
            RoadBlocks[0].SetToTutorialRoadBlock(new Vector3(-26, 0, -40), false, itemSet, environmentManager, 3000);
            environmentManager.allItems.Add(RoadBlocks[0]);

            RoadBlocks[1] = new Item();

            RoadBlocks[1].SetToTutorialRoadBlock(new Vector3(-7, 0, -20), true, itemSet, environmentManager, 3000);
            environmentManager.allItems.Add(RoadBlocks[1]);

            RoadBlocks[2] = new Item();
            
            RoadBlocks[2].SetToTutorialRoadBlock(new Vector3(10, 0, -8), false, itemSet, environmentManager, 3000);
            environmentManager.allItems.Add(RoadBlocks[2]);

            RoadBlocks[3] = new Item();
            RoadBlocks[3].SetToTutorialRoadBlock(new Vector3(66, 0, -25), false, itemSet, environmentManager, 300);
            environmentManager.allItems.Add(RoadBlocks[3]);

            RoadBlocks[4] = new Item();
            RoadBlocks[4].SetToTutorialRoadBlock(new Vector3(70, 0, -25), false, itemSet, environmentManager, 300);
            environmentManager.allItems.Add(RoadBlocks[4]);
            // Caches the instruction page textures. HandleInput reloads individual pages lazily
            // and refreshes these fields when it does.
            instructions1 = g.itemSet.instructions1;
            instructions2 = g.itemSet.instructions2;
            instructions3 = g.itemSet.instructions3;
            instructions4 = g.itemSet.instructions4;
            instructions5 = g.itemSet.instructions5;
            instructions6 = g.itemSet.instructions6;
            instructions7 = g.itemSet.instructions7;
            instructions8 = g.itemSet.instructions8;

            // Stays false through the scripted stages. The PrepareForOnslaught helper switches it
            // on for the final stage.
            popupsEnabled = false;

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            // The song is only configured here. Update starts it once status has left
            // WaitAtLoadingScreen.
            MediaPlayer.IsRepeating = true;

            currentPlayer.firstTime = false;

            // Shows screen1. progression already starts at Beginning1, and that case waits for
            // this popup to be dismissed.
            Beginning1(environmentManager);
          
        }

        /// <summary>
        /// Calls base first, then overrides entries for the tutorial. Any item type not named here
        /// keeps the value base sets.
        /// </summary>
        public override void SetAllowedItems()
        {
            base.SetAllowedItems();
            allowedItems[(int)Item.invType.BagOfGuns] = false;
            allowedItems[(int)Item.invType.Barrier] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.ZombieOff] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.Reinforcements] = false;
            allowedItems[(int)Item.invType.RoadBlock] = false;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = false;
            allowedItems[(int)Item.invType.Stealth] = false;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
            allowedItems[(int)Item.invType.TheCure] = false;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.RepulsionField] = false;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = false;
        }
        
        //Adds a new spawn point for an item at a particular position.
        private void CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType type, Vector3 position, EnvironmentManager environmentManager)
        {
            ItemSpawnPoint isp = new ItemSpawnPoint();
            isp.type = type;
            isp.position = position;
            // Type and position are assigned before Initialize so the spawn point is initialized
            // with its final settings.
            isp.Initialize(environmentManager);

            // A spawn indicator is created at the spawn point's position, linked to the point, and
            // registered with the manager alongside the other indicators.
            Indicator i = new Indicator(Indicator.IndicatorType.ItemSpawn, itemSet, isp.position);
            isp.indicator = i;
            environmentManager.allIndicators.Add(i);

            environmentManager.allItemSpawnPoints.Add(isp);
        }

        /// <summary>
        /// Every stage helper replaces currentPopUp. The stage machine then waits until
        /// HandleInput's PopUpPause branch sets it back to null.
        /// </summary>
        private void Beginning1(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen1);
        }

        private void Beginning2(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen2);
        }
        private void Beginning3(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen3);
        }
        private void MoveAround(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen4);
        }
        private void FindBullhorn(EnvironmentManager environmentManager)
        {
            // Places a bullhorn-only spawn point before the popup, so the FindBullhorn stage can
            // be completed by picking up its item.
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.BullhornOnly, new Vector3(16, 0, -31), environmentManager);
            environmentManager.currentPopUp = new PopUpScreen(screen5);
        }
        private void UseBullhorn(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen6);
        }
        private void ItemButtons(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen7);
        }
        private void FindPoliceScanner(EnvironmentManager environmentManager)
        {
            // Adds a police-type spawn point at (-23, -52). The following stage waits for a
            // PoliceCaller in the active character's inventory.
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.Police, new Vector3(-23, 0, -52), environmentManager);
            environmentManager.currentPopUp = new PopUpScreen(screen8);

           
        }
        private void RallyPolice(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen9);
        }
        private void Shootout(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen10);
            // The roadblock is removed from the global list and from the list of the zone it
            // records. The zone index is read before the slot is nulled, so these two lines must
            // stay ahead of the assignment.
            environmentManager.allItems.Remove(RoadBlocks[0]);
            environmentManager.zoneList[RoadBlocks[0].zone].allItems.Remove(RoadBlocks[0]);
            RoadBlocks[0] = null;
            //create some easy zombies
            for (int i = 0; i < 5; i++)
            {
                // Creates five tutorial zombies, passing each one its index and the value 2. The
                // Shootout stage then waits for allZombies to empty.
                environmentManager.CreateTutorialZombie(i, 2);
            }
        }
        private void Return(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen11);
            // Adds an independent zombie spawn point at (-100, -40) with arguments 0, -1 and true.
            environmentManager.CreateIndependantZombieSpawnPoint(new Vector3(-100, 0, -40), 0, -1, true);
        }
        private void FindResidences(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen12);
            // Opens the second roadblock with the same two-list removal used in Shootout.
            environmentManager.allItems.Remove(RoadBlocks[1]);
            environmentManager.zoneList[RoadBlocks[1].zone].allItems.Remove(RoadBlocks[1]);
            RoadBlocks[1] = null;
        }

        private void SwitchToSecondCharacter(EnvironmentManager environmentManager)
        {
            // Builds the second player character for slot 1, which the D-pad Right press in
            // HandleInput selects.
            PC pc = new PC();
            pc.Initialize(1, this);
            pc.position.X = 38;
            pc.position.Z = -7;
            // tempPosition is copied so the character starts with both positions equal.
            pc.tempPosition = pc.position;
            // The zone comes from the mask color under (38, -7). The character is then registered
            // in that zone and in both character lists.
            Color c = environmentManager.GetColor(pc.position);
            pc.zone = environmentManager.GetZoneFromColor(c).index;

            environmentManager.AddCharacterToZone(pc, pc.zone);
            pc.PCnumber = 1;
            environmentManager.allPCs[1] = pc;
            environmentManager.allCharacters.Add(pc);


            // The slot 1 indicator from the item set marks this character.
            pc.indicator = itemSet.pc1Indicator;
            environmentManager.currentPopUp = new PopUpScreen(screen13);
        }

        private void PrepareForOnslaught(EnvironmentManager environmentManager)
        {
            environmentManager.currentPopUp = new PopUpScreen(screen14);
            // Opens the third roadblock, again removing it from both the global and zone item
            // lists before clearing the slot.
            environmentManager.allItems.Remove(RoadBlocks[2]);
            environmentManager.zoneList[RoadBlocks[2].zone].allItems.Remove(RoadBlocks[2]);
            RoadBlocks[2] = null;
            // Three zombie spawn points are stacked one unit apart along z at x = 103, each
            // created with arguments 18, 200 and false.
            environmentManager.CreateIndependantZombieSpawnPoint(new Vector3(103,0,-33),18,200,false);
            environmentManager.CreateIndependantZombieSpawnPoint(new Vector3(103,0,-34), 18, 200, false);
            environmentManager.CreateIndependantZombieSpawnPoint(new Vector3(103,0,-35), 18, 200, false);
 
            // Four item spawn points of different types are placed around the map for the final
            // stage.
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.Butcher, new Vector3(17, 0, -47), environmentManager);
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.Armory, new Vector3(49, 0, -42), environmentManager);
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.Genetics, new Vector3(27, 0, -18), environmentManager);
            CreateItemSpawnPoint(ItemSpawnPoint.SpawnPointType.Physics, new Vector3(64, 0, -10), environmentManager);
            popupsEnabled = true;
            // Sets the manager's needMoreZombies value to 7 as the onslaught begins.
            environmentManager.needMoreZombies = 7;
        }
        private void Zooming(EnvironmentManager environmentManager)
        {
           environmentManager.currentPopUp = new PopUpScreen(screen16);
        }

        /// <summary>
        /// Keeps police numbers at five. If 2 officers exist, the first Police building found gets
        /// a policePopulation of 3. With five or more officers nothing changes. Only one building
        /// is updated, because the loop breaks at the first match. Update calls this every frame,
        /// in any status.
        /// </summary>
        public void RefreshCops(EnvironmentManager environmentManager)
        {
            if (environmentManager.allPolice.Count < 5)
            {
                foreach (Building b in environmentManager.allBuildings)
                {
                    if (b.type == Building.buildingType.Police)
                    {
                        b.policePopulation = 5 - environmentManager.allPolice.Count;
                        break;
                    }
                }

            }
        }
        /// <summary>
        /// Per frame, in this order: music start, eventDelay countdown, cop refresh and the
        /// full-inventory check. The stage switch follows, but only in Play, then zone draw resets.
        /// Last comes the simulation, also only in Play.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            

            // Tried on every frame until it succeeds. It is skipped while music volume is zero, no
            // song is loaded or the loading screen is still up, and musicPlaying stops further
            // attempts once it plays.
            if (!musicPlaying)
            {
                if (currentPlayer.Music_Volume != 0)
                {
                    if (music != null)
                    {
                        if (status != StatusType.WaitAtLoadingScreen)
                        {
                            MediaPlayer.Play(music);
                            MediaPlayer.Volume = currentPlayer.Music_Volume;
                            musicPlaying = true;
                        }
                    }
                }
            }

            // Counts down only while no popup is open, whatever the status. The decrement comes
            // before the switch, so a stage that arms 500 fires on the 500th later Update without
            // a popup.
            if (eventDelay > 0 && environmentManager.currentPopUp == null)
            {
                eventDelay--;
            }

            RefreshCops(environmentManager);

            if (!hasHadFullInventory)
            {
                // Fires once when slots 0 to 3 all hold an item. It opens the discard notice over
                // whatever popup is current.
                if (activePC.inventory[0] != null && activePC.inventory[1] != null && activePC.inventory[2] != null
                   && activePC.inventory[3] != null)
                {
                    hasHadFullInventory = true;
                    environmentManager.currentPopUp = new PopUpScreen(inventoryScreen);
                }
            }
           

            //Tutarial Level specific code
            bool keepWaiting = false;
           
              
          
            
                // Stage logic only runs in Play, so pausing or an intro zoom freezes the script.
                if (status == StatusType.Play)
                {
                   
                switch (progression)
                {


                            //For sure - you start the level with this progression = stage.Beginning1 (x1)
                    case (int)stage.Beginning1:
                        // The three Beginning stages chain together. Each one waits for the
                        // previous popup to close, shows the next screen and advances by one.
                        if (environmentManager.currentPopUp == null)
                        {
                            Beginning2(environmentManager);
                            progression = (int)stage.Beginning1 + 1;
                            eventDelay = -1;
                        }
                        break;
                            //For sure when you first press pause (x2)
                    case (int)stage.Beginning2:
                        if (environmentManager.currentPopUp == null)
                        {
                            Beginning3(environmentManager);
                            progression = (int)stage.Beginning2 + 1;
                            eventDelay = -1;
                        }
                        break;
                            //for sure, only when you press start (x3)
                    case (int)stage.Beginning3:
                        if (environmentManager.currentPopUp == null)
                        {
                            MoveAround(environmentManager);
                            progression = (int)stage.Beginning3 + 1;
                            eventDelay = -1;
                        }
                        break;
                            //x4
                    case (int)stage.MoveAround:
                        // The first popup-free frame arms a 500-frame wait. Arming and firing are
                        // in an if/else, so the stage cannot fire on the frame it arms. When the
                        // count reaches 0, the bullhorn spawn point and its popup appear.
                        if (environmentManager.currentPopUp == null)
                        {
                            if (eventDelay == -1)
                            {
                                eventDelay = 500;
                            }
                            else
                            if (eventDelay == 0)
                            {
                                FindBullhorn(environmentManager);
                                progression = (int)stage.MoveAround + 1;
                                eventDelay = -1;
                            }
                        }
                        break;
                            //x5 whenever you pick up the bullhorn (x5)
                    case (int)stage.FindBullhorn:
                        // Any bullhorn in any slot advances the stage. The inner break only leaves
                        // the foreach; the case break follows it.
                        foreach (Item item in activePC.inventory)
                        {
                            if (item != null && item.type == Item.invType.Bullhorn)
                            {

                              

                                UseBullhorn(environmentManager);
                                progression = (int)stage.FindBullhorn + 1;
                            
                                
                                eventDelay = -1;
                                break;
                            }
                        }
                        break;
                        //for sure, although it may take a long time
                    case (int)stage.UseBullhorn:
                        // Waits for the bullhorn popup to close before showing the item-buttons
                        // screen.
                        if (environmentManager.currentPopUp == null)
                        {
                          

                            ItemButtons(environmentManager);
                            //next part since item deployment is immediately interruptable and doesn't trigger events at the moment,
                            //this text may come up during the call stage but it doesn't make sense until after, so that's why I put it there
                            progression = (int)stage.ItemButtons;
                        }
                        break;
                        //when all the bullhorn calls are done, wait some and then fire 
                    case (int)stage.ItemButtons:
                        // Waits until no civilian is Clueless, then arms 60 frames. If
                        // allCivilians is empty, keepWaiting stays false and the wait arms at
                        // once.
                        if (eventDelay == -1)
                        {
                            //test if all civilians are alert
                            foreach (Civilian c in environmentManager.allCivilians)
                            {
                                if (c.awareness == Character.awarenessLevel.Clueless)
                                {
                                    keepWaiting = true;
                                    break;
                                }
                            }
                            if (!keepWaiting)
                            {
                                eventDelay = 60;
                            }
                        }
                        else
                            if (eventDelay == 0)
                        {
                            FindPoliceScanner(environmentManager);
                            progression = (int)stage.ItemButtons + 1;
                            eventDelay = -1;
                        }
                        break;
                        //whenever you find the scanner (x7)
                    case (int)stage.FindPoliceScanner:
                        // The stage advances as soon as a PoliceCaller is anywhere in the active
                        // character's inventory.
                        foreach (Item item in activePC.inventory)
                        {
                            if (item != null && item.type == Item.invType.PoliceCaller)
                            {
                                RallyPolice(environmentManager);
                                progression = (int)stage.FindPoliceScanner + 1;
                                eventDelay = -1;
                                break;
                            }
                        }
                        break;
                        //for sure, although it may take a long time
                    case (int)stage.RallyPolice:
                        
                        if (eventDelay == -1)
                        {
                            //test if all police are at the door
                            if (environmentManager.zoneList[activePC.zone].allPolice.Count == 5)
                            {
                                eventDelay = 30;
                            }
                        }
                        if (eventDelay == 0)
                        {
                            Shootout(environmentManager);
                            progression = (int)stage.RallyPolice + 1;
                            eventDelay = -1;
                        }
                        break;

                        //As soon as all the zombies are dead (x9)
                        case (int)stage.Shootout:
                        //test if all zombies are dead
                        if (eventDelay == -1)
                        {
                            // Arms 30 frames once every zombie on the map is gone. Return then
                            // adds a new zombie spawn point.
                            if (environmentManager.allZombies.Count == 0)
                            {
                                eventDelay = 30;
                            }
                        }
                        if (eventDelay == 0)
                        {
                            Return(environmentManager);
                            progression = (int)stage.Shootout + 1;
                            eventDelay = -1;
                        }
                        break;
                        //when the cops are saying they won't follow (x10)
                    case (int)stage.Return:
                        // Advances only while zone 2 holds at least one officer and the active
                        // character carries no active PoliceCaller. An inactive PoliceCaller does
                        // not block the stage.
                        if (environmentManager.zoneList[2].allPolice.Count > 0)
                        {
                            bool noPoliceCallers = true;

                            foreach (Item item in activePC.inventory)
                            {
                                if (item != null)
                                {
                                    if (item.type == Item.invType.PoliceCaller && item.active)
                                    {
                                        noPoliceCallers = false;
                                        break;

                                    }
                                }
                            }
                            if (noPoliceCallers)
                            {
                                FindResidences(environmentManager);
                                progression = (int)stage.Return + 1;
                                eventDelay = -1;
                            }
                        }
                        break;
                        //as soon as the resident is clueless (x11)
                    case (int)stage.FindResidences:
                        if (eventDelay == -1)
                        {
                            // Starts by assuming the stage must wait, and clears that as soon as
                            // any building reports the Escape awareness level. A 20-frame wait is
                            // then armed.
                            keepWaiting = true;
                            foreach (Building b in environmentManager.allBuildings)
                            {
                                
                                if (b.awareness == Building.awarenessLevel.Escape)
                                {
                                    keepWaiting = false;
                                    break;
                                }
                            }
                            if (!keepWaiting)
                            {
                                eventDelay = 20;
                            }
                        }
                            if (eventDelay == 0)
                        {
                            // progression is advanced before the helper runs, and the helper only
                            // opens a new popup, so the next case waits for that popup.
                            progression = (int)stage.FindResidences + 1;
                            SwitchToSecondCharacter(environmentManager);
                            eventDelay = -1;
                        }
                        break;
                        //for sure when you hit A (x12)
                    case (int)stage.SwitchToSecondCharacter:
                        if (environmentManager.currentPopUp == null)
                        {
                            // Runs the onslaught setup but sets progression to Zooming, one past
                            // PrepareForOnslaught. The zoom hint therefore comes 700 popup-free
                            // frames later, and that case then returns to PrepareForOnslaught for
                            // the end checks.
                            PrepareForOnslaught(environmentManager);
                            progression = (int)stage.PrepareForOnslaught+1;
                            eventDelay = -1;
                        }
                        break;
                    case (int)stage.Zooming:

                        if (environmentManager.currentPopUp == null)
                        {
                            if (eventDelay == -1)
                            {
                                // Same arm-then-fire pattern as MoveAround: 700 frames are counted
                                // only while no popup is open.
                                eventDelay = 700;
                            }
                            else
                                if (eventDelay == 0)
                                {
                                    Zooming(environmentManager);
                                    progression = (int)stage.PrepareForOnslaught;
                                    eventDelay = -1;
                                }
                        }
                        break;
                        //as long as some of the zombies aren't dead(x14)
                    case (int)stage.PrepareForOnslaught:
                         if (!hordeHasFormed)
                         {
                             // The first time more than 22 zombies exist, the horde popup replaces
                             // any popup that is currently open.
                             if (environmentManager.allZombies.Count > 22)
                             {

                                 hordeHasFormed = true;
                                 environmentManager.currentPopUp = null;
                                 environmentManager.currentPopUp = new PopUpScreen(screen15);

                             }
                         }
                         // Losing every evacuation zone ends the tutorial in defeat. This is
                         // checked before the civilian tests, so on a frame where both hold,
                         // defeat is chosen.
                         if (environmentManager.evacZones.Count == 0)
                         {
                             environmentManager.currentPopUp = new PopUpScreen(tutorialDefeat);
                             progression = (int)stage.Defeat;
                             eventDelay = -1;
                         }
                         else
                        if (environmentManager.allCivilians.Count == 0)
                        {
                            // With no civilians left on the map, victory also needs every
                            // building's civilian population to be zero. Otherwise the stage keeps
                            // waiting.
                            bool allCiviliansEvacuated = true;
                            foreach (Building b in environmentManager.allBuildings)
                            {
                                if (b.civilianPopulation > 0)
                                {
                                    allCiviliansEvacuated = false;
                                    break;

                                }
                            }
                            if (allCiviliansEvacuated)
                            {
                                // With everyone gone, the total decides the ending. For example,
                                // 410 evacuated wins, but 409 gives the defeat popup.
                                if (evacuated >= 410)
                                {
                                    environmentManager.currentPopUp = new PopUpScreen(tutorialVictory);
                                    // Victory also sets the TopOfClass commendation in the
                                    // player's save data.
                                    currentPlayer.commendationList[(int)Game1.SaveGameData.CommendationsList.TopOfClass] = true;
                                    progression = (int)stage.Victory;
                                }
                                else
                                {
                                    environmentManager.currentPopUp = new PopUpScreen(tutorialDefeat);
                                    progression = (int)stage.Defeat;
                                }
                                eventDelay = -1;
                            }
                        }


                        break;
                    case (int)stage.Defeat:

                        // After an ending popup is dismissed, a change to the main menu is
                        // requested.
                        if (environmentManager.currentPopUp == null)
                        {
                            changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;

                        }
                        break;
                    case (int)stage.Victory:

                        if (environmentManager.currentPopUp == null)
                        {
                            changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;

                        }
                        break;
                }
                }
                // Zone draw state is reset every frame in any status, outside the Play check.
                foreach (Zone z in environmentManager.zoneList)
                {
                    z.ResetDraw();
                }
                /////Update for the tutorial ends here




            if (status == StatusType.Play)
            {
                // The environment manager updates before any character group.
                environmentManager.Update();



                // Civilians are split into NUM_PARALLEL_TASKS groups indexed by k, and each group
                // is copied into its own list before being passed to UpdateCivilians.
                // AssistUntilEmpty is called before moving on, so the police loop runs after the
                // queued civilian work.
                for (int k = 0; k < NUM_PARALLEL_TASKS; k++)
                {
                    List<Civilian> filteredCivilians = new List<Civilian>(environmentManager.EveryNthCivilian(k, NUM_PARALLEL_TASKS));
                    UpdateCivilians(filteredCivilians, gameTime);
                }

                taskQueue.AssistUntilEmpty();

                // Police that rise, die or are marked for removal are collected here and cleared
                // after the loop, instead of changing allPolice while it is being enumerated.
                List<Character> charactersToBeCleared = new List<Character>();
                foreach (Police p in environmentManager.allPolice)
                {
                    p.Update(gameTime, environmentManager, itemSet);
                    if (p.health == Character.status.Rising)
                    {
                        environmentManager.CharacterToZombie(p);
                        charactersToBeCleared.Add(p);
                    }
                    else
                        if (p.health == Character.status.Dead)
                        {
                            environmentManager.CharacterToCorpse(p);
                               charactersToBeCleared.Add(p);
                        }
                        else
                            if (p.health == Character.status.ToRemove)
                            {
                                charactersToBeCleared.Add(p);
                            }
                }
                environmentManager.ClearCharacters(charactersToBeCleared);



                // Zombies use the same grouping and queue pattern as civilians. The queue is again
                // emptied before player characters are handled.
                for (int k = 0; k < NUM_PARALLEL_TASKS; k++)
                {
                    List<Zombie> filteredZombies = new List<Zombie>(environmentManager.EveryNthZombie(k, NUM_PARALLEL_TASKS));
                    UpdateZombies(filteredZombies, gameTime);
                }

                taskQueue.AssistUntilEmpty();

                if(status != StatusType.IntroZoom)
                foreach (PC pc in environmentManager.allPCs)
                {
                    if (pc != null)
                    {
                        // A rising player character becomes a zombie, then respawns at (-5, -60)
                        // healthy, uninfected and with deathclock reset. Every item it held is
                        // removed from the world, and the first respawn also shows a popup.
                        if (pc.health == Character.status.Rising)
                        {

                            environmentManager.CharacterToZombie(pc);
                            pc.position.X = -5;
                            pc.position.Z = -60;
                            pc.infected = false;
                            pc.health = Character.status.Alive;
                            pc.deathclock = 0;
                            if (!hasRespawned)
                            {
                                hasRespawned = true;
                                environmentManager.currentPopUp = new PopUpScreen(respawnScreen);
                            }
                            List<Item> clearInventoryList = new List<Item>();
                            foreach (Item item in pc.inventory)
                            {
                                if (item != null)
                                {
                                    clearInventoryList.Add(item);
                                }
                            }
                            environmentManager.ClearItems(clearInventoryList);
                        }
                        else
                        {
                            if (pc.health == Character.status.Dead)
                            {
                                // A dead player character loses its items and leaves a corpse,
                                // then respawns at the same point with the same reset as a rising
                                // one.
                                List<Item> clearInventoryList = new List<Item>();
                                foreach (Item item in pc.inventory)
                                {
                                    if (item != null)
                                    {
                                        clearInventoryList.Add(item);
                                    }
                                }
                                environmentManager.ClearItems(clearInventoryList);
                                environmentManager.CharacterToCorpse(pc);
                                pc.position.X = -5;
                                pc.position.Z = -60;
                                pc.infected = false;
                                pc.health = Character.status.Alive;
                                pc.deathclock = 0;
                                if (!hasRespawned)
                                {
                                    hasRespawned = true;
                                    environmentManager.currentPopUp = new PopUpScreen(respawnScreen);
                                }
                            }
                            else
                            {
                                // Characters marked ToRemove are skipped. The active character
                                // follows input through Update, and the others move through
                                // AutoPilotUpdate.
                                if (pc.health != Character.status.ToRemove)
                                {
                                    if (pc == activePC)
                                    {
                                        pc.Update(gameTime, environmentManager, itemSet);
                                    }
                                    else
                                    {
                                        pc.AutoPilotUpdate(environmentManager, itemSet);
                                    }
                                }
                            }
                        }
                    }
                }




                // Adds however many people Evacuate reports this frame to the running total used
                // by the victory check.
                evacuated += environmentManager.Evacuate();



                //update the zone
                foreach (Zone z in environmentManager.zoneList)
                {
                    z.Update();
                }


                //update the building (emit awareness)
                foreach (Building b in environmentManager.allBuildings)
                {
                    b.Update(environmentManager);
                }



                //update the spawn points
                foreach (ItemSpawnPoint isp in environmentManager.allItemSpawnPoints)
                {
                    isp.Update(environmentManager);
                }



                // An item is removed when it is discarded, destroyed, or has run out of ammo while
                // consumable or deployed. Removal waits until ClearItems after the pickup pass.
                List<Item> clearItemList = new List<Item>();
                foreach (Item item in environmentManager.allItems)
                {
                    item.Update(gameTime, environmentManager);
                    if (item.discarded || item.hitPoints <= 0 || (item.consumable && item.ammo <= 0) || ((item.deployed) && item.ammo <= 0))
                    {
                        clearItemList.Add(item);
                    }
                }

                //you have to update these items in case they have a timer, or to update their fade away timer




                if (activePC != null)
                {
                    foreach (Item item in environmentManager.suppliesForPickup)
                    {


                        // Checks player slots 0 to 3, so allPCs needs at least four entries;
                        // HandleInput also reads slot 3. After the first character that picks up
                        // an item, the inner loop breaks, so one pickup is queued for clearing
                        // once.
                        for (int i = 0; i < 4; i++)
                        {
                            if (environmentManager.allPCs[i] != null)
                            {
                                if (environmentManager.allPCs[i].DistanceToTargetSquared(item.position) < item.rangeSquared)
                                {
                                    if (item.PickUpItem(environmentManager.allPCs[i], environmentManager, itemSet))
                                    {
                                        clearItemList.Add(item);
                                        break;
                                    }
                                }

                            }

                        }
                    }



                }













                environmentManager.ClearItems(clearItemList);


               


                // Each effect updates first, and any whose timer has reached zero or below is
                // removed after the loop.
                List<AnimationEffect> animationsToBeCleared = new List<AnimationEffect>();
                foreach (AnimationEffect aE in environmentManager.allAnimationEffects)
                {
                    aE.Update(gameTime, environmentManager);
                    if (aE.timer <= 0)
                    {
                        animationsToBeCleared.Add(aE);
                    }
                }
                environmentManager.ClearAnimations(animationsToBeCleared);
            }

        }

        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {

            // Buttons in this method act on the press edge: pressed now and not pressed in
            // previousState. The PopUpPause branch is the exception.
            switch (status)
            {
                case (StatusType.Unset):
                    break;
                case (StatusType.Play):
                    if (activePC != null)
                    {
                        activePC.HandleInput(gamePadState, previousState, environmentManager, itemSet);
                    }
                        if (gamePadState.Buttons.Start == ButtonState.Pressed && previousState.Buttons.Start != ButtonState.Pressed)
                        {
                            // Start leaves Play through the PauseZoomOut transition and opens the
                            // pause menu on its normal page.
                            status = StatusType.PauseZoomOut;
                            pMode = PauseMode.Normal;
                        }
                        // D-pad Up selects slot 0 without a null check. Right, Down and Left
                        // select slots 1, 2 and 3, but only when that slot holds a character.
                        if (gamePadState.DPad.Up == ButtonState.Pressed && previousState.DPad.Up != ButtonState.Pressed)
                        {
                            activePC = environmentManager.allPCs[0];
                        }
                        if (gamePadState.DPad.Left == ButtonState.Pressed && previousState.DPad.Left != ButtonState.Pressed)
                        {
                            if (environmentManager.allPCs[3] != null)
                            {
                                activePC = environmentManager.allPCs[3];
                            }
                        }
                        if (gamePadState.DPad.Down == ButtonState.Pressed && previousState.DPad.Down != ButtonState.Pressed)
                        {
                            if (environmentManager.allPCs[2] != null)
                            {
                                activePC = environmentManager.allPCs[2];
                            }
                        }
                        if (gamePadState.DPad.Right == ButtonState.Pressed && previousState.DPad.Right != ButtonState.Pressed)
                        {
                            if (environmentManager.allPCs[1] != null)
                            {
                                activePC = environmentManager.allPCs[1];
                            }
                        }
                    break;

                case (StatusType.Pause):
                    if (pMode == PauseMode.Normal)
                    {
                        // In the normal pause page, Start zooms back into play.
                        if (gamePadState.Buttons.Start == ButtonState.Pressed && previousState.Buttons.Start != ButtonState.Pressed)
                        {
                            status = StatusType.PauseZoomIn;

                        }
                        // Back and X both play the validate sound and request the main menu.
                        if (gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed)
                        {
                            Cue validationSound = soundBank.GetCue("menu_validate");
                            validationSound.Play();
                            changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                        }
                        if (gamePadState.Buttons.X == ButtonState.Pressed && previousState.Buttons.X != ButtonState.Pressed)
                        {
                            Cue validationSound = soundBank.GetCue("menu_validate");
                            validationSound.Play();
                            changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                        }
                        if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        {
                            // Instruction page 1 is loaded the first time it is needed, and the
                            // cached field is refreshed from the item set.
                            if (!itemSet.inst1Loaded)
                            {
                                itemSet.LoadInstructions(1);
                                instructions1 = itemSet.instructions1;
                            }
                            pMode = PauseMode.Instructions1;

                        }
                        if (gamePadState.Buttons.Y == ButtonState.Pressed && previousState.Buttons.Y != ButtonState.Pressed)
                        {
                            changeStateTo = 5; //controls menu
                        }
                    }
                    else
                    {
                        // On any instruction page, A returns to the normal pause page.
                        if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        {
                            pMode = PauseMode.Normal;

                        }
                        // A trigger counts as pressed when it crosses above 0.2 from at or below
                        // it. Left is checked first with else, so it wins when both cross on the
                        // same frame. Left does nothing on page 1.
                        if (gamePadState.Triggers.Left > .2 && previousState.Triggers.Left <= .2)
                        {
                            if (pMode == PauseMode.Instructions2)
                            {
                                pMode = PauseMode.Instructions1;
                            }
                            else
                                if (pMode == PauseMode.Instructions3)
                                {
                                    pMode = PauseMode.Instructions2;
                                }
                                else
                                    if (pMode == PauseMode.Instructions4)
                                    {
                                        pMode = PauseMode.Instructions3;
                                    }
                                    else
                                        if (pMode == PauseMode.Instructions5)
                                        {
                                            pMode = PauseMode.Instructions4;
                                        }
                                        else
                                            if (pMode == PauseMode.Instructions6)
                                            {
                                                pMode = PauseMode.Instructions5;
                                            }
                                            else
                                                if (pMode == PauseMode.Instructions7)
                                                {
                                                    pMode = PauseMode.Instructions6;
                                                }
                                                else
                                                    if (pMode == PauseMode.Instructions8)
                                                    {
                                                        pMode = PauseMode.Instructions7;
                                                    }
                        }
                        else
                            if (gamePadState.Triggers.Right > .2 && previousState.Triggers.Right <= .2)
                            {
                                // Right moves one page forward and loads that page on first use.
                                // It does nothing on page 8.
                                if (pMode == PauseMode.Instructions1)
                                {
                                    if (!itemSet.inst2Loaded)
                                    {
                                        itemSet.LoadInstructions(2);
                                        instructions2 = itemSet.instructions2;
                                    }
                                    pMode = PauseMode.Instructions2;
                                }
                                else
                                    if (pMode == PauseMode.Instructions2)
                                    {
                                        if (!itemSet.inst3Loaded)
                                        {
                                            itemSet.LoadInstructions(3);
                                            instructions3 = itemSet.instructions3;
                                        }
                                        pMode = PauseMode.Instructions3;
                                    }
                                    else
                                        if (pMode == PauseMode.Instructions3)
                                        {
                                            if (!itemSet.inst4Loaded)
                                            {
                                                itemSet.LoadInstructions(4);
                                                instructions4 = itemSet.instructions4;
                                            }
                                            pMode = PauseMode.Instructions4;
                                        }
                                        else
                                            if (pMode == PauseMode.Instructions4)
                                            {
                                                if (!itemSet.inst5Loaded)
                                                {
                                                    itemSet.LoadInstructions(5);
                                                    instructions5 = itemSet.instructions5;
                                                }
                                                pMode = PauseMode.Instructions5;
                                            }
                                            else
                                                if (pMode == PauseMode.Instructions5)
                                                {
                                                    if (!itemSet.inst6Loaded)
                                                    {
                                                        itemSet.LoadInstructions(6);
                                                        instructions6 = itemSet.instructions6;
                                                    }
                                                    pMode = PauseMode.Instructions6;
                                                }
                                                else
                                                    if (pMode == PauseMode.Instructions6)
                                                    {
                                                        if (!itemSet.inst7Loaded)
                                                        {
                                                            itemSet.LoadInstructions(7);
                                                            instructions7 = itemSet.instructions7;
                                                        }
                                                        pMode = PauseMode.Instructions7;
                                                    }
                                                    else
                                                        if (pMode == PauseMode.Instructions7)
                                                        {
                                                            if (!itemSet.inst8Loaded)
                                                            {
                                                                itemSet.LoadInstructions(8);
                                                                instructions8 = itemSet.instructions8;
                                                            }
                                                            pMode = PauseMode.Instructions8;
                                                        }
                            }
                    }

                    break;
                case (StatusType.IntroZoom):
                    break;
                case (StatusType.PauseZoomIn):
                    break;
                case (StatusType.PauseZoomOut):
                    break;
                case (StatusType.PopUpPause):
                    // Entering PopUpPause arms the lock, which then counts down once per call.
                    // With a duration of D, the first D + 1 calls ignore A.
                    if (controlLock == -1)
                    {
                        controlLock = CONTROL_LOCK_DURATION;
                    }
                    else
                        if (controlLock > 0)
                        {
                            controlLock--;
                        }
                        else
                        {
                            // A is read as held rather than as a new press, so a button still down
                            // when the lock expires closes the popup.
                            if (gamePadState.Buttons.A == ButtonState.Pressed)
                            {

                                status = StatusType.Play;
                                controlLock = -1;
                                // Clearing currentPopUp here is what lets the tutorial stages
                                // waiting on a null popup advance.
                                environmentManager.currentPopUp = null;
                            }
                        }

                    break;
                case (StatusType.Menu):
                    break;

            }
        }
    }
}
