/*
 * Keeps a level's five point categories in auto-properties and derives the overall score from them
 * unless one has been assigned.
 */
namespace Evolution.IndianHunter.Types
{
    public class LevelStatesWrapper : ILevelStates
    {
        /// <summary>
        /// -1 means no explicit total is set, so the Points getter returns the sum of the five
        /// categories.
        /// </summary>
        private int _points = -1;

        public int FeatherPoints
        {
            get;
            set;
        }

        public int MiscPoints
        {
            get;
            set;
        }

        public int HuntPoints
        {
            get;
            set;
        }

        public int TimerPoints
        {
            get;
            set;
        }

        public int TrackPoints
        {
            get;
            set;
        }

        public int Points
        {
            get
            {
                if (_points == -1)
                    return TrackPoints + TimerPoints + HuntPoints + MiscPoints + FeatherPoints;
                else
                    return _points;
            }
            // Assigning -1 restores the computed sum, and any other value, 0 included, overrides
            // it. With Track 10, Timer 5, Hunt 20 and the rest 0, Points reads 35 until it is set.
            set
            {
                _points = value;
            }
        }
    }
}
