/*
 * A coroutine flickers the light on this GameObject a few times, with random intensities between
 * MinLight and MaxLight and random on and off times, then waits briefly; without a light it ends
 * at once.
 */
using UnityEngine;
using Evolution;
using System.Collections;
using System.Collections.Generic;

namespace Evolution.IndianHunter.World.Items
{
    /**
     * Flashes the attached light randomly. 
     */
    [RequireComponent(typeof(AudioSource))]
    [AddComponentMenu("! EVO !/Sounds/RandomSoundPlayer")]    
    public class RandomThunderPlayer : MonoBehaviour
    {
        public float MinLight = 0.3f;              
        public float MaxLight = 1.0f;

        public IEnumerator PlayLights()
        {
            if (this.light != null)
            {
                // The float is truncated to a whole number from 1 to 5, and the loop runs while i
                // <= remaining, so a value of 3 gives four flashes.
                float remaining = (int)Random.Range(1.0f, 5.0f);

                for (int i = 0; i <= remaining; i++)
                {
                    this.light.intensity = Random.Range(MinLight, MaxLight);
                    this.light.enabled = true;
                    yield return new WaitForSeconds(Random.Range(0.05f, 0.2f));
                    this.light.enabled = false;
                    yield return new WaitForSeconds(Random.Range(0.00f, 0.1f));
                }
                yield return new WaitForSeconds(Random.Range(0.2f, 1.0f));
            }
        }
    }
}
