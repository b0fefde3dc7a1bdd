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
            colormask = new Color[(colormaskBase.Width * colormaskBase.Height)];
            colormaskBase.GetData(colormask);
            worldScale = colormaskBase.Width / 1024f;

            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level7\\ground");
            light.color = new Vector3(.75f, .75f, .70f);

            LoadLevel(g);

            environmentManager.needMoreZombies = -6;

            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 15);
            triggeredEventHandler[40] = new TriggeredEventInfo(TriggerType.TankZombie, 200);
            triggeredEventHandler[60] = new TriggeredEventInfo(TriggerType.ApplyPressure, 5);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie B");
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            base.SetAllowedItems();
            allowedItems[(int)ObjectType.FoodType] = true;
            allowedItems[(int)ObjectType.TreeType] = false;
            allowedItems[(int)ObjectType.ShelterType] = true;
            allowedItems[(int)ObjectType.MedicType] = false;
            allowedItems[(int)ObjectType.BeaconType] = true;
            allowedItems[(int)ObjectType.WeaponType] = true;
            allowedItems[(int)ObjectType.PickupType] = true;
            allowedItems[(int)ObjectType.DoorType] = true;
            allowedItems[(int)ObjectType.ActorSpawnType] = true;
            allowedItems[(int)ObjectType.ApartmentType] = true;
            allowedItems[(int)ObjectType.TeleportType] = true;
            allowedItems[(int)ObjectType.RavagerType] = false;
            allowedItems[(int)ObjectType.RavagerSpawnType] = true;
            allowedItems[(int)ObjectType.PoliceStationType] = false;
            allowedItems[(int)ObjectType.PoliceStationSpawnType] = true;
            allowedItems[(int)ObjectType.FireTruckType] = true;
            allowedItems[(int)ObjectType.FireTruckSpawnType] = false;
            allowedItems[(int)ObjectType.FrigateType] = true;
            allowedItems[(int)ObjectType.MarineType] = false;
            allowedItems[(int)ObjectType.MarineSpawnType] = true;
            allowedItems[(int)ObjectType.TriggerableType] = false;
            allowedItems[(int)ObjectType.FireType] = true;
        }
    }
}
