/*
 * Sets up the first level. Load runs the base load, then sets the population counts, speeds and
 * spawn throttle, and reads a color mask texture into a per-pixel array. It derives worldScale
 * from the mask's width, loads the terrain model, calls LoadLevel and sets looping music.
 * SetAllowedItems starts from the base item table and then marks which inventory item types this
 * level permits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level1 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);

            levelIndex = 1;
            numCivilians = 500;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            // Police.Initialize adds r.Next(-100,100)/100 times this value to each officer's
            // speed, so officers here get an offset from -0.02 to 0.0198.
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 100;
            rateOfNeedMoreZombiesIncrease = 450;   //Speed throttle in frames

            colormaskBase = LevelContent.Load<Texture2D>(@"ColorMasks\Level1");
            // The array has one Color per mask pixel, width times height, and GetData fills it in
            // row order.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);

            // The scale is the mask width relative to 1024, so a 1024-pixel mask gives 1.0 and a
            // 2048-pixel mask gives 2.0.
            worldScale = (float)colormaskBase.Width / 1024f;


            terrain.model = LevelContent.Load<Model>(@"Models\LevelTerrain\Level1\ground");

            LoadLevel(g);

            music = LevelContent.Load<Song>(@"Audio\Music\pwnordie B");
            // This only makes the song loop; nothing here starts playback.
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            // The base call comes first so the entries below override its defaults; any item type
            // not listed keeps its base value.
            base.SetAllowedItems();
            allowedItems[(int)Item.invType.BagOfGuns] = false;
            allowedItems[(int)Item.invType.Barrier] = false;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = false;
            allowedItems[(int)Item.invType.PileOfMeat] = false;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = false;
            allowedItems[(int)Item.invType.RoadBlock] = true;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = false;
            allowedItems[(int)Item.invType.Stealth] = false;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
            allowedItems[(int)Item.invType.TheCure] = false;
            allowedItems[(int)Item.invType.ZombieOff] = true;
            allowedItems[(int)Item.invType.RepulsionField] = false;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = false;
        }
    }
}
