/*
 * Polls on a background thread every half second for two top-level windows found by title, and
 * maps which of them exist to an AppMode. When the mode changes, DoWork stores it under a lock on
 * this instance and passes it as the progress value. ProgressChanged turns that value back into an
 * AppMode and raises AppModeChanged through the worker's progress mechanism. GoOnline and
 * GoOffline search the COM running object table for an object implementing IWSAppModeSwitchHelper
 * and ask it to switch. Start must be called before Cancel, because Cancel uses the worker that
 * Start creates.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.InteropServices.ComTypes;
using Com.Jaldenex.Worksite.WSAppModeSwitcher;

namespace Jaldenex.Worksite.Common
{
	public class WSAppMonitor
	{
		#region Fields

		private BackgroundWorker backgroundWorker;
		
		private AppMode mode;

		#endregion

		#region Imports

		[DllImport("user32.dll", EntryPoint = "FindWindow")]
		static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("ole32.dll", EntryPoint = "CreateBindCtx")]
		static extern int CreateBindCtx(uint reserved, out IBindCtx ppbc);

		#endregion

		#region Methods

		/// <summary>
		/// The worker is built and wired once and then reused, so repeated Start calls do not add
		/// duplicate handlers.
		/// </summary>
		public void Start()
		{
			if (backgroundWorker == null)
			{
				backgroundWorker = new BackgroundWorker();
				backgroundWorker.WorkerSupportsCancellation = true;
				backgroundWorker.WorkerReportsProgress = true;
				backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
				backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
			}

			// BackgroundWorker throws InvalidOperationException if this runs while the previous
			// run is still busy.
			backgroundWorker.RunWorkerAsync();
		}

		public void Cancel()
		{
			// This only sets CancellationPending, so the polling loop stops on its next check, up
			// to about half a second later.
			backgroundWorker.CancelAsync();
		}

		public void GoOnline()
		{
			try
			{
				// The lookup returns null when no matching object is registered, and any exception
				// is swallowed by the empty catch.
				IWSAppModeSwitchHelper obj = GetSwitchFrameworkObject() as IWSAppModeSwitchHelper;
				if (obj != null)
					obj.Switch(enumSwitcherAppMode.enumSwitcherAppMode_Online);
				Marshal.ReleaseComObject(obj);
			}
			catch
			{ 
			}
		}

		public void GoOffline()
		{
			try
			{
				IWSAppModeSwitchHelper obj = GetSwitchFrameworkObject() as IWSAppModeSwitchHelper;
				if (obj != null)
					obj.Switch(enumSwitcherAppMode.enumSwitcherAppMode_Offline);
				Marshal.ReleaseComObject(obj);
			}
			catch
			{
			}
		}

		#endregion

		#region Properties

		public AppMode Mode
		{
			get
			{
				// Locks on the same object that DoWork locks when it writes the mode.
				lock (this) { return mode; }
			}
		}

		#endregion

		#region Events

		public event AppModeChangedHandler AppModeChanged;

		protected virtual void OnAppModeChanged(AppModeChangedArgs e)
		{
			if (AppModeChanged != null)
				AppModeChanged(this, e);
		}

		#endregion

		#region Event Handlers

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs args)
		{
			BackgroundWorker bw = sender as BackgroundWorker;

			if (bw.CancellationPending)
			{
				args.Cancel = true;
				return;
			}

			while (!bw.CancellationPending)
			{
				IntPtr online = FindWindow(null, "weldaVo_AppMode_Online");
				IntPtr offline = FindWindow(null, "weldaVo_AppMode_Offline");
				// None remains when neither window exists, Online or Offline when exactly one
				// exists, and Mixed when both exist.
				AppMode theMode = AppMode.None;

				if (online != IntPtr.Zero && offline == IntPtr.Zero)
				{
					// Online mode
					theMode = AppMode.Online;
				}
				else if (online == IntPtr.Zero && offline != IntPtr.Zero)
				{
					// Offline mode
					theMode = AppMode.Offline;
				}
				else if (online != IntPtr.Zero && offline != IntPtr.Zero)
				{
					// Mixed mode
					theMode = AppMode.Mixed;
				}

				// Only changes are reported, so a steady state raises no events.
				if (theMode != mode)
				{
					lock (this)
					{
						mode = theMode;
					}

					// The mode travels as an int in ProgressPercentage and is cast back in
					// ProgressChanged.
					backgroundWorker.ReportProgress((int)theMode);
				}

				Thread.Sleep(500);
			}
		}

		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs args)
		{
			AppModeChangedArgs arg = new AppModeChangedArgs();
			arg.Mode = (AppMode)args.ProgressPercentage;
			OnAppModeChanged(arg);
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
		}

		private object GetSwitchFrameworkObject()
		{
			object obj = null;

			IBindCtx context = null;
			// The bind context is needed only to reach the running object table and is released
			// once the table is obtained.
			CreateBindCtx(0, out context);
			if (null == context)
				throw new NullReferenceException("can not create binding context");

			IRunningObjectTable runningTable = null;
			context.GetRunningObjectTable(out runningTable);
			if (null == runningTable)
				throw new NullReferenceException("can not access running object table");
			Marshal.ReleaseComObject(context);

			IEnumMoniker enumerator = null;
			runningTable.EnumRunning(out enumerator);
			if (null == enumerator)
				throw new NullReferenceException("can not enumerate running object table");

			IMoniker[] rgelt = new IMoniker[1];
			// Next fetches one moniker at a time and returns 0 while it still yields one.
			while (0 == enumerator.Next(1, rgelt, IntPtr.Zero) && null != rgelt[0])
			{
				// IsRunning returns 0 when the object behind the moniker is running.
				if (0 == runningTable.IsRunning(rgelt[0]))
				{
					object comobj = null;
					runningTable.GetObject(rgelt[0], out comobj);

					if (null != comobj && comobj is IWSAppModeSwitchHelper)
					{
						// The match is kept unreleased and returned, so releasing it falls to the
						// caller.
						obj = comobj;
						break;
					}
					Marshal.ReleaseComObject(comobj);
				}

				// Each moniker is released, and its slot cleared before the next fetch.
				Marshal.ReleaseComObject(rgelt[0]);
				rgelt[0] = null;
			}
			Marshal.ReleaseComObject(enumerator);
			Marshal.ReleaseComObject(runningTable);

			return obj;
		}

		#endregion

	}
}
