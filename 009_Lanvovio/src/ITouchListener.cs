/*
 * Priority item that hit-tests a Unity Touch and then handles it.
 */
using Evolution.Common;
using UnityEngine;

namespace Lanvovio
{
    public interface ITouchListener: IPriorityItem
    {
        bool IsInRange(Touch touch);
        bool ProcessTouchInput(Touch touch);
    }
}
