/*
 * A heavy, slow vehicle with two passenger seats and high hit points. It reuses the bulldozer type
 * and model and draws them tipped upright by a fixed pitch.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace Evacuation
{
    public class Tank : Vehicle
    {

        /// <summary>
        /// Create a tank with increased range of motion
        /// </summary>
        /// <param name="itemSet"></param>
        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {

            base.Initialize(itemSet, environmentManager);
            // The type is reported as BullDozer, so any code that branches on VehicleType treats
            // this vehicle as one.
            type = VehicleType.BullDozer;
            passangerSeats = 2;
            maxSpeed = 0.4f;
            // Acceleration is tied to the wall-collision deceleration constant, so changing that
            // constant also changes how fast the tank speeds up.
            acceleration = WALLCOLLISION_DECELERATION;
            driftToStop = 0.005f;
            turnSpeed = 0.02f;
            hitPoints = 800;
            explosionDamage = 5;
            explosionRadiusSquared = 8 * 8;
            size = 5;
            sizeSquared = 5 * 5;
            model = itemSet.bulldozerModel;
            scale = 0.5f;
            weight = 90;
        }

        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {

            foreach (ModelMesh mesh in model.Meshes)
            {
                // Pitch is fixed at 90 degrees (PI/2 radians), while yaw and roll come from
                // rotation. In XNA's row-vector order, the mesh is rotated first, then scaled,
                // then moved to position.
                Matrix worldMatrix =
                    Matrix.CreateFromYawPitchRoll(rotation.Y, 90 * (float)Math.PI / 180, rotation.Z) *
                    Matrix.CreateScale(scale) *
                    Matrix.CreateTranslation(position);

                foreach (Effect effect in mesh.Effects)
                {
                    // Only BasicEffect instances get lighting and matrices; any other effect type
                    // draws with whatever settings it already had.
                    if (effect is BasicEffect)
                    {
                        BasicEffect e = (BasicEffect)effect;
                        e.EnableDefaultLighting();
                        e.PreferPerPixelLighting = true;
                       
                        e.World = worldMatrix;
                        e.Projection = cameraProjectionMatrix;
                        e.View = cameraViewMatrix;

                    }
                }
                mesh.Draw();
            }
        }

    }
}
