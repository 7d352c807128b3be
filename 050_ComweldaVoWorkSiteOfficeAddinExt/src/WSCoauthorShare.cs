/*
 * Turns the document open in Word, Excel or PowerPoint into a co-authored, shared document through
 * an Office ribbon command. The host fills in the active file, application object, cache, options
 * and mode through the setters, then reads Enabled or calls Execute. Execute resolves the managed
 * document in PreconditionCheck and saves and closes the open copy in the matching
 * PreCoauthorStart method. CoauthorShare then runs an external share command built from context
 * items. The matching PostCoauthorStart method reopens the file or its co-authored checkout path
 * and deletes the leftover local copy. Every step reads m_wsFile, and the Pre steps clear its
 * Office object once the file is closed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	/// <summary>
	/// Registered for COM under a fixed ProgID and GUID with no generated class interface, so
	/// callers reach it only through the implemented interfaces; the default member is Name.
	/// </summary>
	[ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCoauthorShare"), Guid("53D7E14B-33B2-457F-ADF1-4AE5EDE285D4"), ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None), DefaultMember("Name")]
	public class WSCoauthorShare : IWSFileHandler, IWSBaseInterface, IWSCommandNotifications
	{
		private WSCache m_oWSCache;
		/// <summary>
		/// Parent window handle handed to the share command as ParentWindow; it stays zero until
		/// the host sets ParentWindowHandle.
		/// </summary>
		private int m_hParentWnd = 0;
		/// <summary>
		/// Active file set by the host; Enabled, PreconditionCheck, the Pre and Post steps and
		/// CleanupPortable all read its FullName.
		/// </summary>
		private IWSFile m_wsFile;
		private object m_applicationObject = null;
		private bool m_bEnabled;
		private bool m_bVisible;
		/// <summary>
		/// Set to true only after Execute completes every step; the host can read and reset it
		/// through StatusChanged.
		/// </summary>
		private bool m_bStatusChanged;
		private string m_sCaption;
		private string m_sImage;
		private string m_sMask;
		private bool m_bNoCmdUI;
		private WSOptions _wsOptions;
		private MiscUtil _miscUtil;
		/// <summary>
		/// Starts as emOfflineMode; Enabled accepts either offline mode, but PreconditionCheck goes
		/// on only in emOfflineFlexMode.
		/// </summary>
		private EnumApplicationMode _appMode;
		private FileUtil _fileUtil = new FileUtil();
		private EnumAttemptFileOperation m_enumAttFileOps;
		private LogEvent _logEvent = new LogEvent();
		private string m_helpFile;
		private string m_helpID;
		private string m_sApplicationName;
		// BEGIN Code for CommandDefinition member
		private string m_sName;
		private string m_sLabel;
		private string m_sDescription;
		private string m_sScreentip;
		private string m_sSupertip;
		// END Code for CommandDefinition member

		public WSCoauthorShare()
		{
			this.m_bEnabled = true;
			this.m_hParentWnd = 0;
			this.m_bVisible = true;
			this.m_sCaption = null;
			this.m_sImage = null;
			this.m_sMask = null;
			this.m_bStatusChanged = false;
			this.m_bNoCmdUI = false;
			this._miscUtil = new MiscUtil();
			_appMode = EnumApplicationMode.emOfflineMode;

			// BEGIN Code for CommandDefinition member
			this.m_sName = this.ToString();
			this.m_sLabel = LocalizableResources.LABEL_COAUTHOR_SHARE;
			this.m_sScreentip = "";
			// Description and supertip share one localized text, while the screentip stays empty.
			this.m_sDescription = this.m_sSupertip = LocalizableResources.SUPERTIP_COAUTHOR_SHARE;
			// END Code for CommandDefinition member
		}

		#region IWSAction Members
		/////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Action item properties

		// BEGIN Code for CommandDefinition member
		public string Name
		{
			get
			{
				return (m_sName);
			}
		}
		public string Caption
		{
			get
			{
				return (this.m_sCaption);
			}
		}
		public bool Enabled
		{
			get
			{
                // The checks run in order and the first failing one disables the button: Project
                // or Visio host, no active file, no open files, running inside another container,
                // no full name, or a format that cannot be co-authored.
                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
					MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
				{
					return false;
				}
				if (m_wsFile == null)
				{
					return (false); 
				}

				if (this._miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
				{
					return false;
				}
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }
				// Document ID is null for certain scenario: file is under review:
                if (m_wsFile.FullName == null)
                {
                    return (false);
                }

				if(!this._miscUtil.IsCoauthoringSupported(m_wsFile.FullName))
					return false;

				 // A file that is not yet co-authored must still exist on disk and be a managed
				 // document; an already co-authored file skips both checks.
				 if(!MiscUtil.IsCoauthoredFile(m_wsFile.FullName))
				{
					if (!File.Exists(m_wsFile.FullName))
					{
						return false;
					}
					if (!this._fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
					{
						return false;
					}
				}

				// Only the two offline modes pass; the final answer then comes from m_bEnabled,
				// which the constructor sets to true and nothing here changes.
				if (!((_appMode == EnumApplicationMode.emOfflineFlexMode) ||
					(_appMode == EnumApplicationMode.emOfflineMode)))
				{
					return (false);
				}

				return (this.m_bEnabled);
			}
		}
		public string Image
		{
			get
			{
				return (this.m_sImage);
			}
		}
		public string Mask
		{
			get
			{
				return (this.m_sMask);
			}
		}

		public string ApplicationName{set{ this.m_sApplicationName = value; }}
		public object ApplicationObject{set{ this.m_applicationObject = value; }}
		public int ParentWindowHandle{set{ this.m_hParentWnd = value; }}
		public bool Visible
		{
			get
			{
				return (this.m_bVisible);
			}
		}
		public WSOptions WSOptions
		{
			get
			{
				return _wsOptions;
			}
			set
			{
				// Also written to the static MiscUtil.WSOptions, so the static helper calls see
				// the same options.
				_wsOptions = MiscUtil.WSOptions = value;
			}
		}
        public EnumApplicationMode ApplicationMode
		{
			set
			{
				this._appMode = value;
			}
		}
		public bool StatusChanged
		{
			get
			{
				return (this.m_bStatusChanged);
			}
			set
			{
				this.m_bStatusChanged = value;
			}
		}
		public object WSCache
		{
			get
			{
				return this.m_oWSCache;
			}
			set
			{
				// The cast throws InvalidCastException for any object that is not a WSCache; null
				// is stored as null.
				this.m_oWSCache = (WSCache) value;
			}
		}
		public string HelpFile
		{ 
			get 
			{
				return (m_helpFile);
			}
			set
			{
				m_helpFile = value;
			}
		}
		public string HelpID
		{ 
			get 
			{
				return (m_helpID);
			}
			set
			{
				m_helpID = value;
			}
		}
		// END Code for CommandDefinition member

		// BEGIN Code for CommandDefinition member
		////////////////////////////////////////////////////////////////////////////////////////////////
		// Common properties
		// 
		public string Label
		{
			get
			{
				return (m_sLabel);
			}
		}
		public string Description
		{
			get
			{
				return (m_sDescription);
			}
		}
		public string Screentip
		{
			get
			{
				return (m_sScreentip);
			}
		}
		public string Supertip
		{
			get
			{
				return (m_sSupertip);
			}
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////
		// Public Methods
		// 
		public virtual bool Execute(ref bool Cancel)
		{
			// Order matters: the open copy is saved and closed before the share command runs, and
			// it is reopened only afterwards; an already co-authored document skips both the close
			// and the reopen.
			try
			{
				// Check if it's OK to enable the button
				var manDoc = PreconditionCheck();
				if (manDoc == null)
					return false;

                var isWord = MiscUtil.IsValidApplication(m_applicationObject, "WORD");
                var isExcel = MiscUtil.IsValidApplication(m_applicationObject, "EXCEL");
                var isPPT = MiscUtil.IsValidApplication(m_applicationObject, "PPT");

				// Close file with applications
				var isAlreadyCoauthored = MiscUtil.IsCoauthoredDocument(manDoc);
				if (!isAlreadyCoauthored)
				{
					if (isWord)
						WordPreCoauthorStart(manDoc);
					else if (isExcel)
						ExcelPreCoauthorStart(manDoc);
					else if (isPPT)
						PowerPointPreCoauthorStart(manDoc);
					else
						throw new NotImplementedException("co-authoring not implemented for this application");
				}

				// Visual styles are turned on for Excel and PowerPoint hosts only, before the
				// share command runs.
				if (isExcel | isPPT)
					System.Windows.Forms.Application.EnableVisualStyles();

				// Execute the command
				CoauthorShare(manDoc);

				// Open co-authored file with application
				if (!isAlreadyCoauthored)
				{
					if (isWord)
						WordPostCoauthorStart(manDoc);
					else if (isExcel)
						ExcelPostCoauthorStart(manDoc);
					else if (isPPT)
						PowerPointPostCoauthorStart(manDoc);
				}

				// Reached only when every step above returned without throwing.
				this.m_bStatusChanged = true;

				return true;
			}
			catch (System.Exception e)
			{
				LogHelper.PublishException(ExceptionType.emException, e);
				using (new EnableThemingInScope(true))
				{
					// Any failure is logged and shown with the file name in place of %1, and
					// Execute returns false. This includes the NotImplementedException for other
					// hosts and the ArgumentOutOfRangeException from a Pre step, which stops the
					// share from running.
					WSMessageBox.Show(LocalizableResources.ERROR_COAUTHOR_START.Replace("%1", m_wsFile.FullName) + System.Environment.NewLine,
									e.GetType().ToString() + System.Environment.NewLine + e.Message
									, e.GetCompleteStackTrace());
				}
			}
			return false;
		}
		#endregion

		#region IWSFileHandler Members
		///////////////////////////////////////////////////////////////////////////////////////////////////////
		// Current file
		public IWSFile ActiveFile
		{
			set
			{
				this.m_wsFile = value;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Execution options
		public bool NoCmdUI
		{
			set
			{
				this.m_bNoCmdUI = value;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Attempt File options
		public EnumAttemptFileOperation AttemptFileOperation
		{
			get
			{
				return (m_enumAttFileOps);
			}
			set
			{
				m_enumAttFileOps = value;
			}
		}

		/// <summary>
		/// Handlers added here are discarded; the change is reported through the StatusChanged flag
		/// instead.
		/// </summary>
		public event System.EventHandler OnStatusChanged { add {} remove {} }

		/// <summary>
		/// Raised in PreconditionCheck with null event arguments, before the mode check, when a
		/// handler is attached.
		/// </summary>
		public event System.EventHandler OnSnapConnect;

		#endregion

		/// <summary>
		/// Returns the resolved and refreshed managed document, or null after showing a message or
		/// logging why the command cannot run.
		/// </summary>
		private IManDocument PreconditionCheck()
		{ 
			IManDocument manDoc = null;

			if (m_wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

			if (this.m_oWSCache == null)
			{
				LogHelper.Debug("Execute(): return false, reason: wsCache is null");
				return null; 
			}

			// Check if it's worksite document
			var isCoauthoredFile = MiscUtil.IsCoauthoredFile(m_wsFile.FullName);
			if (!isCoauthoredFile && !this._fileUtil.IsWorkSiteDocument(m_wsFile.FullName))
			{
				LogHelper.Debug("Execute(): return false, reason: not a worksite document");
				return null; 
			}

			if (this.OnSnapConnect != null)
				this.OnSnapConnect(this, null);

			// Any mode other than emOfflineFlexMode stops here with the server-unreachable
			// warning.
			if (this._appMode != EnumApplicationMode.emOfflineFlexMode)
			{
				MessageBox.Show(LocalizableResources.IDS_SERVER_UNREACHABLE, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				LogHelper.Debug("Execute(): return false, reason: worksite not running in online mode");
				return null;
			}

			try
			{
				LogHelper.Debug(string.Format("resolve WorkSite document object from file name {0}", m_wsFile.FullName));

			    if (isCoauthoredFile)
			    {
			        manDoc = _miscUtil.GetDocumentFromCoauthoredFilename(m_wsFile.FullName) ;
			    }
			    else
			    {
			        manDoc = MiscUtil.GetDocumentFromFilename(m_wsFile.FullName) as IManDocument;	// always resolve to NRT object rather than top version only
			    }

				if (manDoc == null)
				{
					LogHelper.Debug("Execute(): return false, reason: cannot resolve worksite document");
					return null;
				}
				// Refreshed before the ownership checks below read it.
				manDoc.Refresh();

				// Check if it's checked out and is checked out by me
				if (isCoauthoredFile)
				{
					if (!_miscUtil.IsCoauthoredByMe(m_oWSCache, manDoc))
					{
						MessageBox.Show(LocalizableResources.ERROR_NOTCOAUTHOREDBYME, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						LogHelper.Debug("Execute(): return false, reason: document not checked out by me");
						return null;
					}
				}
				else
				{
					bool checkOutByOthers = false;
                    // A regular file must be checked out by the current user; unlike the
                    // co-authored branch, no message is shown when it is not.
                    if (!_miscUtil.IsCheckedOutByMe(m_oWSCache, manDoc, ref checkOutByOthers))
					{
						LogHelper.Debug("Execute(): return false, reason: document not checked out by me");
						return null;
					}
				}
			}
			catch (System.Exception e)
			{
				LogHelper.PublishException(ExceptionType.emException, e);
				// Only flex mode reaches this try block, so a resolution failure shows a warning
				// and returns null.
				if (_appMode == EnumApplicationMode.emOfflineFlexMode)
				{
					MessageBox.Show(LocalizableResources.IDS_MSG2, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return null;
				}
			}

			return manDoc;
		}

		private void PowerPointPostCoauthorStart(IManDocument manDoc)
		{
			// Reopens the presentation after sharing; if the document is still not co-authored,
			// the original path is opened again (not read-only, not untitled, with a window) and
			// the method returns without cleanup.
			var app = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;

			if (!MiscUtil.IsCoauthoredDocument(manDoc))
			{
				app.Presentations.Open(m_wsFile.FullName, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoTrue);
				return;
			}
			else
			{
				// co-authored file
				try
				{
					// A co-authored document opens from its CheckoutPath through ShellOpen; a
					// failure only shows a warning, so cleanup still runs.
					ShellOpen(manDoc.CheckoutPath);
				}
				catch (Exception e)
				{
					LogHelper.PublishException(ExceptionType.emException, e);
					MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}

			CleanupPortable();
		}

		private void PowerPointPreCoauthorStart(IManDocument manDoc)
		{
			var document = m_wsFile.Object as Microsoft.Office.Interop.PowerPoint.Presentation;
			// The Office object must be the same file, compared case-insensitively, or the method
			// throws before saving or closing anything.
			if (document == null || string.Compare(document.FullName, m_wsFile.FullName, ignoreCase: true) != 0)
				throw new ArgumentOutOfRangeException();
			document.Save();
			// The file is flagged with SetShouldNotBeCheckedIn only while Close runs and unflagged
			// straight after.
			_fileUtil.SetShouldNotBeCheckedIn(m_wsFile.FullName);
			document.Close();
			_fileUtil.UnsetShouldNotBeCheckedIn(m_wsFile.FullName);
			// Drops the reference to the closed presentation so later steps do not use it.
			m_wsFile.Object = null;
		}

		private void ExcelPostCoauthorStart(IManDocument manDoc)
		{
			// The Workbooks collection is released on both exits.
			var app = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
			var workbooks = app.Workbooks;
			if (!MiscUtil.IsCoauthoredDocument(manDoc))
			{
				workbooks.Open(m_wsFile.FullName);
				MiscUtil.ComReleaseStatic(workbooks);
				return;
			}

			// co-authored file
			try
			{
				// The user chooses: Yes hands CheckoutPath straight to Process.Start, which opens
				// it with its default shell handler; No opens it in this host executable through
				// ShellOpen.
				if (MessageBox.Show(LocalizableResources.IDS_QUESTION_OPENEXCELONLINE, LocalizableResources._WORKSITE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					Process.Start(manDoc.CheckoutPath);
				else
					ShellOpen(manDoc.CheckoutPath);
			}
			catch (Exception e)
			{
				LogHelper.PublishException(ExceptionType.emException, e);
				MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// delete the RecentFile to prevent "Document not found" exception if user open it again
			foreach (Microsoft.Office.Interop.Excel.RecentFile recentFile in app.RecentFiles)
			{
				// Only the first case-insensitive match on the original local path is removed.
				if (string.Compare(recentFile.Path, m_wsFile.FullName, ignoreCase: true) == 0)
				{
					recentFile.Delete();
					break;
				}
			}
			CleanupPortable();
			MiscUtil.ComReleaseStatic(workbooks);
		}

		private void ExcelPreCoauthorStart(IManDocument manDoc)
		{
			var document = m_wsFile.Object as Microsoft.Office.Interop.Excel.Workbook;
			// The workbook is released before throwing, so the failing path keeps no COM reference
			// to it.
			if (document == null || string.Compare(document.FullName, m_wsFile.FullName, ignoreCase: true) != 0)
			{
				MiscUtil.ComReleaseStatic(document);
				throw new ArgumentOutOfRangeException();
			}
			document.Save();
			// Close is called through _Workbook because Workbook also exposes a Close event, which
			// makes a direct call ambiguous; the flag is cleared after Close and the release.
			_fileUtil.SetShouldNotBeCheckedIn(m_wsFile.FullName);
			((Microsoft.Office.Interop.Excel._Workbook)document).Close();
			MiscUtil.ComReleaseStatic(document);
			_fileUtil.UnsetShouldNotBeCheckedIn(m_wsFile.FullName);
			m_wsFile.Object = null;
		}

		private void WordPostCoauthorStart(IManDocument manDoc)
		{
			// Same flow as the PowerPoint version, except that Word's recent-file entry is removed
			// in the co-authored branch only.
			var app = m_applicationObject as Microsoft.Office.Interop.Word.Application;

			if (!MiscUtil.IsCoauthoredDocument(manDoc))
			{
				app.Documents.Open(m_wsFile.FullName);
				return;
			}
			else
			{
				// co-authored file
				try
				{
					ShellOpen(manDoc.CheckoutPath);
				}
				catch (Exception e)
				{
					LogHelper.PublishException(ExceptionType.emException, e);
					MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// delete the RecentFile to prevent "Document not found" exception if user open it again
				foreach (Microsoft.Office.Interop.Word.RecentFile recentFile in app.RecentFiles)
				{
					// Only the first case-insensitive match on the original local path is removed.
					if (string.Compare(recentFile.Path, m_wsFile.FullName, ignoreCase: true) == 0)
					{
						recentFile.Delete();
						break;
					}
				}
			}

			CleanupPortable();
		}

		private void ShellOpen(string filePathOrUrl)
		{
			// Starts a new instance of the current host executable through the shell, with the
			// path or URL wrapped in quotes so spaces survive: C:\a b.docx becomes the argument
			// "C:\a b.docx".
			Process.Start(new ProcessStartInfo()
			{
				Arguments = string.Format("\"{0}\"", filePathOrUrl),
				UseShellExecute = true,
				FileName = Process.GetCurrentProcess().MainModule.FileName,
				Verb = "OPEN"
			});
		}

		private void WordPreCoauthorStart(IManDocument manDoc)
		{
			var document = m_wsFile.Object as Microsoft.Office.Interop.Word.Document;
			// Rejects a missing Document or one whose path differs from the active file before
			// anything is saved.
			if (document == null || string.Compare(document.FullName, m_wsFile.FullName, ignoreCase:true) != 0)
				throw new ArgumentOutOfRangeException();
			document.Save();
			// Close is called through _Document because Document also exposes a Close event; the
			// flag brackets only that call.
			_fileUtil.SetShouldNotBeCheckedIn(m_wsFile.FullName);
			((Microsoft.Office.Interop.Word._Document)document).Close();
			_fileUtil.UnsetShouldNotBeCheckedIn(m_wsFile.FullName);
			m_wsFile.Object = null;
		}

		/// <summary>
		/// Deletes the local copy at the original path and its sibling .prf file, e.g.
		/// C:\x\doc.docx and C:\x\doc.prf. The read-only attribute is cleared first because
		/// FileInfo.Delete fails on read-only files. Every exception is swallowed, so cleanup
		/// errors never reach Execute.
		/// </summary>
		private void CleanupPortable()
		{
			// clean-up WorkSite Portable files
			try
			{
				var fiTarget = new FileInfo(m_wsFile.FullName);
				if (fiTarget.Exists)
				{
					fiTarget.IsReadOnly = false;
					fiTarget.Delete();
				}
				fiTarget = new FileInfo(Path.ChangeExtension(m_wsFile.FullName, ".prf"));
				if (fiTarget.Exists)
				{
					fiTarget.IsReadOnly = false;
					fiTarget.Delete();
				}
			}
			catch (Exception) { ; }
		}

		private void CoauthorShare(IManDocument manDoc)
		{
			// Created late-bound from its ProgID; GetTypeFromProgID returns null for an unknown
			// ProgID, which makes CreateInstance throw, while the null check catches an object
			// that is not an ICommand.
			ICommand shareCmd = Activator.CreateInstance(Type.GetTypeFromProgID("IManExtCoAuthor.CoAuthorShareCmd")) as ICommand;
			if (shareCmd == null)
				throw new NotSupportedException("failed to create co-authoring share command");

			// Every input to the share command travels in this collection, which is also read back
			// for the result.
			ContextItems contextItems = new ContextItemsClass();
			SetContextItem(contextItems, "NRTDMS", manDoc.Database.Session.DMS);
			SetContextItem(contextItems, "SelectedIManSession", manDoc.Database.Session);
			SetContextItem(contextItems, "ParentWindow", m_hParentWnd);
			SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);
			SetContextItem(contextItems, "ApplicationName", _miscUtil.GetApplicationName(m_applicationObject));
			// The off-site DMS entry is added only when one exists.
			if (WSApplication.GetWSApplication().OffSiteDMS != null)
				SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
			// Passed as a one-element array; if manDoc is not an NRTDocument, that element is
			// null.
			var documents = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] { manDoc as Com.Jaldenex.WorkSite.weldaVo.NRTDocument };
			SetContextItem(contextItems, "SelectedNRTDocuments", documents);

			bool cmdNoUI = false;
			List<string> accessList = null;
			// The cache value has the form type;name;name, e.g. "0; userA ; ;userB" gives type 0
			// and the list [userA, userB], so they are set as IManExt.Viewers; a missing or
			// non-numeric type falls back to 1, meaning editors.
			object o = m_oWSCache.ItemByName("CoAuthoringAccessRequest");
			if (null != o)
			{
				string[] attrs = ((string)o).Split(';');
				int type = 1;
				if (!Int32.TryParse(attrs[0].Trim(), out type))	// 0 - Viewers; 1 - Editors - default (backward compatible)
					type = 1;
				accessList = new List<string>();
				for (int i = 1; i < attrs.Length; i++)
				{
					string acc = attrs[i].Trim();
					if (!string.IsNullOrEmpty(acc))
					{
						accessList.Add(acc);
					}
				}
				// Only a non-empty list suppresses the command's own UI; a value holding just a
				// type leaves cmdNoUI false.
				if (accessList.Count > 0)
				{
					SetContextItem(contextItems, (type == 0 ? "IManExt.Viewers" : "IManExt.Editors"), accessList.ToArray());
					cmdNoUI = true;
				}
			}
			SetContextItem(contextItems, "IManExt.CmdNoUI", cmdNoUI);
			shareCmd.Initialize(contextItems);
			shareCmd.Execute();

			if (cmdNoUI)
			{
				// The command reports back in the same collection. The confirmation appears only
				// when the result is true, and it names the document as number and version (e.g.
				// #1234v2) together with the granted users.
				var executeResult = GetContextValue(contextItems, "IManExt.ICommandExecuteResult");
				if ((executeResult != null) && ((bool)executeResult))
				{
					MessageBox.Show(LocalizableResources.IDS_DOCUMENT_COAUTHORED_AND_SHARED.Replace("%1", string.Format("#{0}v{1}", manDoc.Number, manDoc.Version))
									.Replace("%2", string.Join(", ", accessList)), LocalizableResources._WORKSITE, MessageBoxButtons.OK);
				}
			}
		}

		/// <summary>
		/// A failed Add is logged, shown and written to the event log but not rethrown, so
		/// CoauthorShare goes on without that item.
		/// </summary>
		private void SetContextItem(ContextItems contextItems, string name, object value)
		{
			try
			{
				try { ((IContextItems)contextItems).Remove(name); }
				catch { ; }	// remove fail it doesn't matter - we just want to make sure we remove the obsolete or duplicate item first to avoid duplicated item error
				((IContextItems)contextItems).Add(name, value);
			}
			catch (System.Exception ex)
			{
				LogHelper.PublishException(ExceptionType.emException, ex);
				using (new EnableThemingInScope(true))
				{
					WSMessageBox.Show(LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1", name) + System.Environment.NewLine, ex.GetType().ToString() + System.Environment.NewLine + ex.Message, ex.GetCompleteStackTrace());
				}
				_logEvent.LogErrorEvent(ex.ToString());
			}
		}
		/// <summary>
		/// Returns null when the item is missing or the lookup throws.
		/// </summary>
		private object GetContextValue(ContextItems contextItems, string name)
		{
			object contextValue = null;
			try
			{
				contextValue = ((IContextItems)contextItems).Item(name);
			}
			catch
			{
				contextValue = null;
			}
			return contextValue;
		}
  }
}
