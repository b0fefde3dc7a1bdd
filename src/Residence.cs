using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    /// <summary>
    /// This derived class is for buildings that humans pour over... houses.
    /// </summary>
    public class Residence : Building
    {
        /// <summary>
        /// Update method for residental houses, the most complicated because of how many situations the houses need to be
        /// checked for.
        /// </summary>
        /// <param name="environmentManager"></param>
        public override void Update(EnvironmentManager environmentManager)
        {
            base.Update(environmentManager);
            // Any PC on foot within AT_THE_DOOR_SQUARED of the entrance triggers a release every
            // frame, whatever the population below.
            foreach (PC pc in zone.allPCs)
            {
                if (pc.sweetRide == null && environmentManager.DistanceToTargetSquared(entrance, pc.position) <= AT_THE_DOOR_SQUARED)
                {
                    ReleaseBullhorn(environmentManager);
                }
            }

            //if zombies and brians, fight!
            if (zombiePopulation > 0 && civilianPopulation > 0)
            {
                barred = false;
                InternalFight(environmentManager);
                // InternalFight may leave one side at zero, so panic is only released while both
                // sides still remain.
                if (zombiePopulation > 0 && civilianPopulation > 0)
                {
                    ReleasePanic(environmentManager);
                }
                if (indicator != null)
                {
                    indicator.mode = 2;
                }

                // With no civilians left, the indicator is dropped from the shared list and
                // nulled, so later frames skip it.
                if (civilianPopulation < 1 && indicator != null)
                {
                    environmentManager.allIndicators.Remove(indicator);
                    indicator = null;
                }
            }
            //If zombies, barr doors if there are no human zones, otherwise pop a zombie out to thicken the plot.
            else if (zombiePopulation > 0)
            {
                // Zombies only come out while the zone holds something other than zombies;
                // otherwise the ambush timer is held at its full value.
                if (zone.status != Zone.zoneStatus.Empty && zone.status != Zone.zoneStatus.Zombie)
                {
                    ReleaseAllZombies(environmentManager);
                }
                else
                {
                    ambushWait = ZOMBIE_BUILDING_AMBUSH_TIME;
                }
            }
            //if only civilians, keep doors barred, if a zombie comes near, release civilians, if bullhorn, release everyone, 
            //otherwise eable to send
            //civilians outside.
            else if (civilianPopulation > 0)
            {
                indicator.mode = 1;
                if (zone.status == Zone.zoneStatus.Empty || zone.status == Zone.zoneStatus.Human)
                {
                    if (awareness == awarenessLevel.Clueless)
                    {
                        ;
                    }
                    else
                    {
                        ReleaseBullhorn(environmentManager);
                    }
                }
                else if (zone.status == Zone.zoneStatus.Battle)
                {
                    if (awareness == awarenessLevel.Clueless)
                    {
                        ;
                    }
                    else
                    {
                        ReleaseBullhorn(environmentManager);
                    }
                }
                else
                {
                    // Other zone statuses bar the doors; within this method only a fight clears
                    // barred again.
                    barred = true;
                }
                // A clueless house wakes to Escape when a PC's ice cream truck has the entrance in
                // range or a PC carries an active bullhorn; the release itself waits for a later
                // frame.
                if (awareness == awarenessLevel.Clueless)
                {
                    foreach (PC pc in zone.allPCs)
                    {
                        if (pc.sweetRide != null && pc.sweetRide.type == Vehicle.VehicleType.IceCreamTruck &&
                            environmentManager.DistanceToTargetSquared(entrance, pc.position) <= pc.sweetRide.rangeSquared)
                        {
                            awareness = awarenessLevel.Escape;
                            break;
                        }
                        foreach (Item i in pc.inventory)
                        {
                            if (i != null)
                            {
                                if (i.type == Item.invType.Bullhorn && i.active)
                                {
                                    awareness = awarenessLevel.Escape;
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (!barred)
                {
                    ReleaseBullhorn(environmentManager);
                }
            }
        }
    }
}
