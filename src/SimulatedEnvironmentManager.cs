/*
 * Runs a small, self-contained crowd simulation of civilians, police and zombies that enter from
 * the edges of an area spanning -20 to 1300 across and -20 to 740 down. MakeNewSimulatedCharacter
 * may add one character per call while fewer than ten are alive. Update lets each character
 * advance itself against this manager, collects those that leave or die, and hands them to
 * Cleanup. Cleanup moves dying ones into allCorpses and may turn removed non-zombie corpses into
 * zombies. Draw renders the four lists with textures taken from itemSet, which must be set before
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    public class SimulatedEnvironmentManager
    {
        /// <summary>
        /// Caps civilians, police and zombies together; corpses are not counted.
        /// </summary>
        public const int MAX_SIMULATION_OBJECTS = 10;
        public const int SIMULATION_XMIN = -20;
        public const int SIMULATION_XMAX = 1300;
        public const int SIMULATION_YMIN = -20;
        public const int SIMULATION_YMAX = 740;

        /// <summary>
        /// Each offset serves both as a shift of the draw position and as the rotation origin, so
        /// an unrotated sprite's top-left corner lands on the character's position and rotation
        /// turns it about the point offset units in from that corner.
        /// </summary>
        public const int drawOffsetCivilian = 12;
        public const int drawOffsetCorpse = 30;
        public const int drawOffsetPolice = 12;
        public const int drawOffsetPoliceFiring = 22;
        public const int drawOffsetZombie = 30;

        public Inventory itemSet;

        public List<SimulatedCharacter> allCivilians = new List<SimulatedCharacter>();

        public List<SimulatedCharacter> allPolice = new List<SimulatedCharacter>();

        public List<SimulatedCharacter> allZombies = new List<SimulatedCharacter>();

        /// <summary>
        /// Holds characters that began dying; they are taken out of their living list when added
        /// here and keep their original type.
        /// </summary>
        public List<SimulatedCharacter> allCorpses = new List<SimulatedCharacter>();

        public void MakeNewSimulatedCharacter()
        {
            if ((allCivilians.Count + allPolice.Count + allZombies.Count)
                < MAX_SIMULATION_OBJECTS)
            {//if too many objects already on the screen, no new one can be spawned
                // Next(0, 50) yields 0 to 49, so each call below the cap spawns with a 1 in 50
                // chance.
                int z = Game1.r.Next(0, 50);//1/50 chance to create an new character
                if (z == 0)//stuff to spawn a new character goes here
                {
                    SimulatedCharacter c = new SimulatedCharacter();

                    // charType 0 to 9 gives a zombie for 0 (10%), police for 1 (10%) and a
                    // civilian otherwise (80%); borderIndex 0 to 3 picks the entry edge.
                    int charType = Game1.r.Next(0, 10);
                    int borderIndex = Game1.r.Next(0, 4);
                    if (charType == 0)
                    {
                        {//make them a zombie
                            c.gunCooldown = 0;
                            // A deathclock of -1 means alive: Update treats any other value as a
                            // death and moves the character to allCorpses.
                            c.closestTargetDistanceSquared = -1;
                            c.hasATarget = false;
                            // Sight range is kept squared, 70 * 70 = 4900, to match the squared
                            // target distance field.
                            c.sightRangeSquared = 70 * 70;
                            // Next(-100, 100) returns -100 to 99, so the jitter is -0.04 to 0.0396
                            // and zombie speed lands in 0.18 to 0.2596; running is 1.5 times that,
                            // e.g. 0.22 gives 0.33.
                            c.speed = 0.22f + (float)(Game1.r.Next(-100, 100) * 0.0004);
                            c.runSpeed = c.speed * 1.5f;
                            c.deathclock = -1;
                            c.type = SimulatedCharacter.SimulatedCharacterType.Zombie;

                            allZombies.Add(c);
                        }
                    }
                    else if (charType == 1)
                    {//make them a cop
                        {
                            c.gunCooldown = 0;
                            c.closestTargetDistanceSquared = -1;
                            c.hasATarget = false;
                            c.sightRangeSquared = 100 * 100;
                            // Same jitter as zombies: police speed 0.12 to 0.1996, with the widest
                            // sight range, 100 * 100.
                            c.speed = 0.16f + (float)(Game1.r.Next(-100, 100) * 0.0004);
                            c.runSpeed = c.speed * 1.5f;
                            c.deathclock = -1;
                            c.type = SimulatedCharacter.SimulatedCharacterType.Police;

                            allPolice.Add(c);
                        }
                    }
                    else
                    {//default to civilian
                        {
                            c.gunCooldown = 0;
                            c.closestTargetDistanceSquared = -1;
                            c.hasATarget = false;
                            c.sightRangeSquared = 60 * 60;
                            // Civilians are slowest, 0.10 to 0.1796, and see least, 60 * 60.
                            c.speed = 0.14f + (float)(Game1.r.Next(-100, 100) * 0.0004);
                            c.runSpeed = c.speed * 1.5f;
                            c.deathclock = -1;
                            c.type = SimulatedCharacter.SimulatedCharacterType.Civilian;

                            allCivilians.Add(c);
                        }
                    }

                    // The character is already in its list; setting its position afterwards still
                    // shows there because the list holds this same object.
                    if (borderIndex == 0)
                    {//spawn on top
                        // Top edge: Y is -15 and X is -20 plus 0 to 1299, so -20 to 1279.
                        c.position.Y = (-1) * 15;
                        c.position.X = SIMULATION_XMIN + Game1.r.Next(0, SIMULATION_XMAX);
                        c.rotation = 180;
                    }
                    else if (borderIndex == 1)
                    {//spawn on right
                        // Right edge: X is 1295 and Y is -20 plus 0 to 739, so -20 to 719.
                        c.position.X = SimulatedEnvironmentManager.SIMULATION_XMAX - 5;
                        c.position.Y = SIMULATION_YMIN + Game1.r.Next(0, SIMULATION_YMAX);
                        c.rotation = 270;
                    }
                    else if (borderIndex == 2)
                    {//spawn on bottom
                        // Bottom edge: Y is 735, X spread as for the top.
                        c.position.Y = SimulatedEnvironmentManager.SIMULATION_YMAX - 5;
                        c.position.X = SIMULATION_XMIN + Game1.r.Next(0, SIMULATION_XMAX);
                        c.rotation = 0;
                    }
                    else
                    {//spawn on left
                        // Left edge: X is -15, Y spread as for the right.
                        c.position.X = -1 * 15;
                        c.position.Y = SIMULATION_YMIN + Game1.r.Next(0, SIMULATION_YMAX);
                        c.rotation = 90;
                    }
                }
            }
        }

        public void Update()
        {
            // Removals and deaths are gathered here and applied by Cleanup after all loops, since
            // changing a list while foreach walks it throws InvalidOperationException.
            List<SimulatedCharacter> toRemove = new List<SimulatedCharacter>();
            List<SimulatedCharacter> markedForDeath = new List<SimulatedCharacter>();
            foreach (SimulatedCharacter z in allZombies)
            {
                z.UpdateZombie(this);
                // toRemove is checked first, so a character both removed and dying only goes to
                // toRemove.
                if (z.toRemove) { toRemove.Add(z); } else if (z.deathclock != -1) { markedForDeath.Add(z); }
            }
            foreach (SimulatedCharacter b in allCivilians)
            {
                b.UpdateCivilian(this);
                if (b.toRemove) { toRemove.Add(b); } else if (b.deathclock != -1) { markedForDeath.Add(b); }
            }
            foreach (SimulatedCharacter f in allPolice)
            {
                f.UpdatePolice(this);
                if (f.toRemove) { toRemove.Add(f); } else if (f.deathclock != -1) { markedForDeath.Add(f); }
            }

            //update all corpses
            foreach (SimulatedCharacter d in allCorpses)
            {
                // Corpses are only checked for removal; they cannot be marked for death again.
                d.UpdateCorpse();
                if (d.toRemove)
                {
                    toRemove.Add(d);
                }
            }

            this.Cleanup(toRemove, markedForDeath);
        }

        public void Cleanup(List<SimulatedCharacter> toRemove, List<SimulatedCharacter> markedForDeath)
        {
            foreach (SimulatedCharacter c in toRemove)
            {
                // A removed character with deathclock above 1 is handled as a corpse: a non-zombie
                // rises as a zombie with chance 1 in 2 (Next(0, 2) gives 0 or 1), keeping its
                // object and position with deathclock reset to -1, and either way it leaves
                // allCorpses.
                if (c.deathclock > 1)
                {
                    if (c.type != SimulatedCharacter.SimulatedCharacterType.Zombie)
                    {
                        if (Game1.r.Next(0, 2) == 0)
                        {
                            //make it a zombie instead of removing it entirely
                            c.toRemove = false;
                            c.deathclock = -1;
                            c.type = SimulatedCharacter.SimulatedCharacterType.Zombie;

                            allZombies.Add(c);
                        }
                    }
                    allCorpses.Remove(c);
                }
                else //a corpse is in none of these lists, and one that rose again stays in allZombies
                switch (c.type)
                {
                    case SimulatedCharacter.SimulatedCharacterType.Civilian:
                        allCivilians.Remove(c);
                        break;
                    case SimulatedCharacter.SimulatedCharacterType.Police:
                        allPolice.Remove(c);
                        break;
                    case SimulatedCharacter.SimulatedCharacterType.Zombie:
                        allZombies.Remove(c);
                        break;
                    default:
                        break;
                }

            }
            // Dying characters leave their living list by type and join allCorpses with that type
            // unchanged, which the branch above later uses to decide whether the corpse may rise.
            foreach (SimulatedCharacter c2 in markedForDeath)
            {
                switch (c2.type)
                {
                    case SimulatedCharacter.SimulatedCharacterType.Civilian:
                        allCivilians.Remove(c2);
                        break;
                    case SimulatedCharacter.SimulatedCharacterType.Police:
                        allPolice.Remove(c2);
                        break;
                    case SimulatedCharacter.SimulatedCharacterType.Zombie:
                        allZombies.Remove(c2);
                        break;
                    default:
                        break;
                }
                allCorpses.Add(c2);
            }
        }

        /// <summary>
        /// Drawn in the order corpses, civilians, police, zombies, all at layer depth 0 with
        /// rotation taken from the character.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (SimulatedCharacter b in allCorpses)
            {
                spriteBatch.Draw(itemSet.simulatedCorpse, new Vector2(b.position.X + drawOffsetCorpse, b.position.Y + drawOffsetCorpse), null, Color.White,
                        (float)b.rotation, new Vector2(drawOffsetCorpse, drawOffsetCorpse), 1.0f, SpriteEffects.None, 0.0f);
            }

            foreach (SimulatedCharacter c in allCivilians)
            {//civilian
                spriteBatch.Draw(itemSet.simulatedCivilian, new Vector2(c.position.X + drawOffsetCivilian, c.position.Y + drawOffsetCivilian), null, Color.White,
                    (float)c.rotation, new Vector2(drawOffsetCivilian, drawOffsetCivilian), 1.0f, SpriteEffects.None, 0.0f);
            }

            foreach (SimulatedCharacter p in allPolice)
            {//police
                // A police officer whose weaponFired is set uses the firing texture and its larger
                // offset of 22 instead of 12.
                if (p.weaponFired)
                {
                    spriteBatch.Draw(itemSet.simulatedPoliceFiring, new Vector2(p.position.X + drawOffsetPoliceFiring, p.position.Y + drawOffsetPoliceFiring), null, Color.White,
                    (float)p.rotation, new Vector2(drawOffsetPoliceFiring, drawOffsetPoliceFiring), 1.0f, SpriteEffects.None, 0.0f);
                }
                else
                {
                    spriteBatch.Draw(itemSet.simulatedPolice, new Vector2(p.position.X + drawOffsetPolice, p.position.Y + drawOffsetPolice), null, Color.White,
                    (float)p.rotation, new Vector2(drawOffsetPolice, drawOffsetPolice), 1.0f, SpriteEffects.None, 0.0f);
                }
            }

            foreach (SimulatedCharacter z in allZombies)
            {//zombie
                spriteBatch.Draw(itemSet.simulatedZombie, new Vector2(z.position.X + drawOffsetZombie, z.position.Y + drawOffsetZombie), null, Color.White,
                    (float)z.rotation, new Vector2(drawOffsetZombie, drawOffsetZombie), 1.0f, SpriteEffects.None, 0.0f);
            }
        }
    }
}
