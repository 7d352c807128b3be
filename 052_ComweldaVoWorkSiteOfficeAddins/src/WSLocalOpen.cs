/*
 * Implements a local Open command for Word, Excel, PowerPoint and Visio hosts. The host hands in
 * its application object, and the command reports whether it is enabled and visible. Execute moves
 * the process working directory to a chosen starting folder and then runs the host's own Open
 * command. That folder is the host's default file path on the first Execute of an instance, and
 * the folder stored in PersistantOptions.LocalPath on later calls. Excel also writes the folder of
 * the workbook it ends up with back into that stored value. ApplicationObject must be set before
 * Execute, because Execute throws when it is null.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    [ComVisible(true), DefaultMember("Name"), ClassInterface(ClassInterfaceType.None), Guid("FC07E01E-F41F-4e45-AD9D-55AB41D38DE0"), ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSLocalOpen")]
    public class WSLocalOpen : IWSBaseInterface
    {
        /// <summary>
        /// Set by the first Execute of this instance. While it is false, Execute starts from the
        /// host's default file path instead of the stored local path.
        /// </summary>
        private bool m_boolDefaultDirectoryUsed;
        private int m_ParentWindowHandle;
        private string m_caption;
        private bool m_StatusChanged;
        private IWSCache m_wsCache;
        private object _applicationObject;
        private string m_sImage;
        private string m_sMask;
        private bool m_Enabled;
        private bool m_Visible;
        private MiscUtils _miscUtils;
        private LogEvent _logEvent;
        private EnumApplicationMode _applicationMode;
        private Com.weldaVo.WorkSiteAddinInterfaces.WSOptions _wsOptions;

        private string m_helpFile;
        private string m_helpID;

        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        public WSLocalOpen()
        {
            this.m_ParentWindowHandle = 0;
            this.m_Enabled = true;
            this.m_Visible = true;
            this.m_StatusChanged = false;
            this.m_caption = null;
            this.m_sImage = null;
            this.m_sMask = null;
            this._miscUtils = new MiscUtils(this._applicationObject);
            this._logEvent = new LogEvent();
            // object's ToString returns the runtime type's full name, so a WSLocalOpenDebug
            // instance is named Com.weldaVo.WorkSiteOfficeAddins.WSLocalOpenDebug rather than
            // WSLocalOpen.
            this.m_sName = base.ToString();
            this.m_sLabel = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.LABEL_LOCALOPEN;
            this.m_sDescription = string.Empty;
            this.m_sScreentip = string.Empty;
            this.m_sSupertip = string.Empty;
            this.m_boolDefaultDirectoryUsed = false;
            // Any exception from the menu check is swallowed, which leaves m_Visible at the true
            // assigned above.
            try
            {
                this.m_Visible = this._miscUtils.CanWeShowThisMenuItem("LOCALOPEN");
            }
            catch
            {
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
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
                this._applicationObject = value;
                if (this._miscUtils == null)
                {
                    this._miscUtils = new MiscUtils(this._applicationObject);
                }
            }
        }

        public object WSCache
        {
            get
            {
                return this.m_wsCache;
            }
            set
            {
                // The cast throws InvalidCastException for a non-null value that is not an
                // IWSCache; null is stored as it is.
                this.m_wsCache = (IWSCache)value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_ParentWindowHandle = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.m_caption;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return this.m_StatusChanged;
            }
            set
            {
                this.m_StatusChanged = value;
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

        /// <summary>
        /// Only Word gets extra checks: a hidden Word instance, or focus in an e-mail header,
        /// disables the command. In every other case the result is m_Enabled, which the constructor
        /// sets to true.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                if (this._applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    Microsoft.Office.Interop.Word.Application application = this._applicationObject as Microsoft.Office.Interop.Word.Application;
                    if (application != null)
                    {
                        if (!application.Visible)
                        {
                            return false;
                        }
                        if (application.FocusInMailHeader)
                        {
                            return false;
                        }
                    }
                }
                return this.m_Enabled;
            }
        }

        /// <summary>
        /// Standalone mode hides the command regardless of the menu check done in the constructor.
        /// In any other mode that check decides.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (this._applicationMode == EnumApplicationMode.Standalone)
                {
                    return false;
                }
                return this.m_Visible;
            }
        }

        /// <summary>
        /// Returns true whenever it runs to the end, whether or not a file was opened. Exceptions
        /// thrown inside the host's Open command are logged through LogHelper and not rethrown.
        /// </summary>
        public virtual bool Execute(ref bool Canceled)
        {
            // At most one of these is filled below, chosen by the host's runtime type. The later
            // else-if chains act on the first non-null one; for any other host all four stay null,
            // and only the working directory and the stored path are handled.
            Microsoft.Office.Interop.Word._Application application = null;
            Microsoft.Office.Interop.Excel._Application application2 = null;
            Microsoft.Office.Interop.PowerPoint._Application application3 = null;
            Microsoft.Office.Interop.Visio.Application application4 = null;
            // Created before the null check. It supplies LocalPath, the folder remembered between
            // calls, and receives the new value at the end.
            PersistantOptions persistantOptions = new PersistantOptions(this._applicationObject);
            if (this._applicationObject == null)
            {
                throw new Exception("");
            }
            var ERROR_LOCALOPEN = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.ERROR_LOCALOPEN;
            if (this._applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                application = this._applicationObject as Microsoft.Office.Interop.Word.Application;
            }
            else if (this._applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                application2 = this._applicationObject as Microsoft.Office.Interop.Excel.Application;
            }
            else if (this._applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                application3 = this._applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
            }
            else if (this._applicationObject is Microsoft.Office.Interop.Visio.Application)
            {
                application4 = this._applicationObject as Microsoft.Office.Interop.Visio.Application;
            }
            string defaultPath = null;
            string archivalPath = null;
            // Only Word and Excel expose a default file path here. For PowerPoint and Visio
            // defaultPath stays null, so even their first call falls through to the stored
            // LocalPath.
            if (application != null)
            {
                defaultPath = application.Options[Microsoft.Office.Interop.Word.WdDefaultFilePath.wdDocumentsPath];
            }
            else if (application2 != null)
            {
                defaultPath = application2.DefaultFilePath;
            }
            // On the first call the host default becomes archivalPath. Example: if Word's
            // documents path is D, the first call gives archivalPath = D, the working directory
            // moves to D, and D is written to LocalPath at the end. A second call skips this block
            // and uses LocalPath instead.
            if (!this.m_boolDefaultDirectoryUsed)
            {
                this.m_boolDefaultDirectoryUsed = true;
                archivalPath = defaultPath;
            }
            // Reached on every later call, and on a first call whose default path is empty. The
            // stored LocalPath then replaces defaultPath too, so the working directory follows the
            // remembered folder.
            if (string.IsNullOrEmpty(archivalPath))
            {
                archivalPath = persistantOptions.LocalPath;
                if (archivalPath != defaultPath)
                {
                    defaultPath = archivalPath;
                }
            }
            // The working directory is process-wide. It is changed only to a folder that exists;
            // an empty or missing folder leaves it unchanged.
            if (!string.IsNullOrEmpty(defaultPath) && System.IO.Directory.Exists(defaultPath))
            {
                System.IO.Directory.SetCurrentDirectory(defaultPath);
            }
            bool flag = false;
            // For Word, PowerPoint and Visio, success is judged by the open-document count growing
            // across the command. For example, 2 documents before and 3 after sets flag.
            int count = 0;
            if (application != null)
            {
                count = application.Documents.Count;
                try
                {
                    // ExecuteMso runs the host's built-in FileOpen control by its id.
                    application.CommandBars.ExecuteMso("FileOpen");
                    if (application.Documents.Count > count)
                    {
                        flag = true;
                    }
                }
                catch (Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
                }
            }
            else if (application2 != null)
            {
                try
                {
                    application2.CommandBars.ExecuteMso("FileOpen");
                    // Excel gets no count comparison. Instead it takes the workbook now in front,
                    // preferring a Protected View window over the active workbook. A non-empty
                    // folder of that workbook replaces archivalPath, so the next call starts
                    // there.
                    Microsoft.Office.Interop.Excel.Workbook item = null;
                    if (application2.ActiveProtectedViewWindow != null)
                    {
                        item = application2.ActiveProtectedViewWindow.Workbook;
                    }
                    else if (application2.ActiveWorkbook != null)
                    {
                        item = application2.ActiveWorkbook;
                    }
                    if (item != null)
                    {
                        flag = true;
                        // A workbook that has never been saved has an empty Path, which leaves
                        // archivalPath as it was.
                        string path = item.Path;
                        if (!string.IsNullOrEmpty(path))
                        {
                            archivalPath = path;
                        }
                    }
                }
                catch (Exception exception2)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception2, string.Empty);
                }
            }
            else if (application3 != null)
            {
                count = application3.Presentations.Count;
                try
                {
                    application3.CommandBars.ExecuteMso("FileOpen");
                    if (application3.Presentations.Count > count)
                    {
                        flag = true;
                    }
                }
                catch (Exception exception3)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception3, string.Empty);
                }
            }
            else if (application4 != null)
            {
                count = application4.Documents.Count;
                try
                {
                    // Visio is driven through DoCmd instead of ExecuteMso; success is again judged
                    // by the Documents count.
                    application4.DoCmd(0x3ea);
                    if (application4.Documents.Count > count)
                    {
                        flag = true;
                    }
                }
                catch (Exception exception4)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception4, string.Empty);
                }
            }
            // An empty archivalPath leaves the stored LocalPath untouched. This happens when there
            // was no default path, nothing was stored, and no Excel workbook folder was found.
            if (!string.IsNullOrEmpty(archivalPath))
            {
                persistantOptions.LocalPath = archivalPath;
            }
            return true;
        }

        public Com.weldaVo.WorkSiteAddinInterfaces.WSOptions WSOptions
        {
            get
            {
                return this._wsOptions;
            }
            set
            {
                this._wsOptions = value;
            }
        }

        /// <summary>
        /// Until this is set the field holds its default enum value, so it should be set before
        /// Visible is read for the Standalone check to apply.
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set
            {
                this._applicationMode = value;
            }
        }

        public string HelpFile { get { return this.m_helpFile; } set { this.m_helpFile = value; } }
        public string HelpID { get { return this.m_helpID; } set { this.m_helpID = value; } }

        public string Label { get { return this.m_sLabel; } }
        public string Description { get { return this.m_sDescription; } }
        public string Screentip { get { return this.m_sScreentip; } }
        public string Supertip { get { return this.m_sSupertip; } }
    }
}
