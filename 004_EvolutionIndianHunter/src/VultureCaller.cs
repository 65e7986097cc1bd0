/*
 * On Awake, asks the VultureEmitter on the active object named "*VultureEmitter" to create
 * vultures for a dead animal at this object's position. If either is missing, nothing happens.
 */
using UnityEngine;

public class VultureCaller : MonoBehaviour {
	
	private void _CallAVultureToPosition(Vector3 position)
	{
		GameObject vultureEmitterGameObject =  GameObject.Find("*VultureEmitter");
		
		if (vultureEmitterGameObject != null)
		{
			VultureEmitter vultureEmitter = vultureEmitterGameObject.GetComponent<VultureEmitter>();
			
			if (vultureEmitter != null)
			{
				vultureEmitter.CreateVulturesForDeadAnimalAt(position);
			}
		}
	}
	
	
	// Use this for initialization
	void Awake () 
	{
		_CallAVultureToPosition(gameObject.transform.position);
	}
	
	
}
