/*
 * Spawns one zombie at this point's exit on each update while the map's total zombie count is at
 * or below needMoreZombies, first exploding any blocking vehicle; a countdown raises that limit
 * over time.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Evacuation
{
    /// <summary>
    /// A zombie spawn point placed by a script, with its own zombie ceiling that rises by one every rateOfIncrease updates (-1: never)
    /// </summary>
    public class IndepandantZombieSpawnPoint : Building
    {
        public int needMoreZombies = 0;
        public int rateOfIncrease = -1;
        /// <summary>
        /// Counts down only while positive, so the default -1 never raises the limit; on reaching
        /// zero it restarts at rateOfIncrease, and -1 there stops further rises.
        /// </summary>
        public int timer = -1;
        public bool randomRelease = false;

        public override void Update(EnvironmentManager environmentManager)
        {
            base.Update(environmentManager);
            if (timer > 0)
            {
                timer--;
                if (timer == 0)
                {
                    needMoreZombies++;
                    timer = rateOfIncrease;
                }
            }
            // Counts every zombie on the map, not just this point's: with a limit of 3 and 3
            // zombies, one more spawns, making 4.
            if (environmentManager.allZombies.Count <= needMoreZombies)
            {
                // With randomRelease, a spawn happens on about one update in a hundred.
                if (!randomRelease || Game1.r.Next(0, 100) == 0)
                {
                    if (blockingVehicle != null)
                    {
                        blockingVehicle.Explode(environmentManager);
                    }
                    environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Zombie, false);
                }
            }
        }
    }
}
