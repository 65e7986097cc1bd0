using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IndianHunter.World;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
	/// <summary>
	/// Opens the in-game menu, pausing the game, or closes it again, as the back key does.
	/// </summary>
	public class ToggleIngameMenuBehaviour : BehaviourGenericBase<IHButton>
	{
		protected override void Deinitialize(IHButton target)
		{
			target.Click -= HandleTargetClicked;
		}

		protected override void Initialize(IHButton target)
		{
			target.Click += HandleTargetClicked;
		}

		private void HandleTargetClicked()
		{
			StateManager.ButtonClicked();
			if (StateManager.UIType != UIType.IngameMenu)
			{
				StateManager.UIType = UIType.IngameMenu;
				Time.timeScale = 0f;
				RaycastListener.Instance.Active = false;
			}
			else
			{
				StateManager.UIType = UIType.Game;
				Time.timeScale = 1f;
				RaycastListener.Instance.Active = true;
			}
		}
	}
}
