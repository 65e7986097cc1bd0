using UnityEngine;
using Evolution.IndianHunter.Character;

namespace Evolution.IndianHunter
{
    // Shortcut class to use teams everywhere; define your teams here :)
    public static class Teams
    {
        public static readonly Team Player = new Team("TEAM_LAKOTA");
        public static readonly Team Deers = new Team("TEAM_DEERS");

        /// <summary>
        /// Sets only Player's view of Deers; the reverse relation is left unset here.
        /// </summary>
        static Teams()
        {
            Player[Deers] = TeamRelationship.Enemy;
        }
    }
}
