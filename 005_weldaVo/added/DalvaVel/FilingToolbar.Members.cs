// Members of FilingToolbar besides its fields: the arguments automation passes to a
// button, the window messages the pane sends to and takes from the filing view, the database list, and the event
// handlers the pane unhooks when it is released.
using System;
using System.Collections;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using DevComponents.DotNetBar;
using weldaVo.Worksite.Common.EmailAssist;

namespace DalvaVel
{
    /// <summary>Command numbers of the filing view's buttons (the commands' names).</summary>
    internal enum ViewConstants
    {
        WorkspaceSearchWindowsMessage = 1000,
        DocumentSearchWindowsMessage = 1001,
        BulkLoaderMessage = 1002,
        AddNewDocumentWindowsMessage = 1003,
        MailItemMoveWindowsMessage = 1004,
        MailItemCopyWindowsMessage = 1005,
        MailFolderMoveWindowsMessage = 1006,
        MailFolderCopyWindowsMessage = 1007,
        RefreshWindowsMessage = 1008,
        ViewChangeMessage = 1009,
        DMOptionsWindowsMessage = 1010,
        // The help button's command (FilingToolbar.cs:394).
        HelpWindowsMessage = 1011,
        ToolbarOptionsWindowsMessage = 1012,
        BulkLoaderButtonMessage = 1013,
        SyncOverlayStatusMessage = 1014,
        WhereFiledWindowsMessage = 1015,
        WhereUsedWindowsMessage = 1016,
        FilingPropertiesWindowsMessage = 1017,
        // The insert button's command (FilingToolbar.cs:426; its caption resource InsertAttachment_1018).
        InsertWorksiteAttachmentMessage = 1018,
    }

    /// <summary>Messages the pane sends to the filing view's window (WM_APP range).</summary>
    internal enum FileSiteexWindowsMessages
    {
        WM_WORKSPACESEARCHBUTTONCLICK = 0x8000 + 100,
        WM_WORKSPACESEARCHEXBUTTONCLICK,
        WM_DOCUMENTSEARCHBUTTONCLICK,
        WM_ADDNEWDOCUMENT,
        WM_MAILITEM_MOVE,
        WM_MAILITEM_COPY,
        WM_MAILFOLDER_MOVE,
        WM_MAILFOLDER_COPY,
        WM_REFRESH,
        WM_HELP,
        WM_FILINGPROPERTIES,
    }

    internal static class iManWinMsgs
    {
        public const int WM_DESTROY = 0x0002;
        public const int WM_ACTIVATE = 0x0006;
        public const int WA_INACTIVE = 0;
    }

    /// <summary>The window kinds as another version of the pane names them.</summary>
    internal static class WindowType
    {
        public const ToolbarContainer Email = ToolbarContainer.NewEmailWindow;
    }

    public partial class FilingToolbar
    {
        /// <summary>A button click from automation: the destination folder instead of the one selected in the pane.</summary>
        public class AutomationEventArgs : EventArgs
        {
            public AutomationEventArgs(object destination)
            {
                Destination = destination;
                IManFolder folder = destination as IManFolder;
                if (folder != null)
                {
                    DestinationFolderID = folder.FolderID;
                    Database = folder.Database != null ? folder.Database.Name : string.Empty;
                }
            }

            public object Destination { get; private set; }
            public int DestinationFolderID { get; private set; }
            public string Database { get; private set; } = string.Empty;
        }

        /// <summary>The names of the databases of every open session, and the select-all entry first.</summary>
        private ArrayList GetDatabases()
        {
            ArrayList dbs = new ArrayList();
            dbs.Add(m_strSelectAll);
            if (m_oDms == null)
                GetDMS();
            if (m_oDms == null || m_oDms.Sessions == null)
                return dbs;
            foreach (IManSession oSession in m_oDms.Sessions)
            {
                foreach (IManDatabase oDb in oSession.Databases)
                {
                    if (!dbs.Contains(oDb.Name))
                        dbs.Add(oDb.Name);
                }
            }
            return dbs;
        }

        /// <summary>Shows the databases searched as the tooltip of the database button.</summary>
        private void ShowDBToolTip()
        {
            if (m_idDB == null)
                return;
            string text = string.Empty;
            foreach (object db in m_strDBs)
            {
                text += (text.Length > 0 ? "; " : string.Empty) + db;
            }
            m_idDB.Tooltip = text.Length > 0 ? text : m_strSelectAll;
        }

        private void ShowDBOptions(object sender, EventArgs e)
        {
            if (m_oCMDatabase != null && m_idDB != null)
                m_oCMDatabase.Show(m_idDB, new System.Drawing.Point(0, m_idDB.Height));
        }

        /// <summary>A database picked from the database menu: it alone (or every one, for select-all) is searched.</summary>
        private void MenuItemDB_Click(object sender, EventArgs e)
        {
            ButtonItem item = sender as ButtonItem;
            if (item == null)
                return;
            m_strDBs.Clear();
            if (item.Text == m_strSelectAll)
            {
                foreach (object db in GetDatabases())
                {
                    if (db.ToString() != m_strSelectAll)
                        m_strDBs.Add(db.ToString());
                }
            }
            else
            {
                m_strDBs.Add(item.Text);
            }
            ShowDBToolTip();
            m_strPrevText = "";
        }

        private void Database_Click(object sender, EventArgs e)
        {
            if (m_idDB2 != null)
                m_idDB2.Expanded = true;
        }

        private void RecentSearch_Click(object sender, EventArgs e)
        {
            if (m_idRecentSearch != null)
                m_idRecentSearch.Expanded = true;
        }

        /// <summary>The drop button of the search box shows the filing tree.</summary>
        private void TextBoxX1_ButtonCustomClick(object sender, EventArgs e)
        {
            if (m_oFilingTree != null)
            {
                m_oFilingTree.Show(new WindowWrapper(this.Handle));
            }
        }

        /// <summary>The clear button of the search box empties it.</summary>
        private void TextBoxX1_ButtonCustom2Click(object sender, EventArgs e)
        {
            m_oTextBoxX1.Text = "";
            m_strPrevText = "";
            m_oTextBoxX1.Focus();
        }

        private void TextBoxX1_MouseHover(object sender, EventArgs e)
        {
            if (_toolTip != null && !string.IsNullOrEmpty(m_oTextBoxX1.Text))
                _toolTip.SetToolTip(m_oTextBoxX1, m_oTextBoxX1.Text);
        }

        private void FilingToolbar_Resize(object sender, EventArgs e)
        {
            m_nToolbarSize = this.Width;
        }

        private void _subclassFilingTaskPane_WindowPositionChanged(object sender, EventArgs e)
        {
            if (m_oFilingTree != null && m_oFilingTree.Visible)
                m_oFilingTree.ResetLocation();
        }

        private void _subclassFilingTaskPane_ParentNotify(object sender, EventArgs e)
        {
        }

        private void _subclassFilingTaskPane_LButtonDown(object sender, EventArgs e)
        {
            if (m_oFilingTree != null && m_oFilingTree.Visible && !m_bTreeActive)
                m_oFilingTree.Visible = false;
        }

        private void _subclassFilingTaskPane_MouseActivate(object sender, EventArgs e)
        {
        }
    }
}
