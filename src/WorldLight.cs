/*
 * Holds a directional light's direction with diffuse, ambient and specular settings. The
 * constructor leaves specular off, with zero color and zero power.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace Evacuation
{
    public struct WorldLight
    {
        public Vector3 direction;
        public Vector3 color;
        public Vector3 ambientColor;
        public Vector3 specularColor;
        public int specularPower;

        public WorldLight(Vector3 d, Vector3 c, Vector3 a)
        {
            direction = d;
            color = c;
            ambientColor = a;
            specularColor = new Vector3(0.0f, 0.0f, 0.0f);
            specularPower = 0;
        }
    }
}
