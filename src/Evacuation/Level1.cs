using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class Level1 : GameState
    {
        public override void Load(LevelsManager levelList, Game1.SaveGameData player, Game1 g)
        {
            base.Load(levelList, player, g);

            levelIndex = (int)GameCollection.levelIDs.Level1;
            numCivilians = 500;
            numPolice = 3;
            numMarines = 0;
            zombieSpeed = 0.09f;
            civilianSpeed = 0.07f;
            speedVariation = 0.02f;
            policestationPopulation = 15;
            apartmentPopulation = 100;
            rateOfNeedMoreZombiesIncrease = 450;   //Speed throttle in frames

            colormaskBase = LevelContent.Load<Texture2D>(@"ColorMasks\Level1");
            colormask = new Color[colormaskBase.Width * colormaskBase.Height];
            colormaskBase.GetData<Color>(colormask);

            worldScale = (float)colormaskBase.Width / 1024f;


            terrain.model = LevelContent.Load<Model>(@"Models\LevelTerrain\Level1\ground");

            LoadLevel(g);

            music = LevelContent.Load<Song>(@"Audio\Music\pwnordie B");
            MediaPlayer.IsRepeating = true;
        }

        public override void SetAllowedItems()
        {
            base.SetAllowedItems();
            allowedItems[(int)GameCollection.types.Fixed_Escort] = false;
            allowedItems[(int)GameCollection.types.PS_HeavyWeapon_Escort] = false;
            allowedItems[(int)GameCollection.types.Neighborhood_Disguise] = true;
            allowedItems[(int)GameCollection.types.Fixed_Station] = false;
            allowedItems[(int)GameCollection.types.Car] = true;
            allowedItems[(int)GameCollection.types.Escort] = true;
            allowedItems[(int)GameCollection.types.PS_HeavyWeapon_Station] = false;
            allowedItems[(int)GameCollection.types.Fixed_Turret] = false;
            allowedItems[(int)GameCollection.types.Neighborhood_Spray] = true;
            allowedItems[(int)GameCollection.types.PS_Escort_Disguise] = false;
            allowedItems[(int)GameCollection.types.Item] = true;
            allowedItems[(int)GameCollection.types.Militia] = true;
            allowedItems[(int)GameCollection.types.Mobile_Detrratant] = false;
            allowedItems[(int)GameCollection.types.PS_Sirens_Paint] = false;
            allowedItems[(int)GameCollection.types.Neighborhood_Call] = false;
            allowedItems[(int)GameCollection.types.PS_Escort_Heavy] = false;
            allowedItems[(int)GameCollection.types.SquadCar] = true;
            allowedItems[(int)GameCollection.types.Historical_Marker] = false;
            allowedItems[(int)GameCollection.types.Fixed_RiotControl] = false;
            allowedItems[(int)GameCollection.types.Base_Escort] = false;
            allowedItems[(int)GameCollection.types.Shortcut] = false;
            allowedItems[(int)GameCollection.types.Nuclear_Decon] = false;
        }
    }
}
