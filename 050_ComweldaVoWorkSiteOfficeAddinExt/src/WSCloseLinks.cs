using System;
using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This command closes all dms links in the document
    /// </summary>
    [ComVisible(true)]
    [Guid("1C7B5253-1538-4cd9-A75C-31F90CB00CC5")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSCloseLinks")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Reflection.DefaultMember("Name")]
    public class WSCloseLinks : IWSFileHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WSCloseLinks()
      {
         // Like the caption command, this command never sets a caption. It only acts in Execute.
         m_caption = "";      // always set caption to none
         m_sImage = null;
         m_sMask = null;
         m_bVisible = true;
         m_hParentWnd = 0;
         m_enabled = true;
         _appMode = EnumApplicationMode.WSDMS_APPLICATION_INVALID;

         _miscUtil = new MiscUtil();
         _fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();
         _logEvent = new LogEvent();
         // The name is the full type name of this class, through the default ToString.
         m_sName = this.ToString();
         m_sLabel = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_ABOUT;
         m_sScreentip = "";
         m_sDescription = m_sSupertip = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_ABOUT;
      }

        /// <summary>
        /// Sets application mode
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        /// <summary>
        /// Sets application name
        /// </summary>
      public string ApplicationName
      {
         set 
         { 
            m_sApplicationName = value;
         }
      }

        /// <summary>
        /// sets application object
        /// </summary>
      public object ApplicationObject
      {
         set
         {
            m_applicationObject = value;
         }
      }

        /// <summary>
        /// gets caption
        /// </summary>
      public string Caption
      {
         get
         {
            return m_caption;
         }
      }

        /// <summary>
        /// gets description
        /// </summary>
      public string Description
      {
         get 
         { 
            return m_sDescription; 
         }
      }

        /// <summary>
        /// gets Enabled
        /// </summary>
      public bool Enabled
      {
         get
         {
            return m_enabled;
         }
      }

        /// <summary>
        /// Performs closelinks in the document if any dms links are found.
        /// </summary>
        /// <param name="Cancel">true, if method is cancelled else false</param>
        /// <returns>true if dms links are closed else false</returns>
      public bool Execute(ref bool Cancel)
      {
         try
         {
            // ActiveFile must be set before Execute. An unnamed file is skipped and false is
            // returned.
            if (null == m_wsFile.FullName)
            {
               return false;
            }

            // Both the file name and the underlying document object are needed. Without the object
            // there is nothing to close links in.
            if (null == m_wsFile.Object)
            {
               return false;
            }

            // The host application object is passed along with the document. If ApplicationObject
            // was never set, it goes through as null.
            _miscUtil.CloseLinks(m_applicationObject, m_wsFile.Object);
            // Returns true once the call finishes without throwing, whether or not any links were
            // found.
            return true;
         }
         catch (Exception ex)
         {
             LogHelper.PublishException(ExceptionType.ERROR, ex, string.Empty);
             // Unlike the caption command, this dialog has no theming scope and no file name in
             // its text. It shows the exception type, message and full stack trace.
             Com.weldaVo.WorkSiteLib.WSMessageBox.Show(ex.GetType().ToString(), ex.Message, Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
         }
         // Reached only after an exception has been logged and shown.
         return false;
      }

        /// <summary>
        /// gets and sets help file path
        /// </summary>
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

        /// <summary>
        /// gets and sets help file id
        /// </summary>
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

        /// <summary>
        /// gets image;
        /// </summary>
      public string Image
      {
         get 
         { 
            return m_sImage; 
         }
      }

        /// <summary>
        /// gets label
        /// </summary>
      public string Label
      {
         get 
         { 
            return m_sLabel; 
         }
      }

        /// <summary>
        /// gets mask
        /// </summary>
      public string Mask
      {
         get 
         { 
            return m_sMask; 
         }
      }

        /// <summary>
        /// gets Name
        /// </summary>
      public string Name
      {
         get 
         { 
            return m_sName; 
         }
      }

        /// <summary>
        /// Sets parent window handle
        /// </summary>
      public int ParentWindowHandle
      {
         set
         {
            m_hParentWnd = value;
         }
      }

        /// <summary>
        /// gets screentip
        /// </summary>
      public string Screentip
      {
         get 
         { 
            return m_sScreentip; 
         }
      }

        /// <summary>
        /// gets and sets statuschanged
        /// </summary>
      public bool StatusChanged
      {
         get 
         { 
            return m_bStatusChanged; 
         }
         set 
         { 
            m_bStatusChanged = value; 
         }
      }

        /// <summary>
        /// gets Supertip
        /// </summary>
      public string Supertip
      {
         get 
         { 
            return m_sScreentip; 
         }
      }

        /// <summary>
        /// gets visible
        /// </summary>
      public bool Visible
      {
         get
         {
            return m_bVisible;
         }
      }

        /// <summary>
        /// gets and Sets WorkSite cache
        /// </summary>
      public object WSCache
      {
         get
         {
            return m_oWSCache;
         }
         set
         {
            // Any non-null value that is not a WSCache throws InvalidCastException in this setter.
            m_oWSCache = (WSCache)value;
         }
      }

        /// <summary>
        /// gets and sets ws options
        /// </summary>
      public WSOptions WSOptions
      {
         get
         {
            return _wsOptions;
         }
         set
         {
            _wsOptions = value;
         }
      }

        /// <summary>
        /// Sets activefile
        /// </summary>
      public IWSFile ActiveFile
      {
         set
         {
            // Must be set before Execute, which reads FullName and Object from it.
            m_wsFile = value;
         }
      }

        /// <summary>
        /// Sets no CMDUI
        /// </summary>
      public bool NoCmdUI
      {
         set
         {
            m_bNoCmdUI = value;
         }
      }

        /// <summary>
        /// gets and sets attemptfileoperation
        /// </summary>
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

      #region private_data
      /// <summary>
      /// private Caption
      /// </summary>
      private string m_caption;
      /// <summary>
      /// private enabled
      /// </summary>
      private bool m_enabled;
      /// <summary>
      /// private WorkSite cache
      /// </summary>
      private WSCache m_oWSCache;
      /// <summary>
      /// pivate ParentWindowHandle
      /// </summary>
      private int m_hParentWnd;
      /// <summary>
      /// privat eApplication object
      /// </summary>
      private object m_applicationObject;
      /// <summary>
      /// private is Visible
      /// </summary>
      private bool m_bVisible;
      /// <summary>
      /// private is status changed
      /// </summary>
      private bool m_bStatusChanged;
      /// <summary>
      /// private icon image path
      /// </summary>
      private string m_sImage;
      /// <summary>
      /// pivate mask - api
      /// </summary>
      private string m_sMask;

      /// <summary>
      /// ws options
      /// </summary>
        private WSOptions _wsOptions;

        /// <summary>
        /// Delegate application mode
        /// </summary>
        private EnumApplicationMode _appMode;

        /// <summary>
        /// Miscellaneous Utility functions
        /// </summary>
        private MiscUtil _miscUtil;

        /// <summary>
        /// File Utility functions
        /// </summary>
        private FileUtil _fileUtil;

        /// <summary>
        /// Log events
        /// </summary>
        private LogEvent _logEvent;

        /// <summary>
        /// help file path
        /// </summary>
      private string m_helpFile;

      /// <summary>
      /// help file id
      /// </summary>
      private string m_helpID;

      /// <summary>
      /// applicationname
      /// </summary>
      private string m_sApplicationName;

      /// <summary>
      /// Command Name
      /// </summary>
      private string m_sName;

      /// <summary>
      /// command label
      /// </summary>
      private string m_sLabel;

      /// <summary>
      /// command description
      /// </summary>
      private string m_sDescription;

      /// <summary>
      /// command screentip
      /// </summary>
      private string m_sScreentip;

      /// <summary>
      /// command supertip
      /// </summary>
      private string m_sSupertip;

      /// <summary>
      /// file active file
      /// </summary>
      private IWSFile m_wsFile;

      /// <summary>
      /// file attempt file operation
      /// </summary>
      private EnumAttemptFileOperation m_enumAttFileOps;

      /// <summary>
      /// is no cmd UI
      /// </summary>
      private bool m_bNoCmdUI;
        #endregion
    }
}
