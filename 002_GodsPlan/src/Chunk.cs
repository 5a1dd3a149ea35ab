/*
 * Creates a randomized piece whose glow counter starts full.
 */
using Microsoft.Xna.Framework;

namespace Gods_Plan
{
    class chunk
    {
        public Vector2 Position, Direction;
        public float Rotation;
        public int Num;
        public float Scale;
        public float Glow_Max = 120;

        public float Glow;

        public chunk(Vector2 position)
        {
            Position = position;
            // Heading is GetVector(0), i.e. (0,-1), turned up to 45 degrees either way and scaled
            // by a random length from 0 to 10.
            Direction = (MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(-45, 45)))) * (MyMath.Lerp(0, 10));
            Rotation = MyMath.Lerp(0, 360);
            Num = MyMath.GetRandomInteger(0, 18);
            Glow = Glow_Max;
            Scale = MyMath.Lerp(0.25f, 1);
        }
    }
}
