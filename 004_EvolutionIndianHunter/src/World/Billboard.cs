/*
 * Turns an object about its vertical axis each frame to face the player. It falls back to the main
 * camera when the player lookup throws.
 */
using UnityEngine;
using System;

namespace Evolution.IndianHunter.World
{
	[AddComponentMenu("! EVO !/Misc/Billboard")]
	public class Billboard : MonoBehaviour
	{
		private Transform Target;
		void Start()
		{
            try
            {
                Target = (EvoApplication.PlayerCharacter as Character.Player.PlayerCharacter).transform;
            }
            catch (Exception)
            {
                Target = Camera.mainCamera.transform;
            }
        }

        void Update()
        {
            Vector3 dir = Target.position - transform.position;
            dir.x = dir.z = 0;
            // Aims at the target's x and z at this object's own height, so the object never tilts.
            transform.LookAt(Target.position - dir);
        }
	}

}
