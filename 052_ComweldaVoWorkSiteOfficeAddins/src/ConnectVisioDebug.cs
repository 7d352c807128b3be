/*
 * Adds trace logging around a Visio connection without changing its behaviour. Each override in
 * ConnectVisioDebug calls LogHelper.TraceEnter, forwards to the ConnectVisio implementation with
 * the same arguments, then calls LogHelper.TraceExit and hands back whatever the base returned.
 * Where values flow through ref or out parameters, they are formatted on both sides of the base
 * call, so the trace shows what the base changed. Some methods also log return values or document
 * properties. Control and data never branch here; the only added effect is the log output, so call
 * order and state stay exactly those of ConnectVisio.
 */
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;
using System.Drawing.Imaging;

using iManExtInterfaces;
using Microsoft.Office.Interop.Visio;

using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteAddinInterfaces;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Only overrides with pass-through bodies are declared, so an instance can stand wherever a
    /// ConnectVisio is expected and differ only in what it writes to the trace.
    /// </summary>
    public class ConnectVisioDebug : ConnectVisio
    {
        /// <summary>
        /// The base initializer runs before the body, so this entry and exit pair is logged only
        /// after ConnectVisio has finished its own construction.
        /// </summary>
        public ConnectVisioDebug(object application, WSCommandManager wsCmdMgr)
            : base(application, wsCmdMgr)
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        protected override void OnDocumentCreated(Microsoft.Office.Interop.Visio.Document doc)
        {
            // The log message reads doc.FullName before the base handler runs, so a null doc
            // throws NullReferenceException here and base.OnDocumentCreated is never reached.
            LogHelper.TraceEnter(string.Format("doc: {0}", doc.FullName));
            base.OnDocumentCreated(doc);
            LogHelper.TraceExit();
        }

        protected override void OnDocumentOpened(Microsoft.Office.Interop.Visio.Document doc)
        {
            // The Saved flag is logged at entry so the trace shows the dirty state the document
            // had when it was opened.
            LogHelper.TraceEnter(string.Format("doc: {0}, saved: {1}", doc.FullName, doc.Saved));
            base.OnDocumentOpened(doc);
            LogHelper.TraceExit();
        }

        protected override void OnDocumentChanged(Microsoft.Office.Interop.Visio.Document doc)
        {
            LogHelper.TraceEnter(string.Format("doc: {0}", doc.FullName));
            base.OnDocumentChanged(doc);
            LogHelper.TraceExit();
        }

        protected override void OnBeforeDocumentClose(Microsoft.Office.Interop.Visio.Document doc)
        {
            // Saved is read once here and again after the base call. For example, a trace of saved
            // False at entry and True at exit shows the base close handling saved the document.
            LogHelper.TraceEnter(string.Format("doc: {0}, saved: {1}", doc.FullName, doc.Saved));
            base.OnBeforeDocumentClose(doc);
            LogHelper.TraceExit(string.Format("doc is saved: {0}", doc.Saved));
        }

        protected override void ConnectVisio_CommandButtonClick(object sender, ref Com.weldaVo.WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e)
        {
            // Because e is passed by ref, the base may replace it. It is formatted through its
            // ToString before and after the call so both values appear in the trace.
            LogHelper.TraceEnter(string.Format("ref e: {0}", e));
            base.ConnectVisio_CommandButtonClick(sender, ref e);
            LogHelper.TraceExit(string.Format("ref e: {0}", e));
        }

        internal override int EnableSaveActiveDocument()
        {
            LogHelper.TraceEnter();
            int result = base.EnableSaveActiveDocument();
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override bool FileReadOnly(string filePathToCheck)
        {
            LogHelper.TraceEnter();
            bool result = base.FileReadOnly(filePathToCheck);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override void OpenFiles(Com.weldaVo.WorkSiteAddinInterfaces.IWSFiles saFiles, Com.weldaVo.WorkSiteAddinInterfaces.EnumFileOpenType wsOpenType, ref bool CancelDefault)
        {
            // CancelDefault is logged on entry and exit. If the base sets it from False to True,
            // the exit line shows True, recording that default opening was cancelled.
            LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
            base.OpenFiles(saFiles, wsOpenType, ref CancelDefault);
            LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
        }

        internal override void OnDisconnection()
        {
            LogHelper.TraceEnter();
            base.OnDisconnection();
            LogHelper.TraceExit();
        }

        internal override bool SaveDocumentCopyAs(object objDocument, string newFileName)
        {
            // Only the target file name is traced. The success flag from the base is returned
            // without being logged on exit.
            LogHelper.TraceEnter(string.Format("SaveDocumentAsCopy - new file name: {0}", newFileName));
            bool newFileSaved = base.SaveDocumentCopyAs(objDocument, newFileName);
            LogHelper.TraceExit();
            return newFileSaved;
        }

        internal override object GetActiveDocument
        {
            get
            {
                LogHelper.TraceEnter();
                // This getter logs on every read, so each access to GetActiveDocument adds its own
                // entry and exit pair to the trace.
                object result = base.GetActiveDocument;
                LogHelper.TraceExit(string.Format("return: {0}", result));
                return result;
            }
        }

        internal override void OnBeginShutdown()
        {
            LogHelper.TraceEnter();
            base.OnBeginShutdown();
            LogHelper.TraceExit();
        }

        internal override string[] GetVisioDocumentSaveTypes(string FileFullName, ref string[] extensions,
            ref int lSaveAsTypesIndex, ref bool bEnableSaveAsType)
        {
            // All three ref values are captured before the base call so they can be compared with
            // the exit line, where the base may have changed the index, the flag or the extensions
            // array.
            LogHelper.TraceEnter(string.Format("ref extensions: {0}, ref lSaveAsTypesIndex: {1}, ref bEnableSaveAsType: {2}", extensions, lSaveAsTypesIndex, bEnableSaveAsType));
            string[] fileTypes = base.GetVisioDocumentSaveTypes(FileFullName, ref extensions,
            ref lSaveAsTypesIndex, ref bEnableSaveAsType);
            LogHelper.TraceExit(string.Format("return: {0}, ref extensions: {1}, ref lSaveAsTypesIndex: {2}, ref bEnableSaveAsType: {3}",
                fileTypes, extensions, lSaveAsTypesIndex, bEnableSaveAsType));
            return fileTypes;
        }

        internal override int GetVisioFileSaveFormat(int lSaveAsTypesIndex, string fileType)
        {
            LogHelper.TraceEnter();
            int result = base.GetVisioFileSaveFormat(lSaveAsTypesIndex, fileType);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override int GetVisioDocumentCount(string NoDocumentOpenedMeg)
        {
            LogHelper.TraceEnter();
            // The message argument is forwarded to the base without being logged; only the
            // resulting count is traced.
            int result = base.GetVisioDocumentCount(NoDocumentOpenedMeg);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        public override void SetupConnection(Microsoft.Office.Interop.Visio.Application app)
        {
            LogHelper.TraceEnter();
            base.SetupConnection(app);
            LogHelper.TraceExit();
        }

        public override void RemoveConnection()
        {
            LogHelper.TraceEnter();
            base.RemoveConnection();
            LogHelper.TraceExit();
        }

        public override void Dispose()
        {
            LogHelper.TraceEnter();
            base.Dispose();
            LogHelper.TraceExit();
        }

        internal override bool IsOperatingInsideOtherContainer()
        {
            LogHelper.TraceEnter();
            bool result = base.IsOperatingInsideOtherContainer();
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        /// <summary>
        /// Overload for a specific document. It forwards Doc to the matching base overload rather
        /// than to the parameterless one.
        /// </summary>
        internal override bool IsOperatingInsideOtherContainer(Microsoft.Office.Interop.Visio.Document Doc)
        {
            LogHelper.TraceEnter();
            bool result = base.IsOperatingInsideOtherContainer(Doc);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override void InsertPicture(IWSFile wsFile, EnumAttemptFileOperation enumAttemptFileOperation)
        {
            LogHelper.TraceEnter();
            base.InsertPicture(wsFile, enumAttemptFileOperation);
            LogHelper.TraceExit();
        }

        public override bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, short flag)
        {
            LogHelper.TraceEnter();
            // Public overload without a document argument. It forwards to the base overload of the
            // same signature, separate from the internal overload that takes objDocument.
            bool result = base.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, flag);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override void GetActiveDocumentFullName(ref string strFileName, out object oFile)
        {
            LogHelper.TraceEnter();
            base.GetActiveDocumentFullName(ref strFileName, out oFile);
            // oFile is tested for null before ToString is called, so an unset out value is logged
            // as the text null instead of throwing.
            LogHelper.TraceExit(string.Format("strFileName: {0}, out oFile: {1}", strFileName, oFile == null ? "null" : oFile.ToString()));
        }

        internal override string GetDocumentFullNameFromObject(object doc)
        {
            LogHelper.TraceEnter();
            string result = base.GetDocumentFullNameFromObject(doc);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override string GetFirstOpenWorkSiteDocumentName()
        {
            LogHelper.TraceEnter();
            string result = base.GetFirstOpenWorkSiteDocumentName();
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override string GetActiveDocumentDefaultDescription()
        {
            LogHelper.TraceEnter();
            string result = base.GetActiveDocumentDefaultDescription();
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override bool IsSaveAllowed(string msgNoDocumentOpened, bool promptEnableEditing)
        {
            LogHelper.TraceEnter();
            bool result = base.IsSaveAllowed(msgNoDocumentOpened, promptEnableEditing);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, short flag)
        {
            LogHelper.TraceEnter();
            // Internal overload that forwards the caller's document object. It logs the same way
            // as the public overload, so both paths appear alike in the trace.
            bool result = base.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat, flag);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override int IsActiveDocument(object objDocument)
        {
            LogHelper.TraceEnter();
            // The base result is an int rather than a bool, and it is logged and returned
            // unchanged, so callers see the same value as without tracing.
            int result = base.IsActiveDocument(objDocument);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override bool IsActiveDocumentIn2007Format()
        {
            LogHelper.TraceEnter();
            bool result = base.IsActiveDocumentIn2007Format();
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }

        internal override object GetOfficeObjectByFileName(string fileName)
        {
            LogHelper.TraceEnter();
            // The returned Office object is formatted through its ToString for the exit line. The
            // same reference is then passed back to the caller.
            object result = base.GetOfficeObjectByFileName(fileName);
            LogHelper.TraceExit(string.Format("return: {0}", result));
            return result;
        }
    }
}
