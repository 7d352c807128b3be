/*
 * Shows candidate folders in a list, one row per entry of a hashtable whose keys are folder ids
 * and whose values are the databases holding them, and records the row the user confirms. On load
 * each entry is resolved to a folder through its database and added with the folder as the row's
 * Tag. In where-used mode the first and third columns show different data, the title changes and
 * the OK button is hidden. OK stores the selected folder and its database in Folder and Database
 * and closes; Cancel closes and leaves both null.
 */
using System;

using System.Windows.Forms;

using System.Collections;
using System.Drawing;

using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;

using weldaVo.Common;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public class FileForm : LocalizableFileForm
    {
        System.Collections.Hashtable locations;
        
        DMS dms;
        IManFolder folder;
        IManDatabase database;

        Debug Log;
        bool whereUsed;
        bool EMDeskSite = false;
        

        /// <summary>
        /// Wires the event handlers and sets all captions from resources; in where-used mode the
        /// title is then overwritten and OK is hidden. An exception here is logged through the log
        /// passed in.
        /// </summary>
        internal FileForm(System.Collections.Hashtable Locations, DMS Dms, Debug log,
                                bool WhereUsed, bool bEMDeskSite)
        {
            try
            {
                Log = log;
                locations = Locations;
                dms = Dms;
                whereUsed = WhereUsed;
                EMDeskSite = bEMDeskSite;

                this.buttonOK.Click += new EventHandler(buttonOK_Click);
                this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
                this.listViewLocations.DoubleClick += new EventHandler(this.listViewLocations_DoubleClick);
                this.Load += new EventHandler(this.FileForm_Load);
                this.Disposed += new EventHandler(this.FileForm_Disposed);

                // The icon is added under the key "workspace"; every row refers to image index 0.
                imageList1.Images.Add("workspace", new Icon(WorkSiteEmailManagement.Properties.Resources.ws,
                                                     SystemInformation.SmallIconSize));

                this.Text = WorkSiteEmailManagement.Properties.Resources.titleSelectDestination;
                this.labelSearch.Text = WorkSiteEmailManagement.Properties.Resources.labelSearchResult;
                this.buttonOK.Text = WorkSiteEmailManagement.Properties.Resources.buttonOK;
                this.buttonCancel.Text = WorkSiteEmailManagement.Properties.Resources.buttonCancel;
                if (whereUsed)
                {
                    this.buttonOK.Visible = false;
                    this.Text = WorkSiteEmailManagement.Properties.Resources.WhereUsed_SubMenu_Caption;
                }
            }
            catch (Exception ex)
            {
                Log.Add(Debug.Log.mts_Error, "ERROR: FileForm.FileForm - " + ex.Message + "-" + ex.StackTrace, "FileForm");
            }
        }

        #region Form Control Events

        private void FileForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Each key must parse as an int; a non-numeric key throws FormatException, which
                // the catch below logs, leaving the rows added so far and no count label.
                foreach (DictionaryEntry ie in locations)
                {
                    IManDatabase iédb = (IManDatabase)ie.Value;
                    // Entries whose value is null are skipped, and a folder id that resolves to
                    // null adds no row.
                    if (iédb != null)
                    {
                        IManFolder iéfolder = iédb.GetFolder(int.Parse(ie.Key.ToString()));

                        if (whereUsed)
                        {
                            IManWorkspace iéws = iéfolder != null ? iéfolder.Workspace : null;
                            if (iéfolder != null)
                            {
                                String iéloc = iéfolder.Name;
                                // The workspace name is appended only when its description is
                                // non-empty: folder "Contracts" in workspace "Matters" gives
                                // "Contracts <Matters>".
                                if (iéws != null && iéws.Description != "")
                                {
                                    iéloc = iéloc + " <" + iéws.Name + ">";
                                }
                                // Each path folder's name is appended after a backslash, so a path
                                // of A then B gives "\A\B".
                                IManFolders iépath = iéfolder.Path;
                                String iépathString = "";
                                foreach (IManFolder i in iépath)
                                {
                                    iépathString = iépathString + "\\" + i.Name;
                                }
                                ListViewItem iéitem = listViewLocations.Items.Add(
                                    new ListViewItem(new String[]{
                                        iéloc, iéfolder.Owner.Name, iépathString}, 0));
                                iéitem.Tag = iéfolder;
                            }
                        }
                        else
                        {
                            // Outside where-used mode the first column shows the workspace name,
                            // plus the description in angle brackets when it is non-empty; a
                            // folder with no workspace gets an empty first column but still adds a
                            // row.
                            IManWorkspace ws = iéfolder != null ? iéfolder.Workspace : null;
                            String loc = "";
                            if (iéfolder != null)
                            {
                                if (ws != null)
                                {
                                    loc = ws.Name;
                                    if (ws.Description != "")
                                    {
                                        loc = loc + " <" + ws.Description + ">";
                                    }
                                }
                                ListViewItem item = listViewLocations.Items.Add(
                                    new ListViewItem(new String[]{
                                        loc, iéfolder.Owner.Name, iédb.Name}, 0));
                                item.Tag = iéfolder;
                            }
                        }
                    }
                }
                // Counts the rows actually added, which can be fewer than the hashtable entries.
                this.labelLoaded.Text = WorkSiteEmailManagement.Properties.Resources.labelItemsLoaded + ": "
                                                    + listViewLocations.Items.Count.ToString();
            }
            catch (Exception ex)
            {
                Log.Add(Debug.Log.mts_Error, "ERROR: FileForm.FileForm_Load - " + ex.Message + "-" + ex.StackTrace, "FileForm");
            }
        }

        /// <summary>
        /// Disposes the designer controls one by one; if one fails, the rest are left to the
        /// garbage collector.
        /// </summary>
        private void FileForm_Disposed(object sender, EventArgs e)
        {
            try
            {
                this.buttonOK.Dispose();
                this.buttonCancel.Dispose();
                this.imageList1.Dispose();
                this.listViewLocations.Dispose();
                this.labelSearch.Dispose();
                this.labelLoaded.Dispose();
                this.columnName.Dispose();
                this.columnOwner.Dispose();
                this.columnLocation.Dispose();
            }
            catch
            {
                //let garbage collector free
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // With no selection nothing happens and the form stays open.
                if (listViewLocations.SelectedItems.Count > 0)
                {
                    this.folder = (IManFolder)listViewLocations.SelectedItems[0].Tag;
                    // Folder and Database are filled only on this path, so they stay null after
                    // Cancel or closing the window.
                    this.database = this.folder.Database;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Add(Debug.Log.mts_Error, "ERROR: FileForm.buttonOK_Click - " + ex.Message + "-" + ex.StackTrace, "FileForm");
            }
        }

        private void listViewLocations_DoubleClick(object sender, EventArgs e)
        {
            // A double-click acts as OK only when the EMDeskSite flag passed to the constructor is
            // false.
            if (!EMDeskSite)
            {
                buttonOK_Click(null, new EventArgs());
            }
        }
        
        #endregion

        #region Properties

        internal IManFolder Folder
        { get { return folder; } }
        internal IManDatabase Database
        { get { return database; } }

        #endregion
    }
}
