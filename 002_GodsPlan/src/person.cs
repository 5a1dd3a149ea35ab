/*
 * Holds one person: a number, a horizontal position from MyMath.Lerp(128, 1152), and a randomly
 * signed speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Gods_Plan
{
    class person
    {
        public int Num;
        public float X;
        public float Speed;
        public person(int num)
        {
            Num = num;
            X = MyMath.Lerp(128, 1152);
            if (MyMath.GetRandomInteger(0, 1) == 0)
                Speed = 0.25f;
            else
                Speed = -0.25f;
            // Scales the ±0.25 base speed by MyMath.Lerp(1, 20).
            Speed *= MyMath.Lerp(1, 20);
        }
    }
}
