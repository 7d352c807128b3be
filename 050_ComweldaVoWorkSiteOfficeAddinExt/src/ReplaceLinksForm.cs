/*
 * Shows a dialog that lists the external link sources of the active Word document, Excel workbook
 * or PowerPoint presentation, and lets the user pick a document to replace each one. The host sets
 * ApplicationObject and WSCache before showing the form. On Shown, the form reads the active
 * container from that application object, gathers its link sources, reduces each to a file-name
 * key and adds one row per key. The Replace button stores the chosen document in the selected
 * row's Tag and fills in its detail columns. OK walks the rows, resolves a local file for each
 * tagged document, records it in a link collection for the container and repoints the matching
 * links in the host application, while column widths are read on Load and written back on
 * FormClosing.
 */
namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using System;
    using System.Collections;

    using Microsoft.Office.Interop.PowerPoint;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Interop.Word;
    using Microsoft.Office.Core;

    using Com.weldaVo.WorkSiteLib;
    using Com.Jaldenex.WorkSite.weldaVo;
    using global::Jaldenex.Worksite.Common;
    using Com.weldaVo.WorkSiteAddinInterfaces;
    using System.Windows.Forms;
    using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;


    /// <summary>
    /// Every row follows one layout. The item text is the reduced file name, sub-items 1 to 5 hold
    /// database, number, version, description and the always-latest flag, and the item Tag is
    /// either an empty string for an untouched link or the replacement document chosen for it.
    /// </summary>
    public class ReplaceLinksForm : LocalizableReplaceLinksForm
    {
        /// <summary>
        /// Cache passed to the check-out test in GetNewLinkSource, so it must be assigned through
        /// the WSCache property before OK is pressed.
        /// </summary>
        private WSCache         m_oWSCache;
        /// <summary>
        /// Host application; its runtime type decides which of the three Office branches runs in
        /// InitialiseList and btnOK_Click.
        /// </summary>
        private Object m_applicationObject;
        /// <summary>
        /// InitialiseList sets at most one of these three container fields, the one matching the
        /// host type; GetContainerFilename and the link-change calls in btnOK_Click read it.
        /// </summary>
        private Microsoft.Office.Interop.Word.Document m_objActiveDocument;
        private Microsoft.Office.Interop.PowerPoint.Presentation m_objActivePresentation;
        private Microsoft.Office.Interop.Excel.Workbook m_objActiveWorkbook;
        private static global::Jaldenex.Worksite.Common.WSApplication _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
        private MiscUtil _miscUtil;
        private LogEvent _logEvent;
        private FileUtil _fileUtil;

        /// <summary>
        /// Only helpers, help and event handlers are set up here; the list is filled later in the
        /// Shown handler, so the host can still assign ApplicationObject between construction and
        /// display.
        /// </summary>
        public ReplaceLinksForm()
        {
            this._miscUtil = new MiscUtil();
            this._fileUtil = new FileUtil();
            this._logEvent = new LogEvent();

            String strIpath = this._miscUtil.GetInstallPath();

            // The install path is joined to the help file name without adding a separator, so the
            // path returned must already end with one.
            this.helpProvider1.HelpNamespace = strIpath + "iMan02K.chm";
            this.helpProvider1.SetHelpKeyword(this, "2010");

            this.btnReplaceLink.Click += new EventHandler(this.btnReplaceLink_Click);
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.FormClosing += new FormClosingEventHandler(this.ReplaceLinksForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ReplaceLinksForm_FormClosed);
            this.Load += new EventHandler(this.ReplaceLinksForm_Load);
            this.Shown += new EventHandler(this.ReplaceLinksForm_Shown);
        }

        /// <summary>
        /// Typed as Object, but the setter casts to WSCache, so assigning any other type throws
        /// InvalidCastException, while null passes through unchanged.
        /// </summary>
        public Object WSCache
        {
            get
            {
                return (m_oWSCache);
            }
            set
            {
                this.m_oWSCache = (WSCache)value;
            }
        }

        /// <summary>
        /// Write-only, and it must be set before the form is shown, because the Shown handler is
        /// the only place the list gets filled; left null, the dialog opens empty.
        /// </summary>
        public Object ApplicationObject
        {
            set
            {
                this.m_applicationObject = value;
            }
        }

        /// <summary>
        /// The document picker opens first, even when no row is selected. A cancelled pick or no
        /// selected row leaves every row untouched, and the out flag from the picker becomes the
        /// row's always-latest column.
        /// </summary>
        private void btnReplaceLink_Click(object sender, EventArgs e)
        {
            bool boolLatestVersion = false;

            IManDocument objReplacementDocument = this._miscUtil.OnlineSelectDocumentToReplaceLink(out boolLatestVersion);

            ListViewItem objSelectedLink = this.GetSelectedItem();
            if (objSelectedLink != null && objReplacementDocument != null)
            {
                // Setting the Tag is what turns this row into one that btnOK_Click will replace,
                // since LinkShouldBeReplaced tests only the Tag.
                objSelectedLink.Tag = objReplacementDocument;
                this.ReplaceLinkInformation(objSelectedLink, objReplacementDocument, boolLatestVersion);
            }
        }

        /// <summary>
        /// Returns just the first selected row, or null when nothing is selected.
        /// </summary>
        private ListViewItem GetSelectedItem()
        {
            ListViewItem oListItem = null;

            ListView.SelectedListViewItemCollection oListItems = this.lstLinks.SelectedItems;
            if (oListItems.Count > 0)
            {
                oListItem = oListItems[0];
            }

            return oListItem;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the same help file and keyword that the constructor registered with the help
            // provider.
            Help.ShowHelp(this, this.helpProvider1.HelpNamespace, HelpNavigator.TopicId, this.helpProvider1.GetHelpKeyword(this));
        }

        /// <summary>
        /// Picks the host by runtime type test. An application of any other type, or one with no
        /// active container, leaves the list empty and all three container fields null.
        /// </summary>
        private void InitialiseList()
        {
            if (m_applicationObject != null)
            {
                Microsoft.Office.Interop.Word.Application wordApp = null;
                Microsoft.Office.Interop.Excel.Application excelApp = null;
                Microsoft.Office.Interop.PowerPoint.Application pptApp = null;

                if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    wordApp = m_applicationObject as Microsoft.Office.Interop.Word.Application;
                    m_objActiveDocument = wordApp.ActiveDocument;
                    if (m_objActiveDocument != null)
                    {
                        this.PopulateWordLinks();
                    }
                }
                else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                {
                    excelApp = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
                    m_objActiveWorkbook = excelApp.ActiveWorkbook;
                    if (m_objActiveWorkbook != null)
                    {
                        this.PopulateExcelLinks();
                    }
                }
                else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    pptApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                    m_objActivePresentation = pptApp.ActivePresentation;
                    if (m_objActivePresentation != null)
                    {
                        this.PopulatePowerPointLinks();
                    }
                }
            }
        }

        /// <summary>
        /// Collects sources from two places: linked OLE inline shapes, and LINK, INCLUDETEXT and
        /// INCLUDEPICTURE fields. Each source path is stored as both key and value, so the
        /// ContainsValue check also keeps Add from throwing on a path already seen.
        /// </summary>
        private void PopulateWordLinks()
        {
            if (m_applicationObject != null)
            {
                Hashtable hsLinksInWord = new Hashtable();
                string strLink;

                foreach (InlineShape shape in m_objActiveDocument.InlineShapes) 
                {
                    if(shape.Type == WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                    {
                        if((WdLinkType)shape.LinkFormat.Type == WdLinkType.wdLinkTypeOLE && !hsLinksInWord.ContainsValue(shape.LinkFormat.SourceFullName))
                        {
                            hsLinksInWord.Add(shape.LinkFormat.SourceFullName, shape.LinkFormat.SourceFullName);
                        }
                    }
                }

                foreach (object obj in m_objActiveDocument.Fields)
                {
                    Microsoft.Office.Interop.Word.Field sField = obj as Microsoft.Office.Interop.Word.Field;
                    if ((sField.Type == WdFieldType.wdFieldLink) || (sField.Type == WdFieldType.wdFieldIncludeText) || (sField.Type == WdFieldType.wdFieldIncludePicture))
                    {
                        // Only OLE, text and picture link kinds pass; a field of the right type
                        // whose link kind is anything else is ignored.
                        if (((WdLinkType)sField.LinkFormat.Type == WdLinkType.wdLinkTypeOLE) || (sField.LinkFormat.Type == WdLinkType.wdLinkTypeText) || (sField.LinkFormat.Type == WdLinkType.wdLinkTypePicture))
                        {
                            if(!hsLinksInWord.ContainsValue(sField.LinkFormat.SourceFullName)) 
                            {
                                hsLinksInWord.Add(sField.LinkFormat.SourceFullName, sField.LinkFormat.SourceFullName);
                            }
                        }
                    }
                }

                strLink = string.Empty;
                // Hashtable key order is unspecified, so rows do not follow the order in which
                // links appear in the document.
                foreach (object obj in hsLinksInWord.Keys)
                {
                    string strFileName = string.Empty;

                    strLink = (string)(hsLinksInWord[obj]);
                    strFileName = this._miscUtil.JustFileOfLink(strLink);

                    // The string indexer of Items looks up by item Name, which InsertLink sets to
                    // the file name. So two different source paths that JustFileOfLink reduces to
                    // the same text yield a single row, and an empty reduction yields none.
                    if (!(string.IsNullOrEmpty(strFileName)) && this.lstLinks.Items[strFileName] == null)
                    {
                        this.InsertLink(strFileName);
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Gathers workbook links and OLE links through LinkSources. A kind that yields no array is
        /// skipped by the null checks, and a path found under both kinds is kept once.
        /// </summary>
        private void PopulateExcelLinks()
        {
            System.Collections.Hashtable hsLinksInExcel = new System.Collections.Hashtable();
            string strLink = string.Empty;
            object oLink = null;
            object oLink2 = null;

            //Excel link types supported by xlExcelLinks
            oLink = m_objActiveWorkbook.LinkSources(XlLink.xlExcelLinks);
            //Excel link types supported by xlOLELinks
            oLink2 = m_objActiveWorkbook.LinkSources(XlLink.xlOLELinks);

            if (oLink != null)
            {
                System.Array arrLink = (System.Array)oLink;
                // The loop assumes the one-based array Excel returns: for three links it reads
                // indices 1, 2 and 3, so starting at 0 would fail on the first read.
                for (int iIndex = 1; iIndex <= arrLink.Length; iIndex++)
                {
                    strLink = arrLink.GetValue(iIndex).ToString();
                    if(!hsLinksInExcel.ContainsValue(strLink))
                    {
                        hsLinksInExcel.Add(strLink, strLink);
                    }
                }
            }

            if (oLink2 != null)
            {
                // Same one-based walk for OLE links; a source already added from the workbook
                // links is skipped by the ContainsValue check.
                Array varLink = (System.Array)oLink2;
                for (int iIndex = 1; iIndex <= varLink.Length; iIndex++)
                {
                    strLink = varLink.GetValue(iIndex).ToString();
                    if (!hsLinksInExcel.ContainsValue(strLink))
                    {
                        hsLinksInExcel.Add(strLink, strLink);
                    }
                }
            }

            // Same reduction to a file-name key as in the Word path, with one row per distinct
            // non-empty file name.
            foreach (object obj in hsLinksInExcel.Keys)
            {
                string strFileName = string.Empty;

                strLink = (string)(hsLinksInExcel[obj]);
                strFileName = this._miscUtil.JustFileOfLink(strLink);

                if (!(string.IsNullOrEmpty(strFileName)) && this.lstLinks.Items[strFileName] == null)
                {
                    this.InsertLink(strFileName);
                }
            }
        }

        #region The rows in the list of links will have a Tag. A tag that is not a document denotes that the user chose not to replace the link with a new doc. If a document tag
        //is assigned it holds relevant data for the link.

        private void InsertLink(string strFileName)
        {
            // Adds a row keyed and labelled by the file name with no image (-1). It then appends
            // five empty sub-items so that indices 1 to 5 exist before ReplaceLinkInformation
            // writes to them; each sub-item's Tag mirrors its position.
            ListViewItem oListItemForLink = null;

            oListItemForLink = this.lstLinks.Items.Add(strFileName, strFileName, -1);

            if (oListItemForLink == null)
            {
                return;
            }
            
            ListViewItem.ListViewSubItem oListItemForLinkDatabase = new ListViewItem.ListViewSubItem();
            oListItemForLinkDatabase.Tag = 1;
            oListItemForLinkDatabase.Text = "";
            oListItemForLink.SubItems.Add(oListItemForLinkDatabase);

            ListViewItem.ListViewSubItem oListItemForLinkDoc = new ListViewItem.ListViewSubItem();
            oListItemForLinkDoc.Tag = 2;
            oListItemForLinkDoc.Text = "";
            oListItemForLink.SubItems.Add(oListItemForLinkDoc);

            ListViewItem.ListViewSubItem oListItemForLinkVer = new ListViewItem.ListViewSubItem();
            oListItemForLinkVer.Tag = 3;
            oListItemForLinkVer.Text = "";
            oListItemForLink.SubItems.Add(oListItemForLinkVer);

            ListViewItem.ListViewSubItem oListItemForLinkDesc = new ListViewItem.ListViewSubItem();
            oListItemForLinkDesc.Tag = 4;
            oListItemForLinkDesc.Text = "";
            oListItemForLink.SubItems.Add(oListItemForLinkDesc);

            ListViewItem.ListViewSubItem oListItemForLinkLatest = new ListViewItem.ListViewSubItem();
            oListItemForLinkLatest.Tag = 5;
            oListItemForLinkLatest.Text = "";
            oListItemForLink.SubItems.Add(oListItemForLinkLatest);

            // An empty-string Tag marks an unreplaced link. Casting it to IManDocument in
            // LinkShouldBeReplaced throws, and that method turns the exception into false.
            oListItemForLink.Tag = "";
        }

        /// <summary>
        /// Scans every shape on every slide and keeps only linked OLE objects, de-duplicated by
        /// their full source path.
        /// </summary>
        private void PopulatePowerPointLinks()
        {
            System.Collections.Hashtable hsLinksInPowerPoint = new System.Collections.Hashtable();
            string strLink = string.Empty;

            foreach (object objSlide in m_objActivePresentation.Slides)
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in ((Microsoft.Office.Interop.PowerPoint.Slide)objSlide).Shapes)
                {
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                    {
                        if (!hsLinksInPowerPoint.ContainsValue(shape.LinkFormat.SourceFullName))
                        {
                            hsLinksInPowerPoint.Add(shape.LinkFormat.SourceFullName, shape.LinkFormat.SourceFullName);
                        }
                    }
                }

                // Because this loop runs inside the slide loop, rows are added after each slide;
                // the file-name lookup stops a source already listed from an earlier slide from
                // being inserted again.
                foreach (object obj in hsLinksInPowerPoint.Keys)
                {
                    string strFileName = string.Empty;

                    strLink = (string)(hsLinksInPowerPoint[obj]);
                    strFileName = this._miscUtil.JustFileOfLink(strLink);

                    if (!(string.IsNullOrEmpty(strFileName)) && this.lstLinks.Items[strFileName] == null)
                    {
                        this.InsertLink(strFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the rows in list order and acts only on rows whose Tag holds a document. For each,
        /// it resolves a local file, records it in the link collection and repoints the host's
        /// links by the row's file-name text.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            ListViewItem objListItemForLink = null;
            bool boolInitiated = false;
            CLinkCollection objLinkCollection = new CLinkCollection();

            for (int iIndex = 0; iIndex < this.lstLinks.Items.Count; iIndex++)
            {
                objListItemForLink = this.lstLinks.Items[iIndex];
                if (this.LinkShouldBeReplaced(objListItemForLink))
                {
                    if(!boolInitiated)
                    {
                        // The collection is set up lazily, for the container's full name, on the
                        // first row that needs replacing. A false return leaves the flag clear, so
                        // the next replaced row calls InitializeCollection again; with no tagged
                        // rows it is never called.
                        boolInitiated = objLinkCollection.InitializeCollection(this.GetContainerFilename(), "");
                    }

                    IManDocument objReplacementDocument = (IManDocument)objListItemForLink.Tag;
                    if (objReplacementDocument != null)
                    {
                        string strNewLinkSourceFile = string.Empty;

                        // get the path to the file to replace the existing link.
                        // uses the checkout path if checked out by me, otherwise exports the document
                        strNewLinkSourceFile = this.GetNewLinkSource(objReplacementDocument, this.AlwaysLatest(objListItemForLink));

                        // The always-latest flag comes from the row's text column, so it reflects
                        // what ReplaceLinkInformation wrote from the picker's choice.
                        objLinkCollection.AddLlnk(strNewLinkSourceFile, this.AlwaysLatest(objListItemForLink));
                        objLinkCollection.WriteLinkPreserveCommittment(strNewLinkSourceFile);

                        if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                        {
                            // The old link is identified by the row text, which is the reduced
                            // file name rather than the full source path collected earlier.
                            this._miscUtil.ChangeWordLinkSource(objListItemForLink.Text, strNewLinkSourceFile, m_objActiveDocument);
                        }
                        else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                        {
                            this._miscUtil.ChangeExcelLinkSource(objListItemForLink.Text, strNewLinkSourceFile, m_objActiveWorkbook, true);
                        }
                        else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                        {
                            this._miscUtil.ChangePowerPointLinkSource(objListItemForLink.Text, strNewLinkSourceFile, m_objActivePresentation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any text other than the localized no-string, including an empty cell, yields true.
        /// CompareTo on strings is culture-sensitive, so the match follows current culture rules.
        /// </summary>
        private bool AlwaysLatest(ListViewItem objListItemForLink)
        {
            if (objListItemForLink.SubItems[5].Text.CompareTo(LocalizableResources.IDS_NO) == 0)
            {
                return (false);
            }
            else
            {
                return (true);
            }
        }

        /// <summary>
        /// Indices 1 to 5 exist only because InsertLink appended five sub-items. Their order must
        /// match the columns created in the Load handler, or values would appear under the wrong
        /// headings.
        /// </summary>
        private void ReplaceLinkInformation(ListViewItem objSelectedLink, IManDocument objReplaceWithThisDocument, bool boolAlwayLatest)
        {
            objSelectedLink.SubItems[1].Text = objReplaceWithThisDocument.Database.Name;
            objSelectedLink.SubItems[2].Text = Convert.ToString(objReplaceWithThisDocument.Number);
            objSelectedLink.SubItems[3].Text = Convert.ToString(objReplaceWithThisDocument.Version);
            objSelectedLink.SubItems[4].Text = objReplaceWithThisDocument.Description;
            objSelectedLink.SubItems[5].Text = this._miscUtil.ToYesNo(boolAlwayLatest);
        }

        /// <summary>
        /// A row qualifies only when its Tag casts to a non-null IManDocument. The empty-string Tag
        /// from InsertLink makes the cast throw, and the empty catch reports that as false.
        /// </summary>
        private bool LinkShouldBeReplaced(ListViewItem objListItemForLink)
        {
            bool boolShouldBeReplaced = false;

            try
            {
                IManDocument objReplacementDocument = (IManDocument)objListItemForLink.Tag;
                if (objReplacementDocument != null)
                {
                    boolShouldBeReplaced = true;
                }
            }
            catch
            {
            }

            return (boolShouldBeReplaced);
        }

        /// <summary>
        /// Checks Word, then Excel, then PowerPoint, and InitialiseList sets only one of them. An
        /// empty string is returned when none is set.
        /// </summary>
        private string GetContainerFilename()
        {
            string strContainerFilename = string.Empty;
            if (m_objActiveDocument != null)
            {
                strContainerFilename = m_objActiveDocument.FullName;
            }
            else if (m_objActiveWorkbook != null)
            {
                strContainerFilename = m_objActiveWorkbook.FullName;
            }
            else if (m_objActivePresentation != null)
            {
                strContainerFilename = m_objActivePresentation.FullName;
            }
            return strContainerFilename;
        }

        /// <summary>
        /// If the current user has the document checked out, its check-out path is used directly.
        /// Otherwise the document is exported read-only, honouring the latest-version flag, and the
        /// exported path is returned; a null document gives an empty string.
        /// </summary>
        private string GetNewLinkSource(IManDocument objReplacementDocument, bool boolLatestVersion)
        {
            string strNewFilenameForLink = string.Empty;

            if (objReplacementDocument != null)
            {
                bool boolCheckOutLocal = false;

                if (this._miscUtil.IsCheckedOutByMe(m_oWSCache, objReplacementDocument, ref boolCheckOutLocal))
                {
                    strNewFilenameForLink = objReplacementDocument.CheckoutPath;
                }
                else
                {
                    bool boolReadOnly = true;

                    strNewFilenameForLink = this._miscUtil.ExportLink(objReplacementDocument, boolLatestVersion, boolReadOnly);
                }
            }
            return (strNewFilenameForLink);
        }

        #endregion

        private void btnCancel_Click(object sender, EventArgs e)
        {
            
        }

        private void ReplaceLinksForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void ReplaceLinksForm_Load(object sender, EventArgs e)
        {
            // Six columns are created in the same order as the row layout from InsertLink, each
            // with a width read by column index; FormClosing writes the same indices back under
            // the same key.
            this.lstLinks.Columns.Add(LocalizableResources.FILENAME, this._miscUtil.GetColumnWidth(0, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            this.lstLinks.Columns.Add(LocalizableResources.DATABASE, this._miscUtil.GetColumnWidth(1, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            this.lstLinks.Columns.Add(LocalizableResources.DOC, this._miscUtil.GetColumnWidth(2, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            this.lstLinks.Columns.Add(LocalizableResources.VER, this._miscUtil.GetColumnWidth(3, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            this.lstLinks.Columns.Add(LocalizableResources.DESCRIPTION, this._miscUtil.GetColumnWidth(4, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            this.lstLinks.Columns.Add(LocalizableResources.ALWAYS, this._miscUtil.GetColumnWidth(5, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks"));
            // Make the icon

            base.Icon = LocalizableResources.IDI_M_REPLACELINK;
        }

        /// <summary>
        /// Saves all six column widths by index under the same settings key the Load handler reads,
        /// so the widths can be restored when the dialog is next loaded.
        /// </summary>
        private void ReplaceLinksForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save the column widths
            this._miscUtil.SetColumnWidth(0, this.lstLinks.Columns[0].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
            this._miscUtil.SetColumnWidth(1, this.lstLinks.Columns[1].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
            this._miscUtil.SetColumnWidth(2, this.lstLinks.Columns[2].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
            this._miscUtil.SetColumnWidth(4, this.lstLinks.Columns[4].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
            this._miscUtil.SetColumnWidth(3, this.lstLinks.Columns[3].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
            this._miscUtil.SetColumnWidth(5, this.lstLinks.Columns[5].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmReplaceWeldaVoLinks");
        }
        /// <summary>
        /// Filling the list here, after Load has created the columns, keeps each row's sub-items
        /// lined up with existing columns. Selecting row 0 lets Replace act at once; with no links
        /// nothing is selected, and Replace changes nothing after the picker closes.
        /// </summary>
        private void ReplaceLinksForm_Shown(object sender, EventArgs e)
        {
            if (m_applicationObject != null)
            {
                this.InitialiseList();
            }

            if (this.lstLinks.Items.Count > 0)
            {
                this.lstLinks.Items[0].Selected = true;
            }
        }
    }
}
