using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace Evacuation
{
    public class Level11 : GameState
    {

        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);
            levelIndex = 11;
            numCivilians = 600;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 100;
            rateOfNeedMoreZombiesIncrease = 450;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level11");
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);
            worldScale = colormaskBase.Width / 1024.0f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level1\\ground_old");
            LoadLevel(g);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie TandJ1");
            MediaPlayer.IsRepeating = true;
        }
        public override void SetAllowedItems()
        {
            base.SetAllowedItems();
            allowedItems[(int)Inventory.MilitaryItems.Vigilante] = true;
            allowedItems[(int)Inventory.MilitaryItems.Ambulance] = true;
            allowedItems[(int)Inventory.MilitaryItems.LightingStrikeReady] = true;
            allowedItems[(int)Inventory.MilitaryItems.ZombieBomb] = false;
            allowedItems[(int)Inventory.MilitaryItems.LightSwitch] = true;
            allowedItems[(int)Inventory.MilitaryItems.WallSwitch] = true;
            allowedItems[(int)Inventory.MilitaryItems.Roadblock] = true;
            allowedItems[(int)Inventory.MilitaryItems.IceCreamTruck] = true;
            allowedItems[(int)Inventory.MilitaryItems.Bullhorn] = true;
            allowedItems[(int)Inventory.MilitaryItems.StealthField] = true;
            allowedItems[(int)Inventory.MilitaryItems.PoliceCar] = true;
            allowedItems[(int)Inventory.MilitaryItems.Cure] = true;
            allowedItems[(int)Inventory.MilitaryItems.CreateNewsSwarm] = true;
            allowedItems[(int)Inventory.MilitaryItems.Carepackage] = true;
            allowedItems[(int)Inventory.MilitaryItems.Machinegunturret] = true;
            allowedItems[(int)Inventory.MilitaryItems.PoliceRadio] = true;
            allowedItems[(int)Inventory.MilitaryItems.MeatBait] = true;
            allowedItems[(int)Inventory.MilitaryItems.BusLauncher] = false;
            allowedItems[(int)Inventory.MilitaryItems.VehicleLauncher] = false;
            allowedItems[(int)Inventory.MilitaryItems.VehicleRemote] = false;
            allowedItems[(int)Inventory.MilitaryItems.Marines] = false;
            allowedItems[(int)Inventory.MilitaryItems.SignalFlare] = false;
        }
    }
}
