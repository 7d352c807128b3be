/*
 * Implements the host command that inserts other document-management documents into the active
 * Word or Project document, either as copies or as links to their latest version. The host
 * supplies the active file, application object, mode and cache through setters. Enabled and
 * Visible read that state. Execute raises OnSnapConnect, recomputes the mode, shows an online or
 * offline selection dialog through MiscUtil, and passes each chosen document to MiscUtil's online
 * or offline file operation. Each file produced is collected in m_aFiles, which Execute clears
 * first and SelectedFiles exposes afterwards. Enabled, Label, Execute and the events are virtual
 * and can be overridden.
 */
using System;
using System.Runtime.InteropServices;

using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
   // --------------------------------------------------------------------------------------------
   //
   //    NAME:       WSInsertFile
   //    PURPOSE:    Inserts a Worksite file.
   //                
   //    REMARKS:    Must implement the functionality of the IWSBaseInterface interface.
   //
   // --------------------------------------------------------------------------------------------
   [ComVisible(true)]
   [Guid("B7E3CC65-772C-4939-833C-6A52C384FD9C")]
   [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSInsertFile")]
   [ClassInterface(ClassInterfaceType.AutoDual)]
   [System.Reflection.DefaultMember("Name")]
   public class WSInsertFile : IWSFilesHandler, IWSBaseInterface, IWSCommandNotifications
   {
      protected string m_caption;
      protected System.Boolean m_enabled;

      protected WSCache m_oWSCache;
      protected int m_hParentWnd;
      protected object m_applicationObject;
      protected bool m_bVisible;
      protected bool m_bStatusChanged;
      protected string m_sImage;
      protected string m_sMask;

      protected WSOptions _wsOptions;
      protected EnumApplicationMode _appMode;
      /// <summary>
      /// Created lazily in Execute on the first inserted file, so SelectedFiles stays null until
      /// then.
      /// </summary>
      protected WSFiles m_aFiles; // array of retrieved file names in WSFile format
      /// <summary>
      /// Set through ActiveFile with an as-cast, so a value that is not a WSFile leaves this null;
      /// that disables the command and makes Execute return false.
      /// </summary>
      protected WSFile _wsFile;

      protected MiscUtil _miscUtil;
      protected Com.weldaVo.WorkSiteLib.FileUtil _fileUtil;
      protected Com.weldaVo.WorkSiteLib.LogEvent _logEvent;
      /// <summary>
      /// Execute sets this from the dialog answer and passes it to the file operation; a value
      /// preset through AttemptFileOperation survives only when the answer is not 1, 3 or 11.
      /// </summary>
      protected EnumAttemptFileOperation m_enumAttFileOps = EnumAttemptFileOperation.attempt_Open;

      protected string m_sApplicationName;
      protected string m_sName;
      protected string m_sLabel;
      protected string m_sDescription;
      protected string m_sScreentip;
      protected string m_sSupertip;

      public WSInsertFile()
      {
         m_caption = null;
         m_sImage = "";
         m_sMask = "";
         m_bVisible = true;
         m_hParentWnd = 0;
         m_enabled = true;
         _appMode = EnumApplicationMode.eNotDefined;
         _miscUtil = new MiscUtil();
         _fileUtil = new Com.weldaVo.WorkSiteLib.FileUtil();
         _logEvent = new Com.weldaVo.WorkSiteLib.LogEvent();
         m_enumAttFileOps = EnumAttemptFileOperation.attempt_Open;

         // ToString on an object returns the runtime type's full name, so a subclass that does not
         // override ToString reports its own type name here.
         m_sName = ToString();
         m_sLabel = LocalizableResources.LABEL_INSERTFILE;
         m_sScreentip = "";
         m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_WSINSERTFILE;
      }

      public string Name
      {
         get { return m_sName; }
      }
      public string Caption
      {
         get { return m_caption; }
      }
      public virtual bool Enabled
      {
         get
         {
            // always return enabled in the Project application
            if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                MiscUtil.IsValidApplication(m_applicationObject, "Visio")
               )
            {
               // Visio takes the same path as Project: in either application the configured flag
               // is returned without checking the active file, the mode or the open-file count.
               return m_enabled;
            }

            // The checks run in order: no active file or a checked-out document disables first,
            // then no open files in the host, then running embedded in another container.
            if (_wsFile == null || (_appMode == EnumApplicationMode.eCheckedOut))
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

            return m_enabled;
         }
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
         set { m_applicationObject = value;
         }
      }
      public int ParentWindowHandle
      {
         set { m_hParentWnd = value; }
      }
      public bool Visible
      {
         get
         {
            // The command is hidden only for checked-out documents, and only when the host does
            // not use ribbon controls; in a ribbon host the fixed visibility flag is returned.
            if (!MiscUtil.IsRibbonControl((object)m_applicationObject))
            {
               if (_appMode == EnumApplicationMode.eCheckedOut)
               {
                  return false;
               }
            }
            return m_bVisible;
         }
      }

      public WSOptions WSOptions
      {
         get { return _wsOptions; }
         // Also stored in the static MiscUtil.WSOptions, so the options seen through MiscUtil
         // change for other code too.
         set { MiscUtil.WSOptions = value; _wsOptions = value; }
      }

      public EnumApplicationMode ApplicationMode
      {
         set { _appMode = value; }
      }

      public Boolean StatusChanged
      {
         get { return m_bStatusChanged; }
         set { m_bStatusChanged = value; }
      }

      public Object WSCache
      {
         get { return m_oWSCache; }
         // The cast throws InvalidCastException for any non-null value that is not a WSCache.
         set { m_oWSCache = (WSCache)value; }
      }

      protected string m_helpFile = null;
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

      protected string m_helpID = null;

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

      public virtual string Label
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

      public virtual bool Execute(ref bool Cancel)
      {
         // Cleared first so that true reports only a cancel detected in this call: an abandoned
         // dialog, a selection that is not an array, or a value set by the file operations.
         Cancel = false;

         // Check for valid objects so multi-part file assemblies work.
         // For instance, we don't want to Exec this command for each part of the assembly.
         if (m_aFiles != null)
         {
            // Clearing happens before any early return, so SelectedFiles never carries files from
            // an earlier run.
            m_aFiles.Clear();
         }

         if (_wsFile == null)
         {
            return false; // there must have been an error in OnSnapConnect
         }

         // this command can only be executed when the user editing a word or project document.
         if (!MiscUtil.IsValidApplication(m_applicationObject, "Project") &&
             !MiscUtil.IsValidApplication(m_applicationObject, "Word"))
         {
            // Only Project and Word pass this guard; other hosts return false with Cancel still
            // false.
            return false;
         }

         if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
         {
            return false;
         }

         // reset internal state variables
         m_bStatusChanged = false;

         // Subscribers can act before the mode is recomputed from its current value; with no
         // subscribers, the mode set by the host is used as is.
         if (OnSnapConnect != null)
         {
            OnSnapConnect(this, null);
            _appMode = _miscUtil.GetApplicationModeFromAppMode(_appMode);
         }

         // A mode still undefined, for example when the host never set ApplicationMode and nothing
         // handled OnSnapConnect, stops here.
         if (_appMode == EnumApplicationMode.eCheckedOut || _appMode == EnumApplicationMode.eNotDefined)
         {
            return false;
         }

         string windowTitle = "";
         int iTotalCommands = 0;
         string[] arrCommands = new string[1];
         arrCommands.Initialize();
         // The insert command is always offered; it sits at index 0, and iTotalCommands becomes 1.
         arrCommands[iTotalCommands++] = LocalizableResources.IDS_INSERT_CMD;

         bool boolShowVersionOption = true;
         if (MiscUtil.IsValidApplication(m_applicationObject, "word") || MiscUtil.IsValidApplication(m_applicationObject, "Project"))
         {
            if ((_appMode == EnumApplicationMode.eOnLine) && _miscUtil.IsOLELinkingEnabled())
            {
               // The array is grown so the two link commands fit at indexes 1 and 2, giving three
               // entries; this happens only online with OLE linking enabled.
               arrCommands = (string[])MiscUtil.Redim(arrCommands, iTotalCommands + 2);
               arrCommands[iTotalCommands++] = LocalizableResources.IDS_INSERT_CMD2;
               arrCommands[iTotalCommands++] = LocalizableResources.IDS_INSERT_CMD3;
            }

            // The version choice is not shown for Word and Project.
            boolShowVersionOption = false;

            windowTitle = LocalizableResources.IDS_INSERTWD_DIALOG_CAPTION;
         }
         else
            if (MiscUtil.IsValidApplication(m_applicationObject, "visio"))
            {
               windowTitle = LocalizableResources.IDS_INSERTVSO_DIALOG_CAPTION;
            }

         // Online and checking-in modes share the online dialog, and portable mode uses the
         // offline one; the choice comes back through MiscUtil's SelectedCommands and SelDocs.
         switch (_appMode)
         {
            case EnumApplicationMode.eOnLine:
            case EnumApplicationMode.eCheckingIn:
               _miscUtil.GetOnlineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, windowTitle, arrCommands, boolShowVersionOption, false, null, true);
               break;
            case EnumApplicationMode.ePortable:
               _miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, windowTitle, arrCommands, boolShowVersionOption, true);
               break;
         }

         if (_miscUtil.SelectedCommands == null)
         {
            Cancel = true; // user cancel
            return false;
         }

         // This conversion sits outside the try block, so a value that cannot become an int throws
         // to the caller.
         int iAnswer = (int)Convert.ChangeType(_miscUtil.SelectedCommands, typeof(int));

         // Any answer other than 1, 3 or 11 leaves the previous operation in place and skips the
         // insertion block below; with m_aFiles already cleared, the method then returns false.
         if (iAnswer == 1)  // "&Insert Copy"
         {
            m_enumAttFileOps = EnumAttemptFileOperation.attempt_Open;
         }
         else if (iAnswer == 11 || iAnswer == 3)  // iDocs ID or Link to Latest (only for online)
         {
            m_enumAttFileOps = EnumAttemptFileOperation.attempt_LinkToLatest;
         }

         try
         {


            if (iAnswer == 1 || iAnswer == 3 || iAnswer == 11)
            {
               // I've encountered a bizarre situation where the primary selection is
               // correct but the object count = 0. If this occurs, just ignore and return.

               if (_miscUtil.SelDocs == null)
               {
                  // An empty selection returns false with Cancel still false, whereas a selection
                  // of the wrong shape just below counts as a cancel.
                  return false;
               }

               object[] selDocs = _miscUtil.SelDocs as object[];
               if (selDocs == null)
               {
                  Cancel = true;
                  return false;
               }

               int objCount = selDocs.Length;


               // The active file's own document, looked up by its full name, is used below to
               // refuse inserting a document into itself.
               Com.Jaldenex.WorkSite.weldaVo.IManDocument thisDoc =
                  MiscUtil.GetDocumentFromFilename(_wsFile.FullName) as Com.Jaldenex.WorkSite.weldaVo.IManDocument;


               for (int i = 0; i < objCount; i++)
               {
                  Com.Jaldenex.WorkSite.weldaVo.NRTDocument candidateInsertionDoc = null;

                  // in case of online explorer case, we will first get back a
                  //  IManDocument. So to get a NRTDoc out of that we need to use the miscutil function.
                  if (_appMode == EnumApplicationMode.ePortable)
                  {
                     // Portable selections are cast directly; anything that is not an NRTDocument
                     // gives null and ends the loop.
                     candidateInsertionDoc = selDocs[i] as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                  }

                  else
                  {
                     candidateInsertionDoc = _miscUtil.GetIManDocumentFromObject(selDocs[i]) as Com.Jaldenex.WorkSite.weldaVo.NRTDocument;
                  }

                  if (candidateInsertionDoc == null)
                  {
                     // This is break, not continue: items after the first unusable one are
                     // skipped, but files already collected are kept and returned.
                     break; // no point proceeding if the thing cannot be processed further.
                  }

                  WSFile insertedFile = null;
                  if (_appMode == EnumApplicationMode.eOnLine || _appMode == EnumApplicationMode.eCheckingIn)
                  {
                     Com.Jaldenex.WorkSite.weldaVo.IManDocument insertionDoc = candidateInsertionDoc as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                     // The first self-insertion stops the loop after warning the user; documents
                     // inserted earlier in the loop stay inserted.
                     if (_miscUtil.DocumentsAreSame(thisDoc, insertionDoc))
                     {
                        MessageBox.Show(LocalizableResources.IDS_CANTINSERTRECURSIVELINK,
                                        LocalizableResources._WORKSITE,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;

                     }
                     if (iAnswer == 3)
                     {
                        // Answer 3 swaps the selection for its latest version, while answer 11
                        // keeps the selected version and uses the link-to-latest operation on it.
                        insertionDoc = insertionDoc.LatestVersion as Com.Jaldenex.WorkSite.weldaVo.IManDocument;
                     }

                     // ref Cancel lets the file operation report a cancel, but the loop does not
                     // test it and moves on to the next document.
                     insertedFile = _miscUtil.HandleOnlineFileOperation(m_oWSCache, insertionDoc,
                                                                        _wsFile, m_enumAttFileOps, ref Cancel);
                  }
                  else
                  {
                     insertedFile = _miscUtil.HandleOfflineFileOperation(candidateInsertionDoc,
                                                                       _wsFile, m_enumAttFileOps, ref Cancel);
                  }

                  if (insertedFile != null)
                  {
                     // The collection is created on the first success, so it stays null when
                     // nothing was ever inserted.
                     if (m_aFiles == null)
                     {
                        m_aFiles = new WSFiles();
                     }

                     m_aFiles.Add(insertedFile);
                  }
               }
            }
         }

         catch (Exception ex)
         {
            // The exception is logged and then shown in a themed message box with its type,
            // message and full stack trace; files inserted before it remain in m_aFiles.
            Com.weldaVo.WorkSiteLib.LogHelper.PublishException(
                               Com.weldaVo.WorkSiteLib.ExceptionType.Item, ex, string.Empty);

            using (new Com.weldaVo.WorkSiteLib.EnableThemingInScope(true))
            {
               Com.weldaVo.WorkSiteLib.WSMessageBox.Show(
                                  LocalizableResources.ERROR_INSERTFILE.Replace("%1", _wsFile.FullName) + Environment.NewLine,
                                  ex.GetType().ToString() + Environment.NewLine + ex.Message,
                                  Com.weldaVo.WorkSiteLib.ExceptionHelper.GetCompleteStackTrace(ex));
            }
         }

         // Success means at least one file was produced, even if a later document failed or the
         // loop stopped early.
         if (m_aFiles != null && m_aFiles.Count > 0)
         {
            return true;
         }
         return false;

      }

      public IWSFiles SelectedFiles
      {
         // Returns the same collection Execute fills, which is null before the first successful
         // insert.
         get { return m_aFiles; }
      }

      public EnumAttemptFileOperation AttemptFileOperation
      {
         get { return m_enumAttFileOps; }
         set { m_enumAttFileOps = value; }
      }

      public IWSFile ActiveFile
      {
         set
         {
            _wsFile = (value) as WSFile;
         }
      }

      public virtual event EventHandler OnStatusChanged
      {
         // Handlers are accepted and discarded, and nothing here raises this event.
         add { }
         remove { }
      }

      /// <summary>
      /// Raised with null EventArgs on each Execute call that passes the active-file, application
      /// and container checks.
      /// </summary>
      public virtual event EventHandler OnSnapConnect;
   }
}
