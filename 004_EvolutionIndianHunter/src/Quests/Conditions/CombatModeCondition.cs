using System;
using Evolution.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
	/// <summary>
	/// Completes when the combat mode of the player changes (a weapon is drawn or put away).
	/// </summary>
	class CombatModeCondition : Condition
	{
		public CombatModeConditionInfo Info { get; private set; }

		public CombatModeCondition(QuestContext context, CombatModeConditionInfo info)
			: base(context)
		{
			Info = info;
		}

		protected override void Start()
		{
			base.Start();
			Resume();
		}

		private void HandleCombatModeChanged(Boolean combatMode)
		{
			Completed = true;
		}

		protected override void Stop()
		{
			StateManager.CombatModeChanged -= HandleCombatModeChanged;
		}

		protected override void Pause()
		{
			Stop();
		}

		protected override void Resume()
		{
			StateManager.CombatModeChanged += HandleCombatModeChanged;
		}
	}
}
