/*
 * Runs the demo mission. After the shared base load it sets crowd sizes, speeds and building
 * populations, reads the Test03_colored mask and loads the terrain, then builds the level. It then
 * creates one vehicle of each of six types and fills three triggered-event slots. SetAllowedItems
 * names fewer item types than the numbered levels, and any type it does not name keeps the base
 * default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Evacuation
{
    /// <summary>
    /// This class runs the demo segment of the game
    /// </summary>
    public class PlayDemo : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            // The base load runs first, so the values below are the ones the demo uses.
            base.Load(levelList, player, g);
            levelIndex = 2;
            numCivilians = 300;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 20;
            rateOfNeedMoreZombiesIncrease = 450;

            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Test03_colored");
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);
            // Worked example: a 2048-pixel-wide mask gives a world scale of 2.0.
            worldScale = colormaskBase.Width / 1024.0f;

            terrain.model = LevelContent.Load<Model>("Models\\ground");
            LoadLevel(g);

            // The vehicles are created after LoadLevel, so the level exists when they are added.
            // One of each type is made: bulldozer, meat truck, ambulance, ice cream truck, police
            // car and school bus.
            environmentManager.CreateVehicle(Vehicle.VehicleType.BullDozer);
            environmentManager.CreateVehicle(Vehicle.VehicleType.MeatTruck);
            environmentManager.CreateVehicle(Vehicle.VehicleType.Ambulance);
            environmentManager.CreateVehicle(Vehicle.VehicleType.IceCreamTruck);
            environmentManager.CreateVehicle(Vehicle.VehicleType.PoliceCar);
            environmentManager.CreateVehicle(Vehicle.VehicleType.SchoolBus);

            // The slots are written out of order (15, 8, 20), but each goes to its own index, so
            // the order of these lines does not matter.
            triggeredEventHandler[15] = new TriggeredEventInfo(GameState.TriggerType.ZombieBomb, 500);
            triggeredEventHandler[8] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 50);
            triggeredEventHandler[20] = new TriggeredEventInfo(GameState.TriggerType.RavagerSwarm, 15);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie4b");
            MediaPlayer.IsRepeating = true;
        }
        public override void SetAllowedItems()
        {
            // The base defaults are applied first. RepulsionField, ItemTeleporter,
            // HumanSpeedBooster, RateOfFireBooster and SelfDefenseCannon are not named below, so
            // they keep whatever the base sets.
            base.SetAllowedItems();
            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = true;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            // Roadblocks are the one item turned off in the demo that the tenth mission allows.
            allowedItems[(int)Item.invType.RoadBlock] = false;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = true;
            allowedItems[(int)Item.invType.Stealth] = true;
            allowedItems[(int)Item.invType.SuperShockwave] = true;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = true;
        }
    }
}
