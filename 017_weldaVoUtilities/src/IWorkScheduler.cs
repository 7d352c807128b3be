using System;

namespace weldaVo.Utilities
{
    /// <summary>
    /// This is a timer abstraction. Dispose should release the underlying timer.
    /// </summary>
    public interface IWorkScheduler : IDisposable
    {
        /// <summary>
        /// Starts raising the Tick event.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops raising the Tick event.
        /// </summary>
        void Stop();

        /// <summary>
        /// Time between two ticks.
        /// </summary>
        int Interval { get; set; }

        /// <summary>
        /// This event is raised only between Start and Stop.
        /// </summary>
        event EventHandler Tick;
    }
}
