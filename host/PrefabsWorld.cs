using Evolution.IndianHunter;
using Evolution.IndianHunter.GUI.Behaviours;
using Evolution.IndianHunter.Misc;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.World.Items;
using Evolution.IndianHunter.World.Weapons;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>
	/// The world's objects that the action channels and the weapons act on: the target board and its mark, the camp's fire
	/// and tipis, tracks that fade, the build place, the level border, the points' popup, and the virtual weapons with
	/// the marks their landing leaves (IHData).
	/// </summary>
	public static partial class Prefabs
	{
		static partial void RegisterWorld()
		{
			Resources.RegisterPrefab("Prefabs/PointText", () =>
			{
				var text = new GameObject("PointText");
				text.AddComponent<GUIText>();
				text.AddComponent("OneShotPointTextBehaviour");
				return text;
			});
			Resources.RegisterPrefab("Prefabs/VirtualSpear", () => VirtualWeapon<SpearTrailRenderer>("VirtualSpear"));
			Resources.RegisterPrefab("Prefabs/VirtualTomahawk", () => VirtualWeapon<TomahawkTrailRenderer>("VirtualTomahawk"));
			Resources.RegisterPrefab("Prefabs/VirtualArrow", () => VirtualWeapon<ArrowTrailRenderer>("VirtualArrow"));
			Resources.RegisterPrefab("Prefabs/SmallParticleEmitter", () => new GameObject("SmallParticleEmitter", typeof(DestroyParticlesAfterSeconds)));
			Resources.RegisterPrefab("Prefabs/WeaponTargetArea", () => new GameObject("WeaponTargetArea", typeof(MeshRenderer), typeof(DestroyAfterSeconds)));
		}

		/// <summary>The HUD's popup of the points earned, and the virtual weapons and their landing marks (IN_Main's IHData).</summary>
		public static void MainSceneData(GameObject ui)
		{
			IHData data = GameObject.Find("IHData").GetComponent<IHData>();
			ui.AddComponent<PointTextBehaviour>().textPrefab = (GameObject)Resources.Load("Prefabs/PointText");
			data.VirtualSpear = (GameObject)Resources.Load("Prefabs/VirtualSpear");
			data.VirtualTomahawk = (GameObject)Resources.Load("Prefabs/VirtualTomahawk");
			data.VirtualArrow = (GameObject)Resources.Load("Prefabs/VirtualArrow");
			data.SmallParticleEmitter = (GameObject)Resources.Load("Prefabs/SmallParticleEmitter");
			data.WeaponTargetArea = (GameObject)Resources.Load("Prefabs/WeaponTargetArea");
		}

		/// <summary>A weapon's virtual twin: it flies as the weapon would (its trail renderer script), draws its trail and marks where it lands.</summary>
		private static GameObject VirtualWeapon<T>(string name) where T : TrailRendererBase
		{
			var go = new GameObject(name);
			CapsuleCollider shape = go.AddComponent<CapsuleCollider>();
			shape.radius = 0.05f;
			shape.height = 1f;
			shape.direction = 2;
			go.AddComponent<T>();
			return go;
		}

		/// <summary>
		/// Level 01's target board on its stand, its face turned to the given point, with the mark above it that shows
		/// (a flag turned to the player and a glow) while the practice runs. The face is 1.6 m square, so that every point
		/// of it lies within the 1.2 m that Darthboard scores.
		/// </summary>
		public static void TargetBoard(Vector3 position, Vector3 facing)
		{
			var board = new GameObject("IH_LEVEL_01_TARGET");
			board.transform.position = position;
			board.transform.LookAt(new Vector3(facing.x, position.y, facing.z));
			board.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1.6f, 0.2f);
			board.AddComponent<MeshRenderer>();
			board.AddComponent<Darthboard>().ActionName = "IH_LEVEL_01_TARGET";

			var mark = new GameObject("TargetMark");
			mark.transform.position = position + new Vector3(0f, 2f, 0f);
			new GameObject("TargetFlag", typeof(MeshRenderer)).transform.parent = mark.transform;
			new GameObject("TargetGlow", typeof(ParticleSystem)).transform.parent = mark.transform;
			mark.AddComponent<GameObjectActionReciever>().ActionName = "IH_LEVEL_01_TARGET";
			mark.AddComponent<Billboard>();
		}

		/// <summary>The camp: its fire that burns once the way to the camp begins, and its tipis that show when the player comes in view of them.</summary>
		public static void Camp(Vector3 position, GameObject player)
		{
			var fire = new GameObject("IH_LEVEL_01_CAMPFIRE");
			fire.transform.position = position + new Vector3(3f, 0f, 0f);
			fire.AddComponent<ParticleEmitterActionReceiver>().ActionName = "IH_LEVEL_01_CAMPFIRE";
			fire.GetComponent<ParticleSystem>().playOnAwake = false;

			var tipis = new GameObject("CampTipis");
			tipis.transform.position = position + new Vector3(0f, 0f, 4f);
			for (int i = 0; i < 2; i++)
			{
				var tipi = new GameObject("CampTipi_" + i);
				tipi.transform.parent = tipis.transform;
				tipi.transform.localPosition = new Vector3(i * 6f - 3f, 0f, 0f);
				tipi.AddComponent<MeshRenderer>().enabled = false;
			}
			var view = Scenes.Zone("CampViewZone", position + new Vector3(0f, 1.5f, -4.5f), new Vector3(12f, 3f, 1f)).AddComponent<SimpleSwitchRendererOnTrigger>();
			view.ToBeTriggeredBy = player;
			view.ParentWithChildrenToBeSwitchedOn = tipis;
		}

		/// <summary>Tracks on the way that fade a while after the player walked over them.</summary>
		public static void Footprints(Vector3 position, GameObject player)
		{
			var tracks = new GameObject("Footprints", typeof(MeshRenderer));
			tracks.transform.position = position;
			GameObject zone = Scenes.Zone("FootprintsZone", position + new Vector3(0f, 1.5f, 0f), new Vector3(4f, 3f, 1f));
			zone.transform.parent = tracks.transform;
			DestroyTimer timer = zone.AddComponent<DestroyTimer>();
			timer.triggeredBy = player;
			timer.Time = 2f;
		}

		/// <summary>The place where the bow is built: shown while the build interface is open.</summary>
		public static void BuildPlace(Vector3 position)
		{
			var place = new GameObject("IH_LEVEL_07_BUILDPLACE");
			place.transform.position = position;
			place.AddComponent<MeshRenderer>().enabled = false;
			place.AddComponent<GameObjectActionReceiver>().ActionName = "BUILD_ACTION";
		}

		/// <summary>The invisible border on one side of a level: a thrown weapon that crosses it hands the camera back to the player.</summary>
		public static void LevelBorder(Vector3 center, Vector3 size)
		{
			GameObject border = Scenes.Zone("WeaponLevelBorder", center, size);
			border.layer = LayerMask.NameToLayer("LevelBorderTrigger");
			border.AddComponent<WeaponLevelBorder>();
		}
	}
}
