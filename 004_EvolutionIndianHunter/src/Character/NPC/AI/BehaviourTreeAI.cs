/*
 * Runs a parsed behaviour tree for one NPC. The constructor gives the root a group blackboard
 * shared by every NPC whose root names the same group, a fresh internal blackboard and a new
 * Memory. Update then executes the root once per call. A throttled sphere scan sorts nearby
 * InteractiveObjects into allied, neutral and enemy arrays by team relationship.
 */
using System.Collections.Generic;
using System.Linq;
using Evolution.IndianHunter.Character;
using Evolution.IndianHunter.Character.NPC.AI.BehaviourTree;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI
{
	public sealed class BehaviourTreeAI : IArtificialIntelligence
	{
		public ICharacter Character
		{
			get { return _Character; }
		}

		private NpcCharacter _Character;

		private Memory memory;

		public Memory Memory
		{
			get { return memory; }
			private set { memory = value; }
		}

		private Transform _CharacterTransform;
		private Evolution.IndianHunter.Components.CharacterInfo _Settings;
		
		/// <summary>
		/// Starts one second in the past, so the first scan runs at once.
		/// </summary>
		private float _NextUpdate = Time.timeSinceLevelLoad - 1;
		private UpdateSteps _UpdateSteps = UpdateSteps.Slow;
		/// <summary>
		/// Scan intervals in milliseconds; Slow means 0.4 seconds.
		/// </summary>
		private enum UpdateSteps { Fast = 100, Medium = 200, Slow = 400 }

		/// <summary>
		/// Static, so shared by every NPC; the entries are cleared when a level loads.
		/// </summary>
		public static Dictionary<string, GroupBlackboard> groupBoardDictionary;

		Node TreeRoot;

		public BehaviourTreeAI(NpcCharacter character, Evolution.IndianHunter.Components.CharacterInfo settings, Node root)
		{
			
			this._CharacterTransform = character.transform;
			this._Character = character;
			this._Settings = settings;

			this.TreeRoot = root;

			// A group's board lives as long as its level: a new or restarted level starts with groups that
			// have sensed nothing yet.
			if (groupBoardDictionary == null)
			{
				groupBoardDictionary = new Dictionary<string, GroupBlackboard>();
				// Subscribed once, since this runs only while the dictionary is null.
				StateManager.LevelLoading += level => groupBoardDictionary.Clear();
			}

			if (root.GroupBoardIdentifier != null)
			{
				Debug.Log("GroupBoardIdentifier= " + root.GroupBoardIdentifier);

				GroupBlackboard gb;
				// The first NPC with a given identifier creates the board; later ones reuse it.
				if (groupBoardDictionary.TryGetValue(root.GroupBoardIdentifier, out gb))
				{
					Debug.Log("Added new BlackboarD");
					root.GroupBlackboard = gb;
				}
				else
				{
					Debug.Log("Or this");
					root.GroupBlackboard = new GroupBlackboard();
					groupBoardDictionary.Add(root.GroupBoardIdentifier, root.GroupBlackboard);

				}
				
			}

			// Each AI gets its own internal board.
			root.InternalBlackboard = new InternalBlackboard();
			Memory = new Memory();
		}

		public void Update()
		{
			TreeRoot.Execute();

		}

		private bool UpdateSuroundings(out InteractiveObject[] allied, out InteractiveObject[] neutral, out InteractiveObject[] enemies)
		{
			
			if (_NextUpdate <= Time.timeSinceLevelLoad)
			{
				var thisContact = Physics.OverlapSphere(_CharacterTransform.position, _Settings.DetectionDistance);
				var foundEnemies = new List<InteractiveObject>();
				var foundAllies = new List<InteractiveObject>();
				var foundNeutrals = new List<InteractiveObject>();

				Team currentTeam = this._Character.Team;
				
				// Colliders without an InteractiveObject are skipped, and objects with no team
				// count as neutral.
				foreach (var scan in from p in thisContact select p.GetComponent<InteractiveObject>() into i where i != null select i)
				{
					switch (scan.Team == null ? TeamRelationship.Neutral : scan.Team[currentTeam])
					{
						case TeamRelationship.Neutral: foundNeutrals.Add(scan); break;
						case TeamRelationship.Allied: foundAllies.Add(scan); break;
						case TeamRelationship.Enemy: foundEnemies.Add(scan); break;
					}
				}

				enemies = foundEnemies.ToArray();
				allied = foundAllies.ToArray();
				neutral = foundNeutrals.ToArray();

				// E.g. at 5.0 seconds with Slow, the next scan is due between 5.401 and 5.41.
				this._NextUpdate = (Time.timeSinceLevelLoad + ((int)this._UpdateSteps / 1000f)) + UnityEngine.Random.Range(0.001f, 0.01f);

				return true;
			}
			else
			{
				// Between scans this returns false and hands back the arrays held in these fields.
				enemies = this._Enemies;
				allied = this._Allieds;
				neutral = this._Neutrals;
				return false;
			}
		}

		private InteractiveObject[] _Enemies;
		private InteractiveObject[] _Allieds;
		private InteractiveObject[] _Neutrals;
	}
}
