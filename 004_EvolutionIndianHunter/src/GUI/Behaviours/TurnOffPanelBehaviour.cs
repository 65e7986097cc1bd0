/*
 * Hides the panel named by Target whenever the attached button is clicked.
 */
using UnityEngine;

using Lanvovio;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;

using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class TurnOffPanelBehaviour : BehaviourGenericBase<IHButton>
	{
		private string _target;
		
		public string Target
		{
			get
			{
				return _target;
			}
			set
			{
				Debug.Log("Gettin Here in URL SET " + value);
				_target = value;
			}
		}
		
		
		
		protected override void Deinitialize (IHButton target)
		{
			target.Click -= this.HandleTargetClicked;
		}

		protected override void Initialize (IHButton target)
		{
			target.Click += this.HandleTargetClicked;
		}

		private void HandleTargetClicked ()
		{
			
			// Target must name a Panel registered in UIContext; any other control makes the cast
			// yield null, and the next line then throws.
			var container = UIContext.Instance[Target] as Lanvovio.Mobile.UI.Panel;
			 
			container.Visible = false;
		}
	}
}
