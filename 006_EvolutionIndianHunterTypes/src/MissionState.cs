/*
 * Mission outcomes, from Started at 0 through Lost and Quit to Won at 3.
 */
namespace Evolution.IndianHunter.Types
{
    public enum MissionState
    {
        Started,
        Lost,
        Quit,
        Won
    }
}
