/*
 * Draws a red editor gizmo sphere of radius 1 at this object's position.
 */
using UnityEngine;
using Evolution;

public class QuestWaypoint : MonoBehaviour {

	void Awake () {
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 1.0f);
	}
}
