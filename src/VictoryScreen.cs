/*
 * Shows the end-of-level results: the city name, its population, how many people were evacuated,
 * the level multiplier, the new and previous scores, the running total and any commendations
 * earned, then lets the player choose between continuing and replaying. PassLevelIndex and
 * SetScore store the 1-based level index and the evacuation count. Load then calls
 * CheckNewHighScore, which reads both, so they need to be set before Load. CheckNewHighScore
 * writes multiplier, calculatedScore and oldHighScore, which Draw later displays. Update animates
 * the highlight alpha and counts down input delays, while HandleInput moves the two-entry
 * selection and, on A, sets changeStateTo to pick the next state.
 */
#region Using Statements
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Evacuation
{
    public class VictoryScreen : GameState
    {
        #region Private Consts

        // How far apart to draw commendations
        private const int COMMENDATION_DRAW_INTERVAL_Y = 40;
        /// <summary>
        /// Horizontal offset of the second commendation column, which DrawCommendations uses for
        /// the fifth to eighth entries.
        /// </summary>
        private const int COMMENDATION_DRAW_INTERVAL_X = 362;

        // Delay before allowing input on options
        private const int SELECT_DELAY = 20;

        #endregion

        /// <summary>
        /// Taken from the shared item set in Load rather than loaded separately for each screen.
        /// </summary>
        public Texture2D background;
        public Texture2D overlay;

        //Fonts
        private SpriteFont largeFont;

        public enum HighScoreStatus
        {
            FirstTime = 0,
            NotNew = 1,
            NewHighScore = 2,
        }

        public HighScoreStatus displayType = HighScoreStatus.FirstTime;

        /// <summary>
        /// Filled by CheckNewHighScore from the level database and doubled on high difficulty; Draw
        /// prints it as is.
        /// </summary>
        public float multiplier = 1.0f;
        public int calculatedScore = 0;
        /// <summary>
        /// Holds the stored score as read before CheckNewHighScore overwrites it, so Draw can still
        /// compare against the previous best and show it.
        /// </summary>
        public int oldHighScore = 0;

        //User Interface Elements
        private Vector2 cityNamePosition = new Vector2(280, 70);
        /// <summary>
        /// The result rows share x = 520 and are spaced 41 pixels apart vertically, from 171 down
        /// to 376.
        /// </summary>
        private Vector2 populationPosition = new Vector2(520, 171);
        private Vector2 evacuatedPosition = new Vector2(520, 212);
        private Vector2 levelMultiplierPosition = new Vector2(520, 253);
        private Vector2 newScorePosition = new Vector2(520, 294);
        private Vector2 oldscorePosition = new Vector2(520, 335);
        private Vector2 totalScorePosition = new Vector2(520, 376);

        /// <summary>
        /// DrawHighlight draws the two selectable options here: index 0 at continuePosition and
        /// index 1 at replayPosition.
        /// </summary>
        private Vector2 continuePosition = new Vector2(747, 190);
        private Vector2 replayPosition = new Vector2(747, 265);

        Vector2 overlayPosition = new Vector2(264, 66);

        /// <summary>
        /// Counted down once per Update call; HandleInput does nothing at all until it reaches 0.
        /// </summary>
        public int delayAtBeginning = 60;

        /// <summary>
        /// Top-left of the first commendation slot; DrawCommendations offsets every other slot from
        /// here.
        /// </summary>
        private Vector2 commendationsPosition = new Vector2(280, 490);

        // Highlight variables
        public Texture2D[] highlight;
        private int selectedCategory = 0; // 0 is the continue button, 1 is the replay button
        /// <summary>
        /// Counts down once per Update. Up/down input is accepted only at 0, and each accepted move
        /// resets it to SELECT_DELAY, so holding the stick repeats the move every 20 updates.
        /// </summary>
        private int delay = 0;

        /// <summary>
        /// A fresh cue is fetched from the sound bank for every move or selection and stored here,
        /// replacing the previous one.
        /// </summary>
        private Cue soundMove;
        private Cue soundSelect;

        /// <summary>
        /// levelIndex is 1-based: CheckNewHighScore and Draw read entry levelIndex - 1 of the
        /// database and score arrays, so 0 or anything past the last level would index outside
        /// them.
        /// </summary>
        public override void PassLevelIndex(int passedValue)
        {
            levelIndex = passedValue;
        }

        /// <summary>
        /// The raw evacuation count is stored in evacuated; the multiplier is applied only later,
        /// in CheckNewHighScore.
        /// </summary>
        public override void SetScore(int newScore)
        {
            evacuated = newScore;
        }

        /// <summary>
        /// Computes the multiplied score and banks only the improvement over the stored best.
        /// Example: 101 evacuated with a database multiplier of 1.5 on high difficulty gives 3.0
        /// and a score of 303. With an old best of 250, totalScore and availableFunds each grow by
        /// 53, and 303 becomes the new best. If the score does not exceed the old best, nothing is
        /// written. A second call adds nothing, since the stored best then equals the new score.
        /// The return value is always 1.
        /// </summary>
        public override int CheckNewHighScore()
        {
            //Locate what level multiplier contributes to the score.
            multiplier = levelDataList.levelDatabase[levelIndex - 1].multiplier;

            if (currentPlayer.highdifficulty)
            {
                multiplier *= 2.0f;
            }

            // The cast truncates: 101 evacuated at a multiplier of 1.5 gives 151.5, which is
            // stored as 151.
            calculatedScore = (int)(evacuated * multiplier);
            oldHighScore = currentPlayer.Scores[levelIndex - 1];

            if (calculatedScore > oldHighScore)
            {
                //Only apply score that is gathered over the existing score.
                currentPlayer.totalScore += calculatedScore - oldHighScore;
                currentPlayer.availableFunds += calculatedScore - oldHighScore;
                currentPlayer.Scores[levelIndex - 1] = calculatedScore;
            }
            return 1;
        }

        /// <summary>
        /// The highlight, background and overlay references must be taken before base.Load. The
        /// commendations are then recorded before CheckNewHighScore scores the run, and the large
        /// font is taken last, ready for DrawCityName.
        /// </summary>
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // If victory menu textures aren't loaded, load them.
            if (!g.itemSet.VictoryMenuLoaded)
            {
                // The victory textures are loaded on first use only, so later victory screens
                // reuse the same references.
                g.itemSet.LoadVictoryMenu();
            }

            // Save off highlight texture and load the victory screen background.
            highlight = g.itemSet.VictoryMenuSelector;
            background = g.itemSet.background;
            overlay = g.itemSet.victoryOverlay;
            base.Load(levelList, player, g);

            // Play the end of level sound.
            Cue cue = soundBank.GetCue("end_of_level_explosion");
            // The cue plays as soon as the screen loads, before delayAtBeginning lets any input
            // through.
            cue.Play();

            //Check and update any new commendations achieved.
            for (int i = 0; i < newCommendations.Length; i++)
            {
                // Commendations are only ever set to true here, so one the player already holds
                // stays set even if it was not earned this time.
                if (newCommendations[i])
                    currentPlayer.commendationList[i] = true;
            }

            //Check for a new high score.
            CheckNewHighScore();

            //Grab Fonts.
            largeFont = g.largeFont;
        }

        /// <summary>
        /// Runs once per tick: the highlight alpha ping-pongs between its limits, and both input
        /// delays count down toward 0 without going below it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Update the highlight to make a glowing effect
            if (highlightCountUp)
            {
                highlightAlpha += HIGHLIGHT_ALPHA_INCREMENT;
                // Reaching 225 or more snaps the alpha to 254 and reverses direction. On the way
                // down, 0 or less snaps it to 1 and the fade climbs again.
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

            // If a delay has been set on input, update the delay timer.
            if (delay > 0)
            {
                --delay;
            }

            if (delayAtBeginning > 0)
            {
                delayAtBeginning--;
            }
        }

        /// <summary>
        /// Does nothing until delayAtBeginning reaches 0. The stick counts only past 0.2 and only
        /// when it is tilted more vertically than horizontally, so (0.5, -0.3) is ignored. A acts
        /// on the press edge only, so holding A triggers once. Moves are handled before the A
        /// check, so a move and a press in the same call act on the newly selected option.
        /// </summary>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // If the game isn't waiting on the delayAtBeginning...
            if (delayAtBeginning <= 0)
            {
                // Check up/down DPad or thumbstick input
                if ((gamePadState.DPad.Down == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
                {
                    // Set delay to do a 20-frame delay on input
                    delay = SELECT_DELAY;

                    // Move to the next option
                    selectedCategory++;
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    // With only two options, moving down from 1 wraps to 0, and moving up from 0
                    // below wraps to 1.
                    if (selectedCategory > 1)
                    {
                        selectedCategory = 0;
                    }
                }
                else if ((gamePadState.DPad.Up == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
                {
                    // Set delay to do a 20-frame delay on input
                    delay = SELECT_DELAY;

                    // Move to the previous option
                    selectedCategory--;
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    if (selectedCategory < 0)
                    {
                        selectedCategory = 1;
                    }
                }

                // Check A button input
                if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                {
                    // If user hovering on Continue option, change to Main Menu
                    if (selectedCategory == 0)
                    {
                        // Continue requests LevelMenu; the screen only asks for the change through
                        // changeStateTo.
                        changeStateTo = (int)Game1.ChangeGameStateTo.LevelMenu;
                        soundSelect = soundBank.GetCue("menu_validate");
                        soundSelect.Play();
                    }
                    // Otherwise, replay the level just completed
                    else
                    {
                        soundSelect = soundBank.GetCue("menu_validate");
                        soundSelect.Play();
                        // Replay maps the 1-based levelIndex to that level's play state, using the
                        // same numbering as DrawCityName (for example, 4 gives PlayPladimo and 2
                        // gives PlaySundale). An index with no case sends the player to MainMenu
                        // instead.
                        switch(levelIndex)
                        {
                            case 1:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayNewEsterbrook;
                                break;
                            case 4:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayPladimo;
                                break;
                            case 3:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayQiZhang;
                                break;
                            case 2:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlaySundale;
                                break;
                            case 9:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayClarkstown;
                                break;
                            case 12:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayNatoba;
                                break;
                            case 6:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayEspea;
                                break;
                            case 5:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayTritan;
                                break;
                            case 8:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayAquilis;
                                break;
                            case 7:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayLanden;
                                break;
                            case 10:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayTheris;
                                break;
                            case 11:
                                changeStateTo = (int)Game1.ChangeGameStateTo.PlayKanagoji;
                                break;
                            default:
                                changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws in a fixed order: the background, the overlay, the city name, the result figures
        /// at half scale, then the commendations and finally the selection highlight.
        /// </summary>
        public override void Draw(Matrix cameraProjectionMatrix,
                                  Matrix cameraViewMatrix,
                                  SpriteBatch spriteBatch,
                                  Rectangle viewportRect,
                                  double CameraBoundsBottom,
                                  double CameraBoundsLeft,
                                  double CameraBoundsRight,
                                  double CameraBoundsTop)
        {
            // viewportRect stretches the background over the whole viewport, while the overlay
            // keeps its native size at a fixed position.
            spriteBatch.Draw(background, viewportRect, Color.White);
            spriteBatch.Draw(overlay, overlayPosition, Color.White);

            //Display City Name
            DrawCityName(levelIndex, spriteBatch);

            // Population comes from database entry levelIndex - 1, the same entry that supplied
            // the multiplier.
            spriteBatch.DrawString(levelFont, Convert.ToString(levelDataList.levelDatabase[levelIndex - 1].population),
                populationPosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            //Display Evacuation Count
            spriteBatch.DrawString(levelFont, Convert.ToString(evacuated),
                evacuatedPosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            //Display Level Multiplier
            spriteBatch.DrawString(levelFont, Convert.ToString(multiplier),
                levelMultiplierPosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            Color scoreColor = Color.White;
            // oldHighScore holds the best from before CheckNewHighScore ran, so a new record shows
            // green here even though the stored score now equals calculatedScore.
            if (calculatedScore > oldHighScore)
            {
                scoreColor = new Color(0, 255, 0);
            }

            //Display Score After Multiplier
            spriteBatch.DrawString(levelFont, Convert.ToString(calculatedScore),
                newScorePosition, scoreColor, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            // Display the old score 
            spriteBatch.DrawString(levelFont, Convert.ToString(oldHighScore),
                oldscorePosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            //Display Total Score
            spriteBatch.DrawString(levelFont, Convert.ToString(currentPlayer.totalScore),
                totalScorePosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            DrawCommendations(spriteBatch);
            DrawHighlight(spriteBatch);
        }

        /// <summary>
        /// Both highlight textures go at the selected option's position: highlight[0] fully opaque,
        /// then highlight[1] tinted white with the pulsing alpha from Update, which makes it glow.
        /// </summary>
        private void DrawHighlight(SpriteBatch spriteBatch)
        {
            Color selectHighlight = new Color(255, 255, 255, highlightAlpha);

            if (selectedCategory == 0)
            {
                spriteBatch.Draw(highlight[0], continuePosition, Color.White);
                spriteBatch.Draw(highlight[1], continuePosition, selectHighlight);
            }
            else
            {
                spriteBatch.Draw(highlight[0], replayPosition, Color.White);
                spriteBatch.Draw(highlight[1], replayPosition, selectHighlight);
            }
        }

        /// <summary>
        /// Writes the city name for the 1-based level index with the large font at full scale; an
        /// index with no case draws nothing.
        /// </summary>
        private void DrawCityName(int levelIndex, SpriteBatch spriteBatch)
        {
            switch (levelIndex)
            {
                case 1:
                    spriteBatch.DrawString(largeFont, "New Esterbrook", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 4:
                    spriteBatch.DrawString(largeFont, "Pladimo", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 3:
                    spriteBatch.DrawString(largeFont, "Qi Zhang", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 2:
                    spriteBatch.DrawString(largeFont, "Sundale", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 9:
                    spriteBatch.DrawString(largeFont, "Clarkstown", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 12:
                    spriteBatch.DrawString(largeFont, "Natoba", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 6:
                    spriteBatch.DrawString(largeFont, "Espea", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 5:
                    spriteBatch.DrawString(largeFont, "Tritan", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 8:
                    spriteBatch.DrawString(largeFont, "Aquilis", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 7:
                    spriteBatch.DrawString(largeFont, "Landen", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 10:
                    spriteBatch.DrawString(largeFont, "Theris", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
                case 11:
                    spriteBatch.DrawString(largeFont, "Kanagoji", cityNamePosition,
                        Color.White, 0F, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// Lists this run's commendations in two columns of four, at most eight in all. count is
        /// how many have been drawn so far. Slots 0 to 3 go down the first column, and slots 4 to 7
        /// start again at the top of a second column 362 pixels to the right, each 40 pixels below
        /// the last. Example: the sixth one drawn (count 5) gives tmp 1 and row 1, so it lands at
        /// (642, 530).
        /// </summary>
        public void DrawCommendations(SpriteBatch spriteBatch)
        {
            int count = 0;
            int row = 0;
            int tmp = 0;

            for (int i = 0; i < newCommendations.Length; ++i)
            {
                tmp = count;
                // Once count passes 3, row stays 1 for the rest of the loop, because count never
                // decreases.
                if (count > 3)
                {
                    tmp = count - 4;
                    row = 1;
                }

                //If a commendation was earned, display the commendation in a box
                //for the player to see.
                if (newCommendations[i] == true && count < 8)
                {
                    Vector2 CommendationsDrawPosition = commendationsPosition;
                    CommendationsDrawPosition.Y += tmp * COMMENDATION_DRAW_INTERVAL_Y;
                    CommendationsDrawPosition.X += row * COMMENDATION_DRAW_INTERVAL_X;
                    // The label is chosen by the commendation's index and can differ from its enum
                    // name; for example, Traitor shows as Greater Good. An earned index with no
                    // matching case leaves its slot blank but still advances count.
                    switch (i)
                    {
                        case (int)Game1.SaveGameData.CommendationsList.Catastrophe:
                            spriteBatch.DrawString(levelFont, "Catastrophe", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Expendable:
                            spriteBatch.DrawString(levelFont, "Cold-Hearted", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.GuardianAngel:
                            spriteBatch.DrawString(levelFont, "Guardian Angel", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.InsaneDriver:
                            spriteBatch.DrawString(levelFont, "License Revoked", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Kaboom:
                            spriteBatch.DrawString(levelFont, "KABOOM!", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Meatlover:
                            spriteBatch.DrawString(levelFont, "Meat Lover", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Nuked:
                            spriteBatch.DrawString(levelFont, "Nuked", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.PoorPlanning:
                            spriteBatch.DrawString(levelFont, "Tactical Error", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Roadkill:
                            spriteBatch.DrawString(levelFont, "Made A Path", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.WeAllScream:
                            spriteBatch.DrawString(levelFont, "We All Scream For Ice Cream", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Soldier:
                            spriteBatch.DrawString(levelFont, "Soldier", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Squish:
                            spriteBatch.DrawString(levelFont, "Squish", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Traitor:
                            spriteBatch.DrawString(levelFont, "Greater Good", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Firepower:
                            spriteBatch.DrawString(levelFont, "Firepower", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.Grit:
                            spriteBatch.DrawString(levelFont, "Grit", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.MiracleWorker:
                            spriteBatch.DrawString(levelFont, "Miracle Worker", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.NoOneExpendable:
                            spriteBatch.DrawString(levelFont, "Inspiring Leader", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                        case (int)Game1.SaveGameData.CommendationsList.SecondAmendment:
                            spriteBatch.DrawString(levelFont, "Second Amendment", CommendationsDrawPosition,
                                Color.White, 0F, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                            break;
                    }
                    // count grows only for earned commendations, so unearned ones leave no gap in
                    // the layout.
                    ++count;
                }
            }
        }
    }
}
