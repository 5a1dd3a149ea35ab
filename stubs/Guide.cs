// Host stand-in for XNA's Guide (Microsoft.Xna.Framework.GamerServices), which the Xbox 360 gave the games and
// no package serves. This copy is a trial: nothing but a test's own call makes IsTrialMode false, and the
// marketplace sells nothing. The message box and the keyboard are real boxes, one at a time, that
// GamerServicesComponent draws over the game and lets the player answer.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Warning,
        Alert,
    }

    public enum NotificationPosition
    {
        BottomCenter,
    }

    /// <summary>
    /// An open box: a message box when it has Buttons, else the keyboard with its Typed text.
    /// </summary>
    class GuideBox : StandInAsyncResult
    {
        public PlayerIndex Player;
        public string Title, Text;
        public List<string> Buttons;
        public int Focus;
        public StringBuilder Typed;

        public GuideBox(AsyncCallback callback, object state)
            : base(callback, state)
        {
        }
    }

    public static class Guide
    {
        internal static GuideBox Box;

        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return Box != null; }
        }

        public static NotificationPosition NotificationPosition { get; set; }

        /// <summary>
        /// The marketplace answers unpaid: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// A profile is already signed in on every controller.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Open(new GuideBox(callback, state) { Player = player, Title = title, Text = text, Buttons = new List<string>(buttons), Focus = focusButton });
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideBox)result).Answer;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            return Open(new GuideBox(callback, state) { Player = player, Title = title, Text = description, Typed = new StringBuilder(defaultText) });
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideBox)result).Answer;
        }

        static GuideBox Open(GuideBox box)
        {
            if (Box != null)
                throw new InvalidOperationException("The Guide is already visible.");
            Box = box;
            return box;
        }

        /// <summary>
        /// Closes the open box with its answer: a button's index or the typed text, or null when cancelled.
        /// </summary>
        internal static void Close(object answer)
        {
            GuideBox box = Box;
            Box = null;
            box.Complete(answer, false);
        }
    }
}
