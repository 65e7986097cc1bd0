using System.Collections;
using UnityEngine;
using Evolution.Quests;
using Lanvovio;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Character.NPC;

namespace Evolution.IndianHunter.Quests.Conditions
{
	/// <summary>
	/// This script is for tracking the a player's distance from one or more NPC. When the player is within
	/// the distance of one of those NPCs the condition completes and the NPC will be notified.
	/// </summary>
	public class NPCDistanceCondition : Condition
	{
		
		#region Events
   		public delegate void ConditionAchievedDelegate(GameObject one,GameObject two);
		
   		/// <summary>
   		/// Static, so listeners receive events from every instance of this condition.
   		/// </summary>
   		protected static ConditionAchievedDelegate _ConditionAchievedDelegate = null;
		
		
   		public static event ConditionAchievedDelegate ConditionAchieved { add { _ConditionAchievedDelegate += value; } remove { _ConditionAchievedDelegate -= value; } }
		#endregion
		
		public NPCDistanceConditionInfo Info 
		{
			get; 
			private set;
		}
		
		GameObject _ThePlayer = null;
		GameObject[] _TheNPCs = null;
		Coroutine _DistanceCheck = null;
		bool _Paused = false;

		public NPCDistanceCondition(QuestContext context, NPCDistanceConditionInfo info) : base(context)
		{
			Info = info;
		}
		
		
		
		void _DetermineGameObjects()
		{
			if(Info != null && Info.PlayerCharacterName != "")
			{
				_ThePlayer = GameObject.Find(Info.PlayerCharacterName);
				// Array keeps name order; empty or unfound names leave null slots that the loop
				// skips.
				_TheNPCs = new GameObject[Info.NPCNames.Length];
				for(int i = 0; i < Info.NPCNames.Length; ++i)
				{
					string name = Info.NPCNames[i];
					if(name != "")
					{
						_TheNPCs[i] = GameObject.Find(name);
					}
				}
			}
		}
		
		protected override void Start()
		{
			base.Start();
			Resume();
			_DetermineGameObjects();
			// The loop runs on TouchManager's MonoBehaviour, as a Condition cannot start
			// coroutines itself.
			_DistanceCheck = TouchManager.Instance.StartCoroutine(DistanceCheckRoutine());
		}
		
		void _SignalPlayerReached(GameObject npc)
		{
			if(npc != null)
			{
				// Only NPCs whose WaypointAbility implements the callback are told directly; the
				// static event fires either way.
				INPCDistanceConditionCallback callback = npc.GetComponent<WaypointAbility>() as INPCDistanceConditionCallback;
				if(callback != null)
				{
					callback.GameObjectReached(_ThePlayer);
				}
				if(_ConditionAchievedDelegate != null)
				{
					_ConditionAchievedDelegate(npc, _ThePlayer);
				}
			}
		}

		IEnumerator DistanceCheckRoutine()
		{
			// A missing player ends the routine immediately and the condition never completes.
			if(Info != null && _ThePlayer != null)
			{
				while(Completed == false)
				{
					for(int i = 0; i < _TheNPCs.Length; ++i)
					{
						GameObject npc = _TheNPCs[i];
						if(npc != null)
						{
							//Determine Distance between Player and Each NPC
							float distance = Vector3.Distance(_ThePlayer.transform.position, npc.transform.position);
							bool success = distance <= Info.TheDistance;
							
							//if Success Happened
							if(success)
							{
								// Only the first NPC in array order within range is signalled,
								// even if several are close.
								Completed = true;
								_SignalPlayerReached(npc);
								break;//leave for loop...
							}
						}
					}
					
					//Wait One Second & Do It Again
					yield return new WaitForSeconds(1.0f);
				}
			}
			else
			{
				//Not meant to be but ok...
			}
		}
		protected override void Stop()
		{
			if(_DistanceCheck != null)
			{
				TouchManager.Instance.StopCoroutine(_DistanceCheck);
				_DistanceCheck = null;
			}
			
		}
		
		protected override void Pause()
		{
			Stop();
			_Paused = true;
		}
		
		protected override void Resume()
		{
			if(_Paused)
			{
				_Paused = false;
				if(Completed == false)
				{
					_DistanceCheck = TouchManager.Instance.StartCoroutine(DistanceCheckRoutine());
				}
			}
			
		}
		
		
	}
}
