/*
 * Lets the user choose and order the columns of an email view by moving captions between an
 * available and a selected list box, and stores the choice as XML. The constructor works out two
 * paths: a per-user file under the application data folder and a default under the install root,
 * preferring a copy in the custom configuration folder when it can be opened. LoadControl reads
 * the per-user file when it parses and the default otherwise, filling both lists and two
 * hashtables that map each caption to its attribute ID; Reset reloads the default. ApplyChanges
 * rewrites the per-user file from the two lists in their on-screen order. LoadControl and
 * ApplyChanges do nothing until SetCurrentSession has supplied a session, which also gives the
 * caption lookup its database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Common;
using RenreDex;

namespace Jaldenex.Worksite.Windows
{
    public class ESEmailMiniProfile : LocalizableESEmailMiniProfile, ISearchPreference
    {
        /// <summary>
        /// Null until SetCurrentSession runs; LoadControl and ApplyChanges return at once while it
        /// is null.
        /// </summary>
        IManSession imanSession = null;
        /// <summary>
        /// Appended to the install root by plain string concatenation, so the root must already end
        /// in a backslash for the path to be well formed.
        /// </summary>
        const string CustomConfigFileDirectory = @"CustomConfiguration\";

        /// <summary>
        /// Default profile read when no valid per-user file exists and whenever Reset is clicked;
        /// set by InitializeFiles.
        /// </summary>
        private string strXmlFileDefaultPath = string.Empty;
        /// <summary>
        /// Per-user profile, read by LoadControl when it parses as XML and rewritten by
        /// ApplyAllChanges.
        /// </summary>
        private string strXmlConfFile = string.Empty;

        /// <summary>
        /// Attribute IDs taken from the Selected section during a load; FillAvailableColumns skips
        /// any ID found here so a column never shows on both sides, which is why the selected side
        /// must be filled first.
        /// </summary>
        ArrayList listSelected = new ArrayList();

        /// <summary>
        /// Turns attribute IDs into display captions; set to the email view here and given the
        /// session's preferred database in SetCurrentSession.
        /// </summary>
        WSCaptions captions = new WSCaptions();

        /// <summary>
        /// Caption-to-ID map for every entry in the selected list, kept in step with it by AddDoc
        /// and RemoveDoc and used by ApplyAllChanges to write IDs back. Keys are captions, so two
        /// IDs with the same caption make Hashtable.Add throw and end the fill.
        /// </summary>
        Hashtable tableSelColumns = new Hashtable();
        /// <summary>
        /// Caption-to-ID map for the available list, kept in step with it the same way as
        /// tableSelColumns.
        /// </summary>
        Hashtable tableAvColumns = new Hashtable();

        #region Constructors

        /// <summary>
        /// Only the file paths are resolved here; the lists stay empty until LoadControl or Reset
        /// reads a profile.
        /// </summary>
        public ESEmailMiniProfile()
        {
            InitializeFiles();
            captions.ViewType = WSCaptions.ViewTypes.EmailView;

            btnEmailReset.Click += new EventHandler(btnEmailReset_Click);
            btnEmailMoveUp.Click += new EventHandler(btnEmailMoveUp_Click);
            btnEmailMoveDn.Click += new EventHandler(btnEmailMoveDn_Click);
            btnEmailRemove.Click += new EventHandler(btnEmailRemove_Click);
            btnEmailAdd.Click += new EventHandler(btnEmailAdd_Click);
            lsEmailSelCols.SelectedIndexChanged += new EventHandler(lsEmailSelCols_SelectedIndexChanged);
            lsEmailSelCols.DoubleClick += new EventHandler(lsEmailSelCols_DoubleClick);
            lstEmailAvCols.SelectedIndexChanged += new EventHandler(lstEmailAvCols_SelectedIndexChanged);
            lstEmailAvCols.DoubleClick += new EventHandler(lstEmailAvCols_DoubleClick);
        }
        #endregion

        #region File Path Utility Method

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : InitializeFiles
        // Description : Initializes the xml config files with proper values
        //               This method will first check to see if there is an existing mini profile xml in the
        //               local documents and settings folder.  If there is not then it will use the install directory
        //               copy.
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeFiles()
        {
            // An exception here is swallowed and leaves any path not yet assigned as an empty
            // string.
            try
            {
                string strConfDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Adds a separator only when the folder path lacks a trailing one, so
                // "...\Roaming" and "...\Roaming\" both give "...\Roaming\" plus the subfolder
                // name.
                if (strConfDir.LastIndexOf(@"\") != (strConfDir.Length - 1))
                    strConfDir += @"\Jaldenex";
                else
                    strConfDir += @"Jaldenex";

                if (!System.IO.Directory.Exists(strConfDir))
                    System.IO.Directory.CreateDirectory(strConfDir);

                strConfDir += @"\QuickSearch\Config\";
                if (!System.IO.Directory.Exists(strConfDir))
                    System.IO.Directory.CreateDirectory(strConfDir);
                // Only the path is fixed here; the file itself is first written by
                // ApplyAllChanges.
                strXmlConfFile = strConfDir + "EmailMiniProfile.xml";

                ReadRegCustomClass rReg = new ReadRegCustomClass();
                string strPath = string.Empty;
                // If InstallRootPath is null or empty, both default candidates below become paths
                // relative to the current directory.
                if (rReg != null)
                    strPath = rReg.InstallRootPath;

                string strXmlCustomConfigFile = strPath + CustomConfigFileDirectory + "DefaultEmailMiniProfile.xml";
                // The custom copy is used only when it can actually be opened for reading;
                // otherwise the plain default beside the install root is used.
                if (DoesCustomConfigFileExist(strXmlCustomConfigFile) == true)
                {
                    strXmlFileDefaultPath = strXmlCustomConfigFile;
                }
                else
                {
                    strXmlFileDefaultPath = strPath + "DefaultEmailMiniProfile.xml";
                }

            }
            catch
            {
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : DoesCustomConfigFileExist
        // Description : Text file path which we need to check
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private bool DoesCustomConfigFileExist(string strPath)
        {
            // Opens the file read-only and closes it at once, so any failure (missing, locked,
            // access denied or malformed path) returns false; this tests readability rather than
            // bare existence.
            try
            {
                FileStream shortcutRead = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                shortcutRead.Close();
                return true;
            }
            catch
            {
            }
            return false;
        }
        #endregion

        public void ApplyChanges()
        {
            // Without a session the control was never loaded, so nothing is written.
            if (imanSession == null)
                return;
            
                ApplyAllChanges();
        }

        #region Save-OnClose Methods

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : ApplyAllChanges
        // Description : Saves the current Add/Remove settings from the listboxes
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void ApplyAllChanges()
        {
            // Every exception is swallowed. DeleteAllChildren saves after each section it clears,
            // so a failure later in this method leaves the file on disk with emptied sections.
            try
            {
                // A missing or unparsable per-user file is replaced with a skeleton holding empty
                // Selected and Available elements under a Columns root, so the lookups below find
                // both sections.
                if (IsXmlFileExist(strXmlConfFile) == false)
                {
                    File.Create(strXmlConfFile).Close();
                    XmlTextWriter xtr = new XmlTextWriter(strXmlConfFile, null);
                    xtr.WriteStartDocument();
                    xtr.WriteStartElement("Columns");
                    xtr.WriteStartElement("Selected");
                    xtr.WriteEndElement();
                    xtr.WriteStartElement("Available");
                    xtr.WriteEndElement();
                    xtr.WriteEndElement();
                    xtr.Close();
                }

                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external resources such as a DTD.
                doc.XmlResolver = null;
                doc.Load(strXmlConfFile);

                // Old entries are removed first so the loops below rebuild each section instead of
                // appending to it.
                DeleteAllChildren("Selected", doc, strXmlConfFile);
                DeleteAllChildren("Available", doc, strXmlConfFile);

                // "//" matches a Selected element at any depth below Columns; only the first match
                // receives entries.
                XmlNodeList selList = doc.SelectNodes("/Columns//Selected");
                if (selList.Count > 0)
                {
                    XmlNode node = selList[0];
                    // Items are written in list box order, which is how MoveUp and MoveDn changes
                    // persist.
                    for (int i = 0; i < lsEmailSelCols.Items.Count; i++)
                    {
                        String strCaption = (String)lsEmailSelCols.Items[i];
                        // A caption absent from the table yields null, and unboxing it to the enum
                        // throws, ending the save.
                        imProfileAttributeID iDAttribute = (imProfileAttributeID)tableSelColumns[strCaption];
                        XmlNode child = doc.CreateNode(XmlNodeType.Element, "property", "");

                        XmlAttribute attributeid = doc.CreateAttribute("attributeid");
                        // The ID is stored as a decimal integer string, so an enum value of 25
                        // becomes "25", which the Fill methods read back with Convert.ToInt32 in
                        // base 10.
                        int iAttributeIDValue = Convert.ToInt32(iDAttribute);
                        attributeid.Value = iAttributeIDValue.ToString();

                        XmlAttribute desc = doc.CreateAttribute("Description");
                        desc.Value = strCaption;

                        child.Attributes.Append(attributeid);
                        child.Attributes.Append(desc);
                        node.AppendChild(child);
                    }
                }

                // Same rebuild for the Available section from the available list and
                // tableAvColumns.
                XmlNodeList unSelList = doc.SelectNodes("/Columns//Available");
                if (unSelList.Count > 0)
                {
                    XmlNode node = unSelList[0];
                    for (int i = 0; i < lstEmailAvCols.Items.Count; i++)
                    {
                        String strCaption = (String)lstEmailAvCols.Items[i];
                        imProfileAttributeID iDAttribute = (imProfileAttributeID)tableAvColumns[strCaption];
                        XmlNode child = doc.CreateNode(XmlNodeType.Element, "property", "");

                        XmlAttribute attributeid = doc.CreateAttribute("attributeid");
                        int iAttributeIDValue = Convert.ToInt32(iDAttribute);
                        attributeid.Value = iAttributeIDValue.ToString();

                        XmlAttribute desc = doc.CreateAttribute("Description");
                        desc.Value = strCaption;

                        child.Attributes.Append(attributeid);
                        child.Attributes.Append(desc);
                        node.AppendChild(child);
                    }
                }

                doc.Save(strXmlConfFile);
            }
            catch { }
        }
        #endregion

        // method implementation for the ISearchPreference interface
        public void SetCurrentSession(IManSession _session)
        {
            // Must run before LoadControl or ApplyChanges do anything; a null session throws here
            // when its database is read.
            imanSession = _session;
            captions.Database = _session.PreferredDatabase;
        }


        public void LoadControl()
        {
            if (imanSession == null)
                return;

            string toOpen = string.Empty;

            // IsXmlFileExist requires the file to load as XML, so a corrupt per-user file falls
            // back to the default.
            if (IsXmlFileExist(strXmlConfFile))
            {
                toOpen = strXmlConfFile;
            }
            else
            {
                toOpen = strXmlFileDefaultPath;
            }
            InitializeSettings(toOpen);
        }

        #region Event Handlers

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : lstEmailAvCols_SelectedIndexChanged
        // Description : Event handler for selecting an item from the available columns list box
        /////////////////////////////////////////////////////////////////////////////////////////////////
        void lstEmailAvCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The early Add and Remove assignments are overwritten below. Net result: Add is
            // enabled when any available item is selected, Remove when any selected-list item is
            // selected, and MoveUp or MoveDn only when exactly one selected-list item is chosen
            // and it is not already first or last.
            try
            {
                if (lstEmailAvCols.SelectedIndex >= 0)
                    btnEmailAdd.Enabled = true;
                else
                    btnEmailAdd.Enabled = false;

                if (lsEmailSelCols.Items.Count <= 0)
                    btnEmailRemove.Enabled = false;
                else
                    btnEmailRemove.Enabled = true;

                bool bAddItemsEnabled = lstEmailAvCols.SelectedIndices.Count > 0;
                btnEmailAdd.Enabled = bAddItemsEnabled;

                int iCount = lsEmailSelCols.SelectedIndices.Count;
                bool bRemoveItemsEnabled = iCount > 0;

                bool bOneItemSelected = (iCount == 1);

                // Because && short-circuits, GetSelected runs only when one item is selected, so
                // the list is non-empty and indexes 0 and Count - 1 are valid.
                btnEmailMoveUp.Enabled = (bOneItemSelected && !lsEmailSelCols.GetSelected(0));

                btnEmailMoveDn.Enabled = (bOneItemSelected && !lsEmailSelCols.GetSelected(lsEmailSelCols.Items.Count - 1));

                btnEmailRemove.Enabled = bRemoveItemsEnabled;
            }
            catch { }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : lsEmailSelCols_SelectedIndexChanged
        // Description : Event handler for selecting an item from the selected columns list box
        /////////////////////////////////////////////////////////////////////////////////////////////////
        void lsEmailSelCols_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same button logic as the available-list handler, so both lists leave the buttons in
            // the same state whichever one changed.
            try
            {

                if (lstEmailAvCols.SelectedIndex >= 0)
                    btnEmailAdd.Enabled = true;
                else
                    btnEmailAdd.Enabled = false;

                if (lsEmailSelCols.Items.Count <= 0)
                    btnEmailRemove.Enabled = false;
                else
                    btnEmailRemove.Enabled = true;

                bool bAddItemsEnabled = lstEmailAvCols.SelectedIndices.Count > 0;
                btnEmailAdd.Enabled = bAddItemsEnabled;

                int iCount = lsEmailSelCols.SelectedIndices.Count;
                bool bRemoveItemsEnabled = iCount > 0;

                bool bOneItemSelected = (iCount == 1);

                btnEmailMoveUp.Enabled = (bOneItemSelected && !lsEmailSelCols.GetSelected(0));

                btnEmailMoveDn.Enabled = (bOneItemSelected && !lsEmailSelCols.GetSelected(lsEmailSelCols.Items.Count - 1));

                btnEmailRemove.Enabled = bRemoveItemsEnabled;

            }
            catch { }
        }
        #endregion

        #region XML Node Deletion Utility Method

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : DeleteAllChildren
        // Description : Utility function to delete all the children of a Parent Node in a
        //               given XML Document
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void DeleteAllChildren(String sectionName, XmlDocument doc, String fileToSave)
        {
            try
            {
                // GetElementsByTagName matches the name anywhere in the document; only the first
                // match is cleared, and RemoveAll drops its attributes along with its children.
                XmlNodeList sectionList = doc.GetElementsByTagName(sectionName);
                if (sectionList.Count == 0)
                    return;

                sectionList.Item(0).RemoveAll();
                // The document is saved to disk straight after clearing, before any new entries
                // are added.
                doc.Save(fileToSave);
            }
            catch { }
        }
        #endregion

        #region Control Event Handlers

        private void btnEmailAdd_Click(object sender, EventArgs e)
        {
            AddDoc();
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : AddDoc
        // Description : This method is called to move the selected available columns into the
        //               selected columns listbox
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void AddDoc()
        {
            try
            {
                // SelectedIndices and SelectedItems stay tied to the list's current selection, so
                // both are read before any item is removed.
                ListBox.SelectedIndexCollection sic = lstEmailAvCols.SelectedIndices;

                ListBox.SelectedObjectCollection soc = lstEmailAvCols.SelectedItems;
                int count = sic.Count;
                int tmp = 0;
                // First pass copies each selected caption and its ID to the selected side; tmp
                // ends as the index of the last selected item.
                for (int i = 0; i < count; i++)
                {
                    lsEmailSelCols.Items.Add(soc[i]);
                    imProfileAttributeID iDAttribute = (imProfileAttributeID)tableAvColumns[soc[i]];
                    tmp = sic[i];
                    tableSelColumns.Add(soc[i], iDAttribute);
                }
                // Removal runs back to front so the remaining indexes into the shrinking selection
                // stay valid.
                for (int i = count - 1; i >= 0; i--)
                {
                    string strVal = (string)soc[i];
                    lstEmailAvCols.Items.Remove(strVal);
                    tableAvColumns.Remove(strVal);
                }

                // Re-selects the item that moved into the last removed slot, or wraps to the top
                // at the end. With A, B, C and C (index 2) added, two items remain, tmp equals the
                // count and index 0 is selected; adding B (index 1) selects index 1, now C. An
                // emptied list makes SetSelected throw, which is swallowed.
                if (tmp == (lstEmailAvCols.Items.Count))
                    lstEmailAvCols.SetSelected(0, true);
                else
                    lstEmailAvCols.SetSelected(tmp, true);
            }
            catch { }
        }

        private void btnEmailRemove_Click(object sender, EventArgs e)
        {
            RemoveDoc();
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : RemoveDoc
        // Description : This method is called to remove the selected columns from the
        //               selected columns listbox
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void RemoveDoc()
        {
            try
            {
                // Mirror of AddDoc: selected captions and their IDs move back to the available
                // list and table, removal runs back to front, and the selection moves to the
                // following item or wraps to 0.
                ListBox.SelectedIndexCollection sic = lsEmailSelCols.SelectedIndices;

                ListBox.SelectedObjectCollection soc = lsEmailSelCols.SelectedItems;
                int tmp = 0;
                int dbRows = sic.Count;
                for (int i = 0; i < dbRows; i++)
                {
                    lstEmailAvCols.Items.Add(soc[i]);
                    imProfileAttributeID iDAttribute = (imProfileAttributeID)tableSelColumns[soc[i]];
                    tableAvColumns.Add(soc[i], iDAttribute);
                    tmp = sic[i];
                }
                for (int i = dbRows - 1; i >= 0; i--)
                {
                    string strVal = (string)soc[i];
                    lsEmailSelCols.Items.Remove(strVal);
                    tableSelColumns.Remove(strVal);
                }

                if (tmp == lsEmailSelCols.Items.Count)
                    lsEmailSelCols.SetSelected(0, true);
                else
                    lsEmailSelCols.SetSelected(tmp, true);
            }
            catch { }
        }

        private void btnEmailReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Reloads the default profile into the lists only; the per-user file stays
                // unchanged until ApplyChanges.
                InitializeSettings(strXmlFileDefaultPath);
            }
            catch { }
        }


        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : InitializeSettings
        // Description : After all the prerequisites are succesful, this method is called to initialize the 
        //               different GUI elements that make up this property page
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeSettings(string strXmlToread)
        {
            try
            {
                // Whitespace nodes are skipped so only elements reach the XPath lookups.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader xmlReader = XmlReader.Create(strXmlToread, settings);

                if (xmlReader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(xmlReader);

                // Both lists, both tables and listSelected are cleared so a reload replaces the
                // previous state instead of adding to it.
                lstEmailAvCols.Items.Clear();
                lsEmailSelCols.Items.Clear();
                tableAvColumns.Clear();
                tableSelColumns.Clear();
                listSelected.Clear();

                // Selected must be filled first because FillAvailableColumns relies on
                // listSelected to drop columns already chosen.
                FillSelectedColumns(doc);
                FillAvailableColumns(doc);

                xmlReader.Close();

                // Pre-selects the first available entry, or the first selected entry if nothing is
                // available, which fires the selection handlers and sets the buttons.
                if (lstEmailAvCols.Items.Count > 0)
                {
                    lstEmailAvCols.SelectedIndex = 0;
                    btnEmailAdd.Enabled = true;
                }
                else if (lsEmailSelCols.Items.Count > 0)
                {
                    lsEmailSelCols.SelectedIndex = 0;
                    btnEmailRemove.Enabled = true;
                }
            }
            catch { }
        }

        // Method for filling available list box
        private void FillAvailableColumns(XmlDocument doc)
        {
            try
            {
                XmlNodeList unselectedColumnList = doc.SelectNodes("/Columns//Available/property");
                foreach (XmlNode node in unselectedColumnList)
                {
                    // A property without an attributeid attribute throws here; the single outer
                    // catch then stops the fill, so the following nodes are not listed.
                    string strAttribute = node.Attributes["attributeid"].Value;

                    //the column can only be displayed if it is translateable. Therefor the
                    // translation is imbedded in the implementation of GetCaptionFromProfileAttributeID
                    imProfileAttributeID attribID = (imProfileAttributeID)Convert.ToInt32(strAttribute, 10);
                    string strCaption = string.Empty;
                    // Skips an ID already in the Selected section, so a file listing a column in
                    // both sections shows it only once.
                    if (listSelected.Contains(attribID))
                    {
                        continue;
                    }
                    WSCaptions.CaptionDataTypes type = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    captions.GetCaptionFromProfileAttributeID(attribID, out strCaption, out type);
                    lstEmailAvCols.Items.Add(strCaption);
                    // The caption returned by the lookup becomes both the visible text and the
                    // table key.
                    tableAvColumns.Add(strCaption, attribID);
                }
            }
            catch { }
        }

        // Method for filling selected list box
        private void FillSelectedColumns(XmlDocument doc)
        {
            try
            {
                XmlNodeList selectedColumnList = doc.SelectNodes("/Columns//Selected/property");

                foreach (XmlNode node in selectedColumnList)
                {
                    // Same per-node parsing as FillAvailableColumns, with the same effect that one
                    // bad node stops the rest.
                    string strAttribute = node.Attributes["attributeid"].Value;

                    //the column can only be displayed if it is translateable. Therefor the
                    // translation is imbedded in the implementation of GetCaptionFromProfileAttributeID
                    imProfileAttributeID attribID = (imProfileAttributeID)Convert.ToInt32(strAttribute, 10);
                    string strCaption = string.Empty;
                    WSCaptions.CaptionDataTypes type = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    captions.GetCaptionFromProfileAttributeID(attribID, out strCaption, out type);

                    lsEmailSelCols.Items.Add(strCaption);
                    // Recorded so FillAvailableColumns can skip this ID.
                    listSelected.Add(attribID);
                    tableSelColumns.Add(strCaption, attribID);
                }
            }
            catch { }
        }
        #endregion


        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        // Method     : IsXmlFileExist
        // Description : This method is used to determine whether the expected xml has already
        // been created on the user machine
        ///////////////////////////////////////////////////////////////////////////////////////////////////////
        private bool IsXmlFileExist(string strPath)
        {
            // Returns false when the file is missing or fails to load as XML, and true when it
            // loads.
            bool bXmlExist = true;
            try
            {
                FileInfo fi = new FileInfo(strPath);
                if (!fi.Exists)
                {
                    return !bXmlExist;
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    try
                    {
                        doc.Load(strPath);
                    }
                    catch
                    {
                        bXmlExist = false;
                    }
                }
            }
            catch
            {
            }
            return bXmlExist;
        }

        private void btnEmailMoveDn_Click(object sender, EventArgs e)
        {
            try
            {
                // Swaps the selected entry with the one below by writing both strings back. The
                // tables are keyed by caption, so they need no change. Example: A, B, C with B
                // selected becomes A, C, B with the selection on B at index 2.
                if (lsEmailSelCols.SelectedIndex == lsEmailSelCols.Items.Count - 1)
                    return;

                int idx = lsEmailSelCols.SelectedIndex;

                string currItem = (string)lsEmailSelCols.SelectedItem;


                string nextItem = lsEmailSelCols.Items[idx + 1].ToString();

                lsEmailSelCols.Items[idx + 1] = (object)currItem;
                lsEmailSelCols.Items[idx] = (object)nextItem;

                lsEmailSelCols.SelectedIndex = lsEmailSelCols.SelectedIndex + 1;
                // Clearing the old index and setting the new one leaves only the moved item
                // selected, even when the list allows several selections.
                lsEmailSelCols.SetSelected(idx, false);
                lsEmailSelCols.SetSelected(idx + 1, true);

            }
            catch
            {
            }
        }

        private void btnEmailMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of MoveDn: swaps with the entry above, so A, B, C with B selected becomes
                // B, A, C with the selection at index 0.
                if (lsEmailSelCols.SelectedIndex == 0)
                    return;

                int idx = lsEmailSelCols.SelectedIndex;

                string currItem = (string)lsEmailSelCols.SelectedItem;

                string preItem = lsEmailSelCols.Items[idx - 1].ToString();

                lsEmailSelCols.Items[idx - 1] = (object)currItem;
                lsEmailSelCols.Items[idx] = (object)preItem;

                lsEmailSelCols.SelectedIndex = lsEmailSelCols.SelectedIndex - 1;
                lsEmailSelCols.SetSelected(idx, false);
                lsEmailSelCols.SetSelected(idx - 1, true);

            }
            catch
            {
            }
        }

        /// <summary>
        /// A double-click moves the current selection to the selected list, the same as the Add
        /// button.
        /// </summary>
        void lstEmailAvCols_DoubleClick(object sender, EventArgs e)
        {
            AddDoc();
        }

        /// <summary>
        /// A double-click moves the current selection back to the available list, the same as the
        /// Remove button.
        /// </summary>
        void lsEmailSelCols_DoubleClick(object sender, EventArgs e)
        {
            RemoveDoc();
        }
    }
}
