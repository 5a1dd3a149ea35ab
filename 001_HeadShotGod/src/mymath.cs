using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace Head_Shot_God
{
    // Math class
    static class MyMath
    {
        /// <summary>
        /// The randomizer. This is shared so that the random number generator doesn't reseed itself from the clock on each call,
        /// and thus the numbers won't be too close together.
        /// </summary>
        static Random randomize = new Random();

        /// <summary>
        /// Gets the angle (in radians) for an arbitrary vector.
        /// </summary>
        /// <param name="Vector">The vector to work with.</param>
        /// <returns>The desired angle.</returns>
        public static float GetAngle(Vector2 Vector)
        {
            // Arguments are swapped and Y negated so zero radians points up and angles grow
            // clockwise, matching screen coordinates where Y grows downward.
            return (float)Math.Atan2(Vector.X, -Vector.Y);
        }

        /// <summary>
        /// Gets the angle (in vector form) from a number in radians.
        /// </summary>
        /// <param name="Angle">The angle in radians.</param>
        /// <returns>A vector that points in the angle's direction.</returns>
        public static Vector2 GetVector(float Angle)
        {
            // This is the inverse of GetAngle: zero gives (0, -1), and pi/2 gives (1, 0).
            return new Vector2((float)Math.Sin(Angle), -(float)Math.Cos(Angle));
        }

        /// <summary>
        /// Gets the direction that certain game object should move toward to get to another object.
        /// </summary>
        /// <param name="Source">The starting point of where the angle is pointing from.</param>
        /// <param name="Target">The ending point of where the angle is pointing at.</param>
        public static Vector2 PointTo(Vector2 Source, Vector2 Target)
        {
            // If Source equals Target the difference is zero, and normalizing it gives NaN
            // components rather than a usable direction.
            Target = Target - Source;
            Target.Normalize();
            return Target;
        }

        /// <summary>
        /// Returns get random integer argument from min to max.
        /// </summary>
        /// <param name="Min">The first number to get random value from.</param>
        /// <param name="Max">The last number to get random value from.</param>
        /// <returns>A radom integer.</returns>
        public static int GetRandomInteger(int Min, int Max)
        {
            // Random.Next excludes its upper bound, so one is added to make Max reachable; Max
            // equal to int.MaxValue overflows.
            return randomize.Next(Min, Max + 1);
        }

        /// <summary>
        /// Returns a random number between 0.0 and 1.0
        /// </summary>
        /// <returns>A random number from 0.0 to 1.0</returns>
        public static double GetRandomDouble()
        {
            return randomize.NextDouble();
        }

        /// <summary>
        /// Linearly interpolates betwen two values a and b.
        /// This method is a different way to call MathHelper.Lerp, but using the statistic
        /// composite (Max-Min)*Amount+Min with a random amount. This method is static, and is meant to work
        /// with the myMath class.
        /// </summary>
        /// <param name="a">The first value we will change from.</param>
        /// <param name="b">The last value we will change from.</param>
        /// <returns>The interpolated value of a and b</returns>
        public static float Lerp(float a, float b)
        {
            // The random amount lies in [0, 1), so the result ranges from a up to, but never
            // exactly, b.
            return MathHelper.Lerp(a, b, (float)randomize.NextDouble());
        }

        /// <summary>
        /// Wraps the angle to make sure that it is in the range 0  0-360 degrees
        /// </summary>
        /// <param name="angle">The target angle</param>
        /// <returns>The wrapped angle.</returns>
        public static float WrapAngle360(float angle)
        {
            // Only one wrap is applied, so the input must lie in [-360, 720); for example -30
            // becomes 330, but -400 stays negative.
            if (angle < 0) angle += 360;
            if (angle >= 360) angle -= 360;
            return angle;
        }

        public static float Turn(float currentAngle, float desiredAngle, float turnSpeed)
        {
            // Wrapping the difference to [-pi, pi] makes the turn take the shorter way round, in
            // radians, unlike WrapAngle360.
            float angleDifference = MathHelper.WrapAngle(desiredAngle - currentAngle);
            // Clamping limits each call to at most turnSpeed, so a negative turnSpeed gives an
            // invalid clamp range.
            angleDifference = MathHelper.Clamp(angleDifference, -turnSpeed, turnSpeed);
            return MathHelper.WrapAngle(currentAngle + angleDifference);
        }

        /// <summary>
        /// Gets a random color that will be in pastel shades.
        /// </summary>
        /// <returns>A pastel shade color.</returns>
        public static Color Color_Pastel()
        {
            // Each channel is drawn from 128 to 255, keeping every component in the light half.
            return new Color(randomize.Next(128, 256), randomize.Next(128, 256), randomize.Next(128, 256));
        }

        /// <summary>
        /// Gets a random color that will be in any color.
        /// </summary>
        /// <returns>A random color</returns>
        public static Color Color_All()
        {
            return new Color(randomize.Next(0, 256), randomize.Next(0, 256), randomize.Next(0, 256));
        }
    }
}
