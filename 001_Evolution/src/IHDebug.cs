using UnityEngine;

namespace Evolution
{
	/// <summary>
	/// The game's debug log: messages reach the log only while it is switched on (the "ToggleDebug"
	/// promotion code does that).
	/// </summary>
	public class IHDebug
	{
		private static readonly IHDebug _Instance = new IHDebug();

		public static IHDebug Instance { get { return _Instance; } }

		public bool isActive { get; set; }

		public void Log(string message)
		{
			if (isActive) Debug.Log("IHDebug: " + message);
		}
	}
}
