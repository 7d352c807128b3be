using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jaldenex.Worksite.ListViewSorter;
using Jaldenex.Worksite.Search;
using Com.Jaldenex.MobileMode;
using System.Resources;

namespace Jaldenex.Worksite.Offsite
{
    /// <summary>
    /// This user control displays the currently active conflicts
    /// </summary>
    public class WsDocumentsUserControl : LocalizableWsDocumentsUserControl
    {
        /// <summary>
        /// Event to display the selection of a conflict
        /// </summary>
        /// <param name="sender">
        /// sender of the event
        /// </param>
        /// <param name="selItems">
        /// Collection of selectd items
        /// </param>
        public delegate void DocumentSelectionDelegate(Object sender, System.Windows.Forms.ListView.SelectedListViewItemCollection selItems);

        /// <summary>
        /// Document selection dialog, to notify teh sender of the events
        /// </summary>
        public event DocumentSelectionDelegate SelectedDocs;

        /// <summary>
        /// Listview column sorter
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// Server name
        /// </summary>
        public string _ServerName;

        /// <summary>
        /// Constructor for the document user control
        /// </summary>
        public WsDocumentsUserControl()
        {
            // The sorter is attached once here; each column click only changes its column and
            // order and re-sorts.
            lvwColumnSorter = new Jaldenex.Worksite.ListViewSorter.ListViewColumnSorter();
            this.lstConflicts.ListViewItemSorter = lvwColumnSorter;
            lstConflicts.ColumnClick += new ColumnClickEventHandler(lstConflicts_ColumnClick);
            lstConflicts.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lstConflicts_ItemSelectionChanged);
            this.Load += new EventHandler(WsDocumentsUserControl_Load);
        }

        /// <summary>
        /// Load the events for the control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WsDocumentsUserControl_Load(object sender, EventArgs e)
        {
            ResourceManager rm = ValvoDorource.ResourceManager;
            // Clear removes both items and columns, so the columns are rebuilt here each time the
            // control loads.
            lstConflicts.Clear();
            lstConflicts.Columns.Add(rm.GetString("IDS_DOCNUM"), 150, HorizontalAlignment.Left);
            lstConflicts.Columns.Add(rm.GetString("IDS_DOCVER"), 70, HorizontalAlignment.Left);
            lstConflicts.Columns.Add(rm.GetString("IDS_DATABASE"), 135, HorizontalAlignment.Left);
            lstConflicts.Columns.Add(rm.GetString("IDS_SERVER"), 147, HorizontalAlignment.Left);
            // Keeping the selection visible lets the user see which conflict a button will act on
            // after focus moves to it.
            lstConflicts.HideSelection = false;
        }
        /// <summary>
        /// Get the list view for the documents
        /// </summary>
        /// <returns>
        /// List view for the document
        /// </returns>
        public System.Windows.Forms.ListView GetListView()
        {
            return lstConflicts;
        }


        /// <summary>
        /// Remove the list item for the conflict
        /// </summary>
        /// <param name="conflict">
        /// List item to be removed
        /// </param>
        /// <returns>
        /// Success status
        /// </returns>
        public bool RemoveItem(IOSDocumentConflict conflict)
        {
            bool status = false;
            // Items are matched by reference to the conflict stored in Tag; only the first match
            // is removed.
            for (int loop = 0; loop < lstConflicts.Items.Count; loop++)
            {
                if (lstConflicts.Items[loop].Tag == conflict)
                {
                    lstConflicts.Items[loop].Remove();
                    status = true;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Set the server name
        /// </summary>
        public string SetServerName
        {
            set
            {
                _ServerName = value;
            }
        }

        /// <summary>
        /// Add the items
        /// </summary>
        /// <param name="ConflictDoc">
        /// Item to be added
        /// </param>
        public void AddItem(IOSDocumentConflict ConflictDoc)
        {
            if (ConflictDoc != null)
            {
                System.Windows.Forms.ListViewItem lstItem = new System.Windows.Forms.ListViewItem();
                lstItem.Text = ConflictDoc.DocNum.ToString();
                lstItem.Tag = ConflictDoc;
                lstItem.SubItems.Add(ConflictDoc.Version.ToString());
                lstItem.SubItems.Add(ConflictDoc.DatabaseName);
                // The server column shows the name set before this item was added; changing it
                // later does not update existing rows.
                lstItem.SubItems.Add(_ServerName);
                lstConflicts.Items.Add(lstItem);
            }
        }

        /// <summary>
        /// Select the item, over which the focus of the control will reside
        /// </summary>
        public void SelectItem()
        {
            //select the first item
            if (lstConflicts.Items.Count > 0)
            {
                // Selecting the first item fires the selection event, so listeners get the first
                // conflict without a click.
                lstConflicts.Items[0].Selected = true;
                lstConflicts.Select();
            }
        }
        /// <summary>
        /// This function notifies the listener that, on item selection change, the object is available
        /// with the listener on the selected item
        /// </summary>
        /// <param name="sender">
        /// Sender of the event
        /// </param>
        /// <param name="e">
        /// Args of the event
        /// </param>
        private void lstConflicts_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The event is raised only when something is still selected, so a deselection that
            // empties the list sends nothing.
            if (SelectedDocs != null)
            {
                System.Windows.Forms.ListView.SelectedListViewItemCollection selItems = lstConflicts.SelectedItems;
                if (selItems.Count > 0)
                {
                    SelectedDocs(sender, selItems);
                    lstConflicts.Select();
                    if (e.Item.Selected)
                    {
                        e.Item.Focused = true;
                    }
                }
            }
        }
        /// <summary>
        /// Create the sorted list view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstConflicts_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView lst = (ListView)sender;
            // Clicking the current sort column flips the order; clicking another column sorts it
            // ascending.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }
            // Perform the sort with these new sort options.
            lst.Sort();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WsDocumentsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "WsDocumentsUserControl";
            this.ResumeLayout(false);

        }
    }
}
