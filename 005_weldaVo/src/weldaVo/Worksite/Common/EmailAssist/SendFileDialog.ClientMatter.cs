/*
 * Runs the client/matter and search-language parts of the send-and-file dialog: a client lookup
 * dialog, client and matter autocomplete boxes, first selection of a location when the form is
 * shown or activated, the search-language menu, and the database menu. Typed client or matter text
 * is reduced to the part before " <", then searched in the first entry of databasesList. The
 * results are written as "Name <Description>" into the candidate lists the autocomplete objects
 * enumerate. The client text box's Tag holds the chosen client object, and the matter search reads
 * it to limit matters to that client. databasesList is shared by the lookups and is rebuilt by the
 * database menu handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using Jaldenex.WorkSite.EMOutlook;
using Jaldenex.WorkSite.Survey;
using Microsoft.Win32;
using WorkSiteEmailManagement.EMOutlook.Properties;
using WorkSiteEmailManagement.Properties;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.iManWrapper;


namespace weldaVo.Worksite.Common.EmailAssist
{
	/// <summary>
	/// This class displays the File Email dialog. This is the
	/// "user interface layer" of FileEmail.
	/// </summary>
	/// 
	public partial class SendFileDialog : LocalizableSendFileDialog  
	{
        #region Client/Matter Support
        /// <summary>
        /// Opens the client selection dialog given by the ProgID for custom1 and writes the chosen
        /// client into textBoxClient, keeping the chosen object in its Tag for the later matter
        /// search.
        /// </summary>
        private void ShowClientLookup()
        {
            string progid = getClientMatterProgID(custom1);

            // CoCreateInstance returns null when the ProgID cannot be created, and in that case
            // the method does nothing.
            ICommand iSelect = (ICommand)CoCreateInstance(progid);
            if (iSelect != null)
            {
                string lookup = textBoxClient.Text;

                // Text already filled from a result looks like "Name <Description>"; only the name
                // is searched. For "ABC <Client ABC>", index is 3 and lookupString becomes "ABC".
                // Text with no " <" or no '>' is searched as typed after trimming.
                lookup = lookup.Trim();
                string lookupString = lookup;
                int index = lookup.IndexOf(" <");
                int ID = lookup.IndexOf('>');

                if ((index >= 0) && (ID >= 0))
                {
                    lookupString = lookup.Substring(0, index);
                    lookupString = lookupString.Trim();
                }

                // The context keys below set the dialog's behaviour: single selection, show
                // enabled items only, and start from lookupString.
                ContextItems context = new ContextItemsClass();
                // Pass the Worksite session to the client applications
                context.Add("IManExt.CallingObject", this);

                // Set to single client/matter selection
                context.Add("IManExt.SelectionDlg.MultipleSelection", false);

                // would like to set this so it dont show up entire list at the first time.i.e. ignores search string
                context.Add("IManExt.SelectionDlg.SearchCriteria", true);

                // set the dialog to show enabled only when state is active
                context.Add("IManExt.SelectionDlg.ShowEnabledOnly", true);

                // Append what user has typed so far to match
                context.Add("IManExt.SelectionDlg.LookupString", lookupString);

                // Null entries of databasesList are skipped. exposedDBs is only allocated when at
                // least one database is left, so a null array means there is no database.
                List<DispatchWrapper> list = new List<DispatchWrapper>();
                DispatchWrapper[] exposedDBs = null;
                IManDatabase database = null;
                for (int i = 0; i < databasesList.Count; i++)
                {
                    database = (IManDatabase)databasesList[i];
                    if (database != null)
                    {
                        list.Add(new DispatchWrapper((object)database));
                    }
                }

                if (list.Count > 0)
                {
                    exposedDBs = new DispatchWrapper[list.Count];
                    list.CopyTo(exposedDBs);
                }


                // The lookup dialog is given only the first database, even when several are
                // selected. If no database is selected, exposedDBs stays null and no object is
                // passed.
                if (exposedDBs != null)
                {
                    context.Add("IManExt.SelectionDlg.Object", (object)exposedDBs[0]);
                }
                // If dictRoles has an entry for custom1 and its rwFlag is set, the dialog is
                // limited to that entry's values. Any failure here, such as a failed cast, is only
                // logged, and the dialog then opens without the limit.
                CRoleField crole;
                try
                {
                    crole = (CRoleField)dictRoles[custom1];
                    if (crole != null && crole.rwFlag)
                    {
                        string[] roles = new string[crole.values.Count];
                        for (int i = 0; i < crole.values.Count; i++)
                        {
                            roles[i] = (string)crole.values[i];
                        }
                        context.Add("IManExt.SelectionDlg.RestrictToItems", roles);
                    }
                }
                catch
                {
                    Log.Add(0, "Exception while setting roles...", "button_MatterCLick()");
                }

                // Initialize has to get the filled context before Update, and Execute runs only
                // when Update reports an OK status.
                iSelect.Initialize(context);
                iSelect.Update();
                if (iSelect.Status == (int)imUpdateStatus.imUpdateStatusOK)
                {
                    iSelect.Execute();

                    // The dialog reports through the same context; when "IManExt.Refresh" is false
                    // nothing was chosen and the text box is left as it is.
                    bool mustRefresh = (bool) context.Item("IManExt.Refresh");

                    if (mustRefresh)
                    {
                        object[] objList = (object[])context.Item("IManExt.SelectionDlg.SelectedObjects");

                        // Each non-null selected object overwrites the text and Tag, so with
                        // several objects the last non-null one is kept.
                        for (int i = 0; i < objList.GetLength(0); i++)
                        {
                            IManObject imObj = (IManObject)objList[i];
                            if (imObj != null)
                            {
                                textBoxClient.Text = GetObjectNameDescription(imObj);
                                textBoxClient.Tag = imObj;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a COM object from a ProgID. It returns null if no type is registered for the
        /// ProgID or if creation throws; the throw is logged with the ProgID.
        /// </summary>
        private Object CoCreateInstance(string sProgID)
        {
            try
            {
                System.Type t = System.Type.GetTypeFromProgID(sProgID);
                if (t != null)
                {
                    return System.Activator.CreateInstance(t);
                }
            }
            catch
            {
                Log.Add(0, "CoCreateInstance " + sProgID, "FileEmail::CoCreateInstance()");
            }
            return null;
        }

        /// <summary>
        /// Handler for a recent-search menu item: it puts the item's text into the search box and
        /// sets recentSearchItem.
        /// </summary>
        private void item_Click(object sender, System.EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem clickedItem = (DevComponents.DotNetBar.ButtonItem)sender;
            if (clickedItem != null)
            {
                sendAndFileSearchBoxControl1.SetRecentSearch(clickedItem.Text, false);
                this.recentSearchItem = true;
            }
        }

        /// <summary>
        /// On showing the dialog sets the current selection of the AdvTree to the first available tree node
        /// </summary>
        private void SendFileDialog_Shown(object sender, EventArgs e)
        {
            // A positive registry value turns default suggestions off, and the method then returns
            // before EnableFilingOptions is called.
            int disableShowingDefaultSuggestions = RegistryHandler.DisableDefaultSuggestion();
            // Enable this checkbox to disable display of Default Suggestions.
            if (disableShowingDefaultSuggestions > 0)
            {
                return;
            }

            // When the action is to send only and skip filing, no location is selected and only
            // the filing options are refreshed.
            if (currentFilingAction != enumFilingOptions.SendOnlyAndSkipFiling)
            {
                // Order of choice: the first top-level node when it is selectable and is not the
                // suggested-locations node, then the first suggestion, then the first recent
                // location. A selection that already exists is kept, and the tree still gets
                // focus.
                if ((advTreeWorkSpaceLocations.Nodes != null) && (advTreeWorkSpaceLocations.Nodes.Count > 0)
                    && (advTreeWorkSpaceLocations.Nodes[0].Name != suggestedLocationsNode.Name)
                    && (advTreeWorkSpaceLocations.Nodes[0].Selectable))
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                    }
                    advTreeWorkSpaceLocations.Select();
                }

                else if ((suggestedLocationsNode != null) && (suggestedLocationsNode.Nodes != null) && (suggestedLocationsNode.Nodes.Count > 0))
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = suggestedLocationsNode.Nodes[0];
                    }
                    advTreeWorkSpaceLocations.Select();
                }

                else if ((recentLocationsNode != null) && (recentLocationsNode.Nodes != null) && (recentLocationsNode.Nodes.Count > 0))
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = recentLocationsNode.Nodes[0];
                    }
                    advTreeWorkSpaceLocations.Select();
                }
                // When no branch gave a selection, for example because the tree and both groups
                // are empty, focus goes to the search box so the user can type at once.
                if (advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    this.sendAndFileSearchBoxControl1.FocusSearchTextBox();
                }
            }

            // Reached whenever default suggestions are enabled, including the send-only case.
            this.EnableFilingOptions();
        }

        private void SendFileDialog_Activated(object sender, EventArgs e)
        {
            try
            {
                // The open event goes to the automation object once per dialog instance. The flag
                // is set before the call, so a call that throws is not tried again, and any
                // exception is swallowed.
                if (fireEMMAutomationOpenEvent == false)
                {
                    fireEMMAutomationOpenEvent = true;
                    WorkSiteEmailManagement.EMMAutomation emmAutomation = Connect.InstanceOfEmailFiling.EMToolbarAutomation() as WorkSiteEmailManagement.EMMAutomation;

                    if (emmAutomation != null)
                    {
                        emmAutomation.FireOpenSelectFilingLocation(emmAutomation);
                    }
                }
            }
            catch 
            { 
            }
            // Activated can fire many times, such as each time the form regains focus. Each time
            // it repeats the selection order used when the form is shown, with extra null checks.
            // The SelectedNode == null guards keep whatever the user has already picked.
            int disableShowingDefaultSuggestions = RegistryHandler.DisableDefaultSuggestion();
            // Enable this checkbox to disable display of Default Suggestions.
            if (disableShowingDefaultSuggestions > 0)
            {
                return;
            }
            if (currentFilingAction != enumFilingOptions.SendOnlyAndSkipFiling)
            {
                if (advTreeWorkSpaceLocations != null)
                {
                    // suggestedLocationsNode is checked for null here before its Name is compared.
                    // When it is null this branch is skipped and the later branches are tried.
                    if ((advTreeWorkSpaceLocations != null) && (suggestedLocationsNode != null) && (advTreeWorkSpaceLocations.Nodes != null) && 
                        (advTreeWorkSpaceLocations.Nodes.Count > 0) && (advTreeWorkSpaceLocations.Nodes[0].Name != suggestedLocationsNode.Name)
                        && advTreeWorkSpaceLocations.Nodes[0].Selectable)
                    {                            
                        if (advTreeWorkSpaceLocations.SelectedNode == null)
                        {
                            advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                        }
                        advTreeWorkSpaceLocations.Select();

                    }

                    else if ((suggestedLocationsNode != null) && (suggestedLocationsNode.Nodes != null) && 
                        (suggestedLocationsNode.Nodes.Count > 0))
                    {
                        if (advTreeWorkSpaceLocations != null)
                        {
                            if (advTreeWorkSpaceLocations.SelectedNode == null)
                            {
                                advTreeWorkSpaceLocations.SelectedNode = suggestedLocationsNode.Nodes[0];
                            }
                            advTreeWorkSpaceLocations.Select();
                        }
                    }

                    else if ((recentLocationsNode != null) && (recentLocationsNode.Nodes != null) && 
                        (recentLocationsNode.Nodes.Count > 0) && (advTreeWorkSpaceLocations != null))
                    {
                        if (advTreeWorkSpaceLocations.SelectedNode == null)
                        {
                            advTreeWorkSpaceLocations.SelectedNode = recentLocationsNode.Nodes[0];
                        }
                        advTreeWorkSpaceLocations.Select();
                    }

                    if (advTreeWorkSpaceLocations != null)
                    {
                        if ((advTreeWorkSpaceLocations.SelectedNode == null) && (this.sendAndFileSearchBoxControl1 != null))
                        {
                            this.sendAndFileSearchBoxControl1.FocusSearchTextBox();
                        }
                    }

                }
            }
            // As when the form is shown, this runs unless the registry setting caused an early
            // return.
            this.EnableFilingOptions();
        }

        /// <summary>
        /// Initiates a workspace search.
        /// </summary>
        private void buttonFind_Click(object sender, System.EventArgs e)
        {
            // Any exception from the search is logged with its message and stack trace and is not
            // passed on.
            try
            {
                DoWorkSpaceSearch();
            }
            catch (System.Exception ex)
            {
                this.Log.Add(0, "Error : " + ex.Message + ex.StackTrace, "buttonFind_click()");
            }
        }


        /// <summary>
        /// Fills data with up to the registry limit of matter entries, each "Name
        /// &lt;Description&gt;", that match typedChar. When textBoxClient.Tag holds a client
        /// attribute, only that client's children are searched. Otherwise custom2 is searched
        /// across the first database. data is left unchanged when the trimmed text is empty, when
        /// no database is listed, or when there are no matches.
        /// </summary>
        void GetCustom2Attributes(ref string[] data, string typedChar)
        {
            try
            {
                StringBuilder sbMvalue = new StringBuilder();

                string chars = typedChar;

                chars = chars.Trim();
                if (chars.Length > 0)
                {
                    string lookupString = chars;
                    // Same name extraction as in the client lookup: "X1 <Desc>" becomes "X1". The
                    // stripped text is also kept in MATTER_ALIAS.
                    int index = chars.IndexOf(" <");
                    int ID = chars.IndexOf('>');

                    if ((index >= 0) && (ID >= 0))
                    {
                        lookupString = chars.Substring(0, index);
                        lookupString = lookupString.Trim();
                        chars = lookupString;
                    }
                    MATTER_ALIAS = chars;

                    // When registry is null the limit stays 0. data then becomes an empty array
                    // and no entry is filled, and the callers skip arrays of length 0.
                    int limit = 0;
                    if (registry != null)
                    {
                        limit = registry.getLimitClientMatter();
                    }

                    if (databasesList.Count > 0)
                    {
                        IManDatabase imDatabase = (IManDatabase)databasesList[0];
                        if (imDatabase != null)
                        {
                            // A Tag that is set but is not an IManCustomAttribute leaves attrs
                            // null. Nothing is returned in that case, and the database-wide search
                            // in the else branch is not used.
                            object ct = textBoxClient.Tag;
                            if (ct != null)
                            {
                                // client has been selected...get matters only associated with the specified client.
                                IManCustomAttributes attrs = null;
                                IManCustomAttribute imCustomAttrib = ct as IManCustomAttribute;
                                if (imCustomAttrib != null)
                                {
                                    attrs = imCustomAttrib.GetChildList(chars, 
                                                                        imSearchAttributeType.imSearchBoth,
                                                                        imSearchEnabledDisabled.imSearchEnabledOrDisabled, 
                                                                        true);
                                }

                                if (attrs != null && attrs.Count > 0)
                                {
                                    // The array holds the smaller of limit and the result count.
                                    // With limit 5 and 8 results it has length 5; with limit 10
                                    // and 3 results it has length 3.
                                    if (limit < attrs.Count)
                                    {
                                        data = new string[limit];
                                    }
                                    else
                                    {
                                        data = new string[attrs.Count];
                                    }

                                    // The attribute collection is indexed from 1 and the array
                                    // from 0, so item idx goes to data[idx - 1]. Items past limit
                                    // are skipped, and a null item leaves a null slot.
                                    for (int idx = 1; idx <= attrs.Count; idx++)
                                    {
                                        if (idx <= limit)
                                        {
                                            IManCustomAttribute attrib = attrs.ItemByIndex(idx);

                                            if (attrib != null)
                                            {
                                                // Results use the "Name <Description>" form, which
                                                // is the form the " <" and '>' check above turns
                                                // back into the plain name when such an entry is
                                                // typed again.
                                                string val = string.Format("{0} <{1}>", attrib.Name, attrib.Description);
                                                data[idx - 1] = val;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With no client chosen, matters are searched by custom2 across
                                // the whole first database, without any client filter.
                                IManCustomAttributes attrs = imDatabase.SearchCustomAttributes(chars, 
                                                                                                custom2, 
                                                                                                imSearchAttributeType.imSearchBoth, 
                                                                                                imSearchEnabledDisabled.imSearchEnabledOrDisabled,
                                                                                                true);

                                if (attrs != null && attrs.Count > 0)
                                {
                                    if (limit < attrs.Count)
                                    {
                                        data = new string[limit];
                                    }
                                    else
                                    {
                                        data = new string[attrs.Count];
                                    }

                                    for (int idx = 1; idx <= attrs.Count; idx++)
                                    {
                                        if (idx <= limit)
                                        {
                                            IManCustomAttribute attrib = attrs.ItemByIndex(idx);

                                            if (attrib != null)
                                            {
                                                string val = string.Format("{0} <{1}>", attrib.Name, attrib.Description);
                                                data[idx - 1] = val;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // When an exception is logged here, data may already hold a partly filled array,
                // since it is allocated before the loop.
                this.Log.Add(0, "Error: " + ex.Message + ex.StackTrace, "SendAndFile : GetCustom2Attributes()");
            }
        }

        /// <summary>
        /// The client version of GetCustom2Attributes. It always searches custom1 in the first
        /// database, stores the stripped text in CLIENT_ALIAS, and fills data with at most the
        /// registry limit of "Name &lt;Description&gt;" entries, using the same 1-based to 0-based
        /// copy.
        /// </summary>
        void GetCustom1Attributes(ref string[] data, string typedChar)
        {
            try
            {
                StringBuilder sbMvalue = new StringBuilder();

                string chars = typedChar;
                chars = chars.Trim();
                if (chars.Length > 0)
                {
                    string lookupString = chars;
                    int index = chars.IndexOf(" <");
                    int ID = chars.IndexOf('>');

                    if ((index >= 0) && (ID >= 0))
                    {
                        lookupString = chars.Substring(0, index);
                        lookupString = lookupString.Trim();
                        chars = lookupString;
                    }
                    CLIENT_ALIAS = chars;

                    int limit = 0;
                    if (registry != null)
                    {
                        limit = registry.getLimitClientMatter();
                    }

                    if (databasesList.Count > 0)
                    {
                        IManDatabase imDatabase = (IManDatabase)databasesList[0];
                        if (imDatabase != null)
                        {
#pragma warning disable 618
                            IManCustomAttributes attrs = imDatabase.SearchCustomAttributes(chars, 
                                                                                            custom1, 
                                                                                            imSearchAttributeType.imSearchBoth, 
                                                                                            imSearchEnabledDisabled.imSearchEnabledOrDisabled,
                                                                                            true);
#pragma warning restore 618

                            if (attrs != null && attrs.Count > 0)
                            {
                                if (limit < attrs.Count)
                                {
                                    data = new string[limit];
                                }
                                else
                                {
                                    data = new string[attrs.Count];
                                }

                                IManCustomAttribute attrib = null;

                                for (int idx = 1; idx <= attrs.Count; idx++)
                                {
                                    if (idx <= limit)
                                    {
                                        attrib = attrs.ItemByIndex(idx);

                                        if (attrib != null)
                                        {
                                            string val = string.Format("{0} <{1}>", attrib.Name, attrib.Description);
                                            data[idx - 1] = val;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                this.Log.Add(0, "Error: " + ex.Message + ex.StackTrace, "SendAndFile : GetCustom1Attributes()");
            }
        }

        /// <summary>
        /// Builds the search-language menu. The "Any Languages" item gets Tag "*". One item is
        /// added per language returned by the language-key COM object, and the last saved key is
        /// checked and stored in m_selectedLangKey.
        /// </summary>
        private void InitializeSearchLanguages()
        {
            try
            {
                this.buttonXLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip;

                if (this.buttonItemAnyLanguages != null)
                {
                    this.buttonItemAnyLanguages.Text = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                    this.buttonItemAnyLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                    this.buttonItemAnyLanguages.Tag = "*";
                    this.buttonItemAnyLanguages.AutoCheckOnClick = true;
                    this.buttonItemAnyLanguages.AutoCollapseOnClick = true;
                    this.buttonItemAnyLanguages.Click += new EventHandler(buttonItemAnyLanguages_Click);
                }

                RenreDex.IIDOLLanguageKeys lKeys = new RenreDex.IDOLLanguageKeysClass();
                if (lKeys != null)
                {
                    string lastSelectedKey = string.Empty;
                    string lastSelectedValue = string.Empty;
                    // If reading the last key fails, lastSelectedKey stays empty, and the loop
                    // below then selects "Any Languages".
                    try
                    {
                        // Call COM to query the last selected key.
                        lastSelectedKey = lKeys.GetLastSelectedKey(out lastSelectedValue);
                    }
                    catch (Exception lex)
                    {
                        string errMessage = lex.Message;
                    }

                    // Enumerate all the supported languages and their corresponding keys.
                    object langKeys = null;
                    object langValues = null;
                    string defaultKey = null;

                    // Get the keys,values and default keys.
                    lKeys.GetAllValues(out langKeys, out langValues, out defaultKey);

                    // keys and values are read as parallel arrays of the same index. The loop runs
                    // over values.Length and reads keys[i] at each index.
                    string[] keys = (string[])langKeys;
                    string[] values = (string[])langValues;

                    string toolTip = string.Empty;

                    for (int i = 0; i < values.Length; i++)
                    {
                        // Add the items to the Search Language toolbar item
                        ButtonItem item = new DevComponents.DotNetBar.ButtonItem();
                        if (item != null)
                        {
                            // An item's name is its key plus its 1-based position, so key K at
                            // index 0 is named "K1". Its Tag holds the bare key, which the click
                            // handlers use.
                            item.Name = keys[i] + (i + 1).ToString();
                            item.Text = values[i];
                            item.AutoCheckOnClick = true;
                            item.AutoCollapseOnClick = true;
                            item.Tooltip = values[i];
                            item.Tag = keys[i];
                            item.HotTrackingStyle = eHotTrackingStyle.Color;
                            // Highlight the last selected item, if it matches with the key enumeration above.
                            if (!string.IsNullOrEmpty(lastSelectedKey))
                            {
                                // Keys are compared without regard to case. If the saved key is
                                // not empty, matches no key and is not "*", nothing is checked and
                                // toolTip stays empty. The tooltip set at the top is then replaced
                                // by an empty one.
                                if (string.Compare(keys[i], lastSelectedKey, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    item.Checked = true;
                                    toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, values[i]);
                                    m_selectedLangKey = keys[i];

                                }
                                else if (lastSelectedKey == "*") // item.AutoCollapseOnClick is default so the SubItems have been discarded.
                                {
                                    // User has checked Any Language item and closed the app last time.
                                    this.buttonItemAnyLanguages.Checked = true;
                                    toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                    m_selectedLangKey = "*";
                                }
                            }
                            else // This is the first time we are launching the app, so select Any Language.
                            {
                                this.buttonItemAnyLanguages.Checked = true;
                                toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                m_selectedLangKey = "*";
                            }

                            // Each new item is inserted at position i, so the languages come in
                            // enumeration order ahead of the items already in the menu, such as
                            // "Any Languages".
                            item.Click += new EventHandler(buttonXLanguages_Click);
                            this.buttonXLanguages.SubItems.Insert(i, item);
                        }
                    }

                    // Set the tooltip as the last selected item.
                    this.buttonXLanguages.Tooltip = toolTip;
                }
            }
            catch (Exception ex)
            {
                // An exception here leaves the menu as far as it was built, and it is only logged.
                this.Log.Add(0, "Error: " + ex.Message + " - " + ex.StackTrace, "SendAndFile : InitializeSearchLanguages()");
            }
        }

        /// <summary>
        /// Runs only when the click leaves "Any Languages" checked. It unchecks every other item
        /// whose text differs, saves "*" as the selected key through the COM object, updates the
        /// tooltip and m_selectedLangKey, and then searches again with the new language setting.
        /// </summary>
        private void buttonItemAnyLanguages_Click(object sender, EventArgs e)
        {
            try
            {
                ButtonItem item = sender as ButtonItem;

                if (item != null)
                {
                    if (item.Checked)
                    {
                        // Set the AnyLanguages to the selected key
                        // Uncheck the previously checked key if any.
                        for (int i = 0; i < this.buttonXLanguages.SubItems.Count; i++)
                        {
                            ButtonItem btsubitem = this.buttonXLanguages.SubItems[i] as ButtonItem;
                            if (btsubitem != null && (string.Compare(item.Text, btsubitem.Text, StringComparison.OrdinalIgnoreCase) != 0))
                            {
                                btsubitem.Checked = false;
                            }
                        }

                        RenreDex.IDOLLanguageKeys keys = new RenreDex.IDOLLanguageKeysClass();
                        if ((keys) != null && (item.Tag != null))
                        {
                            keys.SetSelectedKey(item.Tag.ToString());
                        }

                        ButtonItem btPreviouslySelected = new ButtonItem();
                        btPreviouslySelected.HotTrackingStyle = eHotTrackingStyle.Color;

                        // This checks for another item that is still checked, and is run after the
                        // loop above has already unchecked the other items.
                        IsSearchLanguagesSelected(item, ref btPreviouslySelected);

                        string toolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);

                        this.buttonXLanguages.Tooltip = toolTip;
                        // The Tag was set to "*" in InitializeSearchLanguages, so the key stored
                        // here is "*".
                        m_selectedLangKey = item.Tag.ToString();

                        if (this.sendAndFileSearchBoxControl1 != null)
                        {
                            this.sendAndFileSearchBoxControl1.DoSearch();
                        }
                    }

                  
                }
            }
            catch (Exception ex)
            {
                this.Log.Add(0, "Error : " + ex.Message + " - " + ex.StackTrace, "FileEmail::buttonItemAnyLanguages_Click()");
            }
        }

        /// <summary>
        /// Finds the first sub-item, other than btSelectedItem by case-insensitive text, that is
        /// still checked. It returns true and hands that item back through the ref parameter. When
        /// none is found it returns false and leaves the ref value unchanged.
        /// </summary>
        private bool IsSearchLanguagesSelected(ButtonItem btSelectedItem, ref ButtonItem btPreviouslySelectedItem)
        {
            bool retval = false;
            for (int i = 0; i < this.buttonXLanguages.SubItems.Count; i++)
            {
                ButtonItem subitem = this.buttonXLanguages.SubItems[i] as ButtonItem;
                if ((subitem != null) && (btSelectedItem != null) && (string.Compare(subitem.Text, btSelectedItem.Text, StringComparison.OrdinalIgnoreCase) != 0)
                    && (subitem.Checked))
                {
                    // Something has been selected 
                    retval = true;
                    btPreviouslySelectedItem = subitem;
                    break;
                }
            }
            return retval;
        }

        #region Client/Matter

        /// <summary>
        /// Attaches the client and matter COM autocomplete objects to their text boxes. It uses the
        /// interfaces set in InitializeAutoComplete, so that method must run first. Each candidate
        /// list starts with randomStrings empty strings and is replaced later by the TextChanged
        /// handlers.
        /// </summary>
        private void InitializeClientMatter()
	    {
            string[] inti_custom1Candidates = new string[randomStrings];
            string[] inti_custom2Candidates = new string[randomStrings];

            string fillers = string.Empty;

            for (int i = 0; i < randomStrings; i++)
            {
                inti_custom1Candidates[i] = fillers;
                inti_custom2Candidates[i] = fillers;
            }

            custom1CandidateList = new WorkSiteEmailManagement.CandidateList(inti_custom1Candidates);
            custom2CandidateList = new WorkSiteEmailManagement.CandidateList(inti_custom2Candidates);

            // The text box's own AutoCompleteMode value is passed on as the COM object's option
            // flags. The Windows Forms mode is then set to None so the control does not run its
            // own autocomplete next to the COM object.
            System.Windows.Forms.AutoCompleteMode customTextBoxinit1 = textBoxClient.AutoCompleteMode;
            textBoxClient.AutoCompleteMode = AutoCompleteMode.None;

            iAutoComplete2Custom1.SetOptions((uint)customTextBoxinit1);
          
            System.Runtime.InteropServices.ComTypes.IEnumString currentcustom1CandidateList = custom1CandidateList;
            
            // Reading Handle creates the control's window if it has none yet, so the COM object is
            // always tied to a real window.
            iAutoComplete2Custom1.Init(new System.Runtime.InteropServices.HandleRef(textBoxClient, textBoxClient.Handle), currentcustom1CandidateList, string.Empty, string.Empty);

            System.Windows.Forms.AutoCompleteMode customTextBoxinit2 = textBoxMatter.AutoCompleteMode;
            textBoxMatter.AutoCompleteMode = AutoCompleteMode.None;

            iAutoComplete2Custom2.SetOptions((uint)customTextBoxinit2);

            System.Runtime.InteropServices.ComTypes.IEnumString currentcustom2CandidateList = custom2CandidateList;

            iAutoComplete2Custom2.Init(new System.Runtime.InteropServices.HandleRef(textBoxMatter, textBoxMatter.Handle), currentcustom2CandidateList, string.Empty, string.Empty);
	    }


        private void InitializeAutoComplete()
        {
            // Creates two separate COM instances from the same class ID, one for the client box
            // and one for the matter box. Each is cast to the three autocomplete interfaces. A
            // cast fails with InvalidCastException if the object does not support that interface.
            System.Type pCutom1AutoComplete1Gid = System.Type.GetTypeFromCLSID(new Guid("{00BB2763-6A77-11D0-A535-00C04FD7D062}"));
            autoCompleteCustom1 = System.Activator.CreateInstance(pCutom1AutoComplete1Gid);
            iAutoCompleteCustom1 = (EMMPanel.NativeMethods.IAutoComplete)(autoCompleteCustom1);
            iAutoComplete2Custom1 = (EMMPanel.NativeMethods.IAutoComplete2)(autoCompleteCustom1);
            iAutoCompleteDropDownCustom1 = (EMMPanel.NativeMethods.IAutoCompleteDropDown)(autoCompleteCustom1);

            System.Type pCutom2AutoComplete2Gid = System.Type.GetTypeFromCLSID(new Guid("{00BB2763-6A77-11D0-A535-00C04FD7D062}"));
            autoCompleteCustom2 = System.Activator.CreateInstance(pCutom2AutoComplete2Gid);
            iAutoCompleteCustom2 = (EMMPanel.NativeMethods.IAutoComplete)(autoCompleteCustom2);
            iAutoComplete2Custom2 = (EMMPanel.NativeMethods.IAutoComplete2)(autoCompleteCustom2);
            iAutoCompleteDropDownCustom2 = (EMMPanel.NativeMethods.IAutoCompleteDropDown)(autoCompleteCustom2);
        }

        /// <summary>
        /// Refreshes the client suggestions from the database while queryCustom1Attributes is set.
        /// After one successful query the flag is cleared, so later typing reuses the same list
        /// until the flag is set again.
        /// </summary>
        private void textBoxClient_TextChanged(object sender, System.EventArgs e)
        {
            // trigger query if user enabled it in Settings
            if (queryCustom1Attributes)
            {
                // Clearing the text also clears the chosen client in Tag, so the next matter
                // search is no longer limited to a client.
                if (string.IsNullOrEmpty(textBoxClient.Text))
                {
                    textBoxClient.Tag = null;
                    return;
                }

                UInt32 dwFlag = 0;
                StringBuilder strActiveText = null;

                try
                {
                    // The drop-down status gives the text the autocomplete is working on. If the
                    // call throws, the handler returns and the flag stays set, so the next change
                    // tries again.
                    iAutoCompleteDropDownCustom1.GetDropDownStatus(out dwFlag, out strActiveText);
                }
                catch (System.Exception)
                {
                    return;
                }

                // With no active drop-down text, the text box content is searched instead.
                if (null == strActiveText)
                {
                    strActiveText = new StringBuilder(textBoxClient.Text);
                }

                string[] Values = null;

                GetCustom1Attributes(ref Values, strActiveText.ToString());

                // The candidate list is replaced only when there are results. With no matches or a
                // limit of 0, the old suggestions stay.
                if (null != Values && Values.Length > 0)
                {
                    custom1CandidateList.ReplaceCandidateList(Values);
                }

                // Resetting the enumerator makes the autocomplete object read the candidate list
                // again from the start, so new values show.
                iAutoCompleteDropDownCustom1.ResetEnumerator();

                queryCustom1Attributes = false;
            }
        }


        /// <summary>
        /// The matter version of the client handler. It searches through GetCustom2Attributes,
        /// which limits results to the client in textBoxClient.Tag when one is set.
        /// queryCustom2Attributes is not cleared here, so every change to the text queries again.
        /// </summary>
        private void textBoxMatter_TextChanged(object sender, System.EventArgs e)
        {
            // trigger query if user enabled it in Settings
            if (queryCustom2Attributes)
            {
                if (string.IsNullOrEmpty(textBoxMatter.Text) == true)
                {
                    textBoxMatter.Tag = null;
                    return;
                }

                UInt32 dwFlag = 0;
                StringBuilder strActiveText = null;
                try
                {
                    iAutoCompleteDropDownCustom2.GetDropDownStatus(out dwFlag, out strActiveText);
                }
                catch (System.Exception)
                {
                    return;
                }

                if (null == strActiveText)
                {
                    strActiveText = new StringBuilder(textBoxMatter.Text);
                }

                string[] Values = null;

                GetCustom2Attributes(ref Values, strActiveText.ToString());

                if (null != Values && Values.Length > 0)
                {
                    custom2CandidateList.ReplaceCandidateList(Values);
                }

                // As for the client box, the enumerator is reset whether or not the list was
                // replaced.
                iAutoCompleteDropDownCustom2.ResetEnumerator();
            }
        }

        /// <summary>
        /// Opens the matter lookup dialog.
        /// </summary>
        private void buttonMatter_Click(object sender, EventArgs e)
        {
            ShowMatterLookup();
        }


        #endregion

        /// <summary>
        /// Opens the client lookup dialog, which fills textBoxClient and its Tag.
        /// </summary>
        private void buttonClient_Click(object sender, EventArgs e)
        {
            this.ShowClientLookup();
        }

        /// <summary>
        /// This is called when the user clicks on the "Browse", button so the user can browse the selected database
        /// to select a folder to file to. This code assumes that we are browsing one database at a time. If we are 
        /// browsing more than one database, this code will only handle the first database in the dialog.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // Index 0 is passed, so browsing uses the first database.
            this.BrowseWorkSiteLocation(0);
        }
        /// <summary>
        /// Select or deselect All WSDs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonItemAllDatabases_Click(object sender, System.EventArgs e)
        {
            // databasesList is emptied first and then rebuilt from whichever menu items end up
            // checked, so the lookups and searches use only the new choice.
            this.databasesList.Clear();
            ButtonItem clickedItem = (ButtonItem)sender;
            if (clickedItem != null)
            {
                if (clickedItem.Checked == true)
                {
                   
                    // The loops stop before the last sub-item, so it is never checked or read as a
                    // database here.
                    for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                    {
                        ButtonItem item = (ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                        if (item != null)
                        {
                            item.Checked = true;
                        }
                    }


                    // Get the checked WSDs
                    for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                    {
                        // Each checked item's Tag holds its database object, and only non-null
                        // Tags are added.
                        ButtonItem item = (ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                        if ( (item != null) && (item.Checked == true))
                        {
                            IManDatabase imDatabase = (IManDatabase)item.Tag;
                            if (imDatabase != null)
                            {
                                databasesList.Add((object)imDatabase);
                            }
                        }
                    }

                   
                }
                else
                {
                   
                    // When "all" is unchecked, the selection falls back to the database names
                    // saved in the registry. If none are saved, it falls back to the preferred
                    // database of the first session that has one.
                    this.ResetCheckedState(false);

                    if (this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 0)
                    {
                        string []selectedDBs;
                        selectedDBs = RegistryHandler.ReadSelectedDatabases();
                        if(selectedDBs != null)
                        {
                            foreach(string dbName in selectedDBs)
                            {
                                // Names are matched to item text exactly. Only the first matching
                                // item is checked for each saved name, and a saved name with no
                                // matching item adds nothing.
                                for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                                {
                                    ButtonItem item = (ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                                    if ((item != null) && (item.Text == dbName))
                                    {
                                        item.Checked = true;
                                        IManDatabase imDatabase = (IManDatabase)item.Tag;
                                        if (imDatabase != null)
                                        {
                                            databasesList.Add((object)imDatabase);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // GetPreferredDatabase returns at most one name, so only
                            // preferredDBs[0] is compared. If the list is empty, nothing is
                            // checked and databasesList stays empty.
                            ArrayList preferredDBs = GetPreferredDatabase();
                            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                            {
                                ButtonItem item = (ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                                if ((item != null) && (preferredDBs != null) && (preferredDBs.Count > 0))
                                {
                                    string dbName = preferredDBs[0] as string;
                                    if (item.Text == dbName)
                                    {
                                        item.Checked = true;
                                        IManDatabase imDatabase = (IManDatabase)item.Tag;
                                        if (imDatabase != null)
                                        {
                                            databasesList.Add((object)imDatabase);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a list holding at most one name: the preferred database of the first session
        /// that has one. The list is empty when dms is null, when no session has a preferred
        /// database, or when reading sessions throws, which is logged.
        /// </summary>
        private ArrayList GetPreferredDatabase()
        {
            ArrayList dbs = new ArrayList(10);

            if (dms == null)
                return dbs;
            try
            {
                List<IManSession> imsessions = dms.Sessions;

                int session_count = imsessions.Count;
                foreach (IManSession imSession in imsessions)
                {
                    IManDatabase db = imSession.PreferredDatabase;
                    if (db != null)
                    {
                        string dbName = db.Name;

                        // With more than one session the session alias is added, as in "DB
                        // (alias)", so the name can match the menu text. With one session the bare
                        // name is used.
                        if (session_count > 1)
                        {
                            dbName = dbName + " (" + imSession.Alias + ")";
                        }

                        dbs.Add(dbName);
                        // The loop stops at the first preferred database found, so later sessions
                        // are never checked.
                        break;
                    }
                }
            }
            catch
            {
                Log.Add(0, "Exception ", "GetPreferredDatabase");
            }

            return dbs;
        }

        #endregion        
	}
}
