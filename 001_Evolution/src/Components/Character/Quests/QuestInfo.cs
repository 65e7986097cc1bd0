/*
 * Stores the definition and per-quest state of a quest: nested quests, conditions, triggers
 * grouped by start, stop, complete and fail, and references to quests activated on completion or
 * failure. The public constructor copies each optional sequence into a new list and creates a
 * fresh QuestStateManager. Scalar settings such as priority, visibility and locations stay
 * settable after construction.
 */
using Evolution.Common;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Evolution.Components.Character.Quests {
	/// <summary>
	/// Defines information, state and conditions for a Quest.
	/// </summary>
	[Serializable]
	public class QuestInfo : ComponentInfo {

		public IList<QuestInfo> Childs {
			get;
			private set;
		}

		public IList<ConditionInfo> Conditions {
			get;
			private set;
		}
		
		public IList<TriggerInfo> CompleteTriggers {
			get;
			private set;
		}

		public IList<TriggerInfo> FailedTriggers {
			get;
			private set;
		}
		
		public IList<TriggerInfo> StartTriggers {
			get;
			private set;
		}
		public IList<TriggerInfo> StopTriggers {
			get;
			private set;
		}
		public IList<QuestReferenceInfo> CompleteQuestActivations {
			get;
			private set;
		}
		public IList<QuestReferenceInfo> FailedQuestActivations {
			get;
			private set;
		}

		/// <summary>
		/// The default priority.
		/// </summary>
		public int DefaultPriority {
			get;
			set;
		}

		public QuestCompleteResult QuestResult {
			get;
			set;
		}

		public QuestStateManager StateManager {
			get;
			private set;
		}

		public bool IsActiveByDefault {
			get;
			set;
		}

		public bool InvisibleToPlayer {
			get;
			set;
		}

		/// <summary>
		/// Location and LocationObject are separate arrays, and no code here keeps them matched in
		/// length or non-null.
		/// </summary>
		public string[] Location {
			get;
			set;
		}

		public GameObject[] LocationObject {
			get;
			set;
		}

		public AIQuestInfo AIInfo {
			get;
			set;
		}

		//Constructor
		public QuestInfo(uint id, IEnumerable<QuestInfo> childs = null, IEnumerable<TriggerInfo> startTriggers = null, IEnumerable<TriggerInfo> stopTriggers = null, IEnumerable<TriggerInfo> completedTriggers = null, IEnumerable<TriggerInfo> failedTriggers = null, IEnumerable<ConditionInfo> conditions = null, IEnumerable<QuestReferenceInfo> completeQuestActivations = null, IEnumerable<QuestReferenceInfo> failedQuestActivations = null) : base(id) {
			// A new quest starts with a successful result until something sets QuestResult.
			QuestResult = QuestCompleteResult.Success;
			StateManager = new QuestStateManager();
			
			// Each null argument becomes an empty list and each supplied sequence is copied. These
			// lists are therefore never null after this constructor, and later changes to the
			// caller's sequences do not reach them.
			Childs = childs == null ? new List<QuestInfo>() : new List<QuestInfo>(childs);
			Conditions = conditions == null ? new List<ConditionInfo>() : new List<ConditionInfo>(conditions);

			StopTriggers = stopTriggers == null ? new List<TriggerInfo>() : new List<TriggerInfo>(stopTriggers);
			StartTriggers = startTriggers == null ? new List<TriggerInfo>() : new List<TriggerInfo>(startTriggers);
			FailedTriggers = failedTriggers == null ? new List<TriggerInfo>() : new List<TriggerInfo>(failedTriggers);
			CompleteTriggers = completedTriggers == null ? new List<TriggerInfo>() : new List<TriggerInfo>(completedTriggers);
			
			CompleteQuestActivations = completeQuestActivations == null ? new List<QuestReferenceInfo>() : new List<QuestReferenceInfo>(completeQuestActivations);
			FailedQuestActivations = failedQuestActivations == null ? new List<QuestReferenceInfo>() : new List<QuestReferenceInfo>(failedQuestActivations);
		}

		/// <summary>
		/// Leaves every list property and StateManager null and QuestResult at its default value,
		/// so code handling a quest built this way cannot rely on the non-null lists set up by the
		/// public constructor.
		/// </summary>
		protected QuestInfo() {

		}

		public override string ToString() {
			return string.Format ("[QuestInfo Name:{0}]", Name);
		}
	}
}
