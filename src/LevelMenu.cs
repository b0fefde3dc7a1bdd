/* LevelMenu.cs
 * Class structures all of the elements of the level selection menu.
--------------------------------------------------------------------------------
*/
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    /// <summary>
    /// Level selection screen laid out as a two-column grid of twelve levels. The 1-based
    /// levelSelect identifies each level: 1–6 are the left column and 7–12 the right. HandleInput
    /// moves the selection and drives levelMenuState. Update animates the highlight pulse and
    /// counts down the move delay. Draw renders the highlight and then either the selected level's
    /// details or a purchase/locked prompt. Selecting an unlocked level sets changeStateTo to that
    /// level's play state; selecting a locked one opens one of the prompts.
    /// </summary>
    public class LevelMenu : GameState
    {
        // Menu state variable
        public AskingToBuy levelMenuState = AskingToBuy.No;

        // Variable holds which highlight was selected
        public int levelSelect = 1;
        /// <summary>
        /// Vertical spacing between item icons in DrawLevelInfo. Each icon column holds seven rows,
        /// so the lowest row sits 6 × 36 = 216 pixels below LevelItemStartPosition.
        /// </summary>
        public const int ITEM_POSITION_Y_INCREMENT = 36;
        /// <summary>
        /// Horizontal spacing between icon columns in DrawLevelInfo, so the second column starts 60
        /// pixels right of LevelItemStartPosition.X.
        /// </summary>
        public const int ITEM_POSITION_X_INCREMENT = 60;
        /// <summary>
        /// Number of Update calls that must pass after a directional move before another move is
        /// accepted. HandleInput sets delay to this value and Update counts it down by one per
        /// call.
        /// </summary>
        const int SELECT_DELAY = 20;

        // Position vectors for all the selector highlights
        public Vector2 level1 = new Vector2(210, 182);
        /// <summary>
        /// Left-column highlight positions for levels 1–6 share X = 210 and step down 53 pixels per
        /// row.
        /// </summary>
        public Vector2 level2 = new Vector2(210, 235);
        public Vector2 level3 = new Vector2(210, 288);
        public Vector2 level4 = new Vector2(210, 341);
        public Vector2 level5 = new Vector2(210, 394);
        public Vector2 level6 = new Vector2(210, 447);
        /// <summary>
        /// Right-column positions for levels 7–12 repeat the left column's rows at X = 426, so
        /// level n and level n + 6 sit on the same row. The left/right moves in HandleInput rely on
        /// this.
        /// </summary>
        public Vector2 level7 = new Vector2(426, 182);
        public Vector2 level8 = new Vector2(426, 235);
        public Vector2 level9 = new Vector2(426, 288);
        public Vector2 level10 = new Vector2(426, 341);
        public Vector2 level11 = new Vector2(426, 394);
        public Vector2 level12 = new Vector2(426, 447);

        /// <summary>
        /// Top-left corner for whichever prompt texture (NoFunds, Yes or TrialMode) Draw shows in
        /// place of the level details.
        /// </summary>
        public Vector2 confirmOverlayPosition = new Vector2(675, 208);
        public Vector2 thumbnailPosition = new Vector2(687, 352);
        /// <summary>
        /// In navigation mode this spot shows the player's total score. While a prompt is open,
        /// Draw reuses it for the available funds and uses AvailableFundsPosition for the level
        /// cost.
        /// </summary>
        public Vector2 TotalScorePosition =new Vector2(692, 221);
        public Vector2 AvailableFundsPosition = new Vector2(867, 221);
        public Vector2 LevelUnlockOrHighScorePosition = new Vector2(692, 261);
        public Vector2 LevelPopulationPosition = new Vector2(692, 295);
        public Vector2 LevelMultiplierPosition = new Vector2(692, 328);
        /// <summary>
        /// Top-left of the first item icon; DrawLevelInfo places every later icon from here using
        /// the two increments above.
        /// </summary>
        public Vector2 LevelItemStartPosition = new Vector2(858, 256);

        public Vector2 overlayPosition = new Vector2(218, 67);
        /// <summary>
        /// Frames left before the next directional move is allowed; 0 means a move can be taken.
        /// The A, B and Back buttons ignore it because they use press-edge detection instead.
        /// </summary>
        int delay = 0;
        
        // backgrounds
        Texture2D background;
        Texture2D overlay;
        
        // Unlock level text sheets
        Texture2D noFundsAvailable;
        Texture2D promptToBuy;
        Texture2D trialMode;
        
        // Thumbnails
        Texture2D newesterbrook;
        Texture2D sundale;
        Texture2D qizhang;
        Texture2D pladimo;
        Texture2D tritan;
        Texture2D espea;
        Texture2D landen;
        Texture2D aquilis;
        Texture2D clarkstown;
        Texture2D theris;
        Texture2D kanagoji;
        Texture2D natoba;
        
        // Highlight art (semi-transparent artwork plus border artwork)
        public Texture2D[] highlight;

        // Audio
        private Cue soundMove, soundSelect, soundCannot;
        /// <summary>
        /// Mode of the menu. No is ordinary grid navigation, Yes is the buy prompt for a locked but
        /// affordable level, NoFunds is the too-expensive notice, and TrialMode is the notice for
        /// levels a trial build cannot buy. HandleInput and Draw both branch on it, so a new mode
        /// needs handling in both.
        /// </summary>
        public enum AskingToBuy
        {
            Yes,
            No,
            NoFunds,
            TrialMode
        }
        
        /// <summary>
        /// Takes the shared menu art from g.itemSet, loading it on first use. Then it loads this
        /// menu's prompt and thumbnail textures through LevelContent and prepares the select cue.
        /// Draw dereferences every texture assigned here, so this must run first.
        /// </summary>
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // Load artwork and highlight element pointers from loaded data structs
            if (!g.itemSet.LevelMenuLoaded)
            {
                // The menu art is loaded once and reused; LevelMenuLoaded keeps a second visit to
                // this menu from loading it again.
                g.itemSet.LoadLevelMenu();
            }
            // Must hold at least two textures: Draw uses index 0 as the steady highlight and index
            // 1 as the pulsing one.
            highlight = g.itemSet.LevelMenuSelector;
            background = g.itemSet.background;
            overlay = g.itemSet.levelMenuOverlay;
            
            // Runs the GameState load before the LevelContent and soundBank calls below, which are
            // only used after it.
            base.Load(levelList, player, g);
         
            // splashscreen overlays for locked levels
            noFundsAvailable = LevelContent.Load<Texture2D>("Splashscreens\\NoFundsAvailable");
            promptToBuy = LevelContent.Load<Texture2D>("Splashscreens\\PromptToBuy");
            trialMode = LevelContent.Load<Texture2D>("Splashscreens\\TrialMode");
            
            // thumbnail artwork
            newesterbrook = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\newesterbrook");
            sundale = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\sundale");
            qizhang = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\qizhang");
            pladimo = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\pladimo");
            tritan = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\tritan");
            espea = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\espea");
            landen = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\landen");
            aquilis = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\aquilis");
            clarkstown = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\clarkstown");
            theris = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\theris");
            kanagoji = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\kanagoji");
            natoba = LevelContent.Load<Texture2D>("Splashscreens\\LevelIcons\\natoba");
           
            // An XNA Cue can be played only once, so HandleInput, SelectLevel and
            // UnlockLevelPrompt each fetch a fresh cue with GetCue whenever a sound plays.
            soundSelect = soundBank.GetCue("menu_validate");
        }

        /// <summary>
        /// Called once per frame. It advances the highlight pulse and counts the movement delay
        /// toward zero; it reads no input, which HandleInput handles separately.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Toggle select highlight element in semitransparent texture
            if (highlightCountUp)
            {
                // While rising, alpha grows by HIGHLIGHT_ALPHA_INCREMENT each call until it
                // reaches 225. It then jumps to 254 and the direction flips, so the pulse peaks
                // just below full opacity.
                highlightAlpha = highlightAlpha + HIGHLIGHT_ALPHA_INCREMENT;
                if (highlightAlpha >= 225)
                {   
                    highlightAlpha = 254;
                    highlightCountUp = false;
                }
            }
            else
            {
                highlightAlpha = highlightAlpha - HIGHLIGHT_ALPHA_INCREMENT;
                // On the way down, alpha is set to 1 once it reaches 0 or less and the direction
                // flips. At both turning points the value (254 or 1) fits the byte cast in Draw.
                if (highlightAlpha <= 0)
                {   
                    highlightAlpha = 1;
                    highlightCountUp = true;
                }
            }

            // run down the select delay to prevent fipping between levels if holding down direction
            if (delay > 0)
            {
                // With SELECT_DELAY at 20, holding a direction moves the selection once, then
                // again only after 20 more Update calls, instead of on every frame.
                delay--;
            }
        }

        /// <summary>
        /// Processes one frame of gamepad input according to levelMenuState. Button actions fire
        /// only on the frame a button goes from released to pressed, compared against
        /// previousState, so holding A does not repeat a purchase or selection. Directional moves
        /// are throttled by delay instead.
        /// </summary>
        public override void HandleInput(GamePadState gamePadState, GamePadState previousState)
        {
            // Only one mode's branch runs per call. A press that changes levelMenuState is not
            // seen by the new mode until the next frame, when previousState already records the
            // button as held.
            switch (levelMenuState)
            {
                 // prompt to buy a level
                case AskingToBuy.Yes:
                    // A button yes
                    if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                    {
                        // Purchase confirmed. Within this class, Yes is entered only from
                        // UnlockLevelPrompt, and only after it has checked that the funds cover
                        // the selected level's cost.
                        soundSelect = soundBank.GetCue("menu_validate");
                        soundSelect.Play();

                        // deduct cost
                        currentPlayer.availableFunds = currentPlayer.availableFunds - levelDataList.levelDatabase[levelSelect - 1].cost;

                        // unlock requested level
                        currentPlayer.LevelsUnlocked[levelSelect-1] = true;
                        
                        // check to see if all the levels are bought
                        bool allbought = true;
                        // Scans every entry of LevelsUnlocked, and a single false leaves allbought
                        // false. The scan runs after the new unlock is recorded, so buying the
                        // last locked level counts.
                        for (int index = 0; index < currentPlayer.LevelsUnlocked.Length; index++)
                        {
                            if (!currentPlayer.LevelsUnlocked[index])
                            {
                                allbought = false;
                            }
                        }
                        // if all the levels are bought, grant that commendation
                        if (allbought)
                        {
                            // Commendation index 15 is set only when the scan finds no locked
                            // level.
                            currentPlayer.commendationList[15] = true;
                        }

                        // close out mini menu
                        levelMenuState = AskingToBuy.No;
                    }
                    
                    // B button no thanks
                    else if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)
                    {
                        soundMove = soundBank.GetCue("menu_select");
                        soundMove.Play();

                        // Declining leaves funds and unlocks untouched and returns to navigation.
                        levelMenuState = AskingToBuy.No;
                    }
                    break;

                // Normal navigation. The four direction checks form an else-if chain tested in the
                // order down, up, left, right, so at most one move is applied per frame.
                case AskingToBuy.No:
                    // Back button
                    if (gamePadState.Buttons.Back == ButtonState.Pressed && previousState.Buttons.Back != ButtonState.Pressed)
                    {
                        // Back and B both request the main menu. changeStateTo only records the
                        // requested state; this method does not switch states itself.
                        changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                    }
                    // B button
                    if (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)
                    {
                        changeStateTo = (int)Game1.ChangeGameStateTo.MainMenu;
                    }
                    
                    // d-pad and analogue directional movement
                    // highlight selector down
                    if ((gamePadState.DPad.Down == ButtonState.Pressed
                        || (gamePadState.ThumbSticks.Left.Y < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X)))
                        && delay == 0)
                    {
                        // A stick tilt counts only beyond 0.2 and only when its vertical part
                        // outweighs the horizontal, so a diagonal push picks one axis. The move
                        // requires delay to be 0, and resetting delay here starts the throttle.
                        delay = SELECT_DELAY;
                        levelSelect++;
                        soundMove = soundBank.GetCue("menu_select");
                        soundMove.Play();

                        // loop around from item 6 go to item 1 and from 12 go to 7
                        if (levelSelect == 7)
                        {
                            // Down wraps within a column: 6 + 1 = 7 becomes 1, and 12 + 1 = 13
                            // becomes 7, so vertical moves never cross columns.
                            levelSelect = 1;
                        }
                        else if (levelSelect == 13)
                        {
                            levelSelect = 7;
                        }
                    }

                    // highlight selector up
                    else if ((gamePadState.DPad.Up == ButtonState.Pressed
                        || (gamePadState.ThumbSticks.Left.Y > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.Y) > Math.Abs(gamePadState.ThumbSticks.Left.X)))
                        && delay == 0)
                    {
                        // Same stick rule as for down, with the sign reversed: Y above 0.2 and
                        // dominating X.
                        delay = SELECT_DELAY;
                        levelSelect--;
                        soundMove = soundBank.GetCue("menu_select");
                        soundMove.Play();

                        // loop around from item 1 go to item 6 and from 7 go to 12
                        if (levelSelect == 0)
                        {
                            // Up wraps within a column: 1 − 1 = 0 becomes 6, and 7 − 1 = 6 becomes
                            // 12. A result of 6 can only come from 7, because moving up from
                            // levels 2–6 gives 1–5.
                            levelSelect = 6;
                        }
                        else if (levelSelect == 6)
                        {
                            levelSelect = 12;
                        }
                    }

                    // highlight selector left
                    else if ((gamePadState.DPad.Left == ButtonState.Pressed
                        || (gamePadState.ThumbSticks.Left.X < -0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                        && delay == 0)
                    {
                        delay = SELECT_DELAY;
                        // Left and right change column on the same row by subtracting or adding 6,
                        // since level n and n + 6 share a row.
                        levelSelect = levelSelect - 6;
                        soundMove = soundBank.GetCue("menu_select");
                        soundMove.Play();

                        // wrap around selector indicies
                        if (levelSelect < 1)
                        {
                            // From the left column, subtracting 6 drops below 1 and adding 12
                            // lands on the right column. For example, 2 − 6 = −4 and −4 + 12 = 8,
                            // which is the same row as level 2.
                            levelSelect = levelSelect + 12;
                        }
                    }

                    // highlight selector right
                    else if ((gamePadState.DPad.Right == ButtonState.Pressed 
                        || (gamePadState.ThumbSticks.Left.X > 0.2f && Math.Abs(gamePadState.ThumbSticks.Left.X) > Math.Abs(gamePadState.ThumbSticks.Left.Y)))
                        && delay == 0)
                    {
                        delay = SELECT_DELAY;
                        levelSelect = levelSelect + 6;
                        soundMove = soundBank.GetCue("menu_select");
                        soundMove.Play();

                        // wrap around selector indicies
                        if (levelSelect > 12)
                        {
                            // From the right column, adding 6 overshoots 12 and subtracting 12
                            // wraps to the left column: 9 + 6 = 15, then 15 − 12 = 3. Left and
                            // right therefore both just toggle between the two columns.
                            levelSelect = levelSelect - 12;
                        }
                    }

                    // A button to select a slected highlight index
                    if (gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                    {
                        // This runs after any directional move in the same frame, so it acts on
                        // the already updated levelSelect.
                        SelectLevel();
                    }
                    break;

                // Informational notice only: a fresh press of A or B closes it, and nothing is
                // bought.
                case AskingToBuy.NoFunds:
                    // A or B button to exit overlay
                    if (((gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        || (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed))
                        || ((gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        || (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)))
                    {
                        levelMenuState = AskingToBuy.No;
                    }
                    break;

                // Dismissed the same way as NoFunds; the trial notice never leads to a purchase
                // from this screen.
                case AskingToBuy.TrialMode:
                    if (((gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        || (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed))
                        || ((gamePadState.Buttons.A == ButtonState.Pressed && previousState.Buttons.A != ButtonState.Pressed)
                        || (gamePadState.Buttons.B == ButtonState.Pressed && previousState.Buttons.B != ButtonState.Pressed)))
                    {
                        levelMenuState = AskingToBuy.No;
                    }
                    break;
            }

        }

        /// <summary>
        /// Acts on the current levelSelect. An unlocked level sets changeStateTo to that level's
        /// play state; a locked one goes to UnlockLevelPrompt, which picks the prompt mode.
        /// levelSelect must be 1–12, as HandleInput's wrapping keeps it, because it indexes
        /// LevelsUnlocked at levelSelect − 1.
        /// </summary>
        public void SelectLevel()
        {
            // If the level is unlocked, move to the game state for that level
            if (currentPlayer.LevelsUnlocked[levelSelect-1] == true)
            {
                soundSelect = soundBank.GetCue("menu_validate");
                soundSelect.Play();

                // Cases follow the grid order: 1–6 run down the left column and 7–12 down the
                // right. Draw's highlight switch and DrawLevelThumbnails use the same numbering,
                // so reordering levels means changing all three.
                switch (levelSelect)
                { 
                    case 1:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayNewEsterbrook;
                        break;

                    case 2:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlaySundale;
                        break;

                    case 3:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayQiZhang;
                        break;

                    case 4:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayPladimo;
                        break;

                    case 5:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayTritan;
                        break;

                    case 6:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayEspea;
                        break;

                    case 7:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayLanden;
                        break;

                    case 8:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayAquilis;
                        break;

                    case 9:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayClarkstown;
                        break;

                    case 10:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayTheris;
                        break;

                    case 11:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayKanagoji;
                        break;

                    case 12:
                        changeStateTo = (int)Game1.ChangeGameStateTo.PlayNatoba;
                        break;
                }
            }
            // If the level is locked, open up the locked level prompt
            else
            {
                UnlockLevelPrompt();
            }
        }

        // Function checks conditions for user interaction with the unlock prompt
        public void UnlockLevelPrompt( )
        {
            // trial prompt
            if (Guide.IsTrialMode && levelSelect != 1 && levelSelect != 3 && levelSelect != 4 && levelSelect != 6)
            {
                // Reached in trial mode for any level other than 1, 3, 4 or 6. Because this test
                // comes before the funds check, it applies whatever the player's funds are.
                soundCannot = soundBank.GetCue("menu_cancel");
                soundCannot.Play();
                levelMenuState = AskingToBuy.TrialMode;
            }
            else if (currentPlayer.availableFunds < levelDataList.levelDatabase[levelSelect - 1].cost)
            {
                soundCannot = soundBank.GetCue("menu_cancel");
                soundCannot.Play();
                // Only funds strictly below the cost are rejected, and equal funds are enough. For
                // example, 500 funds and a 500 cost open the buy prompt and leave 0 after
                // purchase.
                levelMenuState = AskingToBuy.NoFunds;
            }
            else
            {
                soundMove = soundBank.GetCue("menu_select");
                soundMove.Play();
                // This is the only path into Yes, where a fresh A press in HandleInput deducts the
                // cost.
                levelMenuState = AskingToBuy.Yes;
            }
        }
        /// <summary>
        /// Draws the background and the pulsing highlight on the selected grid cell. It then draws
        /// either the open prompt with funds and cost or, in navigation mode, the level details and
        /// thumbnail. It only reads state; all changes happen in HandleInput and Update.
        /// </summary>
        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, SpriteBatch spriteBatch, Rectangle viewportRect
            , double CameraBoundsBottom, double CameraBoundsLeft, double CameraBoundsRight, double CameraBoundsTop)
        {
            // Draw backgrounds
            spriteBatch.Draw(background, viewportRect, Color.White);
            // The background is stretched to fill viewportRect, while the overlay is drawn at its
            // own size at overlayPosition.
            spriteBatch.Draw(overlay, overlayPosition, Color.White);

            // Determine highlight color based on costs, locks, ability to unlock
            Color colorHighlightSelected;
            // The highlight tint previews what A will do: white for an unlocked level, dark green
            // when funds are at least the cost, red when they fall short. The funds comparison
            // matches UnlockLevelPrompt's, but trial restrictions are not reflected, so a
            // trial-locked level can show green and still give the TrialMode notice.
            if (currentPlayer.LevelsUnlocked[levelSelect-1] == true)
            {
                colorHighlightSelected = Color.White;
            }
            else if (currentPlayer.availableFunds >= levelDataList.levelDatabase[levelSelect - 1].cost)
            {
                colorHighlightSelected = Color.DarkGreen;
            }
            else
            {
                colorHighlightSelected = Color.Red;
            }

            // Draw the highlight elements. Semitransparent and permanent do not toggle opacity; border artwork toggles opacity.
            switch (levelSelect)
            {
                case 1:
                    spriteBatch.Draw(highlight[0], level1, colorHighlightSelected);
                    // highlight[0] is drawn with the steady tint. highlight[1] reuses the tint's
                    // RGB with the alpha from Update, which produces the pulse.
                    spriteBatch.Draw(highlight[1], level1, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 2:
                    spriteBatch.Draw(highlight[0], level2, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level2, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 3:
                    spriteBatch.Draw(highlight[0], level3, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level3, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 4:
                    spriteBatch.Draw(highlight[0], level4, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level4, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;

                case 5:
                    spriteBatch.Draw(highlight[0], level5, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level5, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;

                case 6:
                    spriteBatch.Draw(highlight[0], level6, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level6, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 7:
                    spriteBatch.Draw(highlight[0], level7, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level7, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 8:
                    spriteBatch.Draw(highlight[0], level8, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level8, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 9:
                    spriteBatch.Draw(highlight[0], level9, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level9, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 10:
                    spriteBatch.Draw(highlight[0], level10, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level10, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 11:
                    spriteBatch.Draw(highlight[0], level11, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level11, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
                case 12:
                    spriteBatch.Draw(highlight[0], level12, colorHighlightSelected);
                    spriteBatch.Draw(highlight[1], level12, new Color(colorHighlightSelected.R, colorHighlightSelected.G, colorHighlightSelected.B, (byte)highlightAlpha));
                    break;
            }

            // Draw the prompts over the top of all other menu menu artwork
            if (levelMenuState == AskingToBuy.NoFunds)
            {
                // Prompt art uses layerDepth 0.3 and text uses 0.5. These values only affect order
                // if the SpriteBatch was begun with a depth-sorting mode; otherwise draw call
                // order decides what is on top.
                spriteBatch.Draw(noFundsAvailable, confirmOverlayPosition, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.3f);
                spriteBatch.DrawString(levelFont, "Available: " + currentPlayer.availableFunds, TotalScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
                spriteBatch.DrawString(levelFont, "Cost: " + levelDataList.levelDatabase[levelSelect-1].cost, AvailableFundsPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            }
            else if (levelMenuState == AskingToBuy.Yes)
            {
                // The buy prompt shows the funds before deduction. After A confirms, the state
                // returns to No and DrawLevelInfo shows the reduced funds.
                spriteBatch.Draw(promptToBuy, confirmOverlayPosition, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.3f);
                spriteBatch.DrawString(levelFont, "Available: " + currentPlayer.availableFunds, TotalScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
                spriteBatch.DrawString(levelFont, "Cost: " + levelDataList.levelDatabase[levelSelect - 1].cost, AvailableFundsPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            }
            else if (levelMenuState == AskingToBuy.TrialMode)
            {
                // The trial notice still displays the level's cost even though no purchase is
                // offered.
                spriteBatch.Draw(trialMode, confirmOverlayPosition, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.3f);
                spriteBatch.DrawString(levelFont, "Available: " + currentPlayer.availableFunds, TotalScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
                spriteBatch.DrawString(levelFont, "Cost: " + levelDataList.levelDatabase[levelSelect - 1].cost, AvailableFundsPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            }

            // Draw the data for the item the user is selecting
            else
            {
                // Details and thumbnail appear only in navigation mode; any open prompt replaces
                // them.
                DrawLevelInfo(spriteBatch, viewportRect);
                DrawLevelThumbnails(spriteBatch, viewportRect);
            }
            
        }

        /// <summary>
        /// Writes the player's totals and the selected level's high score or unlock cost,
        /// population and multiplier. It then draws an icon for each item that the level's
        /// itemsPresentList marks present. Icons fill a column of seven rows from the top, then
        /// continue in the next column to the right.
        /// </summary>
        private void DrawLevelInfo(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            // fieldCount is the row (0–6) and columnCount the column of the next icon. Both
            // advance only for items that are present, so absent items leave no gaps; being
            // locals, they restart at the first position on every call.
            int fieldCount = 0;
            int columnCount = 0;

            spriteBatch.DrawString(levelFont, "Total:  " + currentPlayer.totalScore, TotalScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            spriteBatch.DrawString(levelFont, "Funds: " + currentPlayer.availableFunds, AvailableFundsPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);

            // An unlocked level shows its best score from Scores; a locked one shows its price
            // instead, matching what A would do.
            if (currentPlayer.LevelsUnlocked[levelSelect-1])
            {
                spriteBatch.DrawString(levelFont, "High Score: " + currentPlayer.Scores[levelSelect - 1], LevelUnlockOrHighScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            }
            else
            {
                spriteBatch.DrawString(levelFont, "Unlock Cost: " + levelDataList.levelDatabase[levelSelect - 1].cost, LevelUnlockOrHighScorePosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            }
            
            spriteBatch.DrawString(levelFont, "Population: " + levelDataList.levelDatabase[levelSelect - 1].population, LevelPopulationPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            // The stored multiplier is cast to int before display. If it holds a fractional value,
            // the fraction is dropped, so 1.5 would show as 1, or 2 after doubling.
            int totalMultiplier = (int)levelDataList.levelDatabase[levelSelect - 1].multiplier;
            if (currentPlayer.highdifficulty)
            {
                // High difficulty doubles the displayed multiplier, so 3 becomes 6. Only this
                // label is affected here.
                totalMultiplier *= 2;
            }

            spriteBatch.DrawString(levelFont, "Point Multiplier: " + totalMultiplier, LevelMultiplierPosition, Color.White, 0.0f, Vector2.Zero, .5f, SpriteEffects.None, 0.5f);
            
            // bag o guns
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.BagOfGuns])
            {
                // Each icon sits at LevelItemStartPosition plus 60 × columnCount horizontally and
                // 36 × fieldCount vertically, so the first icon lands exactly on (858, 256).
                spriteBatch.Draw(environmentManager.itemSet.bagOfGunsIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                // After the seventh icon in a column, fieldCount reaches 7, so the next icon
                // starts a new column at row 0. The eighth present item is therefore drawn at
                // (918, 256).
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // barricade
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.Barrier])
            {
                spriteBatch.Draw(environmentManager.itemSet.barrierIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // bullhorn
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.Bullhorn])
            {
                spriteBatch.Draw(environmentManager.itemSet.bullhornIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // id guy boost
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.HumanSpeedBooster])
            {
                spriteBatch.Draw(environmentManager.itemSet.humanSpeedBoostIcon, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // item teleporter
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.ItemTeleporter])
            {
                spriteBatch.Draw(environmentManager.itemSet.itemTeleporterIcon, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // light turret
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.LightTurret])
            {
                spriteBatch.Draw(environmentManager.itemSet.lightTurret, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // meat
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.PileOfMeat])
            {
                spriteBatch.Draw(environmentManager.itemSet.pileOfMeatIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // tape recorder
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.PoliceCaller])
            {
                spriteBatch.Draw(environmentManager.itemSet.policeCallerIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // rate of fire
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.RateOfFireBooster])
            {
                spriteBatch.Draw(environmentManager.itemSet.rateOfFireIcon, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // reinforcements
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.Reinforcements])
            {
                spriteBatch.Draw(environmentManager.itemSet.reinforcementsIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // repulsion field
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.RepulsionField])
            {
                spriteBatch.Draw(environmentManager.itemSet.repulsionFieldIcon, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // roadblocks
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.RoadBlock])
            {
                spriteBatch.Draw(environmentManager.itemSet.roadblockReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // rotary defense
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.SelfDefenseCannon])
            {
                spriteBatch.Draw(environmentManager.itemSet.selfDefenseCannonIcon, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // shockwave 3
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.Shockwave])
            {
                // Shockwave and SuperShockwave are separate entries with separate icons, so a
                // level offering both shows two icons.
                spriteBatch.Draw(environmentManager.itemSet.shockwaveIconReady3, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // shockwave 5
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.SuperShockwave])
            {
                spriteBatch.Draw(environmentManager.itemSet.supershockwaveIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // speed boost
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.SpeedBoost])
            {
                spriteBatch.Draw(environmentManager.itemSet.speedboostIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // stealth orb
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.Stealth])
            {
                spriteBatch.Draw(environmentManager.itemSet.stealthIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // the cure
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.TheCure])
            {
                spriteBatch.Draw(environmentManager.itemSet.theCureIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount = 0;
                }
            }
            // zombie off switch
            if (levelDataList.levelDatabase[levelSelect - 1].itemsPresentList[(int)Item.invType.ZombieOff])
            {
                // ZombieOff is the nineteenth and last check. With every item present, the icons
                // fill three columns of 7, 7 and 5.
                spriteBatch.Draw(environmentManager.itemSet.zombieOffIconReady, new Vector2(LevelItemStartPosition.X + (ITEM_POSITION_X_INCREMENT * columnCount), LevelItemStartPosition.Y + (ITEM_POSITION_Y_INCREMENT * fieldCount)), Color.White);
                fieldCount++;
                if (fieldCount > 6)
                {
                    columnCount++;
                    fieldCount =0;
                }
            }
        }

        /// <summary>
        /// Draws the selected level's preview image at thumbnailPosition, using the same 1–12
        /// numbering as SelectLevel. A levelSelect outside that range draws nothing. Draw calls it
        /// only in navigation mode.
        /// </summary>
        public void DrawLevelThumbnails(SpriteBatch spriteBatch, Rectangle viewportRect)
        {
            switch (levelSelect)
            {
                case 1:
                    spriteBatch.Draw(newesterbrook, thumbnailPosition, Color.White);
                    break;
                
                case 2:
                    spriteBatch.Draw(sundale, thumbnailPosition, Color.White);
                    break;
                
                case 3:
                    spriteBatch.Draw(qizhang, thumbnailPosition, Color.White);
                    break;
                
                case 4:
                    spriteBatch.Draw(pladimo, thumbnailPosition, Color.White);
                    break;
                
                case 5:
                    spriteBatch.Draw(tritan, thumbnailPosition, Color.White);
                    break;
                
                case 6:
                    spriteBatch.Draw(espea, thumbnailPosition, Color.White);
                    break;
                
                case 7:
                    spriteBatch.Draw(landen, thumbnailPosition, Color.White);
                    break;
                
                case 8:
                    spriteBatch.Draw(aquilis, thumbnailPosition, Color.White);
                    break;
                
                case 9:
                    spriteBatch.Draw(clarkstown, thumbnailPosition, Color.White);
                    break;
                
                case 10:
                    spriteBatch.Draw(theris, thumbnailPosition, Color.White);
                    break;
                
                case 11:
                    spriteBatch.Draw(kanagoji, thumbnailPosition, Color.White);
                    break;
                
                case 12:
                    spriteBatch.Draw(natoba, thumbnailPosition, Color.White);
                    break;
            }

        }
        
    }
}
