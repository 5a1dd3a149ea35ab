/*
 * Starts an item at y 720 with a target height and a countdown at Time_Max, 60.
 */
using Microsoft.Xna.Framework;

namespace Gods_Plan
{
    class timer
    {
        public float Time;
        public float Time_Max = 60;

        public float Target_Y;
        public Vector2 Position;

        public timer(float x, float target_y)
        {
            Position = new Vector2(x, 720);
            Target_Y = target_y;

            Time = Time_Max;
        }
    }
}
