using System;

namespace Evolution.Common.Threading
{
    /// <summary>
    /// Represents a single running task that computes a result
    /// </summary>
    public class Task<TResult> : Task
    {
        /// <summary>
        /// The computed result, set once the task has completed
        /// </summary>
        public TResult Result { get; private set; }

        public Task(Func<TResult> function)
            : base()
        {
            _Action = (Action)(() => Result = function());
        }
    }
}
