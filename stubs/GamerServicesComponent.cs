// Host stand-in for XNA's GamerServicesComponent (Microsoft.Xna.Framework.GamerServices), the component that ran
// the Xbox 360's gamer services for a game. Here it plugs in the virtual controller, presses it from the
// keyboard each frame, and runs the Guide's open box: it draws the box over the game with the game's own Font
// and lets the player answer it with the controller (up/down, A, B) or the keyboard (arrows, Enter, Escape).
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : DrawableGameComponent
    {
        /// <summary>
        /// The keys that press the controller's buttons; the arrow keys move its left stick as well.
        /// </summary>
        static readonly Dictionary<Keys, Buttons> Key_Buttons = new Dictionary<Keys, Buttons>
        {
            { Keys.Enter, Buttons.Start }, { Keys.Escape, Buttons.Back },
            { Keys.A, Buttons.A }, { Keys.B, Buttons.B }, { Keys.X, Buttons.X }, { Keys.Y, Buttons.Y },
            { Keys.Up, Buttons.DPadUp }, { Keys.Down, Buttons.DPadDown }, { Keys.Left, Buttons.DPadLeft }, { Keys.Right, Buttons.DPadRight },
        };

        KeyboardState Old_Keys;
        GamePadState Old_Pad;
        GuideBox Old_Box;
        Buttons Held;

        SpriteBatch spriteBatch;
        SpriteFont Font;
        Texture2D image_pixel;

        public GamerServicesComponent(Game game)
            : base(game)
        {
            VirtualGamePad.Attach();
            game.Exiting += (sender, args) => VirtualGamePad.Detach();
            game.Window.TextInput += (sender, args) => Type(args.Character);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("Font");
            image_pixel = new Texture2D(GraphicsDevice, 1, 1);
            image_pixel.SetData(new[] { Color.White });
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            GuideBox box = Guide.Box;

            // While a box is open the keyboard works the box, but a key let go still lets its button go.
            foreach (KeyValuePair<Keys, Buttons> pair in Key_Buttons)
            {
                bool down = keys.IsKeyDown(pair.Key);
                if (down != Old_Keys.IsKeyDown(pair.Key) && (box == null || !down))
                {
                    Held = down ? Held | pair.Value : Held & ~pair.Value;
                    VirtualGamePad.SetButton(pair.Value, down);
                    VirtualGamePad.SetLeftStick(new Vector2(Axis(Buttons.DPadLeft, Buttons.DPadRight), Axis(Buttons.DPadDown, Buttons.DPadUp)));
                }
            }

            if (box != null)
            {
                GamePadState pad = GamePad.GetState(box.Player);
                // The frame a box opens only takes note of what is already held.
                if (box == Old_Box)
                {
                    if (Pressed(keys, Keys.Escape) || Pressed(pad, Buttons.B))
                        Guide.Close(null);
                    else if (Pressed(keys, Keys.Enter) || Pressed(pad, Buttons.A))
                        Guide.Close(box.Buttons != null ? (object)box.Focus : box.Typed.ToString());
                    else if (box.Buttons != null && (Pressed(keys, Keys.Down) || Pressed(pad, Buttons.DPadDown) || Pressed(pad, Buttons.LeftThumbstickDown)))
                        box.Focus = (box.Focus + 1) % box.Buttons.Count;
                    else if (box.Buttons != null && (Pressed(keys, Keys.Up) || Pressed(pad, Buttons.DPadUp) || Pressed(pad, Buttons.LeftThumbstickUp)))
                        box.Focus = (box.Focus + box.Buttons.Count - 1) % box.Buttons.Count;
                }
                Old_Pad = pad;
            }
            Old_Box = box;
            Old_Keys = keys;
        }

        public override void Draw(GameTime gameTime)
        {
            GuideBox box = Guide.Box;
            if (box == null)
                return;

            List<string> lines = Wrap(box.Text, 640);
            lines.Add("");
            if (box.Buttons == null)
                lines.Add(box.Typed + "_");
            else
                for (int a = 0; a < box.Buttons.Count; a++)
                    lines.Add((a == box.Focus ? "> " : "   ") + box.Buttons[a]);

            float line = Font.LineSpacing * 0.75f;
            float height = Font.LineSpacing + lines.Count * line + 40;
            Vector2 corner = new Vector2(280, 360 - height / 2);

            spriteBatch.Begin();
            spriteBatch.Draw(image_pixel, new Rectangle(0, 0, 1280, 720), Color.Black * 0.5f);
            spriteBatch.Draw(image_pixel, new Rectangle((int)corner.X, (int)corner.Y, 720, (int)height), new Color(24, 32, 64));
            spriteBatch.DrawString(Font, box.Title, corner + new Vector2(40, 20), Color.Yellow);
            for (int a = 0; a < lines.Count; a++)
                spriteBatch.DrawString(Font, lines[a], corner + new Vector2(40, 20 + Font.LineSpacing + a * line), Color.White, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
            spriteBatch.End();
        }

        /// <summary>
        /// Text typed while the keyboard box is open; Backspace deletes.
        /// </summary>
        void Type(char character)
        {
            GuideBox box = Guide.Box;
            if (box == null || box.Typed == null)
                return;
            if (character == '\b')
            {
                if (box.Typed.Length > 0)
                    box.Typed.Length--;
            }
            else if (!char.IsControl(character))
                box.Typed.Append(character);
        }

        float Axis(Buttons negative, Buttons positive)
        {
            return ((Held & positive) != 0 ? 1 : 0) - ((Held & negative) != 0 ? 1 : 0);
        }

        bool Pressed(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) && Old_Keys.IsKeyUp(key);
        }

        bool Pressed(GamePadState pad, Buttons button)
        {
            return pad.IsButtonDown(button) && Old_Pad.IsButtonUp(button);
        }

        /// <summary>
        /// Breaks the text into lines no wider than width at the box's text scale of 0.75.
        /// </summary>
        List<string> Wrap(string text, float width)
        {
            List<string> lines = new List<string>();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                if (line.Length > 0 && Font.MeasureString(line + " " + word).X * 0.75f > width)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                    line = line.Length > 0 ? line + " " + word : word;
            }
            lines.Add(line);
            return lines;
        }
    }
}
