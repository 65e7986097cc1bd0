/*
 * Implementers receive a RaycastHit through ProcessRaycastHit to handle it.
 */
using UnityEngine;

namespace Evolution.IndianHunter.World
{
	public interface IRaycastReceiver
	{
		void ProcessRaycastHit(RaycastHit hit);
	}
}
