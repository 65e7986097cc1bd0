/*
 * Delegate signature passing a horizontal float first, then a vertical one.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	public delegate void  CameraUpdateHandler(float horizontalValue, float verticalValue);
}
