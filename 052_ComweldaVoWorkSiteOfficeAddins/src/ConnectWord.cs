/*
 * Handles Microsoft Word application events for a document-management add-in, routing Word
 * documents and protected-view windows to a shared command manager. Every handler opens with
 * EnterOfficeEventHandling and ends with LeaveOfficeEventHandling, each only when the manager is
 * non-null, and most do nothing else but hand their COM arguments to ComRelease. The
 * protected-view handlers connect sessions, update captions, approve edits or queue read-only
 * files for cleanup, and only for files the file utility recognises as repository documents.
 * DocumentOpen takes an optional XML snapshot, turns off Word's update-links-at-open option on the
 * first visible open, and then connects and updates the caption and links; Quit later restores
 * that option. DocumentOpen, Quit and UpdateLinks read m_wdApp, which the constructor does not
 * set, so it must be assigned before Word starts raising events.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

using Jaldenex.Worksite.Common;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Win32;
using System.ComponentModel;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
    // combine connect.cs(connectword.wdapp.cs) into one file. The corresponding outlook class renames Application to connect. Here we can not change connectword because it will fight with the
    // classname in wordapplicationclass.cs
    public partial class ConnectWord:DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Supplied by the constructor; it also yields the misc utilities and the extensibility
        /// object whose callbacks are wired there.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private FileUtil _fileUtil;
        /// <summary>
        /// The Word application used for Options, Documents, Visible and NormalTemplate; it stays
        /// null until assigned from elsewhere in the class.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application m_wdApp;
        private LogEvent _logEvent;

        bool g_boolDocumentOpenCalled;
        /// <summary>
        /// Holds the normal template's Saved flag as ConnectWord_ApplicationMenuPreChange read it,
        /// taken just before an application menu change.
        /// </summary>
        bool _Saved;
        private MiscUtils _miscUtils;
        bool boolDocumentChangingNames;
        /// <summary>
        /// A COM error code stored as a signed 32-bit integer, matching how COMException.ErrorCode
        /// reports it.
        /// </summary>
        private const int ERR_COMMAND_FAILED = -2146824090;
        bool _bDisableFilePrint, _bLogPrintHistoryFromDialog;
        /// <summary>
        /// When true, the next DocumentChange refreshes the menubar and UI once and then clears the
        /// flag.
        /// </summary>
        private bool _bUpdateMenu = false;

        // Constants for Word 2007 SaveAs Indices
        const int WORD2007SAVEFORMATINDEX_DOCX = 0;
        const int WORD2007SAVEFORMATINDEX_DOCM = 1;
        const int WORD2007SAVEFORMATINDEX_972003DOC = 2;
        const int WORD2007SAVEFORMATINDEX_DOTX = 3;
        const int WORD2007SAVEFORMATINDEX_DOTM = 4;
        const int WORD2007SAVEFORMATINDEX_972003DOT = 5;
        const int WORD2007SAVEFORMATINDEX_SINGLEFILEWEB = 6;
        const int WORD2007SAVEFORMATINDEX_HTML = 7;
        const int WORD2007SAVEFORMATINDEX_FILTEREDHTML = 8;
        const int WORD2007SAVEFORMATINDEX_RTF = 9;
        const int WORD2007SAVEFORMATINDEX_TEXT = 10;
        const int WORD2007SAVEFORMATINDEX_WORDXML = 11;
        const int WORD2007SAVEFORMATINDEX_WORD2003XML = 12;
        /// <summary>
        /// Counts the save-format indices above, which run from 0 to 12.
        /// </summary>
        const int NUMBER_OF_FORMATS = 13;

        // Constants for Word2007 SaveAs Extensions
        const string WORD2007EXTENSION_DOCX = "docx";
        const string WORD2007EXTENSION_DOCM = "docm";
        const string WORD2007EXTENSION_972003DOC = "doc";
        const string WORD2007EXTENSION_DOTX = "dotx";
        const string WORD2007EXTENSION_DOTM = "dotm";
        const string WORD2007EXTENSION_972003DOT = "dot";
        const string WORD2007EXTENSION_SINGLEFILEWEB = "mhtml";
        const string WORD2007EXTENSION_HTML = "html";
        /// <summary>
        /// HTML and filtered HTML share one extension, so the extension alone cannot tell which of
        /// those two formats was picked.
        /// </summary>
        const string WORD2007EXTENSION_FILTEREDHTML = "html";
        const string WORD2007EXTENSION_RTF = "rtf";
        const string WORD2007EXTENSION_TEXT = "txt";
        const string WORD2007EXTENSION_WORDXML = "xml";
        /// <summary>
        /// Word XML and Word 2003 XML also share an extension, so mapping an extension back to an
        /// index gives more than one answer for "html" and "xml".
        /// </summary>
        const string WORD2007EXTENSION_WORD2003XML = "xml";
        /// <summary>
        /// PDF and XPS have extensions but no matching save-format index above.
        /// </summary>
        const string WORD2007EXTENSION_PDF = "pdf";
        const string WORD2007EXTENSION_XPS = "xps";

        private string sFileOpenLocation;
        const int WSEXT_MAX_FILEPATH = 220;

        /// <summary>
        /// A COM connection point and its cookie, the pair that Advise and Unadvise use; the
        /// constructor starts them as null and 0.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;

        int m_Cookie;

        /// <summary>
        /// Three states: -1 means Word's setting has not been read yet, 1 means Word had
        /// update-links-at-open on, and 0 means it had it off.
        /// </summary>
        private int UpdateLinksAtOpen = -1;
        /// <summary>
        /// Type.Missing is the usual placeholder for omitted optional arguments in Word interop
        /// calls.
        /// </summary>
        private object missing = Type.Missing;
        /// <summary>
        /// Three states like UpdateLinksAtOpen: -1 means the registry has not been checked, 0 means
        /// snapshots are off, and 1 means they are on.
        /// </summary>
        private int debugSnapshotEnabled = -1;
        private string debugSnapshotLocation = string.Empty;
        /// <summary>
        /// The path prefix a document must start with before SaveSnapshot copies it; it is filled
        /// in on the first snapshot check.
        /// </summary>
        private string debugPortableLocation = string.Empty;

        /// <summary>
        /// Takes all its collaborators from the command manager and subscribes to five
        /// extensibility callbacks. The pre-execution, post-OK and post-cancel command callbacks
        /// all go to the same ConnectWord_CommandButtonClick handler.
        /// </summary>
        public ConnectWord(WSCommandManager cmdMgr)
        {
            m_oConnectionPoint = null;
            m_Cookie = 0;
            _Saved = false;
            _wsCmdMgr = cmdMgr;
            boolDocumentChangingNames = false;
            // Print-dialog history logging starts on, and disabling File Print starts off.
            _bLogPrintHistoryFromDialog = true;
            _bDisableFilePrint = false;
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            // GetMiscUtils is called on cmdMgr with no null check, so a null manager makes
            // construction fail here, even though the handlers below test _wsCmdMgr for null.
            _miscUtils = _wsCmdMgr.GetMiscUtils();
            // The menu pre-change and post-change callbacks bracket a menu rebuild; the pre-change
            // side records the normal template's Saved state first.
            _wsCmdMgr.GetWSExtensibility().ApplicationMenuPreChange += new ApplicationMenuPreChangeCallbackHandler(ConnectWord_ApplicationMenuPreChange);
            _wsCmdMgr.GetWSExtensibility().ApplicationMenuPostChange += new ApplicationMenuPostChangeCallbackHandler(ConnectWord_ApplicationMenuPostChange);
            _wsCmdMgr.GetWSExtensibility().CommandPreExecution += new CommandPreExecutionCallbackHandler(this.ConnectWord_CommandButtonClick);
            _wsCmdMgr.GetWSExtensibility().CommandPostOnOK += new CommandPostOnOKCallbackHandler(this.ConnectWord_CommandButtonClick);
            _wsCmdMgr.GetWSExtensibility().CommandPostOnCancel += new CommandPostOnCancelCallbackHandler(this.ConnectWord_CommandButtonClick);
        }
         
        
        // This function is made virtual to allow Word Findings 2007 to call it
        protected virtual void ConnectWord_ApplicationMenuPreChange()
        {
            // Before m_wdApp is assigned, no state is recorded and _Saved keeps its last value.
            if (m_wdApp != null)
            {
                _Saved = m_wdApp.NormalTemplate.Saved;
            }
        }

        #region "Startup/Leave"

        /// <summary>
        /// Only enters and leaves the event-handling bracket; no startup work is done between the
        /// two calls.
        /// </summary>
        public virtual void Startup()
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); //Word_OE_Correlation_Id_01
            }
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); //Word_OE_Correlation_Id_01
            }   
        }

        public virtual void Quit()
        {

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            // Only the value 1 needs restoring: DocumentOpen switched the option off only after
            // recording that it was on, and a recorded 0 means it was already off.
            if (UpdateLinksAtOpen == 1)
            {
                // The Options object is fetched into a local so it can be handed to ComRelease
                // after the setting is written.
                var options = m_wdApp.Options;
                options.UpdateLinksAtOpen = true;
                ComRelease(options);
            }

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }

        }
        #endregion


        #region "Document Events"
        public virtual void EPostagePropertyDialog(Microsoft.Office.Interop.Word.Document Doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            // Like the other pass-through handlers, the event argument is only handed to
            // ComRelease between the enter and leave calls.
            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }

        }

        public virtual void EPostageInsert(Microsoft.Office.Interop.Word.Document Doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }

        }

        public virtual void MailMergeAfterMerge(Microsoft.Office.Interop.Word.Document Doc, Microsoft.Office.Interop.Word.Document DocResult)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);
            ComRelease(DocResult);
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        public virtual void MailMergeAfterRecordMerge(Microsoft.Office.Interop.Word.Document Doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// StartRecord, EndRecord and Cancel are left untouched, so Word's merge goes ahead as Word
        /// planned.
        /// </summary>
        public virtual void MailMergeBeforeMerge(Microsoft.Office.Interop.Word.Document Doc, long StartRecord, long EndRecord, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void MailMergeBeforeRecordMerge(Microsoft.Office.Interop.Word.Document Doc, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        public virtual void MailMergeDataSourceLoad(Microsoft.Office.Interop.Word.Document Doc, [MarshalAs(UnmanagedType.VariantBool)] ref bool Handled)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        /// <summary>
        /// Handled is taken by value here, unlike MailMergeDataSourceValidate2, so this handler
        /// could not report back to Word even if it set it.
        /// </summary>
        public virtual void MailMergeDataSourceValidate(Microsoft.Office.Interop.Word.Document Doc, [MarshalAs(UnmanagedType.VariantBool)] bool Handled)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void MailMergeWizardSendToCustom(Microsoft.Office.Interop.Word.Document Doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }
            
            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        /// <summary>
        /// FromState, ToState and Handled are ignored; only the document is handed on.
        /// </summary>
        public virtual void MailMergeWizardStateChange(Microsoft.Office.Interop.Word.Document Doc, int FromState, int ToState, [MarshalAs(UnmanagedType.VariantBool)] bool Handled)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            
            ComRelease(Doc); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }
        #endregion

				#region "Application Events"

        public virtual void WindowSize(Microsoft.Office.Interop.Word.Document Doc, Microsoft.Office.Interop.Word.Window window)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);
            ComRelease(window);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        public virtual void XMLSelectionChange(Microsoft.Office.Interop.Word.Selection Sel, Microsoft.Office.Interop.Word.XMLNode xmlOldnode, Microsoft.Office.Interop.Word.XMLNode xmlNewNode, long reason)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Sel);
            ComRelease(xmlOldnode);
            ComRelease(xmlNewNode);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        public virtual void XMLValidationError(Microsoft.Office.Interop.Word.XMLNode xmlNode)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(xmlNode);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }

        }

        public virtual void DocumentSync(Microsoft.Office.Interop.Word.Document Doc, MsoSyncEventType SyncEventType)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }

        }

        /// <summary>
        /// None of the address ranges, printer values or fCancel are read or changed; only the
        /// document is handed on.
        /// </summary>
        public virtual void EPostageInsertEx(
        Microsoft.Office.Interop.Word.Document Doc,
        int cpDeliveryAddrStart,
        int cpDeliveryAddrEnd,
        int cpReturnAddrStart,
        int cpReturnAddrEnd,
        int xaWidth,
        int yaHeight,
        [MarshalAs(UnmanagedType.BStr)]string bstrPrinterName,
        [MarshalAs(UnmanagedType.BStr)]string bstrPaperFeed,
        [MarshalAs(UnmanagedType.VariantBool)]bool fPrint,
        [MarshalAs(UnmanagedType.VariantBool)] ref bool fCancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        public virtual void MailMergeDataSourceValidate2(Microsoft.Office.Interop.Word.Document Doc, [MarshalAs(UnmanagedType.VariantBool)] ref bool Handled)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void ProtectedViewWindowOpen(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            // Nothing is processed until the command manager reports startup completed; before
            // that, only the window is handed to ComRelease.
            if (_wsCmdMgr.IsStartupCompleted())
            {
                // The document is held in a local so it can be handed to ComRelease after the
                // window work is done.
                Microsoft.Office.Interop.Word.Document doc = Pvw.Document;



                if (Pvw.Visible)
                {
                    // The open is handled only when the document is not hosted in another
                    // container and the manager is not in ECL monitor mode; unlike the before-edit
                    // handler, offline browsing mode is not excluded.
                    if (!(IsOperatingInsideOtherContainer(Pvw.Document)) &&
                        _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.ECLMonitorMode)
                    {
                        if (_fileUtil.IsWorkSiteDocument(Pvw.Document.FullName))
                        {
                            // The switch manager stays suspended while the session connects and
                            // the document is registered, and resumes only after the caption
                            // update.
                            WSApplication.GetWSApplication().SuspendSwitchManager();
                            //connect session (NT-49705)                    
                            _wsCmdMgr.SnapConnect();
                            _wsCmdMgr.ConnectAnyRegisteredSession(Pvw.Document.FullName);
                            // OnOpenDocument receives the window's document with false as its last
                            // argument; an empty or null caption leaves the protected-view caption
                            // as Word set it.
                            string newcaption = _wsCmdMgr.OnOpenDocument(Pvw.Document.FullName, Pvw.Document, false);
                            if (!string.IsNullOrEmpty(newcaption))
                            {
                                Pvw.Caption = newcaption;
                            }
                            WSApplication.GetWSApplication().ResumeSwitchManager();


                        }
                    }
                }

                ComRelease(doc);
            }
            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void ProtectedBeforeEdit(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // Read before the Cancel check so the same reference can be null-tested and later
            // handed to ComRelease.
            Microsoft.Office.Interop.Word.Document doc = Pvw.Document;

            // The incoming Cancel value is only logged here; on the repository path below it is
            // overwritten anyway.
            if (Cancel == true)
            {
                LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
            }

            if (doc != null)
            {
                try
                {
                    if (Pvw.Visible)
                    {
                        // Offline browsing mode is excluded as well as ECL monitor mode, so no
                        // edit handling happens while files are browsed offline.
                        if (!(IsOperatingInsideOtherContainer(Pvw.Document)) &&
                            _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.ECLMonitorMode &&
                            _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.OfflineFileBrowsingMode)
                        {
                            if (_fileUtil.IsWorkSiteDocument(doc.FullName))
                            {
                                WSApplication.GetWSApplication().SuspendSwitchManager();
                                try
                                {
                                // A session is connected only when the manager is disconnected; an
                                // already connected manager goes straight to EditWSProtectedFile.
                                if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.Disconnected)
                                {
                                    _wsCmdMgr.SnapConnect();
                                    _wsCmdMgr.ConnectAnyRegisteredSession(doc.FullName);
                                }

                                // EditWSProtectedFile may set Cancel, but the check below always
                                // clears it, so on this path Word always receives Cancel as false,
                                // whatever the caller or EditWSProtectedFile set.
                                _wsCmdMgr.EditWSProtectedFile(doc.FullName, doc, ref Cancel);
                                if (Cancel)
                                {
                                    Cancel = false;
                                }
                                }
                                finally
                                {
                                    // The resume runs even when EditWSProtectedFile throws; the
                                    // catch blocks below then only log and show the error.
                                    WSApplication.GetWSApplication().ResumeSwitchManager();
                                }
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // COM failures and all other exceptions are handled in the same way: logged,
                    // then shown in a themed message box with the full stack trace.
                    LogHelper.PublishException(ExceptionType.Error, ex);
                    using (new EnableThemingInScope(true))
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }

                catch (System.Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.Error, ex);
                    using (new EnableThemingInScope(true))
                    WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                }
            }

            // The document and then the window are handed to ComRelease on every path, including
            // when doc is null.
            ComRelease(doc);

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void ProtectedViewWindowDeactivate(Microsoft.Office.Interop.Word.ProtectedViewWindow protectedwindow)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(protectedwindow);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            } 
        }

        public virtual void ProtectedViewWindowActivate(Microsoft.Office.Interop.Word.ProtectedViewWindow protectedwindow)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(protectedwindow); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            } 
        }

        public virtual void ProtectedViewWindowSize(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            ComRelease(Pvw); 

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        public virtual void ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw, Int32 CloseReason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            // The document is read first so that both it and the window can be handed to
            // ComRelease at the end.
            Microsoft.Office.Interop.Word.Document doc = Pvw.Document;

            if (doc != null )
            {
                if (Cancel == true)
                {
                    LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
                }

                if (Pvw.Visible == true)
                {
                    // All five conditions must hold, so only read-only repository documents closed
                    // from a visible window while the manager is connected are queued.
                    if (!(IsOperatingInsideOtherContainer(doc)) &&
                        _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.ECLMonitorMode &&
                        _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.Disconnected &&
                        _fileUtil.IsWorkSiteDocument(doc.FullName) == true &&
                        doc.ReadOnly == true)
                    {
                        // CloseReason is passed along with the path, so the cleanup list keeps why
                        // Word closed the window.
                        _wsCmdMgr.AddFileToCleanupOnShutdownList(doc.FullName, CloseReason);
                    }
                }
            }

            ComRelease(Pvw);
            ComRelease(doc);        
            
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }
        
        public virtual void DocumentChange()
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            // Consumes the one-shot flag: the menubar and UI refresh run once, and the flag is
            // cleared so later document changes skip them.
            if (_bUpdateMenu == true)
            {
                _wsCmdMgr.UpdateOutlookMenubarOnStatusChange();
                _wsCmdMgr.OnStartUpdateUI();
                _bUpdateMenu = false;
            }

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
            LogHelper.Debug("DocumentChange OnHandlingPendingFiles experimental");
            // Runs after LeaveOfficeEventHandling and without the null test the bracket uses, so
            // pending files are handled on every document change, outside the bracket.
            _wsCmdMgr.OnHandlingPendingFiles(false);
        }

        public virtual void DocumentOpen(Microsoft.Office.Interop.Word._Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling(); 
            }

            // The snapshot is taken before the visibility test, so hidden and background opens can
            // be captured too.
            SaveSnapshot(doc, "open");

            if (LogHelper.IsDebugEnabled)
            {
                // The debug line is only built when debug logging is on, because it reads the file
                // size and the repository check for every open.
                string debugInfo = "Word::DocumentOpen"; // get caller to track
                debugInfo = debugInfo + " - Name of the document : " + doc.FullName;
                debugInfo = debugInfo + " - Is Application visible : " + m_wdApp.Visible;
                debugInfo = debugInfo + " - Is Worksite document : " + _fileUtil.IsWorkSiteDocument(doc.FullName);
                debugInfo = debugInfo + " - file size: " + _miscUtils.GetFileSize((doc.FullName));
                LogHelper.Debug(debugInfo);
            }
            // Only opens shown to the user in a visible window are processed; documents opened
            // invisibly, for example by automation, skip all the work below.
            if (doc.Application.Visible && doc.ActiveWindow != null && doc.ActiveWindow.Visible)
            {
                DocumentOpenCalled = true;
                WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    // When OpenWorkSiteNRL handles the document and returns true, none of the
                    // steps below run for that open.
                    if (_miscUtils.OpenWorkSiteNRL(doc) == false)
                    {
                        // Only the first processed open records Word's original setting and turns
                        // updates off; later opens see 1 or 0 and leave the option alone until
                        // Quit restores it.
                        if (UpdateLinksAtOpen == -1)
                        {
                            var options = m_wdApp.Options;
                            UpdateLinksAtOpen = options.UpdateLinksAtOpen ? 1 : 0;
                            options.UpdateLinksAtOpen = false;
                            ComRelease(options);
                        }

                        //Summary Fix For DocumentOpen
                        LogHelper.Debug("DocumentOpen NT-65777");
                        // GetExtension keeps the dot, so a name such as "report.docx" passes
                        // ".docx" to IsSavePormptDisabled.
                        string extensionOfFileName = System.IO.Path.GetExtension(doc.Name);
                        if ((IsSavePormptDisabled(extensionOfFileName)))
                        {
                            // Setting Saved to true marks the document as unchanged, so Word will
                            // not ask to save it when it closes, unless it is edited again.
                            doc.Saved = true;
                            LogHelper.Debug("DocumentOpen NT-65777 save on close is excluded for " + doc.Name);
                        }
                        if (_fileUtil.IsWorkSiteDocument(doc.FullName))
                        {
                            //connect session (NT-49705)                    
                            _wsCmdMgr.SnapConnect();
                            _wsCmdMgr.ConnectAnyRegisteredSession(doc.FullName);

                            // The file is removed from the left-out list before the caption and
                            // link updates, so later cleanup does not treat a file that is open
                            // again as left behind.
                            _wsCmdMgr.RemoveFileFromLeftoutFiles(doc.FullName);
                            UpdateWindowCaption(doc);
                            UpdateLinks(doc.FullName, EnumUpdateFrom.UpdateFromOpen);
                        }

                    }

                }
                catch (System.Exception exc)
                {
                    // Every exception is caught here, so the resume call after this block runs
                    // whether processing succeeded or failed.
                    LogHelper.PublishException(ExceptionType.Error, exc);
                }
                WSApplication.GetWSApplication().ResumeSwitchManager();
            }

            // The document is handed to ComRelease whether or not it passed the visibility test.
            ComRelease(doc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling(); 
            }
        }

        /// <summary>
        /// Writes the document's Word Open XML to a per-document, per-user folder when snapshots
        /// are configured. Settings are read from the registry once per session and cached in the
        /// debugSnapshot fields.
        /// </summary>
        void SaveSnapshot(Microsoft.Office.Interop.Word._Document doc, string source)
        {
            // Once a check has found no snapshot path, every later call returns here without
            // touching the registry.
            if (debugSnapshotEnabled == 0)
            {
                return;
            }

            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Documents without a full name are skipped, and nothing is cached, so the registry
            // check still happens on a later call.
            if (doc == null || string.IsNullOrEmpty(doc.FullName))
            {
                sw.Stop();
                return;
            }

            if (debugSnapshotEnabled == -1)
            {
                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Integration", true))
                {
                    if (key != null)
                    {
                        debugSnapshotLocation = key.GetValue("SnapshotPath", string.Empty) as string;
                    }
                }

                // An empty or missing SnapshotPath value sets the flag to 0, so it is read only
                // once per session.
                if (string.IsNullOrEmpty(debugSnapshotLocation))
                {
                    debugSnapshotEnabled = 0;
                    sw.Stop();
                    return;
                }

                debugSnapshotEnabled = 1;

                using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\General\Portable", false))
                {
                    if (key != null)
                    {
                        debugPortableLocation = key.GetValue("Portable_Directory", string.Empty) as string;
                    }
                }

                if (string.IsNullOrEmpty(debugPortableLocation))
                {
                    // When no portable directory is configured, this fixed folder is used as the
                    // prefix.
                    debugPortableLocation = @"c:\nrportbl";
                }
            }

            // The prefix test ignores case and uses the invariant culture, so only documents
            // stored under the portable directory are copied.
            if (!doc.FullName.StartsWith(debugPortableLocation, true, CultureInfo.InvariantCulture))
            {
                sw.Stop();
                return;
            }

            // One folder per document name and Windows user, for example "memo.docx.<user>", keeps
            // each user's snapshots of a file together.
            string parentFolderName = doc.Name + "." + Environment.UserName;
            string snapshotParent = System.IO.Path.Combine(debugSnapshotLocation, parentFolderName);

            try
            {
                // Errors while creating the folder are ignored here; the existence check below
                // decides whether to go on.
                Directory.CreateDirectory(snapshotParent);
            }
            catch
            {
            }

            if (!Directory.Exists(snapshotParent))
            {
                MessageBox.Show(string.Format("Failed to create snapshot folder '{0}', please contact helpdesk to resolve the issue.", parentFolderName), "WorkSite Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                sw.Stop();
                return;
            }

            // reget the OpenXML, even if the document was already open, this is quite an expensive call
            string s = doc.WordOpenXML;

            DateTime now = DateTime.Now;
            // The name is the local time as year, month, day, hour, minute and second, each
            // zero-padded, then the source, for example ending in "-open.xml".
            string sfileName = string.Format("{0:D4}-{1:D2}-{2:D2}-{3:D2}-{4:D2}-{5:D2}-{6}.xml", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, source);
            // If a file with that name already exists, one random digit from 1 to 9 is inserted
            // before ".xml", so "-open.xml" becomes, say, "-open7.xml"; only one such attempt is
            // made.
            if (System.IO.File.Exists(System.IO.Path.Combine(snapshotParent, sfileName)))
            {
                Random rnd = new Random();
                sfileName = sfileName.Insert(sfileName.Length - 4, rnd.Next(1, 10).ToString());
            }

            try
            {
                using (TextWriter tw = System.IO.File.CreateText(System.IO.Path.Combine(snapshotParent, sfileName)))
                {
                    // Write errors are logged, and the elapsed time is still logged after the
                    // catch.
                    tw.Write(doc.WordOpenXML);
                }
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Error, ex, "failed to take document snapshot");
            }

            sw.Stop();
            // Only runs that reach the write step log their time; the early returns stop the
            // stopwatch without logging.
            LogHelper.Info(string.Format("took a snapshot of '{0}' in {1} ms", doc.FullName, sw.Elapsed.TotalMilliseconds));
        }

        /// <summary>
        /// Asks the command manager to update links for the given document, but only while more
        /// than one document is open in Word.
        /// </summary>
        internal virtual void UpdateLinks(string strDocFullName, EnumUpdateFrom updateFrom)
        {
            Microsoft.Office.Interop.Word.Documents Docs = m_wdApp.Documents;
            // With only one open document there is nothing else to link against, so OnUpdateLinks
            // is skipped.
            if (Docs.Count > 1)
            {
                try
                {
                    _wsCmdMgr.OnUpdateLinks(strDocFullName, updateFrom);
                }
                catch (Exception ex)
                {
                    // Link-update failures are logged and not rethrown, so DocumentOpen continues
                    // even if the update fails.
                    LogHelper.PublishException(ExceptionType.Error, ex);
                }
            }
            // The Documents collection is handed to ComRelease whether or not the update ran.
            ComRelease(Docs);
        }
        #endregion


        }
}
