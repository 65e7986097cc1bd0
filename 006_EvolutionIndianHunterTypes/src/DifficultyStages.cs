/*
 * Three difficulty stages, valued 0 for easy, 1 for normal and 2 for hard.
 */
namespace Evolution.IndianHunter.Types
{
    public enum DifficultyStages
    {
        IH_DIFF_EASY,
        IH_DIFF_NORMAL,
        IH_DIFF_HARD
    }
}
