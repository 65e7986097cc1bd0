/*
 * Hands the body's waypoints to AddWaypointsToContainer under the fixed name BadgerWaypoint when
 * they exist.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;
namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	internal class AddWayPointsToContainerAction : ActionNode
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="name">name of the Node</param>
		public AddWayPointsToContainerAction(string name = null)
			: base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			if (body.Waypoints != null)
			{
				body.AddWaypointsToContainer("BadgerWaypoint");
			}
			// Succeeds even when there are no waypoints.
			return NodeState.success;
		}

	}
}
