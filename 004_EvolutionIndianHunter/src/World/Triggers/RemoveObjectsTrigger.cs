/*
 * Destroys the listed objects once, the first time a collider with a PlayerRideCharacter enters;
 * MustRide requires that player to be riding, and SameName limits removal to objects whose name
 * contains the name of a child transform of the entering collider.
 */
using UnityEngine;
using Evolution.Common;
using Evolution.IndianHunter.Character.Player;

namespace Evolution.IndianHunter.World.Triggers
{
	[AddComponentMenu("! EVO !/Triggers/RemoveObjectsTrigger")]
	internal class RemoveObjectsTrigger : MonoBehaviour
	{
		public GameObject[] ObjectsToRemove = null;
		public bool MustRide = false;
		public bool SameName = false;

		private bool _TriggerUsed = false;

		void OnTriggerEnter(Collider other)
		{
			if (_TriggerUsed)
			{
				return;
			}

			PlayerRideCharacter _Player = other.GetComponent<PlayerRideCharacter>();
			if (_Player != null)
			{
				bool _MoveOn = true;
				
				if (MustRide && !_Player.IsRiding)
				{
					_MoveOn = false;
				}
				
				if(_MoveOn)
				{
					foreach (GameObject go in ObjectsToRemove)
					{
						if (SameName)
						{
							foreach (Transform t in other.transform)
							{
								if (go.name.Contains(t.name))
								{
									Destroy(go);
								}
							}
						}
						else 
						{
							Destroy(go);
						}
					}
					ObjectsToRemove = null;

					// Set only after removal runs, so an entry rejected by MustRide leaves the
					// trigger armed.
					_TriggerUsed = true;
				}
			}
		}
	}
}
