/*
 * Quest condition that completes once the named player is within Info.TheDistance of the named
 * bison and is facing it. Start looks both objects up by name and runs a once-per-second check
 * coroutine on TouchManager's instance. Stop and Pause end that coroutine, and Resume restarts it
 * while the condition is incomplete.
 */
using System.Collections;
using UnityEngine;
using Evolution.Quests;
using Lanvovio;
using Evolution.Components.Character.Quests;

namespace Evolution.IndianHunter.Quests.Conditions
{
	/// <summary>
	/// This script is for tracking a player's proximity to the bison passed in
	/// </summary>
	public class BisonFoundCondition : Condition
	{
		
		public BisonFoundConditionInfo Info 
		{
			get; 
			private set;
		}
		
		GameObject _ThePlayer = null;
		GameObject _Bison = null;
		Coroutine _DistanceCheck = null;

		public BisonFoundCondition(QuestContext context, BisonFoundConditionInfo info) : base(context)
		{
			Info = info;
		}
		
		
		
		/// <summary>
		/// If either name is empty, both objects stay null, and the check coroutine then exits at
		/// once without completing.
		/// </summary>
		void _DetermineGameObjects()
		{
			if(Info != null && Info.PlayerCharacterName != "" && Info.BisonName != "")
			{
				_ThePlayer = GameObject.Find(Info.PlayerCharacterName);
				_Bison = GameObject.Find(Info.BisonName);
			}
		}
		
		protected override void Start()
		{
			base.Start();
			Resume();
			_DetermineGameObjects();
			_DistanceCheck = TouchManager.Instance.StartCoroutine(DistanceCheckRoutine());
		}

		IEnumerator DistanceCheckRoutine()
		{

			if(Info != null && _ThePlayer != null && _Bison != null)
			{
				while(Completed == false)
				{
					//Determine Distance between Player and _Bison
					float neededDistance = Vector3.Distance(_ThePlayer.transform.position, _Bison.transform.position);
					bool distanceCheckSuccess = neededDistance <= Info.TheDistance;
					
					Vector3 objectAtDirection = _Bison.transform.position - _ThePlayer.transform.position;
					// Facing is the angle between the player's forward vector and the line to the
					// bison. With TheDistance 15, a bison 10 units away at 30° completes the
					// condition; at 60° it does not.
					float objectAtAngle = Vector3.Angle(_ThePlayer.transform.forward, objectAtDirection);
					
					
					
					//if Success Happened
					if(distanceCheckSuccess && objectAtAngle < 50f)
					{
						Completed = true;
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
				TouchManager.Instance.StopCoroutine(_DistanceCheck);
			_DistanceCheck = null;
		}
		
		protected override void Pause()
		{
			Stop();
		}
		
		protected override void Resume()
		{
			if(_ThePlayer != null && Completed == false)
				_DistanceCheck = TouchManager.Instance.StartCoroutine(DistanceCheckRoutine());
		}
		
		
	}
}
