/*
 * Defines a fish waypoint: an arrival distance, the clips played while travelling to it and on
 * arrival, a wait time, and jump offsets and speed. FishAI asks it whether a fish has arrived.
 */
using UnityEngine;

//@COMPONENT(Level3Extension)

namespace Evolution.IndianHunter.AI{
public class FishWaypoint : MonoBehaviour
{
	//@PROPERTY @RANGE_FLOAT[0.5;5.0]
	public float ReachedAtDistance;
	
	//@PROPERTY
	public string ToAnim = "Swim";
	
	//@PROPERTY
	public string AtAnim = "";
	
	//@PROPERTY
	//@DEPENDEND_ON:AtAnim==Jump||AtAnim==LoopJumpInAir
	public float StayTime = 4.0f;
	
	//@PROPERTY @RANGE_FLOAT[0.5;5.0]
	//@DEPENDENCY_HIDDEN:AtAnim==null||AtAnim==""
	public float JumpSpeed;
	
	//@PROPERTY @RelativeTo(GameObject)
	//@DEPENDENCY_HIDDEN:AtAnim==null||AtAnim==""
	public Vector3 JumpOut;
	
	//@PROPERTY @RelativeTo(GameObject)
	//@DEPENDENCY_HIDDEN:AtAnim==null||AtAnim==""
	public Vector3 JumpIn;
	
	private float _CurDistance = 0.0f;
	
	//@INTERFACE
    public bool WaypointReached(GameObject gameObject)
    {
		_CurDistance = Vector3.Distance(gameObject.transform.position, transform.position);
		// The test is inclusive: a fish 1.5 units away counts as arrived when ReachedAtDistance is
		// 1.5.
		if (_CurDistance <= ReachedAtDistance)
		{
			return true;			
		}
		return false;
	}
	
	void OnDrawGizmos(){
		Gizmos.color = Color.yellow;
		// Editor lines show the jump path, yellow up to JumpOut and red from there to JumpIn, both
		// offset from this waypoint.
		Gizmos.DrawLine(transform.position, transform.position+JumpOut);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position + JumpOut, transform.position + JumpIn);
	}
}
}
