/*
 * Routes pointer input to registered listeners each frame: touches on iOS and Android, the left
 * mouse button elsewhere. The static constructor creates a GameObject that survives scene loads. A
 * finger or the mouse can be locked to one listener, which then gets all of that input; otherwise
 * listeners are tried in priority-queue order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evolution.Common;
using UnityEngine;

namespace Lanvovio
{
    public sealed class TouchManager : MonoBehaviour
    {
        public static TouchManager Instance { get; private set; }

        private PriorityQueue<ITouchListener> _PriorityQueue = new PriorityQueue<ITouchListener>();
        private PriorityQueue<IMouseListener> _MousePriorityQueue = new PriorityQueue<IMouseListener>();
        /// <summary>
        /// Maps a fingerId to the listener that owns that finger; a locked finger skips range tests
        /// entirely.
        /// </summary>
        private Dictionary<int, ITouchListener> _Locks = new Dictionary<int, ITouchListener>();
        private IMouseListener _MouseLock = null;

        private bool isTouch = false;

        /// <summary>
        /// Runs on first use of the type, so reading Instance is enough to create the manager
        /// GameObject with its component.
        /// </summary>
        static TouchManager()
        {
            GameObject go = new GameObject("TouchManager", new Type[]{typeof(TouchManager)});
            Instance = go.GetComponent<TouchManager>();
        }

        void Awake()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.Android
                )
            {
                // Chosen once in Awake; on any other platform, the editor included, only mouse
                // input is read.
                isTouch = true;
            }
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (isTouch)
            {
                foreach (Touch t in Input.touches)
                {
                    if (_Locks.ContainsKey(t.fingerId))
                    {
                        _Locks[t.fingerId].ProcessTouchInput(t);
                    }
                    else
                    {
                        // Iterates a snapshot, so listeners may add or remove themselves while
                        // handling a touch; the first in-range listener that returns true stops
                        // propagation.
                        foreach (ITouchListener l in _PriorityQueue.ToArray())
                        {
                            if (l.IsInRange(t) && l.ProcessTouchInput(t)) break;
                        }
                    }
                }
            }
            else
            {
                // Also runs on the release frame, so listeners see the up event with end set.
                if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
                {
                    // Unity's mouse origin is bottom-left; flipping Y gives a top-left origin,
                    // e.g. height 768 and mouse y 100 give 668.
                    var position = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                    bool beginBool = Input.GetMouseButtonDown(0);
                    bool endBool = Input.GetMouseButtonUp(0);

                    bool processed = false;
                    // Lock
                    if (_MouseLock != null)
                    {
                        processed = true;
                        _MouseLock.ProcessMouseInput(position, beginBool, endBool);
                    }

                    if (!processed)
                    {
                        // Queue
                        foreach (IMouseListener l in _MousePriorityQueue.ToArray())
                        {
                            // Unlike touches, the first in-range listener ends propagation
                            // whatever ProcessMouseInput returns.
                            if (l.IsInRange(position))
                            {
                                l.ProcessMouseInput(position, beginBool, endBool);
                                break; // abort propagate
                            }
                        }
                    }
                }
            }
        }

        public void AddLock(int fingerID, ITouchListener listener)
        {
            // Dictionary.Add throws if the finger is already locked; release it with RemoveLock
            // first.
            _Locks.Add(fingerID, listener);
        }

        public void AddMouseLock(IMouseListener listener)
        {
            // The first lock wins; later requests are ignored until the holder calls
            // RemoveMouseLock, which clears it only for that same listener.
            if (_MouseLock == null)
            {
                _MouseLock = listener;
            }
        }

        public void RemoveLock(int fingerID)
        {
            _Locks.Remove(fingerID);
        }

        public void AddListener(ITouchListener listener)
        {
            _PriorityQueue.Enqueue(listener);
        }

        public void RemoveMouseLock(IMouseListener listener)
        {
            if (_MouseLock == listener)
            {
                _MouseLock = null;
            }
        }

        public void AddMouseListener(IMouseListener listener)
        {
            _MousePriorityQueue.Enqueue(listener);
        }

        public void RemoveListener(ITouchListener listener)
        {
            // Rebuilds the queue from every entry except this listener, dropping all of its
            // occurrences and replacing the old queue object.
            _PriorityQueue = new PriorityQueue<ITouchListener>(
                from p in _PriorityQueue where listener != p select p
            );
        }

        public void RemoveMouseListener(IMouseListener listener)
        {
            _MousePriorityQueue = new PriorityQueue<IMouseListener>(
                from p in _MousePriorityQueue where listener != p select p
            );
        }
    }
}
