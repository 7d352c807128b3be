/*
 * Builds and drives part of an email send-and-file dialog: it resolves the folder picked in the
 * locations tree, builds filing-option toggle buttons and a send split button from settings read
 * through the registry handler, and routes clicks into send-only or send-and-file actions.
 * AddFilingOptions assigns the toggle fields btDeleteAfterSending, btFileAsPrivate, btPrint,
 * btCustom and btDocket. The click handlers and SetDefaultFilingOptions then read those fields, so
 * they only see buttons that already exist. getSelectedIManFolder stores the chosen folder's id
 * and moniker in shared fields. Captions, column widths, dialog size and recent searches come from
 * saved settings, and the size is rescaled when the screen DPI differs from the stored one.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WorkSiteEmailManagement;
using Properties = WorkSiteEmailManagement.Properties;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class SendFileDialog : LocalizableSendFileDialog
    {
        /// <summary>
        /// Resolves the folder behind a tree node and returns null when the node is null, its tag
        /// data is null, or the parsed folder id is not positive. It has a side effect: it writes
        /// the parsed id into saveFolder, and in offsite mode it may write the moniker into
        /// savefolderMonikerID. It does both even on paths that still return null.
        /// </summary>
        IManFolder getSelectedIManFolder(DevComponents.AdvTree.Node selectedNode)
        {
            IManFolder api__IManFolder = null;
            if (selectedNode != null)
            {
                // The node's Tag must be a TagItems value that getTagData can turn into TagData.
                // An invalid cast throws here and nothing in this method catches it.
                TagData stTagData = (TagData)this.getTagData((TagItems)selectedNode.Tag);

                if (stTagData != null)
                {
                    // No folder object is cached on the tag, so the folder has to be looked up
                    // through the database object stored as interfaceObject.
                    if (stTagData.objFolder == null)
                    {
                        IManDatabase iMDB = (IManDatabase)stTagData.interfaceObject;
                        if (iMDB != null)
                        {
                            string tagItemText = stTagData.tagItem;
                            // The folder id is the text after the ".FID" or ".FIDX" marker. For
                            // example, "db.FID123" gives fldIndex at ".FID" and tokenLen 4, so the
                            // substring is "123"; "db.FIDX45" gives tokenLen 5 and "45".
                            int fldIndex = tagItemText.IndexOf(".FID");
                            int tokenLen = 4; //.FID
                            if (tagItemText.Contains(".FIDX"))
                            {
                                tokenLen = 5; //.FIDX
                            }
                            // Int32.Parse throws FormatException if the text after the marker is
                            // not a plain integer, and the exception leaves this method.
                            saveFolder = Int32.Parse(tagItemText.Substring(fldIndex + tokenLen));
                            if (saveFolder > 0)
                            {
                                // Offsite, the folder is fetched by its moniker through the
                                // offsite DMS instead of by numeric id. With an empty moniker or a
                                // null dms the result stays null.
                                if (m_bOffsite)
                                {
                                    if (stTagData.moniker != null && stTagData.moniker != "" && dms != null)
                                    {
                                        api__IManFolder = (IManFolder)(dms.GetOffSiteDMS().GetObjectBySID(stTagData.moniker));
                                        savefolderMonikerID = stTagData.moniker;
                                    }
                                }
                                else
                                {
                                    // Online, the numeric id alone is enough to fetch the folder
                                    // from the database.
                                    api__IManFolder = iMDB.GetFolder(saveFolder);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A cached folder object exists, but the id is still parsed with the same
                        // ".FID"/".FIDX" rule so that saveFolder stays in step with the selection.
                        string tagItemText = stTagData.tagItem;
                        int fldIndex = tagItemText.IndexOf(".FID");
                        int tokenLen = 4; //.FID
                        if (tagItemText.Contains(".FIDX"))
                        {
                            tokenLen = 5; //.FIDX
                        }
                        saveFolder = Int32.Parse(tagItemText.Substring(fldIndex + tokenLen)); //Retrieve FID
                        if (saveFolder > 0)
                        {
                            if (m_bOffsite && stTagData.moniker != null && stTagData.moniker != "")
                                savefolderMonikerID = stTagData.moniker;
                            // The cached object is returned through an "as" cast, so an object of
                            // another type yields null rather than an exception.
                            api__IManFolder = stTagData.objFolder as Com.Jaldenex.WorkSite.weldaVo.IManFolder;
                        }
                    }
                }
            }
            // Null unless one of the branches above found a folder with a positive id.
            return api__IManFolder;
        }

        /// <summary>
        /// Every branch, the fallback included, sets the same style on itemPanel1, so the version
        /// number only matters in that it must parse.
        /// </summary>
        private void AddVisualStyle()
        {
            string strOutlookVersion = RegistryHandler.OutlookVersion;
            // Takes the major version before the first '.'. For example, "15.0" gives 15. A
            // version string with no '.' makes IndexOf return -1 and Substring throw, and this
            // method does not catch that.
            int iCurrentOutlookVersion = int.Parse(strOutlookVersion.Substring(0, strOutlookVersion.IndexOf('.')));

            if (15 == iCurrentOutlookVersion)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;   
                }
            }
            else if (14 == iCurrentOutlookVersion)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                }
            }
            else if (12 == iCurrentOutlookVersion)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                }
            }
            else if (11 == iCurrentOutlookVersion)
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                }
            }
            else
            {
                if (this.itemPanel1 != null)
                {
                    this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                }
            }
        }
        //*****************************************************************************
        //    Method:   LoadSendFileCustomActions
        //    Input:    None
        //    Return:   None
        //    Remarks:  This method reads the Custom Action from registry and then adds it 
        //              to the Toolbar Button
        //*****************************************************************************
        private void LoadSendFileCustomActions()
        {
            // A single try wraps the whole loop, so an exception on one entry skips every entry
            // after it.
            try
            {
                if (this.registry != null)
                {
                    // The setting is a comma-separated list, and each entry carries a menu id and
                    // menu text separated by '@'. Entries without '@' are skipped.
                    string CustomActions = RegistryHandler.getSendFileCustomActions();
                    Log.Add(OUT.MED, "Reading actions from registry... -" + CustomActions, "LoadSendFileCustomActions");
                    if (CustomActions != null)
                    {
                        string[] CommandArray = CustomActions.Split(new char[] { ',' });
                        if (CommandArray != null && CommandArray.Length > 0)
                        {
                            for (int i = 0; i < CommandArray.Length; i++)
                            {
                                string CommmandName = CommandArray[i].Trim();
                                Log.Add(OUT.MED, "Action " + (i + 1) + ": " + CommmandName, "LoadSendFileCustomActions");
                                // idIndex is the first '@' and textIndex is the last one. With a
                                // single '@' both are equal, and the menu text is everything after
                                // it.
                                int idIndex = CommmandName.IndexOf('@');
                                int textIndex = CommmandName.LastIndexOf('@');
                                if (idIndex >= 0 && textIndex >= 0)
                                {
                                    string menuText = CommmandName.Substring(textIndex + 1);
                                    // The raw text is treated as a possible resource key and is
                                    // replaced by the localized string when one exists.
                                    this.GetMenuText(ref menuText);
                                    string menuID = CommmandName.Substring(idIndex + 1, textIndex - 1);

                                    menuText = menuText.Trim();
                                    menuID = menuID.Trim();

                                    Log.Add(OUT.MED, "MenuText: " + menuText + "  MenuID: " + menuID, "LoadSendFileCustomActions");

                                    // The id must convert to an integer. A non-numeric id throws,
                                    // and the catch below ends processing of the list.
                                    enumFilingOptions filingOption = (enumFilingOptions)Convert.ToInt32(menuID);
                                    // SendOnlyAndSkipFiling and SendAndFile only relabel and show
                                    // the existing buttons. They still go through
                                    // AddFilingOptions, which creates nothing for them.
                                    if (filingOption == enumFilingOptions.SendOnlyAndSkipFiling)
                                    {
                                        this.buttonSendOnly.Visible = true;
                                        this.buttonSendOnly.Text = menuText;
                                    }
                                    if (filingOption == enumFilingOptions.SendAndFile)
                                    {
                                        this.buttonNewSendAndFile.Visible = true;
                                        this.buttonNewSendAndFile.Text = menuText;
                                    }
                                    this.AddFilingOptions(filingOption, menuText);
                                }
                            }
                        }
                    }   // if CustomActions
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception, so the dialog still opens, with only the
                // actions read before the failure.
                Log.Add(OUT.BAD, "ERROR: FileEmail.FileEmail -" + ex.Message + "-" + ex.StackTrace, "LoadSendFileCustomActions");
            }
        }
        //*****************************************************************************
        //    Method:   AddFilingOptions
        //    Input:    int filingOption
        //              string menuText
        //    Return:
        //    Remarks:  This function adds the filing option to Toolbar Item Container 
        //              based on the available filing options
        //*****************************************************************************
        private void AddFilingOptions(enumFilingOptions filingOption, string menuText)
        {
            // Only DeleteAfterSending, FileAsPrivate, SendFileAndPrint, SendFileApprove and Docket
            // create a toolbar button. Any other option leaves this method without effect. isMac
            // keeps a button out of the container when it is set below.
            DevComponents.DotNetBar.ButtonItem ocit;
            bool isMac = false;
            try
            {
                if (filingOption == enumFilingOptions.DeleteAfterSending ||
                    filingOption == enumFilingOptions.FileAsPrivate ||
                    filingOption == enumFilingOptions.SendFileAndPrint ||
                    filingOption == enumFilingOptions.SendFileApprove ||
                    filingOption == enumFilingOptions.Docket)
                {
                    ocit = new DevComponents.DotNetBar.ButtonItem();
                    // The Tag keeps the option so that btItem_Click can read it back when the
                    // button is pressed.
                    ocit.Tag = filingOption;
                    ocit.Name = menuText;
                    ocit.Text = menuText;
                    ocit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
                    ocit.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
                    ocit.AutoCheckOnClick = true;
                    // Both handlers are wired before the switch, so a button stored in a field
                    // below is already live.
                    ocit.CheckedChanged += new EventHandler(btItem_CheckedChanged);
                    ocit.Click += new EventHandler(btItem_Click);
                    ocit.Visible = true;
                    ocit.ThemeAware = true;
                    ocit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                    switch (filingOption)
                    {
                        case enumFilingOptions.DeleteAfterSending:
                            // Each case makes a small system-sized bitmap from an icon resource.
                            // It also stores the button in its field, which the click handlers and
                            // SetDefaultFilingOptions read.
                            Icon deleteCheckbox = new Icon(Properties.Resources.Delete,
                                                            SystemInformation.SmallIconSize);
                            Bitmap deleteBitmap = deleteCheckbox.ToBitmap();
                            // MakeTransparent with no argument makes the bitmap's lower-left pixel
                            // color transparent.
                            deleteBitmap.MakeTransparent();
                            ocit.Image = deleteBitmap;
                            ocit.Tooltip = Properties.Resources.FilingToolbarDeleteTooltip;
                            btDeleteAfterSending = ocit;
                            break;
                        case enumFilingOptions.SendFileAndPrint:
                            Icon printCheckbox = new Icon(Properties.Resources.print2,
                                                              SystemInformation.SmallIconSize);
                            Bitmap printBitmap = printCheckbox.ToBitmap();
                            printBitmap.MakeTransparent();
                            ocit.Image = printBitmap;
                            ocit.Tooltip = Properties.Resources.titlePrint;
                            btPrint = ocit;

                            // Same major-version parse as AddVisualStyle. A string with no '.'
                            // throws and is caught below, and then the print button is never
                            // added.
                            string strOutlookVersion = RegistryHandler.OutlookVersion;
                            int iCurrentOutlookVersion = int.Parse(strOutlookVersion.Substring(0, strOutlookVersion.IndexOf('.')));

                            // For major version 11 the print button is disabled and isMac is set,
                            // so the button is built but never added to itemContainer1.
                            if (11 == iCurrentOutlookVersion)
                            {
                                this.btPrint.Enabled = false;
                                isMac = true;
                            }
                            break;
                        case enumFilingOptions.FileAsPrivate:
                            Icon privateCheckbox = new Icon(Properties.Resources.key,
                                                            SystemInformation.SmallIconSize);
                            // This image is used as is, without the MakeTransparent call the other
                            // cases make.
                            ocit.Image = privateCheckbox.ToBitmap();
                            ocit.Tooltip = Properties.Resources.titleFileAsPrivate;
                            btFileAsPrivate = ocit;
                            break;
                        case enumFilingOptions.SendFileApprove:
                            // When the filing option setting is on, the approve action becomes an
                            // entry of the split button's drop-down menu instead of a toolbar
                            // toggle, and the two plain send buttons are hidden.
                            if (this.registry.getEnableFilingOption())
                            {
                                buttonSendOnly.Visible = false;
                                buttonNewSendAndFile.Visible = false;
                                splitButtonSendAndFile.Visible = true;
                                splitButtonSendAndFile.Text = Properties.Resources.SendAndFile;
                                // Adds the three menu entries' click handlers. This branch runs
                                // again every time this case is reached, and each pass adds the
                                // handlers again.
                                splitButtonSendAndFile.SplitMenuStrip = this.contextMenuStripSendAndFileDropDown;

                                Icon SendOnlyIcon = new Icon(Properties.Resources.send_email,
                                                             SystemInformation.SmallIconSize);
                                Bitmap SendOnlyBitmap = SendOnlyIcon.ToBitmap();

                                Icon SendAndFileIcon = new Icon(Properties.Resources.send_filing,
                                                                SystemInformation.SmallIconSize);
                                Bitmap SendAndFileBitmap = SendAndFileIcon.ToBitmap();

                                Icon SendFileApproveIcon = new Icon(Properties.Resources.Worksite,
                                                                     SystemInformation.SmallIconSize);
                                Bitmap SendFileApproveBitmap = SendFileApproveIcon.ToBitmap();

                                this.toolStripMenuItemSendOnly.Image = SendOnlyBitmap;
                                this.toolStripMenuItemSendAndFile.Image = SendAndFileBitmap;
                                this.toolStripMenuItemSendFileApprove.Image = SendFileApproveBitmap;

                                this.toolStripMenuItemSendOnly.ToolTipText = Properties.Resources.tooltipSendOnly;
                                this.toolStripMenuItemSendAndFile.ToolTipText = Properties.Resources.tooltipSendfile;
                                this.toolStripMenuItemSendFileApprove.ToolTipText = Properties.Resources.tooltipSendfileApprove;

                                this.toolStripMenuItemSendOnly.Click += new EventHandler(toolStripMenuItemSendOnly_Click);
                                this.toolStripMenuItemSendAndFile.Click += new EventHandler(toolStripMenuItemSendAndFile_Click);
                                this.toolStripMenuItemSendFileApprove.Click += new EventHandler(toolStripMenuItemSendFileApprove_Click);

                                this.toolStripMenuItemSendFileApprove.Text = menuText;


                                // The default action applies first, and a last-used action, when
                                // that feature is enabled, overrides it. A negative value means
                                // none is stored. The same rule is in RestorePreviousSettings.
                                enumFilingOptions defaultFilingActionFromRegistry = (enumFilingOptions)this.registry.getDefaultFilingAction();
                                if ((int)defaultFilingActionFromRegistry >= 0)
                                {
                                    this.currentFilingAction = defaultFilingActionFromRegistry;
                                    this.filingOptions = defaultFilingActionFromRegistry;
                                }

                                if (this.registry.getEnableLastFilingAction())
                                {
                                    enumFilingOptions lastFilingActionFromRegistry = (enumFilingOptions)this.registry.getLastFilingAction();
                                    if ((int)lastFilingActionFromRegistry >= 0)
                                    {
                                        this.currentFilingAction = lastFilingActionFromRegistry;
                                        this.filingOptions = lastFilingActionFromRegistry;
                                    }
                                }

                                // The split button shows the resolved action's text, image and
                                // tooltip. Any other action leaves the "Send and File" text set
                                // above.
                                if (this.currentFilingAction == enumFilingOptions.SendOnlyAndSkipFiling)
                                {
                                    splitButtonSendAndFile.Text = Properties.Resources.SendOnly;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendOnly.Image;
                                    splitButtonSendAndFile.ImageAlign = ContentAlignment.MiddleLeft;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, Properties.Resources.tooltipSendOnly);
                                }
                                else if (this.currentFilingAction == enumFilingOptions.SendAndFile)
                                {

                                    splitButtonSendAndFile.Text = Properties.Resources.SendAndFile;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendAndFile.Image;
                                    splitButtonSendAndFile.ImageAlign = ContentAlignment.MiddleLeft;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, Properties.Resources.tooltipSendfile);
                                }
                                else if (this.currentFilingAction == enumFilingOptions.SendFileApprove)
                                {
                                    splitButtonSendAndFile.Text = menuText;
                                    splitButtonSendAndFile.Image = toolStripMenuItemSendFileApprove.Image;
                                    splitButtonSendAndFile.ImageAlign = ContentAlignment.MiddleLeft;
                                    toolTip1.SetToolTip(splitButtonSendAndFile, Properties.Resources.tooltipSendfileApprove);
                                }
                            }
                            else
                            {
                                // With the filing option setting off, the approve action becomes
                                // an ordinary toggle stored as btCustom.
                                Icon send_and_file = new Icon(Properties.Resources.Worksite,
                                                       SystemInformation.SmallIconSize);
                                Bitmap sendBitmap = send_and_file.ToBitmap();
                                sendBitmap.MakeTransparent();
                                ocit.Image = sendBitmap;
                                ocit.Tooltip = Properties.Resources.titleCustom;
                                btCustom = ocit;
                            }
                            break;
                        case enumFilingOptions.Docket:
                            {
                                // Unlike the other cases, this one calls ToBitmap on the resource
                                // directly and uses a fixed tooltip.
                                Bitmap sendBitmap = Properties.Resources.Worksite.ToBitmap();
                                sendBitmap.MakeTransparent();
                                ocit.Image = sendBitmap;
                                ocit.Tooltip = "Docket";
                                btDocket = ocit;
                            }
                            break;
                    }

                    // Buttons built for the version-11 print case stay out of the container.
                    if (!isMac)
                    {
                        if (this.registry.getEnableFilingOption())
                        {
                            // With the filing option setting on, the approve option lives in the
                            // split button menu, so its toggle is not added.
                            if (filingOption != enumFilingOptions.SendFileApprove)
                            {
                                this.itemContainer1.SubItems.Add(ocit);
                            }
                        }
                        else
                        {
                            this.itemContainer1.SubItems.Add(ocit);
                        }
                    }
                } //end if
            }
            catch (Exception ex)
            {
                // Any failure while building a button is logged, and that button is left out.
                Log.Add(OUT.BAD, "ERROR: FileEmail.FileEmail -" + ex.Message + "-" + ex.StackTrace, "AddFilingOptions");
            }
        }
        /// <summary>
        /// Treats the incoming text as a resource key and replaces it only with a non-empty
        /// localized string. Otherwise, or if the lookup throws, the text is left unchanged.
        /// </summary>
        private void GetMenuText(ref string strMenuText)
        {
            try
            {
                string localizedText = Properties.Resources.ResourceManager.GetString(strMenuText);
                if (!string.IsNullOrEmpty(localizedText))
                {
                    strMenuText = localizedText;
                }
            }
            catch (Exception ex)
            {
                Log.Add(OUT.BAD, "ERROR: GetMenuText -" + ex.Message, "FileEmail");
            }
        }

        /// <summary>
        /// Collects which toggles are on and raises the filing-options event with them. It then
        /// corrects the clicked button's check state from the handlers' cancel and success results.
        /// </summary>
        void btItem_Click(object sender, EventArgs e)
        {
            // Only DotNetBar button items are handled, and other senders are ignored.
            DevComponents.DotNetBar.ButtonItem btItem = sender as DevComponents.DotNetBar.ButtonItem;
            if (btItem != null)
            {
                bool delete = false;
                bool print = false;
                bool fileAsPrivate = false;
                bool custom = false;
                // The Tag was set to the filing option by AddFilingOptions. A button without such
                // a tag would fail this cast.
                enumFilingOptions btItemFilingOption = (enumFilingOptions)btItem.Tag;
                // A toggle counts as on only if it exists, is enabled and is checked. The Docket
                // toggle is not part of this event.
                if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled &&
                    btDeleteAfterSending.Checked)
                {
                    delete = true;
                }
                if (btFileAsPrivate != null && btFileAsPrivate.Enabled &&
                    btFileAsPrivate.Checked)
                {
                    fileAsPrivate = true;
                }
                if (btPrint != null && btPrint.Enabled &&
                    btPrint.Checked)
                {
                    print = true;
                }
                if (btCustom != null && btCustom.Enabled &&
                    btCustom.Checked)
                {
                    custom = true;
                }

                // The handlers of the event may change every ref argument. A cancel unchecks the
                // item. Success re-checks it only if this click checked it.
                bool success = true;
                bool bCancel = false;

                // The state this click gave the item, for this item alone.
                this.previousState = btItem.Checked;

                // Handlers receive every value by reference and can set bCancel or success.
                Fire_OnFilingOptionsProgId(ref delete, ref print, ref fileAsPrivate, ref custom, ref btItemFilingOption, ref bCancel, ref success);

                // A cancel always unchecks the item. Otherwise the item is re-checked only when
                // success is true and the click had checked it.
                if (bCancel)
                {
                    btItem.Checked = false;
                }
                else
                    if (success == true && this.previousState == true)
                {
                    btItem.Checked = true;
                }
            }
        }

        /// <summary>
        /// Copies the state of each toggle into the dialog's send flags, counting a missing or
        /// disabled toggle as off, and then runs send-and-file in approve mode.
        /// </summary>
        void toolStripMenuItemSendFileApprove_Click(object sender, EventArgs e)
        {
            if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled && this.btDeleteAfterSending.Checked)
            {
                move = true;
            }
            else
            {
                move = false;
            }

            if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled && this.btFileAsPrivate.Checked)
            {
                fileAsPrivate = true;
            }
            else
            {
                fileAsPrivate = false;
            }
            if (this.btPrint != null && this.btPrint.Enabled && this.btPrint.Checked)
            {
                print = true;
            }
            else
            {
                print = false;
            }

            if (this.btDocket != null && this.btDocket.Enabled && this.btDocket.Checked)
            {
                bDocket = true;
            }
            else
            {
                bDocket = false;

            }

            // Approve is forced on here, whatever btCustom's state is.
            approve = true;

            // The action is set before DoSendAndFile is called, so that call sees SendFileApprove
            // as the current action.
            this.currentFilingAction = enumFilingOptions.SendFileApprove;
            this.DoSendAndFile();
        }

        /// <summary>
        /// Same flag capture as the approve menu entry, except that approve follows the btCustom
        /// toggle instead of being forced on.
        /// </summary>
        void toolStripMenuItemSendAndFile_Click(object sender, EventArgs e)
        {
            if (this.btDeleteAfterSending != null && this.btDeleteAfterSending.Enabled && this.btDeleteAfterSending.Checked)
            {
                move = true;
            }
            else
            {
                move = false;
            }

            if (this.btFileAsPrivate != null && this.btFileAsPrivate.Enabled && this.btFileAsPrivate.Checked)
            {
                fileAsPrivate = true;
            }
            else
            {
                fileAsPrivate = false;
            }
            if (this.btPrint != null && this.btPrint.Enabled && this.btPrint.Checked)
            {
                print = true;
            }
            else
            {
                print = false;
            }
            if (this.btDocket != null && this.btDocket.Enabled && this.btDocket.Checked)
            {
                bDocket = true;
            }
            else
            {
                bDocket = false;

            }
            if (this.btCustom != null && this.btCustom.Enabled && this.btCustom.Checked)
            {
                approve = true;
            }
            else
            {
                approve = false;
            }

            // Recorded as the current action before the send starts.
            this.currentFilingAction = enumFilingOptions.SendAndFile;

            this.DoSendAndFile();
        }

        /// <summary>
        /// Send-only reads no toggle state. It just records the action and sends.
        /// </summary>
        void toolStripMenuItemSendOnly_Click(object sender, EventArgs e)
        {
            this.currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;
            this.DoSendOnly();
        }


        /// <summary>
        /// On any toggle change, records the current checked state of all four toggles, not just
        /// the sender's. Toggles that were never created are left as they were.
        /// </summary>
        void btItem_CheckedChanged(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem btItem = sender as DevComponents.DotNetBar.ButtonItem;
            if (btItem != null)
            {
                // Set previous state
                if (btDeleteAfterSending != null)
                {
                    m_bPrevDeleteAfterSending = btDeleteAfterSending.Checked;

                }
                if (btFileAsPrivate != null)
                {
                    m_bPrevFileAsPrivate = btFileAsPrivate.Checked;
                }
                if (btPrint != null)
                {
                    m_bPrevPrint = btPrint.Checked;
                }
                if (btCustom != null)
                {
                    m_bPrevCustom = btCustom.Checked;
                }
            }
        }


        /// <summary>
        /// Restores the saved dialog size and scales it by the ratio of the current DPI to the DPI
        /// it was saved at.
        /// </summary>
        private void RestoreSendFileDialogSize()
        {
            int iWidth = this.Width;
            int iHeight = this.Height;
            // The current size and 96 DPI are passed as defaults, and the registry handler can
            // overwrite them through the ref arguments.
            int ultimateDPI = 96;
            RegistryHandler.GetSendFileDialogSize(ref iWidth, ref iHeight, ref ultimateDPI);
            double gain = 1;
            // The gain is the ratio of the current DPI to the stored DPI. For example, 144/96
            // gives 1.5 and 96/192 gives 0.5.
            gain = (double)this._currentDPI / ultimateDPI;

            // Scaling applies only when the DPI differs. For example, 800x600 stored at 96 and
            // shown at 144 becomes 1200x900. The int cast truncates any fraction.
            if (ultimateDPI != _currentDPI)
            {
                iWidth = (int)(iWidth * gain);
                iHeight = (int)(iHeight * gain);
            }
            this.Width = iWidth;
            this.Height = iHeight;
        }
        /// <summary>
        /// Method:   ReadCustomCaptionsFromDatabase
        /// Input:    None
        /// Return:   None
        /// Remarks:  This function reads the weldaVo attribute labels (Description) from weldaVo and place them 
        ///           in Client and Matter lables
        /// </summary>
        private void ReadCustomCaptionsFromDatabase()
        {
            // Nothing here runs without a dms object, so labels, columns, layout and the saved
            // size stay as they were.
            if (dms != null)
            {

                // Maps each custom profile attribute to its lookup command name.
                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom1, "IManExt.Custom1LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom2, "IManExt.Custom2LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom3,
                               "IManExt.Custom3LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom4,
                                                    "IManExt.Custom4LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom5,
                                                    "IManExt.Custom5LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom6,
                                                    "IManExt.Custom6LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom7,
                                                    "IManExt.Custom7LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom8,
                                                    "IManExt.Custom8LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom9,
                                                    "IManExt.Custom9LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom10,
                                                    "IManExt.Custom10LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom11,
                                                    "IManExt.Custom11LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom12,
                                                    "IManExt.Custom12LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom29, "IManExt.Custom29LookupCmd");

                this.customAttributesMap.Add(imProfileAttributeID.imProfileCustom30, "IManExt.Custom30LookupCmd");


                // Captions for the two attributes held in custom1 and custom2 come from the DMS.
                custom1Caption = dms.GetCustomCaptionByID(this.custom1);
                custom2Caption = dms.GetCustomCaptionByID(this.custom2);




                string cust1 = "";
                // The first caption gets '&' before its first character, so "Client" becomes
                // "&Client". A null or empty caption leaves the label empty.
                if (!string.IsNullOrEmpty(custom1Caption) && custom1Caption.Length > 0)
                {
                    cust1 = custom1Caption.Insert(0, "&");
                }
                string cust2 = "";
                // The second caption gets '&' after its first character, so "Matter" becomes
                // "M&atter". A caption of one character or less leaves the label empty.
                if (!string.IsNullOrEmpty(custom2Caption) && custom2Caption.Length > 1)
                {
                    cust2 = custom2Caption.Insert(1, "&");
                }
                // These overwrite the fixed texts set by InitializeResourceStrings.
                labelClient.Text = cust1;
                labelMatter.Text = cust2;

                this.columHeaderWorkspaceLocations.Text = Properties.Resources.columnHeaderFilingLocations;
                // The column header joins both captions with a hyphen. For example, "Client" and
                // "Matter" give "Client-Matter".
                this.columnHeaderClientMatter.Text = string.Format("{0}-{1}", custom1Caption, custom2Caption);


                int iWorkLocationWidth = this.columHeaderWorkspaceLocations.Width.Absolute;
                int iClientMatterWidth = this.columnHeaderClientMatter.Width.Absolute;
                // The current widths are passed as defaults, and the registry handler may replace
                // them with saved values.
                RegistryHandler.GetColumnWidth(ref iWorkLocationWidth, ref iClientMatterWidth);
                this.columHeaderWorkspaceLocations.Width.Absolute = iWorkLocationWidth;
                this.columnHeaderClientMatter.Width.Absolute = iClientMatterWidth;


                // The saved size is applied before the tree layout below, so the layout uses the
                // restored control positions.
                RestoreSendFileDialogSize();

                if (advTreeWorkSpaceLocations != null && this.groupBoxClientMatterOptionsSeparator != null)
                {
                    this.groupBoxClientMatterOptionsSeparator.Text = this.columnHeaderClientMatter.Text;
                    // Moves the tree up to the separator's top and sets it to the separator's
                    // width.
                    this.advTreeWorkSpaceLocations.Location = new Point(this.advTreeWorkSpaceLocations.Location.X,
                                                                         this.groupBoxClientMatterOptionsSeparator.Location.Y);
                    this.advTreeWorkSpaceLocations.Width = this.groupBoxClientMatterOptionsSeparator.Width;
                    // The tree ends 10 pixels above the Browse button. For example, a tree top at
                    // 120 and a Browse button top at 400 give a height of 270.
                    this.advTreeWorkSpaceLocations.Height = buttonBrowse.Location.Y -
                                                           this.advTreeWorkSpaceLocations.Location.Y - 10;
                }
            }
        }

        /// <summary>
        /// Returns the horizontal DPI of a graphics object for this form, truncated to an int. For
        /// example, 96 on a standard display. It returns 0 if no graphics object is obtained.
        /// </summary>
        public int getScaleFactor()
        {
            double ret = 0.0;
            Graphics graphics = this.CreateGraphics();
            if (graphics != null)
            {
                double dpiX = graphics.DpiX;
                double dpiY = graphics.DpiY;
                graphics.Dispose();
                // Only the horizontal value is returned, and the graphics object is disposed
                // before that.
                ret = dpiX;
            }
            return (int)ret;
        }

        /// <summary>
        /// Same horizontal DPI as getScaleFactor, but kept as a double without truncation.
        /// </summary>
        public double getDPI_ScaleX()
        {
            double ret = 0.0;
            Graphics graphics = this.CreateGraphics();
            if (graphics != null)
            {
                double dpiX = graphics.DpiX;
                double dpiY = graphics.DpiY;
                graphics.Dispose();
                ret = dpiX;
            }
            
            return ret;
        }


        //*****************************************************************************
        //    Method:   RestorePreviousSettings
        //    Input:    None
        //    Return:   None
        //    Remarks:  Restore the previous selected Filing Action from registry
        //*****************************************************************************
        private void RestorePreviousSettings()
        {
            // A negative stored value means no default action, and the current action is left as
            // it is.
            enumFilingOptions defaultFilingActionFromRegistry = (enumFilingOptions)this.registry.getDefaultFilingAction();
            if ((int)defaultFilingActionFromRegistry >= 0)
            {
                this.currentFilingAction = defaultFilingActionFromRegistry;
                this.filingOptions = defaultFilingActionFromRegistry;
            }

            // When last-action recall is enabled, a stored last action that is not negative
            // overrides the default.
            if (this.registry.getEnableLastFilingAction())
            {
                enumFilingOptions lastFilingActionFromRegistry = (enumFilingOptions)this.registry.getLastFilingAction();
                if ((int)lastFilingActionFromRegistry >= 0)
                {
                    this.currentFilingAction = lastFilingActionFromRegistry;
                    this.filingOptions = lastFilingActionFromRegistry;
                }
            }
        }

        //*****************************************************************************
        //    Method:   SetDefaultFilingOptions
        //    Input:    None
        //    Return:   None
        //    Remarks:  Set the filing options from previous settings
        //*****************************************************************************

        private void SetDefaultFilingOptions()
        {
            // The saved value is a bit mask: 0x01 delete, 0x02 private, 0x04 print and 0x08
            // custom. For example, 5 checks delete and print. Zero or a negative value checks
            // nothing.
            int defaultFilingOptions = this.registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);
            if (defaultFilingOptions > 0)
            {
                // Each bit checks its toggle only if that toggle was created and is enabled. A
                // print toggle disabled for version 11 stays unchecked, and toggles that have not
                // been built yet are skipped.
                if ((defaultFilingOptions & 0x01) > 0)  //Delete button is visible
                {
                    if (btDeleteAfterSending != null && btDeleteAfterSending.Enabled)
                    {
                        btDeleteAfterSending.Checked = true;
                    }
                }
                if ((defaultFilingOptions & 0x02) > 0)   // FileAsPrivate button is visible
                {
                    if (btFileAsPrivate != null && btFileAsPrivate.Enabled)
                    {
                        btFileAsPrivate.Checked = true;
                    }
                }
                if ((defaultFilingOptions & 0x04) > 0) //Print button is visible
                {
                    if (btPrint != null && this.btPrint.Enabled)
                    {
                        btPrint.Checked = true;
                    }
                }
                if ((defaultFilingOptions & 0x08) > 0)
                {
                    if (btCustom != null && this.btCustom.Enabled)
                    {
                        btCustom.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the fixed, localized texts for labels, buttons and the search box. If this runs
        /// after ReadCustomCaptionsFromDatabase or LoadSendFileCustomActions, it replaces their
        /// captions and button texts with these defaults.
        /// </summary>
        private void InitializeResourceStrings()
        {
            this.labelClient.Text = Properties.Resources.Client;
            this.labelMatter.Text = Properties.Resources.Matter;
            this.buttonBrowse.Text = Properties.Resources.Browse;
            this.buttonFind.Text = Properties.Resources.Find;
            this.buttonClient.Text = Properties.Resources.DottedBrowse;
            this.buttonMatter.Text = Properties.Resources.DottedBrowse;
            this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Text = Properties.Resources.ALLDATABASESITEM;
            this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Tooltip = Properties.Resources.ALLDATABASESITEM;
            this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.Tooltip = Properties.Resources.SearchWithin;
            this.sendAndFileSearchBoxControl1.RECENT_SEARCHES.Tooltip = Properties.Resources.RECENTSEARCHES;


            // Default texts for the two send buttons, which LoadSendFileCustomActions can replace
            // with configured menu text.
            this.buttonSendOnly.Text = Properties.Resources.radioButtonSendOnlyAndSkipFiling;

            this.buttonNewSendAndFile.Text = Properties.Resources.radioButtonSendAndFile;

        }
        /// <summary>
        /// Reads the recent-search list from the registry under a name chosen by the search box's
        /// mode.
        /// </summary>
        private string[] GetRecentSearches()
        {
            string strSearchLocation = "RecentWorkspaceSearches";

            // Folder searches are used only when the search box exists and is not in workspace
            // mode. Otherwise workspace searches are read.
            if (this.sendAndFileSearchBoxControl1 != null && this.sendAndFileSearchBoxControl1.SEARCHWORKSPACE == false)
            {
                strSearchLocation = "RecentFolderSearches";

            }

            return RegistryHandler.ReadRecentSearches(strSearchLocation);
        }

        //*****************************************************************************
        //    Method:    Fire_Events
        //    Input:     None
        //    Return:    None
        //    Remarks:   Fire the Send Event
        //*****************************************************************************
        public void Fire_Events()
        {
            // Raises the send event with false as its argument.
            Fire_OnSend(false);
        }
        //*****************************************************************************
        //    Method:   getDestinationFolder
        //    Input:    None
        //    Return:   IManFolder
        //    Remarks:  This method returns the folder selected as the filing destination
        //*****************************************************************************
        public IManFolder getDestinationFolder()
        {
            // Returns null when no folder was chosen: online with a folder id of 0 or less, or
            // offsite with an empty moniker or an unresolved object.
            IManFolder SaveLocation = null;

            // Online, the numeric folder id is looked up in the current database.
            if (!m_bOffsite)
            {
                if (SaveFolder > 0)
                {
                    SaveLocation = this.Database.GetFolder(SaveFolder);
                }
            }
            else
            {
                // Offsite, the folder is resolved by moniker through the offsite DMS.
                if (SaveFolderMoniker != "")
                {
                    SaveLocation = (IManFolder)(dms.GetOffSiteDMS().GetObjectBySID(SaveFolderMoniker));
                }
                if (SaveLocation != null)
                {
                    // Offsite only, the workspace field is updated to the found folder's workspace
                    // as a side effect.
                    workspace = SaveLocation.Workspace;
                }
            }

            return SaveLocation;
        }

         /// <summary>
        /// Method: InitializeAdvTreeWorkspaceLocations
        /// parameters : NA
        /// Description: This function Initializes the left tree node with recent locations and suggested locations
        /// </summary>
        public void InitializeAdvTreeWorkspaceLocations()
        {
            // Builds the two top-level headings, suggested and then recent, and fills each one
            // right after it is added. Any exception is logged, and the tree may then be only
            // partly built.
            try
            {
                //Init nodes
                this.advTreeWorkSpaceLocations.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
                // Both headings use the tree's font family at 9 points, bold and underlined.
                float FontSize = 9.0f;
                suggestedLocationsNode = new DevComponents.AdvTree.Node();
                suggestedLocationsNode.Text = Properties.Resources.Suggest;
                suggestedLocationsNode.Tag = null;
                suggestedLocationsNode.Name = Properties.Resources.Suggest;
                suggestedLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                suggestedLocationsNode.Style.Font = new System.Drawing.Font(
                    this.advTreeWorkSpaceLocations.Font.FontFamily, FontSize, 
                    FontStyle.Bold | FontStyle.Underline);
                suggestedLocationsNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                suggestedLocationsNode.ExpandVisibility = DevComponents.AdvTree.eNodeExpandVisibility.Visible;
                // Headings cannot be selected, so a selected node is always a location node under
                // them.
                suggestedLocationsNode.Selectable = false;
                this.advTreeWorkSpaceLocations.Nodes.Add(suggestedLocationsNode);


                // The offsite mode is read before either population call runs.
                GetOffSiteMode();
                PopulateFilingSuggestions2();

                // If filling the suggestions throws, control jumps to the catch, and this recent
                // heading is never added.
                recentLocationsNode = new DevComponents.AdvTree.Node();
                recentLocationsNode.Text = Properties.Resources.Recent;
                recentLocationsNode.Tag = null;
                recentLocationsNode.Name = Properties.Resources.Recent;
                recentLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
                recentLocationsNode.Style.Font = new System.Drawing.Font(
                    this.advTreeWorkSpaceLocations.Font.FontFamily, FontSize,
                    FontStyle.Bold | FontStyle.Underline);
                recentLocationsNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                recentLocationsNode.ExpandVisibility = DevComponents.AdvTree.eNodeExpandVisibility.Visible;
                recentLocationsNode.Selectable = false;
                this.advTreeWorkSpaceLocations.Nodes.Add(recentLocationsNode);

                    // Fills the recent heading added just above.
                    PopulateRecentLocations2();
            }
            catch (Exception e)
            {
                // Logs the failure, and the dialog keeps whatever nodes were added before it.
                Log.Add(OUT.BAD, "ERROR: FileEmail.FileEmail -" + e.Message + "-" + e.StackTrace, "InitializeAdvTreeWorkspaceLocations");
            }
        }
    }
}
