/*
 * Holds high score state: separate ten-entry tables for play and sniper scores, ten display
 * strings and scales, several flags, and the IAsyncResult of a keyboard request.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Head_Shot_God
{
    class highscore
    {
        public bool Active;
        public bool New;
        public bool Entered;
        public bool Sniper;

        public IAsyncResult Keyboard_Result;
        
        public string[] Display = new string[10];

        public float[] Scale = new float[10];

        /// <summary>
        /// Each array holds ten slots, but every score slot starts null until it is filled.
        /// </summary>
        public score[] Score_Play = new score[10];
        public score[] Score_Sniper = new score[10];

        /// <summary>
        /// Only Active is set here, so New, Entered and Sniper start false.
        /// </summary>
        public highscore(bool active)
        {
            Active = active;
        }
    }
}
