/*
 * Holds one on-screen popup of one of two kinds. An image-based pause message stays until the
 * caller drops it, and a text HUD message expires after a fixed number of Play calls. The caller
 * calls Play once per update and removes the popup when it returns false. Draw centres a pause
 * image in the viewport or writes a HUD message at a fixed screen position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Evacuation
{
    public class PopUpScreen
    {
        public enum popuptype { HUD_message, Pause_message };
        public Texture2D image = null;
        public string message;
        public const int POPUP_DURATION = 300;
        public int durationRemaining = 0;
        public popuptype type;
        public Vector2 position = Vector2.Zero;
        public Vector2 HUD_MESSAGE_POSITION = new Vector2(326, 605);

        public PopUpScreen(Texture2D assignedImage)
        {
            image = assignedImage;
            // Play never counts down a pause message, so this duration of 1 does not decide when
            // it ends, and Play always returns true for it.
            durationRemaining = 1;
            type = popuptype.Pause_message;
        }

        public PopUpScreen(String passedMessage)
        {
            message = passedMessage;
            // A HUD message lasts POPUP_DURATION Play calls.
            durationRemaining = POPUP_DURATION;
            type = popuptype.HUD_message;
        }

        //Returns false when it is time to remove
        public bool Play()
        {
            if (type == popuptype.HUD_message)
            {
                //decrease duration remaining
                if (durationRemaining > 0)
                {
                    // Starting from 300, the first call leaves 299, and the 300th call brings it
                    // to 0 and returns false. The guard keeps the count from going below zero on
                    // further calls.
                    durationRemaining--;
                }
                if (durationRemaining == 0)
                {
                    return false;
                }
            }

            return true;
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle viewportRect, SpriteFont font)
        {
            if (type == popuptype.Pause_message)
            {
                // Integer division centres the image. For example, a 1280-wide viewport and a
                // 400-wide image give X = 640 - 200 = 440.
                position.X = viewportRect.Width / 2 - image.Width / 2;
                position.Y = viewportRect.Height / 2 - image.Height / 2;
                spriteBatch.Draw(image, position, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.3f); //Pause image
            }
            else
            {
                // HUD messages are always placed at the fixed point (326, 605) whatever the
                // viewport size, and drawn at half scale.
                position = HUD_MESSAGE_POSITION;
                spriteBatch.DrawString(font, message, position, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, .5f);      //HUD message
            }



        }
    }
}
