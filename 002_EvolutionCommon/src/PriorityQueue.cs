using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Evolution.Common
{
    /// <summary>
    /// Items sit contiguously in _Items from _Head for Count slots, in descending Priority order,
    /// so Dequeue returns the highest priority first.
    /// </summary>
    [Serializable]
    public class PriorityQueue<T> : ICollection, IEnumerable<T> where T : class, IPriorityItem
    {
        /// <summary>
        /// Object that is set to lock all concurrenct calls
        /// </summary>
        private readonly object _SyncRoot = new object();
        /// <summary>
        /// Items saved in the queue
        /// </summary>
        private T[] _Items;
        /// <summary>
        /// Head of the queue within the array (points to the next element that will be dequeued)
        /// </summary>
        private int _Head = 0;
        /// <summary>
        /// A version identifier that is increased whenever the queue gets modified
        /// </summary>
        private long _Version = long.MinValue;
        /// <summary>
        /// Number of queued items
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// Returns an object that is set to lock all concurrenct calls from outside
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return _SyncRoot;
            }
        }

        /// <summary>
        /// Queue object is never synchronized, care must be taken when using the queue in concurrent contexts
        /// </summary>
        public virtual bool IsSynchronized
        {
            // Members take no locks, so callers that share the queue across threads must lock
            // SyncRoot themselves.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes empty queue with default capacity (7 items)
        /// </summary>
        public PriorityQueue()
            : this(7)
        {
        }

        /// <summary>
        /// Initializes empty queue with the specidied capacity
        /// </summary>
        /// <param name="capacity">Initial capacity</param>
        public PriorityQueue(int capacity)
        {
            if (capacity < 0)
                throw new ArgumentOutOfRangeException("capacity", "Capacity cannot be smaller than 0");
            // A capacity of 0 is allowed. The first Enqueue then grows the array to 4.
            _Items = new T[capacity];
        }

        /// <summary>
        /// Initializes queue with given items
        /// </summary>
        /// <param name="items">Items enqueue form startup</param>
        public PriorityQueue(IEnumerable<T> items)
            : this(items.Count())
        {
            // items is enumerated twice: once by Count() to size the array, and once here.
            foreach (var item in items)
            {
                Enqueue(item, InsertMode.Normal);
            }
        }

        /// <summary>
        /// Changes the size of the internal array (and therefore the queue capacity)
        /// </summary>
        /// <param name="size">new queue capacity</param>
        private void SetCapacity(int size)
        {
            var newItems = new T[size];
            if (Count > 0)
            {
                // Only the live range starting at _Head is copied, which also compacts the queue
                // back to index 0.
                Array.Copy(_Items, _Head, newItems, 0, Count);
            }
            _Items = newItems;
            _Head = 0;
            // Bumped so that running enumerators throw instead of reading from the replaced array.
            _Version++;
        }

        /// <summary>
        /// Removes all references to queued items from the queue
        /// </summary>
        public void Clear()
        {
            // Remove all references
            for (int c = 0; c < Count; c++)
                _Items[_Head + c] = default(T); //null the refs to object so memrory can be cleared
            Count = 0;
            _Head = 0;
        }

        /// <summary>
        /// Reduces memory usage by removing free capacity at the end of the queue
        /// </summary>
        public void TrimExcess()
        {
            // Trims only when under 90% full. For example, length 14 gives a threshold of 12 (12.6
            // truncated), so Count 11 trims to 11 but Count 12 does nothing. Count 0 trims to an
            // empty array.
            int threshold = (int)(_Items.Length * 0.9);
            if (Count < threshold)
            {
                SetCapacity(Count);
            }
        }

        /// <summary>
        /// Adds an item to the queue according to its priority
        /// </summary>
        /// <param name="item">Element to enqueue</param>
        public void Enqueue(T item, InsertMode mode = InsertMode.Normal)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // Any InsertMode value other than First and Normal is rejected.
            if (mode != InsertMode.First && mode != InsertMode.Normal)
                throw new ArgumentOutOfRangeException("mode");
            if (_Items.Length == Count)
            {
                // Doubles when full, adding at least 4 slots: 0 becomes 4, and 7 becomes 14.
                int newCapacity = (int)(_Items.Length * 2L);
                if (newCapacity < _Items.Length + 4)
                {
                    newCapacity = _Items.Length + 4;
                }
                SetCapacity(newCapacity);
            }

            if (Count > 0)
            {
                int pos = 0;
                // pos ends at the first slot the new item must precede. The scan is linear in
                // Count.
                for (; pos < Count; pos++)
                {
                    T other = _Items[pos + _Head];
                    if (mode == InsertMode.First)
                    {
                        // First stops at the first item of equal or lower priority, which places
                        // the new item ahead of its equals.
                        if (!(item.Priority < other.Priority))
                            break;
                    }
                    else
                    {
                        // Normal passes over equal priorities, so items of equal priority keep
                        // their arrival order.
                        if (item.Priority > other.Priority) // sort descending
                            break;
                    }
                }
                // The growth step above guarantees a free slot after the last item, so the right
                // shift stays inside the array.
                if (_Head == 0)
                {
                    if (pos != Count) // don't copy same
                        Array.Copy(_Items, pos, _Items, pos + 1, Count - pos);
                }
                else
                {
                    // With a nonzero head, the items before pos move down to index 0 and the rest
                    // land one slot after them, which reclaims dequeued space. For example, with
                    // head 2, Count 3 and pos 1: slot 2 moves to 0, slots 3-4 move to 2-3, and the
                    // new item goes to 1.
                    if (pos != 0)
                        Array.Copy(_Items, _Head, _Items, 0, pos);
                    Array.Copy(_Items, _Head + pos, _Items, pos + 1, Count - pos);
                    _Head = 0; // head is now the begin!
                }
                _Items[pos] = item;
            }
            else
            {
                // queue is empty, just append
                _Head = 0;
                _Items[0] = item;
            }
            Count++;
            _Version++;
        }

        /// <summary>
        /// Removes the first item from the queue and returns it
        /// </summary>
        /// <returns>The first item</returns>
        public T Dequeue()
        {
            if (Count == 0)
                throw new InvalidOperationException("PriorityQueue is empty");
            var item = _Items[_Head];
            // Slots before _Head stay unused until the next Enqueue or SetCapacity compacts the
            // array.
            _Items[_Head++] = default(T); //null the ref for mem cleaning
            Count--;
            _Version++;
            return item;
        }

        /// <summary>
        /// Returns iterator for the items of the queue
        /// </summary>
        /// <returns>Items iterator</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // This is an iterator, so the version is captured on the first MoveNext, not when
            // GetEnumerator is called.
            var version = _Version;
            for(int i = 0; i < Count; i++)
            {               
                // Any Enqueue, Dequeue or resize after the version was captured makes the next
                // step throw.
                if (version != _Version)
                    throw new InvalidOperationException("Collection has been modified");  
                yield return _Items[_Head + i];
            }
        }

        /// <summary>
        /// Returns iteratos for the items of this collection
        /// </summary>
        /// <returns>Items iterator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Copying of items is not supported, use GetEnumerator instead
        /// </summary>
        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }
    }
}
