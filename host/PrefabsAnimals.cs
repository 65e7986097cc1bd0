using System.Collections.Generic;
using System.Linq;
using Evolution.IndianHunter;
using Evolution.IndianHunter.AI;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.World.Triggers;
using UnityEngine;

namespace Evolution.Host
{
	/// <summary>The animals: their bodies, brains, senses and hit zones, their waypoints, and the vultures.</summary>
	public static partial class Prefabs
	{
		static partial void RegisterAnimals()
		{
			Resources.RegisterPrefab("Prefabs/Vulture", Vulture);
			Resources.RegisterPrefab("Prefabs/Fish", Fish);
			Resources.RegisterPrefab("Prefabs/HitSpear", () => new GameObject("HitSpear"));
		}

		/// <summary>
		/// An animal: an NPC body that walks on the ground, its brain (a behaviour tree when one is named, else the
		/// species script T), eyes and ears that watch the player, and head, chest and rest hit zones.
		/// </summary>
		public static T Animal<T>(string name, AnimalType type, string tree, Vector3 position, GameObject player, string waypointTag, int lifepoints) where T : NPCBaseWithBodyParts
		{
			return (T)Animal(typeof(T), name, type, tree, position, player, waypointTag, lifepoints);
		}

		/// <summary>An animal whose species script is given by its type (for the scripts the game keeps internal).</summary>
		public static NPCBaseWithBodyParts Animal(System.Type species, string name, AnimalType type, string tree, Vector3 position, GameObject player, string waypointTag, int lifepoints)
		{
			var go = new GameObject(name);
			go.transform.position = position;
			CharacterController controller = go.AddComponent<CharacterController>();
			controller.center = new Vector3(0f, 0.6f, 0f);
			controller.height = 1.2f;
			controller.radius = 0.5f;
			go.AddComponent<Animation>();
			go.AddComponent<AudioSource>();
			var npc = go.AddComponent<NpcCharacter>();
			npc.NpcType = Evolution.IndianHunter.NPC.Animal;
			npc.AnimalType = type;
			npc.BehaviourTreeIdentifier = tree ?? "";
			var body = (NPCBaseWithBodyParts)go.AddComponent(species);
			body.WayPointTagName = waypointTag;
			body.Lifepoints = lifepoints;
			body.CollisionBodyPartsHead = new List<GameObject> { BodyPart(go, "head", new Vector3(0f, 0.9f, 0.8f), new Vector3(0.4f, 0.4f, 0.4f)) };
			body.CollisionBodyPartsChest = new List<GameObject> { BodyPart(go, "chest", new Vector3(0f, 0.7f, 0.25f), new Vector3(0.7f, 0.7f, 0.7f)) };
			body.CollisionBodyPartsRest = new List<GameObject> { BodyPart(go, "rest", new Vector3(0f, 0.7f, -0.45f), new Vector3(0.7f, 0.7f, 0.7f)) };
			var mesh = new GameObject("fbx_" + name);
			mesh.transform.parent = go.transform;
			mesh.AddComponent<SkinnedMeshRenderer>();

			// The eyes look along the head's up axis: the head is turned so that it points forward.
			var head = body.CollisionBodyPartsHead[0];
			var eyes = new GameObject("NPCHead");
			eyes.transform.parent = head.transform;
			eyes.transform.localPosition = Vector3.zero;
			eyes.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			var frustum = new GameObject("ViewFrustum");
			frustum.transform.parent = eyes.transform;
			frustum.transform.localPosition = Vector3.zero;
			frustum.transform.localRotation = Quaternion.identity;
			// Without a player to sense (the end sequence's riders and horses) it has no senses.
			if (player != null)
			{
				var see = go.AddComponent<NPCSeeSense>();
				see.NPCHead = eyes;
				see.ViewFrustumMesh = frustum.AddComponent<MeshFilter>();
				see.Foes = new List<GameObject> { player };
				var hear = go.AddComponent<NPCHearSense>();
				hear.HearingThreshold = 10f;
				hear.Foes = new List<GameObject> { player };
			}
			var attendive = body as AttendiveBehaviour;
			if (attendive != null)
				attendive.AttendiveAnimations = new List<Animation> { Clip(go, "Attention") };
			var attacker = body as AttackBehaviour;
			if (attacker != null)
				attacker.AttackAnimation = Clip(go, "Attack");
			return body;
		}

		/// <summary>A person (Akecheta, a crow warrior, Chayton): an NPC of that type with the script T, its senses and hit zones.</summary>
		public static T Person<T>(string name, NPC type, Vector3 position, GameObject player) where T : NPCBaseWithBodyParts
		{
			T body = Animal<T>(name, default(AnimalType), null, position, player, "", 12);
			body.GetComponent<NpcCharacter>().NpcType = type;
			// Only a script that reacts to what it senses gets the senses.
			if (player != null && !(body is ISeeSenseCallback))
			{
				Object.DestroyImmediate(body.GetComponent<NPCSeeSense>());
				Object.DestroyImmediate(body.GetComponent<NPCHearSense>());
			}
			return body;
		}

		/// <summary>An animation that holds one named clip (a mount, unmount or attention clip).</summary>
		private static Animation Clip(GameObject owner, string name)
		{
			var go = new GameObject(name);
			go.transform.parent = owner.transform;
			var animation = go.AddComponent<Animation>();
			animation.clip = new AnimationClip { name = name };
			return animation;
		}

		/// <summary>A horse the player mounts: its hip bone, the point the rider climbs on from, and the trigger that offers the mount.</summary>
		public static HorseExtension Horse(Vector3 position, GameObject player)
		{
			var horse = Animal<HorseExtension>("anml_mustang", AnimalType.Mustang, null, position, player, "MustangWaypoint", 12);
			horse.tag = "Horses";
			var hip = new GameObject("Bone_Ce_Hip_Jnt");
			hip.transform.parent = horse.transform;
			hip.transform.localPosition = new Vector3(0f, 1f, 0f);
			var mountPoint = new GameObject("MountPoint");
			mountPoint.transform.parent = horse.transform;
			mountPoint.transform.localPosition = new Vector3(-1f, 0f, 0f);
			mountPoint.transform.localRotation = Quaternion.identity;
			var zone = new GameObject("MountTrigger");
			zone.transform.parent = horse.transform;
			zone.transform.localPosition = Vector3.zero;
			var sphere = zone.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 3f;
			var trigger = zone.AddComponent<PlayerMountTrigger>();
			trigger.AutomaticMount = false;
			trigger.ObjectToMountOnMountPoint = mountPoint;
			return horse;
		}

		/// <summary>
		/// A bison herd: three bison in a row across its place (anml_bison_0 to 2, anml_bison_1 in the middle), their
		/// backs to the player's start, and the bison waypoints around a place beyond it; tagged with the group tag when one is given.
		/// </summary>
		public static BisonExtension[] BisonHerd(Vector3 centre, GameObject player, string groupTag)
		{
			Waypoints("BisonWaypoint", centre + new Vector3(0f, 0f, 15f), 15f, 6);
			var herd = new BisonExtension[3];
			for (int i = 0; i < herd.Length; i++)
			{
				herd[i] = Animal<BisonExtension>("anml_bison_" + i, AnimalType.Bison, null, centre + new Vector3((i - 1) * 4f, 0f, 0f), player, "BisonWaypoint", 12);
				herd[i].HitSpearPrefab = (GameObject)Resources.Load("Prefabs/HitSpear");
				if (groupTag != null)
				{
					herd[i].tag = groupTag;
					herd[i].BelongsToGroupTag = groupTag;
				}
			}
			return herd;
		}

		/// <summary>
		/// A crow warrior facing the child, with the horse he mounts (its hip and mount point) and the horses that flee
		/// with him. The horses are his, not the player's: they are named after him.
		/// </summary>
		public static CrowExtension Crow(string name, Vector3 position, GameObject player, HorseExtension horse, params HorseExtension[] others)
		{
			horse.name = name + "_horse";
			for (int i = 0; i < others.Length; i++)
				others[i].name = name + "_horse_" + i;
			return Rider<CrowExtension>(name, NPC.Crow, position, player, horse, others);
		}

		/// <summary>A rider (a crow warrior, or Chayton and Akecheta at the end): T is CrowExtension or CutSceneExtension; without a player to sense he faces ahead.</summary>
		public static T Rider<T>(string name, NPC type, Vector3 position, GameObject player, HorseExtension horse, params HorseExtension[] others) where T : CrowExtension
		{
			var crow = Person<T>(name, type, position, player);
			if (player != null)
				crow.transform.rotation = Quaternion.LookRotation(player.transform.position - position);
			crow.Level6Horse = horse.gameObject;
			crow.Level6HorseBody = horse.transform.Find("Bone_Ce_Hip_Jnt").gameObject;
			crow.Level6HorseMountPoint = horse.transform.Find("MountPoint").gameObject;
			crow.Level6MountAnimation = Clip(crow.gameObject, "Mount");
			crow.Level6OtherHorsesToFleeWithUs = new List<HorseExtension>(others);
			horse.gameObject.AddComponent<RidingAnimationController>();
			return crow;
		}

		/// <summary>The clips the player plays to get on and off a horse.</summary>
		public static void MountClips(PlayerRideCharacter player)
		{
			player.ObjectMountAnimation = Clip(player.gameObject, "Mount");
			player.ObjectUnmountAnimation = Clip(player.gameObject, "Unmount");
		}

		/// <summary>A hit zone: a trigger that tells its animal which part a weapon hit.</summary>
		private static GameObject BodyPart(GameObject animal, string name, Vector3 position, Vector3 size)
		{
			var part = new GameObject(name);
			part.transform.parent = animal.transform;
			part.transform.localPosition = position;
			var box = part.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = size;
			part.AddComponent<BodyPartHitDetector>();
			return part;
		}

		/// <summary>Waypoints on a circle, tagged for the animals that wander between them (of the waypoint type given, else BisonWaypoint).</summary>
		public static List<BisonWaypoint> Waypoints(string tag, Vector3 centre, float radius, int count, System.Type kind = null)
		{
			var waypoints = new List<BisonWaypoint>();
			for (int i = 0; i < count; i++)
			{
				float angle = i * 2f * Mathf.PI / count;
				var go = new GameObject(tag + "_" + i) { tag = tag };
				go.transform.position = centre + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * radius;
				var waypoint = (BisonWaypoint)go.AddComponent(kind ?? typeof(BisonWaypoint));
				waypoint.MaxDistance = 2f;
				waypoints.Add(waypoint);
			}
			return waypoints;
		}

		/// <summary>
		/// An animal's idle clips IdleA, IdleB, ... (looping, the first is its default clip) and the controller that
		/// blends between them at random.
		/// </summary>
		public static void RandomIdle(Component animal, int count)
		{
			var clips = new AnimationClip[count];
			for (int i = 0; i < count; i++)
				clips[i] = new AnimationClip { name = "Idle" + "ABCDEFG"[i], wrapMode = WrapMode.Loop };
			animal.animation.clips = clips;
			animal.animation.clip = clips[0];
			Component idle = animal.gameObject.AddComponent("RandomIdleAnimationController");
			idle.GetType().GetField("NumberOfIdleAnimations").SetValue(idle, count);
		}

		/// <summary>The sounds an animal's clips play: each clip name's sound, at half a second into the clip.</summary>
		public static void Sounds(Component animal, string character, string[] animations, string[] sounds)
		{
			var sound = animal.gameObject.AddComponent<SoundController>();
			sound.CharacterName = character;
			sound.AnimationNames = animations;
			sound.AudioClips = System.Array.ConvertAll(sounds, s => (AudioClip)Resources.Load("Sounds/" + s, typeof(AudioClip)));
			sound.AnimationEventTimes = System.Array.ConvertAll(sounds, s => 0.5f);
			sound.AudioVolumes = System.Array.ConvertAll(sounds, s => 1f);
			sound.AudioRandoms = new bool[sounds.Length];
		}

		/// <summary>
		/// A herd: its animals are put under one group object, with the object whose sound follows what most of them
		/// play (each clip name's sound).
		/// </summary>
		public static void HerdSound(string name, IList<NPCBaseWithBodyParts> animals, string[] animations, string[] sounds)
		{
			var group = new GameObject(name);
			foreach (var animal in animals)
				animal.transform.parent = group.transform;
			var go = new GameObject(name + "Sound");
			go.transform.parent = group.transform;
			go.AddComponent<AudioSource>();
			var sound = go.AddComponent<AnimalGroupSoundController>();
			sound.ObjectsToObserve = animals.Select(a => a.transform).ToArray();
			sound.AnimationNames = animations;
			sound.AudioClips = System.Array.ConvertAll(sounds, s => (AudioClip)Resources.Load("Sounds/" + s, typeof(AudioClip)));
			sound.AudioVolumes = System.Array.ConvertAll(sounds, s => 1f);
		}

		/// <summary>A stream with fish: the emitter that lets them out, the waypoints they swim and jump between, and where it flows.</summary>
		public static void FishStream(Vector3 position)
		{
			var points = new GameObject("FishWaypoints");
			for (int i = 0; i < 4; i++)
			{
				var point = new GameObject("FishWaypoint_" + i);
				point.transform.parent = points.transform;
				point.transform.position = position + new Vector3(i * 4f, 0f, 0f);
				var waypoint = point.AddComponent<FishWaypoint>();
				waypoint.ReachedAtDistance = 0.5f;
				waypoint.StayTime = 1f;
				if (i == 2)
				{
					waypoint.AtAnim = "Jump";
					waypoint.JumpSpeed = 3f;
					waypoint.JumpOut = new Vector3(1f, 1f, 0f);
					waypoint.JumpIn = new Vector3(2f, 0f, 0f);
				}
			}
			var flow = new GameObject("StreamFlow");
			flow.transform.position = position + new Vector3(100f, 0f, 0f);
			// Past the second waypoint the stream turns: a fish that swims in follows the lower waypoints and the new flow,
			// and at the lower end it leaves the stream.
			var lower = new GameObject("FishWaypointsLower");
			var end = new GameObject("FishWaypointLower_0");
			end.transform.parent = lower.transform;
			end.transform.position = position + new Vector3(8f, 0f, -4f);
			end.AddComponent<FishWaypoint>().ReachedAtDistance = 0.5f;
			var lowerFlow = new GameObject("StreamFlowLower");
			lowerFlow.transform.position = position + new Vector3(8f, 0f, -100f);
			var turn = new GameObject("FishMovementChangeZone");
			turn.transform.position = position + new Vector3(4f, 0f, 0f);
			turn.AddComponent<BoxCollider>().isTrigger = true;
			turn.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 2f);
			var change = turn.AddComponent<FishMovementChangeZone>();
			change.NewFishStreamTowardsTarget = lowerFlow.transform;
			change.NewFishWaypointParentName = "FishWaypointsLower";
			var outlet = new GameObject("FishDespawner");
			outlet.transform.position = end.transform.position;
			outlet.AddComponent<SphereCollider>().isTrigger = true;
			outlet.AddComponent<FishDespawner>();
			var emitter = new GameObject("FishEmitter").AddComponent<FishEmitter>();
			emitter.transform.position = position;
			emitter.FishPrefab = (GameObject)Resources.Load("Prefabs/Fish");
			emitter.CooldownForNextEmit = 3f;
			emitter.SetStreamFloatsTowards = flow.transform;
			emitter.SetFishWaypointsParentObjName = "FishWaypoints";
		}

		private static GameObject Fish()
		{
			var go = new GameObject("anml_fish");
			go.AddComponent<Animation>();
			go.AddComponent<SphereCollider>().radius = 0.3f;
			go.AddComponent<FishAI>();
			var mesh = new GameObject("fbx_fish");
			mesh.transform.parent = go.transform;
			mesh.AddComponent<SkinnedMeshRenderer>();
			return go;
		}

		/// <summary>A bird that flies its random routes around its place.</summary>
		public static void Bird(Vector3 position)
		{
			var place = new GameObject("BirdArea");
			place.transform.position = position;
			var bird = new GameObject("anml_bird");
			bird.transform.parent = place.transform;
			bird.transform.localPosition = Vector3.zero;
			bird.AddComponent<CharacterController>().radius = 0.2f;
			bird.AddComponent<Animation>();
			place.AddComponent<BirdAI>().Bird = bird;
		}

		/// <summary>A carcass lying in the level: it calls the vultures of the level's emitter to where it lies.</summary>
		public static void Carcass(string name, Vector3 position)
		{
			var go = new GameObject(name);
			go.transform.position = position;
			go.AddComponent<VultureCaller>();
		}

		/// <summary>The emitter that sends vultures to the carcasses.</summary>
		public static void VultureEmitter(Vector3 start)
		{
			var go = new GameObject("*VultureEmitter");
			var emitter = go.AddComponent<global::VultureEmitter>();
			emitter.VultureStartPosition = start;
			emitter.VulturePrefab = (GameObject)Resources.Load("Prefabs/Vulture");
			emitter.MinWaitTimeBetweenEmits = 1f;
			emitter.MaxWaitTimeBetweenEmits = 2f;
		}

		private static GameObject Vulture()
		{
			var go = new GameObject("anml_vulture");
			go.AddComponent<Animation>();
			go.AddComponent<VultureBehaviour>();
			return go;
		}
	}
}
