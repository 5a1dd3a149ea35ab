using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Head_Shot_God
{
    /// <summary>
    /// A strike's accuracy percent, shown where the strike fell, that holds and then fades.
    /// </summary>
    class DamageNumber
    {
        public int Life = 120, Value;
        public float Fade_Max = 60f, Fade, XPosition;

        public DamageNumber(int n, float x)
        {
            Value = n;

            XPosition = x;

            // Fade starts full at Fade_Max, 60, while Life starts separately at 120.
            Fade = Fade_Max;
        }
    }
}
