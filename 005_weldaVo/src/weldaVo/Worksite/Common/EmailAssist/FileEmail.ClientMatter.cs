/*
 * Handles client and matter lookup, workspace results, and the search-language and database
 * filters for the email filing form. Typing in the client or matter box calls a TextChanged
 * handler. When its query flag is set, the handler searches the first entry of databasesList for
 * matching custom attributes and loads "Name <Description>" strings into a candidate list. Each
 * candidate list feeds its own native autocomplete object. The object chosen in the client lookup
 * is kept in textBoxClient.Tag, and it narrows matter suggestions to that client's children.
 * databasesList is shared state: the database menu handlers rebuild it, and the lookups read it.
 * InitializeAutoComplete must run before InitializeClientMatter, because the second method uses
 * the interfaces the first one stores.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Mail;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Microsoft.Win32;

using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using RenreDex;
using DevComponents.DotNetBar;

using WorkSiteEmailManagement;

using EMMPanel;

using System.Linq;

namespace weldaVo.Worksite.Common.EmailAssist
{
	public partial class FileEmail : Form
	{

   #region "files and workspaces"
		/// <summary>
		/// Stores folderName in folderToSearch on every call. Nodes are added only when
		/// fullIndexSearch is true. Otherwise the method only selects the first node, if the tree
		/// has one.
		/// </summary>
		public void FillSearchWorkspaces(IManFolders folders,bool fullIndexSearch, bool expand, string folderName)
		{
         folderToSearch = folderName;
         if ( fullIndexSearch ) {
            // The limit is re-read from the registry on each call. Because the COM collection is
            // 1-based, a limit of 50 over 80 folders adds items 1 to 50 and then breaks.
            LIMIT_MAX_RESULTS = registry.getMaximumSearchResults();

			for(int i=1;i<=folders.Count;i++)
			{
				if(i>LIMIT_MAX_RESULTS) break;
				IManWorkspace folder=(IManWorkspace)(folders.ItemByIndex(i));
				if(folder!=null)
				{
					string	name=folder.Name;
               // The node group label joins the custom1 and custom2 values with " - ", so "Acme"
               // and "Merger" give "Acme - Merger". A null value concatenates as empty, which
               // gives a label such as "Acme - ".
               string grp = (string)folder.GetAttributeValueByID(custom1);
               string cli = (string)folder.GetAttributeValueByID(custom2);
               string group = grp + " - " + cli;

               // The same workspace object is passed both as the folder argument and as the object
               // argument.
               AddClientMatterLocations2(name, group, "", (IManFolder)folder, (IManObject)folder, expand);
            }
			}
         }
         // Selecting the first node and focusing the tree lets the keyboard act on a result at
         // once. The count check avoids indexing an empty node collection.
         if ( advTreeWorkSpaceLocations.Nodes.Count > 0 ) {
            advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
            advTreeWorkSpaceLocations.Select();
         }
		}
        #endregion

   #region " controls "
		/// <summary>
		/// Maps a custom attribute id to the ProgID of its lookup command. Any exception in the map
		/// lookup is logged with the attribute id, and an empty string is returned to the caller
		/// instead.
		/// </summary>
		private string getClientMatterProgID(imProfileAttributeID attrID)
		{
			try
			{
				return customAttributesMap[attrID];
			}
			catch
			{
				Log.Add(0, "Exception while getting custom maps...attrID:  " + attrID.ToString(), "getClientMatterProgID()");
				return "";
			}
		}

		/// <summary>
		/// Opens the client selection dialog. It creates the COM command registered for custom1,
		/// fills a context with the current client text and the selected databases, and writes the
		/// chosen object back into textBoxClient.Text and textBoxClient.Tag.
		/// </summary>
		private void ShowClientLookup()
		{
			string progid;

         progid = getClientMatterProgID ( custom1);
			
			// CoCreateInstance returns null when the ProgID cannot be resolved or created, and in
			// that case the whole lookup is skipped.
			Com.Jaldenex.Worksite.iManExt.ICommand icommand = (Com.Jaldenex.Worksite.iManExt.ICommand)CoCreateInstance(progid);
			if(icommand != null)
			{
				ContextItems contextItems = new ContextItemsClass();
                string strLook = textBoxClient.Text;
                strLook = strLook.Trim();
                string strLook1 = strLook;
                // Removes the " <description>" suffix that the autocomplete format adds. For "ACME
                // <Acme Corp>", brktStart is 4, so "ACME" becomes the lookup string.
                int brktStart = strLook.IndexOf(" <");
                int brktEnd = strLook.IndexOf(">");
                if (brktStart >= 0 && brktEnd >= 0) {
                     strLook1 = strLook.Substring(0, brktStart);
                     strLook1 = strLook1.Trim();
                }

                // These context keys ask for a single selection with search criteria, enabled
                // items only, and the cleaned text as the starting lookup.
                contextItems.Add("IManExt.CallingObject", this);
				contextItems.Add("IManExt.SelectionDlg.MultipleSelection", false);
				contextItems.Add("IManExt.SelectionDlg.SearchCriteria", true);
				contextItems.Add("IManExt.SelectionDlg.ShowEnabledOnly", true);
				contextItems.Add("IManExt.SelectionDlg.LookupString", strLook1);

				// Each non-null database is wrapped in a DispatchWrapper so that it is marshalled
				// to the command as an IDispatch object.
				System.Collections.Generic.List<DispatchWrapper> m_custom1Databases_tmp = new System.Collections.Generic.List<DispatchWrapper>();
				DispatchWrapper[] m_custom1Databases_tmp2 = null;
				IManDatabase database = null;
				for(int i=0;i<databasesList.Count;i++) {
					database =(IManDatabase)databasesList[i];
					if (database != null) {
						m_custom1Databases_tmp.Add(new DispatchWrapper(database));
					}
				}
				if(m_custom1Databases_tmp.Count>0) {
					m_custom1Databases_tmp2=new DispatchWrapper[m_custom1Databases_tmp.Count];
					m_custom1Databases_tmp.CopyTo(m_custom1Databases_tmp2);
				}
				// Index 0 is used only when at least one database in databasesList is non-null.
				// Otherwise m_custom1Databases_tmp2 stays null and no object is added.
				if (m_custom1Databases_tmp2 != null) {
					contextItems.Add("IManExt.SelectionDlg.Object", m_custom1Databases_tmp2[0]);
				}

				try {
					// When dictRoles holds a role field for custom1 with rwFlag set, its values
					// become the only items the dialog may offer. Any exception here, such as a
					// missing key or a bad cast, is logged, and the dialog opens without that
					// restriction.
					CRoleField roleField = (CRoleField)dictRoles[custom1];
					if(roleField != null && roleField.rwFlag)
					{
						// Copies the role values into a string array, casting each item to string
						// one by one.
						string[] lookupRoleItems = new string[roleField.values.Count];
						for(int i=0;i<roleField.values.Count;i++)
						{
							lookupRoleItems[i]=(string)roleField.values[i];
						}
						contextItems.Add("IManExt.SelectionDlg.RestrictToItems", lookupRoleItems);
					}
				} catch {
					Log.Add(0, "Exception while setting roles...", "button_MatterCLick()" );
				}

				// Initialize and Update must run before Status is read. Execute runs only when the
				// command reports itself as enabled.
				icommand.Initialize(contextItems);
				icommand.Update();
				if(icommand.Status == Com.Jaldenex.Worksite.iManExt.eIManCmdStatus.eIManCmdEnabled)
				{
					icommand.Execute();

					// Selected objects are read only when the command sets IManExt.Refresh to true
					// after Execute.
					bool bRefreshtextboxlist = (bool)contextItems.Item("IManExt.Refresh");
					if(bRefreshtextboxlist)
					{
						object[] objects = (object[])contextItems.Item("IManExt.SelectionDlg.SelectedObjects");
						// Multiple selection was turned off, so a single object is expected. If
						// several are returned, each non-null one overwrites Text and Tag, and the
						// last one wins.
						for(int i=0;i<objects.GetLength(0);i++)
						{
							IManObject selectedObject = (IManObject)objects[i];

							if(selectedObject != null)
							{                                    
                                textBoxClient.Text = GetObjectNameDescription(selectedObject);
                                // GetCustom2Attributes reads this Tag as IManCustomAttribute to
                                // limit matter suggestions to the chosen client.
                                textBoxClient.Tag = selectedObject;
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Resolves a ProgID to a COM type and creates an instance of it. Returns null when the
		/// type is unknown or when creation throws; a throw is logged with the ProgID.
		/// </summary>
		private object CoCreateInstance(string sProgID)
		{
			try
			{
				Type jaldenexType = Type.GetTypeFromProgID(sProgID);
				if (jaldenexType != null)
				{
					object jaldenexObject = Activator.CreateInstance(jaldenexType);
					return jaldenexObject;
				}
			}
			catch
			{
				Log.Add(0, "CoCreateInstance " + sProgID, "FileEmail::CoCreateInstance()" );
			}

			return null;

		}
        /// <summary>
        /// Copies the text of a clicked recent-search menu item into the search box and sets
        /// recentSearchItem.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem bi = (DevComponents.DotNetBar.ButtonItem)sender;
            if (bi != null)
            {
                sendAndFileSearchBoxControl1.SetRecentSearch(bi.Text, false);
                recentSearchItem = true;
            }

        }




        #endregion

   #region "file and workspaces events"
        /// <summary>
        /// On every activation, unless the registry value disables default suggestions, picks a
        /// default location node and moves focus to the tree, or to the search box when no node can
        /// be chosen. The early return also skips EnableFilingOptions.
        /// </summary>
        private void FileEmail_Activated(object sender, EventArgs e)
        {
            //check the registry if its disabled then do nothings
            if ((int)RegistryHandler.DisableDefaultSuggestion() > 0)
            {
                return;
            }

            // No location is suggested when the action is send only; EnableFilingOptions still
            // runs afterwards.
            if (currentFilingAction != enumFilingOptions.SendOnlyAndSkipFiling)
            {
                // Priority order: the first root node if it is selectable, then the node after
                // suggestedLocationsNode, then the node after recentLocationsNode. An existing
                // selection is kept, and only focus moves.
                if (advTreeWorkSpaceLocations.Nodes != null && advTreeWorkSpaceLocations.Nodes.Count > 0 && advTreeWorkSpaceLocations.Nodes[0].Selectable)
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = advTreeWorkSpaceLocations.Nodes[0];
                    }
                    advTreeWorkSpaceLocations.Select();
                }
                else if(suggestedLocationsNode.NextNode != null)
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = suggestedLocationsNode.NextNode;
                    }
                    advTreeWorkSpaceLocations.Select();
                }
                else if(recentLocationsNode.NextNode != null)
                {
                    if (advTreeWorkSpaceLocations.SelectedNode == null)
                    {
                        advTreeWorkSpaceLocations.SelectedNode = recentLocationsNode.NextNode;
                    }
                    advTreeWorkSpaceLocations.Select();
                }

                // If nothing could be selected, focus goes to the search text box so the user can
                // type a query.
                if (advTreeWorkSpaceLocations.SelectedNode == null)
                {
                    sendAndFileSearchBoxControl1.FocusSearchTextBox();
                }
                
            }

            EnableFilingOptions();
        }

        /// <summary>
        /// Runs the workspace search, logging any exception with its stack trace so it does not
        /// escape the click handler.
        /// </summary>
        private void buttonFind_Click(object sender, EventArgs e) {
            try {
                DoWorkSpaceSearch();
            } catch (Exception ex) {
                Log.Add(0, "Error : " + ex.Message + ex.StackTrace, "buttonFind_click()");
            }
        }

        #endregion

   #region "Client, Matters Events"
        /// <summary>
        /// Builds matter suggestions for the text typed so far. data stays as passed in (null from
        /// the caller) when the trimmed text is empty, no database is available, or nothing
        /// matches. The caller then keeps its previous candidates.
        /// </summary>
        private void GetCustom2Attributes(ref string[] data, string typedChar)
		{
			try
			{
				StringBuilder sb = new StringBuilder();

               string strLook = typedChar;
               strLook = strLook.Trim();
               if (strLook.Length > 0)
               {
                   string strLook1 = strLook;
                   int brktStart = strLook.IndexOf(" <");
                   int brktEnd = strLook.IndexOf(">");
                   if (brktStart >= 0 && brktEnd >= 0)
                   {
                       strLook1 = strLook.Substring(0, brktStart);
                       strLook1 = strLook1.Trim();
                       strLook = strLook1;
                   }

                   // MATTER_ALIAS receives the cleaned text, without the description suffix,
                   // before the search runs.
                   MATTER_ALIAS = strLook;

                   int maxresults = 0;
                   // If registry is null, maxresults stays 0. The result array then has length 0,
                   // and the loop adds nothing.
                   if ( registry != null )
                       maxresults = registry.getLimitClientMatter();

                   if (databasesList.Count > 0)
                   {
                       
                       // Only the first database in databasesList is searched.
                       IManDatabase database = (IManDatabase)databasesList[0];
                       if (database != null)
                       {
                           // A non-null Tag means a client was chosen, so matters come from that
                           // client's child list. A Tag that is not an IManCustomAttribute leaves
                           // matterAttrs null, which returns no suggestions and does not fall back
                           // to a database-wide search.
                           object g_tag = textBoxClient.Tag;
                           if (g_tag != null)
                           {
                               //Get attributes from the selected client.
                               IManCustomAttributes matterAttrs = null;
                               IManCustomAttribute customClientAttribute = g_tag as IManCustomAttribute;
                               if (customClientAttribute != null)
                               {
                                   matterAttrs = customClientAttribute.GetChildList(strLook, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOnly, true);
                               }

                               if (matterAttrs != null && matterAttrs.Count > 0)
                               {
                                   // The array size is the smaller of maxresults and the match
                                   // count. With a limit of 20 and 35 matches, items 1 to 20 fill
                                   // slots 0 to 19 and the rest are skipped. A null item leaves
                                   // its slot null.
                                   if ( maxresults < matterAttrs.Count ) 
                                        data = new string[maxresults];
                                    else
                                        data = new string[matterAttrs.Count];
                                   for (int i = 1; i <= matterAttrs.Count; i++)
                                   {
                                       if ( i <= maxresults ) {
                                            IManCustomAttribute iObj = matterAttrs.ItemByIndex(i);
                                            if (iObj != null)
                                            {
                                                // The "Name <Description>" format, such as "1001
                                                // <Merger>", is the same one that the bracket
                                                // stripping above removes again.
                                                string description = string.Format("{0} <{1}>", iObj.Name, iObj.Description);
                                                data[i - 1] = description;
                                            }
                                       }
                                   }
                               }
                           }
                           else
                           {
                               // With no client chosen, the database is searched for any custom2
                               // value that matches the text.
                               IManCustomAttributes custom2Attrs = database.SearchCustomAttributes(strLook, custom2, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOnly, true);
                               if (custom2Attrs != null && custom2Attrs.Count > 0)
                               {
                                   if ( maxresults < custom2Attrs.Count ) 
                                        data = new string[maxresults];
                                    else
                                        data = new string[custom2Attrs.Count];

                                   for (int i = 1; i <= custom2Attrs.Count; i++)
                                   {
                                       if ( i <= maxresults ) {
                                            IManCustomAttribute iObj = custom2Attrs.ItemByIndex(i);
                                            if (iObj != null)
                                            {
                                                string description = string.Format("{0} <{1}>", iObj.Name, iObj.Description);
                                                data[i - 1] = description;
                                            }
                                       }
                                   }
                               }
                           }
                       }
                   }
               }
			}
			catch (Exception e)
			{
				Log.Add(0, "Error: " + e.Message + e.StackTrace, "SendAndFile : GetCustom2Attributes()");
			}
        }

        /// <summary>
        /// Builds client suggestions for the typed text in the same way as the matter search. It
        /// always searches custom1 across the first database, since there is no parent to narrow
        /// by, and it records the cleaned text in CLIENT_ALIAS.
        /// </summary>
        private void GetCustom1Attributes(ref string[] data, string typedChar)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                string strLook = typedChar;
                strLook = strLook.Trim();
                if (strLook.Length > 0)
                {
                    string strLook1 = strLook;
                    int brktStart = strLook.IndexOf(" <");
                    int brktEnd = strLook.IndexOf(">");
                    if (brktStart >= 0 && brktEnd >= 0)
                    {
                        strLook1 = strLook.Substring(0, brktStart);
                        strLook1 = strLook1.Trim();
                        strLook = strLook1;
                    }

                    CLIENT_ALIAS = strLook;

                    int maxresults = 0;
                    if ( registry != null )
                        maxresults = registry.getLimitClientMatter();

                    if (databasesList.Count > 0)
                    {
                        IManDatabase database = (IManDatabase)databasesList[0];
                        if (database != null)
                        {
                            IManCustomAttributes customAttrs = database.SearchCustomAttributes(strLook, custom1, imSearchAttributeType.imSearchBoth, imSearchEnabledDisabled.imSearchEnabledOnly, true);
                            if (customAttrs != null && customAttrs.Count > 0)
                            {
                                // Same sizing as for matters: for example, 5 matches under a limit
                                // of 20 give a 5-slot array filled from items 1 to 5.
                                if ( maxresults < customAttrs.Count )
                                    data = new string[maxresults];
                                else
                                    data = new string[customAttrs.Count];

                                IManCustomAttribute iObj = null;
                                for (int i = 1; i <= customAttrs.Count; i++)
                                {
                                    if ( i <= maxresults ) {
                                        iObj = customAttrs.ItemByIndex(i);
                                        if (iObj != null)
                                        {
                                            string description = string.Format("{0} <{1}>", iObj.Name, iObj.Description);
                                            data[i - 1] = description;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Add(0, "Error: " + e.Message + e.StackTrace, "SendAndFile : GetCustom1Attributes()");
            }
        }
        #endregion

   #region "search languages"

      /// <summary>
      /// Builds the language menu. It sets up the "any languages" item with Tag "*", then adds one
      /// checkable item per language key. It restores the last saved key as the checked item and
      /// sets the tooltip to match.
      /// </summary>
      private void	InitializeSearchLanguages() {
         try {
             buttonXLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip;
             if (buttonItemAnyLanguages != null) {
                 buttonItemAnyLanguages.Text = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                 buttonItemAnyLanguages.Tooltip = WorkSiteEmailManagement.Properties.Resources.AnyLanguages;
                 buttonItemAnyLanguages.Tag = "*";
                 buttonItemAnyLanguages.AutoCheckOnClick = true;
                 buttonItemAnyLanguages.AutoCollapseOnClick = true;
                 buttonItemAnyLanguages.Click += new EventHandler(buttonItemAnyLanguages_Click);
             }
             
             IDOLLanguageKeys objLK = new IDOLLanguageKeysClass();
             if (objLK != null) {
                 string m_selectedLangKey = string.Empty;
                 string m_selectedLangValue = string.Empty;
                 try {
                     // If reading the saved key throws, the key stays empty, which falls through
                     // to the "any languages" branch below.
                     m_selectedLangKey = objLK.GetLastSelectedKey(out m_selectedLangValue);
                 } catch (Exception ex) {
                     string errorMsg = ex.Message;
                 }

                 object langKeys;
                 object langValues;
                 string defaultKey;
                 // Keys and values come back as objects and are cast to string arrays. The loop
                 // runs over arrValues and indexes arrKeys in parallel, so the two arrays must
                 // have the same length.
                 objLK.GetAllValues(out langKeys, out langValues, out defaultKey);
                 string[] arrKeys = (string[])langKeys;
                 string[] arrValues = (string[])langValues;
                 string szToolTip = string.Empty;
                 for (int i = 0; i < arrValues.Length; i++) {
                     DevComponents.DotNetBar.ButtonItem btLang = new DevComponents.DotNetBar.ButtonItem();
                     if (btLang != null) {
                         // The item name is the key plus its 1-based position, so key "en" at
                         // index 0 becomes "en1".
                         btLang.Name = arrKeys[i] + ((i + 1)).ToString();
                         btLang.Text = arrValues[i];
                         btLang.AutoCheckOnClick = true;
                         btLang.AutoCollapseOnClick = true;
                         btLang.Tooltip = arrValues[i];
                         btLang.Tag = arrKeys[i];
                         btLang.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Default;

                         //set toolstiptext and language lable
                         if (!string.IsNullOrEmpty(m_selectedLangKey)) {
                             // The match is case-insensitive. A saved key of "*" checks the "any"
                             // item instead. A saved key that matches no language, and is not "*",
                             // checks nothing and leaves the tooltip as an empty string.
                             if (string.Compare(arrKeys[i], m_selectedLangKey, StringComparison.OrdinalIgnoreCase) == 0) {
                                 btLang.Checked = true;
                                 szToolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, arrValues[i]);
                                 // this. is needed because a local variable of the same name hides
                                 // the field here.
                                 this.m_selectedLangKey = arrKeys[i];
                             } else if (m_selectedLangKey == "*") {
                                 buttonItemAnyLanguages.Checked = true;
                                 szToolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                                 this.m_selectedLangKey = "*";
                             }
                         } else {
                             buttonItemAnyLanguages.Checked = true;
                             szToolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                             this.m_selectedLangKey = "*";
                         }

                         btLang.Click += new EventHandler(buttonXLanguages_Click);
                         // Inserting at position i keeps the languages in key order, ahead of any
                         // subitems already in the menu.
                         buttonXLanguages.SubItems.Insert(i, btLang);
                     }
                 }
                 buttonXLanguages.Tooltip = szToolTip;
             }
         } catch (Exception ex) {
             Log.Add(0, "Error: " + ex.Message + " - " + ex.StackTrace, "SendAndFile : InitializeSearchLanguages()");
         }
      }

      /// <summary>
      /// Acts only when the click leaves the item checked; AutoCheckOnClick toggles the state
      /// first. It unchecks every other language by text, stores "*" as the selected key, updates
      /// the tooltip and m_selectedLangKey, and reruns the search.
      /// </summary>
      private void buttonItemAnyLanguages_Click(object sender, EventArgs e) {
         try {
             DevComponents.DotNetBar.ButtonItem btSelectedItem = sender as DevComponents.DotNetBar.ButtonItem;
             if (btSelectedItem != null) {
                 if (btSelectedItem.Checked) {
                     // uncheck all the other languages
                     for (int i = 0; i < buttonXLanguages.SubItems.Count; i++) {
                         DevComponents.DotNetBar.ButtonItem btLang = buttonXLanguages.SubItems[i] as DevComponents.DotNetBar.ButtonItem;
                         if (btLang != null && string.Compare(btSelectedItem.Text, btLang.Text, StringComparison.OrdinalIgnoreCase) != 0) {
                             btLang.Checked = false;
                         }
                     }

                     // let the world know that we selected ALL languages.
                     IDOLLanguageKeys objLK = new IDOLLanguageKeysClass();
                     if (objLK != null && btSelectedItem.Tag != null) {
                         objLK.SetSelectedKey(btSelectedItem.Tag.ToString());
                     }

                     // set the search language tooltip
                     DevComponents.DotNetBar.ButtonItem btPrevSelectedItem = new DevComponents.DotNetBar.ButtonItem();
                     btPrevSelectedItem.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Default;
                     this.IsSearchLanguagesSelected(btSelectedItem, ref btPrevSelectedItem);
                     string szToolTip = string.Format("{0} : {1}", WorkSiteEmailManagement.Properties.Resources.SearchLanguageTooltip, WorkSiteEmailManagement.Properties.Resources.AnyLanguages);
                     buttonXLanguages.Tooltip = szToolTip;

                     // Tag holds "*", as assigned in InitializeSearchLanguages, so the search runs
                     // across all languages.
                     m_selectedLangKey = btSelectedItem.Tag.ToString();

                     // search with the selected language.
                     if (sendAndFileSearchBoxControl1 != null) {
                         sendAndFileSearchBoxControl1.DoSearch();
                     }
                 }
             }
         } catch (Exception ex) {
             Log.Add(0, "Error : " + ex.Message + " - " + ex.StackTrace, "FileEmail::buttonItemAnyLanguages_Click()");
         }
      }

      /// <summary>
      /// Returns true and hands back the first checked item whose text differs from the selected
      /// one. When no such item exists, the ref argument is left as passed.
      /// </summary>
      private bool IsSearchLanguagesSelected(DevComponents.DotNetBar.ButtonItem btSelectedItem, ref DevComponents.DotNetBar.ButtonItem btPreviouslySelectedItem) {
          bool bIsSelected = false;
          for (int i = 0; i < this.buttonXLanguages.SubItems.Count; i++) {
              DevComponents.DotNetBar.ButtonItem btLang = this.buttonXLanguages.SubItems[i] as DevComponents.DotNetBar.ButtonItem;
              if (btLang != null && btSelectedItem != null && string.Compare(btLang.Text, btSelectedItem.Text, StringComparison.OrdinalIgnoreCase) != 0 && btLang.Checked) {
                  bIsSelected = true;
                  btPreviouslySelectedItem = btLang;
                  break;
              }
          }
          return bIsSelected;
      }


      #endregion

   #region "client matter-------------------------"
		/// <summary>
		/// Pre-fills both candidate lists with randomStrings empty entries, turns off the text
		/// boxes' built-in autocomplete, and attaches the native autocomplete objects. It uses the
		/// interfaces that InitializeAutoComplete stores.
		/// </summary>
		private void InitializeClientMatter()
		{
			int i;

			string[] custom1Strings = new string [randomStrings];
			string[] custom2Strings = new string [randomStrings];

			// Initialize the strings which will be displayed
			// as the candidate list.
			string earlyString = "";
			for (i = 0;i < randomStrings ;++i)
			{
				custom1Strings[i] = earlyString;
				custom2Strings[i] = earlyString;
			}

			// The candidate lists are later cast to IEnumString. ReplaceCandidateList swaps their
			// contents without creating new objects.
			custom1CandidateList =new WorkSiteEmailManagement.CandidateList( custom1Strings);
			custom2CandidateList =new WorkSiteEmailManagement.CandidateList( custom2Strings);
			
			//Get AutoComolete mode values
			AutoCompleteMode	mode = textBoxClient.AutoCompleteMode;
			
			// Disable the UI autosuggest AutoComplete feature. 
			// We will be handling the autosuggest AutoComplete in another way.
			textBoxClient.AutoCompleteMode = AutoCompleteMode.None;

			// Set autocomplete mode
			iAutoComplete2Custom1.SetOptions((uint)mode);

			// Now, Initialize the AutoComplete session.
			System.Runtime.InteropServices.ComTypes.IEnumString enumstr = 
				(System.Runtime.InteropServices.ComTypes.IEnumString)custom1CandidateList;
			// The designer's AutoCompleteMode number (Suggest 1, Append 2, SuggestAppend 3) is
			// passed to SetOptions above unchanged. Reading Handle creates the window handle if it
			// does not exist yet, and HandleRef keeps the text box reachable during the native
			// call.
			iAutoComplete2Custom1.Init(new HandleRef(textBoxClient, textBoxClient.Handle), enumstr,
				string.Empty, string.Empty);


			// Get AutoComplete mode value
			mode = textBoxMatter.AutoCompleteMode;

			// Disable the UI autosuggest AutoComplete feature. 
			// We will be handling the autosuggest AutoComplete in another way.
			textBoxMatter.AutoCompleteMode = AutoCompleteMode.None;

			// Set autocomplete mode
			iAutoComplete2Custom2.SetOptions((uint)mode);

			// Now, Initialize the AutoComplete session.
			System.Runtime.InteropServices.ComTypes.IEnumString enumstr2 =
				(System.Runtime.InteropServices.ComTypes.IEnumString)custom2CandidateList;
			// Binds the second native autocomplete object to the matter box, separate from the
			// client one, so each box has its own candidate list.
			iAutoComplete2Custom2.Init(new HandleRef(textBoxMatter, textBoxMatter.Handle), enumstr2,
				string.Empty, string.Empty);

		}

		/// <summary>
		/// Creates two separate instances from the same COM class id, one per text box. Each
		/// instance is cast to three interfaces, and each cast queries the COM object for that
		/// interface.
		/// </summary>
		private void InitializeAutoComplete()
		{
			// Create the com object which implements 
			// all the required COM interfaces for AutoComplete
			Type type = 
				Type.GetTypeFromCLSID(new Guid("{00BB2763-6A77-11D0-A535-00C04FD7D062}"));
			autoCompleteCustom1 = Activator.CreateInstance(type);
			iAutoCompleteCustom1 = (NativeMethods.IAutoComplete)autoCompleteCustom1;
			iAutoComplete2Custom1 = (NativeMethods.IAutoComplete2)autoCompleteCustom1;
			iAutoCompleteDropDownCustom1 = (NativeMethods.IAutoCompleteDropDown)autoCompleteCustom1;

            Type type2 =
                Type.GetTypeFromCLSID(new Guid("{00BB2763-6A77-11D0-A535-00C04FD7D062}"));
            autoCompleteCustom2 = Activator.CreateInstance(type2);
            iAutoCompleteCustom2 = (NativeMethods.IAutoComplete)autoCompleteCustom2;
            iAutoComplete2Custom2 = (NativeMethods.IAutoComplete2)autoCompleteCustom2;
            iAutoCompleteDropDownCustom2 = (NativeMethods.IAutoCompleteDropDown)autoCompleteCustom2;
		}

		/// <summary>
		/// Runs a query only while queryCustom1Attributes is true, and clears the flag at the end,
		/// so each arming allows one query. Emptying the box clears the chosen client in Tag and
		/// returns with the flag still set.
		/// </summary>
		private void textBoxClient_TextChanged(object sender, System.EventArgs e)
		{
			if(queryCustom1Attributes==true)
			{		
                if (string.IsNullOrEmpty(textBoxClient.Text) == true)
				{
					textBoxClient.Tag = null;
					return;
				}
				uint flags=0;
				StringBuilder input;
				try
				{
					// The drop-down status supplies the text the native control is completing. If
					// this call throws, the change is ignored; if it returns null input, the box
					// text is used instead.
					iAutoCompleteDropDownCustom1.GetDropDownStatus(out flags, out input);
				}
				catch (Exception)
				{
					return;
				}

				if(input == null)
				{
					input = new StringBuilder(textBoxClient.Text);
				}

				string[] data = null;
				GetCustom1Attributes(ref data, input.ToString());
				
				// Candidates are replaced only when results came back, so an empty search keeps
				// the previous list.
				if (data != null && data.Length > 0)
				{
					// Set the returned strings as AutoComplete candidates.
					custom1CandidateList.ReplaceCandidateList(data);
				}

				// Resetting the enumerator makes the native control read the updated candidate
				// list.
				iAutoCompleteDropDownCustom1.ResetEnumerator();

				queryCustom1Attributes = false;
			}
		}

		/// <summary>
		/// Same flow as the client handler, but queryCustom2Attributes is not cleared here, so each
		/// text change queries again while the flag stays set.
		/// </summary>
		private void textBoxMatter_TextChanged(object sender, System.EventArgs e)
		{
			if(queryCustom2Attributes == true)
			{
                if (string.IsNullOrEmpty(textBoxMatter.Text) == true)
                {
                    // Clearing the matter text also drops the matter object held in Tag.
                    textBoxMatter.Tag = null;
                    return;
                }
				uint flags=0;
				StringBuilder input;
				try
				{
					iAutoCompleteDropDownCustom2.GetDropDownStatus(out flags, out input);
				}
				catch (Exception)
				{
					return;
				}

				if(input == null)
				{
					input = new StringBuilder(textBoxMatter.Text);
				}

				string[] data = null;
				GetCustom2Attributes(ref data, input.ToString());
				
				if (data != null && data.Length > 0)
				{
					// Set the returned strings as AutoComplete candidates.
					custom2CandidateList.ReplaceCandidateList(data);
				}

				iAutoCompleteDropDownCustom2.ResetEnumerator();
            }
		}

		private void buttonMatter_Click(object sender, System.EventArgs e)
		{
			ShowMatterLookup();
		}

		private void buttonClient_Click(object sender, System.EventArgs e)
		{
			ShowClientLookup();
		}

		#endregion

        #region "locations"
        //should allow user to select the weldaVo Workspace/Folder directly if they do not want to search
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            BrowseWorkSiteLocation(0);
        }
        /// <summary>
        /// Rebuilds databasesList from the database menu. In every loop the last subitem is
        /// excluded from the count. When "all" becomes checked, every database is checked and
        /// added. Otherwise the registry's saved names are restored, or the first DMS preferred
        /// database when the registry returns null.
        /// </summary>
        private void buttonItemAllDatabases_Click(object sender, EventArgs e)
        {
            // The list is cleared first, so after the click it holds only what is checked.
            databasesList.Clear();

            DevComponents.DotNetBar.ButtonItem allbi = (DevComponents.DotNetBar.ButtonItem)sender;

            if (allbi != null)
            {
                if (allbi.Checked)
                {
                    //check only - "checked all" event will be fired - no need to loop again
                    for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                    {
                        DevComponents.DotNetBar.ButtonItem dbbi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                        if (dbbi != null)
                        {
                            dbbi.Checked = true;
                        }
                    }

                    for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                    {
                        DevComponents.DotNetBar.ButtonItem dbbi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                        if (dbbi != null && dbbi.Checked)
                        {
                            IManDatabase db = (IManDatabase)dbbi.Tag;
                            if (db != null)
                            {
                                this.databasesList.Add(db);
                            }
                        }
                    }
                }
                else
                {
                    //uncheck the databases
                    this.ResetCheckedState(false);

                    //check favorite
                    if (this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count > 0)
                    {
                        // Each saved name is compared exactly with the item text. The first
                        // matching item is checked and its database added, and the search moves on
                        // to the next name.
                        string[] selectedDatabases = RegistryHandler.ReadSelectedDatabases();
                        if (selectedDatabases != null)
                        {
                            //check the selected databases - from registry
                            foreach (string selectedDatabase in selectedDatabases)
                            {
                                for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                                {
                                    DevComponents.DotNetBar.ButtonItem dbbi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                                    if (dbbi != null && dbbi.Text == selectedDatabase)
                                    {
                                        dbbi.Checked = true;
                                        IManDatabase db = (IManDatabase)dbbi.Tag;
                                        if (db != null)
                                        {                                            
                                            this.databasesList.Add(db);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //check the selected databases - from dms prefereneces
                            ArrayList preferredDatabases = this.GetPreferredDatabase();
                            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
                            {                                
                                DevComponents.DotNetBar.ButtonItem dbbi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                                if (dbbi != null && preferredDatabases != null && preferredDatabases.Count > 0)
                                {
                                    // Only the first preferred name is used. With several sessions
                                    // it carries the alias, for example "DB1 (Server)", so it must
                                    // match item text written in that form.
                                    string preferredDatabase = preferredDatabases[0] as string;
                                    if (dbbi.Text == preferredDatabase)
                                    {
                                        dbbi.Checked = true;
                                        IManDatabase db = (IManDatabase)dbbi.Tag;
                                        if (db != null)
                                        {
                                            this.databasesList.Add(db);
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
        /// Returns a list with at most one name: the preferred database of the first session that
        /// has one. The list is empty when dms is null or when reading the sessions throws.
        /// </summary>
        private ArrayList GetPreferredDatabase()
        {
            ArrayList preferredDBs = new ArrayList(10); ;
            if (dms == null)
            {
                return preferredDBs;
            }
            try {
                List<IManSession> iSessions = dms.Sessions; // get all the sessions

                int sesCount = iSessions.Count;

                foreach (IManSession session in iSessions)
                {
                    IManDatabase db = session.PreferredDatabase;
                    if (db != null)
                    {
                        string result = db.Name;
                        // if there is a preferred Database, there should be only one preferred database, but only one, get the first one
                        if (sesCount > 1)
                        {
                            // With more than one session, the session alias is appended so
                            // databases of the same name can be told apart, for example "Docs
                            // (Main)".
                            result = result + " (" + session.Alias + ")";
                        }

                        preferredDBs.Add(result);
                        break;
                    }
                }
            } catch {
                Log.Add(0, "Exception ", "GetPreferredDatabase");
            }
            return preferredDBs;
        }

        /// <summary>
        /// Handles a click on one database. It clears "all", counts the checked databases, and
        /// warns and re-checks the clicked item when none are left. Then it rebuilds databasesList
        /// and sets "all" again if every database is checked.
        /// </summary>
        private void Locations_Click(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem locationitem = (DevComponents.DotNetBar.ButtonItem)sender;

            //clicking on indiviual listitem - after allchecked - typically should not fire this function
            if (locationitem != null)
            {
                this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = false;             
            }

            //if all unchecked then - warn and keep the clicked item checked
            int dbCount = 0;
            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                DevComponents.DotNetBar.ButtonItem bi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];
                if (bi != null && bi.Checked)
                {
                    dbCount++;
                }
            }

            // dbCount is not updated after the re-check. With 3 databases all unchecked, the
            // clicked one is checked again and added, and "all" stays unchecked because 0 is not
            // 3.
            if (dbCount == 0)
            {
                MessageBox.Show(WorkSiteEmailManagement.Properties.Resources.UncheckAllDatabases, WorkSiteEmailManagement.Properties.Resources.WorkSite_SubMenu_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                if (locationitem != null)
                {
                    locationitem.Checked = true;
                }
            }

            databasesList.Clear();
            for (int i = 0; i < this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1; i++)
            {
                DevComponents.DotNetBar.ButtonItem bi = (DevComponents.DotNetBar.ButtonItem)this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems[i];

                //add the selected database only
                if (bi != null && bi.Checked)
                {
                    IManDatabase db = (IManDatabase)bi.Tag;
                    if (db != null)
                    {
                        this.databasesList.Add(db);
                    }
                }
            }

            // With 4 subitems, that is 3 databases plus the last item, and all 3 checked, dbCount
            // of 3 equals 4 minus 1, so "all" is checked.
            if (dbCount == this.sendAndFileSearchBoxControl1.DATABASE_LOCATIONS.SubItems.Count - 1)
            {
                this.sendAndFileSearchBoxControl1.ALLDATABASES_LOCATION.Checked = true;
            }            
        }
        #endregion
    }
}
