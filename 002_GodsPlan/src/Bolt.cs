/*
 * Holds one bolt: its horizontal position, a randomly chosen horizontal flip, a random Num, and a
 * Life counter that starts full.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Gods_Plan
{
    class Bolt
    {
        public float X, Life;
        public SpriteEffects Flip;
        public float Life_Max = 20f;
        public int Num = MyMath.GetRandomInteger(0, 9);
        public Bolt(float x)
        {
            X = x;
            if (MyMath.GetRandomInteger(0, 1) == 0)
                Flip = SpriteEffects.None;
            else
                Flip = SpriteEffects.FlipHorizontally;
            // Life_Max (20) is already set here, because field initializers run before the
            // constructor body.
            Life = Life_Max;
        }
    }
}
