// The Load handler InitializeComponent names: starts the connection manager
// and the application-mode monitor whose events the form handles, applies the preferences (hotkey, tray icon and
// menu), then starts the pipe server MessageFromCommand answers on.
using System;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.WorkSite.weldaVo;

namespace WESClient
{
	public partial class WESMainForm
	{
		private void Form1_Load(object sender, System.EventArgs e)
		{
			try
			{
				_conManager = new ConnectionManager((IManDMS)gIWOVDMS);
				_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
				conState = _conManager.State;

				_AppMonitor = new WSAppMonitor();
				_AppMonitor.AppModeChanged += new AppModeChangedHandler(_AppMonitor_AppModeChanged);
				_AppMonitor.Start();

				ApplyPreferenceSettings(true);

				// Last: MessageFromCommand answers from the monitor's mode and the registered servers of the menu just built.
				ipcServer.PipeName = PIPENAME;
				ipcServer.MainForm = this;
				ipcServer.Start();
			}
			catch
			{
			}
		}
	}
}
