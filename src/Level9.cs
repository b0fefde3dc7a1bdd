/*
 * Sets up one level's populations, speeds and spawn tuning, its color mask, terrain model and
 * music, and which items it allows. Load calls the base loader first and fills these fields. It
 * reads the mask texture into a Color array, calls LoadLevel, then overrides needMoreZombies.
 * SetAllowedItems starts from the base table and overrides single entries by enum index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level9 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // Called before the assignments below, so they replace any values the base loader gave
            // these fields.
            base.Load(levelList, player, g);

            levelIndex = 8;
            numCivilians = 40;
            numPolice = 2;
            numMarines = 0;
            zombieSpeed = .09f;
            civilianSpeed = .07f;
            speedVariation = .02f;
            policestationPopulation = 15;
            apartmentPopulation = 30;
            rateOfNeedMoreZombiesIncrease = 5 * 60;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level9");
            // The mask pixels are copied row by row into a flat array of Width * Height entries,
            // e.g. 2048 x 2048 gives 4,194,304 colors.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            // Float division keeps fractions: a 1536-pixel-wide mask gives 1.5, a 1024-wide one
            // gives 1.0.
            worldScale = colormaskBase.Width / 1024f;
            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level9\\ground");

            LoadLevel(g);
            // Assigned after LoadLevel, so -8 is the starting value even if loading sets this
            // field.
            environmentManager.needMoreZombies = -8;

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            // IsRepeating is set on the static player, so it also applies to songs played later.
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            // The base table is filled first; entries not listed below keep its values.
            base.SetAllowedItems();

            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = false;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = false;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            allowedItems[(int)Item.invType.RoadBlock] = true;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = true;
            allowedItems[(int)Item.invType.Stealth] = true;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = false;
            allowedItems[(int)Item.invType.RepulsionField] = true;
            allowedItems[(int)Item.invType.ItemTeleporter] = false;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = false;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = true;
        }
    }
}
