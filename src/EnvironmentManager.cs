/*
 * Builds and runs a level from a pixel color mask. CreateWholeLevelFromMask scans every pixel and,
 * by exact color or by which channels are equal, turns it into zones, pathfinding nodes,
 * buildings, item spawn points, characters, vehicles or respawn points. It then runs
 * FinalizeZones, FinalizeRespawnPoints, FinalizeNodes and FinalizeLandmarks in that order, because
 * the later steps look zones up in zoneList. During play the same mask, reached through
 * WorldToMask and GetColor, answers wall, free-space and zone-membership questions, and
 * nextNodeList holds a precomputed first hop between every pair of nodes. Each entity sits both in
 * a master list here and in the matching per-zone list of its Zone, so the create, SwitchZones and
 * Clear methods update both sides together. Update counts down to each difficulty step, which
 * raises needMoreZombies and fires the scripted event stored for that step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Evacuation
{
    //names each zone and/or identifier color for each landmark / street / zone object
    //checks for walls, zones, etc.

    public class EnvironmentManager
    {
        public const int MAX_LEVEL_POP = 1500;
        public const int MAX_ZONE_POP = 400;
        /// <summary>
        /// Scales the offset Game1.r.Next(-100, 100) / 100 that the tank, ravager and bomb spawners
        /// add to a spawn point's exitOrientation; a draw of 50 gives 0.5 × 0.7 = 0.35 added to the
        /// heading.
        /// </summary>
        public const float BUILDING_EXIT_VARIANCE = 0.7f;
        /// <summary>
        /// Magnitude of the X and Z offset TargetSpread adds to its input on each retry, passed to
        /// Game1.r.Next as -5 and 5.
        /// </summary>
        public const int TARGET_SPREAD_RADIUS = 5;
        /// <summary>
        /// Paired by name with sidestepsThisTick, which Update sets back to zero at the start of
        /// every tick.
        /// </summary>
        public const int MAX_SIDESTEPS_PER_TICK = 60;

        /// <summary>
        /// One cell of the all-pairs table built by PathfindAllNodes. Distance is the shortest
        /// known path length. NextNode is null for a direct link or holds an intermediate node
        /// while the table is being built, and ProcessPathBetween rewrites it to the first node to
        /// walk to.
        /// </summary>
        public struct NextNodeInfo {
            public double Distance;
            public Node NextNode;
            public NextNodeInfo(double distance, Node nextNode) {
                Distance = distance;
                NextNode = nextNode;
            }
        }

        /// <summary>
        /// Set from the scale passed to Initialize, which multiplies the four bounds below by the
        /// same value.
        /// </summary>
        public float worldScale = 1.0f;

        //not xna defined Unified Content Manager stuff
        public Inventory itemSet = null;

        /// <summary>
        /// Playfield limits on X and Z before scaling. Initialize multiplies them in place, so
        /// repeated calls compound: a scale of 2 applied twice turns -256 into -1024.
        /// </summary>
        public int minXBound = -256;
        public int maxXBound = 256;
        public int minZBound = -256;
        public int maxZBound = 256;

        /// <summary>
        /// Zones that Evacuate scans for civilians to remove. ClearCompromisedZones takes out any
        /// zone in which Evacuate found a zombie.
        /// </summary>
        public List<Zone> evacZones = new List<Zone>();

        /// <summary>
        /// Sound bank read by ClearItems through GetCue for the turret, barrier, roadblock and
        /// speed boost cues; assigned in Initialize.
        /// </summary>
        public SoundBank sounds;

        //magic colors
        public Color WALL_COLOR = Color.Black;

        /// <summary>
        /// Every landmark color from here down has exactly two equal channels, for example
        /// 254,0,254. The zone branches of CreateLandmarksFromMask only take pixels whose channels
        /// are all equal or all distinct, so these colors never become zones, and FreeZone and
        /// FindAttachedZones reject them with the same two-equal-channels test.
        /// </summary>
        public Color NODE_COLOR = new Color((byte)254, (byte)0, (byte)254, (byte)255);
        /// <summary>
        /// Residence entrances. WallCollision treats this color as solid, and TargetSpread and
        /// GetNearestZone skip it when looking for a walkable spot.
        /// </summary>
        public Color RESIDENCE_COLOR = new Color((byte)255, (byte)255, (byte)0, (byte)255);

        /// <summary>
        /// Zombie spawn building entrances. WallCollision treats this color as solid, like the
        /// police station color below.
        /// </summary>
        public Color ZOMBIESPAWNPOINT_COLOR = new Color((byte)150, (byte)150, (byte)0, (byte)255);
        public Color POLICESTATION_COLOR = new Color((byte)0, (byte)150, (byte)150, (byte)255);

        public Color ARMORY_COLOR = new Color((byte)0, (byte)100, (byte)100, (byte)255);
        public Color HARDWARE_STORE_COLOR = new Color((byte)100, (byte)0, (byte)100, (byte)255);
        
        /// <summary>
        /// These two differ from HARDWARE_STORE_COLOR by one in red and blue. Colors are compared
        /// exactly, so each of the three keys yields its own ItemSpawnPoint type.
        /// </summary>
        public Color BULLHORN_ONLY_HARDWARE_STORE_COLOR = new Color((byte)101, (byte)0, (byte)101, (byte)255);
        public Color ROADBLOCK_ONLY_HARDWARE_STORE_COLOR = new Color((byte)102, (byte)0, (byte)102, (byte)255);

        public Color PHYSICS_LAB_COLOR = new Color((byte)0, (byte)50, (byte)50, (byte)255);
        public Color GENETICS_LAB_COLOR = new Color((byte)150, (byte)0, (byte)150, (byte)255);

        public Color POLICE_COLOR = new Color((byte)100, (byte)100, (byte)0, (byte)255);
        public Color BUTCHER_COLOR = new Color((byte)50, (byte)50, (byte)0, (byte)255);
        public Color NSA_BUILDING_COLOR = new Color((byte)50, (byte)0, (byte)50, (byte)255);

        public Color UPGRADECENTER_COLOR = new Color((byte)85, (byte)0, (byte)85, (byte)255);

        /// <summary>
        /// PC0 to PC3 colors fill allPCs slots 0 to 3 during the mask scan. If two pixels carry the
        /// same one of these colors, the later pixel overwrites the slot, while both objects stay
        /// in allCharacters.
        /// </summary>
        public Color PC0_COLOR = new Color((byte)10, (byte)0, (byte)10, (byte)255);
        public Color PC1_COLOR = new Color((byte)11, (byte)0, (byte)11, (byte)255);
        public Color PC2_COLOR = new Color((byte)12, (byte)0, (byte)12, (byte)255);
        public Color PC3_COLOR = new Color((byte)13, (byte)0, (byte)13, (byte)255);

        /// <summary>
        /// Pixels of these two colors each create a Police or Zombie character at load, initialized
        /// with level argument 1.
        /// </summary>
        public Color POLICE_OFFICER_START_COLOR = new Color((byte)170, (byte)0, (byte)170, (byte)255);
        public Color ZOMBIE_START_COLOR = new Color((byte)160, (byte)0, (byte)160, (byte)255);

        /// <summary>
        /// Each vehicle color makes CreateVehicle(type, location) place a vehicle of the matching
        /// type at that pixel.
        /// </summary>
        public Color AMBULANCE_COLOR = new Color((byte)0, (byte)161, (byte)161, (byte)255);
        public Color MEATRUCK_COLOR = new Color((byte)0, (byte)162, (byte)162, (byte)255);
        public Color POLICECAR_COLOR = new Color((byte)0, (byte)163, (byte)163, (byte)255);
        public Color ICECREAMTRUCK_COLOR = new Color((byte)0, (byte)164, (byte)164, (byte)255);
        public Color BULLDOZER_COLOR = new Color((byte)0, (byte)165, (byte)165, (byte)255);
        public Color SCHOOLBUS_COLOR = new Color((byte)0, (byte)166, (byte)166, (byte)255);

        /// <summary>
        /// Respawn pixels are only collected during the scan. FinalizeRespawnPoints then gives them
        /// to the DeadEvac zones they sit in or next to.
        /// </summary>
        public Color PLAYER_RESPAWN_COLOR = new Color((byte)0, (byte)35, (byte)35, (byte)255);

        /// <summary>
        /// NearZone compares this value with the result of character.DistanceToTargetSquared, so it
        /// is checked against a squared quantity.
        /// </summary>
        public int NODE_SEARCH_RADIUS = 5;
        /// <summary>
        /// Occupancy grid allocated as worldResolution × worldResolution by Initialize. It is
        /// indexed by the truncated world X and Z minus xOffset and zOffset, so Initialize must run
        /// before any Set or IsSpace call.
        /// </summary>
        public bool[,] spacingArray;

        public float maskRatio = 1.0f; //each pixel in the mask = 1 unit in 3d space
        /// <summary>
        /// Subtracted before scaling in WorldToMask and also used, unscaled, to index spacingArray.
        /// The random placement loops draw X between xOffset and -xOffset and Z between zOffset and
        /// -zOffset.
        /// </summary>
        public int xOffset = 0; //offsets in the mask from the map center
        public int zOffset = 0;

        /// <summary>
        /// Row stride of colormask. Pixel (x, z) lives at index z × maskWidth + x, so with width
        /// 512, mask point (266, 253) is element 129802.
        /// </summary>
        public int maskWidth = 0; //width of the texture in pixels

        /// <summary>
        /// Filled by FinalizeZones so that each zone's index equals its array position. Every
        /// character, vehicle and item stores that int in its zone field and indexes this array
        /// with it.
        /// </summary>
        public Zone[] zoneList; //master list of zones for this environment

        /// <summary>
        /// Nodes in scan order. FinalizeNodes sets each node's index to its position here, and
        /// ProcessPathBetween depends on that match.
        /// </summary>
        public Node[] nodeList;
        /// <summary>
        /// Indexed [from, to]. Each cell's NextNode is the first node to walk to from 'from' toward
        /// 'to', and Distance is the total path length, infinite when no path exists.
        /// </summary>
        public NextNodeInfo[,] nextNodeList;

        /// <summary>
        /// Read by GetColor and GetNearestZone. CreateLandmarksFromMask takes a parameter with the
        /// same name that hides this field, so scanning a mask does not store it here; the field,
        /// maskWidth and the offsets have to be set before the scan, because the finalize steps
        /// read the mask through GetColor.
        /// </summary>
        public Color[] colormask; //pixel color map of terrain zones

        /// <summary>
        /// Number of Update calls between difficulty steps. With 3000, needMoreZombies rises once
        /// per 3000 ticks.
        /// </summary>
        public int rateOfZombieIncrease = 3000; //number of update cycles
        /// <summary>
        /// Starts at zero, so the very first Update call already counts as a difficulty step: the
        /// timer drops to -1, needMoreZombies becomes 1 and the timer reloads to
        /// rateOfZombieIncrease.
        /// </summary>
        public int difficultyTimer = 0;
        /// <summary>
        /// Copied into each Residence as it is created during the scan, so it must hold the level's
        /// value before CreateWholeLevelFromMask runs; policeStationPopulation works the same way
        /// for police stations.
        /// </summary>
        public int residencePopulation = 0;
        public int residenceVariation = 0;
        public int policeStationPopulation = 0;
        /// <summary>
        /// Difficulty level raised by Update. It selects the entry in
        /// ownedGame.triggeredEventHandler for each step, and CreateCharacterFromBuilding adds
        /// needMoreZombies / 7 hit points to zombies it makes.
        /// </summary>
        public int needMoreZombies = 0;
        public int hordeThreshold = 25;
        public int infectionLikelihood = 50;
        /// <summary>
        /// Counters of deployed objects. ClearItems lowers them. roadBlocksInLevel and
        /// barriersInLevel let the zone-based collision tests skip the item scan when they are
        /// zero.
        /// </summary>
        public int turretsInLevel = 0;
        public int pilesOfMeatInLevel = 0;
        public int roadBlocksInLevel = 0;
        public int barriersInLevel = 0;
        /// <summary>
        /// Set back to zero by Update at the start of each tick.
        /// </summary>
        public int sidestepsThisTick = 0;

        public int agentsDead = 0;
        public int humansDead = 0;
        public int humansKilledByCharacter = 0;
        public int humansKilledByCar = 0;
        public int zombiesDead = 0;
        public int zombiesKilledByCharacter = 0;
        public int zombiesKilledByCar = 0;
        public int mostZomibesKilledByShockwave = 0;
        public int mostHumansKilledByShockwave = 0;
        public int humansKilledByTurrets = 0;
        public int mostZombiesKilledBySuperShockwave = 0;
        public bool killedWithABarrier = false;
        public bool tenMeatpiles = false;
        public int peopleCured = 0;
        public int humansKilledByIceCreamTruck = 0;

        public bool activePCIsMoving = false; //A hack to make the marines gather around the PC if he is not moving.
        /// <summary>
        /// Passed to every vehicle through SetLight when it is created, including vehicles made
        /// during the mask scan, so it has to be set through SetLevelLight before
        /// CreateWholeLevelFromMask.
        /// </summary>
        public WorldLight levelLight;

        /// <summary>
        /// Indexed by (int)item.isGoingToBe in CreateItemFromSpawnPoint. A new bool array is all
        /// false, so spawn points produce nothing until entries are switched on, and an enum value
        /// of 22 or more would fall outside the array.
        /// </summary>
        public bool[] allowedItems = new bool[22];

        /// <summary>
        /// Update plays this each tick until Play returns false, then clears it.
        /// </summary>
        public PopUpScreen currentPopUp = null;

        //object references for simulation
        public GameState ownedGame = null; //Reference for the Game object

        /// <summary>
        /// Master lists. Each character kind also has a twin list in every Zone, and the Create,
        /// SwitchZones and Clear methods keep the two in step.
        /// </summary>
        public List<Building> allBuildings = new List<Building>();
        public List<ZombieSpawnPoint> allZombieSpawnPoints = new List<ZombieSpawnPoint>();
        public List<Character> allCharacters = new List<Character>();
        /// <summary>
        /// allZombies, allCivilians, allPolice, allMarines, allVigilantes and allCorpses are kept
        /// in ascending heightOffset order when added through the matching InsertInto method;
        /// adding to them directly skips that ordering.
        /// </summary>
        public List<Zombie> allZombies = new List<Zombie>();
        public List<Civilian> allCivilians = new List<Civilian>();
        /// <summary>
        /// Fixed at four slots filled by the PC0 to PC3 mask colors. A slot stays null when the
        /// mask has no pixel of that color.
        /// </summary>
        public PC[] allPCs = new PC[4];
        public List<Police> allPolice = new List<Police>();
        public List<Marine> allMarines = new List<Marine>();
        public List<Corpse> allCorpses = new List<Corpse>();
        public List<Vigilante> allVigilantes = new List<Vigilante>();
        public List<ItemSpawnPoint> allItemSpawnPoints = new List<ItemSpawnPoint>();
        public List<Item> allItems = new List<Item>();
        /// <summary>
        /// Pickups waiting to be collected. SupplyDrop and CreateItemFromSpawnPoint add to it, and
        /// ClearItems removes entries of type ItemPickup.
        /// </summary>
        public List<Item> suppliesForPickup = new List<Item>();
        public List<Vehicle> allVehicles = new List<Vehicle>();
        public List<AnimationEffect> allAnimationEffects = new List<AnimationEffect>();
        public List<Indicator> allIndicators = new List<Indicator>();

        /// <summary>
        /// -1 turns periodic pressure off. ApplyPressure stores a count, and Update then calls
        /// Berserk once every that many difficulty steps: with 2 and a rate of 3000, every 6000
        /// ticks.
        /// </summary>
        public int ApplyPressureEveryNCounts = -1;
        public int pressureCount = 0;

        /// <summary>
        /// Cleared by Update at the start of each tick.
        /// </summary>
        public bool evacAlarm = false;
        /// <summary>
        /// Set once CreateLandmarksFromMask has returned. Until then CreateVehicle(type, location)
        /// skips zone registration, because FinalizeLandmarks assigns zones to every vehicle after
        /// the zones exist.
        /// </summary>
        public bool doneLoading = false;

        /// <summary>
        /// Lazily yields the civilians at indices start, start + n, start + 2n and so on; with
        /// start 1 and n 4 that is 1, 5, 9. Count is read again on each step, so changes to the
        /// list during enumeration shift what is returned. n must be positive, since with zero i
        /// never advances.
        /// </summary>
        public IEnumerable<Civilian> EveryNthCivilian(int start, int n)
        {
            for (var i = start; i < allCivilians.Count; i += n)
            yield return allCivilians[i];
        }

        /// <summary>
        /// Same stepping as EveryNthCivilian, applied to allZombies.
        /// </summary>
        public IEnumerable<Zombie> EveryNthZombie(int start, int n) {
            for (var i = start; i < allZombies.Count; i += n)
                yield return allZombies[i];
        }

        /// <summary>
        /// Per-tick housekeeping: clears per-tick flags, runs the active popup, and on each
        /// difficulty step raises needMoreZombies, applies periodic pressure and fires the scripted
        /// event for the new level.
        /// </summary>
        public void Update()
        {

            evacAlarm = false; //Only evac alarm sounds once per frame
            sidestepsThisTick = 0;


            //Popup for a tutorial
            if (currentPopUp != null) {
                // A pause-type popup sets the global pause status again on every tick it stays
                // active.
                if (currentPopUp.type == PopUpScreen.popuptype.Pause_message) {
                    ownedGame.status = GameState.StatusType.PopUpPause; //This is a global pause initiated by the tutorial.
                }
                // Play returning false marks the popup as finished, so it is dropped and no longer
                // played.
                if (!currentPopUp.Play()) {
                    currentPopUp = null;
                }
            }

            // Countdown to the next difficulty step; it reloads from rateOfZombieIncrease when it
            // reaches zero or below.
            difficultyTimer--;
            if (difficultyTimer <= 0)
            {
                needMoreZombies++;
                difficultyTimer = rateOfZombieIncrease;

                // Pressure counts difficulty steps, not ticks. pressureCount resets to zero after
                // each Berserk, so the horde flag is set again every ApplyPressureEveryNCounts
                // steps.
                if (ApplyPressureEveryNCounts != -1) {
                    pressureCount++;
                    if (pressureCount >= ApplyPressureEveryNCounts) {
                        pressureCount = 0;
                        Berserk();
                    }
                }

                // Keeps the index inside 0 to 99 for triggeredEventHandler. After level 99 the
                // steps still raise needMoreZombies but fire no more events.
                if (needMoreZombies >= 0 && needMoreZombies < 100) {
                    TriggerEvent(ownedGame.triggeredEventHandler[needMoreZombies]);
                }

                // Writes the new difficulty level to the console on each step.
                Console.WriteLine(needMoreZombies);
            }
        }

        /// <summary>
        /// Scales the world bounds by passedWorldScale, allocates the occupancy grid at
        /// worldResolution squared and stores the sound bank. It has to run before any character is
        /// placed, since placement writes to spacingArray.
        /// </summary>
        public void Initialize( float passedWorldScale, int worldResolution, SoundBank soundBank )
        {
            //move the world bounds to fit the new ratio
            minXBound = (int)(minXBound * passedWorldScale);
            maxXBound = (int)(maxXBound * passedWorldScale);
            minZBound = (int)(minZBound * passedWorldScale);
            maxZBound = (int)(maxZBound * passedWorldScale);

            //copy these to the environment class
            spacingArray = new bool[worldResolution, worldResolution];
            sounds = soundBank;
            worldScale = passedWorldScale;

        }

        public void RandomScream() { }

        public int GetHordeThreshhold()
        {
            return hordeThreshold;
        }

        /// <summary>
        /// Reads the mask color under the position and reports solid for wall, residence, zombie
        /// spawn and police station pixels. GetColor returns black for points off the mask, and
        /// black is WALL_COLOR, so leaving the mask also reads as a collision.
        /// </summary>
        public bool WallCollision( Vector3 position )
        {
            if (Math.Abs(position.X) < 1.0f && Math.Abs(position.Z) < 1.0f) { }
            Color color = GetColor(position);

            if (color == WALL_COLOR || color == RESIDENCE_COLOR ||
                color == ZOMBIESPAWNPOINT_COLOR || color == POLICESTATION_COLOR)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scans every active barrier in allItems and reports a hit when the horizontal squared
        /// distance is below the barrier's rangeSquared; nothing is damaged.
        /// </summary>
        public bool BarrierCollision(Vector3 position) {

            foreach (Item item in allItems) {
                if (item.type == Item.invType.Barrier && item.active) {
                    if (this.DistanceToTargetSquared(position, item.position) < item.rangeSquared) {
                        return true;
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Only zombies are tested, and only against the repulsion fields of PCs registered in the
        /// zombie's current zone whose autopilotSetup has reached PC.PASSIVE_ITEM_SETUPTIME. The
        /// first field found in range blocks the zombie and loses hit points equal to the zombie's
        /// damage.
        /// </summary>
        public bool RepulsionFieldCollision(Character character) {
            if (character.type == Character.charType.Zombie) {
                foreach (PC player in zoneList[character.zone].allPCs) {
                    if (player.repulsionField && player.autopilotSetup >= PC.PASSIVE_ITEM_SETUPTIME) {
                        foreach (Item item in player.inventory) {
                            if (item != null && item.type == Item.invType.RepulsionField) {
                                // The radius squared is 255² = 65025 scaled by hitPoints /
                                // REPULSION_FIELD_STRENGTH, so the field shrinks as it is hit: at
                                // half strength the limit is 32512.5, a radius of about 180. The
                                // float cast keeps that ratio from being truncated to zero by
                                // integer division.
                                if (this.DistanceToTargetSquared(character.tempPosition, item.position) < ((255*255)*((float)item.hitPoints/Item.REPULSION_FIELD_STRENGTH))) {
                                    item.hitPoints -= character.damage;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool BarrierCollision(Character character) {
            if (barriersInLevel > 0) {
                // Searches the items of the zones in the current zone's adjacency list.
                // FinalizeNodes pairs each node-attached zone with itself, so such a zone's own
                // items are included through that self-entry.
                foreach (Zone zone in zoneList[character.zone].adjacency) {
                    foreach (Item item in zone.allItems) {
                        if (item.type == Item.invType.Barrier && item.active) {
                            if (this.DistanceToTargetSquared(character.tempPosition, item.position) < item.rangeSquared) {
                                // Characters moving in any mode other than Walk wear the barrier
                                // down by one hit point per contact, clamped at zero. Walkers are
                                // stopped without damaging it, and both cases report a collision.
                                if (character.movement != Character.movementMode.Walk) {
                                    item.hitPoints--;
                                    if (item.hitPoints < 0) {
                                        item.hitPoints = 0;
                                    }
                                }
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans all items rather than adjacent zones. The hit threshold adds the vehicle's
        /// sizeSquared to the barrier's rangeSquared: 16 + 9 gives a squared limit of 25, so
        /// contact within 5 units. Each contact subtracts CalculateDamage from the barrier, clamped
        /// at zero.
        /// </summary>
        public bool BarrierCollision(Vehicle vehicle) {
            foreach (Item item in allItems) {
                if (item.type == Item.invType.Barrier && item.active) {
                    if (this.DistanceToTargetSquared(vehicle.tempPosition, item.position) < (item.rangeSquared + vehicle.sizeSquared)) {
                        item.hitPoints -= vehicle.CalculateDamage();
                        if (item.hitPoints < 0) {
                            item.hitPoints = 0;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A roadblock is an axis-aligned rectangle around its position: ROADBLOCK_LENGTH along X
        /// and ROADBLOCK_WIDTH along Z when horizontalOrientation is set, the two swapped
        /// otherwise. Only zones in the current zone's adjacency list are searched, and only while
        /// roadBlocksInLevel is above zero.
        /// </summary>
        public bool RoadBlockCollision(Character character) {
            if (roadBlocksInLevel > 0) {
                foreach (Zone zone in zoneList[character.zone].adjacency) {
                    foreach (Item item in zone.allItems) {
                        if (item.type == Item.invType.RoadBlock && item.active) {

                            if (item.horizontalOrientation) {
                                if ((Math.Abs(item.position.X - character.tempPosition.X) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.Z - character.tempPosition.Z) < Item.ROADBLOCK_WIDTH))) {
                                    // Non-walking characters knock one hit point off the
                                    // roadblock, clamped at zero. Walking characters are turned
                                    // around through AboutFace instead, and either way the move is
                                    // reported as blocked.
                                    if (character.movement != Character.movementMode.Walk) {
                                        item.hitPoints--;
                                        if (item.hitPoints < 0) {
                                            item.hitPoints = 0;
                                        }
                                    }
                                    else {
                                        character.AboutFace();
                                    }
                                    return true;
                                }
                            }
                            else {
                                if ((Math.Abs(item.position.Z - character.tempPosition.Z) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.X - character.tempPosition.X) < Item.ROADBLOCK_WIDTH))) {
                                    if (character.movement != Character.movementMode.Walk) {
                                        item.hitPoints--;
                                        if (item.hitPoints < 0) {
                                            item.hitPoints = 0;
                                        }
                                    }
                                    else {
                                        character.AboutFace();
                                    }
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the same rectangles as the character version, but samples a square of integer
        /// offsets around the vehicle, (2 × size + 1)² points, which is 25 for a size of 2, and
        /// reports the first overlap.
        /// </summary>
        public bool RoadBlockCollision(Vehicle vehicle) {
            if (roadBlocksInLevel > 0) {
                foreach (Zone zone in zoneList[vehicle.zone].adjacency) {
                    foreach (Item item in zone.allItems) {
                        if (item.type == Item.invType.RoadBlock && item.active) {

                            if (item.horizontalOrientation) {
                                for (int x = -vehicle.size; x <= vehicle.size; x++) {
                                    for (int z = -vehicle.size; z <= vehicle.size; z++) {
                                        // x and z run symmetrically from -size to size, so adding
                                        // the offset instead of subtracting it covers the same
                                        // square of samples.
                                        if ((Math.Abs(item.position.X - vehicle.tempPosition.X + x) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.Z - vehicle.tempPosition.Z + z) < Item.ROADBLOCK_WIDTH))) {
                                            if (item.ammo < 0) {
                                                item.ammo = 0;
                                            }
                                            return true;
                                        }
                                    }
                                }
                            }
                            else {
                                for (int x = -vehicle.size; x <= vehicle.size; x++) {
                                    for (int z = -vehicle.size; z <= vehicle.size; z++) {
                                        if ((Math.Abs(item.position.Z - vehicle.tempPosition.Z + z) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.X - vehicle.tempPosition.X + x) < Item.ROADBLOCK_WIDTH))) {
                                            if (item.ammo < 0) {
                                                item.ammo = 0;
                                            }
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Position-only variant: scans allItems rather than nearby zones, and neither damages the
        /// roadblock nor turns anyone around.
        /// </summary>
        public bool RoadBlockCollision(Vector3 tempPosition) {
            if (roadBlocksInLevel > 0) {
                foreach (Item item in allItems) {
                    if (item.type == Item.invType.RoadBlock && item.active) {

                        if (item.horizontalOrientation) {
                            if ((Math.Abs(item.position.X - tempPosition.X) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.Z - tempPosition.Z) < Item.ROADBLOCK_WIDTH))) {
                                return true;
                            }
                        }
                        else {
                            if ((Math.Abs(item.position.Z - tempPosition.Z) < Item.ROADBLOCK_LENGTH && (Math.Abs(item.position.X - tempPosition.X) < Item.ROADBLOCK_WIDTH))) {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts only pixels whose three channels are distinct with green strictly largest, the
        /// colors CreateLandmarksFromMask types as Area, and rejects spots within a vehicle's
        /// sizeSquared. For example (30,200,40) passes, (200,30,40) fails because red beats green,
        /// and gray or off-mask black fails the equal-channel test.
        /// </summary>
        public bool FreeStartingZone(Vector3 position)
        {
            Color color = GetColor(position);

            if (color.B == color.G || color.G == color.R || color.R == color.B)
            {
                return false;
            }

            if (color.B > color.G || color.R > color.G)
            {
                return false;
            }

            foreach (Vehicle v in allVehicles)
            {
                if (this.DistanceToTargetSquared(position, v.position) <= v.sizeSquared)
                {
                    return false;
                }
            }

            return true;

        }
        /// <summary>
        /// Accepts gray zone pixels at once and three-distinct-channel zone pixels when no vehicle
        /// covers them. Wall and any color with exactly two equal channels, meaning every landmark
        /// color, are refused.
        /// </summary>
        public bool FreeZone( Vector3 position )
        {
            Color color = GetColor( position );

            // The wall test has to come first: black also has three equal channels and would
            // otherwise pass as a gray zone.
            if (color == WALL_COLOR)
            {
                return false;
            }
            // Gray pixels return before the vehicle loop, so vehicles parked on gray zones do not
            // block placement there.
            if (color.B == color.G && color.G == color.R)
            {
                return true;
            }
            if (color.B == color.G || color.B == color.R || color.G == color.R)
            {
                return false;
            }

            foreach (Vehicle v in allVehicles)
            {
                if (this.DistanceToTargetSquared(position, v.position) <= v.sizeSquared)
                {
                    return false;
                }
            }

            return true;

        }

        /// <summary>
        /// Removes the offsets, then scales X and Z into mask pixels, leaving Y as is. With xOffset
        /// -256 and maskRatio 0.5, world X 100 becomes (100 + 256) × 0.5 = 178.
        /// </summary>
        public Vector3 WorldToMask( Vector3 position )
        {
            position.X = position.X - xOffset;
            position.Z = position.Z - zOffset;

            position.X = position.X * maskRatio; //assume the center of the mask corresponds with the center of the world
            position.Z = position.Z * maskRatio; //so take off the offset, and apply a scale

            return position;
        }

        /// <summary>
        /// Exact inverse of WorldToMask: mask X 178 with maskRatio 0.5 and xOffset -256 returns to
        /// 178 / 0.5 - 256 = 100.
        /// </summary>
        public Vector3 MaskToWorld( Vector3 position )
        {

            position.X = position.X / maskRatio;
            position.Z = position.Z / maskRatio;

            position.X = position.X + xOffset;
            position.Z = position.Z + zOffset;

            return position;
        }

        /// <summary>
        /// Maps a world point to its mask pixel and returns that pixel's color. For example, with
        /// offsets -256, ratio 1 and width 512, world (10, 0, -3) becomes mask (266, 253) and index
        /// 253 × 512 + 266 = 129802.
        /// </summary>
        public Color GetColor( Vector3 position )
        {
            Vector3 maskPosition = WorldToMask(position);
            int pixelReference = (int)maskPosition.Z * maskWidth + (int)maskPosition.X;
            // Indices outside the array come back as black, which equals WALL_COLOR, so off-mask
            // points behave as walls for every caller.
            if (pixelReference >= colormask.Length || pixelReference < 0)
            {
                return Color.Black;
            }

            Color color = colormask[pixelReference];
            // Alpha is forced opaque so that comparisons with the color constants, which all use
            // 255, depend only on the mask's RGB values.
            color.A = 255;
            return color;
        }

        /// <summary>
        /// Returns the zone whose maskKey matches the pixel under the position. On a black or
        /// out-of-range pixel it gives null at once. On any other unmatched pixel it probes half a
        /// world unit to -X, +X, -Z and +Z in that order.
        /// </summary>
        public Zone GetNearestZone( Vector3 position ) {
            Vector3 maskPosition = WorldToMask( position );
            int pixelReference = (int)maskPosition.Z * maskWidth + (int)maskPosition.X;
            if (pixelReference >= colormask.Length || pixelReference < 0) {

                return null;
            }

            Color color = colormask[pixelReference];
            color.A = 255;
            // Black is tested before the key search, so this method never returns a zone keyed
            // black even if the scan created one.
            if (color == Color.Black) {
                return null;
            }

            foreach (Zone zone in zoneList) {
                if (color == zone.maskKey) {
                    return zone;
                }
            }

            // The first probe whose color is not wall, node or residence ends the search with
            // whatever GetZoneFromColor finds, null included; later directions are then not tried.
            // FinalizeLandmarks and FinalizeRespawnPoints dereference the result, so their objects
            // must sit on or beside a zone pixel.
            Vector3 tempOffset = position;
            tempOffset.X += -0.5f;
            Color tempColor = GetColor(tempOffset);
            if (tempColor != WALL_COLOR && tempColor != NODE_COLOR && tempColor != RESIDENCE_COLOR) {
                return GetZoneFromColor(tempColor);
            }

            tempOffset = position;
            tempOffset.X += 0.5f;
            tempColor = GetColor(tempOffset);
            if (tempColor != WALL_COLOR && tempColor != NODE_COLOR && tempColor != RESIDENCE_COLOR) {
                return GetZoneFromColor(tempColor);
            }

            tempOffset = position;
            tempOffset.Z += -0.5f;
            tempColor = GetColor(tempOffset);
            if (tempColor != WALL_COLOR && tempColor != NODE_COLOR && tempColor != RESIDENCE_COLOR) {
                return GetZoneFromColor(tempColor);
            }

            tempOffset = position;
            tempOffset.Z += 0.5f;
            tempColor = GetColor(tempOffset);
            if (tempColor != WALL_COLOR && tempColor != NODE_COLOR && tempColor != RESIDENCE_COLOR) {
                return GetZoneFromColor(tempColor);
            }

            return null;
        }

        /// <summary>
        /// Linear search of zoneList by exact maskKey; null when no zone has that color.
        /// </summary>
        public Zone GetZoneFromColor(Color color) {
            foreach (Zone zone in zoneList) {
                if (color == zone.maskKey) {
                    return zone;
                }
            }
            return null;
        }

        /// <summary>
        /// Retries random offsets of up to TARGET_SPREAD_RADIUS around the position until the pixel
        /// is not wall, node or residence. If every pixel in that square is one of those, the loop
        /// does not end.
        /// </summary>
        public Vector3 TargetSpread(Vector3 position)
        {
            // The loop starts from black, which is WALL_COLOR, so at least one draw is made. The
            // result's Y stays at zero because only X and Z are assigned.
            Vector3 returnPosition = Vector3.Zero;
            Color color = Color.Black;

            while ((color == WALL_COLOR) || (color == NODE_COLOR) || (color == RESIDENCE_COLOR))
            {
                returnPosition.X = position.X + Game1.r.Next(-TARGET_SPREAD_RADIUS, TARGET_SPREAD_RADIUS);
                returnPosition.Z = position.Z + Game1.r.Next(-TARGET_SPREAD_RADIUS, TARGET_SPREAD_RADIUS);
                color = GetColor(returnPosition);
            }

            return returnPosition;
        }

        /// <summary>
        /// Writes into an existing slot, so zoneList must already be allocated with room for index.
        /// </summary>
        public void CreateZone( int index, Color color, Zone.zoneType type )
        {
            zoneList[index] = new Zone();
            zoneList[index].index = index;
            zoneList[index].maskKey = color;
            zoneList[index].type = type;
        }

        /// <summary>
        /// Links a and b in both directions unless the link already exists in adjacency or is
        /// recorded in blockedAdjacency, so a blocked pair is never re-opened here. Called with a
        /// equal to b, it adds a single self-entry.
        /// </summary>
        public void CreateZoneAdjacency(Zone a, Zone b)
        {
            //only add it if it doesn't already exist
            bool alreadyExists = false;

            foreach (Zone zone in a.adjacency)
            {
                if (zone == b)
                {
                    alreadyExists = true;
                    break;
                }
            }

            foreach (Zone zone in a.blockedAdjacency)
            {
                if (zone == b)
                {
                    alreadyExists = true;
                    break;
                }
            }

            if (!alreadyExists)
            {
                a.adjacency.Add(b);
            }
            alreadyExists = false;

            foreach (Zone zone in b.adjacency)
            {
                if (zone == a)
                {
                    alreadyExists = true;
                }
            }

            foreach (Zone zone in b.blockedAdjacency)
            {
                if (zone == a)
                {
                    alreadyExists = true;
                }
            }
            if (!alreadyExists)
            {
                b.adjacency.Add(a);
            }

        }

        /// <summary>
        /// Entry point for loading a level. The zoneMask argument is only scanned, not stored, so
        /// colormask, maskWidth, maskRatio and the offsets must already describe the same mask
        /// before the call.
        /// </summary>
        public void CreateWholeLevelFromMask(Color[] zoneMask)
        {
            CreateLandmarksFromMask(zoneMask);
            doneLoading = true;
        }

        /// <summary>
        /// For each node: finds the zones around it, registers the node in each, links every pair
        /// of those zones and numbers the node by its list position. Then it builds the all-pairs
        /// next-hop table. A node touching zones A and B gives A the adjacency entries A and B, and
        /// gives B the entries B and A.
        /// </summary>
        public void FinalizeNodes(List<Node> tempNodeList) {
            nodeList = new Node[tempNodeList.Count];

            for (int i = 0; i < nodeList.Length; i++) {
                // Counts how many attachedZones slots have been filled so far for the current
                // node.
                int j = 0;
                List<Zone> attachedZones = FindAttachedZones(tempNodeList[i].position);
                tempNodeList[i].attachedZones = new Zone[attachedZones.Count];
                foreach (Zone zone in attachedZones) {

                    zone.nodes.Add(tempNodeList[i]);
                    tempNodeList[i].attachedZones[j] = zone;
                    // Pairing each zone with every zone in the same list, itself included, is what
                    // gives each node-attached zone a self-entry in adjacency.
                    foreach (Zone testZone in attachedZones) {
                        CreateZoneAdjacency(zone, testZone); //CONNECT THEM TOGETHER
                    }
                    j++;
                }
                tempNodeList[i].radius = Node.DEFAULT_RADIUS;
                // The index has to equal the node's position in nodeList, because
                // ProcessPathBetween uses NextNode.index to address nodeList and the table.
                tempNodeList[i].index = i;
                nodeList[i] = tempNodeList[i];
            }

            // Generate the list of next nodes
            nextNodeList = PathfindAllNodes(nodeList);
        }

        /// <summary>
        /// Gernerate the list of nodes to get from every node to
        /// every other node efficiently
        /// </summary>
        /// <returns></returns>
        public static NextNodeInfo[,] PathfindAllNodes(Node[] nodeList) {
            // All-pairs shortest paths over node-to-node links: nodes that share any attached zone
            // are joined by their straight-line distance. The triple loop costs numNodes³ steps,
            // for example 8 million for 200 nodes, and the table holds numNodes² cells.
            int numNodes = nodeList.Length;
            NextNodeInfo[,] paths =
                new NextNodeInfo[numNodes, numNodes];
            // Start with the straight paths
            for (int i = 0; i < numNodes; i++) {
                for (int j = 0; j < numNodes; j++) {
                    Node node1 = nodeList[i];
                    Node node2 = nodeList[j];
                    // A node to itself has distance zero and no next node. ProcessPathBetween
                    // later turns that null into the node itself.
                    if (node1 == node2) {
                        paths[i, j] = new NextNodeInfo(0, null);
                    } else if (node1.attachedZones.Any(zone => node2.attachedZones.Contains(zone))) {
                        // Straight-line length between the two positions. Nodes at (0,0,0) and
                        // (3,0,4) that share a zone get 5.
                        paths[i, j] = new NextNodeInfo((node1.position - node2.position).Length(), null);
                    } else {
                        // Nodes with no shared zone start unreachable. Infinity plus any distance
                        // stays infinity, so such pairs only gain a path through relaxation.
                        paths[i, j] = new NextNodeInfo(double.PositiveInfinity, null);
                    }
                }
            }

            // Try to find shortcuts
            for (int mid = 0; mid < numNodes; mid++) {
                // The intermediate node has to be the outermost loop, so that each pass may route
                // through every node tried so far. With A–B at 5 and B–C at 6 and no shared zone
                // between A and C, the pass for B sets A→C to (11, B).
                for (int i = 0; i < numNodes; i++) {
                    for (int j = 0; j < numNodes; j++) {
                        double overallDistance =
                            paths[i, mid].Distance + paths[mid, j].Distance;
                        // Strict less-than keeps the first route found when two routes tie.
                        if (overallDistance < paths[i, j].Distance) {
                            paths[i, j] = new NextNodeInfo(overallDistance, nodeList[mid]);
                        }
                    }
                }
            }

            // Recursively figure out the paths if they run multiple
            // nodes deep
            for (int i = 0; i < numNodes; i++) {
                for (int j = 0; j < numNodes; j++) {
                    // Rewrites every cell's NextNode from "some node on the path" into "the first
                    // node to walk to".
                    ProcessPathBetween(nodeList, paths, i, j);
                }
            }

            return paths;
        }

        /// <summary>
        /// Returns the index of the first hop from i toward j, or -1 when j is unreachable, and
        /// rewrites paths[i, j] to hold that hop. For A→C routed through B, it resolves A→B to B
        /// and B→C to C, then stores B as A→C's next node.
        /// </summary>
        private static int ProcessPathBetween(Node[] nodeList, NextNodeInfo[,] paths,
            int i, int j) {
            if (paths[i, j].Distance == double.PositiveInfinity) return -1;
            // A null NextNode marks a direct link, or the diagonal, so the first hop is j itself.
            if (paths[i, j].NextNode == null) {
                // No intermediate, it's just the adjacent node
                paths[i, j].NextNode = nodeList[j];
                return j;
            }
            // A NextNode other than j names an intermediate. The i→mid half supplies the first
            // hop, and the mid→j half is resolved so that its cell is ready too.
            if (paths[i, j].NextNode.index != j) {
                int mid = paths[i, j].NextNode.index;
                int next1 = ProcessPathBetween(nodeList, paths, i, mid);
                ProcessPathBetween(nodeList, paths, mid, j);
                paths[i, j].NextNode = nodeList[next1];
                return next1;
            }
            // A cell already pointing at j needs no work, and neither does a cell already
            // resolved, so repeated calls return the same hop.
            return paths[i, j].NextNode.index;
        }

        /// <summary>
        /// Collects the distinct zones found at the nine unit offsets around a node, skipping walls
        /// and landmark colors.
        /// </summary>
        public List<Zone> FindAttachedZones( Vector3 position ) {
            List<Zone> tempZoneList = new List<Zone>();
            Zone zoneNearNode = null; //Don't add zones if we've already got the zone in question
            Vector3 tempPosition = position;

            Color color;
            bool foundAZone = false;
            // Offsets run -1, 0 and 1 on both axes. tempPosition is reset after each probe so the
            // offsets do not add up.
            for (int x = -1; x <= 1; x++) {
                for (int z = -1; z <= 1; z++) {
                    tempPosition.X += x;
                    tempPosition.Z += z;
                    color = GetColor( tempPosition );
                    if (color != WALL_COLOR) {
                        foundAZone = false;
                        // Marks pixels with exactly two equal channels, the landmark colors, as
                        // already found so they are not added. Gray and three-distinct-channel
                        // pixels go on to the zone lookup.
                        if (color.B != color.G || color.G != color.R) {

                            if (color.B == color.G || color.B == color.R || color.G == color.R) {
                                foundAZone = true;
                            }
                        }
                        foreach (Zone checkZone in zoneList) {
                            if (color == checkZone.maskKey) {
                                zoneNearNode = checkZone;
                                break;
                            }
                        }
                        // Skips zones that are already in the list, so a node surrounded by one
                        // zone yields a single entry.
                        foreach (Zone checkZone in tempZoneList) {
                            if (checkZone == zoneNearNode) {
                                foundAZone = true;
                                break;
                            }
                        }
                        if (!foundAZone) {
                            tempZoneList.Add( zoneNearNode );
                        }
                    }

                    tempPosition = position;
                }
            }
            return tempZoneList;
        }

        public void SetLevelLight( WorldLight l ) {
            levelLight = l;
        }

        /// <summary>
        /// Classifies each pixel of the mask. Gray pixels become DeadEvac zones. Pixels with three
        /// distinct channels become Street, Area or Deadend zones. Exact landmark colors create
        /// buildings, nodes, spawn points, characters, vehicles or respawn points at that pixel's
        /// world position. Zones get their index later, in order of first appearance while scanning
        /// from index 0.
        /// </summary>
        public void CreateLandmarksFromMask( Color[] colormask )
        {

            Color tempColor = Color.Wheat;
            Vector3 tempPosition = Vector3.Zero;
            int residenceCount = 0;
            List<Node> tempNodeList = new List<Node>();
            List<Zone> tempZoneList = new List<Zone>();
            List<Vector3> tempRespawnList = new List<Vector3>();

            for (int i = 0; i < colormask.Length; i++)
            {
                // This parameter hides the colormask field, so the loop reads the array passed in.
                tempColor = colormask[i];
                //if zone
                if (tempColor.B == tempColor.G && tempColor.G == tempColor.R)
                {
                    // One zone per distinct color. Black wall pixels also have equal channels, so
                    // a mask containing walls yields a DeadEvac zone keyed Color.Black as well.
                    bool alreadyExists = false;
                    foreach(Zone testZone in tempZoneList)
                    {     
                        if(tempColor == testZone.maskKey)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (!alreadyExists)
                    {
                        Zone zone = new Zone();
                        zone.maskKey = tempColor;
                        zone.type = Zone.zoneType.DeadEvac;
                        tempZoneList.Add(zone);
                    }
                }
                else if (tempColor.B != tempColor.G && tempColor.B != tempColor.R && tempColor.G != tempColor.R)
                {
                    bool alreadyExists = false;
                    foreach(Zone testZone in tempZoneList)
                    {     
                        if(tempColor == testZone.maskKey)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (!alreadyExists)
                    {
                        Zone zone = new Zone();
                        zone.maskKey = tempColor;
                        // With three distinct channels the largest one decides the type:
                        // (200,50,10) is a Street, (10,200,50) an Area, and (10,50,200) falls
                        // through to Deadend.
                        if (tempColor.R > tempColor.G && tempColor.R > tempColor.B)
                        {
                            zone.type = Zone.zoneType.Street;
                        }
                        else if (tempColor.G > tempColor.R && tempColor.G > tempColor.B)
                        {
                            zone.type = Zone.zoneType.Area;
                        }
                        else
                        {
                            zone.type = Zone.zoneType.Deadend;
                        }
                        tempZoneList.Add(zone);
                    }
                }
                //if zombie start point
                else if (tempColor == ZOMBIESPAWNPOINT_COLOR)
                {
                    // Zombie spawn buildings go into both allBuildings and allZombieSpawnPoints;
                    // the tank, ravager and bomb spawners pick from the second list.
                    ZombieSpawnPoint zsp = new ZombieSpawnPoint();
                    zsp.type = Building.buildingType.Zombie;
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld( tempPosition );
                    zsp.entrance = tempPosition;
                    allBuildings.Add( zsp );
                    allZombieSpawnPoints.Add( zsp );

                }
                //if node
                else if (tempColor == NODE_COLOR)
                {

                    // Node positions come straight from the pixel. Radius, index and zones are
                    // filled in later by FinalizeNodes.
                    Node tNode = new Node();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld( tempPosition );
                    tNode.position = tempPosition;
                    tempNodeList.Add(tNode);
                }
                //if police start point
                else if (tempColor == POLICESTATION_COLOR)
                {
                    PoliceStation psb = new PoliceStation();
                    psb.type = Building.buildingType.Police;
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld( tempPosition );
                    psb.entrance = tempPosition;
                    // Population is copied at creation, so the value set before the scan applies
                    // to every police station in the level.
                    psb.policePopulation = policeStationPopulation;
                    allBuildings.Add( psb );
                }
                //if residence
                else if (tempColor == RESIDENCE_COLOR)
                {
                    residenceCount++;
                    Residence rsb = new Residence();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    rsb.entrance = tempPosition;
                    allBuildings.Add(rsb);
                    // Population is copied in the same way for each residence.
                    rsb.civilianPopulation = residencePopulation;
                }

                else if (tempColor == ARMORY_COLOR) {
                    // Each item spawn color only records a position and a type here.
                    // FinalizeLandmarks initializes the spawn point and gives it an indicator.
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.Armory;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == HARDWARE_STORE_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.HardwareStore;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == BULLHORN_ONLY_HARDWARE_STORE_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.BullhornOnly;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == ROADBLOCK_ONLY_HARDWARE_STORE_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.RoadblockOnly;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == PHYSICS_LAB_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.Physics;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == GENETICS_LAB_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.Genetics;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == POLICE_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.Police;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == BUTCHER_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.Butcher;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == NSA_BUILDING_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.NSA;
                    allItemSpawnPoints.Add(spawnPoint);
                }
                else if (tempColor == UPGRADECENTER_COLOR) {
                    ItemSpawnPoint spawnPoint = new ItemSpawnPoint();
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    spawnPoint.position = tempPosition;
                    spawnPoint.type = ItemSpawnPoint.SpawnPointType.UpgradeCenter;
                    allItemSpawnPoints.Add(spawnPoint);
                }

                //create character
                else if (tempColor == PC0_COLOR)
                {
                    // The PC gets its models, pixel position, anchor point and indicator from
                    // itemSet. Position, tempPosition and anchorPoint all start at the pixel. It
                    // goes into its fixed allPCs slot and into allCharacters; zones are assigned
                    // in FinalizeLandmarks.
                    PC tempPC = new PC();
                    tempPC.model = itemSet.P0_alive;
                    tempPC.dyingModel = itemSet.P0_dead;
                    tempPC.Initialize(0, ownedGame);
                    tempPC.model = itemSet.P0_alive;
                    tempPC.dyingModel = itemSet.P0_dead;
                    tempPC.position = GetPositionFromColorValue(i);
                    tempPC.position = MaskToWorld(tempPC.position);
                    tempPC.tempPosition = tempPC.position;
                    tempPC.anchorPoint = tempPC.position;
                    tempPC.PCnumber = 0;
                    tempPC.indicator = itemSet.pc0Indicator;
                    allPCs[0] = tempPC;
                    allCharacters.Add( tempPC );
                }
                else if (tempColor == PC1_COLOR)
                {
                    PC tempPC = new PC();
                    tempPC.model = itemSet.P1_alive;
                    tempPC.dyingModel = itemSet.P1_dead;
                    tempPC.Initialize(1, ownedGame);
                    tempPC.position = GetPositionFromColorValue(i);
                    tempPC.position = MaskToWorld(tempPC.position);
                    tempPC.tempPosition = tempPC.position;
                    tempPC.anchorPoint = tempPC.position;
                    tempPC.PCnumber = 1;
                    tempPC.indicator = itemSet.pc1Indicator;
                    allPCs[1] = tempPC;
                    allCharacters.Add( tempPC );
                }
                else if (tempColor == PC2_COLOR)
                {
                    PC tempPC = new PC();
                    tempPC.model = itemSet.P2_alive;
                    tempPC.dyingModel = itemSet.P2_dead;
                    tempPC.Initialize(2, ownedGame);
                    tempPC.position = GetPositionFromColorValue(i);
                    tempPC.position = MaskToWorld(tempPC.position);
                    tempPC.tempPosition = tempPC.position;
                    tempPC.anchorPoint = tempPC.position;
                    tempPC.PCnumber = 2;
                    tempPC.indicator = itemSet.pc2Indicator;
                    allPCs[2] = tempPC;
                    allCharacters.Add(tempPC);
                }
                else if (tempColor == PC3_COLOR)
                {
                    PC tempPC = new PC();
                    tempPC.model = itemSet.P3_alive;
                    tempPC.dyingModel = itemSet.P3_dead;
                    tempPC.Initialize(3, ownedGame);
                    tempPC.position = GetPositionFromColorValue(i);
                    tempPC.position = MaskToWorld(tempPC.position);
                    tempPC.tempPosition = tempPC.position;
                    tempPC.anchorPoint = tempPC.position;
                    tempPC.PCnumber = 3;
                    tempPC.indicator = itemSet.pc3Indicator;
                    allPCs[3] = tempPC;
                    allCharacters.Add(tempPC);
                }
                else if( tempColor == BULLDOZER_COLOR) {
                    // doneLoading is still false during the scan, so these vehicles are only added
                    // to allVehicles; FinalizeLandmarks gives them their zones.
                    CreateVehicle( Vehicle.VehicleType.BullDozer, MaskToWorld( GetPositionFromColorValue(i) ));
                }
                else if( tempColor == MEATRUCK_COLOR) {
                    CreateVehicle( Vehicle.VehicleType.MeatTruck, MaskToWorld( GetPositionFromColorValue(i) ));
                }
                else if( tempColor == AMBULANCE_COLOR) {
                    CreateVehicle( Vehicle.VehicleType.Ambulance, MaskToWorld( GetPositionFromColorValue(i) ));
                }
                else if( tempColor == ICECREAMTRUCK_COLOR) {
                    CreateVehicle( Vehicle.VehicleType.IceCreamTruck, MaskToWorld( GetPositionFromColorValue(i) ));
                }
                else if( tempColor == POLICECAR_COLOR) {
                    CreateVehicle( Vehicle.VehicleType.PoliceCar, MaskToWorld( GetPositionFromColorValue(i) ));
                }
                else if( tempColor == SCHOOLBUS_COLOR) {
                    CreateVehicle( Vehicle.VehicleType.SchoolBus, MaskToWorld( GetPositionFromColorValue(i) ));
                }

                else if (tempColor == PLAYER_RESPAWN_COLOR) {
                    // Respawn positions are held in a local list until the zones exist.
                    tempPosition = GetPositionFromColorValue( i );
                    tempPosition = MaskToWorld( tempPosition );
                    tempRespawnList.Add( tempPosition );
                }

                else if (tempColor == ZOMBIE_START_COLOR)
                {
                    // Zombies go through InsertIntoZombieList to keep height order, while the
                    // police below go straight into allPolice without that ordering.
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    Zombie zomb = new Zombie();
                    zomb.Initialize(1, ownedGame);
                    zomb.position = tempPosition;
                    zomb.tempPosition = tempPosition;
                    InsertIntoZombieList(zomb);
                    allCharacters.Add(zomb);
                }
                else if (tempColor == POLICE_OFFICER_START_COLOR)
                {
                    tempPosition = GetPositionFromColorValue(i);
                    tempPosition = MaskToWorld(tempPosition);
                    Police police = new Police();
                    police.Initialize(1, ownedGame);
                    police.position = tempPosition;
                    police.tempPosition = tempPosition;
                    allPolice.Add(police);
                    allCharacters.Add(police);
                }
            }
            // FinalizeZones has to come first: the respawn, node and landmark steps all look zones
            // up in zoneList, and FinalizeNodes fills zone adjacency that the landmark step's
            // callers later rely on.
            FinalizeZones(tempZoneList);
            FinalizeRespawnPoints(tempRespawnList);
            FinalizeNodes(tempNodeList);
            FinalizeLandmarks();
        }

        /// <summary>
        /// Attaches each respawn point to its nearest zone when that zone is DeadEvac, storing it
        /// as the zone's spawnPoint and creating an EvacZone indicator. Points near other zone
        /// types are dropped. With several points in one zone the last one stays as spawnPoint, but
        /// every one of them adds an indicator.
        /// </summary>
        public void FinalizeRespawnPoints(List<Vector3> respawnPoints)
        {
            foreach (Vector3 point in respawnPoints)
            {
                // GetNearestZone returns null off the mask or away from zone pixels, and the next
                // line dereferences it, so each respawn pixel has to touch a zone.
                Zone tempZone = GetNearestZone(point);
                if (tempZone.type == Zone.zoneType.DeadEvac) {
                    tempZone.spawnPoint = point;
                    Indicator evacIndicator = new Indicator( Indicator.IndicatorType.EvacZone, itemSet, point );
                    tempZone.indicator = evacIndicator;
                    allIndicators.Add( evacIndicator );
                }
            }
        }

        /// <summary>
        /// Second pass over the scanned objects once the zones exist. It initializes buildings and
        /// spawn points, gives them indicators, and registers every character and vehicle in the
        /// zone nearest its position.
        /// </summary>
        public void FinalizeLandmarks() {

            foreach (Building building in allBuildings) {

                building.Initialize( this );

                Indicator indie = null;

                // Building types other than these three leave indie null; that null is still
                // stored on the building and added to allIndicators.
                switch (building.type) {
                    case Building.buildingType.Police:
                        indie = new Indicator( Indicator.IndicatorType.PoliceStation, itemSet, building.entrance );
                        break;
                    case Building.buildingType.Residence:
                        indie = new Indicator( Indicator.IndicatorType.Building, itemSet, building.entrance ); 
                        break;
                    case Building.buildingType.Zombie:
                        indie = new Indicator( Indicator.IndicatorType.ZombieLab, itemSet, building.entrance ); 
                        break;
                }

                building.indicator = indie;
                allIndicators.Add( indie );
            }

            // Characters were created without zones during the scan. Here each gets the zone
            // nearest its position and is added to that zone's lists.
            foreach (Character character in allCharacters) {
                character.zone = GetNearestZone( character.position ).index;
                AddCharacterToZone( character, character.zone );
            }

            foreach (ItemSpawnPoint spawnPoint in allItemSpawnPoints) {
                spawnPoint.Initialize( this );

                Indicator itemSpawnIndicator = new Indicator( Indicator.IndicatorType.ItemSpawn, itemSet, spawnPoint.position );
                spawnPoint.indicator = itemSpawnIndicator;
                allIndicators.Add( itemSpawnIndicator );

            }

            // Vehicles skipped zone registration while doneLoading was false, so they are placed
            // in their zones here.
            foreach (Vehicle vehicle in allVehicles) {
                vehicle.zone = GetNearestZone( vehicle.position ).index;
                zoneList[vehicle.zone].allVehicles.Add( vehicle );
            }


        }

        /// <summary>
        /// Copies the scanned zones into the array and numbers each by its position, the invariant
        /// every stored zone index depends on.
        /// </summary>
        public void FinalizeZones( List<Zone> tempZoneList )
        {
            zoneList = new Zone[tempZoneList.Count];
            for (int i = 0; i < zoneList.Length; i++ )
            {
                tempZoneList[i].index = i;
                zoneList[i] = tempZoneList[i];
            }
        }

        /// <summary>
        /// Adds a zombie spawner at an arbitrary position after load, with a starting level, a
        /// countdown starting at rateOfIncrease and a release mode. Its entrance is assigned before
        /// Initialize runs and its counters after. It is added to allBuildings only, not to
        /// allZombieSpawnPoints.
        /// </summary>
        public void CreateIndependantZombieSpawnPoint( Vector3 passedPosition, int startingLevel, int rateOfIncrease, bool randomRelease)
        {
            IndepandantZombieSpawnPoint ZSP = new IndepandantZombieSpawnPoint();
            ZSP.entrance = passedPosition;
            ZSP.Initialize( this );
            ZSP.needMoreZombies = startingLevel;
            ZSP.rateOfIncrease = rateOfIncrease;
            ZSP.timer = rateOfIncrease;
            ZSP.randomRelease = randomRelease;
            allBuildings.Add( ZSP );
        }

        /// <summary>
        /// Inverse of the row-major pixel index, returning mask coordinates that callers pass
        /// through MaskToWorld. With maskWidth 512, point 129802 gives Z 253 and X 129802 - 512 ×
        /// 253 = 266.
        /// </summary>
        public Vector3 GetPositionFromColorValue( int point )
        {
            Vector3 returnValue = Vector3.Zero;
            // Integer division happens before the value is stored as a float, so Z is a whole row
            // number. A maskWidth of zero would throw DivideByZeroException.
            returnValue.Z = point / maskWidth;
            returnValue.X = point - ( maskWidth * returnValue.Z );

            return returnValue;
        }

        /// <summary>
        /// Puts the character in its zone's list for its type and in the zone's allCharacters. A
        /// type that no case covers is added to neither.
        /// </summary>
        public void AddCharacterToZone( Character character, int zone)
        {
            switch (character.type) {
                case Character.charType.Civilian:
                    zoneList[zone].allCivilians.Add((Civilian)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
                case Character.charType.PC:
                    zoneList[zone].allPCs.Add((PC)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
                case Character.charType.Police:
                    zoneList[zone].allPolice.Add((Police)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
                case Character.charType.Vigilante:
                    zoneList[zone].allVigilantes.Add((Vigilante)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
                case Character.charType.Marine:
                    zoneList[zone].allMarines.Add((Marine)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
                case Character.charType.Zombie:
                    zoneList[zone].allZombies.Add((Zombie)character);
                    zoneList[zone].allCharacters.Add( character );
                    break;
            }

        }

        /// <summary>
        /// Moves a character to the zone matching the exact color under its position. On wall,
        /// landmark or other unmatched colors its zone stays as it is. Its pathfinding target is
        /// cleared in every case, so it replans after any call.
        /// </summary>
        public void SwitchZones( Character character )
        {
            int newZone = -1;

            // Uses position rather than tempPosition, so the zone follows the committed location.
            Color curColor = GetColor( character.position );
            foreach (Zone zone in zoneList)
            {
                if (zone.maskKey == curColor)
                {
                    newZone = zone.index;
                    break;
                }
            }

            if (newZone != -1)
            {
                // Adds to the new zone before removing from the old one, locking each list
                // separately. If the color maps to the zone the character already has, Add appends
                // and Remove takes out the first, original entry, leaving one copy.
                lock (zoneList[newZone].allCharacters) {
                    zoneList[newZone].allCharacters.Add(character);
                }
                lock (zoneList[character.zone].allCharacters) {
                    zoneList[character.zone].allCharacters.Remove(character);
                }

                switch (character.type) {
                    case Character.charType.Civilian:
                        lock (zoneList[newZone].allCivilians) {
                            zoneList[newZone].allCivilians.Add((Civilian)character);
                        }
                        lock (zoneList[character.zone].allCivilians) {
                            zoneList[character.zone].allCivilians.Remove((Civilian)character);
                        }
                        break;
                    case Character.charType.PC:
                        lock (zoneList[newZone].allPCs) {
                            zoneList[newZone].allPCs.Add((PC)character);
                        }
                        lock (zoneList[character.zone].allPCs) {
                            zoneList[character.zone].allPCs.Remove((PC)character);
                        }
                        break;
                    case Character.charType.Police:
                        lock (zoneList[newZone].allPolice) {
                            zoneList[newZone].allPolice.Add((Police)character);
                        }
                        lock (zoneList[character.zone].allPolice) {
                            zoneList[character.zone].allPolice.Remove((Police)character);
                        }
                        break;
                    case Character.charType.Vigilante:
                        lock (zoneList[newZone].allVigilantes) {
                            zoneList[newZone].allVigilantes.Add((Vigilante)character);
                        }
                        lock (zoneList[character.zone].allVigilantes) {
                            zoneList[character.zone].allVigilantes.Remove((Vigilante)character);
                        }
                        break;
                    case Character.charType.Marine:
                        lock (zoneList[newZone].allMarines) {
                            zoneList[newZone].allMarines.Add((Marine)character);
                        }
                        lock (zoneList[character.zone].allMarines) {
                            zoneList[character.zone].allMarines.Remove((Marine)character);
                        }
                        break;
                    case Character.charType.Zombie:
                        lock (zoneList[newZone].allZombies) {
                            zoneList[newZone].allZombies.Add((Zombie)character);
                        }
                        lock (zoneList[character.zone].allZombies) {
                            zoneList[character.zone].allZombies.Remove((Zombie)character);
                        }
                        break;
                }

                // Updated last, because the removals above read the old zone from character.zone.
                character.zone = newZone;
            }

            character.targetNode = null;
            character.walkToNode = null;
            character.pathfindingState = Character.PathfindingStates.None;

        }

        /// <summary>
        /// Same exact-color zone move for vehicles, without locks and without any pathfinding
        /// reset; on an unmatched color the vehicle keeps its zone.
        /// </summary>
        public void SwitchZones( Vehicle vehicle )
        {
            int newZone = -1;

            Color curColor = GetColor( vehicle.position );
            foreach (Zone zone in zoneList)
            {
                if (zone.maskKey == curColor)
                {
                    newZone = zone.index;
                    break;
                }
            }

            if (newZone != -1)
            {
                zoneList[newZone].allVehicles.Add( vehicle );
                zoneList[vehicle.zone].allVehicles.Remove( vehicle );
                vehicle.zone = newZone;
            }
        }

        /// <summary>
        /// Squared distance on the ground plane. Y is subtracted but not summed, so (0,5,0) to
        /// (3,9,4) gives 9 + 16 = 25.
        /// </summary>
        public virtual double DistanceToTargetSquared( Vector3 position, Vector3 target )
        {
            Vector3 direction;
            {
                direction = new Vector3();
                direction.X = target.X - position.X;
                direction.Y = target.Y - position.Y;
                direction.Z = target.Z - position.Z;

            }

            double distanceSquared = direction.X * direction.X + direction.Z * direction.Z;

            return distanceSquared;
        }
        /// <summary>
        /// Leaves a corpse where the character was, then builds a zombie that copies state from it
        /// through SetToFormer and registers it in the height-ordered zombie list, allCharacters
        /// and the zone's lists. The zone is copied before Initialize and SetToFormer run.
        /// </summary>
        public void CharacterToZombie( Character character )
        {
            // CharacterToCorpse also frees the character's spacingArray cell.
            CharacterToCorpse( character );

            Zombie zomb = new Zombie();
            zomb.zone = character.zone;
            zomb.Initialize( 0, ownedGame );
            zomb.SetToFormer( character, ownedGame );
            InsertIntoZombieList( zomb );
            allCharacters.Add( zomb );
            lock (zoneList[zomb.zone].allCharacters) {
                zoneList[zomb.zone].allCharacters.Add(zomb);
            }
            lock (zoneList[zomb.zone].allZombies) {
                zoneList[zomb.zone].allZombies.Add(zomb);
            }
        }
        /// <summary>
        /// Builds a civilian from an existing character in the same zone and registers it in the
        /// height-ordered civilian list, allCharacters and the zone lists.
        /// </summary>
        public void CharacterToCivilian( Character character )
        {
            Civilian civ = new Civilian();
            civ.zone = character.zone;
            civ.Initialize( 0, ownedGame );
            civ.SetToFormer( character, ownedGame );
            civ.awareness = Character.awarenessLevel.Escape; //This is because we want CC's in position to start attacking as soon as they are created
            InsertIntoCivilianList( civ );
            allCharacters.Add( civ );
            zoneList[civ.zone].allCharacters.Add( civ );
            zoneList[civ.zone].allCivilians.Add( civ );
        }
        /// <summary>
        /// Same conversion for vigilantes, appended to allVigilantes directly rather than through
        /// InsertIntoVigilanteList, so that list's height order is not kept here.
        /// </summary>
        public void CharacterToVigilante( Character character)
        {
            Vigilante vigi = new Vigilante();
            vigi.zone = character.zone;
            vigi.Initialize( 0, ownedGame );
            vigi.SetToFormer( character, ownedGame );
            allVigilantes.Add( vigi );
            allCharacters.Add( vigi );
            zoneList[vigi.zone].allCharacters.Add( vigi );
            zoneList[vigi.zone].allVigilantes.Add( vigi );
        }
        /// <summary>
        /// Keeps allCorpses sorted by ascending heightOffset and thins out near-duplicates. A new
        /// corpse is compared with one neighbour and inserted only if that neighbour sits more than
        /// 0.001 higher or lies more than 6 units away (squared distance 36). A corpse 4 units from
        /// its neighbour (16 ≤ 36) that is not higher by that margin is discarded.
        /// </summary>
        public void InsertIntoCorpseList( Corpse c )
        {
            lock (allCorpses) {
                // Index of the first corpse at least as high as the new one, or -1 when every
                // corpse is lower.
                int index = allCorpses.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                //Need this because of weird combat glitch
                if (allCorpses.Count == 0)
                    allCorpses.Add(c);

                // The neighbour compared is the entry just before that index. With index -1 or 0
                // it falls back to the first entry.
                int previousChar = index - 1;
                if (previousChar < 0 && allCorpses.Count > 0)
                    previousChar = 0;

                // On an empty list the corpse was just appended and the fallback compares it with
                // itself: difference 0 and distance 0 fail both tests, so it is stored exactly
                // once.
                Corpse compareChar = allCorpses[previousChar];
                if (compareChar.heightOffset - c.heightOffset > 0.001 || DistanceToTargetSquared( compareChar.position, c.position ) > 36.0) {
                    if (index < 0)
                        index = allCorpses.Count;

                    // Above 2000 entries the front entry, the lowest corpse, is dropped, and the
                    // insertion index moves back by one to stay on the same neighbour.
                    if (allCorpses.Count > 2000) { //SPEED TWEAK - This gave a pretty sweet speed boost too
                        allCorpses.RemoveAt(0);
                        if (index > 0)
                            index--;
                    }

                    allCorpses.Insert(index, c);
                }
            }
        }
        /// <summary>
        /// Frees the character's grid cell, then creates a corpse in the same zone from the
        /// character's state and files it through InsertIntoCorpseList, which may discard it.
        /// </summary>
        public void CharacterToCorpse( Character character )
        {
            SetSpaceAsEmpty( character );
            Corpse corpse = new Corpse();
            corpse.zone = character.zone;
            corpse.SetToFormer( character, ownedGame );
            InsertIntoCorpseList( corpse );
        }

        /// <summary>
        /// Returns the first node of the character's current zone that lies within
        /// NODE_SEARCH_RADIUS by the character's own distance test, in the zone's node order, or
        /// null when none does.
        /// </summary>
        public Node NearZone(Character character)
        {
            Node returnNode = null;
            foreach (Node node in zoneList[character.zone].nodes)
            {
                if (character.DistanceToTargetSquared(node.position) < NODE_SEARCH_RADIUS)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Places an item pickup at a random free spot. It goes into suppliesForPickup and the
        /// allItems list of its zone.
        /// </summary>
        public void SupplyDrop() {

            Item item = new Item();
            item.SetToItemPickup( itemSet );
            // Retries until FreeZone accepts the spot. FreeZone only passes colors that are zone
            // keys, so GetNearestZone below finds an exact match.
            do {
                item.position.X = Game1.r.Next( xOffset, -xOffset );
                item.position.Z = Game1.r.Next( zOffset, -zOffset );
            } while (!FreeZone( item.position ));
            suppliesForPickup.Add( item );

            Zone zone = GetNearestZone( item.position );
            item.zone = zone.index;
            zone.allItems.Add( item );
        }

        /// <summary>
        /// Removes each listed item from the level: adjusts the deployed-object counters, plays the
        /// matching cue, stops its running sounds, releases a pickup from its spawn point and
        /// clears it from its zone, from allItems and from any inventory slot.
        /// </summary>
        public void ClearItems( List<Item> markForDelete ) {

            foreach (Item item in markForDelete) {
                // Counters only change for items that were deployed. The turret's empty cue plays
                // only when its ammo is exactly zero.
                if (item.type == Item.invType.LightTurret && item.deployed) {
                    if (item.ammo == 0) { //on empty and cooldown
                        Cue emptyCue = sounds.GetCue( "minigun_empty" );
                        emptyCue.Play();
                    }
                    turretsInLevel--;
                }
                else if (item.type == Item.invType.PileOfMeat && item.deployed) {
                    pilesOfMeatInLevel--;
                }
                else if (item.type == Item.invType.Barrier && item.deployed) {
                    barriersInLevel--;
                    Cue fallCue = sounds.GetCue( "barrier_fall" );
                    fallCue.Play();
                }
                else if (item.type == Item.invType.RoadBlock && item.deployed) {
                    // The roadblock's fall cue only plays when its ammo equals 5. The counter
                    // drops either way.
                    if (item.ammo == 5) {
                        Cue fallCue = sounds.GetCue( "roadblock_fall" );
                        fallCue.Play();
                    }
                    roadBlocksInLevel--;
                }
                else if (item.type == Item.invType.SpeedBoost && item.active) {
                    Cue outCue = sounds.GetCue( "speedboost_runout" );
                    outCue.Play();
                }
                
                // Running sounds are stopped immediately so they do not outlive the item.
                if (item.activeSound != null && item.activeSound.IsPlaying) {
                    item.activeSound.Stop( AudioStopOptions.Immediate );
                }

                if (item.activationSound != null && item.activationSound.IsPlaying) {
                    item.activationSound.Stop( AudioStopOptions.Immediate );
                }

                // A pickup that belongs to a spawn point frees that spawn point's ownedItem slot
                // and sets its indicator back to the ring image.
                if (item.type == Item.invType.ItemPickup) {
                    suppliesForPickup.Remove( item );
                    if (item.ownedBy != null) {
                        item.ownedBy.ownedItem = null;
                        item.ownedBy.indicator.mode1PauseImage = itemSet.item_ring;
                    }
                }

                // An item whose zone is -1 was never registered in a zone, so there is no zone
                // list to remove it from.
                if (item.zone != -1) { //It got added somewhere
                    zoneList[item.zone].allItems.Remove( item );
                }
                allItems.Remove( item );

                // Clears the inventory slot that still refers to the item, so the owner does not
                // keep a removed object.
                if (item.inInventory != null) {
                    item.inInventory.inventory[item.inventoryPosition] = null;
                }

            }
        }

        /// <summary>
        /// Frees each character's grid cell and removes it from allCharacters, its zone's
        /// allCharacters and the master and zone lists for its type, locking each list separately.
        /// The switch has no PC case, so characters of that type stay in allPCs and in the zone's
        /// PC list.
        /// </summary>
        public void ClearCharacters( List<Character> markForDeath ) {

            int deadCharZone = 0;

            foreach (Character character in markForDeath) {
                // The cell is freed from the character's current position, so that position has to
                // still match the cell SetSpaceAsOccupied marked.
                SetSpaceAsEmpty( character );
                deadCharZone = character.zone;

                lock (allCharacters) {
                    allCharacters.Remove( character );
                }

                lock (zoneList[deadCharZone].allCharacters) {
                    zoneList[deadCharZone].allCharacters.Remove( character );
                }

                switch (character.type) {
                    case Character.charType.Civilian:
                        lock (allCivilians) {
                            allCivilians.Remove( (Civilian)character );
                        }

                        lock (zoneList[deadCharZone].allCivilians) {
                            zoneList[deadCharZone].allCivilians.Remove( (Civilian)character );
                        }
                        break;
                    case Character.charType.Police:
                        lock (allPolice) {
                            allPolice.Remove( (Police)character );
                        }

                        lock (zoneList[deadCharZone].allPolice) {
                            zoneList[deadCharZone].allPolice.Remove( (Police)character );
                        }
                        break;
                    case Character.charType.Vigilante:
                        lock (allVigilantes) {
                            allVigilantes.Remove( (Vigilante)character );
                        }

                        lock (zoneList[deadCharZone].allVigilantes) {
                            zoneList[deadCharZone].allVigilantes.Remove( (Vigilante)character );
                        }
                        break;
                    case Character.charType.Marine:
                        lock (allMarines) {
                            allMarines.Remove( (Marine)character );
                        }

                        lock (zoneList[deadCharZone].allMarines) {
                            zoneList[deadCharZone].allMarines.Remove( (Marine)character );
                        }
                        break;
                    case Character.charType.Zombie:
                        lock (allZombies) {
                            allZombies.Remove( (Zombie)character );
                        }

                        lock (zoneList[deadCharZone].allZombies) {
                            zoneList[deadCharZone].allZombies.Remove( (Zombie)character );
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Removes each effect from the master list and from its zone's list; ae.zone must be a
        /// valid index into zoneList.
        /// </summary>
        public void ClearAnimations( List<AnimationEffect> markForRemoval ) {
            foreach (AnimationEffect ae in markForRemoval) {
                allAnimationEffects.Remove( ae );
                zoneList[ae.zone].allAnimationEffects.Remove( ae );
            }
        }

        /// <summary>
        /// Removes each vehicle from both lists and clears the sweetRide link of its driver and of
        /// every passenger, so no character keeps riding a removed vehicle.
        /// </summary>
        public void ClearVehicles( List<Vehicle> markForRemoval ) {
            foreach (Vehicle v in markForRemoval) {
                int zone = v.zone;
                allVehicles.Remove( v );
                zoneList[zone].allVehicles.Remove( v );

                if (v.driver != null) {
                    v.driver.sweetRide = null;
                    v.driver = null;
                }

                foreach (Character passanger in v.passangers) {
                    passanger.sweetRide = null;
                }
            }
        }

        /// <summary>
        /// For each evac zone, counts and removes the civilians that are not in a vehicle, and
        /// takes out zones where a zombie is present. It returns the number of civilians removed. A
        /// zone holding zombies still evacuates its civilians during the same call.
        /// </summary>
        public int Evacuate() {
            int civiliansEvacuated = 0;
            List<Character> markForEvacuation = new List<Character>();
            List<Zone> compromised = new List<Zone>();

            foreach (Zone zone in evacZones) {

                foreach (Character potentialEvac in zone.allCharacters) {
                    // A zone is added to compromised once per zombie found, so one zone can appear
                    // several times. Its type is set to Area here and then set to DeadEvac again
                    // by ClearCompromisedZones.
                    if (potentialEvac.type == Character.charType.Zombie) {
                        zone.type = Zone.zoneType.Area;
                        compromised.Add( zone );
                    }
                    else if (potentialEvac.type == Character.charType.Civilian && potentialEvac.sweetRide == null) {
                    //Civilians in armored vehicles can't be evacuated
                        civiliansEvacuated++;
                        SetSpaceAsEmpty( potentialEvac );
                        markForEvacuation.Add( potentialEvac );
                    }
                }
            }
            // Removal waits until both loops are done: ClearCharacters edits zone.allCharacters,
            // and doing that inside the foreach over the same list would throw
            // InvalidOperationException.
            ClearCharacters( markForEvacuation );
            // Likewise runs after the loop over evacZones, since it removes entries from that
            // list.
            ClearCompromisedZones( compromised );
            return civiliansEvacuated;
        }

        /// <summary>
        /// Returns each compromised zone to DeadEvac, starts its recapture cooldown at
        /// Zone.RECAPTURE_DELAY, switches its indicator to mode 1 and removes it from evacZones.
        /// The zone's indicator is set only by FinalizeRespawnPoints, so these zones need a respawn
        /// pixel. Duplicate entries repeat the same assignments, and their extra Remove calls find
        /// nothing.
        /// </summary>
        public void ClearCompromisedZones( List<Zone> compromised ) {
            foreach (Zone zone in compromised) {
                zone.type = Zone.zoneType.DeadEvac;
                zone.recaptureCooldown = Zone.RECAPTURE_DELAY;
                zone.indicator.mode = 1;
                evacZones.Remove( zone );
            }
        }

        public void CreatePC( int i )
        {

        }

        /// <summary>
        /// Returns the first non-null allPCs slot in slot order, 0 to 3, or null when all four are
        /// empty; no other state of the PC is checked.
        /// </summary>
        public PC LookForLivingPC()
        {
            foreach (PC pc in allPCs)
            {
                if (pc != null)
                {
                    return pc;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts before the first civilian at least as high, or appends when none is. Heights
        /// [1,3,5] with a new 3 give index 1 and the order 1, new 3, 3, 5.
        /// </summary>
        public void InsertIntoCivilianList(Civilian c)
        {

            lock (allCivilians) {
                int index = allCivilians.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                if (index < 0)
                    index = allCivilians.Count;

                allCivilians.Insert(index, c);
            }
        }

        /// <summary>
        /// Creates a civilian with a random heading at a random spot that passes FreeStartingZone,
        /// which only accepts green-dominant Area pixels, when restrictToGreenZones is set, and
        /// FreeZone otherwise. It then marks the grid cell and registers the civilian in its zone,
        /// the height-ordered civilian list and allCharacters.
        /// </summary>
        public void CreateCivilian( int i, bool restrictToGreenZones )
        {
            Civilian civilian = new Civilian();
            civilian.Initialize( i, ownedGame );
            // The heading is Game1.r.Next(0, 200) / 100 times pi; a draw of 150 gives 1.5π.
            civilian.rotation.Y = Game1.r.Next( 0, 200 ) / 100.0f * (float)Math.PI;
            civilian.rotationTarget = civilian.rotation.Y;
            if (restrictToGreenZones) {
                do {
                    civilian.position.X = Game1.r.Next( xOffset, -xOffset );
                    civilian.position.Z = Game1.r.Next( zOffset, -zOffset );
                } while (!(FreeStartingZone( civilian.position )));
            }
            else {
                do {
                    civilian.position.X = Game1.r.Next( xOffset, -xOffset );
                    civilian.position.Z = Game1.r.Next( zOffset, -zOffset );
                } while (!(FreeZone( civilian.position )));
            }
            // tempPosition starts equal to position so the first move is measured from the spawn
            // spot.
            civilian.tempPosition = civilian.position;
            SetSpaceAsOccupied( civilian );
            Color        color = GetColor( civilian.position );
            civilian.zone = GetZoneFromColor( color ).index;
            AddCharacterToZone( civilian, civilian.zone );

            InsertIntoCivilianList(civilian);
            allCharacters.Add( civilian );
        }

        /// <summary>
        /// Like CreateCivilian, but retries until the spot's color maps to zone index
        /// specifiedZone. If that zone has no pixel in the drawn range, the loop does not end.
        /// Vehicles are not checked here.
        /// </summary>
        public void CreateTutorialCivilian( int i, int specifiedZone ) {//Tutorial
            Civilian civilian = new Civilian();
            civilian.Initialize( i, ownedGame );
            civilian.rotation.Y = Game1.r.Next( 0, 200 ) / 100.0f * (float)Math.PI;
            civilian.rotationTarget = civilian.rotation.Y;
            do {
                civilian.position.X = Game1.r.Next( xOffset, -xOffset );
                civilian.position.Z = Game1.r.Next( zOffset, -zOffset );
            } while (!(InSpecifiedZone( civilian.position, specifiedZone )));

            civilian.tempPosition = civilian.position;
            SetSpaceAsOccupied( civilian );
            Color        color = GetColor( civilian.position );
            civilian.zone = GetZoneFromColor( color ).index;
            AddCharacterToZone( civilian, civilian.zone );

            InsertIntoCivilianList(civilian);
            allCharacters.Add( civilian );
        }

        /// <summary>
        /// Zombie counterpart of CreateTutorialCivilian, with the same retry rule on the zone
        /// index, filed in the height-ordered zombie list.
        /// </summary>
        public void CreateTutorialZombie( int i, int specifiedZone ) {//Tutorial
            Zombie zombie = new Zombie();
            zombie.Initialize( i, ownedGame );
            zombie.rotation.Y = Game1.r.Next( 0, 200 ) / 100.0f * (float)Math.PI;
            zombie.rotationTarget = zombie.rotation.Y;
            do {
                zombie.position.X = Game1.r.Next( xOffset, -xOffset );
                zombie.position.Z = Game1.r.Next( zOffset, -zOffset );
            } while (!(InSpecifiedZone( zombie.position, specifiedZone )));

            zombie.tempPosition = zombie.position;
            SetSpaceAsOccupied( zombie );
            Color        color = GetColor( zombie.position );
            zombie.zone = GetZoneFromColor( color ).index;
            AddCharacterToZone( zombie, zombie.zone );

            InsertIntoZombieList(zombie);
            allCharacters.Add( zombie );
        }

        /// <summary>
        /// True only when the exact pixel color is the key of the zone numbered specifiedZone.
        /// Landmark colors match no zone and return false.
        /// </summary>
        public bool InSpecifiedZone( Vector3 testPosition, int specifiedZone) {
            Color testColor = GetColor(testPosition);
            Zone testZone = GetZoneFromColor(testColor);
            
            if( testZone == null){ // If I'm in the DC
                return false;
            }

            if(testZone.index == specifiedZone){ //If I'm in the goldilocks zone
                return true;
            }
            else { //If I'm in a nearby suburb
                return false;
            }
        }

        /// <summary>
        /// Builds a vehicle of the requested type, with Ambulance for any type the switch does not
        /// list, and drops it at a random FreeZone spot with a random heading. It is registered in
        /// its zone and in allVehicles at once, so it is only usable after the zones exist.
        /// </summary>
        public void CreateVehicle( Vehicle.VehicleType type) {
            
            Vehicle v;
            switch (type) {
                case Vehicle.VehicleType.BullDozer:
                    v = new Bulldozer();
                    break;
                case Vehicle.VehicleType.MeatTruck:
                    v = new MeatTruck();
                    break;
                case Vehicle.VehicleType.Ambulance:
                    v = new Ambulance();
                    break;
                case Vehicle.VehicleType.IceCreamTruck:
                    v = new IceCreamTruck();
                    break;
                case Vehicle.VehicleType.PoliceCar:
                    v = new PoliceCar();
                    break;
                case Vehicle.VehicleType.SchoolBus:
                    v = new Schoolbus();
                    break;
                default:
                    v = new Ambulance();
                    break;
            }
            v.Initialize( itemSet, this );
            v.SetLight( levelLight );
            
            v.rotation.Y = Game1.r.Next(0,200)/100.0f * (float)Math.PI;

            do{
                v.position.X = Game1.r.Next( xOffset, -xOffset );
                v.position.Z = Game1.r.Next( zOffset, -zOffset );
            } while (!( FreeZone( v.position ) ));
            
            v.tempPosition = v.position;
            Color        color = GetColor( v.position );
            // FreeZone accepted the pixel, and FreeZone only passes zone key colors, so
            // GetZoneFromColor finds a zone here.
            v.zone = GetZoneFromColor( color ).index;
            zoneList[v.zone].allVehicles.Add( v );
            allVehicles.Add(v);
        }

        /// <summary>
        /// Same construction at a fixed location. Before doneLoading is set, the zone step is
        /// skipped and FinalizeLandmarks does it later; after loading, the vehicle is zoned at once
        /// from its nearest zone.
        /// </summary>
        public void CreateVehicle( Vehicle.VehicleType type, Vector3 location ) {

            Vehicle v;
            switch (type) {
                case Vehicle.VehicleType.BullDozer:
                    v = new Bulldozer();
                    break;
                case Vehicle.VehicleType.MeatTruck:
                    v = new MeatTruck();
                    break;
                case Vehicle.VehicleType.Ambulance:
                    v = new Ambulance();
                    break;
                case Vehicle.VehicleType.IceCreamTruck:
                    v = new IceCreamTruck();
                    break;
                case Vehicle.VehicleType.PoliceCar:
                    v = new PoliceCar();
                    break;
                case Vehicle.VehicleType.SchoolBus:
                    v = new Schoolbus();
                    break;
                default:
                    v = new Ambulance();
                    break;
            }
            v.Initialize( itemSet, this );
            v.SetLight( levelLight );

            v.rotation.Y = Game1.r.Next( 0, 200 ) / 100.0f * (float)Math.PI;

            v.position = location;
            v.tempPosition = v.position;
            if (doneLoading) {
                v.zone = GetNearestZone( v.position ).index;
                zoneList[v.zone].allVehicles.Add( v );
            }
            allVehicles.Add( v );
        }
 
        /// <summary>
        /// Builds a pickup crate at the spawn point and picks its future item type from the spawn
        /// point's type, either fixed or chosen by a Game1.r.Next draw. The spawn point's indicator
        /// icon and the crate model follow that choice.
        /// </summary>
        public Item CreateItemFromSpawnPoint( ItemSpawnPoint spawnPoint ) {
            Item item = new Item();
            item.SetToItemPickup( itemSet );
            item.position = spawnPoint.position;
            int choice = -1;
            switch (spawnPoint.type) {
                case ItemSpawnPoint.SpawnPointType.Armory:
                    // Only choice values 0 and 1 are handled. Physics handles 0 to 3 and
                    // UpgradeCenter 0 to 4, each number mapping to one item type.
                    choice = Game1.r.Next( 0, 2 );
                    if (choice == 0) {
                        item.isGoingToBe = Item.invType.BagOfGuns;
                        spawnPoint.indicator.mode1PauseImage = itemSet.bagofguns_icon;
                        item.model = itemSet.bagofguns_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.LightTurret;
                        spawnPoint.indicator.mode1PauseImage = itemSet.lightturret_icon;
                        item.model = itemSet.lightturret_crate;
                    }
                    break;
                case ItemSpawnPoint.SpawnPointType.HardwareStore:
                    choice = Game1.r.Next(0, 2);
                    if (choice == 0) {
                        item.isGoingToBe = Item.invType.Bullhorn;
                        spawnPoint.indicator.mode1PauseImage = itemSet.bullhorn_icon;
                        item.model = itemSet.bullhorn_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.RoadBlock;
                        spawnPoint.indicator.mode1PauseImage = itemSet.roadblock_icon;
                        item.model = itemSet.roadblock_crate;
                    }
                    break;
                case ItemSpawnPoint.SpawnPointType.BullhornOnly:
                    item.isGoingToBe = Item.invType.Bullhorn;
                     spawnPoint.indicator.mode1PauseImage = itemSet.bullhorn_icon;
                     item.model = itemSet.bullhorn_crate;
                     break;
                case ItemSpawnPoint.SpawnPointType.RoadblockOnly:
                     item.isGoingToBe = Item.invType.RoadBlock;
                     spawnPoint.indicator.mode1PauseImage = itemSet.roadblock_icon;
                     item.model = itemSet.roadblock_crate;
                     break;
                case ItemSpawnPoint.SpawnPointType.Physics:
                    choice = Game1.r.Next( 0, 4 );
                    if (choice == 0) {
                        item.isGoingToBe = Item.invType.Shockwave;
                        spawnPoint.indicator.mode1PauseImage = itemSet.shockwave_icon;
                        item.model = itemSet.shockwave_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.Barrier;
                        spawnPoint.indicator.mode1PauseImage = itemSet.barrier_icon;
                        item.model = itemSet.barrier_crate;
                    }
                    else if( choice == 2){
                        item.isGoingToBe = Item.invType.SpeedBoost;
                        spawnPoint.indicator.mode1PauseImage = itemSet.speedboost_icon;
                        item.model = itemSet.speedboost_crate;
                    }
                    else if (choice == 3) {
                       item.isGoingToBe = Item.invType.SuperShockwave;
                        spawnPoint.indicator.mode1PauseImage = itemSet.supershockwave_icon;
                        item.model = itemSet.supershockwave_crate;
                    }
                    break;

                case ItemSpawnPoint.SpawnPointType.Genetics:
                    choice = Game1.r.Next( 0, 2 );
                    if (choice == 0) {
                        item.isGoingToBe = Item.invType.TheCure;
                        spawnPoint.indicator.mode1PauseImage = itemSet.cure_icon;
                        item.model = itemSet.cure_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.ZombieOff;
                        spawnPoint.indicator.mode1PauseImage = itemSet.zombieoff_icon;
                        item.model = itemSet.zombieoff_crate;
                    }
                    break;
                case ItemSpawnPoint.SpawnPointType.Butcher:
                     item.isGoingToBe = Item.invType.PileOfMeat;
                     spawnPoint.indicator.mode1PauseImage = itemSet.meat_icon;
                     item.model = itemSet.meat_crate;
                     break;
                case ItemSpawnPoint.SpawnPointType.NSA:
                    choice = Game1.r.Next( 0, 2 );
                    if (choice == 0) {
                        item.isGoingToBe = Item.invType.Reinforcements;
                        spawnPoint.indicator.mode1PauseImage = itemSet.reinforcements_icon;
                        item.model = itemSet.reinforcements_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.Stealth;
                        spawnPoint.indicator.mode1PauseImage = itemSet.stealth_icon;
                        item.model = itemSet.stealth_crate;
                    }
                    break;
                case ItemSpawnPoint.SpawnPointType.UpgradeCenter:
                    choice = Game1.r.Next( 0, 5 );
                    if ( choice == 0) {
                        item.isGoingToBe = Item.invType.RepulsionField;
                        spawnPoint.indicator.mode1PauseImage = itemSet.repulsionfield_icon;
                        item.model = itemSet.repulsionfield_crate;
                    }
                    else if( choice == 1){
                        item.isGoingToBe = Item.invType.HumanSpeedBooster;
                        spawnPoint.indicator.mode1PauseImage = itemSet.humanspeedboost_icon;
                        item.model = itemSet.humanspeedboost_crate;
                    }
                    else if( choice == 2){
                        item.isGoingToBe = Item.invType.RateOfFireBooster;
                        spawnPoint.indicator.mode1PauseImage = itemSet.rateoffireboost_icon;
                        item.model = itemSet.rateoffireboost_crate;
                    }
                    else if( choice == 3){
                        item.isGoingToBe = Item.invType.SelfDefenseCannon;
                        spawnPoint.indicator.mode1PauseImage = itemSet.selfdefensecannon_icon;
                        item.model = itemSet.selfdefensecannon_crate;
                    }
                    else if( choice == 4){
                        item.isGoingToBe = Item.invType.ItemTeleporter;
                        spawnPoint.indicator.mode1PauseImage = itemSet.itemteleporter_icon;
                        item.model = itemSet.itemteleporter_crate;
                    }
                    break;
                case ItemSpawnPoint.SpawnPointType.Police:
                     item.isGoingToBe = Item.invType.PoliceCaller;
                     spawnPoint.indicator.mode1PauseImage = itemSet.policecaller_icon;
                     item.model = itemSet.policecaller_crate;
                     break;

            }
            // The indicator icon has already been changed above, so it changes even when the type
            // is not allowed and null is returned. An allowed item is registered in
            // suppliesForPickup, its zone, allItems and as owned by the spawn point.
            if (allowedItems[(int)item.isGoingToBe]) {
                suppliesForPickup.Add( item );
                item.zone = spawnPoint.zone.index;
                item.ownedBy = spawnPoint;
                zoneList[item.zone].allItems.Add( item );
                allItems.Add( item );
                return item;
            }
            return null;
        }

        /// <summary>
        /// Creates a civilian, zombie or police character at a building exit with the given heading
        /// and zone, and files it in its height-ordered list, the zone lists and allCharacters. Any
        /// other type leaves character null, so the Initialize call that follows would throw.
        /// </summary>
        public void CreateCharacterFromBuilding( int i, Zone zone, Vector3 position, float rotation, Character.charType type, bool aware)
        {
            Character character = null;
            switch (type)
            {
                case Character.charType.Civilian: character = new Civilian(); break;
                case Character.charType.Zombie: character = new Zombie(); break;
                case Character.charType.Police: character = new Police(); break;

            }
            character.Initialize( i, ownedGame );
            // The sorted insert happens before the position is set; it orders by heightOffset, not
            // by position.
            switch (type) {
                case Character.charType.Civilian: InsertIntoCivilianList((Civilian)character); break;
                case Character.charType.Zombie: InsertIntoZombieList((Zombie)character); break;
                case Character.charType.Police: InsertIntoPoliceList((Police)character); break;

            }
            if (character.type == Character.charType.Zombie) {
                // Integer division: at difficulty level 20 a zombie gains 20 / 7 = 2 extra hit
                // points, and below 7 it gains none.
                character.hitPoints += (needMoreZombies / 7);
            }
            character.rotation.Y = rotation;
            character.rotationTarget = character.rotation.Y;
            character.position.X = position.X;
            character.position.Z = position.Z;
            character.tempPosition = character.position;
            if (aware) {
                character.awareness = Character.awarenessLevel.Escape;
            }
            Color        color = GetColor( character.position );
            // The zone comes from the caller rather than from the pixel, so the building supplies
            // which zone its exit belongs to.
            character.zone = zone.index;
            AddCharacterToZone( character, character.zone );
            allCharacters.Add( character );
        }

        /// <summary>
        /// Same height-ordered insert as InsertIntoCivilianList, for zombies.
        /// </summary>
        public void InsertIntoZombieList(Zombie c)
        {
            lock (allZombies) {
                int index = allZombies.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                if (index < 0)
                    index = allZombies.Count;

                allZombies.Insert(index, c);
            }
        }

        /// <summary>
        /// Places a new zombie on a random Area pixel accepted by FreeStartingZone, with a random
        /// heading, then marks its cell and registers it in its zone, the zombie list and
        /// allCharacters.
        /// </summary>
        public void CreateZombie(int i)
        {
            Zombie zombie = new Zombie();
            zombie.Initialize( i, ownedGame );
            zombie.rotation.Y = Game1.r.Next(0, 200) / 100.0f * (float)Math.PI;
            zombie.rotationTarget = zombie.rotation.Y;
            do
            {
                zombie.position.X = Game1.r.Next(xOffset, -xOffset);
                zombie.position.Z = Game1.r.Next(zOffset, -zOffset);
            } while (!(FreeStartingZone(zombie.position)));

            zombie.tempPosition = zombie.position;
            SetSpaceAsOccupied(zombie);
            Color color = GetColor(zombie.position);
            zombie.zone = GetZoneFromColor(color).index;
            AddCharacterToZone(zombie, zombie.zone);
            InsertIntoZombieList(zombie);
            allCharacters.Add( zombie );
        }

        /// <summary>
        /// Same height-ordered insert for police.
        /// </summary>
        public void InsertIntoPoliceList(Police c)
        {
            lock (allPolice) {
                int index = allPolice.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                if (index < 0)
                    index = allPolice.Count;

                allPolice.Insert(index, c);
            }
        }

        /// <summary>
        /// Police counterpart of CreateZombie, also restricted to FreeStartingZone pixels.
        /// </summary>
        public void CreatePolice( int i )
        {
            Police police = new Police();
            police.Initialize( i, ownedGame );
            police.rotation.Y = Game1.r.Next(0, 200) / 100.0f * (float)Math.PI;
            police.rotationTarget = police.rotation.Y;
            do
            {
                police.position.X = Game1.r.Next(xOffset, -xOffset);
                police.position.Z = Game1.r.Next(zOffset, -zOffset);
            } while (!(FreeStartingZone(police.position)));

            police.tempPosition = police.position;
            SetSpaceAsOccupied(police);
            Color color = GetColor(police.position);
            police.zone = GetZoneFromColor(color).index;
            AddCharacterToZone(police, police.zone);
            InsertIntoPoliceList(police);
            allCharacters.Add( police );
        }

        /// <summary>
        /// Same height-ordered insert for vigilantes.
        /// </summary>
        public void InsertIntoVigilanteList(Vigilante c)
        {
            lock (allVigilantes) {
                int index = allVigilantes.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                if (index < 0)
                    index = allVigilantes.Count;

                allVigilantes.Insert(index, c);
            }
        }

        /// <summary>
        /// Places a vigilante at any FreeZone spot, so gray zones are allowed too, unlike the
        /// zombie and police spawners.
        /// </summary>
        public void CreateVigilante( int i )
        {
            Vigilante vigilante = new Vigilante();
            vigilante.Initialize( i, ownedGame );
            vigilante.rotation.Y = Game1.r.Next(0, 200) / 100.0f * (float)Math.PI;
            vigilante.rotationTarget = vigilante.rotation.Y;
            do
            {
                vigilante.position.X = Game1.r.Next(xOffset, -xOffset);
                vigilante.position.Z = Game1.r.Next(zOffset, -zOffset);
            } while (!(FreeZone(vigilante.position)));

            vigilante.tempPosition = vigilante.position;
            SetSpaceAsOccupied(vigilante);
            Color color = GetColor(vigilante.position);
            vigilante.zone = GetZoneFromColor(color).index;
            AddCharacterToZone(vigilante, vigilante.zone);
            InsertIntoVigilanteList(vigilante);
            allCharacters.Add( vigilante );
        }

        /// <summary>
        /// Same height-ordered insert for marines.
        /// </summary>
        public void InsertIntoMarineList(Marine c)
        {
            lock (allMarines) {
                int index = allMarines.FindIndex(ch => ch.heightOffset >= c.heightOffset);

                if (index < 0)
                    index = allMarines.Count;

                allMarines.Insert(index, c);
            }
        }

        /// <summary>
        /// Places a marine at any FreeZone spot with a random heading and registers it like the
        /// other spawners.
        /// </summary>
        public void CreateMarine( int i )
        {
            Marine marine = new Marine();
            marine.Initialize( i, ownedGame );
            marine.rotation.Y = Game1.r.Next(0, 200) / 100.0f * (float)Math.PI;
            marine.rotationTarget = marine.rotation.Y;
            do
            {
                marine.position.X = Game1.r.Next(xOffset, -xOffset);
                marine.position.Z = Game1.r.Next(zOffset, -zOffset);
            } while (!(FreeZone(marine.position)));

            marine.tempPosition = marine.position;
            SetSpaceAsOccupied(marine);
            Color color = GetColor(marine.position);
            marine.zone = GetZoneFromColor(color).index;
            AddCharacterToZone(marine, marine.zone);
            InsertIntoMarineList(marine);
            allCharacters.Add( marine );
        }

        //Quick and dirty marine spawn for requested marines
        public void CreateMarine( int i, Vector3 anchor, bool sentryOn, Vehicle onABus ) {
            // Places a marine near an anchor point, retrying offsets drawn with Game1.r.Next(-10,
            // 10) on each axis until FreeZone accepts one. With no free pixel in that square
            // around the anchor, the loop does not end.
            Marine marine = new Marine();
            marine.Initialize( i, ownedGame );
            marine.rotation.Y = Game1.r.Next( 0, 200 ) / 100.0f * (float)Math.PI;
            marine.rotationTarget = marine.rotation.Y;
            do {
                marine.position.X = anchor.X + Game1.r.Next(-10,10);
                marine.position.Z = anchor.Z + Game1.r.Next(-10,10);
            } while (!( FreeZone( marine.position ) ));

            marine.tempPosition = marine.position;
            SetSpaceAsOccupied( marine );
            Color        color = GetColor( marine.position );
            marine.zone = GetZoneFromColor( color ).index;
            marine.caution = 300; //This is set to give them a bit to start looking at their waypoints.

            // A marine riding a vehicle is linked both ways, through sweetRide and the vehicle's
            // passenger list, and gets no anchor. A marine on foot keeps the anchor as its
            // anchorPoint.
            if (onABus != null) {
                marine.sweetRide = onABus;
                onABus.passangers.Add( marine );
            }
            else {
                marine.anchorPoint = anchor;
            }

            // Sentry marines guard the zone found from the color under their final position.
            if (sentryOn) {
                marine.sentry = true;
                marine.guardedZone = GetZoneFromColor( GetColor( marine.position ) );
            }

            AddCharacterToZone( marine, marine.zone );
            InsertIntoMarineList( marine );
            allCharacters.Add( marine );
        }

        /// <summary>
        /// Marks the cell under a living character as taken; dead characters never mark cells. With
        /// xOffset -256, X 10.7 truncates to 10 and lands in column 266. A position outside the
        /// grid throws IndexOutOfRangeException.
        /// </summary>
        public void SetSpaceAsOccupied( Character character)
        {
            if (character.health == Character.status.Alive)
            {
                spacingArray[(int)character.position.X - xOffset, (int)character.position.Z - zOffset] = true;
            }
        }

        /// <summary>
        /// Clears the cell regardless of health, so converting or removing a character frees its
        /// spot.
        /// </summary>
        public void SetSpaceAsEmpty( Character character)
        {
            spacingArray[(int)character.position.X - xOffset, (int)character.position.Z - zOffset] = false;
        }

        /// <summary>
        /// Reads the same cell layout SetSpaceAsOccupied writes.
        /// </summary>
        public bool IsSpaceOccupied( Vector3 position )
        {
            if( spacingArray[(int)position.X - xOffset, (int)position.Z - zOffset] == true )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the action for the trigger's type and passes its detail as the action's count or
        /// strength. Types no case covers do nothing.
        /// </summary>
        public void TriggerEvent(TriggeredEventInfo trigger) {
            switch (trigger.type) {
                case GameState.TriggerType.AllCopsFlee:
                    AllCopsFlee(); break;
                case GameState.TriggerType.SomeCopsFlee:
                    SomeCopsFlee(trigger.detail); break;
                case GameState.TriggerType.ApplyPressure:
                    ApplyPressure(trigger.detail); break;
                case GameState.TriggerType.RavagerSwarm:
                    CreateRavagerSwarm(trigger.detail); break;
                case GameState.TriggerType.TankZombie:
                    CreateZombieTank(trigger.detail); break;
                case GameState.TriggerType.ZombieBomb:
                    CreateZombieBomb(trigger.detail); break;
            }
        }

        /// <summary>
        /// Sets the horde flag on every zombie currently in allZombies; zombies created later are
        /// not affected by this call.
        /// </summary>
        private void Berserk() {
            foreach (Zombie z in allZombies) {
                z.inAHorde = true;
            }
        }

        /// <summary>
        /// Triggers one berserk pass at once, then has Update repeat it every pCount difficulty
        /// steps, counting from zero again.
        /// </summary>
        private void ApplyPressure(int pCount) {
            Berserk();
            ApplyPressureEveryNCounts = pCount;
            pressureCount = 0;
        }

        /// <summary>
        /// Spawns one tank zombie, with the given hit points, at a spawn point drawn from
        /// allZombieSpawnPoints. It is flagged as part of a horde and registered like other zombies
        /// before SetToZombieTank is applied. With no zombie spawn points, indexing the empty list
        /// throws.
        /// </summary>
        public void CreateZombieTank(int zombieHitPoints) {
            int SpawnNum = Game1.r.Next(0, allZombieSpawnPoints.Count);
            ZombieSpawnPoint spawn = allZombieSpawnPoints[SpawnNum];

            Zombie zombie = new Zombie();
            zombie.Initialize(1, ownedGame);
            // The heading is the spawn point's exit direction plus a spread scaled by
            // BUILDING_EXIT_VARIANCE, so new zombies leave in roughly the building's exit
            // direction.
            zombie.rotation.Y = spawn.exitOrientation + (Game1.r.Next(-100, 100) / 100.0f) * BUILDING_EXIT_VARIANCE;
            zombie.rotationTarget = zombie.rotation.Y;
            zombie.position.X = spawn.spawnPoint.X;
            zombie.position.Z = spawn.spawnPoint.Z;
            zombie.tempPosition = zombie.position;
            zombie.inAHorde = true;
            Color color = GetColor(zombie.position);
            // The zone is taken from the spawn point instead of being looked up from the pixel
            // under the exit.
            zombie.zone = spawn.zone.index;
            AddCharacterToZone(zombie, zombie.zone);
            InsertIntoZombieList(zombie);
            allCharacters.Add(zombie);
            zombie.targetNode = null;

            zombie.SetToZombieTank(zombieHitPoints);
        }

        /// <summary>
        /// Spawns numberOfRavagers zombies at a single spawn point chosen once, each with its own
        /// heading spread and horde flag, then applies SetToRavager to each. A count of zero or
        /// less creates none.
        /// </summary>
        public void CreateRavagerSwarm(int numberOfRavagers) {
            int SpawnNum = Game1.r.Next(0, allZombieSpawnPoints.Count);
            ZombieSpawnPoint spawn = allZombieSpawnPoints[SpawnNum];

            for (int i = 0; i < numberOfRavagers; i++) {
                Zombie zombie = new Zombie();
                zombie.Initialize( 1, ownedGame );
                zombie.rotation.Y = spawn.exitOrientation + (Game1.r.Next( -100, 100 ) / 100.0f) * BUILDING_EXIT_VARIANCE;
                zombie.rotationTarget = zombie.rotation.Y;
                zombie.position.X = spawn.spawnPoint.X;
                zombie.position.Z = spawn.spawnPoint.Z;
                zombie.tempPosition = zombie.position;
                zombie.inAHorde = true;
                Color color = GetColor( zombie.position );
                zombie.zone = spawn.zone.index;
                AddCharacterToZone( zombie, zombie.zone );
                InsertIntoZombieList( zombie );
                allCharacters.Add( zombie );
                zombie.targetNode = null;

                zombie.SetToRavager();
            }
        }

        /// <summary>
        /// Spawns one horde zombie at a randomly drawn spawn point and turns it into a bomb with
        /// the given squared blast radius, following the same placement and registration steps as
        /// the tank spawner.
        /// </summary>
        public void CreateZombieBomb(int blastRadiusSquared) {
            int SpawnNum = Game1.r.Next(0, allZombieSpawnPoints.Count);
            ZombieSpawnPoint spawn = allZombieSpawnPoints[SpawnNum];

            Zombie zombie = new Zombie();
            zombie.Initialize( 1, ownedGame );
            zombie.rotation.Y = spawn.exitOrientation + (Game1.r.Next( -100, 100 ) / 100.0f) * BUILDING_EXIT_VARIANCE;
            zombie.rotationTarget = zombie.rotation.Y;
            zombie.position.X = spawn.spawnPoint.X;
            zombie.position.Z = spawn.spawnPoint.Z;
            zombie.tempPosition = zombie.position;
            zombie.inAHorde = true;
            Color color = GetColor( zombie.position );
            zombie.zone = spawn.zone.index;
            AddCharacterToZone( zombie, zombie.zone );
            InsertIntoZombieList( zombie );
            allCharacters.Add( zombie );
            zombie.targetNode = null;

            zombie.SetToZombieBomb(blastRadiusSquared);
        }

        public void SomeCopsFlee(int someCops) { }

        public void AllCopsFlee() { }
    }
}
