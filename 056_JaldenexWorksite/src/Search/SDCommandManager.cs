/*
 * Builds a WinForms drop-down menu from command objects loaded from a registry location, keeps
 * each item's enabled and checked state in step with those commands, and runs a clicked command on
 * a background worker. PopulateMenuStrip picks the document or the workspace registry path from
 * the shared context items and loads the commands. It turns executable, separator and popup
 * commands into menu items whose Tag holds the command, and Update and UpdateMenuItems later
 * re-query each command's status. A click goes through ExecuteMenuItem to OnExecuteCmd, which uses
 * a reset event so one command's DoWork finishes before the next starts, and raises Begin and End
 * events around it. The open command gets extra handling: a check against a per-user recent
 * database list, saving the last browse location, and a follow-up open of the selected objects;
 * static helpers also match a program ID against the registered open command and send an open
 * request to another window by message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Windows;
using Jaldenex.Worksite.Windows.Properties;
using Win32 = Jaldenex.Worksite.Windows.WIN32;

namespace Jaldenex.Worksite.Search
{
    public class SDCommandManager
    {
        /// <summary>
        /// Runs the selected command off the calling thread; OnExecuteCmd replaces it with a new
        /// instance when the current one is still busy.
        /// </summary>
        System.ComponentModel.BackgroundWorker m_cmdWorker;
        /// <summary>
        /// Created unsignaled for the first command; cmdWorker_DoWork sets it in its finally block,
        /// and OnExecuteCmd waits on it and resets it before every later command, so commands run
        /// one after another.
        /// </summary>
        System.Threading.ManualResetEvent m_mre;
        /// <summary>
        /// Passed to every command's Initialize and read for selection keys such as
        /// SelectedFolderObject and SelectedNRTDocuments; it is shared, so entries one command
        /// changes are seen by the next.
        /// </summary>
        private Com.Jaldenex.Worksite.iManExt.ContextItems m_contextItems;
        // Constant for registry path for the content menu items 
        private const string documentRegistryPath = @"HKEY_LOCAL_MACHINE\Software\Jaldenex\Worksite\8.0\iManExt\Express Search\Popup Menus\Document";
        /// <summary>
        /// Used instead of the document path when the selected folder in the context is an
        /// IManFolder.
        /// </summary>
        private const string workspaceRegistryPath = @"HKEY_LOCAL_MACHINE\Software\Jaldenex\Worksite\8.0\iManExt\Express Search\Popup Menus\WorkSpace";
        /// <summary>
        /// Context key read after the open command runs, holding the selected objects to open.
        /// </summary>
        private const string g_bstrSelectedIManObjects = "SelectedIManObjects";
        // interface pointer to the ToolStipDropDown control

        private ToolStripDropDown m_toolStripDropDown;

        /// <summary>
        /// Frees the icon handle taken from a command once its image has been copied into a bitmap
        /// for the menu item.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int DestroyIcon(IntPtr handle);


        /// <summary>
        /// parameterized constructor
        /// </summary>
        /// <param name="contextItems_"></param>
        public SDCommandManager(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems_)
        {
            // Errors here are shown to the user rather than thrown, so the object is still
            // created.
            try
            {
                // set the context item
                m_contextItems = contextItems_;
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_SET_CONTEXTITEMS_FAILED, ex.Message);
            }

        }

        /// <summary>
        /// PopulateMenuStrip must have run first; before that the drop-down is null, the call
        /// fails, and the failure is shown as a menu update error.
        /// </summary>
        public void Update()
        {
            try
            {
                // update all the menu items
                UpdateMenuItems(m_toolStripDropDown.Items);
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_MENUITEM_UPDATE_FAILED, ex.Message);
            }
        }
        /// <summary>
        /// function to update the context menus
        /// </summary>
        public void UpdateMenuItems(ToolStripItemCollection toolStripItems_)
        {
            // An exception inside the loop ends it for the rest of this collection and shows a
            // single error, so later items keep their previous state.
            try
            {
                foreach (object item_ in toolStripItems_)
                {
                    // Items that are not menu items, such as separators, give null here and are
                    // left untouched.
                    ToolStripMenuItem shellMenuItem = item_ as ToolStripMenuItem;
                    // if some other menu item(with no command) is added directly in the ToolStrip, skip that item
                    if ((shellMenuItem != null) && (shellMenuItem.Tag != null) && (shellMenuItem.Tag.ToString() == "35546"))
                    {
                        // The Find item, tagged with the string "35546", has no command; it is
                        // enabled only when the context holds a SelectedNRTDocuments entry, and a
                        // lookup that throws counts as absent.
                        object oResults = null;
                        try
                        {
                            oResults = m_contextItems.Item("SelectedNRTDocuments");
                        }
                        catch
                        {
                        }

                        if (oResults == null)
                        {
                            shellMenuItem.Enabled = false;
                        }
                        else
                        {
                            shellMenuItem.Enabled = true;
                        }
                    }
                    else if (shellMenuItem != null)
                    {
                        // if there are sub menu-items, recursively update
                        if (shellMenuItem.DropDownItems.Count > 0)
                        {
                            // Popups carry no command in their Tag; their children are refreshed
                            // recursively and the popup itself stays enabled whatever its
                            // children's state.
                            UpdateMenuItems(shellMenuItem.DropDownItems);
                            shellMenuItem.Enabled = true;
                            continue;
                        }

                        // Any other item is expected to carry its command in Tag, as set by
                        // InsertSingleLevelMenuItem and InsertMultiLevelMenuItem.
                        Com.Jaldenex.Worksite.iManExt.ICommand spICommand = (Com.Jaldenex.Worksite.iManExt.ICommand)shellMenuItem.Tag;

                        
                        // update context and refresh properties
                        spICommand.Update();

                        // Hidden and invalid-single-select statuses disable the item instead of
                        // removing it; checked and unchecked statuses only change the check mark
                        // and leave Enabled as it was.
                        switch (spICommand.Status)
                        {
                            case (int)CommandStatus.cmdStatusEnabled:
                                shellMenuItem.Enabled = true;
                                break;
                            case (int)CommandStatus.cmdStatusInvalidSingleSelect:
                                shellMenuItem.Enabled = false;
                                break;
                            case (int)CommandStatus.cmdStatusDisabled:
                                shellMenuItem.Enabled = false;
                                break;
                            case (int)CommandStatus.cmdStatusHidden:
                                shellMenuItem.Enabled = false;
                                break;
                            case (int)CommandStatus.cmdStatusUnchecked:
                                shellMenuItem.Checked = false;
                                break;
                            case (int)CommandStatus.cmdStatusChecked:
                                shellMenuItem.Checked = true;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_MENUITEM_UPDATE_FAILED, ex.Message);
            }

        }

        #region

        /// <summary>
        /// function to populate 
        /// </summary>
        /// <param name="contextMenuStrip_"></param>
        public void PopulateMenuStrip(ref ContextMenuStrip contextMenuStrip_)
        {
            MessageBox.Show("void PopulateMenuStrip(ref ContextMenuStrip contextMenuStrip_) is no longer implemented.  Please call void PopulateMenuStrip(ref ToolStripDropDown contextMenuStrip_) instead.");
        }
        #endregion

        /// <summary>
        /// function to populate the context menu
        /// </summary>
        /// <param name="toolStripDropDown_"></param>
        public void PopulateMenuStrip(ref ToolStripDropDown toolStripDropDown_, bool bRightClickMenu)
        {
            // The drop-down is kept in m_toolStripDropDown for Update, the insert helpers and
            // InvokeDefaultCommand, so this method must run before those.
            try
            {
                // save a reference to the dropdown control
                m_toolStripDropDown = toolStripDropDown_;

                // A new command manager is built on every call, and the chosen location decides
                // which set of commands is loaded.
                CommandMgr spICommandManager = new CommandMgrClass();
                // get all the context menu items
                // Load Location for reg path
                string CommandLocation = documentRegistryPath;
                // If the context has no SelectedFolderObject or the lookup throws, the document
                // path stays selected.
                try
                {
                    object selectedFolder = m_contextItems.Item("SelectedFolderObject");
                    if (selectedFolder is IManFolder)
                    {
                        CommandLocation = workspaceRegistryPath;
                    }
                    else
                    {
                        CommandLocation = documentRegistryPath;
                    }
                }
                catch { }
                spICommandManager.Load(CommandLocation);

                // Commands are visited in the order the manager returns them, which is also the
                // order their items appear in the menu.
                IEnumerator icommandEnum = (IEnumerator)(spICommandManager.Commands as Commands).GetEnumerator();
                while (icommandEnum.MoveNext())
                {
                    Com.Jaldenex.Worksite.iManExt.ICommand spICommand = (Com.Jaldenex.Worksite.iManExt.ICommand)icommandEnum.Current;
                    // The "35546" command is left out of right-click menus; in any other menu it
                    // becomes the Find item, whose click raises FindExecuteEvent and whose enabled
                    // state UpdateMenuItems sets from the context.
                    if (spICommand.Name == "35546" && bRightClickMenu == true)
                    {
                        continue;
                    }
                    else if (spICommand.Name == "35546")
                    {
                        // create a new instance of ToolstripMenuItem
                        ToolStripMenuItem newToolStripMenuItem = 
                            (ToolStripMenuItem)m_toolStripDropDown.Items.Add(LocalizableResources.IDS_STRING_FIND);
                        // handle the click event on this item
                        newToolStripMenuItem.Click += new EventHandler(newToolStripMenuItem_Click);
                        // set the tag object
                        newToolStripMenuItem.Tag = "35546";

                        continue;
                    }
                    // initialize the item, so that update can be called on it
                    spICommand.Initialize(m_contextItems);
                    spICommand.Update();   // update must be called explicity on the command object before it can be used.
                    // Type and MenuText are read only after Initialize and Update have given the
                    // command its context.
                    switch (spICommand.Type)
                    {
                        // External commands get no menu item at all.
                        case CommandType.cmdTypeExternal:
                            continue;
                        // executable
                        case CommandType.cmdTypeExe:
                            {
                                // insert the popup here.
                                InsertSingleLevelMenuItem(spICommand, ResourcizeMenuText(spICommand.MenuText));
                                break;
                            }
                        // add a separator if this command is a separator
                        case CommandType.cmdTypeSeparator:
                            // A "-" text entry is added to the drop-down as a separator item.
                            toolStripDropDown_.Items.Add("-");
                            break;
                        // popup
                        case CommandType.cmdTypePopup:
                            {
                                // The popup's text is resolved the same way as a leaf item's, then
                                // its subcommands fill its drop-down recursively.
                                ToolStripMenuItem currMenuItem = (ToolStripMenuItem)toolStripDropDown_.Items.Add(ResourcizeMenuText(spICommand.MenuText));
                                InsertMultiLevelMenuItem(currMenuItem, spICommand);
                                break;
                            }
                    }
                }
                // update all the menu items
                Update();
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_POPULATE_MENU_FAILED, ex.Message);
            }

        }
        #region helper functions
        // This event is raised when the Search menu item is clicked
        public event EventHandler FindExecuteEvent;
        /// <summary>
        /// Exceptions thrown by FindExecuteEvent handlers are swallowed here, so a failing handler
        /// does not reach the menu.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // raise this event
                if (FindExecuteEvent != null)
                {
                    FindExecuteEvent(sender, e);
                }
            }
            catch
             {
            }
        }
        /// <summary>
        /// helper function to insert a single level menu item
        /// </summary>
        /// <param name="spICommand"> the current command</param>
        private void InsertSingleLevelMenuItem(Com.Jaldenex.Worksite.iManExt.ICommand spICommand, String menuText)
        {

            try
            {
                // Status is captured before the item is built, so the state set below reflects the
                // Update call made in PopulateMenuStrip.
                CommandStatus cmdStatus = (CommandStatus)spICommand.Status;

                ToolStripMenuItem itemToPopulate = (ToolStripMenuItem)m_toolStripDropDown.Items.Add(ResourcizeMenuText(spICommand.MenuText));
                // The open command's item is shown in bold.
                if (spICommand.Name == "IManExt2.IManFileOpenCmd")
                {
                    itemToPopulate.Font = new Font(itemToPopulate.Font, FontStyle.Bold);
                }

                // Only commands that also implement ICommand3 provide an icon.
                ICommand3 spICommand3 = spICommand as ICommand3;


                if (spICommand3 != null)
                {
                    // The icon handle comes back as a number and is wrapped in an IntPtr; after
                    // ToBitmap copies the image, the handle is released with DestroyIcon.
                    var hIcon = new System.IntPtr((int)spICommand3.SmallIcon);

                    System.Drawing.Icon cmdIcon = System.Drawing.Icon.FromHandle(hIcon);
                    if (cmdIcon != null)
                    {
                        itemToPopulate.Image = cmdIcon.ToBitmap();
                        DestroyIcon(hIcon);
                    }
                }

                itemToPopulate.Click += new EventHandler(ToolStripMenuItem_Click);
                // ExecuteMenuItem and UpdateMenuItems later read the command back from this Tag.
                itemToPopulate.Tag = spICommand;
                // Menu text may hold a shortcut label after a tab; for example "Open\tCtrl+O"
                // becomes the text "Open" with "Ctrl+O" as the displayed shortcut, while text
                // without a tab shows no shortcut.
                char[] delimiter_ = { '\t' };
                string[] splitText = itemToPopulate.Text.Split(delimiter_);
                itemToPopulate.Text = splitText[0];
                // A zero accelerator means no shortcut key is assigned.
                if (spICommand.Accelerator != 0)
                {
                    itemToPopulate.ShortcutKeys = AccelToKeys(spICommand.Accelerator);
                }
                if (splitText.Length > 1)
                    itemToPopulate.ShortcutKeyDisplayString = splitText[1];
                else
                    itemToPopulate.ShowShortcutKeys = false;
                // Same mapping as in UpdateMenuItems: disabling statuses turn Enabled off, while
                // checked statuses set only the check mark.
                switch (cmdStatus)
                {
                    case CommandStatus.cmdStatusEnabled:
                        itemToPopulate.Enabled = true;
                        break;
                    case CommandStatus.cmdStatusInvalidSingleSelect:
                        itemToPopulate.Enabled = false;
                        break;
                    case CommandStatus.cmdStatusDisabled:
                        itemToPopulate.Enabled = false;
                        break;
                    case CommandStatus.cmdStatusHidden:
                        itemToPopulate.Enabled = false;
                        break;
                    case CommandStatus.cmdStatusUnchecked:
                        itemToPopulate.Checked = false;
                        break;
                    case CommandStatus.cmdStatusChecked:
                        itemToPopulate.Checked = true;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_POPULATE_MENU_FAILED, ex.Message);
            }
        }

        /// <summary>
        /// helper function to insert a multi-level menu item
        /// </summary>
        /// <param name="menuItem"> the current menu item</param>
        /// <param name="spICommand"> the current cammand</param>
        private void InsertMultiLevelMenuItem(ToolStripMenuItem menuItem, Com.Jaldenex.Worksite.iManExt.ICommand spICommand)
        {

            // Each subcommand becomes a child of menuItem; leaf items get Initialize and Update
            // here, since PopulateMenuStrip initializes only top-level commands.
            try
            {
                // get the enumerator for the sub commands
                IEnumerator subcommandEnum = (IEnumerator)(spICommand.SubCommands as Commands).GetEnumerator();
                // for each subcommand
                while (subcommandEnum.MoveNext())
                {
                    Com.Jaldenex.Worksite.iManExt.ICommand spSubCommand = (Com.Jaldenex.Worksite.iManExt.ICommand)subcommandEnum.Current;
                    CommandType cmdPrevType = spSubCommand.Type;
                    // determine the type of this sub-menu-item
                    switch (spSubCommand.Type)
                    {
                        // if this command is a executable, then add item 
                        case CommandType.cmdTypeExe:
                            if (cmdPrevType == CommandType.cmdTypeExe)
                            {
                                // The item is first created in the top-level drop-down; adding it
                                // to menuItem.DropDownItems below moves it into the submenu.
                                ToolStripMenuItem itemToPopulate = (ToolStripMenuItem)m_toolStripDropDown.Items.Add(ResourcizeMenuText(spSubCommand.MenuText));

                                ICommand3 spSubCommand3 = spSubCommand as ICommand3;


                                if (spSubCommand3 != null)
                                {
                                    var hIcon = new System.IntPtr((int)spSubCommand3.SmallIcon);

                                    System.Drawing.Icon cmdIcon = System.Drawing.Icon.FromHandle(hIcon);
                                    if (cmdIcon != null)
                                    {
                                        itemToPopulate.Image = cmdIcon.ToBitmap();
                                        DestroyIcon(hIcon);
                                    }
                                }

                                itemToPopulate.Click += new EventHandler(ToolStripMenuItem_Click);

                                itemToPopulate.Tag = spSubCommand;
                                // Status is read only after the subcommand has been given the
                                // shared context and updated.
                                spSubCommand.Initialize(m_contextItems);
                                spSubCommand.Update();
                                switch (spSubCommand.Status)
                                {
                                    case (int)CommandStatus.cmdStatusEnabled:
                                        itemToPopulate.Enabled = true;
                                        break;
                                    case (int)CommandStatus.cmdStatusInvalidSingleSelect:
                                        itemToPopulate.Enabled = false;
                                        break;
                                    case (int)CommandStatus.cmdStatusDisabled:
                                        itemToPopulate.Enabled = false;
                                        break;
                                    case (int)CommandStatus.cmdStatusHidden:
                                        itemToPopulate.Enabled = false;
                                        break;
                                    case (int)CommandStatus.cmdStatusUnchecked:
                                        itemToPopulate.Checked = false;
                                        break;
                                    case (int)CommandStatus.cmdStatusChecked:
                                        itemToPopulate.Checked = true;
                                        break;
                                }
                                menuItem.DropDownItems.Add(itemToPopulate);
                            }
                            break;
                        // if this command is a separator, then add a separator
                        case CommandType.cmdTypeSeparator:
                            // Separators inside a popup are added as "-" entries in that popup's
                            // drop-down.
                            menuItem.DropDownItems.Add("-");
                            break;
                        // if this command is a popup, then recursively insert a new level menu item
                        case CommandType.cmdTypePopup:
                            // Nested popups recurse with no depth limit, so each level of
                            // subcommands becomes another submenu.
                            ToolStripMenuItem newMenItem = new ToolStripMenuItem(ResourcizeMenuText(spSubCommand.MenuText));
                            menuItem.DropDownItems.Add(newMenItem);
                            InsertMultiLevelMenuItem(newMenItem, spSubCommand);
                            break;
                        // External subcommands are skipped, as at the top level.
                        case CommandType.cmdTypeExternal:
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_POPULATE_MENU_FAILED, ex.Message);
            }
        }

        /// <summary>
        /// This function returns the menu string to be used. It first tests if the string is of ids type and 
        /// returns the ids when found
        /// </summary>
        /// <param name="menuTextToResourcize">string that has the menutext [DOPUS.xxx]</param>
        /// <returns></returns>
        private string ResourcizeMenuText(string menuTextToResourcize)
        {
            // The input is returned unchanged unless it starts with "IDS_MENUTEXT"; for example
            // "IDS_MENUTEXT_X" is looked up as a resource key while "Print" is kept as is.
            string returnVal = menuTextToResourcize;
            try
            {
                if (menuTextToResourcize.IndexOf("IDS_MENUTEXT") == 0)
                {
                    returnVal = GetCustomizedMenuText(menuTextToResourcize);
                }
            }
            catch
            {
                // A null input or a failing lookup also falls back to the original text.
                returnVal = menuTextToResourcize;
            }
            return returnVal;
        }


        /// <summary>
        /// function to return the customized menu text based on the user preferences
        /// </summary>
        /// <param name="idsValue"></param>
        /// <returns></returns>
        public string GetCustomizedMenuText(string idsValue)
        {
            string returnVal = string.Empty;
            try
            {
                // ResourceManager.GetString returns null for an unknown key; Contains then throws,
                // and the catch returns the key itself.
                returnVal = LocalizableResources.ResourceManager.GetString(idsValue);
                // Only one placeholder is handled: if the text holds %SUBSCRIPTIONS%, any
                // %FAVORITES% in it is left as is.
                if (returnVal.Contains("%SUBSCRIPTIONS%"))
                {
                    WSContextItems wsContext = new WSContextItems(m_contextItems);
                    IManSession spSession = wsContext.GetIManSession();
                    // Without a session, work area or preferences, the placeholder stays in the
                    // returned text.
                    if (spSession != null && spSession.WorkArea != null && spSession.WorkArea.UserPreferences !=null)
                    {
                        IManUserPreferences spUserPref = spSession.WorkArea.UserPreferences;
                            string strReplaceText = spUserPref.GetCaptionByID(imPreferenceType.imPTSubscriptions);
                            returnVal = returnVal.Replace("%SUBSCRIPTIONS%", strReplaceText);
                    }
                
                }
                else if (returnVal.Contains("%FAVORITES%"))
                {
                    WSContextItems wsContext = new WSContextItems(m_contextItems);
                    IManSession spSession = wsContext.GetIManSession();
                    if (spSession != null && spSession.WorkArea != null && spSession.WorkArea.UserPreferences !=null)
                    {
                        IManUserPreferences spUserPref = spSession.WorkArea.UserPreferences;
                        string strReplaceText = spUserPref.GetCaptionByID(imPreferenceType.imPTFavorites);
                        returnVal = returnVal.Replace("%FAVORITES%", strReplaceText);
                    }
                }
            }
            catch
            {
                // Any failure returns the key that was passed in, so the menu shows the key rather
                // than nothing.
                returnVal = idsValue;
            }
            return returnVal;
        }


        /// <summary>
        /// Function to check if the command ProgID is of Open Command type. This will typically result in the document being launched. Hence need 
        /// to differentiate it with other commands like print. 
        /// 
        /// </summary>
        /// <param name="progID">ProgID of current command. Compare it to the registry location for open command to see if they match</param>
        /// <returns> false incase progID is not that of open command and true otherwise</returns>
        public static bool IsOpenCommand(string progID)
        {
            bool returnVal = false;
            try
            {
                RenreDex.ReadRegCustomClass readRegKey = new RenreDex.ReadRegCustomClass();
                string strOpenCmdProgID = string.Empty;
                if (readRegKey != null)
                {
                    // The open command's program ID is read from this registry value.
                    strOpenCmdProgID = readRegKey.QueryStringValue("iManExt\\Express Search\\Popup Menus\\Document\\OpenCommand", "");
                }
                // The comparison ignores case, so "a.b" and "A.B" match.
                if (string.Compare(progID, strOpenCmdProgID, true) == 0)
                {
                    returnVal = true;
                }
                else
                {
                    returnVal = false;
                }
            }
            catch (System.Exception ex)
            {
                // On failure the error is shown and false is returned.
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_OPENCMD_GETPROGID_FAILED, ex.Message);
            }
            return returnVal;
        }

        /// <summary>
        /// checks if modifier key is set and adds it to the accel_ value.
        /// </summary>
        /// <param name="accelToConvert_"></param>
        /// <returns></returns>
        private Keys AccelToKeys(int accelToConvert_)
        {
            // The accelerator is decoded bit by bit: bit 0x40000 adds Shift, 0x80000 adds Control,
            // 0x100000 adds Alt, and the low seven bits give the key; for example 0x80000 plus
            // 0x41 gives Control+A.
            int keys_ = 0;
            try
            {
                // first check for modifier keys
                if ((accelToConvert_ & 0x40000) == 0x40000)
                {
                    keys_ += (int)Keys.Shift;
                }
                if ((accelToConvert_ & 0x80000) == 0x80000)
                {
                    keys_ += (int)Keys.Control;
                }
                if ((accelToConvert_ & 0x100000) == 0x100000)
                {
                    keys_ += (int)Keys.Alt;
                }
                // remove all the modifiers and get the actual key value which stands for the last key
                if ((accelToConvert_ & 0x7F) == ((int)'f'))
                {
                    // A key value equal to the character 'f' is mapped to Keys.O; for example
                    // 0x80000 plus 0x66 gives Control+O.
                    keys_ += (int)Keys.O;
                }
                else
                {
                    // Any other low seven-bit value is taken directly as a Keys code.
                    keys_ += accelToConvert_ & 0x7F;
                }

            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, ex.Message);
            }
            return (Keys)keys_;
        }
        /// <summary>
        /// handler for each of the context menu item click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip__ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Same logic as ExecuteMenuItem, taking the item from the event arguments.
            try
            {
                Com.Jaldenex.Worksite.iManExt.ICommand spICommand = null;
                spICommand = e.ClickedItem.Tag as Com.Jaldenex.Worksite.iManExt.ICommand;

                if (spICommand != null)
                {
                    spICommand.Update();
                    if (spICommand.Status == (int)CommandStatus.cmdStatusEnabled)
                        OnExecuteCmd(spICommand);
                }
            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_EXECUTE_COMMAND_FAILED, ex.Message);
            }
        }


        /// <summary>
        /// Both insert helpers wire every command item's Click to this handler.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem clickedMenuItem = (ToolStripMenuItem)sender;
                ExecuteMenuItem(clickedMenuItem);

            }
            catch (System.Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_EXECUTE_COMMAND_FAILED, ex.Message);
            }
        }

        /// <summary>
        /// Status is refreshed just before running, so a command that became disabled after the
        /// menu was built is not executed; items without a command in Tag do nothing.
        /// </summary>
        private void ExecuteMenuItem(ToolStripItem clickedItem)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt.ICommand spICommand;
                spICommand = clickedItem.Tag as Com.Jaldenex.Worksite.iManExt.ICommand;
                if (spICommand != null)
                {
                    spICommand.Update();
                    if (spICommand.Status == (int)CommandStatus.cmdStatusEnabled)
                        OnExecuteCmd(spICommand);
                }
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_EXECUTE_COMMAND_FAILED, ex.Message);
            }
        }

        public void InvokeDefaultCommand()
        {
            try
            {
                // The first item in the drop-down is treated as the default; with an empty
                // drop-down the index fails and an error is shown.
                ToolStripItem defaultItem = m_toolStripDropDown.Items[0];
                ExecuteMenuItem(defaultItem);
            }
            catch (Exception ex)
            {
                ErrorHandling.DisplayError(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_EXECUTE_COMMAND_FAILED, ex.Message);
            }

        }

        /// <summary>
        /// Raised on the calling thread before the command is handed to the worker.
        /// </summary>
        public event EventHandler BeginCommandExecution;
        /// <summary>
        /// Raised from RunWorkerCompleted after DoWork returns, including when the command failed,
        /// because DoWork swallows the command's errors.
        /// </summary>
        public event EventHandler EndCommandExecution;
        private void OnExecuteCmd(Object cmd)
        {

            // The first command creates the event unsignaled and does not wait, since there is no
            // earlier command.
            if (m_mre == null)
            {
                m_mre = new System.Threading.ManualResetEvent(false);
            }
            else
            {
                // Blocks until the previous command's DoWork has reached its finally block and set
                // the event. The event is then reset, so the next command waits for this one.
                m_mre.WaitOne();
                m_mre.Reset();
            }
      
            if (BeginCommandExecution != null)
            {
                BeginCommandExecution(this, null);
            }

            // A busy worker is not reused; a new one is created and wired to the same handlers.
            if (m_cmdWorker == null || m_cmdWorker.IsBusy)
            {
                m_cmdWorker = new System.ComponentModel.BackgroundWorker();
                m_cmdWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(cmdWorker_DoWork);
                m_cmdWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(cmdWorker_RunWorkerCompleted);
            }
            // A worker still finishing the previous command is replaced above by a new one, so
            // this command is run.
            if (!m_cmdWorker.IsBusy)
            {
                // The command is passed as the worker argument and read back in cmdWorker_DoWork.
                m_cmdWorker.RunWorkerAsync(cmd);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it when that thread has a
        /// synchronization context, such as the UI thread.
        /// </summary>
        void cmdWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (EndCommandExecution != null)
            {
                EndCommandExecution(this, null);
            }
        }

        void cmdWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // An argument that is not an ICommand causes a throw here, before the try block.
            Com.Jaldenex.Worksite.iManExt.ICommand cmd = e.Argument as Com.Jaldenex.Worksite.iManExt.ICommand;
            if (cmd == null)
            {
                throw new ArgumentNullException("expect a command object");
            }
            try
            {

                // Stays false unless the recent database check shows its warning; in that case
                // neither the bookkeeping nor the command runs.
                bool openRequestPresented = false;
                if (cmd.Name == "IManExt2.IManFileOpenCmd")
                {
                    // For the open command the selected folder is read as a workspace; anything
                    // else gives null, which skips the recent list and location steps but still
                    // runs the command.
                    IManWorkspace coll = m_contextItems.Item("SelectedFolderObject") as IManWorkspace;
                    openRequestPresented = RecentDatabasesNotification(coll);
                    if (!openRequestPresented && coll != null)
                    {
                        AddToRecentWorkspaces(coll);
                        IManSession spSession = coll.Database.Session;
                        Microsoft.Win32.RegistryKey compromiseKey;
                        // The key is opened writable and created if absent, then the last browse
                        // location is stored as a path of two object IDs: recent workspaces ID "R"
                        // and workspace ID "W" give "\R\W".
                        compromiseKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\BrowseDlg\Last Location", true);
                        if (compromiseKey == null)
                        {
                            compromiseKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\BrowseDlg\Last Location");
                        }
                        if (compromiseKey != null)
                        {
                            string strLocation = "\\";
                            strLocation += spSession.WorkArea.RecentWorkspaces.ObjectID;
                            strLocation += "\\";
                            strLocation += coll.ObjectID;
                            compromiseKey.SetValue("Path", strLocation);
                            compromiseKey.Close();
                        }
                        
                    }
                }
                if (!openRequestPresented)
                {
                    cmd.Execute();
                    if (cmd.Name == "IManExt2.IManFileOpenCmd")
                    {
                        // After the open command runs, the objects it left in its context are
                        // opened by a second command.
                        OpenDocumentIfNecessary(cmd.Context);
                    }
                }
                return;
            }
            catch
            {
                // Exceptions from the command are swallowed; the finally block still releases the
                // next waiting command.
                return;
            }
            finally
            {
                m_mre.Set();
            }
        }
        
        /// <summary>
        /// The workspace is added to the recent list and then Update is called on it; failures are
        /// ignored.
        /// </summary>
        private void AddToRecentWorkspaces(IManWorkspace wkspace)
        {
            try
            {
                if (wkspace != null)
                {
                    wkspace.AddToRecentWorkspaces();
                    wkspace.Update();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Wraps each selected object in a DispatchWrapper so it is passed to COM as an IDispatch,
        /// stores the array under SelectedNRTDocuments in the given context, and runs a new open
        /// command on that context.
        /// </summary>
        private void OpenDocumentIfNecessary(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems)
        {
            try
            {
                // A value that is not an object array throws here, and the whole step is skipped
                // without a message.
                Object[] vDocs = (object[])contextItems.Item(g_bstrSelectedIManObjects);
                if (vDocs != null && vDocs.GetLength(0) > 0)
                {


                    System.Runtime.InteropServices.DispatchWrapper[] vRetDocs = null;
                    Com.Jaldenex.Worksite.iManExt.ICommand spICommand;
                    spICommand = new Com.Jaldenex.Worksite.iManExt.OpenCmdClass();
                    Com.Jaldenex.Worksite.iManExt.ContextItems contextItems1 = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                    System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> vDocsList = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
                    // With two selected objects, the list and the array both hold two wrappers in
                    // the same order.
                    for (int iDoc = 0; iDoc < vDocs.GetLength(0); iDoc++)
                    {
                        object vIManObj = vDocs[iDoc];
                        vDocsList.Add(new System.Runtime.InteropServices.DispatchWrapper(vIManObj));
                    }
                    if (vDocsList.Count > 0)
                    {
                        vRetDocs = new System.Runtime.InteropServices.DispatchWrapper[vDocsList.Count];
                        vDocsList.CopyTo(vRetDocs);

                    }

                    // Place the Found Documents in the Context Object so that it can be shared 
                    // ... in all modules.
                    try
                    {
                        // Removing first avoids a duplicate key; a failure because the key is
                        // absent is ignored.
                        contextItems.Remove("SelectedNRTDocuments");
                    }
                    catch
                    { }
                    contextItems.Add("SelectedNRTDocuments", vRetDocs);

                    // Execute the command
                    spICommand.Initialize(contextItems);  // Set the context since the .Context is an empty msg object
                    spICommand.Update();

                    // The follow-up open runs only if the new command reports enabled after
                    // Update.
                    if (spICommand.Status == (int)Com.Jaldenex.Worksite.iManExt.CommandStatus.cmdStatusEnabled)
                    {
                        spICommand.Execute();
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Returns false when the command is not the registered open command, when no receiving
        /// window is found, or when nothing is selected; returns true after warning about more than
        /// one selection or after the send.
        /// </summary>
        public static bool ExecuteOutlookCommand(Com.Jaldenex.Worksite.iManExt.ICommand cmd)
        {
            bool ret = false;
            try
            {
                if (!IsOpenCommand(cmd.Name))
                    return ret;

                WSContextItems ctxItems = new WSContextItems(cmd.Context);
                // Looks for a window of the first class and falls back to the hidden window with
                // the given class and title.
                IntPtr outlookWndHWND = WIN32.FindWindow("WeldaVoWndClass", null);
                if (outlookWndHWND == IntPtr.Zero)
                {
                    outlookWndHWND = WIN32.FindWindow("NRTWindow", "NRTMSGHiddenWin");
                }
                if (outlookWndHWND == IntPtr.Zero)
                {
                    return ret;
                }
                // SelectedNRTDocuments takes precedence; SelectedIManContents is used only when
                // the first is missing or is not an object array.
                Object[] objSelDocs = ctxItems.Item("SelectedNRTDocuments") as Object[];
                if(objSelDocs == null)
                {
                    objSelDocs = ctxItems.Item("SelectedIManContents") as Object[];

                }
                if (objSelDocs == null)
                {
                    return ret;
                }
                System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper> vDocsList = new System.Collections.Generic.List<System.Runtime.InteropServices.DispatchWrapper>();
                // Only a single document can be sent; with more, a warning is shown and true is
                // returned.
                if (objSelDocs.Length > 1)
                {
                    ErrorHandling.DisplayWarning(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_NO_MULTIPLE_DOC_OPEN);
                    return true;
                }
                foreach (Object doc in objSelDocs)
                {
                    IntPtr ptrStrMsg = IntPtr.Zero;
                    IntPtr ptrCopyDataStruct = IntPtr.Zero;
                    try
                    {
                        
                        // Selected items that are not documents are skipped.
                        IManDocument iManDoc = doc as IManDocument;
                        if (iManDoc == null)
                            continue;

                        // The message is the command name and the document ObjectID, each ending
                        // in a NUL. For example, name "X" and id "Y" give "X\0Y\0", where
                        // the encoded message is 4 bytes and cbData is 4.
                        string msg = cmd.Name + '\0' + iManDoc.ObjectID + '\0';
                        // cbData is the byte count of this encoding, not the character count of
                        // the string.
                        byte[] strMsgAsBytes = System.Text.Encoding.Default.GetBytes(msg);
                        ptrStrMsg = Marshal.AllocHGlobal(strMsgAsBytes.Length);
                        Marshal.Copy(strMsgAsBytes, 0, ptrStrMsg, strMsgAsBytes.Length);

                        // The structure points at the unmanaged copy of the message bytes; dwData
                        // is left zero.
                        WIN32.COPYDATASTRUCT cds = new WIN32.COPYDATASTRUCT();
                        cds.dwData = IntPtr.Zero;
                        cds.cbData = strMsgAsBytes.Length;
                        cds.lpData = ptrStrMsg;
                        ptrCopyDataStruct = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                        Marshal.StructureToPtr(cds, ptrCopyDataStruct, false);


                        IntPtr msgRetVal = IntPtr.Zero;
                        const uint WM_COPYREMOTEDATA = 0x004A;
                        // SendMessageTimeout waits up to 30000 ms (30 seconds) for the receiving
                        // window; its return value ends up in msgRetVal, and zero means failure or
                        // timeout.
                        msgRetVal = WIN32.SendMessageTimeout(outlookWndHWND, WM_COPYREMOTEDATA, IntPtr.Zero, ptrCopyDataStruct,
                            WIN32.SendMessageTimeoutFlags.SMTO_NORMAL, 30000, out msgRetVal);
                        if (msgRetVal == IntPtr.Zero)
                        {
                            ErrorHandling.DisplayWarning(ForegroundWindow.Instance.Handle, LocalizableResources.IDS_DOCOPEN_TIMEOUT);
                        }
                        // Only one send is attempted; the loop ends after the first document.
                        break;
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Both unmanaged buffers are freed whether or not the send succeeded.
                        Marshal.FreeHGlobal(ptrStrMsg);
                        Marshal.FreeHGlobal(ptrCopyDataStruct);
                    }
                }
                ret = true;
                if (vDocsList.Count > 0)
                {
                    ret = false;
                    ctxItems.Remove("SelectedIManContents");
                    ctxItems.Remove("SelectedNRTDocuments");
                    System.Runtime.InteropServices.DispatchWrapper[] vRetDocs = new System.Runtime.InteropServices.DispatchWrapper[vDocsList.Count];
                    vDocsList.CopyTo(vRetDocs);
                    ctxItems.Add("SelectedIManContents", vRetDocs);
                    ctxItems.Add("SelectedNRTDocuments", vRetDocs);
                }

               
                
            }
            catch
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns true, after a warning, only when the per-user RecentDatabases value lists at
        /// least one name and the workspace's database name is not among them; a null workspace, a
        /// missing or empty value, or a null database gives false.
        /// </summary>
        public static bool RecentDatabasesNotification(IManWorkspace iManWorkspace)
        {
            if (iManWorkspace != null)
            {
                List<String> recentDatabases = null;
                using (Microsoft.Win32.RegistryKey regWorkKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\weldaVo\Work\10.0\Client\LibBuilder"))
                {
                    if (regWorkKey != null)
                    {
                        Object objData = regWorkKey.GetValue("RecentDatabases");
                        if (objData != null)
                        {
                            // The value is a comma list with spaces trimmed; for example "A, B"
                            // gives "A" and "B".
                            string strValue = objData.ToString();
                            if (!string.IsNullOrEmpty(strValue))
                                recentDatabases = strValue.Split(',').Select(p => p.Trim()).ToList();
                        }
                    }
                }

                if ((recentDatabases != null) && (recentDatabases.Count > 0))
                {

                    IManDatabase iManDatabase = iManWorkspace.Database;
                    if (iManDatabase != null)
                    {
                        List<string> cmpDb = new List<string>() { iManDatabase.Name };
                        // Except uses the default string comparer, so names match
                        // case-sensitively; database "C" checked against "A, B" leaves "C" and
                        // triggers the warning, while "A" leaves nothing.
                        List<string> foundDatabases = cmpDb.Except(recentDatabases).ToList();

                        if (foundDatabases.Count > 0)
                        {
                            string dbNamesToDisplay = string.Join(",", foundDatabases);
                            string strMsg = string.Format(LocalizableResources.IDS_RECENT_DATABASES, dbNamesToDisplay);
                            // User not wanted to open workspaces which not are in recent database list.
                            ErrorHandling.DisplayWarning(ForegroundWindow.Instance.Handle, strMsg);
                            return true;
                        }
                    }

                }
            }
            return false;
        }
        #endregion
    }
}
