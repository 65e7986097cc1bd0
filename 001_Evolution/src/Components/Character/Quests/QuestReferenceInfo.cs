/*
 * Points at a quest either by its QuestInfo or by its name, and resolves that pointer to a Quest
 * through a given QuestContext. The implicit conversions let callers pass a QuestInfo or a string
 * wherever a reference is expected.
 */
using System;
using Evolution.Components.Character.Quests.Conditions;
using Evolution.Components.Character.Quests.Triggers;
using Evolution.Quests;
using Evolution.Quests.Conditions;

namespace Evolution.Components.Character.Quests
{
	public sealed class QuestReferenceInfo
	{
		private QuestInfo _Quest;
		private string _Name;

		public QuestReferenceInfo(QuestInfo questInfo)
		{
			_Quest = questInfo;
		}

		public QuestReferenceInfo(string name)
		{
			_Name = name;
		}

		public Quest GetReference(QuestContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");
			// Each constructor sets only one field. A reference built from a name resolves by
			// name, and one built from an info resolves by that QuestInfo.
			if (_Name != null)
			{
				return context[_Name];
			}
			else
				return context[_Quest];
		}

		public static implicit operator QuestReferenceInfo(QuestInfo info)
		{
			return new QuestReferenceInfo(info);
		}

		public static implicit operator QuestReferenceInfo(string name)
		{
			return new QuestReferenceInfo(name);
		}

		public override string ToString()
		{
			return string.Format("[QuestReferenceInfo Name:{0} Info:{1}]", _Name, _Quest);
		}
	}
}
