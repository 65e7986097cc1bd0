/*
 * Drives an NPC from quests. When the character's quest manager reports an added quest, every
 * quest in that tree that has AI info goes into a priority queue. Update takes one as current and,
 * once it is Active, copies its AI work items into a work queue a single time. A coroutine started
 * in the constructor drains that queue across frames, running go-to, rotate, shoot and animation
 * steps, and clears the current quest whenever the queue is empty so Update can pick another.
 * Update also keeps a throttled scan of nearby interactive objects, split by team relationship.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Evolution.Common;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Components;
using Evolution.Quests;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC.AI
{
	public sealed class ArtificialIntelligence : IArtificialIntelligence
	{
		#region Subtypes

		/// <summary>
		/// Per-quest record of the work list copied into the work queue; a quest's presence in
		/// _WorkStorage marks it as already expanded.
		/// </summary>
		private class AIWorkStorage
		{
			public int Index;
			public IList<AIWork> Work;
		}

		/// <summary>
		/// Scan intervals in milliseconds; UpdateSuroundings divides the value by 1000, so Slow
		/// gives 0.4 s between scans.
		/// </summary>
		private enum UpdateSteps
		{
			Fast = 100,
			Medium = 200,
			Slow = 400,
		}

		#endregion

		private NpcCharacter _Character;
		
		/// <summary>
		/// Unity Character Transform
		/// </summary>
		private Transform _CharacterTransform;
		
		private Evolution.IndianHunter.Components.CharacterInfo _Settings;
		
		/// <summary>
		/// Workqueue with all AI Tasks
		/// </summary>
		private Queue<AIWork> _WorkQueue = new Queue<AIWork>();
		
		/// <summary>
		/// Questmanager reference
		/// </summary>
		private QuestManager _QuestManager;

		/// <summary>
		/// Current active quest
		/// </summary>
		private Quest _CurrentQuest;
		
		/// <summary>
		/// Queue with active Quests
		/// </summary>
		private PriorityQueue<Quest> _Quests = new PriorityQueue<Quest>();

		/// <summary>
		/// Storage for Tasks
		/// </summary>
		private Dictionary<Quest, AIWorkStorage> _WorkStorage = new Dictionary<Quest, AIWorkStorage>();
		
		#region Enviroment Queries

		/// <summary>
		/// Set one second before construction time so the first Update performs a surroundings scan
		/// at once.
		/// </summary>
		private float _NextUpdate = Time.timeSinceLevelLoad - 1;
		private UpdateSteps _UpdateSteps = UpdateSteps.Slow;

		/// <summary>
		/// Results of the last scan, handed back between scans; null until the first scan has run.
		/// </summary>
		private InteractiveObject[] _Enemies;
		private InteractiveObject[] _Allieds;
		private InteractiveObject[] _Neutrals;
		/// <summary>
		/// Gets the memory of the Intelligence.
		/// </summary>
		public Memory Memory
		{
			get;
			private set;
		}
		#endregion

		public ICharacter Character
		{
			get { return this._Character; }
		}

		/// <summary>
		/// The quest handler is subscribed before the work coroutine starts, so quests announced
		/// through QuestAdded from here on reach the priority queue.
		/// </summary>
		public ArtificialIntelligence(NpcCharacter character, Evolution.IndianHunter.Components.CharacterInfo settings)
		{
			this._CharacterTransform = character.transform;
			this._Character = character;
			this._Settings = settings;
			
			this.Memory = new Memory();
		
			this._QuestManager = _Character.Quests;
			_QuestManager.QuestAdded += HandleQuestAdded;
			
			// The coroutine runs on the character's MonoBehaviour, so it stops when that object is
			// destroyed or its GameObject is deactivated.
			_Character.StartCoroutine(UpdateWork());
		}

		
		/// <summary>
		/// Handles the Quest Added event.
		/// </summary>
		/// <param name="quest"></param>
		private void HandleQuestAdded(Quest quest)
		{
			HandleChildRecusive(quest);	
		}
		
		/// <summary>
		/// Adds a OnStart Quest for Childs with AIInfos to the _Quests queue.
		/// </summary>
		/// <param name="quest"></param>
		private void HandleChildRecusive(Quest quest)
		{
			// Only quests that carry AI info are queued, but the recursion still visits every
			// child, so a parent without AI info can still contribute AI-driven children.
			if (quest.Info.AIInfo != null)
			{
				_Quests.Enqueue(quest, Evolution.Common.InsertMode.Insert);
			}
			
			foreach(var child in quest.Childs)
			{
				HandleChildRecusive(child);
			}
		}
		
		/// <summary>
		/// Update this instance.
		/// Gets Called by Unity every frame.
		/// </summary>
		public void Update()
		{
			InteractiveObject[] enemies;
			InteractiveObject[] allied;
			InteractiveObject[] neutral;
			// Between intervals the scan returns false and passes back the cached arrays, so the
			// fields only change on a fresh scan.
			if (this.UpdateSuroundings(out allied, out neutral, out enemies))
			{
				this._Enemies = enemies;
				this._Allieds = allied;
				this._Neutrals = neutral;
			}

			
			// A new quest is taken only when none is current; the work coroutine sets
			// _CurrentQuest back to null on every pass where the work queue is empty, so an
			// Inactive quest is dequeued, re-enqueued and retried each frame until it becomes
			// Active.
			if (_CurrentQuest == null && _Quests.Count > 0)
			{
				_CurrentQuest = _Quests.Dequeue();

				// A quest still Inactive is put back in the queue but also stays current; only an
				// Active quest gets processed.
				if (_CurrentQuest.State == QuestState.Inactive)
					// it needs to wait (maybe it has a pause before starting?)
					_Quests.Enqueue(_CurrentQuest, Evolution.Common.InsertMode.Insert);
			}
			
			if (_CurrentQuest != null)
			{
				// ProcessQuest runs every frame while the quest is Active, but it enqueues the
				// quest's work only on the first call, because _WorkStorage remembers quests that
				// were already expanded.
				if (_CurrentQuest.State == QuestState.Active)
				{
					ProcessQuest(_CurrentQuest);	
				}
			}
		}
		
		/// <summary>
		/// Workqueue Loop
		/// </summary>
		/// <returns>The work.</returns>
		private IEnumerator UpdateWork()
		{
			while(true)
			{
				#region Verarbeite die Worklist
				// Each work item runs to completion, including its own waits, before the next item
				// is dequeued.
				while (_WorkQueue.Count > 0)
				{
					// Gets the next AIWork from the Workqueue
					var work = _WorkQueue.Dequeue();	
					
					switch (work.Type)
					{
						case AIWorkType.AI_GOTO:
							#region AIWorkType.AI_GOTO
							var gotoWork = (AI_GOTO)work;
							
							var go = GameObject.Find(gotoWork.Target);
							if(go == null)
							{
								UnityEngine.Debug.Log("Cannot find target with name: "+ gotoWork.Target);
								// continue skips the trailing one-frame yield, so the next item
								// starts in the same frame.
								continue;
							}
							
							// Half of gotoWork.Distance is passed on, while the loop below treats
							// the full Distance as arrival.
							_Character.SetDestination(go.transform.position, gotoWork.Distance/2f, gotoWork.Speed);
							// Gives the pathing one frame before HasPath and PathPending are
							// polled.
							yield return 0;

							// Waiting ends when the character is within Distance of the target's
							// current position, or when it has neither a path nor a pending one.
							// The target position is re-read each frame, but the destination is
							// never updated.
							while(Vector3.Distance(go.transform.position, _CharacterTransform.position) > gotoWork.Distance && (_Character.HasPath || _Character.PathPending))
							{
								yield return 0;
							}

							break;
							#endregion

						case AIWorkType.AI_ROTATE_TO:
							#region AIWorkType.AI_ROTATE_TO
							var rotateTo = (AI_ROTATE_TO)work;
							var obj = GameObject.Find(rotateTo.Target);
							
							if(obj == null)
							{
								UnityEngine.Debug.Log("Cannot find target with name: "+ rotateTo.Target);
								continue;
							}
							
							// Yielding the nested coroutine holds the queue until the rotation has
							// run for rotateTo.Time seconds.
							yield return _Character.StartCoroutine(RotateTo(obj.transform, rotateTo.Time));

							break;
							#endregion

						case AIWorkType.AI_SHOOT:
							#region AIWorkType.AI_SHOOT
							
							
							Debug.Log("shoot");
							// Only for the Akecheta NPC type, an IH_LEVEL_01_WEIDENRING item is
							// added to the inventory and, if a weapon slot is found, attached to
							// it before the shot. This happens on every shoot item.
							if (_Character.NpcType == Evolution.IndianHunter.NPC.Akecheta)
							{
								Debug.Log("akecheta");
								_Character.Inventory.CreateSlot(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_01_WEIDENRING), false);
								
								CharacterSheetSlot shootingSlot;
								if (_Character.Sheet.FindSlot(Evolution.Components.Character.UsageType.Weapon, out shootingSlot))
								{
									Debug.Log("attach weidenring to " + shootingSlot.Info.Name);
									_Character.Sheet.AttachItem(ItemLibrary.GetItem(IH_ItemType.IH_LEVEL_01_WEIDENRING), shootingSlot);
								}
							}
							// The state is set before the Shoot coroutine starts and is not reset
							// here after it ends.
							_Character.State = CharacterState.CombatShoot;
							
							yield return _Character.StartCoroutine(_Character.Shoot());		
							break;
							#endregion

						case AIWorkType.AI_PLAY_ANIMATION:
							#region AIWorkType.AI_PLAY_ANIMATION
							Debug.Log("AI UpdateWork :: AI_PLAY_ANIMATION");
							AI_PLAY_ANIMATION playAnimation = (AI_PLAY_ANIMATION)work;
							NPCAnimationController nac = _Character.GetComponent<NPCAnimationController>();
							// The clip is looked up on the character's animation component, while
							// wrap mode and playback go through the NPCAnimationController.
							AnimationClip animationClip = _Character.animation.GetClip(playAnimation.AnimationName);
							
							if(nac != null && animationClip != null)
							{
								nac.animation.wrapMode = playAnimation.AnimationWrapMode;
								
								nac.PlayAnimation(animationClip.name, playAnimation.IsIdle);
								
								// Waiting for the clip length keeps the next work item from
								// starting mid-animation; a missing controller or clip skips the
								// wait.
								yield return new WaitForSeconds(animationClip.length);//because I need a wait
							}
							else
							{
								Debug.LogError("AI UpdateWork :: AI_PLAY_ANIMATION >> NPC has no NPCAnimationController Component! OR cant find Clip: " + playAnimation.AnimationName);
							}
							break;
							#endregion
					}

					// One frame passes between consecutive work items.
					yield return 0;
				}
				#endregion

				// This runs every time the queue is empty, including frames with no work. The
				// finished quest stays in _WorkStorage, so it is not expanded again.
				_CurrentQuest = null;
				yield return 0;
			}
			
		}
		
		/// <summary>
		/// Turns the character toward the target's horizontal direction, starting one frame later.
		/// The goal rotation is fixed at the start, so a moving target is not followed. Each frame
		/// slerps from the already-turned rotation by a factor that rises toward 1 as endTime
		/// nears, so progress compounds. For example, with time 0.5, a frame at 0.25 s applies
		/// factor 0.5. The loop exits on the first resume at or past endTime without another step.
		/// </summary>
		private IEnumerator RotateTo(Transform target, float time)
		{
			yield return 0;

			var endTime = Time.timeSinceLevelLoad + time;
			
			var dir = target.position - _Character.transform.position;
			// Zeroing y limits the turn to yaw.
			dir.y = 0;
			
			var goalRotation = Quaternion.LookRotation(dir);
			
			while(true)
			{
				var factor = 1 - (endTime - Time.timeSinceLevelLoad) / time;

				_Character.transform.rotation = Quaternion.Slerp(_Character.transform.rotation, goalRotation, factor);
				

                yield return 0;

				if (Time.timeSinceLevelLoad >= endTime)
					break;
			}
		}
		
		/// <summary>
		/// Expands a quest into work once. The first call records it in _WorkStorage and enqueues
		/// every item of its AI work list in order; later calls for the same quest do nothing.
		/// </summary>
		private void ProcessQuest(Quest current)
		{
			AIWorkStorage storage;
			if (!this._WorkStorage.TryGetValue(current, out storage))
			{
				storage = new AIWorkStorage { Work = current.Info.AIInfo.Work, Index = 0 };
				this._WorkStorage.Add(current, storage);
				
				foreach(var item in storage.Work)
				{
					this._WorkQueue.Enqueue(item);
				}
			}
		}

		/// <summary>
		/// Returns fresh arrays and true at most once per interval; otherwise it copies the cached
		/// arrays into the out parameters and returns false.
		/// </summary>
		private bool UpdateSuroundings(out InteractiveObject[] allied, out InteractiveObject[] neutral, out InteractiveObject[] enemies)
		{
			if (_NextUpdate <= Time.timeSinceLevelLoad)
			{
				// DetectionDistance is the sphere radius; colliders without an InteractiveObject
				// are dropped by the Where clause.
				var colliders = Physics.OverlapSphere(_CharacterTransform.position, _Settings.DetectionDistance);
				var enemiesInRange = new List<InteractiveObject>();
				var alliedInRange = new List<InteractiveObject>();
				var neutralInRange = new List<InteractiveObject>();
				
				var desired = _Character.Team;
				foreach (var item in colliders.Select(p => p.GetComponent<InteractiveObject>()).Where( p => p != null))
				{
					// An object with no Team counts as Neutral; otherwise its relationship toward
					// this character's team is read through the indexer. Relationship values
					// outside these three cases are dropped.
					switch (item.Team != null ? item.Team[desired] : TeamRelationship.Neutral)
					{
						case TeamRelationship.Enemy:
							enemiesInRange.Add(item);
							break;
						case TeamRelationship.Allied:
							alliedInRange.Add(item);
							break;
						case TeamRelationship.Neutral:
							neutralInRange.Add(item);
							break;
					}
				}
				enemies = enemiesInRange.ToArray();
				allied = alliedInRange.ToArray();
				neutral = neutralInRange.ToArray();

				// The next scan is due after the _UpdateSteps interval in seconds plus 1–10 ms of
				// random jitter. For example, Slow gives 0.401–0.41 s, so NPCs that start together
				// drift apart over successive scans.
				_NextUpdate = Time.timeSinceLevelLoad + (((int)_UpdateSteps) / 1000f) + UnityEngine.Random.Range(0.001f, 0.01f);
				
				return true;
			}
			else
			{
				enemies = _Enemies;
				allied = _Allieds;
				neutral = _Neutrals;
				
				return false;	
			}
		}
	}
}
