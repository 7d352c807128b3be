/*
 * Drives the send-and-file form: its option buttons, its loading and its cancel path, and hands
 * the user's filing choice to COM commands named in the registry. FileEmail_Load builds the
 * suggested and recent location tree, applies registry defaults for the filing action and the
 * option buttons, enables the client/matter controls by offsite mode, and sets captions and
 * tooltips. Option button states are copied into shared fields (move, print, fileAsPrivate,
 * approve, bDocket and the m_bPrev* copies), so they can be restored after the tree loses its
 * selection and can be passed on. The send paths set currentFilingAction before they act, and
 * Fire_OnSend packs these fields, the destination folder and the mail item into context items for
 * the configured command, then reads its Cancel flag back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using System.ServiceModel;
using System.Resources;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Properties = WorkSiteEmailManagement.Properties;

namespace weldaVo.Worksite.Common.EmailAssist
{
  public partial class FileEmail : System.Windows.Forms.Form
  {
      #region toolstripmenu buttons

    /// <summary>
    /// Turns each option button into its flag before sending. A button counts only when it exists,
    /// is enabled and is checked, so a checked but disabled button still gives false. These flags
    /// are the values Fire_OnSend later passes as context items.
    /// </summary>
    private void toolStripMenuItemSendAndFile_Click(object sender, EventArgs e)
    {
        if (btDeleteAfterSending != null &&  btDeleteAfterSending.Enabled && btDeleteAfterSending.Checked)
            move = true;
        else
            move = false;

        if ( btFileAsPrivate != null &&  btFileAsPrivate.Enabled && btFileAsPrivate.Checked)
            fileAsPrivate = true;
        else
            fileAsPrivate = false;

        if ( btPrint != null && btPrint.Enabled && btPrint.Checked)
            print = true;
        else
            print = false;

        if ( btDocket != null && btDocket.Enabled && btDocket.Checked)
            bDocket = true;
        else
            bDocket = false;

        if ( btCustom != null && btCustom.Enabled && btCustom.Checked)
            approve = true;
        else
            approve = false;

        // The action is set before DoSendAndFile so that anything reading currentFilingAction
        // during the send, such as the FilingAction context item, sees SendAndFile.
        currentFilingAction = enumFilingOptions.SendAndFile;

      DoSendAndFile();
    }

    private void toolStripMenuItemSendOnly_Click(object sender, EventArgs e)
    {
      // Only the filing action is updated here; the option-button flags keep whatever values they
      // had before.
      currentFilingAction = enumFilingOptions.SendOnlyAndSkipFiling;

      DoSendOnly();
    }
      #endregion
 
#region radio button click events

/// <summary>
/// Runs whenever an option button's check state changes and snapshots all four buttons into the
/// m_bPrev* fields, which buttonNewSendAndFile_Enter uses to restore them. Senders that are not
/// ButtonItem instances are ignored.
/// </summary>
private void btItem_CheckedChanged(object sender, System.EventArgs e)
{
 ButtonItem it = sender as ButtonItem;

 if(it != null)
 {
     if(null != btDeleteAfterSending)
        m_bPrevDeleteAfterSending = btDeleteAfterSending.Checked;
     if(null != btFileAsPrivate)
        m_bPrevFileAsPrivate      = btFileAsPrivate.Checked;
     if(null != btPrint)
        m_bPrevPrint              = btPrint.Checked;
     if(null != btCustom)
        m_bPrevCustom             = btCustom.Checked;
 }
}
  /// <summary>
  /// Does nothing without a dms connection.
  /// </summary>
  private void ReadCustomCaptionsFromDatabase()
  {
    if (dms != null)
    {
      // Maps each supported custom profile attribute (Custom1 to Custom12, Custom29 and Custom30)
      // to the name of its lookup command. These are the same ranges that FileEmail_Load and
      // getConfigKeyFormatAttributes treat as custom fields.
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM1, "IManExt.Custom1LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM2, "IManExt.Custom2LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM3, "IManExt.Custom3LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM4, "IManExt.Custom4LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM5, "IManExt.Custom5LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM6, "IManExt.Custom6LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM7, "IManExt.Custom7LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM8, "IManExt.Custom8LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM9, "IManExt.Custom9LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM10, "IManExt.Custom10LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM11, "IManExt.Custom11LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM12, "IManExt.Custom12LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM29, "IManExt.Custom29LookupCmd");
      customAttributesMap.Add(imProfileAttributeID.imPRO_CUSTOM30, "IManExt.Custom30LookupCmd");
      // Captions are looked up for whichever attributes custom1 and custom2 hold, so the labels
      // follow the configured client and matter fields.
      custom1Caption = dms.GetCustomCaptionByID(custom1);
      custom2Caption = dms.GetCustomCaptionByID(custom2);

      string amper = "";
      if (!string.IsNullOrEmpty(custom1Caption) && custom1Caption.Length > 0)
      {
        // An ampersand in a WinForms label marks the next character as the access key, so a
        // caption "Client" becomes "&Client" and Alt+C is the shortcut.
        amper = custom1Caption.Insert(0, "&");
      }
      string amper1 = "";
      // The matter label puts its access key on the second character, which avoids clashing with
      // the client label's first letter; "Matter" becomes "M&atter". Captions of one character or
      // less leave the label empty.
      if (!string.IsNullOrEmpty(custom2Caption) && custom2Caption.Length > 1)
      {
        amper1 = custom2Caption.Insert(1, "&");
      }

      labelClient.Text = amper;
      labelMatter.Text = amper1;
    }
  }
#endregion
  private void RestorePreviousSettings()
  {
    // We check to see if a default filing action was configured.
    // If so, we set the filing action to the default one.
    // If we resume from the previous setting, that one is used instead.
    FileEmail.enumFilingOptions eFilingAction = (enumFilingOptions)registry.getDefaultFilingAction();
    // A negative value from the registry means no default is configured, and the current action is
    // left as it was.
    if ((int)eFilingAction >= 0)
    {
      currentFilingAction = eFilingAction;
      filingOptions = eFilingAction;
    }
    // When "resume last action" is enabled, a valid last action overrides the configured default,
    // because it is applied second.
    if (registry.getEnableLastFilingAction())
    {
      eFilingAction = (enumFilingOptions)registry.getLastFilingAction();
      if ((int)eFilingAction >= 0)
      {
        currentFilingAction = eFilingAction;
        filingOptions = eFilingAction;
      }
    }
    // The option buttons are checked after the action is chosen; the registry value for the action
    // and the one for the buttons are independent.
    SetDefaultFilingOptions();
  }

  /// <summary>
  /// Reads a bit mask for the send-and-file dialog: 0x1 is delete after sending, 0x2 file as
  /// private, 0x4 print, 0x8 the custom button. For example, 5 checks delete and print. Bits only
  /// ever check buttons; nothing here unchecks one, and disabled or absent buttons are skipped.
  /// </summary>
  private void SetDefaultFilingOptions()
  {
    int defaultFilingOptions = registry.getDefaultFilingOptions(ToolbarContainer.SendAndFileDialog);

    // Zero or negative means no defaults, so all button states stay unchanged.
    if (defaultFilingOptions > 0)
    {
      if ((defaultFilingOptions & 0x0001) > 0)
      {
        if (null != btDeleteAfterSending && btDeleteAfterSending.Enabled)
          btDeleteAfterSending.Checked = true;
      }
      if ((defaultFilingOptions & 0x0002) > 0)
      {
        if (null != btFileAsPrivate && btFileAsPrivate.Enabled)
          btFileAsPrivate.Checked = true;
      }
      if ((defaultFilingOptions & 0x0004) > 0)
      {
        if (null != btPrint && btPrint.Enabled)
          btPrint.Checked = true;
      }

      if ((defaultFilingOptions & 0x0008) > 0)
      {
        if (null != btCustom && btCustom.Enabled)
          btCustom.Checked = true;
      }
    }
  }
    private void InitializeResourceStrings()
    {
        // resources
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
        // The icon resources are drawn at the system small-icon size and converted to bitmaps,
        // because the buttons take an Image rather than an Icon.
        Bitmap  imageSendOnly = new Icon(Properties.Resources.send_email, SystemInformation.SmallIconSize).ToBitmap(); 
        this.buttonSendOnly.Image = imageSendOnly;
        this.buttonSendOnly.Text = Properties.Resources.radioButtonSendOnlyAndSkipFiling;

        Bitmap imageNewSendAndFile = new Icon(Properties.Resources.send_filing, SystemInformation.SmallIconSize).ToBitmap(); 
        this.buttonNewSendAndFile.Image = imageNewSendAndFile;
        this.buttonNewSendAndFile.Text = Properties.Resources.radioButtonSendAndFile;
        this.groupBoxFilingOptionsSeparator.Text = Properties.Resources.titleFilingOptions;
    }  
  private string[] GetRecentSearches()
  {
    // Returns the stored recent searches, with an empty string as the argument.
    return RegistryHandler.ReadRecentSearches("");
  }

  /// <summary>
  /// Fires the OK command with no cancel request; Fire_OnSend adds the Cancel context item only
  /// when asked to cancel.
  /// </summary>
  public void Fire_Events()
  {
    bool cancel = false;
    Fire_OnSend(cancel);
    return;
  }

  /// <summary>
  /// Finds the folder to file into. Online it opens SaveFolder from Database, but only for a
  /// positive id. Offsite it resolves SaveFolderMoniker through the offsite DMS and also stores
  /// that folder's workspace in the workspace field. Returns null when no destination is set.
  /// </summary>
  public Com.Jaldenex.WorkSite.weldaVo.IManFolder getDestinationFolder()
  {
    Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder = null;
    if (!m_bOffsite)
    {
      if (SaveFolder > 0)
        Folder = Database.GetFolder(SaveFolder);
    }
    else 
    {
      if (SaveFolderMoniker != "")
        Folder = (Com.Jaldenex.WorkSite.weldaVo.IManFolder)dms.GetOffSiteDMS().GetObjectBySID(SaveFolderMoniker);
      if (Folder != null)
      {
        workspace = Folder.Workspace;
      }
    }

    return Folder;
  }

  // AdvTree related function

  public void InitializeAdvTreeWorkspaceLocations()
  {
    try
    {
        advTreeWorkSpaceLocations.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";

        // Both header nodes use this point size with the tree's own font family, in bold and
        // underlined, so they stand apart from the location entries.
        float sizeOfFont = 9f;       

        // Create a root Node
        suggestedLocationsNode = new Node();
        suggestedLocationsNode.Text = Properties.Resources.Suggest;
        suggestedLocationsNode.Tag = null;
        suggestedLocationsNode.Name = Properties.Resources.Suggest;
        suggestedLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
        suggestedLocationsNode.Style.Font = new System.Drawing.Font(advTreeWorkSpaceLocations.Font.FontFamily, sizeOfFont, (FontStyle.Bold | FontStyle.Underline));
        suggestedLocationsNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        suggestedLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;
        // Header nodes cannot be selected, so a selected node is always a real location and never
        // a group title.
        suggestedLocationsNode.Selectable = false;
        advTreeWorkSpaceLocations.Nodes.Add(suggestedLocationsNode);

        #region Suggested

        // Offsite mode is read before the suggestions are filled, since it decides whether folders
        // come from the local or the offsite DMS.
        GetOffSiteMode();
        PopulateFilingSuggestions2();

        #endregion

        #region Recent

        // The Recent group is added after Suggested, so it shows below it in the tree.
        recentLocationsNode = new Node();
        recentLocationsNode.Text = Properties.Resources.Recent;
        recentLocationsNode.Tag = null;
        recentLocationsNode.Name = Properties.Resources.Recent;
        recentLocationsNode.Style = new DevComponents.DotNetBar.ElementStyle();
        recentLocationsNode.Style.Font = new System.Drawing.Font(advTreeWorkSpaceLocations.Font.FontFamily, sizeOfFont, FontStyle.Bold | FontStyle.Underline);
        recentLocationsNode.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        recentLocationsNode.ExpandVisibility = eNodeExpandVisibility.Visible;
        recentLocationsNode.Selectable= false;
        advTreeWorkSpaceLocations.Nodes.Add(recentLocationsNode);
        PopulateRecentLocations2();
        #endregion
    }
    catch (Exception ex)
    {
      // A failure is only logged; the tree can be left with just the nodes added before the error.
      Log.Add(0, "ERROR: FileEmail.FileEmail -" + ex.Message + "-" + ex.StackTrace, "InitializeAdvTreeWorkspaceLocations");
    }
  }

  /// <summary>
  /// Chooses an image list index by object type, testing deleted workspace, workspace, folder and
  /// filter in that order so the first match wins. Workspaces, folders and other objects get a
  /// second icon when their security is set and not inherited; for example, a folder with its own
  /// security gets 29 instead of 10. A null folder or null type gives 0.
  /// </summary>
  private int GetImageIndexFromFolder(ref Com.Jaldenex.WorkSite.weldaVo.IManFolder oFolder)
  {
    int imageIndex = 0;
    if (oFolder == null)
      return 0;

    IManObjectType type = oFolder.ObjectType;
    if (type == null)
      return 0;

    if (type.SupportsType(imObjectType.imTypeDeletedWorkspace))
    {
      imageIndex = 3;
    }
    else if (type.SupportsType(imObjectType.imTypeWorkspace))
    {
      if (oFolder.Security == null ||
        oFolder.Security.Inherited)
        imageIndex = 20;
      else
        imageIndex = 30;
    }
    else if (type.SupportsType(imObjectType.imTypeFolder))
    {
      if (oFolder.Security == null ||
        oFolder.Security.Inherited)
        imageIndex = 10;
      else
        imageIndex = 29;
    }
    else if (type.SupportsType(imObjectType.imTypeFilter))
    {
      imageIndex = 19;
    }
    else
    {
      if (oFolder.Security == null ||
          oFolder.Security.Inherited)
        imageIndex = 5;
      else
        imageIndex = 27;
    }

    return imageIndex;
  
  }
  /// <summary>
  /// Builds delimitString, the dot-joined key for the folder at saveFolder in the selected
  /// database. With a config key format in the registry, it joins the folder's custom attributes
  /// named by that format. Without one, it joins custom1 and custom2 and also stores them as
  /// _client and _matter. On any error the string is reset to empty.
  /// </summary>
  public void SetDelimitedValues()
  {
    try
    {
     try
      {
      if (m_selectedDatabase != null && saveFolder > 0)
      {
        Com.Jaldenex.WorkSite.weldaVo.IManFolder oFol = m_selectedDatabase.GetFolder(saveFolder);
        if (oFol != null)
        { 
          string cffStr = RegistryHandler.getConfigKeyFormat();
          
          if (!string.IsNullOrEmpty(cffStr))
          {
            string[] strTokens = cffStr.Split('.');  
            if(strTokens != null)  
            {
              // The array is sized by the number of dot-separated tokens in the format, and
              // RegistryHandler fills in the attribute id for each position.
              imProfileAttributeID[] attrIDs = new imProfileAttributeID[strTokens.Length];
              RegistryHandler.getAttributeIDForConfigKeyFormat(ref attrIDs);
              
              string[] attrValues = new string[attrIDs.Length];
              getConfigKeyFormatAttributes(attrIDs, ref oFol, ref attrValues);

              // Empty values are skipped and a dot follows every value except the last slot.
              // Values "A", "", "C" give "A.C".
              for(int iCount = 0; iCount < attrValues.Length; iCount ++)
              {
                if(!string.IsNullOrEmpty(attrValues[iCount]))
                {
                  if(iCount == (attrValues.Length - 1))
                  {
                      delimitString += string.Format("{0}", attrValues[iCount]);
                  }
                  else
                  {
                      delimitString += string.Format("{0}.", attrValues[iCount]);
                  }
                }
              }

              if(!string.IsNullOrEmpty(delimitString))
              {
                // When the last slot is empty the string ends in a dot; "A", "B", "" first builds
                // "A.B." and the trim leaves "A.B".
                delimitString = delimitString.TrimEnd('.');
              }
            }
          }
          else
          {
             // Do the regular flow
             string attrOne = "";
             string attrTwo = "";
             getCustom1Custom2Attributes(ref oFol, ref attrOne, ref attrTwo);
             // This always holds exactly one dot, even when an attribute is empty: only a client
             // "A" gives "A.".
             delimitString = string.Format("{0}.{1}", attrOne, attrTwo);
             
             _client = attrOne;
             _matter = attrTwo;
          }
        }
      }
     }
    catch (Exception ex)
    {
      Log.Add(0, "ERROR: FileEmail.MakeDelimitedArrayFromBrowse -" + ex.Message + "-" + ex.StackTrace, "FileEmail");
      delimitString = "";
      return;
    }
    }
    catch(Exception e)
    {
      Log.Add(0, "ERROR: FileEmail.MakeDelimitedArrayFromBrowse -" + e.Message + "-" + e.StackTrace, "FileEmail");
      delimitString = "";
    }
  }

  /// <summary>
  /// Fills attrValues at the same index as each id in attrIDs. Only custom fields 1 to 12 and 29 to
  /// 30 are read, from the folder's additional properties, named IMAN_NAMESPACE followed by the
  /// attribute's numeric value. Other ids and properties that are not found leave the slot null,
  /// which SetDelimitedValues then skips. Nothing is filled when the folder has no additional
  /// properties.
  /// </summary>
  private void getConfigKeyFormatAttributes(imProfileAttributeID[] attrIDs, ref IManFolder folder, ref string[] attrValues)
  {
     IManAdditionalProperties addnlProps = folder.AdditionalProperties;

      if (addnlProps != null)
      {
          // Do the getting of attribs here
          for (int i = 0; i < attrIDs.Length; i++)
          {
              imProfileAttributeID attrID = attrIDs[i];

              // Custom fields only
              if ((attrID >= imProfileAttributeID.imPRO_CUSTOM1 && attrID <= imProfileAttributeID.imPRO_CUSTOM12) ||
                  (attrID >= imProfileAttributeID.imPRO_CUSTOM29 && attrID <= imProfileAttributeID.imPRO_CUSTOM30))
              {
                  {
                      // Make the additional property name
                      string propName = string.Format("{0}{1}", IMAN_NAMESPACE, (int)attrID);

                      // Get the additional property
                      IManAdditionalProperty addnlProp = addnlProps.ItemByName(propName);
                      if (addnlProp != null)
                      {
                          attrValues[i] = addnlProp.Value;
                      }
                  }
              }
          }
      }
  }

  private void advTreeWorkSpaceLocations_SelectionChanged(object sender, System.EventArgs e)
  {
    // Each change of selected location updates which filing options are available.
    EnableFilingOptions();
  }

  /// <summary>
  /// Remembers the selected node and the option button states, then clears the selection unless
  /// focus or the mouse moved to the send-and-file button, an option button or the recent-searches
  /// list. Focus on the search box always clears it. buttonNewSendAndFile_Enter uses the remembered
  /// node to restore the selection.
  /// </summary>
  private void advTreeWorkSpaceLocations_Leave(object sender, System.EventArgs e)
  {
    bool btDeleteAfterSendingFocused = false;
    bool btFileAsPrivateFocused      = false;
    bool btPrintFocused              = false;
    bool btCustomFocused             = false;
    
    bool btDeleteAfterSendingHovering = false;
    bool btFileAsPrivateHovering      = false;
    bool btPrintHovering              = false;
    bool btCustomHovering             = false;
    
    try
    {    

      #region specify focused 

      if (advTreeWorkSpaceLocations != null)
      {
        // Saved before anything clears the selection, so the last real choice is kept.
        m_oPrevNode = advTreeWorkSpaceLocations.SelectedNode; 
     
        if(btDeleteAfterSending != null)
        { 
         btDeleteAfterSendingFocused = btDeleteAfterSending.Focused; 
         // Hover is tested as well as focus because clicking a DotNetBar button item may not move
         // keyboard focus before Leave fires.
         btDeleteAfterSendingHovering = btDeleteAfterSending.IsMouseOver;
         m_bPrevDeleteAfterSending   = btDeleteAfterSending.Checked;
        }
        if(btFileAsPrivate != null)
        { 
          btFileAsPrivateFocused = btFileAsPrivate.Focused;
          btFileAsPrivateHovering = btFileAsPrivate.IsMouseOver;
          m_bPrevFileAsPrivate  = btFileAsPrivate.Checked;
        }
        if(btPrint != null)
        {  
          btPrintFocused         = btPrint.Focused;
          btPrintHovering = btPrint.IsMouseOver;
          m_bPrevPrint           = btPrint.Checked;
        }
        if(btCustom != null)
        {  
          btCustomFocused        = btCustom.Focused;
          btCustomHovering = btCustom.IsMouseOver;
          m_bPrevCustom = btCustom.Checked;
        }
       
        #endregion

        if(null == sendAndFileSearchBoxControl1)
            Log.Add(4, "**advTreeWorkSpaceLocations_Leave sendAndFileSearchBoxControl1 is null", "FileEmail");

       if (    !buttonNewSendAndFile.Focused &&
               !btDeleteAfterSendingFocused &&       
               !btFileAsPrivateFocused && 
               !btPrintFocused &&
               !btCustomFocused &&
               null != sendAndFileSearchBoxControl1 &&
               !sendAndFileSearchBoxControl1.IsRecentSearchesFocused() &&
               !btDeleteAfterSendingHovering &&       
               !btFileAsPrivateHovering && 
               !btPrintHovering &&
               !btCustomHovering
               )
            advTreeWorkSpaceLocations.SelectedNode = null;

        // when searchBoxControl gets focused
        if(null != sendAndFileSearchBoxControl1 && sendAndFileSearchBoxControl1.IsFocused())
                advTreeWorkSpaceLocations.SelectedNode = null;
 
        // If the selection survived, focus goes back to the tree so the node stays highlighted.
        if( null != advTreeWorkSpaceLocations.SelectedNode)
        {
          advTreeWorkSpaceLocations.Focus();
          
        }
      }
    }
    catch(Exception ex)
    {
      Log.Add(0, "**advTreeWorkSpaceLocations_Leave Exception: " + ex.Message , "FileEmail");
    }
  }

  /// <summary>
  /// Restores the location and option states saved by the tree's Leave handler, so moving to the
  /// send button does not lose the user's choice. The node is put back only when nothing is
  /// selected.
  /// </summary>
  private void buttonNewSendAndFile_Enter(object sender, System.EventArgs e)
  {
    #region specify focused 
    if (m_oPrevNode != null)
    {    
      if (advTreeWorkSpaceLocations.SelectedNode == null)
      {
        advTreeWorkSpaceLocations.SelectedNode = m_oPrevNode;   
      }
       
      if(null != btDeleteAfterSending)
        btDeleteAfterSending.Checked = m_bPrevDeleteAfterSending;
      if(null != btFileAsPrivate)
        btFileAsPrivate.Checked = m_bPrevFileAsPrivate;  
      if(null != btPrint)
        btPrint.Checked = m_bPrevPrint;
      if(null != btCustom)
        btCustom.Checked = m_bPrevCustom;
       
    }
   #endregion
    
  }

  /// <summary>
  /// The window is closed first, then the Cancel action goes to the OK command with a Cancel
  /// context item. OptionMode 4 is the same value Fire_OnSend sets when a command cancels.
  /// </summary>
  private void buttonCancel_Click(object sender, System.EventArgs ex)
  {   
    try
    {
      cancelButtonClicked = false;
      optionMode = 4;
      Close();

      // Fire OnOkProgId
      currentFilingAction = enumFilingOptions.Cancel;
      Fire_OnSend(true);
    }
      catch(Exception e)
    {
      Log.Add(0, "ERROR: FileEmail.buttonCancel_Click -" + e.Message + "-" + e.StackTrace, "FileEmail");
    }
  }

  /// <summary>
  /// Order matters: the tree is built before locations and settings are loaded, and
  /// RestorePreviousSettings comes after LoadSendFileCustomActions so the option buttons it checks
  /// already exist. An exception shows a message box and closes the form.
  /// </summary>
  private void FileEmail_Load(System.Object sender, System.EventArgs e)
  {
    int linenr = 1;
    try
    {
      if (SelectedWorkspace != null)
      {
        HighlightWorkspace();
      }

      InitializeAdvTreeWorkspaceLocations();
      this.Text = Properties.Resources.titleFileEmail;
      this.buttonCancel.Text = Properties.Resources.buttonCancel;     
      this.buttonNewSendAndFile.Text = Properties.Resources.radioButtonSendAndFile;      

      PopulateLocations();
      InitializeRoleValues();
      PopulateRecentSearches();
      AddVisualStyle();

      LoadSendFileCustomActions();
      RestorePreviousSettings();

      // The client and matter buttons are enabled only when the configured attribute is a custom
      // field in the supported ranges.
      if ((custom1 >= imProfileAttributeID.imPRO_CUSTOM1 && custom1 <= imProfileAttributeID.imPRO_CUSTOM12) ||
          (custom1 >= imProfileAttributeID.imPRO_CUSTOM29 && custom1 <= imProfileAttributeID.imPRO_CUSTOM30))
      {
        buttonClient.Enabled = true;
      }
      if ((custom2 >= imProfileAttributeID.imPRO_CUSTOM1 && custom2 <= imProfileAttributeID.imPRO_CUSTOM12) ||
          (custom2 >= imProfileAttributeID.imPRO_CUSTOM29 && custom2 <= imProfileAttributeID.imPRO_CUSTOM30))
      {
        buttonMatter.Enabled = true;
      }

      // This later offsite check sets the same buttons again, so the final Enabled state of the
      // client and matter buttons follows offsite mode.
      GetOffSiteMode();
      if (m_bOffsite)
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

        Bitmap imageLookUpWindow = new Icon(Properties.Resources.expandqb, SystemInformation.SmallIconSize).ToBitmap();
        buttonLookUp.Image = imageLookUpWindow;

      // Tooltips join a resource prefix with the captions from ReadCustomCaptionsFromDatabase.
      string custom1Tooltip = string.Format("{0} {1}", Properties.Resources.toolTipCustom1Custom2, custom1Caption);
      string custom2Tooltip = string.Format("{0} {1}", Properties.Resources.toolTipCustom1Custom2, custom2Caption);

      this.toolTip1.SetToolTip(this.buttonClient, custom1Tooltip);
      this.toolTip1.SetToolTip(this.buttonMatter, custom2Tooltip);
      this.toolTip1.SetToolTip(this.buttonSendOnly, Properties.Resources.tooltipSendOnly);
      this.toolTip1.SetToolTip(this.buttonNewSendAndFile, Properties.Resources.tooltipSendfile);
      this.toolTip1.SetToolTip(this.buttonFind, string.Format(Properties.Resources.tooltipFind, custom1Caption, custom2Caption));
      this.toolTip1.SetToolTip(this.buttonBrowse, Properties.Resources.tooltipBrowse);
      this.toolTip1.SetToolTip(this.buttonCancel, Properties.Resources.tooltipCancelSendFile);
      this.toolTip1.SetToolTip(this.buttonLookUp, Properties.Resources.toolTipShowFilingOptions);

      string dcTitle = registry.CustomizationText;
      int length = registry.CustomizationText.Length;
      // Registry text longer than 20 characters is cut to its first 20.
      if (length > 20)
          dcTitle = registry.CustomizationText.Substring(0, 20);

      // A positive EMailPrivate setting checks file as private on top of the registry defaults,
      // when the button is present and enabled.
      if (RegistryHandler.EMailPrivate > 0 && btFileAsPrivate != null && btFileAsPrivate.Enabled)
      {
        btFileAsPrivate.Checked = true;
      }
      if(RegistryHandler.EMailPrivate > 0 && btFileAsPrivate != null && btFileAsPrivate.Enabled)
      {
        btFileAsPrivate.Checked = true;
      }
     
      InitializeAutoComplete();
      InitializeClientMatter();
      InitializeSearchLanguages();
      advTreeWorkSpaceLocations.NodeMouseLeave += new TreeNodeMouseEventHandler(advTreeWorkSpaceLocations_NodeMouseLeave);

      // When the send-and-file button is hidden, send-only takes its place so no gap is left.
      if (buttonNewSendAndFile != null && (!buttonNewSendAndFile.Visible))
          buttonSendOnly.Location = buttonNewSendAndFile.Location;
      // The drop-down is opened once everything else is set up.
      ShowDropDown(true);
    }
    catch(Exception ex)
    {
      System.Windows.Forms.MessageBox.Show(ex.Message +  " " + Properties.Resources.msgSysAdmin, Properties.Resources.msgFilingEmails, MessageBoxButtons.OK, MessageBoxIcon.Error);
      Close();
      Log.Add(0, "ERROR: FileEmail.FileEmail_Load -" + ex.Message + "-" + ex.StackTrace + " at line: " + linenr.ToString(), "FileEmail");
    }
  }

  /// <summary>
  /// Function which fires the configured filing options command
  /// </summary>
  private bool Fire_OnFilingOptionsProgId(ref bool delete, ref bool print, ref bool fileasPrivate, ref bool bApprove, ref FileEmail.enumFilingOptions filingAction, ref bool cancel, ref bool cancelContextItemExists)
  {
    // success is never set to false, so callers always get true; errors show only in the log and
    // in the ref flags.
    bool success = true;
    try
    {
        Log.Add(4, "**Enter Fire_OnFilingOptionsProgId", "FileEmail");
      Com.Jaldenex.Worksite.iManExt.ICommand cmd = null;

      string ProgId = registry.FireOnFilingOptionsProgId;

      // An empty ProgId means no command is configured, which is reported as no Cancel item.
      if (ProgId == "")
      {
        cancelContextItemExists = false;
        return success;
      }

      // Passing true makes a missing ProgId throw; the outer catch logs it and the method still
      // returns true.
      Type t = Type.GetTypeFromProgID(ProgId, true);
      if (t != null)
      {
        object obj = Activator.CreateInstance(t);
        cmd = obj as Com.Jaldenex.Worksite.iManExt.ICommand;
      }

      if (cmd != null)
      {
        Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder = null;
        if (m_selectedDatabase != null)
        {
          Folder = m_selectedDatabase.GetFolder(saveFolder);
        }
        // With no folder from the selected database, the folder of the selected tree node is used.
        if (Folder == null)
        {
          Folder = getSelectedIManFolder(advTreeWorkSpaceLocations.SelectedNode);
        }

        Com.Jaldenex.Worksite.iManExt.ContextItems ctxItems = new Com.Jaldenex.Worksite.iManExt.ContextItems();
        {
          ctxItems.Add("FileMove", delete);
          ctxItems.Add("Print", print);
          ctxItems.Add("FileAsPrivate", fileasPrivate);
          ctxItems.Add("Approve", bApprove);
          ctxItems.Add("FilingAction", filingAction);
          ctxItems.Add("SendAndFileDialogDisplayed", m_bUIDisplayed);
          ctxItems.Add("Destination", Folder);
          ctxItems.Add("MailItem", mail.MailItem);
          ctxItems.Add("DMS", dms.GetDMS);
          ctxItems.Add("ParentWnd", Handle);
        }
        cmd.Initialize(ctxItems);
        cmd.Execute();
        try
        {
           string bCancel = "";
           // Commands signal cancel by setting the "Cancel" item. Whenever it can be read, approve
           // is reset to false, and cancel becomes true only for a value whose text is "true" in
           // any case.
           bCancel = ctxItems.Item("Cancel").ToString().ToLower();
           Log.Add(4, "Cancel - " + bCancel, "FileEmail::Fire_OnFilingOptionsProgId");
           bApprove = false;
           if ("true" == bCancel)
           {
              cancel = true;
           }
        }
        catch (Exception e)
        {
          // Reading a Cancel item that is not there throws, and that is how its absence is
          // reported to the caller.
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
    return success;
  }

  /// <summary>
  /// Runs the command named by FireOnOkProgId with the form's current flags, action, destination,
  /// mail item, DMS and window handle. A Cancel item is added only when cancel is true. If the
  /// command leaves Cancel set to "true", OptionMode becomes 4. Returns true in every case; errors
  /// are only logged.
  /// </summary>
  private bool Fire_OnSend(bool cancel)
  {
    bool success = true;
    try
    {
      Com.Jaldenex.Worksite.iManExt.ICommand cmd = null;
      string ProgId = registry.FireOnOkProgId;
      if (ProgId == "")
      {
        return success;      
      }
      Type t = Type.GetTypeFromProgID(ProgId, true);
      if (t != null)
      {
        object obj = Activator.CreateInstance(t);
        cmd = obj as Com.Jaldenex.Worksite.iManExt.ICommand;
      }
      if (cmd != null)
      {
        Com.Jaldenex.WorkSite.weldaVo.IManFolder Folder = null;
        if (m_selectedDatabase != null)
        {
          // The destination comes only from the selected database and saveFolder, so it can be
          // null here.
          Folder = m_selectedDatabase.GetFolder(saveFolder);
        }

        Com.Jaldenex.Worksite.iManExt.ContextItems ctxItems = new Com.Jaldenex.Worksite.iManExt.ContextItems();
        {
          ctxItems.Add("FileMove", move);
          ctxItems.Add("Print", print);
          ctxItems.Add("FileAsPrivate", fileAsPrivate);
          ctxItems.Add("Approve", approve);
          ctxItems.Add("SendAndFileDialogDisplayed", m_bUIDisplayed);
          ctxItems.Add("FilingAction", currentFilingAction);
          ctxItems.Add("Destination", Folder);
          ctxItems.Add("MailItem", mail.MailItem);
          ctxItems.Add("DMS", dms.GetDMS);
          ctxItems.Add("ParentWnd", Handle);
          if (cancel)
              ctxItems.Add("Cancel", cancel);
        }
        cmd.Initialize(ctxItems);
        cmd.Execute();
        try
        {
           string bCancel = "";
            // The Cancel item exists only if the caller or the command added it; when it does not,
            // the read throws and only a log entry results.
            bCancel = ctxItems.Item("Cancel").ToString().ToLower();
           Log.Add(4, "Cancel - " + bCancel, "FileEmail::Fire_OnSend");
           if ("true" == bCancel)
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
    return success;
  }
}
}
