/*
 * Draws the in-game HUD each frame: a full-screen panel that switches to an alarm texture, the
 * active PC's inventory icons, the score and remaining evac count, four PC status icons, and a
 * minimap that projects world X and Z positions onto a texture. The setters are meant to run
 * before drawing, because the font, textures and minimap scale start unset (scale starts at 0).
 * Draw and DrawMinimap share the blink counter and the blinkOn flag. Draw advances the counter
 * once per call, and DrawMinimap reads blinkOn to flash the alarm and active-PC glows. The active
 * flag is only stored and reported here; neither draw method reads it, so callers decide whether
 * to draw.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Evacuation
{
    /// <summary>
    /// Manages/draws HUD
    /// </summary>
    public class HUD
    {
        //this
        private bool active = false;                                                                 //whether or not the HUD is drawn to the screen.
        /// <summary>
        /// Background of the minimap, drawn first by DrawMinimap at miniMapPosition; it is null
        /// until SetMinimap or direct assignment sets it.
        /// </summary>
        public Texture2D miniMap;                                                                     //texture for the minimap
        /// <summary>
        /// Top-left corner of the minimap background, and also the origin that DrawMinimapItem adds
        /// every projected icon position to.
        /// </summary>
        private Vector2 miniMapPosition = new Vector2( 151  , 512);                                   //unscaled position of minimap without the offsets from its size
        /// <summary>
        /// Set only by SetScale. While it stays 0, every projected coordinate collapses to 0, so
        /// each icon sits at miniMapPosition minus half its own size.
        /// </summary>
        private float scale;                                                                          //ratio between worldsize and pixels of the minimap
        /// <summary>
        /// Added to both the doubled world X and the doubled world Z before scaling in
        /// DrawMinimapItem.
        /// </summary>
        private int levelOffset = 0;                                                                  //offset of all x and z coordinates to fit in the minimap

        //top
        private  Texture2D mainPanel;                                                                         //texture for the topbar
        /// <summary>
        /// Drawn instead of mainPanel, stretched over the viewport, whenever
        /// environmentManager.evacAlarm is true.
        /// </summary>
        private Texture2D alarm;                                                                         // texture used when alarm is active
        /// <summary>
        /// Top-left of the score text; SetScorePosition can replace it.
        /// </summary>
        private Vector2 scorePosition = new Vector2(757, 624);                                       //position of score on screen in pixels
        /// <summary>
        /// Top-left of the remaining-evac-count text; SetEvacPosition can replace it.
        /// </summary>
        private Vector2 evacPointCountPosition = new Vector2(877, 595);                                   //position of the text for how many evac points are left on the screen in pixels

        /// <summary>
        /// Used by both DrawString calls in Draw, so it must be set through SetFont before the
        /// first Draw.
        /// </summary>
        private SpriteFont font;                                                                     //font for the score and evac point text

        /// <summary>
        /// Slot positions for inventory indices 0 to 3. Draw maps each index to one of these
        /// through a switch, and SetItemPosition replaces them by the same index.
        /// </summary>
        private Vector2 item0Position = new Vector2(951, 608); // primary
        private Vector2 item1Position = new Vector2(991, 646); // main
        private Vector2 item2Position = new Vector2(1053, 608); // second
        private Vector2 item3Position = new Vector2(1012, 570); // constant
        //pc icons
        private Vector2 pc0Position = new Vector2(146, 503);                                     //position to draw all of the PC icons on the minimap in pixels
        /// <summary>
        /// The PC icon positions for slots 1 to 3 are screen coordinates used by Draw, which places
        /// each PC's status icon at its fixed spot.
        /// </summary>
        private Vector2 pc1Position = new Vector2(309, 506);
        private Vector2 pc2Position = new Vector2(146, 669);
        private Vector2 pc3Position = new Vector2(309, 669);
        
        /// <summary>
        /// Tint for the minimap background draw; all four channels are 150 of 255, so the texture
        /// is dimmed and partly transparent.
        /// </summary>
        private Color minimapColor = new Color(150, 150, 150, 150); //color of the minimap
        /// <summary>
        /// Counts Draw calls since blinkOn last flipped; it is reset to 0 when it reaches
        /// BLINK_TIME.
        /// </summary>
        private int blink = 0;

        /// <summary>
        /// SetScale divides this by the world scale it is given. For example, a world scale of 0.5
        /// gives a scale of 0.30468 pixels per doubled world unit.
        /// </summary>
        private const float MINIMAP_SCALE = 0.15234f; //maximum side of the minimap in pixels that will be downscaled to match worldsize
        /// <summary>
        /// Compared against each PC's targetDistanceLastFrame in Draw. 3600 is 60 squared, so if
        /// that field holds a squared distance, the alert radius is 60 units.
        /// </summary>
        private const int PC_ALERT_DISTANCE_SQUARED = 3600; // used to determine at which distance a red flashing indicator will appear around a PC

        /// <summary>
        /// When true, DrawMinimap draws the evac-alarm glows and the active-PC glow; when false, it
        /// skips them, which makes those icons flash.
        /// </summary>
        private bool blinkOn = true;

        /// <summary>
        /// Number of Draw calls between flips of blinkOn. At 60 calls per second, each on or off
        /// phase lasts half a second.
        /// </summary>
        private const int BLINK_TIME = 30;

        #region Initialization

        /// <summary>
        /// Sets the font of the score and how many evac points are left
        /// </summary>
        /// <param name="inputFont">Font to use</param>
        public void SetFont(SpriteFont inputFont)
        {
            // The font is needed before Draw runs, since both the score and evac count strings are
            // drawn with it.
            font = inputFont;
        }

        /// <summary>
        /// Changes the position to draw the score
        /// </summary>
        /// <param name="newPosition">Location to draw the score in pixels</param>
        public void SetScorePosition(Vector2 newPosition)
        {
            // Takes effect on the next Draw; the value is used as the top-left of the half-size
            // score text.
            scorePosition = newPosition;
        }

        /// <summary>
        /// Changes the position to draw how many evac points are left
        /// </summary>
        /// <param name="newPosition">Location to draw the text in pixels</param>
        public void SetEvacPosition(Vector2 newPosition)
        {
            // Takes effect on the next Draw, like the score position.
            evacPointCountPosition = newPosition;
        }

        /// <summary>
        /// Sets the minimap to the same scale as the world
        /// </summary>
        /// <param name="worldscale">Number of world pizels to a minimap pixel</param>
        /// <param name="offset">Pixels offset horizontally from the right edge of the world to draw the minimap</param>
        public void SetScale(float worldscale, int offset)
        {
            // Smaller world scales give a larger minimap scale. A world scale of 0.25 gives
            // 0.60936, twice the result for 0.5.
            scale = MINIMAP_SCALE / worldscale;
            // Although the doc comment calls this horizontal, DrawMinimapItem adds it to the Z
            // axis as well.
            levelOffset = offset;
        }

        /// <summary>
        /// Sets a position to draw an inventory item's icon in on the HUD
        /// </summary>
        /// <param name="newPosition">Position to draw the icon in pixels</param>
        /// <param name="itemNumber">Which position to changed</param>
        public void SetItemPosition(Vector2 newPosition, int itemNumber)
        {
            // Item numbers outside 0 to 3 match no case, so the call changes nothing.
            switch (itemNumber)
            {
                case 0:
                    item0Position = newPosition;
                    break;
                case 1:
                    item1Position = newPosition;
                    break;
                case 2:
                    item2Position = newPosition;
                    break;
                case 3:
                    item3Position = newPosition;
                    break;
            }
        }

        #endregion

        #region Displaying

        /// <summary>
        /// Turns on/off the HUD
        /// </summary>
        public void Toggle()
        {
            // Flips the stored flag; only IsActive reads it back.
            if (active)
            {
                active = false;
            }
            else
            {
                active = true;
            }
        }

        public void ToggleOn()
        {
            // Sets the flag regardless of its current value, unlike Toggle.
            active = true;
        }

        public void ToggleOff()
        {
            // Clears the flag regardless of its current value.
            active = false;
        }

        /// <summary>
        /// Returns true if active
        /// </summary>
        /// <returns>Bool representing whether it is drawn</returns>
        public bool IsActive()
        {
            // Returns the stored flag unchanged.
            if (active)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the main hud icon texture to be used when drawing the HUD
        /// </summary>
        /// <param name="texture">New texture to use</param>
        public void SetMainPanel(Texture2D texture, Texture2D alarmTexture)
        {
            // Both panels are replaced together; each Draw call picks one of them from
            // environmentManager.evacAlarm.
            mainPanel = texture;
            alarm = alarmTexture;
        }

        /// <summary>
        /// Sets the minimap picture to be use
        /// </summary>
        /// <param name="texture">New texture for the minimap</param>
        public void SetMinimap(Texture2D texture)
        {
            // Replaces the background that DrawMinimap draws; icon projection does not depend on
            // the texture's size.
            miniMap = texture;
        }

        /// <summary>
        /// Flips blink phase. Draw calls it every BLINK_TIME calls. A call from elsewhere also
        /// flips the phase but leaves the blink counter running, so the next automatic flip keeps
        /// its old timing.
        /// </summary>
        public void ToggleBlink()
        {
            if (blinkOn)
            {
                blinkOn = false;
            }
            else
            {
                blinkOn = true;
            }
        }

        /// <summary>
        /// Draws the minimap with indicators onto the screen
        /// </summary>
        /// <param name="environmentManager">Reference to manager holding indicators and evac zone data to draw</param>
        /// <param name="spriteBatch">Spritebatch to draw with</param>
        public void DrawMinimap(EnvironmentManager environmentManager, SpriteBatch spriteBatch)
        {
            //background
            spriteBatch.Draw(miniMap, miniMapPosition, minimapColor);

            //evac alarms
            foreach (Zone zone in environmentManager.evacZones)
            {
                // Zones with an alarm get a glow at their spawn point only during the on phase, so
                // the glow flashes while Draw keeps being called.
                if (zone.zoneAlarm && blinkOn)
                {

                    DrawMinimapItem(environmentManager.itemSet.alarmGlowMinimap, spriteBatch, zone.spawnPoint);
                }
            }

            //indicators
            for (int i = 0; i < environmentManager.allIndicators.Count; i++)
            {
                // Only ZombieLab and EvacZone indicators get an icon; indicators of any other type
                // are skipped.
                if (environmentManager.allIndicators[i].type == Indicator.IndicatorType.ZombieLab)
                {
                    DrawMinimapItem(environmentManager.itemSet.ZombieSpawnMiniMap, spriteBatch, environmentManager.allIndicators[i].position);
                }
                else if (environmentManager.allIndicators[i].type == Indicator.IndicatorType.EvacZone)
                {
                    // A mode of 1 selects the dead evac icon; every other mode, including 0,
                    // selects the active evac icon.
                    if (environmentManager.allIndicators[i].mode == 1)
                    {
                        DrawMinimapItem(environmentManager.itemSet.EvacDeadMiniMap, spriteBatch, environmentManager.allIndicators[i].position);
                    }
                    else
                    {
                        DrawMinimapItem(environmentManager.itemSet.EvacActiveMiniMap, spriteBatch, environmentManager.allIndicators[i].position);
                    }
                }
            }           
            
            //pc
            //active pc
            if (blinkOn)
            {
                // The active PC's glow is drawn only in the on phase, at the same projected
                // position as that PC's icon drawn below.
                DrawMinimapItem(environmentManager.itemSet.glowMinimap, spriteBatch, environmentManager.ownedGame.activePC.position);
            }

            //non active pcs
            DrawMinimapItem(environmentManager.itemSet.P0MiniMap, spriteBatch, environmentManager.allPCs[0].position);
            // Slot 0 is drawn without a check; slots 1 to 3 are drawn only when that PC exists.
            if (environmentManager.allPCs[1] != null)
            {
                DrawMinimapItem(environmentManager.itemSet.P1MiniMap, spriteBatch, environmentManager.allPCs[1].position);
            }
            if (environmentManager.allPCs[2] != null)
            {
                DrawMinimapItem(environmentManager.itemSet.P2MiniMap, spriteBatch, environmentManager.allPCs[2].position);
            }

            if (environmentManager.allPCs[3] != null)
            {
                DrawMinimapItem(environmentManager.itemSet.P3MiniMap, spriteBatch, environmentManager.allPCs[3].position);
            }

        }

        /// <summary>
        /// Draws a single icon on the minimap using the input sprite
        /// </summary>
        /// <param name="image">Texture to draw on the scaled down minimap</param>
        /// <param name="spriteBatch">Spritebatch to draw with</param>
        /// <param name="passedPosition">World position of icon to draw</param>
        public void DrawMinimapItem(Texture2D image, SpriteBatch spriteBatch, Vector3 passedPosition)
        {
            // calculate position on minimap
            Vector2 position = miniMapPosition;

            // Doubles world X, adds the offset, scales, then centers the icon. Example: X = 100,
            // offset 20, scale 0.3, width 10 gives (200 + 20) * 0.3 - 5 = 61, so the icon is drawn
            // at 151 + 61 = 212. Width / 2 is integer division, so a width of 11 also subtracts 5.
            position.X += (passedPosition.X *2 + levelOffset) * scale - (image.Width / 2);
            // World Z becomes the minimap's vertical axis, and world Y (height) is ignored, so the
            // map is a top-down projection.
            position.Y += (passedPosition.Z*2 + levelOffset) * scale - (image.Height / 2);

            //draw little light thing
            spriteBatch.Draw(image, position, Color.White);
        }

        /// <summary>
        /// Draws the entire HUD onto the screen
        /// </summary>
        /// <param name="activePC">Pc to use inventory from</param>
        /// <param name="spriteBatch">Spritebatch to draw with</param>
        /// <param name="score">Score to draw at the top of the screen</param>
        /// <param name="ecavsRemaining">How many evac points are left to draw at the top of the screen</param>
        /// <param name="environmentManager">Reference to the environment manager to draw indicators and alarm state</param>
        public void Draw(Character activePC, SpriteBatch spriteBatch, int score, int ecavsRemaining, EnvironmentManager environmentManager, Rectangle viewportRect)
        {
            // The blink timer advances here, not in DrawMinimap, so the minimap only flashes if
            // Draw is also called each frame.
            blink++;
            if(blink >= BLINK_TIME)
            {
                // Reaching BLINK_TIME flips the phase and restarts the count. With a BLINK_TIME of
                // 30, the phase flips on calls 30, 60, 90 and so on.
                ToggleBlink();
                blink = 0;
            }

            //top bar
            if (environmentManager.evacAlarm)
            {
                // The alarm panel is stretched to the full viewport rectangle, like the normal
                // panel.
                spriteBatch.Draw(alarm, viewportRect, Color.White);
            }
            else
            {
                // The normal panel is used whenever no evac alarm is raised.
                spriteBatch.Draw(mainPanel, viewportRect, Color.White);
            }

            // With no active PC, the inventory icons are skipped, but the text and PC icons are
            // still drawn.
            if (activePC != null)
            {
                // Empty inventory slots are skipped. Indices above 3 match no case in the switch,
                // so they are never drawn.
                for (int i = 0; i < activePC.inventory.Length; i++)
                {
                    if (activePC.inventory[i] != null)
                    {
                        switch (i)
                        {
                            case 0:
                                DrawIcon(activePC.inventory[i], item0Position, spriteBatch);
                                break;
                            case 1:
                                DrawIcon(activePC.inventory[i], item1Position, spriteBatch);
                                break;
                            case 2:
                                DrawIcon(activePC.inventory[i], item2Position, spriteBatch);
                                break;
                            case 3:
                                DrawIcon(activePC.inventory[i], item3Position, spriteBatch);
                                break;
                        }
                    }
                }
            }

            // The score is drawn at half the font size (scale 0.5) with layer depth 0.5.
            spriteBatch.DrawString(font, Convert.ToString(score), scorePosition, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
            // The remaining evac count uses the same scale and depth as the score.
            spriteBatch.DrawString(font, Convert.ToString(ecavsRemaining), evacPointCountPosition, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            //mini map

                //pc icons
                //pc 0
                if (environmentManager.allPCs[0] != null)
                {
                    // The icon states have a fixed priority: active, then dying, then alert, then
                    // normal. For example, the active PC shows its active icon even while dying or
                    // near its target.
                    if (environmentManager.allPCs[0] == environmentManager.ownedGame.activePC)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC0Active, pc0Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[0].health == Character.status.Dying)
                    {
                        // A dying PC that is not active shows its dying icon even if it is also
                        // close to its target.
                        spriteBatch.Draw(environmentManager.itemSet.PC0Dying, pc0Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[0].targetDistanceLastFrame < PC_ALERT_DISTANCE_SQUARED && environmentManager.allPCs[0].targetDistanceLastFrame != -1)
                    {
                        // This branch runs when targetDistanceLastFrame is below 3600 and not -1.
                        // A value of 2500 shows the alert icon, while -1 or 3600 falls through to
                        // the normal icon.
                        spriteBatch.Draw(environmentManager.itemSet.PC0Alert, pc0Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else
                    {
                        // This is the fallback for a PC that is inactive, not dying and not within
                        // the alert distance.
                        spriteBatch.Draw(environmentManager.itemSet.PC0Normal, pc0Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                }

                //pc 1
                if (environmentManager.allPCs[1] != null)
                {
                    // Slot 1 follows the same priority order as slot 0, using its own textures and
                    // position.
                    if (environmentManager.allPCs[1] == environmentManager.ownedGame.activePC)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC1Active, pc1Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[1].health == Character.status.Dying)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC1Dying, pc1Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[1].targetDistanceLastFrame < PC_ALERT_DISTANCE_SQUARED && environmentManager.allPCs[1].targetDistanceLastFrame != -1)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC1Alert, pc1Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC1Normal, pc1Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                }

                //pc 2
                if (environmentManager.allPCs[2] != null)
                {
                    // Slot 2 follows the same priority order, using its own textures and position.
                    if (environmentManager.allPCs[2] == environmentManager.ownedGame.activePC)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC2Active, pc2Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[2].health == Character.status.Dying)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC2Dying, pc2Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[2].targetDistanceLastFrame < PC_ALERT_DISTANCE_SQUARED && environmentManager.allPCs[2].targetDistanceLastFrame != -1)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC2Alert, pc2Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC2Normal, pc2Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                }

                //pc 3
                if (environmentManager.allPCs[3] != null)
                {
                    // Slot 3 follows the same priority order, using its own textures and position.
                    if (environmentManager.allPCs[3] == environmentManager.ownedGame.activePC)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC3Active, pc3Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[3].health == Character.status.Dying)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC3Dying, pc3Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else if (environmentManager.allPCs[3].targetDistanceLastFrame < PC_ALERT_DISTANCE_SQUARED && environmentManager.allPCs[3].targetDistanceLastFrame != -1)
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC3Alert, pc3Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                    else
                    {
                        spriteBatch.Draw(environmentManager.itemSet.PC3Normal, pc3Position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                    }
                }
        }

        /// <summary>
        /// Draws the icon of an inventory item with its current state
        /// </summary>
        /// <param name="item">Item we are drawing the icon of</param>
        /// <param name="position">Where to draw the icon</param>
        /// <param name="spriteBatch">Spritebatch to be drawing with</param>
        public void DrawIcon(Item item, Vector2 position, SpriteBatch spriteBatch)
        {
            // Picks the icon from the item's type and state; a type with no case here draws
            // nothing. Every icon uses layer depth 0.3 at full size.
            switch (item.type)
            {
                case Item.invType.Bullhorn:
                    {
                        // For the bullhorn, the active icon is shown while it is in use and the
                        // ready icon otherwise.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        else
                        {
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.TheCure:
                    {
                        
                            // This type always shows the ready icon, whatever its state.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        break;
                    }
                case Item.invType.PoliceCaller:
                    {
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        else
                        {
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.Shockwave:
                    {
                        // When the shockwave is off cooldown, the icon reflects the remaining
                        // charges: 3 and 2 have their own icons, and any other count, including 0
                        // or more than 3, shows the one-charge icon.
                        if (item.cooldownTimer == 0)
                        {
                            if (item.ammo == 3)
                            {
                                spriteBatch.Draw(item.readyIcon3, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                            else if (item.ammo == 2)
                            {
                                spriteBatch.Draw(item.readyIcon2, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                            }
                            else
                            {
                                spriteBatch.Draw(item.readyIcon1, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        else
                        {
                            // While cooling down, an ammo count of 2 shows the two-charge cooldown
                            // icon, and any other count shows the one-charge cooldown icon.
                            if (item.ammo == 2)
                            {
                                spriteBatch.Draw(item.cooldownIcon2, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                            else
                            {
                                spriteBatch.Draw(item.cooldownIcon1, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        
                        break;
                    }
                case Item.invType.SuperShockwave:
                    {
                        {
                            // This type has a single ready icon, drawn regardless of active state
                            // or ammo.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.Barrier:
                    {
                        {
                            // This type also has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.RoadBlock:
                    {
                        {
                           // This type also has a single ready icon.
                           spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.ZombieOff:
                    {
                        if (item.active)
                        {
                            // Ammo must be above 70 to count as normal: 71 shows the regular icon,
                            // and 70 or less switches to the low-ammo variant.
                            if (item.ammo > 70)
                            {
                                spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                            else
                            {
                                spriteBatch.Draw(item.activeLowAmmoIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        else
                        {
                            // The inactive state uses the same threshold of 70, choosing between
                            // the ready and low-ammo ready icons.
                            if (item.ammo > 70)
                                spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            else
                            {
                                spriteBatch.Draw(item.readyLowAmmoIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        break;

                    }
                case Item.invType.SpeedBoost:
                    {
                        if (item.active)
                        {
                            // The speed boost uses the same active state and ammo threshold of 70
                            // as the previous type.
                            if (item.ammo > 70)
                            {
                                spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                            else
                            {
                                spriteBatch.Draw(item.activeLowAmmoIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        else
                        {
                            // The inactive speed boost also switches to the low-ammo icon at 70 or
                            // less.
                            if(item.ammo > 70)
                                spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            else
                            {
                                spriteBatch.Draw(item.readyLowAmmoIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                            }
                        }
                        break;

                    }
                case Item.invType.LightTurret:
                    {
                        {
                            // This type has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.BagOfGuns:
                    {
                        {
                            // This type has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.Catalyst:
                    {
                        {
                            // This type has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.PileOfMeat:
                    {
                        {
                            // This type has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.Reinforcements:
                    {
                        {
                            // This type has a single ready icon.
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.Stealth:
                    {
                        // Cooldown is checked first, so a stealth item that is both active and
                        // cooling down shows the cooldown icon.
                        if (item.cooldownTimer > 0)
                        {
                            spriteBatch.Draw(item.cooldownIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        else if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        else
                        {
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        break;
                    }
                case Item.invType.RepulsionField:
                    {
                        // The repulsion field shows the active icon while in use and the ready
                        // icon otherwise.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        else
                        {

                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        break;
                    }
                case Item.invType.SelfDefenseCannon:
                    {
                        // This type follows the same active or ready choice.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        else
                        {
                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);
                        }
                        break;
                    }
                case Item.invType.RateOfFireBooster:
                    {
                        // This type follows the same active or ready choice.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        else
                        {

                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        break;
                    }
                case Item.invType.HumanSpeedBooster:
                    {
                        // This type follows the same active or ready choice.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        else
                        {

                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        break;
                    }
                    case Item.invType.ItemTeleporter:
                    {
                        // This type follows the same active or ready choice.
                        if (item.active)
                        {
                            spriteBatch.Draw(item.activeIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        else
                        {

                            spriteBatch.Draw(item.readyIcon, position, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.3f);

                        }
                        break;
                    }
            }
        }

        #endregion
    }
}
