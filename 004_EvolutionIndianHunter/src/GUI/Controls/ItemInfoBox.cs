using System;
using System.Collections.Generic;
using Evolution.Components.Character;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	/// <summary>
	/// The learn box: shows the learn card of an info item the player found (ItemInfo.IconLarge)
	/// and pauses the game until it is tapped. The first find of an item in a level credits its
	/// points as feather points. Closing raises LearnBoxClosed with the item.
	/// </summary>
	public class ItemInfoBox : IHButton
	{
		private readonly HashSet<ItemInfo> _Credited = new HashSet<ItemInfo>();
		private Action<ItemInfo> _LearnBoxClosed;
		private ItemInfo _Item;

		public event Action<ItemInfo> LearnBoxClosed
		{
			add { _LearnBoxClosed += value; }
			remove { _LearnBoxClosed -= value; }
		}

		public ItemInfoBox(string name = null)
			: base(name)
		{
			Visible = false;
			StateManager.InfoItemRegistered += HandleInfoItemRegistered;
			StateManager.LevelLoading += HandleLevelLoading;
			Click += HandleClick;
		}

		public override void Dispose()
		{
			StateManager.InfoItemRegistered -= HandleInfoItemRegistered;
			StateManager.LevelLoading -= HandleLevelLoading;
			base.Dispose();
		}

		private void HandleInfoItemRegistered(ItemInfo item, int points)
		{
			_Item = item;
			Texture = ItemLibrary.LoadTexture(item.IconLarge);
			if (_Credited.Add(item))
			{
				StateManager.LevelStates.FeatherPoints += points;
			}
			Visible = true;
			Time.timeScale = 0f;
			new ActionData(this, "learnbox", ActionState.Started).Send("PAUSE");
		}

		private void HandleClick()
		{
			Visible = false;
			Time.timeScale = 1f;
			new ActionData(this, "learnbox", ActionState.Stopped).Send("PAUSE");
			Action<ItemInfo> tmp = _LearnBoxClosed;
			if (tmp != null) { tmp(_Item); }
		}

		private void HandleLevelLoading(Level level)
		{
			_Credited.Clear();
			Visible = false;
		}
	}
}
