using System;
using System.Linq;
using System.Threading;

namespace Evolution.Common.Threading
{
    /// <summary>
    /// Represents a single running task
    /// </summary>
    public class Task
    {
        /// <summary>
        /// Internally used, executing thread
        /// </summary>
        private Thread _RunningThread;
        /// <summary>
        /// Delegate that is executed by the thread, must be of type Action or Action&lt;object&gt;
        /// </summary>
        internal object _Action;
        /// <summary>
        /// State that is send to the task after starting
        /// </summary>
        internal object _ActionState;

        /// <summary>
        /// Returns if this task as been completed
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Returns weather this task has been canceled (by aborting its thread)
        /// </summary>
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Internally used constructor, creates an empty task. Do not use!
        /// </summary>
        protected Task()
        {
            // Only closed types built from Task<> may use this constructor. Any other subclass
            // throws here.
            var t = GetType();
            if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(Task<>))
                throw new InvalidOperationException("Its not allowed to create a own class which base type Task");
        }

        public Task(Action action)
        {
            _Action = action;
        }

        public Task(Action<object> action, object state)
        {
            _Action = action;
            _ActionState = state;
        }

        /// <summary>
        /// Helper method, executes the given delegate within the tasks thread and catches a thread abort
        /// </summary>
        internal void Run(ThreadStart action)
        {
            // IsCompleted is set only if the action returns. An exception other than a thread
            // abort leaves both flags false.
            _RunningThread = new Thread(() =>
            {
                try
                {
                    action();
                    IsCompleted = true;
                }
                catch (ThreadAbortException)
                {
                    // The runtime still rethrows the abort when this catch block ends.
                    IsCanceled = true;
                }
            });
            // Background, so a still-running task does not keep the process alive.
            _RunningThread.IsBackground = true;
            _RunningThread.Start();
        }

        /// <summary>
        /// Executs this task
        /// </summary>
        /// <exception cref="InvalidOperationException">If the task was already running</exception>
        public virtual void Start()
        {
            // _RunningThread is set in Run, so a second Start fails here.
            CheckState();

            // A null or other delegate type throws and leaves the task unstarted.
            if (_Action is Action)
                Run(() => ((Action)_Action)());
            else if (_Action is Action<object>)
                Run(() => ((Action<object>)_Action)(_ActionState));
            else
                throw new InvalidOperationException("Invalid delegate type");
        }

        /// <summary>
        /// Waits until the task has finished executing
        /// </summary>
        /// <param name="milliseconds">Timeout in milliseconds, 0 for infinite timeout</param>
        public void Wait(int milliseconds = 0)
        {
            if (IsCompleted || IsCanceled)
                return;
            // Every exception is swallowed. Calling Wait before Start, when no thread exists,
            // therefore returns at once.
            try
            {
                // 0 waits without limit. On timeout, Wait returns with no indication.
                if (milliseconds == 0)
                    _RunningThread.Join();
                else
                    _RunningThread.Join(milliseconds);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Ensures that this task has not been started yet. Otherwise an exception is thrown
        /// </summary>
        internal void CheckState()
        {
            // Checks only whether a thread was created, not whether it has finished.
            if (_RunningThread != null)
                throw new InvalidOperationException("Cannot execute task twice");
        }
    }
}
