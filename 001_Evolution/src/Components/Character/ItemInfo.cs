using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Evolution.Components.Character
{
	/// <summary>
	/// An item a character can hold in the inventory and, where attachable, in a sheet slot of a
	/// fitting usage. An item with build resources is built from them.
	/// </summary>
	[Serializable]
	public class ItemInfo : ComponentInfo
	{
		#region Properties
		public UsageType UsageType { get; protected set; }

		public bool IsAttachable { get; protected set; }

		public Texture Icon { get; set; }

		/// <summary>
		/// Resource path of the large picture (the learn box picture or the build blueprint).
		/// </summary>
		public string IconLarge { get; set; }

		/// <summary>
		/// Where Icon is drawn on the blueprint once the item is built.
		/// </summary>
		public Vector2 IconPosition { get; set; }

		public IList<BuildResourceInfo> BuildResources { get; private set; }

		public bool HasBuildResources { get { return BuildResources.Count > 0; } }
		#endregion

		public ItemInfo(uint id) : base(id)
		{
			BuildResources = new List<BuildResourceInfo>();
		}

		protected ItemInfo()
		{
			BuildResources = new List<BuildResourceInfo>();
		}

		#region Methods
		/// <summary>
		/// True when the character's inventory holds at least one of every resource.
		/// </summary>
		public bool HasAllBuildResources(ICharacter character)
		{
			return BuildResources.All(r => character.Inventory.Any(slot => slot.Item == r.Item && slot.Count > 0));
		}

		/// <summary>
		/// Takes one of every resource out of the character's inventory and puts this item in.
		/// </summary>
		public void Build(ICharacter character)
		{
			foreach (BuildResourceInfo resource in BuildResources)
				character.Inventory.CreateSlot(resource.Item).Count -= 1;
			character.Inventory.CreateSlot(this).Count += 1;
		}
		#endregion
	}
}
