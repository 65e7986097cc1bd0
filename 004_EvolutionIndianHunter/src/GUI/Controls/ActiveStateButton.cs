/*
 * Delegate signature that receives the new texture first, then the old one.
 */
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Controls
{
	public delegate void ActiveStateTextureChangedHandler(Texture newTexture, Texture oldTexture);
}
