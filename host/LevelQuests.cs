using System.Linq;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.World.Items;
using Evolution.IndianHunter.World.Triggers;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>
	/// The objects a level's quests name (QuestLibrary): items to pick up or walk over, info signs, trigger zones, the
	/// world triggers of the level (cut scene, music, noise, NPC action, remove objects, single event), and the
	/// prefabs the quests and achievement rewards load. The player starts at the origin and looks along +z; the
	/// goals lie ahead of it in the order the quests ask for them.
	/// </summary>
	public static partial class Scenes
	{
		static partial void AddQuestContent(Level level, GameObject player)
		{
			RegisterQuestPrefabs();
			if (level == Level.Level_01)
			{
				Item<WalkByPickupItem>("IH_LEVEL_01_TRAIL", new Vector3(0f, 0f, 4f), IH_ItemType.TRAIL).Points = 20;
				InfoSign("IH_LEVEL_01_TIPI", new Vector3(1.5f, 0f, 10f), IH_ItemType.IH_LEVEL_01_TIPI);
				Zone("IH_LEVEL_01_AKECHETA", new Vector3(0f, 1.5f, 6f), new Vector3(4f, 3f, 1f)).AddComponent<TriggerActionSender>();
				WorldTriggers(12f, player);
				GameObject camp = Zone("IH_LEVEL_01_CAMP", new Vector3(0f, 1.5f, 23f), new Vector3(12f, 3f, 3f));
				camp.AddComponent<TriggerActionSender>();
				// The camp's zone is off until its goal begins.
				camp.AddComponent<TriggerComponentActionReceiver>().ActionName = "IH_LEVEL_01_CAMP";
			}
			else if (level == Level.Level_06)
			{
				// Behind the start: a zone that sends the level's horses away to a place.
				var place = new GameObject("HorsePlace");
				place.transform.position = new Vector3(20f, 0f, -8f);
				NpcActionTrigger npcs = Zone("NpcActionZone", new Vector3(0f, 1.5f, -2f), new Vector3(16f, 3f, 1f)).AddComponent<NpcActionTrigger>();
				npcs.NPCs = Object.FindObjectsOfType<HorseExtension>().Where(h => h.name == "anml_mustang").Select(h => h.gameObject).ToArray();
				npcs.Target = place;
			}
			else if (level == Level.Level_07)
			{
				IH_ItemType[] parts = { IH_ItemType.IH_LEVEL_07_BOW_WOOD, IH_ItemType.IH_LEVEL_07_BOW_ORNAMENTS, IH_ItemType.IH_LEVEL_07_BOW_LINEN, IH_ItemType.IH_LEVEL_07_BOW_STRING };
				for (int i = 0; i < parts.Length; i++)
					Item<WalkByPickupItem>(parts[i].ToString(), new Vector3(0f, 0f, 1f + i), parts[i]).Points = 10;
				InfoSign("IH_LEVEL_07_BIBER", new Vector3(1.5f, 0f, 6.5f), IH_ItemType.IH_LEVEL_07_BIBER);
			}
			else if (level == Level.Level_08)
			{
				InfoSign("IH_LEVEL_08_INFOWOLF", new Vector3(1.5f, 0f, 5f), IH_ItemType.IH_LEVEL_08_INFOWOLF);
			}
			else if (level == Level.Challenge_01)
			{
				for (int i = 1; i <= 3; i++)
					Item<WalkByPickupItem>("IH_CHALLENGE_01_TRAIL_" + i, new Vector3(0f, 0f, 2.5f * i), IH_ItemType.TRAIL).Points = 50;
			}
		}

		/// <summary>
		/// The prefabs of the quests' spawns (Prefabs/[item name]), the info sign (IHData.InfoPrefab) and the rewards
		/// of the achievements (Cloth/[reward]).
		/// </summary>
		private static void RegisterQuestPrefabs()
		{
			if (IHData.Instance.InfoPrefab == null)
			{
				Resources.RegisterPrefab("Prefabs/InfoSign", () =>
				{
					var sign = new GameObject("InfoSign");
					sign.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.2f);
					return sign;
				});
				IHData.Instance.InfoPrefab = (GameObject)Resources.Load("Prefabs/InfoSign");
			}
			Resources.RegisterPrefab("Prefabs/IH_Stone", () =>
			{
				GameObject stone = Item<PickupItem>("IH_Stone", Vector3.zero, IH_ItemType.TEST_Stone).gameObject;
				stone.GetComponent<PickupItem>().Points = 10;
				return stone;
			});
			foreach (string reward in new[] { "item_child_warshirt", "item_child_chestprotect", "item_child_quiver", "item_child_wolfskin", "item_child_shild" })
			{
				string name = reward;
				Resources.RegisterPrefab("Cloth/" + name, () => new GameObject(name).AddComponent<SkinnedMeshRenderer>().gameObject);
			}
		}

		/// <summary>
		/// An item of the given type with a trigger box: T is PickupItem (tapped: rays hit it) or WalkByPickupItem
		/// (walked over: rays pass it, as they pass the zones).
		/// </summary>
		private static T Item<T>(string name, Vector3 position, IH_ItemType type) where T : Component
		{
			GameObject item = Zone(name, position + new Vector3(0f, 0.25f, 0f), new Vector3(0.5f, 0.5f, 0.5f));
			if (typeof(T) == typeof(PickupItem)) item.layer = 0;
			item.AddComponent<ItemTypeInfo>().ItemType = type;
			return item.AddComponent<T>();
		}

		/// <summary>An info item: tapping its sign opens the learn box for the item type.</summary>
		private static void InfoSign(string name, Vector3 position, IH_ItemType type)
		{
			var sign = new GameObject(name);
			sign.transform.position = position;
			sign.AddComponent<ItemTypeInfo>().ItemType = type;
			sign.AddComponent<InfoItem>();
		}

		/// <summary>A trigger box on the ground, on the layer rays (taps, aiming) pass.</summary>
		internal static GameObject Zone(string name, Vector3 center, Vector3 size)
		{
			var zone = new GameObject(name) { layer = LayerMask.NameToLayer("Ignore Raycast") };
			zone.transform.position = center;
			BoxCollider box = zone.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
			return zone;
		}

		/// <summary>
		/// The world triggers, each a zone across the way ahead, from z on, 1.5 apart: a loud zone (a stream) that
		/// raises the player's noise, a music zone, a one-shot sound, a zone that removes the brushwood behind it, a camera cut
		/// scene. (Level_06 has the NPC action.)
		/// </summary>
		private static void WorldTriggers(float z, GameObject player)
		{
			Vector3 across = new Vector3(12f, 3f, 1f);
			Zone("NoiseZone", new Vector3(0f, 1.5f, z - 0.5f), new Vector3(12f, 3f, 2f)).AddComponent<NoiseTrigger>().NoiseInDecibel = 60f;

			var music = new GameObject("MusicController");
			music.AddComponent<AudioSource>().playOnAwake = false;
			music.AddComponent<MusicController>().MusicTracks = new[] { Resources.Load<AudioClip>("Sounds/music_level") };
			MusicTrigger musicZone = Zone("MusicZone", new Vector3(0f, 1.5f, z + 1.5f), across).AddComponent<MusicTrigger>();
			musicZone.MusicControllerObject = music;

			GameObject sound = Zone("SingleEventZone", new Vector3(0f, 1.5f, z + 3f), across);
			AudioSource once = sound.AddComponent<AudioSource>();
			once.playOnAwake = false;
			once.clip = Resources.Load<AudioClip>("Sounds/event");
			sound.AddComponent<SingleEventTrigger>().EventType = SingleEventType.Sound;

			var brush = new GameObject("Brushwood");
			brush.transform.position = new Vector3(0f, 0f, z + 5f);
			Component remove = Zone("RemoveObjectsZone", new Vector3(0f, 1.5f, z + 4.5f), across).AddComponent("RemoveObjectsTrigger");
			Field(remove, "ObjectsToRemove", new[] { brush });

			new GameObject("UICamera").AddComponent<Camera>().enabled = false;
			var cameraStart = new GameObject("CutSceneCamera");
			cameraStart.transform.position = new Vector3(6f, 4f, z + 6f);
			var cameraTarget = new GameObject("CutSceneTarget");
			cameraTarget.transform.position = new Vector3(0f, 1f, z + 13f);
			Component cutScene = Zone("CutSceneZone", new Vector3(0f, 1.5f, z + 6f), across).AddComponent("CutSceneController");
			Field(cutScene, "CameraPositionStart", cameraStart);
			Field(cutScene, "CutSceneTarget", cameraTarget);
			Field(cutScene, "PlayerObject", player);
			Field(cutScene, "CutSceneLength", 2f);
		}

		/// <summary>Sets a serialized field of a component whose class the game keeps internal, as a scene file would.</summary>
		private static void Field(Component component, string field, object value)
		{
			component.GetType().GetField(field).SetValue(component, value);
		}
	}
}
