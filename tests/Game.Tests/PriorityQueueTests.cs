/*
 * Checks the ordering rules of PriorityQueue using a minimal IPriorityItem with a name and a fixed
 * priority: higher priority comes first, equal priorities keep arrival order, and Enqueue takes an
 * InsertMode.
 */
using System.Linq;
using Evolution.Common;
using Xunit;

namespace Game.Tests
{
    public class PriorityQueueTests
    {
        private class Item : IPriorityItem
        {
            public Item(string name, int priority) { Name = name; Priority = priority; }
            public string Name { get; }
            public int Priority { get; }
        }

        [Fact]
        public void HigherPriorityComesFirstAndEqualsKeepArrivalOrder()
        {
            // Enumeration lists items in dequeue order: 9, then the two 5s in the order they
            // arrived, then 1. Dequeue removes only the head.
            var queue = new PriorityQueue<Item>(0);
            queue.Enqueue(new Item("low", 1));
            queue.Enqueue(new Item("a", 5));
            queue.Enqueue(new Item("high", 9));
            queue.Enqueue(new Item("b", 5));
            Assert.Equal(new[] { "high", "a", "b", "low" }, queue.Select(i => i.Name));
            Assert.Equal("high", queue.Dequeue().Name);
            Assert.Equal(3, queue.Count);
        }

        [Fact]
        public void FirstGoesAheadOfEqualsAndInsertQueuesBehindThem()
        {
            var queue = new PriorityQueue<Item>();
            queue.Enqueue(new Item("a", 5));
            // The queue is emptied once before the checked items go in.
            queue.Dequeue();
            queue.Enqueue(new Item("b", 5));
            // First puts c ahead of the equal b; Insert puts d after both.
            queue.Enqueue(new Item("c", 5), InsertMode.First);
            queue.Enqueue(new Item("d", 5), InsertMode.Insert);
            Assert.Equal(new[] { "c", "b", "d" }, queue.Select(i => i.Name));
        }
    }
}
