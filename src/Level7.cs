/*
 * Sets up level seven. The shared load runs first; then this level's population, speed and spawn
 * settings are fixed, the color-mask texture is read into a per-texel Color array with worldScale
 * taken from its width, and the terrain and light are loaded before LoadLevel is called. The
 * zombie pressure counter, the triggered events and the looping music are set after LoadLevel.
 * SetAllowedItems starts from the shared item rules and then switches each listed item on or off.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level7 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // The shared load runs first, so any defaults it gives the fields below are replaced
            // by this level's values.
            base.Load(levelList, player, g);

            levelIndex = 6;
            numCivilians = 200;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = .02f;
            policestationPopulation = 10;
            apartmentPopulation = 20;
            rateOfNeedMoreZombiesIncrease = 200;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level7");
            // One Color per texel, filled row by row by GetData; a mask 2048 texels wide gives
            // worldScale 2048 / 1024 = 2.0.
            colormask = new Color[(colormaskBase.Width * colormaskBase.Height)];
            colormaskBase.GetData(colormask);
            worldScale = colormaskBase.Width / 1024f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level7\\ground");
            light.color = new Vector3(.75f, .75f, .70f);

            LoadLevel(g);

            // Assigned after LoadLevel so whatever that call leaves in needMoreZombies is replaced
            // by -6.
            environmentManager.needMoreZombies = -6;

            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 15);
            triggeredEventHandler[40] = new TriggeredEventInfo(TriggerType.TankZombie, 200);
            triggeredEventHandler[60] = new TriggeredEventInfo(TriggerType.ApplyPressure, 5);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie B");
            // Sets looping on the shared MediaPlayer, so it holds for any song played after this
            // point.
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            // Every entry listed below is set explicitly after the shared rules, so these choices
            // win over the base for this level.
            base.SetAllowedItems();
            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = false;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            allowedItems[(int)Item.invType.RoadBlock] = true;
            allowedItems[(int)Item.invType.Shockwave] = false;
            allowedItems[(int)Item.invType.SpeedBoost] = true;
            allowedItems[(int)Item.invType.Stealth] = false;
            allowedItems[(int)Item.invType.SuperShockwave] = true;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = false;
            allowedItems[(int)Item.invType.RepulsionField] = true;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = true;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = true;
        }
    }
}
