/*
 * Opens the address held in Url with Application.OpenURL whenever the button is clicked.
 */
using UnityEngine;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class OpenLinkBehaviour : BehaviourGenericBase<IHButton>
	{
 		private string _Url;
		public string Url
		{
			get { return this._Url; }
			set { this._Url = value; }
		}

		protected override void Deinitialize (IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize (IHButton target)
		{				
			target.Click += HandleTargetClicked;			
		}
		
		private void HandleTargetClicked ()
        {
			// The field is read at click time, so a Url changed after Initialize still takes
			// effect.
			Application.OpenURL(_Url);
		}
	}
}
