/*
 * Works out where each building's door opens and which zone the building belongs to, then releases
 * civilians, zombies or police from it one at a time as characters in the world. Initialize must
 * run first: it sets zone, spawnPoint and exitOrientation, which every release method passes to
 * environmentManager.CreateCharacterFromBuilding. After that, the population counters are the only
 * record of who is still inside, and each release lowers its counter by one. The *_LIKELIHOOD
 * constants are the exclusive upper bound of Game1.r.Next, so a roll of 0 happens with a chance of
 * about 1 in that number on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evacuation
{
        public class Building
        {
            /// <summary>
            /// A squared distance, so it can be compared with DistanceToTargetSquared without a
            /// square root; it means within 4 units of the entrance.
            /// </summary>
            public const int AT_THE_DOOR_SQUARED = 4 * 4;
            /// <summary>
            /// The chance per call is 1 in 20 that one bullhorned civilian leaves.
            /// </summary>
            public const int BULLHORN_RESIDENCE_EXIT_LIKELIHOOD = 20;
            /// <summary>
            /// Roughly 1 in 3000 per call, so calm residents leave very rarely.
            /// </summary>
            public const int CALM_RESIDENCE_EXIT_LIKELIHOOD = 3000;
            public const int PANIC_RESIDENCE_EXIT_LIKELIHOOD = 120;
            public const int ZOMBIE_RESIDENCE_EXIT_LIKELIHOOD = 20;
            public const int ZOMBIE_BUILDING_AMBUSH_TIME = 150;
            public const int ZOMBIE_BUILDING_NORMAL_EXIT_LIKELIHOOD = 3000;
            public const int ZOMBIE_BUILDING_LOW_EXIT_LIKELIHOOD = 100;
            public const int POLICESTATION_RESPONSE_EXIT_LIKELIHOOD = 40;


            public enum buildingType { Residence, Police, Zombie }
            public enum awarenessLevel { Clueless, Escape}

            public buildingType type = buildingType.Residence;
            public awarenessLevel awareness = awarenessLevel.Clueless;

            public int civilianPopulation = 0;
            public int zombiePopulation = 0;
            public int policePopulation = 0;
            public Zone zone = null;
            /// <summary>
            /// The door side is found by probing half a unit away from this point in each
            /// direction, so it must lie next to the outside floor.
            /// </summary>
            public Vector3 entrance = Vector3.Zero;   //"inside" location of the door
            public Vector3 spawnPoint = Vector3.Zero;   //"inside" location just inside the door - where civilians and zombies spawn from
            public bool panic = false;
            /// <summary>
            /// Nothing in this class reads or changes this value.
            /// </summary>
            public int barricade = 1000;
            public bool barred = false;
            /// <summary>
            /// Counts down by one on each ReleaseAllZombies call; zombies are held inside until it
            /// reaches 0.
            /// </summary>
            public int ambushWait = 0;
            /// <summary>
            /// Yaw given to every character created here: PI/2 for a west door, -PI/2 for east, 0
            /// for north and PI for south.
            /// </summary>
            public float exitOrientation;
            public Indicator indicator = null;
            /// <summary>
            /// While this is set, civilians stay inside, but a zombie leaving blows the vehicle up
            /// first.
            /// </summary>
            public Vehicle blockingVehicle = null;

            /// <summary>
            /// Probes the color mask at half a unit west, east, north and then south of the
            /// entrance, and takes the first side that is not wall, node or residence colored. That
            /// color gives the zone; the building then joins that zone's allBuildings, and the
            /// probe point becomes spawnPoint. If the probe color has exactly two equal channels,
            /// the method returns and leaves zone null. For example, (255,0,0) passes and
            /// (128,128,128) passes, but (200,200,50) returns. On the south probe, only the wall
            /// color stops the step.
            /// </summary>
            public virtual void Initialize(EnvironmentManager environmentManager)       
            {
                int xCheck = -1;    //assume the door is on the west side of the building
                int zCheck = 0;
                Vector3 testLocation = entrance;
                testLocation.X += xCheck / 2f;
                testLocation.Z += zCheck / 2f;

                Color colorCheck = environmentManager.GetColor(testLocation);
                if (colorCheck == environmentManager.WALL_COLOR || colorCheck == environmentManager.NODE_COLOR || colorCheck == environmentManager.RESIDENCE_COLOR)
                {
                    xCheck = 1;     //the door is on the east side
                    testLocation = entrance;
                    testLocation.X += xCheck / 2f;
                    testLocation.Z += zCheck / 2f;
                    colorCheck = environmentManager.GetColor(testLocation);
                    if (colorCheck == environmentManager.WALL_COLOR || colorCheck == environmentManager.NODE_COLOR || colorCheck == environmentManager.RESIDENCE_COLOR)
                    {
                        xCheck = 0;    //the door is on the north side
                        zCheck = -1;
                        testLocation = entrance;
                        testLocation.X += xCheck / 2f;
                        testLocation.Z += zCheck / 2f;
                        colorCheck = environmentManager.GetColor(testLocation);
                        if (colorCheck == environmentManager.WALL_COLOR || colorCheck == environmentManager.NODE_COLOR || colorCheck == environmentManager.RESIDENCE_COLOR)
                        {
                            zCheck = 1;     //the door is on the south side
                            testLocation = entrance;
                            testLocation.X += xCheck / 2f;
                            testLocation.Z += zCheck / 2f;
                            colorCheck = environmentManager.GetColor(testLocation);
                            if (colorCheck != environmentManager.WALL_COLOR)
                            {
                                //the door is on the south side
                                if (colorCheck.B == colorCheck.G || colorCheck.B == colorCheck.R || colorCheck.G == colorCheck.R)
                                {
                                    if(colorCheck.B != colorCheck.G || colorCheck.G != colorCheck.R)
                                    {
                                        return;
                                    }
                                }
                                zone = environmentManager.GetZoneFromColor(colorCheck);
                                environmentManager.zoneList[zone.index].allBuildings.Add(this);
                                exitOrientation = (float)Math.PI;
                                spawnPoint = testLocation;
                            }
                        }
                        else
                        {
                            //the door is on the north side
                            if (colorCheck.B == colorCheck.G || colorCheck.B == colorCheck.R || colorCheck.G == colorCheck.R)
                            {
                                if (colorCheck.B != colorCheck.G || colorCheck.G != colorCheck.R)
                                {
                                    return;
                                }
                            }
                            zone = environmentManager.GetZoneFromColor(colorCheck);
                            environmentManager.zoneList[zone.index].allBuildings.Add(this);
                            exitOrientation = 0;
                            spawnPoint = testLocation;
                        }
                    }
                    else
                    {
                        //the door is on the east side
                        if (colorCheck.B == colorCheck.G || colorCheck.B == colorCheck.R  || colorCheck.G == colorCheck.R)
                        {
                            if (colorCheck.B != colorCheck.G || colorCheck.G != colorCheck.R)
                            {
                                return;
                            }
                        }
                        zone = environmentManager.GetZoneFromColor(colorCheck);
                        environmentManager.zoneList[zone.index].allBuildings.Add(this);
                        exitOrientation = (float)-Math.PI/2f;
                        spawnPoint = testLocation;
                    }
                }
                else
                {
                    // the door is on the west side
                    if (colorCheck.B == colorCheck.G || colorCheck.B == colorCheck.R || colorCheck.G == colorCheck.R )
                    {
                        if (colorCheck.B != colorCheck.G || colorCheck.G != colorCheck.R)
                        {
                            return;
                        }
                    }
                    zone = environmentManager.GetZoneFromColor(colorCheck);
                    environmentManager.zoneList[zone.index].allBuildings.Add(this);
                    exitOrientation = (float)Math.PI/2f;
                    spawnPoint = testLocation;

                    return;
                }
            }

            public virtual void Update(EnvironmentManager environmentManager)
            {

            }

            /// <summary>
            /// Zombies and Civilans that share a house, fight
            /// </summary>
            /// <param name="environmentManager"></param>
            public virtual void InternalFight(EnvironmentManager environmentManager)
            {
                // Random.Next(0, n) returns values from 0 up to n-1, and 0 when n is 0. For
                // example, with 5 zombies and 3 civilians, a roll of 4 is capped at 3. Then
                // zombHurt falls in 0..2, say 2, which leaves 0 civilians, adds 3 to humansDead
                // and brings the zombies to 7.
                int civilHurt = Math.Min(Game1.r.Next(0, zombiePopulation), civilianPopulation);
                // Only some of the victims come back as zombies. When civilHurt is 0 this gives 0,
                // so no zombies are added.
                int zombHurt = Game1.r.Next(0, civilHurt);
                civilianPopulation -= civilHurt;
                environmentManager.humansDead += civilHurt;
                if (civilianPopulation < 0)
                {
                    civilianPopulation = 0;
                }
                if (zombiePopulation < 0)
                {
                    zombiePopulation = 0;
                }
                // Converted civilians join the zombie count after the clamps.
                zombiePopulation += zombHurt;
            }

            /// <summary>
            /// Civilians awake in their residence, and put orders into StateOfAffairs
            /// </summary>
            /// <param name="environmentManager"></param>
            public virtual void ReleaseCalm(EnvironmentManager environmentManager)
            {
                // A blocking vehicle keeps calm civilians inside. Checking the population stops
                // the count from going below zero.
                if (blockingVehicle == null && civilianPopulation > 0)
                {
                    //trying to capture the smart civilians who leave the house on their own
                    int willLeaveOnTheirOwn = Game1.r.Next(0, CALM_RESIDENCE_EXIT_LIKELIHOOD);
                    if (willLeaveOnTheirOwn == 0)
                    {
                        // The final false, unlike the true in ReleaseBullhorn, marks this civilian
                        // as one who left on their own.
                        environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Civilian, false);
                        civilianPopulation--;
                    }
                }
            }

            /// <summary>
            /// The character will be ready to listen to an input order
            /// </summary>
            /// <param name="environmentManager"></param>
            public virtual void ReleaseBullhorn(EnvironmentManager environmentManager)
            {
                if (blockingVehicle == null && civilianPopulation > 0)
                {
                    int willLeave = Game1.r.Next(0, BULLHORN_RESIDENCE_EXIT_LIKELIHOOD);
                    if (willLeave == 0)
                    {
                        environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Civilian, true);
                        civilianPopulation--;
                    }

                    // Once the last civilian has left, the building's indicator is taken off the
                    // global list, and the reference is cleared so the removal happens only once.
                    if( civilianPopulation < 1 && indicator != null)
                    {
                        environmentManager.allIndicators.Remove(indicator);
                        indicator = null;
                    }
                }
            }

            /// <summary>
            /// A panicking character has no orders, but is handled by StateOfAffairs
            /// </summary>
            /// <param name="environmentManager"></param>
            public virtual void ReleasePanic(EnvironmentManager environmentManager)
            {

                // A single roll drives both outcomes. A roll of 0 releases a zombie and a roll of
                // 1 releases a civilian, each with a chance of about 1 in 120, so at most one
                // character leaves per call.
                int willLeave = Game1.r.Next(0, PANIC_RESIDENCE_EXIT_LIKELIHOOD);
                if (willLeave == 0 && zombiePopulation > 0)
                {
                    // Zombies are not held back by a vehicle; they destroy it on their way out.
                    if(blockingVehicle != null)
                    {
                        //If we need to, blow up the car that's in the way
                        blockingVehicle.Explode(environmentManager);
                    }
                    environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Zombie, false);
                    zombiePopulation--;
                }
                else if (willLeave == 1 && blockingVehicle == null && civilianPopulation > 0)
                {                   
                    environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Civilian, false);
                    civilianPopulation--;
                }
            }

            public virtual void ReleaseAllZombies(EnvironmentManager environmentManager)
            {
                // The ambush delay runs first; no zombie leaves until ambushWait has reached 0.
                if (ambushWait <= 0)
                {
                    // 3000 / 150 = 20, so once the wait is over, a zombie leaves with a chance of
                    // about 1 in 20 per call. zombiePopulation is not checked before it is
                    // lowered.
                    int willLeave = Game1.r.Next(0, ZOMBIE_BUILDING_NORMAL_EXIT_LIKELIHOOD/150);
                    if (willLeave == 0)
                    {
                        if (blockingVehicle != null)
                        {
                            //If we need to, blow up the car that's in the way
                            blockingVehicle.Explode(environmentManager);
                        }
                        environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Zombie, false);
                        zombiePopulation--;
                    }
                }
                else
                {
                    ambushWait--;
                }
            }




        }
}
