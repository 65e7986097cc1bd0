/*
 * Steps the chosen difficulty backward on each click by following the current entry's Previous key
 * into Difficulty.Stats.
 */
using UnityEngine;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class PreviousDifficultyBehaviour : BehaviourGenericBase<IHButton>
	{
		#region implemented abstract members of Lanvovio.Mobile.BehaviourGenericBase[Evolution.IndianHunter.GUI.Controls.IHButton]
		protected override void Initialize (IHButton target)
		{
			target.Click += this.HandleTargetClicked;
		}

		protected override void Deinitialize (IHButton target)
		{
			target.Click -= this.HandleTargetClicked;
		}
		#endregion

		private void HandleTargetClicked ()
		{
			DifficultyStats chosen = Difficulty.Chosen;
			// Where a step lands depends on how the Stats entries link through Previous.
			Difficulty.Chosen = Difficulty.Stats[chosen.Previous];
		}
	}
}
