using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evacuation
{
    /// <summary>
    /// A zone's status is recomputed every Update from the counts in its character lists, so
    /// whoever moves a character between zones must keep these lists current.
    /// </summary>
    public class Zone
    {
        /// <summary>
        /// How many zombies will try to affect it per tick.  They try to get individual civilians specifically.
        /// </summary>
        public const int MAXIMUM_ZOMBIE_SEARCHES_PER_ZONE_PER_TICK = 10;
        public const int RECAPTURE_DELAY = 60;


        public enum zoneType { Area, Street, Deadend, Evacuation, DeadEvac  }
        public enum zoneStatus { Human, Zombie, Empty, Battle, Overrun }


        public int index;
        public zoneType type;
        public zoneStatus status = zoneStatus.Human; //zone start out safe until a zombie enters
        public zoneStatus previousStatus = zoneStatus.Human;
        public Color maskKey;
        public bool drawnThisFrame = false;
        public Vector3 spawnPoint = Vector3.Zero;
        public Indicator indicator = null;
        public int zombiesCheckedThisTick = 0;
        public bool zoneAlarm = false;


        //List buildings
        public List<Building> allBuildings = new List<Building>();

        //Lists of nodes
        public List<Node> nodes = new List<Node>();


        //Adjacency List only contains Zone where we can travel between the zones without passing through any other zones
        public List<Zone> adjacency = new List<Zone>();
        public List<Zone> blockedAdjacency = new List<Zone>();



        //Lists of contained items
        public List<Character> allCharacters = new List<Character>();
        public List<Zombie> allZombies = new List<Zombie>();
        public List<Civilian> allCivilians = new List<Civilian>();
        public List<PC> allPCs = new List<PC>();
        public List<Police> allPolice = new List<Police>();
        public List<Marine> allMarines = new List<Marine>();
        public List<Vigilante> allVigilantes = new List<Vigilante>();

        public List<Item> allItems = new List<Item>();
        public List<ItemSpawnPoint> allItemSpawnPoints = new List<ItemSpawnPoint>();
        
        public List<Vehicle> allVehicles = new List<Vehicle>();
        public List<AnimationEffect> allAnimationEffects = new List<AnimationEffect>();


        //Evacmod: Reverse evacuations cause zone to lose weapons and become unsafe for a while before becoming safe again
        public int recaptureCooldown = 0;

        public void Update()
        {
            // Cleared first in every tick, so the alarm holds only for the tick in which it is
            // raised.
            zoneAlarm = false;

            //Evacmod: Reverse Evacuation Updates
            CheckzoneStatus();          //Update to see what zombies have done to it
            // The cooldown runs down only while the zone is a DeadEvac, and it stops at zero.
            if (type == zoneType.DeadEvac)
            {
                if (recaptureCooldown > 0)
                {
                    recaptureCooldown--;
                }
            }

            // Reset after the status check, so each tick starts counting zombies from zero.
            zombiesCheckedThisTick = 0;
        }

        public void ResetDraw()
        {
            drawnThisFrame = false;
        }


        /// <summary>
        /// The old status is kept before anything changes, so callers can compare the two. Empty
        /// wins over everything, zombies alone give Zombie, no zombies give Human, and a mix is
        /// weighed below.
        /// </summary>
        public void CheckzoneStatus()
        {
            previousStatus = status;

            if( allCharacters.Count <= 0)
            {
                status = zoneStatus.Empty;
            }
            else if( allZombies.Count > 0 )
            {
                //Evacmod: We want to verify a scaled ratio of Weapons/PC here.  Zombies who don't have weapons will all charge a PC though, so they'll still win
                if (allCharacters.Count - allZombies.Count > 0)
                {
                    int zombieStrength = 0;
                    int PCWeaponStrength = 0;

                    // Each zombie weighs 2; a civilian weighs 1, a vigilante 2, a police officer
                    // 5, a PC 7 and a marine 10. For example, 6 zombies (12) against 2 police and
                    // a civilian (11) is Overrun.
                    zombieStrength += allZombies.Count * 2;

                    PCWeaponStrength += allCivilians.Count * 1;
                    PCWeaponStrength += allMarines.Count * 10;
                    PCWeaponStrength += allPolice.Count * 5;
                    PCWeaponStrength += allVigilantes.Count * 2;
                    PCWeaponStrength += allPCs.Count * 7;





                
                    // The comparison is strict, so a tie is a Battle: one more civilian in the
                    // example above (12 against 12) keeps the zone in Battle.
                    if (zombieStrength > PCWeaponStrength)
                    {
                        status = zoneStatus.Overrun;
                    }
                    else
                    {
                        status = zoneStatus.Battle;
                    }

                }
                else
                {
                    status = zoneStatus.Zombie;
                }

            //If there are no zombies in the zone, it's human controlled
            }
            else
            {
                status = zoneStatus.Human;
            }
        }
    }
}
