/*
 * Drives part of the send-and-file dialog. It rebuilds the list of databases to search from the
 * location menu, and it routes the form's keyboard shortcuts to sending, filing, searching or
 * moving focus. It also shows or hides the client/matter lookup area and turns a chosen folder
 * into the tag data used for filing. The keyboard handler sets the shared move, fileAsPrivate,
 * print and approve fields from the option buttons and registry defaults before it calls
 * DoSendAndFile, and getTagData reads fileAsPrivate to choose its suffix. ShowDropDown flips
 * toggleLookUp on each call that gets past its offsite check, so its layout moves rely on expand
 * and collapse alternating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;


using DevComponents.Editors;
using DevComponents.UI.ContentManager;
using weldaVo.Worksite.Common.Enums;
using weldaVo.Worksite.Common.Structures;
using weldaVo.Worksite.iManLogin.Enums;
using weldaVo.Worksite.Logger;
using weldaVo.Worksite.Shared;
using iManListView.Enums;

using Jaldenex.Utilities.ListView;
using Jaldenex.WorkSite.EMOutlook;
using WorkSiteEmailManagement;
using IMan3dll = Com.Jaldenex.WorkSite.weldaVo;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        #region Private Methods

        /// <summary>
        /// Runs when an entry in the database locations menu is clicked. It re-ticks the clicked
        /// entry if nothing would be left checked, rebuilds databasesList from the checked entries,
        /// and ticks the all-databases entry again once every database entry is checked. The last
        /// sub-item of DATABASE_LOCATIONS is left out of both loops, so only the entries before it
        /// count as databases.
        /// </summary>
        private void Locations_Click(object sender, System.EventArgs e)
        {
            // A null sender casts to null and only skips the two sender steps below. A click on a
            // specific entry clears the all-databases tick first, and the final check ticks it
            // again if the selection is complete.
            DevComponents.DotNetBar.ButtonItem buttonItem = (DevComponents.DotNetBar.ButtonItem)sender;

            if (buttonItem != null)
            {
                this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = false;
            }

            // Counts the checked database entries as they stand after this click. The count is not
            // updated when the clicked entry is re-ticked below, so the final all-checked test
            // uses this count. Example: with four sub-items, indices 0 to 2 are counted and index
            // 3 is skipped.
            int checkedItemCnt = 0;

            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                DevComponents.DotNetBar.ButtonItem menuItem = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];

                if (menuItem != null && menuItem.Checked)
                {
                    checkedItemCnt++;
                }
            }

            // Nothing is left checked, so the user is warned and the clicked entry is ticked
            // again; the list rebuilt below then holds that one database instead of none.
            if (checkedItemCnt == 0)
            {
                MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.UncheckAllDatabases, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                if (buttonItem != null)
                {
                    buttonItem.Checked = true;
                }
            }

            // The list is rebuilt from scratch on every click rather than patched, so it matches
            // the checked entries that carry a database tag.
            this.databasesList.Clear();

            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                DevComponents.DotNetBar.ButtonItem menuItem = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];

                if (menuItem != null && menuItem.Checked)
                {
                    // Each database entry carries its database object in Tag; a checked entry with
                    // a null Tag adds nothing.
                    IMan3dll.IManDatabase tag = (IMan3dll.IManDatabase)menuItem.Tag;

                    if (tag != null)
                    {
                        this.databasesList.Add(tag);
                    }
                }
            }

            // Example: with three database entries all ticked, checkedItemCnt is 3, which equals
            // Count - 1, so the all-databases entry is ticked again. In the re-tick case above the
            // count stayed 0, so this does not fire even when there is only one database entry.
            if (checkedItemCnt == this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1) this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = true;
        }

        #endregion

        /// <summary>
        /// Handle form-level key to process Enter key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks a key as handled; keys that reach the end go to
            // base.ProcessCmdKey. Every path in the Enter branch returns true, so Enter is always
            // consumed here. The pending filing action is tested before the check of which control
            // has focus.
            if (keyData == Keys.Enter)
            {
                //Enter key is pressed - send only
                if (this.currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
                {
                    // A pending send-only action wins over whatever control has focus.
                    DoSendOnly();
                    return true;
                }
                //Enter key is pressed - Cancel the send only operation.
                if (this.currentFilingAction == enumFilingOptions.Cancel)
                {
                    try
                    {

                        // For a pending cancel, cancelButtonClicked and optionMode are set before
                        // Close, so anything that runs while the form closes sees them;
                        // Fire_OnSend(true) is raised afterwards. Any exception is logged, and
                        // Enter is still consumed.
                        this.cancelButtonClicked = false;
                        this.optionMode = 4;
                        this.Close();
                        this.currentFilingAction = enumFilingOptions.Cancel;
                        Fire_OnSend(true);
                    }
                    catch (Exception Exc)
                    {
                        Log.Add(Debug.LogLevel.Error, "ERROR: FileEmail.ProcessCmdKey -" + Exc.Message + "-" + Exc.StackTrace, "FileEmail");
                    }
                    return true;
                }
                //Enter key is pressed - Find in client or matter text boxes
                else if (this.textBoxClient.Focused || this.textBoxMatter.Focused)
                {
                    DoWorkSpaceSearch();
                    return true;
                }
                //Enter key is pressed - filing
                else if (this.sendAndFileSearchBoxControl1.SearchTextBox.Focused && this.advTreeWorkSpaceLocations.SelectedNode != null && this.recentSearchItem)
                {
                    // This is tested before the generic search-box case. When the search text box
                    // has focus, a tree node is selected and recentSearchItem is set, Enter files
                    // to the selected location instead of running a new search.
                    DoDefaultFilingAction();
                    return true;
                }
                //Enter key is pressed - Find
                else if (this.sendAndFileSearchBoxControl1 != null && this.sendAndFileSearchBoxControl1.IsFocused())
                {
                    // Any other focus inside the search control runs its search.
                    sendAndFileSearchBoxControl1.DoSearch();
                    return true;
                }

                // Enter toggles a focused option button the same way Space does; a null button is
                // skipped.
                if (this.btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    btDeleteAfterSending.Checked = !btDeleteAfterSending.Checked;
                    return true;
                }
                if (this.btPrint != null && btPrint.Focused)
                {
                    btPrint.Checked = !btPrint.Checked;
                    return true;
                }
                if (this.btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    btFileAsPrivate.Checked = !btFileAsPrivate.Checked;
                    return true;
                }
                if (this.btCustom != null && btCustom.Focused)
                {
                    btCustom.Checked = !btCustom.Checked;
                    return true;
                }
                //Enter key is pressed - Browse
                else if (this.buttonBrowse.Focused)
                {
                    BrowseWorkSiteLocation();
                    return true;
                }
                //Enter key is pressed - Cancel
                else if (this.buttonCancel.Focused)
                {
                    buttonCancel_Click(this.buttonCancel, null);
                    return true;
                }
                //Enter key is pressed - Find in Locations 
                else if (this.buttonFind.Focused)
                {
                    try
                    {
                        DoWorkSpaceSearch();
                    }
                    catch (Exception Exc)
                    {
                        Log.Add(Debug.LogLevel.Error, "Error : " + Exc.Message, "ProcessCmdKey()");
                    }
                    return true;
                }
                else if (this.buttonNewSendAndFile.Focused)
                {
                    // Each flag is true if its option button exists, is enabled and is checked;
                    // otherwise it falls back to its registry bit, so a set bit cannot be switched
                    // off from the button. Example: filingOption 5 gives deleteEmail 1 and
                    // printEmail 4, so move and print are true even with both buttons unchecked,
                    // while fileAsPrivate and approve follow only their buttons.
                    int filingOption = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
                    int deleteEmail = filingOption & 1;	//binary for decimal 1
                    int filePrivate = filingOption & 2;	//binary for decimal 2
                    int printEmail = filingOption & 4;	//binary for decimal 4
                    int approveEmail = filingOption & 8;	//binary for decimal 8

                    // The same rule, button first and registry second, repeats for private, print
                    // and approve below.
                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                    {
                        move = true;
                    }
                    else
                    {
                        if (deleteEmail > 0)
                        {
                            move = true;
                        }
                        else
                        {
                            move = false;
                        }
                    }
                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                    {
                        fileAsPrivate = true;
                    }
                    else
                    {
                        if (filePrivate > 0)
                        {
                            fileAsPrivate = true;
                        }
                        else
                        {
                            fileAsPrivate = false;
                        }
                    }
                    if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                    {
                        print = true;
                    }
                    else
                    {
                        if (printEmail > 0)
                        {
                            print = true;
                        }
                        else
                        {
                            print = false;
                        }
                    }
                    if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                    {
                        approve = true;
                    }
                    else
                    {
                        if (approveEmail > 0)
                        {
                            approve = true;
                        }
                        else
                        {
                            approve = false;
                        }
                    }
                    DoSendAndFile();
                    return true;
                }
                else if (this.buttonSendOnly.Focused)
                {
                    DoSendOnly();
                    return true;
                }
                else
                {
                    // No listed control matched, so Enter falls back to the default filing action
                    // rather than to the base handler.
                    DoDefaultFilingAction();
                    return true;
                }
            }
            else if (keyData == Keys.Space)
            {
                // Space toggles a focused option button; if none has focus, the key goes on to
                // base.ProcessCmdKey.
                if (this.btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    btDeleteAfterSending.Checked = !btDeleteAfterSending.Checked;
                    return true;
                }
                if (this.btPrint != null && btPrint.Focused)
                {
                    btPrint.Checked = !btPrint.Checked;
                    return true;
                }
                if (this.btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    btFileAsPrivate.Checked = !btFileAsPrivate.Checked;
                    return true;
                }
                if (this.btCustom != null && btCustom.Focused)
                {
                    btCustom.Checked = !btCustom.Checked;
                    return true;
                }
            }
            else if (keyData == Keys.Down) //down arrow key
            {
                // Down arrow moves into the locations tree from anywhere except the client and
                // matter boxes; from those two boxes the key passes to the base handler.
                if (!this.textBoxClient.Focused && !this.textBoxMatter.Focused)
                {
                    SelectDefaultTreeViewItem();
                    return true;
                }
            }
            else if (keyData == Keys.Tab)
            {
                // Tab follows a fixed forward order: Cancel goes to the search box, Find to the
                // tree and Browse to the filing options. From there focus runs through whichever
                // option buttons exist and on to Send Only, and the tree goes to Browse. Any other
                // focus falls through to base.ProcessCmdKey.
                if (this.buttonCancel.Focused)
                {
                    sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    return true;
                }
                else if (this.buttonFind.Focused)
                {
                    SelectDefaultTreeViewItem();
                    return true;
                }
                else if (this.buttonBrowse.Focused)
                {
                    SelectFilingOptions();
                    return true;
                }
                else if (this.btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    // The tree selection is captured before focus moves and written back
                    // afterwards, so leaving the option buttons keeps the chosen location
                    // selected.
                    DevComponents.AdvTree.Node selNode = this.advTreeWorkSpaceLocations.SelectedNode;

                    if (btPrint != null)
                    {
                        // The next existing option after Delete is picked in the order Print,
                        // Private, Custom; itemPanel1 gets focus first and the button second.
                        this.itemPanel1.Focus();
                        this.btPrint.Focus();
                        return true;
                    }
                    else if (btFileAsPrivate != null)
                    {
                        this.itemPanel1.Focus();
                        this.btFileAsPrivate.Focus();
                        return true;
                    }
                    else if (btCustom != null)
                    {
                        this.itemPanel1.Focus();
                        this.btCustom.Focus();
                        return true;
                    }
                    else
                    {
                        // When the last option is reached, the button gives up focus before Send
                        // Only takes it.
                        this.btDeleteAfterSending.ReleaseFocus();
                        this.buttonSendOnly.Focus();
                        this.advTreeWorkSpaceLocations.SelectedNode = selNode;
                        return true;
                    }
                }
                else if (this.btPrint != null && btPrint.Focused)
                {
                    DevComponents.AdvTree.Node selNode = this.advTreeWorkSpaceLocations.SelectedNode;

                    if (btFileAsPrivate != null)
                    {
                        this.itemPanel1.Focus();
                        this.btFileAsPrivate.Focus();
                        return true;
                    }
                    else if (btCustom != null)
                    {
                        this.itemPanel1.Focus();
                        this.btCustom.Focus();
                        return true;
                    }
                    else
                    {
                        this.btPrint.ReleaseFocus();
                        this.buttonSendOnly.Focus();
                        this.advTreeWorkSpaceLocations.SelectedNode = selNode;
                        return true;
                    }
                }
                else if (this.btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    DevComponents.AdvTree.Node selNode = this.advTreeWorkSpaceLocations.SelectedNode;

                    if (this.btCustom != null)
                    {
                        this.itemPanel1.Focus();
                        this.btCustom.Focus();
                        return true;
                    }
                    else
                    {
                        this.btFileAsPrivate.ReleaseFocus();
                        this.buttonSendOnly.Focus();
                        this.advTreeWorkSpaceLocations.SelectedNode = selNode;
                        return true;
                    }
                }
                else if (this.btCustom != null && btCustom.Focused)
                {
                    DevComponents.AdvTree.Node selNode = this.advTreeWorkSpaceLocations.SelectedNode;

                    this.btCustom.ReleaseFocus();
                    this.buttonSendOnly.Focus();
                    this.advTreeWorkSpaceLocations.SelectedNode = selNode;
                    return true;
                }
                else if (this.advTreeWorkSpaceLocations.Focused)
                {
                    this.buttonBrowse.Focus();
                    return true;
                }
            }
            else if (keyData == (Keys.Space | Keys.Back | Keys.LButton | Keys.ShiftKey | Keys.Control))
            {
                // This combined key value and Ctrl+NumPad9 both put focus in the search text box,
                // while Ctrl+A selects the search text instead.
                sendAndFileSearchBoxControl1.FocusSearchTextBox();
                return true;
            }
            else if (keyData == (Keys.A | Keys.Control))
            {
                sendAndFileSearchBoxControl1.SelectSearchTextBox();
                return true;
            }
            else if (keyData == (Keys.NumPad9 | Keys.Control))
            {
                sendAndFileSearchBoxControl1.FocusSearchTextBox();
                return true;
            }
            else if (keyData == (Keys.F | Keys.Alt))
            {
                // Alt+F runs the workspace search. This branch does not return, so the key still
                // reaches base.ProcessCmdKey afterwards, as do the other Alt, combined-key and F2
                // branches below.
                try
                {
                    DoWorkSpaceSearch();
                }
                catch (Exception Exc)
                {
                    Log.Add(Debug.LogLevel.Error, "Error : " + Exc.Message + Exc.StackTrace, "ProcessCMdKey()");
                }
            }
            else if (keyData == (Keys.S | Keys.Alt))
            {
                // Alt+S applies the same button-or-registry rule as the Send and File button, but
                // only while that button is visible.
                if (buttonNewSendAndFile != null && buttonNewSendAndFile.Visible)
                {
                    int filingOption = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
                    int deleteEmail = filingOption & 1;	//binary for decimal 1
                    int filePrivate = filingOption & 2;	//binary for decimal 2
                    int printEmail = filingOption & 4;	//binary for decimal 4
                    int approveEmail = filingOption & 8;	//binary for decimal 8


                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                    {
                        move = true;
                    }
                    else
                    {
                        if (deleteEmail > 0)
                        {
                            move = true;
                        }
                        else
                        {
                            move = false;
                        }
                    }
                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                    {
                        fileAsPrivate = true;
                    }
                    else
                    {
                        if (filePrivate > 0)
                        {
                            fileAsPrivate = true;
                        }
                        else
                        {
                            fileAsPrivate = false;
                        }
                    }
                    if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                    {
                        print = true;
                    }
                    else
                    {
                        if (printEmail > 0)
                        {
                            print = true;
                        }
                        else
                        {
                            print = false;
                        }
                    }
                    if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                    {
                        approve = true;
                    }
                    else
                    {
                        if (approveEmail > 0)
                        {
                            approve = true;
                        }
                        else
                        {
                            approve = false;
                        }
                    }
                    DoSendAndFile();
                }
            }
            else if (keyData == (Keys.D | Keys.Alt))
            {
                // Alt+D, Alt+V and Alt+P toggle delete, private and print only while the matching
                // button is enabled; a disabled or missing button ignores the key.
                if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled)
                {
                    btDeleteAfterSending.Checked = !btDeleteAfterSending.Checked;
                }
            }
            else if (keyData == (Keys.V | Keys.Alt))
            {
                if (btFileAsPrivate != null && btFileAsPrivate.Enabled)
                {
                    btFileAsPrivate.Checked = !btFileAsPrivate.Checked;
                }
            }
            else if (keyData == (Keys.P | Keys.Alt))
            {
                if (btPrint != null && btPrint.Enabled)
                {
                    btPrint.Checked = !btPrint.Checked;
                }
            }
            else if (keyData == (Keys.A | Keys.Alt))
            {
                // With the filing option enabled in the registry, Alt+A sends, files and approves
                // in one step; otherwise it only toggles the custom button.
                if (registry.getEnableFilingOption())
                {
                    if (buttonNewSendAndFile != null && buttonNewSendAndFile.Visible)
                    {
                        // Unlike Alt+S, these flags come only from the buttons with no registry
                        // fallback, and approve is forced on whatever btCustom shows.
                        if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
                        {
                            move = true;
                        }
                        else
                        {
                            move = false;
                        }
                        if (btFileAsPrivate != null && btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
                        {
                            fileAsPrivate = true;
                        }
                        else
                        {
                            fileAsPrivate = false;
                        }
                        if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                        {
                            print = true;
                        }
                        else
                        {
                            print = false;
                        }
                        approve = true;
                        this.currentFilingAction = enumFilingOptions.SendFileApprove;
                        DoSendAndFile();
                    }
                }
                else
                {
                    if (btCustom != null && btCustom.Enabled)
                    {
                        btCustom.Checked = !btCustom.Checked;
                    }
                }
            }
            else if (keyData == (Keys.O | Keys.Alt))
            {
                // Alt+O sends without filing; when the filing option is enabled, the pending
                // action is first marked as skip-filing.
                if (buttonSendOnly != null && buttonSendOnly.Visible)
                {

                    if (registry.getEnableFilingOption())
                    {
                        this.currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
                    }
                    DoSendOnly();
                }
            }
            else if (keyData == (Keys.Space | Keys.RButton | Keys.MButton | Keys.Alt))
            {
                // Because ShowDropDown flips toggleLookUp, this branch closes an open lookup area
                // and stores false, and the next branch opens a closed one and stores true; a
                // state that is already right is stored as it is. In offsite mode ShowDropDown
                // returns without flipping, so the current value is stored.
                if (toggleLookUp)
                {
                    ShowDropDown();
                }
                RegistryHandler.SetEnableClientMatterDropDown(toggleLookUp);
            }
            else if (keyData == (Keys.Space | Keys.Back | Keys.Alt))
            {
                if (!toggleLookUp)
                {
                    ShowDropDown();
                }
                RegistryHandler.SetEnableClientMatterDropDown(toggleLookUp);
            }
            else if (keyData == (Keys.F2))
            {
                // F2 refreshes offsite mode first and opens the client or matter lookup only when
                // online, and only for the box that has focus.
                GetOffSiteMode();

                if (!m_bOffsite)
                {
                    if (this.textBoxClient.Focused)
                    {
                        ShowClientLookup();
                    }
                    else if (this.textBoxMatter.Focused)
                    {
                        ShowMatterLookup();
                    }
                }
            }
            else if (!sendAndFileSearchBoxControl1.IsFocused() && (Keys.O == keyData || Keys.S == keyData || Keys.B == keyData))
            {
                // Bare O, S and B outside the search control are swallowed unless the client or
                // matter box has focus, in which case they go to the base handler.
                return (this.textBoxClient.Focused || this.textBoxMatter.Focused) ? base.ProcessCmdKey(ref msg, keyData) : true;
            }
            else if (keyData == (Keys.LButton | Keys.Back | Keys.Shift))
            {
                // This combined key walks focus backwards through the same order as Tab and
                // further. The order is Cancel, Send and File, Send Only, the existing option
                // buttons in reverse, Browse, the tree, then Find or the search box. From Find it
                // goes through the visible matter and client controls to the search box, and from
                // the search box back to Cancel. The branch returns true even if no listed control
                // had focus.
                if (this.buttonCancel.Focused)
                {
                    buttonNewSendAndFile.Focus();
                }
                else if (this.buttonNewSendAndFile.Focused)
                {
                    buttonSendOnly.Focus();
                }
                else if (this.buttonSendOnly.Focused)
                {
                    this.itemPanel1.Focus();
                    if (btCustom != null)
                    {
                        btCustom.Focus();
                    }
                    else if (btFileAsPrivate != null)
                    {
                        btFileAsPrivate.Focus();
                    }
                    else if (btPrint != null)
                    {
                        btPrint.Focus();
                    }
                    else if (btDeleteAfterSending != null)
                    {
                        btDeleteAfterSending.Focus();
                    }
                    else
                    {
                        buttonBrowse.Focus();
                    }
                }
                else if (this.btCustom != null && btCustom.Focused)
                {
                    this.itemPanel1.Focus();
                    btCustom.ReleaseFocus();
                    if (btFileAsPrivate != null)
                    {
                        btFileAsPrivate.Focus();
                    }
                    else if (btPrint != null)
                    {
                        btPrint.Focus();
                    }
                    else if (btDeleteAfterSending != null)
                    {
                        btDeleteAfterSending.Focus();
                    }
                    else
                    {
                        buttonBrowse.Focus();
                    }
                }
                else if (this.btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    this.itemPanel1.Focus();
                    btFileAsPrivate.ReleaseFocus();
                    if (btPrint != null)
                    {
                        btPrint.Focus();
                    }
                    else if (btDeleteAfterSending != null)
                    {
                        btDeleteAfterSending.Focus();
                    }
                    else
                    {
                        buttonBrowse.Focus();
                    }
                }
                else if (this.btPrint != null && btPrint.Focused)
                {
                    this.itemPanel1.Focus();
                    btPrint.ReleaseFocus();
                    if (btDeleteAfterSending != null)
                    {
                        btDeleteAfterSending.Focus();
                    }
                    else
                    {
                        buttonBrowse.Focus();
                    }
                }
                else if (this.btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    btDeleteAfterSending.ReleaseFocus();
                    buttonBrowse.Focus();
                }
                else if (this.buttonBrowse.Focused)
                {
                    SelectDefaultTreeViewItem();
                }
                else if (this.advTreeWorkSpaceLocations.Focused)
                {
                    // The tree selection is saved and restored around the focus change, so
                    // stepping out of the tree keeps the chosen node.
                    DevComponents.AdvTree.Node selNode = this.advTreeWorkSpaceLocations.SelectedNode;
                    if (buttonFind != null && buttonFind.Visible)
                    {
                        buttonFind.Focus();
                    }
                    else
                    {
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                    this.advTreeWorkSpaceLocations.SelectedNode = selNode;
                }
                else if (buttonFind != null && buttonFind.Visible && buttonFind.Focused) //Client Find Btn
                {
                    if (buttonMatter != null && buttonMatter.Visible)
                    {
                        buttonMatter.Focus();
                    }
                    else if (textBoxMatter != null && textBoxMatter.Visible)
                    {
                        textBoxMatter.Focus();
                    }
                    else if (buttonClient != null && buttonClient.Visible)
                    {
                        buttonClient.Focus();
                    }
                    else if (textBoxClient != null && textBoxClient.Visible)
                    {
                        textBoxClient.Focus();
                    }
                    else
                    {
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                }
                else if (buttonMatter != null && buttonMatter.Visible && buttonMatter.Focused) //Matter Find Btn
                {
                    if (textBoxMatter != null && textBoxMatter.Visible)
                    {
                        textBoxMatter.Focus();
                    }
                    else if (buttonClient != null && buttonClient.Visible)
                    {
                        buttonClient.Focus();
                    }
                    else if (textBoxClient != null && textBoxClient.Visible)
                    {
                        textBoxClient.Focus();
                    }
                    else
                    {
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                }
                else if (textBoxMatter != null && textBoxMatter.Visible && textBoxMatter.Focused)
                {
                    if (buttonClient != null && buttonClient.Visible)
                    {
                        buttonClient.Focus();
                    }
                    else if (textBoxClient != null && textBoxClient.Visible)
                    {
                        textBoxClient.Focus();
                    }
                    else
                    {
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                }
                else if (buttonClient != null && buttonClient.Visible && buttonClient.Focused)
                {
                    if (textBoxClient != null && textBoxClient.Visible)
                    {
                        textBoxClient.Focus();
                    }
                    else
                    {
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                }
                else if (textBoxClient != null && textBoxClient.Visible && textBoxClient.Focused)
                {
                    sendAndFileSearchBoxControl1.FocusSearchTextBox();
                }
                else if (this.sendAndFileSearchBoxControl1.IsFocused())
                {
                    buttonCancel.Focus();
                }
                return true;
            }

            // Keys not consumed above, including those from branches that do not return, get the
            // standard form handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Stores the state the lookup area will have once ShowDropDown flips toggleLookUp, then
        /// calls ShowDropDown. In offsite mode ShowDropDown returns before changing anything.
        /// </summary>
        private void buttonLookUp_Click(object sender, EventArgs e)
        {
            RegistryHandler.SetEnableClientMatterDropDown(!this.toggleLookUp);
            ShowDropDown();
        }

        /// <summary>
        /// Toggles the client/matter lookup area. When toggleLookUp is false it shows the separator
        /// group and pushes the locations tree down; otherwise it hides the group and pulls the
        /// tree back up. Either way it clears both text boxes and flips toggleLookUp. With
        /// initialize true and toggleLookUp true, the layout is left alone, but the boxes are still
        /// cleared and the flag still flips.
        /// </summary>
        private void ShowDropDown(bool initialize = false)
        {
            // Offsite mode is refreshed here; when it is set, nothing changes, including
            // toggleLookUp.
            GetOffSiteMode();

            if (m_bOffsite)
            {
                //Do not show Client Matter LookUp
                return;
            }

            int padding = 5;

            // The 5-pixel gap is scaled from 96 DPI with integer division. At 144 DPI it is 5 *
            // 144 / 96 = 7 (7.5 truncated); at 96 DPI it stays 5. This assignment always replaces
            // the initial value.
            padding = (5 * _currentDPI / 96);

            if (!this.toggleLookUp)//true:Collapse, false:Expand
            {
                groupBoxClientMatterOptionsSeparator.Visible = true;
                groupBoxClientMatterOptionsSeparator.Location = new System.Drawing.Point(sendAndFileSearchBoxControl1.Location.X, sendAndFileSearchBoxControl1.Bottom + padding);

                // The tree moves down from where it is now by the group's height plus the gap, so
                // this relies on the tree sitting at the collapsed position; alternating calls
                // keep that true. Its height then fills the space down to the Browse button.
                // Example: tree top 150, Browse at 400 and gap 5 give a height of 400 - 150 - 5 =
                // 245.
                advTreeWorkSpaceLocations.Location = new System.Drawing.Point(advTreeWorkSpaceLocations.Location.X, advTreeWorkSpaceLocations.Location.Y + groupBoxClientMatterOptionsSeparator.Height + padding);
                advTreeWorkSpaceLocations.Width = groupBoxClientMatterOptionsSeparator.Width;
                advTreeWorkSpaceLocations.Height = this.buttonBrowse.Location.Y - this.advTreeWorkSpaceLocations.Location.Y - padding;

                this.textBoxClient.Focus();
                buttonLookUp.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.collapseqb, SystemInformation.SmallIconSize).ToBitmap();
                this.toolTip1.SetToolTip(this.buttonLookUp, WorkSiteEmailManagement.Properties.Resources.toolTipHideFilingOptions);
            }
            else if (!initialize)
            {
                groupBoxClientMatterOptionsSeparator.Visible = false;
                // Collapsing puts the tree back at the group's top edge and works out the height
                // down to the Browse button again.
                advTreeWorkSpaceLocations.Location = new System.Drawing.Point(advTreeWorkSpaceLocations.Location.X, groupBoxClientMatterOptionsSeparator.Top);
                advTreeWorkSpaceLocations.Width = groupBoxClientMatterOptionsSeparator.Width;
                advTreeWorkSpaceLocations.Height = this.buttonBrowse.Location.Y - this.advTreeWorkSpaceLocations.Location.Y - padding;

                buttonLookUp.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.expandqb, SystemInformation.SmallIconSize).ToBitmap();
                this.toolTip1.SetToolTip(this.buttonLookUp, WorkSiteEmailManagement.Properties.Resources.toolTipShowFilingOptions);
            }

            // The client and matter boxes are cleared on every call that passes the offsite check,
            // whether the area opened, closed or was only initialized.
            this.textBoxClient.Text = "";
            this.textBoxMatter.Text = "";
            this.toggleLookUp = !this.toggleLookUp;
        }

        //EMMBO-16154 Start
        private TagData getTagData(TagItems items)
        {
            // Turns a TagItems entry into TagData for filing: it finds the folder object,
            // refreshes it, and builds a tag string from the folder's database and folder ID. It
            // returns null when items is null, the folder can't be found or refreshed,
            // registry.Databases is null, or the folder's database is not in it. Exceptions
            // outside the inner tries are swallowed, and whatever tagData holds at that point is
            // returned; that can be a partly filled object if the failure comes after it is
            // created.
            Log.Add(Debug.LogLevel.Debugging, "Enter getTagData()", "FileEmail");

            TagData tagData = null;
            IMan3dll.IManFolder objFolder = null;

            try
            {
                if (items != null)
                {
                    if (items.objData == null)
                    {
                        // Without a preloaded object, the folder is looked up by its moniker
                        // string through the offsite store or the live DMS. The choice depends on
                        // m_bOffsite as it stands, since this method does not refresh that flag.
                        string strMoniker = items.objID;

                        if (m_bOffsite) //EMMBO-16154, next localized resource for offline not working 
                        {
                            Log.Add(Debug.LogLevel.Debugging, "Mode is offline", "FileEmail");
                            
                            bool failed = false;

                            try
                            {
                                objFolder = (IMan3dll.IManFolder)dms.GetOffSiteDMS().GetObjectBySID(strMoniker);
                            }
                            catch (Exception ex)
                            {
                                failed = true;
                                Log.Add(Debug.LogLevel.Error, "GetOffSiteDMS()::GetObjectBySID() failed - getTagData() -- " + ex.Message + ex.StackTrace, "FileEmail");
                            }

                            if (failed) //If not found, retry with the session's server name in the moniker
                            {
                                // The retry swaps the server segment between "!session:" and
                                // ":!database:" for the current session's server name. Substring
                                // starts 9 characters past index1, which is the length of
                                // "!session:". Example: in "...!session:OLD:!database:..." the
                                // segment is "OLD", and it is replaced by session.ServerName.
                                int index1 = strMoniker.IndexOf("!session:");
                                int index2 = strMoniker.IndexOf(":!database:");
                                                                
                                if (index1 >= 0 && index2 >= 0)
                                {
                                    IMan3dll.IManSession session = dms.Session;

                                    if (session != null)
                                    {
                                        string serverName = session.ServerName;
                                        string subStr = strMoniker.Substring(index1 + 9, index2 - index1 - 9);
                                        // String.Replace changes every occurrence of the segment
                                        // anywhere in the moniker, not only the session part. An
                                        // empty segment makes Replace throw, and the outer catch
                                        // absorbs that, giving null.
                                        string newOffSiteMoniker = strMoniker.Replace(subStr, serverName);

                                        try
                                        {
                                            objFolder = (IMan3dll.IManFolder)dms.GetOffSiteDMS().GetObjectBySID(newOffSiteMoniker);
                                        }
                                        catch (Exception ex)
                                        {
                                            // If the retry also fails, objFolder stays null and
                                            // the method returns null.
                                            Log.Add(Debug.LogLevel.Error, "GetOffSiteDMS()::GetObjectBySID() failed - getTagData() : newOffSiteMoniker ***** -- " + ex.Message + ex.StackTrace, "FileEmail");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.Add(Debug.LogLevel.Debugging, "Mode is online", "FileEmail");
                            try
                            {
                                // A failed online lookup is logged and leaves objFolder null.
                                objFolder = (IMan3dll.IManFolder)dms.GetObjectByID(strMoniker);
                            }
                            catch
                            {
                                Log.Add(Debug.LogLevel.Error, "GetObjectBySID() failed - getTagData()", "FileEmail");
                            }
                        }
                    }
                    else
                    {
                        // A preloaded object that is not a folder becomes null through the as
                        // cast, giving a null result.
                        objFolder = (items.objData as IMan3dll.IManFolder);
                    }
                }

                if (objFolder != null)
                {
                    try
                    {
                        // If Refresh throws, the folder is dropped and the result is null.
                        objFolder.Refresh();
                    }
                    catch
                    {
                        objFolder = null;
                    }
                }
                if (objFolder != null)
                {
                    Log.Add(Debug.LogLevel.Debugging, "Valid folder object", "FileEmail");
                    tagData = new TagData();
                    // The tag carries the folder's database, the folder itself and its object ID
                    // as the moniker, alongside the tagItem string built below.
                    tagData.interfaceObject = objFolder.Database;
                    tagData.objFolder = objFolder;
                    tagData.moniker = objFolder.ObjectID;

                    if (registry.Databases != null)
                    {
                        // The suffix depends on the fileAsPrivate field as it stands when this
                        // runs. Example: if the registry entry for the database prints as 7 and
                        // FolderID is 1234, the tag is "7.FID1234", or "7.FIDX1234" when filing as
                        // private.
                        System.String ext = ".FID";

                        if (fileAsPrivate)
                        {
                            ext = ".FIDX";
                        }

                        // registry.Databases is looked up by the upper-cased database name; if the
                        // name is not found, the whole result becomes null.
                        if (registry.Databases.ContainsKey(objFolder.Database.Name.ToUpper()))
                        {
                            tagData.tagItem = registry.Databases[objFolder.Database.Name.ToUpper()].ToString() + ext + objFolder.FolderID.ToString();
                        }
                        else
                        {
                            tagData = null;
                        }
                    }
                    else
                    {
                        tagData = null;
                    }
                }
            }
            catch
            {

            }

            // The exit is logged on every path, including after a swallowed exception.
            Log.Add(Debug.LogLevel.Debugging, "Exit getTagData()", "FileEmail");
            return tagData;
        }
        //EMMBO-16154 End
    }
}
