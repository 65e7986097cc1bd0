/*
 * Adds Value to the level's hunt points each time it is executed while ready, then reports
 * success; any other state reports error.
 */
using Lanvovio.Mobile.UI.Converter;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI.BehaviourTree
{
	public class AddPointsAction : ActionNode
	{

		/// <summary>
		/// hunt points to add
		/// </summary>
		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}

		private float value = 100f;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="name">name of the Node</param>
		public AddPointsAction(string name = null)
			: base(name)
		{
			State = NodeState.ready;
		}

		public override NodeState Execute()
		{
			if (State == NodeState.ready)
			{
				// Truncated to int, so 100.9 adds 100; nothing moves the node out of ready, so
				// every execution adds again.
				StateManager.LevelStates.HuntPoints += (int)value;
				Debug.Log("ADDING POINTS");
				return NodeState.success;
			}
			else
				return NodeState.error;
		}

		public override void Stop()
		{
			base.Stop();
		}

	}
}
