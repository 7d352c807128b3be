using System;
using System.Runtime.InteropServices;

using Microsoft.CSharp;
using Microsoft.Office.Interop.Excel;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

using Com.weldaVo.WorkSiteOfficeAddins.Properties;

using IX = Microsoft.Office.Interop.Excel;
using IW = Microsoft.Office.Interop.Word;
using IP = Microsoft.Office.Interop.PowerPoint;

using IO = Microsoft.Office.Interop;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    [Guid("FC07E01E-F41F-4e45-AD9D-55AB41D38DE0")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSLocalOpen")]
    [System.Reflection.DefaultMember("Name")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WSLocalOpen : IWSBaseInterface
    {
        /// <summary>
        /// Set on the first Execute so that only the first run starts from the application's
        /// default documents folder; later runs start from the remembered local path.
        /// </summary>
        private bool m_boolDefaultDirectoryUsed = false;
        //Task# Z0013214 - To support multiple instances.
        private int m_ParentWindowHandle = 0;
        //Field declarations
        private string m_caption = null;
        private bool m_StatusChanged = false;
        //NT-54406, NT-672, NT-669 customization
        private IWSCache m_wsCache;

        private object _applicationObject;

        private string m_sImage = null;
        private string m_sMask = null;
        private bool m_Enabled = true;
        private bool m_Visible = true;

        // NT-65118
        private MiscUtils _miscUtils = null;
        private LogEvent _logEvent;

        //NT-64163
        private EnumApplicationMode _applicationMode;
        private WSOptions _wsOptions;
        private string m_helpFile = null;
        private string m_helpID = null;

        private string m_sApplicationName = null;
        private string m_sName = null;
        private string m_sLabel = null;
        private string m_sDescription = null;
        private string m_sScreentip = null;
        private string m_sSupertip = null;


        ///<summary>
        /// Construcuts the WSOpen command.
        ///</summary>
        public WSLocalOpen()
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
            _logEvent = new LogEvent();

            // set the name
            m_sName = ToString();

            //version specific :  NT-57133, NT-58180
            m_sLabel = LocalizableResources.LABEL_LOCALOPEN;
            m_sScreentip = m_sDescription = m_sSupertip = "";
            //NT-185378: Use localization during build,
            // instead of having two separate build and
            // resource files for different languages

            m_boolDefaultDirectoryUsed = false;

            // Show or hide this command
            try
            {
                // If the visibility check throws, m_Visible keeps its earlier value of true, so
                // the command stays shown.
                m_Visible = _miscUtils.CanWeShowThisMenuItem("LOCALOPEN");
            }
            catch (System.Exception )
            {
                
            }            
            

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
                _applicationObject = value;

                //NT-65118
                if (_miscUtils == null)
                {
                    _miscUtils = new MiscUtils(_applicationObject);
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
        //NT-54406, NT-672, NT-669 customization

        ///<summary>
        /// Added NT -191.
        ///</summary>
        public int ParentWindowHandle
        {
            set { m_ParentWindowHandle = value; }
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
            // Disabled while Word is hidden or while focus is in a mail header; otherwise
            // m_Enabled decides.
            get
            {
                //add for outlook
                if (this._applicationObject is IW.Application)
                {
                    IW.Application wdApp = this._applicationObject as IW.Application;
                    if (wdApp != null)
                    {
                        if (wdApp.Visible == false) return false;

                        // 28-08-2014 NT-36507, NT-36508
                        if (wdApp.FocusInMailHeader == true) return false;
                    }
                }

                return this.m_Enabled;
            }
        }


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



        ///<summary>
        /// The action to take when this object is executed. This is the
        /// heart of the implementation. Required. 
        ///</summary>
        public virtual bool Execute(ref bool Canceled)
        {
            IW._Application applicationObjectWord = null;
            IX._Application applicationObjectExcel = null;
            IP._Application applicationObjectPowerPoint = null;
            //NT-54468
            PersistantOptions opt = new PersistantOptions(_applicationObject);

            // The options object above is built before this check, so it is created even when
            // there is no application object.
            if (_applicationObject == null)
            {
                throw new Exception("");
            }

            string actionDesc = LocalizableResources.ERROR_LOCALOPEN;


            if ((this._applicationObject is IW.Application))
            {
                applicationObjectWord = this._applicationObject as IW.Application;
            }
            else if (_applicationObject is IX.Application)
            {
                applicationObjectExcel = this._applicationObject as IX.Application;
            }
            else if ((this._applicationObject is IP.Application))
            {
                applicationObjectPowerPoint = this._applicationObject as IP.Application;
            }
            // MO13 (NT-60658) local.open or xwsopen issue when opening source file from favorites
            string originalApplicationPath = null;
            string changedApplicationPath = null;
            // Word and Excel supply a default starting folder; PowerPoint supplies none, so for it
            // the path comes only from opt.LocalPath.
            if (applicationObjectWord != null)
            {
                // use Word Application default path to be the originalPath to avoid NT-54462
                originalApplicationPath = applicationObjectWord.Options.get_DefaultFilePath(IW.WdDefaultFilePath.wdDocumentsPath);
            }
            else if (applicationObjectExcel != null)
            {
                // may be the default path is incorrect if execute local.open from favorites, use the default filepath of application inside, because local.open should be initiate inside the application
                originalApplicationPath = applicationObjectExcel.DefaultFilePath; 
            }
            // On the first run the application's own default path is used. On every later run
            // changedApplicationPath is still null at this point, so the stored LocalPath is used.
            // Example: first run with Word's default folder set to a documents folder starts
            // there; the second run starts in the folder saved by the first.
            if (false == m_boolDefaultDirectoryUsed)
            {
                m_boolDefaultDirectoryUsed = true;
                changedApplicationPath = originalApplicationPath;
            }
            // Also reached on the first run when the application reports no default path.
            if (String.IsNullOrEmpty(changedApplicationPath))
            {
                changedApplicationPath = opt.LocalPath;  // existing local path
                if (changedApplicationPath != originalApplicationPath)
                {
                    originalApplicationPath = changedApplicationPath;
                }
            }

            // The Open dialog starts in the process current directory, so this change is what sets
            // its starting folder; the folder stays current after the command ends. A missing or
            // empty path leaves the current directory unchanged.
            if (false == String.IsNullOrEmpty(originalApplicationPath) && System.IO.Directory.Exists(originalApplicationPath))
            {
                System.IO.Directory.SetCurrentDirectory(originalApplicationPath);
            }


            bool bDocumentOpened = false;
            int iNumberOfDocuments = 0;
            if (applicationObjectWord != null)
            {
                // The count taken before the dialog is compared with the count after it to tell
                // whether the user actually opened a document.
                iNumberOfDocuments = applicationObjectWord.Documents.Count;
                try
                {
                    // ExecuteMso runs the built-in Open command and returns after the dialog
                    // closes, so the count comparison below sees its result.
                    applicationObjectWord.CommandBars.ExecuteMso("FileOpen");
                    if (applicationObjectWord.Documents.Count > iNumberOfDocuments)
                    {
                        bDocumentOpened = true;
                    }
                }
                catch (System.Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
                }

                
            }
            else if (applicationObjectExcel != null)
            {
                try
                {
                    applicationObjectExcel.CommandBars.ExecuteMso("FileOpen");
                    // Excel is checked through the active window instead of a count, because a
                    // file may open in Protected View and never join Workbooks. If a workbook was
                    // already active before the dialog, it counts as opened even when the user
                    // cancels.
                    IX.Workbook workbook=applicationObjectExcel.ActiveProtectedViewWindow != null?
                       applicationObjectExcel.ActiveProtectedViewWindow.Workbook :
                       (applicationObjectExcel.ActiveWorkbook != null?applicationObjectExcel.ActiveWorkbook:null);
                    if(workbook != null)
                    {
                        bDocumentOpened = true;
                        string excelFilePath = workbook.Path;
                        if(! string.IsNullOrEmpty(excelFilePath))
                        {
                            // Only Excel updates the remembered folder to the folder of the opened
                            // file; for Word and PowerPoint the folder saved is the one the dialog
                            // started in.
                            changedApplicationPath = excelFilePath; 
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
                }
            }
            else if (applicationObjectPowerPoint != null)
            {
                iNumberOfDocuments = applicationObjectPowerPoint.Presentations.Count;
                try
                {
                    applicationObjectPowerPoint.CommandBars.ExecuteMso("FileOpen");
                    if (applicationObjectPowerPoint.Presentations.Count > iNumberOfDocuments)
                    {
                        bDocumentOpened = true;
                    }
                }
                catch (System.Exception exception)
                {
                    LogHelper.PublishException(ExceptionType.Error, exception, string.Empty);
                }
            }


            // The chosen folder is saved even when no document was opened; bDocumentOpened is set
            // but never read.
            if (false == String.IsNullOrEmpty(changedApplicationPath))
            {
                opt.LocalPath = changedApplicationPath;
            }

            // Always reports success, including when the dialog was cancelled or threw; failures
            // are only logged.
            return true;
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
    }

    /// <summary>
    /// Tracing wrapper: it logs entry and exit, including the return value and Canceled, and passes
    /// every call to the base class unchanged.
    /// </summary>
    public class WSLocalOpenDebug : WSLocalOpen
    {
        public WSLocalOpenDebug()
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




        public override bool Execute(ref bool Canceled)
        {


            LogHelper.TraceEnter(string.Format("ref Canceled: {0}", Canceled));


            bool returnValue = base.Execute(ref Canceled);


            LogHelper.TraceExit(string.Format("return: {0}, ref Canceled: {1}", returnValue, Canceled));


            return returnValue;
        }
    }




}
