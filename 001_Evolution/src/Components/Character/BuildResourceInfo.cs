using System;
using UnityEngine;

namespace Evolution.Components.Character
{
	/// <summary>
	/// An item needed to build another one, and where it sits on that item's blueprint.
	/// </summary>
	[Serializable]
	public class BuildResourceInfo
	{
		public ItemInfo Item { get; private set; }
		public Vector2 BuildPosition { get; private set; }

		public BuildResourceInfo(ItemInfo item, Vector2 buildPosition)
		{
			Item = item;
			BuildPosition = buildPosition;
		}
	}
}
