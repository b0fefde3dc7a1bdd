using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Evacuation
{
    /// <summary>
    /// A model drawn many times per frame, once for each instance transform
    /// (the runtime class of the Instanced Model sample). It draws its meshes
    /// with the BasicEffect look of Character.Draw.
    /// </summary>
    public class InstancedModel
    {
        Model model;

        /// <summary>
        /// Wraps the model read from the .xnb (see InstancedModelReader).
        /// </summary>
        public InstancedModel(Model model)
        {
            this.model = model;
        }

        /// <summary>
        /// Sets up the effects; required before drawing instances.
        /// Gives every BasicEffect of the model the default lighting, per pixel, as Character.Draw does.
        /// </summary>
        public void Initialize(GraphicsDevice graphicsDevice)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                }
            }
        }

        /// <summary>
        /// Draws the model once for each transform, used as its World matrix.
        /// </summary>
        /// <param name="instanceTransforms">World matrix of each instance (may be empty)</param>
        /// <param name="view">Camera view matrix</param>
        /// <param name="projection">Camera projection matrix</param>
        public void DrawInstances(Matrix[] instanceTransforms, Matrix view, Matrix projection)
        {
            if (instanceTransforms.Length == 0)
                return;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.View = view;
                    effect.Projection = projection;
                }
                for (int i = 0; i < instanceTransforms.Length; i++)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.World = instanceTransforms[i];
                    }
                    mesh.Draw();
                }
            }
        }
    }

    /// <summary>
    /// Reads an InstancedModel from its .xnb.
    /// Format: the .xnb's reader list names this reader as
    /// "Evacuation.InstancedModelReader, Evacuation" (assembly-qualified, so that MonoGame's
    /// Type.GetType finds it in the game assembly), followed by MonoGame's ModelReader and the
    /// readers the model itself needs; the primary object is this reader's index, and its content
    /// is one plain XNA Model written as an object (its own reader index, then the Model data).
    /// </summary>
    public class InstancedModelReader : ContentTypeReader<InstancedModel>
    {
        /// <summary>
        /// Reads the Model and wraps it in an InstancedModel.
        /// </summary>
        protected override InstancedModel Read(ContentReader input, InstancedModel existingInstance)
        {
            Model model = input.ReadObject<Model>();
            return new InstancedModel(model);
        }
    }
}
