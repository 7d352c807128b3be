/*
 * Brings the current process's dialog window to the foreground at a fixed interval (33 seconds by
 * default) on a background thread until stopped. The loop looks for a top-level window of the
 * Windows dialog class "#32770" owned by this process, falling back to the main window. Two
 * auto-reset events coordinate shutdown: Stop signals _waitHandle to end the wait, and the loop
 * sets _exitHandle on exit, which Stop waits for. CreateInstance is a settable factory returning a
 * new monitor by default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace weldaVo.Work.ADFS
{
	internal class WLoginMonitor : IfWLoginMonitor, IDisposable
	{
		private const int DEFAULT_INTERVAL = 33;
		protected AutoResetEvent _waitHandle;
		protected AutoResetEvent _exitHandle;

		private bool disposedValue = false; // To detect redundant calls

		public WLoginMonitor()
			: base()
		{
			_waitHandle = new AutoResetEvent(false);
			_exitHandle = new AutoResetEvent(false);
		}

		public void Start()
		{
			Start(DEFAULT_INTERVAL);
		}

		/// <summary>
		/// Being async void, this returns to the caller at the await, and the loop keeps running on
		/// a thread-pool thread.
		/// </summary>
		public async void Start(int intervalInSeconds)
		{
			_waitHandle.Reset();
			_exitHandle.Reset();

			await Task.Run(() =>
			{
				MonitorProc(intervalInSeconds);
			});
		}

		protected void MonitorProc(int intervalInSeconds)
		{
			IfIWorkProcess currentProcess = IWorkProcess.GetCurrentProcess();

			try
			{
				while (!WaitForStop(intervalInSeconds))
				{
					IntPtr hWndDialog = GetWindowHandleInProcess((uint)currentProcess.Id, "#32770");
					if (hWndDialog == IntPtr.Zero) hWndDialog = currentProcess.MainWindowHandle;

					if (hWndDialog != IntPtr.Zero)
					{
						IWorkWIN32.SetForegroundWindow(hWndDialog);
					}
				}
			}
			catch { }
			finally
			{
				_exitHandle.Set();
			}

			return;
		}

		protected virtual bool WaitForStop(int intervalInSeconds)
		{
			// Returns true when Stop signals, ending the loop; false means the timeout passed (33
			// becomes 33000 ms), so another pass follows.
			return _waitHandle.WaitOne(intervalInSeconds * 1000);
		}

		private IntPtr GetWindowHandleInProcess(uint currentProcessID, string wndClass)
		{
			IntPtr hWnd;

			try
			{
				IntPtr hAfter = IntPtr.Zero;

				bool bFound = false;
				while (!bFound)
				{
					// Passing the previous handle continues the enumeration of matching top-level
					// windows after it; zero means none remain, and zero is returned.
					hAfter = IWorkWIN32.FindWindowEx(IntPtr.Zero, hAfter, wndClass, null);
					if (hAfter == IntPtr.Zero) break;
					
					uint processId = 0;
					IWorkWIN32.GetWindowThreadProcessId(hAfter, ref processId);
					
					if (processId == currentProcessID) bFound = true;
				}

				hWnd = hAfter;
			}
			catch
			{
				hWnd = IntPtr.Zero;
			}

			return hWnd;
		}

		public void Stop()
		{
			_waitHandle.Set();
			// Waits at most five seconds for the loop to finish; it returns even if the loop has
			// not finished.
			_exitHandle.WaitOne(5000);
		}

		#region IDisposable Support
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_exitHandle.Dispose();
					_waitHandle.Dispose();
					_exitHandle = null;
					_waitHandle = null;
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		public static Func<IfWLoginMonitor> CreateInstance { get; set; } = () => { return new WLoginMonitor(); };
	}
}
