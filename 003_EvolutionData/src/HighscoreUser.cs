/*
 * Holds one player's highscore entry as a protobuf message: a name, five component scores, a rank
 * and a points total. The total is either set directly, which raises m_bIsSet, or left unset, in
 * which case reading Points sums the five components. The SetUser overloads pick which mode
 * applies, and ToString prints either the total or the components to match.
 */
using System;
using ProtoBuf;
using Evolution.IndianHunter.Types;

namespace Evolution.Data
{
    [ProtoContract]
    public class HighscoreUser
    {
        [ProtoMember(1, IsRequired = true)]public String m_sName;
        [ProtoMember(2, IsRequired = true)]public int m_iFeather;
        [ProtoMember(3, IsRequired = true)]public int m_iHunt;
        [ProtoMember(4, IsRequired = true)]public int m_iMisc;
        [ProtoMember(5, IsRequired = true)]public int m_iTimer;
        [ProtoMember(6, IsRequired = true)]public int m_iTrack;

        [ProtoMember(7, IsRequired = true)]public int m_iPoints;
        /// <summary>
        /// Protobuf identifies members by these tag numbers, not by declaration order, so tags 8
        /// and 9 must stay as they are for already-serialised data to read back.
        /// </summary>
        [ProtoMember(9, IsRequired = true)]public int m_iRank;
        /// <summary>
        /// Both this flag and the cached total are serialised, so a deserialised entry keeps
        /// whichever mode it was saved in.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]public bool m_bIsSet;

        public String Name
        {
            get
            {
                return m_sName;
            }
        }

        public int Feather
        {
            get
            {
                return m_iFeather;
            }
        }

        public int Hunt
        {
            get
            {
                return m_iHunt;
            }
        }

        public int Misc
        {
            get
            {
                return m_iMisc;
            }
        }

        public int Timer
        {
            get
            {
                return m_iTimer;
            }
        }

        public int Track
        {
            get
            {
                return m_iTrack;
            }
        }

        public int Rank
        {
            get
            {
                return m_iRank;
            }
            set
            {
                m_iRank = value;
            }
        }

        public HighscoreUser()
        {
            m_sName = "";
            // Goes through the private setter, so a new entry starts in fixed-total mode with zero
            // points, not as a sum.
            Points = 0;
        }

        public int Points
        {
            get
            {
                // When no total was set, it is recomputed on each read and cached in m_iPoints;
                // for example components 10, 20, 5, 3 and 2 give 40.
                if (!m_bIsSet)
                    m_iPoints = Feather + Misc + Hunt + Timer + Track;

                return m_iPoints;
            }
            private set
            {
                m_bIsSet = true;
                m_iPoints = value;
            }
        }

        public static HighscoreUser Empty
        {
            get
            {
                HighscoreUser h = new HighscoreUser();
                h.m_sName = "";
                // Writes the field directly; the constructor already raised m_bIsSet, so Points
                // reports -1 for this entry.
                h.m_iPoints = -1;
                return h;
            }
        }

        public void SetUser(String _name, int _feather, int _hunt, int _misc, int _timer, int _track, int _rank = 0)
        {
            m_sName = _name;
            m_iFeather = _feather;
            m_iHunt = _hunt;
            m_iMisc = _misc;
            m_iTimer = _timer;
            m_iTrack = _track;
            m_iRank = _rank;
            // Clearing the flag makes Points derive the total from the components just stored.
            m_bIsSet = false;
        }

        public HighscoreUser SetUser(String _name, int _points, int _rank = 0)
        {
            m_sName = _name;
            Points = _points;
            m_iRank = _rank;
            return this;
        }

        public void SetUser(ILevelStates levelStates, String _name, int _rank = 0)
        {
            m_iFeather = levelStates.FeatherPoints;
            m_iHunt = levelStates.HuntPoints;
            m_iTimer = levelStates.TimerPoints;
            m_iTrack = levelStates.TrackPoints;
            m_iMisc = levelStates.MiscPoints;
            m_sName = _name;
            m_iRank = _rank;
            m_bIsSet = false;
        }

        public override string ToString()
        {
            if (m_bIsSet)
                return "HighscoreUser Name: " + this.Name + " Points: " + this.Points + " Rank: " + this.Rank;
            else
                return "HighscoreUser Name: " + this.Name + 
                    " Feather: " + this.Feather + " Misc: " + this.Misc + " Hunt: " + this.Hunt +
                    " Timer: " + this.Timer + " Track: " + this.Track + " Rank: " + this.Rank;
        }
    }
}
