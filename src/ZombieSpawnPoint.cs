/*
 * While the zombie count is at or below the needed threshold, each update has a small chance of
 * spawning one zombie from this building.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Evacuation
{
    public class ZombieSpawnPoint : Building
    {
        public override void Update(EnvironmentManager environmentManager)
        {
            base.Update(environmentManager);
            if (environmentManager.allZombies.Count <= environmentManager.needMoreZombies)
            {
                int chance = Game1.r.Next(0, 100);
                // Next(0, 100) yields 0..99, so the odds are 1 in 100 per update; any blocking
                // vehicle explodes before the zombie is created.
                if (chance == 0)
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
