/*
 * Quest condition that completes when the bison named by Info.BisonName raises its BisonHit event.
 * Start subscribes _BisonHitDelegate to that event. Stop, Pause and Resume do nothing, so the
 * subscription stays in place.
 */
using UnityEngine;
using Evolution.Quests;
using Lanvovio;
using Evolution.Components.Character.Quests;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Quests;
using Evolution.IndianHunter.Character;

namespace Evolution.IndianHunter.Quests.Conditions
{
	/// <summary>
	/// This script is for tracking whether the player wounds the bison passed in
	/// </summary>
	public class BisonWoundedCondition : Condition
	{
		public BisonWoundedConditionInfo Info 
		{
			get; 
			private set;
		}
		
		BisonExtension _Bison = null;

		public BisonWoundedCondition(QuestContext context, BisonWoundedConditionInfo info) : base(context)
		{
			Info = info;
		}
		
		protected override void Start()
		{
			base.Start();
			Resume();
			_FindAndConnectToBisons();
		}

		protected override void Stop()
		{
			
		}
		
		protected override void Pause()
		{
			Stop();
		}
		
		protected override void Resume()
		{
			
		}
		
		void _BisonHitDelegate(GameObject whichBison, GameObject theHitBodyPart, Vector3 thePoint, Vector3 direction)
		{
			// Compares against the subscribed BisonExtension, so only that bison completes the
			// condition.
			if(whichBison != null && whichBison.GetComponent<BisonExtension>() == _Bison)
			{
				Completed = true;
		    }
		}
		
		void _FindAndConnectToBisons()
		{
			if(Info != null && Info.BisonName != "")
			{
				GameObject aBison = GameObject.Find(Info.BisonName);
				if(aBison != null)
				{
					// If the object or its BisonExtension is missing, no handler is attached and
					// the condition cannot complete.
					_Bison = aBison.GetComponent<BisonExtension>();
					if(_Bison != null)
					{
						_Bison.BisonHit += _BisonHitDelegate;
					}
				}
			}
		}
	}
}
