/*
 * Priority item that hit-tests a screen position and handles mouse press input.
 */
using Evolution.Common;
using UnityEngine;

namespace Lanvovio
{
    public interface IMouseListener: IPriorityItem
    {
        bool IsInRange(Vector2 position);
        bool ProcessMouseInput(Vector2 position, bool begin, bool end);
    }
}
