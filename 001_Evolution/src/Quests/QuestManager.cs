using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Evolution.IndianHunter.Types;
using Evolution.Components.Character.Quests;

namespace Evolution.Quests
{
	public enum QuestState
	{
		/// <summary>
		/// Inactive is zero, so an unset state reads as Inactive; Any stays last.
		/// </summary>
		Inactive, Active, Completed, Failed, Any
	}
    /// <summary>
    /// Passes the quest along with the state it changed to.
    /// </summary>
    public delegate void QuestStateChangedHandler(Quest quest, QuestState state);
    public delegate void QuestManagerStateHandler(Quest quest);

	/// <summary>
	/// The quests of one character: each added QuestInfo becomes a tree of quests that the caller
	/// starts.
	/// </summary>
	public class QuestManager : IEnumerable<Quest>
	{
		private QuestManagerStateHandler _QuestAdded;
		private IList<Quest> _Quests = new List<Quest>();

		public ICharacter Character { get; private set; }

		public event QuestManagerStateHandler QuestAdded
		{
			add { _QuestAdded += value; }
			remove { _QuestAdded -= value; }
		}

		public QuestManager(ICharacter character)
		{
			Character = character;
		}

		/// <summary>
		/// Builds the quest tree of the info in a new context and returns its root, not yet started;
		/// QuestAdded sees the whole tree.
		/// </summary>
		public Quest Add(QuestInfo info)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			var quest = new Quest(new QuestContext(this), info, null);
			_Quests.Add(quest);

			QuestManagerStateHandler snapshot = _QuestAdded;
			if (snapshot != null) snapshot(quest);
			return quest;
		}

		#region IEnumerable implementation

		public IEnumerator<Quest> GetEnumerator()
		{
			return _Quests.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
