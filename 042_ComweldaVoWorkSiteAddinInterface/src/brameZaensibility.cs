using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt3;
using Com.Jaldenex.Worksite.IManExProfile;
namespace Com.weldaVo.WorkSiteAddinInterfaces
{
	/// <summary>
	/// This class handles all the events for the weldaVo component. 
	/// It provides interfaces to access the weldaVo ddk. 
	/// </summary>
	[Serializable]
	[ComVisible(true),ProgId("Com.weldaVo.WorkSiteAddinInterfaces.brameZaensibility")]
	[Guid("1804DD53-AF2A-4642-9DA9-0491763E9276"), ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IBrameZaensibility_Events))]
	public class brameZaensibility : MarshalByRefObject, IBrameZaensibility, IWorkSiteExtensibility, IWSCommandNotifications
	{
		#region private variables
		private const int SHORT_USER_ID_LENGTH = 8;
		private const string PORTABLE_DIR = "NrPortbl";
		private const string DOCUMENT_ID_HEADING = "DOCPRF";
		private const string EXPROFILE_DOCPROF = "DOCPROF";
		private const string EXPROFILE_DOCID = "DOCID";

        Com.Jaldenex.Worksite.iManExt.ContextItems mvarContextItems = null;
		EnumApplicationMode _appMode;
		/// <summary>
		/// Indicates how the  machine running the applciation is attached to the WorkSite server .
		/// </summary>
		public EnumApplicationMode ApplicationMode
		{
			set	{ _appMode=value; }
		}
		/// <summary>
		/// Connection object for WorkSite libraries. The connection to the WorkSite server is 
		/// established via this connection
		/// </summary>
		IManDMS  _dms = null;
		/// <summary>
		/// Connection object to the WorkSite library
		/// </summary>
		public object DMS
		{
			get{return _dms;}
            // A value that is not an IManDMS is stored as null.
            set { _dms = (value as IManDMS); }
		}

		string m_sApplicationName;
		/// <summary>
		/// The application name that owns the weldaVo Extension.
		/// </summary>
        public string ApplicationName
		{
			set{m_sApplicationName=value;}
		}

		WSCache m_oWSCache;
		/// <summary>
		/// A cache of WorkSite database, profile field and profile field choice list information
		/// </summary>
        public object WSCache
		{
			get{return m_oWSCache;}
            // A value that is not a WSCache is stored as null.
            set { m_oWSCache = (value as WSCache); }
		}

		int m_hParentWnd = 0;
		/// <summary>
		/// The  parent window for the connection mode dialog.
		/// </summary>
		public int ParentWindowHandle
		{
			set{m_hParentWnd=value;}
		}

		WSOptions _wsOptions = null;
		/// <summary>
		/// Configuration options for WorkSiteAddinInterfaces Extensibility
		/// </summary>
		public WSOptions WSOptions
		{
			get { return _wsOptions; }
			set { _wsOptions = value; }
		}

		/// <summary>
		/// Context items collection, created on first use.
		/// </summary>
		public Com.Jaldenex.Worksite.iManExt.ContextItems Context
		{
			// Created on first access and reused afterwards, so items set earlier stay visible to
			// later commands.
			get
			{
				if (this.mvarContextItems == null)
					this.mvarContextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass() as Com.Jaldenex.Worksite.iManExt.ContextItems;
				return this.mvarContextItems;
			}
		}
		#endregion
		#region WorkSiteExtensibility Member

		/// <summary>
		/// Maps the mode assigned through ApplicationMode onto the SDK's connection modes. Unmapped
		/// values give nrindeterminatemode.
		/// </summary>
		public ConnectionMode CurrentMode
		{
			get
			{
				switch (_appMode)
				{
					case EnumApplicationMode.wsOnline: return ConnectionMode.nrConnectedMode;
					case EnumApplicationMode.wsOffline: return ConnectionMode.nrPortableMode;
					case EnumApplicationMode.wsMobile: return ConnectionMode.nrMobileMode;
					case EnumApplicationMode.wsLocal: return ConnectionMode.nrLocalMode;
					default: return ConnectionMode.nrindeterminatemode;
				}
			}
		}
        public Com.Jaldenex.WorkSite.weldaVo.NRTDocument GetDocumentFromPath(string strDocFilename)
		{
			return GetDocumentFromFilename(strDocFilename);
		}

		#endregion

		#region Events
		/// <summary>
		/// This event is fired when the user selects the import command from the weldaVo menu
		/// </summary>
		public event OnCreateNewProfileHandler OnCreateNewProfile;
		public void FireOnCreateNewProfile(object objImportCmd)
		{
			if (OnCreateNewProfile != null)
			{
				OnCreateNewProfile(objImportCmd);
			}
		}

		/// <summary>
		/// This event is fired when the user selects the New Version command from the weldaVo menu
		/// </summary>
		public event OnCreateNewVersionHandler OnCreateNewVersion;
		public void FireOnCreateNewVersion(object objNewVersionCmd)
		{
			if (OnCreateNewVersion != null)
			{
				OnCreateNewVersion(objNewVersionCmd);
			}
		}

		/// <summary>
		/// This event is fired when the user selects the Edit document profile from the weldaVo menu
		/// </summary>
		public event OnEditProfileHandler OnEditProfile;
		public void FireOnEditProfile(object objEditProfileCmd)
		{
			if (OnEditProfile != null)
			{
				OnEditProfile(objEditProfileCmd);
			}
		}

		/// <summary>
		/// This event is fired when the user selects the File Open command from the File menu
		/// </summary>
		public event OnFileOpenHandler OnFileOpen;
		public void FireOnFileOpen(object objDocOpenDlg)
		{
			if (OnFileOpen != null)
			{
				OnFileOpen(objDocOpenDlg);
			}
		}

		/// <summary>
		/// This event is fired when the user selects the File Print command from the File menu
		/// </summary>
		public event BeforePrintDialogHandler BeforePrintDialog;
		public void FireBeforePrintDialog()
		{
			if (BeforePrintDialog != null)
			{
				BeforePrintDialog();
			}
		}

		/// <summary>
		/// This event is fired when the user selects to change the WorkSite connect mode from the weldaVo menu
		/// </summary>
		public event OnSwitchConnectModeHandler OnSwitchConnectMode;
		public void FireOnSwitchConnectMode()
		{
			if (OnSwitchConnectMode != null)
			{
				OnSwitchConnectMode();
			}
		}

		/// <summary>
		/// This event is fired before the documnet is printed to weldaVo
		/// </summary>
		public event DocumentBeforePrintHandler DocumentBeforePrint;
        public void FireDocumentBeforePrint(Object Doc, ref bool IgnoreWeldaVoPrint, ref bool Cancel)
		{
			if (DocumentBeforePrint != null)
			{
				DocumentBeforePrint(Doc, ref  IgnoreWeldaVoPrint, ref  Cancel);
			}		
		}

		/// <summary>
		/// This event is fired when the document is closed.
		/// </summary>
		public event DocumentBeforeCloseHandler DocumentBeforeClose;
        public void FireDocumentBeforeClose(Object Doc, ref bool Cancel)
		{
			if (DocumentBeforeClose != null)
			{
				DocumentBeforeClose(Doc, ref Cancel);
			}			
		}

        /// <summary>
        /// This event is fired when the document is opened.
        /// </summary>
        public event DocumentBeforeOpenHandler DocumentBeforeOpen;
        public void FireDocumentBeforeOpen(String FileName, ref bool Cancel)
        {
            if (DocumentBeforeOpen != null)
            {
                DocumentBeforeOpen(FileName, ref Cancel);
            }
        }


		/// <summary>
		/// This event is fired when the user selects the Save As option from the 
		/// file menu.
		/// </summary>
		public event DocumentBeforeSaveAsOptionsHandler DocumentBeforeSaveAsOptions;
        public void FireDocumentBeforeSaveAsOptions(Object Doc, ref bool IgnoreWeldaVoSave)
		{
			if (DocumentBeforeSaveAsOptions != null)
			{
                DocumentBeforeSaveAsOptions(Doc, ref IgnoreWeldaVoSave);
			}
		}

		/// <summary>
		/// This event is fired when a document is closed. This event is deprecated.Use DocumentBeforeClose3 event instead.
		/// </summary>
		public event DocumentBeforeClose2Handler DocumentBeforeClose2;
        public void FireDocumentBeforeClose2(Object Doc, ref bool IgnoreWeldaVoClose, ref bool Cancel)
		{
			if (DocumentBeforeClose2 != null)
			{
				DocumentBeforeClose2(Doc, ref IgnoreWeldaVoClose,ref Cancel);
			}			
		}

		/// <summary>
		/// This event is fired when the user selects the undo check-out option.
		/// </summary>
		public event OnUndoCheckoutHandler OnUndoCheckout;
		public void FireOndoCheckout(object objUndoCheckoutCmd)
		{
			if (OnUndoCheckout != null)
			{
				OnUndoCheckout(objUndoCheckoutCmd);
			}
		}

		/// <summary>
		/// This event is fired when the user selects the File Save command from the File menu
		/// </summary>
		public event OnIManFileSaveHandler OnIManFileSave;
		public void FireOnIManFileSave(object objIManFileSaveCmd)
		{
			if (OnIManFileSave != null)
			{
				OnIManFileSave(objIManFileSaveCmd);
			}
		}

		/// <summary>
		/// This event is fired when the user selects check in or New Version or Save As option from the 
		/// file menu.
		/// </summary>
		public event DocumentCloseSourcesHandler DocumentCloseSources;
        public void FireDocumentCloseSources(object objDocument)
		{
			if (DocumentCloseSources != null)
			{
				DocumentCloseSources(objDocument);
			}
		}

		/// <summary>
		/// This event is fired when the user selects Save a COpy As option from the File menu
		/// </summary>
		public event BeforeLocalSaveAsHandler BeforeLocalSaveAs;
		public void FireBeforeLocalSaveAs(object objDocumentToSave)
		{
			if(BeforeLocalSaveAs != null)
			{
				BeforeLocalSaveAs(objDocumentToSave);
			}
		}

		/// <summary>
		/// This event is fired after the user selects Save a copy As in the File menu
		/// </summary>
		public event AfterLocalSaveAsHandler AfterLocalSaveAs;
		public void FireAfterLocalSaveAs(object objDocument)
		{
			if(AfterLocalSaveAs != null)
			{
				AfterLocalSaveAs(objDocument);
			}
		}

		/// <summary>
		/// This event is fired after the user selects Merge in the File menu
		/// </summary>
		public event MergeDocumentsHandler MergeDocuments;
		public void FireMergeDocuments(object objCurrentDocument, string strSelectedDocumentFileName, int intCompareMergeOption, ref bool Cancel)
		{
			// NOTE: Check the caller doesn't pass NULL value
			if(objCurrentDocument != null && !String.IsNullOrEmpty(strSelectedDocumentFileName) && MergeDocuments != null)
			{
				MergeDocuments(objCurrentDocument, strSelectedDocumentFileName, intCompareMergeOption, ref Cancel);
			}
		}

		/// <summary>
		/// This event is fired before the documnet is printed to weldaVo
		/// </summary>
		public event DocumentBeforePrintCallbackHandler DocumentBeforePrint2;
        public void FireDocumentBeforePrint2(Object File, WSOptions wsOptions, WSCache wsCache, ref bool IgnoreWorkSiteDocumentOps, ref bool Cancel)
		{
			if (DocumentBeforePrint2 != null)
			{
				// The callback object carries the handlers' decisions. Its flags are copied back
				// into the ref parameters only when a subscriber exists, so with no handlers the
				// caller's values are left unchanged.
				WorkSiteDocumentCallback e = new WorkSiteDocumentCallback(File, wsOptions);
				e.wsCache = wsCache;
				DocumentBeforePrint2(this, ref e);
				IgnoreWorkSiteDocumentOps = e.IgnoreWorkSiteOperation;
				Cancel = e.Cancel;
			}		
		}

		/// <summary>
		/// This event is fired when a document is closed. DocumentBeforeClose2 event is deprecated.
		/// </summary>
		public event DocumentBeforeCloseCallbackHandler DocumentBeforeClose3;
        public void FireDocumentBeforeClose3(Object File, WSOptions wsOptions, WSCache wsCache, ref bool IgnoreWorkSiteDocumentOps, ref bool Cancel)
		{
			if (DocumentBeforeClose3 != null)
			{
				WorkSiteDocumentCallback e = new WorkSiteDocumentCallback(File, wsOptions);
				e.wsCache = wsCache;
				DocumentBeforeClose3(this, ref e);
				IgnoreWorkSiteDocumentOps = e.IgnoreWorkSiteOperation;
				Cancel = e.Cancel;
			}			
		}

		/// <summary>
		/// This event is fired after the auto-versioning but before the document closed in the auto-versioning flow.
		/// </summary>
		public event DocumentBeforeAutoVersioningCallbackHandler DocumentBeforeAutoVersioning;
		public void FireDocumentBeforeAutoVersioning(Object File, WSOptions wsOptions, WSCache wsCache, ref string newFileFullName, ref bool Cancel)
		{
			if (DocumentBeforeAutoVersioning != null)
			{
				// Handlers may replace the target file name. The name found in the callback after
				// they run is what the caller receives.
				WorkSiteDocumentAutoVersioningCallback e = new WorkSiteDocumentAutoVersioningCallback(File, newFileFullName, wsOptions);
				e.wsCache = wsCache;
				DocumentBeforeAutoVersioning(this, ref e);

				newFileFullName = e.FileName;
				Cancel = e.Cancel;
			}			
		}

		/// <summary>
		/// This event is fired when the document is opened.
		/// </summary>
		public event DocumentBeforeOpenCallbackHandler DocumentBeforeOpen2;
        public void FireDocumentBeforeOpen2(String FileName, WSOptions wsOptions, WSCache wsCache, ref bool Cancel)
		{
			if (DocumentBeforeOpen2 != null)
			{
				// Only Cancel is returned. This callback has no ignore flag to copy back.
				WorkSiteDocumentOpenCallback e = new WorkSiteDocumentOpenCallback(FileName, wsOptions);
				e.wsCache = wsCache;
				DocumentBeforeOpen2(this, ref e);
				Cancel = e.Cancel;
			}			
		}

		/// <summary>
		/// This event is fired when the user selects the Save As option from the file menu.
		/// </summary>
		public event DocumentBeforeSaveAsOptionsCallbackHandler DocumentBeforeSaveAsOptions2;
        public void FireDocumentBeforeSaveAsOptions2(Object File, WSOptions wsOptions, WSCache wsCache, ref bool IgnoreWorkSiteDocumentOps, ref bool Cancel)
		{
			if (DocumentBeforeSaveAsOptions2 != null)
			{
				WorkSiteDocumentCallback e = new WorkSiteDocumentCallback(File, wsOptions);
				e.wsCache = wsCache;
				DocumentBeforeSaveAsOptions2(this, ref e);
				IgnoreWorkSiteDocumentOps = e.IgnoreWorkSiteOperation;
				Cancel = e.Cancel;
			}
		}

		/// <summary>
		/// This event is fired before any application entry in the menu need change such as a new Workspace addin is enabled or disabled.
		/// </summary>
		public event ApplicationMenuPreChangeCallbackHandler ApplicationMenuPreChange;
		public void FireApplicationMenuPreChange()
		{
			if (ApplicationMenuPreChange != null)
			{
				ApplicationMenuPreChange();
			}
		}

		/// <summary>
		/// This event is fired after those application menu entries were changed.
		/// </summary>
		public event ApplicationMenuPostChangeCallbackHandler ApplicationMenuPostChange;
		public void FireApplicationMenuPostChange()
		{
			if (ApplicationMenuPostChange != null)
			{
				ApplicationMenuPostChange();
			}
		}

		/// <summary>
		/// This event is fired when a document is prepared to execute the command.
		/// </summary>
		public event CommandPreExecutionCallbackHandler CommandPreExecution;
		public void FireCommandPreExecution(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPreExecution != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPreExecution(this, ref e);
			}
		}

		/// <summary>
		/// This event is fired after the command's Execute method has been successfully invoked and the dialog box was closed by the user selecting OK.
		/// </summary>
		public event CommandPostOnOKCallbackHandler CommandPostOnOK;
		public void FireCommandPostOnOK(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPostOnOK != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPostOnOK(this, ref e);
			}
		}

		/// <summary>
		/// This event is fired after the command's Execute method has been successfully invoked and the dialog box was closed with Cancel.
		/// </summary>
		public event CommandPostOnCancelCallbackHandler CommandPostOnCancel;
		public void FireCommandPostOnCancel(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPostOnCancel != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPostOnCancel(this, ref e);
			}
		}

		/// <summary>
		/// This event is fired when a document is prepared to execute the supported commands for FileCheckin.
		/// </summary>
		public event CommandPreGetFileCheckinPathCallbackHandler CommandPreGetFileCheckinPath;
		public void FireCommandPreGetFileCheckinPath(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPreGetFileCheckinPath != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPreGetFileCheckinPath(this, ref e);
			}
		}

		/// <summary>
		/// This event is fired after the WorkSite FileCheckin's Execute method has been successfully invoked and
		/// the Save file dialog box was closed by the user selecting OK.
		/// </summary>
		public event CommandPostGetFileCheckinPathOnOKCallbackHandler CommandPostGetFileCheckinPathOnOK;
		public void FireCommandPostGetFileCheckinPathOnOK(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPostGetFileCheckinPathOnOK != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPostGetFileCheckinPathOnOK(this, ref e);
			}			
		}

		/// <summary>
		/// This event is fired after the WorkSite FileCheckin's Execute method has been successfully invoked and
		/// the Save file dialog box was closed with Cancel.
		/// </summary>
		public event CommandPostGetFileCheckinPathOnCancelCallbackHandler CommandPostGetFileCheckinPathOnCancel;
		public void FireCommandPostGetFileCheckinPathOnCancel(IWSBaseInterface wsBaseInterface)
		{
			if (CommandPostGetFileCheckinPathOnCancel != null)
			{
				WorkSiteCommandExecuteCallback e = new WorkSiteCommandExecuteCallback(wsBaseInterface);
				CommandPostGetFileCheckinPathOnCancel(this, ref e);
			}			
		}

		[Serializable]
		[ComVisible(true)]
		public delegate void NewDocumentPreCommitHandler(Object objCheckinWSDocumentCmd, Object Doc);
		public event NewDocumentPreCommitHandler NewDocumentPreCommit;
		public void FireNewDocumentPreCommit(IWSBaseInterface wsBaseInterface, Object Doc)
		{
			if (NewDocumentPreCommit != null)
			{
				NewDocumentPreCommit(wsBaseInterface, Doc);
			}
		}

		[Serializable]
		[ComVisible(true)]
		public delegate void NewDocumentPostCommitHandler(Object objCheckinWSDocumentCmd, Object Doc);
		public event NewDocumentPostCommitHandler NewDocumentPostCommit;
		public void FireNewDocumentPostCommit(IWSBaseInterface wsBaseInterface, Object Doc)
		{
			if (NewDocumentPostCommit != null)
			{
				NewDocumentPostCommit(wsBaseInterface, Doc);
			}
		}

		[Serializable]
		[ComVisible(true)]
		public delegate void NewVersionPreCommitHandler(Object objCheckinWSDocumentCmd, Object Doc);
		public event NewVersionPreCommitHandler NewVersionPreCommit;
		public void FireNewVersionPreCommit(IWSBaseInterface wsBaseInterface, Object Doc)
		{
			if (NewVersionPreCommit != null)
			{
				NewVersionPreCommit(wsBaseInterface, Doc);
			}		
		}

		[Serializable]
		[ComVisible(true)]
		public delegate void NewVersionPostCommitHandler(Object objCheckinWSDocumentCmd, Object Doc);
		public event NewVersionPostCommitHandler NewVersionPostCommit;
        public void FireNewVersionPostCommit(IWSBaseInterface wsBaseInterface, Object Doc)
		{
			if (NewVersionPostCommit != null)
			{
				NewVersionPostCommit(wsBaseInterface, Doc);
			}		
		}

		#endregion

		#region Extensibility Public Methods
		/// <summary>
		/// This method is to set context. weldaVo Extensibility object may call it when necessory.
		/// </summary>
		/// <param name="strContextKey">Context Key</param>
		/// <param name="oContextValue">Context Value</param>
		public void SetContextItem(string strContextKey, Object oContextValue)
		{
            // A null or empty key is ignored.
            if (!String.IsNullOrEmpty(strContextKey) )
            {
                (Context as Com.Jaldenex.Worksite.iManExt.IContextItems).Add(strContextKey, oContextValue);
            }
		}

		/// <summary>
		/// This method is to remove a context item. weldaVo Extensibility object may call it when necessory.
		/// </summary>
		/// <param name="strContextKey">Context Key</param>
		public void RemoveContextItem(string strContextKey)
		{
            if (!String.IsNullOrEmpty(strContextKey))
            {
                // Removal errors, such as a missing key, are swallowed, so removing an absent key
                // is a no-op.
                try
                {
                    (Context as Com.Jaldenex.Worksite.iManExt.IContextItems).Remove(strContextKey);
                }
                catch { }
            }
		}

		#region Event Event
		public event EventHandler OnStatusChanged;
		#endregion

		#endregion

		#region Connection Methods

		/// <summary>
		/// A user can click the Connect DMS item on the weldaVo menu
		/// </summary>
		public event System.EventHandler OnSnapConnect;
		public void Connect()
		{
			if (OnSnapConnect != null)
			{
				OnSnapConnect(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// Disables WorkSite off-line and connected mode changes while some configuration settings are being 
		/// changed. Returns an empty string. Obsolete. Use PreventModeSwitch2()
		/// </summary>
		/// <returns>Operation Token</returns>
		public string PreventModeSwitch()
		{
			// The token is always empty. AllowModeSwitch ignores it, so callers need not keep it.
			PreventModeSwitch2();
			return "";
		}

		/// <summary>
		/// Disables WorkSite off-line and connected mode changes while some configuration settings are being 
		/// changed.
		/// </summary>
		public void PreventModeSwitch2()
		{
			// Each suspend should be matched by AllowModeSwitch2 so that mode switching resumes.
			global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
		}

		/// <summary>
		/// Enables WorkSite off-line and connected mode changes disabled by the PreventModeSwitch method.
		/// Obsolete. Use AllowModeSwitch2()
		/// </summary>
		/// <param name="strOperationToken">Operation token that was obtained when PreventModeSwitch was invoked</param>
		public void AllowModeSwitch(string strOperationToken)
		{
			// The token is not used. Switching resumes regardless of what is passed.
			AllowModeSwitch2();
		}

		/// <summary>
		/// Enables WorkSite off-line and connected mode changes disabled by the PreventModeSwitch method.
		/// </summary>
		public void AllowModeSwitch2()
		{
			global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
		}

		#endregion

		#region private methods
		private EnumApplicationMode ShowConnectModeDialog(bool bAllowLocal)
		{
			Com.Jaldenex.Worksite.iManExt.Command oProcessCmd = new Com.Jaldenex.Worksite.iManExt.O2KModeCmdClass() as Com.Jaldenex.Worksite.iManExt.Command;
			// This wraps the shared Context. The items added here are the ones the command reads
			// after Initialize(Context), so they must be added before Initialize and Execute run.
			global::Jaldenex.Worksite.Common.WSContextItems wsCtxItms = new global::Jaldenex.Worksite.Common.WSContextItems(Context);
			wsCtxItms.Add("ParentWindow", m_hParentWnd);
			wsCtxItms.Add("iManO2K.AllowCancel", false);
			wsCtxItms.Add("iManO2K.AllowLocal", bAllowLocal);
			wsCtxItms.Add("iManO2K.SetDialogTitle", Com.weldaVo.WorkSiteAddinInterfaces.Properties.Resources.IDS_SELECTCONNECTIONMODE_CAPTION);

			oProcessCmd.Initialize(Context);
			oProcessCmd.Execute();

			// The command writes its result into the same context, so the chosen mode can only be
			// read back after Execute. If no mode was written, the method returns wsUnknown.
			Object oConnectMode = wsCtxItms.Item("iManO2K.ConnectMode");
			EnumApplicationMode appMode = EnumApplicationMode.wsUnknown;

			if (oConnectMode != null)
			{
				switch ((int)oConnectMode)
				{
                    case (int)Com.Jaldenex.Worksite.iManExt.WSConnectMode.wscmConnected:
						appMode = EnumApplicationMode.wsOnline;
						break;
                    // A credentialed connection becomes wsMobile when the application supports
                    // off-site work, and wsOffline otherwise.
                    case (int)Com.Jaldenex.Worksite.iManExt.WSConnectMode.wscmCredentialed:
                        if (global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SupportOffSite)
						{
							appMode = EnumApplicationMode.wsMobile;
						}
						else
						{
							appMode = EnumApplicationMode.wsOffline;
						}
						break;
                    case (int)Com.Jaldenex.Worksite.iManExt.WSConnectMode.wscmCache:
						appMode = EnumApplicationMode.wsLocal;
						break;
                    case (int)Com.Jaldenex.Worksite.iManExt.WSConnectMode.wscmOther:
						appMode = EnumApplicationMode.wsUnknown;
						break;
				}
			}
			return appMode;
		}

		/// <summary>
		/// Returns a connected session for the user that exposes the given database. A session
		/// whose server is registered as local wins at once. Otherwise the last matching remote
		/// session is used, unless the document profile names a session that exists. Any failure
		/// yields null.
		/// </summary>
		private NRTSession GetProperSession(string sDatabasename, string sUsername, bool blShortenedUserID, ref string sDocPath)
		{
			NRTSession oSession = null;
			NRTSession oLocalSession = null;
			NRTSession oWanSession = null;
			string sCheckUserid = string.Empty;
			try
			{
				NRTDMS oNRTDMS = _dms as NRTDMS;
				if (oNRTDMS != null)
				{
					foreach (NRTSession oCheckSession in oNRTDMS.Sessions)
					{
						if (oCheckSession.Connected)
						{
							sCheckUserid = string.Empty;
							// With shortened IDs, a user name of at most 8 characters is compared
							// with the first 8 characters of the session's user ID. For example,
							// session user "jsmithlong" is compared as "jsmithlo".
							if (blShortenedUserID && sUsername.Length <= 8 && oCheckSession.UserID.Length >= 8)
							{
								sCheckUserid = oCheckSession.UserID.Substring(0, 8);
							}

							if (sCheckUserid.Length == 0)
							{
								sCheckUserid = oCheckSession.UserID;
							}
							// An empty user name matches every connected session.
							if (sCheckUserid.CompareTo(sUsername) == 0 || sUsername.Length == 0)
							{
								if (oCheckSession.Databases.Item(sDatabasename) is NRTDatabase)
								{
									// The first local match ends the search. Remote matches keep
									// overwriting, so the last one seen is kept.
									if (SessionIsLocal(oCheckSession.ServerName))
									{
										oLocalSession = oCheckSession;
										break;
									}
									else
									{
										oWanSession = oCheckSession;
									}
								}
							}
						}
					}

					if (oLocalSession != null)
					{
						oSession = oLocalSession;
					}
					else
					{
						oSession = oWanSession;
						// The session named in the file's embedded profile overrides the remote
						// match. A lookup failure leaves the remote match in place.
						if (sDocPath.Length > 0)
						{
							string sSessionNameFromProfile = ExtractSessionNameFromProfile(sDocPath);
							if (sSessionNameFromProfile.Length > 0)
							{
								try
								{
									NRTSession oCheckSession = oNRTDMS.Sessions.Item(sSessionNameFromProfile) as NRTSession;
									if (oCheckSession != null)
									{
										oSession = oCheckSession;
									}
								}
								catch { }
							}
						}
					}
				}
			}
			catch { }
			return oSession;
		}
		/// <summary>
		/// Returns an empty string when the file has no readable document ID.
		/// </summary>
		private string ExtractSessionNameFromProfile(string sDocFullName)
		{
			string docID = GetDocIDFromPath(sDocFullName);
			if (!String.IsNullOrEmpty(docID) && docID.Length > 0)
			{
				return ExtractSessionNameFromID(docID);
			}
			return string.Empty;
		}

		/// <summary>
		/// Scans the '!'-separated parts for one whose first ':' field is "session", compared
		/// case-insensitively, and returns its second field. For example, "session:SRV1" gives
		/// "SRV1". A part with no second field is skipped by the catch. The method returns empty
		/// when no part matches.
		/// </summary>
		private string ExtractSessionNameFromID(string sDocumentID)
		{
			//Document ID string has format:
			//NRDMS4:session:<session>!library:<library>!document:<number>!version:<number>
			string[] sDocIDParts = null;
			sDocIDParts = sDocumentID.Split('!');
			try
			{
				//Extract session name from document ID
				for (int i = sDocIDParts.GetLowerBound(0); i < sDocIDParts.Length; i++)
				{
					string[] sCompIDParts = sDocIDParts[i].Split(':');

					if (sCompIDParts.Length > 0)
					{
						try
						{
							if (sCompIDParts[0].ToLower() == "session")
							{
								return sCompIDParts[1];
							}
						}
						catch { }
					}
				}
			}
			catch {}

			return string.Empty;
		}

		/// <summary>
		/// A server counts as local only when its registered-server option "Local" is "Y", in any
		/// case. A missing option, or no options object, means remote.
		/// </summary>
		private bool SessionIsLocal(string sServerName)
		{
			string sIWOption = string.Empty;
			string sWSRegisteredServersKey = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\" + sServerName;

			if (_wsOptions != null)
			{

				sIWOption = GetOptionValue(sWSRegisteredServersKey, "Local", "");
				try
				{
					if (!string.IsNullOrEmpty(sIWOption))
					{
						return sIWOption.ToUpper() == "Y";
					}
				}
				catch {}
			}
			return false;
		}

		
		/// <summary>
		/// Returns defaultValue when options are absent, a name is null, or the item or key is not
		/// found. Otherwise it returns the stored object's ToString().
		/// </summary>
		private string GetOptionValue(string ItemName, string OptionKey, string defaultValue)
		{
			if (_wsOptions != null && ItemName!=null && OptionKey!=null )
			{
				IWSOption oItem = _wsOptions.ItemByName(ItemName);
				if (oItem != null && oItem.OptionNameValueCollection != null)
				{
					IWSOptionKeys oKeys = oItem.OptionNameValueCollection;
					if (oKeys != null)
					{
						IWSItem oKeyItem = oKeys.ItemByName(OptionKey);
						if (oKeyItem != null)
						{
							return oKeyItem.Object.ToString();
						}
					}
				}
			}
			return defaultValue;
		}
		
		/// <summary>
		/// Only online and mobile modes look the document up. Offline and every other mode return
		/// null. Lookup exceptions are swallowed and also give null.
		/// </summary>
		private NRTDocument GetDocumentFromFilename(string sDocPath)
		{
			NRTDocument oDoc = null;
			try
			{
				switch(_appMode)
				{
					case EnumApplicationMode.wsOnline:
						oDoc = OnlineGetPrintingDocumentFromFilename(sDocPath);
						break;
					case EnumApplicationMode.wsMobile:
						oDoc = OnlineGetPrintingDocumentFromFilename(sDocPath); 
						break;
					case EnumApplicationMode.wsOffline:
						break;
				}
			}
			catch{} 

			return oDoc;
		}

		/// <summary>
		/// A document ID in the file's embedded profile takes priority. When one is present, the
		/// path is never parsed, even if the ID lookup finds nothing.
		/// </summary>
		private NRTDocument OnlineGetPrintingDocumentFromFilename(string sDocPath)
		{
			NRTDocument  oDoc = null;
			string sDocumentID = GetDocIDFromPath(sDocPath);

			if (sDocumentID.Length > 0)
			{
				try
				{				
					// First try to get the doc object using document ID
					if (_dms != null && _dms.Sessions.Count > 0 && (! _dms.Sessions.ItemByIndex(1).Connected))
						return null;

					oDoc = _dms.GetObjectByID(sDocumentID) as NRTDocument;
					if(oDoc == null)
					{
						string[] sDocIDParts = null;
						string[] sCompIDParts = null;
						string strSessionName = string.Empty;
						sDocIDParts = sDocumentID.Split('!');					 

						if (sDocIDParts != null && sDocIDParts.Length > 0)
						{
							for (int i = 0; i < sDocIDParts.Length; i++)
							{
								sCompIDParts = sDocIDParts[0].Split(':');
								for (int j = 0; j < sCompIDParts.Length; j++)
								{
									if (sCompIDParts[i] == "session")
									{
										strSessionName = sCompIDParts[i];
										break;
									}
								}
							}
						}
										  
						string[] sMsg = {strSessionName};
						MessageBox.Show(sMsg[0], "weldaVo Office Integration", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					}
					return oDoc;
				}
				catch
				{
					return null;
				}
			}

			string sDocfilename = string.Empty;
			string sDocversion = string.Empty;
			string sDatabasename = string.Empty;
			string sWorkspace = string.Empty;
			string[] sDocParts = null;
			// The path needs more than 3 segments. The last three are the file name, database and
			// workspace. For example, C:\NrPortbl\WS\DB\1234_5.doc gives "1234_5.doc", "DB" and
			// "WS". With fewer segments, all three stay empty.
			sDocParts = sDocPath.Split(System.IO.Path.DirectorySeparatorChar);

			if (sDocParts.Length > 3)
			{
				sDocfilename = sDocParts[sDocParts.GetUpperBound(0)];
				sDatabasename = sDocParts[sDocParts.GetUpperBound(0) - 1];
				sWorkspace = sDocParts[sDocParts.GetUpperBound(0) - 2];
			}

			bool isPathPortable = false;
			string sPortableDirectory = GetPortableDirectory();
			if (!string.IsNullOrEmpty(sPortableDirectory) && sDocPath.StartsWith(sPortableDirectory, StringComparison.OrdinalIgnoreCase))
			{
				isPathPortable = true; 
			}

			if(!isPathPortable)
			{
				string sDocFolder = sDocParts[sDocParts.GetLowerBound(0) + 1];
				if (string.Compare(sDocParts[sDocParts.GetLowerBound(0)].Substring(0,1),GetPortableDrive(),StringComparison.OrdinalIgnoreCase) == 0 &&
					string.Compare(sDocFolder,PORTABLE_DIR,StringComparison.OrdinalIgnoreCase) == 0)
				{
					isPathPortable = true;
				}
			}

			// Paths not recognised as portable are not resolved and give null.
			if(!isPathPortable)
			{
				return null;
			}

			string sFilename=string.Empty;
			// The name is cut at the first dot, so "1234_5.doc" becomes "1234_5" and "a.b.doc"
			// becomes "a".
			if (sDocfilename.Contains("."))
			{
				sFilename = sDocfilename.Substring(0, sDocfilename.IndexOf("."));
			}
			else
			{
				sFilename = sDocfilename;
			}

			string sDocid = string.Empty;
			string sVersion = string.Empty;
			if (sFilename.Length > 0)
			{
				string[] sDocIDParts = null;
				// The stem is read as number_version. For example, "1234_5" gives document 1234,
				// version 5.
				sDocIDParts = sFilename.Split('_');
				if (sDocIDParts.Length > 0)
				{
					sDocid = sDocIDParts[0];
					sVersion = sDocIDParts[1];
					//Get Online Session
					NRTSession oSession = GetProperSession(sWorkspace, sDatabasename, true,ref sDocPath);
					if (oSession != null)
					{
						try
						{
							// A non-numeric number or version makes Convert.ToInt32 throw. That
							// lands in the catch and returns null.
							oDoc = oSession.Databases.Item(sWorkspace).GetDocument(Convert.ToInt32(sDocid), Convert.ToInt32(sVersion));
						}
						catch
						{
							return null;
						}
					}
				}
			}
			return oDoc;
		}

		/// <summary>
		/// Reads the document ID from the profile embedded in an existing file. The DOCPROF heading
		/// is tried first, then DOCPRF. The method returns empty for a null or empty path, a
		/// missing file, or any error.
		/// </summary>
		private string GetDocIDFromPath(string sDocPath)
		{
			string sDocumentID = string.Empty;
			try
			{
				if (!string.IsNullOrEmpty(sDocPath) && File.Exists(sDocPath) )
				{
					ExProfileClass oExProfile = new ExProfileClass();
					if (oExProfile != null)
					{
						oExProfile.LoadFromFile(sDocPath, false);

						// Starting from an empty string keeps ToString() valid when the property
						// is not present under that heading.
						object oDocId = string.Empty;
						oExProfile.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId, EXPROFILE_DOCPROF);
						sDocumentID = oDocId.ToString();
						if (string.IsNullOrEmpty(sDocumentID))
						{
							oExProfile.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId, DOCUMENT_ID_HEADING);
							sDocumentID = oDocId.ToString();
						}
					}
				}
			}
			catch { }
			return sDocumentID;
		}

		/// <summary>
		/// Same path-based resolution as the path branch of OnlineGetPrintingDocumentFromFilename.
		/// Here the path is split on '\\' explicitly.
		/// </summary>
		private NRTDocument OnlineGetDocumentFromFilename(string sDocPath, bool blInClose)
		{
			string sDocfilename = string.Empty;
			string sDocversion = string.Empty;
			string sDatabasename = string.Empty;
			string sWorkspace = string.Empty;
			string[] sDocParts = null;
			sDocParts = sDocPath.Split('\\');
			if (sDocParts.Length > 3)
			{
				sDocfilename = sDocParts[sDocParts.GetUpperBound(0)];
				sDatabasename = sDocParts[sDocParts.GetUpperBound(0) - 1];
				sWorkspace = sDocParts[sDocParts.GetUpperBound(0) - 2];
			}

			bool isPathPortable = false;
			string sPortableDirectory = GetPortableDirectory();
			if (!string.IsNullOrEmpty(sPortableDirectory) && sDocPath.StartsWith(sPortableDirectory, StringComparison.OrdinalIgnoreCase))
			{
				isPathPortable = true; 
			}

			if(!isPathPortable)
			{
				string sDocFolder = sDocParts[sDocParts.GetLowerBound(0) + 1];
				if (string.Compare(sDocParts[sDocParts.GetLowerBound(0)].Substring(0,1),GetPortableDrive(),StringComparison.OrdinalIgnoreCase) == 0 &&
					string.Compare(sDocFolder,PORTABLE_DIR,StringComparison.OrdinalIgnoreCase) == 0)
				{
					isPathPortable = true;                
				}
			}

			if(!isPathPortable)
			{
				return null;
			} 

			string sFilename=string.Empty;
			if (sDocfilename.Contains("."))
			{
				sFilename = sDocfilename.Substring(0, sDocfilename.IndexOf("."));
			}
			else
			{
				sFilename = sDocfilename;
			}
			
			string sDocid = string.Empty;
			string sVersion = string.Empty;
			if (sFilename.Length > 0)
			{
				string[] sDocIDParts = null;
				sDocIDParts = sFilename.Split('_');
				if (sDocIDParts.Length > 0)
				{
					sDocid = sDocIDParts[0];
					sVersion = sDocIDParts[1];
					//Get Online Session
					NRTSession oSession = GetProperSession(sWorkspace, sDatabasename, true, ref sDocPath);                    
					if(oSession!=null)
					{
						try
						{
							return oSession.Databases.Item(sWorkspace).GetDocument(Convert.ToInt32(sDocid), Convert.ToInt32(sVersion));
						}
						catch
						{
							return null;
						}
					}
				}
			}
			return null;
		}			
#endregion Private methods Help functions

		#region Miscellaneous functions
		/// <summary>
		/// The PORTABLE_DRIVE option is used when set. Otherwise the first logical drive is used
		/// without its colon, so "C:\\" becomes "C". The result is trimmed.
		/// </summary>
		private string GetPortableDrive()
		{
			string sPortableDrive =  GetOptionValue("Common", "PORTABLE_DRIVE", "");
			if (string.IsNullOrEmpty(sPortableDrive))
			{
				string[] sLogicalDrives = System.IO.Directory.GetLogicalDrives();
				if (sLogicalDrives.GetLength(0) > 0)
				{
					sPortableDrive = sLogicalDrives.GetValue(sLogicalDrives.GetLowerBound(0)).ToString();
					int iPos = sPortableDrive.IndexOf(System.Convert.ToString(":"));
					sPortableDrive = iPos > 0 ? sPortableDrive.Substring(0, iPos) : sPortableDrive;
				}
			}

			if (sPortableDrive == null)
			{
				return sPortableDrive;
			}
			return sPortableDrive.Trim();
		}
		
		/// <summary>
		/// Returns empty when the portable-directory component cannot be created or read.
		/// </summary>
		private string GetPortableDirectory()
		{
			try
			{
				IPortableDir oPortableDir = new PortableDirClass();
				return oPortableDir.PortableDir;
			}
			catch { }
			return string.Empty;
		}

		#endregion Miscellaneous functions
	}
}
