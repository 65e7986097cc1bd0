namespace Evolution.Common
{
    /// <summary>
    /// An item that a PriorityQueue orders: higher priorities are dequeued first
    /// </summary>
    public interface IPriorityItem
    {
        int Priority { get; }
    }
}
