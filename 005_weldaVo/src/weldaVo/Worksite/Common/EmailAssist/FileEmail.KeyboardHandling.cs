/*
 * Turns keystrokes in the filing dialog into filing actions and focus moves, and holds the helpers
 * those keys and buttons lead to. ProcessCmdKey reads which control has focus and the current
 * filing action, then sends Enter, Space, Tab, arrow and Alt shortcuts to searching, send-only,
 * send-and-file, cancel or checkbox toggles. Before filing, the send-and-file paths fill the
 * shared move, fileAsPrivate, print and approve fields. The other methods fill the recent-search
 * menu, highlight a workspace's default email folder, show or hide the client/matter lookup
 * fields, and resolve a tag item into a folder and a tag string for filing.
 */
#region Namespace Imports
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Tree;
using DevComponents.AdvTree;
using System.Security;
using System.Diagnostics;
using weldaVo.Worksite.Common.EmailAssist.AnalyticsMessage;
using weldaVo.Worksite.Common.EmailAssist.DataProvider;
using Microsoft.Win32;
using System.Drawing;
using weldaVo.Worksite.Common.Util;
using Com.Jaldenex.WorkSite.weldaVo;
using WorkSiteEmailManagement;
using Interop.NRTEXCHLib;
#endregion

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class FileEmail : Form
    {
        /// <summary>
        /// Catches keys before the focused control sees them. Returning true consumes the key, and
        /// anything not handled here falls through to base.ProcessCmdKey at the end. Branch order
        /// matters: the focus tests are checked top to bottom, so an earlier, more specific test
        /// wins over a later general one.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // look for the return key press
            if (keyData == Keys.Return)
            {

                //DEFAULT ACTION - Bug BULLETPROOF-2218  
                // Recording the Default Action
                if (currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
                {
                    // When send-only is the recorded default action, Enter sends without filing,
                    // whatever control has focus.
                    DoSendOnly();
                    return true;
                }

                // A recorded Cancel default makes Enter close the dialog and still raise the send
                // event with true, instead of running any focus-specific action.
                if (currentFilingAction == enumFilingOptions.Cancel)
                {
                    try
                    {
                        // Clears the cancel-clicked flag and sets optionMode to 4 before closing;
                        // the action is set to Cancel again after Close, before Fire_OnSend reads
                        // the state.
                        cancelButtonClicked = false;
                        optionMode = 4;
                        this.Close();
                        currentFilingAction = enumFilingOptions.Cancel;
                        Fire_OnSend(true);
                    }
                    catch (Exception e)
                    {
                        // A failure while closing is logged with its stack trace, and the key is
                        // still consumed.
                        Log.Add(0, "ERROR: FileEmail.ProcessCmdKey -" + e.Message + "-" + e.StackTrace, "FileEmail");
                    }
                    return true;
                }

                
                // In the client or matter text box, Enter runs the workspace search instead of
                // filing.
                if (textBoxClient.Focused || textBoxMatter.Focused)
                {
                    DoWorkSpaceSearch();
                    return true;
                }
                else if (sendAndFileSearchBoxControl1.SearchTextBox.Focused && advTreeWorkSpaceLocations.SelectedNode != null && recentSearchItem)
                {
                    // This test comes before the general search-box test below. With a tree node
                    // selected and a recent search item chosen, Enter files to that node instead
                    // of running a new search.
                    DoDefaultFilingAction();
                    return true;
                }
                else if (sendAndFileSearchBoxControl1 != null && (sendAndFileSearchBoxControl1.IsFocused())) //BULLETPROOF_1030
                {
                    // Any other Enter in the search box control starts a search.
                    sendAndFileSearchBoxControl1.DoSearch();
                    return true;
                }
                else if (btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    // Enter on one of the four filing-option checkboxes toggles it, the same as
                    // Space does further down.
                    btDeleteAfterSending.Checked = !btDeleteAfterSending.Checked;
                    return true;
                }
                else if (btPrint != null && btPrint.Focused)
                {
                    btPrint.Checked = !btPrint.Checked;
                    return true;
                }
                else if (btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    btFileAsPrivate.Checked = !btFileAsPrivate.Checked;
                    return true;
                }
                else if (btCustom != null && btCustom.Focused)
                {
                    btCustom.Checked = !btCustom.Checked;
                    return true;
                }
                else if (buttonBrowse.Focused)
                {
                    // Enter on Browse opens location browsing with argument 0, not the registry
                    // AutoBrowse value that Browse() passes.
                    this.BrowseWorkSiteLocation(0);
                    return true;
                }
                else if (buttonCancel.Focused)
                {
                    // Invokes the Cancel button's click handler directly, with null event
                    // arguments.
                    this.buttonCancel_Click(buttonCancel, null);
                    return true;
                }
                else if (buttonFind.Focused)
                {
                    //START - bug# 1766 Client Matter fields to use Worspace Search algorithm
                    try
                    {
                        // Search errors from the Find button are logged and the key is still
                        // consumed, so the dialog stays open.
                        DoWorkSpaceSearch();
                    }
                    catch (Exception e)
                    {
                        Log.Add(0, "Error : " + e.Message, "ProcessCmdKey()");
                    }
                    //END - bug# 1766 Client Matter fields to use Worspace Search algorithm
                    return true;
                }
                else if (buttonNewSendAndFile.Focused)
                {
                    // last options
                    int filingOptions = registry.getDefaultFilingOptions(Util.ToolbarContainer.SendAndFileDialog);
                    // The registry default is a bit mask: 1 delete after sending, 2 file as
                    // private, 4 print, 8 custom action. For example, 5 sets the delete and print
                    // bits, so move and print come out true even when their checkboxes are
                    // unchecked.
                    int deleteAfterSendingOption = filingOptions & 1;
                    int fileAsPrivateOption = filingOptions & 2;
                    int printOption = filingOptions & 4;
                    int customActionOption = filingOptions & 8;
                    // FILE AND SEND
                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled &&
                        btDeleteAfterSending.Checked)
                    {
                        // Each option is true if its checkbox exists, is enabled and is checked,
                        // or else if its registry bit is set. An unchecked box therefore cannot
                        // turn off an option the registry default turns on.
                        move = true;
                    }
                    else if (deleteAfterSendingOption > 0)
                    {
                        move = true;
                    }
                    else
                    {
                        move = false;
                    }

                    // Same rule for filing as private; fileAsPrivate later chooses the ".FIDX"
                    // suffix in getTagData.
                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled &&
                        btFileAsPrivate.Checked)
                    {
                        fileAsPrivate = true;
                    }
                    else if (fileAsPrivateOption > 0)
                    {
                        fileAsPrivate = true;
                    }
                    else
                    {
                        fileAsPrivate = false;
                    }

                    // Same rule for printing, using bit 4.
                    if (btPrint != null && btPrint.Enabled && btPrint.Checked)
                    {
                        print = true;
                    }
                    else if (printOption > 0)
                    {
                        print = true;
                    }
                    else
                    {
                        print = false;
                    }

                    // Same rule for the custom action, using bit 8; it is stored in the approve
                    // field.
                    if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                    {
                        approve = true;
                    }
                    else if (customActionOption > 0)
                    {
                        approve = true;
                    }
                    else
                    {
                        approve = false;
                    }

                    //file and send
                    this.DoSendAndFile();

                    return true;
                }
                else if (buttonSendOnly.Focused)
                {
                    DoSendOnly();
                    return true;
                }

                // Enter with no matching focused control runs the default filing action, and the
                // key is always consumed.
                DoDefaultFilingAction();
                return true;

            }
            // look for space on checkboxes
            else if (keyData == Keys.Space)
            {
                // Space toggles whichever filing-option checkbox has focus. If none does, it goes
                // on to base processing.
                if (btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    btDeleteAfterSending.Checked = !btDeleteAfterSending.Checked;
                    return true;
                }
                else if (btPrint != null && btPrint.Focused)
                {
                    btPrint.Checked = !btPrint.Checked;
                    return true;
                }
                else if (btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    btFileAsPrivate.Checked = !btFileAsPrivate.Checked;
                    return true;
                }
                else if (btCustom != null && btCustom.Focused)
                {
                    btCustom.Checked = !btCustom.Checked;
                    return true;
                }
            }
            else if (keyData == Keys.Down)
            {
                // Down arrow outside the client and matter boxes jumps into the location tree.
                // Inside those boxes it is left to the control.
                if (!textBoxClient.Focused && !textBoxMatter.Focused)
                {
                    SelectDefaultTreeViewItem();
                    return true;
                }             
            }
            // tab functionality
            else if (keyData == Keys.Tab)
            {
                // Forward Tab uses its own order: Cancel to search box, Find to tree, Browse to
                // filing options, then through the checkboxes to Send Only, and tree to Browse.
                if (buttonCancel.Focused)
                {
                    this.sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    return true;
                }
                else if (buttonFind.Focused)
                {
                    SelectDefaultTreeViewItem();
                    return true;
                }
                else if (buttonBrowse.Focused)
                {
                        // From Browse, Tab moves to the filing options.
                        SelectFilingOptions();
                    return true;
                }
                else if (btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                {
                    // The selected tree node is saved before focus moves and put back on the
                    // branch that leaves the checkboxes, so the location choice survives the focus
                    // change.
                    DevComponents.AdvTree.Node selNode = advTreeWorkSpaceLocations.SelectedNode;

                         if (btPrint != null)
                         {
                             // The item panel is focused first, then the next checkbox inside it.
                             // Checkboxes that don't exist (null) are skipped in the order print,
                             // private, custom.
                             itemPanel1.Focus();
                             btPrint.Focus();
                             return true;
                         }
                         else if (btFileAsPrivate != null)
                         {
                             itemPanel1.Focus();
                             btFileAsPrivate.Focus();
                             return true;
                         }
                         else if (btCustom != null)
                         {
                             itemPanel1.Focus();
                             btCustom.Focus();
                             return true;
                         }
                         else
                         {
                             // With no later checkbox, focus leaves the panel for Send Only and
                             // the saved tree selection is restored.
                             btDeleteAfterSending.ReleaseFocus();
                             buttonSendOnly.Focus();
                             advTreeWorkSpaceLocations.SelectedNode = selNode;
                             return true;
                         }
                }
                else if (btPrint != null && btPrint.Focused)
                {
                    // From Print, Tab skips to the next existing checkbox, or goes out to Send
                    // Only.
                    DevComponents.AdvTree.Node selNode = advTreeWorkSpaceLocations.SelectedNode;

                     if (btFileAsPrivate != null)
                     {
                         itemPanel1.Focus();
                         btFileAsPrivate.Focus();
                         return true;
                     }
                     else if (btCustom != null)
                     {
                         itemPanel1.Focus();
                         btCustom.Focus();
                         return true;
                     }
                     else
                    {
                        // Leaving the checkbox group: drop the item's focus, focus Send Only, then
                        // restore the tree selection.
                        btPrint.ReleaseFocus();
                        buttonSendOnly.Focus();
                        advTreeWorkSpaceLocations.SelectedNode = selNode;
                    }
                    
                    return true;
                }
                else if (btFileAsPrivate != null && btFileAsPrivate.Focused)
                {
                    DevComponents.AdvTree.Node selNode = advTreeWorkSpaceLocations.SelectedNode;

                    if (btCustom != null)
                    {
                        itemPanel1.Focus();
                        btCustom.Focus();
                        return true;
                    }
                    else
                    {
                        btFileAsPrivate.ReleaseFocus();
                        buttonSendOnly.Focus();
                        advTreeWorkSpaceLocations.SelectedNode = selNode;
                    }
                    return true;
                }
                else if (btCustom != null && btCustom.Focused)
                {
                    // Custom is the last checkbox, so Tab always goes out to Send Only, keeping
                    // the tree selection.
                    DevComponents.AdvTree.Node selNode = advTreeWorkSpaceLocations.SelectedNode;

                    btCustom.ReleaseFocus();
                    buttonSendOnly.Focus();
                    advTreeWorkSpaceLocations.SelectedNode = selNode;
                    return true;
                }
                else if (advTreeWorkSpaceLocations.Focused)
                {
                    // From the tree, Tab goes to Browse. Tab on any other control falls through to
                    // base handling.
                    this.buttonBrowse.Focus();
                    return true;
                }
            }
            else
            {
                // check for keys bound to actions
                if (keyData == (Keys.LButton | Keys.Back | Keys.Space | Keys.ShiftKey | Keys.Control))
                {
                    // This combined key value focuses the search text box.
                    sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    return true;
                }
                else if (keyData == (Keys.A | Keys.Control))
                {
                    // Ctrl+A selects the text in the search box instead of the focused control's
                    // default select-all.
                    sendAndFileSearchBoxControl1.SelectSearchTextBox();
                    return true;
                }
                else if (keyData == (Keys.NumPad9 | Keys.Control))
                {
                    this.sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    return true;
                }
                else if (keyData == (Keys.F | Keys.Alt))
                {
                    //START - bug# 1766 Client Matter fields to use Worspace Search algorithm
                    try
                    {
                        // Alt+F runs the workspace search. Errors are logged, and the key is not
                        // consumed, so it also reaches base processing.
                        DoWorkSpaceSearch();
                    }
                    catch (Exception e)
                    {
                        Log.Add(0, "Error : " + e.Message + e.StackTrace, "ProcessCMdKey()");
                    }
                    //END - bug# 1766 Client Matter fields to use Worspace Search algorithm
                }
                else if (keyData == (Keys.S | Keys.Alt))
                {
                    // FILE AND SEND
                    if (buttonNewSendAndFile != null && buttonNewSendAndFile.Visible)
                    {
                        // last options
                        int filingOptions = registry.getDefaultFilingOptions(Util.ToolbarContainer.SendAndFileDialog);
                        // Alt+S builds the options with the same checkbox-or-registry-bit rule as
                        // Enter on the send-and-file button, but only while that button is
                        // visible.
                        int deleteAfterSendingOption = filingOptions & 1;
                        int fileAsPrivateOption = filingOptions & 2;
                        int printOption = filingOptions & 4;
                        int customActionOption = filingOptions & 8;

                        // A checked and enabled checkbox, or a set registry bit, turns the option
                        // on; otherwise it is off.
                        if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled &&
                            btDeleteAfterSending.Checked)
                        {
                            move = true;
                        }
                        else if (deleteAfterSendingOption > 0)
                        {
                            move = true;
                        }
                        else
                        {
                            move = false;
                        }

                        if (btFileAsPrivate != null && btFileAsPrivate.Enabled &&
                            btFileAsPrivate.Checked)
                        {
                            fileAsPrivate = true;
                        }
                        else if (fileAsPrivateOption > 0)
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
                        else if (printOption > 0)
                        {
                            print = true;
                        }
                        else
                        {
                            print = false;
                        }

                        if (btCustom != null && btCustom.Enabled && btCustom.Checked)
                        {
                            approve = true;
                        }
                        else if (customActionOption > 0)
                        {
                            approve = true;
                        }
                        else
                        {
                            approve = false;
                        }

                        // file and send
                        this.DoSendAndFile();
                    }
                }
                else if (keyData == (Keys.D | Keys.Alt))
                {
                    // Alt+D, Alt+V and Alt+P toggle their checkboxes only when they exist and are
                    // enabled, whatever has focus.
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
                    // Alt+A has two meanings. When the filing option is enabled in the registry it
                    // files with approval; otherwise it toggles the custom checkbox.
                    if (registry.getEnableFilingOption())
                    {
                        if (buttonNewSendAndFile != null && buttonNewSendAndFile.Visible)
                        {
                            if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled &&
                                btDeleteAfterSending.Checked)
                            {
                                // Unlike Alt+S, this path ignores the registry default bits: only
                                // a checked, enabled checkbox turns an option on.
                                move = true;
                            }
                            else
                            {
                                move = false;
                            }

                            if (btFileAsPrivate != null && btFileAsPrivate.Enabled &&
                                btFileAsPrivate.Checked)
                            {
                                fileAsPrivate = true;
                            }
                            else
                            {
                                fileAsPrivate = false;
                            }

                            if (btPrint != null && btPrint.Enabled &&
                                btPrint.Checked)
                            {
                                print = true;
                            }
                            else
                            {
                                print = false;
                            }

                            // Approval is forced on for this shortcut, whatever state the custom
                            // checkbox is in.
                            approve = true;

                            // The filing action is set before DoSendAndFile runs, so that call
                            // sees the send-file-approve choice.
                            currentFilingAction = enumFilingOptions.SendFileApprove;

                            this.DoSendAndFile();
                        }
                    }
                    else
                    {
                        // With the filing option disabled, Alt+A only toggles the custom checkbox
                        // when it exists and is enabled.
                        if (btCustom != null && btCustom.Enabled)
                        {
                            btCustom.Checked = !btCustom.Checked;
                        }
                    }
                }
                else if (keyData == (Keys.O | Keys.Alt))
                {
                    // Alt+O sends without filing, but only while the Send Only button is visible.
                    if (buttonSendOnly != null && buttonSendOnly.Visible)
                    {
                        if (registry.getEnableFilingOption())
                        {
                            // The action is recorded as send-only-and-skip only when the filing
                            // option is enabled; otherwise currentFilingAction keeps its value.
                            currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
                        }
                        
                        DoSendOnly();
                    }
                }
                else if (keyData == (Keys.RButton | Keys.MButton | Keys.Space | Keys.Alt))
                {
                    // These two key values both call ShowDropDown, but each only in one
                    // toggleLookUp state. Neither consumes the key.
                    if (toggleLookUp)
                    {
                        ShowDropDown();
                    }
                }
                else if (keyData == (Keys.Back | Keys.Space | Keys.Alt))
                {
                    // The counterpart of the key above: it runs only when toggleLookUp is false.
                    if (!toggleLookUp)
                    {
                        ShowDropDown();
                    }
                }
                else if (keyData == Keys.F2)
                {
                    // F2 first refreshes the off-site flag, then opens the client or matter lookup
                    // for the focused box, and only when online.
                    GetOffSiteMode();
                    if (!m_bOffsite)
                    {
                        if (textBoxClient.Focused)
                        {
                            ShowClientLookup();
                        }
                        else if (textBoxMatter.Focused)
                        {
                            ShowMatterLookup();
                        }
                    }
                }
                else if (!sendAndFileSearchBoxControl1.IsFocused() && //BULLETPROOF_1030
                         ((Keys.O == keyData) || (Keys.S == keyData) || (Keys.B == keyData)))
                {
                    // Plain O, S or B is swallowed unless the search box, client box or matter box
                    // has focus, where it is typed normally.
                    if (!textBoxClient.Focused && !textBoxMatter.Focused)
                    {
                        // Returning true here drops the letter, so it never reaches the focused
                        // control.
                        return true;
                    }
                }
                else if (keyData == (Keys.Tab | Keys.Shift))
                {
                    // reverse tab order
                    if (buttonCancel.Focused)
                    {
                        // Shift+Tab walks the reverse chain: Cancel, send-and-file, Send Only,
                        // checkboxes, Browse, tree, Find, matter and client fields, search box,
                        // then back to Cancel.
                        buttonNewSendAndFile.Focus();
                    }
                    else if (buttonNewSendAndFile.Focused)
                    {
                        buttonSendOnly.Focus();
                    }
                    else if (buttonSendOnly.Focused)
                    {
                        // From Send Only, focus goes to the last existing checkbox (custom,
                        // private, print, delete), or to Browse when none exist.
                        itemPanel1.Focus();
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
                    else if (btCustom != null && btCustom.Focused)
                    {
                        // Each checkbox releases focus and passes it to the previous existing one,
                        // with Browse as the last stop.
                        itemPanel1.Focus();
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
                    else if (btFileAsPrivate != null && btFileAsPrivate.Focused)
                    {
                        itemPanel1.Focus();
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
                    else if (btPrint != null && btPrint.Focused)
                    {
                        itemPanel1.Focus();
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
                    else if (btDeleteAfterSending != null && btDeleteAfterSending.Focused)
                    {
                        // Delete is the first checkbox, so reverse tab leaves the panel for
                        // Browse.
                        btDeleteAfterSending.ReleaseFocus();
                        buttonBrowse.Focus();
                    }
                    else if (buttonBrowse.Focused)
                    {
                        // From Browse, reverse tab goes back into the location tree.
                        SelectDefaultTreeViewItem();
                    }
                    else if (advTreeWorkSpaceLocations.Focused)
                    {
                        // The tree selection is saved before focus leaves the tree, so moving to
                        // Find or the search box doesn't lose it.
                        DevComponents.AdvTree.Node selNode = advTreeWorkSpaceLocations.SelectedNode;
                        if (buttonFind != null && buttonFind.Visible)
                        {
                            buttonFind.Focus();
                        }
                        else
                        {
                            sendAndFileSearchBoxControl1.FocusSearchTextBox();
                        }
                        // Restores the node captured before the focus change.
                        advTreeWorkSpaceLocations.SelectedNode = selNode;
                    }
                    else if (buttonFind != null && buttonFind.Visible && buttonFind.Focused)
                    {
                        // Reverse order through the client/matter row: matter button, matter box,
                        // client button, client box. Each is used only if it exists and is
                        // visible, otherwise the search box.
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
                    else if (buttonMatter != null && buttonMatter.Visible && buttonMatter.Focused)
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
                        // The client box is the first field of the row, so reverse tab goes to the
                        // search box.
                        sendAndFileSearchBoxControl1.FocusSearchTextBox();
                    }
                    else if (sendAndFileSearchBoxControl1.IsFocused())
                    {
                        // From the search box, reverse tab wraps round to Cancel.
                        buttonCancel.Focus();
                    }
                    // Shift+Tab is always consumed, even when no branch above matched the focused
                    // control.
                    return true;
                }
            }
            // Keys not consumed above, including the Alt shortcuts that fall through, get the
            // form's normal handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        //START - bug# 1766 Client Matter fields to use Worspace Search algorithm
        public void PopulateRecentSearches()
        {
            // Refills the search control's recent-searches menu with one button item per stored
            // search string.
            string[] arr = GetRecentSearches();

            //Remove recent searches
            if (arr != null)
            {
                // Old entries are cleared only when there are new ones, so an empty result leaves
                // the previous list in place.
                if (arr.Length > 0)
                {
                    this.sendAndFileSearchBoxControl1.RECENT_SEARCHES.SubItems.Clear();
                }

                // Each string serves as the item's name, text and tooltip, so duplicate strings
                // give items with the same name.
                foreach (string str in arr)
                {
                    ButtonItem btRecent = new ButtonItem();
                    if (btRecent != null)
                    {
                        btRecent.Name = str;
                        btRecent.Text = str;
                        btRecent.Tooltip = str;
                        btRecent.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;

                        sendAndFileSearchBoxControl1.RECENT_SEARCHES.SubItems.Add(btRecent);
                        // Every item shares the item_Click handler, which receives the clicked
                        // item as sender.
                        btRecent.Click += new EventHandler(item_Click);
                    }
                }
            }
        }
        //END - bug# 1766 Client Matter fields to use Worspace Search algorithm

        private void HighlightWorkspace()
        {
            // Sets up the browse tree at the workspace's default email folder, but only for a
            // selected workspace where the user has write or full access.
            IManWorkspace selectedWorkspace = SelectedWorkspace;

            if (null != selectedWorkspace)
            {
                // Access must be exactly RightWrite or RightFull; any other value leaves the tree
                // unchanged.
                AccessRight workspaceRights = selectedWorkspace.EffectiveAccess;
  
                // should be read_full on workspace 
                if ((AccessRight.RightWrite == workspaceRights) || (AccessRight.RightFull == workspaceRights))
                {
                    // search for default email folder
                    string emailFolder = registry.EmailSaveFolder;
                    IManFolder topFolder = null;
                    bool bSearchDepth = true;
                    IManObject iManWS = (IManObject)selectedWorkspace;
                    // IsDefaultEmailFolder takes the workspace and fills topFolder by reference.
                    // Only on success is the folder stored as the default email folder.
                    if (IsDefaultEmailFolder(ref iManWS, ref topFolder, ref bSearchDepth))
                    {
                        defaultEmailFolder = true;
                        objDefaultEmailFolder = topFolder;
                    }    

                    // defaultEmailFolder is only ever set to true here, so a true value from an
                    // earlier call also leads into this branch, using the stored folder.
                    if (defaultEmailFolder)
                    {
                        topFolder = ObjDefaultEmailFolder;

                        // The database name is the fallback label when no workspace is set.
                        IManDatabase iManDB = topFolder.Database;
                        string fileAs;
                        IManFolder parentInTheWorkspace = topFolder.Parent;
                        if (null != parentInTheWorkspace)
                        {
                            if (parentInTheWorkspace.ObjectType.ObjectType == imObjectType.imFolderGeneric)
                            {
                                // The label takes the form "workspace\...\folder". For example, a
                                // workspace "Smith" and folder "Email" give "Smith\...\Email".
                                fileAs = string.Format("{0}\\...\\{1}", ((null != selectedWorkspace) ? selectedWorkspace.Name : iManDB.Name), topFolder.Name);
                            }
                            else
                            {
                                fileAs = string.Format("{0}\\...\\{1}", ((null != selectedWorkspace) ? selectedWorkspace.Name : iManDB.Name), topFolder.Name);
                            }
                        }
                        else
                        {
                            fileAs = string.Format("{0}\\...\\{1}", ((null != selectedWorkspace) ? selectedWorkspace.Name : iManDB.Name), topFolder.Name);
                        }
                        string custom1 = "";
                        string custom2 = "";

                        // The two summary custom values come from the workspace by attribute ID;
                        // they stay empty strings without a workspace.
                        if (null != selectedWorkspace)
                        {
                            custom1 = (string)selectedWorkspace.GetAttributeValueByID(m_SummaryCustom1InternalAttrName);
                            custom2 = (string)selectedWorkspace.GetAttributeValueByID(m_SummaryCustom2InternalAttrName);
                        }

                        // The workspace is passed as the last-folder object when there is one,
                        // otherwise the folder itself.
                        IManObject objLastFolder = null;
                        if (null != selectedWorkspace)
                        {
                            objLastFolder = selectedWorkspace;
                        }
                        else
                        {
                            objLastFolder = topFolder;
                        }
                        // Passes the label, custom values, folder ID string and folder objects to
                        // fill the location tree.
                        FillBrowseLocationsTreeView(fileAs, custom1, custom2, topFolder.FolderID.ToString(), topFolder, objLastFolder);
                    }
                }
            }
        }
        //START - SECURE_WORKSITESUMMARY_PARAM2 and SECURE_WORKSITESUMMARY_PARAM3
        public void FocusTextBoxClient()
        {
            // Moves keyboard focus into the client text box.
            this.textBoxClient.Focus();
        }
        //END - SECURE_WORKSITESUMMARY_PARAM2 and SECURE_WORKSITESUMMARY_PARAM3
        public bool Browse()
        {
            // Browses with the registry's AutoBrowse setting and returns whatever
            // BrowseWorkSiteLocation returns.
            return BrowseWorkSiteLocation(registry.AutoBrowse);
        }
        /// <summary>
        /// Stores the flipped lookup state in the registry first, because ShowDropDown reads its
        /// state back from the registry, not from toggleLookUp.
        /// </summary>
        private void buttonLookUp_Click(object sender, EventArgs e)
        {
            RegistryHandler.SetEnableClientMatterDropDown(!toggleLookUp);
            ShowDropDown();
        }

        /// <summary>
        /// Disposes the Label, Button and TextBox entries in m_oPanelClientMatter and skips any
        /// other type. An exception stops the loop silently, and the list itself is not cleared.
        /// </summary>
        private void DisposePanelClientMatterFields()
        {
            try
            {
                // Indexes through the list in order, so entries before a failing one are already
                // disposed.
                for (int i = 0; i < m_oPanelClientMatter.Count; i++)
                {
                    if (m_oPanelClientMatter[i] is Label)
                    {
                        ((Label)m_oPanelClientMatter[i]).Dispose();
                    }
                    else if (m_oPanelClientMatter[i] is Button)
                    {
                        ((Button)m_oPanelClientMatter[i]).Dispose();
                    }
                    else if (m_oPanelClientMatter[i] is TextBox)
                    {
                        ((TextBox)m_oPanelClientMatter[i]).Dispose();
                    }
                }
            }
            catch (Exception)
            {
 
            }

        }

        /// <summary>
        /// Shows or hides every Label, Button and TextBox in m_oPanelClientMatter. Errors are
        /// swallowed, so a failure leaves later entries unchanged.
        /// </summary>
        private void UpdateClientMatterControls(bool bVisile)
        {
            

            try
            {
                for (int i = 0; i < m_oPanelClientMatter.Count; i++)
                {
                    if (m_oPanelClientMatter[i] is Label)
                    {
                        Label oLabel = (Label)m_oPanelClientMatter[i];
                        oLabel.Visible = bVisile;
                    }
                    else if (m_oPanelClientMatter[i] is Button)
                    {
                        Button oButton = (Button)m_oPanelClientMatter[i];
                        oButton.Visible = bVisile;
                    }
                    else if (m_oPanelClientMatter[i] is TextBox)
                    {
                        TextBox oTextBox = (TextBox)m_oPanelClientMatter[i];
                        oTextBox.Visible = bVisile;
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the client/matter lookup state stored in the registry: it shows or hides the
        /// fields, moves and resizes the location tree, and sets the toggle button's icon and
        /// tooltip.
        /// </summary>
        private void ShowDropDown(bool initialize=false)
        {
            // toggleLookUp is first set to the inverse of the registry flag and flipped back at
            // the end. A normal call therefore leaves toggleLookUp equal to the registry flag:
            // enabled gives false then true, disabled gives true then false.
            bool bEnableDropDown = RegistryHandler.getEnableClientMatterDropDown();
            if (bEnableDropDown)
            {
                toggleLookUp = false;
            }
            else
            {
                toggleLookUp = true;
            }

            // Hiding happens before the off-site check, so a disabled lookup is hidden even in
            // off-site mode.
            if (toggleLookUp == true)
            {
                UpdateClientMatterControls(false);
            }
            // In off-site mode the method returns early. The fields aren't shown, the layout and
            // text aren't touched, and toggleLookUp keeps the inverted value.
            GetOffSiteMode();
            if (m_bOffsite)
            {
                return;
            }
            // Visible lookup: show the fields and, unless this is the initial call, place the tree
            // 10 pixels below Find, ending 10 pixels above Browse.
            if (!toggleLookUp)
            {
                UpdateClientMatterControls(true);
                if (!initialize)
                {
                    // Height is buttonBrowse.Top − buttonFind.Bottom − 20. With Find ending at 100
                    // and Browse starting at 400, the tree runs from 110 with height 280, ending
                    // at 390.
                    advTreeWorkSpaceLocations.Top = buttonFind.Bottom + 10;
                    advTreeWorkSpaceLocations.Height = buttonBrowse.Top - buttonFind.Bottom - 20;
                }

                // BULLETPROOF:FIX 1321
                textBoxClient.Focus();

                // END BULLETPROOF:FIX 1267

                buttonLookUp.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.collapseqb, SystemInformation.SmallIconSize).ToBitmap();
                this.toolTip1.SetToolTip(this.buttonLookUp, WorkSiteEmailManagement.Properties.Resources.toolTipHideFilingOptions);
            }
            else
            {
               

                // Hidden lookup: the tree moves up to where the client label starts and stretches
                // to 10 pixels above Browse.
                advTreeWorkSpaceLocations.Top = labelClient.Top;
                advTreeWorkSpaceLocations.Height = buttonBrowse.Top - labelClient.Top - 10;

                buttonLookUp.Image = new System.Drawing.Icon(WorkSiteEmailManagement.Properties.Resources.expandqb, SystemInformation.SmallIconSize).ToBitmap();
                this.toolTip1.SetToolTip(this.buttonLookUp, WorkSiteEmailManagement.Properties.Resources.toolTipShowFilingOptions);
            }

             // Both fields are cleared whenever the state is applied online, so switching views
             // drops any typed client or matter.
             textBoxClient.Text = "";
             textBoxMatter.Text = "";

            // Flips back to the registry-derived value; see the note at the top of this method.
            toggleLookUp = !toggleLookUp;
        }

        /// <summary>
        /// Resolves a tree tag item to its folder and builds a TagData with the database, folder,
        /// moniker and a tag string. Returns null when the folder can't be found or refreshed, or
        /// when its database isn't listed in registry.Databases.
        /// </summary>
        private TagData getTagData(TagItems items)
        {
            Log.Add(4, "Enter getTagData()", "FileEmail");
            TagData tagData = null;
            IManFolder folder = null;
            try
            {

                if (null != items)
                {
                    // Without a cached object, the folder is looked up by the item's moniker
                    // string: by SID in off-site mode, by ID online.
                    if (null == items.objData)
                    {
                        string moniker = items.objID;
                        // check mode - offline or online
                        if (m_bOffsite)
                        {
                            Log.Add(4, "Mode is offline", "FileEmail");
                            bool fileAsCreated = false;
                            try
                            {
                                // First off-site try uses the moniker exactly as stored.
                                folder = (IManFolder) dms.GetOffSiteDMS().GetObjectBySID(moniker);
                            }
                            catch (Exception e)
                            {
                                fileAsCreated = true;
                                Log.Add(0, "GetOffSiteDMS()::GetObjectBySID() failed - getTagData() -- " + e.Message + e.StackTrace, "FileEmail");
                            }
                            // When the first lookup throws, the method retries once with the
                            // server name in the moniker replaced by the current session's server.
                            if (fileAsCreated)
                            {
                                // Both markers must be present: the server name is the text
                                // between "!session:" and ":!database:".
                                int index = moniker.IndexOf("!session:");
                                int index2 = moniker.IndexOf(":!database:");
                                
                                if ((index >= 0) && (index2 >= 0))
                                {
                                    IManSession session = dms.Session;
                                    if (null != session)
                                    {
                                        string serverName = session.ServerName;

                                        // index + 9 skips the 9-character "!session:" marker. For
                                        // "!session:SRV1:!database:X", index is 0 and index2 is
                                        // 13, so the substring is 9 characters from position 9
                                        // long, which gives "SRV1".
                                        string originalServer = moniker.Substring(index + 9, index2 - index - 9);

                                        // Replace changes every occurrence of the old server text
                                        // in the moniker, not only the session part.
                                        string newOffSiteMoniker = moniker.Replace(originalServer, serverName);

                                        try
                                        {
                                            folder = (IManFolder)dms.GetOffSiteDMS().GetObjectBySID(newOffSiteMoniker);
                                        }
                                        catch (Exception e)
                                        {
                                            Log.Add(0, "GetOffSiteDMS()::GetObjectBySID() failed - getTagData() : newOffSiteMoniker ***** -- " + e.Message + e.StackTrace, "FileEmail");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.Add(4, "Mode is online", "FileEmail");
                            try
                            {
                                // Online lookup failures are logged and leave folder null, so the
                                // method returns null.
                                folder = (IManFolder)dms.GetObjectByID(moniker);
                            }
                            catch
                            {
                                Log.Add(0, "GetObjectBySID() failed - getTagData()", "FileEmail");
                            }
                        }
                    }
                    else
                    {
                        // A cached object that is not an IManFolder gives null from the as-cast,
                        // and the method returns null.
                        folder = items.objData as IManFolder;
                    }
                }

                // BULLETPROOF_1118 - START
                if (null != folder)
                {
                    try
                    {
                        // Refreshing checks the folder still exists; if it throws, the folder is
                        // treated as not found.
                        folder.Refresh();
                    }
                    catch
                    {
                        folder = null;
                    }
                }
                // BULLETPROOF_1118 - END

                if (null != folder)
                {
                    Log.Add(4, "Valid folder object", "FileEmail");
                    // The tag data is built only when a folder was found, and it is dropped again
                    // below if no database mapping exists.
                    tagData = new TagData();
                    tagData.interfaceObject = folder.Database;
                    tagData.objFolder = folder;
                    tagData.moniker = folder.ObjectID;

                    Log.Add(4, "Before registry.Databases...", "FileEmail");
                    if (null != registry.Databases)
                    {
                        // Reads the shared fileAsPrivate field, set by the key handlers before
                        // filing, to pick ".FIDX" over ".FID".
                        string inOrOut = ".FID";
                        if (fileAsPrivate)
                        {
                            inOrOut = ".FIDX";
                        }

                        Log.Add(4, "Valid registry.Databases...", "FileEmail");
                        // Database names are matched in upper case. The tag is the mapped value,
                        // the suffix, then the folder ID, so a mapped "3" with folder 42 gives
                        // "3.FID42".
                        if(registry.Databases.ContainsKey(folder.Database.Name.ToUpper()))
                        {
                            tagData.tagItem = registry.Databases[folder.Database.Name.ToUpper()].ToString() + inOrOut + folder.FolderID.ToString();
                        }
                        else
                        {
                            // An unmapped database gives null even though the folder itself was
                            // found.
                            tagData = null;
                        }
                    }
                    else
                    {
                        // With no database map at all, no tag can be built, so null is returned.
                        tagData = null;
                    }

                    Log.Add(4, "After registry.Databases", "FileEmail");
                }
            }
            catch
            {
            }
            // Every exception above is swallowed, so the caller gets tagData as it stands: null, a
            // complete object, or one created but not yet given a tagItem.
            Log.Add(4, "Exit getTagData()", "FileEmail");
            return tagData;
        }
    }
}
