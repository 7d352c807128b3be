/*
 * Implements a COM-visible command that opens a profile-editing dialog for the document currently
 * active in the host application. The host first sets ActiveFile, ApplicationMode,
 * ApplicationObject and WSCache through write-only or read-write properties, then reads Enabled
 * and Visible to decide how to show the command, and finally calls Execute. Execute checks that a
 * file is set and that FileUtil.IsWorkSiteDocument accepts its path, may raise OnSnapConnect and
 * recompute the mode, and then EditProfile dispatches on _appMode to the portable or online path
 * (mobile reuses online). Each path builds an EditProfileCmd, puts the selected document into a
 * context item collection, runs the command with host windows disabled, and then removes the items
 * again. Failures are logged through LogHelper and shown in a WSMessageBox, and finally blocks
 * re-enable host windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
using Com.weldaVo.WorkSiteLib;

using System.Windows.Forms;

using Jaldenex.Worksite.Common;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// The Guid and ProgId are the identity COM clients use to create this class, so changing them
    /// invalidates existing registrations; DefaultMember makes Name the default member.
    /// </summary>
    [ComVisible(true), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSEditProfile"), ClassInterface(ClassInterfaceType.None), Guid("5F59C0C2-229B-4752-A132-F07337384B3C"), DefaultMember("Name")]
    public class WSEditProfile : IWSFileHandler
    {
        // Fields
        private string m_caption;
        /// <summary>
        /// Set to true in the constructor and never changed in this class; Enabled returns it only
        /// after its other checks pass.
        /// </summary>
        private bool m_enabled;
        /// <summary>
        /// Assigned through the WSCache property; OnlineEditProfile looks up a named item in it, so
        /// it must be set before an online or mobile edit.
        /// </summary>
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private bool m_bNoCmdUI;
        /// <summary>
        /// Mirrors the value pushed into the static MiscUtil.WSOptions by the WSOptions setter.
        /// </summary>
        private WSOptions _wsOptions;
        /// <summary>
        /// Set by the host through ApplicationMode and possibly recomputed in Execute; selects the
        /// edit path in EditProfile and feeds the offline checks in Enabled and Visible.
        /// </summary>
        private EnumApplicationMode _appMode;
        private Com.Jaldenex.Worksite.iManExt.enumAppMode _appConnectMode;
        private WSApplication _wsApp;
        /// <summary>
        /// The document to act on; it stays null until the host assigns ActiveFile, and Execute
        /// refuses to run without it.
        /// </summary>
        private IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        /// <summary>
        /// Both accessors are empty, so handlers attached here are not kept and this class never
        /// raises the event.
        /// </summary>
        public event EventHandler OnStatusChanged {
            add
            {
            }
            remove
            {
            }
        }
        /// <summary>
        /// Raised by Execute, with null event args, only when at least one handler is attached.
        /// </summary>
        public event EventHandler OnSnapConnect;

        // Methods
        public WSEditProfile()
        {
            // The caption, label and supertip come from localized resources, while the image and
            // mask are fixed bitmap file names returned by Image and Mask.
            this.m_caption = LocalizableResources.Jaldenex_WorkSiteEditProfile;
            this.m_sImage = "dispdoc.bmp";
            this.m_sMask = "dispdoc_mask.bmp";
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this.m_bNoCmdUI = false;
            // The shared application object is fetched once, and its mode is captured into
            // _appConnectMode at construction time.
            this._wsApp = WSApplication.GetWSApplication();
            this._appConnectMode = this._wsApp.ApplicationMode;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new FileUtil();
            this._logEvent = new LogEvent();
            this.m_enumAttFileOps = EnumAttemptFileOperation.foEditProfile;
            // base is object, so ToString yields the full type name, e.g.
            // "Com.weldaVo.WorkSiteOfficeAddinExt.WSEditProfile", which becomes Name and the COM
            // default member.
            this.m_sName = base.ToString();
            this.m_sLabel = LocalizableResources.LABEL_EDITPROFILE;
            this.m_sScreentip = "";
            // Description and Supertip share one resource string; Screentip stays empty.
            this.m_sDescription = (this.m_sSupertip = LocalizableResources.SUPERTIP_EDITPROFILE);
        }

        /// <summary>
        /// Returns true only when an edit path has run its command to completion. Cancel is neither
        /// read nor written. The file and path checks happen before the try block, so those
        /// failures show a plain MessageBox and skip the finally.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            string fullPath;
            if (this._wsFile == null)
            {
                MessageBox.Show(LocalizableResources.IDS_NO_AVAILABLE_DOCUMENT, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            // StatusChanged is cleared on every run that has a file.
            this.m_bStatusChanged = false;
            if (this.OnSnapConnect != null)
            {
                this.OnSnapConnect(this, null);
                // After the handlers run, the stored mode is passed through
                // GetApplicationModeFromAppMode, so EditProfile dispatches on the recomputed value
                // rather than the one the host set.
                this._appMode = this._miscUtil.GetApplicationModeFromAppMode(this._appMode);
            }
            // fullPath is assigned inside the condition so that the rejection message and any
            // later error text show the same path.
            if (!this._fileUtil.IsWorkSiteDocument(fullPath = this._wsFile.FullName))
            {
                // The %1 placeholder in the resource text is replaced with the rejected path.
                MessageBox.Show(LocalizableResources.IDS_NOT_WORKSITE_PROFILE_ONLINE.Replace("%1", fullPath), LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            try
            {
                // Exceptions thrown before an edit path's own try block, such as during command
                // setup in OnlineEditProfile, are caught here instead.
                return this.EditProfile();
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.UnhandledPlugInException, exception, string.Empty);
                using (EnableThemingInScope scope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_EDITPROFILE.Replace("%1", fullPath) + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            finally
            {
                // Host windows are re-enabled on every exit from the try block, including after an
                // error dialog.
                MiscUtil.EnableOfficeWindows(true);
            }
            return false;
        }

        /// <summary>
        /// emOnline, emPortable and emMobile each have a path; any other mode, emOffline included,
        /// falls through to the message and returns false.
        /// </summary>
        private bool EditProfile()
        {
            switch (this._appMode)
            {
                case EnumApplicationMode.emOnline:
                    return this.OnlineEditProfile();

                case EnumApplicationMode.emPortable:
                    return this.OfflineEditProfile();

                case EnumApplicationMode.emMobile:
                    return this.MobileEditProfile();
            }
            string[] args = new string[] { this._wsFile.FullName };
            // The message is the file path immediately followed by the IDS_MSG text; the
            // one-element array only carries the path.
            MessageBox.Show(args[0] + LocalizableResources.IDS_MSG, LocalizableResources.IDS_INTEGRATION_OFFICE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        /// <summary>
        /// Portable-mode edit: resolves the document from the local path, runs the edit-profile
        /// command on it, and returns true once the command has returned.
        /// </summary>
        private bool OfflineEditProfile()
        {
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument portableDocumentFromPath = null;
            Com.Jaldenex.Worksite.iManExt.EditProfileCmd command = null;
            string fullPath = this._wsFile.FullName;
            // An empty path returns false before the wait cursor is shown, so there is nothing to
            // undo.
            if (fullPath.Length == 0)
            {
                return false;
            }
            MiscUtil.BeginWaitCursor();
            try
            {
                // A null result means no portable document matches the path; the user is told, and
                // the method returns false through the finally block.
                portableDocumentFromPath = MiscUtil.GetPortableDocumentFromPath(fullPath);
                if (portableDocumentFromPath == null)
                {
                    string[] textArray1 = new string[] { fullPath };
                    string text = LocalizableResources.IDS_MSG;
                    MessageBox.Show(textArray1[0] + text, LocalizableResources.IDS_INTEGRATION_OFFICE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    MiscUtil.EndWaitCursor();
                    return false;
                }
                CustomizedCommand command2 = new CustomizedCommand();
                // CustomizedCommand may supply a replacement command; when it returns null, the
                // default EditProfileCmdClass is used.
                command = (Com.Jaldenex.Worksite.iManExt.EditProfileCmd)command2.GetPortableEditProfileCommand();
                if (command == null)
                {
                    command = new Com.Jaldenex.Worksite.iManExt.EditProfileCmdClass();
                }
                Com.Jaldenex.Worksite.iManExt.ContextItems objItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                // contextItems is built on objItems, the same collection the command is
                // initialized with on the next line.
                WSContextItems contextItems = new WSContextItems(objItems);
                ((Com.Jaldenex.Worksite.iManExt.ICommand)command).Initialize(objItems);
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docsArray = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] { portableDocumentFromPath };
                // The two-element array only carries the key and the value for the Add call; the
                // document goes in as a one-element array under SelectedNRTDocuments.
                object[] indexss = new object[] { "SelectedNRTDocuments", docsArray };
                contextItems.Add((string)indexss[0], indexss[1]);
                // The wait cursor is ended and host windows are disabled only for the duration of
                // the command's Execute call, then restored in reverse order.
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);
                ((Com.Jaldenex.Worksite.iManExt.ICommand)command).Execute();
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.BeginWaitCursor();
                // The IManExt.Refresh key is removed even though this method never adds it.
                contextItems.Remove("SelectedNRTDocuments");
                contextItems.Remove("IManExt.Refresh");
                MiscUtil.EndWaitCursor();
                // True means the command ran and returned, not that any profile field changed.
                return true;
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.UnhandledPlugInException, exception, string.Empty);
                using (EnableThemingInScope scope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_EDITPROFILE.Replace("%1", fullPath) + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            finally
            {
                // These run on every exit, including the early null-document return and after an
                // exception, so the cursor and windows are always restored.
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(true);
            }
            return false;
        }

        /// <summary>
        /// Online edit. Unlike the portable path, the command is created, initialized and given the
        /// Office.Document item before the try block, so failures in these setup steps propagate to
        /// Execute's handler.
        /// </summary>
        private bool OnlineEditProfile()
        {
            Com.Jaldenex.WorkSite.weldaVo.NRTDocument nRTDocumentFromFilePath = null;
            Com.Jaldenex.Worksite.iManExt.EditProfileCmd command = null;
            string fullPath = this._wsFile.FullName;
            if (fullPath.Length == 0)
            {
                return
                false;
            }
            MiscUtil.BeginWaitCursor();
            CustomizedCommand command2 = new CustomizedCommand();
            command = (Com.Jaldenex.Worksite.iManExt.EditProfileCmd)command2.GetOnlineEditProfileCommand();
            if (command == null)
            {
                command = new Com.Jaldenex.Worksite.iManExt.EditProfileCmdClass();
            }
            Com.Jaldenex.Worksite.iManExt.ContextItems objItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
            WSContextItems contextItems = new WSContextItems(objItems);
            ((Com.Jaldenex.Worksite.iManExt.ICommand)command).Initialize(objItems);
            // The host's COM object for the active file is passed to the command under
            // Office.Document.
            contextItems.Add("Office.Document", this._wsFile.Object);
            (this.m_oWSCache.ItemByName("brameZaensibility") as brameZaensibility).FireOnEditProfile(command);
            try
            {
                // A null result is reported as an unknown document, and the method returns false.
                nRTDocumentFromFilePath = MiscUtil.OnlineGetPrintingDocumentFromFilename(fullPath);
                if (nRTDocumentFromFilePath == null)
                {
                    string[] textArray1 = new string[] { fullPath };
                    MessageBox.Show(textArray1[0] + LocalizableResources.IDS_MSG, LocalizableResources.IDS_INTEGRATION_OFFICE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    MiscUtil.EndWaitCursor();
                    return false;
                }
                Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] docsArray = new Com.Jaldenex.WorkSite.weldaVo.NRTDocument[] { nRTDocumentFromFilePath };
                contextItems.Add("SelectedNRTDocuments", docsArray);

                
                // Only this path sets IManExt.CalledFromIntegration to true.
                contextItems.Add("IManExt.CalledFromIntegration", true);
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(false);
                ((Com.Jaldenex.Worksite.iManExt.ICommand)command).Execute();
                MiscUtil.EnableOfficeWindows(true);
                MiscUtil.BeginWaitCursor();
                // Removes the three keys this method added, plus IManExt.Refresh.
                contextItems.Remove("SelectedNRTDocuments");
                contextItems.Remove("IManExt.CalledFromIntegration");
                contextItems.Remove("Office.Document");
                contextItems.Remove("IManExt.Refresh");
                MiscUtil.EndWaitCursor();
                return true;
            }
            catch (Exception exception)
            {
                LogHelper.PublishException(ExceptionType.UnhandledPlugInException, exception, string.Empty);
                using (EnableThemingInScope scope = new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_EDITPROFILE.Replace("%1", fullPath) + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            finally
            {
                MiscUtil.EndWaitCursor();
                MiscUtil.EnableOfficeWindows(true);
            }
            return false;
        }
        /// <summary>
        /// The mobile mode uses exactly the online path.
        /// </summary>
        private bool MobileEditProfile()
        {
            return this.OnlineEditProfile();
        }

        // Properties
        public IWSFile ActiveFile
        {
            // Write-only; Execute, EditProfile and Enabled all read the file through _wsFile.
            set
            {
                this._wsFile = value;
            }
        }

        public EnumApplicationMode ApplicationMode
        {
            // Write-only; Execute may replace this value after OnSnapConnect handlers run.
            set
            {
                this._appMode = value;
            }
        }

        public string ApplicationName
        {
            set
            {
                this.m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                // Enabled and Visible pass this object to MiscUtil to identify the host
                // application.
                this.m_applicationObject = value;
            }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return this.m_enumAttFileOps;
            }
            set
            {
                this.m_enumAttFileOps = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.m_caption;
            }
        }

        /// <summary>
        /// When the MiscUtil checks match the "Project" or "Visio" names, m_enabled is returned
        /// without any document checks. Otherwise the command is disabled when there is no file,
        /// the path is not accepted, the mode is emOffline, the host has no open files, or it runs
        /// inside another container. Example: in any other host with _appMode set to emOffline,
        /// this returns false.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (MiscUtil.IsValidApplication(this.m_applicationObject, "Project") || MiscUtil.IsValidApplication(this.m_applicationObject, "Visio"))
                {
                    return this.m_enabled;
                }
                // The null test comes first, so FullName is never read on a missing file thanks to
                // short-circuit evaluation.
                if ((this._wsFile==null)||(!this._fileUtil.IsWorkSiteDocument(this._wsFile.FullName)) || (this._appMode == EnumApplicationMode.emOffline))
                {
                    return false;
                }
                if (_miscUtil.GetOpenedFileCount(m_applicationObject) == 0)
                {
                    return false;
                }
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }
                return this.m_enabled;
            }
        }

        public string Image
        {
            get
            {
                return this.m_sImage;
            }
        }

        public string Mask
        {
            get
            {
                return this.m_sMask;
            }
        }

        public bool NoCmdUI
        {
            set
            {
                this.m_bNoCmdUI = value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_hParentWnd = value;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return this.m_bStatusChanged;
            }
            set
            {
                this.m_bStatusChanged = value;
            }
        }

        public bool Visible
        {
            get
            {
                // The command is hidden only when the mode is offline and the host object is not a
                // ribbon control; in ribbon hosts it stays visible, and Enabled turns it off.
                if (!MiscUtil.IsRibbonControl(this.m_applicationObject) && (this._appMode == EnumApplicationMode.emOffline))
                {
                    return false;
                }
                return this.m_bVisible;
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
                // The setter casts, so an object of any other type throws InvalidCastException;
                // null is stored as is.
                this.m_oWSCache = (WSCache)value;
            }
        }

        public string HelpFile
        {
            get
            {
                return this.m_helpFile;
            }
            set
            {
                this.m_helpFile = value;
            }
        }

        public string HelpID
        {
            get
            {
                return this.m_helpID;
            }
            set
            {
                this.m_helpID = value;
            }
        }

        public string Label
        {
            get
            {
                return this.m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return this.m_sDescription;
            }
        }

        public string Screentip
        {
            get
            {
                return this.m_sScreentip;
            }
        }

        public string Supertip
        {
            get
            {
                return this.m_sSupertip;
            }
        }

        public WSOptions WSOptions
        {
            get
            {
                return this._wsOptions;
            }
            set
            {
                // Also writes the static MiscUtil.WSOptions, so the value most recently set by any
                // instance is the one MiscUtil sees.
                this._wsOptions = MiscUtil.WSOptions = value;
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }
    }
}
