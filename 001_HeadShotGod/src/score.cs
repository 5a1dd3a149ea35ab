/*
 * Holds one high score entry with a name, score and level; the class is public and has a
 * parameterless constructor, which is the form XmlSerializer needs to write and read it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace Head_Shot_God
{
    public class score
    {
        public string Name;

        public int Score, Level;

        public score()
        {

        }
    }
}
