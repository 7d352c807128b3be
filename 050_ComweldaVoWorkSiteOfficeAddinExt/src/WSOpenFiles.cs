/*
 * Implements a COM-visible open command for an Office host that lets the user choose how to open
 * documents from a document management store, then gathers the local file paths that result. The
 * host sets ApplicationObject, ApplicationMode, ParentWindowHandle and WSCache, then calls
 * Execute. Execute builds a list of open choices, shows a selection dialog through MiscUtil, maps
 * the chosen entry to a fixed command number and fills m_aFiles. Each document is checked out,
 * copied, versioned or fetched read-only through helpers that run IManExt commands with context
 * items, and the host reads FilesToOpen and FileOpenType afterwards. The co-authoring choice
 * bypasses the file list: it shares each document through a co-authoring command and opens it
 * directly in Word, Excel or PowerPoint.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime;

using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Com.Jaldenex.WorkSite.weldaVo;
using IManExt = Com.Jaldenex.Worksite.iManExt;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
 


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{ 
	/// <summary>
	/// With ClassInterfaceType.None, COM clients get no generated class interface and reach this
	/// object only through IWSOpenFiles and IWSCommandNotifications, after creating it by the
	/// ProgId or Guid below. The default member Name is what late-bound clients get when they use
	/// the object without naming a member.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)] 
    [ComVisible(true)] 
    [Guid("E1FF046A-574D-4918-97B0-8297898ADDCE")]
    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSOpenFiles")]
    [DefaultMemberAttribute("Name")]
    public class WSOpenFiles : IWSOpenFiles, IWSCommandNotifications
	{      
        /// <summary>
        /// Helper whose selection dialog leaves its results in SelectedCommands and SelDocs, which
        /// Execute and CoauthoringOpen read after the dialog returns; it also supplies
        /// DocFolderLocation for every checkout and copy.
        /// </summary>
        protected MiscUtil _miscUtil = new MiscUtil();
        /// <summary>
        /// Cache handed to the selection dialog. It is set through the WSCache property, whose
        /// setter uses an explicit cast and so throws InvalidCastException for any non-null object
        /// of another type.
        /// </summary>
        protected WSCache m_oWSCache;               

        //WS Interface, API call
        protected int m_hParentWnd;
        /// <summary>
        /// Files produced by the last Execute. The list is created on the first call and cleared at
        /// the start of each later call, so a caller must read FilesToOpen before running Execute
        /// again.
        /// </summary>
        protected WSFiles m_aFiles;
        /// <summary>
        /// Open type reported through FileOpenType. Execute overwrites it on every path that
        /// returns true, and a single read-only result in the document loop switches it for the
        /// whole batch.
        /// </summary>
        protected EnumFileOpenType m_enumOpenType;
        /// <summary>
        /// Host Office application object. Execute tests it for Word, Excel or PowerPoint, and the
        /// co-authoring helpers cast it to the matching interop Application type.
        /// </summary>
        protected object m_applicationObject;
        protected bool m_bEnabled;
        protected bool m_bVisible;
        /// <summary>
        /// Reset to false at the start of each Execute; apart from that, only the StatusChanged
        /// setter changes it.
        /// </summary>
        protected bool m_bStatusChanged;
        protected string m_sCaption;
        protected string m_sImage;
        protected string m_sMask;
        protected WSOptions m_wsOptions;
        /// <summary>
        /// Starts as EnumOff, in which Execute returns false at once, so a host must set
        /// ApplicationMode before the command can do anything.
        /// </summary>
        protected EnumApplicationMode _appMode;
        protected LogEvent _logEvent;
        protected FileUtil _fileUtil;

        //new 8.1 MU2 WorkSite interfaces
        protected WSApplication _wsApp;
        /// <summary>
        /// Passed to the online selection dialog as its starting location; the constructor sets it
        /// to null.
        /// </summary>
        protected string m_defaultLocation;
        protected string m_helpFile;
        protected string m_helpID;
        protected string m_sApplicationName;

        //non-static fields
        protected string m_sName;
        protected string m_sLabel;
        protected string m_sDescription;
        protected string m_sScreentip;
        protected string m_sSupertip;

        /// <summary>
        /// The defaults give an enabled, visible command in EnumOff mode with the normal open type.
        /// Name takes the value of ToString, which for this class without an override is its full
        /// type name. _wsApp is fetched once here and supplies the DMS used by the copy and
        /// new-version helpers.
        /// </summary>
        public WSOpenFiles()
		{
            m_enumOpenType = EnumFileOpenType.EnumFileNormal;
            m_hParentWnd = 0;

            m_bEnabled = true;
            m_bVisible = true;
            m_bStatusChanged = false;

            m_sCaption = null;
            m_sImage = null;
            m_sMask = null;
            _appMode = EnumApplicationMode.EnumOff;
            _logEvent = new LogEvent();
            _fileUtil = new FileUtil();

            m_sName = ToString();
            m_sLabel = LocalizableResources.LABEL_WORKSITEOPEN;
            m_sScreentip = "";
            m_sDescription = m_sSupertip = LocalizableResources.SUPERTIP_WSOPEN;
            _wsApp = WSApplication.GetWSApplication();
            m_defaultLocation = null;

        }		

		#region IWSOpenFiles Members
        
        /// <summary>
        /// Get the file list that is checked in, preview, saveas
        /// print, printpreview
        /// Invalid type will be for read only mode, new_open,custom_open,checkin
        /// getfile means only get operable by the following api
        /// </summary>
        public IWSFiles FilesToOpen
        {
            get { return m_aFiles; }
        }

        /// <summary>
        /// Get File Open command Type
        /// </summary>
        public EnumFileOpenType FileOpenType
        {
            get { return m_enumOpenType; }
        }

        /// <summary>
        /// Get the name of this WSCommand.  We implement this property.
        /// </summary>
        public virtual string Name
        {
            get { return m_sName; }
        }

        /// <summary>
        /// Check whether this WSCommand is enabled. We implement this property.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                // Returns false whenever MiscUtil reports the host as running inside another
                // container, whatever m_bEnabled holds. Before an application object is set, the
                // stored flag alone decides.
                if (m_applicationObject != null && MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                return m_bEnabled;
            }
        }

        /// <summary>
        /// Get or set the applicationMode for WSCommand. We implement this property.
        /// </summary>
        public virtual EnumApplicationMode ApplicationMode
        {
            set { _appMode = value; }
        }

        /// <summary>
        /// Execute the requested action in the selected File Open dialog mode 
        /// We implement this method.
        /// </summary>
        /// <param name="Cancel"> Whether to disable status change notification 
        /// to other WSCommands is returned by this optional parameter
        /// </param>
        public virtual bool Execute(ref bool Cancel)
        {
            LogHelper.Info("WsOpenFiles");
            // Reusing one list keeps the object returned by FilesToOpen the same across calls, so
            // a reference a caller kept from an earlier run is emptied here.
            if (m_aFiles == null)
            {
                m_aFiles = new WSFiles();
            }
            else
            {
                m_aFiles.Clear();
            }

            m_bStatusChanged = false;
            // Raises OnSnapConnect before any mode check, so subscribers are notified even when
            // the mode ends the call at once.
            SnapConnect();
            // Restart mode selects no documents: it reports EnumFileNewVersion with an empty file
            // list and returns true.
            if (_appMode == EnumApplicationMode.EnumRestart)
            {
                m_enumOpenType = EnumFileOpenType.EnumFileNewVersion;
                return true;
            }
            else if (_appMode == EnumApplicationMode.EnumOff)
            {
                return false;
            }
            else if (_appMode == EnumApplicationMode.EnumOnline)
            {
                // Online mode needs a live connection; without one, Cancel is set and no dialog is
                // shown.
                if (!WSApplication.GetWSApplication().Connected)
                {
                    Cancel = true;
                    return false;
                }
            }
         
            // iCount counts the filled entries in astrOption and is also the next free index;
            // every conditional entry below raises it by one.
            int iCount = 0;
            bool bEdit = true;
            
            // Three slots hold the first entries; each later entry first requests a length of
            // iCount + 1 from MiscUtil.Redim.
            string[] astrOption = new string[3];
            astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD1;
            astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD2;
            // Passive mode leaves the third preallocated slot unfilled, so a later entry in that
            // mode takes index 2.
            if (_appMode != EnumApplicationMode.EnumPassive)
            {
                astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD3;
            }

            if (_appMode == EnumApplicationMode.EnumOnline)
            {
                // In online mode iCount is 3 here, so this first request gives length 4 and the
                // entry goes to index 3.
                astrOption = (string[])MiscUtil.Redim(astrOption, iCount + 1);
                astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD4;
            }

            bool isWord = MiscUtil.IsValidApplication(m_applicationObject, "Word");
            bool isExcel = MiscUtil.IsValidApplication(m_applicationObject, "Excel");
            bool isPowerPoint = MiscUtil.IsValidApplication(m_applicationObject, "PowerPoint");

            // Copy-and-edit is offered only to Word and Excel hosts that MiscUtil.IsOffice2000
            // rejects.
            if ((isWord || isExcel) && !MiscUtil.IsOffice2000(m_applicationObject))
            {
                astrOption = (string[])MiscUtil.Redim(astrOption, iCount + 1);
                astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD5;
            }

            //Check that Coauthoring is installed and that a supported format was selected
            if (MiscUtil.IsCoauthoringInstalled() && _appMode==EnumApplicationMode.EnumOnline && (isWord || isExcel || isPowerPoint))
            {
                // The entry is also limited to online mode, so ClickOnce and passive sessions
                // never reach the co-authoring path.
                astrOption = (string[])MiscUtil.Redim(astrOption, iCount + 1);
                astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD7;
            }

            // Stays empty unless the local-open entry is added below; it is passed to the online
            // dialog together with the option list.
            string strLocalOpenText = string.Empty;
            // Local open is skipped only for a PowerPoint host that IsOffice2000 accepts.
            // Otherwise it still needs a host that is not in passive mode and permission from
            // CanWeShowThisMenuItem.
            if (!isPowerPoint || !MiscUtil.IsOffice2000(m_applicationObject))
            {
                if (!_miscUtil.IsPassiveMode(m_applicationObject) && _miscUtil.CanWeShowThisMenuItem("LOCALOPEN"))
                {
                    astrOption = (string[])MiscUtil.Redim(astrOption, iCount + 1);
                    astrOption[iCount++] = LocalizableResources.IDS_OPEN_CMD6;
                    strLocalOpenText = LocalizableResources.IDS_OPEN_CMD6;
                }
            }

            // Online and ClickOnce share the online dialog. Passive mode uses the offline dialog
            // with the same option list and edit flag.
            switch (_appMode)
            {
                case EnumApplicationMode.EnumOnline:
                case EnumApplicationMode.EnumClickOnce:
                    _miscUtil.GetOnlineFiles2(m_oWSCache, m_applicationObject, m_hParentWnd, string.Empty, astrOption, bEdit, true, strLocalOpenText, false, m_defaultLocation);
                    break;
                case EnumApplicationMode.EnumPassive:
                    _miscUtil.GetOfflineFiles(m_oWSCache, m_applicationObject, m_hParentWnd, string.Empty, astrOption, bEdit, true);
                    break;
            }

            // When the dialog leaves no selected command, the call ends with Cancel set.
            if (_miscUtil.SelectedCommands == null)
            {
                Cancel = true;
                return false;
            }

            // SelectedCommands is the zero-based index of the chosen entry in astrOption. The
            // fixed checks below treat 0 as edit, 1 as read-only, 2 as copy, 3 as new version, 4
            // as copy-and-edit, 5 as local open and 6 as co-authoring. Because entries are appended
            // conditionally, the chosen entry is first mapped back to that fixed number by its text.
            int nCommand = Convert.ToInt32(_miscUtil.SelectedCommands);
            // Example: online in a Word host with co-authoring installed and local open allowed,
            // the list is CMD1, CMD2, CMD3, CMD4, CMD5, CMD7, CMD6. Choosing index 5 finds CMD7
            // and yields 6; index 6 finds CMD6 and yields 5. An index outside 0 to iCount - 1 is
            // left unmapped.
            if (nCommand >= 0 && nCommand < iCount)
            {
                nCommand = Array.IndexOf(new string[] { LocalizableResources.IDS_OPEN_CMD1, LocalizableResources.IDS_OPEN_CMD2, LocalizableResources.IDS_OPEN_CMD3, LocalizableResources.IDS_OPEN_CMD4, LocalizableResources.IDS_OPEN_CMD5, LocalizableResources.IDS_OPEN_CMD6, LocalizableResources.IDS_OPEN_CMD7 }, astrOption[nCommand]);
            }

            //Enter the coauthoring open function
            if (nCommand == 6)
            {
                // Co-authoring handles every selected document itself and adds none to m_aFiles.
                // Cancel is then set and false returned even when the documents opened. The call
                // sits before the try block, so an exception from it leaves Execute unhandled.
                CoauthoringOpen(isWord, isExcel, isPowerPoint);
                Cancel = true;
                return false;
            }	

            // Local open returns before the document loop with EnumFileNewVersion and an empty
            // list, the same result as Restart mode.
            if (nCommand == 5)
            {
                //handles the case when the selcomd is a local file. nCommand = 5;
                m_enumOpenType = EnumFileOpenType.EnumFileNewVersion;
                return true;
            }

            // Set before the loop. Edit, copy and new version all start as EnumFileNormal, as does
            // any other unmatched number, including -1.
            if (nCommand == 1)
            {
                m_enumOpenType = EnumFileOpenType.EnumFileReadOnly;
            }
            else if (nCommand == 4)
            {
                m_enumOpenType = EnumFileOpenType.EnumFileCopyAndEdit;
            }
            else
            {
                m_enumOpenType = EnumFileOpenType.EnumFileNormal;
            }
            
            
            try
            {
                // Only numbers 0 to 5 with a non-null selection enter the loop; otherwise Execute
                // returns true with an empty list.
                if ((nCommand >= 0) && (nCommand <= 5) && _miscUtil.SelDocs != null)
                {
                    // A selection that is not an object array cancels the whole command.
                    object[] selDocs = _miscUtil.SelDocs as object[];
                    if (selDocs == null)
                    {
                        Cancel = true;
                        return false;
                    }
                    
                    foreach (object obj in selDocs)
                    {
                        bool bRO = false;
                        string strPortableFile = string.Empty;
                        NRTDocument manDoc;
                        IManDocument manOutDoc = null;
                        
                        // Passive selections are already document objects, while online ones are
                        // resolved through GetIManDocumentFromObject; in either case the result
                        // must be an NRTDocument.
                        if (_appMode == EnumApplicationMode.EnumPassive)
                        {
                            manDoc = obj as NRTDocument;
                        }
                        else
                        {
                            manDoc = _miscUtil.GetIManDocumentFromObject(obj) as NRTDocument;
                        }

                        // The first item that does not resolve stops the loop, and files from
                        // earlier items stay in the list.
                        if (manDoc == null)
                        {
                            break;
                        }


                        if (_appMode == EnumApplicationMode.EnumPassive)
                        {
                            // In passive mode, echo documents are opened through
                            // PortableOpenEchoDocument unless read-only was chosen; a failure
                            // there sets Cancel and stops the loop.
                            if (((iPortable.ICustomDocument)(manDoc as iPortable.CustomDocument)).IsEchoDocument == true)
                            {
                                if (nCommand != 1)
                                {
                                    if (!_miscUtil.PortableOpenEchoDocument(manDoc, ref bRO))
                                    {
                                        Cancel = true;
                                        break;
                                    }
                                }
                            }

                            // The local path comes from the operable-file-location attribute. An
                            // empty value shows an incomplete-profile message and stops the loop.
                            strPortableFile = manDoc.GetAttributeByID(AttributeID.atOperableFileLocation) as string;
                            if (string.IsNullOrEmpty(strPortableFile))
                            {
                                MessageBox.Show(LocalizableResources.IDS_MSG_INCOMPLETEPROFILE, LocalizableResources._WORKSITE, MessageBoxButtons.OK);
                                Cancel = true;
                                break;
                            }
                        }
                        else
                        {
                            IManDocument manD = manDoc as IManDocument;
                            // Edit (0) and copy-and-edit (4) both check the document out to the
                            // portable folder; they differ only in the open type already set
                            // above.
                            if (nCommand == 0 || nCommand == 4)
                            {
                                strPortableFile = _miscUtil.CheckoutToPortableDirectory(
                                    manD,
                                    ref bRO,
                                    out manOutDoc,
                                    _miscUtil.DocFolderLocation,
                                    false, false, false,
                                    false,
                                    m_hParentWnd,
                                    false);
                            }
                            else if (nCommand == 1)
                            {
                                m_enumOpenType = EnumFileOpenType.EnumFileReadOnly;
                                // Read-only gets its file from GetReadOnlyFileinPortableDirectory
                                // instead of a checkout, and sets the type again here.
                                strPortableFile = _miscUtil.GetReadOnlyFileinPortableDirectory(manD, _miscUtil.DocFolderLocation, false);

                            } else if (nCommand == 2)
                            {
                                // Copy (2) and new version (3) run IManExt commands through the
                                // helpers below. These return an empty path on failure and may
                                // supply a different output document.
                                strPortableFile = CopyDocumentAndOpen(manD, ref bRO, out manOutDoc, _miscUtil.DocFolderLocation);
                            }
                            else if (nCommand == 3)
                            {
                                strPortableFile = OpenNewVersionDocument(manD, ref bRO, out manOutDoc, _miscUtil.DocFolderLocation);
                            }

                            // A read-only result from any helper switches the shared open type, so
                            // one read-only file marks the whole batch as read-only.
                            if (bRO)
                            {
                                m_enumOpenType = EnumFileOpenType.EnumFileReadOnly;
                            }
                        }

                        
                        // Only a non-empty path is added. A document whose helper returned no path
                        // is skipped, and the loop goes on to the next one.
                        if (!string.IsNullOrEmpty(strPortableFile))
                        {
                            WSFile wsf = new WSFile();
                            wsf.FullName = strPortableFile;
                            m_aFiles.Add(wsf);
                           
                            // When no helper supplied an output document, one is looked up from
                            // the local path according to the mode before the recent-files call.
                            if (manOutDoc == null)
                            {
                                if (_appMode == EnumApplicationMode.EnumOnline || _appMode == EnumApplicationMode.EnumClickOnce)
                                {
                                    manOutDoc = MiscUtil.OnlineGetPrintingDocumentFromFilename(strPortableFile) as IManDocument;
                                }
                                else if (_appMode == EnumApplicationMode.EnumPassive)
                                {
                                    manOutDoc = MiscUtil.GetPortableDocumentFromPath(strPortableFile) as IManDocument;
                                }
                            }

                            MiscUtil.AddWorkSiteNRLtoRecentFiles(m_applicationObject, manOutDoc);

                            // Only the name after the last backslash is passed on:
                            // C:\tmp\report.docx gives report.docx, and a path with no backslash
                            // passes through unchanged.
                            string sFileName = strPortableFile;
                             int nLocation = sFileName.LastIndexOf("\\");
                            if (nLocation >= 0)
                            {
                                sFileName = sFileName.Substring(nLocation + 1);
                            }
                            _miscUtil.CloseFileInBackground( m_applicationObject, sFileName);
                        }
                    }
                }
                // A break from the loop also reaches this line, so Execute can return true while
                // Cancel is set and m_aFiles holds only the earlier files.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception in the loop is logged and shown with its full stack trace, and
                // Execute then returns false; files already added stay in m_aFiles.
                LogHelper.PublishException(ExceptionType.ExInfo, ex);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_DOCOPEN + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }
            
            return false;
        }

        /// <summary>
        /// Checks out each selected document, runs the co-authoring share command on the
        /// checked-out document, then opens it through the helper for the host. Word is tested
        /// first, then Excel, then PowerPoint. SelDocs is read as an object array, as in Execute. A
        /// document that does not resolve, or whose checkout yields no path, is skipped without
        /// stopping the loop. The NotSupportedException branch is reached only when none of the
        /// three flags is set.
        /// </summary>
        private void CoauthoringOpen(bool isWord, bool isExcel, bool isPowerPoint)
        {
            object[] selDocs = _miscUtil.SelDocs as object[];
            int count = selDocs.Length;
            for (int i = 0; i < count; i++)
            {
               IManDocument manDoc = _miscUtil.GetIManDocumentFromObject(selDocs[i]);
               if (manDoc != null)
                {
                    bool readOnly = false;
                    IManDocument manOutDoc = null;
                    string portableFileName = _miscUtil.CheckoutToPortableDirectory(
                        manDoc,
                        ref readOnly,
                        out manOutDoc,
                        _miscUtil.DocFolderLocation,
                        false, false, false,
                        false,
                        m_hParentWnd,
                        false);
                    if (!string.IsNullOrEmpty(portableFileName))
                    {
                        if (isExcel || isPowerPoint)
                        {
                            System.Windows.Forms.Application.EnableVisualStyles();
                        }                    
                        CoauthorShare(manOutDoc);

                        if (isWord)
                        {
                            WordPostCoauthorStart(manOutDoc, portableFileName);
                        }
                        else if (isExcel)
                        {
                            ExcelPostCoauthorStart(manOutDoc, portableFileName);
                        }
                        else if (isPowerPoint)
                        {
                            PowerPointPostCoauthorStart(manOutDoc, portableFileName);
                        }
                        else
                        {
                            throw new NotSupportedException();
                        }
                      
                     }
                }
            }
        }
        
        /// <summary>
        /// A document that is not yet co-authored has its portable copy opened in this PowerPoint
        /// instance as editable, titled and with a window. A co-authored document is opened from
        /// its CheckoutPath in a new host process through ShellOpen; any failure is reported with
        /// that path. The portable copy and its .prf sibling are then deleted.
        /// </summary>
        private void PowerPointPostCoauthorStart(IManDocument manDoc, string portableFileName)
        {
            PowerPoint.Application pptApp = m_applicationObject as PowerPoint.Application;
            if (!MiscUtil.IsCoauthoredDocument(manDoc))
            {
                pptApp.Presentations.Open(portableFileName,
                                                                Office.MsoTriState.msoFalse,
                                                                Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);
            }
            else
            {
                try
                {
                    ShellOpen(manDoc.CheckoutPath);
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.ExInfo, ex);
                    MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath),
                                             LocalizableResources._WORKSITE,
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
                
               CleanupPortable(portableFileName);
            }
        }
        
        /// <summary>
        /// Follows the same split as the PowerPoint helper. A document that is not yet co-authored
        /// opens its portable copy as a workbook, with every optional argument left to Excel's
        /// default. For a co-authored one the user answers a yes/no question: Yes hands
        /// CheckoutPath to Process.Start, which uses the shell's default handler, and No opens it
        /// in a new host process through ShellOpen. In both branches the Workbooks collection is
        /// released.
        /// </summary>
        private void ExcelPostCoauthorStart(IManDocument manDoc, string portableFileName)
        {
            Excel.Application xlApp = m_applicationObject as Excel.Application;
            Excel.Workbooks wBooks = xlApp.Workbooks;
            if (!MiscUtil.IsCoauthoredDocument(manDoc))
            {
                wBooks.Open(portableFileName, 
                                  Type.Missing, 
                                  Type.Missing, 
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing,
                                  Type.Missing);
                MiscUtil.ComReleaseStatic(wBooks);
            }
            else
            {
                try
                {
                    if (MessageBox.Show(LocalizableResources.IDS_QUESTION_OPENEXCELONLINE,
                                                         LocalizableResources._WORKSITE,
                                                         MessageBoxButtons.YesNo,
                                                         MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Process.Start(manDoc.CheckoutPath);
                    }
                    else
                    {
                        ShellOpen(manDoc.CheckoutPath);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.ExInfo, ex);
                    MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath),
                                             LocalizableResources._WORKSITE,
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
                       
                CleanupPortable(portableFileName);
                MiscUtil.ComReleaseStatic(wBooks);
            }            
        }
        
        /// <summary>
        /// A document that is not yet co-authored has its portable copy opened in this Word
        /// instance, with every optional argument set to Type.Missing. The interop Open method
        /// takes each argument by ref, which is why they are held in locals. A co-authored document
        /// is opened from its CheckoutPath in a new host process, and its portable copy is then
        /// deleted.
        /// </summary>
        private void WordPostCoauthorStart(IManDocument manDoc, string portableFileName)
        {
            Word.Application wdApp = m_applicationObject as Word.Application;
            if (!MiscUtil.IsCoauthoredDocument(manDoc))
            {
                Word.Documents docs = wdApp.Documents;
                object strFilePath = portableFileName;
                object read = Type.Missing;
                object miss = Type.Missing;
                object bRead = Type.Missing;
                object bEdit = Type.Missing;

                object addToMRU = Type.Missing;
                object encoding = Type.Missing;
                object confirmConverions = Type.Missing;
                object sourceDocPath = Type.Missing;
                object passWorkDoc = Type.Missing;
                object passTemplateDoc = Type.Missing;
                object revert = Type.Missing;
                object wordOpenType = Type.Missing;
                object xmlTransform = Type.Missing;
                object format = Type.Missing;
                object visible = Type.Missing;

                docs.Open(ref strFilePath, ref miss, ref read, ref bRead, ref bEdit, ref addToMRU, ref encoding,
                    ref confirmConverions, ref sourceDocPath, ref passWorkDoc, ref passTemplateDoc, ref revert, ref wordOpenType, ref xmlTransform, ref format, ref visible);
            }
            else
            {
                try
                {
                    ShellOpen(manDoc.CheckoutPath);
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.ExInfo, ex);
                    MessageBox.Show(LocalizableResources.ERROR_OPENCOAUTHOREDDOCUMENT.Replace("%1", manDoc.CheckoutPath),
                                             LocalizableResources._WORKSITE,
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                }
                
                CleanupPortable(portableFileName);
            }
        }
        
        /// <summary>
        /// Starts another instance of the current process's executable with the OPEN verb and the
        /// path or URL as its argument, so the host application itself opens it. The quotes keep a
        /// path with spaces as one argument. Failures surface as exceptions, which every caller
        /// catches and reports.
        /// </summary>
        private void ShellOpen(string filePathOrUrl)
        {
            ProcessStartInfo si = new ProcessStartInfo();
            si.Arguments = string.Format("\"{0}\"", filePathOrUrl);
            si.UseShellExecute = true;
            si.FileName = Process.GetCurrentProcess().MainModule.FileName;
            si.Verb = "OPEN";
            Process.Start(si);
        }
        
        /// <summary>
        /// Removes any item of the same name before adding, so a repeated name ends up with the new
        /// value; a failing Remove is ignored. A failing Add is logged, shown with its stack trace
        /// and written to the event log, and the caller carries on.
        /// </summary>
        private void SetContextItem(IManExt.ContextItems contextItems, string name, object value)
        {
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch
                {
                }
                contextItems.Add(name, value);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.ExInfo, ex);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1", name) + Environment.NewLine, ex.GetType() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
                _logEvent.LogErrorEvent(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the named item, or null when the lookup throws, so the caller cannot tell a
        /// missing name from a stored null.
        /// </summary>
        private object GetContextValue(IManExt.ContextItems contextItems, string name)
        {
            object value = null;
            try
            {
                value = contextItems.Item(name);
            }
            catch
            {
                value = null;
            }
            return value;
        }

        /// <summary>
        /// Creates the co-authoring share command by ProgID and runs it on one document. The
        /// context items carry the session, the parent window, the host name and the mode. Online
        /// mode sets no AppMode item, ClickOnce sets its own value, and any other mode is sent as
        /// portable. The offsite DMS is added only when the application reports one. If the created
        /// object is not an ICommand, NotSupportedException is thrown.
        /// </summary>
        private void CoauthorShare(IManDocument manDoc)
        {
            IManExt.ICommand cmdCoAuthorShare = Activator.CreateInstance(Type.GetTypeFromProgID("IManExtCoAuthor.CoAuthorShareCmd")) as IManExt.ICommand;

            if (cmdCoAuthorShare == null)
            {
                throw new NotSupportedException("failed to create co-authoring share command");
            }
            IManExt.ContextItems contextItems = new IManExt.ContextItemsClass();
            SetContextItem(contextItems, "NRTDMS", manDoc.Database.Session.DMS);
            SetContextItem(contextItems, "SelectedIManSession", manDoc.Database.Session);
            SetContextItem(contextItems, "ParentWindow", m_hParentWnd);
            SetContextItem(contextItems, "IManExt.CalledFromIntegration", true);
            SetContextItem(contextItems, "ApplicationName", _miscUtil.GetApplicationName(m_applicationObject));
            if (WSApplication.GetWSApplication().OffSiteDMS != null)
            {
                SetContextItem(contextItems, "OffsiteDMS", WSApplication.GetWSApplication().OffSiteDMS);
            }

            if (_appMode == EnumApplicationMode.EnumClickOnce)
            {
                SetContextItem(contextItems, "IManExt.AppMode", IManExt.enumAppMode.enumAppModeClickOnce);
            }
            else if (_appMode != EnumApplicationMode.EnumOnline)
            {
                SetContextItem(contextItems, "IManExt.AppMode", IManExt.enumAppMode.enumAppModePortable);
            }
            
            // The document goes in as a one-element NRTDocument array; a document that is not an
            // NRTDocument becomes a null element.
            NRTDocument[] manDocs = {manDoc as NRTDocument};
            SetContextItem(contextItems, "SelectedNRTDocuments", manDocs);
            cmdCoAuthorShare.Initialize(contextItems);
            cmdCoAuthorShare.Execute();

        }

        /// <summary>
        /// Deletes the portable copy and its sibling .prf file, clearing the read-only attribute
        /// first because FileInfo.Delete fails on read-only files. For C:\tmp\memo.docx the sibling
        /// is C:\tmp\memo.prf. Errors are swallowed, so a failure on the first file also skips the
        /// second.
        /// </summary>
        private void CleanupPortable(string portableFileName)
        {
            try
            {
                FileInfo fi = new FileInfo(portableFileName);
                if (fi.Exists)
                {
                    fi.IsReadOnly = false;
                    fi.Delete();
                }

                fi = new FileInfo(Path.ChangeExtension(portableFileName, ".prf"));
                if (fi.Exists)
                {
                    fi.IsReadOnly = false;
                    fi.Delete();
                }
            }
            catch (Exception)
            {
            }
            
        }
        #region IWSOpenFiles Members
      
        /// <summary>
        /// Get the caption that appears in the menu. We implement this property.
        /// </summary>
        public virtual string Caption
        {
            get { return m_sCaption; }
        }
        
        /// <summary>
        /// Set the application name WGN, WGO, Excel,...
        /// the information will be used to save config to registry for
        /// Defaulft file action, bReadOnly, bEdit...
        /// </summary>
        public virtual string ApplicationName
        {
            set { m_sApplicationName = value; }
        }

        /// <summary>
        /// Set the Application Object that this WSCommand interfaces with. We implement this property.
        /// </summary>
        public virtual object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        /// <summary>
        /// Set the application parent WindowHandle.
        /// We use this property for push/pop message box for workspace login
        /// when user is offline mode ? maybe set to null, OPEN, SAVE, SAVE_AS
        ///</summary>
        public virtual int ParentWindowHandle
        {
            // Used as the owner for the selection dialog and the checkout, and as the ParentWindow
            // context item for every IManExt command.
            set{ m_hParentWnd = value; }
        }

        /// <summary>
        /// Get or set the status changed flag of this WSCommand.
        /// We use this property to remember whether this WSCommand changed status. We implement this property.
        /// </summary>
        public virtual bool StatusChanged
        {
            get { return m_bStatusChanged; }
            set { m_bStatusChanged = value; }
        }

        /// <summary>
        /// Get the image resource name for this WSCommand.  We implement this property.
        /// </summary>
        public virtual string Image
        {
            get{ return m_sImage; }
        }

        /// <summary>
        /// Get a mask that tells which image pixels should be treated as transparent. We implement this property.
        /// </summary>
        public virtual string Mask
        {
            get { return m_sMask; }
        }

        /// <summary>
        /// Check whether this WSCommand is visible. We implement this property.
        /// </summary>
        public virtual bool Visible
        {
            get
            {
                // Hidden in Restart mode, where Execute returns a new-version result without
                // showing a dialog.
                if (_appMode == EnumApplicationMode.EnumRestart)
                {
                    return false;
                }

                return m_bVisible;
            }
        }

       /// <summary>
		/// In WSOpenFiles save, saveas.
		/// </summary>
		public virtual object WSCache 
        {
			get { return m_oWSCache; }
			set { m_oWSCache = (WSCache)value; }
		}

        public virtual WSOptions WSOptions 
        {
            get { return m_wsOptions; }
            set { m_wsOptions = value; }
        }
        #endregion

        public virtual string HelpFile
        {
            get { return m_helpFile; }
            set { m_helpFile = value; }
        }

        public virtual string HelpID
        {
            get { return m_helpID; }
            set { m_helpID = value; }
        }

        public virtual string Label
        {
            get { return m_sLabel; }
        }

        public virtual string Description
        {
            get { return m_sDescription; }
        }

        public virtual string Screentip
        {
            get { return m_sScreentip; }
        }

        public virtual string Supertip
        {
            get { return m_sSupertip; }
        }


        #region show Private Method
		
        /// <summary>
        /// Runs IManExt CopyAndOpenCmd on one document and returns the local path the command
        /// leaves in the IManExt.OpenCmd.ING.FileLocation item, or an empty string when none is set
        /// or anything throws. Office windows are disabled while the command runs and re-enabled in
        /// finally, even on error. Once a path is found, the read-only flag and the new document
        /// are read from context items. Each lookup failure is ignored, so bReadOnly keeps its
        /// incoming value and iManOutDoc stays null.
        /// </summary>
        private string CopyDocumentAndOpen(IManDocument iManDoc, ref bool bReadOnly, out IManDocument iManOutDoc, string strFolderLocation)
        {
            string sLocalFile = "";
            iManOutDoc = null;
            try
            {
                IManExt.CopyAndOpenCmd copyAndOpenCmd = new IManExt.CopyAndOpenCmd();
                IManExt.ContextItems ctlItems = new IManExt.ContextItems();

                #region Add Context Items
                // Wrapping the document in a DispatchWrapper makes COM receive it as an IDispatch
                // element. The same one-element array serves both selection keys.
                DispatchWrapper[] dw = new DispatchWrapper[1];
                dw.SetValue(new DispatchWrapper(iManDoc), 0);
                ctlItems.Add("SelectedNRTDocuments", dw);
                ctlItems.Add("SelectedIManObjects", dw);
                dw.SetValue(null, 0);

                ctlItems.Add("NRTDMS", _wsApp.DMS);
                ctlItems.Add("IManExt.OpenCmd.Integration", true);

                ctlItems.Add("ParentWindow", m_hParentWnd);

                if (!string.IsNullOrEmpty(strFolderLocation))
                {
                    ctlItems.Add("IManExt2.DocOpenLocation", strFolderLocation);
                }


                #endregion
          
                copyAndOpenCmd.Initialize(ctlItems);
                MiscUtil.EnableOfficeWindows(false);
                copyAndOpenCmd.Execute();

                MiscUtil.EnableOfficeWindows(true);
                string sLocalFilePath = _miscUtil.TryGetContextItem(ctlItems, "IManExt.OpenCmd.ING.FileLocation") as string;
                if (!string.IsNullOrEmpty(sLocalFilePath))
                {
                    sLocalFile = sLocalFilePath;
                    if (_miscUtil.GetPreserveOldVersionInfo() == 1)
                    {
                        _miscUtil.SetNewVersionFlagOff(sLocalFile, true, true);
                    }

                    try
                    {
                        bReadOnly = (bool)ctlItems.Item("IManExt.OpenCmd.ING.ReadOnly");
                    }
                    catch
                    {
                    }

                    object tempObject = null;
                    try
                    {
                        tempObject = ctlItems.Item("IManExt.OpenCmd.NewVersion");
                    }
                    catch
                    {
                    }

                    if (tempObject != null)
                    {
                        IManDocument tempDoc = _miscUtil.GetFirstDocumentFromSafeArray(tempObject);
                        if (tempDoc != null)
                        {
                            iManOutDoc = tempDoc;
                        }
                    }                   
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(ExceptionType.ExInfo, exc);
                using (new EnableThemingInScope(true))
                {
                    // The error text names the document as number_version(database); for example,
                    // document 1234 version 2 in database Main gives 1234_2(Main).
                    StringBuilder docInfo = new StringBuilder(iManDoc.Number);
                    docInfo.Append("_");
                    docInfo.Append(iManDoc.Version.ToString());
                    docInfo.Append("(");
                    docInfo.Append(iManDoc.Database.Name);
                    docInfo.Append(")");

                    WSMessageBox.Show(LocalizableResources.ERROR_DOCCOPYANDOPEN.Replace("%1", docInfo.ToString()) + Environment.NewLine, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
            }

            return sLocalFile;
        }
		
        /// <summary>
        /// Opens a new version of the document through a customized open-as-new-version command
        /// when CustomizedCommand supplies one, and falls back to CopyNewVerOpenCmd otherwise.
        /// Unlike the copy helper, it also passes the document's session. A null session shows a
        /// not-logged-in message and returns an empty string before the command runs. The path,
        /// read-only flag and new document are read back from context items as in
        /// CopyDocumentAndOpen, and finally re-enables Office windows on every exit.
        /// </summary>
        private string OpenNewVersionDocument(IManDocument iManDoc, ref bool bReadOnly, out IManDocument iManOutDoc, string strFolderLocation)
		{
            string sLocalFile = "";
            iManOutDoc = null;
            try
            {
                CustomizedCommand customizedCommand = new CustomizedCommand();
                // The explicit cast throws InvalidCastException when the customized command is
                // non-null but not an ICommand; only a null result falls back to the stock
                // command.
                IManExt.ICommand newVerCmd = (IManExt.ICommand)customizedCommand.GetOpenAsNewVersionCommand();
                if (newVerCmd == null)
                {
                    newVerCmd = new IManExt.CopyNewVerOpenCmd();
                }
                IManExt.ContextItems ctlItems = new IManExt.ContextItems();
                #region Add Context Items
                DispatchWrapper[] dw = new DispatchWrapper[1];
                dw.SetValue(new DispatchWrapper(iManDoc), 0);
                ctlItems.Add("SelectedNRTDocuments", dw);
                dw.SetValue(null, 0);

                IManSession nrtSession = iManDoc.Database.Session;

                if (nrtSession == null)
                {
                    WSMessageBox.Show(LocalizableResources.IDS_MSG_SESSIONNOTLOGGEDIN, "");
                    return sLocalFile;
                }
                                
                DispatchWrapper[] newDw = new DispatchWrapper[1];
                newDw.SetValue(new DispatchWrapper(nrtSession), 0);
                ctlItems.Add("SelectedNRTSessions", newDw);
                newDw.SetValue(null, 0);

                ctlItems.Add("NRTDMS", _wsApp.DMS);
                ctlItems.Add("IManExt.OpenCmd.Integration", true);
                ctlItems.Add("ParentWindow", m_hParentWnd);
                if (!string.IsNullOrEmpty(strFolderLocation))
                {
                    ctlItems.Add("IManExt2.DocOpenLocation", strFolderLocation);
                }
                #endregion

                newVerCmd.Initialize(ctlItems);
                MiscUtil.EnableOfficeWindows(false);
                newVerCmd.Execute();

                MiscUtil.EnableOfficeWindows(true);

                string sLocalOpenFilePath = string.Empty;
                // If the lookup fails, the path stays empty and the method returns an empty
                // string.
                try
                {
                    sLocalOpenFilePath = ctlItems.Item("IManExt.OpenCmd.ING.FileLocation") as string;
                }
                catch
                {
                }

                if (!string.IsNullOrEmpty(sLocalOpenFilePath))
                {
                    sLocalFile = sLocalOpenFilePath;

                    if (_miscUtil.GetPreserveOldVersionInfo()==1)		
                    {                        
                        _miscUtil.SetNewVersionFlagOff(sLocalFile, true, true);
                    }

                    try
                    {
                        bReadOnly = (bool)ctlItems.Item("IManExt.OpenCmd.ING.ReadOnly");
                    }
                    catch
                    {
                    }

                    object tempObject = null;
                    try
                    {
                        tempObject = ctlItems.Item("IManExt.OpenCmd.NewVersion");
                    }
                    catch
                    {
                    }

                    if (tempObject != null)
                    {
                        IManDocument tempDoc = _miscUtil.GetFirstDocumentFromSafeArray(tempObject);
                        if (tempDoc != null)
                        {
                            if (_miscUtil.GetPreserveOldVersionInfo()==1)		
                            {
                                _miscUtil.SetNewVersionFlagOff(sLocalFile, true, true);
                            }

                            iManOutDoc = tempDoc;
                            tempDoc = null;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LogHelper.PublishException(ExceptionType.ExInfo, exc);
                using (new EnableThemingInScope(true))
                {
                    StringBuilder docInfo = new StringBuilder(iManDoc.Number);
                    docInfo.Append("_");
                    docInfo.Append(iManDoc.Version.ToString());
                    docInfo.Append("(");
                    docInfo.Append(iManDoc.Database.Name);
                    docInfo.Append(")");

                    WSMessageBox.Show(LocalizableResources.ERROR_DOCNEWVERSIONANDOPEN.Replace("%1", docInfo.ToString()) + Environment.NewLine, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
                }
            }
            finally
            {
                MiscUtil.EnableOfficeWindows(true);
            }

            return sLocalFile;
		}
        #endregion
        
        
        #region SnapConnect, AddIn don't implement
        /// <summary>
        /// Subscriptions are accepted and discarded, so handlers added here are never called.
        /// </summary>
        public event EventHandler OnStatusChanged
        {
            add { }
            remove { }
        }
        
        //Application Notify AdIn
        //WSCommandsEventNotifier event
        public event EventHandler OnSnapConnect;
          
        /// <summary>
        /// Passes null as the event arguments, so handlers must not rely on that parameter; with no
        /// subscribers, nothing happens.
        /// </summary>
        protected void SnapConnect()  //don't populate button click
        {
            if (OnSnapConnect != null)
            {
                OnSnapConnect(this, null);
            }
        }
        #endregion
    #endregion       
        
    }
	
}
