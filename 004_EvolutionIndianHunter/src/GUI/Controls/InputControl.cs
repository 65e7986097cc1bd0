/*
 * Delegate signature passing a horizontal float first, then a vertical one.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	public delegate void InputUpdateHandler(float horizontalValue, float verticalValue);
}
