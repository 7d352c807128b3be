using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.WSAppModeSwitcher;
using RenreDex;

namespace Jaldenex.Worksite.Common
{
	/// <summary>
	/// The DMS state an integrated application shares between its parts: one per process. It holds
	/// the DMS object and the application mode (online, offline, local), logs the registered
	/// servers in and out through the DMS client's commands, and coordinates a mode switch with
	/// the application's registered switcher.
	/// </summary>
	public class WSApplication
	{
		#region Fields

		private static WSApplication s_wsApplication;
		private static readonly object s_lock = new object();

		private IManDMS _dms;
		private object _offSiteDMS;
		private object _portableSession;
		private enumAppMode _appMode = enumAppMode.nrDontCare;
		private int _suspendCount;
		private bool _registerServersFlag;
		private IWSAppModeSwitchCallback _appModeSwitcher;
		private int _applicationWindow;
		private string _applicationName = string.Empty;

		#endregion

		private WSApplication()
		{
		}

		/// <summary>
		/// The one instance of the process, created on first use.
		/// </summary>
		public static WSApplication GetWSApplication()
		{
			lock (s_lock)
			{
				if (s_wsApplication == null)
					s_wsApplication = new WSApplication();
				return s_wsApplication;
			}
		}

		#region Properties

		/// <summary>
		/// The DMS object all sessions of the application live in.
		/// </summary>
		public IManDMS DMS
		{
			get
			{
				lock (this)
				{
					if (_dms == null)
						_dms = new ManDMSClass();
					return _dms;
				}
			}
		}

		/// <summary>
		/// The off-line DMS; null unless one was opened.
		/// </summary>
		public object OffSiteDMS
		{
			get { return _offSiteDMS; }
		}

		/// <summary>
		/// The portable (local) session; null unless one was opened.
		/// </summary>
		public object PortableSession
		{
			get { return _portableSession; }
		}

		public enumAppMode ApplicationMode
		{
			get { lock (this) { return _appMode; } }
			set { lock (this) { _appMode = value; } }
		}

		/// <summary>
		/// True while at least one session of the DMS is logged in.
		/// </summary>
		public bool Connected
		{
			get
			{
				foreach (IManSession session in DMS.Sessions)
				{
					if (session.Connected)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Whether the off-line (OffSite) client is installed.
		/// </summary>
		public bool SupportOffSite
		{
			get
			{
				IRegReadSpecialized regRead = new ReadRegCustomClass() as IRegReadSpecialized;
				return regRead != null && regRead.IsOffSiteInstalled;
			}
		}

		/// <summary>
		/// The client's "enhanced application integration save" option.
		/// </summary>
		public bool EnhancedApplicationIntegrationSave
		{
			get
			{
				IRegReadSpecialized regRead = new ReadRegCustomClass() as IRegReadSpecialized;
				return regRead != null && regRead.EnhancedApplicationIntegrationSave;
			}
		}

		/// <summary>
		/// Mode switches are coordinated between applications only where there is an off-line mode
		/// to switch to.
		/// </summary>
		public bool CollaborativeModeSwitchEnabled
		{
			get { return SupportOffSite; }
		}

		public bool SwitchManagerSuspended
		{
			get { lock (this) { return _suspendCount > 0; } }
		}

		public int ApplicationWindow
		{
			get { return _applicationWindow; }
			set { _applicationWindow = value; }
		}

		public string ApplicationName
		{
			get { return _applicationName; }
			set { _applicationName = value ?? string.Empty; }
		}

		#endregion

		#region Application mode

		public enumAppMode QueryAppMode()
		{
			return ApplicationMode;
		}

		/// <summary>
		/// The current mode and the name of the application running in it.
		/// </summary>
		public enumAppMode QueryAppMode(out string strAppName)
		{
			strAppName = _applicationName;
			return ApplicationMode;
		}

		/// <summary>
		/// Logs in the registered servers (the client's restore-sessions command). True, and the
		/// mode online, when a session is logged in afterwards.
		/// </summary>
		public bool GoOnline(bool bNoUI)
		{
			try
			{
				ExecuteClientCommand(new RSDMSCmdClass() as ICommand);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("WSApplication.GoOnline: " + ex.Message);
			}
			if (!Connected)
				return false;
			ApplicationMode = enumAppMode.nrOnline;
			return true;
		}

		/// <summary>
		/// Logs the sessions out and puts the application off line.
		/// </summary>
		public bool GoOffline()
		{
			Disconnect();
			ApplicationMode = enumAppMode.nrOffline;
			return true;
		}

		public bool SwitchToOnline()
		{
			return SwitchTo(enumSwitcherAppMode.wsOnline);
		}

		public bool SwitchToOffline()
		{
			return SwitchTo(enumSwitcherAppMode.wsOffSite);
		}

		/// <summary>
		/// Logs every session of the DMS out.
		/// </summary>
		public void Disconnect()
		{
			foreach (IManSession session in DMS.Sessions)
			{
				if (session.Connected)
					session.Logout();
			}
		}

		/// <summary>
		/// While suspended (nestable), other applications cannot switch this one's mode.
		/// </summary>
		public void SuspendSwitchManager()
		{
			lock (this) { _suspendCount++; }
		}

		public void ResumeSwitchManager()
		{
			lock (this)
			{
				if (_suspendCount > 0)
					_suspendCount--;
			}
		}

		public void RegisterAppModeSwitcher(object oAppModeSwitcher)
		{
			_appModeSwitcher = oAppModeSwitcher as IWSAppModeSwitchCallback;
		}

		public void UnRegisterAppModeSwitcher()
		{
			_appModeSwitcher = null;
		}

		#endregion

		#region Server registration

		/// <summary>
		/// Runs the client's "connect to servers" command on the DMS and marks the servers as
		/// registered.
		/// </summary>
		public void RegisterServers()
		{
			ExecuteClientCommand(new RegisterServerCmdClass() as ICommand);
			_registerServersFlag = true;
		}

		public bool IsRegisterServersFlagSet()
		{
			return _registerServersFlag;
		}

		public void ResetRegisterServersFlag()
		{
			_registerServersFlag = false;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// A switch asked of this application: its registered switcher is asked whether it may
		/// switch and then performs it (through GoOnline/GoOffline); without a switcher the switch
		/// is done here.
		/// </summary>
		private bool SwitchTo(enumSwitcherAppMode mode)
		{
			IWSAppModeSwitchCallback switcher = _appModeSwitcher;
			if (switcher == null)
				return mode == enumSwitcherAppMode.wsOnline ? GoOnline(false) : GoOffline();

			AppModeSwitchDisposition disposition = switcher.CanSwitchTo(mode);
			if (disposition == AppModeSwitchDisposition.wsDontNeed)
				return true;
			if (disposition == AppModeSwitchDisposition.wsNo)
				return false;

			switcher.OnSwitchBefore(mode);
			bool succeeded = false;
			try
			{
				switcher.SwitchTo(mode);
				succeeded = mode == enumSwitcherAppMode.wsOnline ? Connected : !Connected;
			}
			catch (COMException ex)
			{
				System.Diagnostics.Trace.WriteLine("WSApplication.SwitchTo: " + ex.Message);
			}
			switcher.OnSwitchAfter(mode, succeeded);
			return succeeded;
		}

		private void ExecuteClientCommand(ICommand command)
		{
			ContextItems context = new ContextItemsClass();
			context.Add("NRTDMS", DMS);
			context.Add("ParentWindow", _applicationWindow);
			command.Initialize(context);
			command.Execute();
		}

		#endregion
	}
}
