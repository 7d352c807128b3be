/*
 * A COM-visible command that imports links into the active Word document, Excel workbook or
 * PowerPoint presentation. The host first pushes state in through write-only properties such as
 * ApplicationObject, ApplicationMode and ActiveFile. It then reads Enabled and Visible to decide
 * whether to offer the command, and finally calls Execute. Execute clears the selected-file list
 * and stops early when the application runs inside another container. Otherwise it raises
 * OnSnapConnect and recomputes the mode, then branches on the application type. A document whose
 * full name FileUtil.IsWorkSiteDocument accepts goes to COLELinkImporter when it has links to
 * import; every other outcome shows a message box.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using System;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Word;
    using System.Windows.Forms;

    /// <summary>
    /// COM registration: Guid and ProgId are how COM clients find and create this class,
    /// ClassInterfaceType.None exposes only the implemented interfaces rather than a generated
    /// class interface, and DefaultMember makes Name the default member for late-bound callers.
    /// </summary>
    [Guid("AB27E59A-41AF-4d03-BFB0-F99B03146239"), DefaultMember("Name"), ComVisible(true), ClassInterface(ClassInterfaceType.None), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSEditImportLinks")]
    public class WSEditImportLinks : IWSFilesHandler, IWSBaseInterface, IWSCommandNotifications
    {
        /// <summary>
        /// Set to true by the constructor and not changed again in this class, so it only matters
        /// as the final answer of Enabled after every other check passes.
        /// </summary>
        private bool m_enabled;
        private WorkSiteAddinInterfaces.WSCache m_oWSCache = null;
        private int m_hParentWnd;
        private object m_applicationObject;
        private string m_caption = string.Empty;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        /// <summary>
        /// Starts as Legacy, which Enabled treats as disabled, so the command stays off until the
        /// host assigns ApplicationMode or Execute recomputes it.
        /// </summary>
        private WorkSiteAddinInterfaces.EnumApplicationMode _appMode;
        /// <summary>
        /// Backs SelectedFiles; Execute clears it when it is not null.
        /// </summary>
        private WSFiles m_aFiles;
        /// <summary>
        /// Assigned through ActiveFile; Enabled returns false while it is null.
        /// </summary>
        private WorkSiteAddinInterfaces.IWSFile _wsFile;
        private MiscUtil _miscUtil;
        private WorkSiteLib.FileUtil _fileUtil;
        private WorkSiteLib.LogEvent _logEvent;
        private EnumAttemptFileOperation m_enumAttFileOps;

        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        
        public WSEditImportLinks()
        {
            // Overrides the string.Empty initializer with null; Caption does not read this field.
            this.m_caption = null;
            this.m_sImage = "";
            this.m_sMask = "";
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this._appMode = WorkSiteAddinInterfaces.EnumApplicationMode.Legacy;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new WorkSiteLib.FileUtil();
            this._logEvent = new WorkSiteLib.LogEvent();
            // Bit mask: starts from All and clears the Copy and OpenInPlace bits, so every other
            // flag in All stays set; the host can replace it through AttemptFileOperation.
            this.m_enumAttFileOps = EnumAttemptFileOperation.All & ~EnumAttemptFileOperation.Copy & ~EnumAttemptFileOperation.OpenInPlace;

            // The class does not override ToString, so this is the full type name, which matches
            // the ProgId; Name returns it.
            this.m_sName = this.ToString();
            // These fields are stored, but Label, Description and Supertip read the resources
            // directly rather than returning them.
            this.m_sLabel = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_IMPORTLINKS;
            this.m_sScreentip = "";
            this.m_sDescription = this.m_sSupertip = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSIMPORTLINKS; 
        }

        /// <summary>
        /// Both accessors are empty, so subscribing stores no handler and this event is never
        /// raised.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add
            {
            }
            remove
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

        /// <summary>
        /// Raised by Execute with null event args; after raising it, Execute recomputes _appMode.
        /// </summary>
        public event EventHandler OnSnapConnect;

        public string Caption
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_IMPORTLINKS;
            }
        }

        /// <summary>
        /// Checks run in order and the first match decides: no active file, then a blocked mode,
        /// then Project or Visio, then no open files, then a nested container, and finally
        /// m_enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (this._wsFile == null)
                {
                    return false;
                }

                // Readonly, HTML, DocOps and Legacy all disable the command, so only the other
                // modes get past this point.
                if (this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Readonly ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.HTML ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.DocOps ||
                    this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.Legacy)
                {
                    return false;
                }

                // Project and Visio return true here, before the open-file and container checks
                // and without consulting m_enabled.
                if (MiscUtil.IsValidApplication(this.m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(this.m_applicationObject, "Visio"))
                {
                    return true;
                }

                // With zero open files there is nothing to import into, so the command is greyed
                // out.
                if (this._miscUtil.GetOpenedFileCount(this.m_applicationObject) == 0)
                {
                    return false; 
                }
                if(MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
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
                this.m_applicationObject = value;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_hParentWnd = value;
            }
        }

        /// <summary>
        /// Hidden only when the control is not a ribbon control and the mode is HTML; in every
        /// other case this returns m_bVisible, which the constructor sets to true.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (!MiscUtil.IsRibbonControl(this.m_applicationObject) && (this._appMode == WorkSiteAddinInterfaces.EnumApplicationMode.HTML))
                {
                    return false;
                }
                return this.m_bVisible;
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
                // Also writes the static MiscUtil.WSOptions, so the options become visible to
                // everything that reads MiscUtil; whichever instance sets them last wins.
                MiscUtil.WSOptions = value;
                this._wsOptions = value;
            }
        }

        public WorkSiteAddinInterfaces.EnumApplicationMode ApplicationMode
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
                return this.m_bStatusChanged;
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
                // A value of any other type throws InvalidCastException; null is accepted.
                this.m_oWSCache = (WorkSiteAddinInterfaces.WSCache)value;
            }
        }

        public string HelpFile
        {
            get
            {
                return m_helpFile;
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
                return m_helpID;
            }
            set
            {
                m_helpID = value;
            }
        }

        public string Label
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_IMPORTLINKS;
            }
        }

        public string Description
        {
            get
            {
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSIMPORTLINKS;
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
                return Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_WSIMPORTLINKS;
            }
        }

        /// <summary>
        /// Returns false only when the application runs inside another container; every other path,
        /// including those that show a message, returns true. Cancel is always set to false.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            Cancel = false;
            if (this.m_aFiles != null)
            {
                this.m_aFiles.Clear();
            }
            if (MiscUtil.IsOperatingInsideOtherContainer(this.m_applicationObject))
            {
                return false;
            }
            this.m_bStatusChanged = false;
            // The null check avoids a NullReferenceException when nothing is subscribed; the mode
            // is recomputed only when a handler ran.
            if (this.OnSnapConnect != null)
            {
                this.OnSnapConnect(this, null);
                this._appMode = this._miscUtil.GetApplicationModeFromAppMode(this._appMode);
            }

            // The branch is chosen by the runtime type of the application object. Any other type
            // matches no branch, so the method returns true without showing anything.
            if (this.m_applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                Microsoft.Office.Interop.Word.Document activeDocument = ((Microsoft.Office.Interop.Word.Application)this.m_applicationObject).ActiveDocument;
                if (activeDocument != null)
                {
                    // The document's full path must satisfy IsWorkSiteDocument; otherwise the user
                    // is told to save the document first.
                    if (this._fileUtil.IsWorkSiteDocument(activeDocument.FullName))
                    {
                        // Import links
                        COLELinkImporter oColeLinkImporter = new COLELinkImporter(this.m_applicationObject);
                        // Existence is checked before importing, so an empty document produces the
                        // no-links message rather than an import call.
                        if (oColeLinkImporter.WordLinksToImportExist(activeDocument) == true)
                        {
                            oColeLinkImporter.ImportLinksWordContainer(activeDocument);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOLINKSTOIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                        
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MUSTSAVEDOCUMENTIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOACTIVEDOCUMENTTOIMPORTLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            else if (this.m_applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                Microsoft.Office.Interop.Excel.Workbook activeWorkbook = ((Microsoft.Office.Interop.Excel.Application)this.m_applicationObject).ActiveWorkbook;
                if (activeWorkbook != null)
                {
                    // Same flow as the Word branch, using the workbook's full name and the
                    // Excel-specific importer methods.
                    if (this._fileUtil.IsWorkSiteDocument(activeWorkbook.FullName))
                    {
                        // Import links
                        COLELinkImporter oColeLinkImporter = new COLELinkImporter(this.m_applicationObject);
                        if (oColeLinkImporter.ExcelLinksToImportExist(activeWorkbook) == true)
                        {
                            oColeLinkImporter.ImportLinksExcelContainer(activeWorkbook);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOLINKSTOIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MUSTSAVEDOCUMENTIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOACTIVEDOCUMENTTOIMPORTLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }
            else if (this.m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                Microsoft.Office.Interop.PowerPoint.Presentation activePresentation = ((Microsoft.Office.Interop.PowerPoint.Application)this.m_applicationObject).ActivePresentation;
                if (activePresentation != null)
                {
                    // Same flow as the Word branch, using the presentation's full name and the
                    // PowerPoint-specific importer methods.
                    if (this._fileUtil.IsWorkSiteDocument(activePresentation.FullName))
                    {
                        // Import links
                        COLELinkImporter oColeLinkImporter = new COLELinkImporter(this.m_applicationObject);
                        if (oColeLinkImporter.PowerPointLinksToImportExist(activePresentation) == true)
                        {
                            oColeLinkImporter.ImportLinksPowerPointContainer(activePresentation);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOLINKSTOIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_MUSTSAVEDOCUMENTIMPORT, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.IDS_NOACTIVEDOCUMENTTOIMPORTLINKS, Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources._WORKSITE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                }
            }

            // Reached after any branch, or when no branch matched.
            return true;
        }

        public IWSFiles SelectedFiles
        {
            get
            {
                // Returns whatever m_aFiles holds, which may be null.
                return m_aFiles;
            }
        }
        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return m_enumAttFileOps;
            }
            set
            {
                m_enumAttFileOps = value;
            }
        }
        public WorkSiteAddinInterfaces.IWSFile ActiveFile
        {
            set
            {
                this._wsFile = value;
            }
        }

        private void RemoveContextItem(string sName)
        {
        }

    }
}
