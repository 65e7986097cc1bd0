// Stand-in for the A* Pathfinding Project's Path and OnPathDelegate: the straight path start -> end of the Seeker
// stand-in, which never fails.
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public bool error;
		public string errorLog = "";
		public Vector3[] vectorPath;

		public Path(Vector3 start, Vector3 end)
		{
			vectorPath = new[] { start, end };
		}
	}
}
