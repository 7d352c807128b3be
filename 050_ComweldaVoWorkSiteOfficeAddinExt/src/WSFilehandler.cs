/*
 * Closes, and for Outlook prepares check-in of, a document managed by WorkSite inside an Office
 * host. The host sets properties such as ActiveFile, ApplicationObject, WSCache, WSOptions and
 * ApplicationMode, then calls Execute. Execute resolves the server document from the file path and
 * checks that the file is free, that it is a WorkSite document and its checkout state. It then
 * hands off to OnlineFileClose (Online and Offline) or PortableFileClose, and FileStatus reports
 * why it stopped early. GetFilePathForCheckin may auto-version through a CheckinWSDocument helper
 * and keep its results, which CheckinNewVersion then uses to check in the virtual document.
 */
#region using

using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using iManExt.WorkSite.Interop;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Iman = Com.Jaldenex.WorkSite.weldaVo;
using LocalizableResx = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources;

#endregion

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	///<summary>
	/// Implementation of WorkSite interfaces to close worksite managed document
	///</summary>
	#region ComVisible

	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	#endregion

	#region Guid

	[System.Runtime.InteropServices.GuidAttribute("E8955092-D15D-461d-856A-AB5E70D649F2")]
	#endregion

	#region ProgId

	[System.Runtime.InteropServices.ProgId(WSFilehandler.ProgId)]
	#endregion

	#region ClassInterface

	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
		#endregion

	#region DefaultMember

	[System.Reflection.DefaultMember("Name")]
		#endregion

	public class WSFilehandler : IWSFileCloseHandler, IWSCheckinDocument, IWSBaseInterface
	{
		/// <summary>
		/// Registration name used by the ProgId attribute above, so COM clients can create this
		/// class by name.
		/// </summary>
		private const string ProgId = "Com.weldaVo.WorkSiteOfficeAddinExt.WSFilehandler";
		/// <summary>
		/// File-system checks used throughout: whether a path is a WorkSite document, whether it is
		/// in use, whether it is read-only.
		/// </summary>
		private readonly FileUtil _fileUtil = new FileUtil();

		/// <summary>
		/// Shared with every CheckinWSDocument this class creates. SaveAsAutoversion replaces it
		/// with the helper's cache after a successful auto-version.
		/// </summary>
		private Com.weldaVo.WorkSiteAddinInterfaces.WSCache m_oWSCache; // WorkSite component collection
		private Int32 m_hParentWnd;
		private Com.weldaVo.WorkSiteAddinInterfaces.IWSFile m_wsFile;
		/// <summary>
		/// Filled from the helper after a successful SaveAsAutoversion and passed on by
		/// CheckinNewVersion.
		/// </summary>
		private Com.weldaVo.WorkSiteAddinInterfaces.IWSFile m_wsNewFile;
		private object m_applicationObject;
		private Boolean m_bEnabled;
		private Boolean m_bVisible;
		private Boolean m_bStatusChanged = false;
		private String m_sCaption;
		private String m_sImage;
		private String m_sMask;
		private Boolean m_bNoCmdUI;
		private Boolean m_bEnableSaveAsType;
		/// <summary>
		/// Passed into each check-in helper and read back from it after auto-versioning, so the
		/// getter shows the type index the user last picked.
		/// </summary>
		private int m_SaveAsTypesIndex;
		private String m_sFileType;
		private WSOptions _wsOptions;
		private MiscUtil _miscUtil;
		private String[] m_saveAsTypes;
		/// <summary>
		/// Overwritten by the close and auto-version paths (Replace, NewDocument or NewVersion), so
		/// the getter reflects the last operation rather than only what the caller set.
		/// </summary>
		private EnumCheckinDisposition _enumFileCheckinType = EnumCheckinDisposition.Discard;
		private EnumCheckinOption _enumCheckinOption = EnumCheckinOption.Default;
		private EnumApplicationMode _appMode = EnumApplicationMode.Online;
		/// <summary>
		/// Decides whether GetFilePathForCheckin auto-versions, and is passed to the unlock step
		/// when a checkout is undone.
		/// </summary>
		private EnumAttemptFileOperation m_enumAttFileOps;
		/// <summary>
		/// Reset at the start of each Execute and set to the reason the close stopped, for callers
		/// that read FileStatus.
		/// </summary>
		private EnumFileStatus m_enumAttFileStatus = EnumFileStatus.Undefined;
		private String m_helpFile, m_helpID;
		private String m_sApplicationName;
		private String m_sName;
		private String m_sLabel, m_sDescription;
		private String m_sScreentip;
		private String m_sSupertip;
		private Int32 m_originalFormatSaveAsTypesIndex; // Contains the index into the new save as file types array of the original file save as type
		private Boolean m_bIsOperatingIn2007OrLater;
		private LogEvent logEvent = new LogEvent();
		private String[] m_saveAsTypeExtensions; //Delclare the Parameter for Execute it will used to get the File Names
		private Boolean m_checkDocumentVersionControlInfo;
		private String[] m_ExportFixedFormats; // list of customized file types
		private object m_ActiveOfficeDocObject;

		// DCSDK 9 SP2 - The Retrieve and return the virtual document
		private Com.Jaldenex.WorkSite.weldaVo.IManDocument m_virtualDocument = null;

		/// <summary>
		/// True only when the WSOptions setter ran in Offline mode and the option lookup returned
		/// true. CheckinNewVersion does nothing unless it is set.
		/// </summary>
		private bool _bNoZeroByteCreation;

		/// <summary>
		/// The enabled flag starts true, but Enabled still applies its own per-host checks.
		/// </summary>
		public WSFilehandler()
		{
			m_bEnabled = true;
			m_hParentWnd = 0;
			m_bVisible = false;
			m_sCaption = null;
			m_sImage = null;
			m_sMask = null;
			m_bStatusChanged = false;
			m_bNoCmdUI = false;
			_miscUtil = new MiscUtil();
			// Replaces the Online field initializer with the enum's default value, so the mode in
			// effect until ApplicationMode is set is that default.
			_appMode = default(EnumApplicationMode);
			_enumCheckinOption = EnumCheckinOption.Default;
			_enumFileCheckinType = EnumCheckinDisposition.Discard;

			// Unless a subclass overrides ToString, this yields the runtime type's full name,
			// which Name then returns.
			m_sName = this.ToString();
			m_sLabel = m_sDescription = "";
			m_sScreentip = "";
			m_sSupertip  = "";
			m_enumAttFileStatus = EnumFileStatus.Undefined;
			m_ExportFixedFormats = null;
		}

		///<summary>
		///	EnableNativeSaveAsTypeSelection - Enable Save As File Type to be determined via a native save as dialog
		///</summary>
		#region Public Properties
		#region SaveAsTypes

		public Boolean EnableNativeSaveAsTypeSelection
		{
			// Only forwarded to the check-in helper in SaveAsAutoversion.
			set { m_bEnableSaveAsType = value; }
		}
		#endregion

		#region NativeSaveAsTypes

		public String[] NativeSaveAsTypes
		{
			set { m_saveAsTypes = value; }
		}
		#endregion

		#region EnumCheckinDisposition

		public EnumCheckinDisposition FileSaveDisposition
		{
			get { return _enumFileCheckinType; }
			set { _enumFileCheckinType = value; }
		}
		#endregion

		#region EnumCheckinOption

		public EnumCheckinOption FileCheckinOption
		{
			get { return _enumCheckinOption; }
			set { _enumCheckinOption = value; }
		}
		#endregion

		#region ActiveFile

		public Com.weldaVo.WorkSiteAddinInterfaces.IWSFile ActiveFile
		{
			set { m_wsFile = value; }
		}
		#endregion

		public Com.weldaVo.WorkSiteAddinInterfaces.IWSFile WSNewFile
		{
			get { return m_wsNewFile; }
			set { m_wsNewFile = value; }
		}

		#region SaveAsTypesIndex

		public Int32 NativeSaveAsTypeIndex
		{
			get { return m_SaveAsTypesIndex; }
			set { m_SaveAsTypesIndex = value; }
		}
		#endregion

		#region FileType

		/// <summary>
		/// Updated from the check-in helper after a successful auto-version.
		/// </summary>
		public String NativeFileType
		{
			get { return m_sFileType; }
			set { m_sFileType = value; }
		}
		#endregion

		public object ActiveOfficeDocObject
		{
			set { m_ActiveOfficeDocObject = value; }
		}

		#region ExportFixedFormatType

		public String[] ExportFixedFormats
		{
			set { m_ExportFixedFormats = value; }
		}
		#endregion

		#endregion

		#region IWSAddinBase Interface Members

		#region Public Properties
		#region Name

		public String Name
		{
			get { return m_sName; }
		}
		#endregion

		#region Caption

		public String Caption
		{
			get { return m_sCaption; }
		}
		#endregion

		#region Enabled

		/// <summary>
		/// Tells the host whether the command is available for the current document.
		/// </summary>
		public virtual Boolean Enabled
		{
		//Bug#415835 - Enable file options
			get 
			{
				// Project and Visio skip every file check below and get the plain enabled flag.
				if(MiscUtil.IsValidApplication(m_applicationObject, "Project") || MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
					return m_bEnabled;
				
				if(this.m_wsFile == null) return false;
				// With no document open in the host the command is disabled, even if an active
				// file object is still set.
				int iOpenedFileCount = _miscUtil.GetOpenedFileCount(m_applicationObject);

				if(iOpenedFileCount == 0) return false;

				// Computed here but applied only after the file checks. A document hosted inside
				// another container is disabled even when it is a valid WorkSite file.
				Boolean bResult = MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject);				
				//Check if the opened file is a WS file or non WS document

				if(m_wsFile.FullName == null || File.Exists(m_wsFile.FullName) == false)
					return false;

				// A local file that exists but is not a WorkSite document keeps the command
				// disabled.
				if (_fileUtil.IsWorkSiteDocument(m_wsFile.FullName) == false)
					return false;

				if(bResult)
					return false;

				return m_bEnabled ; 
			}
		}
		#endregion

		#region Image

		public String Image
		{
			get { return m_sImage; }
		}
		#endregion

		#region Mask

		public String Mask
		{
			get { return m_sMask; }
		}
		#endregion

		#region ApplicationName

		public String ApplicationName
		{
			set { m_sApplicationName = value; }
		}
		#endregion

		#region ApplicationObject

		public Object ApplicationObject
		{
			set { m_applicationObject = value; }
		}
		#endregion

		#region ParentWindowHandle

		public Int32 ParentWindowHandle
		{
			set { m_hParentWnd = value; }
		}
		#endregion

		#region Visible

		public Boolean Visible
		{
			get { return m_bVisible; }
		}
		#endregion

		#region IWSOptions Interface

		#region WSOptions

		public WSOptions WSOptions
		{
			get { return _wsOptions; } 
			set
			{
				// Also sets the static MiscUtil.WSOptions, so every MiscUtil call sees these
				// options.
				MiscUtil.WSOptions = _wsOptions = value;
				// Reads _appMode as it is now, so ApplicationMode must be set first. If WSOptions
				// is set and the mode is switched to Offline afterwards, the flag stays false and
				// CheckinNewVersion returns false.
				_bNoZeroByteCreation = (_appMode == EnumApplicationMode.Offline) ? _miscUtil.GetNoZeroByteCreation(_wsOptions) : false;
			}
		} 
		#endregion

		#region ApplicationMode
		public EnumApplicationMode ApplicationMode
		{
			set { _appMode = value; } 
		}
		#endregion

		#endregion

		#region StatusChanged

		public Boolean StatusChanged
		{
			get { return m_bStatusChanged; }
			set { m_bStatusChanged = value; }
		}
		#endregion

		#region WSCache
		public object WSCache
		{
			get { return m_oWSCache; }
			// A non-WSCache object makes the cast throw; null is accepted.
			set { m_oWSCache = (WSCache) value; }
		}
		#endregion

		#region Help File
		public String HelpFile
		{
			get { return m_helpFile; }
			set { m_helpFile = value; }
		}
		#endregion

		#region Help ID
		public String HelpID
		{
			get { return m_helpID; }
			set { m_helpID = value; }
		}
		#endregion

		#region Label

		public String Label
		{
			get { return m_sLabel; }
		}
		#endregion 

		#region Description

		public String Description
		{
			get { return m_sDescription; }
		}
		#endregion

		#region Screentip

		public String Screentip
		{
			get { return m_sScreentip; }
		}
		#endregion

		#region Supertip

		public String Supertip
		{
			get { return m_sSupertip; }
		}
		#endregion

		#endregion

		#region Public Methods
		#region Execute

		/// <summary>
		/// Returns true only when the mode-specific close runs and reports success. Every early
		/// exit returns false, and most leave a reason in FileStatus or show a message.
		/// </summary>
		public virtual Boolean Execute(ref Boolean Cancel)
		{
			m_enumAttFileStatus = EnumFileStatus.Undefined;

		//Bug#415835 - Error message shows up after closing SaveAs WS
			if(this.m_wsFile == null)
			{
				// No active file: the user is told and nothing else runs.
				System.Windows.Forms.MessageBox.Show(LocalizableResx.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResx._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				return false;
			}

			// fix bug 360200
			if(this.m_oWSCache == null)
			{
                LogHelper.Debug("Execute(): return false, reason: wsCache is null");
				return false;
			}

			// Note Automap: DCOM call to WS to get a doc object and hooking up it to a COM certain interfaces
			LogHelper.Debug(string.Format("resolve WorkSite document object from file name {0}", m_wsFile.FullName));
			// Lookup through the server by path; null means the path could not be matched to a
			// server document.
			Iman.IManDocument manDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as Iman.IManDocument;
		// DCSDK 9 SP2 - Retrieve the virtual document
			if (manDoc != null )
			{
				#region Refresh Document

				// Virtual documents are not refreshed; only ordinary server documents get a
				// Refresh.
				Iman.IManVirtualDocument manVirtualDoc = manDoc as Iman.IManVirtualDocument;
				if(manVirtualDoc == null)
				{
					try
					{
						manDoc.Refresh();
					}
					catch (Exception Ex)
					{
                        LogHelper.PublishException(ExceptionType.Handled, Ex, string.Empty);
						// A failed refresh stops the close only in Offline mode. In other modes it
						// is logged and the close continues with the unrefreshed object.
						if (_appMode == EnumApplicationMode.Offline)
						{
							System.Windows.Forms.MessageBox.Show(
								LocalizableResx.IDS_MSG_INFO12.Replace("%1", m_wsFile.FullName).Replace("\\n\\n",System.Environment.NewLine), 
								LocalizableResx._WORKSITE, 
								System.Windows.Forms.MessageBoxButtons.OK, 
								System.Windows.Forms.MessageBoxIcon.Information);
							return false;
						}
					} 
				}
				#endregion
			}
			if(!_fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
			{
				m_enumAttFileStatus = EnumFileStatus.NotWorkSiteDocument;
                LogHelper.Debug("Execute(): return false, reason: not a worksite document");
				return false;
			}

			try
			{
				// Starts every close from false. This is the value CheckinAsReplaceOriginal later
				// hands to the check-in helper.
				m_bStatusChanged = false;

				// A file still locked by another process is not closed; FileStatus becomes
				// FileInUse.
				if (_fileUtil.IsFileInUse(m_wsFile.FullName))
				{
					m_enumAttFileStatus = EnumFileStatus.FileInUse;
                    LogHelper.Debug(string.Format("Execute(): return false, reason: file is in use ({0})", m_wsFile.FullName));
					return false;
				}

				// Portable mode skips all server checkout checks below and goes straight to
				// PortableFileClose.
				if (_appMode != EnumApplicationMode.Portable)
				{
					if (manDoc == null)
					{
						m_enumAttFileStatus = EnumFileStatus.NotWorkSiteDocument;
						// Without a server document the close fails. Only a writable file gets the
						// explanatory message; a read-only one fails silently.
						if (_fileUtil.IsReadOnly(m_wsFile.FullName) == false)
						{
							System.Windows.Forms.MessageBox.Show(
								LocalizableResx.IDS_MSG_INFO12.Replace("%1", m_wsFile.FullName).Replace("\\n\\n",System.Environment.NewLine), 
								LocalizableResx._WORKSITE, 
								System.Windows.Forms.MessageBoxButtons.OK, 
								System.Windows.Forms.MessageBoxIcon.Information);
						}

						return false;
					}

					bool bIsGloballyCheckedOut = false;
					// The return value is the local checkout state; the ref argument receives the
					// global one.
					bool bIsCheckedOut = _miscUtil.IsCheckedOut(m_oWSCache, manDoc.ObjectID, ref bIsGloballyCheckedOut);

					bool bIsCheckedOutByMe = false;
					bool bIsGloballyCheckedOutByMe = false;
					if (bIsCheckedOut)
					{
						// Asked only when the document is checked out. The return value is the
						// global "by me" state and the ref receives the local one.
						bIsGloballyCheckedOutByMe = _miscUtil.IsCheckedOutByMe(m_oWSCache, manDoc, ref bIsCheckedOutByMe);
					}

					// Fix for Bug:315419
					if ((bIsGloballyCheckedOutByMe && _appMode == EnumApplicationMode.Offline) || (_appMode == EnumApplicationMode.Online) || (_appMode == EnumApplicationMode.Offline && MiscUtil.OpenedFromOffSite(m_wsFile.FullName)) || m_wsFile.ReadOnly || (!bIsCheckedOut))
					{
						// Document is Readonly and not checked out in any mode then check if document is published/unpublished properly
						bool boolIsExcelApplication = false;
						// Reached in Online mode, for an unchecked-out or read-only file, or in
						// Offline mode when this user holds the global checkout or the file came
						// from offsite. The else branch is therefore reached only outside Online
						// mode. Only Word and Excel hosts get the published-status lookup.
						bool boolIsWordApplication = MiscUtil.IsValidApplication(m_applicationObject, "WORD");

						if (boolIsWordApplication)
						{
							_miscUtil.GetDocumentStatusInManage(_appMode, m_wsFile.FullName, "WORD97", ref m_enumAttFileStatus);
						}
						else if ((boolIsExcelApplication = MiscUtil.IsValidApplication(m_applicationObject, "EXCEL")))
						{ 
							_miscUtil.GetDocumentStatusInManage(_appMode, m_wsFile.FullName, "EXCEL97", ref m_enumAttFileStatus);
						}

						// Finished check if document is published/unpublished properly
						if ((boolIsWordApplication | boolIsExcelApplication) && ((m_enumAttFileStatus == EnumFileStatus.NotWorkSiteDocument) || (m_enumAttFileStatus == EnumFileStatus.Undefined)))
						{
							// A Word or Excel document whose status is still NotWorkSiteDocument
							// or Undefined after the lookup is reported as not checked in, and the
							// close stops.
							System.Windows.Forms.MessageBox.Show(LocalizableResx.IDS_NOT_CHECKED_IN.Replace("%1", m_wsFile.FullName),
								LocalizableResx._WORKSITE , 
								System.Windows.Forms.MessageBoxButtons.OK ,
								System.Windows.Forms.MessageBoxIcon.Warning);
							return false;
						}
					}
					else
					{
						// Checked out, but not globally by this user and not a portable document:
						// the close is refused.
						if(manDoc != null && !bIsGloballyCheckedOutByMe && MiscUtil.GetPortableDocumentFromPath(m_wsFile.FullName) == null)
						{
							if(_appMode != EnumApplicationMode.Portable)
							{
								// The option is read as text with "0" as the fallback and
								// converted to int. Only the value 1 shows the warning, and text
								// that is not a number throws into the outer catch.
								int focp = (int)Convert.ChangeType(_miscUtil.GetOptionValue("INTEGRATION","ReportPossibleUnlockErrorMessage","0"),typeof(int));
								if(focp == 1)
								{
									System.Windows.Forms.MessageBox.Show( LocalizableResx.IDS_POSSIBLEUNLOCK,
										LocalizableResx._WORKSITE , 
										System.Windows.Forms.MessageBoxButtons.OK ,
										System.Windows.Forms.MessageBoxIcon.Warning);
								}
							}
                            LogHelper.Debug("Execute(): return false, reason: file not checked out by me");
							return false;
						}
						else if (_appMode == EnumApplicationMode.Offline && _fileUtil.IsWorkSiteDocument(m_wsFile.FullName) && !_miscUtil.IsDocumentEchoLike(m_wsFile.FullName))
						{
							// notify user file is not checkout in.
							System.Windows.Forms.MessageBox.Show(LocalizableResx.IDS_NOT_CHECKED_IN.Replace("%1",m_wsFile.FullName),
								LocalizableResx._WORKSITE, 
								System.Windows.Forms.MessageBoxButtons.OK ,
								System.Windows.Forms.MessageBoxIcon.Warning);
							return false;
						}  
					}

					//Synch with modified time when status is not changed
					if (m_wsFile.SyncFileModifyTime)
					{
						// The bool result is ignored. On failure SynchFileTime shows its own error
						// and the close still goes on.
						SynchFileTime(ref manDoc);
					}

				}

				// Offline and Online share one close path. Any other mode value falls through to
				// the final return false.
				switch (_appMode)
				{
					case EnumApplicationMode.Offline:
					case EnumApplicationMode.Online:
						return OnlineFileClose(ref Cancel);
					case EnumApplicationMode.Portable:
                        LogHelper.Debug("calling PortableFileClose()");
						return PortableFileClose();
				}
			}
			catch (Exception Ex)
			{
                // Any exception from the checks or the close is logged, shown with type, message
                // and stack trace, and turned into a false result.
                LogHelper.PublishException(ExceptionType.Handled, Ex, string.Empty);
				using (new EnableThemingInScope(true))
					WSMessageBox.Show(
						LocalizableResx.ERROR_DOCCLOSE.Replace("%1", m_wsFile.FullName) + System.Environment.NewLine,
						Ex.GetType().ToString() + System.Environment.NewLine + Ex.Message,
						ExceptionHelper.GetCompleteStackTrace(Ex)); 	 

			}
			return false;
		}
		#endregion

		#region PortableFileClose

		/// <summary>
		/// Returns true when the portable document is not found, and also after a normal close. It
		/// returns false only when an exception is caught.
		/// </summary>
		protected virtual bool PortableFileClose()
		{
			iPortable.INRTDocument pWorksiteDoc = null;
			try
			{
				pWorksiteDoc =  (iPortable.INRTDocument)MiscUtil.GetPortableDocumentFromPath(m_wsFile.FullName);
				#region Portable mode file close
				if(pWorksiteDoc != null)
				{
					// Non-echo documents get the local path written to their profile and the
					// profile updated; echo documents skip straight to the recent-files cleanup.
					if(!_miscUtil.IsDocumentEcho(pWorksiteDoc))
					{
						pWorksiteDoc.SetAttributeValueByID((iPortable.AttributeID)Iman.imProfileAttributeID.imProfileLocalPath,m_wsFile.FullName);
						object o_upProf = null;
						// A non-null out value after the update is treated as a problem and shown
						// as a warning naming the description, number and version.
						pWorksiteDoc.UpdateProfile(ref o_upProf);
						if(o_upProf != null)
						{
							System.Windows.Forms.MessageBox.Show( LocalizableResx.IDS_MSG_INFO19.Replace("%1",pWorksiteDoc.Description).Replace("%2",pWorksiteDoc.Number.ToString().Trim()).Replace("%3",pWorksiteDoc.Version.ToString().Trim()),
								LocalizableResx._WORKSITE, 
								System.Windows.Forms.MessageBoxButtons.OK ,
								System.Windows.Forms.MessageBoxIcon.Warning);
						}
					}
					
					MiscUtil.RemoveDocumentItemsFromRecentFiles(m_applicationObject);
				}
				#endregion
				return true;
			}
			catch(Exception Exp)
			{
                // The warning is shown only if the document had been resolved before the failure,
                // since its fields fill the message.
                LogHelper.PublishException(ExceptionType.Handled, Exp, null);
				if(pWorksiteDoc != null)
				{
					System.Windows.Forms.MessageBox.Show( LocalizableResx.IDS_MSG_INFO19.Replace("%1",pWorksiteDoc.Description).Replace("%2",pWorksiteDoc.Number.ToString().Trim()).Replace("%3",pWorksiteDoc.Version.ToString().Trim()),
						LocalizableResx._WORKSITE, 
						System.Windows.Forms.MessageBoxButtons.OK ,
						System.Windows.Forms.MessageBoxIcon.Warning);
				}	
			}
			return false;
		}
		#endregion

		#region OnlineFileClose

		/// <summary>
		/// Uses the online lookup rather than the general one used by Execute. Returns true
		/// whenever it reaches the end, whatever the check-in step did to Cancel.
		/// </summary>
		protected virtual bool OnlineFileClose(ref Boolean Cancel)
		{
            LogHelper.Debug(string.Format("OnlineFileClose - {0} - Readonly : {1}", m_wsFile.FullName, m_wsFile.ReadOnly));
			Iman.IManDocument manDoc = MiscUtil.OnlineGetDocumentFromFilename(m_wsFile.FullName) as Iman.IManDocument;

			#region Undo Checkout
			// Undo checkout: only a document globally checked out by this user is unlocked, and
			// the unlock result is returned. Otherwise it returns true at once, and either way the
			// recent-files update at the end is skipped.
			if(m_wsFile.UndoCheckout)
			{
				if (manDoc != null)
				{
					bool bIsCheckedOutByMe = false;
					if (_miscUtil.IsCheckedOutByMe(m_oWSCache, manDoc, ref bIsCheckedOutByMe))
					{
                        LogHelper.Debug("Before AlwaysUnlockDocument");
						bool bAlwaysUnlockDoc = _miscUtil.AlwaysUnlockDocument(ref manDoc, m_wsFile.FullName, m_enumAttFileOps);
                        LogHelper.Debug(string.Format("OnlineFileClose - end, result: {0}", bAlwaysUnlockDoc));
						return bAlwaysUnlockDoc;
					}
				}
                LogHelper.Debug("OnlineFileClose - end UndoCheckout true");
				return true;
			}
			#endregion

			#region Readonly
			if(m_wsFile.ReadOnly)
			{
				bool bIsCheckedOutByMe = false;
				bool bIsGlobalCheckedOutByMe = _miscUtil.IsCheckedOutByMe(m_oWSCache, manDoc, ref bIsCheckedOutByMe);
                LogHelper.Debug("OnlineFileClose - File is ReadOnly");
				
				// A read-only file this user does not hold globally is moved to echo instead of
				// being checked in. History records an open only when the portable cleanup reports
				// true.
				if(File.Exists(m_wsFile.FullName) && !bIsGlobalCheckedOutByMe)
				{
					// zero byte creation
                    LogHelper.Debug("OnlineFileClose - MoveDocumentToEcho");
					_miscUtil.MoveDocumentToEcho(m_wsFile.FullName);
					if(MiscUtil.DoPortableCleanup(m_wsFile.FullName))
					{
						MiscUtil.UpdateDocumentHistoryGivenFileName(m_applicationObject, m_wsFile.FullName, Iman.HistEvent.imHistoryOpened);
					}
				}
                else
                {
                    LogHelper.Debug("OnlineFileClose - CheckinAsReplaceOriginal");
                    CheckinAsReplaceOriginal(ref Cancel);
                }
			}
			else
			{
				// Every writable file is checked in, replacing the original.
				CheckinAsReplaceOriginal(ref Cancel);
			}
			#endregion Readonly

			// Bug:294692

			MiscUtil.RemoveDocumentItemsFromRecentFiles(m_applicationObject);
			// Recent-file entries for the document are cleared before its WorkSite entry is added.
			MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, manDoc);

			return true;
		}
		#endregion

		#region CheckinAsReplaceOriginal
		/// <summary>
		/// Delegates the actual check-in to a fresh helper and always forces the Replace
		/// disposition. Cancel passes straight through, so the helper's decision reaches Execute's
		/// caller.
		/// </summary>
		protected virtual void CheckinAsReplaceOriginal(ref bool Cancel)
		{
			CheckinWSDocument checkinWSDocument = new CheckinWSDocument();

			checkinWSDocument.ActiveFile = m_wsFile;
			checkinWSDocument.ApplicationMode = _appMode;

			//Always Replace Original, If user want to checkin the document as new version user has decide the option.
			_enumFileCheckinType = EnumCheckinDisposition.Replace;
			checkinWSDocument.FileCheckinOption = EnumCheckinOption.Default;
			checkinWSDocument.NativeSaveAsTypeExtensions = m_saveAsTypeExtensions;
			checkinWSDocument.FileSaveDisposition = _enumFileCheckinType;
			checkinWSDocument.NativeSaveAsTypes = m_saveAsTypes;
			checkinWSDocument.NativeSaveAsTypeIndex = m_SaveAsTypesIndex;                 			    
			// The flag lives in the shared cache only while the helper runs and is removed by name
			// right after Execute returns.
			m_oWSCache.Add("IManExt.NewVersionCmd.ShowProfile", true);

			checkinWSDocument.WSCache = m_oWSCache;
			checkinWSDocument.WSOptions = _wsOptions;
			checkinWSDocument.ParentWindowHandle = m_hParentWnd;
			checkinWSDocument.ApplicationObject = m_applicationObject;
			checkinWSDocument.StatusChanged = m_bStatusChanged; // This will be True
			checkinWSDocument.ApplicationName = m_sApplicationName;				

			checkinWSDocument.Execute(ref Cancel);

			m_oWSCache.RemoveByName("IManExt.NewVersionCmd.ShowProfile");
		}
		#endregion

		#region FileAttemptedOperation

		public EnumAttemptFileOperation AttemptFileOperation
		{
			get { return m_enumAttFileOps; }
			set { m_enumAttFileOps = value; }
		}
		#endregion

		#region FileMode

		public EnumFileStatus FileStatus
		{
			get { return m_enumAttFileStatus; }
		}
		#endregion

		#region NoCmdUI

		public Boolean NoCmdUI
		{
			set { m_bNoCmdUI = value; }
		}
		#endregion
		#endregion

		#region Protected Methods

		#region HandleAutoNewVersion

		/// <summary>
		/// Returns false when auto-versioning cannot apply: no file, opened from offsite for Open,
		/// or no server document. Returns true when no auto-version is needed, and otherwise
		/// returns the SaveAsAutoversion result.
		/// </summary>
		protected virtual bool HandleAutoVersioning(ref Boolean Cancel)
		{
			if (m_wsFile == null)
			{
                LogHelper.Debug("m_wsFile == null");
				return false;
			}

			if (m_enumAttFileOps == EnumAttemptFileOperation.Open && MiscUtil.OpenedFromOffSite(m_wsFile.FullName))
			{
                LogHelper.Debug("File opened from offsite");
				return false;
			}

			Iman.IManDocument manDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as Iman.IManDocument;
			
			if(manDoc == null)
			{
                LogHelper.Debug("iman doc object is null");
				return false; // document is offline; auto new version saveas will be handled in the offline mode.
			}

			// Only a checked-out document with non-zero size is considered; an empty checked-out
			// copy returns true.
			if(manDoc.CheckedOut && manDoc.Size > 0)
			{
				// Either the preserve-old-version option equal to 1 or absolute version control
				// lets the checks run. For example, with the option at 0 and absolute control on
				// the latest version, a modified file still returns true, because the
				// save-as-new-version branch also needs the option at 1.
				if(_miscUtil.GetPreserveOldVersionInfo() == 1 || _miscUtil.GetDocumentVersionControlInfo(manDoc) == (int)Iman.imDocVersionControl.imDocVersionControlAbsolute)
				{
					// check for Bug:319641

					if (!(manDoc.IsLatestVersion))
					{
						// if the version is not the latest version i.e. some one has already
						// checked in a new version and opened this version then
						// ask the user if they would like to save this document as a new version (autoversion on save)
                        LogHelper.Debug(string.Format("WSFileCloseHandler::HandleAutoVersioning (file is not the latest version)"));
						// Not the latest version: the content is saved as a new document, not a
						// new version.
						bool bRET = this.SaveAsAutoversion(true, ref Cancel);
                        LogHelper.Debug(string.Format("After SaveAsAutoNewVersion {0} return value ", bRET.ToString()));
						return bRET;
					}
					else if (!(_miscUtil.IsNewVersionFlagOff(manDoc.CheckoutPath)))
					{
                        LogHelper.Debug("WSFileCloseHandler::HandleAutoVersioning NewVersionFlagOff is false");

						// BUG 176788 - Check for nativefile modification from old version - nativefile will be saved as new version if "Preserve Original
						// Document" is chosen
						if (_miscUtil.IsFileModified(m_applicationObject, manDoc.CheckoutPath) && (_miscUtil.GetPreserveOldVersionInfo() == 1))
						{
                            LogHelper.Debug(string.Format("WSFileCloseHandler::HandleAutoVersioning (file modified)"));
							bool bRET = this.SaveAsAutoversion(false, ref Cancel);
                            LogHelper.Debug(string.Format("WSFileCloseHandler::HandleAutoVersioning End (file modified) return value{0} ", bRET.ToString()));
							return bRET;
						}
					}
				}
			}
			return true;
		}
		#endregion

		#region SaveAsAutoNewVersion

		/// <summary>
		/// Configures a helper for AutoVersion with a new-document or new-version disposition and
		/// asks it for the check-in path. Only on success are its results copied into this object's
		/// fields.
		/// </summary>
		protected virtual Boolean SaveAsAutoversion(bool boolNewDocument, ref Boolean Cancel)
		{
			bool AutoversionSaved = false;
			CheckinWSDocument checkinWSDocument = new CheckinWSDocument();

			checkinWSDocument.ActiveFile = m_wsFile;
			checkinWSDocument.StatusChanged = false;
			checkinWSDocument.ApplicationMode = _appMode;
			checkinWSDocument.NativeSaveAsTypes = m_saveAsTypes;
			checkinWSDocument.NativeSaveAsTypeIndex = m_SaveAsTypesIndex;                 			    
			checkinWSDocument.ApplicationObject = m_applicationObject;
			checkinWSDocument.ApplicationName = m_sApplicationName;
			checkinWSDocument.ParentWindowHandle = m_hParentWnd;

			checkinWSDocument.WSCache = m_oWSCache;
			checkinWSDocument.WSOptions = _wsOptions;

			checkinWSDocument.FileCheckinOption = EnumCheckinOption.AutoVersion;
			checkinWSDocument.EnableNativeSaveAsTypeSelection = m_bEnableSaveAsType;
			checkinWSDocument.OriginalNativeSaveAsTypeIndex = m_originalFormatSaveAsTypesIndex;
			checkinWSDocument.IsOperatingInOffice2007OrLater = m_bIsOperatingIn2007OrLater;
			checkinWSDocument.NativeSaveAsTypeExtensions = m_saveAsTypeExtensions;

			if (boolNewDocument)
			{
				// The disposition is also stored in the field before the call, so
				// FileSaveDisposition shows it even when the helper fails or is cancelled.
				checkinWSDocument.FileSaveDisposition = _enumFileCheckinType = EnumCheckinDisposition.NewDocument;					
			}
			else
			{
				checkinWSDocument.FileSaveDisposition = _enumFileCheckinType = EnumCheckinDisposition.NewVersion;
			}									
            LogHelper.Debug(string.Format("File check-in type: {0}", _enumFileCheckinType));
			try
			{										
				// An exception here is logged and treated as not saved, so the method returns
				// false.
				AutoversionSaved = checkinWSDocument.GetFilePathForCheckin(ref Cancel);
			}
			catch(Exception Ex)
			{
                LogHelper.PublishException(ExceptionType.Handled, Ex, string.Empty);
			}
			
			// Cancel set by the user or a failed helper call leaves every field below unchanged.
			if (Cancel || AutoversionSaved == false)
			{
                LogHelper.Debug(string.Format("Cancel: {0} - AutoversionSaved: {1}", Cancel, AutoversionSaved));
				return false;
			}

			m_sFileType = checkinWSDocument.NativeFileType;
			m_SaveAsTypesIndex = checkinWSDocument.NativeSaveAsTypeIndex;
			StatusChanged = checkinWSDocument.StatusChanged;
			m_wsNewFile = checkinWSDocument.WSNewFile;
			// Kept for CheckinNewVersion, which does nothing while this is null.
			m_virtualDocument = checkinWSDocument.VirtualDocument; // DCSDK 9 SP2
			// From here on this object uses the helper's cache instance; a non-WSCache object
			// makes the cast throw.
			m_oWSCache = (Com.weldaVo.WorkSiteAddinInterfaces.WSCache)checkinWSDocument.WSCache;
			_enumFileCheckinType = checkinWSDocument.FileSaveDisposition;
			_enumCheckinOption = checkinWSDocument.FileCheckinOption;

			return AutoversionSaved;
		}
		
		#endregion

		#region CheckInNewVersion

		/// <summary>
		///	DCSDK 9 SP2 - Method is used by 'dortaLia.dll' to check-in the 
		///	virtual document
		/// </summary>
		/// <param name="Cancel">Cancel checkin operation.</param>
		/// <returns>Success = true, else false.</returns>
		public virtual Boolean CheckinNewVersion(ref Boolean Cancel)
		{
            // Needs both a virtual document left by a successful SaveAsAutoversion and the Offline
            // no-zero-byte setting computed when WSOptions was set.
            if (m_virtualDocument == null || _bNoZeroByteCreation == false)
			{
				return false;
			}

			// DCSDK 9 SP2 - Check-in the new version
			IWSCheckinDocument2 checkinWSDocument = new CheckinWSDocument();

			checkinWSDocument.ActiveFile = m_wsFile;
			checkinWSDocument.WSNewFile = m_wsNewFile;
			checkinWSDocument.ApplicationMode = _appMode;                			    
			checkinWSDocument.ApplicationObject = m_applicationObject;
			checkinWSDocument.ApplicationName = m_sApplicationName;
			checkinWSDocument.ParentWindowHandle = m_hParentWnd;                
			checkinWSDocument.WSCache = m_oWSCache;
			checkinWSDocument.WSOptions = _wsOptions;

			// Retrieve the virtual document
			checkinWSDocument.VirtualDocument = m_virtualDocument;

			checkinWSDocument.FileCheckinOption = EnumCheckinOption.AutoVersion;
			checkinWSDocument.IsOperatingInOffice2007OrLater = m_bIsOperatingIn2007OrLater;
			checkinWSDocument.NativeSaveAsTypeExtensions = m_saveAsTypeExtensions;
            // The helper's own check-in result becomes the return value.
            return checkinWSDocument != null && checkinWSDocument.CheckinNewVersion(ref Cancel);
		}
		#endregion

		#region SynchFileModifiedTime
        
		/// <summary>
		/// Stamps the local file's last-write time from the server profile so the file does not
		/// look modified. Returns false after showing an error if any step throws.
		/// </summary>
		protected virtual Boolean SynchFileTime(ref Iman.IManDocument manDoc)
		{
			try
			{
				DateTime dtEditDate = manDoc.EditDate;
				DateTime dtEditTime = (DateTime)System.Convert.ChangeType(manDoc.GetAttributeByID(Iman.imProfileAttributeID.imProfileEditTime), typeof(DateTime));
				// The day comes from EditDate, and the hour, minute, second and millisecond come
				// from the edit-time attribute.
				DateTime dt   = new DateTime(dtEditDate.Year, dtEditDate.Month, dtEditDate.Day, dtEditTime.Hour, dtEditTime.Minute, dtEditTime.Second, dtEditTime.Millisecond);
				// The combined value has unspecified kind, so ToUniversalTime treats it as local
				// time.
				dt = dt.ToUniversalTime();

				//check whether the file is readonly 
				bool bReadOnly = false;
				// The read-only attribute is cleared first so that it does not block the timestamp
				// write, and is set back afterwards.
				if((File.GetAttributes(m_wsFile.FullName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
				{
					//File is in readonly mode remove attributes from file system
					File.SetAttributes(m_wsFile.FullName,FileAttributes.Normal);
					bReadOnly = true;
				}

				File.SetLastWriteTimeUtc(m_wsFile.FullName,dt);
				
				//Reset the file attributes
				if(bReadOnly)
				{
					File.SetAttributes(m_wsFile.FullName,FileAttributes.ReadOnly);
				}

				return true;
			}
			catch(Exception Ex)
			{
                LogHelper.PublishException(ExceptionType.Handled, Ex, string.Empty);
				using (new EnableThemingInScope(true)) 
					WSMessageBox.Show(
						LocalizableResx.ERROR_FILETIMESYNCH + System.Environment.NewLine, 
						Ex.GetType().ToString() + System.Environment.NewLine + Ex.Message, 
						ExceptionHelper.GetCompleteStackTrace(Ex));
			}
			return false;
		}
		#endregion
		#endregion
		#endregion
		
		#region IWSCheckinDocument Interface (OUTLOOK ONLY)

		#region GetFilePathForCheckin

		/// <summary>
		/// Only an Open, or an Attachment while the preserve-old-version option is 1, goes through
		/// auto-versioning. Every other operation returns true without changes.
		/// </summary>
		public virtual Boolean GetFilePathForCheckin(ref Boolean Cancel)
		{
			if (m_enumAttFileOps == EnumAttemptFileOperation.Open ||
				(m_enumAttFileOps == EnumAttemptFileOperation.Attachment &&
				_miscUtil.GetPreserveOldVersionInfo() == 1))
			{
				//Checkin as new version
				return HandleAutoVersioning(ref Cancel); //As new version
			}
			return true;
		}
		#endregion

		#endregion

		#region IWSSaveAsEx Interface
		#region OriginalNativeSaveAsTypeIndex

		public Int32 OriginalNativeSaveAsTypeIndex
		{
			get { return m_originalFormatSaveAsTypesIndex; }
			set { m_originalFormatSaveAsTypesIndex = value; }
		}
		#endregion

		#region IsOperatingInOffice2007OrLater

		public Boolean IsOperatingInOffice2007OrLater
		{  
			get { return m_bIsOperatingIn2007OrLater; }
			set { m_bIsOperatingIn2007OrLater = value; }
		}
		#endregion

		#region NativeSaveAsTypesExtensions

		public String[] NativeSaveAsTypeExtensions
		{
			set { m_saveAsTypeExtensions = value; }
		}
		#endregion
		#endregion

		#region ICheckDocumentVersionControlInfo Members

		/// <summary>
		/// property used to set whether the version control info passed in 
		///	WSDocumentProfileInfo should be checked (Value set to true through IDL) 
		///	for this operation or not.
		/// </summary>
		public Boolean CheckDocumentVersionControlInfo
		{
			set { m_checkDocumentVersionControlInfo = value; }
		}

		/// <summary>
		/// Retrieves the the version control flag from a given document.
		/// </summary>
		/// <param name="strFileName">File name.</param>
		/// <returns>The version control flag, 0 if the document could not be resolved.</returns>
		public virtual int GetDocumentVersionControlInfo(String strFileName)
		{
			Int32 rets = 0;
			// Any failure in the lookup is swallowed, so 0 also comes back when resolution throws.
			try
			{
				Iman.IManDocument manDoc = MiscUtil.GetDocumentFromFilename(strFileName) as Iman.IManDocument;
				if (manDoc != null)
				{					
					rets = _miscUtil.GetDocumentVersionControlInfo(manDoc);
				}
			}
			catch
			{}

			return rets;
		}

		#endregion

	}
}
