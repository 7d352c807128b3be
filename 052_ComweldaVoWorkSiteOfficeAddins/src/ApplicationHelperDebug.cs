/*
 * Adds enter/exit tracing around the ApplicationHelper operations that the add-in uses to drive
 * its Office host (Word, Excel, PowerPoint, Visio), so a debug build logs each call and its
 * result. Most overrides follow one pattern: call TraceEnter, call the base implementation with
 * the same arguments, call TraceExit with the return value and sometimes the ref values, then
 * return the base result unchanged. The class declares no fields, and all behaviour and state stay
 * in the base class, so replacing ApplicationHelper with this subclass changes only what is
 * written to the log. Several overrides forward to the base with no tracing at all. The wrapper
 * adds no call ordering of its own; callers must follow whatever order the base class needs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Debug variant of the ApplicationHelper that traces each call
    /// before handing it to the base implementation.
    /// </summary>
    internal class ApplicationHelperDebug : ApplicationHelper
    {
        /// <summary>
        /// The base(application) initializer runs before this body, so all of the base
        /// constructor's work happens before TraceEnter. The enter/exit pair surrounds an empty
        /// body and only records that the debug helper was built. If the base constructor calls any
        /// method overridden here, that method's trace lines appear before this pair.
        /// </summary>
        public ApplicationHelperDebug(Object application) : base(application)
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }
        protected override void InitializeApplication(Object application)
        {
            LogHelper.TraceEnter();
            // If the base dispatches to one of the per-application initializers below, that
            // override's own trace lines appear nested inside this pair, because virtual calls on
            // this object reach the overrides in this class. If the base throws, the exception
            // propagates past TraceExit, so the log shows an enter with no matching exit.
            base.InitializeApplication(application);
            LogHelper.TraceExit();
        }

        protected override void InitializeWordApplication(Object application)
        {
            // The Word, Excel, PowerPoint and Visio initializers return nothing, so each TraceExit
            // is called without a value, and the application object passed in is not written to
            // the log.
            LogHelper.TraceEnter();
            base.InitializeWordApplication(application);
            LogHelper.TraceExit();
        }

        protected override void InitializeExcelApplication(Object application)
        {
            LogHelper.TraceEnter();
            base.InitializeExcelApplication(application);
            LogHelper.TraceExit();
        }

        protected override void InitializePowerPointApplication(Object application)
        {
            LogHelper.TraceEnter();
            base.InitializePowerPointApplication(application);
            LogHelper.TraceExit();
        }

        protected override void InitializeVisioApplication(Object application)
        {
            LogHelper.TraceEnter();
            base.InitializeVisioApplication(application);
            LogHelper.TraceExit();
        }
        internal override bool checkIfMUIinstalledForNon_EN_US_CultureInExcel()
        {
            LogHelper.TraceEnter();
            // The result is stored in b so it can be both logged and returned. A bool is formatted
            // through its ToString, so the trace reads "return: True" or "return: False".
            bool  b= base.checkIfMUIinstalledForNon_EN_US_CultureInExcel();
            LogHelper.TraceExit(String.Format("return: {0}", b));
            return b;

        }
 
        /// <summary>
        /// Setup the application specific Work Office.
        /// </summary>
        /// <param name="commandManager">The IManExt command manager for the Work Office.</param>
        public override void SetupAppConnector(WSCommandManager commandManager)
        {
            LogHelper.TraceEnter();
            // As with initialization, any Setup*Connector override that the base calls from here
            // traces inside this pair. The command manager itself is passed on but not logged.
            base.SetupAppConnector(commandManager);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Setup the specific Word Work Office.
        /// </summary>
        /// <param name="commandManager">The IManExt command manager for the Work Office.</param>
        protected override void SetupWordConnector(WSCommandManager commandManager)
        {
            // The per-application connector setups are traced but record no arguments, so the log
            // shows only which host's setup ran and whether it returned normally.
            LogHelper.TraceEnter();
            base.SetupWordConnector(commandManager);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Setup the specific Excel Work Office.
        /// </summary>
        /// <param name="commandManager">The IManExt command manager for the Work Office.</param>
        protected override void SetupExcelConnector(WSCommandManager commandManager)
        {
            LogHelper.TraceEnter();
            base.SetupExcelConnector(commandManager);
            LogHelper.TraceExit();
        }
        /// <summary>
        /// Setup the specific PowerPoint Work Office.
        /// </summary>
        /// <param name="commandManager">The IManExt command manager for the Work Office.</param>
        protected override void SetupPowerPointConnector(WSCommandManager commandManager)
        {
            LogHelper.TraceEnter();
            base.SetupPowerPointConnector(commandManager);
            LogHelper.TraceExit();
        }
        /// <summary>
        /// Setup the specific Visio Work Office.
        /// </summary>
        /// <param name="commandManager">The IManExt command manager for the Work Office.</param>
        protected override void SetupVisioConnector(WSCommandManager commandManager)
        {
            LogHelper.TraceEnter();
            base.SetupVisioConnector(commandManager);
           LogHelper.TraceExit();
        }
        #region Group Business Logic

        internal override void OnApplicatoinStartup()
        {
          // The startup and disconnection handlers forward directly to the base without trace
          // calls, so these events leave no lines from this class in the debug log.
          base.OnApplicatoinStartup();
        }
         internal override void OnDisconnection()
        {
            base.OnDisconnection();
        }

        
        /// <summary>
        /// Determines whether the file is read only.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        internal override bool FileReadOnly(string filename)
        {
           // This is a pass-through with no trace. The file name and the read-only result are not
           // logged.
           return base.FileReadOnly(filename);
        }
        /// <summary>
        /// Gets the active file.
        /// </summary>
        /// <returns></returns>
        internal override Object GetActiveFile()
        {
            // If the base returns null, the exit line reads "return: " with nothing after it,
            // because String.Format writes a null argument as an empty string. Any other object is
            // written using its own ToString.
            LogHelper.TraceEnter();
            object o = base.GetActiveFile();
            LogHelper.TraceExit(String.Format("return: {0}", o));
            return o;
        }

        /// <summary>
        /// Gets the office object by filename.
        /// </summary>       
        /// <param name="fileName">The filename.</param>
        /// <returns></returns>
        internal override Object GetOfficeObjectByFileName(string fileName)
        {
            // Like CompareDocument, CombineDocument and ComRelease below, this method forwards
            // without tracing, so a failure inside it shows up only in the enclosing caller's
            // trace, if that caller has one.
            return base.GetOfficeObjectByFileName(fileName);
        }

        internal override bool CompareDocument( ICompareWSOptions options)
        {
            return base.CompareDocument(options);
        }
        internal override bool CombineDocument( ICompareWSOptions options)
        {
            return base.CombineDocument(options);
        }

        /// <summary>
        /// Comruns the release.
        /// </summary>
        /// <param name="o">The Object.</param>
        internal override void ComRelease(Object o)
        {
            // This forwards the object to the base release logic without tracing. This wrapper
            // does nothing else with the object.
            base.ComRelease(o);
        }

        /// <summary>
        /// Enables the save active file.
        /// </summary>
        internal override int EnableSaveActiveFile()
        {
            LogHelper.TraceEnter();
            // The integer result is logged as its decimal value before being returned unchanged.
            int iRes= base.EnableSaveActiveFile();
            LogHelper.TraceExit(String.Format("return: {0}", iRes));
            return iRes;
        }

        /// <summary>
        /// Opens the file in application.
        /// </summary>
        /// <param name="saFiles">The sa files.</param>
        /// <param name="wsOpenType">Type of the ws open.</param>
        /// <param name="CancelDefault">if set to <c>true</c> [cancel default].</param>
        internal override void OpenFileInApplication(IWSFiles saFiles,
                                        EnumFileOpenType wsOpenType,
                                        ref bool CancelDefault)


        {
            // CancelDefault is logged both before and after the base call, so the two lines show
            // whether the base changed it. For example, "ref CancelDefault: False" followed by
            // "ref CancelDefault: True" means the base set it. The same ref is passed through, so
            // the caller sees the updated value. The files and open type are not logged.
            LogHelper.TraceEnter(String.Format("ref CancelDefault: {0}", CancelDefault));
            base.OpenFileInApplication(saFiles, wsOpenType, ref CancelDefault);
            LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
        }
        /// <summary>
        /// Gets the active document file format.
        /// </summary>
        /// <returns></returns>
        internal override int GetActiveDocumentFileFormat()
        {
            LogHelper.TraceEnter();
            // The format code comes back as an int and is logged as a plain number, with no
            // translation to a format name.
            int iRes=base.GetActiveDocumentFileFormat();
            LogHelper.TraceExit(String.Format("return: {0}", iRes));
            return iRes;

        }
        /// <summary>
        /// Get active document full name and it's underline active file object.
        /// </summary>
        /// <param name="strFileName">Full name of the file.</param>
        /// <param name="oFile">The file.</param>
        internal override void GetActiveDocumentFullName(
                        ref string strFileName,
                        out Object oFile)
        {

            // This untraced overload passes both parameters by reference. Because oFile is an out
            // parameter, the compiler requires it to be assigned before return, and passing it as
            // out to the base call satisfies that.
            base.GetActiveDocumentFullName(ref strFileName, out oFile);
        }

        /// <summary>
        /// Gets the active document full name and related parameters
        /// </summary>
        /// <param name="wsFile">The file information.</param>
        internal override void GetActiveDocumentFullName(ref WSFile wsFile)                      
        {
            // Passing wsFile by ref lets any value the base assigns to the variable flow back to
            // the caller, whatever kind of type WSFile is.
            base.GetActiveDocumentFullName(ref  wsFile);
        }
        
        internal override bool GetDocumentCopy(Object file, string strFileName)
        {
           // The copy operations forward without trace lines, so neither the target file name nor
           // the success flag appears in the log.
           return base.GetDocumentCopy(file, strFileName);
        }

        internal override bool GetActiveDocumentCopyAndFullName(ref WSFile wsFile)
        {
            return base.GetActiveDocumentCopyAndFullName(ref wsFile);
        }
       
        /// <summary>
        /// Determines whether [is active file saved].
        /// </summary>               
        internal override bool IsActiveFileSaved()
        {
            LogHelper.TraceEnter();
            // The saved state is stored, logged as True or False, and returned unchanged.
            bool isSaved= base.IsActiveFileSaved();
            LogHelper.TraceExit(String.Format("return: {0}", isSaved));
            return isSaved;
        }
        /// <summary>
        /// Sets the state of the active file saved.
        /// </summary>
        /// <param name="bSaved">if set to <c>true</c> [b saved].</param>
        internal override void SetActiveFileSaved(bool bSaved)
        {
            LogHelper.TraceEnter();
            // The bSaved argument is not written to the trace, so the log records that the saved
            // flag was set but not its value.
            base.SetActiveFileSaved(bSaved);
            LogHelper.TraceExit();
        }
        /// <summary>
        /// Handles Begin Shutdown
        /// </summary>
        internal override void OnBeginShutdown()
        {
            // The begin-shutdown handler forwards without tracing.
            base.OnBeginShutdown();
        }

        internal override string[] GetDocumentSaveAsTypes(
                                string FileFullName,
                                ref string[] extensions,
                                ref int lSaveAsTypesIndex,
                                ref bool bEnableSaveAsType)
        {

            // lSaveAsTypesIndex and bEnableSaveAsType are logged before and after the call so that
            // changes made by the base are visible. The extensions array is also ref but is never
            // logged. The returned string[] is formatted with its ToString, which for an array
            // gives the type name, not its entries. A null result gives an empty value.
            LogHelper.TraceEnter(String.Format("ref lSaveAsTypesIndex: {0}, ref bEnableSaveAsType: {1}", lSaveAsTypesIndex, bEnableSaveAsType));
            string[] sRes=base.GetDocumentSaveAsTypes(FileFullName, ref extensions, ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            LogHelper.TraceExit(String.Format("return: {0}, ref lSaveAsTypesIndex: {1}, ref bEnableSaveAsType: {2}", sRes, lSaveAsTypesIndex, bEnableSaveAsType));
            return sRes;
        }

        internal override string[] GetDocumentExportAsFixedFormatTypes(
                            ref string[] extensions,
                            ref int lExportFixedFormatArrayIndex)
        {
            LogHelper.TraceEnter();
            // Neither ref argument is logged here, not even after the call, so only the array
            // result appears in the exit line. That result is formatted the same way as in
            // GetDocumentSaveAsTypes.
            string[] sRes= base.GetDocumentExportAsFixedFormatTypes(ref extensions, ref lExportFixedFormatArrayIndex);
            LogHelper.TraceExit(String.Format("return: {0}", sRes));
            return sRes;
        }

        internal override int GetFileSaveAsType(int lSaveAsTypesIndex,
                                  string fileType,
                                  ref string FormatID)
        {
            // FormatID is logged on both sides of the call. If it is null on entry, it shows as
            // empty, so "ref FormatID: " followed by "ref FormatID: X" means the base filled it
            // in. The type index and file type are not logged.
            LogHelper.TraceEnter(String.Format("ref FormatID: {0}", FormatID));
            int iRes=base.GetFileSaveAsType(lSaveAsTypesIndex, fileType, ref FormatID);
            LogHelper.TraceExit(String.Format("return: {0}, ref FormatID: {1}", iRes, FormatID));
            return iRes;
        }

        internal override bool CancelNoneNativeFileTypeSave(int FileSaveAsType,
                                string strFileName)
        {
            LogHelper.TraceEnter();
            // The save type and file name are passed on but not logged. Only the cancel decision
            // appears in the trace.
            bool bResult=base.CancelNoneNativeFileTypeSave( FileSaveAsType,strFileName);
            LogHelper.TraceExit(String.Format("return: {0}", bResult));
            return bResult;

        }

        internal override int GetDocumentCount(string NoDocumentOpenedMeg)
        {
            LogHelper.TraceEnter();
            // The message string is passed to the base but not logged, so the exit line carries
            // only the count.
            int iRes=base.GetDocumentCount(NoDocumentOpenedMeg);
            LogHelper.TraceExit(String.Format("return: {0}", iRes));
            return iRes;
        }
         internal override bool RequestResetClipboardOnFileClose(string FileFullName)
         {
             LogHelper.TraceEnter();
             // The file name is not logged; only the boolean decision is.
             bool bRes=base.RequestResetClipboardOnFileClose(FileFullName);
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         internal override Object ReleaseOldDocumentFileHandle(Object activeFile, Object strSavedFileName)
         {
             LogHelper.TraceEnter();
             // The caller receives exactly the object the base returned. The trace writes it using
             // its ToString, or as empty if it is null.
             Object oRes= base.ReleaseOldDocumentFileHandle(activeFile, strSavedFileName);
             LogHelper.TraceExit(String.Format("return: {0}", oRes));
             return oRes;
         }

         internal override string GetActiveDocumentFullName()
         {
             LogHelper.TraceEnter();
             // Unlike the two ref/out overloads above, this parameterless overload is traced. It
             // logs the returned name, or an empty value for null.
             string sFullName=base.GetActiveDocumentFullName();
             LogHelper.TraceExit(String.Format("return: {0}", sFullName));
             return sFullName;
         }

         internal override string GetFileFullName(Object oFile)
         {
             LogHelper.TraceEnter();
             // The file object argument is not logged; the exit line shows only the resolved name.
             string sFullName=base.GetFileFullName(oFile);
             LogHelper.TraceExit(String.Format("return: {0}", sFullName));
             return sFullName;
         }
         internal override bool IsBackgroundPrint()
         {
             LogHelper.TraceEnter();
             // The background-print flag is logged and returned unchanged.
             bool bRes= base.IsBackgroundPrint();
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }
         internal override bool IsOperatingInsideOtherContainer()
         {
             LogHelper.TraceEnter();
             // Both IsOperatingInsideOtherContainer overloads are traced identically. The overload
             // with a document argument does not log which document was checked.
             bool bRes = base.IsOperatingInsideOtherContainer(); ;
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         internal override bool IsOperatingInsideOtherContainer(Object doc)
         {
             LogHelper.TraceEnter();
             bool bRes = base.IsOperatingInsideOtherContainer(doc); ;
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }


         public override bool IsApplicationVisible()
         {
             LogHelper.TraceEnter();
             // This public override follows the same trace-and-return pattern as the internal
             // members.
             bool bRes = base.IsApplicationVisible(); ;
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         internal override bool CompareMergeDocument(
                                  IWSFile wsFile,
                                  EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             // Neither the file nor the operation kind is logged, so the log can tell the
             // compare/merge calls apart only by their enter lines and boolean results.
             bool bRes = base.CompareMergeDocument(wsFile,enumAttemptFileOperation); ;
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         internal override void EditLinks(IWSFile wsFile,
                               EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
            // The link operations that follow (edit, import, replace) all take the same IWSFile
            // and EnumAttemptFileOperation pair. Neither value is logged, and each method returns
            // nothing, so its exit line has no value.
            base.EditLinks(wsFile, enumAttemptFileOperation);
             LogHelper.TraceExit();
         }
         internal override void ImportLinks(IWSFile wsFile,
                              EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.ImportLinks(wsFile, enumAttemptFileOperation); 
             LogHelper.TraceExit();
         } 
         internal override void ReplaceLinks(IWSFile wsFile,
                                    EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.ReplaceLinks(wsFile, enumAttemptFileOperation);
             LogHelper.TraceExit();
         }

         internal override void InsertHyperLink(IWSFile wsFile,
                                   EnumAttemptFileOperation enumAttemptFileOperation)
         {
             // The insert operations (hyperlink, link as icon, file, link, picture) use the same
             // untraced argument pair and void exit as the link operations above.
             LogHelper.TraceEnter();
             base.InsertHyperLink(wsFile, enumAttemptFileOperation); 
             LogHelper.TraceExit();
         }
         internal override void InsertLinkAsIcon(IWSFile wsFile,
                                    EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.InsertLinkAsIcon(wsFile,enumAttemptFileOperation); 
             LogHelper.TraceExit();
         }
         internal override void InsertFile(IWSFile wsFile,
                                  EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.InsertFile(wsFile, enumAttemptFileOperation); 
             LogHelper.TraceExit();
         }
         internal override void InsertLink(IWSFile wsFile,
                                 EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.InsertLink(wsFile, enumAttemptFileOperation);
             LogHelper.TraceExit();
         }
         internal override void InsertPicture(IWSFile wsFile,
                                     EnumAttemptFileOperation enumAttemptFileOperation)
         {
             LogHelper.TraceEnter();
             base.InsertPicture(wsFile,enumAttemptFileOperation);
             LogHelper.TraceExit();
         }
         internal override void InsertFooter(string sFooter)
         {
             // The footer text is passed to the base but kept out of the trace.
             LogHelper.TraceEnter();
             base.InsertFooter(sFooter); 
             LogHelper.TraceExit();
         }
         internal override void HandleMailMerge(WSMailMerge mmMerge)
         {
             // The mail-merge object is forwarded without being written to the log.
             LogHelper.TraceEnter();
             base.HandleMailMerge(mmMerge); 
             LogHelper.TraceExit();
         }
         internal override bool SaveDocumentWatchFormatInstalled(
                                                      string NewFileName,
                                                      int fileFormat,
                                                      string FormatID)
         {
             LogHelper.TraceEnter();
             // This is the three-argument overload that acts without a document object. A
             // four-argument overload taking objDocument appears further down and is traced the
             // same way.
             bool bRes = base.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID); 
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }
         
         internal override string GetDocumentFullNameFromObject(Object doc)
         {
             LogHelper.TraceEnter();
             // The document argument is not logged; only the name the base resolves from it is.
             string sRes= base.GetDocumentFullNameFromObject(doc);
             LogHelper.TraceExit(String.Format("return: {0}",sRes));
             return sRes;
         }

         internal override bool GetFilePrintDialogInfo(ref int pagePrinted, 
                                                       ref bool CancelDefault)
        {
            // Both ref values are logged before and after the call. For example, "ref pagePrinted:
            // 0" on entry and "ref pagePrinted: 3" on exit shows the value the base wrote back.
            // The boolean result is logged alongside them.
            LogHelper.TraceEnter(String.Format("ref pagePrinted: {0}, ref CancelDefault: {1}", pagePrinted, CancelDefault));
            bool bRes=base.GetFilePrintDialogInfo( ref pagePrinted, ref CancelDefault);
            LogHelper.TraceExit(String.Format("return: {0}, ref pagePrinted: {1}, ref CancelDefault: {2}", bRes, pagePrinted, CancelDefault));
            return bRes;
        }
        internal override string GetFirstOpenWorkSiteDocumentName()
        {
            LogHelper.TraceEnter();
            // The returned name is logged, or an empty value if the base returns null.
            string sRes=base.GetFirstOpenWorkSiteDocumentName();
            LogHelper.TraceExit(String.Format("return: {0}", sRes));
            return sRes;
        }

        /// <summary>
        /// Determines whether this instance is ribbon control.
        /// </summary>
        /// <returns></returns>
        public override bool IsRibbonControl()
        {
            LogHelper.TraceEnter();
            // This public override is traced like the internal ones.
            bool bRes=base.IsRibbonControl();
            LogHelper.TraceExit(String.Format("return: {0}", bRes));
            return bRes;
        }
         
        /// <summary>
        /// Determines whether [is addin supported].
        /// </summary>
        /// <returns></returns>
        internal override bool IsAddinSupported()
        {
            LogHelper.TraceEnter();
            // The support flag is logged and returned unchanged.
            bool bRes=base.IsAddinSupported();
            LogHelper.TraceExit(String.Format("return: {0}", bRes));
            return bRes;
        }
        /// <summary>
        /// Called when application requests the default description.
        /// </summary>
        internal override string GetActiveDocumentDefaultDescription()
        {
            LogHelper.TraceEnter();
            // The description string is logged, with null shown as an empty value.
            string sRes=base.GetActiveDocumentDefaultDescription();
            LogHelper.TraceExit(String.Format("return: {0}", sRes));
            return sRes;
        }

        /// <summary>
        /// Called when document needs the window caption updated.
        /// </summary>
        internal override void UpdateWindowCaption()
        {
            LogHelper.TraceEnter();
            // The caption update returns nothing, so the exit line carries no value.
            base.UpdateWindowCaption();
            LogHelper.TraceExit();
        }
       
         /// <summary>
        /// Gets the full names of the opened documents.
        /// </summary>
        internal override List<string> GetOpenedDocumentFullNames()
        {
            LogHelper.TraceEnter();
            List<string> list = base.GetOpenedDocumentFullNames();
            // Formatting a List<string> with {0} uses its ToString, which gives the generic type
            // name. The log therefore records neither the names nor how many there are.
            LogHelper.TraceExit(String.Format("return: {0}", list));
            return list;
        }
        /// <summary>
        /// Determines whether [is active document i n2007 format].
        /// </summary>
        /// <returns></returns>
        internal override bool IsActiveDocumentIn2007Format()
        {
            LogHelper.TraceEnter();
            // The format check is logged as True or False.
            bool bRes=base.IsActiveDocumentIn2007Format();
            LogHelper.TraceExit(String.Format("return: {0}", bRes));
            return bRes;
        }

         /// <summary>
        /// Called when application requests the print preview.
        /// </summary>
        internal override void OnPrintPreview(ref bool CancelDefault)
        {
            // CancelDefault is logged on both sides in the same way as in OpenFileInApplication,
            // so a change made by the base shows up as differing values in the enter and exit
            // lines.
            LogHelper.TraceEnter(String.Format("ref CancelDefault: {0}", CancelDefault));
           base.OnPrintPreview( ref CancelDefault);
            LogHelper.TraceExit(String.Format("ref CancelDefault: {0}", CancelDefault));
        }

        internal override string GetRefreshWindowName()
        {
            LogHelper.TraceEnter();
            // The window name is logged, with null shown as an empty value.
            string sRes= base.GetRefreshWindowName();
            LogHelper.TraceExit(String.Format("return: {0}", sRes));
            return sRes;
        }

        internal override bool IsSaveAllowed(string msgNoDocumentOpened,
            bool promptEnableEditing)
         {
             LogHelper.TraceEnter();
             // Neither the message nor the promptEnableEditing flag is logged, so the trace shows
             // only the final decision.
             bool bRes=base.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;

         }

         internal override bool SaveDocumentWatchFormatInstalled(
                                                      Object objDocument, 
                                                      string NewFileName, 
                                                      int fileFormat, 
                                                      string FormatID)
         {
             LogHelper.TraceEnter();
             // This is the overload that acts on an explicit document object. The object, name,
             // format code and format id are all passed through unlogged.
             bool bRes= base.SaveDocumentWatchFormatInstalled(objDocument,NewFileName, fileFormat, FormatID); 
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;

         }

         internal override int IsActiveDocument(Object objDocument)
         {
             LogHelper.TraceEnter();
             // This method returns an int rather than a bool, and the trace logs the raw number.
             int nRes= base.IsActiveDocument(objDocument);
             LogHelper.TraceExit(String.Format("return: {0}", nRes));
             return nRes;

         }
         internal override int GetDocumentFileFormat(Object oFile)
         {
             LogHelper.TraceEnter();
             // This is the counterpart of GetActiveDocumentFileFormat for a given file object.
             // Only the resulting number is logged.
             int nRes= base.GetDocumentFileFormat(oFile); 
             LogHelper.TraceExit(String.Format("return: {0}", nRes));
             return nRes;

         }

         internal override void SetDocumentFileSaved(Object oFile, bool bSaved)
         {
             LogHelper.TraceEnter();
             // As with SetActiveFileSaved, the flag being set is not logged.
             base.SetDocumentFileSaved(oFile, bSaved);
             LogHelper.TraceExit();
         }
         internal override bool IsDocumentFileSaved(Object oFile)
         {
             LogHelper.TraceEnter();
             // The saved state of the given file is logged as True or False.
             bool bRes=base.IsDocumentFileSaved(oFile);
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         internal override bool CloseProtectedFile(string fileName)
         {
             LogHelper.TraceEnter();
             // The file name is not logged; only the result of the close attempt is.
             bool bRes=base.CloseProtectedFile(fileName);
             LogHelper.TraceExit(String.Format("return: {0}", bRes));
             return bRes;
         }

         /// <summary>
         /// Handle Excel BackStage Hide
         /// </summary>
         internal override void HandleBackStageHide(Object contextObject) 
         {
             LogHelper.TraceEnter();
             // The context object passed to the base is not logged.
             base.HandleBackStageHide(contextObject);
             LogHelper.TraceExit();
         }

         internal override void OnFileSave(ref bool CancelDefault,
                                             ref bool handled)
         {
             LogHelper.TraceEnter();
             // Unlike OnPrintPreview and OpenFileInApplication, this does not log the two ref
             // flags. Because they are passed by ref, any changes the base makes still reach the
             // caller.
             base.OnFileSave(ref CancelDefault, ref handled);
             LogHelper.TraceExit();
         }
         internal override void OnFileSaveAs(ref bool CancelDefault,
                                               ref bool handled)
         {
             LogHelper.TraceEnter();
             // The save-as handler follows the same pattern as OnFileSave: the ref flags are
             // forwarded but not logged.
             base.OnFileSaveAs(ref CancelDefault, ref handled);
             LogHelper.TraceExit();
         }


         internal override void OnPostActionConvert()
         {
             LogHelper.TraceEnter();
             // The post-conversion handler takes no arguments and returns nothing, so its trace
             // shows only that it ran and whether it finished without throwing.
             base.OnPostActionConvert();
             LogHelper.TraceExit();
         }

        #endregion

    }
}
