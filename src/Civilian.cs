/*
 * Drives civilians: setup with a randomized speed and height, re-setup when a former character is
 * cured, and per-frame behaviour. Update runs the base update, then either handles dying or, when
 * alive, checks the zone and rides or leaves a vehicle. Otherwise it chooses a movement mode by
 * priority: boarding a nearby stopped school bus, being alerted by a bullhorn or ice cream truck,
 * fleeing the closest target, panic jogging, heading to evacuation, or walking. closestTarget,
 * closestTargetDistanceSquared and imperativeFound are cleared after each alive update, so they
 * must be filled again before the next one.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    public class Civilian : Character
    {
        public override void Initialize(int i, GameState game)
        {
            type = charType.Civilian;
            // Next(-100, 100) yields -100..99, so the factor is -1.0..0.99 of speedVariation; e.g.
            // civilianSpeed 2, variation 0.5 and a roll of -40 give 2 - 0.2 = 1.8.
            speed = game.civilianSpeed + (Game1.r.Next(-100, 100)/100f * game.speedVariation);
            // Squared sight range, equal to a range of 60 units.
            sightRangeSquared = 3600;
            hitPoints = 1;
            damage = 0;
            // Next(0, 100) yields 0..99, so the offset spans -1.0 (roll 0) to about -0.515 (roll
            // 99).
            heightOffset = -1f + (((float)Game1.r.Next(0, 100))*0.0049f);
        }

        /// <summary>
        /// Initializes a civilian when they are cured
        /// </summary>
        /// <param name="former">The zombie that used to be here</param>
        public override void SetToFormer(Character former, GameState game)
        {
            type = charType.Civilian;
            speed = game.civilianSpeed + (Game1.r.Next(-100, 100) / 100f * game.speedVariation);
            rotationSpeed = 0.03f;
            name = "CuredHuman";
            // Position, temporary position and rotation come from the former character, so the
            // cured civilian appears in the same place and faces the same way.
            tempPosition = former.tempPosition;
            position = former.position;
            rotation = former.rotation;
            heightOffset = -1f + (((float)Game1.r.Next(0, 100)) * 0.0049f);
        }

        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            base.Update(gameTime, environmentManager, itemSet);

            if (health == status.Dying)
            {
                Dying(environmentManager);
            }

            else if (health == status.Alive)
            {
                CheckZone(environmentManager);

                if (sweetRide != null)
                {
                    // A passenger leaves the vehicle once it has no driver or once the civilian's
                    // current zone is an evacuation zone.
                    if (sweetRide.driver == null || environmentManager.zoneList[zone].type == Zone.zoneType.Evacuation)
                    {
                        ExitVehicle(environmentManager);
                    }

                    else
                    {
                        // While riding, the civilian's position follows the vehicle each frame.
                        position = sweetRide.position;
                    }
                }

                else
                {
                    // With evadeCar set, every decision below is skipped, but Move still runs.
                    if (!evadeCar)
                    {
                        // Look at all connected zones
                        foreach (Zone adjacentZone in environmentManager.zoneList[zone].adjacency)
                        {
                            // A bus qualifies only if it is driven, in range, has a free seat and
                            // is stationary, and the civilian is not already in an evacuation
                            // zone.
                            foreach (Vehicle vehicle in adjacentZone.allVehicles)
                            {
                                // Find out if there's a stopped, driven School Bus with free seats in range
                                if (vehicle.type == Vehicle.VehicleType.SchoolBus
                                    && vehicle.driver != null
                                    && DistanceToTargetSquared(vehicle.position) <= vehicle.rangeSquared
                                    && vehicle.passangers.Count < vehicle.passangerSeats
                                    && vehicle.velocity == 0
                                    && environmentManager.zoneList[zone].type != Zone.zoneType.Evacuation
                                    )
                                {
                                    movement = movementMode.Run;
                                    // Within the bus size plus a margin of 5 (squared) the
                                    // civilian boards; this path neither sets imperativeFound nor
                                    // breaks, so the remaining vehicles are still checked.
                                    if (DistanceToTargetSquared(vehicle.position) < vehicle.sizeSquared + 5)
                                    {
                                        EnterVehicle(vehicle, environmentManager);
                                    }

                                    else
                                    {
                                        PathfindToTarget(vehicle, environmentManager);
                                        imperativeFound = true;
                                        // This break leaves only the vehicle loop, so a bus in a
                                        // later adjacent zone can replace the path target.
                                        break;

                                    }
                                }
                            }
                        }

                        if (awareness == awarenessLevel.Clueless)
                        {
                            for (int u = 0; u < environmentManager.allPCs.Length; u++)
                            {
                                PC player = environmentManager.allPCs[u];
                                if (player != null)
                                {
                                    // Find out if there's a PC that blows a bullhorn
                                    for (int i = 0; i < player.inventory.Length; i++)
                                    {
                                        if (player.inventory[i] != null)
                                        {
                                            if (player.inventory[i].type == Item.invType.Bullhorn
                                                && player.inventory[i].active
                                                && DistanceToTargetSquared(player.inventory[i].position) <= player.inventory[i].rangeSquared)
                                            {
                                                awareness = awarenessLevel.Escape;
                                                targetNode = null;
                                                pathfindingState = PathfindingStates.None;
                                                // Clearing the target node and pathfinding state
                                                // forces a new route toward evacuation; this break
                                                // leaves only the inventory loop.
                                                break;
                                            }
                                        }
                                    }

                                    // Skips the ice cream truck check for this player once a
                                    // bullhorn has already alerted the civilian.
                                    if (awareness == awarenessLevel.Clueless)
                                    {
                                        // Find out if there's a PC in an Ice Cream Truck
                                        if (player.sweetRide != null)
                                        {
                                            if (player.sweetRide.type == Vehicle.VehicleType.IceCreamTruck
                                                && DistanceToTargetSquared(player.position) <= player.sweetRide.rangeSquared)
                                            {
                                                awareness = awarenessLevel.Escape;
                                                targetNode = null;
                                                pathfindingState = PathfindingStates.None;
                                                // Leaves the player loop, because the civilian is
                                                // already alerted.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (closestTarget != null)
                        {
                            movement = movementMode.Run;
                            pathfindingState = PathfindingStates.None;

                            // stopRunning is drawn only while it is 0 and later acts as the panic
                            // level at which jogging ends.
                            if (stopRunning == 0)
                            {
                                stopRunning = NextRand(0, 60);
                            }

                            // Within 10 units (100 squared), the civilian steers directly away
                            // instead of pathfinding.
                            if (closestTargetDistanceSquared <= 100)
                            {
                                Avoid(closestTarget.position);
                                pathfindingState = PathfindingStates.None;
                            }

                            else if (!imperativeFound)
                            {
                                // A clueless civilian only looks for an escape, while an alerted
                                // one heads for the nearest evacuation zone.
                                if (awareness == awarenessLevel.Clueless)
                                {
                                    FindEscape(environmentManager);
                                }

                                else
                                {
                                    PathfindToClosestEvacuation(environmentManager);
                                }
                            }
                            
                        }
                        else if (panic != 0)
                        {
                            if (!imperativeFound)
                            {
                                // Each update lowers panic by one and zeroes it on reaching
                                // stopRunning; e.g. panic 30 and stopRunning 12 end the jog after
                                // 18 updates.
                                movement = movementMode.Jog;
                                panic--;
                                if (panic <= stopRunning)
                                {
                                    panic = 0;
                                }
                            }

                        }
                        else if (awareness == awarenessLevel.Escape)
                        {
                            if (!imperativeFound)
                            {
                                movement = movementMode.Jog;
                                PathfindToClosestEvacuation(environmentManager);
                            }
                            
                        }
                        else
                        {
                            if (awareness == awarenessLevel.Clueless)
                            {
                                for (int u = 0; u < environmentManager.allPCs.Length; u++)
                                {
                                    PC player = environmentManager.allPCs[u];
                                    if (player != null)
                                    {
                                        double distanceToPCSquared = DistanceToTargetSquared(player.position);
                                        // Any player within yelling range alerts the civilian, but
                                        // the civilian still walks this update, and the alert
                                        // shapes only later updates.
                                        if (distanceToPCSquared <= YELLING_RANGE_SQUARED)
                                        {
                                            
                                            awareness = awarenessLevel.Escape;
                                        }
                                    }
                                }
                            }
                            if (!imperativeFound)
                            {
                                movement = movementMode.Walk;
                            }
                        }
                    }
                    // Runs for a civilian on foot whether or not evadeCar is set.
                    Move(environmentManager);
                }
                // Per-frame results are reset, so the next update starts with no target and no
                // imperative.
                closestTarget = null;
                closestTargetDistanceSquared = -1;
                imperativeFound = false;

            }
            // The transform is refreshed for every health state, including one that is neither
            // dying nor alive.
            UpdateTransform();
        }
    }
}
