/*
 * Implements a host command that opens a compiled help file through the Windows shell. The
 * constructor fills the display strings from localized resources. The host pushes context in
 * through the write-only setters (application name and object, parent window handle, mode, cache,
 * options) and reads back captions and the visibility and enabled flags, which nothing here
 * changes after construction. Execute resolves the help file path from HelpFile, the install
 * folder and the install language, then opens it with ShellExecute under the parent window. When
 * the file is missing or resolution throws, it shows a warning box and returns false.
 */
using System;
using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
   // --------------------------------------------------------------------------------------------
   //
   //    NAME:       WSHelp
   //    PURPOSE:    Opens the help file.
   //                
   //    REMARKS:    Must implement the functionality of the IWSBaseInterface interface.
   //
   // --------------------------------------------------------------------------------------------
   [ComVisible(true)]
   [Guid("2DA723BA-125B-44a0-9748-63223DCD71A0")]
   [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSHelp")]
   [ClassInterface(ClassInterfaceType.None)]
   [System.Reflection.DefaultMember("Name")]
   public class WSHelp : IWSBaseInterface
   {
      private string m_caption;
      private System.Boolean m_enabled;

      /// <summary>
      /// Set through the WSCache property, which casts the incoming object; null passes, a value of
      /// any other type throws InvalidCastException.
      /// </summary>
      private WSCache m_oWSCache;
      /// <summary>
      /// Held as an int; Execute wraps it in an IntPtr as the owner window for ShellExecute, and 0
      /// means no owner window.
      /// </summary>
      private int m_hParentWnd;
      private object m_applicationObject;
      private bool m_bVisible;
      private bool m_bStatusChanged;
      private string m_sImage;
      private string m_sMask;

      private WSOptions _wsOptions;
      private EnumApplicationMode _appMode;

      private MiscUtil _miscUtil;
      private Com.weldaVo.WorkSiteLib.FileUtil _fileUtil;
      private Com.weldaVo.WorkSiteLib.LogEvent _logEvent;

      private string m_sApplicationName;
      private string m_sName;
      private string m_sLabel;
      private string m_sDescription;
      private string m_sScreentip;
      private string m_sSupertip;

      public WSHelp()
      {
         m_caption = LocalizableResources.Jaldenex_WorkSiteHelp;
         m_sImage = "";
         m_sMask = "";
         m_bVisible = true;
         m_hParentWnd = 0;
         m_enabled = true;
         _appMode = EnumApplicationMode.eNotDefined;

         _miscUtil = new MiscUtil();
         _fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();
         _logEvent = new Com.weldaVo.WorkSiteLib.LogEvent();

         // WSHelp does not override ToString, so Name is the full type name
         // Com.weldaVo.WorkSiteOfficeAddinExt.WSHelp, and the DefaultMember attribute exposes Name
         // as the default member.
         m_sName = ToString();
         m_sLabel = LocalizableResources.LABEL_HELP;
         m_sScreentip = "";
         // Description and Supertip are given the same resource string.
         m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_WSHELP;
      }

      public string Name
      {
         get { return m_sName; }
      }
      public string Caption
      {
         get { return m_caption; }
      }
      public bool Enabled
      {
         get { return m_enabled; }
      }
      public string Image
      {
         get { return m_sImage; }
      }

      public string Mask
      {
         get { return m_sMask; }
      }

      public string ApplicationName
      {
         set { m_sApplicationName = value; }
      }
      public object ApplicationObject
      {
         set
         {
            m_applicationObject = value;
         }
      }
      public int ParentWindowHandle
      {
         set { m_hParentWnd = value; }
      }
      public Boolean StatusChanged
      {
         get { return m_bStatusChanged; }
         set { m_bStatusChanged = value; }
      }

      public bool Visible
      {
         get
         {
            return m_bVisible;
         }
      }

      public object WSCache
      {
         get { return m_oWSCache; }
         set { m_oWSCache = (WSCache)value; }
      }

      public WSOptions WSOptions
      {
         get { return _wsOptions; }
         // The value is also stored in the static MiscUtil.WSOptions, so setting it here changes
         // the options seen through MiscUtil by other code as well.
         set { MiscUtil.WSOptions = value; _wsOptions = value; }
      }

      public EnumApplicationMode ApplicationMode
      {
         set { _appMode = value; }
      }

      private string m_helpFile = null;
  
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

      private string m_helpID = null;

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
         get { return m_sScreentip; }
      }

      public string Supertip
      {
         get { return m_sSupertip; }
      }

      public bool Execute(ref bool Cancel)
      {
         // Works on a local copy, so trimming and path building never change the configured
         // HelpFile.
         string helpFile = m_helpFile;

         try
         {
            string installPath = _miscUtil.GetInstallPath();
            // The install language is lower-cased and converted to an LCID; when MiscUtil reports
            // no install language, the UI culture's two-letter code is used instead. A result of 0
            // means no locale folder is added below.
            int installLCID = NativeMethods.LocaleNameToLCID(_miscUtil.GetInstallLanguage()?.ToLower() ??
                                        System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, 0);

            // First determine whether no parm or a name without a path was passed in.
            // In other words, is our help file name fully qualified or not?
            if (helpFile != null)
            {
               helpFile = helpFile.Trim();
            }

            // Worked case: with HelpFile null, install path C:\App and LCID 1036, the path becomes
            // C:\App\1036\ and, if that folder exists, C:\App\1036\iMan02K.chm. With LCID 1033 or
            // 0, no locale folder is inserted.
            if (helpFile == null || helpFile.Length == 0)
            {

               // No help file name passed in so use our default depending on platform and locale.
               helpFile = installPath;
               if (installLCID > 0 && installLCID != 1033)  // 1033 Host is English
               {
                  helpFile += "\\" + installLCID.ToString() + "\\";
               }

               if (System.IO.Directory.Exists(helpFile))
               {
                  helpFile += "iMan02K.chm";
               }
            }


            // A bare name such as custom.chm, which has no backslash, is placed in the same
            // install or locale folder. A name containing a backslash is used as given.
            if (helpFile.IndexOf("\\") < 0)
            {
               // No path found, assume the path is default by platform and locale.
               helpFile = installPath;
               if (installLCID > 0 && installLCID != 1033)  // 1033 Host is English
               {
                  helpFile += "\\" + installLCID.ToString() + "\\";
               }
               if (System.IO.Directory.Exists(helpFile))
               {
                   helpFile += m_helpFile;
               }
            }

            // A missing locale folder and a missing file both end here. The path then still names
            // a folder or a nonexistent file, File.Exists is false, and the user sees the warning
            // with the path that was tried.
            if (System.IO.File.Exists(helpFile))
            {
               // The ShellExecute result is not checked, so true means the file existed, not that
               // a viewer actually opened it.
               NativeMethods.ShellExecute(new IntPtr(m_hParentWnd), "open", helpFile, null, null,
                   NativeMethods.ShowCommands.SW_SHOWNORMAL);
               return true;
            }
            else
            {
               // The %1 placeholder in the resource text is replaced with the resolved path.
               string errorMessage = LocalizableResources.IDS_NO_HELP_FILE.Replace("%1", helpFile);
               System.Windows.Forms.MessageBox.Show(errorMessage, LocalizableResources._WORKSITE,
                   System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
         }
         catch
         {
            // Any exception during resolution or launch produces the same warning, showing
            // whatever path had been built when it was thrown.
            string errorMessage = LocalizableResources.IDS_NO_HELP_FILE.Replace("%1", helpFile);
            System.Windows.Forms.MessageBox.Show(errorMessage, LocalizableResources._WORKSITE,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
         }
         // Reached after either warning; this method never changes Cancel.
         return false;
      }
   }
}
