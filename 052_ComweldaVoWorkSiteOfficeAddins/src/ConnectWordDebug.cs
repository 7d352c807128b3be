/*
 * Wraps the overridable members of ConnectWord in trace logging, so a run of the Word add-in
 * leaves an enter/exit record for each Word event, command and document-handling step it reaches.
 * Every override except ComRelease calls LogHelper.TraceEnter, calls the base member exactly once,
 * calls LogHelper.TraceExit and returns whatever the base returned. Where a member takes ref or
 * out parameters, many overrides format them into both messages, so the log shows how the base
 * changed them. C# sends virtual calls to the most derived override, so calls that ConnectWord
 * makes to its own virtual members on this instance also pass through here, and their trace pairs
 * appear nested inside the caller's. If a base call throws, the exception propagates and no exit
 * entry is written for that call.
 */
using System;
using System.Linq.Expressions;
using Microsoft.Office.Interop.Word;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Office = Microsoft.Office.Interop.Word;

    /// <summary>
    /// Subclasses ConnectWord and passes the command manager to it unchanged; it declares no
    /// fields, so all state stays in the base and the tracing adds none.
    /// </summary>
    public class ConnectWordDebug : ConnectWord
    {
        /// <summary>
        /// The base constructor runs before this body, so both entries are written only after
        /// ConnectWord has finished constructing; any virtual member the base constructor calls
        /// already reaches the overrides below before this body logs anything.
        /// </summary>
        public ConnectWordDebug(WSCommandManager cmdMgr)
            : base(cmdMgr)
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces the menu pre-change handler with no arguments, so the log records only that the
        /// base handler ran and whether it returned; its counterpart after the change is
        /// ConnectWord_ApplicationMenuPostChange further down.
        /// </summary>
        protected override void ConnectWord_ApplicationMenuPreChange()
        {
            LogHelper.TraceEnter();
            base.ConnectWord_ApplicationMenuPreChange();
            LogHelper.TraceExit();
        }


        #region IDTExtensibility2 Members

        /// <summary>
        /// DispId fixes the dispatch identifier that a COM client calling through IDispatch uses to
        /// reach this method; the values on this class's members are distinct, and changing one
        /// changes which incoming call lands on which member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        public override void Startup()
        {
            LogHelper.TraceEnter();
            base.Startup();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces the quit notification; if the base throws during shutdown, the log ends with an
        /// enter entry that has no matching exit.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        public override void Quit()
        {
            LogHelper.TraceEnter();
            base.Quit();
            LogHelper.TraceExit();
        }

        #endregion

        #region WordEvent members

        /// <summary>
        /// Records only that the document-change event reached the base; it logs no document, so
        /// the active document at that moment cannot be read from the trace.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        public override void DocumentChange()
        {
            LogHelper.TraceEnter();
            base.DocumentChange();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Checks doc for null before reading FullName, so a null document is logged as
        /// "doc.FullName: n/a" instead of making the trace call throw; for a document at C:\a.docx
        /// the entry reads "doc.FullName: C:\a.docx".
        /// </summary>
        [System.Runtime.InteropServices.DispId(4)]
        public override void DocumentOpen(Office._Document doc)
        {
            LogHelper.TraceEnter(String.Format("doc.FullName: {0}", null == doc ? "n/a" : doc.FullName));
            base.DocumentOpen(doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Internal and without a DispId, so it is reached only from code inside the assembly;
        /// neither the file name nor updateFrom is written to the trace.
        /// </summary>
        internal override void UpdateLinks(string strDocFullName, EnumUpdateFrom updateFrom)
        {
            LogHelper.TraceEnter();
            base.UpdateLinks(strDocFullName, updateFrom);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Logs FullName, Saved and the incoming Cancel before the base runs, and Saved and Cancel
        /// after it, so comparing the two entries shows whether the base saved the document or set
        /// Cancel; Cancel false on entry and true on exit reads "ref Cancel: False" and then "ref
        /// Cancel: True".
        /// </summary>
        [System.Runtime.InteropServices.DispId(6)]
        public override void DocumentBeforeClose(Office._Document Doc, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("Doc.FullName: {0}, is saved: {1}, ref Cancel: {2}", Doc.FullName, Doc.Saved, Cancel));
            base.DocumentBeforeClose(Doc, ref Cancel);
            LogHelper.TraceExit(String.Format("Saved: {0}, ref Cancel: {1}", Doc.Saved, Cancel));
        }

        /// <summary>
        /// Follows the same before/after pattern as the close handler; a change in "is saved"
        /// between the two entries means the document's Saved flag changed during the base call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        public override void DocumentBeforePrint(Office._Document doc, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("doc.FullName: {0}, is saved: {1}, ref Cancel: {2}", doc.FullName, doc.Saved, Cancel));
            base.DocumentBeforePrint(doc, ref Cancel);
            LogHelper.TraceExit(String.Format("File is saved: {0}, ref Cancel: {1}", doc.Saved, Cancel));
        }

        /// <summary>
        /// Every access to Doc here is guarded against null and logged as "n/a" when it is missing;
        /// Saved goes through ToString so that both branches of each conditional are strings, which
        /// the conditional operator requires.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        public override void DocumentBeforeSave(Office._Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("Doc.FullName: {0}, is saved: {1}, ref SaveAsUI: {2}, ref Cancel: {3}", Doc == null ? "n/a" : Doc.FullName, Doc == null ? "n/a" : Doc.Saved.ToString(), SaveAsUI, Cancel));
            base.DocumentBeforeSave(Doc, ref SaveAsUI, ref Cancel);
            // The exit message reads Doc.Saved again after the base call; if that read or the
            // formatting throws, the catch writes an exit entry with "n/a" for the saved state, so
            // the method still returns normally and the log keeps its matching exit.
            try
            {
                LogHelper.TraceExit(String.Format("File is saved: {0}, ref SaveAsUI: {1}, ref Cancel: {2}", Doc == null ? "n/a" : Doc.Saved.ToString(), SaveAsUI, Cancel));
            }
            catch
            {
                // Logs only the two ref flags, which are plain bools and format without touching
                // the document; an exception thrown by this call is not caught.
                LogHelper.TraceExit(String.Format("File is saved: n/a, ref SaveAsUI: {0}, ref Cancel: {1}", SaveAsUI, Cancel));
            }
        }

        /// <summary>
        /// Neither the new document nor any of its properties is logged; the pair marks only the
        /// span of the base handler.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        public override void NewDocument(Office._Document doc)
        {
            LogHelper.TraceEnter();
            base.NewDocument(doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces window activation; doc and wn go straight to the base and are not formatted into
        /// the log.
        /// </summary>
        [System.Runtime.InteropServices.DispId(10)]
        public override void WindowActivate(Office._Document doc, Window wn)
        {
            LogHelper.TraceEnter();
            base.WindowActivate(doc, wn);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Mirror of WindowActivate for deactivation, with the same DispId spacing and no logged
        /// arguments.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        public override void WindowDeactivate(Office._Document doc, Window wn)
        {
            LogHelper.TraceEnter();
            base.WindowDeactivate(doc, wn);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Logs nothing about sel, only that the handler ran, so selection changes add an
        /// enter/exit pair to the trace each time the event arrives.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        public override void WindowSelectionChange(Selection sel)
        {
            LogHelper.TraceEnter();
            base.WindowSelectionChange(sel);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Cancel is logged on entry and on exit; a change from False to True shows that the base
        /// asked Word to skip its own right-click handling.
        /// </summary>
        [System.Runtime.InteropServices.DispId(13)]
        public override void WindowBeforeRightClick(Selection sel, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.WindowBeforeRightClick(sel, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        /// <summary>
        /// Same Cancel logging as the right-click handler, so the trace shows whether the base
        /// suppressed Word's double-click behaviour.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        public override void WindowBeforeDoubleClick(Selection sel, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.WindowBeforeDoubleClick(sel, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        /// <summary>
        /// Spells out Microsoft.Office.Interop.Word.Document in full; because Office aliases that
        /// namespace, this is the same type as the Office.Document used by EPostageInsert.
        /// </summary>
        [System.Runtime.InteropServices.DispId(15)]
        public override void EPostagePropertyDialog(Microsoft.Office.Interop.Word.Document Doc)
        {
            LogHelper.TraceEnter();
            base.EPostagePropertyDialog(Doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Passes the document to the base untraced beyond the enter/exit pair.
        /// </summary>
        [System.Runtime.InteropServices.DispId(16)]
        public override void EPostageInsert(Office.Document Doc)
        {
            LogHelper.TraceEnter();
            base.EPostageInsert(Doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Both the source document and the merge result go straight to the base; neither is
        /// logged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(17)]
        public override void MailMergeAfterMerge(Microsoft.Office.Interop.Word.Document Doc, Microsoft.Office.Interop.Word.Document DocResult)
        {
            LogHelper.TraceEnter();
            base.MailMergeAfterMerge(Doc, DocResult);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces the per-record notification after a record merges; Doc is not logged, so
        /// individual records cannot be told apart in the trace.
        /// </summary>
        [System.Runtime.InteropServices.DispId(18)]
        public override void MailMergeAfterRecordMerge(Microsoft.Office.Interop.Word.Document Doc)
        {
            LogHelper.TraceEnter();
            base.MailMergeAfterRecordMerge(Doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// MarshalAs VariantBool makes Cancel cross COM as a VARIANT_BOOL, where true is -1 and
        /// false is 0; Cancel and the record range are not written to the trace, so a change the
        /// base makes to Cancel is not visible here.
        /// </summary>
        [System.Runtime.InteropServices.DispId(19)]
        public override void MailMergeBeforeMerge(Microsoft.Office.Interop.Word.Document Doc, long StartRecord,
                                                    long EndRecord, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Cancel)
        {
            LogHelper.TraceEnter();
            base.MailMergeBeforeMerge(Doc, StartRecord, EndRecord, ref Cancel);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Cancel is passed by ref to the base but is not logged, unlike in the window click
        /// handlers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(20)]
        public override void MailMergeBeforeRecordMerge(Office.Document Doc,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Cancel)
        {
            LogHelper.TraceEnter();
            base.MailMergeBeforeRecordMerge(Doc, ref Cancel);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Handled is passed by ref as a VARIANT_BOOL; the base can set it, but the trace does not
        /// record its value.
        /// </summary>
        [System.Runtime.InteropServices.DispId(21)]
        public override void MailMergeDataSourceLoad(Office.Document Doc,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Handled)
        {
            LogHelper.TraceEnter();
            base.MailMergeDataSourceLoad(Doc, ref Handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Handled arrives by value here, so whatever the base assigns to it stays inside the call;
        /// the by-ref variant is MailMergeDataSourceValidate2 under DispId 30.
        /// </summary>
        [System.Runtime.InteropServices.DispId(22)]
        public override void MailMergeDataSourceValidate(Office.Document Doc,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool Handled)
        {
            LogHelper.TraceEnter();
            base.MailMergeDataSourceValidate(Doc, Handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces the custom send-to hook of the merge wizard with no arguments logged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(23)]
        public override void MailMergeWizardSendToCustom(Office.Document Doc)
        {
            LogHelper.TraceEnter();
            base.MailMergeWizardSendToCustom(Doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// FromState, ToState and Handled are passed through unlogged, so a wizard step appears in
        /// the trace only as an enter/exit pair.
        /// </summary>
        [System.Runtime.InteropServices.DispId(24)]
        public override void MailMergeWizardStateChange(Office.Document Doc, int FromState, int ToState,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool Handled)
        {
            LogHelper.TraceEnter();
            base.MailMergeWizardStateChange(Doc, FromState, ToState, Handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces a window resize; neither the document nor the window dimensions are written.
        /// </summary>
        [System.Runtime.InteropServices.DispId(25)]
        public override void WindowSize(Office.Document Doc, Office.Window window)
        {
            LogHelper.TraceEnter();
            base.WindowSize(Doc, window);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Old node, new node and reason all go to the base unlogged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(26)]
        public override void XMLSelectionChange(Office.Selection Sel, Office.XMLNode xmlOldnode, Office.XMLNode xmlNewNode, long reason)
        {
            LogHelper.TraceEnter();
            base.XMLSelectionChange(Sel, xmlOldnode, xmlNewNode, reason);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Records only that a validation error reached the base; the failing node is not
        /// described.
        /// </summary>
        [System.Runtime.InteropServices.DispId(27)]
        public override void XMLValidationError(Office.XMLNode xmlNode)
        {
            LogHelper.TraceEnter();
            base.XMLValidationError(xmlNode);
            LogHelper.TraceExit();
        }

        #region WordEvent2 members
        /// <summary>
        /// SyncEventType belongs to the Office core library, not the Word interop namespace, which
        /// is why it is written with its full name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(28)]
        public override void DocumentSync(Office.Document Doc, Microsoft.Office.Core.MsoSyncEventType SyncEventType)
        {
            LogHelper.TraceEnter();
            base.DocumentSync(Doc, SyncEventType);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The two printer strings are marshalled as COM BSTRs and the two flags as VARIANT_BOOLs;
        /// only fCancel is by reference, and like the other arguments it is not logged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(29)]
        public override void EPostageInsertEx(Office.Document Doc, int cpDeliveryAddrStart,
                        int cpDeliveryAddrEnd, int cpReturnAddrStart, int cpReturnAddrEnd, int xaWidth, int yaHeight,
                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPrinterName,
                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPaperFeed,
                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] bool fPrint,
                        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool fCancel)
        {
            LogHelper.TraceEnter();
            base.EPostageInsertEx(Doc, cpDeliveryAddrStart, cpDeliveryAddrEnd, cpReturnAddrStart, cpReturnAddrEnd, xaWidth, yaHeight, bstrPrinterName, bstrPaperFeed, fPrint, ref fCancel);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Same Handled marshalling as MailMergeDataSourceLoad, and again the value is not written
        /// to the log.
        /// </summary>
        [System.Runtime.InteropServices.DispId(30)]
        public override void MailMergeDataSourceValidate2(Office.Document Doc,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Handled)
        {
            LogHelper.TraceEnter();
            base.MailMergeDataSourceValidate2(Doc, ref Handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Records that a Protected View window opened; PvWindow is passed on unlogged.
        /// </summary>
        [System.Runtime.InteropServices.DispId(31)]
        public override void ProtectedViewWindowOpen(Microsoft.Office.Interop.Word.ProtectedViewWindow PvWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowOpen(PvWindow);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Logs Cancel around the base call, so the trace shows whether the base set Cancel when
        /// Word asked to leave Protected View for editing.
        /// </summary>
        [System.Runtime.InteropServices.DispId(32)]
        public override void ProtectedBeforeEdit(Microsoft.Office.Interop.Word.ProtectedViewWindow protectedbeforeedit,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.ProtectedBeforeEdit(protectedbeforeedit, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        /// <summary>
        /// Logs Cancel on both sides but not CloseReason, so the reason for the close has to come
        /// from elsewhere.
        /// </summary>
        [System.Runtime.InteropServices.DispId(33)]
        public override void ProtectedViewWindowBeforeClose(Microsoft.Office.Interop.Word.ProtectedViewWindow protectedviewwindow, int CloseReason,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VariantBool)] ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.ProtectedViewWindowBeforeClose(protectedviewwindow, CloseReason, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        /// <summary>
        /// Traces a Protected View window resize with no details.
        /// </summary>
        [System.Runtime.InteropServices.DispId(34)]
        public override void ProtectedViewWindowSize(Microsoft.Office.Interop.Word.ProtectedViewWindow PvWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowSize(PvWindow);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Records activation of a Protected View window.
        /// </summary>
        [System.Runtime.InteropServices.DispId(35)]
        public override void ProtectedViewWindowActivate(Microsoft.Office.Interop.Word.ProtectedViewWindow PvWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowActivate(PvWindow);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Records deactivation of a Protected View window, pairing with the activation handler
        /// above.
        /// </summary>
        [System.Runtime.InteropServices.DispId(36)]
        public override void ProtectedViewWindowDeactivate(Microsoft.Office.Interop.Word.ProtectedViewWindow PvWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowDeactivate(PvWindow);
            LogHelper.TraceExit();
        }
        #endregion

        /// <summary>
        /// The Application instance is handed to the base unchanged and is not logged.
        /// </summary>
        public override void SetupConnection(Microsoft.Office.Interop.Word.Application app)
        {
            LogHelper.TraceEnter();
            base.SetupConnection(app);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Counterpart of SetupConnection; the exit entry marks the point where the base has
        /// finished tearing the connection down.
        /// </summary>
        public override void RemoveConnection()
        {
            LogHelper.TraceEnter();
            base.RemoveConnection();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Delegates with no trace entries, so COM releases leave nothing in the log even when the
        /// members around them do.
        /// </summary>
        internal override void ComRelease(object o)
        {
            base.ComRelease(o);
        }
        #endregion

        /// <summary>
        /// The exit entry is written after base.Dispose has returned, so it marks the end of
        /// disposal, not its start.
        /// </summary>
        public override void Dispose()
        {
            LogHelper.TraceEnter();
            base.Dispose();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces the startup-complete step, which comes after the Startup handler traced at DispId
        /// 1 if the host raises both.
        /// </summary>
        internal override void OnStartupComplete()
        {
            LogHelper.TraceEnter();
            base.OnStartupComplete();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced like OnBeginShutdown; if both run, the log shows their order.
        /// </summary>
        internal override void OnDisconnection()
        {
            LogHelper.TraceEnter();
            base.OnDisconnection();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Writes the target file name on entry, but neither the document nor the boolean result,
        /// so the trace does not show whether the copy succeeded.
        /// </summary>
        internal override bool SaveDocumentCopyAs(object objDocument, string newFileName)
        {
            LogHelper.TraceEnter(String.Format("SaveDocumentAsCopy - new file name: {0}", newFileName));

            bool res = base.SaveDocumentCopyAs(objDocument, newFileName);
            LogHelper.TraceExit();
            return res;
        }

        /// <summary>
        /// Pairs with ConnectWord_ApplicationMenuPreChange; together the two bracket a menu change
        /// in the log.
        /// </summary>
        protected override void ConnectWord_ApplicationMenuPostChange()
        {
            LogHelper.TraceEnter();
            base.ConnectWord_ApplicationMenuPostChange();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// e is passed by ref and formatted with its own ToString both before and after the base
        /// call; the two entries differ only if that ToString reflects what the base changed.
        /// </summary>
        protected override void ConnectWord_CommandButtonClick(object sender, ref WorkSiteCommandExecuteCallback e)
        {
            LogHelper.TraceEnter(String.Format("ref e {0}", e));
            base.ConnectWord_CommandButtonClick(sender, ref e);
            LogHelper.TraceExit(String.Format("ref e: {0}", e));
        }

        /// <summary>
        /// Only the result is logged, as "return: True" or "return: False"; the file name being
        /// checked is not.
        /// </summary>
        protected override bool IsDocumentNew(string strFileName)
        {
            LogHelper.TraceEnter();
            bool ret =  base.IsDocumentNew(strFileName);
            LogHelper.TraceExit(String.Format("return: {0}", ret));
            return ret;
        }

        /// <summary>
        /// All four ref values are logged before and after the base call; String.Format writes a
        /// null Doc as an empty string, so "ref Doc: ," in the log means a null document, while a
        /// live COM document usually prints as its runtime type name, not its file name.
        /// </summary>
        protected override bool ActiveModeFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref Office._Document Doc, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref CanWordClose: {0}, ref IsDocSaved: {1}, ref Doc: {2}, ref Cancel: {3}", CanWordClose, IsDocSaved, Doc, Cancel));
            bool retVal = base.ActiveModeFileCloseHelper(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref CanWordClose: {1}, ref IsDocSaved: {2}, ref Doc: {3}, ref Cancel: {4}", retVal, CanWordClose, IsDocSaved, Doc, Cancel));
            return retVal;
        }

          /// <summary>
          /// Has no return value, so the exit entry's four ref values are the only record of what
          /// the base decided.
          /// </summary>
          protected override void SaveDirtyDocuments(ref bool CanWordClose, ref bool bSavedDoc, ref Office._Document Doc, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref CanWordClose: {0}, ref bSavedDoc: {1}, ref Doc: {2}, ref Cancel: {3}", CanWordClose, bSavedDoc, Doc, Cancel));
            base.SaveDirtyDocuments(ref CanWordClose, ref bSavedDoc, ref Doc, ref Cancel);
            LogHelper.TraceExit(String.Format("ref CanWordClose: {0}, ref bSavedDoc: {1}, ref Doc: {2}, ref Cancel: {3}", CanWordClose, bSavedDoc, Doc, Cancel));
        }

        /// <summary>
        /// Logs only the boolean the base reports; no settings are read or written here.
        /// </summary>
        protected override bool IsAutoRecoveryTurnedOn()
        {
            LogHelper.TraceEnter();
            bool retVal = base.IsAutoRecoveryTurnedOn();
            LogHelper.TraceExit(String.Format("return: {0}", retVal));
            return retVal;
        }

        /// <summary>
        /// The document is not logged, only Cancel before and after the base ran.
        /// </summary>
        protected override void FileSaveOnClose(Office._Document Document, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.FileSaveOnClose(Document, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        /// <summary>
        /// Uses the same four-value logging as ActiveModeFileCloseHelper but returns nothing, so
        /// the exit entry carries no "return:" field.
        /// </summary>
        protected override void CorporateFileCloseHelper(ref bool CanWordClose, ref bool IsDocSaved, ref Office._Document Doc, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref CanWordClose: {0}, ref IsDocSaved: {1}, ref Doc: {2}, ref Cancel: {3}", CanWordClose, IsDocSaved, Doc, Cancel));
            base.CorporateFileCloseHelper(ref CanWordClose, ref IsDocSaved, ref Doc, ref Cancel);
            LogHelper.TraceExit(String.Format("ref CanWordClose: {0}, ref IsDocSaved: {1}, ref Doc: {2}, ref Cancel: {3}", CanWordClose, IsDocSaved, Doc, Cancel));
        }

        /// <summary>
        /// Each overload is overridden separately, so a call to either one is traced; if the base
        /// one-argument form calls the three-argument form on this instance, the log shows a nested
        /// pair.
        /// </summary>
        protected override void RequestCloseBasedOnDocStatus(Office._Document Doc)
        {
            LogHelper.TraceEnter();
            base.RequestCloseBasedOnDocStatus(Doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Neither boolean flag is logged, so the trace cannot tell which combination the caller
        /// passed.
        /// </summary>
        protected override void RequestCloseBasedOnDocStatus(Office._Document Doc, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose_)
        {
            LogHelper.TraceEnter();
            base.RequestCloseBasedOnDocStatus(Doc, bSyncFileModifyTime, boolForceAutoversionAfterClose_);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traces mail-merge link handling for one document without logging it.
        /// </summary>
        protected override void ManageMailMergeLink(Office._Document objDocumentToManageLink)
        {
            LogHelper.TraceEnter();
            base.ManageMailMergeLink(objDocumentToManageLink);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The int result is logged as "return: n"; its meaning comes from the base.
        /// </summary>
        internal override int EnableSaveActiveDocument()
        {
            LogHelper.TraceEnter();
            int res = base.EnableSaveActiveDocument();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }
        /// <summary>
        /// The overload taking an explicit document is traced on its own, separately from the
        /// parameterless form above.
        /// </summary>
        internal override int EnableSaveActiveDocument(Office._Document doc)
        {
            LogHelper.TraceEnter();
            int res = base.EnableSaveActiveDocument(doc);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the boolean result but not the path checked, so several checks in a row can be told
        /// apart only by their order.
        /// </summary>
        internal override bool FileReadOnly(string filePathToCheck)
        {
            LogHelper.TraceEnter();
            bool res = base.FileReadOnly(filePathToCheck);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }


        /// <summary>
        /// CancelDefault is logged on entry and exit; the file set and the open type pass through
        /// unlogged.
        /// </summary>
        internal override void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(String.Format("ref CancelDefault: {0}", CancelDefault));
            base.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
        }

        /// <summary>
        /// Traces the start of shutdown, before OnDisconnection if the host raises both.
        /// </summary>
        internal override void OnBeginShutdown()
        {
            LogHelper.TraceEnter();
            base.OnBeginShutdown();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Logs the returned string; for a null result String.Format writes "return: " with nothing
        /// after it.
        /// </summary>
        protected override string GetConstructedExtension(string sExt)
        {
            LogHelper.TraceEnter();
            string res = base.GetConstructedExtension(sExt);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The returned array is formatted with its default ToString, which for string[] prints
        /// "System.String[]" rather than its elements; extensions is passed by ref but not logged
        /// at all.
        /// </summary>
        internal override string[] GetWordDocumentSaveAsTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            LogHelper.TraceEnter(String.Format("ref lSaveAsTypesIndex: {0}, ref bEnableSaveAsType: {1}", lSaveAsTypesIndex, bEnableSaveAsType));
            string[] res = base.GetWordDocumentSaveAsTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            LogHelper.TraceExit(String.Format("return: {0}, ref lSaveAsTypesIndex: {1}, ref bEnableSaveAsType: {2}", res, lSaveAsTypesIndex, bEnableSaveAsType));
            return res;
        }

        /// <summary>
        /// Logs the format code the base maps from the index and file type; the inputs are not
        /// written.
        /// </summary>
        internal override int GetWordFileSaveFormat(int lIndex, string fileType)
        {
            LogHelper.TraceEnter();
            int res = base.GetWordFileSaveFormat(lIndex, fileType);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The returned object is formatted directly, so a COM document usually appears as its
        /// runtime type name and a null result as an empty field.
        /// </summary>
        internal override object OpenPreserveConfirmConversions(object strActiveDocumentFullName, int nFormat)
        {
            LogHelper.TraceEnter();
            object doc = base.OpenPreserveConfirmConversions(strActiveDocumentFullName, nFormat);
            LogHelper.TraceExit(String.Format("return: {0}", doc));
            return doc;
        }

        /// <summary>
        /// The message argument is passed to the base unchanged; only the count returned is logged.
        /// </summary>
        internal override int GetWordDocumentCount(string NoDocumentOpenedMeg)
        {
            LogHelper.TraceEnter();
            int res = base.GetWordDocumentCount(NoDocumentOpenedMeg);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the mapped int only; FileFormatType itself is not recorded.
        /// </summary>
        internal override int GetWordOpenDocumentType(int FileFormatType)
        {
            LogHelper.TraceEnter();
            int res =  base.GetWordOpenDocumentType(FileFormatType);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Records whether the base asks for the clipboard to be reset; the file name is not
        /// logged.
        /// </summary>
        internal override bool RequestResetClipboardOnFileClose(string FileFullName)
        {
            LogHelper.TraceEnter();
            bool res = base.RequestResetClipboardOnFileClose(FileFullName);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Both inputs are objects and neither is logged; the returned object is formatted with its
        /// ToString.
        /// </summary>
        internal override object ReleaseOldDocumentFileHandle(object activeFile, object strSavedFileName)
        {
            LogHelper.TraceEnter();
            object res = base.ReleaseOldDocumentFileHandle(activeFile, strSavedFileName);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The overload taking a document and the parameterless one below are traced independently,
        /// each logging only its boolean result.
        /// </summary>
        internal override bool IsOperatingInsideOtherContainer(Office._Document Doc)
        {
            LogHelper.TraceEnter();
            bool res = base.IsOperatingInsideOtherContainer(Doc);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Parameterless overload; the result alone identifies the outcome in the trace.
        /// </summary>
        internal override bool IsOperatingInsideOtherContainer()
        {
            LogHelper.TraceEnter();
            bool res = base.IsOperatingInsideOtherContainer();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The options object is not logged; the exit entry shows whether the base reported
        /// success.
        /// </summary>
        internal override bool CombineDocument(ICompareWSOptions options)
        {
            LogHelper.TraceEnter();
            bool res = base.CombineDocument(options);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }
        
        /// <summary>
        /// Same pattern as CombineDocument: options pass through and only the result is written.
        /// </summary>
        internal override bool CompareDocument(ICompareWSOptions options)
        {
            LogHelper.TraceEnter();
            bool res = base.CompareDocument(options);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }
        
        /// <summary>
        /// Neither the file nor the attempted operation is logged, only the boolean result.
        /// </summary>
        internal override bool CompareMergeDocument(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            bool res = base.CompareMergeDocument(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }
        
        /// <summary>
        /// The group of link and insert members from here on logs no arguments and has no return
        /// value, so each leaves only an enter/exit pair.
        /// </summary>
        internal override void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertLink(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.EditLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.ImportLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.ReplaceLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertHyperLink(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as InsertLink, with no arguments in the log.
        /// </summary>
        internal override void InsertFile(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertFile(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Last of the insert group; the picture file is passed to the base unlogged.
        /// </summary>
        internal override void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertPicture(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The footer text is not written to the log, only the span of the base call.
        /// </summary>
        internal override void InsertFooter(string sFooter)
        {
            LogHelper.TraceEnter();
            base.InsertFooter(sFooter);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Even this string test is traced, so each call adds a pair to the log; str is not logged,
        /// only "return: True" or "return: False".
        /// </summary>
        internal override bool IsNumeric(string str)
        {
            LogHelper.TraceEnter();
            bool res = base.IsNumeric(str);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The merge object is passed to the base without being logged.
        /// </summary>
        internal override void HandleMailMerge(WSMailMerge mmMerge)
        {
            LogHelper.TraceEnter();
            base.HandleMailMerge(mmMerge);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The two overloads are traced separately; neither logs the file name or format, only the
        /// boolean the base returns.
        /// </summary>
        internal override bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The overload taking an explicit document object; a call from the shorter overload to
        /// this one on the same instance shows up nested in the log.
        /// </summary>
        internal override bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat); 
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs only the result of the base's format-code test; the code itself is not recorded.
        /// </summary>
        protected override bool FileFormatCodeIs2007In2007(int fileFormat)
        {
            LogHelper.TraceEnter();
            bool res = base.FileFormatCodeIs2007In2007(fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the name the base derives from the object; a null name appears as an empty field
        /// after "return: ".
        /// </summary>
        internal override string GetDocumentFullNameFromObject(object doc)
        {
            LogHelper.TraceEnter();
            string res = base.GetDocumentFullNameFromObject(doc);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// oFile is an out parameter, so the base must assign it before this returns; the exit
        /// entry writes "null" explicitly for a null oFile, where String.Format would otherwise
        /// leave the field blank, and strFileName is logged only after the base call.
        /// </summary>
        internal override void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            LogHelper.TraceEnter();
            base.GetActiveDocumentFullName(ref strFileName, out oFile);
            LogHelper.TraceExit(String.Format("strFileName: {0}, out oFile: {1}", strFileName, oFile == null ? "null" : oFile.ToString()));
        }

        /// <summary>
        /// With nNumcopies 2 and strRange "1-3" on entry, the enter entry contains "ref nNumcopies:
        /// 2" and "ref strRange: 1-3"; the exit entry puts the result first, so its placeholders
        /// run {1} to {5} against the entry's {0} to {4}.
        /// </summary>
        internal override bool GetFilePrintDialogInfo(ref int nNumcopies, ref int nOrder, ref string strRange, ref int pagePrinted, ref bool CancelDefault)
        {
            LogHelper.TraceEnter(String.Format("ref nNumcopies: {0}, ref nOrder: {1}, ref strRange: {2}, ref pagePrinted: {3}, ref CancelDefault: {4}", nNumcopies, nOrder, strRange, pagePrinted, CancelDefault));
            bool res = base.GetFilePrintDialogInfo(ref nNumcopies, ref nOrder, ref strRange, ref pagePrinted, ref CancelDefault);
            LogHelper.TraceExit(String.Format("return: {0}, ref nNumcopies: {1}, ref nOrder: {2}, ref strRange: {3}, ref pagePrinted: {4}, ref CancelDefault: {5}", res, nNumcopies, nOrder, strRange, pagePrinted, CancelDefault));
            return res;
        }

        /// <summary>
        /// From here through GetAvailablePages the page-count helpers log only their int result;
        /// the range text and order are not written, so tracing how a count was reached needs those
        /// arguments added to TraceEnter.
        /// </summary>
        protected override int GetWDPrintedPages(string Pages, int nOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetWDPrintedPages(Pages, nOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the count the base computes for the portion around the dash; the position and
        /// remaining text are not recorded.
        /// </summary>
        protected override int GetDashPortionPages(int nDashPos, string strRestPages, int nTotalPages, int nOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetDashPortionPages(nDashPos, strRestPages, nTotalPages, nOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Result only; pagesRange, TotalPages and printOrder pass through unlogged.
        /// </summary>
        protected override int CheckPS(string pagesRange, int TotalPages, int printOrder)
        {
            LogHelper.TraceEnter();
            int res = base.CheckPS(pagesRange, TotalPages, printOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Six inputs go to the base and none is logged; the exit entry shows the computed count.
        /// </summary>
        protected override int GetPPosPages(int pPos, int sPos, string pagesRange, int TotalPages, int pageFrom, int printOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetPPosPages(pPos, sPos, pagesRange, TotalPages, pageFrom, printOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Result only, like the other page-count helpers.
        /// </summary>
        protected override int GetSPosPages(int sPos, string pagesRange, int printOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetSPosPages(sPos, pagesRange, printOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the int the base returns; the boolean pageFrom flag is not recorded.
        /// </summary>
        protected override int GetPageFrom(int dashPos, string strRange, int TotalPages, bool pageFrom)
        {
            LogHelper.TraceEnter();
            int res = base.GetPageFrom(dashPos, strRange, TotalPages, pageFrom);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the count for the remaining range text without logging the text itself.
        /// </summary>
        protected override int GetSessionRangePages(string strRestRange, int nOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetSessionRangePages(strRestRange, nOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The two GetSessionPages overloads are overridden separately, so a call from one to the
        /// other on this instance appears as a nested pair.
        /// </summary>
        protected override int GetSessionPages(int sNum, bool bCheckBound)
        {
            LogHelper.TraceEnter();
            int res = base.GetSessionPages(sNum, bCheckBound);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Single-argument overload; only the result is logged.
        /// </summary>
        protected override int GetSessionPages(int sNum)
        {
            LogHelper.TraceEnter();
            int res = base.GetSessionPages(sNum);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Start, end and order are not logged, only the count the base returns.
        /// </summary>
        protected override int GetRealPrintedPages(int PagesStart, int PagesEnd, int nOrder)
        {
            LogHelper.TraceEnter();
            int res = base.GetRealPrintedPages(PagesStart, PagesEnd, nOrder);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Both GetAvailablePages overloads are traced; this one has no section number.
        /// </summary>
        protected override int GetAvailablePages(int pageNum, int TotalPages, int pageFrom)
        {
            LogHelper.TraceEnter();
            int res = base.GetAvailablePages(pageNum, TotalPages, pageFrom);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Overload with a section number; like the others it logs only the result.
        /// </summary>
        protected override int GetAvailablePages(int pageNum, int TotalPages, int pageFrom, int sectionNum)
        {
            LogHelper.TraceEnter();
            int res = base.GetAvailablePages(pageNum, TotalPages, pageFrom, sectionNum);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Neither the target object nor the property name is logged, only the returned value
        /// formatted with its ToString.
        /// </summary>
        protected override object GetPropertyHelper(object targetObject, string propertyName)
        {
            LogHelper.TraceEnter();
            object res = base.GetPropertyHelper(targetObject, propertyName);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the name the base returns; an empty or null name shows as nothing after "return: ".
        /// </summary>
        internal override string GetFirstOpenWorkSiteDocumentName()
        {
            LogHelper.TraceEnter();
            string res = base.GetFirstOpenWorkSiteDocumentName();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the default description string the base builds.
        /// </summary>
        internal override string GetActiveDocumentDefaultDescription()
        {
            LogHelper.TraceEnter();
            string res = base.GetActiveDocumentDefaultDescription();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Traces a caption update; the document is not logged.
        /// </summary>
        internal override void UpdateWindowCaption(Office._Document doc)
        {
            LogHelper.TraceEnter();
            base.UpdateWindowCaption(doc);
            LogHelper.TraceExit();
        }

       /// <summary>
       /// Traced like UpdateWindowCaption, with the document passed on unlogged.
       /// </summary>
       internal override void SetCostRecoveryCaption(Office._Document doc)
        {
            LogHelper.TraceEnter();
            base.SetCostRecoveryCaption(doc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// PagesPrinted is logged on entry and exit, so with 10 on entry and 16 on exit the base
        /// added 6; PageRange and CopiesPrinted are not logged.
        /// </summary>
        internal override void CountWDPagesPrinted(int PageRange, int CopiesPrinted, ref int PagesPrinted, int printOrder)
        {
            LogHelper.TraceEnter(String.Format("PagesPrinted: {0}", PagesPrinted));
            base.CountWDPagesPrinted(PageRange, CopiesPrinted, ref PagesPrinted, printOrder);
            LogHelper.TraceExit(String.Format("PagesPrinted: {0}", PagesPrinted));
        }

        /// <summary>
        /// Logs only whether the base reported success.
        /// </summary>
        internal override bool UpdateTOC()
        {
            LogHelper.TraceEnter();
            bool res = base.UpdateTOC();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Result only; the trace shows the boolean the base computes for the active document.
        /// </summary>
        internal override bool IsActiveDocumentIn2007Format()
        {
            LogHelper.TraceEnter();
            bool res = base.IsActiveDocumentIn2007Format();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The returned object is formatted directly, so a COM object usually shows as its type
        /// name and null as an empty field.
        /// </summary>
        internal override object GetOfficeObjectByFileName(string fileName)
        {
            LogHelper.TraceEnter();
            object res = base.GetOfficeObjectByFileName(fileName);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Traced separately from IsSaveAllowedIn2010; if the base calls that member on this
        /// instance, its pair appears nested inside this one.
        /// </summary>
        internal override bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            LogHelper.TraceEnter();
            bool res = base.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs the result only; neither the message nor the prompt flag is written.
        /// </summary>
        protected override bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            LogHelper.TraceEnter();
            bool res = base.IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The int result is logged as "return: n"; the document is not.
        /// </summary>
        internal override int IsActiveDocument(object document)
        {
            LogHelper.TraceEnter();
            int res = base.IsActiveDocument(document);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// CancelDefault and handled are passed by ref but not logged, unlike in OpenFiles, so
        /// changes to them do not appear in the trace.
        /// </summary>
        internal override void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.OnFileSave(ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// From here, the save-to-repository variants log only their boolean result; CancelDefault
        /// and handled go to the base by ref unlogged.
        /// </summary>
        internal override bool SaveBlankToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveBlankToWorkSite(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Short overload; the longer one below, with current file, check-in object and type index,
        /// is traced separately.
        /// </summary>
        internal override bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveLocalToWorkSite(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Longer overload; none of the extra arguments is written to the log.
        /// </summary>
        internal override bool SaveLocalToWorkSite(Microsoft.Office.Interop.Word.Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Short overload of the save-as-new-document path, traced on its own.
        /// </summary>
        internal override bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteAsNewDocument(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Longer overload with file, check-in and type index, traced separately from the short
        /// form.
        /// </summary>
        internal override bool SaveWorkSiteAsNewDocument(Microsoft.Office.Interop.Word.Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Short overload of the new-version path, result only.
        /// </summary>
        internal override bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteAsNewVersion(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Longer overload of the new-version path; the type index is not logged.
        /// </summary>
        internal override bool SaveWorkSiteAsNewVersion(Microsoft.Office.Interop.Word.Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Short overload of the replace-original path, result only.
        /// </summary>
        internal override bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.Word.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteReplaceOriginal(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Overload taking bSaveDoc and a check-in object; neither is logged.
        /// </summary>
        internal override bool SaveWorkSiteReplaceOriginal(Microsoft.Office.Interop.Word.Document document, bool bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveWorkSiteReplaceOriginal(document, bSaveDoc, wsCheckinDoc, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Logs only the boolean the base reports.
        /// </summary>
        internal override bool IsProtectedViewActivated()
        {
            LogHelper.TraceEnter();
            bool res = base.IsProtectedViewActivated();
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// Like OnFileSave, the two ref flags are passed through without being logged.
        /// </summary>
        internal override void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.OnFileSaveAs(ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Void and without logged arguments, so only the span of the base call is recorded.
        /// </summary>
        internal override void SaveWorkSiteDocumentAs(Office.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.SaveWorkSiteDocumentAs(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as SaveWorkSiteDocumentAs.
        /// </summary>
        internal override void SaveLocalDocumentAs(Office.Document document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.SaveLocalDocumentAs(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Logs the result only; the version-related arguments and the ref flags are not written.
        /// </summary>
        internal override bool SaveLocalAsNewVersion(Microsoft.Office.Interop.Word.Document document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// CancelClose and handled are not logged; the close variants below follow the same
        /// pattern.
        /// </summary>
        internal override void OnCloseDocument(Office._Document Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.OnCloseDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }
        
        /// <summary>
        /// Logs the visibility result; the document itself is not recorded.
        /// </summary>
        internal override bool IsDocumentVisible(Office._Document Doc)
        {
            LogHelper.TraceEnter();
            bool res = base.IsDocumentVisible(Doc);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
        }

        /// <summary>
        /// The document and both ref flags go to the base unlogged.
        /// </summary>
        internal override void CloseBlankDocument(Office._Document Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseBlankDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as CloseBlankDocument.
        /// </summary>
        internal override void CloseReadonlyDocument(Office._Document Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as CloseBlankDocument.
        /// </summary>
        internal override void CloseWorkSiteDocument(Office._Document Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Traced the same way as CloseBlankDocument.
        /// </summary>
        internal override void CloseModifiedWorkSiteDocument(Office._Document Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }
        
        /// <summary>
        /// Logs the result of the save but not the file name or format code passed in.
        /// </summary>
        internal override bool SaveDocumentAs(Office.Document document, string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            bool res = base.SaveDocumentAs(document, NewFileName, fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", res));
            return res;
 
        }
        /// <summary>
        /// Traces the post-conversion step with no arguments, closing the list of traced overrides.
        /// </summary>
        internal override void OnPostActionConvert()
        {
            LogHelper.TraceEnter();
            base.OnPostActionConvert();
            LogHelper.TraceExit();
        }
    }
  
}
