using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    /// <summary>
    /// Profile screen, shows the profile's name, scores, funds and commendations, and resets the profile
    /// </summary>
    public class ProfileScreen : GameState
    {
        #region Private Consts

        // How far apart to draw the cities and the commendations
        private const int CITY_DRAW_INTERVAL_Y = 30;
        /// <summary>
        /// Cities fill columns of 6, 30 apart downward and 362 apart across. E.g. city index 7 is
        /// column 1, row 1, drawn at (662, 195).
        /// </summary>
        private const int CITY_DRAW_INTERVAL_X = 362;
        private const int CITIES_PER_COLUMN = 6;
        /// <summary>
        /// Commendations fill columns of 9 the same way. E.g. the 11th shown (count 10) is drawn at
        /// (662, 413).
        /// </summary>
        private const int COMMENDATION_DRAW_INTERVAL_Y = 28;
        private const int COMMENDATION_DRAW_INTERVAL_X = 362;
        private const int COMMENDATIONS_PER_COLUMN = 9;

        // Captions of the commendations, as the victory screen shows them, indexed by Game1.SaveGameData.CommendationsList
        private static readonly string[] commendationCaptions =
        {
            "Guardian Angel",               // GuardianAngel
            "License Revoked",              // InsaneDriver
            "Made A Path",                  // Roadkill
            "Cold-Hearted",                 // Expendable
            "KABOOM!",                      // Kaboom
            "Nuked",                        // Nuked
            "Meat Lover",                   // Meatlover
            "We All Scream For Ice Cream",  // WeAllScream
            "Greater Good",                 // Traitor
            "Tactical Error",               // PoorPlanning
            "Squish",                       // Squish
            "Soldier",                      // Soldier
            "Catastrophe",                  // Catastrophe
            null,                           // TopOfClass (no caption)
            "Miracle Worker",               // MiracleWorker
            null,                           // AllAccess (no caption)
            "Grit",                         // Grit
            "Second Amendment",             // SecondAmendment
            "Firepower",                    // Firepower
            "Inspiring Leader",             // NoOneExpendable
        };

        #endregion

        /// <summary>
        /// Page shown: the profile, the commendation information, or the reset confirmation over the profile
        /// </summary>
        public enum ProfileMode { Profile, CommendationInfo, ConfirmReset };
        /// <summary>
        /// Every load of the screen opens on the profile page.
        /// </summary>
        public ProfileMode profileMode = ProfileMode.Profile;

        //User Interface Elements
        private Vector2 overlayPosition = new Vector2(264, 59);
        private Vector2 namePosition = new Vector2(300, 85);
        private Vector2 totalScorePosition = new Vector2(300, 120);
        private Vector2 fundsPosition = new Vector2(662, 120);
        private Vector2 citiesPosition = new Vector2(300, 165);
        private Vector2 cityScoreOffset = new Vector2(230, 0);
        private Vector2 commendationsTitlePosition = new Vector2(300, 355);
        private Vector2 commendationsPosition = new Vector2(300, 385);
        private Vector2 buttonsPosition = new Vector2(300, 640);

        //All of the sets of textures loaded from the ItemSet class
        private Texture2D background;
        private Texture2D overlay;
        private Texture2D confirmReset;
        private Texture2D commendationInfo;

        //Game1 holds the profile that ResetPlayer resets
        private Game1 game;

        private Cue soundMove;
        private Cue soundSelect;

        /// <summary>
        /// Load the Profile Screen
        /// </summary>
        /// <param name="levelList"></param>
        /// <param name="player"></param>
        /// <param name="g"></param>
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // The profile textures are loaded only the first time the screen is opened.
            if (!g.itemSet.ProfileMenuLoaded) g.itemSet.LoadProfileScreen();
            background = g.itemSet.background;
            overlay = g.itemSet.profileOverlay;
            confirmReset = g.itemSet.confirmReset;
            commendationInfo = g.itemSet.commendationInfo;

            game = g;

            base.Load(levelList, player, g);
        }

        /// <summary>
        /// Update state (not used in the profile screen)
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Receive input: Y shows the commendations page, X asks to reset the profile (A yes, B no), B or Back returns to the main menu
        /// </summary>
        /// <param name="gamePadState"></param>
        /// <param name="previousState"></param>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // Only a button newly pressed this frame counts, so holding a button does not repeat
            // its action.
            bool pressedA = gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed;
            bool pressedB = gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed;
            bool pressedX = gamePadState.Buttons.X == ButtonState.Pressed && previousState.Buttons.X != ButtonState.Pressed;
            bool pressedY = gamePadState.Buttons.Y == ButtonState.Pressed && previousState.Buttons.Y != ButtonState.Pressed;
            bool pressedBack = gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed;

            // While confirming a reset, only A and B respond. X, Y and Back are ignored.
            if (profileMode == ProfileMode.ConfirmReset)
            {
                if (pressedA)
                {
                    soundSelect = soundBank.GetCue("menu_validate");
                    soundSelect.Play();

                    //Game1 copies this screen's profile over its own every frame, so keep the reset profile here
                    currentPlayer = game.ResetPlayer();

                    profileMode = ProfileMode.Profile;
                }
                else if (pressedB)
                {
                    soundSelect = soundBank.GetCue("menu_cancel");
                    soundSelect.Play();

                    profileMode = ProfileMode.Profile;
                }
            }
            else if (profileMode == ProfileMode.CommendationInfo)
            {
                //Return to the profile page
                if (pressedY || pressedB || pressedBack)
                {
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    profileMode = ProfileMode.Profile;
                }
            }
            else
            {
                //Return to the main menu, which saves the profile
                if (pressedB || pressedBack)
                {
                    soundSelect = soundBank.GetCue("menu_cancel");
                    soundSelect.Play();

                    changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                }
                else if (pressedY)
                {
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    profileMode = ProfileMode.CommendationInfo;
                }
                else if (pressedX)
                {
                    soundMove = soundBank.GetCue("menu_select");
                    soundMove.Play();

                    profileMode = ProfileMode.ConfirmReset;
                }
            }
        }

        /// <summary>
        /// Performed each frame to draw the profile, the commendations page or the reset confirmation
        /// </summary>
        /// <param name="cameraProjectionMatrix"></param>
        /// <param name="cameraViewMatrix"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="viewportRect"></param>
        /// <param name="CameraBoundsBottom"></param>
        /// <param name="CameraBoundsLeft"></param>
        /// <param name="CameraBoundsRight"></param>
        /// <param name="CameraBoundsTop"></param>
        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            spriteBatch.Draw(background, viewportRect, Color.White);

            // The commendations page replaces the whole profile page. Only the background and the
            // info texture are drawn.
            if (profileMode == ProfileMode.CommendationInfo)
            {
                spriteBatch.Draw(commendationInfo, instructionsPosition, Color.White);
                return;
            }

            spriteBatch.Draw(overlay, overlayPosition, Color.White);

            //Name, total score and funds
            spriteBatch.DrawString(levelFont, currentPlayer.name, namePosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(levelFont, "Total Score: " + currentPlayer.totalScore, totalScorePosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(levelFont, "Funds: " + currentPlayer.availableFunds, fundsPosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            DrawCityScores(spriteBatch);
            DrawCommendations(spriteBatch);

            spriteBatch.DrawString(levelFont, "Y: Commendations    X: Reset Profile    B: Back", buttonsPosition, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            // The confirmation is drawn last so it sits on top of the profile.
            if (profileMode == ProfileMode.ConfirmReset)
            {
                spriteBatch.Draw(confirmReset, pauseConfirmationPosition, Color.White);
            }
        }

        /// <summary>
        /// Draws the name and the score of each city, city N is levelDatabase[N - 1] and Scores[N - 1]
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawCityScores(SpriteBatch spriteBatch)
        {
            // Scores must have at least as many entries as levelDatabase, or the indexing below
            // throws.
            for (int i = 0; i < levelDataList.levelDatabase.Length; i++)
            {
                Vector2 cityDrawPosition = citiesPosition;
                cityDrawPosition.Y += (i % CITIES_PER_COLUMN) * CITY_DRAW_INTERVAL_Y;
                cityDrawPosition.X += (i / CITIES_PER_COLUMN) * CITY_DRAW_INTERVAL_X;

                spriteBatch.DrawString(levelFont, levelDataList.levelDatabase[i].name, cityDrawPosition,
                    Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                spriteBatch.DrawString(levelFont, Convert.ToString(currentPlayer.Scores[i]), cityDrawPosition + cityScoreOffset,
                    Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
            }
        }

        /// <summary>
        /// Draws the caption of each commendation the profile has earned
        /// </summary>
        /// <param name="spriteBatch"></param>
        private void DrawCommendations(SpriteBatch spriteBatch)
        {
            int count = 0;

            spriteBatch.DrawString(levelFont, "Commendations", commendationsTitlePosition,
                Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);

            // The loop is bounded by both lengths, so a saved list shorter or longer than the
            // captions cannot index out of range.
            for (int i = 0; i < commendationCaptions.Length && i < currentPlayer.commendationList.Length; i++)
            {
                // Commendations without a caption are never drawn. Count only advances for drawn
                // ones, so the columns have no gaps.
                if (currentPlayer.commendationList[i] && commendationCaptions[i] != null)
                {
                    Vector2 commendationDrawPosition = commendationsPosition;
                    commendationDrawPosition.Y += (count % COMMENDATIONS_PER_COLUMN) * COMMENDATION_DRAW_INTERVAL_Y;
                    commendationDrawPosition.X += (count / COMMENDATIONS_PER_COLUMN) * COMMENDATION_DRAW_INTERVAL_X;

                    spriteBatch.DrawString(levelFont, commendationCaptions[i], commendationDrawPosition,
                        Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0.5f);
                    ++count;
                }
            }
        }
    }
}
