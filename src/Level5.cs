/*
 * Configures the fifth level: Load sets fixed population, speed and spawn-rate values, reads the
 * level's color mask into a pixel array and derives the world scale from its width, loads the
 * terrain, builds the level, then registers two triggered events and the music. SetAllowedItems
 * starts from the base item rules and then sets each listed item type's flag explicitly for this
 * level.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level5 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // loads all relevant item images and settings.
            // If nessessary an image will be loaded again from within MakeItemActual
            base.Load(levelList, player, g);

            levelIndex = 9;

            numCivilians = 0;
            numPolice = 0;
            numMarines = 0;

            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;

            policestationPopulation = 15;
            apartmentPopulation = 20;

            rateOfNeedMoreZombiesIncrease = 300;

            colormaskBase = LevelContent.Load<Texture2D>(@"ColorMasks\Level5");
            // The array holds one Color per mask pixel, so GetData can copy the whole texture into
            // it in row order.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);

            // Scale is the mask width relative to 1024 pixels: a 2048-pixel-wide mask gives 2.0, a
            // 1024-pixel mask gives 1.0.
            worldScale = colormaskBase.Width / 1024f;

            terrain.model = LevelContent.Load<Model>(@"Models\LevelTerrain\Level5\ground");

            LoadLevel(g);

            // Both events are stored after LoadLevel has run, at keys 12 and 35, each pairing a
            // trigger type with a number.
            triggeredEventHandler[12] = new TriggeredEventInfo(TriggerType.TankZombie, 50);
            triggeredEventHandler[35] = new TriggeredEventInfo(TriggerType.ApplyPressure, 20);

            // load music

            music = LevelContent.Load<Song>(@"Audio\Music\pwnordie4c");
            // Only stores the song and sets looping; nothing here starts playback.
            MediaPlayer.IsRepeating = true;
        }


        public override void SetAllowedItems()
        {
            // The base rules run first so every assignment below overrides them; any item type not
            // listed keeps its base value.
            base.SetAllowedItems();

            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = false;
            allowedItems[(int)Item.invType.Bullhorn] = false;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = false;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = false;
            allowedItems[(int)Item.invType.RoadBlock] = true;
            allowedItems[(int)Item.invType.Shockwave] = false;
            allowedItems[(int)Item.invType.SpeedBoost] = false;
            allowedItems[(int)Item.invType.Stealth] = false;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
            allowedItems[(int)Item.invType.TheCure] = false;
            allowedItems[(int)Item.invType.ZombieOff] = false;
            allowedItems[(int)Item.invType.RepulsionField] = false;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = false;
        }
    }
}
