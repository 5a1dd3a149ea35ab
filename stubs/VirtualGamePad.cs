// Host stand-in for the Xbox 360 controller, which this machine lacks: a virtual Xbox 360 controller made with
// SDL's virtual joystick, in the SDL library that MonoGame runs on, so GamePad reads it as it reads a real one.
// GamerServicesComponent presses it from the keyboard; a test presses it by its own calls. A real controller
// works beside it.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    public static class VirtualGamePad
    {
        const string Sdl = "libSDL2-2.0.so.0";

        /// <summary>
        /// The buttons of SDL's virtual game controller, in the order of its button numbers.
        /// </summary>
        static readonly Buttons[] Order = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        static IntPtr joystick;

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickIsVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_NumJoysticks();
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// Plugs the controller in (type 1 is a game controller: 6 axes, 15 buttons, 1 hat); the game sees it
        /// once its event loop has run.
        /// </summary>
        public static void Attach()
        {
            if (joystick == IntPtr.Zero)
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 1));
        }

        /// <summary>
        /// Unplugs the controller.
        /// </summary>
        public static void Detach()
        {
            if (joystick == IntPtr.Zero)
                return;
            SDL_JoystickClose(joystick);
            joystick = IntPtr.Zero;
            for (int a = SDL_NumJoysticks() - 1; a >= 0; a--)
                if (SDL_JoystickIsVirtual(a) != 0)
                    SDL_JoystickDetachVirtual(a);
        }

        public static void SetButton(Buttons button, bool pressed)
        {
            SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(Order, button), (byte)(pressed ? 1 : 0));
        }

        /// <summary>
        /// Sets the left stick as GamePadState reads it: x to the right, y up, each from -1 to 1.
        /// </summary>
        public static void SetLeftStick(Vector2 value)
        {
            SDL_JoystickSetVirtualAxis(joystick, 0, (short)(value.X * 32767));
            SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-value.Y * 32767));
        }
    }
}
