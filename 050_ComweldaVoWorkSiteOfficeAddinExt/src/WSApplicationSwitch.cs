/*
 * Lets the user switch this application's connection mode, and answers the mode-switcher callbacks
 * so this application follows switches started elsewhere. Execute shows the connect-mode dialog in
 * a loop until a switch succeeds or the user picks the current mode or None; it then updates
 * _appMode and raises OnStatusChanged. When the shared WSApplication has collaborative switching
 * enabled, the constructor registers this object as a switcher callback and starts a background
 * worker. After a successful switch that changed the mode, SwitchTo sets _synchevent, and the
 * worker raises OnStatusChanged through ProgressChanged. _bMasterApp marks the instance that
 * started the switch and is read by CanSwitchTo and SwitchTo.
 */
using System;

using Com.weldaVo.WorkSiteAddinInterfaces;

using System.Runtime.InteropServices;
using WSAppModeSwitch = Com.Jaldenex.Worksite.WSAppModeSwitcher;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients reach this object only
    /// through the interfaces it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("55180EF0-A4E3-4556-BBE0-EB8E03A2C822")]
    [ComVisible(true)]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSApplicationSwitch")]
    internal class WSApplicationSwitch : IWSSession, WSAppModeSwitch.IWSAppModeSwitchCallback
	{
		///////////////////////////////////////////////////////////////////////////////////////////////
        //
        // Constructor + helpers
        //
		///////////////////////////////////////////////////////////////////////////////////////////////
		private MiscUtil _miscUtil;

		#region "Constructors"

		public WSApplicationSwitch()
		{
			// Read once at construction; SwitchTo uses it to decide whether a non-master instance
			// goes online itself.
			_bDelayedLogin = false;
			_miscUtil = new MiscUtil();
			if (_miscUtil != null)
			{
				_bDelayedLogin = _miscUtil.IsDelayedLogin();
			}

			global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
			// Registration, _synchevent and the worker exist only in collaborative mode; otherwise
			// _synchevent stays null and SwitchTo skips signalling.
			if (wsApp.CollaborativeModeSwitchEnabled)
			{
				// From here on, the switcher may call CanSwitchTo, OnSwitchBefore, SwitchTo and
				// OnSwitchAfter on this instance.
				wsApp.RegisterAppModeSwitcher(this);
                
                // Starts unsignalled, so the worker blocks until the first Set; each Set releases
                // one wait and then resets itself.
                _synchevent = new System.Threading.AutoResetEvent(false);
				_backgroundworker = new System.ComponentModel.BackgroundWorker();
                _backgroundworker.WorkerReportsProgress = true;
                _backgroundworker.WorkerSupportsCancellation = true;
				_backgroundworker.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundworker_DoWork);
                _backgroundworker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(backgroundworker_ProgressChanged);

                _backgroundworker.RunWorkerAsync();
           }
		}

		#endregion // Constructors

		#region "IWSSession"

		public string SessionName
		{get {return "WSApplicationSwitch - SessionName";}}

		EnumApplicationMode _appMode;
		public EnumApplicationMode ApplicationMode
		{
			get { return _appMode; }
			set { _appMode = value; }
		}

		/// <summary>
		/// Reads the live connection state from the shared WSApplication, not from _appMode, so the
		/// two can differ.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
				return wsApp.Connected;
			}
		}

        bool _bAutoDetect = true;
		public bool AutoDetectWSConnection
		{
			get {return _bAutoDetect;}
			set {_bAutoDetect = value;}
		}

		/// <summary>
		/// Both ConnectServer and DisconnectServer only run the mode dialog in Execute and return
		/// true whatever Execute reports.
		/// </summary>
		public bool ConnectServer(bool NoUI, ref bool Canceled)
		{
			Execute(ref Canceled);
			return true;
		}

		public bool DisconnectServer(ref bool Canceled)
		{
			Execute(ref Canceled);
			return true;
		}

		string _appName = "";
		/// <summary>
		/// Keeps a copy for GetAppName and forwards the name to the shared WSApplication.
		/// </summary>
		public string ApplicationName
		{
			set 
			{
				_appName = value;
				global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
				wsApp.ApplicationName = value;
			}
		}

		object _appObject;
		public object ApplicationObject
		{
			set {	_appObject = value;}
		}

		private object _wsCache;
		public object WSCache
		{
			set { _wsCache = value; }
			get { return _wsCache; }
		}

		#endregion // IWSSession

		#region "IBaseInterface members"

		public string Name
		{
			get {return "WSApplicationSwitch - Name";}
		}

		/// <summary>
		/// Used as the parent for the mode dialog and returned by GetAppMainWindow.
		/// </summary>
		int _hParenWindow;
		public int ParentWindowHandle
		{
			set {_hParenWindow = value;}
		}

		#endregion // IBaseInterface members

		#region "IWSCommandNotifications members"

		//Gets the caption for object.
		public string Caption
		{get {return WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_SWITCH_CONNECT_MODE;}}

		public string Description
		{get {return "WSApplicationSwitch - Description";}}

		public bool Enabled
		{get {return true;}}

		string _helpFile = "";
		public string HelpFile
		{
			get {return _helpFile;}
			set {_helpFile = value;}
		}

		string _helpID = "";
		public string HelpID
		{
			get {return _helpID;}
			set {_helpID = value;}
		}

		//Gets the icon file name for the button
		//IWSBaseInterface Contract
		public string Image
		{get {return "switch1_16.bmp";}}

		public string Label
		{get {return WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_SWITCH_CONNECT_MODE;}}

		public string Mask
		{get {return "switch1_16_mask.bmp";}}

		public string Screentip
		{get {return "WSApplicationSwitch - Screentip";}}

		/// <summary>
		/// Execute resets it to false at the start; Execute and SwitchTo set it to true only when
		/// _appMode really changes.
		/// </summary>
		bool _bStatusChanged = false;
		public bool StatusChanged
		{
			set { _bStatusChanged = value;}
			get { return _bStatusChanged;}
		}

		public string Supertip
		{get {return WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_SWITCHMODE;}}

		public bool Visible
		{get {return true;}}

		WSOptions _wsOptions;
		public WSOptions WSOptions
		{
			set { _wsOptions = value;}
			get {return _wsOptions;}
		}

		/// <summary>
		/// True only while Execute runs (or when OnSwitchBefore reads it from the cache);
		/// CanSwitchTo and SwitchTo then treat this instance as the initiator.
		/// </summary>
		bool _bMasterApp = false;
		public bool Execute(ref bool Cancel)
		{
			_bMasterApp = true;
			_bStatusChanged = false;

			bool success = false;
			global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();

            MiscUtil miscUtil = new MiscUtil();
            bool canWeShowSaveAndOpen = miscUtil.CanWeShowThisMenuItem("LOCALOPEN") && miscUtil.CanWeShowThisMenuItem("LOCALSAVEAS");
			EnumApplicationMode tentativeMode = _appMode;
            do
			{	// Main Modeless loop.  Break out when desired mode is reached...
                // The dialog is shown on every pass. Picking the current mode or None leaves the
                // loop with success false, so no event is raised. For example, picking Online
                // while already Online returns false.
                tentativeMode = MiscUtil.ShowConnectModeDialog(_hParenWindow, true, canWeShowSaveAndOpen);
                if (tentativeMode == _appMode || tentativeMode == EnumApplicationMode.enumApplicationMode_None)
                {
                    break;
                }
                string desc;
                Jaldenex.Worksite.iManExt.enumAppMode eMode;
                // If the mode cannot be switched to, the error is reported and the loop shows the
                // dialog again.
                if (MiscUtil.CanBeSwitched(tentativeMode, out desc, out eMode))
                {
                        // Online maps to SwitchToOnline, and both Collaborate modes map to
                        // SwitchToOffline. Local disconnects and sets the mode directly, and
                        // always counts as success.
                        if (tentativeMode == EnumApplicationMode.enumApplicationMode_Online)
                        {
                            success = wsApp.SwitchToOnline();
                        }
                        else if (tentativeMode == EnumApplicationMode.enumApplicationMode_CollaborateOnline || tentativeMode == EnumApplicationMode.enumApplicationMode_CollaborateOffline)
                        {
                            success = wsApp.SwitchToOffline();
                        }
                        else if (tentativeMode == EnumApplicationMode.enumApplicationMode_Local)
                        {
                            wsApp.Disconnect();
                            wsApp.ApplicationMode = Jaldenex.Worksite.iManExt.enumAppMode.enumAppMode_Local;
                            success = true;
                        }
                        // A failed switch call leaves success false, so the dialog reappears for
                        // another choice.
                        if (success && _appMode != tentativeMode)
                        {
                            _appMode = tentativeMode;
                            _bStatusChanged = true;
                        }
                }
                else
                {
                    MiscUtil.ReportSwitchError(tentativeMode, desc, eMode);
                }
			} while (!success);
			// Cleared before the event fires, so callbacks that arrive later are not treated as
			// coming from the initiator.
			_bMasterApp = false;

			if (success)
			{
				if (OnStatusChanged != null)
				{
					OnStatusChanged(this, null);
				}
			}
			return success;
		}

		#region "Events"

		public event EventHandler OnStatusChanged;
		/// <summary>
		/// The accessors discard handlers, so subscribing to OnSnapConnect has no effect.
		/// </summary>
		public event EventHandler OnSnapConnect
		{
			add { }
			remove { }
		}
		#endregion // Events

		#endregion // IWSCommandNotifications members

		#region WSAppModeSwitch.IWSAppModeSwitchCallback Members

		/// <summary>
		/// Returns NoSwitchRequired when already in the requested mode (Online/Online,
		/// CollaborateOffline/Offline), or when in Local mode and not the initiator. Otherwise it
		/// returns OK if this is the initiator or the switch manager is not suspended, and
		/// UserCanceled in every other case. For example, CollaborateOnline with an Offline request
		/// is not a match, so it falls through to the OK test.
		/// </summary>
		public WSAppModeSwitch.AppModeSwitchDisposition CanSwitchTo(Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode)
		{
			global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
			WSAppModeSwitch.AppModeSwitchDisposition disposition = WSAppModeSwitch.AppModeSwitchDisposition.AppModeSwitchDisposition_UserCanceled;
			if ((_appMode == EnumApplicationMode.enumApplicationMode_Online && ConnectionMode == WSAppModeSwitch.enumSwitcherAppMode.enumSwitcherAppMode_Online) 
					|| (_appMode == EnumApplicationMode.enumApplicationMode_CollaborateOffline && ConnectionMode == WSAppModeSwitch.enumSwitcherAppMode.enumSwitcherAppMode_Offline)
					|| (_appMode == EnumApplicationMode.enumApplicationMode_Local && !_bMasterApp))
			{
				disposition = WSAppModeSwitch.AppModeSwitchDisposition.AppModeSwitchDisposition_NoSwitchRequired;
			}
			else if (_bMasterApp || !wsApp.SwitchManagerSuspended)
                        {
				disposition = WSAppModeSwitch.AppModeSwitchDisposition.AppModeSwitchDisposition_OK;
			}

			return disposition;
		}

		public int GetAppMainWindow()
		{
			return _hParenWindow;
		}

		public string GetAppName()
		{
			return _appName;
		}

		public void OnSwitchAfter(Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode, bool bSucceeded)
		{
		}

		/// <summary>
		/// A non-initiating instance may take on the initiator flag stored in the WSCache under
		/// "MasterApplication"; this needs WSCache to have been set to a WSCache.
		/// </summary>
		public void OnSwitchBefore(Com.Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode)
		{
			if (!_bMasterApp)
			{
				WSCache oCache = _wsCache as WSCache;
				if (oCache.ItemByName("MasterApplication") != null)
				{
					_bMasterApp = (bool)oCache.ItemByName("MasterApplication");
				}
			}
		}

		bool _bDelayedLogin = false;
		/// <summary>
		/// For Online, the initiator or an instance without delayed login calls GoOnline(true); a
		/// delayed-login non-initiator only sets Local mode. The initiator disables Office windows
		/// around GoOnline and GoOffline. The resulting WSApplication mode is then mapped back to
		/// _appMode: LocalOnline to Online, LocalOffline to CollaborateOffline, and Local to None.
		/// </summary>
		public void SwitchTo(Jaldenex.Worksite.WSAppModeSwitcher.enumSwitcherAppMode ConnectionMode)
		{
			global::Jaldenex.Worksite.Common.WSApplication wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
			// All I need to do is ask for a go online/go offline.  The weldaVo IWSAppModeSwitch object will keep track of what is opened, etc.
			bool success = false;
			if (ConnectionMode == WSAppModeSwitch.enumSwitcherAppMode.enumSwitcherAppMode_Online)
			{
				if (_bMasterApp || !_bDelayedLogin)
				{
					if (_bMasterApp)
						MiscUtil.EnableOfficeWindows(false);
					success = wsApp.GoOnline(true);
					if (_bMasterApp)
						MiscUtil.EnableOfficeWindows(true);
				}
				else
				{// Only set the mode.  The other application will call GoOnline to get back online
					wsApp.ApplicationMode = Jaldenex.Worksite.iManExt.enumAppMode.enumAppMode_Local;
					success = true;
				}
			}
			else
			{
				if (_bMasterApp)
					MiscUtil.EnableOfficeWindows(false);
				success = wsApp.GoOffline();
				if (_bMasterApp)
					MiscUtil.EnableOfficeWindows(true);
			}
			if (success)
			{
                if (wsApp.ApplicationMode == Jaldenex.Worksite.iManExt.enumAppMode.enumAppMode_LocalOnline)
				{
					_bStatusChanged = !(_appMode == EnumApplicationMode.enumApplicationMode_Online);
					_appMode = EnumApplicationMode.enumApplicationMode_Online;
				}
                else if (wsApp.ApplicationMode == Jaldenex.Worksite.iManExt.enumAppMode.enumAppMode_LocalOffline)
				{
					_bStatusChanged = !(_appMode == EnumApplicationMode.enumApplicationMode_CollaborateOffline);
					_appMode = EnumApplicationMode.enumApplicationMode_CollaborateOffline;
				}
                else if (wsApp.ApplicationMode == Jaldenex.Worksite.iManExt.enumAppMode.enumAppMode_Local)
				{
					_bStatusChanged = !(_appMode == EnumApplicationMode.enumApplicationMode_None);
					_appMode = EnumApplicationMode.enumApplicationMode_None;
				}
			}

			// Wakes the worker so OnStatusChanged is raised through ProgressChanged; several Sets
			// before the worker waits again collapse into one wake-up.
			if (success && _bStatusChanged && _synchevent != null)
			{
				_synchevent.Set();
			}

			if (!success)
			{
				// Reports the failed switch to the COM caller as an error HRESULT.
				throw new COMException();
			}
		}

		#endregion
		
		#region Background worker
		private System.Threading.AutoResetEvent _synchevent; 
		private System.ComponentModel.BackgroundWorker _backgroundworker; 

		/// <summary>
		/// Cancellation is tested once before the loop and then only after each wake-up, so a
		/// pending cancel takes effect only after the next Set. The 500 ms sleep also spaces out
		/// consecutive notifications.
		/// </summary>
		private void backgroundworker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs args)
		{
			System.ComponentModel.BackgroundWorker bg = sender as System.ComponentModel.BackgroundWorker;

			if (bg.CancellationPending)
			{
				args.Cancel = true;
				return;
			}

			// Loop forever...
			do
			{
				// wait for the main thread to fire the event
				_synchevent.WaitOne();
                
                // Fire the progress changed event
                bg.ReportProgress(0);

				// A sleep to allow the mouse to move into the window.  Otherwise when going online extension manager will
				//  return redundant "GoOnline" commands when the new window in current position overlays the mouse
				System.Threading.Thread.Sleep(500);


			} while(!bg.CancellationPending); // repeat...
		}
        /// <summary>
        /// Raises OnStatusChanged with null args, the same as Execute, once per released wait.
        /// </summary>
        private void backgroundworker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs args)
        {
            // we're now running on main thread since background_worker itself is InSTA
            if (OnStatusChanged != null)
            {
                OnStatusChanged(this, null);
            }
        }
#endregion
	}
}
