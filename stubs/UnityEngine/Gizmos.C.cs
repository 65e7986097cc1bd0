// Stand-in for Unity's Gizmos (editor drawing): the lines, wire spheres and wire cubes the characters draw; nothing is drawn.
namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawWireSphere(Vector3 center, float radius) { }

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
