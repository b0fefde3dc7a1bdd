/*
 * Sets up the tenth mission. After the shared base load it sets crowd sizes, speeds and building
 * populations, and reads the level's colour mask into a pixel array. It then loads the terrain,
 * builds the level and sets the music to loop. SetAllowedItems switches item types on or off on
 * top of the base defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace Evacuation
{
    public class Level10 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // The base load runs first, so every value assigned below is the final one for this
            // level.
            base.Load(levelList, player, g);
            levelIndex = 10;
            numCivilians = 500;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 100;
            rateOfNeedMoreZombiesIncrease = 450;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level10");
            // The array holds one Color per mask pixel, so its length is the width times the
            // height.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);
            // World scale is the mask width relative to 1024. A 2048-pixel-wide mask gives 2.0 and
            // a 1024-wide one gives 1.0.
            worldScale = colormaskBase.Width / 1024.0f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level10\\ground_old");
            // This runs only after the mask, world scale and terrain model are set, so those
            // values are already in place when the level is built.
            LoadLevel(g);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            // IsRepeating is a global MediaPlayer setting, and it makes the song loop once it is
            // played. Nothing here starts playback.
            MediaPlayer.IsRepeating = true;
        }
        public override void SetAllowedItems()
        {
            // The base defaults are applied first. These assignments override them, and any item
            // type not named here keeps its base value.
            base.SetAllowedItems();
            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = true;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            allowedItems[(int)Item.invType.RoadBlock] = true;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = true;
            allowedItems[(int)Item.invType.Stealth] = true;
            allowedItems[(int)Item.invType.SuperShockwave] = true;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = true;
            allowedItems[(int)Item.invType.RepulsionField] = false;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = false;
        }
    }
}
