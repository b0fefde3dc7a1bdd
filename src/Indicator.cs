using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evacuation
{
    /// <summary>
    /// The ring on the ground and the icon in the air over a residence, police station, zombie lab,
    /// evacuation zone or item spawn point.
    /// </summary>
    public class Indicator
    {
        /// <summary>
        /// Same scale as the PCs' indicators, which come from the same set of models.
        /// </summary>
        private const float SCALE = 0.04f;

        public enum IndicatorType { Building, PoliceStation, ZombieLab, EvacZone, ItemSpawn }

        public IndicatorType type;
        public Vector3 position = Vector3.Zero;
        /// <summary>
        /// Any value other than 2 draws the mode 1 models.
        /// </summary>
        public int mode = 1; //1 = calm (evacuation zone not held), 2 = danger (evacuation zone held)
        private Model mode1PlayImage = null; //ring on the ground in mode 1
        /// <summary>
        /// The only public model field, so the icon can be swapped from outside, as the item spawn
        /// case below relies on.
        /// </summary>
        public Model mode1PauseImage = null; //icon in the air in mode 1
        private Model mode2PlayImage = null; //ring on the ground in mode 2
        private Model mode2PauseImage = null; //icon in the air in mode 2

        /// <summary>
        /// Creates an indicator and takes the models of its type from the inventory.
        /// </summary>
        /// <param name="type">What the indicator marks</param>
        /// <param name="itemSet">Inventory holding the indicator models</param>
        /// <param name="position">Position on the ground</param>
        public Indicator(IndicatorType type, Inventory itemSet, Vector3 position)
        {
            this.type = type;
            this.position = position;

            // A type outside these cases leaves all four models null.
            switch (type)
            {
                case IndicatorType.Building:
                    mode1PlayImage = itemSet.residenceOK_play;
                    mode1PauseImage = itemSet.residenceOK_pause;
                    mode2PlayImage = itemSet.residenceDanger_play;
                    mode2PauseImage = itemSet.residenceDanger_pause;
                    break;
                // Police station and zombie lab use the same models in both modes, so changing
                // mode shows no difference for them.
                case IndicatorType.PoliceStation:
                    mode1PlayImage = itemSet.policeStation_play;
                    mode1PauseImage = itemSet.policeStation_pause;
                    mode2PlayImage = itemSet.policeStation_play;
                    mode2PauseImage = itemSet.policeStation_pause;
                    break;
                case IndicatorType.ZombieLab:
                    mode1PlayImage = itemSet.zombieLab_play;
                    mode1PauseImage = itemSet.zombieLab_pause;
                    mode2PlayImage = itemSet.zombieLab_play;
                    mode2PauseImage = itemSet.zombieLab_pause;
                    break;
                case IndicatorType.EvacZone:
                    mode1PlayImage = itemSet.evacDead_play;
                    mode1PauseImage = itemSet.evacDead_pause;
                    mode2PlayImage = itemSet.evacActive_play;
                    mode2PauseImage = itemSet.evacActive_pause;
                    break;
                case IndicatorType.ItemSpawn:
                    mode1PlayImage = itemSet.item_ring;
                    mode1PauseImage = itemSet.item_ring; //set to the crate's icon while an item waits here
                    mode2PlayImage = itemSet.item_ring;
                    mode2PauseImage = itemSet.item_ring;
                    break;
            }
        }

        /// <summary>
        /// Draws the ring of the current mode on the ground
        /// </summary>
        /// <param name="cameraProjectionMatrix"></param>
        /// <param name="cameraViewMatrix"></param>
        public void DrawOnGround(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            if (mode == 2)
            {
                DrawModel(mode2PlayImage, position.Y, cameraProjectionMatrix, cameraViewMatrix);
            }
            else
            {
                DrawModel(mode1PlayImage, position.Y, cameraProjectionMatrix, cameraViewMatrix);
            }
        }

        /// <summary>
        /// Draws the icon of the current mode in the air, at the height of the PCs' indicators
        /// </summary>
        /// <param name="cameraProjectionMatrix"></param>
        /// <param name="cameraViewMatrix"></param>
        public void DrawInAir(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            if (mode == 2)
            {
                DrawModel(mode2PauseImage, PC.INDICATOR_HEIGHT, cameraProjectionMatrix, cameraViewMatrix);
            }
            else
            {
                DrawModel(mode1PauseImage, PC.INDICATOR_HEIGHT, cameraProjectionMatrix, cameraViewMatrix);
            }
        }

        /// <summary>
        /// Draws a model over the indicator's position at the given height, as PC.DrawIndicator does
        /// </summary>
        private void DrawModel(Model image, float height, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            // new Matrix() is all zeros, so M44 must be set to 1 explicitly.
            Matrix indicatorWorld = new Matrix();
            // A quarter turn about the X axis.
            Matrix indicatorRotation = Matrix.CreateFromYawPitchRoll(0, -MathHelper.PiOver2, 0);
            // The scale is uniform: a model 100 units wide draws 4 units wide.
            indicatorWorld.M11 = SCALE;
            indicatorWorld.M22 = SCALE;
            indicatorWorld.M33 = SCALE;
            indicatorWorld.M44 = 1;
            indicatorWorld.M41 = position.X;
            // Y comes from the height argument, not position.Y: ground draws pass position.Y, air
            // draws a fixed height.
            indicatorWorld.M42 = height;
            indicatorWorld.M43 = position.Z;

            // Rotation first, then scale and translation, so the model turns about its own origin
            // before it is moved.
            Matrix.Multiply(ref indicatorRotation, ref indicatorWorld, out indicatorWorld);

            foreach (ModelMesh mesh in image.Meshes)
            {
                // Every mesh effect must be a BasicEffect; the foreach cast throws on any other
                // effect type.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    // World, view and projection are written into the model's effects on every
                    // call, so each draw sets its own placement before mesh.Draw.
                    effect.World = indicatorWorld;
                    effect.Projection = cameraProjectionMatrix;
                    effect.View = cameraViewMatrix;
                }
                mesh.Draw();
            }
        }
    }
}
