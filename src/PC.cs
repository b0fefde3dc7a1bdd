/*
 * Drives a player-controlled character: gamepad movement and item buttons, automatic movement
 * through AutoPilotUpdate, shooting, boarding and leaving vehicles, capturing evacuation zones and
 * respawning. Update and AutoPilotUpdate tick gunCooldown and fire the self-defense cannon at the
 * stored closestTarget. They also claim zones and count autopilotSetup up to
 * PASSIVE_ITEM_SETUPTIME. Once that counter is full, SwitchPassiveItemsOn runs on every update and
 * sets the five passive flags. Update and other PCs' HandleInput read those flags, and stick
 * movement in HandleInput calls SwitchPassiveItemsOff and zeroes the counter.
 * SwitchFromThisCharacter and SwitchToThisCharacter pause and resume item and ice cream truck
 * sounds when the player changes characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class PC : Character   //Player-Controlled character
    {
        /// <summary>
        /// Drawn above the character by DrawIndicator, which iterates its meshes, so it must be set
        /// before that call.
        /// </summary>
        public Model indicator = null;
        /// <summary>
        /// Squared distance to the closest target as of the previous AutoPilotUpdate; -1 means none
        /// was recorded.
        /// </summary>
        public double targetDistanceLastFrame = -1;
        /// <summary>
        /// These five flags mirror the passive items: SwitchPassiveItemsOn sets them and
        /// SwitchPassiveItemsOff clears all of them. Other PCs read humanSpeedBooster in their
        /// HandleInput.
        /// </summary>
        public bool selfDefenseCannon = false;
        public bool itemTeleporter = false;
        public bool repulsionField = false;
        public bool humanSpeedBooster = false;
        public bool rateOfFireBooster = false;
        /// <summary>
        /// Counts updates since this character last moved under stick control. It climbs to
        /// PASSIVE_ITEM_SETUPTIME and stays there until HandleInput resets it to 0.
        /// </summary>
        public int autopilotSetup = 0;
        public const int INDICATOR_HEIGHT = 40;
        /// <summary>
        /// 49 is 7 squared, so items closer than 7 units qualify; it is compared with a strict
        /// less-than against a squared distance.
        /// </summary>
        public const int ITEM_DESTROY_RANGE_SQUARED = 49;  //distance from player to another charcter to let him destory said characters items
        public const int PASSIVE_ITEM_SETUPTIME = 90;  //after switching PCs, how long the next PC waits before turning on his passive items

        public void SetPCNumner(int i)
        {
            PCnumber = i;
        }
        /// <summary>
        /// Models load only when none is set, so calling this again keeps the existing ones. The
        /// inventory, however, is replaced with empty slots every time.
        /// </summary>
        public override void Initialize(int i, GameState game) //i = player number
        {
            type = charType.PC;
            
            if (model == null) //only set model if it's null
            {
                model = game.LevelContent.Load<Model>("Models\\player");
                dyingModel = game.LevelContent.Load<Model>("Models\\player_dying");
            }

            speed = game.PCSpeed;
            // Squared, so sight reaches 100 units.
            sightRangeSquared = 10000;
            hitPoints = 1;
            damage = 1;
            inventory = new Item[INVENTORY_SIZE];
            // The player number is zero-based here: i = 0 gives the name PC1.
            name = "PC" + Convert.ToString(i + 1);
            firingArc = PC_FIRING_ARC;
            accuracy = PC_ACCURACY;
            // Next(0, 100) yields 0 to 99, so the offset spans 3.6 to 4.095.
            heightOffset = 3.6f + Game1.r.Next(0, 100) * 0.005f; //just to prevent Z-fighting
        }

        /// <summary>
        /// Deactivates each of the five passive item types and clears every matching flag; only the
        /// repulsion field is also undeployed. Items keep their discarded state, so
        /// SwitchPassiveItemsOn can turn the same items back on.
        /// </summary>
        public void SwitchPassiveItemsOff()
        {
            foreach (Item item in inventory)
            {
                if (item != null)
                {
                    if (item.type == Item.invType.RepulsionField)
                    {
                        item.deployed = false;
                        item.active = false;
                    }
                    else if (item.type == Item.invType.ItemTeleporter)
                    {
                        item.active = false;
                    }
                    else if (item.type == Item.invType.HumanSpeedBooster)
                    {
                        item.active = false;
                    }
                    else if (item.type == Item.invType.RateOfFireBooster)
                    {
                        item.active = false;
                    }
                    else if (item.type == Item.invType.SelfDefenseCannon)
                    {
                        item.active = false;
                    }
                }
            }

            humanSpeedBooster = false;
            itemTeleporter = false;
            rateOfFireBooster = false;
            repulsionField = false;
            selfDefenseCannon = false;
        }


        /// <summary>
        /// Counterpart to SwitchFromThisCharacter. Only sounds that are paused and whose item is
        /// still active resume, so items that stopped meanwhile stay silent. Driving the ice cream
        /// truck swaps the background music for the truck's sound.
        /// </summary>
        public void SwitchToThisCharacter()
        {
            foreach (Item item in inventory)
            {
                if (item != null && item.activeSound != null)
                {
                    if (item.activeSound.IsPaused && item.active)
                    {
                        item.activeSound.Resume();
                    }
                }
            }

            if (sweetRide != null && sweetRide.type == Vehicle.VehicleType.IceCreamTruck)
            {
                sweetRide.activeSound.Resume();
                MediaPlayer.Pause();
            }
        }

        /// <summary>
        /// The position is stored in anchorPoint when the player leaves this character. Playing
        /// item sounds are paused rather than stopped, so SwitchToThisCharacter can resume them.
        /// </summary>
        public void SwitchFromThisCharacter()
        {
            anchorPoint = position;

            foreach (Item item in inventory)
            {
                if (item != null && item.activeSound != null)
                {
                    if (item.activeSound.IsPlaying)
                    {
                        item.activeSound.Pause();
                    }
                }
            }

            if (sweetRide != null && sweetRide.type == Vehicle.VehicleType.IceCreamTruck)
            {
                sweetRide.activeSound.Pause();
                MediaPlayer.Resume();
            }
        }

        /// <summary>
        /// Only sets flags and activates items; it never clears a flag. A discarded item is
        /// skipped, so its flag stays on unless SwitchPassiveItemsOff ran first. That is why
        /// HandleInput calls Off and then On after a discard.
        /// </summary>
        public void SwitchPassiveItemsOn()
        {
            foreach (Item item in inventory)
            {
                if (item != null)
                {
                    if (item.type == Item.invType.HumanSpeedBooster)
                    {
                        if (!item.discarded)
                        {
                            humanSpeedBooster = true;
                            item.active = true;
                        }
                    }
                    else if (item.type == Item.invType.ItemTeleporter)
                    {
                        if (!item.discarded)
                        {
                            itemTeleporter = true;
                            item.active = true;
                        }
                    }
                    else if (item.type == Item.invType.RateOfFireBooster)
                    {
                        if (!item.discarded)
                        {
                            rateOfFireBooster = true;
                            item.active = true;
                        }
                    }
                    else if (item.type == Item.invType.RepulsionField)
                    {
                        if (!item.discarded)
                        {
                            repulsionField = true;
                            item.deployed = true;
                            item.active = true;
                        }
                    }
                    else if (item.type == Item.invType.SelfDefenseCannon)
                    {
                        if (!item.discarded)
                        {
                            selfDefenseCannon = true;
                            item.active = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Puts the character back at the spawn point of the last evacuation zone, walking and
        /// alive. Any vehicle link is cleared on both sides, and all carried items are handed to
        /// ClearItems.
        /// </summary>
        public void Respawn(EnvironmentManager environmentManager)
        {
            movement = movementMode.Walk;

            if (environmentManager.ownedGame.activePC == this)
            {
                MediaPlayer.Resume();
            }
            if (sweetRide != null)
            {
                sweetRide.driver = null;
                sweetRide = null;
            }
            List<Item> dropList = new List<Item>();
            foreach (Item item in inventory)
            {
                if (item != null)
                {
                    dropList.Add(item);
                }
            }
            environmentManager.ClearItems(dropList);
            health = status.Alive;
            deathclock = 0;

            // Removal uses the old zone index, so it must happen before zone is reassigned below;
            // otherwise stale entries would stay in the old zone's lists.
            environmentManager.zoneList[zone].allCharacters.Remove(this);
            environmentManager.zoneList[zone].allPCs.Remove(this);

            // evacZones must not be empty here: with zero entries Count - 1 is -1 and the indexer
            // throws.
            zone = environmentManager.evacZones[environmentManager.evacZones.Count - 1].index;  //ordered from smallest to largest, so large zone start point will ALWAYS be used.
            position = environmentManager.evacZones[environmentManager.evacZones.Count - 1].spawnPoint; //ordered from smallest to largest, so large zone start point will ALWAYS be used.

            environmentManager.zoneList[zone].allCharacters.Add(this);
            environmentManager.zoneList[zone].allPCs.Add(this);
        }

        /// <summary>
        /// Skips the Dying state: health goes straight to Dead, so Update will not call Dying after
        /// this.
        /// </summary>
        public override void Death(EnvironmentManager environmentManager)
        {
            health = status.Dead;
            environmentManager.agentsDead++; //used for win/lose condtions
        }

        /// <summary>
        /// Recaptures the zone this character stands in when it is a dead evacuation zone with no
        /// zombies and a recapture cooldown that has run out. The zone becomes an evacuation zone
        /// and is appended to evacZones.
        /// </summary>
        public void ClaimZone(EnvironmentManager environmentManager) //claim new evac zone
        {
            Zone myZone = environmentManager.zoneList[zone];

            if (myZone.type == Zone.zoneType.DeadEvac && myZone.allZombies.Count == 0 && myZone.recaptureCooldown <= 0)
            {
                myZone.type = Zone.zoneType.Evacuation;
                myZone.indicator.mode = 2;
                environmentManager.evacZones.Add(myZone);
                // Marines spawn only when the cooldown is exactly 0; a negative cooldown still
                // converts the zone but skips the reward. The cooldown is then set to 60.
                if (myZone.recaptureCooldown == 0)
                {
                    myZone.recaptureCooldown = 60;
                    environmentManager.CreateMarine(1, myZone.spawnPoint, true, null);
                    environmentManager.CreateMarine(1, myZone.spawnPoint, true, null);

                    // Commendation 18 is flagged once 20 or more marines exist and the player has
                    // not already earned it.
                    if (environmentManager.allMarines.Count >= 20 && !environmentManager.ownedGame.currentPlayer.commendationList[18])
                    {
                        environmentManager.ownedGame.newCommendations[18] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Per-update tick. The steps run in this order: cooldown decrement, cannon check, then
        /// zone handling or dying, then the passive-item counter, then the reload boost.
        /// </summary>
        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            if (gunCooldown > 0)
            {
                gunCooldown--;
            }

            // Uses the target found since the previous update, before the else branch below clears
            // it. 20 * 20 = 400 is compared against squared distance, which gives a 20-unit
            // radius.
            if (selfDefenseCannon && closestTarget != null && gunCooldown <= 0 && DistanceToTargetSquared(closestTarget.position) <= 20 * 20)
            {
                FireSelfDefenseCannon(environmentManager);
            }

            if (health == status.Dying)
            {
                Dying(environmentManager);
            }
            else
            {
                CheckZone(environmentManager);
                ClaimZone(environmentManager);

                // Cleared each update so a stale target is never reused; -1 marks that no distance
                // has been recorded yet.
                closestTarget = null;
                closestTargetDistanceSquared = -1;
            }

            if (autopilotSetup < PASSIVE_ITEM_SETUPTIME)
            {
                autopilotSetup++;
            }
            // The counter stays at PASSIVE_ITEM_SETUPTIME once reached, so passives are re-applied
            // on every update after 90 updates without stick movement.
            if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
            {
                SwitchPassiveItemsOn();
            }

            if (rateOfFireBooster)
            {
                AccelerateReload(environmentManager);
            }
        }

        /// <summary>
        /// Requires closestTarget to be non-null. Turns to face the target, deals 5 hit points at
        /// once and sets a 15-update cooldown; unlike FireWeapon there is no accuracy roll.
        /// </summary>
        public void FireSelfDefenseCannon(EnvironmentManager environmentManager)
        {
            Cue shot = environmentManager.sounds.GetCue("personal_defense_cannon");
            shot.Play();

            gunCooldown = 15;
            rotation.Y = FindAngleToTarget(closestTarget.position);
            closestTarget.hitPoints -= 5;
            closestTarget.iveBeenShot = true;

            if (closestTarget.CheckIfDead(environmentManager))
            {
                closestTarget = null;
            }       
        }

        /// <summary>
        /// Builds the world matrix by hand. new Matrix() is all zeros, so the diagonal gets the
        /// scale and M44 must be 1 for the translation row to take effect. The indicator floats at
        /// INDICATOR_HEIGHT over the character's X and Z.
        /// </summary>
        public void DrawIndicator(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            Matrix buildingWorld = new Matrix();
            Matrix buildingRotation = Matrix.CreateFromYawPitchRoll(0, -MathHelper.PiOver2, 0);
            buildingWorld.M11 = scale;
            buildingWorld.M22 = scale;
            buildingWorld.M33 = scale;
            buildingWorld.M44 = 1;
            buildingWorld.M41 = position.X;
            buildingWorld.M42 = PC.INDICATOR_HEIGHT;
            buildingWorld.M43 = position.Z;

            // Rotation times world: under XNA's row-vector convention, the -90 degree pitch is
            // applied to the model before scaling and translation.
            Matrix.Multiply(ref buildingRotation, ref buildingWorld, out buildingWorld);

            foreach (ModelMesh mesh in indicator.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    effect.World = buildingWorld;
                    effect.Projection = cameraProjectionMatrix;
                    effect.View = cameraViewMatrix;
                }
                mesh.Draw();
            }
        }



        /// <summary>
        /// Same ticks as Update but in a different order, plus movement. While driving, the
        /// character only follows the vehicle; on foot it switches to Scanning and calls Move. The
        /// closest-target distance is saved in targetDistanceLastFrame before it is reset.
        /// </summary>
        public void AutoPilotUpdate(EnvironmentManager environmentManager, Inventory itemSet)
        {
            if (autopilotSetup < PASSIVE_ITEM_SETUPTIME)
            {
                autopilotSetup++;
            }
            if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
            {
                SwitchPassiveItemsOn();
            }

            if (gunCooldown > 0)
            {
                gunCooldown--;
            }

            if (selfDefenseCannon && closestTarget != null && gunCooldown <= 0 && DistanceToTargetSquared(closestTarget.position) <= 20 * 20)
            {
                FireSelfDefenseCannon(environmentManager);
            }

            if (rateOfFireBooster)
            {
                AccelerateReload(environmentManager);
            }

            if (health == status.Dying)
            {
                Dying(environmentManager);
            }
            else
            {
                CheckZone(environmentManager);
                ClaimZone(environmentManager);

                if (sweetRide != null)
                {
                    position = sweetRide.position;
                }
                else
                {
                    movement = movementMode.Scanning;

                    Move(environmentManager);
                }

                // Keeps tempPosition in step with the accepted position, so the next movement test
                // starts from here.
                tempPosition = position;
                closestTarget = null;

                targetDistanceLastFrame = closestTargetDistanceSquared;
                closestTargetDistanceSquared = -1;
            }
        }

        /// <summary>
        /// Requires closestTarget. Acos of the dot with Vector3.Forward gives the unsigned angle, 0
        /// to pi, from the -Z axis. Negating it for targets on the +X side gives a signed heading
        /// comparable with rotation.Y.
        /// </summary>
        public override void FireWeapon(EnvironmentManager environmentManager, Inventory itemSet)
        {
            Vector3 dirToTarget = (closestTarget.position - position); //Direction from me to closestTarget

            float angle = (float)Math.Acos(Vector3.Dot(Vector3.Normalize(dirToTarget), Vector3.Forward));

            if ((closestTarget.position.X > position.X)) //if the character is on the righthand side of the object
                angle *= -1.0f; //negate the angle so that The righthand side of the object will be <math.PI

            rotationDistance = Math.Abs(rotation.Y - angle);

            // Wraps the difference. With rotation.Y = 3.0 and angle = -3.0, the raw gap of 6.0
            // exceeds pi, so it becomes -(6.283 - 6.0) = -0.283. Its magnitude, 0.283, is the real
            // turn.
            if (rotationDistance > Math.PI)
            {
                rotationDistance = -(((float)Math.PI * 2) - Math.Abs(rotationDistance));
            }

            bool isInRange = false;

            // A target in another zone counts as in range only if that zone is attached to the
            // node NearZone returns; a null node leaves only the same-zone case.
            Node node1 = environmentManager.NearZone(this);

            if (node1 != null)
            {
                foreach (Zone zone2 in node1.attachedZones)
                {
                    if (zone2.index == closestTarget.zone)
                        isInRange = true;             
                }
            }

            // The cooldown restarts on every shot, hit or miss.
            if (Math.Abs(rotationDistance) < MathHelper.ToRadians(firingArc) && gunCooldown <= 0 && (zone == closestTarget.zone || isInRange))
            {
                gunCooldown = PC_RATE_OF_FIRE;

                int rand = NextRand(0, 100); //number between 0-99

                // accuracy acts as a percentage: with accuracy 70, rolls 0 to 69 hit and 70 to 99
                // miss.
                if (rand < accuracy)
                {
                    closestTarget.hitPoints -= damage;
                    if (closestTarget.CheckIfDead(environmentManager))
                    {
                        closestTarget = null;
                    }
                }
            }
        }

        /// <summary>
        /// Succeeds only for a vehicle without a driver; HandleInput resets position on false. Each
        /// type shows its first-time popup once, if popups are enabled, and marks it seen;
        /// otherwise it shows a short message. The ice cream truck also pauses music, and an
        /// unknown type still completes entry.
        /// </summary>
        public override bool EnterVehicle(Vehicle vehicle, EnvironmentManager environmentManager)
        {
            if (vehicle.driver == null)
            {
                // Use is called on each active Stealth item before the character boards.
                foreach (Item item in inventory)
                {
                    if (item != null && item.type == Item.invType.Stealth && item.active)
                    {
                        item.Use(this, position, environmentManager, environmentManager.itemSet);
                    }
                }

                switch (vehicle.type)
                {
                    case Vehicle.VehicleType.Ambulance:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[20])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Ambulance));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[20] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered an ambulance.");
                        }
                        break;
                    case Vehicle.VehicleType.BullDozer:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[17])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Bulldozer));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[17] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered a bulldozer.");
                        }
                        break;
                    case Vehicle.VehicleType.SchoolBus:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[16])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.SchoolBus));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[16] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered a school bus.");
                        }
                        break;
                    case Vehicle.VehicleType.IceCreamTruck:
                        if (environmentManager.ownedGame.musicPlaying)
                        {
                            MediaPlayer.Pause();
                        }
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[19])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.IceCreamTruck));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[19] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered an ice cream truck.");
                        }
                        break;
                    case Vehicle.VehicleType.MeatTruck:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[18])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.MeatTruck));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[18] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered a meat truck.");
                        }
                        break;
                    case Vehicle.VehicleType.Motorcycle:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[14])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.Motorcycle));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[14] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have hopping on a motorcycle.");
                        }
                        break;
                    case Vehicle.VehicleType.PoliceCar:
                        environmentManager.currentPopUp = null;
                        if (environmentManager.ownedGame.popupsEnabled && !environmentManager.ownedGame.currentPlayer.seenBeforeList[15])
                        {
                            environmentManager.currentPopUp = new PopUpScreen(environmentManager.itemSet.LoadFirstTimePopup(Inventory.ItemsAndVehicles.PoliceCar));
                            environmentManager.ownedGame.currentPlayer.seenBeforeList[15] = true;
                        }
                        else
                        {
                            environmentManager.currentPopUp = new PopUpScreen("You have entered a police car.");
                        }
                        break;
                    default:
                        Console.WriteLine("Uh oh.");
                        break;
                }
                // Both sides of the link are set before PCEnter runs.
                sweetRide = vehicle;
                vehicle.driver = this;
                sweetRide.PCEnter();
                movement = Character.movementMode.InVehicle;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to place the character beside the vehicle, left side first, then right. The offset
        /// is sweetRide.size + 0.8 along a direction turned 90 degrees from the vehicle's heading;
        /// e.g. size 2 puts the character 2.8 units away. If both spots collide, it returns false
        /// and the character stays inside.
        /// </summary>
        public override bool ExitVehicle(EnvironmentManager environmentManager)
        {
            tempPosition = position;
            // rotation is copied from the vehicle here, so the right-side test using rotation.Y
            // also matches the vehicle's heading.
            rotation = sweetRide.rotation;

            //leftside exit
            Matrix world = Matrix.CreateFromYawPitchRoll(sweetRide.rotation.Y + MathHelper.ToRadians(90), 0, 0);
            tempPosition.X += Vector3.Normalize(Vector3.Transform(Vector3.Forward, world)).X * (sweetRide.size + .8f);
            tempPosition.Z += Vector3.Normalize(Vector3.Transform(Vector3.Forward, world)).Z * (sweetRide.size + .8f);

            if (!environmentManager.WallCollision(tempPosition) && !environmentManager.RoadBlockCollision(this))
            {
                if (sweetRide.type == Vehicle.VehicleType.IceCreamTruck && environmentManager.ownedGame.musicPlaying)
                {
                    MediaPlayer.Resume();
                }
                // PCExit runs while driver and sweetRide are still set; both are cleared
                // afterwards.
                sweetRide.PCExit(environmentManager);
                sweetRide.driver = null;
                sweetRide = null;
                position = tempPosition;

                movement = movementMode.Walk;

                return true;

            }
            else //rightside exit
            {
                // Reset so the rejected left-side offset is discarded.
                tempPosition = position;
                world = Matrix.CreateFromYawPitchRoll(rotation.Y + MathHelper.ToRadians(-90), 0, 0);
                tempPosition.X += Vector3.Normalize(Vector3.Transform(Vector3.Forward, world)).X * (sweetRide.size + .8f);
                tempPosition.Z += Vector3.Normalize(Vector3.Transform(Vector3.Forward, world)).Z * (sweetRide.size + .8f);

                if (!environmentManager.WallCollision(tempPosition) && !environmentManager.RoadBlockCollision(this))
                {
                    if (sweetRide.type == Vehicle.VehicleType.IceCreamTruck && environmentManager.ownedGame.musicPlaying)
                    {
                        MediaPlayer.Resume();
                    }
                    sweetRide.PCExit(environmentManager);
                    sweetRide.driver = null;
                    sweetRide = null;
                    position = tempPosition;

                    movement = movementMode.Walk;

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Searches the zones adjacent to the current one for a light turret or roadblock within 7
        /// units. The first match is destroyed by setting its hitPoints to 0, and a roadblock also
        /// loses all its ammo.
        /// </summary>
        public void TakedownItem(EnvironmentManager environmentManager)
        {
            foreach (Zone zone in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Item item in zone.allItems)
                {
                    if ((item.type == Item.invType.LightTurret || item.type == Item.invType.RoadBlock) && DistanceToTargetSquared(item.position) < ITEM_DESTROY_RANGE_SQUARED)
                    {
                        if (item.type == Item.invType.LightTurret)
                        {
                            Cue explode = environmentManager.sounds.GetCue("light_turret_takedown");
                            explode.Play();
                        }
                        else if (item.type == Item.invType.RoadBlock)
                        {
                            Cue explode = environmentManager.sounds.GetCue("roadblock_takedown");
                            explode.Play();
                            item.ammo = 0;
                        }

                        item.hitPoints = 0;

                        return; //stop on first item hit
                    }
                }
            }
        }

        /// <summary>
        /// Gives every police officer, vigilante, marine and PC within 20 units in adjacent zones
        /// one extra cooldown decrement per call, on top of their own, so they reload faster. The
        /// decrement has no lower bound and can push cooldowns below zero; the fire checks use
        /// &lt;= 0.
        /// </summary>
        public void AccelerateReload(EnvironmentManager environmentManager)
        {
            foreach (Zone aZone in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Police police in aZone.allPolice)
                {
                    if (DistanceToTargetSquared(police.position) <= 20*20)
                    {
                        police.gunCooldown--;
                    }
                }
                foreach (Vigilante vigilante in aZone.allVigilantes)
                {
                    if (DistanceToTargetSquared(vigilante.position) <= 20 * 20)
                    {
                        vigilante.gunCooldown--;
                    }
                }
                foreach (Marine marine in aZone.allMarines)
                {
                    if (DistanceToTargetSquared(marine.position) <= 20 * 20)
                    {
                        marine.gunCooldown--;
                    }
                }
                foreach (PC pc in aZone.allPCs)
                {
                    if (DistanceToTargetSquared(pc.position) <= 20 * 20)
                    {
                        pc.gunCooldown--;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one frame of gamepad input. Movement applies only while Alive, but the item,
        /// takedown and exit buttons are read in any health state. Each button action fires on the
        /// press edge: pressed now but not in previousState.
        /// </summary>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState, EnvironmentManager environmentManager, Inventory itemSet)
        {          
            environmentManager.activePCIsMoving = false;

            targetVehicle = null;

            if (health == status.Alive)
            {
                Vector2 thumbstick = gamePadState.ThumbSticks.Left;
                if (sweetRide == null) //on foot movement
                {
                    // Any stick movement switches passive items off if they were on and restarts
                    // the setup counter. They return only after PASSIVE_ITEM_SETUPTIME updates
                    // without movement.
                    if (thumbstick.X != 0 || thumbstick.Y != 0)
                    {
                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                        }

                        autopilotSetup = 0;
                        environmentManager.activePCIsMoving = true;
                        // Atan2 minus a quarter turn maps stick-up (0, 1) to 0, the -Z heading
                        // that the Z step below moves toward.
                        rotation.Y = NormalizeRotation((float)Math.Atan2(thumbstick.Y, thumbstick.X) - MathHelper.PiOver2);
                    }

                    // Each active SpeedBoost adds the base speed once: two active boosts give
                    // triple speed.
                    float speed = this.speed;

                    foreach (Item item in inventory)
                    {
                        if (item != null)
                        {
                            if (item.type == Item.invType.SpeedBoost&& item.active)
                            {
                                speed += this.speed;
                            }

                        }
                    }

                    if (type != charType.Zombie)
                    {
                        // In each adjacent zone, the first PC with humanSpeedBooster within about
                        // 42.4 units (1800 squared) doubles speed. break leaves only the inner
                        // loop, so several zones can each double it: 0.1 becomes 0.2, then 0.4.
                        foreach (Zone aZone in environmentManager.zoneList[zone].adjacency)
                        {
                            foreach (PC player in aZone.allPCs)
                            {
                                if (player.humanSpeedBooster && DistanceToTargetSquared(player.position) <= 1800)
                                {
                                    speed += speed;
                                    break;
                                }
                            }
                        }
                    }

                    // The X and Z steps are tested separately, so a wall blocking one axis can
                    // still allow motion along the other. Touching a vehicle tries to board it.
                    tempPosition = position;
                    tempPosition.X += gamePadState.ThumbSticks.Left.X * speed;

                    targetVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    if (environmentManager.WallCollision(tempPosition) || environmentManager.RoadBlockCollision(this))
                    {
                        ResetPosition();
                    }
                    else if (targetVehicle != null)
                    {
                        if (!EnterVehicle(targetVehicle, environmentManager))
                        {
                            ResetPosition();
                        }
                    }
                    else
                    {
                        AcceptPosition();
                    }

                    tempPosition.Z -= gamePadState.ThumbSticks.Left.Y * speed;

                    targetVehicle = CollideWithVehicle(environmentManager, tempPosition);
                    if (environmentManager.WallCollision(tempPosition) || environmentManager.RoadBlockCollision(this))
                    {
                        ResetPosition();
                    }
                    else if (targetVehicle != null)
                    {
                        if (!EnterVehicle(targetVehicle, environmentManager))
                        {
                            ResetPosition();
                        }
                    }
                    else
                    {
                        AcceptPosition();
                    }
                }
                else //sweetride movement
                {
                    sweetRide.Move(environmentManager, gamePadState);
                    position = sweetRide.position;
                }
            }

            // The right trigger is edge-detected across the 0.02 threshold, so holding it takes
            // down only one item.
            if (gamePadState.Triggers.Right > .02 && previousState.Triggers.Right <= .02)
            {
                TakedownItem(environmentManager);
            }
            // X, A, B and Y map to inventory slots 0 to 3. Holding the left trigger past 0.05
            // discards the slot instead of using it. If passives are running, they are switched
            // off and on again so the discarded item's flag drops.
            if (gamePadState.Buttons.X == ButtonState.Pressed && previousState.Buttons.X != ButtonState.Pressed)
            {
                if (inventory[0] != null)
                {
                    if (gamePadState.Triggers.Left > .05)
                    {
                        inventory[0].discarded = true;

                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                            SwitchPassiveItemsOn();
                        }
                    }
                    else
                    {
                        inventory[0].Use(this, position, environmentManager, itemSet);
                    }
                }
            }
            if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
            {
                if (inventory[1] != null)
                {
                    if (gamePadState.Triggers.Left > .05)
                    {
                        inventory[1].discarded = true;

                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                            SwitchPassiveItemsOn();
                        }
                    }
                    else
                    {
                        inventory[1].Use(this, position, environmentManager, itemSet);
                    }
                }
            }
            if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)
            {
                if (inventory[2] != null)
                {
                    if (gamePadState.Triggers.Left > .05)
                    {
                        inventory[2].discarded = true;

                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                            SwitchPassiveItemsOn();
                        }
                    }
                    else
                    {
                        // Slot 2 also refreshes passives after a use, not only after a discard.
                        inventory[2].Use(this, position, environmentManager, itemSet);
                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                            SwitchPassiveItemsOn();
                        }
                    }
                }
            }
            if (gamePadState.Buttons.Y == ButtonState.Pressed && previousState.Buttons.Y != ButtonState.Pressed)
            {
                if (inventory[3] != null)
                {
                    if (gamePadState.Triggers.Left > .05)
                    {
                        inventory[3].discarded = true;

                        if (autopilotSetup == PASSIVE_ITEM_SETUPTIME)
                        {
                            SwitchPassiveItemsOff();
                            SwitchPassiveItemsOn();
                        }
                    }
                    else
                    {
                        inventory[3].Use(this, position, environmentManager, itemSet);
                    }
                }
            }
            // The result is ignored: if both sides are blocked, the character simply stays in the
            // vehicle.
            if (gamePadState.Buttons.LeftStick == ButtonState.Pressed && previousState.Buttons.LeftStick != ButtonState.Pressed && sweetRide != null)
            {
                ExitVehicle(environmentManager);
            }
        }


    }
}
