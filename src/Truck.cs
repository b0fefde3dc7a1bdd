/*
 * A heavy, seatless vehicle that reuses the inventory's bulldozer model. Initialize runs the base
 * setup and then overrides speed, handling, durability, explosion and size values. Draw renders
 * every mesh with lit BasicEffect settings and the camera matrices passed in.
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
    public class Truck : Vehicle
    {
        public override void Initialize(Inventory itemSet, EnvironmentManager environmentManager)
        {
            base.Initialize(itemSet, environmentManager);
            type = VehicleType.Truck;
            passangerSeats = 0;
            maxSpeed = 0.4f;
            acceleration = WALLCOLLISION_DECELERATION;
            driftToStop = 0.005f;
            turnSpeed = 0.02f;
            hitPoints = 800;
            explosionDamage = 5;
            explosionRadiusSquared = 64;
            size = 5;
            // This must stay equal to size squared (5 * 5).
            sizeSquared = 25;
            model = itemSet.bulldozerModel;
            scale = 0.5f;
            weight = 90;
        }

        public override void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The matrix applies yaw and roll with a fixed pitch of -π/2, then the scale, then
                // the translation to position. It is identical for every mesh but rebuilt for each
                // one.
                Matrix worldMatrix = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);
                foreach (Effect effect in mesh.Effects)
                {
                    // Effects that are not BasicEffect keep whatever parameters they already had
                    // before mesh.Draw.
                    if (effect is BasicEffect)
                    {
                        BasicEffect beffect = (BasicEffect)effect;
                        beffect.EnableDefaultLighting();
                        beffect.PreferPerPixelLighting = true;
                        beffect.World = worldMatrix;
                        beffect.Projection = cameraProjectionMatrix;
                        beffect.View = cameraViewMatrix;
                    }
                }
                mesh.Draw();
            }
        }

    }
}
