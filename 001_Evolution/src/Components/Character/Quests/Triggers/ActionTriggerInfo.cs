/*
 * Stores an action trigger's channel, name, state and optional tag, and creates an ActionTrigger
 * for a quest context from them.
 */
using Evolution.Quests;
using Evolution.Quests.Triggers;

namespace Evolution.Components.Character.Quests.Triggers
{
	public class ActionTriggerInfo : TriggerInfo
	{
		public string Name { get; private set; }
		public ActionState State { get; private set; }
		public object Tag { get; private set; }
		public string Channel { get; private set; }

		/// <summary>
		/// Unlike the condition info, state here is not nullable and must always be given.
		/// </summary>
		public ActionTriggerInfo(string channel, string name, ActionState state, object tag = null)
		{
			Channel = channel;
			Name = name;
			State = state;
			Tag = tag;
		}

		protected internal override Trigger CreateConditionObject(QuestContext context)
		{
			return new ActionTrigger(context, this);
		}
	}
}
