/*
 * Marks a game object with an item type that scoring code looks up.
 */
namespace Evolution.IndianHunter.World {
	using UnityEngine;

	[AddComponentMenu("! EVO !/Items/TypeInfo-Item")]
	public class ItemTypeInfo : MonoBehaviour {
		public IH_ItemType ItemType = IH_ItemType.TEST_Stone;
	}
}
