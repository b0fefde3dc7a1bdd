using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    /// <summary>
    /// Derived composite class of Character for making zombies.
    /// </summary>
    public class Zombie : Character
    {
        const int ZOMBIE_BOMB_DAMAGE = 100;
        const float ZOMBIE_BOMB_SPEED = 0.04f;
        const int ZOMBIE_TANK_DAMAGE = 20;
        const float ZOMBIE_TANK_SPEED = 0.1f;
        const float ZOMBIE_TANK_TURN_SPEED = 0.02f;
        const float RAVAGER_SPEED = 0.19f;
        const float RAVAGER_TURN_SPEED = 0.05f;

        public bool inAHorde = false;

        /// <summary>
        /// Used by Tank and Bomb Zombies.
        /// For Tanks this is the max number of hitpoints for the Tank.
        /// For Bombs this is the sqared blast radius.
        /// </summary>
        int specialStat = 0;
        /// <summary>
        /// -1 means there was no living target last tick.
        /// </summary>
        public int previousClosestTargetZone = -1;

        /// <summary>
        /// Overridden initializer for Zombies.
        /// </summary>
        /// <param name="i">Index of the zombie in menagerie.</param>
        /// <param name="game">Reference to the game</param>
        public override void Initialize(int i, GameState game)
        {
            type = charType.Zombie;
            speed = game.zombieSpeed + (float)Game1.r.Next(-100, 100) / 100.0f * game.speedVariation;
            rotationSpeed = 0.03f;
            name = Convert.ToString("Zombie" + (i + 1));
            sightRangeSquared = 4900;
            hitPoints = 1;
            damage = 1;
            // The height offset lies between 3.0 and 3.495.
            heightOffset = 3.0f + ((float)(Game1.r.Next(0,100)) * 0.005f);
        }

        /// <summary>
        /// Initializes zombies to be civilians that have risen.
        /// </summary>
        /// <param name="former">Instance of the zombie that instigated the appearance of this one.</param>
        /// <param name="game"></param>
        public override void SetToFormer(Character former, GameState game)
        {
            type = charType.Zombie;
            speed = game.zombieSpeed + (float)Game1.r.Next(-100, 100) / 100.0f * game.speedVariation; ;
            rotationSpeed = 0.03f;
            name = "RisenZombie";
            tempPosition = former.tempPosition;
            position = former.position;
            rotation = former.rotation;
            // The height is rolled fresh rather than copied, so a risen zombie does not keep the
            // former character's offset.
            heightOffset = 3.0f + ((float)(Game1.r.Next(0,100)) * 0.005f);
        }

        /// <summary>
        /// Turns a normal zombie into a Tank Zombie.
        /// </summary>
        /// <param name="numberOfHitPoints">Number of hits Tank Zombie can sustain before dying.</param>
        public void SetToZombieTank(int numberOfHitPoints)
        {
            zombieType = TypesOfZombies.Tank;
            // Scale is multiplied, not set, so converting the same zombie twice compounds the
            // size.
            scale *= 2.0f;
            hitPoints = numberOfHitPoints;
            damage = ZOMBIE_TANK_DAMAGE;
            speed = ZOMBIE_TANK_SPEED;
            rotationSpeed = ZOMBIE_TANK_TURN_SPEED;
            heightOffset += 0.5f;
        }

        public void SetToRavager()
        {
            zombieType = TypesOfZombies.Ravager;
            scale *= 0.6f;
            hitPoints = 1;
            speed = RAVAGER_SPEED;
            rotationSpeed = RAVAGER_TURN_SPEED;
        }

        /// <summary>
        /// Turns a normal zombie into a Somber Zombie.
        /// </summary>
        /// <param name="explosionRadiusSquared">Set to the squared blast radius.</param>
        public void SetToZombieBomb(int explosionRadiusSquared)
        {
            zombieType = TypesOfZombies.Bomb;
            // specialStat holds the squared blast radius, compared directly with squared
            // distances.
            specialStat = explosionRadiusSquared;
            hitPoints = 5;
            speed = ZOMBIE_BOMB_SPEED;
            scale *= 1.3f;
        }

        /// <summary>
        /// Method that applies the immediate effects of the bomb zombie exploding.
        /// </summary>
        /// <param name="environmentManager">Needed for references to all possibly affected characters, vehicles and items.</param>
        public void ZombieBombExplosion(EnvironmentManager environmentManager)
        {
            Cue zombieBombExplode;
            zombieBombExplode = environmentManager.sounds.GetCue("zombiebomb");
            zombieBombExplode.Play();
            AnimationEffect explosion = new AnimationEffect();
            // The effect size is the blast radius / 100. For example, specialStat 2500 gives
            // radius 50 and size 0.5.
            explosion.SetToZombieBomb(environmentManager.itemSet, (float)(Math.Sqrt(specialStat) / 100.0), position, zone, environmentManager);
            foreach (Zone z in environmentManager.zoneList[zone].adjacency)
            {
                foreach (Character c in z.allCharacters)
                {
                    // Only living characters in adjacent zones take the 100 damage. Vehicles and
                    // items below lose hit points with no death check here.
                    if(c.health == status.Alive && environmentManager.DistanceToTargetSquared(position, c.position) <= specialStat)
                    {
                        c.hitPoints -= ZOMBIE_BOMB_DAMAGE;
                        c.CheckIfDead(environmentManager);
                    }
                }
                foreach (Vehicle v in z.allVehicles)
                {
                    double distance = environmentManager.DistanceToTargetSquared(position, v.position);
                    if (distance <= specialStat)
                    {
                        v.hitPoints -= ZOMBIE_BOMB_DAMAGE;
                    }
                }
                foreach (Item i in z.allItems)
                {
                    double distance = environmentManager.DistanceToTargetSquared(position, i.position);
                    if (distance <= specialStat)
                    {
                        i.hitPoints -= ZOMBIE_BOMB_DAMAGE;
                    }
                }
            }
        }

        /// <summary>
        /// When zombies die self-destruct is triggered.
        /// </summary>
        /// <param name="environmentManager"></param>
        public override void Death(EnvironmentManager environmentManager)
        {
            if (zombieType == TypesOfZombies.Bomb)
            {
                // The blast is applied from this zombie's position and zone before base.Death
                // runs.
                ZombieBombExplosion(environmentManager);
            }
            base.Death(environmentManager);
        }

        /// <summary>
        /// This is an important update of extreme weight, as it does the math to determine the actions of the zombies 
        /// Zombies always seek to eat Brians, if there are no brains, they'll try to eat people, otherwise there's nothing for
        /// them in the zone, so they'll move out towards the center of the map.
        /// In the case of the Ravager zombies, they will attack Food, as though it were Brains, currently.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="environmentManager"></param>
        /// <param name="itemSet"></param>
        public override void Update(GameTime gameTime, EnvironmentManager environmentManager, Inventory itemSet)
        {
            base.Update(gameTime, environmentManager, itemSet);

            // The shot flag is kept for one more tick in iWasShotLastFrame, then cleared so new
            // hits can set it again.
            iWasShotLastFrame = iveBeenShot;
            iveBeenShot = false;

            // Rising and dying zombies call Death on every tick while in those states.
            if (health == status.Rising || health == status.Dying)
            {
                Death(environmentManager);
            }
            else if (health != status.Dead && health != status.ToRemove) //if you're alive
            {
                CheckZone(environmentManager);

                //For each instance of meat in the level, set it as the closes item and see if any zombie is close enough to it to 
                //begin eating it.
                if (environmentManager.pilesOfMeatInLevel > 0)
                {
                    closestItem = null;
                    foreach (Zone z in environmentManager.zoneList[zone].adjacency)
                    {
                        foreach (Item item in z.allItems)
                        {
                            if (item.type == Item.invType.PileOfMeat && item.active)
                            {
                                double distToMeat = DistanceToTargetSquared(item.position);
                                // The null test lets the first meat in range win regardless of the
                                // stale closestTargetDistanceSquared. After that, only a nearer
                                // pile replaces it.
                                if (distToMeat <= item.rangeSquared && (closestItem == null || distToMeat < closestTargetDistanceSquared))
                                {
                                    closestItem = item;
                                    closestTargetDistanceSquared = distToMeat;
                                    // imperativeFound makes the ZombieOff and meat-truck checks
                                    // below skip, and sends this tick down the eating branch.
                                    imperativeFound = true;
                                }
                            }
                        }
                    }
                    if (closestItem != null)
                    {
                        PathfindToTarget(closestItem, environmentManager);
                    }
                }

                //Iterate adjacent zones, checking each human to see if they are inside the bounds of a Zombie Off item, if so even if they're close
                //run away.
                if (!imperativeFound)
                {
                    foreach (Zone z in environmentManager.zoneList[zone].adjacency)
                    {
                        foreach (PC pc in z.allPCs)
                        {
                            for (int i = 0; i < pc.inventory.Length; i++)
                            {
                                // This break leaves only the inventory loop. Each PC with an
                                // active ZombieOff in range still triggers Avoid.
                                if (pc.inventory[i] != null && pc.inventory[i].type == Item.invType.ZombieOff && pc.inventory[i].active)
                                {
                                    if (DistanceToTargetSquared(pc.inventory[i].position) <= pc.inventory[i].rangeSquared)
                                    {
                                        Avoid(pc.position);
                                        imperativeFound = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                //Iterate over all adjacent zones looking for MeatTrucks and setting the closest to the current zombie as the last zombie,
                //if you can see, and the zombie is not close enough to it, the zombie path to the truck, then sets imperativeFound to true
                //so that the zombie does nothing furhter
                if (!imperativeFound)
                {
                    foreach (Zone z in environmentManager.zoneList[zone].adjacency)
                    {
                        foreach (Vehicle v in z.allVehicles)
                        {
                            if (v.type == Vehicle.VehicleType.MeatTruck && DistanceToTargetSquared(v.position) <= v.rangeSquared)
                            {
                                imperativeFound = true;
                                PathfindToTarget(v, environmentManager);
                                // This break leaves only this zone's vehicle loop. A truck in a
                                // later adjacent zone can re-path, so the last one found wins.
                                break;
                            }
                        }
                    }
                }

                //Since eating is such a long animation, eating simply counts down to zero, when it reaches zero, the zombie stops 
                //visually eating.
                if (eating > 0)
                {
                    eating--;
                }

                //Only on large levels, does each character check its own sight range for enemies. Because there are so many 
                //characters on these levels, each character only actually looks for enemies 10% of the time to save on processing power.
                //Whatever zombie first checks the nearest enemy will be the closest enemy for a lot of other zombies as well, thus
                //in a lot of situations, not every zombie needs to compute the closest enemy, instead it can go to another to see
                //if they have already, and if so, visa versa.
                if (this == environmentManager.zoneList[zone].allZombies[0] || environmentManager.zoneList[zone].zombiesCheckedThisTick < 10)
                {
                    closestTarget = LookForClosestHuman(environmentManager);
                }
                else
                {
                    closestTarget = environmentManager.zoneList[zone].allZombies[0].closestTarget;
                }

                //If there's a meat item, move to it and stop moving when you get  close enough to it and then begin eating it.
                if (imperativeFound)
                {
                    // Bite reach grows with the meat's hit points. 3000 hit points add 36 to the
                    // squared reach, 1500 add 18.
                    if (closestItem != null && closestItem.type == Item.invType.PileOfMeat &&
                        DistanceToTargetSquared(closestItem.position) < BITE_REACH_SQUARED +
                        36.0f * (closestItem.hitPoints / 3000.0f))
                    {
                        movement = movementMode.Stop;
                    }
                    else if (closestItem != null && DistanceToTargetSquared(closestItem.position) < BITE_REACH_SQUARED)
                    {
                        movement = movementMode.Stop;
                    }
                    else
                    {
                        movement = movementMode.Run;
                    }
                    Move(environmentManager);

                    if (closestItem != null)
                    {
                        if (closestItem.type == Item.invType.PileOfMeat)
                        {
                            Bite(closestItem, environmentManager);
                        }
                    }
                }
                //if there are no targets in any adjacent zones...
                else
                {
                    //...if you're a normal zombie, look for fully loaded buildings to wait outside.
                    if (closestTarget == null)
                    {
                        if (zombieType == TypesOfZombies.Normal)
                        {
                            closestBuilding = LookForABuildingWithTastyHumans(environmentManager);
                        }

                        //if no buildings and number of zombies is big enough... start a horde...
                        if (closestBuilding == null && ((environmentManager.zoneList[zone].allZombies.Count >= environmentManager.GetHordeThreshhold()) || inAHorde))
                        {
                            movement = movementMode.Run;
                            inAHorde = true;
                            PathfindToClosestEvacuation(environmentManager);
                        }
                        //...otherwise, turn off hord behavior
                        else
                        {
                            // Dropping targetNode discards the evacuation path when the horde
                            // ends.
                            targetNode = null;
                            inAHorde = false;
                        }
                    }
                    else
                    {
                        inAHorde = false;
                    }

                    //...if there's an enemy on an adjacent zone, path towards once or follow it in it's current direction
                    if (closestTarget != null)
                    {
                        movement = movementMode.Run;
                        // Beyond squared distance 30 (about 5.5 units) the zombie pathfinds.
                        // Closer than that it steers straight at the target.
                        if (closestTargetDistanceSquared > 30.0)
                        {
                            // The empty branch keeps the current path while the target stays in
                            // the same other zone as last tick. This avoids re-pathfinding every
                            // tick.
                            if (closestTarget.zone != zone && closestTarget.zone == previousClosestTargetZone && targetNode != null)
                            {
                            }
                            else
                            {
                                PathfindToTarget(closestTarget, environmentManager);
                            }
                        }
                        else
                        {
                            Seek(closestTarget.position);
                        }
                        Move(environmentManager);
                        Bite(closestTarget, environmentManager);
                    }

                    //...if there's a building to wait outside
                    else if (closestBuilding != null)
                    {
                        // The zombie enters once within squared distance 1 of the entrance.
                        if (DistanceToTargetSquared(closestBuilding.entrance) <= 1.0)
                        {
                            EnterBuilding(closestBuilding, environmentManager);
                        }
                        else
                        {
                            movement = movementMode.Run;
                            PathfindToBuilding(closestBuilding, environmentManager);
                            Move(environmentManager);
                        }
                    }

                    else if (inAHorde)
                    {
                        // A horde zombie keeps the Run mode and evacuation path set on an earlier
                        // tick.
                        Move(environmentManager);
                    }

                    //if nothing to do, just stumble around the level.
                    else
                    {
                        movement = movementMode.Walk;
                        Move(environmentManager);
                    }
                }
                imperativeFound = false;
            }
            // The zone is remembered only for a living target. Otherwise -1 forces a fresh path
            // next tick.
            if (closestTarget != null && closestTarget.health == status.Alive)
            {
                previousClosestTargetZone = closestTarget.zone;
            }
            else
            {
                previousClosestTargetZone = -1;
            }
            UpdateTransform();
        }
    }
}
