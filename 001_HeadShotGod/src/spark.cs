/*
 * Holds one spark that starts at a given point, with a direction vector and a rotation set when it
 * is built.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Head_Shot_God
{
    class spark
    {
        public Vector2 Position, Direction;

        public float Rotation;

        public spark(Vector2 position)
        {
            Position = position;

            // Direction is built the same way as in chunk: an angle from -45 to 45 degrees becomes
            // a vector, which is then scaled by a Lerp over 0 to 10.
            Direction = MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(-45f, 45f))) * MyMath.Lerp(0f, 10f);

            // Rotation is stored in radians.
            Rotation = MathHelper.ToRadians(MyMath.Lerp(0f, 360f));
        }
    }
}
