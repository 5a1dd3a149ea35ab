/*
 * Holds one message box for a player: its title, text, button labels and icon, along with request,
 * show and no-load flags and an IAsyncResult field.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Head_Shot_God
{
    class error
    {
        public PlayerIndex Player;

        public bool Requested, Show, No_Load;

        public IAsyncResult Result;

        public string Title, Text;

        /// <summary>
        /// The constructor does not create this list, so it stays null until it is assigned.
        /// </summary>
        public List<string> Buttons;

        public MessageBoxIcon Alert;

        public error()
        {

        }
    }
}
