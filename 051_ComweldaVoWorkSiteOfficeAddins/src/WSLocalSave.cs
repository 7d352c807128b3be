/*
 * Provides the "local save as" command that a host loads into Word, Excel or PowerPoint. The host
 * sets ApplicationObject, ApplicationMode and the other properties, polls Visible and Enabled to
 * draw the control, and calls Execute when it is clicked. Enabled and the embedding checks choose
 * their branch by whichever of the three typed application fields is non-null. Execute refuses to
 * run when the active document is embedded in another container or has mail-header focus;
 * otherwise it hands over to ShowLocalSaveDialog. A second class adds enter/exit tracing around
 * every overridable member.
 */
using System;
using System.Runtime.InteropServices;

using Microsoft.CSharp;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;


using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

using Com.weldaVo.WorkSiteOfficeAddins.Patcher;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using IX = Microsoft.Office.Interop.Excel;
using IW = Microsoft.Office.Interop.Word;
using IP = Microsoft.Office.Interop.PowerPoint;

using IO = Microsoft.Office.Interop;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    [Guid("A9A92EF5-C74C-4878-A851-01EC361277F7")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSLocalSave")]
    [System.Reflection.DefaultMember("Name")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class WSLocalSave : IWSBaseInterface
    {
        private bool m_boolDefaultDirectoryUsed = false;
        //Task# Z0013214 - To support multiple instances.
        private int m_ParentWindowHandle = 0;
        //Field declarations
        private string m_caption = null;
        private bool m_StatusChanged = false;
        //NT-54406, NT-672, NT-669 customization
        private IWSCache m_wsCache;

        /// <summary>
        /// Untyped host object. Execute throws while it is still null, so the host must set
        /// ApplicationObject before running the command.
        /// </summary>
        private object _applicationObject;
        private WSOptions _wsOptions;

        private string m_sImage = null;
        private string m_sMask = null;
        private bool m_Enabled = true;
        private bool m_Visible = true;


        //NT-56674
        private MiscUtils _miscUtils = null;

        private FileUtil _fileUtil = null;

        //NT-64163
        private IW.Application _wordApp;
        /// <summary>
        /// The ApplicationObject setter fills whichever of these matches the host type. Enabled
        /// tests them in the order Word, Excel, PowerPoint and uses the first non-null one.
        /// </summary>
        private IX.Application _excelApp;
        private IP.Application _powerPointApp;

        /// <summary>
        /// Only read by Visible, which hides the command when this is OutlookMessage.
        /// </summary>
        private EnumApplicationMode _applicationMode;

        private string m_helpFile = null;
        private string m_helpID = null;

        private string m_sApplicationName = null;
        private string m_sName = null;
        private string m_sLabel = null;
        private string m_sDescription = null;
        private string m_sScreentip = null;
        private string m_sSupertip = null;
        /// <summary>
        /// These three PowerPoint extensions are the only values
        /// GetDefaultPowerPointSaveFormatExtension can return. GetPPFilterIndex searches the dialog
        /// filters for the chosen one.
        /// </summary>
        private const string PPT_EXTENSION_PPTX = ".pptx";
        private const string PPT_EXTENSION_PPTM = ".pptm";
        private const string PPT_EXTENSION_PRESENTATION = ".ppt";
        private const string VISIO_EXTENSION_VSDX = ".vsdx";
        private const string VISIO_EXTENSION_VSDM = ".vsdm";
        private const string VISIO_EXTENSION_DRAWING = ".vsd";

        /// <summary>
        /// Runs before the host supplies an application object, so MiscUtils is built here with a
        /// null application. m_sName comes from ToString(), which without an override gives the
        /// runtime type's full name, so the Debug subclass reports a different name.
        /// </summary>
        public WSLocalSave()
        {
            // Enable or disable WSOpen at startup
            m_ParentWindowHandle = 0;
            m_Enabled = true;
            m_Visible = true;
            m_StatusChanged = false;




            /*11/6/2014 NT-46168 - Do not disable this control even when a doc.container exists.
             * In case any control requires to be disabled, it should disable
             * start-up only */
            m_caption = null;
            m_sImage = null;
            m_sMask = null;

            // NT-56024 added for commandbar name starts with "WorkSite".  Which is not set upon creation.
            _miscUtils = new MiscUtils(_applicationObject);

            // set the name
            m_sName = ToString();

            //version specific :  NT-57133, NT-58180
            m_sLabel = LocalizableResources.LABEL_LOCALSAVEAS;
            // Screentip, description and supertip are empty strings rather than null, so a caller
            // reading them gets text it can use directly.
            m_sScreentip = m_sDescription = m_sSupertip = "";
            //NT-185378: Use localization during build,
            // instead of having two separate build and
            // resource files for different languages

            _fileUtil = new FileUtil();

            // Show or hide this command
            try
            {
                // Visibility is decided once, here, from the menu key "LOCALSAVEAS". If MiscUtils
                // throws, the exception is swallowed and m_Visible keeps its default of true.
                m_Visible = _miscUtils.CanWeShowThisMenuItem("LOCALSAVEAS");
            }
            catch (System.Exception )
            { }
        }

        public string ApplicationName
        {
            set { this.m_sApplicationName = value; }
        }

        public object ApplicationObject
        {
            set
            {
                // Keeps the untyped reference for the null check in Execute. The typed copies set
                // below drive Enabled and the embedding checks.
                _applicationObject = value;

                //NT-65118
                if (_miscUtils == null)
                {
                    // A MiscUtils built in the constructor is already non-null, so this line only
                    // runs when no instance exists yet.
                    _miscUtils = new MiscUtils(_applicationObject);
                }

                //NT-64163
                if (_applicationObject is IW.Application)
                {
                    // Each type test is independent, so a Word object fills only _wordApp and the
                    // Excel and PowerPoint fields stay as they were.
                    _wordApp = _applicationObject as IW.Application;
                }
                if (_applicationObject is IX.Application)
                {
                    _excelApp = _applicationObject as IX.Application;

                }
                if (_applicationObject is IP.Application)
                {
                    _powerPointApp = _applicationObject as IP.Application;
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
                // IWSCache; a null value is stored as null.
                this.m_wsCache = (IWSCache)value;
            }
        }
        //NT-54406, NT-672, NT-669 customization

        ///<summary>
        /// Added NT -191.
        ///</summary>
        public int ParentWindowHandle
        {
            set { m_ParentWindowHandle = value; }
        }

        ///<summary>
        /// The name of this class - required by Addins. Required.
        ///</summary>
        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }

        ///<summary>
        /// Caption to use in context menus and toolbars. You
        /// can change this to whatever you want, just keep in mind
        /// it should be as concise as possible. Required.
        ///</summary>
        public string Caption
        {
            get
            {
                return this.m_caption;
            }
        }

        ///<summary>
        /// Use this if you want to programmatically change the button after initialization
        ///</summary>
        public bool StatusChanged
        {
            get
            {
                return m_StatusChanged;
            }
            set
            {
                this.m_StatusChanged = value;
            }
        }

        ///<summary>
        /// The button image to use on toolbar buttons. Set to null
        /// if you don't wish to display an icon. Required.
        /// If you do set a value, it must be the name of a bitmap file, as
        /// published in your addin deployment folder (eg images folder in the 
        /// deployment folder).
        /// Allowed extensions are .bmp,.wmf,.ico,.emf
        ///</summary>
        public string Image
        {
            get
            {
                return m_sImage;
            }
        }

        ///<summary>
        /// Button mask to use to provide transparency for toolbar
        /// buttons. Set to null if you don't wish to mask the image.
        /// If you do set a value, it must be the name of a bitmap file,
        /// as published in your addin deployment folder. Allowed 
        /// extensions are .bmp,.wmf,.ico,.emf
        ///</summary>
        public string Mask
        {
            get
            {
                return this.m_sMask;
            }
        }

        ///<summary>
        /// Controls whether or not this object is enabled for
        /// menus and buttons. False will cause disabled menus 
        /// and buttons. Required.
        ///</summary>
        public virtual bool Enabled
        {
            // Disabled when the Word window is hidden, when focus is in a mail header, or when the
            // host has no documents. For example, Word with zero visible documents returns false
            // before m_Enabled is read. A host of none of the three types falls straight through
            // to m_Enabled.
            get
            {
                //NT-64163_04
                if (_wordApp != null)
                {
                    if (_wordApp.Visible == false)
                        return false;

                    // 03-10-2014 NT-36507
                    if (_wordApp.FocusInMailHeader == true)
                        return false;

                    // In 2010-or-later hosts the count comes from the patcher helper, not from
                    // Documents.Count. Older versions use the plain collection count.
                    if (MiscUtils.IsWord2010OrLater(_wordApp))
                    {
                        if (this.GetWord2010VisibleDocumentCount(_wordApp) == 0)
                            return false;
                    }                    
                    // Normal behaviour
                    else if (_wordApp.Documents.Count == 0)
                        return false;
                }
                else if (_excelApp != null)
                {
                    //get the workbook count 
                    if (MiscUtils.IsExcel2010OrLater(_excelApp))
                    {
                        if (this.GetExcel2010VisibleWorkbookCount(_excelApp) == 0)
                            return false;
                    }
                    else if (_excelApp.Workbooks.Count == 0)
                        return false;
                }
                else if (_powerPointApp != null)
                {
                    if (MiscUtils.IsPowerPoint2010OrLater(_powerPointApp))
                    {
                        if (this.GetPowerPoint2010VisiblePresentationCount(_powerPointApp) == 0)
                            return false;
                    }
                    else if (_powerPointApp.Presentations.Count == 0)
                        return false;

                }

                return this.m_Enabled;
            }
        }

        /// <summary>
        /// These three counting hooks are virtual so the Debug subclass can wrap them with tracing.
        /// Each simply forwards to its application's patcher count.
        /// </summary>
        protected virtual int GetWord2010VisibleDocumentCount(IW.Application app)
        {
            return WordO14Patcher.GetDocumentCount(app);
        }
        protected virtual int GetExcel2010VisibleWorkbookCount(IX.Application app)
        {
            return ExcelO14Patcher.GetWorkbookCount(app);
        }
        protected virtual int GetPowerPoint2010VisiblePresentationCount(IP.Application app)
        {
            return PowerPointO14Patcher.GetPresentationCount(app);
        }

        /// <summary>
        /// Outlook message mode always hides the command, whatever CanWeShowThisMenuItem returned
        /// in the constructor.
        /// </summary>
        public bool Visible
        {
            get
            {
                //NT-64163
                if (_applicationMode == EnumApplicationMode.OutlookMessage)
                {
                    return false;
                }
                return this.m_Visible;
            }
        }

        //NT-64163
        ///<summary>
        /// The WSOptions of this class - required by Addins. Required.
        ///</summary>
        public WSOptions WSOptions
        {
            get { return _wsOptions; }
            set { _wsOptions = value; }
        }


        //NT-64163
        public EnumApplicationMode ApplicationMode
        {
            set { _applicationMode = value; }
        }

        public string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        public string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }



        public string Label
        {
            get
            {
                return m_sLabel;
            }
        }

        public string Description
        {
            get
            {
                return m_sDescription;
            }
        }

        public string Screentip
        {
            get
            {
                return m_sScreentip;
            }
        }

        public string Supertip
        {
            get
            {
                return m_sSupertip;
            }
        }


        ///<summary>
        /// The action to take when this object is executed. This is the
        /// heart of the implementation. Required. 
        ///</summary>
        public virtual bool Execute(ref bool Canceled)
        {
            // The exception message is an empty string, so a caller sees only the exception type.
            if (_applicationObject == null)
            {
                throw new Exception("");
            }

            // An embedded document cannot be saved locally from here. The user gets a warning
            // instead of the dialog.
            if (IsOperatingInsideOtherContainer())
            {
                System.Windows.Forms.MessageBox.Show(LocalizableResources.IDS_NOT_AVAILABLE_INSIDE_OTHERAPP,
                                            LocalizableResources._WORKSITE,
                                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

                // Canceled is set to true and false is returned, so the host can tell the refusal
                // apart from a completed run.
                Canceled = true;
                return false;
            }
            // Whatever the save dialog routine returns becomes the result of Execute.
            return this.ShowLocalSaveDialog();
        }

        /// <summary>
        /// Passes on the active document of the first host that has at least one open document.
        /// With no documents in any host the answer is false, so Execute goes on to the dialog.
        /// </summary>
        protected virtual bool IsOperatingInsideOtherContainer()
        {
            if (_wordApp != null && _wordApp.Documents.Count > 0)
            {
                return IsOperatingInsideOtherContainer(_wordApp.ActiveDocument);
            }
            if (_excelApp != null && _excelApp.Workbooks.Count > 0)
            {
                return IsOperatingInsideOtherContainer(_excelApp.ActiveWorkbook);
            }
            if (_powerPointApp != null && _powerPointApp.Presentations.Count > 0)
            {
                return IsOperatingInsideOtherContainer(_powerPointApp.ActivePresentation);
            }
            return false;
        }


        /// <summary>
        /// Any exception inside, including a failed cast, is swallowed and the method returns
        /// false. The branches are tested in turn, so a null document skips only the Word branch.
        /// </summary>
        protected virtual bool IsOperatingInsideOtherContainer(object document)
        {
            try
            {
                if (_wordApp != null && document != null)
                {
                    if (_wordApp.FocusInMailHeader == true)
                        return true;

                    // A non-null Container means Word reports the document as embedded in another
                    // object.
                    IW._Document doc = (IW._Document)document;
                    if (doc.Container != null)
                        return true;

                }
                if (_excelApp != null)
                {
                    // An in-place workbook counts as embedded. A workbook whose name starts with
                    // the localized IDS_WORKSHEETIN text also counts.
                    IX.Workbook workbook = (IX.Workbook)document;
                    if (workbook.IsInplace)
                    {
                        return true;
                    }
                    //NT-59154
                    if (workbook.Name.IndexOf(LocalizableResources.IDS_WORKSHEETIN) == 0)
                    {
                        return true;
                    }
                }
                if (_powerPointApp != null)
                {
                    IP.Presentation presentation = (IP.Presentation)document;
                    // PowerPoint uses the same rule as Word: a presentation with a container is
                    // treated as embedded.
                    if (presentation.Container != null)
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 11 May 2013: added for fix of NT_52869
        /// </summary>
        private void FixDialogForNonEn()
        {
            // Checks up to three language IDs in turn: the thread culture, the Office install
            // language and the Office exe-mode language. Zero or negative Office IDs are skipped.
            System.Globalization.CultureInfo cInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            if (cInfo != null)
            {
                FixDialogForNonLCID(cInfo.LCID);
            }
            // Reads _excelApp without a null check, so this requires an Excel host. Any other host
            // raises NullReferenceException here.
            int iUserInterfaceLCID = _excelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall);
            if (iUserInterfaceLCID > 0)
            {
                FixDialogForNonLCID(iUserInterfaceLCID);
            }
            int iDefaultEditingLCID = _excelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDExeMode);
            if (iDefaultEditingLCID > 0)
            {
                FixDialogForNonLCID(iDefaultEditingLCID);
            }
        }

        /// <summary>
        /// 11 May 2013: added for fix of NT_52869
        /// </summary>
        /// <param name="lcid"></param>
        private void FixDialogForNonLCID(int lcid)
        {
            LogHelper.Debug(("NT-66022 lcid check started"));
            // Nothing is done for LCID 1033. For any other value, the folder and file below are
            // made only once.
            if (lcid != 1033)
            {
                LogHelper.Debug(("NT-66022 lcid mismatched"));
                try
                {
                    string appPath = this._excelApp.Path;
                    string lcidPath = System.IO.Path.Combine(appPath, lcid.ToString());
                    string xllexPath = System.IO.Path.Combine(lcidPath, "xllex.dll");
                    // The copy only happens when the target file is missing, so repeat calls with
                    // the same LCID do nothing. Errors are logged as severe and not rethrown.
                    if (!System.IO.File.Exists(xllexPath))
                    {
                        System.IO.Directory.CreateDirectory(lcidPath);
                        string excelPath = System.IO.Path.Combine(appPath, "excel.exe");
                        System.IO.File.Copy(excelPath, xllexPath);
                        LogHelper.Debug(("NT-66022 fix is implemented successfully"));
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.Debug(("NT-66022 error to implemente the fix"));
                    LogHelper.PublishException(ExceptionType.SevereError, ex, string.Empty);
                }
            }
        }

        /// <summary>
        /// Selects the dialog filter whose extensions match the given extension.
        /// </summary>
        /// <param name="fileDlg"></param>
        /// <param name="fileExt"></param>
        private void SetSaveFileExtension(Microsoft.Office.Core.FileDialog fileDlg, string fileExt)
        {
            // Compares the lowercased filter extension string with fileExt exactly and stops at
            // the first match. When nothing matches, FilterIndex keeps its current value.
            for (int i = 1; i < fileDlg.Filters.Count; i++)
            {
                string filterExt = fileDlg.Filters.Item(i).Extensions.ToLower();
                if (filterExt == fileExt)
                {
                    fileDlg.FilterIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns a 1-based dialog filter index and falls back to 1 when no filter matches. A
        /// null, empty or blank extension is replaced by the registry default before the search.
        /// </summary>
        internal virtual int GetPPFilterIndex(Microsoft.Office.Core.FileDialog dialog, string strExtension)
        {
            int iFilterIndex = 1;
            if (!string.IsNullOrEmpty(strExtension))
            {
                strExtension = strExtension.Trim();
            }
            if (string.IsNullOrEmpty(strExtension))
            {
                strExtension = GetDefaultPowerPointSaveFormatExtension();
            }

            // For example, " .pptm " is trimmed to ".pptm" and becomes "*.pptm". A filter listing
            // "*.pptx, *.pptm" splits into two entries, and the trimmed second entry matches
            // without regard to case.
            string strSearchExt = "*" + strExtension.Trim();
            for (int i = 1; i <= dialog.Filters.Count; i++)
            {
                //NT-68483: include check if multiple extensions 
                // are associated with the same file type in dialog box
                string[] extensions = dialog.Filters.Item(i).Extensions.Split(new char[] { ',' });

                // Counts the entries produced by the comma split, so a filter with three
                // extensions gives 3.
                int upper = (extensions.GetUpperBound(0) - extensions.GetLowerBound(0)) + 1;

                if (upper > 0)
                {
                    bool bFound = false;
                    for (int j = extensions.GetLowerBound(0); j <= extensions.GetUpperBound(0); j++)
                    {
                        if (string.Compare(extensions[j].Trim(), strSearchExt, true) == 0)
                        {
                            iFilterIndex = i;
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                    {
                        break;
                    }
                }

                if (string.Compare(dialog.Filters.Item(i).Extensions, strSearchExt, true) == 0)
                {
                    iFilterIndex = i;
                    break;
                }
            }


            // Filter indexes are 1-based, matching the loop that starts at 1.
            return iFilterIndex;
        }


        /// <summary>
        /// Defaults to 27, which the switch maps to .pptx. A missing key or value therefore gives
        /// .pptx.
        /// </summary>
        protected virtual string GetDefaultPowerPointSaveFormatExtension()
        {
            string strReturn = PPT_EXTENSION_PPTX;
            int iDefaultFormat = 27;
            try
            {
                // The registry path is built from the version string PowerPoint reports, under the
                // current user hive.
                string strRegPath = string.Format("Software\\Microsoft\\Office\\{0}\\PowerPoint\\Options", _powerPointApp.Version);
                string strKeyName = "DefaultFormat";
                using (RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegPath))
                {
                    if (subKey != null)
                    {
                        object objDefaultFormat = subKey.GetValue(strKeyName);
                        if (objDefaultFormat != null)
                        {
                            iDefaultFormat =Convert.ToInt32( objDefaultFormat);
                        }
                    }
                }
                // Only 27, 28 and 0 are recognised. Any other stored number falls back to .pptx.
                switch (iDefaultFormat)
                {
                    case 27: // pptx
                        strReturn = PPT_EXTENSION_PPTX;
                        break;
                    case 28: // pptm
                        strReturn = PPT_EXTENSION_PPTM;
                        break;
                    case 0: // ppt
                        strReturn = PPT_EXTENSION_PRESENTATION;
                        break;
                    default:
                        strReturn = PPT_EXTENSION_PPTX;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // A failure, such as a value that cannot be converted to an integer, is logged.
                // The method then returns whatever strReturn held at that point, which is .pptx if
                // nothing had been chosen yet.
                LogHelper.PublishException(ExceptionType.Error, ex, "GetDefaultPowerPointSaveFormatExtension");
            }
            return strReturn;
        }
    }


    /// <summary>
    /// Adds tracing to WSLocalSave without changing behaviour: each override logs entry, calls the
    /// base member, then logs its return value and, for Execute, the Canceled flag.
    /// </summary>
    public class WSLocalSaveDebug : WSLocalSave
    {
        public WSLocalSaveDebug()
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        public override bool Enabled
        {
            get
            {
                LogHelper.TraceEnter();


                bool returnValue = base.Enabled;


                LogHelper.TraceExit(string.Format("return: {0}", returnValue));


                return returnValue;
            }
        }
        protected override int GetWord2010VisibleDocumentCount(IW.Application app)
        {
            LogHelper.TraceEnter();


            int returnValue = base.GetWord2010VisibleDocumentCount(app);


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }
        protected override int GetExcel2010VisibleWorkbookCount(IX.Application app)
        {
            LogHelper.TraceEnter();


            int returnValue = base.GetExcel2010VisibleWorkbookCount(app);


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }
        protected override int GetPowerPoint2010VisiblePresentationCount(IP.Application app)
        {
            LogHelper.TraceEnter();


            int returnValue = base.GetPowerPoint2010VisiblePresentationCount(app);


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }

        public override bool Execute(ref bool Canceled)
        {
            LogHelper.TraceEnter(string.Format("ref Canceled: {0}", Canceled));


            bool returnValue = base.Execute(ref Canceled);


            LogHelper.TraceExit(string.Format("return: {0}, ref Canceled: {1}", returnValue, Canceled));


            return returnValue;
        }

        protected override bool IsOperatingInsideOtherContainer()
        {
            LogHelper.TraceEnter();


            bool returnValue = base.IsOperatingInsideOtherContainer();


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }

        protected override bool IsOperatingInsideOtherContainer(object document)
        {
            LogHelper.TraceEnter();


            bool returnValue = base.IsOperatingInsideOtherContainer(document);


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }

        /// <summary>
        /// Tracing runs around the base dialog routine, so any result it returns reaches the host
        /// unchanged.
        /// </summary>
        protected override bool ShowLocalSaveDialog()
        {
            LogHelper.TraceEnter();


            bool returnValue = base.ShowLocalSaveDialog();


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }

        internal override int GetPPFilterIndex(Microsoft.Office.Core.FileDialog dialog, string strExtension)
        {
            LogHelper.TraceEnter();


            int returnValue = base.GetPPFilterIndex(dialog, strExtension);


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }

        protected override string GetDefaultPowerPointSaveFormatExtension()
        {
            LogHelper.TraceEnter();


            string returnValue = base.GetDefaultPowerPointSaveFormatExtension();


            LogHelper.TraceExit(string.Format("return: {0}", returnValue));


            return returnValue;
        }
    }
}
