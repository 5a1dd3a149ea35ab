namespace Head_Shot_God
{
    /// <summary>
    /// A state enumerator for storing the game's current screen.
    /// </summary>
    enum state
    {
        /// <summary>
        /// The order sets each screen's underlying number, starting with Load at 0.
        /// </summary>
        Load,
        Title,
        Play,
        MIROVIA,
        Splash,
        Highscores,
    }
}
