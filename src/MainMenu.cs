/*
 * Runs the main menu screen as a game state. Update pulses the highlight's alpha and counts down
 * the input delay; HandleInput reads the gamepad to move the selection, set changeStateTo for the
 * chosen screen, or open and page through up to eight instruction images; Draw renders either the
 * menu with the pulsing highlight or the current instruction page. The methods share
 * selectedCategory, delay, pMode and highlightAlpha, so a delay set in HandleInput only expires
 * through repeated Update calls, and instruction textures are loaded on first view and then
 * reused.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    // 0 - Campaign, 1 - Quick Play, 2 - Player, 3 - Options, 4 - Instructions 
    public class MainMenu : GameState
    {
        public enum categories { Campaign, QuickPlay, Player, Options, Instructions };
        /// <summary>
        /// Ranges from Campaign (0) to Instructions (4) in the order of the categories enum;
        /// HandleInput wraps it at both ends and Draw uses it to pick the highlight position.
        /// </summary>
        public int selectedCategory = 0;  // this is modified by the input from the gamepad state.

        /// <summary>
        /// Highlight rows step down by 78 pixels per entry, from 213 to 525, in the same order as
        /// the categories.
        /// </summary>
        private Vector2 campaignHighlightPosition = new Vector2(496, 213);
        private Vector2 quicklplayerHighlightPosition = new Vector2(496, 291);
        private Vector2 playerHighlightPosition = new Vector2(496, 369);
        private Vector2 optionsHighlightPosition = new Vector2(496, 447);
        private Vector2 instructionsHighlightPosition = new Vector2(496, 525);

        private Vector2 overlayPosition = new Vector2(264, 59);

        /// <summary>
        /// Number of Update calls that must pass after a selection move before another move is
        /// accepted; holding the stick or pad therefore repeats a move every 20 updates rather than
        /// every frame.
        /// </summary>
        private const int SELECT_DELAY = 20;
        private int delay = 0;

        private int score;

        public Texture2D background;
        public Texture2D overlay;

        LevelsManager levelList;

        Cue soundMove;
        Cue soundSelect;

        public Texture2D[] highlight;


        public override void SetScore(int newScore)
        {
            score = newScore;
        }


        public override void Load(LevelsManager passedLevelList, Game1.SaveGameData player, Game1 g)
        {
            background = g.itemSet.background;
            overlay = g.itemSet.mainMenuOverlay;

            highlight = g.itemSet.MainMenuSelector;

            levelList = passedLevelList;
           
            instructions1 = g.itemSet.instructions1;
            instructions2 = g.itemSet.instructions2;
            instructions3 = g.itemSet.instructions3;
            instructions4 = g.itemSet.instructions4;
            instructions5 = g.itemSet.instructions5;
            instructions6 = g.itemSet.instructions6;
            instructions7 = g.itemSet.instructions7;
            instructions8 = g.itemSet.instructions8;

            base.Load(passedLevelList, player, g);

            // load music

            if (MediaPlayer.State != MediaState.Playing)
            {
                music = LevelContent.Load<Song>(@"Audio\Music\pwnordie intro");
                MediaPlayer.IsRepeating = true;
            }
        }


        public override void Update(GameTime gameTime)
        {
            // Alpha ramps up by HIGHLIGHT_ALPHA_INCREMENT per update until it reaches 225 or more,
            // then snaps to 254 and ramps down; on the way down it stops at 0 or below and
            // restarts from 1, so the cycle keeps it between 1 and 254 whatever the step size.
            if (highlightCountUp == true)
            {
                highlightAlpha += HIGHLIGHT_ALPHA_INCREMENT;
                if (highlightAlpha >= 225)
                {
                    highlightAlpha = 254;
                    highlightCountUp = false;
                }
            }
            else
            {
                highlightAlpha -= HIGHLIGHT_ALPHA_INCREMENT;
                if (highlightAlpha <= 0)
                {
                    highlightAlpha = 1;
                    highlightCountUp = true;
                }
            }

            // Delay is only decremented here, so menu moves are unlocked by elapsed updates, not
            // by releasing the stick.
            if (delay > 0)
            {
                delay--;
            }
        }


        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            if (pMode == PauseMode.Normal)
            {

                // Edge-triggered: Back counts only on the frame it goes from released to pressed,
                // so holding it sets the Quit request once.
                if (gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed)
                {
                    changeStateTo = (int)Game1.ChangeGameStateTo.Quit;
                }


                // Moves down on the D-pad or when the stick points down past 0.2 and more
                // vertically than horizontally; for example, stick (0.5, -0.3) is ignored because
                // |X| exceeds |Y|. This test is not edge-triggered and relies on delay to throttle
                // repeats.
                if ((gamePadState.DPad.Down == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
                {
                    delay = SELECT_DELAY;
                    selectedCategory++;

                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    // Wraps from Instructions (4) past 5 back to Campaign (0).
                    if (selectedCategory > (int)categories.Instructions)
                    {
                        selectedCategory = (int)categories.Campaign;
                    }
                }

                // Up is checked after Down in the same call; if Down fired it has already set
                // delay, so both cannot apply in one frame.
                if ((gamePadState.DPad.Up == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
                {
                    delay = SELECT_DELAY;
                    selectedCategory--;
                    
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();
                    
                    // Wraps from Campaign (0) past -1 to Instructions (4).
                    if (selectedCategory < (int)categories.Campaign)
                    {
                        selectedCategory = (int)categories.Instructions;
                    }
                }

                if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                {
                    soundSelect = soundBank.GetCue("menu_validate");
                    soundSelect.Play();
                    
                    switch (selectedCategory)
                    {
                        // Campaign goes through the first tutorial while the profile's firstTime
                        // flag is set, otherwise straight to the level menu.
                        case (int)categories.Campaign: changeStateTo = currentPlayer.firstTime ? (int)Game1.ChangeGameStateTo.Tutorial1 : (int)Game1.ChangeGameStateTo.LevelMenu; break;
                        case (int)categories.QuickPlay: changeStateTo = (int)Game1.ChangeGameStateTo.QuickPlay; break;
                        case (int)categories.Options: changeStateTo = (int)Game1.ChangeGameStateTo.OptionsMenu; break;
                        case (int)categories.Player: changeStateTo = (int)Game1.ChangeGameStateTo.Profile; break;
                        case (int)categories.Instructions:
                            {
                                // The first page is loaded on demand and its reference copied into
                                // this state's field, which Draw reads; later pages follow the
                                // same load-once pattern in the trigger handling below.
                                if (!itemSet.inst1Loaded)
                                {
                                    itemSet.LoadInstructions(1);
                                    instructions1 = itemSet.instructions1;
                                }

                                // On the next call previousState already shows A pressed, so the
                                // same press cannot reach the else branch and close the page it
                                // just opened.
                                pMode = PauseMode.Instructions1;
                                break;
                            }
                    } // end selectedCategory switch
                } // end if button A
            } // end if PauseMode normal
            else
            {
                // A from any instruction page returns to the menu; it is checked before the
                // triggers, which then match no page and change nothing in that call.
                if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                {
                    pMode = PauseMode.Normal;
                }

                // Left trigger crossing 0.2 upward steps back one page, and Instructions1 has no
                // earlier page so it stays put. Because of the else-if, a left crossing takes
                // priority if both triggers cross in the same frame.
                if (gamePadState.Triggers.Left > 0.2 && previousState.Triggers.Left <= 0.2)
                {
                    if (pMode == PauseMode.Instructions2)
                    {
                        pMode = PauseMode.Instructions1;
                    }
                    else if (pMode == PauseMode.Instructions3)
                    {
                        pMode = PauseMode.Instructions2;
                    }
                    else if (pMode == PauseMode.Instructions4)
                    {
                        pMode = PauseMode.Instructions3;
                    }
                    else if (pMode == PauseMode.Instructions5)
                    {
                        pMode = PauseMode.Instructions4;
                    }
                    else if (pMode == PauseMode.Instructions6)
                    {
                        pMode = PauseMode.Instructions5;
                    }
                    else if (pMode == PauseMode.Instructions7)
                    {
                        pMode = PauseMode.Instructions6;
                    }
                    else if (pMode == PauseMode.Instructions8)
                    {
                        pMode = PauseMode.Instructions7;
                    }
                }
                else if (gamePadState.Triggers.Right > 0.2 && previousState.Triggers.Right <= 0.2)
                {
                    // Right trigger steps forward, loading the next page's texture only while its
                    // loaded flag is still false; Instructions8 is the last page, so forward
                    // presses there do nothing.
                    if (pMode == PauseMode.Instructions1)
                    {
                        if (!itemSet.inst2Loaded)
                        {
                            itemSet.LoadInstructions(2);
                            instructions2 = itemSet.instructions2;
                        }

                        pMode = PauseMode.Instructions2;
                    }
                    else if (pMode == PauseMode.Instructions2)
                    {
                        if (!itemSet.inst3Loaded)
                        {
                            itemSet.LoadInstructions(3);
                            instructions3 = itemSet.instructions3;
                        }

                        pMode = PauseMode.Instructions3;
                    }
                    else if (pMode == PauseMode.Instructions3)
                    {
                        if (!itemSet.inst4Loaded)
                        {
                            itemSet.LoadInstructions(4);
                            instructions4 = itemSet.instructions4;
                        }

                        pMode = PauseMode.Instructions4;
                    }
                    else if (pMode == PauseMode.Instructions4)
                    {
                        if (!itemSet.inst5Loaded)
                        {
                            itemSet.LoadInstructions(5);
                            instructions5 = itemSet.instructions5;
                        }

                        pMode = PauseMode.Instructions5;
                    }
                    else if (pMode == PauseMode.Instructions5)
                    {
                        if (!itemSet.inst6Loaded)
                        {
                            itemSet.LoadInstructions(6);
                            instructions6 = itemSet.instructions6;
                        }

                        pMode = PauseMode.Instructions6;
                    }
                    else if (pMode == PauseMode.Instructions6)
                    {
                        if (!itemSet.inst7Loaded)
                        {
                            itemSet.LoadInstructions(7);
                            instructions7 = itemSet.instructions7;
                        }

                        pMode = PauseMode.Instructions7;
                    }
                    else if (pMode == PauseMode.Instructions7)
                    {
                        if (!itemSet.inst8Loaded)
                        {
                            itemSet.LoadInstructions(8);
                            instructions8 = itemSet.instructions8;
                        }

                        pMode = PauseMode.Instructions8;
                    }
                }               
            }
        }


        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            // The background is stretched over the whole viewport beneath both the menu and the
            // instruction pages.
            spriteBatch.Draw(background, viewportRect, Color.White);

            // draws it normal
            if (pMode == PauseMode.Normal)
            {
                spriteBatch.Draw(overlay, overlayPosition, Color.White);

                // Only the alpha changes over time, driven by the ramp in Update.
                Color highlightColor = new Color(255, 255, 255, highlightAlpha);

                // highlight[0] is drawn opaque and highlight[1] on top at the pulsing alpha, so
                // the second layer fades in and out over the first at the selected row's position.
                switch (selectedCategory)
                {
                    case (int)categories.Campaign: 
                        spriteBatch.Draw(highlight[0], campaignHighlightPosition, Color.White);
                        spriteBatch.Draw(highlight[1], campaignHighlightPosition, highlightColor);
                        break;
                    case (int)categories.QuickPlay: 
                        spriteBatch.Draw(highlight[0], quicklplayerHighlightPosition, Color.White);
                        spriteBatch.Draw(highlight[1], quicklplayerHighlightPosition, highlightColor);
                        break;
                    case (int)categories.Player: 
                        spriteBatch.Draw(highlight[0], playerHighlightPosition, Color.White);
                        spriteBatch.Draw(highlight[1], playerHighlightPosition, highlightColor);
                        break;
                    case (int)categories.Options: 
                        spriteBatch.Draw(highlight[0], optionsHighlightPosition, Color.White);
                        spriteBatch.Draw(highlight[1], optionsHighlightPosition, highlightColor);
                        break;
                    case (int)categories.Instructions: 
                        spriteBatch.Draw(highlight[0], instructionsHighlightPosition, Color.White);
                        spriteBatch.Draw(highlight[1], instructionsHighlightPosition, highlightColor);
                        break;
                }
            } 
            else 
            {
                // Each page draws at the shared instructionsPosition; a pMode other than Normal or
                // Instructions1 to 8 would draw only the background.
                if (pMode == PauseMode.Instructions1)
                {
                     spriteBatch.Draw(instructions1, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions2)
                {
                    spriteBatch.Draw(instructions2, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions3)
                {
                    spriteBatch.Draw(instructions3, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions4)
                {
                    spriteBatch.Draw(instructions4, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions5)
                {
                    spriteBatch.Draw(instructions5, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions6)
                {
                    spriteBatch.Draw(instructions6, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions7)
                {
                    spriteBatch.Draw(instructions7, instructionsPosition, Color.White);
                }
                else if (pMode == PauseMode.Instructions8)
                {
                    spriteBatch.Draw(instructions8, instructionsPosition, Color.White);
                }
            }
        }
    }
}
