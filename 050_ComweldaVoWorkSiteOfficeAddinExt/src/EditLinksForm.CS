using System;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Com.weldaVo.WorkSiteLib;
using Com.Jaldenex.Worksite.iManExt;


namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class EditLinksForm : LocalizableEditLinksForm
    {
        object m_applicationObject;
        CLinkCollection m_objLinkCollection;
        string m_strFileNameToOpen;
        Microsoft.Office.Interop.Word.Document m_objActiveDocument;
        Microsoft.Office.Interop.PowerPoint.Presentation m_objActivePresentation;
        Microsoft.Office.Interop.Excel.Workbook m_objActiveWorkbook;
        private const Int32 SMALLICONINDEX_CHECKEDOUT = 0;
        private const Int32 SMALLICONINDEX_NOTCHECKEDOUT = 1;
        private const Int32 SMALLICONINDEX_NOPERMISSION = 2;
        private static global::Jaldenex.Worksite.Common.WSApplication _wsApp = global::Jaldenex.Worksite.Common.WSApplication.GetWSApplication();
        private int m_hParentWnd;
        private WorkSiteAddinInterfaces.WSCache m_oWSCache;

        private MiscUtil _miscUtil;
        private FileUtil _fileUtil;
        private LogEvent _logEvent;

        public EditLinksForm()
        {
            _miscUtil = new MiscUtil();
            _fileUtil = new FileUtil();
            _logEvent = new LogEvent();

            m_hParentWnd = 0;

            string strInstallPath = _miscUtil.GetInstallPath();
            helpProvider1.HelpNamespace = (strInstallPath + "iMan02K.chm");
            helpProvider1.SetHelpKeyword(this, "2005");

            lstLinks.SelectedIndexChanged += new EventHandler(lstLinks_SelectedIndexChanged);

            btnOpenSource.Click += new EventHandler(btnOpenSource_Click);
            btnCheckOut.Click += new EventHandler(btnCheckOut_Click);
            btnDownLoad.Click +=new EventHandler(btnDownLoad_Click);
            btnVersions.Click +=new EventHandler(btnVersions_Click);
            btnHelp.Click +=new EventHandler(btnHelp_Click);
            btnClose.Click +=new EventHandler(btnClose_Click);

            this.FormClosing +=new FormClosingEventHandler(EditLinksForm_FormClosing);
            this.Load += new EventHandler(EditLinksForm_Load);
            this.Shown += new EventHandler(EditLinksForm_Shown);       
        
        }

        void lstLinks_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableButtons();
        }


        public object WSCache
        {
            get { return m_oWSCache; }
            set { m_oWSCache = (WorkSiteAddinInterfaces.WSCache)value; }
        }
        
        /// <summary>
        /// Write-Only property.  Use this to set the form's Parent window so it shows up relative to it.
        /// </summary>
        public int ParentWindowHandle
        {
            set { m_hParentWnd = value; }
        }

        /// <summary>
        /// Write-only property.
        /// </summary>
        public object ApplicationObject
        {
            set { m_applicationObject = value; }
        }

        public string FileToOpen
        {
            get { return m_strFileNameToOpen; }
        }
 	
        ////////////////////////////////////////////////////
        // Form Events
        ////////////////////////////////////////////////////
        private void btnCheckOut_Click(object sender, EventArgs e)
        {
            ListViewItem lvItem = GetSelectedItem();
            try
            {
                string strOldFilenameOfLink = string.Empty;
                string strNewFilenameOfCheckedoutLink = string.Empty;

                if (lvItem != null)
                {
                    strOldFilenameOfLink = lvItem.Text;
                    strNewFilenameOfCheckedoutLink = CheckOutLink(strOldFilenameOfLink);

                    if (!string.IsNullOrEmpty(strNewFilenameOfCheckedoutLink))
                    {
                        bool boolLinkChanged = false;
                        //In case there is a memory or a disk failure, 
                        //SetAttr/linkFormat.SourceFullName might make the link broken without the link changed to the new one. 
                        //SetAttr needs cleanup "old" attribute which might cause inconsistence between attribute and link.
                        //Thus file deletion is put after SetAttr.
                        if (!strOldFilenameOfLink.Equals(strNewFilenameOfCheckedoutLink,StringComparison.OrdinalIgnoreCase))
                        {
                            if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                            {
                                boolLinkChanged = _miscUtil.ChangeWordLinkSource(strOldFilenameOfLink, strNewFilenameOfCheckedoutLink, m_objActiveDocument);
                            }
                            else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                            {
                                boolLinkChanged = _miscUtil.ChangeExcelLinkSource(strOldFilenameOfLink, strNewFilenameOfCheckedoutLink, m_objActiveWorkbook, true);
                            }
                            else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                            {
							    boolLinkChanged = _miscUtil.ChangePowerPointLinkSource(strOldFilenameOfLink, strNewFilenameOfCheckedoutLink, m_objActivePresentation);

							}
                        }

                        //Update the linkinfo on LinkMgr dialog              
                        lvItem.Text = strNewFilenameOfCheckedoutLink;
                        lvItem.ImageIndex = SMALLICONINDEX_CHECKEDOUT;
                        lvItem.Tag = true;
                        EnableDisableButtons();

                        if (boolLinkChanged)
                        {
                            _miscUtil.DeleteWorkSiteFile(strOldFilenameOfLink ,true, true);
                        }
                    }
                }
            }
            catch (COMException com)
            {
                LogHelper.PublishException(ExceptionType.Error, com, string.Empty);                                                        
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {                              
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_CHECKOUTLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, com.GetType().ToString() + Environment.NewLine + com.Message, ExceptionHelper.GetCompleteStackTrace(com));
                }
            }
            catch(Exception excg )
            {
                LogHelper.PublishException(ExceptionType.Error, excg, string.Empty);  
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {                              
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_CHECKOUTLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, excg.GetType().ToString() + Environment.NewLine + excg.Message, ExceptionHelper.GetCompleteStackTrace(excg));                
                }
            }
        }

        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            ListViewItem lvItem = GetSelectedItem();
            try
            {
                if (lvItem == null)
                {
                    return;
                }

                bool boolAlwaysLatestVersionOfLink = false;
                IManDocument objLinkToDownload = null;                
                string strIDOfLink = string.Empty;
                string strOldFilenameOfLink = string.Empty;


                strOldFilenameOfLink = lvItem.Text;
                m_objLinkCollection.GetLinkInfo(strOldFilenameOfLink, out strIDOfLink, out boolAlwaysLatestVersionOfLink);
                objLinkToDownload = (IManDocument)_miscUtil.GetObjectByID(m_oWSCache, strIDOfLink);
                bool boolLinkHasBeenCommitted = false;
                if (_miscUtil.IsCheckedOutByMe(m_oWSCache, objLinkToDownload, ref boolLinkHasBeenCommitted))
                {
                    //Inform user you must check-in the document before trying to downloaded it.
    	            MessageBox.Show(Properties.LocalizableResources.IDS_DOWNLOADCHECKEDOUTBYYOU, Properties.LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    DownloadLink(objLinkToDownload, strOldFilenameOfLink, boolAlwaysLatestVersionOfLink);
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (COMException com)
            {
                LogHelper.PublishException(ExceptionType.Error, com, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {                    
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOWNLOADLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, com.GetType().ToString() + Environment.NewLine + com.Message, ExceptionHelper.GetCompleteStackTrace(com));
                }
            }
            catch (Exception excg)
            {
                LogHelper.PublishException(ExceptionType.Error, excg, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_DOWNLOADLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, excg.GetType().ToString() + Environment.NewLine + excg.Message, ExceptionHelper.GetCompleteStackTrace(excg));
                }
            }
        }

        private string DownloadLink(IManDocument objLinkToDownload, string strOldFilenameOfLink, bool boolAlwaysLatestVersionOfLink)
        {
            bool boolWriteToDisk = true;
            string strNewFilenameOfDownloadedLink = _miscUtil.ExportLink(objLinkToDownload, boolAlwaysLatestVersionOfLink, boolWriteToDisk);
            
            bool boolLinkChanged = false;

            if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
            {
                boolLinkChanged = _miscUtil.ChangeWordLinkSource(strOldFilenameOfLink, strNewFilenameOfDownloadedLink, m_objActiveDocument);
            }
            else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
            {
                boolLinkChanged = _miscUtil.ChangeExcelLinkSource(strOldFilenameOfLink, strNewFilenameOfDownloadedLink, m_objActiveWorkbook, false);
            }
            else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
            {
                boolLinkChanged = _miscUtil.ChangePowerPointLinkSource(strOldFilenameOfLink, strNewFilenameOfDownloadedLink, m_objActivePresentation);
            }

            if (boolLinkChanged)
            {
                _miscUtil.DeleteWorkSiteFile(strOldFilenameOfLink,true,true);
            }

            return strNewFilenameOfDownloadedLink;
        }
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, helpProvider1.HelpNamespace, HelpNavigator.TopicId, helpProvider1.GetHelpKeyword(this));
        }
        private void btnOpenSource_Click(object sender, EventArgs e)
        {
            ListViewItem lvItem = GetSelectedItem();
            try
            {
                if (lvItem != null)
                {
                    if (System.IO.File.Exists(lvItem.Text))
                    {
                        m_strFileNameToOpen = lvItem.Text;
                    }
                    else
                    {
                        string strOldFilenameOfLink = string.Empty;
                        string strIDOfLink = string.Empty;
                        bool boolAlwaysLatestVersionOfLink = false;

                        Cursor.Current = Cursors.WaitCursor;

                        strOldFilenameOfLink = lvItem.Text;
                        m_objLinkCollection.GetLinkInfo(strOldFilenameOfLink, out strIDOfLink, out boolAlwaysLatestVersionOfLink);
                        IManDocument objLinkToDownload = (IManDocument)_miscUtil.GetObjectByID(m_oWSCache, strIDOfLink);
                        m_strFileNameToOpen = DownloadLink(objLinkToDownload, strOldFilenameOfLink, boolAlwaysLatestVersionOfLink);

                        Cursor.Current = Cursors.Default;
                    }
                    if (!string.IsNullOrEmpty(m_strFileNameToOpen))
                    {
                        MiscUtil.BeginWaitCursor();

                        bool boolOpened = false;

                        StringBuilder bufFile = new StringBuilder(1024);

                        if ((int)NativeMethods.FindExecutable(m_strFileNameToOpen, String.Empty, bufFile) > 32)
                        {
                            if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                            {

                                Microsoft.Office.Interop.Excel.Application objExcelApp = (Microsoft.Office.Interop.Excel.Application)m_applicationObject;

                                if ( String.Compare((objExcelApp.Path + objExcelApp.PathSeparator + "EXCEL.EXE").ToUpper(CultureInfo.InvariantCulture),
                                    bufFile.ToString().ToUpper(CultureInfo.InvariantCulture)) == 0)
                                {
                                    _miscUtil.CloseLinks(m_applicationObject,m_objActiveWorkbook);
                                    objExcelApp.Workbooks.Open(m_strFileNameToOpen, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                                    boolOpened = true;
                                }

                            }
                            else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                            {

                                Microsoft.Office.Interop.PowerPoint.Application objPowerPointApp = (Microsoft.Office.Interop.PowerPoint.Application)m_applicationObject;
                                if (string.Compare((objPowerPointApp.Path + @"\" + "POWERPNT.EXE").ToUpper(CultureInfo.InvariantCulture),
                                   bufFile.ToString().ToUpper(CultureInfo.InvariantCulture)) == 0)
                                {
                                    objPowerPointApp.Presentations.Open(m_strFileNameToOpen, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
                                    boolOpened = true;
                                }
                            }
                        }
                        if (!boolOpened)
                        {
                            NativeMethods.ShellExecute(new IntPtr(m_hParentWnd), "open", m_strFileNameToOpen, null, null, NativeMethods.ShowCommands.SW_SHOWNORMAL);
                        }

                        MiscUtil.EndWaitCursor();
                    }
                    this.Close();
                }
            }
            catch (COMException com)
            {
                LogHelper.PublishException(ExceptionType.Error, com, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_OPENLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, com.GetType().ToString() + Environment.NewLine + com.Message, ExceptionHelper.GetCompleteStackTrace(com));
                }
                MiscUtil.EndWaitCursor();
            }
            catch (Exception excg)
            {
                LogHelper.PublishException(ExceptionType.Error, excg, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_OPENLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, excg.GetType().ToString() + Environment.NewLine + excg.Message, ExceptionHelper.GetCompleteStackTrace(excg));
                }
                MiscUtil.EndWaitCursor();
            }
        }
        private void btnVersions_Click(object sender, EventArgs e)
        {
            ListViewItem lvItem = GetSelectedItem();
            try
            {
                if (lvItem != null)
                {
                    bool boolAlwaysLatestVersionOfLink = false;
                    string strIDOfLink = string.Empty;
                    bool boolIsNRO = false;
                    IManDocument objSourceDocument = null;

                    m_objLinkCollection.GetLinkInfo(lvItem.Text, out strIDOfLink, out boolAlwaysLatestVersionOfLink);

                    if (!string.IsNullOrEmpty(strIDOfLink))
                    {
                        objSourceDocument = (IManDocument)_miscUtil.GetObjectByID(m_oWSCache, strIDOfLink);
                        // Invoke it when user invokes version Dlg.
                        LatestVerForm frmLatestVer = new LatestVerForm();
                        frmLatestVer.SourceDocument = objSourceDocument;
                        if (m_objActiveWorkbook != null)
                        {
                              frmLatestVer.ContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(m_objActiveWorkbook.FullName, ref boolIsNRO , false) as IManDocument;
                        }
                        else if (m_objActiveDocument != null)
                        {
                            frmLatestVer.ContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(m_objActiveDocument.FullName, ref boolIsNRO, false) as IManDocument;
                        }
                        else if (m_objActivePresentation != null)
                        {
                            frmLatestVer.ContainerDocument = MiscUtil.GetPrintingDocumentFromFilename(m_objActivePresentation.FullName, ref boolIsNRO, false) as IManDocument;
                        }

                        frmLatestVer.AlwaysLatest = boolAlwaysLatestVersionOfLink;
                        frmLatestVer.ShowDialog();

                        if (frmLatestVer.AlwaysLatest)
                        {
                            m_objLinkCollection.ChangeLatestVersionAlways(lvItem.Text, true);
                            lvItem.SubItems[5].Text = _miscUtil.ToYesNo(true);
                        }
                        else
                        {
                            m_objLinkCollection.ChangeLatestVersionAlways(lvItem.Text, false);
                            lvItem.SubItems[5].Text = _miscUtil.ToYesNo(false);
                        }
                    }
                }
            }
            catch (COMException com)
            {
                LogHelper.PublishException(ExceptionType.Error, com, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_VERSIONLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, com.GetType().ToString() + Environment.NewLine + com.Message, ExceptionHelper.GetCompleteStackTrace(com));
                }
            }
            catch (Exception excg)
            {
                LogHelper.PublishException(ExceptionType.Error, excg, string.Empty);
                
                using (EnableThemingInScope useVisualStyles = new EnableThemingInScope(true))
                {
                    DialogResult dlgResult = WSMessageBox.Show(Properties.LocalizableResources.ERROR_VERSIONLINK.Replace("%1", lvItem == null ? string.Empty : lvItem.Text) + Environment.NewLine, excg.GetType().ToString() + Environment.NewLine + excg.Message, ExceptionHelper.GetCompleteStackTrace(excg));
                }
            }
        }

        private ListViewItem GetSelectedItem()
        {
            ListViewItem result = null;
            ListView.SelectedListViewItemCollection SelectedListViewItemCollection = lstLinks.SelectedItems;
            if (SelectedListViewItemCollection.Count > 0)
            {
                result = SelectedListViewItemCollection[0];
            }
            return result;
        }
        private void EditLinksForm_Load(object sender, EventArgs e)
        {
            lstLinks.Columns.Add(Properties.LocalizableResources.FILENAME, _miscUtil.GetColumnWidth(0, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));
            lstLinks.Columns.Add(Properties.LocalizableResources.DATABASE, _miscUtil.GetColumnWidth(1, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));
            lstLinks.Columns.Add(Properties.LocalizableResources.DOC, _miscUtil.GetColumnWidth(2, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));
            lstLinks.Columns.Add(Properties.LocalizableResources.VER, _miscUtil.GetColumnWidth(3, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));
            lstLinks.Columns.Add(Properties.LocalizableResources.DESCRIPTION, _miscUtil.GetColumnWidth(4, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));
            lstLinks.Columns.Add(Properties.LocalizableResources.ALWAYS, _miscUtil.GetColumnWidth(5, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks"));

            Icon = Properties.LocalizableResources.IDI_M_EDITLINK ;
        }
        private void EditLinksForm_Shown(object sender, EventArgs e)
        {
            Com.Jaldenex.WorkSite.LinkProfileManagerClass LinkProfileManager = new Com.Jaldenex.WorkSite.LinkProfileManagerClass();

            if (m_applicationObject != null)
            {
                InitialiseList();
            }

            if (lstLinks.Items.Count > 0)
            {
                lstLinks.Items[0].Selected = true;
            }
        }

        public static Bitmap GetBitmapFromResource(object Image)
        {
            Bitmap result = null;
            Icon objIcon = Image as Icon;
            if (objIcon != null)
            {
                result = new Icon(objIcon, SystemInformation.SmallIconSize).ToBitmap();
            }
            else if (Image != null)
            {
                Bitmap objBitmap = (Bitmap)Image;
                objBitmap.MakeTransparent();
                result = objBitmap;
            }
            return result;
        }

        private void InitialiseList()
        {

            iDocImages.ImageSize = SystemInformation.SmallIconSize;

            //Note that our icons do not have transparent background but we intend to draw them 
            //as transparent onto the list view control.To Achieve this we need to call MakeTransparent
            //method.This has to be done because C# bitmaps drawn using ImageList draws icons
            //with background "white",irrespective of what we had in the actual ico file
            Bitmap bitmapCheckout = GetBitmapFromResource(Properties.LocalizableResources.IDI_M_CHECKOUT);
            this.iDocImages.Images.Add(bitmapCheckout);
            bitmapCheckout.Dispose();

            Bitmap bitmapDocument = GetBitmapFromResource(Properties.LocalizableResources.IDI_M_DOCUMENT);
            this.iDocImages.Images.Add(bitmapDocument);
            bitmapDocument.Dispose();

            Bitmap bitmapNoAccess = GetBitmapFromResource(Properties.LocalizableResources.IDI_M_NOACCESS);
            this.iDocImages.Images.Add(bitmapNoAccess);
            bitmapNoAccess.Dispose();

            if (m_applicationObject != null)
            {
                this.m_strFileNameToOpen = string.Empty;
                Microsoft.Office.Interop.Word._Application objWordApp = null;
                Microsoft.Office.Interop.Excel._Application objExcelApp = null;
                Microsoft.Office.Interop.PowerPoint._Application objPowerPointApp = null;

                m_objLinkCollection = new CLinkCollection();

                if (m_applicationObject is Microsoft.Office.Interop.Word.Application)
                {
                    objWordApp = m_applicationObject as Microsoft.Office.Interop.Word.Application;
                    this.m_objActiveDocument = objWordApp.ActiveDocument;
                    if (this.m_objActiveDocument != null)
                    {
                        m_objLinkCollection.InitializeCollection(this.m_objActiveDocument.FullName, "");
                        this.PopulateWordLinks();
                    }
                }
                else if (m_applicationObject is Microsoft.Office.Interop.Excel.Application)
                {
                    objExcelApp = m_applicationObject as Microsoft.Office.Interop.Excel.Application;
                    this.m_objActiveWorkbook = objExcelApp.ActiveWorkbook;
                    if (m_objActiveWorkbook != null)
                    {
                        m_objLinkCollection.InitializeCollection(this.m_objActiveWorkbook.FullName, "");
                        this.PopulateExcelLinks();
                    }
                }
                else if (m_applicationObject is Microsoft.Office.Interop.PowerPoint.Application)
                {
                    objPowerPointApp = m_applicationObject as Microsoft.Office.Interop.PowerPoint.Application;
                    
                    this.m_objActivePresentation = objPowerPointApp.ActivePresentation;
                    if (this.m_objActivePresentation != null)
                    {
                        m_objLinkCollection.InitializeCollection(m_objActivePresentation.FullName, "");
                        this.PopulatePowerPointLinks();
                    }
                }
            }
        }

        private void PopulatePowerPointLinks()
        {
            //Hashtable to which stores all the links in presentation
            Hashtable arrPresentationLinks = new Hashtable();
            string strLink = string.Empty;

            //go to the slide collection of presentation
            //and get all the linked shapes.
            foreach (Microsoft.Office.Interop.PowerPoint.Slide currentSlide in this.m_objActivePresentation.Slides)
            {
                Microsoft.Office.Interop.PowerPoint.Shape currentShape;

                //Iterate the shape collection of current slide and get all the linked
                //shapes

                foreach (Microsoft.Office.Interop.PowerPoint.Shape currentShape_loopVariable in currentSlide.Shapes)
                {
                    currentShape = currentShape_loopVariable;
                    if (currentShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject)
                    {
                        if (!arrPresentationLinks.ContainsValue(currentShape.LinkFormat.SourceFullName))
                        {
                            arrPresentationLinks.Add(currentShape.LinkFormat.SourceFullName, currentShape.LinkFormat.SourceFullName);
                        }
                    }
                }
            }
            foreach (string currentKey in arrPresentationLinks.Keys)
            {

                bool boolAlwaysLatestVersionOfLink = false;
                string strID = string.Empty;
                string strFileName = string.Empty;
                strLink = (string)arrPresentationLinks[currentKey];
                //Link name sometimes gets passed with the fully qualified path and sometimes not4
                //we want only the filename to be there.this function will strip off the path from it
                //and return just the name
                strFileName = _miscUtil.JustFileOfLink(strLink);
                strID = string.Empty;

                m_objLinkCollection.GetLinkInfo(strFileName, out strID, out boolAlwaysLatestVersionOfLink);

                if (!string.IsNullOrEmpty(strID) && lstLinks.Items[strFileName.ToUpper()] == null)
                {
                    InsertLink(strFileName, strID, boolAlwaysLatestVersionOfLink);
                }
            }
        }
        
        private void InsertLink(string strFileName, string strDocumentID, bool boolAlwaysLatestVersion)
        {
            IManDocument objDocumentForThisLink = (IManDocument)_miscUtil.GetObjectByID(m_oWSCache, strDocumentID);
            ListViewItem lvItemInserted = null;

            if (objDocumentForThisLink != null)
            {
                // ' Update the icon to reflect the status of the document.
                if (objDocumentForThisLink.CheckedOut)
                {
                    lvItemInserted = lstLinks.Items.Add(strFileName.ToUpper(), strFileName, SMALLICONINDEX_CHECKEDOUT);
                    lvItemInserted.Tag = true;
                }
                else
                {
                    lvItemInserted = lstLinks.Items.Add(strFileName.ToUpper(), strFileName, SMALLICONINDEX_NOTCHECKEDOUT);
                    lvItemInserted.Tag = false;
                }

                // ' Now add the information about the file

                #region SubItem1
                ListViewItem.ListViewSubItem SubItem1 = new ListViewItem.ListViewSubItem();
                SubItem1.Tag = 1;
                SubItem1.Text = objDocumentForThisLink.Database.Name;
                lvItemInserted.SubItems.Add(SubItem1);
                #endregion
                #region SubItem2
                ListViewItem.ListViewSubItem SubItem2 = new ListViewItem.ListViewSubItem();
                SubItem2.Tag = 2;
                SubItem2.Text = objDocumentForThisLink.Number.ToString();;
                lvItemInserted.SubItems.Add(SubItem2);
                #endregion

                #region SubItem3
                ListViewItem.ListViewSubItem SubItem3 = new ListViewItem.ListViewSubItem();
                SubItem3.Tag = 3;
                SubItem3.Text = objDocumentForThisLink.Version.ToString();
                lvItemInserted.SubItems.Add(SubItem3);
                #endregion
                #region SubItem4
                ListViewItem.ListViewSubItem SubItem4 = new ListViewItem.ListViewSubItem();
                SubItem4.Tag = 4;
                SubItem4.Text = objDocumentForThisLink.Description;
                lvItemInserted.SubItems.Add(SubItem4);
                #endregion
                #region SubItem5
                ListViewItem.ListViewSubItem SubItem5 = new ListViewItem.ListViewSubItem();
                SubItem5.Tag = 5;
                SubItem5.Text = _miscUtil.ToYesNo(boolAlwaysLatestVersion);
                lvItemInserted.SubItems.Add(SubItem5);                
                #endregion
            }
            else
            {
                lvItemInserted = lstLinks.Items.Add(strFileName.ToUpper(),strFileName, SMALLICONINDEX_NOPERMISSION);
                for (int i = 0; i < lvItemInserted.SubItems.Count ; i++)
                {
                    ListViewItem.ListViewSubItem currentSubItem = lvItemInserted.SubItems[i];

                    const int IDM_NAME = 1;
                    const int IDM_NUMBER = 2;
                    if (object.Equals(currentSubItem.Tag, IDM_NAME))
                    {
                        lvItemInserted.SubItems[i].Text = "";
                    }

                    if (object.Equals(currentSubItem.Tag, IDM_NUMBER))
                    {
                        lvItemInserted.SubItems[i].Text = "";
                    }
                }
                lvItemInserted.Tag = false;
            }
        }

        private void PopulateWordLinks()
        {
            //Just to be safe, add another check beacause InitialiseList checks too.
            if (m_applicationObject != null)
            {
                //To avoid inserting the same link multiple times, we'll use a Hashtable to 
                //check against. Since we're just using it for the check, it doesn't actually
                //have to contain anything useful, since we will iterate over the CLinkCollection
                //to actually find out the IDs and the AlwaysLatest's
                Hashtable aLink = new Hashtable();

                // ' In Word, traverse the Shapes and see if the Type is a
                // ' msoLinkedOLEObject
                foreach (Microsoft.Office.Interop.Word.Shape objShape in this.m_objActiveDocument.Shapes)
                {
                    //We are only interested in linked ole objects.  (LinkLink is not yet supported.)
                    // We are not interested in linked pictures
                    if (objShape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject && ((Microsoft.Office.Interop.Word.WdLinkType)objShape.LinkFormat.Type) == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE)
                    {
                        if (!aLink.ContainsValue(objShape.LinkFormat.SourceFullName))
                            aLink.Add(objShape.LinkFormat.SourceFullName, objShape.LinkFormat.SourceFullName);
                    }
                }

                // ' In Word, traverse InlineShapes and see if the Type is a
                // ' wdInlineShapeLinkedOLEObject
                foreach (Microsoft.Office.Interop.Word.InlineShape objInlineShape in this.m_objActiveDocument.InlineShapes)
                {
                    // We are only interested in linked ole objects.  (LinkLink is not yet supported.)
                    // We are not interested in linked pictures
                    if (objInlineShape.Type == Microsoft.Office.Interop.Word.WdInlineShapeType.wdInlineShapeLinkedOLEObject && ((Microsoft.Office.Interop.Word.WdLinkType)objInlineShape.LinkFormat.Type) == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE)
                    {
                        if (!aLink.ContainsValue(objInlineShape.LinkFormat.SourceFullName))
                            aLink.Add(objInlineShape.LinkFormat.SourceFullName, objInlineShape.LinkFormat.SourceFullName);
                    }
                }

                // ' In Word, traverse the Fields and see if the Type is
                // ' wdFieldLink
                foreach (Microsoft.Office.Interop.Word.Field objField in this.m_objActiveDocument.Fields)
                {
                    switch (objField.Type)
                    {
                        case Microsoft.Office.Interop.Word.WdFieldType.wdFieldLink:
                        case Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludeText:
                        case Microsoft.Office.Interop.Word.WdFieldType.wdFieldIncludePicture:
                            if (((Microsoft.Office.Interop.Word.WdLinkType)objField.LinkFormat.Type) == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeOLE ||
                                    objField.LinkFormat.Type == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypeText ||
                                    objField.LinkFormat.Type == Microsoft.Office.Interop.Word.WdLinkType.wdLinkTypePicture)
                            {
                                if (!aLink.ContainsValue(objField.LinkFormat.SourceFullName))
                                    aLink.Add(objField.LinkFormat.SourceFullName, objField.LinkFormat.SourceFullName);
                            }
                            break;
                        default:
                            break;
                    }
                }

                // ' Again loop through our collection of hashlinks and see if we have stored info
                // ' on this.  Then we just show it.
                string strLink = string.Empty;

                foreach (string currentValue in aLink.Values)
                {
                        bool boolAlwaysLatestVersionOfLink = false;
                        string strID = string.Empty;
                        string strFileName = string.Empty;
                        strLink = (string)aLink[currentValue];
                        //Link name sometimes gets passed with the fully qualified path and sometimes not4
                        //we want only the filename to be there.this function will strip off the path from it
                        //and return just the name
                        strFileName = _miscUtil.JustFileOfLink(strLink);
                        strID = string.Empty;

                        m_objLinkCollection.GetLinkInfo(strFileName, out strID, out boolAlwaysLatestVersionOfLink);

                        if (!string.IsNullOrEmpty(strID) && lstLinks.Items[strFileName.ToUpper()] == null)
                        {
                            InsertLink(strFileName, strID, boolAlwaysLatestVersionOfLink);
                        }
                }
            }
        }

        private void PopulateExcelLinks()
        {

            Hashtable aLink = new Hashtable();
            string strLink = string.Empty;
            object objExcelLinks = null;
            object objOLELinks = null;
            objExcelLinks = ((Microsoft.Office.Interop.Excel._Workbook)this.m_objActiveWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlExcelLinks);
            objOLELinks = ((Microsoft.Office.Interop.Excel._Workbook)this.m_objActiveWorkbook).LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlOLELinks);
            if (objExcelLinks != null)
            {
                Array arrLinkSources = (Array)objExcelLinks;

                for (int i = 1; i <= arrLinkSources.Length; i++)
                {
                    strLink = arrLinkSources.GetValue(i).ToString();
                    if (!aLink.ContainsValue(strLink))
                    {
                        aLink.Add(strLink, strLink);
                    }
                }
            }
            if (objOLELinks != null)
            {
                Array arrLinkSources = (Array)objOLELinks;

                for (int i = 1; i <= arrLinkSources.Length; i++)
                {
                    strLink = arrLinkSources.GetValue(i).ToString();
                    if (!aLink.ContainsValue(strLink))
                    {
                        aLink.Add(strLink, strLink);
                    }
                }
            }

            foreach (string currentValue in aLink.Keys)
            {

                bool boolAlwaysLatestVersionOfLink = false;
                string strFileName = string.Empty;
                string strIDOfLink = string.Empty;
                strLink = (string)aLink[currentValue];
                strFileName = _miscUtil.JustFileOfLink(strLink);
                strIDOfLink = string.Empty;

                m_objLinkCollection.GetLinkInfo(strFileName, out strIDOfLink, out boolAlwaysLatestVersionOfLink);

                if (!string.IsNullOrEmpty(strIDOfLink) &&  lstLinks.Items[strFileName.ToUpper()] == null)
                {
                    InsertLink(strFileName, strIDOfLink, boolAlwaysLatestVersionOfLink);
                }
            }
        }

        private string GetContainerFilename()
        {
            string strContainerFileName = string.Empty;

            if (m_objActiveDocument != null)
            {
                strContainerFileName = m_objActiveDocument.FullName;
            }
            else if (m_objActiveWorkbook != null)
            {
                strContainerFileName = m_objActiveWorkbook.FullName;
            }
            else if (m_objActivePresentation != null)
            {
                strContainerFileName = m_objActivePresentation.FullName;
            }

            return strContainerFileName;
        }

        private string CheckOutLink(string strFilenameOfLink)
        {
            bool boolAlwaysLatest = false;
            bool boolGotAllLinks = false;
            bool boolCommited = false;
            IManDocument objIManDocument = null;
            string strLocalPath = string.Empty;
            string strFilenameOfCheckedoutLink = string.Empty;
            bool boolLinkHasBeenCommitted = false;

            m_objLinkCollection.GetLinkInfo(strFilenameOfLink, out strLocalPath, out boolAlwaysLatest);
            objIManDocument = (IManDocument)_miscUtil.GetObjectByID(m_oWSCache, strLocalPath);

            if (objIManDocument == null)
                return strFilenameOfCheckedoutLink;

            if (boolAlwaysLatest)
            {
                objIManDocument = objIManDocument.LatestVersion;
            }

            bool boolIsCheckedOutByMe = _miscUtil.IsCheckedOutByMe(m_oWSCache, objIManDocument, ref boolLinkHasBeenCommitted);
            if (!objIManDocument.CheckedOut || boolIsCheckedOutByMe)
            {
                if (boolIsCheckedOutByMe)
                {
                    //Determine whether the collection has the latest path after the doc being checked out
                    //If it has , there is nothing to do.
                    if (m_objLinkCollection.FindLink(objIManDocument.CheckoutPath))
                        strFilenameOfCheckedoutLink = objIManDocument.CheckoutPath;
                    else
                    {
                        boolGotAllLinks = m_objLinkCollection.AddLlnk(objIManDocument.CheckoutPath, boolAlwaysLatest);
                        boolCommited = m_objLinkCollection.WriteLinkPreserveCommittment(objIManDocument.CheckoutPath);
                        if (boolGotAllLinks)
                        {
                            if (boolCommited)
                            {
                                strFilenameOfCheckedoutLink = objIManDocument.CheckoutPath;
                            }
                        }
                    }
                }
                else
                {
                    ContextItems oContext = new ContextItemsClass();
                    CheckoutCmdClass checkoutCmd = new CheckoutCmdClass();
                    oContext.Add("SelectedNRTDocuments", new INRTDocument[] { (INRTDocument)objIManDocument });

                    oContext.Add("IManExt.CheckoutCmd.NoCmdUI", true);
                    oContext.Add("IManExt.CheckoutCmd.NoVersionPrompts", true);

                    checkoutCmd.Initialize(oContext);
                    checkoutCmd.Execute();

                    objIManDocument.Refresh();

                    //If the doc is not in use,it could because of a failure or unlocked/unsynchronized
                    //the document is checkedout and then immediately abandonned
                    if (objIManDocument.InUseBy != null)
                    {
                        if (objIManDocument.CheckedOut && objIManDocument.Database.Session.UserID.Equals(objIManDocument.InUseBy.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            boolGotAllLinks = m_objLinkCollection.AddLlnk(objIManDocument.CheckoutPath, boolAlwaysLatest);
                            boolCommited = m_objLinkCollection.WriteLinkPreserveCommittment(objIManDocument.CheckoutPath);
                        }
                        if (boolGotAllLinks)
                        {
                            if (boolCommited)
                            {
                                strFilenameOfCheckedoutLink = objIManDocument.CheckoutPath;
                            }
                        }
                    }
                }
            }
            return strFilenameOfCheckedoutLink;
        }

        private void EnableDisableButtons()
        {
            ListViewItem lvItem = GetSelectedItem();
            if (lvItem == null)
            {
                return;
            }
            int lID = 0;
            const int IDM_ID = 2;
            try
            {
                lID = lvItem.SubItems[IDM_ID].Text.Length;
            }
            catch
            {
            }
            if (lID > 0)
            {
                if ((bool)lvItem.Tag)
                {
                    btnCheckOut.Enabled = false;
                    btnDownLoad.Enabled = false;
                    btnVersions.Enabled = false;
                    btnOpenSource.Enabled = true;
                }
                else
                {
                    btnCheckOut.Enabled = true;
                    btnDownLoad.Enabled = true;
                    btnVersions.Enabled = true;
                    btnOpenSource.Enabled = true;
                }
            }
            else
            {
                btnCheckOut.Enabled = false;
                btnDownLoad.Enabled = false;
                btnVersions.Enabled = false;
                btnOpenSource.Enabled = false;
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
        }

        private void EditLinksForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _miscUtil.SetColumnWidth(0, lstLinks.Columns[0].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
            _miscUtil.SetColumnWidth(1, lstLinks.Columns[1].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
            _miscUtil.SetColumnWidth(2, lstLinks.Columns[2].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
            _miscUtil.SetColumnWidth(4, lstLinks.Columns[4].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
            _miscUtil.SetColumnWidth(3, lstLinks.Columns[3].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
            _miscUtil.SetColumnWidth(5, lstLinks.Columns[5].Width, "Software\\Jaldenex\\WorkSite\\8.0\\integration\\frmweldaVoLinks");
        }
    }
}
