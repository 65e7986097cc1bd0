using Evolution.Components.Character.Quests.Triggers;

namespace Evolution.Quests.Triggers
{
	/// <summary>
	/// Posts the info's action (name, state, tag) on the info's channel, with itself as sender.
	/// </summary>
	public class ActionTrigger : Trigger
	{
		public ActionTriggerInfo Info { get; private set; }

		public ActionTrigger(QuestContext context, ActionTriggerInfo info) : base(context)
		{
			Info = info;
		}

		protected internal override void Execute()
		{
			new ActionData(this, Info.Name, Info.State, Info.Tag).Send(Info.Channel);
		}
	}
}
