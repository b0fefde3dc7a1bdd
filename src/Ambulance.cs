using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Evacuation
{
    // The ambulance is a quick vehicle with a few
    // passanger seats, between the police car and the bus.
    public class Ambulance : Vehicle
    {

        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            // The engine sound cue is assigned before base.Initialize runs. Every stat below is
            // set after it, so these values replace anything the base sets.
            engineSound = environmentManager.sounds.GetCue("engine_cars");
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.Ambulance;
            passangerSeats = 8;
            maxSpeed = 1.0f;
            acceleration = 0.008f;
            driftToStop = 0.012f;
            turnSpeed = 0.05f;
            hitPoints = 100f;
            explosionDamage = 5;
            explosionRadiusSquared = 7*7;
            size = 4;
            // sizeSquared must stay equal to size * size (4 * 4 = 16), because collision checks
            // compare squared distances against it.
            sizeSquared = 16;
            rangeSquared = 80*80;
            model = itemSet.ambulanceModel;
            scale = 0.3f;
            weight = 25;
        }

    }
}
