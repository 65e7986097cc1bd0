/*
 * Spawns vulture prefabs one at a time and sends each toward a dead animal's position.
 * CreateVulturesForDeadAnimalAt starts a coroutine that creates one vulture per pass, with a
 * random wait between passes, until NumberOfVulturesToEmit is reached. The emitted count is shared
 * between the loop and each vulture's target height.
 */
using System;
using System.Collections;

using UnityEngine;

using Evolution.IndianHunter.Character.NPC;

public class VultureEmitter : MonoBehaviour
{
	public Vector3		VultureStartPosition;
	
	public GameObject 	VulturePrefab = null;
	
	public float		VultureFlyHeight = 20.0f;
	
	public int			NumberOfVulturesToEmit = 3;
	
	public float 		MinWaitTimeBetweenEmits = 3.0f;
	public float 		MaxWaitTimeBetweenEmits = 8.0f;
	
    private int			_NumberOfVulturesEmitted = 0;
	
	private float		_EmitHeightOffset = 2.0f;
	
	private void _CreateVultureForDeadAnimalAt(Vector3 deadAnimalPosition)
	{
		if (VulturePrefab != null)
		{
			// Vultures start at the configured X and Z but always at VultureFlyHeight.
			Vector3 newVultureStartPos = new Vector3(VultureStartPosition.x, VultureFlyHeight, VultureStartPosition.z);
			// create vulture prefab
            GameObject vulture = Instantiate(VulturePrefab, newVultureStartPos, Quaternion.LookRotation(deadAnimalPosition.normalized)) as GameObject;
			
			VultureBehaviour vultureBehaviour = vulture.GetComponent<VultureBehaviour>();
			
			if (vultureBehaviour != null)
			{
				// set target position
				vultureBehaviour.DestinationOfDeadAnimal = new Vector3(deadAnimalPosition.x, VultureFlyHeight  - (_NumberOfVulturesEmitted * 2),deadAnimalPosition.z);
			}
		}
	}
	
	private IEnumerator _EmitNVultures(Vector3 deadAnimalPosition)
	{
		_EmitHeightOffset = 5.0f;
		
		while (_NumberOfVulturesEmitted < NumberOfVulturesToEmit)
		{
			_CreateVultureForDeadAnimalAt(deadAnimalPosition);
			
			_NumberOfVulturesEmitted++;
			_EmitHeightOffset += 1.0f;
			
			yield return new WaitForSeconds(UnityEngine.Random.Range(MinWaitTimeBetweenEmits, MaxWaitTimeBetweenEmits));
		}
		
		// Resetting the count lets the next dead animal get a full set again.
		_NumberOfVulturesEmitted = 0;
		_EmitHeightOffset = 0.0f;
	}
	
	public void CreateVulturesForDeadAnimalAt(Vector3 deadAnimalPosition)
	{
		StartCoroutine(_EmitNVultures(deadAnimalPosition));
	}
}
