using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace Head_Shot_God
{
    /// <summary>
    /// Settings and per-frame state for the gallery of the studio's games; the initialised values
    /// act as fixed limits.
    /// </summary>
    class ScopeControls
    {
        public int Duration_Max = 50, Speed_Dpad = 5, Speed_LS = 10;
        public float Zoom_Timer_Max = 20f;

        public bool A_Pressed, B_Pressed, Is_Zoomed;

        public int Move_Speed;

        public int Image;

        public int Move_Duration, Move_Amount;

        /// <summary>
        /// Zoom_Timer is counted against Zoom_Timer_Max, 20 by default.
        /// </summary>
        public float Zoom_Timer, Scale, Width;

        public ScopeControls()
        {

        }
    }
}
