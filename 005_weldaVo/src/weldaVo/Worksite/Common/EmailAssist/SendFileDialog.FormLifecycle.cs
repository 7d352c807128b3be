/*
 * Implements the load, focus, cancel and close lifecycle of the send-and-file dialog, plus the
 * helpers that describe the chosen filing folder. On load the form restores saved settings, fills
 * the location tree and search controls, and sets button states and tooltips from registry values.
 * While the dialog is open, the tree's Leave handler and the New Send and File button's Enter
 * handler save and restore the selected node and the toggle-button states across focus changes.
 * Two methods pass a context-item collection to a COM command whose ProgID comes from the
 * registry, and then read back a Cancel item. On closing, the form writes the filing action,
 * chosen databases, column widths, size and recent locations to the registry, then releases
 * images, COM autocomplete objects and the search box; the Disposed handler disposes the remaining
 * nodes and buttons and unhooks tree events.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using DevComponents.AdvTree;
using weldaVo.Worksite.Common;

using WorkSiteEmailManagement;
using DevComponents.DotNetBar;
using System.Drawing.Imaging;
using System.ServiceModel;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// This form will allow the user to search on available databases
    /// </summary>

    public partial class SendFileDialog : LocalizableSendFileDialog
    {    
        #region private member variables

        /// <summary>
        /// Maps a folder to an image index by testing its object type in a fixed order, so the
        /// first match wins: imObjTypeISHFolder, then cabinet, folder, project, and anything else
        /// last. For cabinets, folders and the final case, a null Security object counts as
        /// inherited, and only explicit non-inherited security selects the alternate index.
        /// Example: a cabinet whose Security.Inherited is false returns 30, while the same cabinet
        /// with inherited security returns 20.
        /// </summary>
        private int GetImageIndexFromFolder(ref IManFolder oFolder)
        {
            //Default to the normal workspace icon
            int nIndex = 0;

            // A null folder, or a folder without an object type, returns index 0 instead of
            // throwing.
            if ( oFolder == null )
                return nIndex;

            IManObjectType objType = oFolder.ObjectType;
            if ( objType == null )
                return nIndex;

            if ( objType.SupportsType ( imObjectType.imObjTypeISHFolder ) )
                nIndex = 3;
            else if ( objType.SupportsType ( imObjectType.imObjTypeCabinet ) )
            {
                // Case is a cabinet, need to check inheritance of security and base icon on that
                if ( oFolder.Security == null || oFolder.Security.Inherited )
                    nIndex = 20;
                else
                    nIndex = 30;
            }
            else if ( objType.SupportsType ( imObjectType.imObjTypeFolder ) )
            {
                // Case is a folder
                if ( oFolder.Security == null || oFolder.Security.Inherited )
                    nIndex = 10;
                else
                    nIndex = 29;
            }
            else if ( objType.SupportsType ( imObjectType.imObjTypeProject ) )
            {
                // Projects get a single index, whatever their security.
                nIndex = 19;
            }
            else
            {
                // Case is a deliverable
                if ( oFolder.Security == null || oFolder.Security.Inherited )
                    nIndex = 5;
                else
                    nIndex = 27;
            }
            return nIndex;
        }
               
        /// <summary>
        /// Set the possible relevant dropdowns and return delimited string used to select
        /// the correct option value
        /// </summary>
        public void SetDelimitedValues()
        {
            // Builds delimitString, which is read back through DelimitedValues, from the folder
            // that saveFolder identifies in m_selectedDatabase. Nothing happens unless both are
            // set and saveFolder is positive. When the registry supplies a config key format, one
            // attribute is read per dot-separated token; otherwise the folder's custom1 and
            // custom2 values are used and also stored in _client and _matter.
            try
            {
                if (m_selectedDatabase != null && (saveFolder > 0))
                {
                    IManFolder manfolder = m_selectedDatabase.GetFolder (saveFolder);
                    if (manfolder != null)
                    {

                        string sConfigKeyFormat = RegistryHandler.getConfigKeyFormat ();
                        // A non-empty format selects the token-driven path; an empty or null one
                        // selects the custom1/custom2 branch below.
                        if (!String.IsNullOrEmpty (sConfigKeyFormat))
                        {
                            string[] sConfigKeyFormatTokens;
                            sConfigKeyFormatTokens = sConfigKeyFormat.Split ('.');
                            if (sConfigKeyFormatTokens != null)
                            {
                                // The array has one attribute ID slot per token, so a format with
                                // three dot-separated parts gives three slots; it is passed by ref
                                // to the registry helper.
                                imProfileAttributeID[] attrIDs = new imProfileAttributeID[sConfigKeyFormatTokens.Length];
                                RegistryHandler.getAttributeIDForConfigKeyFormat (ref attrIDs);
                                string[] attrValues = new string[attrIDs.Length];
                                // Slots left null by getConfigKeyFormatAttributes (IDs outside the
                                // read ranges, or missing properties) are skipped by the loop
                                // below.
                                getConfigKeyFormatAttributes (attrIDs, ref manfolder, ref attrValues);
                                // Appends each non-empty value to whatever delimitString already
                                // holds, adding a dot after every value except the one in the last
                                // slot. Example: values {"100", null, "200"} append "100." and
                                // then "200", giving "100.200".
                                for (int i = 0; i < attrValues.Length; i++)
                                {
                                    if (!String.IsNullOrEmpty (attrValues[i]))
                                    {
                                        if (i == (attrValues.Length - 1))
                                            delimitString += String.Format ("{0}", attrValues[i]);
                                        else
                                            delimitString += String.Format ("{0}.", attrValues[i]);
                                    }
                                }
                                // The trim is needed when trailing slots are empty: values {"100",
                                // "200", null} leave "100.200." after the loop, and trimming
                                // yields "100.200".
                                if (!String.IsNullOrEmpty (delimitString))
                                    delimitString = delimitString.TrimEnd ('.');
                            }
                        }
                        else
                        {
                            string strCustom1 = "";
                            string strCustom2 = "";
                            // Both strings start empty, so a value the call does not fill still
                            // formats.
                            getCustom1Custom2Attributes (ref manfolder, ref strCustom1, ref strCustom2);
                            // Example: "1234" and "0001" give "1234.0001"; if neither is filled,
                            // the result is just ".".
                            delimitString = String.Format ("{0}.{1}", strCustom1, strCustom2);
                            _client = strCustom1;
                            _matter = strCustom2;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add (0, "ERROR: FileEmail.MakeDelimitedArrayFromBrowse -" + ex.Message + "-" +
                    ex.StackTrace,"FileEmail");
                 // A failure leaves DelimitedValues empty rather than partly built.
                 delimitString = "";

            }
        }

        /// <summary>
        /// Copies the folder's additional properties into attrValues at the same index as each
        /// attribute ID. Only IDs 25–36 and 53–54 are looked up, under IMAN_NAMESPACE followed by
        /// the ID's number, so ID 30 becomes IMAN_NAMESPACE + "30". Other IDs, a null property
        /// collection or a missing property leave that slot untouched. attrValues must be at least
        /// as long as attrIDs.
        /// </summary>
        private void getConfigKeyFormatAttributes(imProfileAttributeID[] attrIDs, ref IManFolder folder, ref string[] attrValues)
        {
            IManAdditionalProperties aProps = folder.AdditionalProperties;
            if (aProps != null)
            {
                for (int i = 0; i < attrIDs.Length; i++)
                {
                    imProfileAttributeID id = attrIDs[i];
                    if (((int)id >= 25 && (int)id <= 36) || ((int)id >= 53 && (int)id <= 54))
                    {
                        String sPropName = String.Format("{0}{1}", IMAN_NAMESPACE, (int)id);
                        IManAdditionalProperty prop = aProps.ItemByName(sPropName);
                        if (prop != null)
                        {
                            attrValues[i] = prop.Value;
                        }
                    }
                }
            }
        }

        #endregion

        #region UI EventHandler

        /// <summary>
        /// Enable or disable the filing options on selecting databases other than Custom Databases
        /// </summary>
        private void advTreeWorkSpaceLocations_SelectionChanged(object sender, EventArgs e)
        {
            EnableFilingOptions ();
        }

        /// <summary>
        /// Makes sure to keep the selected node persists
        /// Delete After sending , print and Always file as private toggle
        /// options ( even if the control looses the focus )
        /// </summary>
        private void advTreeWorkSpaceLocations_Leave(object sender, EventArgs e)
        {
            // Focus and mouse-over flags for each toggle button are captured first, because
            // leaving the tree to use one of those buttons must not clear the tree selection.
            bool bFocusDeleteAfterSending = false;
            bool bFocusFileAsPrivate = false;
            bool bFocusPrint = false;
            bool bFocusCustom = false;
            bool mouseDeleteAfterSending = false;
            bool mousePrivate = false;
            bool mousePrint = false;
            bool mouseCustom = false;
            try
            {
                if (advTreeWorkSpaceLocations != null)
                {
                    // The selected node and the four check states are saved on every Leave, so
                    // buttonNewSendAndFile_Enter can put them back after the selection is cleared
                    // below.
                    m_oPrevNode = advTreeWorkSpaceLocations.SelectedNode;

                    if (btDeleteAfterSending != null)
                    {
                        bFocusDeleteAfterSending = btDeleteAfterSending.Focused;
                        mouseDeleteAfterSending = btDeleteAfterSending.IsMouseOver;
                        m_bPrevDeleteAfterSending = btDeleteAfterSending.Checked;
                    }
                    if (btFileAsPrivate != null)
                    {
                        bFocusFileAsPrivate = btFileAsPrivate.Focused;
                        mousePrivate = btFileAsPrivate.IsMouseOver;
                        m_bPrevFileAsPrivate = btFileAsPrivate.Checked;
                    }
                    if (btPrint != null)
                    {
                        bFocusPrint = btPrint.Focused;
                        mousePrint = btPrint.IsMouseOver;
                        m_bPrevPrint = btPrint.Checked;
                    }
                    if (btCustom != null)
                    {
                        bFocusCustom = btCustom.Focused;
                        mouseCustom = btCustom.IsMouseOver;
                        m_bPrevCustom = btCustom.Checked;
                    }

                    // The closing handler sets the search box to null, so a Leave after that point
                    // only logs here and skips the checks that need the search box.
                    if (sendAndFileSearchBoxControl1 == null)
                        Log.Add(4, "**advTreeWorkSpaceLocations_Leave sendAndFileSearchBoxControl1 is null", "FileEmail");

                    // The selection is cleared only when focus and the mouse are on none of these:
                    // the New Send and File button, the four toggle buttons and the
                    // recent-searches list. Otherwise the selection is kept for the control being
                    // used.
                    if (((!buttonNewSendAndFile.Focused) && (!bFocusDeleteAfterSending) && (!bFocusFileAsPrivate) &&
                         (!bFocusPrint) && (!bFocusCustom)) && 
                        (sendAndFileSearchBoxControl1 != null) &&
                        (!sendAndFileSearchBoxControl1.IsRecentSearchesFocused()) &&
                        (!mouseDeleteAfterSending) && (!mousePrivate) && (!mousePrint) && (!mouseCustom))
                    {
                        advTreeWorkSpaceLocations.SelectedNode = null;
                    }

                    // Moving into the search box clears the selection, whatever the checks above
                    // decided.
                    if ((sendAndFileSearchBoxControl1 != null) && (sendAndFileSearchBoxControl1.IsFocused ()))
                    {
                        advTreeWorkSpaceLocations.SelectedNode = null;
                    }

                    // If the selection survived, focus returns to the tree so the highlighted node
                    // stays active.
                    if (advTreeWorkSpaceLocations.SelectedNode != null)
                        advTreeWorkSpaceLocations.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "**advTreeWorkSpaceLocations_Leave Exception: " + ex.Message, "FileEmail");
            }
        }

        /// <summary>
        /// Keep the options to delete, file as private, print
        /// trues if they are set when the control loses focus
        /// when user moves to New Send and File
        /// </summary>
        private void buttonNewSendAndFile_Enter(object sender, EventArgs e)
        {
            // Nothing is restored until Leave has saved a non-null node. The node is put back only
            // when Leave cleared it, while the four check states are always reapplied from the
            // values saved in Leave.
            if (m_oPrevNode != null)
            {
                if (advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;
                }

                if (btDeleteAfterSending != null)
                {
                    btDeleteAfterSending.Checked = m_bPrevDeleteAfterSending;
                }
                if (btFileAsPrivate != null)
                {
                    btFileAsPrivate.Checked = m_bPrevFileAsPrivate;
                }
                if (btPrint != null)
                {
                    btPrint.Checked = m_bPrevPrint;
                }
                if (btCustom != null)
                {
                    btCustom.Checked = m_bPrevCustom;
                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs ex)
        {
            try
            {
                // optionMode 4 is the same value Fire_OnSend sets when the command reports a
                // cancel.
                cancelButtonClicked = false;
                optionMode = 4;
                Close();
                //Dialog Result determines if the mail should be cancelled so should be determined here
                currentFilingAction = enumFilingOptions.Cancel;
                Fire_OnSend (true);
            }
            catch (Exception e)
            {
                Log.Add (0, "ERROR: FileEmail.buttonCancel_Click -" + e.Message + "-" +
                    e.StackTrace, "FileEmail");

            }
        }

        /// <summary>
        /// Initializes the dialog in this order: highlight the preselected workspace, restore saved
        /// settings and build the tree. Then it loads locations, roles, recent searches, styles and
        /// custom actions before setting button states, tooltips, autocomplete and the
        /// client/matter dropdown. Any exception shows an error box, closes the form and is logged.
        /// </summary>
        private void SendFileDialog_Load(object sender, EventArgs ex)
        {
            int nLine = 1; // for better error logging.
            try
            {
                if (SelectedWorkspace != null)
                {
                    HighlightWorkspace();
                }
                RestorePreviousSettings();// restores from last time
                InitializeAdvTreeWorkspaceLocations ();
                // setup UI elements , labels
                this.Text = WorkSiteEmailManagement.Properties.Resources.titleFileEmail;
                buttonCancel.Text = WorkSiteEmailManagement.Properties.Resources.buttonCancel;// "&Cancel";
                buttonNewSendAndFile.Text = WorkSiteEmailManagement.Properties.Resources.radioButtonSendAndFile;  // "&Send and File";

                // Initialize the controls
                PopulateLocations();
                InitializeRoleValues();
                PopulateRecentSearches();
                AddVisualStyle ();
                LoadSendFileCustomActions();
                // The client and matter buttons are enabled when their attribute IDs fall in 25–36
                // or 53–54, the same ranges getConfigKeyFormatAttributes reads from folder
                // properties.
                if (((int)custom1 >= 25 && (int)custom1 <= 36) || ((int)custom1 >= 53 && (int)custom1 <= 54))
                {
                    buttonClient.Enabled = true;
                }
                if (((int)custom2 >= 25 && (int)custom2 <= 36) || ((int)custom2 >= 53 && (int)custom2 <= 54))
                {
                    buttonMatter.Enabled = true;
                }
                // GetOffSiteMode sets m_bOffsite, and the branch below then sets the Enabled state
                // of all four lookup buttons: disabled when offsite, enabled otherwise.
                GetOffSiteMode();
                if (m_bOffsite == true)
                {
                    buttonClient.Enabled = false;
                    buttonMatter.Enabled = false;
                    buttonFind.Enabled = false;
                    buttonLookUp.Enabled = false;
                }
                else
                {
                    buttonClient.Enabled = true;
                    buttonMatter.Enabled = true;
                    buttonFind.Enabled = true;
                    buttonLookUp.Enabled = true;
                }
                // The look-up button image is built from an icon resource at the system small-icon
                // size.
                Icon icon2 = new Icon(WorkSiteEmailManagement.Properties.Resources.expandqb, SystemInformation.SmallIconSize);
                buttonLookUp.Image = icon2.ToBitmap();

                // Set Tooltips
                string sCaption1 = string.Format("{0} {1}", WorkSiteEmailManagement.Properties.Resources.toolTipCustom1Custom2, custom1Caption);
                // Each of these two tooltips is the shared prefix resource, a space, and then the
                // configured caption.
                string sCaption2 = string.Format("{0} {1}", WorkSiteEmailManagement.Properties.Resources.toolTipCustom1Custom2, custom2Caption);
                toolTip1.SetToolTip(this.buttonClient, sCaption1);
                toolTip1.SetToolTip(this.buttonMatter, sCaption2);

                // initialize toolTips
                toolTip1.SetToolTip(this.buttonSendOnly, WorkSiteEmailManagement.Properties.Resources.tooltipSendOnly);
                toolTip1.SetToolTip(this.buttonNewSendAndFile, WorkSiteEmailManagement.Properties.Resources.tooltipSendfile);
                // The find tooltip resource is a format string that takes the custom1 and custom2
                // captions as {0} and {1}.
                toolTip1.SetToolTip(this.buttonFind, string.Format (WorkSiteEmailManagement.Properties.Resources.tooltipFind, custom1Caption, custom2Caption));
                toolTip1.SetToolTip(this.buttonBrowse, WorkSiteEmailManagement.Properties.Resources.tooltipBrowse);
                toolTip1.SetToolTip(this.buttonCancel, WorkSiteEmailManagement.Properties.Resources.tooltipCancelSendFile);

                toolTip1.SetToolTip(this.buttonLookUp, WorkSiteEmailManagement.Properties.Resources.toolTipShowFilingOptions);

                string sAddText = registry.CustomizationText;
                int nLength = registry.CustomizationText.Length;
                if (nLength > 20)
                {
                    sAddText = registry.CustomizationText.Substring(0, 20);
                }

                // When the registry's EMailPrivate value is positive, file-as-private starts
                // checked, but only if that button exists and is enabled.
                if ((RegistryHandler.EMailPrivate>0)&& (btFileAsPrivate != null))
                {
                    if (btFileAsPrivate.Enabled)
                    {
                        btFileAsPrivate.Checked = true;
                    }
                }
                 
                if ((RegistryHandler.EMailPrivate > 0) && (btFileAsPrivate != null))
                {
                    if (btFileAsPrivate.Enabled)
                    {
                        btFileAsPrivate.Checked = true;
                    }
                }

                InitializeAutoComplete();
                InitializeClientMatter();
                InitializeSearchLanguages();

                // For context menu 
                advTreeWorkSpaceLocations.NodeMouseLeave += new TreeNodeMouseEventHandler(advTreeWorkSpaceLocations_NodeMouseLeave);

                //In Save mode when the 'File as Email' tab is not visible the 'Send & File' button will be the only button visible
                if ((buttonNewSendAndFile!=null)&&(buttonNewSendAndFile.Visible == false))
                {
                    // With the Send and File button hidden, Send Only moves into its position.
                    buttonSendOnly.Location = buttonNewSendAndFile.Location;
                }

                //Loads the grip image.
                this.pictureBoxGripSyle.Image = new Icon(WorkSiteEmailManagement.Properties.Resources.grip, SystemInformation.SmallIconSize).ToBitmap();

                // toggleLookUp is the inverse of the registry client/matter dropdown setting and
                // is exposed through TOGGLE; enabling the dropdown makes it false.
                bool bEnableCM = RegistryHandler.getEnableClientMatterDropDown();
                //override the default toggleLookup setting
                if (bEnableCM == true)
                    toggleLookUp = false;
                else
                    toggleLookUp = true;

                // These two calls run after toggleLookUp is set, so they use the registry-driven
                // value.
                ShowDropDown(true);
                SetDefaultFilingOptions();
                this.BringToFront();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + " " +
                                                     WorkSiteEmailManagement.Properties.Resources.msgSysAdmin,
                                                     WorkSiteEmailManagement.Properties.Resources.msgFilingEmails,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
                Close();
                Log.Add(0, "ERROR: FileEmail.SendFileDialog_Load -" + e.Message + "-" +
                    e.StackTrace + " at line: " + nLine.ToString(), "FileEmail");
            }
        }

        /// <summary>
        /// Runs the registry-configured filing-options COM command and passes its outcome back
        /// through the ref parameters. An empty ProgID means there is no command:
        /// cancelContextItemExists is cleared and nothing else changes. The return value is true on
        /// every path, so callers must read cancel, bApprove and cancelContextItemExists instead.
        /// </summary>
        private bool Fire_OnFilingOptionsProgId(ref bool delete, ref bool print, ref bool fileasPrivate, ref bool bApprove, ref enumFilingOptions filingAction, ref bool cancel, ref bool cancelContextItemExists)
        {
            bool ok = true;
            try
            {

                Log.Add(4, "**Enter Fire_OnFilingOptionsProgId", "FileEmail");

                Com.Jaldenex.Worksite.iManExt.ICommand clsTest = null;
                string sClassOrProgID = registry.FireOnFilingOptionsProgId;

                if (sClassOrProgID == "")
                {
                    cancelContextItemExists = false;
                    return ok;
                }

                // With throwOnError set to true, an unregistered ProgID throws here and ends in
                // the outer catch, leaving the ref parameters unchanged.
                Type oTestType = Type.GetTypeFromProgID(sClassOrProgID, true);
                if (null != oTestType)
                {
                    object oOCX = System.Activator.CreateInstance(oTestType);
                    // The as-cast yields null for an object that does not implement ICommand, and
                    // the command is then skipped without a log entry.
                    clsTest = oOCX as Com.Jaldenex.Worksite.iManExt.ICommand;
                }

                if (null != clsTest)
                {
                    //get the selected folder object
                    IManFolder folder = null;

                    //preferred approach
                    if (m_selectedDatabase != null)
                    {
                        // The destination is first looked up in the selected database by
                        // saveFolder; the selected tree node is used only when that gives null.
                        folder = m_selectedDatabase.GetFolder(saveFolder);
                    }

                    if (folder == null)
                    {
                        //fallback approach: create the IManFolder object using the selected node of the worspace tree view
                        folder = getSelectedIManFolder(advTreeWorkSpaceLocations.SelectedNode);
                    }

                    // The command reads these item names; Fire_OnSend builds a matching set from
                    // fields, so changes to one list usually belong in both.
                    Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                    contextItems.Add("FileMove", delete);
                    contextItems.Add("Print", print);
                    contextItems.Add("FileAsPrivate", fileasPrivate);
                    contextItems.Add("Approve", bApprove);
                    contextItems.Add("FilingAction", filingAction);
                    contextItems.Add("SendAndFileDialogDisplayed", m_bUIDisplayed);
                    contextItems.Add("Destination", folder);
                    contextItems.Add("MailItem", mail.MailItem);
                    contextItems.Add("DMS", dms.GetDMS);
                    contextItems.Add("ParentWnd", this.Handle);
                    clsTest.Initialize(contextItems);
                    clsTest.Execute();

                    // Check the cancel
                    try
                    {
                        // The command reports cancellation through a Cancel item whose text is
                        // "true" in any letter case, and a successful read also resets bApprove.
                        // If reading the item throws, cancelContextItemExists becomes false and
                        // cancel is left as passed in.
                        string sCancel = contextItems.Item("Cancel").ToString().ToLower();
                        Log.Add(4, "Cancel - " + sCancel, "FileEmail::Fire_OnFilingOptionsProgId");
                        bApprove = false;// We should not be doing approve at this point
                        if ("true" == sCancel)
                        {
                            cancel = true;
                        }

                    }
                    catch (Exception e)
                    {
                        cancelContextItemExists = false;
                        Log.Add(0, "Exception - " + e.Message, "FileEmail::Fire_OnFilingOptionsProgId");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(0, "Exception - " + e.Message + e.StackTrace, "FileEmail::Fire_OnFilingOptionsProgId");
            }
            Log.Add(0, "Exit Fire_OnFilingOptionsProgId", "FileEmail");

            return ok;
        }

        /// <summary>
        /// Runs the registry-configured on-OK COM command with the dialog's current fields: move,
        /// print, fileAsPrivate, approve and currentFilingAction. An empty ProgID skips it. The
        /// cancel argument adds a Cancel item only when it is true, and after Execute a Cancel item
        /// reading "true" sets OptionMode to 4. Errors are logged, and the return value is true on
        /// every path.
        /// </summary>
        private bool Fire_OnSend(bool cancel)
        {
            bool ok = true;

            try
            {
                Com.Jaldenex.Worksite.iManExt.ICommand clsTest = null;

                string sClassOrProgID = registry.FireOnOkProgId;

                if (sClassOrProgID == "")
                    return ok;

                Type oTestType = Type.GetTypeFromProgID(sClassOrProgID, true);
                if (null != oTestType)
                {

                    // the Activator is the COM version of Type reflection and will
                    // bind to your component based on the Type and return an object
                    object oOCX = System.Activator.CreateInstance(oTestType);
                    clsTest = oOCX as Com.Jaldenex.Worksite.iManExt.ICommand;

                }

                if (null != clsTest)
                {
                    IManFolder folder = null;
                    // Unlike Fire_OnFilingOptionsProgId, this method has no tree-node fallback, so
                    // Destination is null when no database is selected or GetFolder returns null.
                    if (m_selectedDatabase != null)
                    {
                        folder = m_selectedDatabase.GetFolder(saveFolder);
                    }


                    Com.Jaldenex.Worksite.iManExt.ContextItems contextItems = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();

                    contextItems.Add("FileMove", move);
                    contextItems.Add("Print", print);
                    contextItems.Add("FileAsPrivate", fileAsPrivate);
                    contextItems.Add("Approve", approve);
                    contextItems.Add("SendAndFileDialogDisplayed", m_bUIDisplayed);
                    contextItems.Add("FilingAction", currentFilingAction);
                    contextItems.Add("Destination", folder);
                    contextItems.Add("MailItem", mail.MailItem);
                    contextItems.Add("DMS", dms.GetDMS);
                    contextItems.Add("ParentWnd", this.Handle);
                    if (cancel == true)
                    {
                        contextItems.Add("Cancel", cancel);
                    }
                    clsTest.Initialize(contextItems);
                    clsTest.Execute();

                    // Check the cancel
                    try
                    {
                        // Any exception while reading the item is logged and leaves OptionMode
                        // unchanged.
                        string sCancel = contextItems.Item("Cancel").ToString().ToLower();
                        Log.Add(4, "Cancel - " + sCancel, "FileEmail::Fire_OnSend");

                        if ("true" == sCancel)
                        {
                            OptionMode = 4;
                        }

                    }

                    catch (Exception e)
                    {
                        Log.Add(0, "Exception - " + e.Message + e.StackTrace, "FileEmail::Fire_OnSend");
                    }
                }

            }

            catch (Exception e)
            {
                Log.Add(0, "ERROR: - " + e.Message + "-" + e.StackTrace, "FileEmail.Fire_OnSend");
            }

            return ok;
        }

       
        //closed event handler added for CSDK to add Method FireCloseSelectFilingLocation
        private void SendFileDialog_FormClosing(object sender, FormClosingEventArgs ex)
        {
            try
            {
                // The flag makes the automation close event fire at most once per dialog. Any
                // failure here is swallowed so the rest of the close still runs.
                if (!fireEMMAutomationCloseEvent)
                {
                    fireEMMAutomationCloseEvent = true;
                    EMMAutomation emm = Connect.InstanceOfEmailFiling.EMToolbarAutomation() as EMMAutomation;
                    if (emm != null)
                    {
                        emm.FireCloseSelectFilingLocation(emm);
                    }
                }
            }
            catch
            {
            }

            try
            {
                try
                {
                    // When Outlook sensitivity is enforced, a mail marked private turns
                    // fileAsPrivate on before the recent location is built below, so the .FIDX
                    // extension is chosen.
                    if (RegistryHandler.EnforceOutlookSensitivity() && mail != null && mail.MailItem!=null && mail.MailItem.Sensitivity == Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate)
                    {
                        fileAsPrivate = true;
                    }
                }
                catch
                {
                }

                // The filing action is stored only when either registry option asks for it.
                if ((registry.getEnableFilingOption()) || (registry.getRestoreSendAndFileAction()))
                {
                    registry.SetLastFilingAction((int)currentFilingAction);
                }

                // selectedDBs is rebuilt on each close from the checked database menu items.
                selectedDBs.Clear();

                //SDAFX-21 Filing Locations
                int n = sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1;

                // The loop covers the first Count-1 subitems; for example, five subitems give n =
                // 4 and indices 0 to 3. Names are trimmed and added once each.
                for (int i = 0; i < n; i++)
                {
                    ButtonItem buttonItem = (ButtonItem)sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];

                    if (buttonItem != null && buttonItem.Checked)
                    {
                        string sText = buttonItem.Text;
                        string sRealDBName = sText;
                        sRealDBName = sRealDBName.Trim();

                        if (!selectedDBs.Contains(sRealDBName))
                            selectedDBs.Add(sRealDBName);
                    }
                }

                // check
                bool bSelectedAll = false;
                // When every one of those n items is checked, no database selection is written.
                if (selectedDBs.Count == n)
                    bSelectedAll = true;

                // only write selected DBs since we want to see them selected after dialog re-display
                if (!bSelectedAll)
                    RegistryHandler.WriteSelectedDatabasesAndFilingActions(ref selectedDBs, "");

                //Write All Database Action
                RegistryHandler.WriteALLAction(-1);
                // The all-databases action is first written as -1 and then overwritten with 1 or 0
                // from the all-databases item's check state.
                if (sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked)
                    RegistryHandler.WriteALLAction(1);
                else
                    RegistryHandler.WriteALLAction(0);

                // Column widths and the dialog size, together with the current DPI, are saved for
                // the next display.
                RegistryHandler.SetColumnWidth(this.columHeaderWorkspaceLocations.Width.Absolute, this.columnHeaderClientMatter.Width.Absolute);
                RegistryHandler.SetSendFileDialogSize(this.Width, Height, _currentDPI);

                // When ok is false, the chosen folder and moniker are discarded. The close is
                // cancelled only if cancelButtonClicked is set, and in that case the handler
                // returns before any cleanup.
                if (ok == false)
                {
                    saveFolder = 0;
                    savefolderMonikerID = "";
                    if (cancelButtonClicked)
                    {
                        ex.Cancel = true;
                    }
                    else
                    {
                        ex.Cancel = false;
                    }

                    cancelButtonClicked = false;
                    if (ex.Cancel)
                        return;
                }
                else if (saveFolder > 1 && m_selectedDatabase != null && registry.Databases.ContainsKey(m_selectedDatabase.Name.ToUpper()))
                {
                    // A folder is remembered as a recent location only when saveFolder is above 1
                    // and the upper-cased database name is a key in registry.Databases. The
                    // location key is that entry's value, then .FID or .FIDX for private filing,
                    // then the folder ID: value "X" and folder 1234 give "X.FID1234".
                    string extension = ".FID";
                    if (fileAsPrivate)
                        extension = ".FIDX";
                    string sLocation = registry.Databases[m_selectedDatabase.Name.ToUpper()].ToString() + extension + saveFolder.ToString();
                    if (workspace != null)
                    {
                        ArrayList users = new ArrayList();
                        users.Add(0); // position 0 is the good/bad flag 1=good, 0=bad
                        users.Add(workspace.Name); // position 1 is the workspace name
                        users.Add(workspace.FolderID.ToString()); // position 2 is the workspace folder ID
                        registry.DefaultOption = 1;

                        // The entry is added to locations only if it is absent, but
                        // registry.AddLocation receives the whole table either way. Nothing is
                        // stored when workspace is null.
                        if (locations != null && !locations.Contains(sLocation))
                        {
                            locations.Add(sLocation, users);
                        }

                        registry.AddLocation(sLocation, locations);
                    }
                    Log.Add(4, "Finding User", "FileEmail");
                }

                // Each image is disposed before the list itself, and the field is nulled so a
                // later pass skips this block.
                if (m_imageList != null)
                {
                    for (int i = 0; i < m_imageList.Images.Count; i++)
                    {
                        m_imageList.Images[i].Dispose();
                    }

                    m_imageList.Dispose();
                    m_imageList = null;

                }

                if (iAutoComplete2Custom1!= null)
                { 
                    // Options are reset to 0 before each COM autocomplete object is released and
                    // nulled; the null checks stop a repeated pass from releasing twice.
                    iAutoComplete2Custom1.SetOptions(0);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iAutoComplete2Custom1);
                    iAutoComplete2Custom1 = null;
                }

                if (iAutoComplete2Custom2 != null)
                {
                    iAutoComplete2Custom2.SetOptions(0);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(iAutoComplete2Custom2);
                    iAutoComplete2Custom2 = null;
                }

                if (custom1CandidateList != null)
                {
                    custom1CandidateList = null;
                }

                if (custom2CandidateList != null)
                {
                    custom2CandidateList = null;
                }

                // we need null the text search drop down
                if (textBoxClient != null)
                {
                    // Autocomplete is switched off on the client and matter boxes, and their
                    // custom sources are detached before the form goes away.
                    textBoxClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    textBoxClient.AutoCompleteCustomSource = null;
                    textBoxClient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
                }

                if (textBoxMatter != null)
                {
                    textBoxMatter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
                    textBoxMatter.AutoCompleteCustomSource = null;
                    textBoxMatter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
                }
                

                // The search box is disposed and nulled last; advTreeWorkSpaceLocations_Leave
                // checks for this null.
                sendAndFileSearchBoxControl1.Dispose();
                sendAndFileSearchBoxControl1 = null;

            }
            catch (Exception e)
            {
                Log.Add(0, "ERROR: FileEmail.SendFileDialog_FormClosing -" + e.Message + "-" +
                    e.StackTrace, "FileEmail");

            }
        }

        /// <summary>
        /// Disposes the toggle buttons and tree nodes, then detaches the tree's event handlers,
        /// including the NodeMouseLeave handler added in SendFileDialog_Load, before disposing the
        /// tree and nulling it. Each member is null-checked first, and a failure is logged and
        /// stops the remaining steps.
        /// </summary>
        private void SendFileDialog_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (btDeleteAfterSending != null)
                    btDeleteAfterSending.Dispose();

                if (btPrint != null)
                    btPrint.Dispose();

                if (btFileAsPrivate != null)
                    btFileAsPrivate.Dispose();

                if (btCustom != null)
                    btCustom.Dispose();

                if (suggestedLocationsNode != null)
                    suggestedLocationsNode.Dispose();

                if (m_oPrevNode!=null)
                    m_oPrevNode.Dispose();

                if (recentLocationsNode != null)
                    recentLocationsNode.Dispose();

                if (workspaceLocationsNode != null)
                    workspaceLocationsNode.Dispose();

                if (advTreeWorkSpaceLocations != null)
                {
                    advTreeWorkSpaceLocations.NonSelectableItemReached -= advTreeWorkSpaceLocations_NonSelectableItemReached;
                    advTreeWorkSpaceLocations.NodeMouseHover -= advTreeWorkSpaceLocations_NodeMouseHover;
                    advTreeWorkSpaceLocations.Leave -= advTreeWorkSpaceLocations_Leave;
                    advTreeWorkSpaceLocations.MouseClick -= advTreeWorkSpaceLocations_MouseClick;
                    advTreeWorkSpaceLocations.SelectionChanged -= advTreeWorkSpaceLocations_SelectionChanged;
                    advTreeWorkSpaceLocations.MouseDoubleClick -= advTreeWorkSpaceLocations_MouseDoubleClick;
                    advTreeWorkSpaceLocations.KeyUp -= advTreeWorkSpaceLocations_KeyUp;
                    advTreeWorkSpaceLocations.BeforeExpand -= advTreeWorkSpaceLocations_BeforeExpand;
                    advTreeWorkSpaceLocations.NodeMouseLeave -= advTreeWorkSpaceLocations_NodeMouseLeave;
                    advTreeWorkSpaceLocations.Dispose();
                    advTreeWorkSpaceLocations = null;
                }
            }
            catch (Exception ex)
            {
                Log.Add(0, "ERROR: SendFileDialog_Disposed -" + ex.Message + "-" +
                    ex.StackTrace, "FileEmail");
                
            }
        }
        #endregion

        #region Properties

        public IManWorkspace SelectedWorkspace
        {
            get { return m_selectedWorkSpace; }
            set { m_selectedWorkSpace = value; }
        }

        public bool RecentSearchItem
        {
            get { return recentSearchItem; }
            set { recentSearchItem = value; }
        }

        /// <summary>
        /// Read-only; reflects m_bOffsite as GetOffSiteMode sets it during load.
        /// </summary>
        public bool OffSite
        {
            get { return m_bOffsite; }
        }

        public string DestinationFolderName
        {
            get { return destinationfolderName; }
            set { destinationfolderName = value; }
        }

        public bool DefaultEmailFolder
        {
            get { return defaultEmailFolder; }
            set { defaultEmailFolder = value; }
        }

        public IManFolder ObjDefaultEmailFolder
        {
            get { return objDefaultEmailFolder; }
        }

        /// <summary>
        /// Read-only view of toggleLookUp, which load sets to the inverse of the client/matter
        /// dropdown setting.
        /// </summary>
        public bool TOGGLE
        {
            get { return toggleLookUp; }
        }

        /// <summary>
        /// Returns databasesList, not the selectedDBs list that closing fills from the checked
        /// items.
        /// </summary>
        public ArrayList SELECTED_DATABASES
        {
            get { return databasesList; }
        }

        public bool DeleteAfterSending
        {
            get { return deleteAfterSending; }
            set { deleteAfterSending = value; }
        }

        public bool PRINT
        {
            get { return print; }
            set { print = value; }
        }

        /// <summary>
        /// The closing handler can force this to true when Outlook sensitivity is enforced and the
        /// mail is private.
        /// </summary>
        public bool FileAsPrivate
        {
            get { return fileAsPrivate; }
            set { fileAsPrivate = value; }
        }

        public bool Docket
        {
            get { return bDocket; }
            set { bDocket = value; }
        }

        public string CLIENT_ALIAS
        {
            get { return clientAlias; }
            set { clientAlias = value; }
        }

        public string MATTER_ALIAS
        {
            get { return matterAlias; }
            set { matterAlias = value; }
        }

        /// <summary>
        /// CLIENT and MATTER are also written by SetDelimitedValues, but only on its
        /// custom1/custom2 path.
        /// </summary>
        public string CLIENT
        {
            get { return _client; }
            set { _client = value; }
        }

        public string MATTER
        {
            get { return _matter; }
            set { _matter = value; }
        }

        public IManDatabase Database
        {
            get { return m_selectedDatabase; }
            set { m_selectedDatabase = value; }
        }

        /// <summary>
        /// Folder ID passed to m_selectedDatabase.GetFolder. SetDelimitedValues needs it above 0,
        /// the closing handler records a recent location only when it is above 1, and it resets the
        /// ID to 0 when ok is false.
        /// </summary>
        public int SaveFolder
        {
            get { return saveFolder; }
            set { saveFolder = value; }
        }

        public string SaveFolderMoniker
        {
            get { return savefolderMonikerID; }
            set { savefolderMonikerID = value; }
        }

        public bool MultipleDefaultEmailFolder
        {
            get { return _multipleDefaultEmailFolder; }
            set { _multipleDefaultEmailFolder = value; }
        }

        /// <summary>
        /// Set to 4 by the cancel button and by Fire_OnSend when the command reports a cancel.
        /// </summary>
        public int OptionMode
        {
            get { return optionMode; }
            set { optionMode = value; }
        }

        public IManWorkspace Workspace
        {
            get { return workspace; }
            set { workspace = value; }
        }

        /// <summary>
        /// Read-only; holds what SetDelimitedValues last built, which is empty after a failure.
        /// </summary>
        public string DelimitedValues
        {
            get { return delimitString; }
        }

        /// <summary>
        /// Backs the FileMove context item that Fire_OnSend passes to the command.
        /// </summary>
        public bool MoveEmail
        {
            get { return move; }
            set { move = value; }
        }

        /// <summary>
        /// Sent as the Approve context item by Fire_OnSend.
        /// </summary>
        public bool ApproveEmail
        {
            get { return approve; }
            set { approve = value; }
        }

        public bool IncludeHeader
        {
            get { return includeHeader; }
            set { includeHeader = value; }
        }

        #endregion
    }
}
