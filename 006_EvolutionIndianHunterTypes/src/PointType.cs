/*
 * Feather, Hunt, Misc, Timer and Track mirror ILevelStates' categories, followed by Overall and
 * Nothing.
 */
namespace Evolution.IndianHunter.Types
{
    public enum PointType
    {
        Feather,
        Hunt,
        Misc,
        Timer,
        Track,
        Overall,
        Nothing
    }
}
