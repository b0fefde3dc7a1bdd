using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level13 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 game)
        {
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
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            worldScale = colormaskBase.Width / 1024.0f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level13\\ground");

            LoadLevel(game);   //MAIN LOAD LOCATION

            triggeredEventHandler[40] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 5);
            
            triggeredEventHandler[10] = new TriggeredEventInfo(TriggerType.TankZombie, 50);
            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.TankZombie, 50);

            
            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            base.SetAllowedItems();

            allowedItems[13] = true; // LOCATION OF FUEL ITEM IN THE ALLOWEDITEMS LIST
            allowedItems[9] = false;
            allowedItems[4] = true;
            allowedItems[15] = false;
            allowedItems[0] = true;
            allowedItems[1] = true;
            allowedItems[7] = true;
            allowedItems[11] = true;
            allowedItems[5] = true;
            allowedItems[14] = true;
            allowedItems[10] = true;
            allowedItems[2] = true;
            allowedItems[8] = false;
            allowedItems[12] = true;
            allowedItems[3] = false;
            allowedItems[16] = true;
            allowedItems[6] = true;
            allowedItems[19] = false;
            allowedItems[18] = false;
            allowedItems[20] = false;
            allowedItems[21] = false;
            allowedItems[17] = false;
        }
    }
}
