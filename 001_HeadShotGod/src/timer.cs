using Microsoft.Xna.Framework;

namespace Head_Shot_God
{
    /// <summary>
    /// The timer class used to display how long players have been playing the game.
    /// </summary>
    class timer
    {
        public float Time;
        public float Time_Max;
        public float Target_Y;
        public Vector2 Position;

        public timer(float x, float target_y, float time_max)
        {
            // The timer starts at Y 720 and stores Target_Y separately, so its position does not
            // start at the target.
            Position = new Vector2(x, 720);
            Target_Y = target_y;
            Time_Max = time_max;
            Time = Time_Max;
        }
    }
}
