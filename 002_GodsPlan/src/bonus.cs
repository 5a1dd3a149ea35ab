/*
 * Holds a bonus item's state. The parameterless constructor makes an inactive placeholder. The
 * image constructor activates the bonus and starts Fade at Fade_Max.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Gods_Plan
{
    class bonus
    {
        public bool Active;
        public Texture2D Image;
        public int Life = 120;
        public float Fade, Fade_Max = 60;
        public bonus()
        {
            Active = false;
        }
        public bonus(Texture2D image)
        {
            Active = true;
            Image = image;
            // Fade_Max already holds 60 from its initializer at this point.
            Fade = Fade_Max;
        }

    }


}
