using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Evacuation
{
    /// <summary>
    /// Class for loading and rendering the terrain model.
    /// </summary>
    public class Terrain
    {
        /// <summary>
        /// The terrain's 3D model.
        /// </summary>
        public Model model = null;

        /// <summary>
        /// The terrain's world position.
        /// </summary>
        public Vector3 position = Vector3.Zero;

        /// <summary>
        /// The terrain's world rotation.
        /// </summary>
        public Vector3 rotation = Vector3.Zero;

        /// <summary>
        /// The terrain's world scale.
        /// </summary>
        public float scale = 1.0f;

        /// <summary>
        /// The terrain's world transformation matrix.
        /// </summary>
        public Matrix world = new Matrix();

        /// <summary>
        /// The light used to light the terrain.
        /// </summary>
        public WorldLight light;

        /// <summary>
        /// Constructor function.
        /// </summary>
        public void Constructor()
        {
            
        }

        /// <summary>
        /// Initializing function.
        /// </summary>
        /// <param name="inputScale">The terrain's world scale.</param>
        public void Initialize(float inputScale)
        {
            // Inputing the scale variable.
            scale = inputScale;
            // Creating the world matrix for the terrain.
            world = Matrix.CreateFromYawPitchRoll(rotation.Y, -MathHelper.PiOver2, rotation.Z) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);
        }

        /// <summary>
        /// Initializing function.
        /// </summary>
        /// <param name="inputPosition">The terrain's world position.</param>
        /// <param name="inputRotation">The terrain's world rotation.</param>
        /// <param name="inputScale">The terrain's world scale.</param>
        public void Initialize(Vector3 inputPosition, Vector3 inputRotation, float inputScale)
        {
            // Inputing the position, rotation, and scale variables.
            position = inputPosition;
            // This overload only stores values and does not rebuild the world matrix, which
            // Initialize(float) alone builds. Call that overload afterwards for a new position or
            // rotation to show in Draw. Only rotation.Y and rotation.Z are used there; pitch is
            // always fixed at -PiOver2.
            rotation = inputRotation;
            // Initialize(float) overwrites this scale with its own argument when it rebuilds the
            // world matrix.
            scale = inputScale;
        }

        /// <summary>
        /// Deconstructor function.
        /// </summary>
        public void Deconstructor()
        {

        }

        /// <summary>
        /// Function for setting the light variable.
        /// </summary>
        /// <param name="l">The light.</param>
        public void SetLighting(WorldLight l)
        {
            // Inputing the light.
            light = l;
        }

        /// <summary>
        /// Rendering function.
        /// </summary>
        /// <param name="cameraProjectionMatrix">The camera's projection matrix.</param>
        /// <param name="cameraViewMatrix">The camera's view matrix.</param>
        public void Draw(Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            // Going through each mesh in the model's meshes list.
            foreach (ModelMesh m in model.Meshes)
            {
                // Going through each effect in the mesh's effects list.
                foreach (BasicEffect e in m.Effects)
                {
                    // Editing the effect's lighting values.
                    e.LightingEnabled = true;
                    // The light's values are copied into every effect on each draw, so changes to
                    // the light show on the next frame. SetLighting must be called before the
                    // first Draw.
                    e.DirectionalLight0.Direction = light.direction;
                    e.DirectionalLight0.DiffuseColor = light.color;
                    e.DirectionalLight0.Enabled = true;
                    e.AmbientLightColor = light.ambientColor;
                    e.SpecularColor = light.specularColor;
                    // The cast gives the float the effect's SpecularPower property takes.
                    e.SpecularPower = (float)light.specularPower;
                    // Inputing the world matrix.
                    e.World = world;
                    // Inputing the projection matrix.
                    e.Projection = cameraProjectionMatrix;
                    // Inputing the view matrix.
                    e.View = cameraViewMatrix;
                }
                // Rendering the meshe.
                m.Draw();
            }
        }
    }
}
