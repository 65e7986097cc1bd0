/*
 * Turns the start of a touch into a physics raycast from the main camera and passes the hit to a
 * receiver component on the struck object. The static constructor builds one shared instance, and
 * the instance constructor registers it with the touch manager. It starts inactive.
 */
using Evolution.Common;
using Lanvovio;
using UnityEngine;

namespace Evolution.IndianHunter.World
{
    public sealed class RaycastListener : ITouchListener, IPriorityItem
    {
        private static RaycastListener _Instance;
        private bool                   _Active;

        public static RaycastListener Instance
        {
            get { return RaycastListener._Instance; }
            private set { RaycastListener._Instance = value; }
        }

        public bool Active
        {
            get { return this._Active; }
            set { this._Active = value; }
        }

        int IPriorityItem.Priority
        {
            get { return 0; }
        }

        public RaycastListener()
        {
            this.Active = false;
            TouchManager.Instance.AddListener(this);
        }

        static RaycastListener()
        {
            RaycastListener.Instance = new RaycastListener();
        }

        bool ITouchListener.IsInRange(Touch touch)
        {
            // Range depends only on the Active flag, not on where the touch lies.
            return this.Active;
        }

        bool ITouchListener.ProcessTouchInput(Touch touch)
        {
            // Moved, stationary and ended touches skip the raycast and return false.
            if(touch.phase == TouchPhase.Began)
            {
                var ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;

                if(Physics.Raycast(ray, out hit))
                {
                    var comps = hit.transform.GetComponents<Component>();
                    foreach(var comp in comps)
                    {
                        var recv = comp as IRaycastReceiver;

                        if(recv != null)
                        {
                            recv.ProcessRaycastHit(hit);
                            // Only the first receiver in component order gets the hit, and
                            // returning true reports the touch as handled.
                            return true;
                        }
                    }
                }
            }

            // Reached when nothing was hit or no component on the hit object is a receiver.
            return false;
        }
    }
}
