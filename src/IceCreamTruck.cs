/*
 * A player-drivable vehicle with no passenger seats. It sets its own stats after the shared
 * Vehicle setup and plays a looping jingle cue while the player is inside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public class IceCreamTruck : Vehicle
    {

        /// <summary>
        /// Creates a truck just like a bus, but you won't be able to pick up any passengers at all
        /// </summary>
        /// <param name="itemSet"></param>
        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            engineSound = environmentManager.sounds.GetCue("engine_trucks");
            // The stat assignments below run after base.Initialize, so they replace whatever the
            // base set.
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.IceCreamTruck;
            // Zero seats means the truck can carry no passengers.
            passangerSeats = 0;
            maxSpeed = 0.8f;
            acceleration = 0.005f;
            driftToStop = 0.01f;
            turnSpeed = 0.05f;
            hitPoints = 80;
            explosionDamage = 5;
            explosionRadiusSquared = 8 * 8;
            size = 4;
            sizeSquared = 4 * 4;
            model = itemSet.iceCreamTruckModel;
            scale = 0.5f;
            weight = 35;
            activeSound = environmentManager.sounds.GetCue("icecreamtruck");
        }

        public override void PCEnter()
        {
            base.PCEnter();

            // A cue that was never paused starts from the beginning; one paused by PCExit
            // continues where it stopped.
            if (!activeSound.IsPaused)
            {
                activeSound.Play();
            }
            else
            {
                activeSound.Resume();
            }
        }

        public override void PCExit(EnvironmentManager environmentManager)
        {
            base.PCExit(environmentManager);

            // Pausing instead of stopping lets the next PCEnter resume the cue. The level's
            // MediaPlayer song then resumes.
            activeSound.Pause();
            MediaPlayer.Resume();
        }

    }
}
