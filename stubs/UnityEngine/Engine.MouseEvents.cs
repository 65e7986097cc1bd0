// Stand-in for Unity's mouse messages to colliders (OnMouseDown, OnMouseUp, OnMouseUpAsButton): the mouse, or a
// touch that simulates it, pressed over a collider the main camera shows sends OnMouseDown to that object; the
// release sends OnMouseUp to the same object, and OnMouseUpAsButton when it is still under the pointer.
namespace UnityEngine
{
	public static partial class Engine
	{
		private static GameObject _MousePressed;

		/// <summary>Runs once a frame, before Update, as Unity's input stage does.</summary>
		private static void SendMouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_MousePressed = ObjectUnderMouse();
				if (_MousePressed != null) _MousePressed.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			else if (Input.GetMouseButtonUp(0) && _MousePressed != null)
			{
				GameObject pressed = _MousePressed;
				_MousePressed = null;
				if (!pressed) return;
				pressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				if (pressed && ObjectUnderMouse() == pressed) pressed.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		private static GameObject ObjectUnderMouse()
		{
			Camera camera = Camera.main;
			RaycastHit hit;
			if (camera == null || !camera.enabled || !Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit)) return null;
			return hit.collider.gameObject;
		}
	}
}
