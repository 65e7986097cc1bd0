/*
 * Delegate type for handlers that take the destroyed Destroyable as argument.
 */
using UnityEngine;

namespace Evolution
{
	public delegate void DestroyedHandler(Destroyable destroyed);

}
