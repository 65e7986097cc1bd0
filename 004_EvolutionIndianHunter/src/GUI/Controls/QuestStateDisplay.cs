using Evolution.Quests;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// Shows when a quest of the player is completed or failed: the text of the key
	/// "[quest name]_COMPLETED" or "[quest name]_FAILED", while such a text exists. Hidden again
	/// when the quest becomes active anew or a level loads.
	/// </summary>
	public class QuestStateDisplay : IHTextBlock
	{
		public QuestStateDisplay(string name = null)
			: base(name)
		{
			Visible = false;
			EvoApplication.ActionChannels["QUESTS"].Add(HandleQuestData);
			StateManager.LevelLoading += HandleLevelLoading;
		}

		public override void Dispose()
		{
			StateManager.LevelLoading -= HandleLevelLoading;
			EvoApplication.ActionChannels["QUESTS"].Remove(HandleQuestData);
			base.Dispose();
		}

		private void HandleLevelLoading(Level level)
		{
			TextKey = null;
			Visible = false;
		}

		private void HandleQuestData(ActionData data)
		{
			Quest quest = data.Sender as Quest;
			if (data.Name == "STATE_CHANGE" && data.Tag is QuestState && quest != null
				&& quest.Manager.Character is PlayerCharacter && !quest.Info.InvisibleToPlayer)
			{
				QuestState state = (QuestState)data.Tag;
				TextKey = null;
				if (state == QuestState.Completed || state == QuestState.Failed)
				{
					TextKey = quest.Info.Name + "_" + state.ToString().ToUpper();
				}
				Visible = Text != null;
			}
		}
	}
}
