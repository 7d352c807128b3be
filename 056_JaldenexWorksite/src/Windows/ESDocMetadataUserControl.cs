/*
 * Lets the user choose which document metadata columns are shown, and in what order, by moving
 * columns between an "available" list and a "selected" list. The choice is stored as XML in a
 * per-user config file, and the default file under the install root is used when that config is
 * missing or unreadable. SetCurrentSession must be called before LoadControl or ApplyChanges,
 * because both do nothing while no session is set. Loading fills the two list boxes and two
 * caption-to-attribute-id tables. The Add, Remove and Move buttons edit them in memory, and
 * ApplyChanges writes their current contents and order back to the per-user file.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;

namespace Jaldenex.Worksite.Windows
{
    public class ESDocMetadataUserControl : LocalizableESDocMetadataUserControl, ISearchPreference
    {
        #region members
        /// <summary>
        /// Set only by SetCurrentSession; while it is null, LoadControl and ApplyChanges return
        /// without doing anything.
        /// </summary>
        private IManSession imanSession = null;
        private const string CustomConfigFileDirectory = @"CustomConfiguration\";
        #endregion

        #region private members
        /// <summary>
        /// Reset reads from this file, and LoadControl uses it when the per-user file is missing or
        /// cannot be parsed.
        /// </summary>
        private string strXmlFileDefaultPath = string.Empty;
        private string strXmlConfFile = string.Empty;
        /// <summary>
        /// Holds the attribute ids read from the Selected section at load time, so
        /// FillAvailableColumns can skip them. Add and Remove do not update it.
        /// </summary>
        private ArrayList listSelected = new ArrayList();
        private WSCaptions captions = new WSCaptions();

        /// <summary>
        /// Keyed by the displayed caption, so every caption in a list must be unique. Hashtable.Add
        /// throws on a duplicate.
        /// </summary>
        private Hashtable tableSelColumns = new Hashtable(); //tableselection contain <string, imProfileAttributeID>
        private Hashtable tableAvColumns = new Hashtable(); //tableAvColumns contain <string, imProfileAttributeID>
        #endregion

        #region constructor

        public ESDocMetadataUserControl()
        {
            // Resolves both file paths before the event wiring below, so later handlers can rely
            // on them. Any failure there is swallowed and leaves the paths empty.
            InitializeFiles();

            captions.ViewType = WSCaptions.ViewTypes.DocView;
            this.btnDocReset.Click += new System.EventHandler(btnDocReset_Click);
            this.btnDocMoveUp.Click += new System.EventHandler(btnDocMoveUp_Click);
            this.btnDocMoveDn.Click += new System.EventHandler(btnDocMoveDn_Click);
            this.btnDocRemove.Click += new System.EventHandler(btnDocRemove_Click);
            this.btnDocAdd.Click += new System.EventHandler(btnDocAdd_Click);
            this.lstDocSelCols.SelectedIndexChanged += new System.EventHandler(lstDocSelCols_SelectedIndexChanged);
            this.lstDocSelCols.DoubleClick += new System.EventHandler(lstDocSelCols_DoubleClick);
            this.lstDocAvCols.SelectedIndexChanged += new System.EventHandler(lstDocAvCols_SelectedIndexChanged);
            this.lstDocAvCols.DoubleClick += new System.EventHandler(lstDocAvCols_DoubleClick);
         }

        private void InitializeFiles()
        {
            try
            {
                //Initializing Configuration File //Getting the path
                string strFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

                // Avoids a doubled separator. For example, an application data folder without a
                // trailing backslash gets "\Jaldenex" appended, and one with a trailing backslash
                // gets "Jaldenex" appended.
                if (strFolderPath.LastIndexOf(@"\") != strFolderPath.Length - 1)
                    strFolderPath = strFolderPath + @"\Jaldenex";
                else
                    strFolderPath = strFolderPath + "Jaldenex";

                if (!(Directory.Exists(strFolderPath)))
                    Directory.CreateDirectory(strFolderPath);

                // The config folder is created on first use, so the later writes of
                // DocMetadata.xml only need the file itself to be created.
                strFolderPath = strFolderPath + @"\QuickSearch\Config\";
                if (!(Directory.Exists(strFolderPath)))
                    Directory.CreateDirectory(strFolderPath);

                strXmlConfFile = strFolderPath + "DocMetadata.xml";

                //Initializing Default File
                RenreDex.ReadRegCustomClass regRead = new RenreDex.ReadRegCustomClass();
                // Stays empty if no install root is read, which makes both default paths below
                // relative to the working directory.
                string strWSInstallRootPath = string.Empty;
                if (regRead != null)
                {
                    strWSInstallRootPath = regRead.InstallRootPath;
                }

                // A copy of the default file in the CustomConfiguration folder takes precedence,
                // but only if it can actually be opened for reading.
                string strDefFileToCheck = Path.Combine(strWSInstallRootPath, CustomConfigFileDirectory, @"DefaultDocMetadata.xml");
                if (DoesCustomConfigFileExist(strDefFileToCheck))
                {
                    strXmlFileDefaultPath = strDefFileToCheck;
                }
                else
                {
                    strXmlFileDefaultPath = Path.Combine(strWSInstallRootPath, @"DefaultDocMetadata.xml");
				}
			}
            catch
            {}
        }

        /// <summary>
        /// Tests for existence by opening the file for reading. A missing file, a denied file or a
        /// bad path all give false.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                FileStream f = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                f.Close();
                return true;
            }
            catch
            {}
            return false;
        }
        #endregion

        #region ISearchPreference Members

        public void ApplyChanges()
        {
            if (imanSession == null)
                return;

            ApplyAllChanges();
        }

        private void ApplyAllChanges()
        {
            try
            {
                // A missing or malformed per-user file is replaced by an empty skeleton of the
                // form Columns containing empty Selected and Available elements. Creating the file
                // first also truncates any unparsable content.
                if (!IsXmlFileExist(strXmlConfFile))
                {
                    File.Create(strXmlConfFile).Close();
                    XmlTextWriter writer = new XmlTextWriter(strXmlConfFile, null);
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Columns");
                    writer.WriteStartElement("Selected");
                    writer.WriteEndElement();

                    writer.WriteStartElement("Available");
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    writer.Close();
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(strXmlConfFile);


                // Both sections are emptied before being refilled, so the saved file holds exactly
                // what the lists show now. Each of these calls also saves the file once.
                DeleteAllChildren("Selected", doc, strXmlConfFile);
                DeleteAllChildren("Available", doc, strXmlConfFile);

                XmlNodeList selectedNodes = doc.SelectNodes("/Columns//Selected");

                if (selectedNodes.Count > 0)
                {
                    XmlNode xnSelected = selectedNodes[0]; //Getting the first Node
                    // Walks the list in display order, so the order of property elements in
                    // Selected is the column order chosen with Move Up and Move Down. The
                    // attribute id is looked up through the caption.
                    for (int j = 0; j < lstDocSelCols.Items.Count; j++)
                    {
                        string strColName = (string)lstDocSelCols.Items[j];
                        imProfileAttributeID profileAttrID = (imProfileAttributeID)tableSelColumns[strColName];

                        XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "property", "");
                        XmlAttribute idattribute = doc.CreateAttribute("attributeid");
                        // Stored as a decimal integer, which matches the base-10 parse in the Fill
                        // methods when the file is read back.
                        idattribute.Value = Convert.ToInt32(profileAttrID).ToString();
                        XmlAttribute descriptionattribute = doc.CreateAttribute("Description");
                        descriptionattribute.Value = strColName;
                        newNode.Attributes.Append(idattribute);
                        newNode.Attributes.Append(descriptionattribute);

                        xnSelected.AppendChild(newNode);
                    }
                }

                XmlNodeList availableNodes = doc.SelectNodes("/Columns//Available");
                if (availableNodes.Count > 0)
                {
                    XmlNode xnAvailable = availableNodes[0]; //Getting the first Node

                    for (int j = 0; j < lstDocAvCols.Items.Count; j++)
                    {
                        string strColName = (string)lstDocAvCols.Items[j];
                        imProfileAttributeID profileAttrID = (imProfileAttributeID)tableAvColumns[strColName];

                        XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "property", "");
                        XmlAttribute idattribute = doc.CreateAttribute("attributeid");
                        idattribute.Value = Convert.ToInt32(profileAttrID).ToString();
                        XmlAttribute descriptionattribute = doc.CreateAttribute("Description");
                        descriptionattribute.Value = strColName;
                        newNode.Attributes.Append(idattribute);
                        newNode.Attributes.Append(descriptionattribute);

                        xnAvailable.AppendChild(newNode);
                    }

                }
                // Any exception above is swallowed, so a failed write leaves the file as it was at
                // the last save, possibly with the sections already emptied.
                doc.Save(strXmlConfFile);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the first element with this tag name at any depth. RemoveAll drops its attributes
        /// as well as its children, and the document is saved at once to the given file.
        /// </summary>
        private void DeleteAllChildren(string sectionName, XmlDocument doc, string fileToSave)
        {
            try
            {
                XmlNodeList nl = doc.GetElementsByTagName(sectionName);
                if (nl.Count == 0)
                    return;

                nl.Item(0).RemoveAll();
                doc.Save(fileToSave);
            }
            catch
            { }
        }

        public void SetCurrentSession(IManSession _session)
        {
            imanSession = _session;
            // Throws NullReferenceException on a null session, before any control state is
            // changed.
            captions.Database = _session.PreferredDatabase;
        }

        public void LoadControl()
        {
            if (imanSession == null)
                return;

            string strXmlToread = string.Empty;

            // Uses the per-user file only if it exists and parses as XML; otherwise it falls back
            // to the default file.
            if (IsXmlFileExist(strXmlConfFile))
                strXmlToread = strXmlConfFile;
            else
                strXmlToread = strXmlFileDefaultPath;

            InitializeSettings(strXmlToread);

        }
        private void InitializeSettings(string strXmlToread)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strXmlToread, settings);
                if (reader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                // All five collections are cleared together, because the lists and the tables must
                // stay in step for the caption lookups in Add, Remove and ApplyAllChanges.
                lstDocAvCols.Items.Clear();
                lstDocSelCols.Items.Clear();
                listSelected.Clear();
                tableAvColumns.Clear();
                tableSelColumns.Clear();
                
                // Selected must be filled first, because it fills listSelected, and
                // FillAvailableColumns uses that to drop ids that are already selected.
                FillSelectedColumns(doc);
                FillAvailableColumns(doc);

                reader.Close();

                // The first available item gets the initial selection; the first selected item is
                // used only when nothing is available.
                if (lstDocAvCols.Items.Count > 0)
                {
                    lstDocAvCols.SelectedIndex = 0;
                    btnDocAdd.Enabled = true;
                }
                else if (lstDocSelCols.Items.Count > 0)
                {
                    lstDocSelCols.SelectedIndex = 0;
                    btnDocRemove.Enabled = true;
                }
            }
            catch
            { }
        }

        private void FillAvailableColumns(XmlDocument doc)
        {
            try
            {
                // Matches property elements under an Available element at any depth below the root
                // Columns element.
                XmlNodeList nl = doc.SelectNodes("/Columns//Available/property");

                imProfileAttributeID profileAttributeID;
                foreach (XmlNode attrNode in nl)
                {
                    // A property without an attributeid attribute, or with a non-numeric value,
                    // throws, and the catch then stops the rest of the list from loading.
                    profileAttributeID = (imProfileAttributeID)Convert.ToInt32(attrNode.Attributes["attributeid"].Value, 10);

                    string strCaption = string.Empty;
                    // An id listed in both sections appears only in the selected list.
                    if (!listSelected.Contains(profileAttributeID))
                    {
                        WSCaptions.CaptionDataTypes cdtype = WSCaptions.CaptionDataTypes.DataType_BSTR;
                        captions.GetCaptionFromProfileAttributeID(profileAttributeID, out strCaption, out cdtype);

                        lstDocAvCols.Items.Add(strCaption);
                        // A caption already present in the table makes Add throw after the list
                        // item was added, and every later property is skipped.
                        tableAvColumns.Add(strCaption, profileAttributeID);
                    }
                }
            }
            catch
            { }
        }

        private void FillSelectedColumns(XmlDocument doc)
        {
            try
            {
                // Properties are read in file order, which becomes the initial display order of
                // the selected list.
                XmlNodeList nl = doc.SelectNodes("/Columns//Selected/property");
                imProfileAttributeID profileAttributeID;

                foreach (XmlNode attrNode in nl)
                {
                    profileAttributeID = (imProfileAttributeID)Convert.ToInt32(attrNode.Attributes["attributeid"].Value, 10);
                    string strCaption = string.Empty;
                    WSCaptions.CaptionDataTypes cdtype = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    captions.GetCaptionFromProfileAttributeID(profileAttributeID, out strCaption, out cdtype);

                    lstDocSelCols.Items.Add(strCaption);
                    // Also records the id for the Available filter, which compares boxed enum
                    // values by value.
                    listSelected.Add(profileAttributeID);
                    tableSelColumns.Add(strCaption, profileAttributeID);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns true only when the file exists and loads as an XmlDocument, and false when it is
        /// absent or fails to parse.
        /// </summary>
        private bool IsXmlFileExist(string strPath)
        {
            bool IsLegalXml = true;

            try
            {
                FileInfo fileInfo = new FileInfo(strPath);
                if (!fileInfo.Exists)
                {
                    return !IsLegalXml;
                }

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the file.
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(strPath);
                }
                catch
                {
                    IsLegalXml = false;
                }

            }
            catch
            {}
            return IsLegalXml;
        }
        #endregion

        #region events

        private void btnDocAdd_Click(object sender, System.EventArgs e)
        {
            AddDoc();
        }

        private void AddDoc()
        {
            try
            {
                // Both collections reflect the current selection of the available list, index for
                // index.
                ListBox.SelectedIndexCollection lbi = lstDocAvCols.SelectedIndices;
                ListBox.SelectedObjectCollection lbo = lstDocAvCols.SelectedItems;

                int count = lbi.Count;
                int lastIndex = 0;

                // Copies each selected caption and its id into the selected list and table first,
                // and remembers the index of the last selected item.
                for (int i = 0; i < count; i++)
                {
                    lstDocSelCols.Items.Add(lbo[i]);
                    imProfileAttributeID attrId = (imProfileAttributeID)tableAvColumns[lbo[i]];
                    lastIndex = lbi[i];
                    tableSelColumns.Add(lbo[i], attrId);
                }

                // Walks backwards, because each removal shrinks the live selection collection, and
                // removing the highest position first keeps the lower indexes pointing at the same
                // items.
                for (int i = count - 1; i >= 0; i--)
                {
                    string strValue = (string)lbo[i];
                    lstDocAvCols.Items.Remove(strValue);
                    tableAvColumns.Remove(strValue);
                }

                // Reselects the item that slid into the last removed position, or the first item
                // if the removed one was last. For example, with A, B, C and only C selected,
                // lastIndex is 2, which equals the new count of 2, so A is selected. If the list
                // is now empty, SetSelected throws and the catch ignores it after the move has
                // already happened.
                if (lastIndex == lstDocAvCols.Items.Count)
                    lstDocAvCols.SetSelected(0, true);
                else
                    lstDocAvCols.SetSelected(lastIndex, true);
            }
            catch (Exception ex)
            {
                string strMessage = ex.Message.ToString();
            }
        }

        private void btnDocRemove_Click(object sender, System.EventArgs e)
        {
            RemoveDoc();
        }

        /// <summary>
        /// Mirror of AddDoc, moving the selected captions and their ids from the selected list back
        /// to the available list.
        /// </summary>
        private void RemoveDoc()
        {
            try
            {
                ListBox.SelectedIndexCollection lbi = lstDocSelCols.SelectedIndices;
                ListBox.SelectedObjectCollection lbo = lstDocSelCols.SelectedItems;

                int lastIndex = 0;
                int count = lbi.Count;


                for (int i = 0; i < count; i++)
                {
                    lstDocAvCols.Items.Add(lbo[i]);
                    imProfileAttributeID attrId = (imProfileAttributeID)tableSelColumns[lbo[i]];
                    tableAvColumns.Add(lbo[i], attrId);
                    lastIndex = lbi[i];
                }


                // Uses the same reverse walk as AddDoc, so the live selection collection stays
                // valid while items are removed.
                for (int i = count - 1; i >= 0; i--)
                {
                    string strValue = (string)lbo[i];
                    lstDocSelCols.Items.Remove(strValue);
                    tableSelColumns.Remove(strValue);
                }

                if (lastIndex == lstDocSelCols.Items.Count)
                    lstDocSelCols.SetSelected(0, true);
                else
                    lstDocSelCols.SetSelected(lastIndex, true);

                // Add is left enabled only while fewer than two columns remain selected.
                if (lstDocSelCols.Items.Count < 2)
                {
                    btnDocAdd.Enabled = true;
                }
                else
                {
                    btnDocAdd.Enabled = false;
                }
            }
            catch
            { }
        }

        private void btnDocReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reloads both lists from the default file only. The per-user file keeps the
                // previous choice until ApplyChanges saves again.
                InitializeSettings(strXmlFileDefaultPath);
            }
            catch
            { }
        }

        private void btnDocMoveDn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A move past the end is ignored. Swapping only reorders the captions, so the
                // caption-keyed tables need no change.
                if (lstDocSelCols.SelectedIndex == lstDocSelCols.Items.Count - 1)
                    return;

                int selIndex = lstDocSelCols.SelectedIndex;
                string first = (string)lstDocSelCols.SelectedItem;
                string second = lstDocSelCols.Items[selIndex + 1].ToString();

                lstDocSelCols.Items[selIndex + 1] = first;
                lstDocSelCols.Items[selIndex] = second;

                // Setting SelectedIndex on a multi-select list adds to the selection instead of
                // replacing it, so the old index is explicitly deselected and the new one
                // reselected.
                lstDocSelCols.SelectedIndex = lstDocSelCols.SelectedIndex + 1;

                lstDocSelCols.SetSelected(selIndex, false);
                lstDocSelCols.SetSelected(selIndex + 1, true);
            }
            catch
            { }
        }

        private void btnDocMoveUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A move above the top is ignored, and the selection is then shifted in the same
                // way as in Move Down.
                if (lstDocSelCols.SelectedIndex == 0)
                    return;
                int selIndex = lstDocSelCols.SelectedIndex;
                string first = (string)lstDocSelCols.SelectedItem;
                string second = lstDocSelCols.Items[selIndex - 1].ToString();

                lstDocSelCols.Items[selIndex - 1] = first;
                lstDocSelCols.Items[selIndex] = second;

                lstDocSelCols.SelectedIndex = lstDocSelCols.SelectedIndex - 1;

                lstDocSelCols.SetSelected(selIndex, false);
                lstDocSelCols.SetSelected(selIndex - 1, true);
            }
            catch
            { }
        }

        /// <summary>
        /// Only the last assignment to each button counts. Add needs at least one available item
        /// selected, Remove needs at least one selected column highlighted, and the Move buttons
        /// need exactly one highlighted column that is not already at the end it would move
        /// towards.
        /// </summary>
        private void lstDocAvCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                int avSelCount = lstDocAvCols.SelectedIndices.Count;
                int selColCount = lstDocSelCols.Items.Count;

                if (lstDocAvCols.SelectedIndex >= 0)
                {
                    btnDocAdd.Enabled = true;
                }
                else
                {
                    btnDocAdd.Enabled = false;
                }

                if (lstDocSelCols.Items.Count <= 0)
                {
                    btnDocRemove.Enabled = false;
                }
                else
                {
                    btnDocRemove.Enabled = true;
                }
                bool bEnabled = lstDocAvCols.SelectedIndices.Count > 0;
                btnDocAdd.Enabled = bEnabled;

                int selectedCount = lstDocSelCols.SelectedIndices.Count;

                bEnabled = (selectedCount > 0);
                bool bSingleSel = (selectedCount == 1);

                btnDocMoveUp.Enabled = (bSingleSel && (!lstDocSelCols.GetSelected(0)));
                btnDocMoveDn.Enabled = (bSingleSel && (!lstDocSelCols.GetSelected(lstDocSelCols.Items.Count - 1)));
                btnDocRemove.Enabled = (bEnabled);
            }
            catch
            { }
        }

        /// <summary>
        /// Uses the same button rules as the available list's handler, so the button states do not
        /// depend on which list raised the event.
        /// </summary>
        private void lstDocSelCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                int avSelCount = lstDocAvCols.SelectedIndices.Count;
                int selColCount = lstDocSelCols.Items.Count;

                if (lstDocAvCols.SelectedIndex >= 0)
                {
                    btnDocAdd.Enabled = true;
                }
                else
                {
                    btnDocAdd.Enabled = false;
                }

                if (lstDocSelCols.Items.Count <= 0)
                {
                    btnDocRemove.Enabled = false;
                }
                else
                {
                    btnDocRemove.Enabled = true;
                }
                bool bEnabled = lstDocAvCols.SelectedIndices.Count > 0;
                btnDocAdd.Enabled = bEnabled;

                int selectedCount = lstDocSelCols.SelectedIndices.Count;

                bEnabled = (selectedCount > 0);
                bool bSingleSel = (selectedCount == 1);

                btnDocMoveUp.Enabled = (bSingleSel && (!lstDocSelCols.GetSelected(0)));
                btnDocMoveDn.Enabled = (bSingleSel && (!lstDocSelCols.GetSelected(lstDocSelCols.Items.Count - 1)));
                btnDocRemove.Enabled = (bEnabled);
            }
            catch
            { }
        }

        /// <summary>
        /// Double-clicking an available column adds the current selection, just as the Add button
        /// does.
        /// </summary>
        private void lstDocAvCols_DoubleClick(object sender, System.EventArgs e)
        {
            AddDoc();
        }

        /// <summary>
        /// Double-clicking a selected column sends the current selection back to the available
        /// list, just as the Remove button does.
        /// </summary>
        private void lstDocSelCols_DoubleClick(object sender, System.EventArgs e)
        {
            RemoveDoc();
        }
        #endregion
    }
}
