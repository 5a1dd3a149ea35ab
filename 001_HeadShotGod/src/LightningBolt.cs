/*
 * Holds one lightning bolt at a horizontal position: an image number, whether it is drawn
 * mirrored, and a life that starts at Life_Max.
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
    class LightningBolt
    {
        public float Life_Max = 20f;

        /// <summary>
        /// Num is picked once per bolt by MyMath.GetRandomInteger with bounds 0 and 9, before the
        /// constructor body runs.
        /// </summary>
        public int Num = MyMath.GetRandomInteger(0, 9);

        public float XPosition, Life;

        public SpriteEffects Flip;

        public LightningBolt(float x)
        {
            XPosition = x;

            // Only a result of 0 leaves the bolt unmirrored; any other result flips it
            // horizontally.
            if (MyMath.GetRandomInteger(0, 1) == 0)
                Flip = SpriteEffects.None;
            else
                Flip = SpriteEffects.FlipHorizontally;

            Life = Life_Max;
        }
    }
}
