/*
 * Sets up one level: unit counts and speeds, the color mask that defines the map, scripted trigger
 * events, level music, and which inventory items may be used. Load fills the level fields, reads
 * the mask, calls LoadLevel, and then sets up triggers and music.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level6 : GameState
    {

        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);
            // The index is 12 even though the class is Level6; it is a separate value from the
            // class name.
            levelIndex = 12;

            numCivilians = 100;
            // C# has no octal literals, so 03 and 00 are simply 3 and 0.
            numPolice = 03;
            numMarines = 00;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 10;
            rateOfNeedMoreZombiesIncrease = 250;
            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level6");
            // The mask is copied into a flat array of Width * Height pixels, one Color per texel
            // in row order. That is the array the color lookups read.
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData(colormask);
            // The scale is relative to a 1024-pixel-wide mask. For example, a 2048-wide mask gives
            // 2.0 and a 512-wide mask gives 0.5.
            worldScale = (float)colormaskBase.Width / 1024f;
            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level6\\ground");

            // The population, speed, mask and terrain fields above are all assigned before this
            // call, and the trigger table below is filled after it.
            LoadLevel(g);


            //Tank Attack
            triggeredEventHandler[1] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 100);

            //Ravager Swarm
            triggeredEventHandler[2] = new TriggeredEventInfo(GameState.TriggerType.RavagerSwarm, 20);

            //Zombie bomb drop
            triggeredEventHandler[3] = new TriggeredEventInfo(GameState.TriggerType.ZombieBomb, 250);

            //Tank Attack
            triggeredEventHandler[4] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 40);

            //Tank Attack
            triggeredEventHandler[10] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 70);

            //Ravager Swarm
            triggeredEventHandler[15] = new TriggeredEventInfo(GameState.TriggerType.RavagerSwarm, 15);

            //Tank Attack
            triggeredEventHandler[20] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 60);

            //Ravager Swarm
            triggeredEventHandler[25] = new TriggeredEventInfo(GameState.TriggerType.RavagerSwarm, 15);

            //Zombie Bomb Drop
            triggeredEventHandler[30] = new TriggeredEventInfo(GameState.TriggerType.ZombieBomb, 1500);

            //Tank Attack
            triggeredEventHandler[35] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 300);

            //Ravager Swarm
            triggeredEventHandler[50] = new TriggeredEventInfo(GameState.TriggerType.RavagerSwarm, 30);

            //Tank Attack
            triggeredEventHandler[70] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 500);

            //Zombies are coming
            triggeredEventHandler[80] = new TriggeredEventInfo(GameState.TriggerType.ApplyPressure, 10);

            //Tank Attack
            triggeredEventHandler[90] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 500);

            //Tank Attack
            triggeredEventHandler[95] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 500);

            //Tank Attack
            triggeredEventHandler[99] = new TriggeredEventInfo(GameState.TriggerType.TankZombie, 500);


            //level music
            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie B");
            // The song loops instead of stopping when it ends.
            MediaPlayer.IsRepeating = true;
        }

        /// <summary>
        /// The base sets the defaults first, then each listed entry is overwritten. Any item type
        /// not listed keeps the base value.
        /// </summary>
        public override void SetAllowedItems()
        {
            base.SetAllowedItems();

            allowedItems[(int)Item.invType.BagOfGuns] = true;
            // Barrier, Catalyst, RoadBlock and the plain Shockwave are the only items disabled
            // here; SuperShockwave stays allowed.
            allowedItems[(int)Item.invType.Barrier] = false;
            allowedItems[(int)Item.invType.Bullhorn] = true;
            allowedItems[(int)Item.invType.Catalyst] = false;
            allowedItems[(int)Item.invType.Empty] = true;
            allowedItems[(int)Item.invType.ItemPickup] = true;
            allowedItems[(int)Item.invType.LightTurret] = true;
            allowedItems[(int)Item.invType.PileOfMeat] = true;
            allowedItems[(int)Item.invType.PoliceCaller] = true;
            allowedItems[(int)Item.invType.Reinforcements] = true;
            allowedItems[(int)Item.invType.RoadBlock] = false;
            allowedItems[(int)Item.invType.Shockwave] = false;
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
