/*
 * Configures one level on top of the GameState base. It sets unit counts, speeds and populations,
 * copies a colour-mask texture into a pixel array and derives a world scale from its width, and
 * loads terrain. It then runs the shared LoadLevel step and registers triggered events and music.
 * SetAllowedItems overrides the base item flags for this level.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level13 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 game)
        {
            // Runs first, so any of the fields below that the base load also sets end up with this
            // level's values.
            base.Load(levelList, player, game);

            //Map Statistics
            levelIndex = 11;
            numCivilians = 200;
            numPolice = 0;
            numMarines = 0;

            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;

            policestationPopulation = 10;  //*4 = Total Population at a point
            apartmentPopulation = 20;

            rateOfNeedMoreZombiesIncrease = 100;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level13");
            // Sized to the texture's pixel count so GetData copies every pixel, row by row, into
            // the array.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            // Float division keeps fractions: a 1536-pixel-wide mask gives 1.5, where integer
            // division would give 1.
            worldScale = colormaskBase.Width / 1024.0f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level13\\ground");

            // Everything above is assigned before this call, so the call runs with this level's
            // values rather than earlier ones.
            LoadLevel(game);   //MAIN LOAD LOCATION

            // Registered after LoadLevel, so these replace whatever that call left at keys 40, 10
            // and 20.
            triggeredEventHandler[40] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 5);
            
            triggeredEventHandler[10] = new TriggeredEventInfo(TriggerType.TankZombie, 50);
            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.TankZombie, 50);

            
            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            // This is a global MediaPlayer setting. It does not start the loaded song.
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            // The base flags are set first, and each item listed below then overrides them.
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
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = false;
            allowedItems[(int)Item.invType.Stealth] = true;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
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
