/*
 * Contract for a level's score: five point categories plus an overall Points value, all read-write
 * ints, so each implementer decides whether Points is stored or derived.
 */
namespace Evolution.IndianHunter.Types
{
    public interface ILevelStates
    {
        int FeatherPoints
        {
            get;
            set;
        }

        int MiscPoints
        {
            get;
            set;
        }

        int HuntPoints
        {
            get;
            set;
        }

        int TimerPoints
        {
            get;
            set;
        }

        int TrackPoints
        {
            get;
            set;
        }

        int Points
        {
            get;
            set;
        }
    }
}
