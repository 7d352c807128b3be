/*
 * Builds a horizontal toolbar of DotNetBar buttons from a hierarchical command collection held by
 * m_oCmdMgr. AddCommandsToFilingToolbar picks one root command node from the mode flags and passes
 * its subcommands to AddSubMenus. At top level, AddSubMenus turns each entry into a ButtonX or a
 * thin separator label and lays them out left to right with a running x position. Nested entries
 * become dropdown ButtonItems. AddButtonsToMainToolbar styles each button by command name, sizes
 * it from measured text plus per-command extra widths read by GetToolbarButtonWidth, and records
 * it in shared lists such as m_oButtons. The keyboard handlers route Tab to m_idDB and Return or
 * Space to Button_Click, ignoring key-ups that arrive just after a button gains focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Diagnostics;
using System.Windows.Forms;
using stdole;
using CC = Com.Jaldenex.Worksite.iManExt;
using DevComponents.DotNetBar;
using DalvaVel;

namespace DalvaVel
{
    public partial class FilingToolbar : System.Windows.Forms.UserControl
    {
        #region "Public Methods"
        /// <summary>
        /// nLeft is the x-coordinate where the first control goes. Any exception, including one
        /// from the node lookup or from a null command, is logged to m_Log. Controls created before
        /// the failure stay on the toolbar.
        /// </summary>
        public void AddCommandsToFilingToolbar(int nLeft)
        {
            CC.ICommands oCmds = this.m_oCmdMgr.Commands;
            CC.ICommand oCmd = null as CC.ICommand;
            try
            {

                // The flags are checked in order, so read-email mode wins over new-email mode.
                // This default node survives only when both email flags are false and
                // m_bIsFileSite is true. With both email flags false and m_bIsFileSite false, the
                // EMMToolbarOnly node is used.
                string strXMLNode = "ToolBarWithEMM";
                if (this.m_bReadEmail)
                    strXMLNode = "ReadEmailActions";
                else if (this.m_bNewEmail)
                    strXMLNode = "NewEmailActions";
                else if (!this.m_bNewEmail && !this.m_bIsFileSite)
                {
                    // WSPROD-121 - IWV-EMM: Actions menu not greyed out #7.23 for document list using Outlook-IE UI
                    // need to add a separate node to make Filing Status button disabled in this case.
                    strXMLNode = "EMMToolbarOnly";
                }

                oCmd = oCmds.Item(strXMLNode);

                CC.ICommands oLowerLevelCmd = ((object)oCmd.SubCommands) as CC.ICommands;
                IEnumerator ItemEnum = oLowerLevelCmd.GetEnumerator();

                // Leaves a 6-pixel gap before the first control. Passing a null parent makes every
                // entry a top-level button rather than a dropdown item. Passing false keeps these
                // buttons out of m_oButtonsNewEmail.
                nLeft += 6;
                //Add Subirc level menu
                AddSubMenus(null, oCmd.SubCommands, nLeft, false);
            }
            catch (Exception ex)
            {
                m_Log.Add(1, "Exception - " +
                            ex.Message, "AddCommandsToFilingToolbar");
            }
        }
        #endregion // "Public Methods"

        #region "Private Methods"
        /// <summary>
        /// Works in two modes chosen by oButtonX. When it is null, entries become main-toolbar
        /// controls placed at the local copy of nLeftPos, which advances as controls are added; the
        /// caller's value is not updated. When it is non-null, entries become ButtonItems in that
        /// button's dropdown. Commands whose type is EM_SEPARATOR act as groups, and their
        /// subcommands are added through a recursive call or through AddSubMenusEx. bAddToArray
        /// passes down to the recursive call.
        /// </summary>
        private void AddSubMenus(ButtonX oButtonX, CC.ICommands oCmds, int nLeftPos,bool bAddToArray) // Arguments: ButtonX - Parent toolbar button, ICommands - Cmds
        {
            CC.ICommand oCmd = null as CC.ICommand;

            // An empty or null collection returns before the post-loop styling at the end. A group
            // button with no subcommands therefore keeps its default ShowSubItems and Style.
            if (oCmds == null || oCmds.Count == 0)
                return;

            int nCount = 1;
            // In dropdown mode a separator creates no item. Instead this flag makes the next added
            // item start a new group through BeginGroup. Several separators in a row collapse into
            // one divider, and a trailing separator produces nothing.
            bool bSepAdded = false;
            string strMenuText = "";
            string strAction = "";
            int nLeft = nLeftPos;

            try
            {
                IEnumerator ItemEnum = oCmds.GetEnumerator();
                while (ItemEnum.MoveNext())
                {
                    oCmd = (CC.ICommand)ItemEnum.Current;
                    strMenuText = oCmd.MenuText;

                    // skip processing of the commands in the exclusion list
                    if (oCmd != null && (oCmd.Name == "5001" || oCmd.Name == "5002" || oCmd.Name == "5003" ||
                                         oCmd.Name == "5004" || oCmd.Name == "5005" || oCmd.Name == "5009"))
                        continue;

                    // A null menu text or a single dash marks a separator entry, whatever the
                    // command's type.
                    if (strMenuText == null ||
                        oCmd.MenuText == "-")
                    {
                        if (oButtonX == null) // If called not as subitems
                        {
                             // The top-level separator is a 2-pixel-wide sunken label, offset 2
                             // pixels below idFile.Top and as tall as m_oTextBoxX1. The x position
                             // advances by its width alone, with no gap, whereas buttons advance
                             // by their width plus 16.
                             System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
                             label1.Left = nLeft;
                             label1.Top = idFile.Top + 2;
                             label1.AutoSize = false;
                             label1.Height = this.m_oTextBoxX1.Height;
                             label1.Width = 2;
                             label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                             m_oButtons.Add(label1);
                             this.Controls.Add(label1);
                             nLeft += label1.Width;
                        }
                        else
                        {
                            bSepAdded = true;
                        }
                    }
                    else
                    {
                        // strAction holds the display text built by GetMenuText from the menu text
                        // and command name. strMenuText keeps the raw menu text and is used as the
                        // control's Name.
                        strAction = GetMenuText(oCmd.MenuText, oCmd.Name);
                        // A type other than EM_SEPARATOR is a single command. EM_SEPARATOR marks a
                        // group whose subcommands are expanded in the else branch.
                        if (oCmd.Type != (CC.CommandType)EnumWrap.CommandType.EM_SEPARATOR)
                        {
                            if (oButtonX != null) // If called as Sub menus
                            {
                                // The command is stored in Tag so Button_Click can act on it.
                                // GetImage may return null; for names outside the special cases
                                // below, an EM_BUTTON command can later replace that image with
                                // its own bitmap.
                                ButtonItem oButtonItem = new ButtonItem();
                                oButtonItem.Text = strAction;
                                oButtonItem.Name = strMenuText;
                                oButtonItem.Click += new System.EventHandler(Button_Click);
                                oButtonItem.Tag = oCmd;
                                oButtonItem.Visible = true;
                                oButtonItem.Image = GetImage(ref oCmd);
                                oButtonX.SubItems.Add(oButtonItem);
                                //Add dummy object for Where filed so we can add a arrow to the menu item.
                                if (string.Compare(oCmd.Name, "1015") == 0)
                                {
                                    oButtonItem.AutoExpand = true;
                                    oButtonItem.AutoExpandOnClick = true;
                                    oButtonItem.AutoCollapseOnClick = true;
                                    oButtonItem.SplitButton = true;
                                    oButtonItem.ShowSubItems = true;
                                    oButtonItem.PopupType = DevComponents.DotNetBar.ePopupType.Menu;
                                    oButtonItem.PopupOpen += new DevComponents.DotNetBar.DotNetBarManager.PopupOpenEventHandler(this.item1_PopupOpen);
                                    // The item is stored in m_oWhereFiledBtn before
                                    // AddDummyItemToWhereFiled runs, and the PopupOpen handler is
                                    // attached first. Split-button and auto-expand settings make
                                    // clicking the arrow open the popup.
                                    this.m_oWhereFiledBtn = oButtonItem;
                                    AddDummyItemToWhereFiled();
                                }
                                else if (string.Compare(oCmd.Name, "1016") == 0)
                                {
                                    // The resource caption replaces the display text from
                                    // GetMenuText. The icon assigned earlier by GetImage is kept.
                                    oButtonItem.Text = WorkSiteEmailManagement.Properties.Resources.WhereUsed_SubMenu_Caption;
                                }
                                else if (string.Compare(oCmd.Name, "1017") == 0)
                                {
                                    oButtonItem.Text = WorkSiteEmailManagement.Properties.Resources.FilingStatus_SubMenu_Caption;
                                }
                                else
                                {
                                    try
                                    {
                                        // Only EM_BUTTON commands get their bitmap from the
                                        // command. For any other type, the image stays as GetImage
                                        // returned it.
                                        if (oCmd != null && oCmd.Type == (CC.CommandType)EnumWrap.CommandType.EM_BUTTON)
                                        {
                                            // The Bitmap property is converted to a 64-bit integer
                                            // and used as a GDI bitmap handle. A value of 0 means
                                            // the command has no bitmap, so the resource icon is
                                            // used, passed to MakeTransparentBitmap with magenta.
                                            Int64 intVal = Convert.ToInt64(oCmd.Bitmap);
                                            if (intVal != 0)
                                            {
                                                IntPtr imgPtr = new IntPtr(intVal);
                                                if (imgPtr != System.IntPtr.Zero)
                                                {
                                                    Bitmap bmp = System.Drawing.Bitmap.FromHbitmap(imgPtr);
                                                    if (bmp == null)
                                                    {
                                                        oButtonItem.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                                                    }
                                                    else
                                                        oButtonItem.Image = bmp;
                                                }
                                                else
                                                {
                                                    oButtonItem.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                                                }
                                            }
                                            else
                                            {
                                                oButtonItem.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                                            }
                                        }
                                    }
                                    catch (Exception exInter)
                                    {
                                        // A failed conversion or handle import is logged to m_oLog
                                        // at level 0 rather than m_Log. The item is kept with
                                        // whatever image it already had.
                                        this.m_oLog.Add(0, "Exception : " + exInter.Message + "\n" + exInter.StackTrace, "FilingToolbar::AddSubMenus");
                                    }
                                }

                                // A separator seen before this item makes it start a new group,
                                // and the flag is cleared so only this one item gets the divider.
                                if (bSepAdded)
                                {
                                    bSepAdded = false;
                                    oButtonItem.BeginGroup = true;
                                }
                            }
                            else
                            {
                                // AddButtonsToMainToolbar advances nLeft by reference, so the next
                                // control is placed after this one. The name comparisons here
                                // ignore case, unlike the checks inside AddButtonsToMainToolbar.
                                ButtonX oTBButton = AddButtonsToMainToolbar(strAction,strMenuText, ref oCmd, ref nLeft);
                                if (string.Compare(oCmd.Name, "IManExt.DefaultEmailProfileCmd", true)==0 && weldaVo.Worksite.Common.EmailAssist.Connect.IsEMDeskSite)
                                {
                                    // Only when IsEMDeskSite is true, the profile-defaults button
                                    // is registered in both the session-enabled list and the
                                    // app-mode-enabled list. The "2000" button is registered only
                                    // in the app-mode list.
                                    m_DMSSessEnabledCtrls.Add(oTBButton);
                                    m_AppModeEnabledCtrls.Add(oTBButton);
                                }
                                else if(string.Compare(oCmd.Name, "2000", true)==0 && weldaVo.Worksite.Common.EmailAssist.Connect.IsEMDeskSite)
                                {
                                    m_AppModeEnabledCtrls.Add(oTBButton);
                                }
                                // Only calls that pass true record top-level buttons in
                                // m_oButtonsNewEmail. The call from AddCommandsToFilingToolbar
                                // passes false.
                                if (bAddToArray)
                                    this.m_oButtonsNewEmail.Add(oTBButton);
                            }
                        }
                        else // For command groups add buttons with their sub commands
                        {
                            if (oButtonX != null) // If called as sub menus
                            {
                                // A group inside a dropdown becomes a ButtonItem, and
                                // AddSubMenusEx fills its children. The continue skips the flag
                                // reset and counter at the end of the loop body, but BeginGroup
                                // has already consumed any pending separator.
                                ButtonItem oButtonItem = new ButtonItem();
                                oButtonItem.Text = strAction;
                                oButtonItem.Name = strMenuText;
                                oButtonItem.Click += new System.EventHandler(this.Button_Click);
                                oButtonItem.Tag = oCmd;
                                oButtonItem.Visible = true;
                                if (bSepAdded)
                                {
                                    bSepAdded = false;
                                    oButtonItem.BeginGroup = true;
                                }
                                oButtonX.SubItems.Add(oButtonItem);
                                AddSubMenusEx(oButtonItem, oCmd.SubCommands, nLeft);
                                continue;
                            }
                            else
                            {
                                // A top-level group becomes a main-toolbar button, and the
                                // recursive call fills its dropdown with the group's subcommands.
                                // The nLeft passed down is not used for layout, because in
                                // dropdown mode no controls are positioned.
                                ButtonX oButtonItem = AddButtonsToMainToolbar(strAction, strMenuText, ref oCmd, ref nLeft);
                                oButtonItem.ColorTable = eButtonColor.OrangeWithBackground;
                                if (oButtonItem == null)
                                    continue;
                                if (bAddToArray)
                                    this.m_oButtonsNewEmail.Add(oButtonItem);
                                AddSubMenus(oButtonItem, oCmd.SubCommands, nLeft, bAddToArray);
                                continue;
                            }
                        }
                        // Reached only for single commands, since both group branches continue. A
                        // separator never carries over past a top-level button.
                        if (bSepAdded)
                            bSepAdded = false;
                        nCount++;
                    }
                } // End while

                // Shows the dropdown and applies the Office2003 style once all items are added. An
                // exception in the loop skips this step along with the remaining entries, and the
                // error goes to m_Log.
                if (oButtonX != null) // If called as sub menus
                {
                    oButtonX.ShowSubItems = true;
                    oButtonX.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
                }
            }
            catch (Exception ex)
            {
                m_Log.Add(1, "Exception - " +
                            ex.Message, "AddSubMenus");
            }
        }

        /// <summary>
        /// Maps a command name to a built-in icon at the system small-icon size. Names "1010" and
        /// "1011" both get the help icon, and the where-filed name and "1016" share one icon. Any
        /// other name returns null. Exceptions are swallowed and also yield null. The ref parameter
        /// is never reassigned.
        /// </summary>
        private Bitmap GetImage(ref CC.ICommand oCmd)
        {
            Bitmap myBitmap = null;
            try
            {
                string strName = oCmd.Name;
                if (strName == s_strMoveEmail)
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.email_move, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == s_strCopyEmail)
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.email_copy, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == s_strMoveFolder)
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.folder_move, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == s_strCopyFolder)
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.folder_copy, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == "1010")
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Help, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == "1011")
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.Help, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == "1002")
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.export, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == s_strProperties)
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.WorkSiteProperties, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == s_strWhereFiled || strName == "1016")
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.where_filed, SystemInformation.SmallIconSize).ToBitmap();
                }
                else if (strName == "1017")
                {
                    myBitmap = new Icon(WorkSiteEmailManagement.Properties.Resources.filing_status, SystemInformation.SmallIconSize).ToBitmap();
                }
            }
            catch (System.Exception e)
            {
            }
            return myBitmap;

        }

        /// <summary>
        /// The caller passes the display text first and the raw menu text second. Inside this
        /// method, strMenuText is therefore the display text and strAction is the raw menu text
        /// used for Name and some width formulas. Name-specific branches set bSetStyle to false and
        /// build fixed-size icon buttons. On an exception the error is logged and the partly
        /// configured button is returned, possibly unplaced. The result is null only if
        /// construction itself failed.
        /// </summary>
        private ButtonX AddButtonsToMainToolbar(string strMenuText, string strAction, ref CC.ICommand oCmd, ref int nLeft) // Arguments: Text, Name
        {
            ButtonX oButton = null;
            try
            {
                bool bSetStyle = true;

                oButton = new ButtonX();
                oButton.FadeEffect = false;
                oButton.Tag = oCmd;
                oButton.Name = strAction;
                oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                oButton.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
                oButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
                oButton.FocusCuesEnabled = false;
                oButton.FocusOnLeftMouseButtonDown = false;


                // Icon-only buttons are as wide as their image before the final padding. The
                // refresh button's tooltip comes from the shared _toolTip component rather than
                // the button's own Tooltip property, and the button is kept in m_refresh.
                if (oCmd.Name == s_strRefresh)
                {
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.refresh, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.Text = "";
                    oButton.Width = oButton.Image.Width;
                    bSetStyle = false;
                    this.m_refresh = oButton;
                    _toolTip.SetToolTip(this.m_refresh, WorkSiteEmailManagement.Properties.Resources.tooltipRefresh);
                }
                else if (oCmd.Name == "1001")
                {
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Search, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.Text = "";
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.tooltipSearchDocuments;
                    oButton.Width = oButton.Image.Width;
                    bSetStyle = false;
                    // The KeyDown and KeyUp handlers work as a pair: KeyDown clears
                    // searchDocumentTwice so that the following KeyUp fires the click once.
                    oButton.KeyUp += new KeyEventHandler(this.item1_KeyUp);
                    oButton.KeyDown += new KeyEventHandler(this.item1_KeyDown);
                }
                else if (oCmd.Name == s_strSearchWorkspace)
                {
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.SearchWorkspaces, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.Width = oButton.Image.Width;
                    bSetStyle = false;
                    this.m_searchWorkspaces = oButton;
                    _toolTip.SetToolTip(this.m_searchWorkspaces, WorkSiteEmailManagement.Properties.Resources.tooltipSearchWorkspaces);
                    // Unlike the registrations in AddSubMenus, this button joins
                    // m_AppModeEnabledCtrls whatever the value of IsEMDeskSite.
                    m_AppModeEnabledCtrls.Add(this.m_searchWorkspaces);
                    oButton.KeyUp += new KeyEventHandler(this.item1_KeyUp);
                }
                else if (oCmd.Name == "1011")
                {
                    oButton.Text = "";
                    // The help tooltip uses a resource string when IsEMDeskSite is true, and
                    // otherwise the display text.
                    oButton.Tooltip = (weldaVo.Worksite.Common.EmailAssist.Connect.IsEMDeskSite) ? WorkSiteEmailManagement.Properties.Resources.EM_DeskSite_Help: strMenuText;
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Help, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    oButton.Width = oButton.Image.Width;
                    this.m_EMDeskSiteHelp = oButton;
                    this.m_EMDeskSiteHelp.KeyUp += new KeyEventHandler(this.m_EMDeskSiteHelp_KeyUp);
                    this.m_EMDeskSiteHelp.GotFocus += new EventHandler(this.m_EMDeskSiteHelp_GotFocus);
                    bSetStyle = false;
                }
                else if (oCmd.Name == "IManExt.DefaultEmailProfileCmd")
                {
                    oButton.Text = "";
                    oButton.Tooltip = strMenuText;
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.email_profile_defaults, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    oButton.Width = oButton.Image.Width;
                    oButton.KeyUp += new KeyEventHandler(this.item1_KeyUp);
                    bSetStyle = false;
                }
                else if (oCmd.Name == "2000")
                {
                    oButton.Text = "";
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.Login_ToolTip;
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.server_connected, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    oButton.Width = oButton.Image.Width;
                    oButton.KeyUp += new KeyEventHandler(this.item1_KeyUp);
                    bSetStyle = false;
                }
                else if (oCmd.Name == "1018")
                {
                    oButton.Text = "";
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.STip_Insert_Attachments_From_WorkSite;
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Insert, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    oButton.Width = oButton.Image.Width;
                    this.m_InsertWSAttachment = oButton;
                    this.m_InsertWSAttachment.KeyUp += new KeyEventHandler(this.m_InsertWSAttachment_KeyUp);
                    this.m_InsertWSAttachment.GotFocus += new EventHandler(this.m_InsertWSAttachment_GotFocus);
                    bSetStyle = false;
                }
                else if (oCmd.Name == "5000")
                {
                    oButton.Text = "";
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.PropertiesSubmenuCaption;
                    oButton.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.Properties, SystemInformation.SmallIconSize).ToBitmap();
                    oButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    oButton.Width = oButton.Image.Width;
                    this.m_Properties = oButton;
                    this.m_Properties.KeyUp += new KeyEventHandler(this.m_Properties_KeyUp);
                    this.m_Properties.GotFocus += new EventHandler(this.m_Properties_GotFocus);
                    bSetStyle = false;
                }
                else if (oCmd.Name == "5011")
                {

                    oButton.Tooltip = "Docket button";
                    oButton.Text = strMenuText;
                    // Width is the raw menu text length times 10 plus any configured extra. For
                    // example, a 6-character menu text with no entry in m_strButtonWidth gives 60,
                    // which becomes 70 after the final padding. Text is not re-measured for this
                    // button.
                    oButton.Width = (strAction.Length * 10) + GetToolbarButtonWidth(oCmd.Name);
                    this.m_CustomFileCommand = oButton;
                    bSetStyle = false;
                } else if (oCmd.Name == "5012")
                {
                    oButton.Tooltip = WorkSiteEmailManagement.Properties.Resources.ApplyComments;
                    oButton.Text = strMenuText;
                    oButton.Width = (strAction.Length * 10) +  GetToolbarButtonWidth(oCmd.Name);
                    this.m_CustomFileCommand2 = oButton;
                    bSetStyle = false;
                }
                else if (oCmd.Name != "1015")
                {
                    try
                    {
                        if (oCmd != null && oCmd.Type == (CC.CommandType)EnumWrap.CommandType.EM_BUTTON) 
                        {
                            Int64 intVal = Convert.ToInt64(oCmd.Bitmap);
                            if (intVal != 0)
                            {
                                IntPtr imgPtr = new IntPtr(intVal);
                                if (imgPtr != System.IntPtr.Zero)
                                {
                                    Bitmap bmp = System.Drawing.Bitmap.FromHbitmap(imgPtr);
                                    if (bmp == null)
                                    {
                                        oButton.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                                    }
                                    else
                                        oButton.Image = bmp;
                                }
                                else
                                {
                                    oButton.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                                }
                            }
                            else
                            {
                                oButton.Image = MakeTransparentBitmap(WorkSiteEmailManagement.Properties.Resources.Worksite.ToBitmap(), Color.Magenta);
                            }
                        }
                    }
                    catch (Exception exInter)
                    {
                        this.m_oLog.Add(0, "Exception : " + exInter.Message + "\n" + exInter.StackTrace, "FilingToolbar::AddButtonsToMainToolbar");
                    }
                }

                // This check runs after the name branches, so the attachment command's text, width
                // and handlers replace anything set earlier. Its display text is saved in the
                // static s_strSaveAttachments.
                if (oCmd.Name == "quadeZo.AttachmentMenuMgrCmd")
                {
                    s_strSaveAttachments = strMenuText;
                    oButton.Text = strMenuText;
                    if (strMenuText.Length > 10)
                    {
                        oButton.Width = (strMenuText.Length * 7) + GetToolbarButtonWidth(oCmd.Name);
                    }
                    else
                    {
                        oButton.Width = (strMenuText.Length * 10) + GetToolbarButtonWidth(oCmd.Name);
                    }
                    // The width finally comes from the measured text, not from the length formula
                    // above. For example, text measuring 80.6 pixels becomes 80, then 90 here, and
                    // 100 after the final padding.
                    Graphics g = oButton.CreateGraphics();
                    SizeF size = g.MeasureString(strMenuText, Font);
                    g.Dispose();
                    oButton.Width = (int)size.Width;
                    oButton.Width = oButton.Width + 10;
                    this.m_oSaveAttachments = oButton;

                    // The button starts disabled and gets a placeholder dropdown item. Its
                    // contents are supplied when SaveAttachments_PopupOpen runs.
                    this.m_oSaveAttachments.Enabled = false;
                    this.m_oSaveAttachments.Parent = this;
                    _toolTip.SetToolTip(this.m_oSaveAttachments, strMenuText);
                    this.m_oSaveAttachments.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                    this.m_oSaveAttachments.AutoExpandOnClick = true;
                    AddDummyItemToSaveAttachments();
                    oButton.PopupOpen += new System.EventHandler(this.SaveAttachments_PopupOpen);
                    this.Controls.Add(this.m_oSaveAttachments);
                }
                else if (bSetStyle)
                {
                    oButton.Text = strMenuText;
                    oButton.Tooltip = strMenuText;
                    oButton.Width = (strMenuText.Length * 10) + GetToolbarButtonWidth(oCmd.Name); ;
                    Graphics g = oButton.CreateGraphics();
                    SizeF size = g.MeasureString(strMenuText, Font);
                    oButton.Width = (int)size.Width;
                    oButton.Width = oButton.Width + 10;
                    g.Dispose();
                    oButton.PopupOpen += new System.EventHandler(this.ButtonX_PopupOpen);
                    oButton.Click += new System.EventHandler(this.Button_Click);
                    oButton.LostFocus += new System.EventHandler(this.ButtonX_LostFocus);
                    // The Help and Actions buttons are recognized by comparing display text with
                    // resource strings. If the text does not match exactly, m_help and m_Actions
                    // stay unassigned.
                    if (strMenuText == WorkSiteEmailManagement.Properties.Resources.Help_MenuText)
                    {
                        this.m_help = oButton;
                        this.m_help.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                        this.m_help.AutoExpandOnClick = true;
                        this.m_help.GotFocus +=new EventHandler(this.m_help_GotFocus);
                        this.m_help.KeyUp += new KeyEventHandler(this.m_help_KeyUpEx);
                    }
                    if (strMenuText == WorkSiteEmailManagement.Properties.Resources.Actions_MenuText)
                    {
                        this.m_Actions = oButton;
                        this.m_Actions.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                        this.m_Actions.AutoExpandOnClick = true;
                        this.m_Actions.KeyUp += new KeyEventHandler(this.m_Actions_KeyUpEx);
                    }
                }
                else
                {
                    // Icon-only buttons from the name branches get only click and lost-focus
                    // handlers here. Their keyboard handlers were attached in their own branch.
                    oButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                    oButton.AutoExpandOnClick = true;
                    oButton.Click += new System.EventHandler(this.Button_Click);
                    oButton.LostFocus += new System.EventHandler(this.ButtonX_LostFocus);
                }
                oButton.Visible = true;
                oButton.SplitButton = false;
                this.Controls.Add(oButton);
                // Placement: the button goes at nLeft, and nLeft then moves by width plus 16 while
                // the button grows by 10. For a 16-pixel icon at x=6, the button spans 6 to 32 and
                // the next control starts at 38, leaving a 6-pixel gap.
                oButton.Left = nLeft;
                oButton.Top = idFile.Top;
                oButton.Height = idFile.Height;
                nLeft = nLeft + oButton.Width + 6;
                m_oButtons.Add(oButton);
                oButton.Width = oButton.Width + 10;
                nLeft = nLeft + 10;

            }
            catch (Exception ex)
            {
                m_Log.Add(1, "Exception - " +
                            ex.Message, "AddButtonsToMainToolbar");
            }
            return oButton;
        }

        private void m_EMDeskSiteHelp_GotFocus(object sender, System.EventArgs e)
        {
            // The timestamp is read by the KeyUp handler to ignore key releases that arrive within
            // 200 ms of gaining focus.
            dtEMDeskSiteHelpGotFocus = DateTime.Now;
        }

        private void m_EMDeskSiteHelp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // A key released within 200 ms of focus arriving, such as the Tab that moved focus
            // onto this button, is ignored. A later Tab moves focus to m_idDB only when it exists,
            // is visible and is enabled; otherwise nothing happens.
            if (dtEMDeskSiteHelpGotFocus.AddMilliseconds(200.0) < System.DateTime.Now)
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Tab)
                {
                    if (this.m_idDB != null && this.m_idDB.Visible && this.m_idDB.Enabled)
                    {
                        this.m_idDB.Focus();
                    }
                }
            }
        }

        private void m_InsertWSAttachment_GotFocus(object sender, System.EventArgs e)
        {
            // Same focus timestamp scheme as the help button, used by m_InsertWSAttachment_KeyUp.
            dtInsertWSAttachmentGotFocus = DateTime.Now;
        }

        private void m_InsertWSAttachment_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Same 200 ms guard and Tab routing to m_idDB as the desk-site help button.
            if (dtInsertWSAttachmentGotFocus.AddMilliseconds(200.0) < System.DateTime.Now)
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Tab)
                {
                    if (this.m_idDB != null && this.m_idDB.Visible && this.m_idDB.Enabled)
                    {
                        this.m_idDB.Focus();
                    }
                }
            }
        }

        private void m_Actions_KeyUpEx(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Return opens the Actions dropdown rather than raising a click.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                this.m_Actions.Expanded = true;
            }
        }

        private void item1_KeyDown(object sender, KeyEventArgs e)
        {
            // The flag is only cleared here. Any code that sets it suppresses the Return click on
            // the "1001" button until the next Return key-down.
            if (e.KeyCode == Keys.Return)
            {
                searchDocumentTwice = false;
            }         
        }

        private void item1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // this is a work-around to prevent the Search Newly Filed processing from running more than
            // once when the new Search Dialog is displayed (WSPROD-112)

            ButtonX oButton = (ButtonX)sender;

            if (e.KeyCode == Keys.Return)
            {
                if (oButton != null)
                {
                    CC.ICommand oCmd = (oButton.Tag) as CC.ICommand;
                    if (oCmd != null)
                    {
                        if (oCmd.Name == "1001")
                        {
                            // For the "1001" button, Return clicks only while searchDocumentTwice
                            // is false. Every other command clicks on Return unconditionally.
                            if (!searchDocumentTwice)
                            {
                                Button_Click(sender, e);
                            }
                        }
                        else
                        {
                            Button_Click(sender, e);
                        }
                    }
                }
                if (oButton != null)
                    oButton.Focus();
            }
            else if (e.KeyCode == Keys.Space)
            {
                // Space always clicks, without the searchDocumentTwice check. Focus is returned to
                // the button afterwards.
                Button_Click(sender, e);
                if (oButton != null)
                    oButton.Focus();
            }
        }

        private void m_Properties_GotFocus(object sender, System.EventArgs e)
        {
            dtPropertiesGotFocus = DateTime.Now;
        }

        private void m_Properties_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // After the 200 ms guard, Tab goes to m_idDB when it is usable, and Space or Return
            // runs the command and keeps focus on the button.
            if (dtPropertiesGotFocus.AddMilliseconds(200.0) < System.DateTime.Now)
            {
                if (System.Windows.Forms.Keys.Tab == e.KeyCode )
                {
                    if (this.m_idDB != null && this.m_idDB.Visible && this.m_idDB.Enabled)
                    {
                        this.m_idDB.Focus();
                    }
                }
                else if ( System.Windows.Forms.Keys.Space == e.KeyCode || System.Windows.Forms.Keys.Return == e.KeyCode)
                {
                    Button_Click(sender, e);
                    ButtonX oButton = (ButtonX)sender;
                    if (oButton != null)
                        oButton.Focus();
                }
            }
        }

        private void m_help_KeyUpEx(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // This handler uses a 250 ms window and compares KeyData, so Tab with a modifier
                // such as Shift does not match. Space and Return are compared by KeyCode. The
                // finally block resets the timestamp on every key-up, so key-ups less than 250 ms
                // apart are ignored. Exceptions are swallowed.
                if (dtHelpButtonGotFocus.AddMilliseconds(250.0) < System.DateTime.Now)
                {
                    if( e.KeyData == System.Windows.Forms.Keys.Tab)
                    {
                        if (this.m_idDB != null && this.m_idDB.Visible && this.m_idDB.Enabled)
                        {
                            this.m_idDB.Focus();
                        }
                    }
                    else if ( System.Windows.Forms.Keys.Space == e.KeyCode || System.Windows.Forms.Keys.Return == e.KeyCode)
                    {
                        this.m_help.Expanded = true;
                    }
                }
            }
            catch 
            {
            }
            finally
            {
                dtHelpButtonGotFocus = DateTime.Now;
            }
            return;
        }

        private void m_help_GotFocus(object sender, System.EventArgs eventArgs)
        {
            // Starts the 250 ms guard used by m_help_KeyUpEx.
            dtHelpButtonGotFocus = DateTime.Now;

        }

        /// <summary>
        /// Reads m_strButtonWidth as comma-separated name@width pairs. For "5011@20,5012@35",
        /// looking up "5012" finds "5012@", takes the rest ("35"), and since there is no comma uses
        /// all of it, returning 35. A missing name, an empty value or a non-numeric value returns
        /// 0.
        /// </summary>
        private int GetToolbarButtonWidth(string strCmdName)
        {
            int nWidth=0;
            try
            {
                string strWidth="";

                strCmdName = strCmdName + "@";
                 // The "@" is appended before searching, so the match must end exactly at the
                 // separator.
                 int nNameStart = m_strButtonWidth.IndexOf(strCmdName);
               if(nNameStart != -1)
                 {
                    // Increase the start position by the length
                    nNameStart +=  strCmdName.Length ;
                    string strNameWidth = m_strButtonWidth.Substring(nNameStart);
                    int nLength = strNameWidth.IndexOf(",");
                    if (nLength != -1)
                        strWidth = strNameWidth.Substring(0,nLength);
                    else
                    {
                        // If no comma is found assume the name is the last one
                        strWidth = strNameWidth;
                    }
                    nWidth = Convert.ToInt32(strWidth);
                 }
            }
            catch (Exception ex)
            {
                
            }
            return nWidth;
        }

        #endregion //"Private Methods"
    }
}
