/*
 * Subclasses ConnectPowerPoint and overrides nearly all of its virtual members so that each call
 * into the PowerPoint connection is logged through LogHelper. Each override keeps a single
 * pattern: log entry, run the base implementation unchanged, log exit, and return whatever base
 * returned. Where a method takes ref or out arguments, or reads the presentation's saved flag,
 * those values are logged both before and after the base call, so one trace shows what the base
 * logic changed. Three overrides (the window selection change, the slide selection change and
 * ComRelease) forward to base without any logging.
 */
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Adds behaviour only through logging; every decision, COM call and side effect still comes
    /// from the ConnectPowerPoint implementation reached through base.
    /// </summary>
    public class ConnectPowerPointDebug : ConnectPowerPoint
    {
        /// <summary>
        /// The base constructor runs before this body, so by the time TraceEnter is logged the
        /// command manager has already been handed to ConnectPowerPoint; the enter and exit pair
        /// here only marks that construction finished, not the base setup work.
        /// </summary>
        public ConnectPowerPointDebug(WSCommandManager cmdMgr) : base(cmdMgr)
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The DispId values 2001 to 2033 on the event handlers are the dispatch ids of
        /// PowerPoint's application events, so each attribute ties an incoming COM event to the
        /// override below it.
        /// </summary>
        [DispId(2001)]
        public override void WindowSelectionChange(Selection Sel)
        {
            // Forwards with no trace at all, so selection changes in a window leave no entry in
            // the log.
            base.WindowSelectionChange(Sel);
        }

        [DispId(2002)]
        public override void WindowBeforeRightClick(ref bool Cancel)
        {
            // Cancel is logged on entry and again on exit because base may set it; a trace reading
            // false then true means the base handler asked PowerPoint to cancel the default
            // right-click behaviour.
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.WindowBeforeRightClick(ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        [DispId(2003)]
        public override void WindowBeforeDoubleClick(Selection Sel, ref bool Cancel)
        {
            // Same before-and-after logging of Cancel as the right-click handler, here showing
            // whether base cancelled PowerPoint's own double-click action.
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            base.WindowBeforeDoubleClick(Sel, ref Cancel);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", Cancel));
        }

        [DispId(2004)]
        public override void PresentationClose(_Presentation Pres)
        {
            // Pres is checked for null before FullName is read, so a null presentation is logged
            // as "n/a" instead of throwing inside the format call.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}", (Pres == null) ? "n/a" : Pres.FullName));
            base.PresentationClose(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2005)]
        public override void PresentationSave(_Presentation Pres)
        {
            // The saved flag is read both before and after the base call, so comparing the entry
            // and exit lines shows whether the base save handling changed the presentation's saved
            // state.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}, is saved: {1}", (Pres == null) ? "n/a" : Pres.FullName, (Pres == null) ? "n/a" : Pres.Saved.ToString()));
            base.PresentationSave(Pres);
            // FullName is not repeated on exit; only the saved flag is re-read, again guarded
            // against a null presentation.
            LogHelper.TraceExit(String.Format("File is saved: {0}", (Pres == null) ? "n/a" : Pres.Saved.ToString()));
        }

        [DispId(2006)]
        public override void PresentationOpen(_Presentation Pres)
        {
            // Entry logs the name and saved flag of the opened presentation; nothing is re-read on
            // exit.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}, is saved: {1}", (Pres == null) ? "n/a" : Pres.FullName, (Pres == null) ? "n/a" : Pres.Saved.ToString()));
            base.PresentationOpen(Pres);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Has no DispId because it is not a PowerPoint event; it is an internal hook the base
        /// class calls. Only the presentation name is logged, not bClose.
        /// </summary>
        internal override void UpdateWindowCaption(_Presentation pres, bool bClose)
        {
            LogHelper.TraceEnter(String.Format("pres.FullName: {0}", (pres == null) ? "n/a" : pres.FullName));
            base.UpdateWindowCaption(pres, bClose);
            LogHelper.TraceExit();
        }

        [DispId(2007)]
        public override void NewPresentation(_Presentation Pres)
        {
            // No argument is logged for a new presentation, since one that has just been created
            // may not yet have a meaningful full name.
            LogHelper.TraceEnter();
            base.NewPresentation(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2008)]
        public override void PresentationNewSlide(Slide Sld)
        {
            // Only entry and exit are logged; the new slide itself is passed to base untouched.
            LogHelper.TraceEnter();
            base.PresentationNewSlide(Sld);
            LogHelper.TraceExit();
        }

        [DispId(2009)]
        public override void WindowActivate(_Presentation Pres, DocumentWindow Wn)
        {
            // Logs the presentation's name but not the window object, whose default ToString would
            // not identify it.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}", (Pres == null) ? "n/a" : Pres.FullName));
            base.WindowActivate(Pres, Wn);
            LogHelper.TraceExit();
        }

        [DispId(2010)]
        public override void WindowDeactivate(_Presentation Pres, DocumentWindow Wn)
        {
            // Mirrors the activation handler, logging the name of the presentation whose window
            // lost focus.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}", (Pres == null) ? "n/a" : Pres.FullName));
            base.WindowDeactivate(Pres, Wn);
            LogHelper.TraceExit();
        }

        [DispId(2011)]
        public override void SlideShowBegin(SlideShowWindow Wn)
        {
            // The slide show handlers log no arguments; their lines only mark when base was
            // entered and left for each show event.
            LogHelper.TraceEnter();
            base.SlideShowBegin(Wn);
            LogHelper.TraceExit();
        }

        [DispId(2012)]
        public override void SlideShowNextBuild(SlideShowWindow Wn)
        {
            LogHelper.TraceEnter();
            base.SlideShowNextBuild(Wn);
            LogHelper.TraceExit();
        }

        [DispId(2013)]
        public override void SlideShowNextSlide(SlideShowWindow Wn)
        {
            LogHelper.TraceEnter();
            base.SlideShowNextSlide(Wn);
            LogHelper.TraceExit();
        }

        [DispId(2014)]
        public override void SlideShowEnd(_Presentation Pres)
        {
            LogHelper.TraceEnter();
            base.SlideShowEnd(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2015)]
        public override void PresentationPrint(_Presentation Pres)
        {
            // Like the save handler, the saved flag is taken before and after base so the trace
            // shows whether printing altered it.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}, saved: {1}", (Pres == null) ? "n/a" : Pres.FullName, (Pres == null) ? "n/a" : Pres.Saved.ToString()));
            base.PresentationPrint(Pres);
            LogHelper.TraceExit(String.Format("File is saved: {0}", (Pres == null) ? "n/a" : Pres.Saved.ToString()));
        }

        [DispId(2016)]
        public override void SlideSelectionChanged(SlideRange SldRange)
        {
            // Forwards untraced, matching the window selection handler, so slide selection changes
            // add nothing to the log.
            base.SlideSelectionChanged(SldRange);
        }

        [DispId(2017)]
        public override void ColorSchemeChanged(SlideRange SldRange)
        {
            // Only entry and exit are logged; the changed slide range is passed on as received.
            LogHelper.TraceEnter();
            base.ColorSchemeChanged(SldRange);
            LogHelper.TraceExit();
        }

        [DispId(2018)]
        public override void PresentationBeforeSave(_Presentation Pres, ref bool Cancel)
        {
            // This is the one handler that logs both the saved flag and Cancel before and after
            // base. For example, an entry of "is saved: msoFalse, ref Cancel: False" followed by
            // an exit with "ref Cancel: True" shows that base stopped PowerPoint's own save, after
            // which the add-in's save path decides what happens next.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}, is saved: {1}, ref Cancel: {2}", (Pres == null) ? "n/a" : Pres.FullName, (Pres == null) ? "n/a" : Pres.Saved.ToString(), Cancel));
            base.PresentationBeforeSave(Pres, ref Cancel);
            LogHelper.TraceExit(String.Format("File is saved: {0}, ref Cancel: {1}", (Pres == null) ? "n/a" : Pres.Saved.ToString(), Cancel));
        }

        [DispId(2019)]
        public override void SlideShowNextClick(SlideShowWindow Wn, Effect nEffect)
        {
            // Neither the window nor the effect is logged; the lines only bracket the base
            // handling of the click.
            LogHelper.TraceEnter();
            base.SlideShowNextClick(Wn, nEffect);
            LogHelper.TraceExit();
        }

        [DispId(2020)]
        public override void AfterNewPresentation(_Presentation Pres)
        {
            // Pres is not logged here even though the presentation exists after creation; only
            // timing is recorded.
            LogHelper.TraceEnter();
            base.AfterNewPresentation(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2021)]
        public override void AfterPresentationOpen(_Presentation Pres)
        {
            // Logs the opened presentation's name with the same null guard used by the other
            // handlers.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}", (Pres == null) ? "n/a" : Pres.FullName));
            base.AfterPresentationOpen(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2022)]
        public override void PresentationSync(Presentation Pres, MsoSyncEventType SyncEventType)
        {
            // The sync event type is passed to base but not logged; only the presentation name is
            // recorded.
            LogHelper.TraceEnter(String.Format("Pres.FullName: {0}", (Pres == null) ? "n/a" : Pres.FullName));
            base.PresentationSync(Pres, SyncEventType);
            LogHelper.TraceExit();
        }

        [DispId(2023)]
        public override void SlideShowOnNext(SlideShowWindow Wn)
        {
            // The next and previous handlers log only entry and exit around base.
            LogHelper.TraceEnter();
            base.SlideShowOnNext(Wn);
            LogHelper.TraceExit();
        }

        [DispId(2024)]
        public override void SlideShowOnPrevious(SlideShowWindow Wn)
        {
            LogHelper.TraceEnter();
            base.SlideShowOnPrevious(Wn);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// MarshalAs VariantBool makes Cancel travel as a COM VARIANT_BOOL, as the event's
        /// signature requires, and the override has to match the base signature exactly.
        /// </summary>
        [DispId(2025)]
        public override void PresentationBeforeClose(Presentation Pres, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            // Unlike the before-save handler, Cancel is not logged here; only the name and saved
            // flag on entry and the saved flag on exit.
            LogHelper.TraceEnter(String.Format("File: {0} is saved: {1}", (Pres == null) ? "n/a" : Pres.FullName, (Pres == null) ? "n/a" : Pres.Saved.ToString()));
            base.PresentationBeforeClose(Pres, ref Cancel);
            LogHelper.TraceExit(String.Format("File is saved {0}", (Pres == null) ? "n/a" : Pres.Saved.ToString()));
        }

        [DispId(2026)]
        public override void ProtectedViewWindowOpen(ProtectedViewWindow ProtViewWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowOpen(ProtViewWindow);
            LogHelper.TraceExit();
        }

        [DispId(2027)]
        public override void ProtectedViewWindowBeforeEdit(ProtectedViewWindow ProtViewWindow, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            // The protected-view handlers log no arguments, and their ref Cancel values are not
            // written to the trace either before or after base.
            LogHelper.TraceEnter();
            base.ProtectedViewWindowBeforeEdit(ProtViewWindow, ref Cancel);
            LogHelper.TraceExit();
        }

        [DispId(2028)]
        public override void ProtectedViewWindowBeforeClose(ProtectedViewWindow ProtViewWindow, PpProtectedViewCloseReason ProtectedViewCloseReason, [MarshalAs(UnmanagedType.VariantBool)] ref bool Cancel)
        {
            // The close reason and Cancel reach base unchanged and are not logged.
            LogHelper.TraceEnter();
            base.ProtectedViewWindowBeforeClose(ProtViewWindow, ProtectedViewCloseReason, ref Cancel);
            LogHelper.TraceExit();
        }

        [DispId(2029)]
        public override void ProtectedViewWindowActivate(ProtectedViewWindow ProtViewWindow)
        {
            // Only entry and exit around the base activation handler are logged.
            LogHelper.TraceEnter();
            base.ProtectedViewWindowActivate(ProtViewWindow);
            LogHelper.TraceExit();
        }

        [DispId(2030)]
        public override void ProtectedViewWindowDeactivate(ProtectedViewWindow ProtViewWindow)
        {
            LogHelper.TraceEnter();
            base.ProtectedViewWindowDeactivate(ProtViewWindow);
            LogHelper.TraceExit();
        }

        [DispId(2031)]
        public override void PresentationCloseFinal(Presentation Pres)
        {
            // Logs only entry and exit; the presentation is not described, since this event fires
            // as it is being closed for good.
            LogHelper.TraceEnter();
            base.PresentationCloseFinal(Pres);
            LogHelper.TraceExit();
        }

        [DispId(2032)]
        public override void AfterDragDropOnSlide(Slide Sld, int x, int y)
        {
            // The drop coordinates x and y are passed to base but not written to the log.
            LogHelper.TraceEnter();
            base.AfterDragDropOnSlide(Sld, x, y);
            LogHelper.TraceExit();
        }

        [DispId(2033)]
        public override void AfterShapeSizeChange(Shape shp)
        {
            // The resized shape is not logged, only the bracket around the base call.
            LogHelper.TraceEnter();
            base.AfterShapeSizeChange(shp);
            LogHelper.TraceExit();
        }

        public override void SetupConnection(Microsoft.Office.Interop.PowerPoint.Application app)
        {
            // Tracing wraps the base call that receives the PowerPoint Application, so a failure
            // while hooking up the connection appears as an entry line with no matching exit.
            LogHelper.TraceEnter();
            base.SetupConnection(app);
            LogHelper.TraceExit();
        }

        public override void RemoveConnection()
        {
            // Brackets the base teardown of the connection made in SetupConnection.
            LogHelper.TraceEnter();
            base.RemoveConnection();
            LogHelper.TraceExit();
        }

        internal override void ComRelease(object o)
        {
            // Forwards without tracing, so COM object releases add no log lines.
            base.ComRelease(o);
        }

        public override void Dispose()
        {
            // Entry and exit around base disposal; nothing from this class needs releasing on its
            // own.
            LogHelper.TraceEnter();
            base.Dispose();
            LogHelper.TraceExit();
        }

        internal override int EnableSaveActivePresentation()
        {
            LogHelper.TraceEnter();
            // The result is held in a local so it can be logged before being returned unchanged;
            // the same capture, log and return shape is repeated by every value-returning override
            // below.
            int nReturn = base.EnableSaveActivePresentation();
            LogHelper.TraceExit(String.Format("return: {0}", nReturn));
            return nReturn;
        }

        internal override int EnableSaveActivePresentation(_Presentation Pres)
        {
            LogHelper.TraceEnter();
            // The overload taking a presentation follows the same shape and logs the integer base
            // produced.
            int nReturn = base.EnableSaveActivePresentation(Pres);
            LogHelper.TraceExit(String.Format("return: {0}", nReturn));
            return nReturn;
        }

        internal override bool FileReadOnly(string filePathToCheck)
        {
            LogHelper.TraceEnter();
            // Logs the boolean base returns for the given path; the path itself is not logged.
            bool bReturn = base.FileReadOnly(filePathToCheck);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void OpenFiles(IWSFiles saFiles, EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // CancelDefault is logged before and after base so the trace shows whether opening the
            // files through the add-in replaced PowerPoint's default open.
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", CancelDefault));
            base.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            LogHelper.TraceExit(String.Format("ref Cancel: {0}", CancelDefault));
        }

        internal override void OnDisconnection()
        {
            LogHelper.TraceEnter();
            base.OnDisconnection();
            LogHelper.TraceExit();
        }

        internal override bool SavePresentationCopyAs(object objPresentation, string newFileName)
        {
            // Only the target file name is logged on entry; the boolean from base is returned
            // without being written to the exit line.
            LogHelper.TraceEnter(String.Format("SavePresentationCopyAs - new file name: {0}", newFileName));
            bool bReturn = base.SavePresentationCopyAs(objPresentation, newFileName);
            LogHelper.TraceExit();
            return bReturn;
        }

        internal override void OnBeginShutdown()
        {
            LogHelper.TraceEnter();
            base.OnBeginShutdown();
            LogHelper.TraceExit();
        }

        protected override string GetDefaultPowerPointSaveFormatExtension()
        {
            LogHelper.TraceEnter();
            // Logs the extension string base chooses as the default save format.
            string sReturn = base.GetDefaultPowerPointSaveFormatExtension();
            LogHelper.TraceExit(String.Format("return: {0}", sReturn));
            return sReturn;
        }

        internal override string[] GetPowerPointPresentationSaveTypes(string FileFullName, ref string[] extensions, ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            // All three ref values can be changed by base, so the save-as index and the enable
            // flag are logged both before and after. Extensions is passed through but never
            // logged.
            LogHelper.TraceEnter(String.Format("ref lSaveAsTypesIndex: {0}, ref bEnableSaveAsType: {1}", lSaveAsTypesIndex, bEnableSaveAsType));
            string[] sReturn = base.GetPowerPointPresentationSaveTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            LogHelper.TraceExit(String.Format("return: {0}, ref lSaveAsTypesIndex: {1}, ref bEnableSaveAsType: {2}", sReturn, lSaveAsTypesIndex, bEnableSaveAsType));
            return sReturn;
        }

        internal override int GetPowerPointPresentationSaveFormat(int lIndex, string fileType)
        {
            LogHelper.TraceEnter();
            // Neither the index nor the file type is logged, only the integer format base returns.
            int nReturn = base.GetPowerPointPresentationSaveFormat(lIndex, fileType);
            LogHelper.TraceExit(String.Format("return: {0}", nReturn));
            return nReturn;
        }

        internal override int GetPresentationCount(string NoDocumentOpenedMeg)
        {
            LogHelper.TraceEnter();
            // The message string is handed to base unchanged and is not logged; only the count
            // base returns is written.
            int nReturn = base.GetPresentationCount(NoDocumentOpenedMeg);
            LogHelper.TraceExit(String.Format("return: {0}", nReturn));
            return nReturn;
        }

        #region IImanOfficeAddin Members...
        internal override bool IsOperatingInsideOtherContainer()
        {
            LogHelper.TraceEnter();
            // The parameterless and presentation overloads log only base's boolean result.
            bool bReturn = base.IsOperatingInsideOtherContainer();
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool IsOperatingInsideOtherContainer(_Presentation oPresentation)
        {
            LogHelper.TraceEnter();
            bool bReturn = base.IsOperatingInsideOtherContainer(oPresentation);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool CompareMergePresentation(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            // Logs the boolean from base's compare or merge handling; the file and operation enum
            // are not logged.
            bool bReturn = base.CompareMergePresentation(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            // The insert and link operations that follow log no arguments or results, only entry
            // and exit around base.
            base.InsertPicture(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override bool SavePresentationWatchFormatInstalled(string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            // The arguments are written as a separate Debug line between entry and base, rather
            // than inside the entry message as elsewhere.
            LogHelper.Debug(String.Format("NewFileName: {0}, fileFormat: {1}", NewFileName, fileFormat));
            bool bReturn = base.SavePresentationWatchFormatInstalled(NewFileName, fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SavePresentationWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            // Adds the document's ToString text to the Debug line along with the file name and
            // format number.
            LogHelper.Debug(String.Format("objDocument: {0}, NewFileName: {1}, fileFormat: {2}", objDocument.ToString(), NewFileName, fileFormat));
            bool bReturn = base.SavePresentationWatchFormatInstalled(objDocument, NewFileName, fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            LogHelper.TraceEnter();
            // oFile is an out parameter, so it can only be read after base has assigned it; a null
            // result is logged as the text "null", and strFileName is logged after base may have
            // replaced it.
            base.GetActiveDocumentFullName(ref strFileName, out oFile);
            LogHelper.TraceExit(String.Format("strFileName: {0}, out oFile: {1}", strFileName, (oFile == null) ? "null" : oFile.ToString()));
        }

        internal override string GetDocumentFullNameFromObject(object doc)
        {
            LogHelper.TraceEnter();
            // Logs the full name base derives from the given object; the object itself is not
            // logged.
            string sReturn = base.GetDocumentFullNameFromObject(doc);
            LogHelper.TraceExit(String.Format("return: {0}", sReturn));
            return sReturn;
        }

        internal override string GetFirstOpenWorkSitePresentationName()
        {
            LogHelper.TraceEnter();
            // Logs the name base returns; the same string-return shape follows in the next two
            // methods.
            string sReturn = base.GetFirstOpenWorkSitePresentationName();
            LogHelper.TraceExit(String.Format("return: {0}", sReturn));
            return sReturn;
        }

        internal override string GetActiveDocumentDefaultDescription()
        {
            LogHelper.TraceEnter();
            string sReturn = base.GetActiveDocumentDefaultDescription();
            LogHelper.TraceExit(String.Format("return: {0}", sReturn));
            return sReturn;
        }

        internal override bool IsActiveDocumentIn2007Format()
        {
            LogHelper.TraceEnter();
            // Logs the boolean base returns about the active document's format.
            bool bReturn = base.IsActiveDocumentIn2007Format();
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void InsertLinkAsIcon(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            // Like the other insert and link operations, only entry and exit are logged around
            // base.
            base.InsertLinkAsIcon(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override void InsertLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertLink(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override void InsertHyperLink(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertHyperLink(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override void EditLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.EditLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override void ImportLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.ImportLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override void ReplaceLinks(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.ReplaceLinks(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        internal override object GetOfficeObjectByFileName(string fileName)
        {
            LogHelper.TraceEnter();
            // The returned object is formatted straight into the exit line.
            object oReturn = base.GetOfficeObjectByFileName(fileName);
            LogHelper.TraceExit(String.Format("return: {0}", oReturn));
            return oReturn;
        }

        internal override bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            LogHelper.TraceEnter();
            // Neither the message nor promptEnableEditing is logged; only the boolean result from
            // base.
            bool bReturn = base.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        protected override bool IsSaveAllowedIn2010(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            LogHelper.TraceEnter();
            // Same shape as IsSaveAllowed, wrapping the protected variant that base provides.
            bool bReturn = base.IsSaveAllowedIn2010(msgNoDocumentOpened, promptEnableEditing);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override int IsActiveDocument(object objDocument)
        {
            LogHelper.TraceEnter();
            // Logs the integer base returns for the given document.
            int nReturn = base.IsActiveDocument(objDocument);
            LogHelper.TraceExit(String.Format("return: {0}", nReturn));
            return nReturn;
        }
        #endregion

        #region Save methods...
        internal override void OnFileSave(ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // CancelDefault and handled are ref values that base may set, but this override does
            // not log them, so the trace shows only that the save command passed through.
            base.OnFileSave(ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        internal override bool SaveBlankToWorkSite(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The save paths below return base's boolean and log it on exit; none of them logs the
            // ref CancelDefault or handled values.
            bool bReturn = base.SaveBlankToWorkSite(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveLocalToWorkSite(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The short overload takes only the document; the long one below also carries the
            // current file, check-in data and save type index.
            bool bReturn = base.SaveLocalToWorkSite(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveLocalToWorkSite(Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The file, check-in document and save-as type index are passed to base unchanged and
            // not logged.
            bool bReturn = base.SaveLocalToWorkSite(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteAsNewDocument(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // Two overloads again: one with just the document and one with the file, check-in data
            // and type index; both log only the result.
            bool bReturn = base.SaveWorkSiteAsNewDocument(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteAsNewDocument(Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool bReturn = base.SaveWorkSiteAsNewDocument(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteAsNewVersion(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // Same two-overload pattern for saving as a new version.
            bool bReturn = base.SaveWorkSiteAsNewVersion(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteAsNewVersion(Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool bReturn = base.SaveWorkSiteAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteReplaceOriginal(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The replace-original overloads differ by bSaveDoc and the check-in document, neither
            // of which is logged.
            bool bReturn = base.SaveWorkSiteReplaceOriginal(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override bool SaveWorkSiteReplaceOriginal(Presentation document, bool bSaveDoc, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            bool bReturn = base.SaveWorkSiteReplaceOriginal(document, bSaveDoc, wsCheckinDoc, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }
        #endregion

        #region SaveAs...
        internal override bool IsProtectedViewActivated()
        {
            LogHelper.TraceEnter();
            // Logs whether base reports protected view as active.
            bool bReturn = base.IsProtectedViewActivated();
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void OnFileSaveAs(ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // Like OnFileSave, the ref flags are not written to the trace.
            base.OnFileSaveAs(ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        internal override void SaveWorkSiteDocumentAs(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The WorkSite and local save-as paths return nothing, so only entry and exit are
            // logged.
            base.SaveWorkSiteDocumentAs(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        internal override void SaveLocalDocumentAs(Presentation document, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.SaveLocalDocumentAs(document, ref CancelDefault, ref handled);
            LogHelper.TraceExit();
        }

        internal override bool SaveLocalAsNewVersion(Presentation document, WSFile wsCurrentFile, IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref bool CancelDefault, ref bool handled)
        {
            LogHelper.TraceEnter();
            // Logs only the boolean result; the file, check-in data and index go to base
            // unchanged.
            bool bReturn = base.SaveLocalAsNewVersion(document, wsCurrentFile, wsCheckinDoc, lSaveAsTypesIndex, ref CancelDefault, ref handled);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }
        #endregion

        #region Close...
        internal override void OnCloseDocument(_Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            // CancelClose and handled may be set by base but are not logged.
            base.OnCloseDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        internal override bool IsDocumentVisible(_Presentation Doc)
        {
            LogHelper.TraceEnter();
            // Logs the visibility result base reports for the presentation.
            bool bReturn = base.IsDocumentVisible(Doc);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void CloseBlankDocument(_Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            // The close variants below share OnCloseDocument's shape: entry, base call and exit,
            // with the ref flags left unlogged.
            base.CloseBlankDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        internal override void CloseReadonlyDocument(_Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseReadonlyDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        internal override void CloseWorkSiteDocument(_Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseWorkSiteDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        internal override void CloseModifiedWorkSiteDocument(_Presentation Doc, ref bool CancelClose, ref bool handled)
        {
            LogHelper.TraceEnter();
            base.CloseModifiedWorkSiteDocument(Doc, ref CancelClose, ref handled);
            LogHelper.TraceExit();
        }

        internal override bool SaveDocumentAs(Presentation document, string NewFileName, int fileFormat)
        {
            LogHelper.TraceEnter();
            // Logs base's boolean result; the new file name and format number are not logged here,
            // unlike SavePresentationWatchFormatInstalled.
            bool bReturn = base.SaveDocumentAs(document, NewFileName, fileFormat);
            LogHelper.TraceExit(String.Format("return: {0}", bReturn));
            return bReturn;
        }

        internal override void OnPostActionConvert()
        {
            LogHelper.TraceEnter();
            // Closes the pattern with the same entry and exit bracket around the base post-convert
            // action.
            base.OnPostActionConvert();
            LogHelper.TraceExit();
        }
        #endregion

        
    } // public class ConnectPowerPointDebug : ConnectPowerPoint

    
}
