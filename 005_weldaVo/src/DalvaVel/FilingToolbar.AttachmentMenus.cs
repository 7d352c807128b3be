/*
 * Builds and runs the toolbar's DotNetBar menus for DMS commands and for Outlook attachments. The
 * Save Attachments popup is rebuilt each time it opens from the attachments of the current
 * selection or open item. AddAttachmentMenus hangs New Document and New Version choices under each
 * attachment entry, and these copy the entry's Tag so the click handlers can find the attachment
 * again. A click saves the attachment into m_strTempDir and puts the file path and an optional
 * suggested destination into the shared m_oContext. It then runs a save command and removes the
 * suggestion. Command menus are built recursively from ICommands, and the Actions popup enables or
 * disables entries by off-site, portable and FileSite-selection state.
 */
#pragma warning disable 1591

namespace DalvaVel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Principal;
    using System.Windows.Forms;
    using weldaVo.Worksite.Common.EmailAssist.UI;
    using WorkSiteEmailManagement.Properties;
    using Com.Jaldenex.Worksite.iManExt;
    using Com.Jaldenex.WorkSite.weldaVo;
    using System.Drawing;
    using weldaVo.Worksite.Common.EmailAssist;
    using WorkSiteEmailManagement;
    using DevComponents.DotNetBar;
    using Worksite.eManage.Outlook;

    public partial class FilingToolbar : UserControl
    {
        #region Create ribbons for implementing commands

        /// <summary>
        /// This method is called when the context menu is opened
        /// and assigned to the SelectionObjects menu.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Standard event object.</param>
        private void ButtonX_PopupOpen(object sender, EventArgs e)
        {
            // Other open popups are collapsed first, before any state is read.
            this.CollapsePopupMenus(sender);

            PopupItem oInnerButtonItem = null;

            try
            {
                // Portable mode is read once here and used for both groups of command checks
                // below.
                bool bPortableMode = this.IsPortableMode();

                // Refreshes the off-site state before m_bOffSite is read in the loop below.
                this.GetOffSiteMode(false);               

                if (sender is PopupItem)
                {
                    oInnerButtonItem = (PopupItem)sender;
                    // Only the Actions popup gets its entries re-enabled or disabled; for any
                    // other popup only ToolbarOptionsClicked is set.
                    if (oInnerButtonItem.Text == Resources.Actions_MenuText)
                    {
                        int nItems = oInnerButtonItem.SubItems.Count;
                        for (int i = 0; i < nItems; ++i)
                        {
                            // Each sub item is cast straight to ButtonItem, so a sub item of
                            // another type throws. The catch below logs it and the remaining items
                            // keep their previous Enabled state.
                            ButtonItem buttonItem = (ButtonItem)oInnerButtonItem.SubItems[i];
                            // Only entries whose Tag holds an ICommand are matched, by comparing
                            // the command Name with the static command-name fields.
                            if (buttonItem.Tag is ICommand)
                            {
                                ICommand oCmd = (ICommand)buttonItem.Tag;

                                if (s_strMoveEmail == oCmd.Name ||
                                    s_strCopyEmail == oCmd.Name ||
                                    s_strMoveFolder == oCmd.Name ||
                                    s_strCopyFolder == oCmd.Name)
                                {
                                    // Move and copy of emails or folders are enabled only when no
                                    // FileSite node is selected, the toolbar is not off-site and
                                    // not in portable mode. If any of these three is true, the
                                    // entry is disabled.
                                    buttonItem.Enabled = ((this.m_bFileSiteSelected || this.m_bOffSite) || bPortableMode) ? false : true;
                                }

                                if (s_strProperties == oCmd.Name ||
                                    s_strWhereFiled == oCmd.Name)
                                {
                                    // Properties and Where Filed depend only on off-site and
                                    // portable mode, so they stay enabled while a FileSite node is
                                    // selected.
                                    buttonItem.Enabled = (this.m_bOffSite || bPortableMode) ? false : true;
                                }
                            }
                        }
                    }
                }
                
                this.ToolbarOptionsClicked = true;
            }
            catch (Exception ex)
            {
                // The error is logged under this method's name and not rethrown, so the popup
                // still opens with whatever Enabled states were set before the failure.
                m_Log.Add(LogType.Error, "Exception - " + ex.Message, "ButtonX_PopupOpen");
            }
        }

        /// <summary>
        /// This method is called to get Localized Menu Title.
        /// </summary>
        /// <param name="strMenuText">Menu text.</param>
        /// <param name="strCmdName">Command name.</param>
        /// <returns>Returns string containing menu title.</returns>
        private string GetMenuText(string strMenuText, string strCmdName)
        {
            // Looks up a resource string whose key is the menu text itself. A lookup that throws
            // is swallowed and treated like a missing entry.
            try
            {
                string strLable = Resources.ResourceManager.GetString(strMenuText);
                // A null or empty resource value is not used; the method falls through and returns
                // the key unchanged.
                if (!string.IsNullOrEmpty(strLable))
                {
                    return strLable;
                }
            }
            catch (Exception)
            {
            }

            // The fallback returns the raw menu text, so a command with no resource entry still
            // shows its own text.
            return strMenuText;
        }

        /// <summary>
        /// Adds the submenus.
        /// </summary>
        /// <param name="oParent">The parent item.</param>
        /// <param name="oCmds">The commands.</param>
        /// <param name="nLeftPos">The left position.</param>
        private void AddSubMenusEx(ButtonItem oParent, ICommands oCmds, int nLeftPos)
        {
            // A null or empty command list adds nothing, and in that case the parent's
            // ShowSubItems and Style are left untouched.
            if (oCmds == null || (oCmds.Count == 0))
            {
                return;
            }

            ICommand oCmd = null;
          
            int nID = 1;
            bool bLineAdded = false;
            
            string strMenuText = "";
            int nNextLeftPos = nLeftPos;

            // The commands are walked in enumeration order, so menu items appear in the same order
            // as in oCmds.
            IEnumerator oEnumerator = oCmds.GetEnumerator();

            while (oEnumerator.MoveNext())
            {
                oCmd = (ICommand)oEnumerator.Current;

                strMenuText = oCmd.MenuText;
                // The displayed text is the localized label when one exists, otherwise the
                // command's own MenuText.
                strMenuText = this.GetMenuText(oCmd.MenuText, oCmd.Name);

                // A null text or a single "-" marks a separator. No item is created for it; only
                // the flag is set and the loop moves to the next command.
                if (strMenuText == null || strMenuText == "-")
                {
                    bLineAdded = true;
                    continue;
                }

                // Non-popup commands become leaf buttons; popup commands go through AddButtonItem
                // and recursion.
                if (oCmd.Type != CommandType.IX_CMD_TYPE_POPUP)
                {
                    // With a null parent the leaf is never created. Popup commands, in contrast,
                    // are still built by AddButtonItem, which tolerates a null parent.
                    if (oParent != null)
                    {
                        ButtonItem sibButtonItem = new ButtonItem();
                        sibButtonItem.Text = strMenuText;
                        sibButtonItem.Name = strMenuText;
                        // When m_bGDIIssue is set, every item built in this file uses the Color
                        // hot-tracking style instead of the default.
                        if (m_bGDIIssue)
                        {
                            sibButtonItem.HotTrackingStyle = eHotTrackingStyle.Color;
                        }

                        sibButtonItem.Click += new EventHandler(Button_Click);
                        // The command object is stored in Tag; Button_Click and the Actions popup
                        // handler read it back from there.
                        sibButtonItem.Tag = oCmd;
                        sibButtonItem.Visible = true;
                        oParent.SubItems.Add(sibButtonItem);
                    }
                }
                else
                {
                    ButtonItem buttonItem = null;                    

                    // AddButtonItem attaches the new item to oParent and returns it, so the
                    // recursion below fills the item just added.
                    buttonItem = this.AddButtonItem(strMenuText, ref oCmd, oParent);
                    if (oCmd.Type == CommandType.IX_CMD_TYPE_POPUP)
                    {
                        // Recursion depth follows the nesting of SubCommands; nLeftPos is passed
                        // down unchanged at every level.
                        this.AddSubMenusEx(buttonItem, oCmd.SubCommands, nNextLeftPos);
                        continue;
                    }
                }

                if (bLineAdded)
                {
                    bLineAdded = false;
                }

                ++nID;
            }

            if (oParent != null)
            {
                // Setting ShowSubItems after all children are added makes the parent open as a
                // submenu.
                oParent.ShowSubItems = true;
                oParent.Style = eDotNetBarStyle.StyleManagerControlled;
            }
        }

        /// <summary>
        /// Adds the button item.
        /// </summary>
        /// <param name="strAction">The action string.</param>
        /// <param name="oCmd">The command object.</param>
        /// <param name="oParent">The parent group.</param>
        private ButtonItem AddButtonItem(string strAction, ref ICommand oCmd, ButtonItem oParent)
        {
            // The item is created before the try, so a non-null ButtonItem is returned even if a
            // later step throws and is swallowed.
            ButtonItem buttonItem = new ButtonItem();
            try
            {
                buttonItem.Text = strAction;
                buttonItem.Name = strAction;
                // Every item built here shares the Button_Click handler, which gets the command
                // from Tag.
                buttonItem.Click += new EventHandler(Button_Click);
                buttonItem.Tag = oCmd;
                buttonItem.Visible = true;
                if (m_bGDIIssue)
                {
                    buttonItem.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                if (oParent != null)
                {
                    oParent.SubItems.Add(buttonItem);
                }

                // Only the command named "1015" is turned into a popup menu. Its PopupOpen goes to
                // item1_PopupOpen, which runs WhereFiledEx for the same name.
                if (oCmd.Name == "1015")
                {
                    // Command contains sub commands.
                    buttonItem.PopupType = ePopupType.Menu;
                    buttonItem.PopupOpen += new DotNetBarManager.PopupOpenEventHandler(item1_PopupOpen);
                }
            }
            catch (Exception)
            {
            }

            return buttonItem;
        }

        /// <summary>
        /// Adds a sub menu item.
        /// </summary>
        /// <param name="strDisplayName">Name of the display.</param>
        /// <param name="oAtt">The attachment object.</param>
        /// <param name="oParent">The parent group.</param>
        private ButtonItem AddButtonItem(string strDisplayName, ref Redemption.Attachment oAtt, ref ButtonX oParent)
        {
            // Builds an attachment entry for a Redemption attachment; unlike the Outlook overload
            // it sets no icon.
            ButtonItem buttonItem = new ButtonItem();
            try
            {
                buttonItem.Text = strDisplayName;
                buttonItem.Name = strDisplayName;
                buttonItem.PopupType = ePopupType.Menu;
                // AutoExpandOnClick lets a click on the attachment name open its New Document /
                // New Version submenu.
                buttonItem.AutoExpandOnClick = true;
                // The Redemption attachment is kept in Tag and copied to both child items by
                // AddAttachmentMenus, where the save handlers cast it back.
                buttonItem.Tag = oAtt;
                buttonItem.Visible = true;
                if (m_bGDIIssue)
                {
                    buttonItem.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                if (oParent != null)
                {
                    oParent.SubItems.Add(buttonItem);
                }

                // The two save choices are added under this entry after it is attached to the
                // parent.
                this.AddAttachmentMenus(buttonItem);
            }
            catch (Exception)
            {
            }

            return buttonItem;
        }

        /// <summary>
        /// Used to free the icon handle returned by the shell once a bitmap has been made from it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool DestroyShellIcon(IntPtr hIcon);

        /// <summary>
        /// Gets the shell's small icon for a file extension by asking for the info of an empty file
        /// with that extension in the temp folder. It returns null when no icon comes back or when
        /// anything fails.
        /// </summary>
        private Bitmap GetIconFromFileExtension(string sExtension)
        {
            Bitmap attachmentIcon = null;
            try
            {
                // Dots and spaces are trimmed from both ends, so " .PDF " becomes "PDF" and
                // "..txt" becomes "txt".
                sExtension = sExtension.Trim(".".ToCharArray()).Trim();
                char[] invalidChars = new char[] { '[', ']', ' ' };

                // An empty extension, or one containing '[', ']' or a space, is replaced by
                // ".msg". An entry name without a dot therefore gets the .msg icon.
                if (string.Empty == sExtension || -1 != sExtension.IndexOfAny(invalidChars))
                {
                    sExtension = ".msg";
                }

                // The leading dot is put back, so "PDF" becomes ".PDF" and the temp file name ends
                // in a real extension.
                if (sExtension[0] != '.')
                {
                    sExtension = "." + sExtension;
                }

                string sTempPath = System.IO.Path.GetTempPath();
                // The fixed prefix plus the extension gives one reusable file name per extension,
                // e.g. the prefix followed by ".PDF".
                string sTemp = "B5D1879E7EC6493b9CAB92B90099DFB6" + sExtension;

                sTemp = System.IO.Path.Combine(sTempPath, sTemp);

                // The empty file is created only once and then left in the temp folder, so later
                // lookups for the same extension reuse it.
                if (!System.IO.File.Exists(sTemp))
                {
                    // Create returns an open stream; disposing it at once releases the file so the
                    // shell can read it.
                    System.IO.File.Create(sTemp).Dispose();
                }

                IntPtr hIcon = IntPtr.Zero;
                SHFILEINFO oShFileInfo = new SHFILEINFO();
                // SHGFI_ICON with SHGFI_SMALLICON asks for the small icon associated with the
                // file's extension; the handle is also placed in oShFileInfo.hIcon.
                hIcon = Win32.SHGetFileInfo(sTemp, 0, ref oShFileInfo, (uint)Marshal.SizeOf(oShFileInfo), (uint)(Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON));

                // A zero return means the shell found nothing, and the method then returns null
                // with no image.
                if (IntPtr.Zero != hIcon)
                {
                    attachmentIcon = Bitmap.FromHicon(oShFileInfo.hIcon);
                    // The shell icon handle is released right after the bitmap is built from it.
                    DestroyShellIcon(oShFileInfo.hIcon);
                    if (attachmentIcon != null)
                    {
                        // MakeTransparent with no argument uses the bitmap's lower-left pixel
                        // colour as the transparent colour.
                        attachmentIcon.MakeTransparent();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the caller gets null and leaves the menu item without an image.
                attachmentIcon = null;
                m_Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.GetIconFromFileExtension");
            }

            return attachmentIcon;
        }

        /// <summary>
        /// Adds a sub menu item.
        /// </summary>
        /// <param name="strDisplayName">Name of the display.</param>
        /// <param name="oAtt">The attachment object.</param>
        /// <param name="oParent">The parent group.</param>
        private ButtonItem AddButtonItem(string strDisplayName, ref Microsoft.Office.Interop.Outlook.Attachment oAtt, ref ButtonX oParent)
        {
            // Builds an attachment entry for an Outlook attachment, with an icon chosen by the
            // extension in its display name.
            ButtonItem buttonItem = new ButtonItem();
            try
            {
                buttonItem.Text = strDisplayName;
                buttonItem.Name = strDisplayName;
                buttonItem.PopupType = ePopupType.Menu;
                buttonItem.AutoExpandOnClick = true;
                buttonItem.Tag = oAtt;
                buttonItem.Visible = true;
                if (m_bGDIIssue)
                {
                    buttonItem.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                Bitmap attachmentIcon = null;
                string sExtension = string.Empty;

                // The extension is everything from the last dot. "Report.v2.docx" gives ".docx"; a
                // name with no dot gives an empty string and thus the .msg icon.
                int iLastIndexOfDot = strDisplayName.LastIndexOf('.');
                if (-1 != iLastIndexOfDot)
                {
                    sExtension = strDisplayName.Substring(iLastIndexOfDot);
                }

                // A null icon leaves the item without an image; the item is still added.
                attachmentIcon = GetIconFromFileExtension(sExtension);

                if (attachmentIcon != null)
                {
                    buttonItem.Image = attachmentIcon;
                }

                // The entry is attached to the parent before its children are added, so a failure
                // in AddAttachmentMenus still leaves the entry in the menu.
                if (oParent != null)
                {
                    oParent.SubItems.Add(buttonItem);
                }

                // Adds the New Document and New Version children, which copy this item's Tag
                // holding the Outlook attachment.
                this.AddAttachmentMenus(buttonItem);
            }
            catch (Exception ex)
            {
                // The exception is logged and the partly built item is still returned to the
                // caller.
                m_Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.AddButtonItem");
            }

            return buttonItem;
        }

        /// <summary>
        /// Adds the button item.
        /// </summary>
        /// <param name="strAttach">The string attach.</param>
        /// <param name="oParent">The parent group .</param>
        private ButtonItem AddButtonItem(string strPath, int nAttachNum, string strAttach, ref ButtonX oParent)
        {
            // Builds an entry for an attachment known only by a path and position, with the icon
            // taken from the extension in strAttach.
            ButtonItem buttonItem = new ButtonItem();
            try
            {
                buttonItem.Text = strAttach;
                buttonItem.Name = strAttach;
                buttonItem.PopupType = ePopupType.Menu;
                // The Tag encodes the position and path as "number_path", e.g. 3 and "C:\x\y.msg"
                // give "3_C:\x\y.msg". The save handlers read the leading digits back as the
                // number and the rest after the underscore as the path.
                buttonItem.Tag = nAttachNum.ToString() + "_" + strPath;
                buttonItem.Visible = true;
                if (m_bGDIIssue)
                {
                    buttonItem.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                if (oParent != null)
                {
                    oParent.SubItems.Add(buttonItem);
                }

                Bitmap attachmentIcon = null;
                string sExtension = string.Empty;

                // Same extension rule as the Outlook overload: text from the last dot, or empty
                // when there is none.
                int iLastIndexOfDot = strAttach.LastIndexOf('.');
                if (-1 != iLastIndexOfDot)
                {
                    sExtension = strAttach.Substring(iLastIndexOfDot);
                }

                attachmentIcon = GetIconFromFileExtension(sExtension);

                if (attachmentIcon != null)
                {
                    buttonItem.Image = attachmentIcon;
                }

                // Unlike the other overloads, this entry sets no AutoExpandOnClick before its
                // children are added.
                this.AddAttachmentMenus(buttonItem);
            }
            catch (Exception ex)
            {
                m_Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.AddButtonItem");
            }

            return buttonItem;
        }
        #endregion

        /// <summary>
        /// This method is called when the user hovers the mouse over "Where filed" menu option from the Actions MenuButton.
        /// This menu option opens the recent filed folders, when the "Where filed" is clicked in the client toolbar.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Standard event object.</param>
        private void WhereFiled_MouseHover(object sender, EventArgs e)
        {
            // Runs the shared Where Filed routine with false as the third argument, the same call
            // item1_PopupOpen makes for command 1015.
            this.WhereFiledEx(sender, e, false);
        }

        /// <summary>
        /// This method is called to add new sub menus off of the attachment
        /// name in Save Attachments As submenu.
        /// </summary>
        /// <param name="item1">Parent item1.</param>
        private void AddAttachmentMenus(ButtonItem item1)
        {
            try
            {
                // Both children take item1's Name and Tag, so the save handlers can read the
                // attachment, or its encoded position and path, straight from the clicked child.
                ButtonItem subItem1 = new ButtonItem();
                ButtonItem subItem2 = new ButtonItem();

                subItem1.Text = Resources.NewDocument;
                subItem1.Name = item1.Name;
                subItem1.Click += new EventHandler(this.SaveAttachmentAs_NewDocument);
                subItem1.Tag = item1.Tag;
                subItem1.Visible = true;
                if (m_bGDIIssue)
                {
                    subItem1.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                item1.SubItems.Add(subItem1);

                // The icons come from resources at the system small-icon size and are turned into
                // bitmaps with a transparent background.
                System.Drawing.Icon ico1 = new System.Drawing.Icon(Resources.SaveAttachmentsAsNewDoc, System.Windows.Forms.SystemInformation.SmallIconSize);
                System.Drawing.Bitmap bi1 = ico1.ToBitmap();

                bi1.MakeTransparent();
                subItem1.Image = bi1;

                subItem2.Text = Resources.NewVersion;
                subItem2.Name = item1.Name;
                subItem2.Click += new EventHandler(this.SaveAttachmentAs_NewVersion);
                subItem2.Tag = item1.Tag;
                subItem2.Visible = true;
                if (m_bGDIIssue)
                {
                    subItem2.HotTrackingStyle = eHotTrackingStyle.Color;
                }

                System.Drawing.Icon ico2 = new System.Drawing.Icon(Resources.SaveAttachmentsAsNewVersion, System.Windows.Forms.SystemInformation.SmallIconSize);
                System.Drawing.Bitmap bi2 = ico2.ToBitmap();

                bi2.MakeTransparent();
                subItem2.Image = bi2;

                // Off-site state is refreshed here, with true as the argument, before deciding
                // whether New Version is allowed.
                this.GetOffSiteMode(true);
                if (m_bOffSite)
                {
                    // In off-site mode New Version is shown but disabled, while New Document stays
                    // enabled.
                    subItem2.Enabled = false;
                }

                // New Version is added last; if anything before this throws, the exception is
                // swallowed and the entry keeps only the New Document child.
                item1.SubItems.Add(subItem2);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a suggestion for the command context
        /// </summary>
        private void AddSuggestedLocation()
        {
            // Puts a suggested destination folder into m_oContext when the registry option to
            // follow suggestions for attachments is on. Any failure is logged and leaves the
            // context unchanged.
            try
            {
                FilingToolbar oToolbar = null;

                if (RegistryHandler.FollowSuggestionsForAttachments)
                {
                    String sMoniker = string.Empty;

                    // A moniker already set in SelectedEmailInWorkSiteFolder is used directly;
                    // otherwise a filing suggestion is requested for the current email.
                    if (String.IsNullOrEmpty(SelectedEmailInWorkSiteFolder))
                    {
                        MailHandler oMailHandler = null;

                        // An inspector's mail item takes priority over an explorer selection.
                        if (null != m_oMailItemWrapper)
                        {
                            oMailHandler = new MailHandler(false, m_Log, m_oMailItem);
                        }
                        else if (null != m_oExplorerWrapper)
                        {
                            // Only a selection of exactly one item gets a suggestion; zero or
                            // several items end the method without changes.
                            if (1 == m_oExplorerWrapper.Explorer.Selection.Count)
                            {
                                // Outlook selections are 1-based, so index 1 is the single
                                // selected item. A selected item that is not a MailItem fails this
                                // cast and is caught and logged below.
                                Microsoft.Office.Interop.Outlook.MailItem oMailItem = (Microsoft.Office.Interop.Outlook.MailItem)m_oExplorerWrapper.Explorer.Selection[1];
                                oMailHandler = new MailHandler(false, m_Log, oMailItem);
                            }
                            else
                            {
                                Debug.Log.Add(LogType.Verbose, "Multiple emails are selected.", "FilingToolbar.AddSuggestedLocation");
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }

                        // Only the first suggestion is used; a null or empty result adds nothing.
                        System.Collections.Hashtable[] oFilingSuggestions = m_oEfsWrapper.GetFilingSuggestion(ref oMailHandler, m_oDms, ref oToolbar);
                        if (null == oFilingSuggestions || 1 > oFilingSuggestions.Count())
                        {
                            return;
                        }

                        System.Collections.Hashtable oSuggestedEmail = oFilingSuggestions[0];
                        // A suggestion without a moniker string is ignored and no location is
                        // added.
                        if (null == oSuggestedEmail || string.IsNullOrEmpty((string)oSuggestedEmail[Constants.MONIKER]))
                        {
                            return;
                        }

                        sMoniker = oSuggestedEmail[Constants.MONIKER].ToString();
                    }
                    else
                    {
                        sMoniker = SelectedEmailInWorkSiteFolder;
                    }

                    // The moniker is resolved to a folder in the DMS; failure to resolve is only
                    // logged.
                    IManFolder destination = m_oDms.GetObjectByID(sMoniker);
                    if (null == destination)
                    {
                        Debug.Log.Add(LogType.Error, "Failed to get get object for moniker " + sMoniker, "FilingToolbar.AddSuggestedLocation");
                    }
                    else if (2 > (int)destination.EffectiveAccess)
                    {
                        // Folders whose effective access value is below 2 are skipped, so no
                        // suggestion is offered for them.
                        Debug.Log.Add(LogType.Verbose, "Insufficient access to folder", "FilingToolbar.AddSuggestedLocation");
                    }
                    else
                    {
                        // Two keys are added: the folder object and its moniker path.
                        // RemoveSuggestedLocation deletes both after the save command runs.
                        m_oContext.Add("SuggestedLocation", destination);

                        IManObject destinationObj = (IManObject)destination;
                        m_oContext.Add("SuggestedLocationMoniker", GetDestinationAsMonikerPath(ref destinationObj));
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(LogType.Error, "Exception: " + ex.Message + ex.StackTrace, "FilingToolbar.AddSuggestedLocation");
            }
        }

        /// <summary>
        /// Removes the suggestion when it is the place where the current command is about to be executed
        /// </summary>
        private void RemoveSuggestedLocation()
        {
            try
            {
                // Both keys are removed together; any error, for example a key not present, is
                // swallowed.
                m_oContext.Remove("SuggestedLocation");
                m_oContext.Remove("SuggestedLocationMoniker");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the file name part of an attachment name, without any folder part.
        /// </summary>
        /// <param name="strFileName">The attachment file name.</param>
        /// <returns>Returns the file name part.</returns>
        private static string GetAttachmentFileName(string strFileName)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(strFileName))
            {
                return strFileName;
            }

            // Everything up to the last backslash, slash or colon is dropped. "C:\temp\a.txt"
            // gives "a.txt", and a name without any of these characters is kept whole.
            string strName = strFileName.Substring(strFileName.LastIndexOfAny(new char[] { '\\', '/', ':' }) + 1);
            // A name made only of dots and spaces, such as "..", has its dots replaced by
            // underscores to give "__", so it is never a bare dot name when appended to the temp
            // directory.
            if (strName.Trim().Trim('.').Length == 0)
            {
                strName = strName.Replace(".", "_");
            }

            return strName;
        }
       
        /// <summary>
        /// This method is a helper method. This method returns the destination in a URL sort
        /// of a format.
        /// </summary>
        /// <param name="oIManObj">The destination object for which the moniker needs to be returned.</param>
        /// <returns>Returns the moniker.</returns>
        private string GetDestinationAsMonikerPath(ref IManObject oIManObj)
        {
            string strMonikerPath = "";
     
            try
            {
                IManDatabase oIManDatabase = null;

                // The owning database is taken from the object itself or, for workspace-type
                // objects, from whichever folder, shortcut, workspace or folder interface it
                // supports, checked in that order.
                if (oIManObj.ObjectType.SupportsType(imObjectType.imTypeDatabase))
                {
                    oIManDatabase = oIManObj as IManDatabase;
                }
                else if (oIManObj.ObjectType.SupportsType(imObjectType.imTypeWorkspace))
                {
                    IManDocumentFolder oIManFolder = oIManObj as IManDocumentFolder;
                    IManFolderShortcut oIManFolderShortcut = oIManObj as IManFolderShortcut;
                    IManWorkspace oIManWorkspace = oIManObj as IManWorkspace;
                    IManFolder oIManFolderObj = oIManObj as IManFolder;

                    if (null != oIManFolder)
                    {
                        oIManDatabase = oIManFolder.Database;
                    }
                    else if (null != oIManFolderShortcut)
                    {
                        oIManDatabase = oIManFolderShortcut.Database;
                    }
                    else if (null != oIManWorkspace)
                    {
                        oIManDatabase = oIManWorkspace.Database;
                    }
                    else if (null != oIManFolderObj)
                    {
                        oIManDatabase = oIManFolderObj.Database;
                    } 
                }

                // The path is backslash, session alias, colon, the RECENTFOLDERS resource text,
                // backslash, object ID. If no database was resolved, this line throws and the
                // empty string is returned.
                strMonikerPath = @"\" + oIManDatabase.Session.Alias + @":" + Resources.RECENTFOLDERS + @"\" + oIManObj.ObjectID;
            }
            catch
            {
            }

            return strMonikerPath;
        }

        /// <summary>
        /// This method is called when the mouse is hovered over a specific attachment.
        /// </summary>
        /// <param name="sender">Standard sender object.</param>
        /// <param name="e">Standard event object.</param>
        private void item1_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            try
            {
                m_Log.Add(LogType.Error, "item1_PopupOpen - ActiveButton enter", "FilingToolbar");
                // The opened item is remembered as the active button before its command is
                // examined.
                m_oActiveButton = (ButtonItem)sender;
                m_Log.Add(LogType.Error, "item1_PopupOpen - ActiveButton is valid ", "FilingToolbar");
                if (m_oActiveButton != null)
                {
                    ButtonItem oButtonItem = (ButtonItem)sender;
                    // Tag must hold an ICommand; any other Tag makes this cast throw, and the
                    // outer catch logs it.
                    ICommand oCmd = (ICommand)oButtonItem.Tag;                    

                    int nID = 0;
                    try
                    {
                        // A command name that is not a number throws here and is swallowed by the
                        // inner catch, so nothing else happens.
                        nID = Convert.ToInt32(oCmd.Name);
                        // Only command 1015 opens the Where Filed list; the same name marks the
                        // items made into popups in AddButtonItem.
                        if (nID == 1015)
                        {
                            this.WhereFiledEx(sender, e, false);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                m_Log.Add(LogType.Error, "item1_PopupOpen - exception - " + ex.Message, "FilingToolbar");
            }
        }

        /// <summary>
        /// This method is invoked when save attachment is invoked as New document.
        /// It works by ... 
        /// 1. invoking attachment save as...    
        /// 2. Then invoking the profile command to save the doc.
        /// </summary>
        private void SaveAttachmentAs_NewDocument(object sender, EventArgs e)
        {
            m_Log.Add(LogType.Verbose, "Begin SaveAttachmentAs_NewDocument", "FilingToolbar");

            try
            {
                // In portable mode the click does nothing: no file is saved and no command runs.
                if (this.IsPortableMode())
                {
                    return;
                }

                ButtonItem oButtonItem = (ButtonItem)sender;

                Redemption.Attachment oPropAtt = null;
                Microsoft.Office.Interop.Outlook.Attachment oAtt = null;

                // The file path is the temp directory with the file name appended directly, so
                // m_strTempDir is expected to end with a path separator.
                string strFilePathName = this.m_strTempDir;
                // The Tag may hold an Outlook attachment, a Redemption attachment or an encoded
                // "number_path" string. Each cast is tried in turn, and a failed cast only leaves
                // the variable null.
                try
                {
                    oAtt = (Microsoft.Office.Interop.Outlook.Attachment)oButtonItem.Tag;
                }
                catch (Exception)
                {
                    // ignore the cast exception.
                }

                if (oAtt != null)
                {                    
                    bool bNoAccess = false;
                    // Only the file-name part of the attachment name is kept, so folder parts in
                    // the name cannot redirect the save out of the temp directory.
                    string strAttFileName = GetAttachmentFileName(oAtt.FileName);
                    strFilePathName += strAttFileName;
                    try
                    {
                        // A failed save only sets bNoAccess; the retry below decides what happens
                        // next.
                        oAtt.SaveAsFile(strFilePathName);
                    }
                    catch (Exception)
                    {
                        bNoAccess = true;                        
                    }

                    try
                    {
                        if (bNoAccess)
                        {
                            string FileName = "";
                            // When the save failed and the name is longer than 100 characters, the
                            // retry uses its first 100 characters with ".msg" appended.
                            if (strAttFileName.Length > 100)
                            {
                                FileName = strAttFileName.Substring(0, 100);
                            }
                            strFilePathName = this.m_strTempDir + FileName + ".msg";
                            oAtt.SaveAsFile(strFilePathName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        // Reached only when the Tag is not an Outlook attachment.
                        oPropAtt = (Redemption.Attachment)oButtonItem.Tag;
                    }
                    catch (Exception)
                    {
                        // ignore the cast exception.
                    }

                    if (oPropAtt != null)
                    {
                        // The Redemption attachment is saved the same way but without the retry
                        // path.
                        strFilePathName += GetAttachmentFileName(oPropAtt.FileName);
                        oPropAtt.SaveAsFile(strFilePathName);
                    }
                    else
                    {
                        //file names with unicode characters wont be properly identified by file names
                        strFilePathName += oButtonItem.Name;
                        string strAttachInfo = (string)oButtonItem.Tag;

                        //get the encoded attachment position from button Tag property
                        string strAttachPosition = "";
                        // The leading digits of the Tag are the attachment position:
                        // "12_C:\x\y.msg" gives "12".
                        foreach (char c in strAttachInfo)
                        {
                            if (char.IsDigit(c))
                            {
                                strAttachPosition = strAttachPosition + c.ToString();
                                continue;
                            }
                            break;
                        }
                        int nAttachNo = Convert.ToInt32(strAttachPosition);
                        // Skips the digits and the one underscore after them to get the path,
                        // "C:\x\y.msg" in the example.
                        string strPath = strAttachInfo.Substring(strAttachPosition.Length + 1);

                        // For this case the path is reset to just the button Name;
                        // DownloadAttachmentName gets it by ref and can replace it with the final
                        // file path.
                        strFilePathName = oButtonItem.Name;
                        this.DownloadAttachmentName(strPath, nAttachNo, ref strFilePathName);
                    }
                }

                var oCmd = new Interop.quadeZo.SaveAttachmentsCmdClass();
                // The context is prepared before the file-name entries and the suggestion are
                // added to it.
                InitializeContextItems();
                var targetDir = new string[1];
                targetDir[0] = strFilePathName;

                // The same one-element array is given under both file-name keys, so the command
                // sees a single file either way.
                m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, targetDir);
                m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, targetDir);

                // The suggestion must be in the context before Initialize so the command can read
                // it.
                this.AddSuggestedLocation();

                oCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);

                oCmd.Execute();

                // The suggestion is removed after Execute so it does not stay in the shared
                // context for later commands. If Execute throws, the catch below skips this
                // removal.
                RemoveSuggestedLocation();
            }
            catch (Exception ex)
            {
                // Any failure, including a failed cast of sender, is logged at Verbose level and
                // the end marker is still written.
                m_Log.Add(LogType.Verbose, "Exception @ SaveAttachmentAs_NewDocument - " + ex.Message + ex.StackTrace, "FilingToolbar");
            }

            m_Log.Add(LogType.Verbose, "End SaveAttachmentAs_NewDocument", "FilingToolbar");
        }

        /// <summary>
        /// This method is invoked when save attachment is invoked as New Version.
        /// It works by ... 
        /// 1. invoking attachment save as...    
        /// 2. Then invoking the profile command to save the doc.
        /// </summary>
        private void SaveAttachmentAs_NewVersion(object sender, EventArgs e)
        {
            m_Log.Add(LogType.Verbose, "Begin SaveAttachmentAs_NewVersion", "FilingToolbar");

            try
            {
                // Same flow as SaveAttachmentAs_NewDocument; only the command class differs, and
                // failures are logged as errors.
                if (this.IsPortableMode())
                {
                    return;
                }

                Redemption.Attachment oPropAtt = null;
                Microsoft.Office.Interop.Outlook.Attachment oAtt = null;

                string strFilePathName = this.m_strTempDir;
                ButtonItem oButtonItem = (ButtonItem)sender;

                try
                {
                    // The same three Tag forms are tried as in SaveAttachmentAs_NewDocument:
                    // Outlook attachment, Redemption attachment, then encoded string.
                    oAtt = (Microsoft.Office.Interop.Outlook.Attachment)oButtonItem.Tag;
                }
                catch (Exception)
                {
                    // ignore the cast exception.
                }

                if (oAtt != null)
                { 
                    bool bNoAccess = false;
                    string strAttFileName = GetAttachmentFileName(oAtt.FileName);
                    strFilePathName += strAttFileName;
                    try
                    {
                        oAtt.SaveAsFile(strFilePathName);
                    }
                    catch (Exception)
                    {
                        bNoAccess = true;
                    }

                    try
                    {
                        // On a failed save of a name longer than 100 characters, the retry uses
                        // its first 100 characters plus ".msg", as in the New Document handler.
                        if (bNoAccess)
                        {
                            string FileName = "";
                            if (strAttFileName.Length > 100)
                            {
                                FileName = strAttFileName.Substring(0, 100);
                            }
                            strFilePathName = this.m_strTempDir + FileName + ".msg";
                            oAtt.SaveAsFile(strFilePathName);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    try
                    {
                        oPropAtt = (Redemption.Attachment)oButtonItem.Tag;
                    }
                    catch (Exception)
                    {
                        // ignore the cast exception.
                    }

                    if (oPropAtt != null)
                    {
                        strFilePathName += GetAttachmentFileName(oPropAtt.FileName);
                        oPropAtt.SaveAsFile(strFilePathName);
                    }
                    else
                    {                        
                        //file names with unicode characters wont be properly identified by file names
                        strFilePathName += oButtonItem.Name;
                        string strAttachInfo = (string)oButtonItem.Tag;

                        //get the encoded attachment position from button Tag property
                        string strAttachPosition = "";
                        foreach (char c in strAttachInfo)
                        {
                            if (char.IsDigit(c))
                            {
                                strAttachPosition = strAttachPosition + c.ToString();
                                continue;
                            }
                            break;
                        }
                        // The leading digits of the Tag are the attachment position; the text
                        // after the following underscore is the path passed to
                        // DownloadAttachmentName.
                        int nAttachNo = Convert.ToInt32(strAttachPosition);
                        string strPath = strAttachInfo.Substring(strAttachPosition.Length + 1);

                        strFilePathName = oButtonItem.Name;
                        this.DownloadAttachmentName(strPath, nAttachNo, ref strFilePathName);
                    }
                }

                // Uses the save-as-version command in place of the new-document command; the
                // context setup around it is identical.
                var oCmd = new Interop.quadeZo.SaveAttsAsVersCmdClass();
                InitializeContextItems();

                var targetDir = new string[1];
                targetDir[0] = strFilePathName;

                m_oContext.Add(Constants.quadeZo_SaveAttachmentFileNames, targetDir);
                m_oContext.Add(Constants.quadeZo_SaveAttachmentUnicodeFileNames, targetDir);

                this.AddSuggestedLocation();

                oCmd.Initialize(m_oContext as Interop.quadeZo.IContextItems);
                oCmd.Execute();

                // The suggested location is removed only after Execute returns.
                this.RemoveSuggestedLocation();
            }
            catch (Exception ex)
            {
                m_Log.Add(LogType.Error, "Exception @ SaveAttachmentAs_NewVersion - " + ex.Message + ex.StackTrace, "FilingToolbar");
            }

            m_Log.Add(LogType.Verbose, "End SaveAttachmentAs_NewVersion", "FilingToolbar");
        }

        /// <summary>
        /// This method is called to generate the Save Attachments As menu.
        /// </summary>
        /// <param name="sender">standard sender object.</param>
        /// <param name="e">standard event object.</param>
        private void SaveAttachments_PopupOpen(object sender, EventArgs e)
        {
            m_Log.Add(LogType.Verbose, "**Begin SaveAttachments_PopupOpen ", "FilingToolbar");
            // The current cursor is saved so the finally block can restore it after the wait
            // cursor.
            System.Windows.Forms.Cursor oCurCursor = this.Cursor;

            // Cleared on every open so AddSuggestedLocation uses a moniker only if one is set
            // during this rebuild.
            SelectedEmailInWorkSiteFolder = string.Empty;

            try
            {
                // The handler acts only for the Save Attachments popup itself; any other sender
                // returns before the cursor changes.
                PopupItem oInnerButtonItem = sender as PopupItem;
                if (oInnerButtonItem != null && oInnerButtonItem.Text == s_strSaveAttachments)
                {
                    this.CollapsePopupMenus(sender);
                }
                else
                {
                    return;
                }

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // The DMS connection is fetched on demand when it is not yet set.
                if (this.m_oDms == null)
                {
                    this.GetDMS();
                }

                int nNumAttachments = 0;

                // There can be bunch of submenus previously added, for example:
                // weldaVo WorkSite -> [Save Attachments As] -> Attachment1.txt -> Save As New Document
                //                                                              -> Save As New Version
                // We need to remove all the submenus in that tree, so that we always
                // refresh them.
                int nMenuItems = m_oSaveAttachments.SubItems.Count;

                // Removing from the end backwards keeps the indexes of the remaining items valid
                // while the list shrinks.
                for (int i = nMenuItems - 1; i > 0; --i) // Don't remove the first child item of type <ButtonItem>. FIRST ITEM MUST BE NEVER BE REMOVED.
                {
                    m_oSaveAttachments.SubItems.RemoveAt(i);
                }

                bool bRet = false;

                // The attachment collection is emptied before the lists below fill it again.
                this.m_oAttachments.Clear();

                var alMailItemList = new List<string>();

                // ExplorerWrapper is null for Inspectors and MailItemWrapper
                // is null for Explorers. So we currently need both of them in the code
                // because of this reason.
                // For now, for the FileSite nodes, we leave the MailItemWrapper instance
                // as it is, and do the normal processing using the ExplorerWrapper.
                // If we are in the Inspector explorer, then we will use the MailItem
                // to iterate through the list.
                if (null != m_oExplorerWrapper)
                {
                    // Check if file site node selected
                    bool bFSSelected = this.m_oExplorerWrapper.IsFileSiteNodeSelected();
                    Microsoft.Office.Interop.Outlook.Selection oSelection = (Microsoft.Office.Interop.Outlook.Selection)this.m_oExplorerWrapper.Explorer.Selection;
                    // With a FileSite node selected, the whole Selection goes to one overload;
                    // otherwise each item is handled separately.
                    if (bFSSelected)
                        bRet = this.GetAttachmentList(oSelection, ref nNumAttachments);
                    else
                    {
                        // Only mail, appointment and meeting items are scanned; other selected
                        // item types add no attachments.
                        foreach (object oItem in oSelection)
                        {
                            object oItem2 = oItem;
                            if (oItem is Microsoft.Office.Interop.Outlook.MailItem)
                            {
                                this.GetAttachmentList(ref oItem2, ref alMailItemList, ref bRet, ref nNumAttachments);
                            }
                            else if (oItem is Microsoft.Office.Interop.Outlook.AppointmentItem)
                            {
                                this.GetAttachmentList(ref oItem2, ref alMailItemList, ref bRet, ref nNumAttachments);
                            }
                            else if (oItem is Microsoft.Office.Interop.Outlook.MeetingItem)
                            {
                                this.GetAttachmentList(ref oItem2, ref alMailItemList, ref bRet, ref nNumAttachments);
                            }
                        }
                    }
                }
                else if (null != this.m_oMailItem)
                {
                    // In an inspector the open item is the only source of attachments.
                    object oItem = this.m_oMailItem;
                    this.GetAttachmentList(ref oItem, ref alMailItemList, ref bRet, ref nNumAttachments);
                }

                // With no attachments a dummy entry is added, so the menu still shows one item
                // once the kept first child is removed below.
                if (0 == nNumAttachments)
                {
                    this.AddDummyItemToSaveAttachments();
                }
                m_oSaveAttachments.SubItems.RemoveAt(0); //removing the Select/Dummy item from the list. This is just to make the code cleaner.

                // Select All is added only for two or more attachments; one attachment gives no
                // Select All entry.
                if (nNumAttachments > 1)
                {
                    this.AddSelectAllToSaveAttachments();
                }

                this.ToolbarOptionsClicked = true;
            }
            catch (Exception ex)
            {
                m_Log.Add(LogType.Verbose, "exception - " + ex.Message, "SaveAttachments_PopupOpen");
            }
            finally
            {
                // The original cursor is restored however the method exits, including the early
                // return.
                this.Cursor = oCurCursor;
            }
            m_Log.Add(LogType.Verbose, "**End SaveAttachments_PopupOpen ", "FilingToolbar");
        }
    }
}
#pragma warning restore 1591
