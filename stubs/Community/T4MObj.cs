// Stand-in for the T4M terrain shader plugin's T4MObj component (global namespace): only the view distances that
// StateManager sets after a level load. Nothing is drawn.
using UnityEngine;

public class T4MObj : MonoBehaviour
{
	public float CloseView;
	public float NormalView;
	public float FarView;
}
