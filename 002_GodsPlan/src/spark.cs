/*
 * Holds one spark: its position, a direction vector at an angle from MyMath.Lerp(-45, 45) degrees
 * scaled by MyMath.Lerp(0, 10), and a rotation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Gods_Plan
{
    class spark
    {
        public Vector2 Position,Direction;
        public float Rotation;
        public spark(Vector2 position)
        {
            Position = position;
            Direction = MyMath.GetVector(MathHelper.ToRadians(MyMath.Lerp(-45, 45)))*MyMath.Lerp(0, 10);
            Rotation = MathHelper.ToRadians(MyMath.Lerp(0, 360));
        }
    }
}
