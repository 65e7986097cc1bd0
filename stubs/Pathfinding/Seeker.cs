// Stand-in for the A* Pathfinding Project's Seeker (global namespace): no graph is searched; its plainest working
// form, a straight path from the start to the end, is handed to pathCallback on the seeker's next frame (A* also
// answers a request later, never inside StartPath).
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public Pathfinding.OnPathDelegate pathCallback;

	private Pathfinding.Path _Pending;

	/// <summary>Requests a path; a request not answered yet is replaced.</summary>
	public Pathfinding.Path StartPath(Vector3 start, Vector3 end)
	{
		_Pending = new Pathfinding.Path(start, end);
		return _Pending;
	}

	private void Update()
	{
		Pathfinding.Path path = _Pending;
		if (path == null) return;
		_Pending = null;
		if (pathCallback != null) pathCallback(path);
	}
}
