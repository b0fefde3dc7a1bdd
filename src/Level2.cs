/*
 * Configures the level with levelIndex 4: population counts, movement speeds, a color mask read
 * pixel by pixel, the terrain model, six vehicles, a table of triggered events and looping music,
 * then sets which inventory items may be used. Load runs base.Load first and fills the level's
 * fields before calling LoadLevel, so those values are already set when LoadLevel runs.
 * SetAllowedItems likewise calls the base first and then overrides individual entries.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Evacuation
{
    public class Level2 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);
            // VictoryScreen maps levelIndex 4 to the Pladimo name and to PlayPladimo when
            // replaying, so this number ties the level to those entries.
            levelIndex = 4;
            numCivilians = 300;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;

            policestationPopulation = 15;
            apartmentPopulation = 20;

            rateOfNeedMoreZombiesIncrease = 450;
            colormaskBase = LevelContent.Load<Texture2D>(@"ColorMasks\Level2");
            // The mask is copied into a flat Color array of width times height entries, one per
            // texel, in the row order that GetData returns.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            // World scale is measured against a 1024-texel-wide mask: a 2048-wide mask gives 2.0,
            // and a 512-wide one gives 0.5.
            worldScale = colormaskBase.Width / 1024f;
            terrain.model = LevelContent.Load<Model>(@"Models\LevelTerrain\Level2\ground");
            LoadLevel(g);

            environmentManager.CreateVehicle(Vehicle.VehicleType.BullDozer);
            environmentManager.CreateVehicle(Vehicle.VehicleType.MeatTruck);
            environmentManager.CreateVehicle(Vehicle.VehicleType.Ambulance);
            environmentManager.CreateVehicle(Vehicle.VehicleType.IceCreamTruck);
            environmentManager.CreateVehicle(Vehicle.VehicleType.PoliceCar);
            environmentManager.CreateVehicle(Vehicle.VehicleType.SchoolBus);
            // Define tank trigger
            triggeredEventHandler[8] = new TriggeredEventInfo(TriggerType.TankZombie, 50);
            // Define zombie bomb
            triggeredEventHandler[15] = new TriggeredEventInfo(TriggerType.ZombieBomb, 500);
            // Define ravager trigger
            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 15);
            // Define soldier trigger
            triggeredEventHandler[30] = new TriggeredEventInfo(TriggerType.ApplyPressure, 10);
            // Define Second Zombie Bomb
            triggeredEventHandler[55] = new TriggeredEventInfo(TriggerType.ZombieBomb, 1400);
            // Define Second Ravager Trigger
            triggeredEventHandler[70] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 25);

            // The song is loaded here and repeat mode is switched on, but nothing in this method
            // starts playback. MediaPlayer.IsRepeating is a global player setting, so it also
            // applies to whatever song plays next.
            music = LevelContent.Load<Song>(@"Audio\Music\pwnordie4c");
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            // The base call runs first so that the explicit entries below override whatever it
            // set; items not listed here keep the base value.
            base.SetAllowedItems();

            allowedItems[(int)Item.invType.BagOfGuns] = true;
            allowedItems[(int)Item.invType.Barrier] = true;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            // Catalyst and RoadBlock are the only two items this level switches off.
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            allowedItems[(int)Item.invType.RoadBlock] = false;
            allowedItems[(int)Item.invType.Shockwave] = true;
            allowedItems[(int)Item.invType.SpeedBoost] = true;
            allowedItems[(int)Item.invType.Stealth] = true;
            allowedItems[(int)Item.invType.SuperShockwave] = true;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = true;
            allowedItems[(int)Item.invType.RepulsionField] = true;
            allowedItems[(int)Item.invType.ItemTeleporter] = true;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = true;
            allowedItems[(int)Item.invType.RateOfFireBooster] = true;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = true;
        }
    }
}
