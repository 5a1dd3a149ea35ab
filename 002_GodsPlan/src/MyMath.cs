/*
 * Shares one Random across the random helpers and adds angle, vector and colour helpers where
 * angle 0 points along (0,-1).
 */
using System;
using Microsoft.Xna.Framework;

namespace Gods_Plan
{
    static class MyMath
    {
        static Random randomize = new Random();

        /// <summary>
        /// Atan2(X, -Y) gives 0 for (0,-1) and π/2 for (1,0); GetVector is its inverse.
        /// </summary>
        public static float GetAngle(Vector2 Vector) { return (float)Math.Atan2(Vector.X, -Vector.Y); }
        public static Vector2 GetVector(float Angle) { return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle)); }

        public static Vector2 PointTo(Vector2 Source, Vector2 Target)
        {
            Target = Target - Source;
            Target.Normalize();
            return Target;
        }

        // returns a random integer between and including min and max
        public static int GetRandomInteger(int Min, int Max)
        {
            // Next excludes its upper bound, so Max + 1 makes Max itself reachable.
            return randomize.Next(Min, Max + 1);
        }

        // returns a random double between 0 and 1
        public static double GetRandomDouble()
        {
            return randomize.NextDouble();
        }

        public static float Lerp(float a, float b)
        {
            // Not an interpolation by a given amount: it returns a random value from a toward b.
            return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
        }

        public static float WrapAngle360(float angle)
        {
            // Only one 360 step is applied, so inputs from -360 up to 720 land in [0, 360): -30
            // gives 330, 370 gives 10.
            if (angle < 0)
                angle += 360;
            if (angle >= 360)
                angle -= 360;
            return angle;
        }
        public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
        {
            float delta = MathHelper.WrapAngle(desiredAngle - currentAngle); // determines difference between the angles, and determines whether it is positive or not.
            // In radians, turning from 0 toward 3π/2 wraps delta to -π/2, then clamps it to
            // -turnSpeed, taking the shorter way.
            delta = MathHelper.Clamp(delta, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + delta); // adds to the current turning angle.   
        }

        public static Color Color_Pastel()
        {
            return new Color(randomize.Next(128, 256), randomize.Next(128, 256), randomize.Next(128, 256));
        }
        public static Color Color_All()
        {
            return new Color(randomize.Next(0, 256), randomize.Next(0, 256), randomize.Next(0, 256));
        }
    }
}
