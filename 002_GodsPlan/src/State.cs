/*
 * Names the six game states, from loading to highscores.
 */
namespace Gods_Plan
{
    enum state
    {
        Load,
        Title,
        Play,
        MIROVIA,
        Splash,
        Highscores,
    }
}
