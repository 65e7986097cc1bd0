using System.Collections.Generic;

namespace Evolution.Common
{
    /// <summary>
    /// A path of points (waypoints) read by index. It is a live view of the list it is made from,
    /// so points added to that list later are part of the path.
    /// </summary>
    public class PathList<T>
    {
        /// <summary>
        /// The points of the path, in order
        /// </summary>
        private readonly IList<T> _Points;

        public PathList(IList<T> points)
        {
            _Points = points;
        }

        /// <summary>
        /// Number of points of the path
        /// </summary>
        public int Count
        {
            get { return _Points.Count; }
        }

        public T GetAt(int index)
        {
            return _Points[index];
        }
    }
}
