/*
 * Configures one playable level. It first runs the base load, then sets level index, crowd sizes
 * and speeds, reads the level's colour-mask texture into a pixel array, and derives the world
 * scale and terrain model. Only then does it call LoadLevel, after which it sets the zombie
 * threshold, the scripted trigger table and looping music. SetAllowedItems runs the base rules
 * first and then overrides item availability for this level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level8 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);

            levelIndex = 5;

            numCivilians = 100;
            numPolice = 0;
            numMarines = 0;

            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;

            //spawn a certain number of each type of zone
            policestationPopulation = 10;
            apartmentPopulation = 10;

            rateOfNeedMoreZombiesIncrease = 100;

            // The colour mask, its pixel array, worldScale and the terrain model are all set
            // before LoadLevel(g) is called.
            colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level8");
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            // GetData copies every texel into colormask in row order, so the array length must
            // equal width times height.
            colormaskBase.GetData(colormask);

            // Example: a 2048-pixel-wide mask gives worldScale 2.0, and a 1024-pixel mask gives
            // 1.0.
            worldScale = colormaskBase.Width / 1024.0f;  // should be (colormaskBase.Width * 1/x) / 1024, where 1/x is the large scale of the map so as to shrink its size, but since we don't want to do this, we simply leave ourselves with colormaskBase.Width / 1024
            terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level8\\ground");

            LoadLevel(g);

            // This is assigned after LoadLevel, so this value is the one that stands whatever
            // LoadLevel set.
            environmentManager.needMoreZombies = 15;

            // Six entries at keys 20 to 95 in steps of 15 cycle ZombieBomb, TankZombie,
            // RavagerSwarm twice. The second round uses larger second arguments.
            triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.ZombieBomb, 500);
            triggeredEventHandler[35] = new TriggeredEventInfo(TriggerType.TankZombie, 40);
            triggeredEventHandler[50] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 15);
            triggeredEventHandler[65] = new TriggeredEventInfo(TriggerType.ZombieBomb, 1000);
            triggeredEventHandler[80] = new TriggeredEventInfo(TriggerType.TankZombie, 300);
            triggeredEventHandler[95] = new TriggeredEventInfo(TriggerType.RavagerSwarm, 40);

            music = LevelContent.Load<Song>("Audio\\Music\\pwnordie TandJ1");
            // This only makes the song loop once it is played. Nothing here starts playback.
            MediaPlayer.IsRepeating = true;
        }
        public override void SetAllowedItems()
        {
            // Base rules run first. The assignments below override them, and any item type not
            // listed keeps the base value.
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
            allowedItems[(int)Item.invType.Reinforcements] = false;
            allowedItems[(int)Item.invType.RoadBlock] = false;
            allowedItems[(int)Item.invType.Shockwave] = false;
            allowedItems[(int)Item.invType.SpeedBoost] = false;
            allowedItems[(int)Item.invType.Stealth] = false;
            allowedItems[(int)Item.invType.SuperShockwave] = false;
            allowedItems[(int)Item.invType.TheCure] = true;
            allowedItems[(int)Item.invType.ZombieOff] = true;
            allowedItems[(int)Item.invType.RepulsionField] = true;
            allowedItems[(int)Item.invType.ItemTeleporter] = true;
            allowedItems[(int)Item.invType.HumanSpeedBooster] = false;
            allowedItems[(int)Item.invType.RateOfFireBooster] = true;
            allowedItems[(int)Item.invType.SelfDefenseCannon] = false;
        }
    }
}
