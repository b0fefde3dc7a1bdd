using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    /// <summary>
    /// Options menu, affects options such as music and sound effects levels
    /// </summary>
    public class OptionsMenu : GameState
    {
        //Vector2 for the position of each indicator
        private Vector2 musicIndicatorPosition = new Vector2(337, 216);
        private Vector2 sfxIndicatorPosition = new Vector2(337, 288);
        private Vector2 difficultyIndicatorPosition = new Vector2(337, 362);
        //Vector2 for the position of each difficulty indicator
        private Vector2 normalIndicator = new Vector2(534,370);
        private Vector2 hardIndicator = new Vector2(715, 370);

        //Vectors for each dial movement
        private Vector2 musicDial = new Vector2(533, 258);
        private Vector2 sfxDial = new Vector2(533, 331);
        private Vector2 overlayPosition = new Vector2(300, 66);
        
        //Limitor on arrow key sould effects
        private float soundIncrement = .01f;

        //All of the sets of textures loaded from the ItemSet class
        private Texture2D background;
        private Texture2D overlay;
        private Texture2D indicator;
        private Texture2D difficultyIndicator;

        //This class affects SoundFX and Music volume, therefore it must have a reference to every sound
        private Cue soundMove;

        //Highlight sprites drawn around the selected option
        public Texture2D[] highlight;

        //Index for the current selected category
        private int selectedCategory = 0;

        //Limitor on arrow key input speed
        private int delay = 0;

        //After this amount of frames, the player can adjust a selected category with arrow keys
        private const int SELECT_DELAY = 20;

        /// <summary>
        /// Load the Options Menu
        /// </summary>
        /// <param name="levelList"></param>
        /// <param name="player"></param>
        /// <param name="g"></param>
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // Shared textures are loaded into itemSet only once, and later visits to this menu
            // reuse them.
            if (!g.itemSet.OptionsMenuLoaded) g.itemSet.LoadOptionsMenu();
            highlight = g.itemSet.OptionsMenuSelector;
            background = g.itemSet.background;
            overlay = g.itemSet.optionsOverlay;

            base.Load(levelList, player, g);
            // These two textures are loaded through LevelContent after base.Load, unlike the
            // shared ones taken from itemSet above.
            indicator = LevelContent.Load<Texture2D>(@"Splashscreens//Indicator_Dot");
            difficultyIndicator = LevelContent.Load<Texture2D>(@"Splashscreens//OptionsHighlight");
            // The edits below write straight into this save data object, so there is no separate
            // copy to apply or cancel.
            currentPlayer = player;
        }

        /// <summary>
        /// Perform each frame to animate the selected option and receive new input
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            //Determine highlight transparrency value
            if (highlightCountUp)
            {
                // The pulse snaps to 255 once it reaches 224 and to 1 once it reaches 0. This
                // keeps alpha within 1..255 and reverses the direction at each end.
                highlightAlpha += HIGHLIGHT_ALPHA_INCREMENT;
                if (highlightAlpha >= 224)
                {
                    highlightAlpha = 255;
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
            //Accepting input and savign updated data is performed in HandleInput

            //Decrement delay
            if (delay > 0) delay--;
        }

        /// <summary>
        /// Performed each frame to affect input values
        /// </summary>
        /// <param name="gamePadState"></param>
        /// <param name="previousState"></param>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            //Return to the title screen
            if (gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed) changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
            // Back and B act only on the press edge, so a held button fires once.
            if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed) changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
            
            //Move selection DOWN on every consecutive delay
            if ((gamePadState.DPad.Down == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
            {
                // Setting delay here makes a held direction repeat once every SELECT_DELAY frames,
                // and Update counts it back down. The stick counts only when it is past 0.2 and
                // more vertical than horizontal, so a diagonal push does not also change a value.
                delay = SELECT_DELAY;
                selectedCategory++;

                //Sound
                soundMove = soundBank.GetCue("menu_select");
                soundMove.Play();

                //Wrap around to the first category
                if (selectedCategory > (int)categories.Difficulty) selectedCategory = (int)categories.Music;
            }            
            //Move selection UP on each delay
            if ((gamePadState.DPad.Up == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.Y > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X))) && delay == 0)
            {
                delay = SELECT_DELAY;
                selectedCategory--;

                //Sound
                soundMove = soundBank.GetCue("menu_select");
                soundMove.Play();

                //Wrap around to the last category
                if (selectedCategory < (int)categories.Music) selectedCategory = (int)categories.Difficulty;
            }

            //Switch Music volume
            if (selectedCategory == (int)categories.Music)
            {
                //DECREASE
                if (gamePadState.DPad.Left == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                {
                    // Volume steps are not gated by delay, so holding a direction moves the value
                    // 0.01 every frame. Music goes from 0 to its 0.6 cap in 60 held frames, and
                    // the Draw scale assumes that 0.6 cap.
                    currentPlayer.Music_Volume = MathHelper.Clamp(currentPlayer.Music_Volume - soundIncrement, 0, .6f);
                    // The new volume is applied at once so the change is heard while adjusting.
                    MediaPlayer.Volume = currentPlayer.Music_Volume;
                }
                //INCREASE
                if (gamePadState.DPad.Right == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                {
                    currentPlayer.Music_Volume = MathHelper.Clamp(currentPlayer.Music_Volume + soundIncrement, 0, .6f);
                    MediaPlayer.Volume = currentPlayer.Music_Volume;
                }
            }
            //Switch SFX volume
            else if (selectedCategory == (int)categories.SFX)
            {
                if (gamePadState.DPad.Left == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                {
                    // SFX is clamped to 0..1, so a full sweep takes 100 held frames. A test cue
                    // plays on every one of those frames so the new level can be heard.
                    currentPlayer.SFX_Volume = MathHelper.Clamp(currentPlayer.SFX_Volume - soundIncrement, 0, 1f);
                    allSounds.SetVolume(currentPlayer.SFX_Volume);
                    Cue newCue = soundBank.GetCue("SoundTest");
                    newCue.Play();
                }
                if (gamePadState.DPad.Right == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                {
                    currentPlayer.SFX_Volume = MathHelper.Clamp(currentPlayer.SFX_Volume + soundIncrement, 0, 1f);
                    allSounds.SetVolume(currentPlayer.SFX_Volume);
                    Cue newCue = soundBank.GetCue("SoundTest");
                    newCue.Play();
                }
            }
            //Switch Difficulty value
            else if (selectedCategory == (int)categories.Difficulty)
            {
                // Unlike the volumes, difficulty is gated by delay, so a held direction flips it
                // only once per 20 frames. Left and right both toggle because there are only two
                // settings.
                if ((gamePadState.DPad.Left == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y))) && delay == 0)
                {
                    delay = SELECT_DELAY;
                    ToggleDifficulty();
                }
                if ((gamePadState.DPad.Right == ButtonState.Pressed || (gamePadState.ThumbSticks.Left.X > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y))) && delay == 0)
                {
                    delay = SELECT_DELAY;
                    ToggleDifficulty();
                }
            }
        }

        /// <summary>
        /// Flips between normal and hard and plays the same sound as moving between categories.
        /// </summary>
        private void ToggleDifficulty()
        {
            soundMove = soundBank.GetCue("menu_select");
            soundMove.Play();
            if (currentPlayer.highdifficulty) currentPlayer.highdifficulty = false;
            else currentPlayer.highdifficulty = true;
        }

        /// <summary>
        /// Performed each frame to draw options menu and indicators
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
            //Set transparency value for highlight
            Color calibratedHighlight = new Color(255, 255, 255, highlightAlpha);
            
            // The background fills the viewport first, then the overlay, highlights and dots are
            // drawn over it in that order.
            spriteBatch.Draw(background, viewportRect, Color.White);
            spriteBatch.Draw(overlay, overlayPosition, Color.White);

            //Selection UI
            if (selectedCategory == (int)categories.Difficulty)
            {
                // highlight needs at least two entries: [0] is drawn opaque and [1] is drawn over
                // it with the pulsing alpha.
                spriteBatch.Draw(highlight[0], difficultyIndicatorPosition, Color.White);
                spriteBatch.Draw(highlight[1], difficultyIndicatorPosition, calibratedHighlight);
            }
            else if (selectedCategory == (int)categories.Music)
            {
                spriteBatch.Draw(highlight[0], musicIndicatorPosition, Color.White);
                spriteBatch.Draw(highlight[1], musicIndicatorPosition, calibratedHighlight);
            }
            else if (selectedCategory == (int)categories.SFX)
            {
                spriteBatch.Draw(highlight[0], sfxIndicatorPosition, Color.White);
                spriteBatch.Draw(highlight[1], sfxIndicatorPosition, calibratedHighlight);
            }
            //Music and Sound Indicators
            spriteBatch.Draw(indicator, new Vector2(musicDial.X + currentPlayer.Music_Volume * 602, musicDial.Y), Color.White);
            // Dial x is 533 plus the volume times a scale. Music tops out at 0.6, so 0.6 * 602 =
            // 361.2 px, and SFX tops out at 1.0, so 1.0 * 362 = 362 px. Both dials therefore span
            // the same track width, and changing either clamp limit means changing its scale too.
            spriteBatch.Draw(indicator, new Vector2(sfxDial.X + (currentPlayer.SFX_Volume * 362), sfxDial.Y), Color.White);
            //Difficulty Indicator
            if (currentPlayer.highdifficulty)
            {
                // This box marks the current difficulty whichever category is selected.
                spriteBatch.Draw(highlight[0], hardIndicator, Color.White);
                spriteBatch.Draw(highlight[1], hardIndicator, calibratedHighlight);
            }
            else
            {
                spriteBatch.Draw(highlight[0], normalIndicator, Color.White);
                spriteBatch.Draw(highlight[1], normalIndicator, calibratedHighlight);
            }
        }

        /// <summary>
        /// The wrap checks in HandleInput treat Music as the first value and Difficulty as the
        /// last. New categories must keep those ends, or the wrap checks must change with them.
        /// </summary>
        public enum categories
        {
            Music,
            SFX,
            Difficulty
        }
    }
}
