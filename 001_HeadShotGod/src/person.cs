/*
 * Creates one person at an x position taken from MyMath.Lerp over 128 to 1152, with a speed whose
 * sign points toward x = 640 and a maximum distance between 200 and 1000.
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
    class person
    {
        public int Num;

        public float Speed, Distance_Max, Distance, XPosition;

        public person(int num)
        {
            Num = num;

            XPosition = MyMath.Lerp(128f, 1152f);

            // Example: at x = 300 the base speed is 0.25, and a multiplier of 20 gives 5; at x =
            // 900 it would give -5.
            if (XPosition < 640f)
                Speed = 0.25f;
            else
                Speed = -0.25f;

            Speed *= MyMath.Lerp(1f, 20f);

            Distance_Max = MyMath.Lerp(200f, 1000f);
        }
    }
}
