/*
 * Sets up the third level. Load runs the base setup, then fills in this level's population,
 * speeds, building occupancy and escalation rate. It reads the color mask texture into a pixel
 * array, derives the world scale from its width, loads the terrain, builds the level, schedules
 * triggered events and loads the music. SetAllowedItems starts from the base item list and then
 * switches individual inventory item types on or off for this level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Evacuation
{
	public class Level3 : GameState
	{
		public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
		{
			// Everything below is assigned after base.Load returns, so these values replace
			// anything the base sets for the same fields.
			base.Load(levelList, player, g);

			levelIndex = 3;
			numCivilians = 100;
			numPolice = 5;
			numMarines = 0;
			zombieSpeed = 0.09f;
			civilianSpeed = 0.07f;
			// The spread applied around each character's base speed. For example, a Vigilante's
			// speed here is 0.07 plus a random factor from -1.00 to 0.99 times 0.02, which gives a
			// speed from 0.05 to 0.0898.
			speedVariation = 0.02f;
			policestationPopulation = 15;
			apartmentPopulation = 30;
			rateOfNeedMoreZombiesIncrease = 420;

			colormaskBase = LevelContent.Load<Texture2D>("ColorMasks\\Level3");
			// The array is sized width times height so that GetData can copy every pixel of the
			// mask into it.
			colormask = new Color[colormaskBase.Width * colormaskBase.Height];
			colormaskBase.GetData<Color>(colormask);

			// The scale is measured against a 1024-pixel-wide mask. A 2048-pixel mask would give
			// 2.0.
			worldScale = colormaskBase.Width / 1024.0f;

			terrain.model = LevelContent.Load<Model>("Models\\LevelTerrain\\Level3\\ground");
			LoadLevel(g);

			// Each entry pairs a trigger type with its detail value, stored in the handler at
			// indices 20 and 30.
			triggeredEventHandler[20] = new TriggeredEventInfo(TriggerType.TankZombie, 20);
			triggeredEventHandler[30] = new TriggeredEventInfo(TriggerType.ApplyPressure, 10);

			music = LevelContent.Load<Song>("Audio\\Music\\pwnordie TandJ1");
			// Only repeat is set here. The loaded song is not started in this method.
			MediaPlayer.IsRepeating = true;
		}
		public override void SetAllowedItems()
		{
			// The base list is filled first, so any item type not named below keeps the value the
			// base gave it.
			base.SetAllowedItems();
			allowedItems[(int)Item.invType.BagOfGuns] = false;
			allowedItems[(int)Item.invType.Barrier] = false;
			allowedItems[(int)Item.invType.Shockwave] = true;
			allowedItems[(int)Item.invType.Catalyst] = false;
			allowedItems[(int)Item.invType.ZombieOff] = true;
			allowedItems[(int)Item.invType.ItemPickup] = true;
			allowedItems[(int)Item.invType.LightTurret] = true;
			allowedItems[(int)Item.invType.SpeedBoost] = true;
			allowedItems[(int)Item.invType.PoliceCaller] = true;
			allowedItems[(int)Item.invType.Reinforcements] = false;
			allowedItems[(int)Item.invType.RoadBlock] = false;
			allowedItems[(int)Item.invType.Bullhorn] = true;
			allowedItems[(int)Item.invType.PileOfMeat] = true;
			allowedItems[(int)Item.invType.Stealth] = false;
			allowedItems[(int)Item.invType.SuperShockwave] = false;
			allowedItems[(int)Item.invType.TheCure] = false;
			allowedItems[(int)Item.invType.Empty] = true;
			allowedItems[(int)Item.invType.RepulsionField] = false;
			allowedItems[(int)Item.invType.ItemTeleporter] = false;
			allowedItems[(int)Item.invType.HumanSpeedBooster] = true;
			allowedItems[(int)Item.invType.RateOfFireBooster] = false;
			allowedItems[(int)Item.invType.SelfDefenseCannon] = true;
		}
	}
}
