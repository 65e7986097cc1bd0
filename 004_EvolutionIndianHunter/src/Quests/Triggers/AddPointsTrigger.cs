/*
 * Adds the configured count to the level's miscellaneous points; a negative count lowers the
 * total.
 */
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Triggers
{
	internal class AddPointsTrigger : Trigger
	{
		public AddPointsTriggerInfo Info { get; private set; }
		
		public AddPointsTrigger (QuestContext context, AddPointsTriggerInfo info) : base(context)
		{
			this.Info = info;
		}

		protected override void Execute ()
		{
			StateManager.LevelStates.MiscPoints+= Info.count;
		}
	}
}
