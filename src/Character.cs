/*
 * Runs the shared per-frame behaviour of the game's characters: sensing nearby people, buildings
 * and vehicles, steering toward or away from points, stepping through the world with collision
 * handling, dying and being drawn. Movement is two-phase: Walk, Jog, Run and Backpeddle write a
 * proposed step into tempPosition, then AcceptPosition copies it into position or ResetPosition
 * discards it and drops any pathfinding lock. Steering never sets the heading directly. Seek,
 * Avoid, AboutFace and the others call ChangeRotation, and Move then runs Rotate one fixed step
 * per frame until the target yaw is reached. Move frees this character's cell in the
 * EnvironmentManager occupancy grid before stepping and marks it again afterwards only while the
 * character is alive and on foot. All randomness here draws on the static r2 generator, so
 * InitRand must run before any character acts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    /// <summary>
    /// Holds the state and default behaviour of one character. Nearly every method is virtual, and
    /// inside these defaults the type field, not the runtime class, selects the zombie, marine and
    /// PC special cases.
    /// </summary>
    public class Character
    {
        #region Constants

        /// <summary>
        /// Constants ending in _SQUARED are compared with DistanceToTargetSquared results, so their
        /// reach in world units is the square root: CLOSETONODE_RANGE_SQUARED 6 is about 2.45
        /// units, and VIGILANTE_FIRE_RANGE_SQUARED 360 is about 19. Timers written as n * 60 are
        /// counted in calls of the method that ticks them, such as DYING_TIMER in Dying.
        /// </summary>
        public const float SCATTER_ANGLE_RADIANS = 0.61086524f; // 35 degrees
        public const int CLOSETONODE_RANGE_SQUARED = 6;
        public const int CAUTION_TIMER = 5 * 60;
        public const int INVENTORY_SIZE = 4;
        /// <summary>
        /// Integer arithmetic: 2 * 60 / 3 is 120 / 3 = 40, the cooldown set in eating after a kill.
        /// Both Bite overloads do nothing while eating is above zero.
        /// </summary>
        public const int ZOMBIE_EAT_TIMER = 2 * 60 / 3;
        public const int CAR_EVASION_DISTANCE_SQUARED = 225;
        public const int CROWD_FRUSTRATION_TOLERANCE = 20;
        public const int FLEE_DISTANCE_SQUARED = 10 * 10;
        public const int JOG_MULTIPLIER = 2;
        public const int RUN_MULTIPLIER = 3;
        public const int FULL_PANIC = 1 * 60;
        public const int RUN_THRESHOLD = 1 * 60;
        public const int DYING_TIMER = 5 * 60;
        /// <summary>
        /// Wander turns when NextRand(0, 4000) falls below the wander counter, so the chance per
        /// call is wander / 4000, for example 0.5 after 2000 calls without a turn. WANDER_VALUE
        /// scales a random -1.00 to 0.99 into a yaw offset of -1.5 to about 1.49 radians.
        /// </summary>
        public const int WANDER_FREQUENCY = 4000;
        public const float WANDER_VALUE = 1.5f;
        public const int BITE_REACH_SQUARED = 2*2;
        public const int PANIC_DISTANCE_SQUARED = 10 * 10;
        public const int POLICE_FIRE_RANGE_SQUARED = 20 * 20;
        public const int POLICE_BACKPEDDLE_RANGE_SQUARED = 15 * 15;
        public const int POLICE_ACCURACY = 60;
        public const int POLICE_MAX_ACCURACY = 90;
        public const int POLICE_RATE_OF_FIRE = 30;
        public const int POLICE_FIRING_ARC = 20;
        public const int VIGILANTE_FIRE_RANGE_SQUARED = 360;
        public const int VIGILANTE_BACKPEDDLE_RANGE_SQUARED = 10 * 10;
        public const int VIGILANTE_ACCURACY = 10;
        public const int VIGILANTE_MAX_ACCURACY = 70;
        public const int VIGILANTE_RATE_OF_FIRE = 30;
        public const int VIGILANTE_FIRING_ARC = 20;
        public const int MARINE_FIRE_RANGE_SQUARED = 40 * 40;
        public const int MARINE_BACKPEDDLE_RANGE_SQUARED = 30 * 30;
        public const int MARINE_ACCURACY = 70;
        public const int MARINE_MAX_ACCURACY = 90;
        public const int MARINE_RATE_OF_FIRE = 15;
        public const int MARINE_FIRING_ARC = 10;
        public const int MARINE_WANDER_RANGE_SQUARED = 200;
        public const int PC_FIRE_RANGE_SQUARED = 30 * 30;
        public const int PC_BACKPEDDLE_RANGE_SQUARED = 500;
        public const int PC_ACCURACY = 70;
        public const int PC_MAX_ACCURACY = 90;
        public const int PC_RATE_OF_FIRE = 20;
        public const int PC_FIRING_ARC = 20;
        /// <summary>
        /// Rounded radian values of pi/4, pi/2 and 3pi/4, stored as doubles.
        /// </summary>
        public const double ONE_FOURTH_PI = 0.78539;
        public const double ONE_HALF_PI = 1.5708;
        public const double THREE_FOURTHS_PI = 2.35619;
        /// <summary>
        /// Gives the same 35 degrees as SCATTER_ANGLE_RADIANS, in degrees. FindEscape compares
        /// against the radian form.
        /// </summary>
        public const int SCATTER_ANGLE = 35;
        /// <summary>
        /// SetApproachSpeed walks at or within 2 units (4 squared), jogs at or within 3 units (9
        /// squared) and runs beyond that.
        /// </summary>
        public const int WALK_APPROACH_DISTANCE_SQUARED = 2*2;
        public const int JOG_APPROACH_DISTANCE_SQUARED = 3 * 3;
        public const int FALLIN_FORMATION_SQUARED = 10 * 10;
        public const int YELLING_RANGE_SQUARED = 3 * 3;
        #endregion

        #region Enums
        public enum TypesOfZombies
        {
            Normal,
            Ravager,
            Tank,
            Proximity,
            Bomb
        }
        public enum awarenessLevel
        {
            Clueless,
            Panic,
            Escape,
            Caution
        }
        public enum charType
        {
            Unset,
            PC,
            Civilian,
            Zombie,
            Corpse,
            Police,
            Marine,
            Vigilante
        }
        public enum direction
        {
            Left,
            Right
        }
        public enum firingMode
        {
            Off,
            On,
        }
        /// <summary>
        /// Move dispatches on this value. Run and Jog both go to Jog, which applies RUN_MULTIPLIER
        /// or JOG_MULTIPLIER by mode, and Scanning only wanders in place. Stop and InVehicle have
        /// no branch, so the character takes no step.
        /// </summary>
        public enum movementMode
        {
            Stop,
            Walk,
            Run,
            Backpeddle,
            Scanning,
            Jog,
            InVehicle
        }
        public enum PathfindingStates
        {
            None,    // Freeroaming
            LockedOn,// Spotted target, Pathfind to target
            CloseToNode, // Reached nearest node to target and can find target, seek to target
        }
        /// <summary>
        /// Dying counts down in Dying and then becomes Rising or Dead. EnterBuilding sets ToRemove
        /// once a civilian or zombie goes inside.
        /// </summary>
        public enum status
        {
            Alive,
            Dead,
            Dying,
            Rising,
            ToRemove,
            Respawn
        }
        #endregion

        #region Fields

        /// <summary>
        /// NextToNode sets CloseToNode as a side effect. ResetPosition, SideStep and vehicle
        /// evasion drop the state back to None, and PathfindToBuilding and
        /// PathfindToClosestEvacuation set LockedOn.
        /// </summary>
        public PathfindingStates pathfindingState = PathfindingStates.None;
        /// <summary>
        /// Index into environmentManager.zoneList. Nearly every lookup here indexes with it, so it
        /// must hold a valid index, not the initial -1, before Update, Move or any pathfind call.
        /// </summary>
        public int zone = -1;
        /// <summary>
        /// targetNode is the waypoint chosen by PathfindToClosestEvacuation. walkToNode is the
        /// random street node from FindStreetNode, and while it is non-null FindStreetNode does not
        /// pick another.
        /// </summary>
        public Node targetNode = null;
        public Node walkToNode = null;
        public movementMode movement = movementMode.Walk;
        /// <summary>
        /// tempPosition holds the proposed step being tested. position is only overwritten from it
        /// by AcceptPosition, and ResetPosition copies position back over it. rotation.Y is the yaw
        /// used both for heading and for drawing.
        /// </summary>
        public Vector3 tempPosition = Vector3.Zero, position = Vector3.Zero, rotation = Vector3.Zero; 
        /// <summary>
        /// rotationSpeed is radians per Rotate call, and tempRotationSpeed is that value, tripled
        /// for Run or Stop. rotationTarget is the yaw Rotate turns toward, and rotationDistance is
        /// the signed gap it last measured.
        /// </summary>
        public float speed = 0.1f, rotationSpeed = 0.1f, tempRotationSpeed = 0f,
            rotationTarget = 0.0f, rotationDistance = 0f, scale = 0.04f;
        public bool rotating = false;
        /// <summary>
        /// Centre of a Marine's leash: every movement method rejects a Marine step whose squared
        /// distance to anchorPoint exceeds MARINE_WANDER_RANGE_SQUARED (200, about 14.1 units).
        /// </summary>
        public Vector3 anchorPoint = Vector3.Zero;
        public status health = status.Alive;
        public charType type = charType.Unset;
        /// <summary>
        /// Ticks spent in the Dying state. Dying decides the outcome once this reaches DYING_TIMER.
        /// </summary>
        public int deathclock = 0;
        public int panic = 0;
        public awarenessLevel awareness = awarenessLevel.Clueless;
        /// <summary>
        /// infected is set by every bite, lethal or not, and decides in Dying whether the character
        /// may rise.
        /// </summary>
        public bool infected = false, iveBeenShot = false, iWasShotLastFrame = false;
        public int hitPoints = 1, damage = 1;
        public int caution = 0;
        public int accuracy;
        public int firing = 0;
        public bool weaponFired = false;
        /// <summary>
        /// Post-kill cooldown in ticks, set to ZOMBIE_EAT_TIMER by BiteDamage.
        /// </summary>
        public int eating = 0;
        public Model model = null, firingModel = null, dyingModel = null;
        /// <summary>
        /// closestTarget and closestTargetDistanceSquared are written by CheckClosestThreat and
        /// CheckIfCloser. CheckClosestThreat treats a distance of -1 as having no target yet.
        /// </summary>
        public Character closestTarget=null;
        public Building closestBuilding = null;
        public Item closestItem = null;
        public Vehicle targetVehicle = null;
        public double closestTargetDistanceSquared = 0;
        public bool imperativeFound = false;
        /// <summary>
        /// Counts consecutive blocked steps into an occupied cell. Once it reaches
        /// CROWD_FRUSTRATION_TOLERANCE, Jog and Run stop testing occupancy and accept the step,
        /// which also resets the count to zero.
        /// </summary>
        public int crowdFrustration = 0;
        /// <summary>
        /// wallCollisionLastFrame switches Jog and Run to moving one axis at a time on the next
        /// call, so a character blocked head-on can slide along a wall.
        /// </summary>
        public bool wallCollisionLastFrame = false, crowdCollisionLastFrame = false;
        /// <summary>
        /// Set by Update when a moving vehicle is close. It also stops that frame's zone scan from
        /// looking at further zones.
        /// </summary>
        public bool evadeCar = false;
        /// <summary>
        /// True after LowerHeight and false after UpdateTransform, so Dying lowers the cached
        /// transform once rather than every tick.
        /// </summary>
        public bool heightLowered = false;
        public TypesOfZombies zombieType = TypesOfZombies.Normal;
        public float corpseOffset = -3, corpseOffsetIncrement = -.0001f,
            heightOffset = 0f;
        public int PCnumber = -1;
        public int gunCooldown = 0, firingArc = 0;
        public string name = "Unnamed";
        /// <summary>
        /// Fixed four slots. Empty slots are null, which LookForClosestHuman skips when scanning a
        /// PC's items.
        /// </summary>
        public Item[] inventory = new Item[INVENTORY_SIZE];
        /// <summary>
        /// The vehicle this character rides, or null on foot. While it is set, Update pins position
        /// to the vehicle, Move does not mark the grid cell, Draw renders nothing and Bite ignores
        /// this character.
        /// </summary>
        public Vehicle sweetRide = null;
        /// <summary>
        /// wander counts calls since the last random turn and raises the turn chance in Wander.
        /// sightRangeSquared caps the detection scans and CheckIfCloser.
        /// </summary>
        public int wander = 0, stopRunning = 0, sightRangeSquared = 0;
        /// <summary>
        /// Per-call flag from Rotate that tells whether the short way to the target crosses the
        /// plus-or-minus pi seam.
        /// </summary>
        public bool flippedOverPi = false;
        /// <summary>
        /// One generator shared by all characters. It stays null until InitRand runs, and NextRand
        /// locks on it.
        /// </summary>
        public static Random r2 = null;
        public static ContentManager Content;
        /// <summary>
        /// Cached world matrix built by UpdateTransform or LowerHeight and exposed through
        /// Transform. Draw builds its own matrix instead of reading this one.
        /// </summary>
        public Matrix transform;
        public static float nextCorpseOffset = -2f;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the cached matrix as it was last built. Before UpdateTransform or LowerHeight
        /// has run, it holds the default all-zero matrix.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a value from minValue to maxValue - 1, because Random.Next excludes the upper
        /// bound; NextRand(0, 100) gives 0 to 99. The lock serialises access, since System.Random
        /// is not thread-safe. InitRand must have created r2 first, because locking a null
        /// reference throws.
        /// </summary>
        public static int NextRand(int minValue, int maxValue)
        {
            lock (r2)
            {
                return r2.Next(minValue, maxValue);
            }
        }

        /// <summary>
        /// Empty hook. This base version ignores i and game.
        /// </summary>
        public virtual void Initialize(int i, GameState game)
        {
            
        }

        /// <summary>
        /// Carries over placement only: tempPosition, position and rotation. Health, type, zone and
        /// every other field keep this instance's own values.
        /// </summary>
        public virtual void SetToFormer(Character former, GameState game)
        {
            tempPosition = former.tempPosition;
            position = former.position;
            rotation = former.rotation;
        }

        /// <summary>
        /// Called each tick while the character is dying. The first call lowers the drawn
        /// transform, and deathclock then counts up to DYING_TIMER (300) before the outcome is
        /// decided.
        /// </summary>
        public virtual void Dying(EnvironmentManager environmentManager)
        {
            if (!heightLowered)
                LowerHeight();

            //Dying Timer
            if (deathclock < DYING_TIMER)
            {
                deathclock++;
            }
            else
            {
                if (infected)
                {
                    // NextRand(0, 100) + 1 yields 1 to 100, and the character rises when that
                    // value is below infectionLikelihood. With a likelihood of 30, rolls 1 to 29
                    // rise, a 29% chance.
                    if (NextRand(0, 100) + 1 < environmentManager.infectionLikelihood)
                    {
                        // Rising does not go through Death, so neither dead counter is incremented
                        // and the character is not marked Dead.
                        health = status.Rising;
                    }
                    else
                        Death(environmentManager);
                }
                else
                {
                    Death(environmentManager);
                }
            }
        }

        /// <summary>
        /// At zero or fewer hit points the state becomes Dying, not Dead, and the cell is freed at
        /// once. Move only marks cells for Alive characters, so nothing else would free it.
        /// </summary>
        public bool CheckIfDead(EnvironmentManager environmentManager)
        {
            if (hitPoints <= 0)
            {
                health = status.Dying;
                environmentManager.SetSpaceAsEmpty(this);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the character Dead, frees its cell and increments one tally: zombiesDead for the
        /// Zombie type and humansDead for every other type, Corpse and Unset included.
        /// </summary>
        public virtual void Death(EnvironmentManager environmentManager)
        {
            health = status.Dead;
            environmentManager.SetSpaceAsEmpty(this);
            if (type == charType.Zombie)
            {
                environmentManager.zombiesDead++;
            }
            else
            {
                environmentManager.humansDead++;
            }
        }

        /// <summary>
        /// Base per-frame work. A rider only follows its vehicle. A character on foot first
        /// resolves contact with vehicles in its own zone, and then any character that is not a
        /// zombie or a corpse scans the adjacent zones for moving vehicles to flee.
        /// </summary>
        public virtual void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            // targetVehicle is cleared every frame, so a subclass has to choose it again after
            // this base call.
            targetVehicle = null;
            //if character is riding in a vehicle
            if (sweetRide != null)
            {
                // Only position is copied. rotation keeps its value until ExitVehicle takes the
                // vehicle's.
                position = sweetRide.position;
            }  
            else
            {
                evadeCar = false;

                // Contact is resolved before the evasion scan, so a vehicle already touching the
                // character goes through CheckVehicileCollision first.
                CheckVehicileCollision(environmentManager);

                if (type != charType.Zombie && type != charType.Corpse)
                {
                    //consider the vehicle they are about to drive into
                    foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
                    {
                        // Once one zone has triggered evasion, the remaining zones are skipped.
                        // The break below only leaves the vehicle loop.
                        if (!evadeCar)
                        {
                            foreach (Vehicle vehicle in zone.allVehicles)
                            {
                                // if vehicle is moving towards the human
                                if (vehicle.velocity != 0)
                                {
                                    //and vehicle is close by the human
                                    if (DistanceToTargetSquared(vehicle.position) <= CAR_EVASION_DISTANCE_SQUARED + vehicle.sizeSquared)
                                    {
                                        //run away!
                                        evadeCar = true;
                                        // Any nonzero velocity counts, whichever way the vehicle
                                        // points. The reach is CAR_EVASION_DISTANCE_SQUARED plus
                                        // the vehicle's sizeSquared, so for sizeSquared 25 the
                                        // character flees inside 250 squared, about 15.8 units.
                                        // The pathfinding lock is dropped so the next decision
                                        // starts from None.
                                        movement = movementMode.Run;
                                        Avoid(vehicle.position);
                                        pathfindingState = PathfindingStates.None;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the cached world matrix only while the character is Alive. It uses yaw from
        /// rotation.Y and a pitch fixed at -90 degrees, then scale and a translation of X,
        /// heightOffset and Z placed in the fourth row. The Y scale stays fixed at 0.04 whatever
        /// scale holds.
        /// </summary>
        public void UpdateTransform()
        {
            if (health == status.Alive)
            {
                Matrix tempMatrix = new Matrix();
                Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z);

                tempMatrix.M11 = scale; // scale X axes
                tempMatrix.M22 = .04f; // scale Y axes
                tempMatrix.M33 = scale; // scale Z axes
                tempMatrix.M44 = 1;
                tempMatrix.M41 = position.X;
                tempMatrix.M42 = heightOffset;
                tempMatrix.M43 = position.Z;
                // Rotation comes first, then scale and translation, because XNA multiplies row
                // vectors left to right.
                Matrix.Multiply(ref rotMat, ref tempMatrix, out transform);
                heightLowered = false;
            }
        }

        /// <summary>
        /// Builds the same matrix as UpdateTransform, but 0.5 lower and with scale applied to Y as
        /// well. It runs whatever the health, and it marks heightLowered so Dying calls it only
        /// once.
        /// </summary>
        public void LowerHeight()
        {
            Matrix tempMatrix = new Matrix();
            Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z);

            tempMatrix.M11 = scale; // scale X axes
            tempMatrix.M22 = scale; // scale Y axes
            tempMatrix.M33 = scale; // scale Z axes
            tempMatrix.M44 = 1;
            tempMatrix.M41 = position.X;
            tempMatrix.M42 = heightOffset-0.5f;
            tempMatrix.M43 = position.Z;
            
            Matrix.Multiply(ref rotMat, ref tempMatrix, out transform);
            heightLowered = true;
        }

        /// <summary>
        /// Checks only vehicles in the character's own zone, unlike the adjacent-zone scan in
        /// Update. Inside a vehicle's sizeSquared (strictly), a dying character is finished off
        /// through Death, and any other character is handed to the vehicle's CollideWithPerson.
        /// </summary>
        public virtual void CheckVehicileCollision(EnvironmentManager environmentManager)
        {
            evadeCar = false;
            //test for collisions with vehicles
            foreach (Vehicle vehicle in environmentManager.zoneList[zone].allVehicles)
            {
                double lengthSquared = DistanceToTargetSquared(vehicle.position);
                //if vehicle is close enough to collide
                if (DistanceToTargetSquared(vehicle.position) < vehicle.sizeSquared)
                {
                    if (health == status.Dying)
                    {
                        Death(environmentManager);
                    }
                    else
                    {
                        vehicle.CollideWithPerson(this, environmentManager);
                    }
                }
            }
        }

        public static void SetContentManager(ContentManager cm)
        {
            Content = cm;
        }

        /// <summary>
        /// Must run before any character calls NextRand or FindStreetNode, because both read r2.
        /// </summary>
        public static void InitRand()
        {
            r2 = new Random();
        }

        /// <summary>
        /// Empty default that ignores the gamepad states and the inventory.
        /// </summary>
        public virtual void HandleInput(GamePadState gamePadState, GamePadState previousState, EnvironmentManager environmentManager, Inventory itemSet)
        {
        }

        /// <summary>
        /// Scans every zone adjacent to this one for live civilians, police, marines, vigilantes
        /// and PCs, and returns the nearest or null. closestPerson starts at sightRangeSquared, so
        /// a candidate must be strictly inside sight range. Afterwards closestTargetDistanceSquared
        /// holds the winner's distance, or sightRangeSquared when nobody qualified.
        /// </summary>
        public virtual Character LookForClosestHuman(EnvironmentManager environmentManager)
        {
            double closestPerson = sightRangeSquared;
            Character closestPersonObject = null;
            foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Civilian civvy in environmentManager.zoneList[zone.index].allCivilians)
                {
                    if (civvy.health == status.Alive)
                    {
                        // The distance is used twice. CheckClosestThreat offers this scanner to
                        // the civilian as that civilian's own threat, then the same value competes
                        // for the nearest-human result. The police, marine, vigilante and PC loops
                        // below follow the same pattern.
                        double tempLength = DistanceToTargetSquared(civvy.position);
                        // add civvi distances to current target
                        CheckClosestThreat(civvy, this, tempLength);
                        if (tempLength <= sightRangeSquared)
                        {
                            if (tempLength < closestPerson)
                            {
                                closestPerson = tempLength;
                                closestPersonObject = civvy;
                            }
                        }
                    }
                }
                foreach (Police pol in environmentManager.zoneList[zone.index].allPolice)
                {
                    if (pol.health == status.Alive)
                    {
                        double tempLength = DistanceToTargetSquared(pol.position);
                        // add cop distances to current target
                        CheckClosestThreat(pol, this, tempLength);
                        if (tempLength <= sightRangeSquared)
                        {
                            if (tempLength < closestPerson)
                            {
                                closestPerson = tempLength;
                                closestPersonObject = pol;
                            }
                        }
                    }
                }
                foreach (Marine marine in environmentManager.zoneList[zone.index].allMarines)
                {
                    if (marine.health == status.Alive)
                    {
                        double tempLength = DistanceToTargetSquared(marine.position);
                        // add marine distances to current target
                        CheckClosestThreat(marine, this, tempLength);
                        if (tempLength <= sightRangeSquared)
                        {
                            if (tempLength < closestPerson)
                            {
                                closestPerson = tempLength;
                                closestPersonObject = marine;
                            }
                        }
                    }
                }
                foreach (Vigilante vigilante in environmentManager.zoneList[zone.index].allVigilantes)
                {
                    if (vigilante.health == status.Alive)
                    {
                        double tempLength = DistanceToTargetSquared(vigilante.position);
                        // add vigilante distances to current target
                        CheckClosestThreat(vigilante, this, tempLength);
                        if (tempLength <= sightRangeSquared)
                        {
                            if (tempLength < closestPerson)
                            {
                                closestPerson = tempLength;
                                closestPersonObject = vigilante;
                            }
                        }
                    }
                }
                foreach (PC pc in environmentManager.zoneList[zone.index].allPCs)
                {
                    if (pc.health == status.Alive)
                    {
                        // if the player has the Stealth Belt on, they are undetectable...
                        int temptSightRangeSquared = sightRangeSquared;
                        // An active Stealth item hides the PC only while on foot. The range drops
                        // to -1, and a squared distance is never negative, so the range test below
                        // fails. The PC still receives this scanner as a threat through
                        // CheckClosestThreat.
                        foreach (Item itemIn in pc.inventory)
                        {
                            if (itemIn != null)
                            {
                                if (itemIn.type == Item.invType.Stealth && itemIn.active && pc.sweetRide == null)
                                    temptSightRangeSquared = -1;
                            }
                        }
                        // add player distances to current target
                        double tempLength = DistanceToTargetSquared(pc.position);
                        CheckClosestThreat(pc, this, tempLength);
                        if (tempLength <= temptSightRangeSquared)
                        {
                            if (tempLength < closestPerson)
                            {
                                // A PC in a vehicle is chosen on its true distance, but the
                                // recorded distance is quadrupled, so 16 becomes 64. A PC on foot
                                // at 20, scanned later, can then replace it.
                                if (pc.sweetRide != null)
                                    tempLength *= 4;
                                closestPerson = tempLength;
                                closestPersonObject = pc;
                            }
                        }
                    }
                }
            }
            closestTargetDistanceSquared = closestPerson;
            return closestPersonObject;
        }

        /// <summary>
        /// Considers only buildings in the character's own zone. It returns the building with
        /// civilians inside whose entrance is nearest, or null when none holds any. A value of -1
        /// marks that no candidate has been seen yet.
        /// </summary>
        public virtual Building LookForABuildingWithTastyHumans(EnvironmentManager environmentManager)
        {
            Building toReturn = null;
            double closestDistance = -1;
            foreach (Building building in environmentManager.zoneList[zone].allBuildings)
            {
                if (building.civilianPopulation > 0)
                {
                    double buildingDistance = DistanceToTargetSquared(building.entrance);
                    if ((closestDistance == -1) || (buildingDistance < closestDistance))
                    {
                        closestDistance = buildingDistance;
                        toReturn = building;
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Offers threat to self, not to this instance. self adopts it when it has no target yet
        /// (-1) or when threatDistance is smaller, and in both cases only within self's own
        /// sightRangeSquared. The instance the method is called on plays no part.
        /// </summary>
        public virtual void CheckClosestThreat(Character self, Character threat, double threatDistance)
        {
            //re-entrable
            if (self.closestTargetDistanceSquared == -1 && threatDistance <= self.sightRangeSquared)
            {
                self.closestTargetDistanceSquared = threatDistance;
                self.closestTarget = threat;
            }
            else if (self.closestTargetDistanceSquared > threatDistance && threatDistance <= self.sightRangeSquared)
            {
                self.closestTargetDistanceSquared = threatDistance;
                self.closestTarget = threat;
            }
        }

        /// <summary>
        /// Searches every PC in the level, not only nearby zones, and keeps the nearest live one
        /// within threshold, a squared distance compared inclusively. It returns null when none
        /// qualifies, and unlike LookForClosestHuman it leaves closestTargetDistanceSquared
        /// untouched.
        /// </summary>
        public virtual Character LookForClosestPC(EnvironmentManager environmentManager, int threshold)
        {
            double closestPerson = -1;
            Character closestPersonObject = null;
            foreach (PC pc in environmentManager.allPCs)
            {
                if (pc.health == status.Alive)
                {
                    double tempLength = DistanceToTargetSquared(pc.position);
                    if (tempLength <= threshold)
                    {
                        // first one so far
                        if (closestPerson == -1)
                        {
                            closestPerson = tempLength;
                            closestPersonObject = pc;
                        }
                            // closer than closest
                        else
                        {
                            if (tempLength < closestPerson)
                            {
                                closestPerson = tempLength;
                                closestPersonObject = pc;
                            }
                        }
                    }
                }
            }
            return closestPersonObject;
        }
            
        /// <summary>
        /// Needs a non-null closestTarget. It computes the yaw that would face the target, then
        /// picks the node in this zone whose yaw differs most from it, with the difference wrapped
        /// into 0 to pi. If the zone has no nodes, the best gap stays 0 and the character wanders.
        /// </summary>
        public virtual void FindEscape(EnvironmentManager environmentManager)
        {
            // find the node with the greatest angle from looking at the player
            Node bestNode = null;
            float bestAngle = 0f;
            float bestAngleDifference = 0;
            
            //     angle = cos-1 ( P1 dot P2 / |P1||P2| )
            float lookAtMe = (float)Math.Acos(Vector3.Dot( Vector3.Normalize(new Vector3(closestTarget.position.X - position.X, closestTarget.position.Y - position.Y, closestTarget.position.Z - position.Z)), Vector3.Forward));
            lookAtMe = NormalizeRotation(lookAtMe);
                if (closestTarget.position.X > position.X)
                    lookAtMe *= -1;
           
           
            foreach (Node node in environmentManager.zoneList[zone].nodes)
            {
                float nodeAngle = FindAngleToTarget(node.position);
                float angleDifference = Math.Abs(nodeAngle - lookAtMe);
                // Wraps the gap so it measures the short way round. Yaws 3.0 and -3.0 differ by
                // 6.0, which wraps to about 0.28.
                if (angleDifference > Math.PI)
                {
                    angleDifference = MathHelper.TwoPi-angleDifference;
                }
                // there is not best node yet
                if (bestNode == null)
                {
                    bestNode = node;
                    bestAngle = nodeAngle;
                    bestAngleDifference = angleDifference;
                }
                // better than best
                else if (angleDifference > bestAngleDifference)
                {
                    bestNode = node;
                    bestAngle = nodeAngle;
                    bestAngleDifference = angleDifference;
                }
            }
            // find nearest node, and its angle to target
            //if angle is large enough, turn and run
            if (bestAngleDifference > SCATTER_ANGLE_RADIANS)
            {
                // For example, a target straight ahead at yaw 0 and a node directly behind at yaw
                // pi give a gap of pi, well over 0.61, so the character turns toward that node.
                ChangeRotation(bestAngle);
            }
            else
            {
                Wander(environmentManager);
                //if angle is smaller, wander randomly
            }
        }

        /// <summary>
        /// Measures distance on the ground plane only. Y is computed but left out, so a point at
        /// (3, 10, 4) from the origin gives 25. Callers compare the result with the _SQUARED
        /// constants, which avoids a square root.
        /// </summary>
        public virtual double DistanceToTargetSquared(Vector3 target)
        {
            Vector3 difference = new Vector3();
            difference.X = target.X - position.X;
            difference.Y = target.Y - position.Y;
            difference.Z = target.Z - position.Z;
            double lengthSquared = difference.X * difference.X + difference.Z * difference.Z;
            return lengthSquared;
        }

        /// <summary>
        /// Ignores anything beyond sight range. If target is the current one, its stored distance
        /// is refreshed first, so a retreating current target keeps its slot until a strictly
        /// closer character arrives. A current target that leaves sight range keeps its old stored
        /// distance.
        /// </summary>
        public virtual void CheckIfCloser(Character target, double distance)
        {
            if (distance <= sightRangeSquared)
            {
                // we are currently targeting this character, store their closest distance
                if (target == closestTarget)
                {
                    closestTargetDistanceSquared = distance;
                }
                // do we have a target, or is this closer then the current one
                if (closestTarget == null || distance < closestTargetDistanceSquared)
                {
                    closestTarget = target;
                    closestTargetDistanceSquared = distance;
                }
            }
        }

        /// <summary>
        /// In the same zone the character heads straight for the entrance. Otherwise it heads for
        /// the first node of this zone, in list order, that is attached to the building's zone. If
        /// no node links to that zone the heading is unchanged, but the state still becomes
        /// LockedOn.
        /// </summary>
        public void PathfindToBuilding(Building building, EnvironmentManager environmentManager)
        {
            // if the building is in your zone, seek
            if (building.zone.index == zone)
            {
                Seek(building.entrance);
            }
            // otherwise find the node to go to take you to the zone the building is in
            else
            {
                bool found = false;
                foreach (Node node in environmentManager.zoneList[zone].nodes)
                {
                    foreach (Zone zone in node.attachedZones)
                    {
                        if (zone.index == building.zone.index)
                        {
                            found = true;
                            Seek(node.position);
                            break;
                        }
                    }
                    if (found)
                        break;
                }
            }
            pathfindingState = PathfindingStates.LockedOn;
        }

        /// <summary>
        /// Refuses and returns false when the character is already riding. On boarding, the
        /// character joins the vehicle's passenger list and its grid cell is freed. Move does not
        /// mark a cell again while sweetRide is set.
        /// </summary>
        public virtual bool EnterVehicle(Vehicle vehicle, EnvironmentManager environmentManager)
        {
            if (sweetRide == null)
            {
                sweetRide = vehicle;
                sweetRide.passangers.Add(this);
                environmentManager.SetSpaceAsEmpty(this);
                //special case, school bus should start escape now
                if (vehicle.type == Vehicle.VehicleType.SchoolBus)
                {
                    awareness = awarenessLevel.Escape;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Requires sweetRide to be set. It copies the vehicle's rotation, then picks a random
        /// whole-degree bearing around the vehicle and a point size + 0.8 units out from the
        /// current position. It repeats until WallCollision reports that point clear, and the loop
        /// only ends once such a point is found. Only walls are tested, not characters or vehicles.
        /// </summary>
        public virtual bool ExitVehicle(EnvironmentManager environmentManager)
        {
            // set direction to the same as the vehicle
            rotation = sweetRide.rotation;
            // calculate position in front of the vehicle
            bool allGood = false;
            do
            {
                tempPosition = position;
                Matrix rotMat = Matrix.CreateFromYawPitchRoll(sweetRide.rotation.Y + MathHelper.ToRadians((float)NextRand(0, 360)), 0.0f, 0.0f);
                tempPosition.X += Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat)).X * (sweetRide.size + 0.8f);
                tempPosition.Z += Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat)).Z * (sweetRide.size + 0.8f);
                allGood = environmentManager.WallCollision(tempPosition);
            } while (allGood);

            position = tempPosition;
            sweetRide.passangers.Remove(this);
            sweetRide = null;
            return true;
        }

        /// <summary>
        /// An open building, meaning not barred or with a barricade below 1, takes in civilians and
        /// zombies: the matching population counter goes up and the character is flagged ToRemove.
        /// Other types are unaffected. A zombie at a barred, barricaded building removes damage
        /// points per call, so barricade 5 with damage 1 takes five calls to open.
        /// </summary>
        public void EnterBuilding(Building building, EnvironmentManager environmentManager)
        {
            // building has no barricade, or building is not barred, then ok to Enter
            if (!building.barred || building.barricade < 1)
            {
                if (type == charType.Civilian)
                {
                    building.civilianPopulation++;
                    health = status.ToRemove;
                }
                else if (type == charType.Zombie)
                {
                    building.zombiePopulation++;
                    health = status.ToRemove;
                }
            }
            // building is barred and has a barricade
            else if (type == charType.Zombie)
            {
                building.barricade -= damage;
            }
        }

        /// <summary>
        /// In the same zone the character seeks the target directly. Otherwise it picks the node of
        /// this zone with the smallest nextNodeList distance to any node of the target's zone. Own
        /// nodes scoring 12 and 7 give the one at 7. Within NextToNode range of that node, it seeks
        /// the target itself. Always returns true.
        /// </summary>
        public bool PathfindToTarget(Character target, EnvironmentManager environmentManager)
        {
            //do they share zones
            if (target.zone == this.zone)
            {
                Seek(target.position);
                // gotta continue
                return true;
            }
            // target is far away, path find to it
            Node bestNode = null;
            // if there is only 1 node in this zone, just go there
            if (environmentManager.zoneList[zone].nodes.Count == 1)
            {
                bestNode = environmentManager.zoneList[zone].nodes[0];
                Seek(bestNode.position);
                return true;
            }
            else
            {
                double bestDistance = -1;
                // target node
                foreach (Node pointA in environmentManager.zoneList[target.zone].nodes)
                {
                    // current character's node
                    foreach (Node pointB in environmentManager.zoneList[zone].nodes)
                    {
                        // is it the first one
                        if (bestDistance == -1 || environmentManager.nextNodeList[pointB.index, pointA.index].Distance < bestDistance)
                        {
                            // nextNodeList is indexed [from, to] by node index, and its Distance
                            // field is the value minimised here. A bestDistance of -1 means no
                            // pair has been scored yet.
                            bestNode = pointB;
                            bestDistance = environmentManager.nextNodeList[pointB.index, pointA.index].Distance;
                        }
                    }
                }
                // shouldnt ever happen...
                if (bestNode != null)
                {
                    // if you are close to the node, now head to the final target location
                    if (NextToNode(environmentManager, bestNode))
                    {
                        // The NextToNode test just above also switched pathfindingState to
                        // CloseToNode.
                        Seek(target.position);
                    }
                    else
                    {
                        Seek(bestNode.position);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Runs the same search as the Character overload, but bestNode is used without a null
        /// check, so the target's zone must have at least one node.
        /// </summary>
        public bool PathfindToTarget(Vehicle target, EnvironmentManager environmentManager)
        {
            //do they share zones
            if (target.zone == this.zone)
            {
                Seek(target.position);
                // gotta continue
                return true;
            }
            // target is far away, path find to it
            Node bestNode = null;
            // if there is only 1 node in this zone, just go there
            if (environmentManager.zoneList[zone].nodes.Count == 1)
            {
                bestNode = environmentManager.zoneList[zone].nodes[0];
                Seek(bestNode.position);
                return true;
            }
            else
            {
                double bestDistance = -1;
                // target node
                foreach (Node pointA in environmentManager.zoneList[target.zone].nodes)
                {
                    // current character's node
                    foreach (Node pointB in environmentManager.zoneList[zone].nodes)
                    {
                        // is it the first one
                        if (bestDistance == -1 || environmentManager.nextNodeList[pointB.index, pointA.index].Distance < bestDistance)
                        {
                            bestNode = pointB;
                            bestDistance = environmentManager.nextNodeList[pointB.index, pointA.index].Distance;
                        }
                    }
                }
                // if you are close to the node, now head to the final target location
                if (NextToNode(environmentManager, bestNode))
                {
                    Seek(target.position);
                }
                else
                {
                    Seek(bestNode.position);
                }
                return true;
            }
        }

        /// <summary>
        /// Runs the same search as the Vehicle overload, with the same requirement that the
        /// target's zone has at least one node.
        /// </summary>
        public bool PathfindToTarget(Item target, EnvironmentManager environmentManager)
        {
            //do they share zones
            if (target.zone == this.zone)
            {
                Seek(target.position);
                // gotta continue
                return true;
            }
            // target is far away, path find to it
            Node bestNode = null;
            // if there is only 1 node in this zone, just go there
            if (environmentManager.zoneList[zone].nodes.Count == 1)
            {
                bestNode = environmentManager.zoneList[zone].nodes[0];
                Seek(bestNode.position);
                return true;
            }
            else
            {
                double bestDistance = -1;
                // target node
                foreach (Node pointA in environmentManager.zoneList[target.zone].nodes)
                {
                    // current character's node
                    foreach (Node pointB in environmentManager.zoneList[zone].nodes)
                    {
                        // is it the first one
                        if (bestDistance == -1 || environmentManager.nextNodeList[pointB.index, pointA.index].Distance < bestDistance)
                        {
                            bestNode = pointB;
                            bestDistance = environmentManager.nextNodeList[pointB.index, pointA.index].Distance;
                        }
                    }
                }
                // if you are close to the node, now head to the final target location
                if (NextToNode(environmentManager, bestNode))
                {
                    Seek(target.position);
                }
                else
                {
                    Seek(bestNode.position);
                }
                return true;
            }
        }

        /// <summary>
        /// Looks at every entrance node of every evacuation zone. Being within NextToNode range of
        /// any entrance ends the search at once with a seek to that zone's spawnPoint, leaving the
        /// state at CloseToNode. Otherwise it keeps the pair of own-zone node and entrance node
        /// with the smallest nextNodeList distance.
        /// </summary>
        public void PathfindToClosestEvacuation(EnvironmentManager environmentManager)
        {
            Node bestNode = null; Node bestEntranceNode = null;
            double bestDistance = -1;
            foreach (Zone dropOffZone in environmentManager.evacZones)
            {
                // check for nodes within this zone
                foreach (Node entranceNode in dropOffZone.nodes)
                {
                    // is this node within my zone, if so, head there
                    if (NextToNode(environmentManager, entranceNode))
                    {
                        Seek(dropOffZone.spawnPoint);
                        return;
                    }
                    foreach (Node myNode in environmentManager.zoneList[zone].nodes)
                    {
                        // is it the first one
                        if (bestDistance == -1 || environmentManager.nextNodeList[myNode.index, entranceNode.index].Distance < bestDistance)
                        {
                            bestNode = myNode;
                            bestEntranceNode = entranceNode;
                            bestDistance = environmentManager.nextNodeList[myNode.index, entranceNode.index].Distance;
                        }
                    }
                }
            }
            // our node
            if (bestNode != null)
            {
                // if you are close to the node, now head to the final target location
                if (NextToNode(environmentManager, bestNode))
                {
                    // When the character is already at the best own node, the next hop comes from
                    // the table's NextNode. The character then advances node by node toward the
                    // entrance instead of seeking the node it stands on.
                    targetNode = environmentManager.nextNodeList[bestNode.index, bestEntranceNode.index].NextNode;
                }
                else
                {
                    targetNode = bestNode;
                }
                Seek(targetNode.position);
            }
            // Set last, so it replaces any CloseToNode that NextToNode wrote above. With no
            // evacuation zones or nodes nothing is sought, but the state still becomes LockedOn.
            pathfindingState = PathfindingStates.LockedOn;
        }

        /// <summary>
        /// For a non-null node within CLOSETONODE_RANGE_SQUARED (6, about 2.45 units), it returns
        /// true and sets pathfindingState to CloseToNode as a side effect. A null node returns
        /// false.
        /// </summary>
        public bool NextToNode(EnvironmentManager environmentManager, Node testNode)
        {
            if (testNode != null && environmentManager.DistanceToTargetSquared(this.position, testNode.position) <= CLOSETONODE_RANGE_SQUARED)
            {
                pathfindingState = PathfindingStates.CloseToNode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the yaw that faces target, within -pi to pi. The acos of the dot product with
        /// Vector3.Forward (0, 0, -1) gives the unsigned angle, and the sign flips for targets on
        /// the +X side because a positive yaw turns Forward toward -X. A target straight along +X
        /// gives acos(0) = pi/2, negated to -pi/2, which turns Forward to (1, 0, 0).
        /// </summary>
        public virtual float FindAngleToTarget(Vector3 target)
        {
            float angleToTarget = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(new Vector3(target.X-position.X,target.Y-position.Y,target.Z-position.Z)), Vector3.Forward));
            if (target.X > position.X)
                angleToTarget *= -1;

            return angleToTarget;
        }

        /// <summary>
        /// Sets only the turn target. The heading changes over later Move calls through Rotate.
        /// </summary>
        public virtual void Seek(Vector3 target)
        {
            float angleToTarget = FindAngleToTarget(target);
            ChangeRotation(angleToTarget);
        }

        /// <summary>
        /// Mirrors FindAngleToTarget for the vector pointing from target to this character, giving
        /// the yaw that faces directly away. The sign flips when the character is on the +X side of
        /// target.
        /// </summary>
        public virtual void Avoid(Vector3 target)
        {
            float angleToTarget = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(new Vector3(position.X - target.X, position.Y - target.Y, position.Z - target.Z)), Vector3.Forward));

            if (target.X < position.X)
                angleToTarget *= -1;
            
            ChangeRotation(angleToTarget);
        }

        /// <summary>
        /// Frees this character's grid cell first so its own occupancy cannot block its step, then
        /// dispatches on movement. Run goes through Jog, which picks RUN_MULTIPLIER itself. After
        /// the bounds check and one Rotate step, the cell is marked again, but only for a live
        /// character on foot.
        /// </summary>
        public virtual void Move(EnvironmentManager environmentManager)
        {
            environmentManager.SetSpaceAsEmpty(this);
            if (movement == movementMode.Run)
            {
                Jog(environmentManager);
            }
            else if (movement == movementMode.Walk)
            {
                Walk(environmentManager);
            }
            else if (movement == movementMode.Jog)
            {
                Jog(environmentManager);
            }
            else if (movement == movementMode.Stop)
            {
                //do nothing
            }
            else if (movement == movementMode.Scanning)
            {
                Wander(environmentManager);
            }
            else if (movement == movementMode.Backpeddle)
            {
                Backpeddle(environmentManager);
            }
            CheckForBounds(environmentManager);
            if (rotating)
            {
                Rotate();
                // Keeps the stored yaw in range after the step; 3.2 becomes about -3.08.
                rotation.Y = NormalizeRotation(rotation.Y);
            }
            if (health == status.Alive && sweetRide == null)
            {
                environmentManager.SetSpaceAsOccupied(this);
            }
        }

        /// <summary>
        /// Tests the committed position but clamps tempPosition, so a clamp only takes effect when
        /// a later AcceptPosition copies it. Each crossed edge also triggers AboutFace. Z is
        /// compared against the same minXBound and maxXBound as X.
        /// </summary>
        public virtual void CheckForBounds(EnvironmentManager environmentManager)
        {
            // check for bounds on X
            if (position.X > environmentManager.maxXBound)
            {
                tempPosition.X = environmentManager.maxXBound;
                AboutFace();
            }
            if (position.X < environmentManager.minXBound)
            {
                tempPosition.X = environmentManager.minXBound;
                AboutFace();
            }
            // check for bounds on Z
            if (position.Z > environmentManager.maxXBound)
            {
                    tempPosition.Z = environmentManager.maxXBound;
                    AboutFace();
            }
            if (position.Z < environmentManager.minXBound)
            {
                    tempPosition.Z = environmentManager.minXBound;
                    AboutFace();
            }
        }

        /// <summary>
        /// Tries one step at a random yaw near the current heading, at the distance the current
        /// mode would move: speed, double or triple. On success it moves position directly, leaves
        /// rotation as it was and drops all pathfinding. Once 60 attempts have been counted on the
        /// shared sidestepsThisTick, it returns true without moving. Modes other than Walk, Jog and
        /// Run return false.
        /// </summary>
        public virtual bool SideStep(EnvironmentManager environmentManager)
        {
            // limit the number of sidesteps per tick
            if (environmentManager.sidestepsThisTick >= 60)
            {
                return true;
            }
            else
            {
                environmentManager.sidestepsThisTick++;
                // NextRand(-100, 100) gives -100 to 99, so the offset runs from -1.5 to 1.485
                // radians.
                float potentialAngle = rotation.Y + NextRand(-100, 100) * 0.01f * WANDER_VALUE;
                potentialAngle = NormalizeRotation(potentialAngle);
                //also try to sidestep
                Vector3 testPosition = position;
                Vector3 heading = new Vector3();
                Vehicle collision;
                if (movement == movementMode.Walk)
                {
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(potentialAngle, 0.0f, 0.0f);
                    heading = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
                    testPosition.X = testPosition.X + heading.X * speed;
                    testPosition.Z = testPosition.Z + heading.Z * speed;
                    collision = CollideWithVehicle(environmentManager, testPosition);
                    if (environmentManager.IsSpaceOccupied(testPosition) || environmentManager.WallCollision(testPosition) || collision != null)
                    {
                        return false;
                    }
                    else
                    {
                        position = testPosition;
                        targetNode = null;
                        walkToNode = null;
                        pathfindingState = PathfindingStates.None;
                        return true;
                    }

                }
                else if (movement == movementMode.Jog)
                {
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(potentialAngle, 0.0f, 0.0f);
                    heading = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
                    testPosition.X = testPosition.X + heading.X * speed * JOG_MULTIPLIER;
                    testPosition.Z = testPosition.Z + heading.Z * speed * JOG_MULTIPLIER;
                    collision = CollideWithVehicle(environmentManager, testPosition);
                    if (environmentManager.IsSpaceOccupied(testPosition) || environmentManager.WallCollision(testPosition) || collision != null)
                    {
                        return false;
                    }
                    else
                    {
                        position = testPosition;
                        targetNode = null;
                        walkToNode = null;
                        pathfindingState = PathfindingStates.None;
                        return true;
                    }
                }
                else if (movement == movementMode.Run)
                {
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(potentialAngle, 0.0f, 0.0f);
                    heading = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
                    testPosition.X = testPosition.X + heading.X * speed * RUN_MULTIPLIER;
                    testPosition.Z = testPosition.Z + heading.Z * speed * RUN_MULTIPLIER;
                    collision = CollideWithVehicle(environmentManager, testPosition);
                    if (environmentManager.IsSpaceOccupied(testPosition) || environmentManager.WallCollision(testPosition) || collision != null)
                    {
                        return false;
                    }
                    else
                    {
                        position = testPosition;
                        targetNode = null;
                        walkToNode = null;
                        pathfindingState = PathfindingStates.None;
                        return true;
                    }
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Steps opposite the facing direction one axis at a time. X is tested and accepted or
        /// reset before Z is added, so a blocked X does not stop the Z part. PCs back up at a third
        /// of speed, so 0.1 becomes about 0.033. A reset on either axis also clears pathfinding.
        /// </summary>
        public virtual void Backpeddle(EnvironmentManager environmentManager)
        {
            float moveSpeed = -speed;

            // PCs walk backwards at a third of their speed
            if (type == charType.PC)
                moveSpeed = moveSpeed / 3;

            // Forward rotated by the current yaw is the facing direction. Multiplying it by the
            // negative moveSpeed steps backward.
            Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, 0.0f, 0.0f);
            tempPosition.X += Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat)).X * moveSpeed;
            // check against other characters
            if (environmentManager.WallCollision(tempPosition) || environmentManager.IsSpaceOccupied(tempPosition) || environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this))
                ResetPosition();
            else if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                ResetPosition();
            else
                AcceptPosition();
            tempPosition.Z += Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat)).Z * moveSpeed;
            // check against other characters
            if (environmentManager.WallCollision(tempPosition) || environmentManager.IsSpaceOccupied(tempPosition) || environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this))
                ResetPosition();
            else if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                ResetPosition();
            else
                AcceptPosition();
        }

        /// <summary>
        /// Picks a random node of the zone only while walkToNode is empty, and keeps it only if it
        /// is more than 5 units away (25 squared). A nearer pick is dropped, and another is drawn
        /// on a later call.
        /// </summary>
        public virtual void FindStreetNode(EnvironmentManager environmentManager)
        {
            // when you need a new node
            if ((walkToNode == null ) )
            {
                Zone currentZone = environmentManager.zoneList[zone];
                int nodeIndex = r2.Next(0, environmentManager.zoneList[zone].nodes.Count);
                Node nextNode = currentZone.nodes[nodeIndex];
                if (DistanceToTargetSquared(nextNode.position) > 5 * 5)
                {
                    walkToNode = nextNode;
                    Seek(walkToNode.position);
                }
            }
        }

        /// <summary>
        /// Sets a turn target (a random street node in Street zones, a random drift elsewhere) and
        /// lets turrets override it. It then tests one full step along the current rotation.Y. Each
        /// rejection resets the step and calls AboutFace, checked in order: Marine leash, wall,
        /// barrier or road block or repulsion field, vehicle. Occupancy by other characters is not
        /// tested here.
        /// </summary>
        public virtual void Walk(EnvironmentManager environmentManager)
        {
            // calculate new position
            float moveSpeed = speed;
            if (type != charType.Zombie)
            {
                // A booster PC counts within 1800 squared, about 42.4 units, checked over the PCs
                // of every adjacent zone. A speed of 0.1 becomes 0.2.
                float boostedSpeed = moveSpeed + moveSpeed; //doubled once, however many boosters are near
                foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (PC pc in zone.allPCs)
                    {
                        if (pc.humanSpeedBooster && DistanceToTargetSquared(pc.position) <= 1800)
                        {
                            moveSpeed = boostedSpeed;
                            break;
                        }
                    }
                }
            }
            if (environmentManager.zoneList[zone].type == Zone.zoneType.Street)
                FindStreetNode(environmentManager);
            else
                Wander(environmentManager);
            if (type != charType.Zombie)
            {
                if (environmentManager.turretsInLevel > 0)
                    CheckTurrets(environmentManager);
            }
            // we have the direction we need to go...update temp character
            Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, 0.0f, 0.0f);
            Vector3 temp = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
            tempPosition.X += temp.X * moveSpeed;
            tempPosition.Z += temp.Z * moveSpeed;
            // keep within a Marine's hovering thing
            if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
            {
                ResetPosition();
                AboutFace();
            }
            // check againt walls
            else if (environmentManager.WallCollision(tempPosition))
            {
                ResetPosition();
                AboutFace();
            }
            // check against barriers puzzled out by PCs
            else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
            {
                ResetPosition();
                AboutFace();
            }
            // check against vehicles
            else if (CollideWithVehicle(environmentManager, tempPosition) != null)
            {
                ResetPosition();
                AboutFace();
            }
            else
            {
                AcceptPosition();
            }
        }

        /// <summary>
        /// Returns the first vehicle, in adjacency order and then list order, whose sizeSquared
        /// reaches testPosition (inclusive), or null. It tests a hypothetical point, not the
        /// committed position, so callers can probe a step before taking it.
        /// </summary>
        public virtual Vehicle CollideWithVehicle(EnvironmentManager environmentManager, Vector3 testPosition)
        {
            for (int i = 0; i < environmentManager.zoneList[zone].adjacency.Count; i++)
            {
                for (int j = 0; j < environmentManager.zoneList[zone].adjacency[i].allVehicles.Count; j++)
                {
                    if (environmentManager.DistanceToTargetSquared(testPosition, environmentManager.zoneList[zone].adjacency[i].allVehicles[j].position) <= environmentManager.zoneList[zone].adjacency[i].allVehicles[j].sizeSquared)
                    {
                        return environmentManager.zoneList[zone].adjacency[i].allVehicles[j];
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Each call without a turn raises wander by one, so the turn chance per call grows
        /// linearly as wander / 4000 and reaches certainty after 4000 calls. A turn picks a target
        /// within about 1.5 radians of the current yaw and resets the counter.
        /// </summary>
        public virtual void Wander(EnvironmentManager environmentManager)
        {
            if (NextRand(0, WANDER_FREQUENCY) < wander)
            {
                ChangeRotation(rotation.Y + NextRand(-100, 100) * 0.01f * WANDER_VALUE); //pick randomly so that they will eventually choose the same as rotationSpeed;
                wander = 0;
            }
            else
                wander++;
        }

        /// <summary>
        /// Needs the eating cooldown at zero or below and a target on foot. The bite lands only
        /// strictly inside 2 units (BITE_REACH_SQUARED 4).
        /// </summary>
        public virtual void Bite(Character target, EnvironmentManager environmentManager)
        {
            if (target != null && eating <= 0 && target.sweetRide==null)
            {
                if (DistanceToTargetSquared(target.position) < BITE_REACH_SQUARED) // excessivly difficult to bite some with the bounding radii not being exact
                {
                    //hit
                    BiteDamage(target, environmentManager);
                }
            }
        }

        /// <summary>
        /// A PileOfMeat gets a larger reach that shrinks as it is eaten, 4 + 36 * hitPoints / 3000
        /// squared: 3000 hit points allow about 6.3 units, 1500 about 4.7. Every item also counts
        /// within the plain 2-unit reach.
        /// </summary>
        public virtual void Bite(Item target, EnvironmentManager environmentManager)
        {
            if (target != null && eating <= 0)
            {
                // in case its a big pile of meat, ok to just get close to it on its radial distance
                if (((target.type == Item.invType.PileOfMeat && DistanceToTargetSquared(target.position) < BITE_REACH_SQUARED + (6 * 6) * (target.hitPoints / 3000f))) || DistanceToTargetSquared(target.position) < BITE_REACH_SQUARED)  // excessivly difficult to bite some with the bounding radii not being exact
                {
                    //hit
                    BiteDamage(target, environmentManager);
                }
            }
        }

        /// <summary>
        /// The victim reaches Dying through CheckIfDead. A kill clears this character's target,
        /// starts the 40-tick eating cooldown and plays a random scream.
        /// </summary>
        public virtual void BiteDamage(Character target, EnvironmentManager environmentManager)
        {
            target.hitPoints -= damage;
            target.infected = true;
            if (target.CheckIfDead(environmentManager))
            {
                closestTarget = null;
                eating = ZOMBIE_EAT_TIMER;
                environmentManager.RandomScream();
            }
        }

        /// <summary>
        /// Only a destroyed item clears closestItem. A damaged item stays targeted.
        /// </summary>
        public virtual void BiteDamage(Item target, EnvironmentManager environmentManager)
        {
            target.hitPoints -= damage;
            if (target.CheckIfDestroyed(environmentManager))
            {
                closestItem = null;
            }
        }

        /// <summary>
        /// Only the Zombie type does anything here. It removes hit points and slows the vehicle by
        /// 0.2 * hitPoints / 100 * (100 - weight) / 8, so a 100-hit-point zombie against weight 60
        /// gives 0.2 * 40 / 8 = 1.0. Once the vehicle has stopped, its driver is bitten with no
        /// reach or cooldown check.
        /// </summary>
        public virtual void HitVehicle(EnvironmentManager environmentManager, Vehicle tempVehicle)
        {
            // bump against a vehicle...slam into it for vehicle/humans!
            if (this.type == Character.charType.Zombie)
            {
                tempVehicle.hitPoints -= this.damage;
                //zombies hack up a vehicle, slowing it down WHICH IS THEN MULTIPLIED BECAUSE FRAMES ARE SKIPPED!
                tempVehicle.DecreaseSpeed(0.2f * (this.hitPoints) / 100 * (100 - tempVehicle.weight) / 8);
                if (tempVehicle.velocity == 0 && tempVehicle.driver != null)
                {
                    BiteDamage(tempVehicle.driver, environmentManager);
                }
            }
        }
        /// <summary>
        /// Moves at JOG_MULTIPLIER or RUN_MULTIPLIER times speed depending on movement, which is
        /// why Move sends Run here too. Normally one full step is tested. After a wall or barrier
        /// hit on the previous call, this call tries X and Z separately so the character slides
        /// along the obstacle.
        /// </summary>
        public virtual void Jog(EnvironmentManager environmentManager)
        {
            //calculate new position
            float moveSpeed = speed;
            if (movement == movementMode.Jog)
                moveSpeed = moveSpeed * JOG_MULTIPLIER;
            else if (movement == movementMode.Run)
                moveSpeed = moveSpeed * RUN_MULTIPLIER;
            if (type != charType.Zombie)
            {
                float boostedSpeed = moveSpeed + moveSpeed; //doubled once, however many boosters are near
                foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (PC pc in zone.allPCs)
                    {
                        if (pc.humanSpeedBooster && DistanceToTargetSquared(pc.position) <= 1800)
                        {
                            moveSpeed = boostedSpeed;
                            break;
                        }
                    }
                }
                // Called for every non-zombie. CheckTurrets returns at once when the level has no
                // turrets.
                CheckTurrets(environmentManager);
            }
            // we have the direction we need to go...update temp character
            Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, 0.0f, 0.0f);
            Vector3 temp = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
            if (!wallCollisionLastFrame)
            {
                tempPosition.X += temp.X * moveSpeed;
                tempPosition.Z += temp.Z * moveSpeed;
                // The vehicle probe is taken first but only consulted after the leash, wall and
                // barrier tests have passed.
                Vehicle collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                // keep within a Marine's hovering thing
                if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                {
                    ResetPosition();
                }
                // check against walls
                else if (environmentManager.WallCollision(tempPosition))
                {
                    ResetPosition();
                    wallCollisionLastFrame = true;
                }
                // check against barriers puzzled out by PCs
                else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
                {
                    ResetPosition();
                    wallCollisionLastFrame = true;
                }
                // check against vehicles
                else if (collisionVehicle != null)
                {
                    // A zombie that meets a MeatTruck stops and attacks it instead of
                    // sidestepping. In other cases a sidestep is tried, and only if it fails does
                    // the character stop, set the wall flag and call HitVehicle, which in this
                    // base class affects zombies only.
                    if (type == charType.Zombie && collisionVehicle.type == Vehicle.VehicleType.MeatTruck)
                    {
                        ResetPosition();
                        HitVehicle(environmentManager, collisionVehicle);
                    }
                    else if (!SideStep(environmentManager))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                        // humans are always gonna be incapacitated by slamming into vehicles at least for a timeout 
                        HitVehicle(environmentManager, collisionVehicle);
                    }
                }
               // check against other characters
                else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                {
                    // When a crowd blocks the step, the character first tries to sidestep, and
                    // each failure adds one to crowdFrustration. At CROWD_FRUSTRATION_TOLERANCE
                    // (20) this branch no longer matches, so the final else accepts the step into
                    // the occupied cell and resets the count.
                    if (!SideStep(environmentManager))
                    {
                        crowdFrustration++;
                        crowdCollisionLastFrame = true;
                        ResetPosition();
                    }
                }
                else
                {
                    crowdFrustration = 0;
                    AcceptPosition();
                }
            }
            // if you hit a wall last frame, this tries to move all the way along the wall without stopping
            else
            {
                // Both flags are cleared before the axis moves. Either axis can set
                // wallCollisionLastFrame again, which keeps split-axis mode for the following
                // call.
                wallCollisionLastFrame = false;
                crowdCollisionLastFrame = false;
                Vehicle collisionVehicle = null;
                // if ok to move on X axis
                if (temp.X != 0)
                {
                    // X is tried alone. A reset returns tempPosition to position, so the Z step
                    // below starts from the result of the X test.
                    tempPosition.X += temp.X * moveSpeed;
                    collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    // keep within a Marine's hovering thing
                    if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                    {
                        ResetPosition();
                    }
                    // check against walls
                    else if (environmentManager.WallCollision(tempPosition))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    // check against vehicles
                    else if (collisionVehicle != null)
                    {
                        // zombies chow down, everyone else gets stunned
                        if (type == charType.Zombie && collisionVehicle.type == Vehicle.VehicleType.MeatTruck)
                        {
                            ResetPosition();
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                        else if (!SideStep(environmentManager))
                        {
                            ResetPosition();
                            wallCollisionLastFrame = true;
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                    }
                    // check against other characters
                    else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                    {
                        if (!SideStep(environmentManager))
                        {
                            crowdFrustration++;
                            crowdCollisionLastFrame = true;
                            ResetPosition();
                        }
                    }
                    else
                    {
                        crowdFrustration = 0;
                        AcceptPosition();
                    }
                }
                // if ok to move on Z axis
                if (temp.Z != 0)
                {
                    // The Z half repeats every X test. When both halves are accepted, the net
                    // movement equals one normal step.
                    tempPosition.Z += temp.Z * moveSpeed;
                    collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    // keep within a Marine's hovering thing
                    if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                    {
                        ResetPosition();
                    }
                    // check against walls
                    else if (environmentManager.WallCollision(tempPosition))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    // check against vehicles
                    else if (collisionVehicle != null)
                    {
                        // zombies chow down vehicles, everyone else gets stunned
                        if (type == charType.Zombie && collisionVehicle.type==Vehicle.VehicleType.MeatTruck)
                        {
                            ResetPosition();
                            HitVehicle(environmentManager, collisionVehicle);
                        }// try a sidestep, otherwise, just stop
                        else if (!SideStep(environmentManager))
                        {
                            ResetPosition();
                            wallCollisionLastFrame = true;
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                    }
                    // check against other characters
                    else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                    {
                        if (!SideStep(environmentManager))
                        {
                            // only apply the frustration on one axis 
                            crowdFrustration++;
                            crowdCollisionLastFrame = true;
                            ResetPosition();
                        }
                    }
                    else
                    {
                        crowdFrustration = 0;
                        AcceptPosition();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two-phase stepping as Jog, but always at RUN_MULTIPLIER times speed
        /// whatever movement holds. With speed 0.1 that is 0.3 per call, or 0.6 beside a booster
        /// PC.
        /// </summary>
        public virtual void Run(EnvironmentManager environmentManager)
        {
            //calculate new position
            float moveSpeed = speed * RUN_MULTIPLIER;
            if (type != charType.Zombie)
            {
                float boostedSpeed = moveSpeed + moveSpeed; //doubled once, however many boosters are near
                foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (PC pc in zone.allPCs)
                    {
                        if (pc.humanSpeedBooster && DistanceToTargetSquared(pc.position) <= 1800)
                        {
                            moveSpeed = boostedSpeed;
                            break;
                        }
                    }
                }
                CheckTurrets(environmentManager);
            }
            // we have the direction we need to go...update temp character
            Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, 0.0f, 0.0f);
            Vector3 temp = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotMat));
            if (!wallCollisionLastFrame)
            {
                tempPosition.X += temp.X * moveSpeed;
                tempPosition.Z += temp.Z * moveSpeed;
                Vehicle collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                // keep within a Marine's hovering thing
                if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                {
                    ResetPosition();
                }
                // check against walls
                else if (environmentManager.WallCollision(tempPosition))
                {
                    ResetPosition();
                    wallCollisionLastFrame = true;
                }
                // check against barriers puzzled out by PCs
                else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this) || environmentManager.RepulsionFieldCollision(this))
                {
                    ResetPosition();
                    wallCollisionLastFrame = true;
                }
                // check against vehicles
                else if (collisionVehicle != null)
                {
                    if (type==charType.Zombie && collisionVehicle.type == Vehicle.VehicleType.MeatTruck)
                    {
                        ResetPosition();
                        HitVehicle(environmentManager, collisionVehicle);
                    }
                    else if (!SideStep(environmentManager))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                        // humans are always gonna be incapacitated by slamming into vehicles at least for a timeout 
                        HitVehicle(environmentManager, collisionVehicle);
                    }
                }
                // check against other characters
                else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                {
                    if (!SideStep(environmentManager))
                    {
                        crowdFrustration++;
                        crowdCollisionLastFrame = true;
                        ResetPosition();
                    }
                }
                else
                {
                    crowdFrustration = 0;
                    AcceptPosition();
                }
            }
            // if you hit a wall last frame, this tries to move all the way along the wall without stopping
            else
            {
                wallCollisionLastFrame = false;
                crowdCollisionLastFrame = false;
                Vehicle collisionVehicle = null;
                // if ok to move on X axis
                if (temp.X != 0)
                {
                    tempPosition.X += temp.X * moveSpeed;
                    collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    // keep within a Marine's hovering thing
                    if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                    {
                        ResetPosition();
                    }
                    // check against walls
                    else if (environmentManager.WallCollision(tempPosition))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    // check against vehicles
                    else if (collisionVehicle != null)
                    {
                        if (type == charType.Zombie && collisionVehicle.type == Vehicle.VehicleType.MeatTruck)
                        {
                            ResetPosition();
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                        else if (!SideStep(environmentManager))
                        {
                            ResetPosition();
                            wallCollisionLastFrame = true;
                            // humans are always gonna be incapacitated by slamming into vehicles at least for a timeout 
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                    }
                    // check against other characters
                    else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                    {
                        if (!SideStep(environmentManager))
                        {
                            crowdFrustration++;
                            crowdCollisionLastFrame = true;
                            ResetPosition();
                        }
                    }
                    else
                    {
                        crowdFrustration = 0;
                        AcceptPosition();
                    }
                }
                // if ok to move on Z axis
                if (temp.Z != 0)
                {
                    tempPosition.Z += temp.Z * moveSpeed;
                    collisionVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    // keep within a Marine's hovering thing
                    if (type == charType.Marine && environmentManager.DistanceToTargetSquared(tempPosition, anchorPoint) > MARINE_WANDER_RANGE_SQUARED)
                    {
                        ResetPosition();
                    }
                    // check against walls
                    else if (environmentManager.WallCollision(tempPosition))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    else if (environmentManager.BarrierCollision(this) || environmentManager.RoadBlockCollision(this) || environmentManager.RepulsionFieldCollision(this))
                    {
                        ResetPosition();
                        wallCollisionLastFrame = true;
                    }
                    // check against vehicles
                    else if (collisionVehicle != null)
                    {
                        if (type == charType.Zombie && collisionVehicle.type==Vehicle.VehicleType.MeatTruck)
                        {
                            ResetPosition();
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                        else if (!SideStep(environmentManager))
                        {
                            ResetPosition();
                            wallCollisionLastFrame = true;
                            // humans are always gonna be incapacitated by slamming into vehicles at least for a timeout 
                            HitVehicle(environmentManager, collisionVehicle);
                        }
                            
                    }
                    // check against other characters
                    else if (environmentManager.IsSpaceOccupied(tempPosition) && crowdFrustration < CROWD_FRUSTRATION_TOLERANCE)
                    {
                        if (!SideStep(environmentManager))
                        {
                            // only apply the frustration on one axis 
                            crowdFrustration++;
                            crowdCollisionLastFrame = true;
                            ResetPosition();
                        }
                    }
                    else
                    {
                        crowdFrustration = 0;
                        AcceptPosition();
                    }
                }
            }
        }

        /// <summary>
        /// Discards the pending step by copying position back into tempPosition. Pathfinding is
        /// cleared too, so the next pathfind call starts from None with no waypoints.
        /// </summary>
        public virtual void ResetPosition()
        {
            // temporarily reset pathfinding
            targetNode = null;
            walkToNode = null;
            pathfindingState = PathfindingStates.None;
            tempPosition = position;
        }

        /// <summary>
        /// Commits the tested step. The grid cell is updated later by Move, not here.
        /// </summary>
        public virtual void AcceptPosition()
        {
            position = tempPosition;
        }

        /// <summary>
        /// Turns rotation.Y one step toward rotationTarget per call, three times faster in Run or
        /// Stop. A raw gap above pi means the short way crosses the plus-or-minus pi seam, so the
        /// step direction is inverted. Yaw 3.0 toward -3.0 has a gap of 6.0, flipped to -0.28. With
        /// step 0.1 the yaw goes to 3.1, then 3.2, which Move normalizes to about -3.08. A gap
        /// below one step snaps to the target and stops rotating.
        /// </summary>
        public virtual void Rotate()
        {
            // calculate new rotation
            rotation.Y = NormalizeRotation(rotation.Y);
            rotationTarget = NormalizeRotation(rotationTarget);

            // Stop also triples the turn rate, so a standing character turns as fast as a running
            // one.
            if (movement == movementMode.Run || movement == movementMode.Stop)
            {
                tempRotationSpeed = rotationSpeed * RUN_MULTIPLIER;
            }
            else
            {
                tempRotationSpeed = rotationSpeed;
            }
            flippedOverPi = false;
            rotationDistance = Math.Abs(rotation.Y - rotationTarget);
            // if the distance is too great, we passed for through the 180 degree mark
            if (rotationDistance > MathHelper.Pi)
            {
                flippedOverPi = true;
                rotationDistance = -(MathHelper.TwoPi - rotationDistance);
            }
            if (Math.Abs(rotationDistance) < tempRotationSpeed)
            {
                rotation.Y = rotationTarget;
                rotating = false;
            }
            else if (rotation.Y > rotationTarget)
            {
                // if we didnt flip the numerical rotation
                if (!flippedOverPi)
                {
                    rotation.Y -= tempRotationSpeed;
                }
                // we did flip out numerical rotation
                else
                {
                    rotation.Y += tempRotationSpeed;
                }
            }
            else
            {
                // if we didnt flip the numerical rotation
                if (!flippedOverPi)
                {
                    rotation.Y += tempRotationSpeed;
                }
                // we did flip out numerical rotation
                else
                {
                    rotation.Y -= tempRotationSpeed;
                }
            }
        }

        /// <summary>
        /// The latest call wins because the target is overwritten, and Move keeps calling Rotate
        /// while rotating is true.
        /// </summary>
        public virtual void ChangeRotation(float target)
        {
            rotating = true;
            rotationTarget = target;
        }

        /* numerically bounds rotation to a value between -180degrees to 180degrees, 
         * other values were causing rotation to go the wrong way (taking the long way 
         * around, instead of the directly to the target) */
        public virtual float NormalizeRotation(float angle)
        {
            // Repeated subtraction handles angles several turns out: 7.0 becomes about 0.717 after
            // one pass, and 14.0 takes two passes. Exactly pi is kept, because the test is strict.
            while (angle > MathHelper.Pi)
            {
                angle -= MathHelper.TwoPi;
            }
            while (angle < -MathHelper.Pi)
            {
                angle += MathHelper.TwoPi;
            }
            return angle;
        }

        /// <summary>
        /// Reads the zone-mask colour under the character. The current zone's key, the node colour
        /// and the listed special-building colours all count as still inside, and any other colour
        /// hands the character to SwitchZones.
        /// </summary>
        public virtual void CheckZone(EnvironmentManager environmentManager)
        {
            Color temp = environmentManager.GetColor(position);
            // find the actual zone that my spawning point is in 
            if (temp != environmentManager.zoneList[zone].maskKey &&
                temp != environmentManager.NODE_COLOR && 
                temp != environmentManager.ARMORY_COLOR && 
                temp != environmentManager.HARDWARE_STORE_COLOR && 
                temp != environmentManager.PHYSICS_LAB_COLOR && 
                temp != environmentManager.GENETICS_LAB_COLOR && 
                temp != environmentManager.POLICE_COLOR && 
                temp != environmentManager.BUTCHER_COLOR && 
                temp != environmentManager.NSA_BUILDING_COLOR && 
                temp != environmentManager.BULLHORN_ONLY_HARDWARE_STORE_COLOR  &&
                temp != environmentManager.ROADBLOCK_ONLY_HARDWARE_STORE_COLOR)
            {
                environmentManager.SwitchZones(this);
            }
        }

        /// <summary>
        /// Sets the turn target to face away from each deployed LightTurret in adjacent zones whose
        /// rangeSquared plus 7 covers this character. With several turrets in range the last one
        /// checked decides, because ChangeRotation overwrites.
        /// </summary>
        public virtual void CheckTurrets(EnvironmentManager environmentManager)
        {
            if (environmentManager.turretsInLevel > 0)
            {
                foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (Item item in zone.allItems)
                    {
                        if (item.type == Item.invType.LightTurret && item.deployed)
                        {
                            if (environmentManager.DistanceToTargetSquared(item.position, position) <= item.rangeSquared + 7)
                            {
                                Avoid(item.position);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes a partial turn, not a reversal: it always adds a random 20 to 69 degrees to the
        /// yaw, since NextRand excludes 70.
        /// </summary>
        public virtual void AboutFace()
        {
            //go in a different direction
            ChangeRotation((rotation.Y + MathHelper.ToRadians((float)NextRand(20, 70))));
            rotationTarget = NormalizeRotation(rotationTarget);
        }

        /// <summary>
        /// Applies a fixed 15-degree correction. Left adds to the yaw and Right subtracts, and a
        /// positive yaw turns Vector3.Forward toward -X.
        /// </summary>
        public virtual void Veer(direction direction)
        {
            // instead of an about face, we can veer back!
            if (direction == direction.Left)
            {
                ChangeRotation((rotation.Y + MathHelper.ToRadians(15)));
                rotationTarget = NormalizeRotation(rotationTarget);
            }
            else
            {
                ChangeRotation((rotation.Y + MathHelper.ToRadians(-15)));
                rotationTarget = NormalizeRotation(rotationTarget);
            }
        }

        public virtual void FireWeapon(EnvironmentManager environmentManager, Inventory itemSet)
        {
            // empty, subclasses to override
        }

        /// <summary>
        /// A squared distance of 4 or less walks, up to 9 jogs and beyond that runs. A target 2.5
        /// units away (6.25) gets Jog.
        /// </summary>
        public virtual void SetApproachSpeed(Vector3 target)
        {
            double distance = DistanceToTargetSquared(target);
            // set movement
            if (distance <= WALK_APPROACH_DISTANCE_SQUARED)
            {
                movement = movementMode.Walk;
            }
            else if (distance <= JOG_APPROACH_DISTANCE_SQUARED)
            {
                movement = movementMode.Jog;
            }
            else
            {
                movement = movementMode.Run;
            }
        }

        /// <summary>
        /// Draws nothing while the character is riding. Otherwise it picks firingModel while
        /// weaponFired is set, dyingModel 1 unit lower while Dying, and model in every other case.
        /// Each branch builds its world matrix from rotation, scale and position instead of using
        /// the cached transform, with scale applied on all three axes.
        /// </summary>
        public virtual void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            if (sweetRide==null)
            {
                if (weaponFired == true)
                {
                    Matrix tempMatrix = new Matrix();
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z);
                    tempMatrix.M11 = scale; // scale X axes
                    tempMatrix.M22 = scale; // scale Y axes
                    tempMatrix.M33 = scale; // scale Z axes
                    tempMatrix.M44 = 1;
                    tempMatrix.M41 = position.X;
                    tempMatrix.M42 = heightOffset;
                    tempMatrix.M43 = position.Z;
                    Matrix.Multiply(ref rotMat, ref tempMatrix, out tempMatrix);
                    // Every mesh effect is cast to BasicEffect by the foreach, so the firing,
                    // dying and normal models must use BasicEffect materials; any other effect
                    // type throws.
                    foreach (ModelMesh mesh in firingModel.Meshes)
                    {
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.EnableDefaultLighting();
                            effect.PreferPerPixelLighting = true;
                            effect.World = tempMatrix;
                            effect.Projection = cameraProjectionMatrix;
                            effect.View = cameraViewMatrix;
                        }
                        // Draw the mesh, using the effects set above.
                        mesh.Draw();
                    }
                }
                else if (health == status.Dying)
                {
                    Matrix tempMatrix = new Matrix();
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z);

                    tempMatrix.M11 = scale; // scale X axes
                    tempMatrix.M22 = scale; // scale Y axes
                    tempMatrix.M33 = scale; // scale Z axes
                    tempMatrix.M44 = 1;
                    tempMatrix.M41 = position.X;
                    tempMatrix.M42 = heightOffset-1f;
                    tempMatrix.M43 = position.Z;
                    Matrix.Multiply(ref rotMat, ref tempMatrix, out tempMatrix);
                    foreach (ModelMesh mesh in dyingModel.Meshes)
                    {
                        //  translation works
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.EnableDefaultLighting();
                            effect.PreferPerPixelLighting = true;
                            effect.World = tempMatrix;
                            effect.Projection = cameraProjectionMatrix;
                            effect.View = cameraViewMatrix;
                        }
                        mesh.Draw();
                    }
                }
                else
                {
                    Matrix tempMatrix = new Matrix();
                    Matrix rotMat = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z);

                    tempMatrix.M11 = scale; // scale X axes
                    tempMatrix.M22 = scale; // scale Y axes
                    tempMatrix.M33 = scale; // scale Z axes
                    tempMatrix.M44 = 1;
                    tempMatrix.M41 = position.X;
                    tempMatrix.M42 = heightOffset;
                    tempMatrix.M43 = position.Z;
                    Matrix.Multiply(ref rotMat, ref tempMatrix, out tempMatrix);
                    foreach (ModelMesh mesh in model.Meshes)
                    {
                        //  translation works
                        foreach (BasicEffect effect in mesh.Effects)
                        {
                            effect.EnableDefaultLighting();
                            effect.PreferPerPixelLighting = true;
                            effect.World = tempMatrix;
                            effect.Projection = cameraProjectionMatrix;
                            effect.View = cameraViewMatrix;
                        }
                        mesh.Draw();
                    }
                }
            }
        }
        #endregion
    }
}
