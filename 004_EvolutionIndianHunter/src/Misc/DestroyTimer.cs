/*
 * Destroys this object's parent Time seconds after the chosen collider enters its trigger, and
 * ignores every other collider.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evolution.IndianHunter.Misc
{
    public class DestroyTimer:MonoBehaviour
    {
        public GameObject triggeredBy;
        public float Time = 0;
        void OnTriggerEnter(Collider other)
        {
            if (triggeredBy != null && other != null && other.gameObject == triggeredBy)
            {
                StartCoroutine("CountDown");
            }
        }

        private System.Collections.IEnumerator CountDown()
        {
            yield return new WaitForSeconds(Time);
            // It destroys the parent, so the component must sit on a child object.
            Destroy(this.transform.parent.gameObject);
        }


    }
}
