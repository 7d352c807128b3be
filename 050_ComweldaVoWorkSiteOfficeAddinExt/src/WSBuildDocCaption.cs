using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;


using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// This command build document caption based on the custom caption format, or the default format.
    /// </summary>
    [ComVisible(true)]
    [Guid("6E3C3FD4-BA97-48c1-96C8-477F88B6FB36")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSBuildDocCaption")]
    [ClassInterface(ClassInterfaceType.None)]
    [System.Reflection.DefaultMember("Name")]
    public class WSBuildDocCaption : IWSFileHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WSBuildDocCaption()
      {
         // The caption starts empty and stays empty until Execute finds a document.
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
         // Because of the default ToString, the name is the full type name of this class.
         m_sName = this.ToString();
         m_sLabel = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.LABEL_ABOUT;
         m_sScreentip = "";
         m_sDescription = m_sSupertip = Com.weldaVo.WorkSiteOfficeAddinExt.Properties.LocalizableResources.SUPERTIP_ABOUT;
      }

        /// <summary>
        /// Sets ApplicationMode
        /// </summary>
        public EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        /// <summary>
        /// Sets Application name
        /// </summary>
      public string ApplicationName
      {
         set 
         { 
            m_sApplicationName = value;
         }
      }

        /// <summary>
        /// Sets Application Object
        /// </summary>
      public object ApplicationObject
      {
         set
         {
            m_applicationObject = value;
         }
      }

        /// <summary>
        /// Gets  Caption
        /// </summary>
      public string Caption
      {
         get
         {
            return m_caption;
         }
      }

        /// <summary>
        /// Gets Description
        /// </summary>
      public string Description
      {
         get 
         { 
            return m_sDescription; 
         }
      }

        /// <summary>
        /// Gets Enabled status
        /// </summary>
      public bool Enabled
      {
         get
         {
            return m_enabled;
         }
      }

        /// <summary>
        /// Build the document caption based on the custom caption format, or the default format.
        /// </summary>
        /// <param name="Cancel">true, if method is cancelled else false</param>
        /// <returns>true, if document caption is built else false</returns>
      public bool Execute(ref bool Cancel)
      {
         try
         {
            // m_wsFile must be set through ActiveFile before Execute. A file with no name is not a
            // document this command can describe.
            if (null == m_wsFile.FullName)
            {
               return false;
            }

            NRTDocument doc = null;
            bool isUseSquareBracketTitle = false;
            // Read on every call, so the bracket style can change between calls. It chooses [ ]
            // instead of < > around the library name and the declared marker.
            isUseSquareBracketTitle = _miscUtil.IsUseSquareBracketTitle();
            StringBuilder sb = new StringBuilder();

            // Only local, server and publish modes give a caption. Invalid or any other mode
            // returns false and leaves the caption as it was.
            switch (_appMode)
            {
               case EnumApplicationMode.WSDMS_APPLICATION_LOCAL:
               case EnumApplicationMode.WSDMS_APPLICATION_SERVER:
                  doc = MiscUtil.OnlineGetPrintingDocumentFromFilename(m_wsFile.FullName);
                  break;
               case EnumApplicationMode.WSDMS_APPLICATION_PUBLISH:
                  {
                     doc = MiscUtil.GetPortableDocumentFromPath(m_wsFile.FullName);
                     // If no portable document is found, control falls through to the doc null
                     // check. That sets an empty caption and still returns true.
                     if (doc == null) break;
                     // Portable documents use their own caption builder and return early. The
                     // declared suffix below is never added to them.
                     m_caption = _miscUtil.GetPortableDocumentCaption(doc, m_wsFile.FullName);
                     if (!string.IsNullOrEmpty(m_caption))
                     {
                        StatusChanged = true;
                     }
                     return true;
                  }
               default:
                  return false;
            }

            // If no document matches the file name, sb stays empty. m_caption is then cleared and
            // the call still returns true.
            if (null != doc)
            {
               // An empty or missing custom format falls back to the default layout below.
               string customFormat = _miscUtil.CustomCaptionFormat();
               if (string.IsNullOrEmpty(customFormat))
               {
                  //Default caption format
                  sb.Append("#");
                  sb.Append(doc.Number);
                  sb.Append("v");
                  sb.Append(doc.Version);
                  if (isUseSquareBracketTitle)
                  {
                     sb.Append("[");
                     sb.Append(doc.Database.Name);
                     sb.Append("]");
                  }
                  else
                  {
                     sb.Append("<");
                     sb.Append(doc.Database.Name);
                     sb.Append(">");
                  }
                  string description = doc.Description;
                  // If there is no description, the " - " separator is left out, giving
                  // "#1234v2<LIB>".
                  if (!string.IsNullOrEmpty(description))
                  {
                     sb.Append(" - ");
                     sb.Append(description);
                  }
               }
               else
               {
                  //Custom caption format
                  sb = _miscUtil.SubstituteCustomCaptionPlaceholders(customFormat, doc);
               }

               // The declared marker is added after either format, with the same bracket style as
               // the library name. For example, "#1234v2<LIB> - Memo<Declared>" if the resource
               // text is "Declared".
               if (doc.Indexable)
               {
                  if (isUseSquareBracketTitle)
                  {
                     sb.Append("[");
                     sb.Append(Properties.LocalizableResources.IDS_DECLARED);
                     sb.Append("]");
                  }
                  else
                  {
                     sb.Append("<");
                     sb.Append(Properties.LocalizableResources.IDS_DECLARED);
                     sb.Append(">");
                  }
               }
            }
            m_caption = sb.ToString();
            // StatusChanged is only ever set to true here, never back to false, so an empty
            // caption leaves the earlier flag as it was.
            if (!string.IsNullOrEmpty(m_caption))
            {
               StatusChanged = true;
            }
            return true;
         }
         catch (Exception ex)
         {
             // The error is logged before the dialog is shown, so it is recorded even if the
             // dialog is dismissed or fails.
             LogHelper.PublishException(ExceptionType.ERROR, ex, string.Empty);
            // Visual styles are turned on only while the message box is open.
            using (new EnableThemingInScope(true))
            {
                WSMessageBox.Show(
                    Properties.LocalizableResources.ERROR_BUILDCAPTION.Replace("%1", m_wsFile.FullName) + Environment.NewLine,
                    ex.GetType().ToString() + Environment.NewLine + ex.Message,
                    Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
         }
         // Reached only after an exception. The caption keeps whatever value it had before this
         // call.
         return false;
      }

        /// <summary>
        /// Gets and Sets Help File Path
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
        /// Gets and Sets Help file ID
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
        /// Gets Image
        /// </summary>
      public string Image
      {
         get 
         { 
            return m_sImage; 
         }
      }

        /// <summary>
        /// Gets Label
        /// </summary>
      public string Label
      {
         get 
         { 
            return m_sLabel; 
         }
      }

        /// <summary>
        /// Gets Mask
        /// </summary>
      public string Mask
      {
         get 
         { 
            return m_sMask; 
         }
      }

        /// <summary>
        /// Gets Name
        /// </summary>
      public string Name
      {
         get 
         { 
            return m_sName; 
         }
      }

        /// <summary>
        /// Set parent window handle
        /// </summary>
      public int ParentWindowHandle
      {
         set
         {
            m_hParentWnd = value;
         }
      }

        /// <summary>
        /// Gets  screentip property
        /// </summary>
      public string Screentip
      {
         get 
         { 
            return m_sScreentip; 
         }
      }

        /// <summary>
        /// Gets and sets StatusChanged property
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
        /// Gets Supertip property
        /// </summary>
      public string Supertip
      {
         get 
         { 
            return m_sScreentip; 
         }
      }

        /// <summary>
        /// Gets Visible property
        /// </summary>
      public bool Visible
      {
         get
         {
            return m_bVisible;
         }
      }

        /// <summary>
        /// Gets and sets WorkSite cache
        /// </summary>
      public object WSCache
      {
         get
         {
            return m_oWSCache;
         }
         set
         {
            // Any value that is not a WSCache (null aside) throws InvalidCastException here, in
            // the setter.
            m_oWSCache = (WSCache)value;
         }
      }

        /// <summary>
        /// Gets and sets WS options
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
        /// Sets ActiveFile
        /// </summary>
      public IWSFile ActiveFile
      {
         set
         {
            m_wsFile = value;
         }
      }

        /// <summary>
        /// Sets NoCmdUI
        /// </summary>
      public bool NoCmdUI
      {
         set
         {
            m_bNoCmdUI = value;
         }
      }

        /// <summary>
        /// Gets and sets AttemptFileOperation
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
      /// caption
      /// </summary>
      private string m_caption;

      /// <summary>
      /// is Enabled
      /// </summary>
      private bool m_enabled;

      /// <summary>
      /// WorkSite cache
      /// </summary>
      private WSCache m_oWSCache;

      /// <summary>
      /// Parent window handle
      /// </summary>
      private int m_hParentWnd;

      /// <summary>
      /// Application object
      /// </summary>
      private object m_applicationObject;

      /// <summary>
      /// is visible
      /// </summary>
      private bool m_bVisible;

      /// <summary>
      /// is status changed
      /// </summary>
      private bool m_bStatusChanged;

      /// <summary>
      /// path of icon image
      /// </summary>
      private string m_sImage;

      /// <summary>
      /// name of api applied
      /// </summary>
      private string m_sMask;

      /// <summary>
      /// WS options
      /// </summary>
        private WSOptions _wsOptions;

        /// <summary>
        /// Application Mode
        /// </summary>
        private EnumApplicationMode _appMode;

        /// <summary>
        /// Miscellaneous Utility
        /// </summary>
        private MiscUtil _miscUtil;

        /// <summary>
        /// File Utility
        /// </summary>
        private FileUtil _fileUtil;

        /// <summary>
        /// Log file events
        /// </summary>
        private LogEvent _logEvent;

        /// <summary>
        /// help file
        /// </summary>
      private string m_helpFile;

      /// <summary>
      /// help file id
      /// </summary>
      private string m_helpID;

      /// <summary>
      /// application name
      /// </summary>
      private string m_sApplicationName;

      /// <summary>
      /// command name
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
      /// active file
      /// </summary>
      private IWSFile m_wsFile;

      /// <summary>
      /// attempt fileopeartion
      /// </summary>
      private EnumAttemptFileOperation m_enumAttFileOps;

      /// <summary>
      /// is no cmd UI
      /// </summary>
      private bool m_bNoCmdUI;

      #endregion
   }
}
