/*
 * Dialog shown when one Outlook folder is linked to DMS folders in several places; it lists each
 * link with its database, folder path and link owner, and lets the user keep one. Initialize must
 * be called before the form loads, because the Load handler puts the stored Outlook folder name
 * into the warning text. InsertFolderLocations fills the list with rows tagged with TagData. On
 * confirmation, Save deletes the mappings of all unselected rows, and getSelectedFolderMapping
 * hands the kept row's mapping back to the caller.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using Com.Jaldenex.WorkSite.weldaVo;
using WorkSiteEmailManagement.Properties;
using weldaVo.Worksite.Common.EmailAssist;

using Jaldenex.WorkSite.FileSite.EmailFilingFolders;
namespace WorkSiteEmailManagement
{
    public class FolderMappingsForm : LocalizableFolderMappingsForm
    {
        string _outlookFolderName;
        private DMS _Dms;
        private string _folderEntryID;
        private FileToWorkSiteTabPage _filetoWSTabPage;

        public FolderMappingsForm()
        {
            buttonSave.Click += new EventHandler(buttonSave_Click);
            Load += new EventHandler(FolderMappingsForm_Load);

            imageList1.Images.Add("workspace", new Icon(Resources.ws, SystemInformation.SmallIconSize));
            imageList1.Images.Add("database", new Icon(Resources.Database, SystemInformation.SmallIconSize));

            // This icon is replaced by the linked-folder icon when the form loads.
            pictureBoxFolderICon.Image = new Icon(Resources.Worksite, SystemInformation.SmallIconSize).ToBitmap() as Image;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize(string outlookFolderName, DMS dms, string folderENTRYID, FileToWorkSiteTabPage tabPage)
        {
            _outlookFolderName = outlookFolderName;
            _Dms = dms;
            _filetoWSTabPage = tabPage;
            _folderEntryID = folderENTRYID;
        }


        /// <summary>
        /// Takes four parallel lists read at the same index. The count comes from arrFolderPath, so
        /// the other three lists must hold at least that many entries or indexing throws. A row is
        /// added only when the database, folder path and link owner are all non-empty strings. Its
        /// Tag keeps the matching arrTagData entry, which Save and getSelectedFolderMapping expect
        /// to be a TagData. Nothing is added if any list is null.
        /// </summary>
        public void InsertFolderLocations(System.Collections.ArrayList arrDatabase, System.Collections.ArrayList arrFolderPath, System.Collections.ArrayList arrLinkOwner, System.Collections.ArrayList arrTagData)
        {
            if (arrDatabase != null && arrFolderPath != null && arrLinkOwner != null && arrTagData != null)
            {
                int count = arrFolderPath.Count;
                for (int i = 0; i < count; i++)
                {
                    string database = arrDatabase[i] as string;
                    string folderPath = arrFolderPath[i] as string;
                    string linkOwner = arrLinkOwner[i] as string;

                    if (!String.IsNullOrEmpty(database) && !String.IsNullOrEmpty(folderPath) && !String.IsNullOrEmpty(linkOwner))
                    {
                        ListViewItem.ListViewSubItem folderPathListviewSubitem = new ListViewItem.ListViewSubItem();
                        folderPathListviewSubitem.Text = folderPath;

                        ListViewItem.ListViewSubItem linkOwnerListviewSubitem = new ListViewItem.ListViewSubItem();
                        linkOwnerListviewSubitem.Text = linkOwner;

                        ListViewItem itemListViewLocations = new ListViewItem();
                        itemListViewLocations.Text = database;
                        itemListViewLocations.ToolTipText = database;
                        itemListViewLocations.ImageIndex = 1;
                        itemListViewLocations.SubItems.Add(folderPathListviewSubitem);
                        itemListViewLocations.SubItems.Add(linkOwnerListviewSubitem);
                        itemListViewLocations.Tag = arrTagData[i];
                        listViewLocations.Items.Add(itemListViewLocations);
                    }
                }
                // Preselecting the first row means Save keeps that link unless the user picks
                // another.
                if (listViewLocations.Items != null && listViewLocations.Items.Count > 0)
                {
                    listViewLocations.Items[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// FolderMappingsForm_Load
        /// Initializes the dialog texts and icon.
        /// </summary>
        private void FolderMappingsForm_Load(object sender, EventArgs e)
        {
            labelWarningMessage.Text = string.Format(Resources.MultipleLinkWarningMessage, _outlookFolderName);
            columnHeaderDatabase.Text = Resources.FolderMappingsDatebase;
            columnHeaderFolderPath.Text = Resources.FolderMappingsFolderPath;
            columnHeaderLinkOwner.Text = Resources.FolderMappingsLinkOwner;
            this.Text = Resources.WorkSiteWarning;
            buttonCancel.Text = Resources.CancelButton;
            buttonSave.Text = Resources.SaveButton;
            // The linked-folder icon replaces the constructor's icon; MakeTransparent with no
            // argument treats the bitmap's lower-left pixel colour as transparent.
            Bitmap imagelinkedFolder = new Icon(Resources.Link_folder, SystemInformation.SmallIconSize).ToBitmap();
            if (imagelinkedFolder != null)
                imagelinkedFolder.MakeTransparent();
            pictureBoxFolderICon.Image = imagelinkedFolder as Image;
        }



        /// <summary>
        /// getSelectedFolderMapping
        /// </summary>
        public void getSelectedFolderMapping(ref IEMFolderMapping fldrMap)
        {
            // fldrMap is assigned only when a selected row carries a TagData with both a database
            // and a mapping. Otherwise the caller's value is left unchanged, so the caller's
            // initial value signals that nothing was chosen.
            if (listViewLocations.SelectedItems != null && listViewLocations.SelectedItems.Count > 0)
            {
                ListViewItem lvItem = listViewLocations.SelectedItems[0];
                if (lvItem != null && lvItem.Selected == true)
                {
                    FileToWorkSiteTabPage.TagData tag = lvItem.Tag as FileToWorkSiteTabPage.TagData;
                    if (tag != null)
                    {
                        // Get target data source selected from user...
                        IManDatabaseEM db = tag.database;
                        IEMFolderMapping selectedFolderMapping = tag.folderMap;
                        if (db != null && selectedFolderMapping != null)
                        {
                            fldrMap = selectedFolderMapping;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// buttonSave_Click
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The previous cursor is saved so that the finally block restores it even if a removal
            // throws.
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {

                Debug.Log.Add(0, "#Enter buttonSave_Click()", "FolderMappingForm::buttonSave_Click");

                //Remove folder mapping in all other database ...keep only the one selected by user...
                DialogResult dlgResult = System.Windows.Forms.MessageBox.Show(Resources.RetainSelectedLink, Resources.WorkSiteConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // On Yes, the selected row's mapping is kept and every other listed mapping is
                // removed from its own database's collection; on No, the dialog result becomes
                // Cancel.
                if (dlgResult == DialogResult.Yes)
                {
                    int cnt = listViewLocations.Items.Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        ListViewItem lvItem = listViewLocations.Items[i];
                        if (lvItem != null)
                        {
                            // Every unselected row is removed, but only when one row is
                            // selected, so if nothing is selected all listed links are kept.
                            if (lvItem.Selected != true && listViewLocations.SelectedItems.Count > 0)
                            {
                                FileToWorkSiteTabPage.TagData tag = lvItem.Tag as FileToWorkSiteTabPage.TagData;
                                if (tag != null)
                                {
                                    IManDatabaseEM db = tag.database;
                                    IEMFolderMapping selectedFolderMapping = tag.folderMap;

                                    // A row whose tag, database or mapping is null is skipped
                                    // without removal.
                                    if (db != null)
                                    {
                                        IEMFolderMappings imFolderMappings = db.EMFolderMappings;
                                        if (imFolderMappings != null && selectedFolderMapping != null)
                                        {
                                            Debug.Log.Add(0, "Remove non-selected folder Map - OUTLOOK FOLDER NAME : " + selectedFolderMapping.FolderName +
                                                " WORKSITE FOLDER NAME : " + selectedFolderMapping.EMFolder + " DATABASE : " + selectedFolderMapping.Database.Name +
                                                " LINK OWNER : " + selectedFolderMapping.UserID, "FolderMappingForm::buttonSave_Click");
                                            imFolderMappings.Remove(selectedFolderMapping);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Setting DialogResult on a modal form closes it and reports Cancel to the
                    // caller.
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop partway, and mappings already removed stay removed.
                Debug.Log.Add(0, "Exception : " + ex.Message, "FolderMappingForm::buttonSave_Click");
            }
            finally
            {
                Cursor = currentCursor;
            }
            Debug.Log.Add(0, "#Exit buttonSave_Click()", "FolderMappingForm::buttonSave_Click");
        }

    }
}
