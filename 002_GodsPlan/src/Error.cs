/*
 * Bundles the data for one message box request: owning player, title, text, button labels, icon,
 * the pending async result and status flags.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Gods_Plan
{
    class error
    {
        public PlayerIndex Player;

        public bool Requested, Show;
        public bool No_Load;
        
        public IAsyncResult Result;

        public string Title, Text;
        public List<string> Buttons;
        public MessageBoxIcon Alert;

        public error()
        {

        }
    }
}
