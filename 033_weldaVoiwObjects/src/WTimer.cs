/*
 * Wraps a System.Timers.Timer behind IWTimer and forwards the interval, start, stop and Elapsed
 * subscriptions to it.
 */
using weldaVo.IWInterfaces;
using System;
using System.Timers;

namespace weldaVo.iwObjects
{
    public class WTimer : IWTimer, IDisposable
    {
        Timer _timer;

        public WTimer()
        {
            _timer = new Timer();
        }

        public double Interval
        {
            get { return _timer.Interval; }
            set { _timer.Interval = value; }
        }

        /// <summary>
        /// Replacing the timer leaves handlers added through Elapsed attached to the old timer.
        /// </summary>
        public Timer Timer
        {
            get { return _timer; }
            set { _timer = value; }
        }

        public event ElapsedEventHandler Elapsed
        {
            add { _timer.Elapsed += value; }
            remove { _timer.Elapsed -= value; }
        }
        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes, releases and nulls the timer, so a repeated Dispose does nothing, but any other
        /// member used afterwards throws NullReferenceException.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_timer != null)
            {
                _timer.Close();
                _timer.Dispose();
                _timer = null;
            }
        }
    }
}
