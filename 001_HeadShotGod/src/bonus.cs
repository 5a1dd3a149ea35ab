/*
 * Holds one bonus image with an Active flag, a life of 120 and a fade that starts at Fade_Max.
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
    class bonus
    {
        public bool Active;

        public int Life = 120;
        public float Fade_Max = 60f;
        public float Fade;

        public Texture2D Image;
        
        /// <summary>
        /// This constructor leaves Image null and Fade at 0, so the instance stands for no active
        /// bonus.
        /// </summary>
        public bonus()
        {
            Active = false;
        }

        /// <summary>
        /// Passing an image gives an active bonus at full fade.
        /// </summary>
        public bonus(Texture2D image)
        {
            Active = true;
            
            Image = image;

            Fade = Fade_Max;
        }
    }
}
