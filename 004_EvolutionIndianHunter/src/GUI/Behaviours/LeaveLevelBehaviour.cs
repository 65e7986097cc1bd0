/*
 * A button behaviour that calls StateManager.LeaveLevel(true, false) on each click. Initialize and
 * Deinitialize attach and detach the click handler.
 */
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class LeaveLevelBehaviour : BehaviourGenericBase<IHButton>
	{
		#region implemented abstract members of Lanvovio.Mobile.BehaviourGenericBase[Evolution.IndianHunter.GUI.Controls.IHButton]


		protected override void Deinitialize (IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize (IHButton target)
		{
			target.Click += HandleTargetClicked;
		}
		#endregion
		
		private void HandleTargetClicked()
		{			
			StateManager.LeaveLevel(true, false);
			
		}
		
	}
	
}
