/*
 * Holds the fixed settings of an action-watching quest condition and builds a live ActionCondition
 * from them for a given quest context.
 */
using Evolution.Quests;
using Evolution.Quests.Conditions;

namespace Evolution.Components.Character.Quests.Conditions
{
	public class ActionConditionInfo : ConditionInfo
	{
		public string Channel { get; private set; }
		public ActionState? State { get; private set; }
		public string Name { get; private set; }
		public ITagFilter TagFilter { get; private set; }
		public ISenderFilter SenderFilter { get; private set; }
		public int Delay { get; private set; }

		/// <summary>
		/// Only channel and name are required; state and both filters default to null, and delay
		/// defaults to 0.
		/// </summary>
		public ActionConditionInfo(string channel, string name, ActionState? state = null, ITagFilter tagFilter = null, ISenderFilter senderFilter = null, int delay = 0)
		{
			Channel = channel;
			Name = name;
			State = state;
			TagFilter = tagFilter;
			SenderFilter = senderFilter;
			Delay = delay;
		}

		/// <summary>
		/// Hands this info object itself to the condition, which reads its settings from these
		/// properties.
		/// </summary>
		protected internal override Condition CreateConditionObject(QuestContext context)
		{
			return new ActionCondition(context, this);
		}
	}
}
