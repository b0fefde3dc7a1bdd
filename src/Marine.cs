/*
 * Drives a marine each frame. Initialize gives it fixed combat stats plus a randomised speed and
 * height. Update ticks the gun cooldown, handles status, picks a movement mode from target
 * distance, facing and vehicle state, moves, and calls FireWeapon when firing was chosen. A sentry
 * that has a target raises the evacuation alarm, shows a pop-up and alarms its guarded zone. At
 * the end of each Update the target is cleared, so a target must be assigned again before the next
 * call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Marine : Character
    {
        /// <summary>
        /// 20 degrees, about 0.349 radians. FireWeapon aims with this constant, while Update
        /// compares against firingArc converted from degrees.
        /// </summary>
        const float firingArcRadians = 20 * (float)Math.PI / 180;
        public bool sentry = false;
        public Zone guardedZone = null;
        public override void Initialize(int i, GameState game)
        {
            type = charType.Marine;
            // The random factor runs from -1.00 to 0.99. With speedVariation 0.02 the marine is
            // 0.02 faster than copSpeed, give or take about 0.02.
            speed = game.copSpeed + 0.02f + (Game1.r.Next(-100, 100) / 100.0f) * game.speedVariation;
            // i is zero-based, so i = 0 gives "Marine1".
            name = Convert.ToString("Marine" + (i + 1));

            sightRangeSquared = 14000;
            hitPoints = 1;
            damage = 3;
            firingArc = MARINE_FIRING_ARC;
            accuracy = MARINE_ACCURACY;
            // Results range from -0.9 up to -0.4149 (99 * 0.0049 = 0.4851).
            heightOffset = -0.9f + (Game1.r.Next(0, 100) * 0.0049f);

        }

        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            base.Update(gameTime, environmentManager, itemSet);
            
            // Both flags are cleared every frame, so they are true only for a shot chosen or made
            // this frame.
            firing = 0;
            weaponFired = false;
            // The cooldown ticks down on every Update, whatever the marine's status.
            if (gunCooldown > 0)
            {
                gunCooldown--;
            }

            // These states skip movement and firing but still reach the target reset and
            // UpdateTransform below.
            if (health == status.Dead || health == status.Rising || health == status.ToRemove)
            {
                // don't do anything
            }
            else if (health == status.Dying)
            {
                Dying(environmentManager);
            }
            else
            {
                CheckZone(environmentManager);
                // if in a sweet ride, just keep driving
                if (sweetRide == null)
                {
                    // When evadeCar is set, nothing here assigns movement, so Move uses the mode
                    // left from an earlier frame.
                    if (!evadeCar)
                    {
                        if (closestTarget != null)
                        {
                            if (sentry)
                            {
                                environmentManager.evacAlarm = true;
                                // A pop-up that is already showing is not replaced.
                                if (environmentManager.currentPopUp == null)
                                {
                                    environmentManager.currentPopUp = new PopUpScreen("Marines report: Evactuation point under attack.");
                                }
                                if (guardedZone != null)
                                {
                                    guardedZone.zoneAlarm = true;
                                }
                            }

                            // seek closest target
                            Seek(closestTarget.position);
                            Vector3 direction = closestTarget.position - position;
                            // Acos against Forward gives 0 to π. Flipping the sign when the target
                            // lies toward +X extends this to -π to π. Example: a target straight
                            // along +X gives acos(0) = π/2, negated to -π/2.
                            float desiredAngle = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(direction), Vector3.Forward));
                            if (closestTarget.position.X > position.X)
                                desiredAngle *= -1;

                            // A gap larger than π is replaced by the shorter way round, with a
                            // negative sign. Example: rotation 3.0 and desired -3.0 give 6.0, then
                            // -(6.283 - 6.0) = -0.283.
                            rotationDistance = Math.Abs(rotation.Y - desiredAngle);
                            if (rotationDistance > Math.PI)
                                rotationDistance = -(MathHelper.TwoPi - rotationDistance);
                            if (zone != closestTarget.zone && Math.Abs(rotationDistance) > MathHelper.ToRadians(firingArc) && closestTarget.closestTarget != this) // (if i'm not in zone, and not able to fire (behind me), and i'm not their target), run at them
                            {
                                movement = movementMode.Run;
                            }
                            else if (closestTargetDistanceSquared <= MARINE_BACKPEDDLE_RANGE_SQUARED) // too close, back up!
                            {
                                movement = movementMode.Backpeddle;
                                firing = 1; //fire
                            }
                            else if (closestTargetDistanceSquared <= MARINE_FIRE_RANGE_SQUARED)// otherwise good to go, let off the gas
                            {
                                movement = movementMode.Stop;
                                firing = 1; //fire
                            }
                            else // else run at 'em
                            {
                                movement = movementMode.Run;
                            }
                        }
                        else
                        {
                            // seek anchor point
                            if (DistanceToTargetSquared(anchorPoint) > 16)  // if more than 4 units away
                            {
                                Seek(anchorPoint);
                                movement = movementMode.Jog;
                            }
                            else
                            {
                                movement = movementMode.Scanning;
                            }
                        }
                    }
                }
                else if (sweetRide != null)
                {
                    // Inside a vehicle the marine only turns toward and shoots at a target. With
                    // no target, movement keeps its previous value.
                    if (closestTarget != null)
                    {
                        // seek target
                        Seek(closestTarget.position);
                        if (closestTargetDistanceSquared <= MARINE_FIRE_RANGE_SQUARED)
                        {
                            firing = 1; //fire
                        }
                        movement = movementMode.Stop;
                    }
                }

                //move
                Move(environmentManager);
                // firing is set to 1 only in branches where closestTarget is non-null, and
                // FireWeapon relies on that. Move runs first, so the facing test uses this frame's
                // rotation.
                if (firing == 1)
                {
                    FireWeapon(environmentManager, itemSet);
                }
            }

            imperativeFound = false;
            closestTarget = null;
            // -1 marks that no target distance is known.
            closestTargetDistanceSquared = -1;
            UpdateTransform();
        }

        /// <summary>
        /// Shoots only when the cooldown is spent and the marine faces within 20 degrees of the
        /// target. Facing is recomputed the same way as in Update. When not facing, nothing changes
        /// and the attempt repeats on the next firing frame.
        /// </summary>
        public override void FireWeapon(EnvironmentManager environmentManager, Inventory itemSet)
        {
            if (gunCooldown <= 0)
            {
                // first make sure that we are facing the target, fixing if not.
                Vector3 direction = closestTarget.position - position;
                float desiredAngle = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(direction), Vector3.Forward));
                if (closestTarget.position.X > position.X)
                    desiredAngle *= -1;

                rotationDistance = Math.Abs(rotation.Y - desiredAngle);
                if (rotationDistance > Math.PI)
                {
                    rotationDistance = -(MathHelper.TwoPi - rotationDistance);
                }

                // do check to see if we're pointing at the target, and if so then fire!
                if (Math.Abs(rotationDistance) < firingArcRadians)
                {
                    Cue gunshot = environmentManager.sounds.GetCue("gunshot_marine");
                    gunshot.Play();
                    // The cooldown and weaponFired are set for every shot, hit or miss.
                    gunCooldown = MARINE_RATE_OF_FIRE;
                    weaponFired = true;

                    // do check to see if the target even gets hit, based on accuracy
                    int hitcheck = NextRand(0, 100);
                    // accuracy works as a threshold on the 0–100 roll, so a higher accuracy gives
                    // more hits.
                    if (hitcheck < accuracy)
                    {
                        closestTarget.hitPoints -= damage;
                        closestTarget.iveBeenShot = true;
                        if (closestTarget.CheckIfDead(environmentManager))
                        {
                            // target died, so let it be known that we have no target
                            closestTarget = null;
                            // Each kill raises accuracy by one until MARINE_MAX_ACCURACY. The
                            // target is dropped only on a kill.
                            if (accuracy < MARINE_MAX_ACCURACY)
                            {
                                accuracy++;
                            }
                        }
                    }
                }
            }
        }

    }
}
