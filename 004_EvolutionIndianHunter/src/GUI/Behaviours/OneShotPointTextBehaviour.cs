/*
 * Drifts its GameObject upward each frame until lifeTime runs out, then destroys it.
 */
using Evolution.IndianHunter.GUI.Controls;
using Lanvovio.Mobile;
using Lanvovio.Mobile.UI;
using UnityEngine;

namespace Evolution.IndianHunter.GUI.Behaviours
{
    internal class OneShotPointTextBehaviour : MonoBehaviour
    {
        public float lifeTime = 0.3f;

        public float floatingSpeed = 0.004f;

        private void Awake()
        {

        }


        private void Update()
        {
            lifeTime -= Time.deltaTime;

            // The rise is per frame, not per second: 18 frames at 0.004 raise it 0.072 units.
            if (lifeTime > 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y + floatingSpeed, transform.position.z);
            }
            else
                Destroy(gameObject);
        }
    }
}
