/*
 * Shows one named UI control out of a group and hides the rest when the attached button is
 * clicked. Content supplies the group as a semicolon-separated list of control names and
 * ActiveView names the one to show; both must be set before the first click, since the click
 * handler loops over the split list.
 */
using System;

using UnityEngine;

using Lanvovio;

using Evolution.IndianHunter.GUI.Controls;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	public class SwitchDisplayedContentBehaviour : Lanvovio.Mobile.BehaviourGenericBase<IHButton>
	{
		private string[] _Content;
		
		public string Content
		{
			set
			{
				// Split does not trim, so "menu; shop" yields " shop" with a leading space, which
				// will not match a control named "shop".
				this._Content = value.Split(';');
			}
		}
		
		private string _ActiveView;
		
		public string ActiveView
		{
			get
			{
				return _ActiveView;
			}
			set
			{
				_ActiveView = value;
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
			StateManager.ButtonClicked ();
			
			foreach(var view in _Content)
			{
				var control = Lanvovio.Mobile.UIContext.Instance
				        .GetComponent<Lanvovio.Mobile.UI.Control>(view, true);
				
				if(control != null)
				{
					if(view == _ActiveView)
					{
						control.Visible = true;
						Debug.Log ("Set Visible TRUE on: " + view);
					}
					else
					{
						control.Visible = false;
						Debug.Log ("Set Visible False on: " + view);
					}
				}
				else Debug.LogWarning("SwitchDisplayedContentBehaviour hasnt found: " + view);
			}
		}
	}
}
