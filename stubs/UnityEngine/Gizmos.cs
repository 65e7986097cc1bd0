// Stand-in for Unity's UnityEngine.Gizmos (scene-view drawing in the editor): nothing is drawn.
namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
