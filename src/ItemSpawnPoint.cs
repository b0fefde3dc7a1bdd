/*
 * A map location that repeatedly holds one item. Initialize finds a usable zone colour beside the
 * point on the environment's colour mask, then registers the point in that zone's spawn list.
 * Update is called repeatedly. While no item is held it counts down and then asks the environment
 * manager to create an item here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Evacuation
{
    public class ItemSpawnPoint
    {
        public enum SpawnPointType { Armory, Police, HardwareStore, Physics, Genetics, Butcher, NSA, BullhornOnly, RoadblockOnly, UpgradeCenter }//types of zone this spawn point inhabits
        public SpawnPointType type = SpawnPointType.Armory;
        public Vector3 position = Vector3.Zero;//position of this spawn point
        public Item ownedItem = null;//the item that is sitting at this spawn point
        public int countdownToRefresh = 0;//refresh timer
        public Indicator indicator;
        public Zone zone = null;//zone reference

        /// <summary>
        /// Both constants are counted in Update calls while the point is empty.
        /// </summary>
        public const int REFRESH_RATE = 600;//base time to wait before refreshing
        public const int REFRESH_VARIANCE = 400;//random variance of the refresh time

        /// <summary>
        /// Probes four spots half a unit from position, in the order -X, +X, -Z, +Z, and never the
        /// position itself. The first spot whose colour is not wall, node or residence sets zone
        /// and adds this point to that zone's list. Example: position (10, 0, 20) checks X 9.5,
        /// then 10.5, then Z 19.5, then 20.5. If all four fail, zone stays null and the point is
        /// registered nowhere.
        /// </summary>
        public void Initialize(EnvironmentManager environmentManager)
        {
            // check if on a valid spawn point... if not set offset and try again
            int offsetX = -1;
            int offsetZ = 0;
            Vector3 checkPos = position;
            // The offsets are divided by 2f, which forces float division. Integer -1 / 2 would
            // give 0 and move nothing.
            checkPos.X += offsetX / 2f;
            checkPos.Z += offsetZ / 2f;
            Color zoneColor = environmentManager.GetColor(checkPos);
            if (zoneColor != environmentManager.WALL_COLOR && zoneColor != environmentManager.NODE_COLOR && zoneColor != environmentManager.RESIDENCE_COLOR)
            {
                zone = environmentManager.GetZoneFromColor(zoneColor);
                environmentManager.zoneList[zone.index].allItemSpawnPoints.Add(this);
            }
            else
            {
                offsetX = 1;
                checkPos = position;
                checkPos.X += offsetX / 2f;
                checkPos.Z += offsetZ / 2f;
                zoneColor = environmentManager.GetColor(checkPos);
                if (zoneColor != environmentManager.WALL_COLOR && zoneColor != environmentManager.NODE_COLOR && zoneColor != environmentManager.RESIDENCE_COLOR)
                {
                    zone = environmentManager.GetZoneFromColor(zoneColor);
                    environmentManager.zoneList[zone.index].allItemSpawnPoints.Add(this);
                }
                else
                {
                    offsetX = 0;
                    offsetZ = -1;
                    checkPos = position;
                    checkPos.X += offsetX / 2f;
                    checkPos.Z += offsetZ / 2f;
                    zoneColor = environmentManager.GetColor(checkPos);
                    if (zoneColor != environmentManager.WALL_COLOR && zoneColor != environmentManager.NODE_COLOR && zoneColor != environmentManager.RESIDENCE_COLOR)
                    {
                        zone = environmentManager.GetZoneFromColor(zoneColor);
                        environmentManager.zoneList[zone.index].allItemSpawnPoints.Add(this);
                    }
                    else
                    {
                        offsetZ = 1;
                        checkPos = position;
                        checkPos.X += offsetX / 2f;
                        checkPos.Z += offsetZ / 2f;
                        zoneColor = environmentManager.GetColor(checkPos);
                        if (zoneColor != environmentManager.WALL_COLOR && zoneColor != environmentManager.NODE_COLOR && zoneColor != environmentManager.RESIDENCE_COLOR)
                        {
                            zone = environmentManager.GetZoneFromColor(zoneColor);
                            environmentManager.zoneList[zone.index].allItemSpawnPoints.Add(this);
                        }
                    }
                }
            }
        }

        // will attempt to spawn an item if timer is off cooldown, resets timer if spawn was successful
        public void Update(EnvironmentManager environmentManager)
        {
            // The countdown only runs while the point is empty. A timer set at spawn time starts
            // ticking only once ownedItem is cleared again.
            if (ownedItem == null)
            {
                if (countdownToRefresh <= 0)
                {
                    ownedItem = environmentManager.CreateItemFromSpawnPoint(this);
                    // If creation returns null, the countdown stays at or below zero and creation
                    // is retried on the next call.
                    if (ownedItem != null)
                    {
                        // Random.Next excludes its upper bound, so the offset is -400 to 399 and
                        // the timer is 200 to 999.
                        countdownToRefresh = (REFRESH_RATE + Game1.r.Next(-REFRESH_VARIANCE, REFRESH_VARIANCE));
                    }
                }
                else
                {
                    countdownToRefresh--;
                }
            }
        }
    }
}
