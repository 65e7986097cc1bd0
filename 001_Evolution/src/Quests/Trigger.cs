namespace Evolution.Quests
{
	/// <summary>
	/// A one-shot action of a quest, created by its TriggerInfo when the quest starts, stops,
	/// completes or fails.
	/// </summary>
	public abstract class Trigger
	{
		public QuestContext Context { get; private set; }

		protected Trigger(QuestContext context)
		{
			Context = context;
		}

		protected internal abstract void Execute();
	}
}
