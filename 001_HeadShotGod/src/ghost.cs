/*
 * Holds one ghost's image, position, speed, fade range and remaining life; the constructor stores
 * its arguments in fields and starts Life at Life_Max.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Head_Shot_God
{
    /// <summary>
    /// A class for storing information about the ghost.
    /// </summary>
    class ghost
    {
        public Texture2D Image;
        public Vector2 Position;
        public float Speed;
        public float Life;
        public float Life_Max = 60f;

        public float Start_Fade;
        public float End_Fade;

        public ghost(Texture2D image, Vector2 position, float start_fade, float end_fade, float speed)
        {
            Image = image;
            Position = position;
            Start_Fade = start_fade;
            End_Fade = end_fade;
            Speed = speed;
            // Life starts at 60 because Life_Max's initializer runs before this constructor body.
            Life = Life_Max;
        }
    }
}
