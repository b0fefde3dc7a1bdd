/*
 * A building that sends out its stored police officers, one at a time, when its zone is in battle,
 * when a player on foot stands at the door, or when a player carries an active police-calling
 * item. Each trigger gets its own 1-in-40 roll, and the first success releases one officer and
 * ends the update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
        public class PoliceStation : Building
        {

            public override void Update(EnvironmentManager environmentManager)
            {
                // The base Update does nothing, but calling it keeps this override in line with
                // the base.
                base.Update(environmentManager);

                if (policePopulation > 0)
                {
                    int notifiteePolice = 0;
                    // This dereferences zone, so Initialize must have given the building a zone;
                    // an unresolved door leaves it null.
                    if (zone.status == Zone.zoneStatus.Battle)
                    {
                        notifiteePolice = Game1.r.Next(0, POLICESTATION_RESPONSE_EXIT_LIKELIHOOD);
                        if (notifiteePolice == 0)
                        {
                            environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Police, false);
                            policePopulation--;
                            if (policePopulation < 1 && indicator != null)
                            {
                                environmentManager.allIndicators.Remove(indicator);
                                indicator = null;
                            }
                            // Returning here stops the player checks below from releasing a second
                            // officer in the same update.
                            return;
                        }
                    }

                    //Alert police to the presence of people around the station
                    foreach (PC player in zone.allPCs)
                    {
                        // Only a player on foot within 4 units (a squared distance of 16) of the
                        // entrance counts as being at the door. A player who fails this check
                        // falls through to the item check instead.
                        if (player.sweetRide == null && environmentManager.DistanceToTargetSquared(entrance, player.position) <= AT_THE_DOOR_SQUARED)
                        {
                            notifiteePolice = Game1.r.Next(0, POLICESTATION_RESPONSE_EXIT_LIKELIHOOD);
                            if (notifiteePolice == 0)
                            {
                                environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Police, false);
                                policePopulation--;
                                if (policePopulation < 1 && indicator != null)
                                {
                                    environmentManager.allIndicators.Remove(indicator);
                                    indicator = null;
                                }
                                return;
                            }

                        }
                        else
                        {
                            // Each active PoliceCaller in the inventory gets its own roll, so a
                            // player carrying several has a better chance of getting an officer
                            // out.
                            foreach (Item policeCaller in player.inventory)
                            {
                                // Inventory slots can be null, so they are checked before the type
                                // is read.
                                if (policeCaller != null && policeCaller.type == Item.invType.PoliceCaller)
                                {
                                    if (policeCaller.active)
                                    {
                                        notifiteePolice = Game1.r.Next(0, POLICESTATION_RESPONSE_EXIT_LIKELIHOOD);
                                        if (notifiteePolice == 0)
                                        {
                                            environmentManager.CreateCharacterFromBuilding(1, zone, spawnPoint, exitOrientation, Character.charType.Police, false);
                                            policePopulation--;
                                            if (policePopulation < 1 && indicator != null)
                                            {
                                                environmentManager.allIndicators.Remove(indicator);
                                                indicator = null;
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
}
