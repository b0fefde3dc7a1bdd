/*
 * Models drivable vehicles: each frame the driving code calls Move to turn gamepad input into
 * throttle, speed and heading, then Update applies it. Update also syncs the engine sound with the
 * active PC, explodes the vehicle at zero hit points, ejects a dead driver, re-checks the zone and
 * moves the vehicle one axis at a time against walls, roadblocks and other vehicles. Update clears
 * throttle at the end of every call, so Move has to run again each frame or the vehicle drifts to
 * a stop. Schoolbus and Bulldozer supply their stats, sound and model in Initialize, and Node is a
 * plain record of a position, radius and attached zones.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    /// <summary>
    /// Base vehicle whose fields are all public. They are filled by an Initialize override or a
    /// SetTo method and read every frame by the movement, collision and explosion code.
    /// </summary>
    public class Vehicle
    {
        public Cue activeSound;
        /// <summary>
        /// Update uses this without a null check, so an Initialize override must assign it before
        /// the first Update. The base Initialize leaves it unset.
        /// </summary>
        public Cue engineSound;
        public List<Character> passangers = new List<Character>();
        /// <summary>
        /// Explode sets ToRemove, and nothing in this class sets the status back to Working.
        /// </summary>
        public enum StatusType { Working, ToRemove };
        public enum VehicleType { Motorcycle, Truck, MeatTruck, Bus, Tank, Helicopter, BullDozer, Ambulance, IceCreamTruck, PoliceCar, SchoolBus };
        public StatusType status = StatusType.Working;
        public VehicleType type = VehicleType.Motorcycle;
        public int passangerSeats = 0;
        /// <summary>
        /// Null when nobody is driving. Move reads driver.inventory, so Move needs a driver.
        /// </summary>
        public PC driver = null;
        /// <summary>
        /// Forward speed limit checked in Move. Reverse is limited to half of it, and each active
        /// SpeedBoost item adds this amount again.
        /// </summary>
        public float maxSpeed = 0;
        /// <summary>
        /// Signed distance moved along the facing per MoveForward call. A negative value means
        /// reversing.
        /// </summary>
        public float velocity = 0;
        public float acceleration = 0;
        /// <summary>
        /// Taken off the speed each Update that has no throttle. Braking in Move uses six times
        /// this amount.
        /// </summary>
        public float driftToStop = 0;
        /// <summary>
        /// Radians turned per Move call. It is also the gap below which the heading snaps straight
        /// to the stick angle.
        /// </summary>
        public float turnSpeed = 0;
        public float hitPoints = 0;
        /// <summary>
        /// Stick magnitude, made negative while the right trigger is held. Update resets it to zero
        /// after every move.
        /// </summary>
        public float throttle = 0;
        public int explosionDamage = 0;
        /// <summary>
        /// Compared with squared distances, so a radius of 8 is stored as 64. Its square root
        /// divided by 100 becomes the explosion animation size.
        /// </summary>
        public int explosionRadiusSquared = 0;
        /// <summary>
        /// Offset used by CheckAllCollisions for its 3x3 grid of sample points. sizeSquared must be
        /// kept equal to size * size by hand.
        /// </summary>
        public int size = 0;
        public int sizeSquared = 0;
        public int rangeSquared = 2500;
        public Vector3 position = Vector3.Zero;
        /// <summary>
        /// Candidate position that gets tested before it is committed to position by AcceptPosition
        /// or thrown away by ResetPosition.
        /// </summary>
        public Vector3 tempPosition = Vector3.Zero;
        /// <summary>
        /// Only Y (yaw, kept within -pi..pi) and Z (roll, used by Draw) are read.
        /// </summary>
        public Vector3 rotation = Vector3.Zero;
        public Vector3 frontBumper = Vector3.Zero;
        public Vector3 rearBumper = Vector3.Zero;
        public Model model = null;
        public float scale = 1;
        /// <summary>
        /// Multiplies the damage dealt to characters and lowers the slowdown from hitting them (100
        /// - weight).
        /// </summary>
        public int weight = 1;
        /// <summary>
        /// Index into environmentManager.zoneList. It must be a real zone before Update,
        /// CheckCollision or Explode run, because -1 would fail as an index.
        /// </summary>
        public int zone = -1;
        /// <summary>
        /// Kept paired with blockedBuilding.blockingVehicle. Both sides are set together and
        /// cleared together in Move and Explode.
        /// </summary>
        public Building blockedBuilding = null;
        public WorldLight vehicleLight;

        /// <summary>
        /// Bulldozer uses this as its acceleration.
        /// </summary>
        public const float WALLCOLLISION_DECELERATION = .003f;
        /// <summary>
        /// After a blocked axis, a positive speed is capped at this value. A negative speed is not
        /// changed.
        /// </summary>
        public const float MAX_SPEED_AFTER_COLLISION = .3f;
        public const float PERSONCOLLISION_DECELERATION = .2f;

        /// <summary>
        /// The base does nothing. Overrides fetch the engine cue first and then call this.
        /// </summary>
        public virtual void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
        }

        /// <summary>
        /// Draw reads this light for every mesh, so it has to be set before the first Draw.
        /// </summary>
        public virtual void SetLight(WorldLight l)
        {
            vehicleLight = l;
        }

        public virtual void Update(EnvironmentManager environmentManager)
        {
            // Only the vehicle driven by the active PC plays its engine. Others pause instead of
            // stopping, so the sound resumes when that PC takes control again.
            if (driver != null && driver == environmentManager.ownedGame.activePC)
            {
                if (engineSound.IsPaused)
                    engineSound.Resume();
                else if (!engineSound.IsPlaying)
                    engineSound.Play();
            }
            else if (engineSound.IsPlaying)
            {
                engineSound.Pause();
            }

            if (hitPoints <= 0)
            {
                Explode(environmentManager);
            }
            else
            {
                // A dead driver is pushed out before any movement, so the vehicle keeps no dead
                // pilot.
                if (driver != null && driver.health != Character.status.Alive)
                {
                    driver.ExitVehicle(environmentManager);
                }

                // Runs before MoveForward, so it tests the position from the previous frame.
                CheckZone(environmentManager);

                // With no input the vehicle coasts down by driftToStop. Once it is fully stopped,
                // it checks whether it now blocks a building entrance.
                if (throttle == 0)
                {
                    DecreaseSpeed(driftToStop);
                    if (velocity == 0)
                    {
                        CheckIfBlockingBuilding(environmentManager);
                    }
                }

                MoveForward(environmentManager);

                throttle = 0;
            }
        }

        public virtual void PCEnter()
        {
        }

        public virtual void PCExit(EnvironmentManager environmentManager)
        {
            CheckIfBlockingBuilding(environmentManager);
        }
        
        /// <summary>
        /// Scans the buildings of the current zone and marks only the first one whose spawnPoint
        /// lies within sizeSquared (squared distance). For example, a schoolbus (36) blocks a spawn
        /// point 5 units away (25) but not one 7 units away (49). If no building is in range, an
        /// earlier blockedBuilding is left unchanged.
        /// </summary>
        public virtual void CheckIfBlockingBuilding(EnvironmentManager environmentManager)
        {
            foreach (Building b in environmentManager.zoneList[zone].allBuildings)
            {
                if (environmentManager.DistanceToTargetSquared(position, b.spawnPoint) <= sizeSquared)
                {
                    b.blockingVehicle = this;
                    blockedBuilding = b;
                    break;
                }
            }
        }

        public virtual void Explode(EnvironmentManager environmentManager)
        {
            // Sets the removal flag and releases the blocked building before any damage is dealt.
            status = StatusType.ToRemove;
            if (engineSound != null && engineSound.IsPlaying)
                engineSound.Stop(AudioStopOptions.Immediate);
            if (blockedBuilding != null)
            {
                blockedBuilding.blockingVehicle = null;
            }

            if (activeSound != null && activeSound.IsPlaying)
                activeSound.Stop(AudioStopOptions.Immediate);

            Cue c = environmentManager.sounds.GetCue("vehicle_explosion");
            c.Play();
            AnimationEffect a = new AnimationEffect();
            // For the schoolbus, sqrt(64) = 8 and 8 / 100 gives an animation size of 0.08.
            a.SetToExplosion(environmentManager.itemSet, (float)(Math.Sqrt((double)explosionRadiusSquared)/100), position, zone, environmentManager);
            //Destroy entitys in range
            double distance;
            // Only entities in the zones listed in the current zone's adjacency are checked for
            // damage.
            foreach (Zone z in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Character ch in z.allCharacters)
                { 
                    // Living characters inside the radius lose explosionDamage and are no longer
                    // infected. CheckIfDead then decides whether they die.
                    if (ch.health == Character.status.Alive)
                    {
                        if (environmentManager.DistanceToTargetSquared(position, ch.position) <= explosionRadiusSquared)
                        {
                            ch.hitPoints -= explosionDamage;
                            ch.infected = false;
                            ch.CheckIfDead(environmentManager);
                        }
                    }
                }
                foreach (Vehicle v in z.allVehicles)
                {
                    distance=environmentManager.DistanceToTargetSquared(position, v.position);
                    if (distance <= explosionRadiusSquared)
                    {
                        // Vehicles only lose hit points here. Each one explodes in its own next
                        // Update, so chain explosions spread one frame per step.
                        v.hitPoints -= explosionDamage;
                    }
                }
                foreach (Item i in z.allItems)
                {
                    distance=environmentManager.DistanceToTargetSquared(position, i.position);
                    if (distance <= explosionRadiusSquared)
                    {
                        i.hitPoints -= explosionDamage;
                    }
                }
            }
        }

        /// <summary>
        /// Samples the zone mask color under the vehicle. Residence and node colors do not count as
        /// leaving, so the vehicle keeps its zone while over them. Any other foreign color hands it
        /// to SwitchZones.
        /// </summary>
        public virtual void CheckZone(EnvironmentManager environmentManager)
        {
            Color testedMask = environmentManager.GetColor(position); 
            if (testedMask != environmentManager.zoneList[zone].maskKey && testedMask != environmentManager.RESIDENCE_COLOR && testedMask != environmentManager.NODE_COLOR)
            {
                environmentManager.SwitchZones(this);
            }
        }

        /// <summary>
        /// Tests a 3x3 grid around testPoint. For size 5 the X and Z offsets are -5, 0 and 5, and
        /// it returns true at the first hit.
        /// </summary>
        public virtual bool CheckAllCollisions(Vector3 testPoint, EnvironmentManager environmentManager)
        {
            Vector3 collisionTestPoint = Vector3.Zero;
            for (int i = -size; i <= size; i += size)
            {
                for (int j = -size; j <= size; j += size)
                {
                    collisionTestPoint = testPoint;
                    collisionTestPoint.X += i;
                    collisionTestPoint.Z += j;

                    if (CheckCollision(collisionTestPoint, environmentManager))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walls always block. Roadblocks block every vehicle except the bulldozer. Two vehicles
        /// collide when their squared distance is at most the sum of their squared sizes; for two
        /// size-5 vehicles that is 50, about 7.07 units apart.
        /// </summary>
        public virtual bool CheckCollision(Vector3 testPoint, EnvironmentManager environmentManager)
        {
            if (this.type != VehicleType.BullDozer)
            {
                if (environmentManager.WallCollision(testPoint))
                {
                    return true;
                }
                if (environmentManager.RoadBlockCollision(testPoint))
                {
                    return true;
                }
                
                foreach (Zone z in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (Vehicle v in z.allVehicles)
                    {
                        if (v != this && environmentManager.DistanceToTargetSquared(testPoint, v.position) <= sizeSquared + v.sizeSquared)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (environmentManager.WallCollision(testPoint))
                {
                    return true;
                }
                foreach (Zone z in environmentManager.zoneList[zone].adjacency)
                {
                    foreach (Vehicle v in z.allVehicles)
                    {
                        if (v != this && environmentManager.DistanceToTargetSquared(testPoint, v.position) <= sizeSquared + v.sizeSquared)
                        {
                            return true;
                        }
                    }
                }
            }
            
                return false;
        }

        /// <summary>
        /// Returns false without moving when velocity is zero. The X and Z steps are tested and
        /// committed separately, so a blocked X step still lets the Z step through and the vehicle
        /// slides along walls.
        /// </summary>
        public virtual bool MoveForward(EnvironmentManager environmentManager)
        {
            if (velocity != 0)
            {
                frontBumper = tempPosition;
                rearBumper = tempPosition;
                Matrix rotationMat = Matrix.CreateFromYawPitchRoll(rotation.Y, 0, 0);

                // Turns the default forward vector by the yaw to get a unit heading. A negative
                // velocity moves the vehicle backwards along it.
                Vector3 normalMove = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotationMat));

                tempPosition.X += normalMove.X * velocity;
                if (CheckCollision(tempPosition, environmentManager))
                {
                    // Throws away only this axis step. tempPosition goes back to the committed
                    // position before the Z step is tried.
                    ResetPosition();
                    if (velocity > MAX_SPEED_AFTER_COLLISION)
                    {
                        velocity = MAX_SPEED_AFTER_COLLISION;
                    }
                }
                else
                {
                    AcceptPosition();
                }

                tempPosition.Z += normalMove.Z * velocity;
                if (CheckCollision(tempPosition, environmentManager))
                {
                    ResetPosition();
                    if (velocity > MAX_SPEED_AFTER_COLLISION)
                    {
                        velocity = MAX_SPEED_AFTER_COLLISION;
                    }
                }
                else
                {
                    AcceptPosition();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the speed toward zero without crossing it. For example, -0.03 with amount 0.01
        /// becomes -0.02, and 0.005 with amount 0.01 becomes 0.
        /// </summary>
        public void DecreaseSpeed(float amount)
        {
            if (Math.Abs(velocity) <= amount)
            {
                velocity = 0;
            }
            else
            {
                if (velocity >= 0)
                    velocity -= amount;
                else
                    velocity += amount;
            }
        }

        public bool CheckFourCorners(Vector3 check, EnvironmentManager environmentManager)
        {
            return false;
        }

        /// <summary>
        /// Truncates |velocity| * weight. A schoolbus at 0.7 * 65 = 45.5 deals 45, and any speed
        /// below 1 / weight deals 0.
        /// </summary>
        public virtual int CalculateDamage()
        {
            int damage = (int)(Math.Abs(velocity) * weight);
            return damage;
        }

        public virtual void CollideWithPerson(Character character, EnvironmentManager environmentManager)
        {
            // The slowdown grows with the victim's hit points (at least 1) and shrinks with
            // weight. A 10 hp character hit by a schoolbus gives 0.2 * 10 / 100 * 35 = 0.7. Damage
            // is computed after this slowdown, so it uses the reduced speed.
            int killDivider = character.hitPoints;
            if (killDivider < 1)
            {
                killDivider = 1;
            }
            DecreaseSpeed(PERSONCOLLISION_DECELERATION * killDivider / 100 * (100 - weight));
            character.hitPoints -= CalculateDamage();
            if (!character.CheckIfDead(environmentManager))
            {
                //Push
                float angle = character.FindAngleToTarget(position);
                Matrix rotationMat = Matrix.CreateFromYawPitchRoll(angle, 0, 0);

                Vector3 normalMove = Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotationMat));
                // Moves a survivor 0.3 units against the direction of the angle returned for the
                // vehicle's position.
                character.tempPosition += normalMove * -.3f;
                // If the push ends in a wall, a roadblock or still within sizeSquared + 1 of the
                // vehicle, the push is undone and the character is marked Dying as crushed. That
                // counts as a kill just like a kill by damage.
                if (environmentManager.WallCollision(character.tempPosition) || environmentManager.RoadBlockCollision(character) ||            environmentManager.DistanceToTargetSquared(position, character.tempPosition) <= sizeSquared + 1)
                {
                    character.tempPosition = character.position;
                    character.health = Character.status.Dying;
                    if (character.type == Character.charType.Zombie)
                    {
                        environmentManager.zombiesKilledByCar++;
                        environmentManager.zombiesDead++;
                        environmentManager.zombiesKilledByCharacter++;
                    }
                    else
                    {
                        environmentManager.humansKilledByCar++;
                        environmentManager.humansDead++;
                        environmentManager.humansKilledByCharacter++;
                        // Ice cream truck kills of humans are also added to their own counter.
                        if (type == VehicleType.IceCreamTruck)
                        {
                            environmentManager.humansKilledByIceCreamTruck++;
                        }
                    }
                }
                else
                {
                    character.position = character.tempPosition;
                }
            }
            else
            {
                if (character.type == Character.charType.Zombie)
                {
                    environmentManager.zombiesKilledByCar++;
                    environmentManager.zombiesDead++;
                    environmentManager.zombiesKilledByCharacter++;
                }
                else
                {
                    environmentManager.humansKilledByCar++;
                    environmentManager.humansDead++;
                    environmentManager.humansKilledByCharacter++;
                    if (type == VehicleType.IceCreamTruck)
                    {
                        environmentManager.humansKilledByIceCreamTruck++;
                    }
                }
            }
        }

        /// <summary>
        /// Also moves both bumpers back to the committed position.
        /// </summary>
        public virtual void ResetPosition()
        {
            tempPosition = position;
            frontBumper = tempPosition;
            rearBumper = tempPosition;
        }

        public virtual void AcceptPosition()
        {
            position = tempPosition;
        }

        /// <summary>
        /// Reads the gamepad for the driver's vehicle. It sets throttle, velocity and yaw, which
        /// Update later applies.
        /// </summary>
        public virtual void Move(EnvironmentManager environmentManager, GamePadState gamePadState)
        {
            float velocityInc = acceleration;
            float topSpeed = maxSpeed;
            // Each active SpeedBoost item adds one more base acceleration and base maxSpeed, so
            // two boosts triple both.
            foreach (Item curItem in driver.inventory)
            {
                if (curItem != null)
                {
                    if (curItem.type == Item.invType.SpeedBoost && curItem.active)
                    {
                        velocityInc += acceleration;
                        topSpeed += maxSpeed;
                    }
                }
            }
        
            throttle = gamePadState.ThumbSticks.Left.Length();
            if (throttle != 0)
            {
                // Any stick input cancels autopilot. Passive items are switched off only if the
                // setup counter had reached PASSIVE_ITEM_SETUPTIME, and then the counter restarts.
                if (driver.autopilotSetup == PC.PASSIVE_ITEM_SETUPTIME)
                {
                    driver.SwitchPassiveItemsOff();
                }
                driver.autopilotSetup = 0;
                environmentManager.activePCIsMoving = true;
            }
            
            ////////Brakes are first

            if (throttle != 0 && velocity < 0 && gamePadState.Triggers.Right <= 0.2)
            {
                // Pushing the stick while rolling backwards without the trigger brakes hard first,
                // so the vehicle stops before it can drive forward.
                DecreaseSpeed(driftToStop * 6);
            }
            else if (gamePadState.Triggers.Right > .2)
            {
                // With the trigger held, the vehicle brakes when there is no stick input or it is
                // moving forward. Throttle is then negated, so stick input plus trigger drives in
                // reverse.
                if (throttle == 0 || velocity > 0)
                {
                    DecreaseSpeed(driftToStop * 6);
                    if (velocity == 0)
                    {
                        CheckIfBlockingBuilding(environmentManager);
                    }
                }
                throttle *= -1;
            }

            // Any throttle frees the building entrance that this vehicle was blocking.
            if (blockedBuilding != null && throttle != 0)
            {
                blockedBuilding.blockingVehicle = null;
                blockedBuilding = null;
            }

            float turnGoToAngle = rotation.Y;
            float lowAngle;
            bool spinCounterCheck = false;
            if (gamePadState.ThumbSticks.Left.X != 0 || gamePadState.ThumbSticks.Left.Y != 0)
            {
                // The stick angle is shifted by -pi/2, so the stick straight up (0,1) gives yaw 0
                // and the stick right (1,0) gives -pi/2. Without stick input the target stays the
                // current yaw.
                turnGoToAngle = NormalizeRotation((float)Math.Atan2(gamePadState.ThumbSticks.Left.Y, gamePadState.ThumbSticks.Left.X) - MathHelper.PiOver2);
            }

            // A gap over pi means the shorter turn goes the other way around. For example, 3.0 to
            // -3.0 differs by 6.0, so the vehicle turns 0.28 rad across pi instead.
            lowAngle = Math.Abs(rotation.Y - turnGoToAngle);
            if (lowAngle > Math.PI)
            {
                spinCounterCheck = true;
                lowAngle = -(MathHelper.TwoPi - lowAngle);
            }
            // Close to the target, the vehicle gets full acceleration (half in reverse) and the
            // yaw snaps to the target while it is moving.
            if (Math.Abs(lowAngle) < this.turnSpeed)
            {
                if (throttle > 0 && velocity < topSpeed)
                {
                    velocity += throttle * velocityInc;
                }
                else if (throttle < 0 && velocity > -(topSpeed/2))
                {
                    velocity += throttle * velocityInc / 2;
                }
                if (velocity != 0)
                {
                    rotation.Y = turnGoToAngle;
                }
            }
            else
            {
                // While it is still turning, acceleration is halved forward and quartered in
                // reverse. The yaw only changes when the vehicle is moving.
                if (throttle > 0 && velocity < topSpeed)
                {
                    velocity += throttle * velocityInc / 2;
                }
                else if (throttle < 0 && velocity > -(topSpeed/2))
                {
                    velocity += throttle * velocityInc / 4;//slower when reversing
                }

                if (velocity != 0)
                {
                    if (rotation.Y > turnGoToAngle)
                    {
                        if (!spinCounterCheck)
                        {
                            rotation.Y -= turnSpeed;
                        }
                        else
                        {
                            rotation.Y += turnSpeed;
                        }
                    }
                    else
                    {
                        if (!spinCounterCheck)
                        {
                            rotation.Y += turnSpeed;
                        }
                        else
                        {
                            rotation.Y -= turnSpeed;
                        }
                    }
                }
            }

            rotation.Y = NormalizeRotation(rotation.Y);
        }

        /// <summary>
        /// Wraps by whole turns of 2*pi into -pi..pi. The loops also handle angles several turns
        /// out.
        /// </summary>
        public virtual float NormalizeRotation(float angle)
        {
            while (angle > MathHelper.Pi)
            {
                angle -= 2 * MathHelper.Pi;
            }
            while (angle < -MathHelper.Pi)
            {
                angle += 2 * MathHelper.Pi;
            }

            return angle;
        }

        /// <summary>
        /// Like the other SetTo methods, it only sets type, seats, acceleration, turnSpeed and
        /// hitPoints. maxSpeed, size, sound and model are left as they are.
        /// </summary>
        public void SetToMotorcycle()
        {
            type = VehicleType.Motorcycle;
            passangerSeats = 0;
            acceleration = .5f;
            turnSpeed = .1f;
            hitPoints = 3f;
        }

        public void SetToTruck()
        {
            type = VehicleType.Truck;
            passangerSeats = 3;
            acceleration = 0.3f;
            turnSpeed = 0.05f;
            hitPoints = 12f;
        }

        public void SetToMeatTruck()
        {
            type = VehicleType.MeatTruck;
            passangerSeats = 1;
            acceleration = 0.1f;
            turnSpeed = 0.03f;
            hitPoints = 14f;
        }

        public void SetToBus()
        {
            type = VehicleType.Bus;
            passangerSeats = 25;
            acceleration = 0.12f;
            turnSpeed = 0.02f;
            hitPoints = 20f;
        }

        public void SetToTank()
        {
            type = VehicleType.Tank;
            passangerSeats = 5;
            acceleration = 0.7f;
            turnSpeed = 0.08f;
            hitPoints = 200f;
        }

        public void SetToHelicopter()
        {
            type = VehicleType.Helicopter;
            passangerSeats = 4;
            acceleration = 0.3f;
            turnSpeed = 0.08f;
            hitPoints = 5f;
        }

        public virtual void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                // Rotates by yaw, a fixed -pi/2 pitch and the roll, then scales, then translates
                // to position. The same world matrix applies to every mesh.
                Matrix worldMatrix = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);
                // Each mesh effect is cast to BasicEffect and given the vehicle light, the camera
                // matrices and per-pixel lighting.
                foreach (BasicEffect currentEffect in mesh.Effects)
                {
                    currentEffect.LightingEnabled = true;
                    currentEffect.DirectionalLight0.Direction = vehicleLight.direction;
                    currentEffect.DirectionalLight0.DiffuseColor = vehicleLight.color;
                    currentEffect.DirectionalLight0.Enabled = true;
                    currentEffect.AmbientLightColor = vehicleLight.ambientColor;
                    currentEffect.PreferPerPixelLighting = true;
                    currentEffect.SpecularColor = vehicleLight.specularColor;
                    currentEffect.SpecularPower = (float)vehicleLight.specularPower;
                    currentEffect.World = worldMatrix;
                    currentEffect.Projection = cameraProjectionMatrix;
                    currentEffect.View = cameraViewMatrix;
                }
                mesh.Draw();
            }
        }
    }

    public class Schoolbus : Vehicle
    {
        /// <summary>
        /// The engine cue is fetched before the base call, which satisfies the engineSound
        /// requirement of Update.
        /// </summary>
        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            engineSound = environmentManager.sounds.GetCue("engine_trucks");
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.SchoolBus;
            passangerSeats = 40;
            maxSpeed = 0.7f;
            acceleration = 0.004f;
            driftToStop = 0.01f;
            turnSpeed = 0.027f;
            hitPoints = 130;
            explosionDamage = 5;
            // An explosion radius of 8 units, stored squared as 64.
            explosionRadiusSquared = 8 * 8;
            size = 6;
            sizeSquared = 6 * 6;
            // Replaces the default rangeSquared of 2500, which the bulldozer keeps.
            rangeSquared = 4000;
            model = itemSet.schoolbusModel;
            scale = .6f;
            weight = 65;
        }
    }

    public class Bulldozer : Vehicle 
    {
        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            engineSound = environmentManager.sounds.GetCue("engine_dozer");
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.BullDozer;
            passangerSeats = 0;
            maxSpeed = 0.4f;
            // This gives an acceleration of 0.003, and its BullDozer type lets it ignore
            // roadblocks in CheckCollision.
            acceleration = WALLCOLLISION_DECELERATION;
            driftToStop = 0.005f;
            turnSpeed = 0.02f;
            hitPoints = 800;
            explosionDamage = 5;
            explosionRadiusSquared = 64;
            size = 5;
            sizeSquared = 5 * 5;
            model = itemSet.bulldozerModel;
            scale = .13f;
            weight = 97;
        }

    }

    /// <summary>
    /// Plain data holder. Nothing here assigns its fields, so radius starts at 0 unless set
    /// elsewhere, and DEFAULT_RADIUS is only a constant.
    /// </summary>
    public class Node
    {
        public const int DEFAULT_RADIUS = 5;
        public int index;
        public int radius;
        public Vector3 position;
        public Zone[] attachedZones;
    }
}
