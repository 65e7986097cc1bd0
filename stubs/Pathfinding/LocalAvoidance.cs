// Stand-in for the A* Pathfinding Project's LocalAvoidance (global namespace): no avoidance of other agents; the
// moves go straight to the CharacterController, SimpleMove with a speed, JumpMove with the frame's motion.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class LocalAvoidance : MonoBehaviour
{
	public float responability = 0.5f;

	private CharacterController Controller
	{
		get { return GetComponent<CharacterController>(); }
	}

	public void SimpleMove(Vector3 speed)
	{
		Controller.SimpleMove(speed);
	}

	public void JumpMove(Vector3 motion)
	{
		Controller.Move(motion);
	}
}
