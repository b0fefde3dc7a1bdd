using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    /// <summary>
    /// NPC moving targets other than zombies.  May have to fight zombies.
    /// </summary>
    public class Police : Character
    {
        //Half-width of the arc in which the officer can fire (20 degrees)
        private const float firingArcRadians = 0.34906584f;

        /// <summary>
        /// To be called once after the Character invoking the method has been instatiated, but before it is added to the list at all.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="game"></param>
        public override void Initialize(int i, GameState game)
        {
            type = Character.charType.Police;
            // Next(-100, 100) returns -100 to 99, so speed lands within copSpeed ± speedVariation.
            // With copSpeed 0.07 and a variation of 0.02, that is 0.05 to about 0.0898.
            speed = game.copSpeed + (float)Game1.r.Next(-100, 100) / 100f * game.speedVariation;
            // Names are 1-based: index 0 becomes "Police1".
            name = Convert.ToString("Police" + (i + 1));
            // Squared, so the sight range is 100 units.
            sightRangeSquared = 10000;
			hitPoints = 1;
			damage = 1;
            firingArc = POLICE_FIRING_ARC;
            accuracy = POLICE_ACCURACY;

            // Random height offset from 0 to 0.495 in steps of 0.005.
            heightOffset = 0f + (Game1.r.Next(0, 100) * 0.005f);
        }
        /// <summary>
        /// Update yourself and your surroundings.
        ///     If dead, do nothing; if dying, play out the dying behavior.
        ///     If sitting in a squad car, ride along and get out when the driver is gone
        ///         or the car has stopped in a battle zone.
        ///     Otherwise, unless evading a car:
        ///         Chase and fire on the closest target, backpedalling when it is close.
        ///         Without a target, look for a waiting squad car or an active police caller,
        ///         scanning while cautious and walking back to normal once caution runs out.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            base.Update(gameTime, environmentManager, itemSet);

            //reset firing
            firing = 0;
            // Both flags are cleared every frame, so they only report this frame's shot. The gun
            // cooldown below ticks down every frame, whatever the officer's state.
            weaponFired = false;

            //Decrement Cooldown
            if (gunCooldown > 0)
                gunCooldown--;

            // Dead don't do nuthin'
            if (health == status.Dead || health == status.Rising || health == status.ToRemove)
            {
            }
            // dying don't do nuthin'
            else if (health == status.Dying)
            {	
                Dying(environmentManager);
            }
            //Sitting in a car?
            else if (sweetRide != null)
            {
                position = sweetRide.position;
                // The passenger follows the car, and the zone is refreshed before it indexes
                // zoneList. The officer gets out when the driver is gone or the car stands still
                // in a Battle zone.
                CheckZone(environmentManager);

                //Escape vehicle?
                if (sweetRide.driver == null)
                    ExitVehicle(environmentManager);
                else if (environmentManager.zoneList[zone].status == Zone.zoneStatus.Battle && sweetRide.velocity == 0)
                    ExitVehicle(environmentManager);

                //Wait for the driver to decide to leave.

            } //NOT in vehicle
            else
            {

                CheckZone(environmentManager);
                
                //Just do nothing if you're evading a car.
                if (!evadeCar)
                {
                    //Fresh meat to chase?!?
                    if (closestTarget != null)
                    {
                        // Seeing a target refills caution, so the scanning countdown restarts
                        // every frame a target is visible.
                        awareness = awarenessLevel.Panic;
                        caution = CAUTION_TIMER;

                        PathfindToTarget(closestTarget, environmentManager);

                        Vector3 lineToTarget = closestTarget.position - position;
	                    // Acos of the dot with Forward gives an unsigned angle from 0 to π. The X
	                    // comparison below gives it a sign so it can be compared with rotation.Y.
	                    float angleToTarget = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(lineToTarget), Vector3.Forward));

	                    if (closestTarget.position.X > position.X)
                            angleToTarget *= -1;

	                    rotationDistance = Math.Abs(rotation.Y - angleToTarget);

	                    if (rotationDistance > Math.PI)
	                        rotationDistance = -(MathHelper.TwoPi - rotationDistance);

                        //Special case to sidestep a guy who you are adjacent to but not to whom you're pointing
                        if (zone != closestTarget.zone && Math.Abs(rotationDistance) > MathHelper.ToRadians(firingArc) 
                            && closestTarget.closestTarget != this)
                        {
                            movement = movementMode.Run;
                        }
                        //backpedal, shoot, etc
                        else if (closestTargetDistanceSquared <= POLICE_BACKPEDDLE_RANGE_SQUARED)
                        {
                            movement = movementMode.Backpeddle;
                            firing = 1;
                        }
                        else if (closestTargetDistanceSquared <= POLICE_FIRE_RANGE_SQUARED)
                        {
                            movement = movementMode.Stop;
                            firing = 1;
                        }
                        else
                        {
                            movement = movementMode.Run;
                        }
                    }
                    else //Don't see anyone anymore
                    {
                        
                        //Be cautious
                        if (caution > 0)
                        {
                            CheckForSquadCar(environmentManager);
                            if (!imperativeFound)
                            {
                                CheckForPoliceRadio(environmentManager);
                            }

                            // Heading to a car or caller burns caution five times faster: a
                            // caution of 100 lasts 100 idle frames but only 20 frames of work.
                            if (imperativeFound) //Have work to do
                            {
                                caution -= 5;
                            }
                            else
                            {
                                caution--;
                            }

                            movement = movementMode.Scanning;
                        }
                        else //Send this guy back home
                        {
                            if (!imperativeFound)
                            {
                                CheckForSquadCar(environmentManager);
                                if (!imperativeFound)
                                {
                                    CheckForPoliceRadio(environmentManager);
                                }
                                if (!imperativeFound)
                                {
                                    awareness = awarenessLevel.Clueless;
                                    movement = movementMode.Walk;
                                }
                            }  //Work found else off
                        } //Caution expired else off

                    } //No Target else off
                    
                }//Evade off

                Move(environmentManager);
                // firing is only set to 1 in the branch where closestTarget is non-null, which
                // FireWeapon relies on.
                if (firing == 1)
                {
                    FireWeapon(environmentManager, itemSet);
                }

            } //Vehicle else off


            // Per-frame findings are cleared, and -1 marks no measured distance. The next frame
            // starts without a target unless one is found again.
            imperativeFound = false;
            closestTarget = null;
            closestTargetDistanceSquared = -1;

            // Runs last so the transform reflects this frame's position and rotation changes.
            UpdateTransform();
        }

        /// <summary>
        /// Searches the zones adjacent to the current one for a stopped police car with a driver, a
        /// free seat and this officer within its range. Within sizeSquared + 2 the officer boards;
        /// otherwise it heads for the first such car and stops searching.
        /// </summary>
        public void CheckForSquadCar(EnvironmentManager environmentManager)
        {
            foreach (Zone z in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Vehicle v in z.allVehicles)
                {
                    //Desired Squad Car
                    if (v.type == Vehicle.VehicleType.PoliceCar && v.passangers.Count < v.passangerSeats && v.driver != null
                        && DistanceToTargetSquared(v.position) < v.rangeSquared && v.velocity == 0)
                    {
                        movement = movementMode.Run;

                        //Enter squad car
                        if (DistanceToTargetSquared(v.position) < v.sizeSquared + 2)
                        {
                            EnterVehicle(v, environmentManager);
                        }
                        else //Go to squad car
                        {
                            PathfindToTarget(v, environmentManager);
                            imperativeFound = true;
                            break;//Do not look for targets
                        }
                    }
                }
                // The inner break only leaves the vehicle loop; this one ends the zone loop too.
                if (imperativeFound)
                {
                    break;//Do not look for targets.
                }

            } //For All Zones Adjacent
        }

        /// <summary>
        /// Follows an active PoliceCaller whose range covers this officer. The active PC's
        /// inventory is checked first, and other PCs only when that found nothing.
        /// </summary>
        public void CheckForPoliceRadio(EnvironmentManager environmentManager)
        {
            //Check the PC that the player is using
            PC player = environmentManager.ownedGame.activePC;
            for (int i = 0; i < player.inventory.Length; i++)
            {
                if (player.inventory[i] != null)
                {
                    if (player.inventory[i].type == Item.invType.PoliceCaller && player.inventory[i].active && DistanceToTargetSquared(player.inventory[i].position) <= player.inventory[i].rangeSquared)
                    {
                        //Start moving now
                        if (zone == player.zone && DistanceToTargetSquared(player.position) <= 100)
                        {
                            // 100 is a squared distance, so 10 units. Within it in the same zone,
                            // the officer matches the holder's heading instead of pathfinding:
                            // running while the active PC moves, stopping otherwise.
                            rotationTarget = player.rotation.Y;
					        rotating = true;

                            imperativeFound = true;

                            if (environmentManager.activePCIsMoving)
                            {
                                movement = movementMode.Run;
                            }
                            else
                            {
                                movement = movementMode.Stop;
                            }
                        }//Pathfind to PC
                        else if (PathfindToTarget(player.inventory[i].inInventory, environmentManager))
                        {
                            imperativeFound = true;
                            movement = movementMode.Run;
                        }
                    }
                }
            }

            if (!imperativeFound)
            {
                //Check other PCs' Inventories
                foreach (PC p in environmentManager.allPCs)
                {
                    // Null entries and the active PC, already checked, are skipped.
                    if (p != null && p != player)
                    {
                        for (int i = 0; i < p.inventory.Length; i++)
                        {
                            if (p.inventory[i] != null)
                            {
                                if (p.inventory[i].type == Item.invType.PoliceCaller && p.inventory[i].active && DistanceToTargetSquared(p.inventory[i].position) <= p.inventory[i].rangeSquared)
                                {
                                    //Start moving now
                                    if (p.zone == zone && DistanceToTargetSquared(p.position) <= 100)
                                    {
                                        rotationTarget = p.rotation.Y;
					                    rotating = true;

                                        imperativeFound = true;
                                        // Beside another PC the officer always stops rather than
                                        // following its movement.
                                        movement = movementMode.Stop;
                                    }//Pathfind to PC
                                    else if (PathfindToTarget(p.inventory[i].inInventory, environmentManager))
                                    {
                                        imperativeFound = true;
                                        movement = movementMode.Run;
                                    }
                                    
                                    // Leaves this PC's inventory at its first active caller in
                                    // range, whether or not pathfinding succeeded.
                                    break;
                                }
                            }
                        } //For all inventory items
                    } //PC found else

                    if (imperativeFound)
                    {
                        break;
                    }
                } //For all PCs
            }
        }

        /// <summary>
        /// Must only be called with closestTarget set. The angle to it is recomputed here the same
        /// way as in Update.
        /// </summary>
        public override void FireWeapon(EnvironmentManager environmentManager, Inventory itemSet)
        {
            //Check firing condition
            if (gunCooldown <= 0)
            {
                
                //Arc of fire (maybe not the best place to do this...)
                Vector3 lineToTarget = closestTarget.position - position;
	            float angleToTarget = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(lineToTarget), Vector3.Forward));

	            if (closestTarget.position.X > position.X)
		            angleToTarget *= -1;

	            rotationDistance = Math.Abs(rotation.Y - angleToTarget);

	            if (rotationDistance > Math.PI)
		            rotationDistance = -(MathHelper.TwoPi - rotationDistance);

                // Shoots only when facing within 0.349 radians (20 degrees) either side of the
                // target.
                if (Math.Abs(rotationDistance) < firingArcRadians)
                {
                    Cue sound = environmentManager.sounds.GetCue("gunshot_police");
                    sound.Play();

                    weaponFired = true;
                    // The cooldown counts Update calls, since Update decrements it once per call.
                    gunCooldown = POLICE_RATE_OF_FIRE; //1/2 second

                    //accuracy, etc
                    int randomValue = Character.NextRand(0, 100);
                    if (randomValue < accuracy) //HIT!
                    {
                        closestTarget.hitPoints -= damage;
                        closestTarget.iveBeenShot = true;

                        //If it's dead, stop chasing it. 
                        if (closestTarget.CheckIfDead(environmentManager) == true)
                        {
                            closestTarget = null;

                            //Increase accuracy after a kill
                            if (accuracy < POLICE_MAX_ACCURACY)
                            {
                                // One point per kill, and the check keeps accuracy from passing
                                // POLICE_MAX_ACCURACY when it starts at or below it.
                                accuracy += 1;
                            }
                        }
                    }
                }
            }
        }
    }
}
