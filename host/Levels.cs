using System;
using System.Collections.Generic;
using Evolution.IndianHunter;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World.Items;
using Evolution.IndianHunter.World;
using UnityEngine;

namespace Evolution.Host
{
	public static partial class Scenes
	{
		/// <summary>The quest items and triggers of a level, added once its player stands (LevelQuests.cs).</summary>
		static partial void AddQuestContent(Level level, GameObject player);

		/// <summary>The levels' scenes, by the scene name each Level converts to.</summary>
		private static void RegisterLevels()
		{
			Prefabs.Register();
			// Every level the menus list: one without contents of its own is the plain level (ground, wind, the player, the
			// camera), left through the in-game menu; the levels below replace theirs.
			for (int i = 0; i < Level.Count; i++)
				RegisterLevel((Level)(Evolution.IndianHunter.Types.LevelID)i, new Vector3(0f, 0f, 0f), player => { });
			// The first level: the player with spears, and off the quests' way a group of hares that wander, sense the
			// player and flee.
			RegisterLevel(Level.Level_01, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Waypoints("HareWaypoint", new Vector3(40f, 0f, 30f), 12f, 6);
				for (int i = 0; i < 3; i++)
					Prefabs.Animal<AnimalExtension>("anml_hare_" + i, AnimalType.Hare, "Prey", new Vector3(38f + i * 2f, 0f, 30f), player, "HareWaypoint", 4).GroupIdentifier = "Hares01";
				// Beside the way: tracks that fade once walked over, the target board, the camp's fire and tipis.
				Prefabs.Footprints(new Vector3(0f, 0f, 5.5f), player);
				Prefabs.TargetBoard(new Vector3(-5f, 1f, 7f), new Vector3(0f, 0f, 7f));
				Prefabs.Camp(new Vector3(0f, 0f, 25f), player);
				// Akecheta across the way from the board: his NPC quest turns him to the child and shoots the willow ring.
				Prefabs.Person<AkechetaExtension>("char_akecheta", NPC.Akecheta, new Vector3(5f, 0f, 6f), player);
			});
			// The bison hunt: a herd grazing ahead; once found (the quest's hunt action), the bison hit runs off wounded to the
			// escape point, and its wound is kept for Level_04.
			RegisterLevel(Level.Level_02, new Vector3(0f, 0f, 0f), player =>
			{
				foreach (BisonExtension bison in Prefabs.BisonHerd(new Vector3(0f, 0f, 8.5f), player, null))
				{
					bison.MinWaypointChangeWaitTime = 20f;
					bison.MaxWaypointChangeWaitTime = 40f;
				}
				new GameObject("EscapePoint").AddComponent<BisonWaypoint>().transform.position = new Vector3(60f, 0f, 80f);
			});
			// The player walks searching here: the animation controller plays the SearchWalk clip.
			RegisterLevel(Level.Level_03, new Vector3(0f, 0f, 0f), player =>
				player.GetComponent<Animation>().clips = new[] { new AnimationClip { name = "SearchWalk", wrapMode = WrapMode.Loop } });
			// The herd of the bison wounded in Level_02 (group Level4BisonGroup2): the wounded one carries the spear there.
			RegisterLevel(Level.Level_04, new Vector3(0f, 0f, 0f), player =>
				Prefabs.BisonHerd(new Vector3(0f, 0f, 8f), player, "Level4BisonGroup2")[1].IsWounded = true);
			// Bison herds that move and flee together.
			foreach (Level level in new[] { Level.Level_05, Level.Level_13 })
				RegisterLevel(level, new Vector3(0f, 0f, 0f), player => Prefabs.BisonHerd(new Vector3(0f, 0f, 8f), player, null));
			// The horse level: a horse to mount and ride, and a bison herd.
			RegisterLevel(Level.Level_06, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Horse(new Vector3(0f, 0f, 10f), player);
				// The injured crow warrior by his horse: once he senses the child he runs to it, mounts and flees with
				// two more horses to a far one of the horses' waypoints.
				Prefabs.Waypoints("MustangWaypoint", new Vector3(40f, 0f, 60f), 30f, 6);
				Prefabs.Crow("char_crow", new Vector3(8f, 0f, 15f), player, Prefabs.Horse(new Vector3(12f, 0f, 18f), player),
					Prefabs.Horse(new Vector3(14f, 0f, 21f), player), Prefabs.Horse(new Vector3(15f, 0f, 16f), player));
				Prefabs.Waypoints("BisonWaypoint", new Vector3(-30f, 0f, 40f), 15f, 6);
				for (int i = 0; i < 3; i++)
					Prefabs.Animal<BisonExtension>("anml_bison_" + i, AnimalType.Bison, null, new Vector3(-30f + i * 3f, 0f, 40f), player, "BisonWaypoint", 12);
			});
			// The wolf level: a wolf pack and a grizzly.
			RegisterLevel(Level.Level_08, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Waypoints("WolfWaypoint", new Vector3(0f, 0f, 40f), 12f, 6);
				for (int i = 0; i < 2; i++)
					Prefabs.Animal<WolfExtension>("anml_wolf_" + (i + 1), AnimalType.Wolf, null, new Vector3(i * 4f, 0f, 35f), player, "WolfWaypoint", 12);
				Prefabs.Waypoints("GrizzlyWaypoint", new Vector3(40f, 0f, 20f), 10f, 6);
				Prefabs.Animal<GrizzlyExtension>("anml_grizzly", AnimalType.Grizzly, null, new Vector3(40f, 0f, 20f), player, "GrizzlyWaypoint", 24);
			});
			// A hunting level with all three weapons: hares that flee and a cougar that attacks; vultures come to the
			// carcasses.
			RegisterLevel(Level.Level_07, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Waypoints("HareWaypoint", new Vector3(0f, 0f, 30f), 20f, 6);
				for (int i = 0; i < 3; i++)
					Prefabs.Animal<AnimalExtension>("anml_hare_" + i, AnimalType.Hare, "Prey", new Vector3(i * 3f, 0f, 8f + i * 3f), player, "HareWaypoint", 4).GroupIdentifier = "Hares07";
				Prefabs.Waypoints("CougarWaypoint", new Vector3(25f, 0f, 20f), 10f, 6);
				Prefabs.Animal<AnimalExtension>("anml_cougar", AnimalType.Cougar, "Predator", new Vector3(15f, 0f, 12f), player, "CougarWaypoint", 12).GroupIdentifier = "Cougars";
				// The coyote reads no tag: its waypoints are its list, as a scene sets them.
				var coyote = Prefabs.Animal(Type.GetType("Evolution.IndianHunter.Character.NPC.CoyoteExtension, EvolutionIndianHunter"), "anml_coyote", AnimalType.Coyote, null, new Vector3(-40f, 0f, 40f), player, "", 8);
				coyote.Waypoints = Prefabs.Waypoints("CoyoteWaypoint", new Vector3(-40f, 0f, 40f), 10f, 6);
				// The beaver (the level's learn box) by the stream, on its own waypoints.
				Prefabs.Waypoints("BeaverWaypoint", new Vector3(-25f, 0f, -20f), 8f, 6);
				Prefabs.Animal<BeaverExtension>("anml_beaver", AnimalType.Beaver, null, new Vector3(-25f, 0f, -20f), player, "", 4);
				Prefabs.VultureEmitter(new Vector3(0f, 0f, -100f));
				Prefabs.FishStream(new Vector3(-20f, 0.5f, -10f));
				Prefabs.Bird(new Vector3(0f, 15f, 30f));
				// The bow's build place, and the level's border behind the start (east of the beaver's stream).
				Prefabs.BuildPlace(new Vector3(2f, 0f, 5f));
				Prefabs.LevelBorder(new Vector3(45f, 10f, -20f), new Vector3(110f, 40f, 2f));
			});
			// The wapiti level: a wapiti herd whose sound follows what most of them do, a carcass the vultures come to, and
			// a womblee that walks its waypoints, plays each one's clip and idles.
			RegisterLevel(Level.Level_09, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Waypoints("WapitiWaypoint", new Vector3(0f, 0f, 45f), 15f, 6);
				var herd = new List<NPCBaseWithBodyParts>();
				// The herd shares its looping walk and run clips, as a prefab's animals do: the step event goes on them once.
				AnimationClip[] clips = { new AnimationClip { name = "Walk", wrapMode = WrapMode.Loop }, new AnimationClip { name = "Run", wrapMode = WrapMode.Loop } };
				for (int i = 0; i < 3; i++)
				{
					herd.Add(Prefabs.Animal<WapitiExtension>("anml_wapiti_" + i, AnimalType.Wapiti, null, new Vector3(i * 3f, 0f, 35f), player, "", 12));
					herd[i].animation.clips = clips;
					Prefabs.Sounds(herd[i], "Wapiti", new[] { "Walk" }, new[] { "wapiti_step" });
				}
				Prefabs.HerdSound("WapitiHerd", herd, new[] { "Walk", "Run" }, new[] { "wapiti_herd_walk", "wapiti_herd_run" });
				Prefabs.VultureEmitter(new Vector3(0f, 0f, -100f));
				Prefabs.Carcass("anml_wapiti_carcass", new Vector3(30f, 0f, 10f));
				var stops = Prefabs.Waypoints("WombleeWaypoint", new Vector3(-30f, 0f, 20f), 6f, 4, typeof(WombleeWaypoint));
				foreach (WombleeWaypoint stop in stops)
				{
					stop.LookAtDirection = stop.transform.position - new Vector3(-30f, 0f, 20f);
					stop.DestinationPointAnimation = new AnimationClip { name = "Sniff" };
				}
				Prefabs.RandomIdle(Prefabs.Animal<WombleeExtension>("anml_womblee", AnimalType.Porcupine, null, new Vector3(-30f, 0f, 14f), player, "WombleeWaypoint", 4), 3);
			});
			// The rattlesnake level: a snake that rattles when it notices the player and bites, prairie dogs that watch the
			// player and flee as a group, and a badger on its own waypoints.
			RegisterLevel(Level.Level_10, new Vector3(0f, 0f, 0f), player =>
			{
				Prefabs.Waypoints("SnakeWaypoint", new Vector3(0f, 0f, 12f), 3f, 5);
				Prefabs.Sounds(Prefabs.Animal<SnakeExtension>("anml_rattlesnake", AnimalType.Rattlesnake, null, new Vector3(0f, 0f, 12f), player, "", 4), "Rattlesnake", new[] { "Attention", "Attack" }, new[] { "snake_rattle", "snake_bite" });
				Prefabs.Waypoints("PrairieDogWaypoint", new Vector3(30f, 0f, 20f), 12f, 6);
				for (int i = 0; i < 3; i++)
				{
					var dog = Prefabs.Animal<PrairieDogExtension>("anml_prairiedog_" + i, AnimalType.PrairieDog, null, new Vector3(25f + i * 2f, 0f, 15f), player, "", 2);
					dog.tag = dog.BelongsToRefugeeGroupTag = "PrairieDogs";
				}
				Prefabs.Waypoints("BadgerWaypoint", new Vector3(-30f, 0f, 25f), 10f, 6);
				Prefabs.Animal<BadgerExtension>("anml_badger", AnimalType.Badger, null, new Vector3(-30f, 0f, 20f), player, "", 6);
			});
			// The crows' camp ahead: a crow warrior by the camp fire (his home waypoint: he carves there) walks between the
			// fire, the watch, the pee place and the horses, and follows and attacks the child he senses.
			RegisterLevel(Level.Level_11, new Vector3(0f, 0f, 0f), player =>
			{
				Vector3 camp = new Vector3(0f, 0f, 60f);
				CrowExtension crow = Prefabs.Person<CrowExtension>("char_crow", NPC.Crow, camp + new Vector3(0f, 0f, -2f), player);
				string[] names = { "HomeWaypoint", "IdleCampFireWP", "WatchWP", "PeeWP", "IdleHorsesWP" };
				Vector3[] places = { new Vector3(0f, 0f, -2f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, -10f), new Vector3(10f, 0f, 5f), new Vector3(-10f, 0f, 5f) };
				for (int i = 0; i < names.Length; i++)
				{
					var point = new GameObject(names[i]) { tag = "CrowWaypoint" };
					point.transform.position = camp + places[i];
					var waypoint = point.AddComponent<CrowLevel_11_Waypoint>();
					waypoint.MaxDistance = 0.2f;
					waypoint.LookAtDirection = -places[i].normalized;
					if (i == 0) crow.HomeWaypoint = waypoint;
				}
				crow.CarvingTools = new[] { new GameObject("CarvingKnife"), new GameObject("CarvingWood") };
				foreach (GameObject tool in crow.CarvingTools)
				{
					tool.transform.parent = crow.transform;
					tool.SetActive(false);
				}
			});
			// The ride home: the player starts on Chayton's horse, a captured horse follows; behind, two crow warriors by
			// their horses, whom a first cut scene shows: they mount and follow. Ahead, where Akecheta waits by his horse,
			// the end sequence: Chayton gets off, walks to Akecheta, they embrace, mount and ride off. (Nobody here
			// senses the player: the horses and riders only follow and play the end.)
			RegisterLevel(Level.Level_12, new Vector3(0f, 0f, 0f), player =>
			{
				var horse = GameObject.Find("anml_mustang@readyForRidingChayton").GetComponent<HorseExtension>();
				HorseExtension follower = Prefabs.Horse(new Vector3(-3f, 0f, -22f), null);
				follower.name = "anml_mustang_follow";
				CrowExtension crowA = Prefabs.Crow("char_crow_a", new Vector3(-6f, 0f, -2f), null, Prefabs.Horse(new Vector3(-8f, 0f, -4f), null));
				CrowExtension crowB = Prefabs.Crow("char_crow_b", new Vector3(6f, 0f, -2f), null, Prefabs.Horse(new Vector3(8f, 0f, -4f), null));
				new GameObject("UICamera").AddComponent<Camera>().enabled = false;
				Component crows = Zone("CutSceneZone", new Vector3(0f, 1.5f, 4f), new Vector3(20f, 3f, 1f)).AddComponent("CutSceneController");
				Field(crows, "CameraPositionStart", Place("CutSceneCamera", new Vector3(0f, 4f, 8f)));
				Field(crows, "CutSceneTarget", Place("CutSceneTarget", new Vector3(0f, 1f, -3f)));
				Field(crows, "PlayerObject", player);
				Field(crows, "CrowToFollow", new[] { crowA.gameObject, crowB.gameObject });
				Field(crows, "CutSceneLength", 2f);

				var chayton = Prefabs.Rider<CutSceneExtension>("char_chayton", NPC.Akecheta, new Vector3(0f, 0f, -30f), null, horse);
				chayton.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
				var akecheta = Prefabs.Rider<CutSceneExtension>("char_akecheta", NPC.Akecheta, new Vector3(0f, 0f, 48f), null, Prefabs.Horse(new Vector3(4f, 0f, 48f), null));
				chayton.AkechetaNPC = akecheta.gameObject;
				chayton.ChaytonWaypoint_WalkTo_1 = Place("ChaytonWaypoint_WalkTo_1", new Vector3(0f, 0f, 45f), true);
				chayton.ChaytonWaypoint_WalkTo_2 = Place("ChaytonWaypoint_WalkTo_2", new Vector3(-3f, 0f, 44f), true);
				chayton.ChaytonHorse_WalkTo = Place("ChaytonHorse_WalkTo", new Vector3(-3f, 0f, 45f));
				chayton.ChaytonWaypoint_RideTo_1 = Place("ChaytonWaypoint_RideTo_1", new Vector3(-20f, 0f, 90f));
				chayton.AkechetaWaypoint_WalkTo_1 = Place("AkechetaWaypoint_WalkTo_1", new Vector3(0f, 0f, 46.5f), true);
				chayton.AkechetaWaypoint_WalkTo_2 = Place("AkechetaWaypoint_WalkTo_2", new Vector3(3f, 0f, 46f), true);
				chayton.AkechetaHorse_WalkTo = Place("AkechetaHorse_WalkTo", new Vector3(3f, 0f, 47f));
				chayton.AkechetaWaypoint_RideTo = Place("AkechetaWaypoint_RideTo", new Vector3(-17f, 0f, 90f));
				chayton.CameraPosition = Place("EndCamera", new Vector3(8f, 3f, 44f));

				var ride = player.GetComponent<PlayerRideCharacter>();
				ride.HorseToFollowInLevel12 = new[] { follower.gameObject };
				ride.Akecheta = akecheta.gameObject;
				ride.CrowAToHide = crowA.gameObject;
				ride.CrowBToHide = crowB.gameObject;
				ride.ChildNPC = chayton.gameObject;
				ride.CameraPosition = Place("RideEndCamera", new Vector3(6f, 3f, 36f));
				ride.FollowHorsePosition = Place("FollowHorsePosition", new Vector3(-6f, 0f, 40f));
				GameObject home = Zone("IH_LEVEL_12_HOME", new Vector3(0f, 1.5f, 40f), new Vector3(20f, 3f, 2f));
				home.AddComponent<TriggerActionSender>();
				home.AddComponent("CutSceneTrigger");
			}, () => Prefabs.Horse(new Vector3(0f, 0f, 0f), null).name = "anml_mustang@readyForRidingChayton");
		}

		private static void RegisterLevel(Level level, Vector3 start, Action<GameObject> contents, Action beforePlayer = null)
		{
			Engine.RegisterScene(level, () =>
			{
				BuildGround();
				new GameObject("WindObject").AddComponent<WindObject>();
				new GameObject("anml_spirit_enter_effect", typeof(Animation));
				// What the player's own start reads (Level_12: the horse he starts on) wakes before him.
				if (beforePlayer != null) beforePlayer();
				GameObject player = Prefabs.Player(start);
				Prefabs.PlayerCamera();
				contents(player);
				AddQuestContent(level, player);
			});
		}

		/// <summary>A named place (a camera or cut-scene point), or a waypoint of the end sequence.</summary>
		private static GameObject Place(string name, Vector3 position, bool waypoint = false)
		{
			var go = new GameObject(name);
			go.transform.position = position;
			if (waypoint) go.AddComponent<NPCLevel_12_Waypoint>().MaxDistance = 0.5f;
			return go;
		}

		/// <summary>The ground: a big box whose top is y = 0, with a flat mesh the spirit animal reads heights from.</summary>
		private static void BuildGround()
		{
			var ground = new GameObject("TERRAIN_0") { tag = "LevelGround", layer = LayerMask.NameToLayer("T4MObj") };
			ground.transform.position = new Vector3(0f, -5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(1000f, 10f, 1000f);
			var mesh = new Mesh();
			mesh.vertices = new Vector3[121];
			for (int i = 0; i < mesh.vertices.Length; i++)
				mesh.vertices[i] = new Vector3((i % 11 - 5) * 100f, 5f, (i / 11 - 5) * 100f);
			ground.AddComponent<MeshFilter>().mesh = mesh;
			ground.AddComponent<T4MObj>();
		}
	}
}
