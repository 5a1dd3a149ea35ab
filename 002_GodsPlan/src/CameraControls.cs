/*
 * Holds zoom timing, button flags, move speeds and durations as public fields with defaults; it
 * has no methods, so every update to these values happens elsewhere.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Gods_Plan
{
    class CameraControls
    {
        public float Zoom_Timer;

        public bool A_Pressed;
        public bool B_Pressed;

        public int Duration_Max = 50;
        public int Speed_Dpad = 5, Speed_LS = 10;
        public float Zoom_Timer_Max = 20;

        public bool Is_Zoomed;

        public int Move_Speed;
        public int Image;
        public int Move_Duration;
        public int Move_Amount;

        public float Scale, Width;
    }
}
