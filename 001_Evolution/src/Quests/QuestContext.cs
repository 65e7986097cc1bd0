using System.Collections.Generic;
using Evolution.Components.Character.Quests;

namespace Evolution.Quests
{
	/// <summary>
	/// Shared by all quests of one tree added to a QuestManager; finds them by name or by info.
	/// </summary>
	public sealed class QuestContext
	{
		private Dictionary<string, Quest> _QuestsByName = new Dictionary<string, Quest>();
		private Dictionary<QuestInfo, Quest> _QuestsByInfo = new Dictionary<QuestInfo, Quest>();

		public QuestManager Manager { get; private set; }

		/// <summary>
		/// Null when no quest of this tree has the name.
		/// </summary>
		public Quest this[string questName]
		{
			get
			{
				Quest quest;
				return questName != null && _QuestsByName.TryGetValue(questName, out quest) ? quest : null;
			}
		}

		public Quest this[QuestInfo info]
		{
			get
			{
				Quest quest;
				return info != null && _QuestsByInfo.TryGetValue(info, out quest) ? quest : null;
			}
		}

		internal QuestContext(QuestManager manager)
		{
			Manager = manager;
		}

		internal void Register(Quest quest)
		{
			if (quest.Info.Name != null) _QuestsByName[quest.Info.Name] = quest;
			_QuestsByInfo[quest.Info] = quest;
		}
	}
}
