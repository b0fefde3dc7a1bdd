using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    /// <summary>
    /// Under construction screen
    /// </summary>
    public class ErrorScreen : GameState
    {
        public Texture2D errorScreen;

        //Load error screen
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);

            errorScreen = LevelContent.Load<Texture2D>(@"Splashscreens\UnderConstruction");
        }

        /// <summary>
        /// Update state (not used in the error screen)
        /// </summary>
        public override void Update(GameTime gameTime)
        {            
        }

        /// <summary>
        /// Receive input for error screen, A or B returns to the start
        /// </summary>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // Edge-triggered, so a held button fires once, on the frame it goes down. A and B both
            // lead back to the main menu.
            if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed) changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
            if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed) changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
        }

        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect, double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            // The texture is stretched over the whole viewport, and the camera arguments are not
            // used here.
            spriteBatch.Draw(errorScreen, viewportRect, Color.White);
        }
    }
}
