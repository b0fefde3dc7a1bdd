using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Evacuation
{
    /// <summary>
    /// A 2-D character of the SimulatedEnvironmentManager: a civilian, a police officer or a zombie
    /// walking across the screen, and, once dead, its corpse.
    /// </summary>
    public class SimulatedCharacter
    {
        public enum SimulatedCharacterType { Civilian, Police, Zombie }

        /// <summary>frames a police officer waits between two shots</summary>
        public const int GUN_COOLDOWN = 90;
        /// <summary>frames the firing sprite is shown after a shot</summary>
        public const int MUZZLE_FLASH_TIME = 8;
        /// <summary>frames a corpse lies on the ground before it is removed</summary>
        public const int CORPSE_TIME = 300;
        /// <summary>a zombie this close (squared) to its target catches it</summary>
        public const float CONTACT_RANGE_SQUARED = 12 * 12;

        public SimulatedCharacterType type;
        public Vector2 position;
        /// <summary>heading in degrees, clockwise from up: 0 up, 90 right, 180 down, 270 left</summary>
        public double rotation;
        public float speed, runSpeed;
        public int gunCooldown;
        public float sightRangeSquared;
        /// <summary>squared distance to the current target, -1 when there is none</summary>
        public float closestTargetDistanceSquared = -1;
        public bool hasATarget;
        /// <summary>-1 while alive; 0 when killed, then counts up while the character is a corpse</summary>
        public int deathclock = -1;
        public bool weaponFired;
        public bool toRemove;

        /// <summary>
        /// Chases the closest living civilian or police officer in sight and kills it on contact;
        /// walks straight on otherwise.
        /// </summary>
        public void UpdateZombie(SimulatedEnvironmentManager manager)
        {
            // Dead characters (deathclock not -1) neither act nor move; aging a corpse runs
            // through UpdateCorpse.
            if (deathclock != -1) { return; }

            // ClearTarget must run first, because LookForTarget compares against hasATarget and
            // closestTargetDistanceSquared left from before. Chaining the second call picks a
            // police officer only if it is strictly closer than the nearest civilian.
            ClearTarget();
            SimulatedCharacter target = LookForTarget(manager.allCivilians, null);
            target = LookForTarget(manager.allPolice, target);

            if (hasATarget)
            {
                FaceTowards(target.position);
                // Contact is 12 px (144 squared); the victim only gets deathclock 0 here, and the
                // manager turns it into a corpse.
                if (closestTargetDistanceSquared <= CONTACT_RANGE_SQUARED)
                {
                    target.deathclock = 0;
                }
                else
                {
                    Move(runSpeed);
                }
            }
            else
            {
                Move(speed);
            }
            CheckBounds();
        }

        /// <summary>
        /// Runs away from the closest living zombie in sight; walks straight on otherwise.
        /// </summary>
        public void UpdateCivilian(SimulatedEnvironmentManager manager)
        {
            if (deathclock != -1) { return; }

            ClearTarget();
            SimulatedCharacter threat = LookForTarget(manager.allZombies, null);

            if (hasATarget)
            {
                // Facing the threat's position mirrored through this one points directly away from
                // it.
                FaceTowards(position + (position - threat.position));
                Move(runSpeed);
            }
            else
            {
                Move(speed);
            }
            CheckBounds();
        }

        /// <summary>
        /// Stops and shoots the closest living zombie in sight whenever the gun has cooled down;
        /// walks straight on otherwise.
        /// </summary>
        public void UpdatePolice(SimulatedEnvironmentManager manager)
        {
            if (deathclock != -1) { return; }

            if (gunCooldown > 0) { gunCooldown--; }
            // A shot sets the cooldown to 90, and the flag stays on while it is above 82: the shot
            // frame plus the next seven, 8 frames in all.
            weaponFired = gunCooldown > GUN_COOLDOWN - MUZZLE_FLASH_TIME;

            ClearTarget();
            SimulatedCharacter target = LookForTarget(manager.allZombies, null);

            // An officer with a zombie in sight stands still, turning to it, until the gun is
            // ready.
            if (hasATarget)
            {
                FaceTowards(target.position);
                if (gunCooldown == 0)
                {
                    target.deathclock = 0;
                    gunCooldown = GUN_COOLDOWN;
                    weaponFired = true;
                }
            }
            else
            {
                Move(speed);
            }
            CheckBounds();
        }

        /// <summary>
        /// Counts the time the corpse has lain there and marks it for removal after CORPSE_TIME frames.
        /// </summary>
        public void UpdateCorpse()
        {
            deathclock++;
            if (deathclock > CORPSE_TIME)
            {
                toRemove = true;
            }
        }

        private void ClearTarget()
        {
            hasATarget = false;
            closestTargetDistanceSquared = -1;
        }

        /// <summary>
        /// Looks for a living character of the list closer than the closest found so far and within
        /// sight, records its distance and returns it (or the closest found so far).
        /// </summary>
        private SimulatedCharacter LookForTarget(List<SimulatedCharacter> candidates, SimulatedCharacter closest)
        {
            foreach (SimulatedCharacter c in candidates)
            {
                if (c.deathclock != -1) { continue; }

                float distanceSquared = Vector2.DistanceSquared(position, c.position);
                // The strict < keeps the first of equally close candidates.
                if (distanceSquared <= sightRangeSquared
                    && (!hasATarget || distanceSquared < closestTargetDistanceSquared))
                {
                    closest = c;
                    hasATarget = true;
                    closestTargetDistanceSquared = distanceSquared;
                }
            }
            return closest;
        }

        private void FaceTowards(Vector2 point)
        {
            Vector2 direction = point - position;
            // A zero vector keeps the old heading rather than snapping to 0 (up).
            if (direction == Vector2.Zero) { return; }

            // Screen Y grows downward, so Atan2(x, -y) gives degrees clockwise from up: (1,0)
            // gives 90, (0,1) gives 180, and (-1,0) gives -90, wrapped to 270.
            rotation = MathHelper.ToDegrees((float)Math.Atan2(direction.X, -direction.Y));
            if (rotation < 0) { rotation += 360; }
        }

        private void Move(float distance)
        {
            double radians = MathHelper.ToRadians((float)rotation);
            // This is the inverse of FaceTowards: heading 90 adds distance to X, and heading 0
            // subtracts it from Y.
            position.X += (float)Math.Sin(radians) * distance;
            position.Y -= (float)Math.Cos(radians) * distance;
        }

        /// <summary>
        /// Leaving the area removes the character outright; it never becomes a corpse.
        /// </summary>
        private void CheckBounds()
        {
            if (position.X < SimulatedEnvironmentManager.SIMULATION_XMIN
                || position.X > SimulatedEnvironmentManager.SIMULATION_XMAX
                || position.Y < SimulatedEnvironmentManager.SIMULATION_YMIN
                || position.Y > SimulatedEnvironmentManager.SIMULATION_YMAX)
            {
                toRemove = true;
            }
        }
    }
}
