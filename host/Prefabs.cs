using System;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World;
using Evolution.IndianHunter.World.Weapons;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>
	/// The objects of the levels, as the game's prefabs hold them: the player, its camera, the spirit animal, the thrown
	/// weapons, the aim preview's marks. Art is blank: meshes and clips are placeholders.
	/// </summary>
	public static partial class Prefabs
	{
		public static void Register()
		{
			Resources.RegisterPrefab("Prefabs/SpiritAnimal", SpiritAnimal);
			Resources.RegisterPrefab("Prefabs/IH_Spear_0", () => Weapon<SpearWeapon>("IH_Spear_0", IH_ItemType.WEAPON_Spear_0));
			Resources.RegisterPrefab("Prefabs/IH_Arrow", () => Weapon<ArrowWeapon>("IH_Arrow", IH_ItemType.WEAPON_Arrow));
			Resources.RegisterPrefab("Prefabs/IH_Tomahawk", () => Weapon<TomahawkWeapon>("IH_Tomahawk", IH_ItemType.WEAPON_Tomahawk));
			Resources.RegisterPrefab("Prefabs/PreviewMark", () => new GameObject("PreviewMark"));
			Resources.RegisterPrefab("Prefabs/IH_Weidenring", WillowRing);
			RegisterAnimals();
			RegisterWorld();
		}

		/// <summary>The animals' prefabs (PrefabsAnimals.cs).</summary>
		static partial void RegisterAnimals();

		/// <summary>The world's prefabs: the points' popup, the virtual weapons and their landing marks (PrefabsWorld.cs).</summary>
		static partial void RegisterWorld();

		/// <summary>The player: the riding player character with its controller, noise, animation and the child mesh.</summary>
		public static GameObject Player(Vector3 position)
		{
			var go = new GameObject("char_child") { tag = "Player", layer = LayerMask.NameToLayer("Player") };
			go.transform.position = position;
			CharacterController controller = go.AddComponent<CharacterController>();
			controller.center = new Vector3(0f, 0.9f, 0f);
			controller.height = 1.8f;
			controller.radius = 0.4f;
			go.AddComponent<Animation>();
			go.AddComponent<AudioSource>();
			go.AddComponent<NoiseSystem>();
			go.AddComponent<RidingAnimationController>();
			var mesh = new GameObject("fbx_char_child");
			mesh.transform.parent = go.transform;
			mesh.AddComponent<SkinnedMeshRenderer>();
			// The scent the player gives off: a particle system with its three parts.
			var scent = new GameObject("EvaporateParticles");
			scent.transform.parent = go.transform;
			scent.AddComponent<ParticleSystem>();
			for (int i = 0; i < 3; i++)
				new GameObject("EvaporateParticles_" + i, typeof(ParticleSystem)).transform.parent = scent.transform;
			var player = go.AddComponent<PlayerRideCharacter>();
			var mark = (GameObject)Resources.Load("Prefabs/PreviewMark");
			player.ShootPreviewObject = player.ShootPreviewTarget = player.ShootGroundHitAreaObject = mark;
			player.ShootTrailPreviewObject = player.ShootTrailPreviewTarget = player.ShootTrailGroundHitAreaObject = mark;
			MountClips(player);
			return go;
		}

		/// <summary>The main camera that follows the player.</summary>
		public static GameObject PlayerCamera()
		{
			var go = new GameObject("Main Camera") { tag = "MainCamera" };
			go.AddComponent<Camera>();
			go.AddComponent<AudioListener>();
			go.AddComponent<AudioSource>();
			go.AddComponent<CameraController>();
			return go;
		}

		/// <summary>The spirit animal: an NPC without a tree that runs to the active quest's place.</summary>
		private static GameObject SpiritAnimal()
		{
			var go = new GameObject("SpiritAnimal");
			go.AddComponent<CharacterController>().center = new Vector3(0f, 0.5f, 0f);
			go.AddComponent<Animation>();
			var npc = go.AddComponent<NpcCharacter>();
			npc.NpcType = Evolution.IndianHunter.NPC.Animal;
			npc.BehaviourTreeIdentifier = "";
			go.AddComponent<SpiritAnimalBehaviour>();
			var mesh = new GameObject("fbx_spirit");
			mesh.transform.parent = go.transform;
			mesh.AddComponent<SkinnedMeshRenderer>();
			return go;
		}

		/// <summary>The willow ring Akecheta shoots: it flies, and a thrown weapon that hits it on its way scores.</summary>
		private static GameObject WillowRing()
		{
			var go = new GameObject("IH_Weidenring");
			go.AddComponent<Rigidbody>();
			SphereCollider ring = go.AddComponent<SphereCollider>();
			ring.isTrigger = true;
			ring.radius = 0.3f;
			go.AddComponent<ItemTypeInfo>().ItemType = IH_ItemType.IH_LEVEL_01_WEIDENRING;
			go.AddComponent<Weidenring>();
			return go;
		}

		/// <summary>A thrown weapon: a rigid body that flies, its trail, and a wider trigger that opens the body parts of the animals it nears.</summary>
		private static GameObject Weapon<T>(string name, IH_ItemType type) where T : WeaponBase
		{
			var go = new GameObject(name) { tag = "Projectile" };
			go.AddComponent<Rigidbody>();
			CapsuleCollider shape = go.AddComponent<CapsuleCollider>();
			shape.radius = 0.05f;
			shape.height = 1f;
			shape.direction = 2;
			go.AddComponent<AudioSource>();
			go.AddComponent<ItemTypeInfo>().ItemType = type;
			go.AddComponent<T>();
			var trigger = new GameObject("NPCColliderSwitch");
			trigger.transform.parent = go.transform;
			trigger.AddComponent<SphereCollider>().isTrigger = true;
			trigger.GetComponent<SphereCollider>().radius = 2f;
			trigger.AddComponent("WeaponNPCColliderOnOffSwitcher");
			return go;
		}
	}
}
