namespace Head_Shot_God
{
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // The using block disposes the game and its graphics resources once Run returns, even
            // if it throws.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
