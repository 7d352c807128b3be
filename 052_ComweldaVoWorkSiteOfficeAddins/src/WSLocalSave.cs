/*
 * Implements a local Save As command for Word, Excel, PowerPoint and Visio. Setting
 * ApplicationObject stores the host untyped and in the matching typed field. Enabled, Execute and
 * the helpers branch on those typed fields, testing Word first, then Excel, PowerPoint and Visio.
 * Enabled requires open documents; for 2010-or-later Word, Excel and PowerPoint it uses counts
 * from the patcher classes. Execute refuses with a message when the active document is embedded in
 * another container, and otherwise calls ShowLocalSaveDialog. The remaining members prepare the
 * Save As dialog: choosing a filter by extension, reading PowerPoint's default save format from
 * the registry, and creating per-language files under Excel's folder.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
    using Microsoft.Office.Core;
    using Microsoft.Win32;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    [ComVisible(true), DefaultMember("Name"), ClassInterface(ClassInterfaceType.None), Guid("A9A92EF5-C74C-4878-A851-01EC361277F7"), ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSLocalSave")]
    public partial class WSLocalSave : IWSBaseInterface
    {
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
        private FileUtil _fileUtil;
        /// <summary>
        /// Typed views of _applicationObject, filled by the ApplicationObject setter. A null field
        /// means the host is not of that type.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application _wordApp;
        private Microsoft.Office.Interop.Excel.Application _excelApp;
        private Microsoft.Office.Interop.PowerPoint.Application _powerPointApp;
        private Microsoft.Office.Interop.Visio.Application _visioApp;
        private Com.weldaVo.WorkSiteAddinInterfaces.WSOptions _wsOptions;
        private EnumApplicationMode _applicationMode;

        private string m_helpFile;
        private string m_helpID;

        private string m_sApplicationName;

        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;

        /// <summary>
        /// Returned by GetDefaultPowerPointSaveFormatExtension. They carry the leading dot, which
        /// GetPPFilterIndex prefixes with an asterisk.
        /// </summary>
        private const string PPT_EXTENSION_PPTX = ".pptx";
        private const string PPT_EXTENSION_PPTM = ".pptm";
        private const string PPT_EXTENSION_PRESENTATION = ".ppt";

        private const string VISIO_EXTENSION_VSDX = ".vsdx";
        private const string VISIO_EXTENSION_VSDM = ".vsdm";
        private const string VISIO_EXTENSION_DRAWING = ".vsd";

        public WSLocalSave()
        {
            this.m_ParentWindowHandle = 0;
            this.m_Enabled = true;
            this.m_Visible = true;
            this.m_StatusChanged = false;
            this.m_caption = null;
            this.m_sImage = null;
            this.m_sMask = null;
            this._miscUtils = new MiscUtils(this._applicationObject);
            // Yields the runtime type's full name, so subclasses report their own name.
            this.m_sName = base.ToString();
            this.m_sLabel = Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.LABEL_LOCALSAVEAS;
            this.m_sDescription = string.Empty;
            this.m_sScreentip = string.Empty;
            this.m_sSupertip = string.Empty;
            this._fileUtil = new FileUtil();
            // A failing menu check is ignored, and the command stays visible.
            try
            {
                this.m_Visible = this._miscUtils.CanWeShowThisMenuItem("LOCALSAVEAS");
            }
            catch
            {
            }
        }

        public string ApplicationName
        {
            set
            {
                this.m_sApplicationName = value;
            }
        }

        /// <summary>
        /// The value is kept untyped for the null check in Execute and cast here by runtime type.
        /// Later members test the typed fields rather than _applicationObject.
        /// </summary>
        public object ApplicationObject
        {
            set
            {
                this._applicationObject = value;
                if (this._miscUtils == null)
                {
                    this._miscUtils = new MiscUtils(value);
                }
                if (value is Microsoft.Office.Interop.Word.Application)
                {
                    this._wordApp = value as Microsoft.Office.Interop.Word.Application;
                }
                if (value is Microsoft.Office.Interop.Excel.Application)
                {
                    this._excelApp = value as Microsoft.Office.Interop.Excel.Application;
                }
                if (value is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    this._powerPointApp = value as Microsoft.Office.Interop.PowerPoint.Application;
                }
                if (value is Microsoft.Office.Interop.Visio.Application)
                {
                    this._visioApp = value as Microsoft.Office.Interop.Visio.Application;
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

        public string Name
        {
            get
            {
                return this.m_sName;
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
        /// Tests only the first host whose typed field is set, in the order Word, Excel,
        /// PowerPoint, Visio; if none of its checks fail, the result is m_Enabled, set to true in
        /// the constructor. Example: Excel older than 2010 with Workbooks.Count 0 returns false,
        /// while with 2 open workbooks it falls through to m_Enabled.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                if (this._wordApp != null)
                {
                    if (!this._wordApp.Visible)
                    {
                        return false;
                    }
                    // disable during e-mail composition
                    if (this._wordApp.FocusInMailHeader)
                    {
                        return false;
                    }
                    // For 2010 or later the count comes from the overridable helper below rather
                    // than Documents.Count, and zero disables the command.
                    if (MiscUtils.IsWord2010OrLater(this._wordApp))
                    {
                        // NT-63024
                        if (this.GetWord2010VisibleDocumentCount(this._wordApp) == 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // disable if no documents are open
                        if (this._wordApp.Documents.Count == 0)
                        {
                            return false;
                        }
                    }
                }
                else if (this._excelApp != null)
                {
                    // NT-29364 : Local Operations need to be handled
                    if (MiscUtils.IsExcel2010OrLater(this._excelApp))
                    {
                        if (this.GetExcel2010VisibleWorkbookCount(this._excelApp) == 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // NT-20577 : Local SaveAs causes Excel to crash if no workbook is opened
                        if (this._excelApp.Workbooks.Count == 0)
                        {
                            return false;
                        }
                    }
                }
                else if (this._powerPointApp != null)
                {
                    // NT-29364 : Local Operations need to be handled
                    if (MiscUtils.IsPowerPoint2010OrLater(this._powerPointApp))
                    {
                        // NT-63024
                        if (this.GetPowerPoint2010VisiblePresentationCount(this._powerPointApp) == 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (this._powerPointApp.Presentations.Count == 0)
                        {
                            return false;
                        }
                    }
                }
                else if (this._visioApp != null)
                {
                    // NT-29364 : Local Operations need to be handled
                    if (this._visioApp.Documents.Count == 0)
                    {
                        return false;
                    }
                }
                return this.m_Enabled;
            }
        }

        /// <summary>
        /// Virtual wrappers around the patcher counts, so a subclass can supply the number that
        /// Enabled compares with zero.
        /// </summary>
        protected virtual int GetWord2010VisibleDocumentCount(Microsoft.Office.Interop.Word.Application app)
        {
            return WordO14Patcher.GetDocumentCount(app);
        }

        protected virtual int GetExcel2010VisibleWorkbookCount(Microsoft.Office.Interop.Excel.Application app)
        {
            return ExcelO14Patcher.GetWorkbookCount(app);
        }

        protected virtual int GetPowerPoint2010VisiblePresentationCount(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            return PowerPointO14Patcher.GetPresentationCount(app);
        }

        /// <summary>
        /// Standalone mode hides the command; otherwise the constructor's menu check decides.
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

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                this._applicationMode = value;
            }
        }

        public string HelpFile { get { return this.m_helpFile; } set { this.m_helpFile = value; } }
        public string HelpID { get { return this.m_helpID; } set { this.m_helpID = value; } }

        #region Display
        public string Label { get { return this.m_sLabel; } }
        public string Description { get { return this.m_sDescription; } }
        public string Screentip { get { return this.m_sScreentip; } }
        public string Supertip { get { return this.m_sSupertip; } }

        #endregion

        /// <summary>
        /// Throws when no host has been set. For an embedded document it shows a warning box, sets
        /// Canceled to true and returns false. Otherwise it returns whatever ShowLocalSaveDialog
        /// returns.
        /// </summary>
        public virtual bool Execute(ref bool Canceled)
        {
            if (this._applicationObject == null)
            {
                throw new Exception("");
            }
            if (this.IsOperatingInsideOtherContainer())
            {
                MessageBox.Show(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP,
                    Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Canceled = true;
                return false;
            }
            return this.ShowLocalSaveDialog();
        }

        /// <summary>
        /// Takes the active document of the first host, in Word, Excel, PowerPoint, Visio order,
        /// that has at least one open document. With no open documents the command is treated as
        /// not embedded.
        /// </summary>
        protected virtual bool IsOperatingInsideOtherContainer()
        {
            if (this._wordApp != null && this._wordApp.Documents.Count > 0)
            {
                return this.IsOperatingInsideOtherContainer(this._wordApp.ActiveDocument);
            }
            else if (this._excelApp != null && this._excelApp.Workbooks.Count > 0)
            {
                return this.IsOperatingInsideOtherContainer(this._excelApp.ActiveWorkbook);
            }
            else if (this._powerPointApp != null && this._powerPointApp.Presentations.Count > 0)
            {
                return this.IsOperatingInsideOtherContainer(this._powerPointApp.ActivePresentation);
            }
            else if (this._visioApp != null && this._visioApp.Documents.Count > 0)
            {
                return this.IsOperatingInsideOtherContainer(this._visioApp.ActiveDocument);
            }
            return false;
        }

        /// <summary>
        /// Returns true when the document lives inside another application. For Word that means
        /// focus in a mail header or a non-null Container. For Excel it means an in-place workbook,
        /// or one whose name starts with the localized IDS_WORKSHEETIN text (IndexOf equal to 0, so
        /// a later occurrence does not count). For PowerPoint and Visio it means a non-null
        /// Container. Any exception is swallowed and reported as false.
        /// </summary>
        protected virtual bool IsOperatingInsideOtherContainer(object document)
        {
            try
            {
                // NT-63071: Active document can be null on Word 2007, 2010
                if (this._wordApp != null && document != null)
                {
                    if (this._wordApp.FocusInMailHeader)
                    {
                        return true;
                    }
                    object container = ((Microsoft.Office.Interop.Word._Document)document).Container;
                    if (container != null)
                    {
                        return true;
                    }
                }
                	
				// The casts assume the document belongs to the host whose field is set. A
				// mismatched object throws InvalidCastException, and a null workbook throws on
				// IsInplace; the catch below turns both into false.
				if (this._excelApp != null)
				{
                    Microsoft.Office.Interop.Excel.Workbook workbook = (Microsoft.Office.Interop.Excel.Workbook)document;
                    if (workbook.IsInplace)
                    {
                        return true;
                    }
                    else if (workbook.Name.IndexOf(Com.weldaVo.WorkSiteOfficeAddins.Properties.LocalizableResources.IDS_WORKSHEETIN) == 0 /* Worksheet in */)
                    {
                        return true;
                    }
				}
				
				if (this._powerPointApp != null)
				{
                    Microsoft.Office.Interop.PowerPoint.Presentation presentation = (Microsoft.Office.Interop.PowerPoint.Presentation)document;
                    if (presentation.Container != null)
                    {
                        return true;
                    }
				}
				
				if (this._visioApp != null)
				{
					Microsoft.Office.Interop.Visio.Document visioDocument = (Microsoft.Office.Interop.Visio.Document)document;
                    if (visioDocument.Container != null)
                    {
                        return true;
                    }
				}
				
			}
            catch
            {
            }
            return false;
        }
		
        /// <summary>
        /// Applies FixDialogForNonLCID to up to three language ids in turn: the current thread
        /// culture, Office's install language and its executable-mode language. The same id may be
        /// handled more than once, which does nothing extra because the file check skips work
        /// already done. This method requires _excelApp to be set; the LanguageSettings access
        /// throws otherwise.
        /// </summary>
        private void FixDialogForNonEn()
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
            // A null culture is skipped, and each Office language id is used only when it is
            // positive.
            if (cultureInfo != null)
            {
                this.FixDialogForNonLCID(cultureInfo.LCID);
            }

            int installLCID = this._excelApp.LanguageSettings[MsoAppLanguageID.msoLanguageIDInstall];
            if (installLCID > 0)
            {
                this.FixDialogForNonLCID(installLCID);
            }

            int exeLCID = this._excelApp.LanguageSettings[MsoAppLanguageID.msoLanguageIDExeMode];
            if (exeLCID > 0)
            {
                this.FixDialogForNonLCID(exeLCID);
            }
        }
		
        /// <summary>
        /// For any lcid other than 1033, makes sure a file named xllex.dll exists in a subfolder of
        /// Excel's folder named after the lcid. When it is missing, the folder is created and
        /// excel.exe is copied to that name. Example: lcid 1031 with Excel in folder E checks
        /// E\1031\xllex.dll. Failures such as a write-protected install folder are logged as
        /// warnings and not rethrown.
        /// </summary>
        private void FixDialogForNonLCID(int lcid)
        {
            LogHelper.Debug("NT-66022 lcid check started");
			if (lcid != 1033)
			{
				LogHelper.Debug("NT-66022 lcid mismatched");
				try
				{
					string excelDirectory = this._excelApp.Path;
					string lcidDirectory = Path.Combine(excelDirectory, lcid.ToString());
					string lcidSubDllFile = Path.Combine(lcidDirectory, "xllex.dll");
					if (!File.Exists(lcidSubDllFile))
					{
						// CreateDirectory does nothing when the folder already exists. File.Copy
						// throws if the target exists, which the File.Exists check above prevents.
						Directory.CreateDirectory(lcidDirectory);
						string excelExeFile = Path.Combine(excelDirectory, "excel.exe");
						File.Copy(excelExeFile, lcidSubDllFile);
						LogHelper.Debug("NT-66022 fix is implemented successfully");
					}
				}
				catch (Exception ex)
				{
					LogHelper.Debug("NT-66022 error to implemente the fix");
					LogHelper.PublishException(ExceptionType.Warning, ex, string.Empty);
				}
			}
        }

        /// <summary>
        /// Selects the first filter whose Extensions string, lowercased, equals fileExt. Filters
        /// are numbered from 1, and without a match FilterIndex is left unchanged.
        /// </summary>
        private void SetSaveFileExtension(Microsoft.Office.Core.FileDialog fileDlg, string fileExt)
        {
            for (int i = 1; i < fileDlg.Filters.Count; i++)
            {
                // The whole Extensions string is compared, so fileExt must be lowercase and
                // spelled exactly as the filter lists it; a filter naming several extensions
                // matches only the identical combined string.
                string filterExt = fileDlg.Filters.Item(i).Extensions.ToLower();
                if (filterExt == fileExt)
                {
                    fileDlg.FilterIndex = i;
                    break;
                }
            }
        }


		/// <summary>
		/// Returns the 1-based index of the first filter listing strExtension, or 1 when none does.
		/// A blank or null extension is replaced by PowerPoint's default save format. The extension
		/// must carry its leading dot. Example: ".PPTM" becomes "*.PPTM", and a filter "*.pptx,
		/// *.pptm" splits into "*.pptx" and " *.pptm"; the trimmed second item matches
		/// case-insensitively, so that filter's index is returned.
		/// </summary>
		internal virtual int GetPPFilterIndex(Microsoft.Office.Core.FileDialog dialog, String strExtension)
		{
			// Find the index of extension in the SaveAs file type list
			int index = 1; // Default is 1
			if (!String.IsNullOrEmpty(strExtension))
			{
				strExtension = strExtension.Trim();
			}
			if (String.IsNullOrEmpty(strExtension))
			{
				strExtension = GetDefaultPowerPointSaveFormatExtension();
			}
			String normalizedExt = "*" + strExtension.Trim();

			for (int i = 1; i <= dialog.Filters.Count; i++)
			{
				String[] extensions = dialog.Filters.Item(i).Extensions.Split(new char[] { ',' });
				int count = extensions.GetUpperBound(0) - extensions.GetLowerBound(0) + 1;
				if (count > 0)
				{
					bool foundExt = false;
					for (int j = extensions.GetLowerBound(0); j <= extensions.GetUpperBound(0); j++)
					{
						if (String.Compare(extensions[j].Trim(), normalizedExt, true) == 0)
						{
							index = i;
							foundExt = true;
							break;
						}
					}

					if (foundExt)
					{
						// found a matching extension
						break;
					}
				}
				else
				{
					if (String.Compare(dialog.Filters.Item(i).Extensions, normalizedExt, true) == 0)
					{
						index = i;
						break;
					}
				}
			}
			return index;
		}
		
        /// <summary>
        /// Reads the DefaultFormat value under HKCU
        /// Software\Microsoft\Office\&lt;version&gt;\PowerPoint\Options, where the version comes
        /// from the running PowerPoint, such as "11.0". A missing key or value keeps format 27 and
        /// gives .pptx. A value of 28 gives .pptm, 0 gives .ppt, and anything else gives .pptx.
        /// </summary>
        protected virtual string GetDefaultPowerPointSaveFormatExtension()
        {
            // These initial values are what the method returns when the registry read, the
            // conversion or the PowerPoint access fails. Such failures, including an unset
            // _powerPointApp, are logged rather than thrown.
            string strExt = PPT_EXTENSION_PPTX;
            int ppDefaultFormat = 27;
            try
            {
                string version = _powerPointApp.Version;    // "11.0"
                string propPath = String.Format("Software\\Microsoft\\Office\\{0}\\PowerPoint\\Options", version);
                string subKeyName = "DefaultFormat";
                using (RegistryKey localKey = Registry.CurrentUser.OpenSubKey(propPath))
                {
                    if (localKey != null)
                    {
                        object val = localKey.GetValue(subKeyName);
                        if (val != null)
                        {
                            // Convert.ChangeType accepts either a DWORD or a numeric string value,
                            // so "28" becomes 28. A non-numeric string throws FormatException into
                            // the catch below.
                            ppDefaultFormat = (int)Convert.ChangeType(val, typeof(int));
                        }
                    }
                }
                switch (ppDefaultFormat)
                {
                    case 27:    // ppSaveAsOpenXMLPresentation
                        strExt = PPT_EXTENSION_PPTX;
                        break;
                    case 28:    // ppSaveAsOpenXMLPresentationMacroEnabled
                        strExt = PPT_EXTENSION_PPTM;
                        break;
                    case 0:     // ppSaveAsPresentation
                        strExt = PPT_EXTENSION_PRESENTATION;
                        break;
                    default:
                        strExt = PPT_EXTENSION_PPTX;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, MethodBase.GetCurrentMethod().Name);
            }
            return strExt;
        }
    }
}
