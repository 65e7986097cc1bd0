/*
 * Holds a spear's local position, direction and rotation with the name of the hit body part. The
 * parameterless constructor leaves every value at its default so properties can be set one by one.
 */
using UnityEngine;

namespace Evolution.IndianHunter.Quests
{
	public class Level2BisonWoundState
	{
		public Level2BisonWoundState ()
		{
		} 
		
		
		public Level2BisonWoundState(Vector3 spearLocalPosition, Vector3 spearDirection, Quaternion localSpearRotation, string hitBodyPart)
		{
			SpearLocalPosition = spearLocalPosition;
			LocalSpearRotation = localSpearRotation;
			HitBodyPart = hitBodyPart;
			SpearLocalDirection = spearDirection;
		}
		
		public Vector3 SpearLocalPosition {get;set;}
		public Vector3 SpearLocalDirection {get;set;}
		public Quaternion LocalSpearRotation {get;set;}
		public string HitBodyPart {get;set;}
	}
}
