/*
 * Shows a static loading screen: a randomly chosen full-screen image with a randomly chosen
 * gameplay hint drawn over it. Load does not call the base load. It creates its own content
 * manager rooted at "Content", which must exist before SelectImage loads a texture through it,
 * then picks the hint and image and stores the player. Update and HandleInput are overridden with
 * empty bodies, so the screen neither changes nor reacts to the gamepad while shown. Draw
 * stretches the image over the whole viewport and writes the hint on top at half size.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class LoadingScreen : GameState
    {
        public Game1.ChangeGameStateTo nextGame;

        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // A new content manager is made on every Load. SelectImage below loads through
            // LevelContent, so this line has to come first.
            LevelContent = new ContentManager(g.Services, "Content");

            // Hint and image are picked independently, each from the shared random generator
            // Game1.r, so any hint can appear with any image.
            SelectHint();
            SelectImage();

            // The player save data is only stored here. Nothing in this class reads it.
            currentPlayer = player;
        }

        public void SelectHint()
        {
            // Next(0, 20) returns 0 to 19 because the upper bound is exclusive. Each of those
            // values has a case, so a hint is always assigned. Adding a hint means raising the
            // bound to match the new case count.
            switch (Game1.r.Next(0, 20))
            {
                case 0:
                    loadingScreenHint = "Shockwaves and turrents hit civilians, so be careful with them.";
                    break;
                case 1:
                    loadingScreenHint = "Piles of Meat work best when police are nearby.";
                    break;
                case 2:
                    loadingScreenHint = "It's sometimes best to focus on distant locations first.";
                    break;
                case 3:
                    loadingScreenHint = "Civilians on school buses won't be targeted by automated guns.";
                    break;
                case 4:
                    loadingScreenHint = "Don't rely on vigilantes, they have poor aim and lack discipline.";
                    break;
                case 5:
                    loadingScreenHint = "The Cure works best when lots of mutants are nearby.";
                    break;
                case 6:
                    loadingScreenHint = "Emerging mutants become more powerful as the mission progresses.";
                    break;
                case 7:
                    loadingScreenHint = "Roadblocks effectively counter the speed of Ravager Swarms.";
                    break;
                case 8:
                    loadingScreenHint = "Behemoths are powerful mutants.  Deploy marines to kill them.";
                    break;
                case 9:
                    loadingScreenHint = "Police in tight groups are easy targets for Mutant Bombs.";
                    break;
                case 10:
                    loadingScreenHint = "Stealth doesn't work when you're using a vehicle or bullhorn.";
                    break;
                case 11:
                    loadingScreenHint = "Your display turns red when an evacuation point is in danger.";
                    break;
                case 12:
                    loadingScreenHint = "Hard difficulty doubles the points earned from each civilian.";
                    break;
                case 13:
                    loadingScreenHint = "The Cure does not work on Behemoths and Mutant Bombs.";
                    break;
                case 14:
                    loadingScreenHint = "Bullhorns, police radios, and stealth fields never run out.";
                    break;
                case 15:
                    loadingScreenHint = "Mutant labs never run out of mutants, don't waste time trying.";
                    break;
                case 16:
                    loadingScreenHint = "Pause the game whenever you need to look at the big picture.";
                    break;
                case 17:
                    loadingScreenHint = "If you can't reach the last civilians, you can choose to Withdraw.";
                    break;
                case 18:
                    loadingScreenHint = "Mutants can pull you out of a stopped vehicle so keep your speed up.";
                    break;
                case 19:
                    loadingScreenHint = "Create an armed convoy by using Signal Flare while driving a bus.";
                    break;
            }
        }

        public void SelectImage()
        {
            // Next(0, 24) returns 0 to 23, and case k loads texture Loading(k+1). For example, 0
            // gives Loading1 and 23 gives Loading24. The bound must match the number of cases, or
            // some values would leave the previous image in place.
            switch (Game1.r.Next(0, 24))
            {
                case 0:
                    // Each texture is loaded through this screen's own content manager, so it
                    // belongs to that manager.
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading1");
                    break;
                case 1:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading2");
                    break;
                case 2:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading3");
                    break;
                case 3:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading4");
                    break;
                case 4:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading5");
                    break;
                case 5:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading6");
                    break;
                case 6:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading7");
                    break;
                case 7:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading8");
                    break;
                case 8:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading9");
                    break;
                case 9:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading10");
                    break;
                case 10:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading11");
                    break;
                case 11:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading12");
                    break;
                case 12:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading13");
                    break;
                case 13:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading14");
                    break;
                case 14:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading15");
                    break;
                case 15:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading16");
                    break;
                case 16:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading17");
                    break;
                case 17:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading18");
                    break;
                case 18:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading19");
                    break;
                case 19:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading20");
                    break;
                case 20:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading21");
                    break;
                case 21:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading22");
                    break;
                case 22:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading23");
                    break;
                case 23:
                    loadingScreenImage = LevelContent.Load<Texture2D>("Splashscreens\\LoadingScreens\\Loading24");
                    break;

            }
        }

        /// <summary>
        /// The empty override keeps the base class's per-frame game logic from running while the
        /// loading screen is shown.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //Empty, to override the base class Update
        }
        /// <summary>
        /// The empty override means no gamepad input is handled here. Leaving the screen depends on
        /// whatever drives the state change.
        /// </summary>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            //Empty, to override the base class HandleInput
        }
        /// <summary>
        /// The camera matrices and bounds are accepted to match the base signature but are not
        /// used. This screen draws only 2D sprites.
        /// </summary>
        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix,
            SpriteBatch spriteBatch, Rectangle viewportRect,
            double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {

            // Drawing into viewportRect stretches the image to the whole viewport whatever its own
            // size or aspect ratio.
            spriteBatch.Draw(loadingScreenImage, viewportRect, Color.White);
            // The hint is drawn in black at half scale with layer depth 0.5, at hintPosition in
            // levelFont. Neither of those is assigned in this class.
            spriteBatch.DrawString(levelFont, loadingScreenHint, hintPosition, Color.Black, 0, Vector2.Zero, 0.5f, SpriteEffects.None, .5f);

        }
    }
}
