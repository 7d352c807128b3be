/*
 * Raises a periodic Tick through a Windows Forms Timer, which fires on the thread running the
 * message loop. Subscribers attach directly to the timer's own event. The interval starts at 300
 * milliseconds, and the timer stays stopped until Start is called.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Windows.Forms;

    public class WScheduler : IWorkScheduler, IDisposable
    {
        readonly Timer _timer;

        public WScheduler()
        {
            _timer = new Timer();
            Interval = 300;
        }

        public int Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        #region IWorkScheduler Members

        public event EventHandler Tick
        {
            add => _timer.Tick += value;
            remove => _timer.Tick -= value;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the Windows Forms timer also stops it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _timer != null)
            {
                _timer.Dispose();
            }
        }

        public void Start()
        {
            _timer?.Start();
        }

        public void Stop()
        {
            _timer?.Stop();
        }

        #endregion
    }
}
