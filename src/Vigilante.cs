/*
 * Drives a vigilante character. Initialize and SetToFormer set its speed, name and placement. Each
 * Update ticks the gun cooldown and branches on health. For a live vigilante, it chooses a
 * movement mode from the distance and facing to closestTarget, moves, and may call FireWeapon.
 * FireWeapon shoots only when the cooldown has run out and the target lies within a fixed
 * 20-degree half-angle of the current heading. It then rolls against accuracy, and each kill
 * raises accuracy by one up to a cap. closestTarget is cleared at the end of every Update, so a
 * target is held for only one tick.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    /// <summary>
    /// Derived composite class of Character for vigilatnes.
    /// </summary>
    public class Vigilante : Character
    {
        /// <summary>
        /// Equals 20 degrees in radians. FireWeapon compares the turn still needed to face the
        /// target against this value.
        /// </summary>
        const float firingArcRadians = 0.34906584f;

        /// <summary>
        /// Overridden initializer for Vigilantes.
        /// </summary>
        /// <param name="i">Index of the Cop in menagerie.</param>
        /// <param name="game">Reference to the game</param>
        public override void Initialize(int i, GameState game)
        {
            type = charType.Vigilante;
            // r.Next(-100, 100) returns -100 to 99, so the factor runs from -1.00 to 0.99 times
            // speedVariation.
            speed = game.civilianSpeed + (float)Game1.r.Next(-100, 100) / 100.0f * game.speedVariation;
            // Names are numbered from one, so index 0 becomes "Vigilante1".
            name = Convert.ToString("Vigilante" + (i + 1));
            // This squared range is a radius of about 89.4 units.
            sightRangeSquared = 8000;
            hitPoints = 1;
            damage = 1;
            // This value is treated as degrees. Update converts it with MathHelper.ToRadians
            // before comparing it with the turn distance.
            firingArc = VIGILANTE_FIRING_ARC; //actual firing arc * 2
            accuracy = VIGILANTE_ACCURACY; //for vigilantes, fo 70 for cops
            // Gives a height offset from -0.9 up to -0.405 in steps of 0.005.
            heightOffset = -0.9f + ((float)(Game1.r.Next(0,100)) * 0.005f);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="former">ignored</param>
        /// <param name="game"></param>
        public override void SetToFormer(Character former, GameState game)
        {
            type = charType.Vigilante;
            // Takes position, rotation and height from former, so former must not be null. Hit
            // points, damage, accuracy and sight range are not set here and keep whatever values
            // they already hold.
            speed = game.civilianSpeed + (float)Game1.r.Next(-100, 100) / 100.0f * game.speedVariation; ;
            rotationSpeed = 0.03f;
            name = "Vigilante";
            tempPosition = former.tempPosition;
            position = former.position;
            rotation = former.rotation;
            heightOffset = former.heightOffset;
        }

        /// <summary>
        /// Override update that checks to see if cops aware enough to want to shoot stuff and acts accordingly. If there just isn't
        /// a lot going on, cops will walk around, if they see a zombie they'll act accordingly... run away from it, or march up to it
        /// to put a bunch of bullets in it.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="environmentManager"></param>
        /// <param name="itemSet"></param>
        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            base.Update(gameTime, environmentManager, itemSet);
            // Both flags are cleared at the start of each tick, so they only ever describe the
            // current tick.
            firing = 0;
            weaponFired = false;

            // Counts down one per Update. FireWeapon resets it to VIGILANTE_RATE_OF_FIRE, which
            // spaces shots at least that many ticks apart.
            if (gunCooldown > 0)
            {
                gunCooldown--;
            }

            // These states skip all behavior but still reach the per-tick resets and
            // UpdateTransform at the end.
            if (health == status.Dead || health == status.Rising || health == status.ToRemove)
            {
                ;
            }
            else if (health == status.Dying)
            {
                Dying(environmentManager);
            }
            else
            {
                CheckZone(environmentManager);
                // While evadeCar is set, the current movement mode is kept and only Move runs.
                if (!evadeCar)
                {
                    if (closestTarget != null)
                    {
                        awareness = awarenessLevel.Panic;
                        caution = CAUTION_TIMER;
                        PathfindToTarget(closestTarget, environmentManager);
                        Vector3 dirRelGoal = closestTarget.position - position;
                        dirRelGoal = Vector3.Normalize(dirRelGoal);
                        // Acos gives an unsigned angle from 0 to pi away from Vector3.Forward, and
                        // the sign is flipped when the target is on the +X side. For a target
                        // straight along +X, the dot product with (0,0,-1) is 0, giving pi/2,
                        // which becomes -pi/2.
                        float rotAngle = (float)Math.Acos(Vector3.Dot(dirRelGoal, Vector3.Forward));
                        if (closestTarget.position.X > position.X)
                            rotAngle *= -1;
                        // A difference above pi is replaced by its shorter way round, with a
                        // negative sign. For example, rotation 3.0 against an angle of -3.0 gives
                        // 6.0, which becomes about -0.283. The checks that follow use Math.Abs.
                        rotationDistance = Math.Abs(rotation.Y - rotAngle);
                        if (rotationDistance > Math.PI)
                            rotationDistance = -(MathHelper.TwoPi - rotationDistance);

                        //too close
                        if (closestTargetDistanceSquared <= 100 && accuracy == VIGILANTE_ACCURACY)
                        {
                            movement = movementMode.Run;
                            Avoid(closestTarget.position);
                        }
                        //going to another zone and he's facing away from the zombie run at him.
                        else if (zone != closestTarget.zone && Math.Abs(rotationDistance) > MathHelper.ToRadians(firingArc) && closestTarget.closestTarget != this)
                        {
                            movement = movementMode.Run;
                        }
                        //Point Blank Range
                        else if (closestTargetDistanceSquared <= VIGILANTE_BACKPEDDLE_RANGE_SQUARED)
                        {
                            movement = movementMode.Backpeddle;
                            firing = 1;
                        }
                        //weapon Range
                        else if (closestTargetDistanceSquared <= VIGILANTE_FIRE_RANGE_SQUARED)
                        {
                            movement = movementMode.Stop;
                            firing = 1;
                        }
                        //out of range
                        else
                        {
                            movement = movementMode.Run;
                        }
                    }
                    else if (caution > 0)
                    {
                        // Decreases by 2 per tick without a target, so scanning lasts about half
                        // of CAUTION_TIMER in ticks.
                        caution -= 2;
                        movement = movementMode.Scanning;
                    }
                    else
                    {
                        awareness = awarenessLevel.Clueless;
                        movement = movementMode.Walk;
                    }
                }
                // Runs on every live tick before firing, so the facing check in FireWeapon uses
                // the position after this move.
                Move(environmentManager);
                if (firing == 1)
                {
                    FireWeapon(environmentManager, itemSet);
                }
            }
            imperativeFound = false;
            rotationTarget = rotationTarget;
            closestTarget = null;
            // -1 marks that no distance has been measured for the next tick.
            closestTargetDistanceSquared = -1;
            UpdateTransform();
        }

        /// <summary>
        /// Reads closestTarget without a null check. Update calls this only when firing is 1, which
        /// is set only while closestTarget is non-null.
        /// </summary>
        public override void FireWeapon(EnvironmentManager environmentManager, Inventory itemSet)
        {
            if (gunCooldown <= 0)
            {
                Vector3 dirRelGoal = closestTarget.position - position;
                dirRelGoal = Vector3.Normalize(dirRelGoal);
                float rotAngle = (float)Math.Acos(Vector3.Dot(dirRelGoal, Vector3.Forward));
                if (closestTarget.position.X > position.X)
                    rotAngle *= -1;
                rotationDistance = Math.Abs(rotation.Y - rotAngle);
                if (rotationDistance > Math.PI)
                {
                    rotationDistance = -(MathHelper.TwoPi - rotationDistance);
                }
                // Uses the fixed 20-degree constant rather than the firingArc field.
                if (Math.Abs(rotationDistance) < firingArcRadians)
                {
                    Cue cop_gunshot;
                    cop_gunshot = environmentManager.sounds.GetCue("gunshot_vigilante");
                    cop_gunshot.Play();
                    gunCooldown = VIGILANTE_RATE_OF_FIRE;
                    weaponFired = true;
                    int r = NextRand(0, 100);
                    // A hit lands when the roll is below accuracy, so a higher accuracy gives more
                    // hits. A miss still plays the sound and starts the cooldown.
                    if (r < accuracy)
                    {
                        closestTarget.hitPoints -= damage;
                        closestTarget.iveBeenShot = true;
                        if (closestTarget.CheckIfDead(environmentManager))
                        {
                            // After a kill, the target is dropped and accuracy rises by one, up to
                            // VIGILANTE_MAX_ACCURACY. Once accuracy has risen, the close-range
                            // retreat in Update no longer applies.
                            closestTarget = null;
                            if (accuracy < VIGILANTE_MAX_ACCURACY)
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
