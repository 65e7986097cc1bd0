/*
 * Group-wide state: flags plus a waypoint and a foe. Tell and set actions write it; conditions and
 * select actions read it.
 */
namespace Evolution.IndianHunter.Character.NPC.AI
{
	public class GroupBlackboard
	{
		public BisonWaypoint nextGroupWaypoint;
		
		public UnityEngine.GameObject lastNoticedFoe;

		public bool shouldFlee;

		public bool shouldMove;

		public bool enemySensed;

		public GroupBlackboard ()
		{
			lastNoticedFoe=null;
			shouldFlee=false;
			shouldMove=false;
			enemySensed=false;
		}
	}
}
