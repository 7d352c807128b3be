/*
 * Implements the COM command that refreshes document links for the active file, and rebuilds the
 * stored link records of a Word container. Before Execute is called, the host sets ActiveFile,
 * ApplicationObject and ApplicationMode. Execute resolves the file to an NRTDocument according to
 * the mode, obtains a source and target link, and hands them to UpdateLinks. Failures are logged
 * and shown in a message box rather than propagated. RewriteAllWordOLELinks walks a Word
 * document's linked inline shapes and link fields twice. The first pass collects managed links,
 * each with its always-latest flag, and separately collects unmanaged links. The second pass
 * writes the links back after clearing both collections.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using Com.weldaVo.WorkSiteLib;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Exceptions;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;
    using Microsoft.Office.Interop.Word;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.WSUpdateLinks"), ClassInterface(ClassInterfaceType.None), Guid("C581304A-3A80-498e-9ADC-BEFD0AB152E6"), ComVisible(true), DefaultMember("Name")]
    public partial class WSUpdateLinks : IWSUpdateLinks, IWSFileHandler, IWSBaseInterface
    {
        private string m_caption;
        private bool m_enabled;
        private WSCache m_oWSCache;
        private int m_hParentWnd;
        private object m_applicationObject;
        private bool m_bVisible;
        private bool m_bStatusChanged;
        private string m_sImage;
        private string m_sMask;
        private WSOptions _wsOptions;
        private EnumApplicationMode _appMode;
        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;
        private string m_helpFile;
        private string m_helpID;
        private string m_sApplicationName;
        private string m_sName;
        private string m_sLabel;
        private string m_sDescription;
        private string m_sScreentip;
        private string m_sSupertip;
        /// <summary>
        /// Set through ActiveFile; Execute and GetNRTDocument read its FullName, so it must be
        /// assigned before Execute.
        /// </summary>
        private IWSFile m_wsFile;
        private EnumAttemptFileOperation m_enumAttFileOps;
        private bool m_bNoCmdUI;
        private EnumUpdateFrom m_CalledFrom;
        /// <summary>
        /// True only while Execute runs; the finally block clears it on every exit path, including
        /// early returns and exceptions.
        /// </summary>
        private bool m_bUpdateInProgress;

        /// <summary>
        /// Image and Mask start as null here, not as empty strings, and the caption starts empty.
        /// </summary>
        public WSUpdateLinks()
        {
            this.m_caption = "";
            this.m_sImage = null;
            this.m_sMask = null;
            this.m_bVisible = true;
            this.m_hParentWnd = 0;
            this.m_enabled = true;
            this._appMode = EnumApplicationMode.NONE;
            this._miscUtil = new MiscUtil();
            this._fileUtil = new FileUtil();
            this._logEvent = new LogEvent();
            this.m_sName = this.ToString();

            this.m_sLabel = LocalizableResources.LABEL_ABOUT;
            this.m_sScreentip = "";
            this.m_sDescription = this.m_sSupertip = LocalizableResources.SUPERTIP_ABOUT;
            this.m_CalledFrom = EnumUpdateFrom.NONE;
        }

        public EnumApplicationMode ApplicationMode
        {
            set
            {
                this._appMode = value;
            }
        }

        public string ApplicationName
        {
            set
            {
                this.m_sApplicationName = value;
            }
        }

        public object ApplicationObject
        {
            set
            {
                this.m_applicationObject = value;
            }
        }

        public string Caption
        {
            get
            {
                return this.m_caption;
            }
        }

        public string Description
        {
            get
            {
                return this.m_sDescription;
            }
        }

        public bool Enabled
        {
            get
            {
                return this.m_enabled;
            }
        }

        /// <summary>
        /// Selects the lookup by application mode. ONLINE and FORCE_ONLINE resolve through the
        /// online printing-document lookup. OFFLINE resolves through the portable-document lookup,
        /// where the "as" cast yields null for any other type. NONE or any other mode returns null.
        /// In every case the path comes from m_wsFile.FullName.
        /// </summary>
        private NRTDocument GetNRTDocument(string strFileName)
        {
            NRTDocument document = null;
            switch (this._appMode)
            {
                case EnumApplicationMode.ONLINE:
                case EnumApplicationMode.FORCE_ONLINE:
                    document = MiscUtil.OnlineGetPrintingDocumentFromFilename(this.m_wsFile.FullName);
                    break;

                case EnumApplicationMode.OFFLINE:
                    document = MiscUtil.GetPortableDocumentFromPath(this.m_wsFile.FullName) as NRTDocument;
                    break;

                default:
                    break;
            }
            return document;
        }

        public bool Execute(ref bool Cancel)
        {
            try
            {
                bool flag2;
                string str2;
                // The flag is set before the guard checks, so UpdateInProgress reads true even
                // during an early return. Finally then resets it.
                this.m_bUpdateInProgress = true;
                // Skips the update when MiscUtil reports an update already running, which keeps
                // nested updates from re-entering.
                if (this._miscUtil.UpdateInProgress)
                {
                    return false;
                }
                // If m_wsFile is null, this dereference throws. The catch block then shows the
                // message with an empty file name.
                if (this.m_wsFile.FullName == null)
                {
                    return false;
                }
                // Only a Word host is handled; other Office applications return false without an
                // update.
                if (!(this.m_applicationObject is Microsoft.Office.Interop.Word.Application))
                {
                    return false;
                }
                NRTDocument nRTDocument = null;
                // A null result, for example in mode NONE, skips the link update, and the method
                // still returns true.
                nRTDocument = this.GetNRTDocument(this.m_wsFile.FullName);
                if (nRTDocument != null)
                {
                    string str = "";
                    str2 = "";
                    flag2 = this.GetSourceAndTargetLink(nRTDocument, ref str, ref str2);
                    if (flag2)
                    {
                        // Runs only when GetSourceAndTargetLink reports success and has filled
                        // both strings.
                        this.UpdateLinks(str, str2);
                    }
                }
                // True means the command was handled, whether or not any links were actually
                // updated.
                return true;
            }
            catch (Exception exception)
            {
                // The exception is logged first. The dialog then replaces "%1" in the error text
                // with the file path, adds the exception type and message, and passes the full
                // stack trace. Execute afterwards returns false.
                LogHelper.PublishException(ExceptionType.DEBUG, exception, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(LocalizableResources.ERROR_UPDATELINKS.Replace("%1", (this.m_wsFile != null) ? this.m_wsFile.FullName : string.Empty) + Environment.NewLine, exception.GetType().ToString() + Environment.NewLine + exception.Message, ExceptionHelper.GetCompleteStackTrace(exception));
                }
            }
            finally
            {
                this.m_bUpdateInProgress = false;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the link records of a Word container in two passes. The first collects managed
        /// links, recording each one's always-latest setting, and unmanaged links separately. The
        /// second clears both collections and writes each link again. Only containers that
        /// IsDocumentweldaVoLike accepts are processed.
        /// </summary>
        private void RewriteAllWordOLELinks(Document objContainerDocument, string strFileName, string strDocId, bool bAlwaysLatest)
        {
            bool flag2;
            CLinkCollection linkCollection = new CLinkCollection();
            CLocalLinkCollection aLinkCollection = new CLocalLinkCollection();
            bool saved = objContainerDocument.Saved;
            if (this._miscUtil.IsDocumentweldaVoLike(objContainerDocument.FullName, false))
            {
                // Shapes count only toward deciding whether there is anything to process; both
                // passes walk InlineShapes and Fields alone. A document with none of the three
                // takes the else branch, which empties the stored records.
                if ((objContainerDocument.InlineShapes.Count > 0) || (objContainerDocument.Fields.Count > 0) || (objContainerDocument.Shapes.Count > 0))
                {
                    bool flag = linkCollection.InitializeCollection(objContainerDocument.FullName, strFileName);
                    flag2 = aLinkCollection.InitializeCollection(objContainerDocument.FullName, strFileName);
                    if (flag && flag2)
                    {
                        bool bOpenInPrintMode = false;
                        foreach (InlineShape shape in objContainerDocument.InlineShapes)
                        {
                            // Only inline shapes that are linked OLE objects with an OLE link type
                            // take part.
                            if ((shape.Type != WdInlineShapeType.wdInlineShapeLinkedOLEObject) || (shape.LinkFormat.Type != WdLinkType.wdLinkTypeOLE))
                            {
                                continue;
                            }
                            // A managed link not yet recorded is resolved both as a source
                            // document and as its container. If either lookup returns null, the
                            // link is not added. The shared bOpenInPrintMode flag is passed by
                            // reference to every lookup.
                            if (this._miscUtil.IsLinkInWeldaVo(shape.LinkFormat.SourceFullName) && !linkCollection.FindLink(shape.LinkFormat.SourceFullName))
                            {
                                LatestVerForm form = new LatestVerForm();
                                IManDocument sourceDocument = (IManDocument)MiscUtil.GetPrintingDocumentFromFilename(shape.LinkFormat.SourceFullName, ref bOpenInPrintMode, false);
                                if (sourceDocument != null)
                                {
                                    form.SourceDocument = sourceDocument;
                                    IManDocument containerDocument = (IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerDocument.FullName, ref bOpenInPrintMode, false);
                                    if (containerDocument != null)
                                    {
                                        form.ContainerDocument = containerDocument;
                                        form.AlwaysLatest = true;
                                        // A case-insensitive ID match lets the caller's
                                        // bAlwaysLatest apply to the one source being edited;
                                        // every other managed source is recorded as always latest.
                                        // For example, with strDocId "abc" and source ObjectID
                                        // "ABC", the value of bAlwaysLatest is used.
                                        if (string.Compare(sourceDocument.ObjectID, strDocId, true) == 0)
                                        {
                                            form.AlwaysLatest = bAlwaysLatest;
                                        }
                                        linkCollection.AddLlnk(shape.LinkFormat.SourceFullName, form.AlwaysLatest);
                                    }
                                }
                                continue;
                            }
                            // A link reaching here is either unmanaged or managed and already
                            // present in linkCollection; it goes into aLinkCollection at most
                            // once.
                            if (!aLinkCollection.FindLink(shape.LinkFormat.SourceFullName))
                            {
                                aLinkCollection.AddLink(shape.LinkFormat.SourceFullName);
                            }
                        }
                        foreach (Field field in objContainerDocument.Fields)
                        {
                            // Only LINK, INCLUDETEXT and INCLUDEPICTURE fields count, and then
                            // only when their link format is OLE, text or picture.
                            if (((field.Type != WdFieldType.wdFieldLink) && (field.Type != WdFieldType.wdFieldIncludeText)) && (field.Type != WdFieldType.wdFieldIncludePicture))
                            {
                                continue;
                            }
                            if (((field.LinkFormat.Type != WdLinkType.wdLinkTypeOLE) && (field.LinkFormat.Type != WdLinkType.wdLinkTypeText)) && (field.LinkFormat.Type != WdLinkType.wdLinkTypePicture))
                            {
                                continue;
                            }
                            if (this._miscUtil.IsLinkInWeldaVo(field.LinkFormat.SourceFullName) && !linkCollection.FindLink(field.LinkFormat.SourceFullName))
                            {
                                LatestVerForm form2 = new LatestVerForm();
                                IManDocument document3 = (IManDocument)MiscUtil.GetPrintingDocumentFromFilename(field.LinkFormat.SourceFullName, ref bOpenInPrintMode, false);
                                if (document3 != null)
                                {
                                    form2.SourceDocument = document3;
                                    IManDocument document4 = (IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerDocument.FullName, ref bOpenInPrintMode, false);
                                    if (document4 != null)
                                    {
                                        form2.ContainerDocument = document4;
                                        form2.AlwaysLatest = true;
                                        if (string.Compare(document3.ObjectID, strDocId, true) == 0)
                                        {
                                            form2.AlwaysLatest = bAlwaysLatest;
                                        }
                                        linkCollection.AddLlnk(field.LinkFormat.SourceFullName, form2.AlwaysLatest);
                                    }
                                }
                                continue;
                            }
                            if (!aLinkCollection.FindLink(field.LinkFormat.SourceFullName))
                            {
                                aLinkCollection.AddLink(field.LinkFormat.SourceFullName);
                            }
                        }
                        // Both collections are cleared after collection, so the second pass
                        // rewrites the records from scratch. The always-latest flags gathered
                        // above are held by linkCollection.
                        linkCollection.ClearLinks();
                        aLinkCollection.ClearLinks();
                        bool flag4 = false;
                        foreach (InlineShape shape2 in objContainerDocument.InlineShapes)
                        {
                            if ((shape2.Type != WdInlineShapeType.wdInlineShapeLinkedOLEObject) || (shape2.LinkFormat.Type != WdLinkType.wdLinkTypeOLE))
                            {
                                continue;
                            }
                            // Each occurrence is written, routed by IsLinkInWeldaVo alone, without
                            // the FindLink check used in the first pass. Only the last write
                            // result stays in flag4.
                            if (this._miscUtil.IsLinkInWeldaVo(shape2.LinkFormat.SourceFullName))
                            {
                                flag4 = linkCollection.WriteLink(shape2.LinkFormat.SourceFullName);
                            }
                            else
                            {
                                flag4 = aLinkCollection.WriteLink(shape2.LinkFormat.SourceFullName);
                            }
                        }
                        // Applies the same field and link-type filter as the first field pass.
                        foreach (Field field2 in objContainerDocument.Fields)
                        {
                            if (((field2.Type != WdFieldType.wdFieldLink) && (field2.Type != WdFieldType.wdFieldIncludeText)) && (field2.Type != WdFieldType.wdFieldIncludePicture))
                            {
                                continue;
                            }
                            if (((field2.LinkFormat.Type != WdLinkType.wdLinkTypeOLE) && (field2.LinkFormat.Type != WdLinkType.wdLinkTypeText)) && (field2.LinkFormat.Type != WdLinkType.wdLinkTypePicture))
                            {
                                continue;
                            }
                            if (this._miscUtil.IsLinkInWeldaVo(field2.LinkFormat.SourceFullName))
                            {
                                flag4 = linkCollection.WriteLink(field2.LinkFormat.SourceFullName);
                            }
                            else
                            {
                                flag4 = aLinkCollection.WriteLink(field2.LinkFormat.SourceFullName);
                            }
                        }
                    }
                }
                else if (linkCollection.InitializeCollection(objContainerDocument.FullName, ""))
                {
                    // When the container has no shapes or fields, both collections are initialised
                    // with an empty file name and cleared. The local collection is touched only if
                    // the managed one initialised.
                    linkCollection.ClearLinks();
                    flag2 = aLinkCollection.InitializeCollection(objContainerDocument.FullName, "");
                    if (flag2)
                    {
                        aLinkCollection.ClearLinks();
                    }
                }
                // Runs for every container IsDocumentweldaVoLike accepts, whether or not either
                // collection initialised.
                linkCollection.DeleteUnwrittenLinkFiles();
            }
        }

        public string HelpFile
        {
            get
            {
                return this.m_helpFile;
            }
            set
            {
                this.m_helpFile = value;
            }
        }

        public string HelpID
        {
            get
            {
                return this.m_helpID;
            }
            set
            {
                this.m_helpID = value;
            }
        }

        public string Image
        {
            get
            {
                return this.m_sImage;
            }
        }

        public string Label
        {
            get
            {
                return this.m_sLabel;
            }
        }

        public string Mask
        {
            get
            {
                return this.m_sMask;
            }
        }

        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }

        public int ParentWindowHandle
        {
            set
            {
                this.m_hParentWnd = value;
            }
        }

        public string Screentip
        {
            get
            {
                return this.m_sScreentip;
            }
        }

        public bool StatusChanged
        {
            get
            {
                return this.m_bStatusChanged;
            }
            set
            {
                this.m_bStatusChanged = value;
            }
        }

        public string Supertip
        {
            get
            {
                return this.m_sScreentip;
            }
        }

        public bool Visible
        {
            get
            {
                return this.m_bVisible;
            }
        }

        public object WSCache
        {
            get
            {
                return this.m_oWSCache;
            }
            set
            {
                this.m_oWSCache = (WSCache) value;
            }
        }

        /// <summary>
        /// Stored only on this instance; unlike the other command classes, this setter leaves the
        /// static MiscUtil.WSOptions unchanged.
        /// </summary>
        public WSOptions WSOptions
        {
            get
            {
                return this._wsOptions;
            }
            set
            {
                this._wsOptions = value;
            }
        }

        /// <summary>
        /// Must be set before Execute; GetNRTDocument and Execute both read the path from it.
        /// </summary>
        public IWSFile ActiveFile
        {
            set
            {
                this.m_wsFile = value;
            }
        }

        public bool NoCmdUI
        {
            set
            {
                this.m_bNoCmdUI = value;
            }
        }

        public EnumAttemptFileOperation AttemptFileOperation
        {
            get
            {
                return this.m_enumAttFileOps;
            }
            set
            {
                this.m_enumAttFileOps = value;
            }
        }

        public EnumUpdateFrom CalledFrom
        {
            set
            {
                this.m_CalledFrom = value;
            }
        }

        /// <summary>
        /// Reflects m_bUpdateInProgress, which is true only for the duration of Execute.
        /// </summary>
        public bool UpdateInProgress
        {
            get
            {
                return this.m_bUpdateInProgress;
            }
        }
    }
}
