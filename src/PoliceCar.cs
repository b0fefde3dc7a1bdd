/*
 * Configures the police car, a fast, light vehicle with four passenger seats, by overriding the
 * shared vehicle settings after the base initialisation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    // The police car is a fast vehicle but has
    // few passanger seats and not much weight capacity.
    public class PoliceCar : Vehicle
    {

        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            // The engine cue is taken before base.Initialize. Every field set after that call
            // overwrites what the base left in it.
            engineSound = environmentManager.sounds.GetCue("engine_cars");
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.PoliceCar;
            passangerSeats = 4;
            maxSpeed = 1.2f;
            acceleration = 0.01f;
            driftToStop = 0.015f;
            turnSpeed = 0.06f;
            hitPoints = 120f;
            explosionDamage = 5;
            explosionRadiusSquared = 7*7;   
            size = 3;
            sizeSquared = 9;
            // Range is kept squared, so 80*80 = 6400 means a reach of 80. The explosion radius of
            // 7 and the size of 3 are squared in the same way, as 49 and 9.
            rangeSquared = 80*80;
            model = itemSet.policeCarModel;
            scale = 0.18f;
            weight = 15;
        }

    }
}
