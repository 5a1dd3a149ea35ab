/*
 * Holds highscore flags, a pending keyboard async result and fixed ten-slot arrays for display
 * text, scales and two score tables.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Gods_Plan
{
    class highscore
    {
        public bool Active, New, Entered, Sniper;
        public IAsyncResult Keyboard_Result;
        public string[] Display = new string[10];
        public float[] Scale = new float[10];
        public score[] Score_Play = new score[10], Score_Sniper = new score[10];

        public highscore(bool active)
        {
            Active = active;
        }
    }
}
