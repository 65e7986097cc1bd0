namespace Evolution.Common
{
    /// <summary>
    /// Where PriorityQueue.Enqueue places an item among the items of equal priority
    /// </summary>
    public enum InsertMode
    {
        /// <summary>
        /// Behind its equals (arrival order)
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Ahead of its equals
        /// </summary>
        First = 1,
        /// <summary>
        /// Queued by its priority, behind its equals
        /// </summary>
        Insert = Normal
    }
}
