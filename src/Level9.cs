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
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            worldScale = colormaskBase.Width / 1024f;
            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level9\\ground");

            LoadLevel(g);
            environmentManager.needMoreZombies = -8;

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4c");
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            base.SetAllowedItems();

            allowedItems[13] = true;  //SWORD
            allowedItems[9] = false;   //Decoy
            allowedItems[4] = true;   //Speedboost
            allowedItems[15] = false; //LightField
            allowedItems[0] = true;   //Chainsaw
            allowedItems[1] = true;   //MachineGun
            allowedItems[7] = false;  //Bomb
            allowedItems[11] = true;  //HumanSpeedBooster
            allowedItems[5] = true;   //PepperSpray
            allowedItems[14] = true;  //RadioBeacon
            allowedItems[10] = true;  //LightTurret
            allowedItems[2] = true;   //PoisonBomb
            allowedItems[8] = true;  //ChainMine
            allowedItems[12] = true; //Repulsion Field
            allowedItems[3] = false;  //Flamethrower
            allowedItems[16] = true;  //SelfDefenseCannon
            allowedItems[6] = false;  //RoadBlock
            allowedItems[19] = true;  //HazardBarrier
            allowedItems[18] = false; //PortableHazardField
            allowedItems[20] = false; //SpeedImproveKit
            allowedItems[21] = false; //BandAid
            allowedItems[17] = true; //RateOfFireBooster
        }
    }
}
