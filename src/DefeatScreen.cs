/*
 * Shows the defeat splash image with the score drawn on it, and turns controller presses into a
 * request for the next game state. The score and the one-based level index are handed in through
 * SetScore and PassLevelIndex before the screen is used. CheckNewHighScore reads that level index
 * to compare the inherited evacuated count against the player's stored best for the level, and
 * credits only the improvement. HandleInput writes changeStateTo and nothing else, and Update does
 * no work.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class DefeatScreen : GameState
    {
        public Texture2D defeatScreen;
        Vector2 scorePosition = new Vector2(400, 300);
        private int score;
        private int passedLevelIndex;

        public override void PassLevelIndex(int passedValue)
        {
            passedLevelIndex = passedValue;
        }
        public override void SetScore(int newScore)
        {
            score = newScore;
        }
        /// <summary>
        /// Returns the previous best and updates the player when evacuated beats it, otherwise -1.
        /// It uses evacuated, not the score field. Example: stored 30, evacuated 45 gives
        /// totalScore +15, availableFunds +15 * scoreMultiplier, stored 45, return 30.
        /// passedLevelIndex must be at least 1 because the slot read is index - 1.
        /// </summary>
        public override int CheckNewHighScore()
        {
            if (evacuated > currentPlayer.Scores[passedLevelIndex - 1])
            {
                int oldScore = currentPlayer.Scores[passedLevelIndex - 1];
                currentPlayer.totalScore += evacuated - oldScore;
                currentPlayer.availableFunds += (evacuated - oldScore) * scoreMultiplier;
                currentPlayer.Scores[passedLevelIndex - 1] = evacuated;
                return oldScore;
            }
            else
                return -1;
        }

        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);

            defeatScreen = LevelContent.Load<Texture2D>("Splashscreens\\Defeat");
        }

        public override void Update(GameTime gameTime)
        {
            // nothing to see here...
        }
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // Each check fires only when the button is down this frame and was not down last
            // frame, so holding a button acts once. If A and B go down in the same frame, the
            // later B check wins and LevelMenu is chosen.
            if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
            {
                changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
            }
            if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)
            {
                changeStateTo = (int)Game1.ChangeGameStateTo.LevelMenu;
            }
            if (gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed)
            {
                changeStateTo = (int)Game1.ChangeGameStateTo.LevelMenu;
            }
        }
        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            // The texture is stretched over the whole viewport. The score is drawn after it, in
            // black at half scale and layer depth 0.5.
            spriteBatch.Draw(defeatScreen, viewportRect, Color.White);
            spriteBatch.DrawString(levelFont, Convert.ToString(score), scorePosition, Color.Black, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
        }
    }
}
