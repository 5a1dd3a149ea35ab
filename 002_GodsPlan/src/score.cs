/*
 * Plain record of a player's name, score and level.
 */
namespace Gods_Plan
{
    public class score
    {
        public string Name;
        public int Score;
        public int Level;
    }
}
