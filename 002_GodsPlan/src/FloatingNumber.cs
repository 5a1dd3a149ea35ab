/*
 * Stores a number and its horizontal position, with a fade counter starting at Fade_Max and life
 * at 120.
 */
using Microsoft.Xna.Framework;

namespace Gods_Plan
{
    class FloatingNumber
    {
        public int Value, Life = 120;
        public float Fade;
        public float X;

        public float Fade_Max = 60;

        public FloatingNumber(int n, float x)
        {
            Value = n;
            X = x;
            Fade = Fade_Max;
        }
    }
}
