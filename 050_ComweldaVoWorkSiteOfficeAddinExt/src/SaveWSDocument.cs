using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System.Reflection;
using Excel                         = Microsoft.Office.Interop.Excel; 
using Word                          = Microsoft.Office.Interop.Word; 
using PowerPoint                    = Microsoft.Office.Interop.PowerPoint; 
using System.Runtime.InteropServices;
using Com.weldaVo.WorkSiteLib;
using iManInterop = Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using System.IO;
using Com.weldaVo.WorkSiteAddinInterfaces; 


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    /// <summary>
    /// Records the linkage information of the active document when it is saved.
    /// </summary>
    [ComVisible(true)]
    [Guid("0E419CE5-DDFA-45b9-B53A-F696D6BDF095"), ProgId("Com.weldaVo.WorkSiteOfficeAddinExt.SaveWSDocument"), ClassInterface(ClassInterfaceType.AutoDual)]
    [DefaultMember("Name")]
    public class SaveWSDocument : IWSFileHandler, IWSBaseInterface
    {
        //Private Variables        
        private string m_sScreentip;
        private string m_sSupertip;
        WSCache m_oWSCache = null;
        private int m_hParentWnd;            // The parent Window's handle
        private Object m_applicationObject;  // The base application's object handle
        private bool m_bStatusChanged;
        private IWSFile m_wsFile;
        private bool m_bEnabled;
        private EnumApplicationMode _appMode;
        private MiscUtil _miscUtil;
        private Boolean m_bNoCmdUI;
        EnumAttemptFileOperation m_enumAttFileOps;
        WSOptions _wsOptions;
        LogEvent _logEvent = new LogEvent();
        FileUtil _fileUtil = new FileUtil();
        string m_helpFile;
        string m_helpID;
        string m_sApplicationName;
        string m_sName;
        string m_sLabel;
        string m_sDescription;


		//Constructor
        public SaveWSDocument()
        {
            m_bStatusChanged = false;
            m_bEnabled = true;
            _miscUtil = new MiscUtil(); 
            
            // ToString gives the type's full name here, and the Name property returns that.
            m_sName = ToString();
            m_sScreentip = "";
            m_sLabel = Properties.LocalizableResources.FILE_SAVE;
            m_sDescription = m_sSupertip = Properties.LocalizableResources.SUPERTIP_CHECKINWSDOC;
            // The default set of file operations. The host can replace it through
            // AttemptFileOperation.
            m_enumAttFileOps = EnumAttemptFileOperation.fileOpenReadOnly | EnumAttemptFileOperation.fileOpenReadWrite |
                                EnumAttemptFileOperation.fileRenameFile | EnumAttemptFileOperation.fileSaveNormal;
            m_bNoCmdUI = false;
            // The screentip and supertip end up empty. m_sDescription keeps the supertip resource
            // text set above.
            m_sScreentip = "";
            m_sSupertip = "";
        }

		//
		// IWSCommand Members

		/// ApplicationName related accessors
		public string ApplicationName { set { m_sApplicationName = value; }}
		/// Name of the command
		public string Name { get { return m_sName; } }	
		/// Command's Visible text.
		public string Caption { get { return null; } }
		/// Enable if enabled. If disabled, text is grayed if Visible is true.
		public bool Enabled
        {
            // Project and Visio skip every file check and return only the stored enabled flag.
            get
            {
                bool bEnabled;

                if (MiscUtil.IsValidApplication(m_applicationObject, "Project") ||
                    MiscUtil.IsValidApplication(m_applicationObject, "Visio"))
                {
                    bEnabled = m_bEnabled;
                    return bEnabled;
                }
                
                if (m_wsFile == null)
                {
                    return false;
                }

                // If 0 files open in the container, disable this menu item.
                Int32 iOpenedFileCount = _miscUtil.GetOpenedFileCount(m_applicationObject);
                // With no documents open in the host, the command stays disabled even when an
                // active file is set.
                if (iOpenedFileCount == 0)
                {
                    return false;
                }

                if (m_applicationObject == null)
                {
                    if (m_wsFile == null || m_wsFile.FullName == null)
                    {
                        return false;
                    }
                    // We don't have to have an application object, because we can ALWAYS parse the filename
                    // into it's parts.
                }
                // The command is disabled when running inside another container.
                if (MiscUtil.IsOperatingInsideOtherContainer(m_applicationObject))
                {
                    return false;
                }

                // Disabled when there is no file name. Also disabled when the file has a path but
                // is not on disk; a file with an empty path passes this check even if it does not
                // exist.
                if (m_wsFile.FullName == null ||
                    m_wsFile.Name.Length == 0 ||
                    (!File.Exists(m_wsFile.FullName) && m_wsFile.Path.Length > 0))
                {
                    return false;
                }
                bEnabled = m_bEnabled;
                return bEnabled;
            }
        }
		/// Image or bitmap or icon.
		public string Image { get { return null; } }
		/// Mask for the image.
		public string Mask { get { return null; } }
		/// Handle of the Hosting application.
		public object ApplicationObject { set { m_applicationObject = value; } }
		/// Handle of the Parent window. Is needed for the Shell commands.
		public int ParentWindowHandle { set { m_hParentWnd = value; } }
		/// Is this command visible in the Context menu?
		public bool Visible 
        { 
            get 
            {
                // Hidden in batch mode; visible in every other application mode.
                if (_appMode == EnumApplicationMode.APPMODE_BATCH)
                {
                    return false;
                }
                return true; 
            } 
        }
        public EnumApplicationMode ApplicationMode { set { _appMode = value; } }
        // Access to WSOptions
        public WSOptions WSOptions
        { get { return _wsOptions; } set { _wsOptions = MiscUtil.WSOptions = value; } }
        // Status accessor
        public bool StatusChanged { get { return m_bStatusChanged; } set { m_bStatusChanged = value; } }

        /// <summary>
        /// A value that is not a WSCache throws InvalidCastException; null is accepted.
        /// </summary>
        public object WSCache { get { return m_oWSCache; } set { m_oWSCache = (WSCache) value; } }

        // IWSCmdUI Members

        // Label text for the menu. This is normally the same as Caption.
        public string Label { get { return m_sLabel; } }

        // Description of what this menu addition does.
        public string Description { get { return m_sDescription; } }

        // Help File
        public string HelpFile { get { return m_helpFile; } set { m_helpFile = value; } }
        // Help ID
        public string HelpID { get { return m_helpID; } set { m_helpID = value; } }

        /// <summary>
        /// Replaces a context item. The Remove failure is ignored so that a missing key is not
        /// treated as an error. Only a failed Add is logged and shown to the user.
        /// </summary>
        private void SetContextItem(ContextItems contextItems, string name, object value)
        {
            try
            {
                try { contextItems.Remove(name); }
                catch { }
                contextItems.Add(name, value);
            }
            catch (System.Exception exc)
            {
                LogHelper.PublishException(ExceptionType.GeneralUnspecific, exc, string.Empty);
                using (new EnableThemingInScope(true))
                {
                    WSMessageBox.Show(Properties.LocalizableResources.ERROR_SETCONTEXTITEM.Replace("%1", name) +
                        Environment.NewLine,
                        exc.GetType().ToString() + Environment.NewLine + exc.Message,
                        ExceptionHelper.GetCompleteStackTrace(exc));
                }
                _logEvent.LogErrorEvent(exc.ToString());
            }
        }

        /// <summary>
        /// A missing or unreadable item returns null instead of throwing, so callers cannot tell a
        /// missing key from a stored null.
        /// </summary>
        private object GetContextValue(ContextItems contextItems, string name)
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
        /// Records an Excel workbook's links in two passes. The first pass asks about each managed
        /// link that is not yet recorded and notes plain file links. The second pass writes a
        /// record for every link still present. The last step deletes the link files that nothing
        /// wrote.
        /// </summary>
        private void RewriteAllExcelOLELinks(Excel.Workbook objContainerWorkbook, string strFileName)
        {
            object oTemp = null;
            bool bBothCollections;
            CLinkCollection objCLC = new CLinkCollection();
            CLocalLinkCollection objCLCL = new CLocalLinkCollection();

            // Don't do anything if the document is not weldaVo!
            if (_miscUtil.IsDocumentweldaVoLike(objContainerWorkbook.FullName, false) == false)
            {
                return;
            }

            // Update to set the parent document always to latest if there aren't any links
            object oExcelLinks = objContainerWorkbook.LinkSources(Excel.XlLink.xlExcelLinks);
            object oOLELinks = objContainerWorkbook.LinkSources(Excel.XlLink.xlOLELinks);

            // Don't read in the links if there aren't any!
            if (oExcelLinks == null && oOLELinks == null)
            {
                // Neither link kind exists, so the stored records are cleared rather than left
                // pointing at links that were removed. The local collection is only cleared when
                // the managed one initialised too.
                var ret = objCLC.InitializeCollection(objContainerWorkbook.FullName, "");
                // If the linked document does not have any links, do not create any linkage xml file
                if (ret == true)
                {
                    objCLC.ClearLinks();
                    bBothCollections = objCLCL.InitializeCollection(objContainerWorkbook.FullName, "");
                    if (bBothCollections)
                    {
                        objCLCL.ClearLinks();
                    }
                }
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }

            // Init the Linked file objects for this container
            bool bLinkCollection = objCLC.InitializeCollection(objContainerWorkbook.FullName, strFileName);
            bBothCollections = objCLCL.InitializeCollection(objContainerWorkbook.FullName, strFileName);
            // Both collections must initialise. If either fails, no link is written and only the
            // unwritten-file cleanup runs.
            if (!bLinkCollection || !bBothCollections)
            {
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }


            // First pass - if we don't have a record of the Excel link, create
            // the file and then write the record.
            bool bProfileNotSelected = false;
            string sLink = string.Empty, sLinkPath = string.Empty;
            // LinkSources is read again here instead of reusing oExcelLinks, so the loop sees the
            // current link list.
            oTemp = objContainerWorkbook.LinkSources(Excel.XlLink.xlExcelLinks);
            if (oTemp != null)
            {
                Array ragLinks = (Array)oTemp;
                // The index starts at 1 and runs up to Length. This assumes the array from
                // LinkSources is one-based; with a zero-based array the first element would be
                // skipped and GetValue would throw on the last.
                for (int nIndex = 1; nIndex <= ragLinks.Length; nIndex++)
                {
                    sLink = ragLinks.GetValue(nIndex).ToString();
                    sLinkPath = _miscUtil.JustFileOfLink(sLink);
                    // Don't record the link if it is not in weldaVo
                    if (_miscUtil.IsLinkInWeldaVo(sLinkPath) == true)
                    {
                        // Matching by file name only means a link that is already recorded under
                        // another path does not open the dialog again. The second pass then fixes
                        // the path with ReplaceLink.
                        if (objCLC.FindLinkByFileNameOnly(sLinkPath) == false)
                        {
                            // Present the LatestVerForm for interactive recording if
                            // the parent document is already saved
                            LatestVerForm latestVerForm = new LatestVerForm();
                            // The printing lookup is tried first and the plain filename lookup
                            // second. If neither finds a profile, the link is skipped for this
                            // save and gets no record.
                            iManInterop.IManDocument sourceDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(sLinkPath, ref bProfileNotSelected, false);
                            if (sourceDocument == null)
                            {
                                sourceDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(sLinkPath);
                                if (sourceDocument == null)
                                {
                                    continue;
                                }
                            }
                            latestVerForm.SourceDocument = sourceDocument;
                            // The container profile is looked up again for every new link. If it
                            // cannot be found, every managed link in the loop is skipped the same
                            // way.
                            iManInterop.IManDocument containerDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerWorkbook.FullName, ref bProfileNotSelected, false);
                            if (containerDocument == null)
                            {
                                containerDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(objContainerWorkbook.FullName);
                                if (containerDocument == null)
                                {
                                    continue;
                                }
                            }
                            latestVerForm.ContainerDocument = containerDocument;
                            // The dialog opens with "always latest" preset to true. Whatever the
                            // user leaves in AlwaysLatest after ShowDialog is what gets recorded.
                            latestVerForm.AlwaysLatest = true;
                            latestVerForm.ShowDialog();
                            objCLC.AddLlnk(sLinkPath, latestVerForm.AlwaysLatest);
                        }
                    }
                    // else take care of links from the network
                    else
                    {
                        // Only add local links if they don't already exist
                        if (!objCLC.FindLink(sLinkPath))
                        {
                            objCLCL.AddLink(sLinkPath);
                        }
                    }
                }
            }

            oTemp = objContainerWorkbook.LinkSources(Excel.XlLink.xlOLELinks);
            if (oTemp != null)
            {
                Array ragLinks = (Array)oTemp;
                for (int nIndex = 1; nIndex <= ragLinks.Length; nIndex++)
                {
                    sLink = ragLinks.GetValue(nIndex).ToString();

                    // Don't record the link if it is not in weldaVo
                    sLinkPath = _miscUtil.JustFileOfLink(sLink);
                    if (_miscUtil.IsLinkInWeldaVo(sLinkPath) == true)
                    {
                        if (objCLC.FindLinkByFileNameOnly(sLinkPath) == false)
                        {
                            // Present the LatestVerForm for interactive recording if
                            // the parent document is already saved
                            LatestVerForm latestVerForm = new LatestVerForm();
                            iManInterop.IManDocument sourceDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(sLinkPath, ref bProfileNotSelected, false);
                            if (sourceDocument == null)
                            {
                                sourceDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(sLinkPath);
                                if (sourceDocument == null)
                                {
                                    continue;
                                }
                            }
                            latestVerForm.SourceDocument = sourceDocument;
                            iManInterop.IManDocument containerDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerWorkbook.FullName, ref bProfileNotSelected, false);
                            if (containerDocument == null)
                            {
                                containerDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(objContainerWorkbook.FullName);
                                if (containerDocument == null)
                                {
                                    continue;
                                }
                            }
                            latestVerForm.ContainerDocument = containerDocument;
                            latestVerForm.AlwaysLatest = true;
                            latestVerForm.ShowDialog();
                            objCLC.AddLlnk(sLinkPath, latestVerForm.AlwaysLatest);
                        }
                    }
                    // take care of links from the network
                    else
                    {
                        // Only add local links if they don't already exist
                        if (!objCLCL.FindLink(sLinkPath))
                        {
                            objCLCL.AddLink(sLinkPath);
                        }
                    }
                }
            }


            // Make sure the linkfile object for all written files is cleared
            objCLC.ClearLinks();
            objCLCL.ClearLinks();


            // The second pass, we recheck the links (we should now have records if we are getting called from CmdSaveAllLinkedDocs)
            // and update all the html linkage files and change the filename back to the short name (only works for Excel).
            object oExcelLinksWritten = objContainerWorkbook.LinkSources(Excel.XlLink.xlExcelLinks);
            if (oExcelLinksWritten != null)
            {
                Array ragLinks = (Array)oExcelLinksWritten;
                for (int nIndex = 1; nIndex <= ragLinks.Length; nIndex++)
                {
                    sLink = ragLinks.GetValue(nIndex).ToString();

                    // Don't record the link if it is not in weldaVo
                    sLinkPath = _miscUtil.JustFileOfLink(sLink);
                    if (_miscUtil.IsLinkInWeldaVo(sLinkPath) == true)
                    {
                        // An exact path match is written as it stands. A match on file name only
                        // is first moved to the current path with ReplaceLink and then written.
                        if (objCLC.FindLink(sLinkPath) == true)
                        {
                            objCLC.WriteLink(sLinkPath);
                        }
                        else if (objCLC.FindLinkByFileNameOnly(sLinkPath) == true)
                        {
                            objCLC.ReplaceLink(sLinkPath);
                            objCLC.WriteLink(sLinkPath);
                        }
                    }
                    // take care of network links
                    else
                    {
                        // Links outside the managed store are written through the local collection
                        // with no lookup first.
                        objCLCL.WriteLink(sLinkPath);
                    }
                }
            }

            object oOLELinksWritten = objContainerWorkbook.LinkSources(Excel.XlLink.xlOLELinks);
            if (oOLELinksWritten != null)
            {
                Array ragLinks = (Array)oOLELinksWritten;
                for (int nIndex = 1; nIndex <= ragLinks.Length; nIndex++)
                {
                    sLink = ragLinks.GetValue(nIndex).ToString();

                    // Don't record the link if it is not in weldaVo
                    sLinkPath = _miscUtil.JustFileOfLink(sLink);
                    if (_miscUtil.IsLinkInWeldaVo(sLinkPath) == true)
                    {
                        if (objCLC.FindLink(sLinkPath) == true)
                        {
                            objCLC.WriteLink(sLinkPath);
                        }
                        else if (objCLC.FindLinkByFileNameOnly(sLinkPath) == true)
                        {
                            objCLC.ReplaceLink(sLinkPath);
                            objCLC.WriteLink(sLinkPath);
                        }
                    }
                    // take care of network links
                    else
                    {
                        objCLCL.WriteLink(sLinkPath);
                    }
                }
            }

            // After rewriting the links, check if we are done with any of the Excel Files by checking the reference count.
            objCLC.DeleteUnwrittenLinkFiles();
        }

        /// <summary>
        /// Counts linked OLE shapes on every slide. It returns true as soon as there is at least
        /// one. Embedded objects and other shape types are not counted.
        /// </summary>
        private bool LinksInDocument(PowerPoint.Presentation objPresentationToCountLinks)
        {
            bool bLinksInDocument = true;
            long nLinkNum = 0;

            foreach (PowerPoint.Slide slide in objPresentationToCountLinks.Slides)
            {
                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    if (shape.Type == MsoShapeType.msoLinkedOLEObject)
                    {
                        nLinkNum++;
                    }
                }
            }

            if (nLinkNum > 0)
            {
                bLinksInDocument = true;
            }
            else
            {
                bLinksInDocument = false;
            }

            return bLinksInDocument;
        }

        /// <summary>
        /// Follows the same two passes as the Excel version. Links come only from linked OLE shapes
        /// on the slides; layouts and masters are not scanned.
        /// </summary>
        private void RewriteAllPowerPointOLELinks(PowerPoint.Presentation objContainerPresentation, string strFileName)
        {
            bool bBothCollections;
            CLinkCollection objCLC = new CLinkCollection();
            CLocalLinkCollection objCLCL = new CLocalLinkCollection();
            Boolean bProfileNotSelected = false;

            // Don't do anything if the document is not weldaVo!
            if (_miscUtil.IsDocumentweldaVoLike(objContainerPresentation.FullName, false) == false)
            {
                return;
            }

            // A presentation with no linked shapes has its stored records cleared, then the
            // unwritten link files are removed.
            if (LinksInDocument(objContainerPresentation) == false)
            {
                if (objCLC.InitializeCollection(objContainerPresentation.FullName, "") == true)
                {
                    objCLC.ClearLinks();
                    bBothCollections = objCLCL.InitializeCollection(objContainerPresentation.FullName, "");
                    if (bBothCollections == true)
                    {
                        objCLCL.ClearLinks();
                    }
                }
                // After rewriting the links, check if we are done with any of the files.
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }

            // Init the Linked file objects for this container
            bool bLinkCollection = objCLC.InitializeCollection(objContainerPresentation.FullName, strFileName);
            bBothCollections = objCLCL.InitializeCollection(objContainerPresentation.FullName, strFileName);
            if (!bLinkCollection || !bBothCollections)
            {
                // Always clean up or we'll have memory leaks
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }

            // First pass - if we don't have a record of the link, create
            // the file and then write the record.
            string sLink = string.Empty;
            foreach (PowerPoint.Slide slide in objContainerPresentation.Slides)
            {
                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    if (shape.Type == MsoShapeType.msoLinkedOLEObject)
                    {
                        sLink = "";
                        // The link is cut down to its file part before both the store check and
                        // the record lookup, so both passes compare the same form of the name.
                        sLink = _miscUtil.JustFileOfLink(shape.LinkFormat.SourceFullName);

                        // Don't record the link if it is not in weldaVo
                        if (_miscUtil.IsLinkInWeldaVo(sLink) == true)
                        {
                            if (objCLC.FindLinkByFileNameOnly(sLink) == false)
                            {
                                // Present the LatestVerForm for interactive recording if
                                // the parent document is already saved
                                LatestVerForm latestVerForm = new LatestVerForm();
                                iManInterop.IManDocument sourceDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(sLink, ref bProfileNotSelected, false);
                                if (sourceDocument == null)
                                {
                                    sourceDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(sLink);
                                    if (sourceDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.SourceDocument = sourceDocument;
                                iManInterop.IManDocument containerDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerPresentation.FullName, ref bProfileNotSelected, false);
                                if (containerDocument == null)
                                {
                                    containerDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(objContainerPresentation.FullName);
                                    if (containerDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.ContainerDocument = containerDocument;
                                latestVerForm.AlwaysLatest = true;
                                latestVerForm.ShowDialog();
                                objCLC.AddLlnk(sLink, latestVerForm.AlwaysLatest);
                            }
                        }
                        // take care of links from the network
                        else
                        {
                            // Only add local links if they don't already exist
                            if (!objCLC.FindLink(sLink))
                            {
                                objCLCL.AddLink(sLink);
                            }
                        }
                    }
                }
            }


            // Make sure the linkfile object for all written files is cleared
            objCLC.ClearLinks();
            objCLCL.ClearLinks();

            // The second pass, we recheck the links (we should now have records if we are getting called from CmdSaveAllLinkedDocs)
            // and update all the html linkage files.
            foreach (PowerPoint.Slide slide in objContainerPresentation.Slides)
            {
                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    if (shape.Type == MsoShapeType.msoLinkedOLEObject)
                    {
                        sLink = "";
                        sLink = _miscUtil.JustFileOfLink(shape.LinkFormat.SourceFullName);

                        // Don't record the link if it is not in weldaVo
                        if (_miscUtil.IsLinkInWeldaVo(sLink) == true)
                        {
                            if (objCLC.FindLink(sLink) == true)
                            {
                                objCLC.WriteLink(sLink);
                            }
                            else if (objCLC.FindLinkByFileNameOnly(sLink) == true)
                            {
                                objCLC.ReplaceLink(sLink);
                                objCLC.WriteLink(sLink);
                            }
                        }
                        // take care of links from the network
                        else
                        {
                            objCLCL.WriteLink(sLink);
                        }
                    }
                }
            }

            // After rewriting the links, check if we are done with any of the files by checking the reference count.
            objCLC.DeleteUnwrittenLinkFiles();

        }

        /// <summary>
        /// Word links come from two places: linked OLE inline shapes and LINK, INCLUDETEXT or
        /// INCLUDEPICTURE fields. Floating Shapes only count toward the "no links" test and are
        /// never scanned for links.
        /// </summary>
        private void RewriteAllWordOLELinks(Word.Document objContainerDocument, string strFileName)
        {
            bool bBothCollections;
            CLinkCollection objCLC = new CLinkCollection();
            CLocalLinkCollection objCLCL = new CLocalLinkCollection();

            // Don't do anything if the document is not weldaVo!
            if (_miscUtil.IsDocumentweldaVoLike(objContainerDocument.FullName, false) == false)
            {
                return;
            }

            // Check for linked documents if there are any OLE objects or fields!
            if (objContainerDocument.InlineShapes.Count == 0 && 
                objContainerDocument.Fields.Count == 0 &&
                objContainerDocument.Shapes.Count == 0)
            {
                if (objCLC.InitializeCollection(objContainerDocument.FullName, "") == true)
                {
                    objCLC.ClearLinks();
                    bBothCollections = objCLCL.InitializeCollection(objContainerDocument.FullName, "");
                    if (bBothCollections == true)
                    {
                        objCLCL.ClearLinks();
                    }
                }
                // After rewriting the links, check if we are done with any of the files.
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }

            // Init the Linked file objects for this container
            bool bLinkCollection = objCLC.InitializeCollection(objContainerDocument.FullName, strFileName);
            bBothCollections = objCLCL.InitializeCollection(objContainerDocument.FullName, strFileName);
            if (!bLinkCollection || !bBothCollections)
            {
                // Always clean up or we'll have memory leaks
                objCLC.DeleteUnwrittenLinkFiles();
                return;
            }

            // First pass - if we don't have a record of the link, create
            // the file and then write the record.
            bool bProfileNotSelected = false;
            foreach (Word.InlineShape shape in objContainerDocument.InlineShapes)
            {
                if (shape.Type == Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                {
                    if (shape.LinkFormat.Type == Word.WdLinkType.wdLinkTypeOLE)
                    {
                        // Unlike Excel and PowerPoint, Word passes the full SourceFullName
                        // straight through, without JustFileOfLink. Records for Word therefore
                        // keep the complete source path.
                        if (_miscUtil.IsLinkInWeldaVo(shape.LinkFormat.SourceFullName) == true)
                        {
                            if (objCLC.FindLinkByFileNameOnly(shape.LinkFormat.SourceFullName) == false)
                            {
                                // Present the LatestVerForm for interactive recording if
                                // the parent document is already saved
                                LatestVerForm latestVerForm = new LatestVerForm();
                                iManInterop.IManDocument sourceDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(shape.LinkFormat.SourceFullName, ref bProfileNotSelected, false);
                                if (sourceDocument == null)
                                {
                                    sourceDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(shape.LinkFormat.SourceFullName);
                                    if (sourceDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.SourceDocument = sourceDocument;
                                iManInterop.IManDocument containerDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerDocument.FullName, ref bProfileNotSelected, false);
                                if (containerDocument == null)
                                {
                                    containerDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(objContainerDocument.FullName);
                                    if (containerDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.ContainerDocument = containerDocument;
                                latestVerForm.AlwaysLatest = true;
                                latestVerForm.ShowDialog();
                                objCLC.AddLlnk(shape.LinkFormat.SourceFullName, latestVerForm.AlwaysLatest);
                            }
                        }
                            // take care of links from the network
                        else
                        {
                            // Only add local links if they don't already exist
                            if (!objCLCL.FindLink(shape.LinkFormat.SourceFullName))
                            {
                                objCLCL.AddLink(shape.LinkFormat.SourceFullName);
                            }
                        }
                    }
                }
            }

            // Word also has to check the fields
            foreach (Word.Field theField in objContainerDocument.Fields)
            {
                if (theField.Type == Word.WdFieldType.wdFieldLink ||
                    theField.Type == Word.WdFieldType.wdFieldIncludeText ||
                    theField.Type == Word.WdFieldType.wdFieldIncludePicture)
                {
                    if (theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypeOLE ||
                        theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypeText ||
                        theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypePicture)
                    {
                        if (_miscUtil.IsLinkInWeldaVo(theField.LinkFormat.SourceFullName) == true)
                        {
                            if (objCLC.FindLinkByFileNameOnly(theField.LinkFormat.SourceFullName) == false)
                            {
                                // Present the LatestVerForm for interactive recording if
                                // the parent document is already saved
                                LatestVerForm latestVerForm = new LatestVerForm();
                                iManInterop.IManDocument sourceDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(theField.LinkFormat.SourceFullName, ref bProfileNotSelected, false);
                                if (sourceDocument == null)
                                {
                                    sourceDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(theField.LinkFormat.SourceFullName);
                                    if (sourceDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.SourceDocument = sourceDocument;
                                iManInterop.IManDocument containerDocument = (iManInterop.IManDocument)MiscUtil.GetPrintingDocumentFromFilename(objContainerDocument.FullName, ref bProfileNotSelected, false);
                                if (containerDocument == null)
                                {
                                    containerDocument = (iManInterop.IManDocument)MiscUtil.GetDocumentFromFilename(objContainerDocument.FullName);
                                    if (containerDocument == null)
                                    {
                                        continue;
                                    }
                                }
                                latestVerForm.ContainerDocument = containerDocument;
                                latestVerForm.AlwaysLatest = true;
                                latestVerForm.ShowDialog();
                                objCLC.AddLlnk(theField.LinkFormat.SourceFullName, latestVerForm.AlwaysLatest);
                            }
                        }
                        // take care of links from the network
                        else
                        {
                            // Only add local links if they don't already exist
                            if (!objCLCL.FindLink(theField.LinkFormat.SourceFullName))
                            {
                                objCLCL.AddLink(theField.LinkFormat.SourceFullName);
                            }
                        }
                    }

                }
            }

            // Make sure the linkfile object for all written files is cleared
            objCLC.ClearLinks();
            objCLCL.ClearLinks();

            // The second pass, we recheck the links (we should now have records if we are getting called from CmdSaveAllLinkedDocs)
            // and update all the html linkage files.
            // For Word, there is never going to be a problem keping this filename OR shortname, because if we don't write it
            // above, it will still autoconnect.
            foreach (Word.InlineShape shape in objContainerDocument.InlineShapes)
            {
                if (shape.Type == Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                {
                    if (shape.LinkFormat.Type == Word.WdLinkType.wdLinkTypeOLE)
                    {
                        if (_miscUtil.IsLinkInWeldaVo(shape.LinkFormat.SourceFullName) == true)
                        {
                            if (objCLC.FindLink(shape.LinkFormat.SourceFullName) == true)
                            {
                                objCLC.WriteLink(shape.LinkFormat.SourceFullName);
                            }
                            else if (objCLC.FindLinkByFileNameOnly(shape.LinkFormat.SourceFullName) == true)
                            {
                                objCLC.ReplaceLink(shape.LinkFormat.SourceFullName);
                                objCLC.WriteLink(shape.LinkFormat.SourceFullName);
                            }
                        }
                        // take care of links from the network
                        else
                        {
                            objCLCL.WriteLink(shape.LinkFormat.SourceFullName);
                        }
                    }
                }
            }
            // The second pass repeats the first pass's filters exactly. A link left out there is
            // never written and its file is removed by the final cleanup.
            foreach (Word.Field theField in objContainerDocument.Fields)
            {
                if (theField.Type == Word.WdFieldType.wdFieldLink ||
                    theField.Type == Word.WdFieldType.wdFieldIncludeText ||
                    theField.Type == Word.WdFieldType.wdFieldIncludePicture)
                {
                    if (theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypeOLE ||
                        theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypeText ||
                        theField.LinkFormat.Type == Word.WdLinkType.wdLinkTypePicture)
                    {
                        if (_miscUtil.IsLinkInWeldaVo(theField.LinkFormat.SourceFullName) == true)
                        {
                            if (objCLC.FindLink(theField.LinkFormat.SourceFullName) == true)
                            {
                                objCLC.WriteLink(theField.LinkFormat.SourceFullName);
                            }
                            else if (objCLC.FindLinkByFileNameOnly(theField.LinkFormat.SourceFullName) == true)
                            {
                                objCLC.ReplaceLink(theField.LinkFormat.SourceFullName);
                                objCLC.WriteLink(theField.LinkFormat.SourceFullName);
                            }
                        }
                        // take care of links from the network
                        else
                        {
                            objCLCL.WriteLink(theField.LinkFormat.SourceFullName);
                        }
                    }

                }
            }

            // After rewriting the links, check if we are done with any of the files.
            objCLC.DeleteUnwrittenLinkFiles();
        }

        /// <summary>
        /// Entry point for the save command. It returns false only when no active file was set; for
        /// any other host, or a null document object, it does nothing and still returns true.
        /// </summary>
        public bool Execute(ref bool Cancel)
        {
            LogHelper.Info("SaveWSDocument Execute 01");
            if (m_wsFile == null)
            {
                return false;
            }

            if (m_applicationObject is Word.Application)
            {
                LogHelper.Info("SaveWSDocument Execute 02");
                Word.Document objContainerDocument = (Word.Document)m_wsFile.Object;
                if (objContainerDocument != null)
                {
                    RewriteAllWordOLELinks(objContainerDocument, m_wsFile.FullName);
                    LogHelper.Info("SaveWSDocument Execute 03");
                }
            }
            else if (m_applicationObject is Excel.Application)
            {
                Excel.Workbook objContainerWorkbook = (Excel.Workbook)m_wsFile.Object;
                if (objContainerWorkbook != null)
                {
                    RewriteAllExcelOLELinks(objContainerWorkbook, m_wsFile.FullName);
                }
            }
            else if (m_applicationObject is PowerPoint.Application)
            {
                PowerPoint.Presentation objContainerPresentation = (PowerPoint.Presentation)m_wsFile.Object;
                if (objContainerPresentation != null)
                {
                    RewriteAllPowerPointOLELinks(objContainerPresentation, m_wsFile.FullName);
                }
            }

            return true;
        }

        private bool IsDocumentWeldaVoLike(string filename)
        {
            return true;
        }

		/// Current Active file
        public IWSFile ActiveFile { set { m_wsFile = value; } }

        public bool NoCmdUI { set { m_bNoCmdUI = value; } }

        /// File operation attempted.
        public EnumAttemptFileOperation AttemptFileOperation
        {
            get { return m_enumAttFileOps; }
            set
            {
                m_enumAttFileOps = value;
            }
        }

        // Screen tip for the menu/toolbar item
        public string Screentip { get { return m_sScreentip; } }

        // Client version of the Description
        public string Supertip { get { return m_sSupertip; } }

    }
}
