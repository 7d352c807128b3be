/*
 * Wraps the check-in workflow of CheckinWSDocument in a subclass whose every override calls the
 * base implementation once, between LogHelper.TraceEnter and LogHelper.TraceExit. The behaviour
 * stays the base class's, and only trace output is added. Ref arguments such as Cancel,
 * strLocation and wsFile are formatted into the enter trace before the base call and into the exit
 * trace after it, so the log shows whether the base step changed them. Return and out values are
 * formatted with String.Format, which calls ToString on objects, so reference results appear as
 * their type's ToString text. The class holds no state of its own, and the order in which these
 * methods run is set by the base class and its callers.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Resources;
using System.Xml.XPath;
using System.Windows.Forms;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;

using Microsoft.Win32;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Use this type in place of CheckinWSDocument to get a traced check-in. Because each override
    /// is virtual and calls base, calls the base class makes to these methods on itself still
    /// dispatch here, so internal steps are traced as well as outside calls. If a base call throws,
    /// the exception propagates past TraceExit, so no exit line is written for that method.
    /// </summary>
    public class CheckinWSDocumentDebug : CheckinWSDocument
    {
        #region Constructor

        /// <summary>
        /// By the time this body runs, the base constructor has already completed. The enter and
        /// exit traces therefore mark the end of construction, not its start.
        /// </summary>
        public CheckinWSDocumentDebug()
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        #endregion
        #region Properties
        /// <summary>
        /// The base value is read once into result, so the traced value is exactly the one
        /// returned. Each read of Enabled writes its own enter and exit pair.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                LogHelper.TraceEnter();
                bool result = base.Enabled;
                LogHelper.TraceExit(String.Format("return: {0}", result));
                return result;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// strFileName is passed through but not traced; only the integer result from the base is
        /// logged.
        /// </summary>
        public override int GetDocumentVersionControlInfo(string strFileName)
        {
            LogHelper.TraceEnter();
            int result = base.GetDocumentVersionControlInfo(strFileName);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// Cancel is formatted before and after the base call. A false on entry and true on exit
        /// shows that the base step set it.
        /// </summary>
        public override bool GetFilePathForCheckin(ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.GetFilePathForCheckin(ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        /// <summary>
        /// The enum result is formatted through ToString, so the trace shows the member name rather
        /// than its number when the value matches a defined member.
        /// </summary>
        protected override EnumApplicationMode GetConnectMode()
        {
            LogHelper.TraceEnter();
            EnumApplicationMode result = base.GetConnectMode();
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// Follows the same Cancel before and after pattern as GetFilePathForCheckin, with the
        /// check-in disposition as the traced result.
        /// </summary>
        protected override EnumCheckinDisposition GetSaveAsOption(ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            EnumCheckinDisposition result = base.GetSaveAsOption(ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        /// <summary>
        /// wsCache, oFileName and readOnly are forwarded unchanged and left out of both traces.
        /// Only Cancel and the returned disposition are logged.
        /// </summary>
        protected override CheckinDisposition ShowSaveAsOption(WSCache wsCache, string oFileName, bool readOnly,
            ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            CheckinDisposition result = base.ShowSaveAsOption(wsCache, oFileName, readOnly, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        /// <summary>
        /// name and value are not traced, so the log records only that a context item was set, not
        /// which one.
        /// </summary>
        protected override void SetContextItem(ContextItems contextItems, string name, object value)
        {
            LogHelper.TraceEnter();
            base.SetContextItem(contextItems, name, value);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The returned object is formatted with ToString. For a context value of a reference type,
        /// the trace shows that type's ToString text.
        /// </summary>
        protected override object GetContextValue(ContextItems contextItems, string name)
        {
            LogHelper.TraceEnter();
            object result = base.GetContextValue(contextItems, name);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// Only the boolean verdict from the base is logged; the cache and the file name being
        /// checked are not.
        /// </summary>
        protected override bool NewVersionPermittedByServerVersionEditing(WSCache wsCache,
            string fileNameOfDocumentToCheck_)
        {
            LogHelper.TraceEnter();
            bool result = base.NewVersionPermittedByServerVersionEditing(wsCache, fileNameOfDocumentToCheck_);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// Cancel is traced around the base call in the same way as the other save-location steps.
        /// </summary>
        protected override bool GetNewDocumentSaveLocation(ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.GetNewDocumentSaveLocation(ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        protected override bool GetNewVersionSaveLocation(ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.GetNewVersionSaveLocation(ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        protected override bool GetICommandImportDocument()
        {
            LogHelper.TraceEnter();
            bool result = base.GetICommandImportDocument();
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// An out parameter is always assigned when the base call returns normally, so wsFile can
        /// be read safely in the exit trace.
        /// </summary>
        protected override bool SaveFileWithCommand(out IWSFile wsFile, string matchedApplicationType, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.SaveFileWithCommand(out wsFile, matchedApplicationType, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, out wsFile: {1}, ref Cancel: {2}", result, wsFile, Cancel));
            return result;
        }

        /// <summary>
        /// wsFile is assigned by the base through out, and it is formatted only after that call.
        /// </summary>
        protected override void CreateNewDocumentProfile(out IWSFile wsFile, string matchedApplicationType)
        {
            LogHelper.TraceEnter();
            base.CreateNewDocumentProfile(out wsFile, matchedApplicationType);
            LogHelper.TraceExit(String.Format("out wsFile: {0}", wsFile));
        }

        /// <summary>
        /// wsFile is assigned by the base through out and handed straight back to the caller.
        /// </summary>
        protected override void SaveAsNewManageDocument(out IWSFile wsFile, string matchedApplicationType)
        {
            LogHelper.TraceEnter();
            base.SaveAsNewManageDocument(out wsFile, matchedApplicationType);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// contextItems is passed by ref, so the base may replace the caller's reference. Neither
        /// its old nor its new value is traced.
        /// </summary>
        protected override void SetDestinationObject(object destinationObject, NRTDocument originalDocument,
            ref ContextItems contextItems)
        {
            LogHelper.TraceEnter();
            base.SetDestinationObject(destinationObject, originalDocument, ref contextItems);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Both the input location and the extracted token come from the base. Only the token is
        /// logged.
        /// </summary>
        protected override string LastLocationToken(string strLocation)
        {
            LogHelper.TraceEnter();
            string result = base.LastLocationToken(strLocation);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// The selection returned by the base dialog is logged through its ToString.
        /// </summary>
        protected override object ShowDestinationObjectSelectionDialog()
        {
            LogHelper.TraceEnter();
            object result = base.ShowDestinationObjectSelectionDialog();
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// wsFile is passed by ref and traced on both sides, so a change of file object by the base
        /// shows as differing enter and exit values.
        /// </summary>
        protected override bool SaveVersionWithCommand(ref IWSFile wsFile, bool forceAutoversionAfterClose,
            string matchedApplicationType, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref wsFile: {0}, ref Cancel: {1}", wsFile, Cancel));
            bool result = base.SaveVersionWithCommand(ref wsFile, forceAutoversionAfterClose, matchedApplicationType, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref wsFile: {1}, ref Cancel: {2}", result, wsFile, Cancel));
            return result;
        }

        /// <summary>
        /// checkInNecessary is an out value, so it is logged only at exit, next to the returned
        /// document.
        /// </summary>
        protected override NRTDocument CreateNewVersionFromNewDocument(out bool checkInNecessary)
        {
            LogHelper.TraceEnter();
            NRTDocument result = base.CreateNewVersionFromNewDocument(out checkInNecessary);
            LogHelper.TraceExit(String.Format("return: {0}, out checkInNecessary: {1}", result, checkInNecessary));
            return result;
        }

        /// <summary>
        /// pMyInterface is forwarded untraced, in the same way as browseSearchDlg_OnCancel below.
        /// </summary>
        protected override void browseSearchDlg_OnOK(object pMyInterface)
        {
            LogHelper.TraceEnter();
            base.browseSearchDlg_OnOK(pMyInterface);
            LogHelper.TraceExit();
        }

        protected override void CheckOutForNewVersion(NRTDocument documentToCheckOut)
        {
            LogHelper.TraceEnter();
            base.CheckOutForNewVersion(documentToCheckOut);
            LogHelper.TraceExit();
        }

        protected override void browseSearchDlg_OnCancel(object pMyInterface)
        {
            LogHelper.TraceEnter();
            base.browseSearchDlg_OnCancel(pMyInterface);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// As with CreateNewDocumentProfile, wsFile is logged only after the base has assigned it.
        /// </summary>
        protected override void EnhancedSaveAsNewManageDocument(out IWSFile wsFile)
        {
            LogHelper.TraceEnter();
            base.EnhancedSaveAsNewManageDocument(out wsFile);
            LogHelper.TraceExit(String.Format("out wsFile: {0}", wsFile));
        }

        /// <summary>
        /// The list is passed by reference, so any change the base makes to it is visible to the
        /// caller, but its contents are not traced.
        /// </summary>
        protected override void UpdateTypeMapOptions(List<int> lstFailedSaveIndexes)
        {
            LogHelper.TraceEnter();
            base.UpdateTypeMapOptions(lstFailedSaveIndexes);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Neither sTempFile nor the OleLinks array is traced. Only the success flag is.
        /// </summary>
        protected override bool SaveAsNewDocument(string sTempFile, string[] OleLinks)
        {
            LogHelper.TraceEnter();
            bool result = base.SaveAsNewDocument(sTempFile, OleLinks);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        protected override void PostFileSave(string strFileName)
        {
            LogHelper.TraceEnter();
            base.PostFileSave(strFileName);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// Only the boolean result from importing sTempPath is logged.
        /// </summary>
        protected override bool ImportDocument(string sTempPath)
        {
            LogHelper.TraceEnter();
            bool result = base.ImportDocument(sTempPath);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// The returned string and the disposition come straight from the base; only the string is
        /// traced.
        /// </summary>
        protected override string DocumentDip(string fileName, string temporaryFileName, CheckinDisposition checkinOption)
        {
            LogHelper.TraceEnter();
            string result = base.DocumentDip(fileName, temporaryFileName, checkinOption);
            LogHelper.TraceExit(String.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// strLocation is passed by ref and traced before and after, so any rewrite of the location
        /// by the base appears as two different values in the log.
        /// </summary>
        protected override bool DownloadFile(ref string strLocation, string sTempFile)
        {
            LogHelper.TraceEnter(String.Format("ref strLocation: {0}", strLocation));
            bool result = base.DownloadFile(ref strLocation, sTempFile);
            LogHelper.TraceExit(String.Format("return: {0}, ref strLocation: {1}", result, strLocation));
            return result;
        }

        /// <summary>
        /// This is the public entry point. Any of these overrides reached while base.Execute runs
        /// writes its own traces between this method's enter and exit lines.
        /// </summary>
        public override bool Execute(ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.Execute(ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        /// <summary>
        /// OleLinks and the file names are forwarded untraced. The log carries only the Cancel
        /// transitions and the result.
        /// </summary>
        protected override bool SaveAsNewVersion(string sTempFile, string[] OleLinks, bool forceAutoversionAfterClose,
            string matchedApplicationType, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.SaveAsNewVersion(sTempFile, OleLinks, forceAutoversionAfterClose, matchedApplicationType,
                    ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        /// <summary>
        /// wsFile is passed by ref to the base, but only Cancel and the result are traced.
        /// </summary>
        protected override bool CheckinAsReplaceOriginal(ref IWSFile wsFile, string strTempFile, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            bool result = base.CheckinAsReplaceOriginal(ref wsFile, strTempFile, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        protected override void PortableUpdateDocumentType(string fileName)
        {
            LogHelper.TraceEnter();
            base.PortableUpdateDocumentType(fileName);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// The flags UndoCheckout and newVersionOrDocument are forwarded unchanged and not logged.
        /// </summary>
        protected override void FileClose(string strCheckoutPath, bool UndoCheckout, bool newVersionOrDocument)
        {
            LogHelper.TraceEnter();
            base.FileClose(strCheckoutPath, UndoCheckout, newVersionOrDocument);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// bNoUI and p are passed through exactly as given. The returned string and Cancel are
        /// traced at exit.
        /// </summary>
        protected override string SaveAsNewVersionDocument(string strCheckoutPath, bool bNoUI, bool p, ref bool Cancel)
        {
            LogHelper.TraceEnter(String.Format("ref Cancel: {0}", Cancel));
            string result = base.SaveAsNewVersionDocument(strCheckoutPath, bNoUI, p, ref Cancel);
            LogHelper.TraceExit(String.Format("return: {0}, ref Cancel: {1}", result, Cancel));
            return result;
        }

        protected override void CopyOLELinksIntoProfile(string strSourceFile, string strDestinationFile)
        {
            LogHelper.TraceEnter();
            base.CopyOLELinksIntoProfile(strSourceFile, strDestinationFile);
            LogHelper.TraceExit();
        }

        protected override void UpdateDocumentTypeToMatchConvertedFileFormat(IManDocument imanDoc)
        {
            LogHelper.TraceEnter();
            base.UpdateDocumentTypeToMatchConvertedFileFormat(imanDoc);
            LogHelper.TraceExit();
        }

        /// <summary>
        /// This override takes no arguments and returns nothing, so its traces record only entry
        /// and exit.
        /// </summary>
        protected override void CoAuthorImport()
        {
            LogHelper.TraceEnter();
            base.CoAuthorImport();
            LogHelper.TraceExit();
        }

        #endregion
    }
}
