/*
 * Listens to Word application events and to WorkSite menu and command callbacks, and hooks
 * WorkSite document handling into them. Each Word event handler brackets its work between
 * EnterOfficeEventHandling and LeaveOfficeEventHandling on the shared command manager, and passes
 * the COM objects Word handed it to ComRelease. Most handlers do nothing else. The protected-view
 * handlers and DocumentOpen check whether a file is a WorkSite document, suspend the switch
 * manager, connect sessions, update captions and links, and hand control to the command manager.
 * DocumentOpen turns off Word's UpdateLinksAtOpen and records the old value so that Quit can
 * restore it. SaveSnapshot reads its registry settings once and keeps them in the debug fields at
 * the end of the class.
 */
#region Using

using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.OfficeUtilities;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteO14Patcher;
using Jaldenex.Worksite.Common;

#endregion

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class ConnectWord : Microsoft.Office.Interop.Word.DWordApplicationEvents, IDisposable
    {
        /// <summary>
        /// Command manager supplied by the constructor; every WorkSite action and every enter/leave
        /// event bracket goes through it.
        /// </summary>
        private WSCommandManager _wsCmdMgr;
        private Com.weldaVo.WorkSiteLib.FileUtil _fileUtil;
        /// <summary>
        /// Word application whose Options, Documents, Visible and NormalTemplate are read by the
        /// handlers below.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application m_wdApp;
        private LogEvent _logEvent;
        private bool g_boolDocumentOpenCalled;
        /// <summary>
        /// Holds NormalTemplate.Saved as it was when the last menu pre-change callback ran; it
        /// starts false from the constructor.
        /// </summary>
        private bool _Saved;

        MiscUtils _miscUtils;
        private bool boolDocumentChangingNames = false;

        /// <summary>
        /// unchecked lets the 0x800A1066 literal, which does not fit in a signed int, be stored as
        /// the negative int given in the trailing comment.
        /// </summary>
        private const int ERR_COMMAND_FAILED = unchecked((int)0x800A1066);//-2146824090
        private bool _bDisableFilePrint;
        private bool _bLogPrintHistoryFromDialog;

        /// <summary>
        /// When true, the next DocumentChange refreshes the menu bar and the UI once and then
        /// clears the flag.
        /// </summary>
        private bool _bUpdateMenu = false;

        /// <summary>
        /// cmdMgr must not be null, because the constructor calls it directly to get MiscUtils and
        /// the extensibility events. The constructor sets the defaults, creates the file and log
        /// helpers, and subscribes this instance to the menu and command callbacks.
        /// </summary>
        public ConnectWord(WSCommandManager cmdMgr)
        {
            m_oConnectionPoint = null;
            m_Cookie = 0;
            _Saved = false;
            
            _wsCmdMgr = cmdMgr;
            
            boolDocumentChangingNames = false;
            _bLogPrintHistoryFromDialog = true;
            _bDisableFilePrint = false;
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();
            _miscUtils = _wsCmdMgr.GetMiscUtils();
           
            _wsCmdMgr.GetWSExtensibility().ApplicationMenuPreChange += new ApplicationMenuPreChangeCallbackHandler(ConnectWord_ApplicationMenuPreChange);
            _wsCmdMgr.GetWSExtensibility().ApplicationMenuPostChange += new ApplicationMenuPostChangeCallbackHandler(ConnectWord_ApplicationMenuPostChange);
            
            // A single handler is registered for the pre-execution, post-OK and post-cancel
            // command events, so it runs both before a command and after its dialog closes.
            _wsCmdMgr.GetWSExtensibility().CommandPreExecution += new CommandPreExecutionCallbackHandler(ConnectWord_CommandButtonClick);
            _wsCmdMgr.GetWSExtensibility().CommandPostOnOK += new CommandPostOnOKCallbackHandler(ConnectWord_CommandButtonClick);
            _wsCmdMgr.GetWSExtensibility().CommandPostOnCancel += new CommandPostOnCancelCallbackHandler(ConnectWord_CommandButtonClick);


        }



        /// <summary>
        /// WorkSite menu callback, not a Word event, so it does not use the enter/leave bracket.
        /// </summary>
        protected virtual void ConnectWord_ApplicationMenuPreChange()
        {
            // Until m_wdApp is set, nothing is cached and _Saved keeps its earlier value.
            if (m_wdApp != null)
            {
                
                _Saved = m_wdApp.NormalTemplate.Saved;//cache the value for normalTemplate.Saved to improve performance
            }
        }
        /// <summary>
        /// Word startup event. The bracket is entered and left with no work between the two calls.
        /// </summary>
        public virtual void Startup()
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Restores Word's UpdateLinksAtOpen option only if DocumentOpen recorded it as on.
        /// Example: the option was true at the first open, so the field became 1 and the option was
        /// set to false; Quit sets it back to true. If the field is 0 (the option was already off)
        /// or -1 (no visible document was opened), nothing changes.
        /// </summary>
        public virtual void Quit()
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            if (UpdateLinksAtOpen == 1)
            {
                // The Options object is held in a local so that it can be released after the one
                // property is set.
                Options objTmp = m_wdApp.Options;
                objTmp.UpdateLinksAtOpen = true;
                ComRelease(objTmp);
            }
           
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }
        /// <summary>
        /// This handler and the ones after it, up to ProtectedViewWindowOpen, do no work of their
        /// own: each one only brackets the event and hands every COM argument to ComRelease.
        /// </summary>
        public virtual void EPostagePropertyDialog(Microsoft.Office.Interop.Word.Document Doc)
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
        /// Cancel is left as Word passed it, so the merge goes ahead or stops as Word decided.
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
        /// <summary>
        /// Handled is not set, so Word goes on loading the data source its own way.
        /// </summary>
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
        /// <summary>
        /// All three COM arguments are released, the selection included, even though none of them
        /// is read.
        /// </summary>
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
        public virtual void DocumentSync(Microsoft.Office.Interop.Word.Document Doc, Microsoft.Office.Core.MsoSyncEventType SyncEventType)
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
        public virtual void EPostageInsertEx(Microsoft.Office.Interop.Word.Document Doc, int cpDeliveryAddrStart, int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight, [MarshalAs(UnmanagedType.BStr)] string bstrPrinterName, [MarshalAs(UnmanagedType.BStr)] string bstrPaperFeed, [MarshalAs(UnmanagedType.VariantBool)] bool fPrint, [MarshalAs(UnmanagedType.VariantBool)] ref bool fCancel)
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
        /// <summary>
        /// Registers a WorkSite document shown in protected view with the command manager. This
        /// happens only after WorkSite startup has completed, only for a visible window, and not
        /// inside another container or in native mode. Unlike ProtectedBeforeEdit, offline mode is
        /// not excluded here.
        /// </summary>
        public virtual void ProtectedViewWindowOpen(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // Until startup completes, only Pvw is released, and the document is never fetched.
            if (_wsCmdMgr.IsStartupCompleted())
            {
                // The document is kept in a local so that the reference can be released at the end
                // of the block.
                Microsoft.Office.Interop.Word._Document objDoc = Pvw.Document;

                if (Pvw.Visible)
                {
                    if (IsOperatingInsideOtherContainer(Pvw.Document)                               // Other Application Mode
                        || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.NativeMode)         // Native Mode
                    {
                        // Do nothing
                    }
                    else if (_fileUtil.IsWorkSiteDocument(Pvw.Document.FullName))
                    {
                        // The switch manager is suspended while the session is connected and the
                        // document is registered, and resumed once the caption is set.
                        Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();

                        _wsCmdMgr.SnapConnect();
                        _wsCmdMgr.ConnectAnyRegisteredSession(Pvw.Document.FullName);

                        // OnOpenDocument returns the caption to show. A null or empty result
                        // leaves Word's own protected-view caption in place.
                        string strUpdatedCaption = _wsCmdMgr.OnOpenDocument(Pvw.Document.FullName, Pvw.Document, false);
                        if (!string.IsNullOrEmpty(strUpdatedCaption))
                        {
                            Pvw.Caption = strUpdatedCaption;
                        }

                        Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                    }
                }
                ComRelease(objDoc);
            }

            ComRelease(Pvw);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }
        /// <summary>
        /// Runs when the user leaves protected view to edit. For a visible WorkSite document
        /// outside native mode, offline mode and other containers, it hands the file to
        /// EditWSProtectedFile. Afterwards Cancel is forced to false, so Word goes on to edit.
        /// Example: Cancel arrives true for a WorkSite document in online mode; it is logged,
        /// sessions are connected, the file is edited, and Cancel leaves as false. For a document
        /// that is not a WorkSite document, Cancel stays true.
        /// </summary>
        public virtual void ProtectedBeforeEdit(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            Microsoft.Office.Interop.Word._Document docProtected = Pvw.Document;

            // An incoming Cancel is only logged here and is not changed.
            if (Cancel)
            {
                LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
            }

            // A null document or a hidden window skips all WorkSite handling, and the handler only
            // releases and leaves.
            if (docProtected != null && Pvw.Visible)
            {
                try
                {
                    if (IsOperatingInsideOtherContainer(Pvw.Document)                               // Other Application Mode
                        || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.NativeMode           // Native Mode
                        || _wsCmdMgr.GetConnectionMode() == EnumApplicationMode.OfflineMode)         // Offline
                    {
                        // Do nothing
                    }
                    else if (_fileUtil.IsWorkSiteDocument(docProtected.FullName))
                    {
                        Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                        try
                        {

                        // Sessions are connected only in online mode. In the other modes that
                        // reach this point, EditWSProtectedFile runs without a new connection.
                        if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.OnlineMode)
                        {
                            _wsCmdMgr.SnapConnect();
                            _wsCmdMgr.ConnectAnyRegisteredSession(docProtected.FullName);
                        }

                        _wsCmdMgr.EditWSProtectedFile(docProtected.FullName, docProtected, ref Cancel);

                        // Whatever EditWSProtectedFile put into Cancel, the edit is never
                        // cancelled once it returns normally.
                        if (Cancel)
                        {
                            Cancel = false;
                        }
                        }
                        finally
                        {
                            // The resume runs even when EditWSProtectedFile throws; the catch
                            // blocks below then only log and show the error.
                            Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
                        }
                    }
                }
                catch (COMException comEx)
                {
                    // COMException has to be caught before Exception. Because it derives from
                    // Exception, the reverse order would not compile.
                    LogHelper.PublishException(ExceptionType.UnHandled, comEx);
                    using(new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(comEx.GetType().ToString(), comEx.Message, ExceptionHelper.GetCompleteStackTrace(comEx));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.UnHandled, ex);
                    using(new EnableThemingInScope(true))
                    {
                        WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }

            ComRelease(docProtected);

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
        /// <summary>
        /// Adds a read-only WorkSite document that is closing from a visible protected-view window
        /// to the shutdown cleanup list, with the close reason. This happens only when the mode is
        /// neither native nor online. Cancel is logged but never changed, so the close always goes
        /// ahead.
        /// </summary>
        public virtual void ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.Word.ProtectedViewWindow Pvw, int CloseReason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // The document can be null. In that case nothing is checked, and both objects are
            // still released.
            Microsoft.Office.Interop.Word._Document objDoc = Pvw.Document;
            if (objDoc != null)
            {
                
                if (Cancel)
                {
                    LogHelper.Debug("ProtectedViewWindowBeforeEdit will be cancelled");
                }
                
               
                if (Pvw.Visible && 
                    !IsOperatingInsideOtherContainer(objDoc) && 
                    _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.NativeMode &&
                    _wsCmdMgr.GetConnectionMode() != EnumApplicationMode.OnlineMode &&
                    _fileUtil.IsWorkSiteDocument(objDoc.FullName) &&
                    objDoc.ReadOnly == true)
                {
                    _wsCmdMgr.AddFileToCleanupOnShutdownList(objDoc.FullName, CloseReason);
                }
            }            

            ComRelease(Pvw);

            ComRelease(objDoc);

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        /// <summary>
        /// Applies a pending menu refresh inside the bracket. OnHandlingPendingFiles(false) is then
        /// called after the bracket has been left, on every document change.
        /// </summary>
        public virtual void DocumentChange()
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }
            if (_bUpdateMenu)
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
            _wsCmdMgr.OnHandlingPendingFiles(false);
        }

        /// <summary>
        /// Handles a document opening in Word. A snapshot is taken first. After that, work is done
        /// only for a visible application whose active window is visible. For such documents,
        /// Word's link updating on open is switched off, save-on-close prompts are suppressed for
        /// configured extensions, and WorkSite documents are connected, captioned and link-updated.
        /// </summary>
        public virtual void DocumentOpen(Microsoft.Office.Interop.Word._Document doc)
        {
            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.EnterOfficeEventHandling();
            }

            // The snapshot is taken before any filtering, so hidden and non-WorkSite documents
            // reach SaveSnapshot too; it does its own checks.
            SaveSnapshot(doc, "open");

            // The message is built only when debug logging is on, which avoids the WorkSite check
            // and the file-size lookup on every open.
            if (LogHelper.IsDebugEnabled)
            {
                string msg = "Word::DocumentOpen";
                msg += " - Name of the document : " + doc.FullName;
                msg += " - Is Application visible : " + m_wdApp.Visible.ToString();
                msg += " - Is Worksite document : " + _fileUtil.IsWorkSiteDocument(doc.FullName).ToString();
                msg += " - file size: " + this._miscUtils.GetFileSize(doc.FullName);

                LogHelper.Debug(msg);
            }

            // A document opened invisibly, or without a visible active window, skips all WorkSite
            // handling, and is only released.
            if (doc.Application.Visible && (doc.ActiveWindow != null) && (doc.ActiveWindow.Visible == true))
            {
                DocumentOpenCalled = true;

                Jaldenex.Worksite.Common.WSApplication.GetWSApplication().SuspendSwitchManager();
                try
                {
                    // When OpenWorkSiteNRL returns true, none of the link, prompt or WorkSite
                    // steps below run for this document.
                    if (!this._miscUtils.OpenWorkSiteNRL(doc))
                    {
                        // The option is captured only on the first qualifying open, while the
                        // field is still -1. Later opens would otherwise read back the false set
                        // here and lose the user's original setting, which Quit restores.
                        if (UpdateLinksAtOpen == -1)
                        {
                            Options objTmp = m_wdApp.Options;
                            UpdateLinksAtOpen = objTmp.UpdateLinksAtOpen ? 1 : 0;
                            objTmp.UpdateLinksAtOpen = false;
                            ComRelease(objTmp);    // Release Options
                        }
                        LogHelper.Debug("DocumentOpen NT-65777");
                        string fileExtension = System.IO.Path.GetExtension(doc.Name);
                        // Path.GetExtension returns the extension with its leading dot, for
                        // example ".rtf", and that is the form IsSavePormptDisabled receives.
                        if (IsSavePormptDisabled(fileExtension))
                        {
                            doc.Saved = true;//force to prevent the Save on Prompt, the saved doc is not true all the time, saved the doc is not true, BUT won't prompt the save on close if did nothing to save word doc    
                            LogHelper.Debug("DocumentOpen NT-65777 save on close is excluded for " + doc.Name);
                        }

                        // Only WorkSite documents are connected, removed from the left-out list,
                        // given a caption and checked for links.
                        if (_fileUtil.IsWorkSiteDocument(doc.FullName))
                        {
                            _wsCmdMgr.SnapConnect();
                            _wsCmdMgr.ConnectAnyRegisteredSession(doc.FullName);
                            _wsCmdMgr.RemoveFileFromLeftoutFiles(doc.FullName);

                            UpdateWindowCaption(doc);

                            UpdateLinks(doc.FullName, EnumUpdateFrom.DocumentOpenEventHandler);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.UnHandled, ex);
                }
                Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ResumeSwitchManager();
            }
            ComRelease(doc); // This like all Document* Event handlers automatically releases the parameters before returning.

            if (_wsCmdMgr != null)
            {
                _wsCmdMgr.LeaveOfficeEventHandling();
            }
        }

        void SaveSnapshot(Microsoft.Office.Interop.Word._Document doc, string source)
        {
            // 0 means the registry showed no snapshot path. After that, every call returns at once
            // for the life of this instance.
            if (this.debugSnapshotEnabled == 0)
                return;

            Stopwatch sw = new Stopwatch();
            sw.Start();

            if (doc == null || string.IsNullOrEmpty(doc.FullName))
            {
                sw.Stop();
                return;
            }

            // The first call (state -1) reads the registry once. It then sets the state to 1 or 0,
            // so later calls skip this block.
            if (this.debugSnapshotEnabled == -1)
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                    @"Software\Jaldenex\WorkSite\8.0\Integration", true))
                {
                    if (key != null)
                        this.debugSnapshotLocation = key.GetValue("SnapshotPath", string.Empty) as string;
                }

                if (string.IsNullOrEmpty(this.debugSnapshotLocation))
                {
                    this.debugSnapshotEnabled = 0;
                    sw.Stop();
                    return;
                }
                else
                {
                    this.debugSnapshotEnabled = 1;
                }

                // Read the portable directory to caclulate whether a given file path belongs
                // to a WorkSite document, the same way Common.dll does.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                    @"Software\Jaldenex\WorkSite\8.0\Common\General\Portable", false))
                {
                    if (key != null)
                        this.debugPortableLocation = key.GetValue("Portable_Directory", string.Empty) as string;
                }

                // If no portable directory is configured, c:\nrportbl is used as the prefix.
                if (string.IsNullOrEmpty(this.debugPortableLocation))
                {
                    this.debugPortableLocation = @"c:\nrportbl";
                }
            }

            // The prefix test ignores case under the invariant culture. So "C:\NRPORTBL\x.docx"
            // matches the default location.
            if (!doc.FullName.StartsWith(this.debugPortableLocation, true, System.Globalization.CultureInfo.InvariantCulture))
            {
                sw.Stop();
                return;
            }

            string dirName = doc.Name + "." + Environment.UserName;
            string fullPath = System.IO.Path.Combine(this.debugSnapshotLocation, dirName);

            // Try to create the folder if it doesn't exist. No need to try and delete the
            // snapshots, as we can live with just disabling the entire functionality if the
            // folder cannot be created.
            try
            {
                // Failures are ignored here. The existence check that follows decides whether the
                // snapshot goes ahead.
                System.IO.Directory.CreateDirectory(fullPath);
            }
            catch (Exception)
            {
            }

            if (!System.IO.Directory.Exists(fullPath))
            {
                // A missing folder shows the message and skips only this snapshot. The next call
                // tries again.
                MessageBox.Show(
                    string.Format("Failed to create snapshot folder '{0}', please contact helpdesk to resolve the issue.", dirName),
                    "WorkSite Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                sw.Stop();
                return;
            }

            string xml = doc.WordOpenXML;
            DateTime now = DateTime.Now;
            
            // D4 and D2 pad the date parts with zeros, so names sort in time order, and the source
            // ("open" from DocumentOpen) is added at the end.
            string fileName = string.Format("{0:D4}-{1:D2}-{2:D2}-{3:D2}-{4:D2}-{5:D2}-{6}.xml",
                now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, source);

            // to avoid multiple writes happening with the same name for file
            if (System.IO.File.Exists(System.IO.Path.Combine(fullPath, fileName)))
            {
                // If the name is taken, a random digit from 1 to 9 (Next's upper bound is
                // exclusive) is put just before ".xml". Example: "...-open.xml" becomes
                // "...-open7.xml".
                fileName = fileName.Insert(fileName.Length - 4, new Random().Next(1, 10).ToString());
            }
            try
            {
                using (System.IO.TextWriter w = System.IO.File.CreateText(System.IO.Path.Combine(fullPath, fileName)))
                {
                    w.Write(doc.WordOpenXML);
                }
            }
            catch (System.Exception e)
            {
                // Write failures are only logged, and the timing line below is still written.
                LogHelper.PublishException(ExceptionType.UnHandled, e, "failed to take document snapshot");
            }

            sw.Stop();
            LogHelper.Info(string.Format("took a snapshot of '{0}' in {1} ms", doc.FullName, sw.Elapsed.TotalMilliseconds));
        }

        /// <summary>
        /// Passes link updating for a document to the command manager, but only when Word has more
        /// than one document open; any exception is logged and swallowed.
        /// </summary>
        internal virtual void UpdateLinks(string strDocFullName, EnumUpdateFrom updateFrom)
        {
            Microsoft.Office.Interop.Word.Documents objTmpDocSet = m_wdApp.Documents;
            if (objTmpDocSet.Count > 1)		// if only 1 doc and opened from WorkSite, Doc.FullName will never be "" anyway
            {
                try
                {
                    this._wsCmdMgr.OnUpdateLinks(strDocFullName, updateFrom);
                }
                catch (Exception ex)
                {
                    LogHelper.PublishException(ExceptionType.UnHandled, ex);
                }
            }
            ComRelease(objTmpDocSet);  // This release of documents is to avoid the command failure.
        }

        object missing = System.Type.Missing;

        /// <summary>
        /// Save-format indices 0 to 12; NUMBER_OF_FORMATS counts these thirteen.
        /// </summary>
        private const int WORD2007SAVEFORMATINDEX_DOCX = 0;
        private const int WORD2007SAVEFORMATINDEX_DOCM = 1;
        private const int WORD2007SAVEFORMATINDEX_972003DOC = 2;
        private const int WORD2007SAVEFORMATINDEX_DOTX = 3;
        private const int WORD2007SAVEFORMATINDEX_DOTM = 4;
        private const int WORD2007SAVEFORMATINDEX_972003DOT = 5;
        private const int WORD2007SAVEFORMATINDEX_SINGLEFILEWEB = 6;
        private const int WORD2007SAVEFORMATINDEX_HTML = 7;
        private const int WORD2007SAVEFORMATINDEX_FILTEREDHTML = 8;
        private const int WORD2007SAVEFORMATINDEX_RTF = 9;
        private const int WORD2007SAVEFORMATINDEX_TEXT = 10;
        private const int WORD2007SAVEFORMATINDEX_WORDXML = 11;
        private const int WORD2007SAVEFORMATINDEX_WORD2003XML = 12;
        private const int NUMBER_OF_FORMATS = 13;

        /// <summary>
        /// The extension does not identify a format uniquely: both HTML formats map to "html" and
        /// both XML formats to "xml". PDF and XPS have extensions but no format index.
        /// </summary>
        private const string WORD2007EXTENSION_DOCX = "docx";
        private const string WORD2007EXTENSION_DOCM = "docm";
        private const string WORD2007EXTENSION_972003DOC = "doc";
        private const string WORD2007EXTENSION_DOTX = "dotx";
        private const string WORD2007EXTENSION_DOTM = "dotm";
        private const string WORD2007EXTENSION_972003DOT = "dot";
        private const string WORD2007EXTENSION_SINGLEFILEWEB = "mhtml";
        private const string WORD2007EXTENSION_HTML = "html";
        private const string WORD2007EXTENSION_FILTEREDHTML = "html";
        private const string WORD2007EXTENSION_RTF = "rtf";
        private const string WORD2007EXTENSION_TEXT = "txt";
        private const string WORD2007EXTENSION_WORDXML = "xml";
        private const string WORD2007EXTENSION_WORD2003XML = "xml";
        private const string WORD2007EXTENSION_PDF = "pdf";
        private const string WORD2007EXTENSION_XPS = "xps";

        /// <summary>
        /// Word's UpdateLinksAtOpen as first seen by DocumentOpen: -1 means not captured yet, 0
        /// means it was off, and 1 means it was on and must be restored by Quit.
        /// </summary>
        private int UpdateLinksAtOpen = -1;

        private string sFileOpenLocation;
        private const int WSEXT_MAX_FILEPATH = 220;

        /// <summary>
        /// Connection point and cookie, cleared to null and 0 by the constructor.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_oConnectionPoint;
        private int m_Cookie;

        private int debugSnapshotEnabled = -1; // -1: unknown, 0: disabled, 1: enabled
        /// <summary>
        /// Filled from the registry on the first SaveSnapshot call, and kept for the life of the
        /// instance.
        /// </summary>
        private string debugSnapshotLocation = string.Empty;
        private string debugPortableLocation = string.Empty;
    }
}
