using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    /// <summary>
    /// implements the meat truck, a heavy vehicle without passenger seats
    /// </summary>
    public class MeatTruck : Vehicle
    {

        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            engineSound = environmentManager.sounds.GetCue("engine_trucks");
            // Fields set after the base call override any defaults the base assigns. Setting them
            // before would let the base overwrite them.
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.MeatTruck;
            passangerSeats = 0;
            maxSpeed = 0.7f;
            acceleration = 0.004f;
            driftToStop = 0.01f;
            turnSpeed = 0.027f;
            hitPoints = 80f;
            explosionDamage = 5;
            explosionRadiusSquared = 8*8;   
            size = 4; // Makes it much easier to run over meat for the player.
            // Must stay equal to size * size: 4 * 4 = 16.
            sizeSquared = 16;
            // Not a perfect square; the range is about 63.2 units (63.2 * 63.2 ≈ 4000).
            rangeSquared = 4000;
            model = itemSet.meatTruckModel;
            scale = 0.5f;
            weight = 35;
        }

    }


}
