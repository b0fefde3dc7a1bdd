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
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);

            worldScale = colormaskBase.Width / 1024f;

            terrain.model = LevelContent.Load<Model>(@"Models\LevelTerrain\Level5\ground");

            LoadLevel(g);

            triggeredEventHandler[12] = new TriggeredEventInfo(TriggerType.TankZombie, 50);
            triggeredEventHandler[35] = new TriggeredEventInfo(TriggerType.ApplyPressure, 20);

            // load music

            music = LevelContent.Load<Song>(@"Audio\Music\pwnordie4c");
            MediaPlayer.IsRepeating = true;
        }


        public override void SetAllowedItems()
        {
            base.SetAllowedItems();

            allowedItems[(int)ItemNames.POPVAN] = true;
            allowedItems[(int)ItemNames.REVIVETOWER] = false;
            allowedItems[(int)ItemNames.SCARECROW] = false;
            allowedItems[(int)ItemNames.RADAR] = false;
            allowedItems[(int)ItemNames.PUTARD] = true;
            allowedItems[(int)ItemNames.BOMBFACTORY] = true;
            allowedItems[(int)ItemNames.WEAKHOUSE] = false;
            allowedItems[(int)ItemNames.OILSPILL] = true;
            allowedItems[(int)ItemNames.OVERSHOOTER] = true;
            allowedItems[(int)ItemNames.WALLBUILDER] = false;
            allowedItems[(int)ItemNames.ROADBLOCK] = true;
            allowedItems[(int)ItemNames.ANTITANKTRAP] = false;
            allowedItems[(int)ItemNames.BOMB] = false;
            allowedItems[(int)ItemNames.ZOMBIETANK] = false;
            allowedItems[(int)ItemNames.BLOCKADE] = false;
            allowedItems[(int)ItemNames.ZOMBIELAUNCHER] = false;
            allowedItems[(int)ItemNames.ANTITANKGUN] = false;
            allowedItems[(int)ItemNames.KEEP] = false;
            allowedItems[(int)ItemNames.BALLISTA] = false;
            allowedItems[(int)ItemNames.SODOMIZER] = false;
            allowedItems[(int)ItemNames.TURTLE] = false;
            allowedItems[17] = false;
        }
    }
}
