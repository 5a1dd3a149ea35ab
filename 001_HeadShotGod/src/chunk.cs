/*
 * Holds one flying chunk that starts at a given point, with its direction, rotation, image number
 * and scale taken from MyMath when it is built, and a glow that starts at Glow_Max.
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
    class chunk
    {
        public float Glow_Max = 120f;

        public float Rotation, Scale;

        public int Num;

        public float Glow;

        public Vector2 Position, Direction;

        public chunk(Vector2 position)
        {
            Position = position;

            // The angle comes from MyMath.Lerp over -45 to 45 degrees and is converted to radians
            // for MyMath.GetVector; the vector is then scaled by a Lerp over 0 to 10.
            Direction = MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(-45f, 45f))) * MyMath.Lerp(0f, 10f);

            // Rotation is kept in degrees here, unlike spark, which converts it to radians.
            Rotation = MyMath.Lerp(0f, 360f);

            Num = MyMath.GetRandomInteger(0, 18);

            Glow = Glow_Max;

            Scale = MyMath.Lerp(0.25f, 1f);
        }
    }
}
