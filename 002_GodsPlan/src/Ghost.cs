/*
 * Records a texture at a position with a speed, a fade range and a life counter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Gods_Plan
{
    class ghost
    {
        public Texture2D Image;
        public Vector2 Position;
        public int Speed;

        public float Life; 
        public float Life_Max = 60;
        public float Start_Fade, End_Fade;

        public ghost(Texture2D image, Vector2 position, float start_fade, float end_fade, int speed)
        {
            Image = image;
            Position = position;
            Start_Fade = start_fade;
            End_Fade = end_fade;
            Speed = speed;

            // Life starts at Life_Max, 60, since field initializers run before this constructor
            // body.
            Life = Life_Max;
        }
    }
}
