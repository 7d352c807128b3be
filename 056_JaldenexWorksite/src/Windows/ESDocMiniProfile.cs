/*
 * Lets the user pick which document profile columns appear, and in what order, by moving captions
 * between an available list and a selected list. The choice is kept in a per-user XML file under
 * the application data folder. When that file is missing or will not parse, a default file from
 * the install root is used, and a copy under the custom configuration folder takes precedence
 * there. The list boxes hold caption strings only; two caption-to-attribute-ID tables link each
 * caption back to its attribute so ApplyChanges can write IDs. SetCurrentSession must run before
 * LoadControl or ApplyChanges does anything, and nearly every failure is swallowed by empty catch
 * blocks.
 */
using System;
using System.Windows.Forms;

using Com.Jaldenex.WorkSite.weldaVo;

using System.IO;
using System.Xml;
using System.Collections;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using RenreDex;


/// <summary>
/// The namespace hold all the controls used for enhanced quick search
/// </summary>
namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Class inheridted from usercontrol used as a user control in QuickSearchControl
    /// </summary>
	public class ESDocMiniProfile : LocalizableESDocMiniProfile,ISearchPreference
    {
        /// <summary>
        /// Stays null until SetCurrentSession; while null, LoadControl and ApplyChanges return
        /// without doing anything.
        /// </summary>
        private IManSession imanSession;
        /// <summary>
        /// Set by InitializeFiles; read by LoadControl when the user file is unusable and by the
        /// reset button.
        /// </summary>
        private string strXmlFileDefaultPath = string.Empty;
        /// <summary>
        /// Full path of the per-user DocMiniProfile.xml; ApplyAllChanges creates the file on first
        /// save.
        /// </summary>
        private string strXmlConfFile = string.Empty;
        private const string CustomConfigFileDirectory = @"CustomConfiguration\";
        /// <summary>
        /// Attribute IDs read from the Selected section at load time, used only so
        /// FillAvailableColumns skips them; Add and Remove do not update it.
        /// </summary>
        private ArrayList listSelected = new ArrayList();
        private Jaldenex.Worksite.Common.WSCaptions captions = new Jaldenex.Worksite.Common.WSCaptions();
        /// <summary>
        /// Maps each caption in lstDocSelCols to its attribute ID; tableAvColumns does the same for
        /// lstDocAvCols. Captions are the keys, so Hashtable.Add throws if two attributes share a
        /// caption, and the calling loop's catch then stops the fill at that point.
        /// </summary>
        private Hashtable tableSelColumns= new Hashtable();
        private Hashtable tableAvColumns = new Hashtable();

        
        /// <summary>
        /// Constructor
        /// </summary>
        public ESDocMiniProfile()
		{
            // Fixes both file paths before any load; the session and caption database are supplied
            // later through SetCurrentSession.
            InitializeFiles();
            captions.ViewType = WSCaptions.ViewTypes.DocView;
            btnDocReset.Click += new EventHandler(btnDocReset_Click);
            btnDocMoveUp.Click += new EventHandler(btnDocMoveUp_Click);
            btnDocMoveDn.Click += new EventHandler(btnDocMoveDn_Click);
            btnDocRemove.Click += new EventHandler(btnDocRemove_Click);
            btnDocAdd.Click += new EventHandler(btnDocAdd_Click);
            // Double-clicking an item has the same effect as the Add or Remove button for that
            // list.
            lstDocSelCols.SelectedIndexChanged += new EventHandler(lstDocSelCols_SelectedIndexChanged);
            lstDocSelCols.DoubleClick += new EventHandler(lstDocSelCols_DoubleClick);
            lstDocAvCols.SelectedIndexChanged += new EventHandler(lstDocAvCols_SelectedIndexChanged);
            lstDocAvCols.DoubleClick += new EventHandler(lstDocAvCols_DoubleClick);            

		}

       
        
        
        #region Private Methods
        private void InitializeFiles()
        {
            
            try
            {
                //initializing the default paths
                string DataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Adds a separator only when the folder path lacks a trailing backslash, so
                // "C:\Data" and "C:\Data\" both become "C:\Data\Jaldenex".
                if (DataPath.LastIndexOf("\\") != (DataPath.Length - 1))
                    DataPath += @"\Jaldenex";
                else
                    DataPath += "Jaldenex";

                // Each level is created separately so the later QuickSearch\Config folder has an
                // existing parent.
                if (!Directory.Exists(DataPath))
                    Directory.CreateDirectory(DataPath);

                DataPath += @"\QuickSearch\Config\";

                if (!Directory.Exists(DataPath))
                    Directory.CreateDirectory(DataPath);
                strXmlConfFile = DataPath + "DocMiniProfile.xml";

                // If the install root comes back empty, Path.Combine below yields paths relative
                // to the current directory.
                ReadRegCustomClass regClass = new ReadRegCustomClass();

                string strInstallRootPath = string.Empty;
                if (regClass != null)
                    strInstallRootPath = regClass.InstallRootPath;

                // Gives <root>\CustomConfiguration\DefaultDocMiniProfile.xml; the trailing
                // backslash in the constant does not double the separator.
                string strXmlFileCustomPath = System.IO.Path.Combine(strInstallRootPath, CustomConfigFileDirectory, "DefaultDocMiniProfile.xml");
                // A custom default is used only if it can be opened for reading; whether its
                // content is valid XML is not checked here.
                if (DoesCustomConfigFileExist(strXmlFileCustomPath) == true)
                {
                    strXmlFileDefaultPath = strXmlFileCustomPath;
                }
                else
                {
                    strXmlFileDefaultPath = System.IO.Path.Combine(strInstallRootPath, "DefaultDocMiniProfile.xml");

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the file opens for read access; a missing, locked or
        /// access-denied file gives false.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                FileStream fileStream = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fileStream.Close();
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// True only when the file exists and XmlDocument can load it, so a malformed file counts
        /// as absent and LoadControl falls back to the default.
        /// </summary>
        private bool IsXmlFileExist(string strPath)
        {
            bool bIsXmlExist = true;
            try
            {
                FileInfo fileInfo = new FileInfo(strPath);
                if (fileInfo.Exists == false)
                    return !bIsXmlExist;

                //check whether the XmlFile is vbalid or not
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                xmlDoc.XmlResolver = null;

                try
                {
                    xmlDoc.Load(strPath);
                }
                catch
                {
                    bIsXmlExist = false;
                }
            }
            catch
            {
            }
            return bIsXmlExist;
        }

        /// <summary>
        /// Reads every property under an Available element below the Columns root and skips IDs
        /// already placed in the selected list, so it must run after FillSelectedColumns. The
        /// display caption comes from WSCaptions for the ID; the file's Description attribute is
        /// not read.
        /// </summary>
        private void FillAvailableColumns(XmlDocument doc)
        {
            try
            {                
                foreach (XmlNode xmlAvNode in doc.SelectNodes(@"/Columns//Available/property"))
                {
                    // A missing or non-numeric attributeid throws, and the catch ends the loop;
                    // entries added before it remain.
                    imProfileAttributeID iProAttXmlID = (imProfileAttributeID)Convert.ToInt32(xmlAvNode.Attributes["attributeid"].Value, 10);
                    string strDesc = string.Empty;
                    if (!listSelected.Contains(iProAttXmlID))
                    {
                        Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes dataType = Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes.DataType_BSTR;
                        captions.GetCaptionFromProfileAttributeID(iProAttXmlID, out strDesc, out dataType);
                        lstDocAvCols.Items.Add(strDesc);
                        tableAvColumns.Add(strDesc, iProAttXmlID);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the Selected entries in file order, which becomes the column order shown in
        /// lstDocSelCols.
        /// </summary>
        private void FillSelectedColumns(XmlDocument doc)
        {
            try
            {
                foreach (XmlNode xmlSelNode in doc.SelectNodes(@"/Columns//Selected/property"))
                {
                    imProfileAttributeID iProAttXmlID = (imProfileAttributeID)Convert.ToInt32(xmlSelNode.Attributes["attributeid"].Value , 10);
                    string strDesc = string.Empty;
                    Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes dataType = Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes.DataType_BSTR;
                    captions.GetCaptionFromProfileAttributeID(iProAttXmlID, out strDesc, out dataType);
                    lstDocSelCols.Items.Add(strDesc);
                    // Recorded so the Available pass does not list this attribute a second time.
                    listSelected.Add(iProAttXmlID);
                    tableSelColumns.Add(strDesc, iProAttXmlID);
                }
            }
            catch
            {
            }
        }

        
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves the current lists to the per-user file; does nothing until a session has been set.
        /// </summary>
        public void ApplyChanges()
        {
            if (imanSession == null)
                return;

                   
            ApplyAllChanges();
        }

        
        /// <summary>
        /// Rewrites the per-user file from both list boxes. A missing or unparsable file is first
        /// replaced by a skeleton with empty Selected and Available sections. Both sections are
        /// then emptied and refilled in on-screen order, so the file's Selected order is the order
        /// the user arranged.
        /// </summary>
        private void ApplyAllChanges()
        {
            try
            {
                if (IsXmlFileExist(strXmlConfFile) == false)
                {
                    // Create makes or truncates the file and closes it again before the writer
                    // opens the same path.
                    File.Create(strXmlConfFile).Close();
                    XmlTextWriter tWriter = new XmlTextWriter(strXmlConfFile, null);
                    tWriter.WriteStartDocument();
                    tWriter.WriteStartElement("Columns");
                    tWriter.WriteStartElement("Selected");
                    tWriter.WriteEndElement();
                    tWriter.WriteStartElement("Available");
                    tWriter.WriteEndElement();
                    tWriter.WriteEndElement();
                    tWriter.Close();
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(strXmlConfFile);
                // DeleteAllChildren saves the file after each clearing, so the emptied sections
                // are already on disk before the rebuild starts.
                DeleteAllChildren("Selected",doc, strXmlConfFile);
                DeleteAllChildren("Available",doc, strXmlConfFile);

                // Only the first Selected element is filled.
                XmlNodeList xmlNodeListSelected = doc.SelectNodes(@"/Columns//Selected");
                if (xmlNodeListSelected.Count > 0)
                {
                    XmlNode xmlSelectedNode = xmlNodeListSelected[0];

                    for (int iSelection = 0; iSelection < lstDocSelCols.Items.Count; iSelection++)
                    {
                        string strDescSel = (string)lstDocSelCols.Items[iSelection];
                        // The ID is looked up by caption; a caption missing from the table makes
                        // this unboxing cast throw, the catch skips the final Save, and the file
                        // keeps the emptied sections.
                        imProfileAttributeID attrid = (imProfileAttributeID)tableSelColumns[strDescSel];

                        // Each entry becomes <property attributeid="n" Description="caption"/>,
                        // the same shape the Fill methods read.
                        XmlNode propertyChild = doc.CreateNode(XmlNodeType.Element, "property", "");
                        XmlAttribute AttributeID = doc.CreateAttribute("attributeid");
                        AttributeID.Value = ((int)attrid).ToString();
                        XmlAttribute Description = doc.CreateAttribute("Description");
                        Description.Value = strDescSel;

                        propertyChild.Attributes.Append(AttributeID);
                        propertyChild.Attributes.Append(Description);
                        xmlSelectedNode.AppendChild(propertyChild);
                    }
                }

                XmlNodeList xmlNodeListAvailable = doc.SelectNodes(@"/Columns//Available");
                if (xmlNodeListAvailable.Count > 0)
                {
                    XmlNode xmlAvailableNode = xmlNodeListAvailable[0];

                    for (int iAvail = 0; iAvail < lstDocAvCols.Items.Count; iAvail++)
                    {
                        string strDescAvail = (string)lstDocAvCols.Items[iAvail];
                        imProfileAttributeID attrid = (imProfileAttributeID)tableAvColumns[strDescAvail];

                        XmlNode propertyChild = doc.CreateNode(XmlNodeType.Element, "property", "");
                        XmlAttribute AttributeID = doc.CreateAttribute("attributeid");
                        AttributeID.Value = ((int)attrid).ToString();
                        XmlAttribute Description = doc.CreateAttribute("Description");
                        Description.Value = strDescAvail;

                        propertyChild.Attributes.Append(AttributeID);
                        propertyChild.Attributes.Append(Description);
                        xmlAvailableNode.AppendChild(propertyChild);
                    }
                }
                doc.Save(strXmlConfFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes every child node and attribute from the first element with the given tag name
        /// anywhere in the document, then saves to the given path.
        /// </summary>
        private void DeleteAllChildren(string sectionName, XmlDocument doc ,string fileToSave)
        {
            try
            {
                XmlNodeList nodeList = doc.GetElementsByTagName(sectionName);
                if (nodeList.Count == 0)
                    return;

                XmlNode node = nodeList.Item(0);
                if (null != node)
                    node.RemoveAll();

                doc.Save(fileToSave);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Must precede LoadControl; the session's preferred database is what WSCaptions uses to
        /// turn attribute IDs into captions.
        /// </summary>
        public void SetCurrentSession(Com.Jaldenex.WorkSite.weldaVo.IManSession _session)
        {
            imanSession = _session;
            captions.Database = _session.PreferredDatabase;

        }

        /// <summary>
        /// Loads the lists from the per-user file when it exists and parses, otherwise from the
        /// default file found by InitializeFiles.
        /// </summary>
        public void LoadControl()
        {
            if (imanSession == null)
                return;
            string strFilePath = string.Empty;
            if (IsXmlFileExist(strXmlConfFile))
            {
                strFilePath = strXmlConfFile;
            }
            else
            {
                strFilePath = strXmlFileDefaultPath;
            }
            InitializeSettings(strFilePath);
            
        }

        /// <summary>
        /// Replaces all list and table contents with the given file's data. All five collections
        /// are cleared first; without this, reloading would append duplicates and Hashtable.Add
        /// would throw on captions already present. A missing or malformed file throws here and the
        /// lists keep their previous contents.
        /// </summary>
        private void InitializeSettings(string strXmlToread)
        {
            try
            {
                //using xml reader for ignoring white space
                XmlReaderSettings settings = new XmlReaderSettings();
                // Skipping whitespace keeps formatting text out of the loaded document, so only
                // property elements are visited.
                settings.IgnoreWhitespace = true;
                XmlReader xmlReader = XmlReader.Create(strXmlToread, settings);

                if (xmlReader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(xmlReader);

                lstDocAvCols.Items.Clear();
                lstDocSelCols.Items.Clear();
                listSelected.Clear();
                tableAvColumns.Clear();
                tableSelColumns.Clear();
                FillSelectedColumns(doc);
                FillAvailableColumns(doc);
                xmlReader.Close();

                // Preselects the first available item, or else the first selected item, and
                // enables the matching button. Setting SelectedIndex also raises the
                // SelectedIndexChanged handler, which recomputes every button state.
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
            {
            }

        }

        #endregion

        #region Control Event Handlers
        /// <summary>
        /// Reloads the lists from the default file; the per-user file is unchanged until
        /// ApplyChanges.
        /// </summary>
        private void btnDocReset_Click(object sender, EventArgs e)
        {
            try
            {
                InitializeSettings(strXmlFileDefaultPath);
            }
            catch
            {
            }
        }

        private void btnDocAdd_Click(object sender, System.EventArgs e)
        {
            AddDoc();
        }
        /// <summary>
        /// Moves the highlighted available captions to the end of the selected list in selection
        /// order, then removes them from the available side. Removal runs from the last selected
        /// entry back to the first, because SelectedIndices and SelectedItems reflect the list as
        /// it is now, and removing from the end keeps the lower positions valid. Example: with
        /// [A,B,C,D] and only D highlighted, lastIndexSelected is 3, the list becomes [A,B,C] with
        /// count 3, so the selection moves to index 0.
        /// </summary>
        private void AddDoc()
        {
            try
            {
                try
                {
                    ListBox.SelectedIndexCollection ctrlIC = lstDocAvCols.SelectedIndices;
                    ListBox.SelectedObjectCollection ctrlOC = lstDocAvCols.SelectedItems;

                    int count = ctrlIC.Count;
                    int lastIndexSelected = 0;

                    for (int iCount = 0; iCount < count; iCount++)
                    {
                        lstDocSelCols.Items.Add(ctrlOC[iCount]);
                        imProfileAttributeID attrid = (imProfileAttributeID)tableAvColumns[ctrlOC[iCount]];
                        lastIndexSelected = ctrlIC[iCount];
                        // Hashtable.Add throws if the caption is already a key, and the inner
                        // catch ends the move at that point.
                        tableSelColumns.Add(ctrlOC[iCount], attrid);
                    }

                    for (int iRemove = count - 1; iRemove >= 0; iRemove--)
                    {
                        string strDesc = (string)ctrlOC[iRemove];
                        lstDocAvCols.Items.Remove(strDesc);
                        tableAvColumns.Remove(strDesc);
                    }
                    if (lastIndexSelected == lstDocAvCols.Items.Count)
                    {
                        lstDocAvCols.SetSelected(0, true);
                    }
                    else
                    {
                        lstDocAvCols.SetSelected(lastIndexSelected, true);
                    }
                }
                catch (Exception exception)
                {
                    string strExc = exception.Message.ToString();
                }
            }
            catch
            {
            }
        }

        private void btnDocRemove_Click(object sender, System.EventArgs e)
        {
            RemoveDoc();
        }
        /// <summary>
        /// Mirror of AddDoc for the selected list: moved captions are appended to the end of the
        /// available list rather than returned to their earlier place, and the same end-to-start
        /// removal and wrap-to-first selection apply.
        /// </summary>
        private void RemoveDoc()
        {
            try
            {
                ListBox.SelectedIndexCollection ctrlIC = lstDocSelCols.SelectedIndices;
                ListBox.SelectedObjectCollection ctrlOC = lstDocSelCols.SelectedItems;

                int lastIndexSelected = 0;
                int count = ctrlIC.Count;
                
                for (int iCount = 0; iCount < count; iCount++)
                {
                    lstDocAvCols.Items.Add(ctrlOC[iCount]);
                    imProfileAttributeID attrid = (imProfileAttributeID)tableSelColumns[ctrlOC[iCount]];
                    tableAvColumns.Add(ctrlOC[iCount], attrid);
                    lastIndexSelected = ctrlIC[iCount];
                }

                for (int iRemove = count - 1; iRemove >= 0; iRemove--)
                {
                    string strDesc = (string)ctrlOC[iRemove];
                    lstDocSelCols.Items.Remove(strDesc);
                    tableSelColumns.Remove(strDesc);

                }
                if (lastIndexSelected == lstDocSelCols.Items.Count)
                {
                    lstDocSelCols.SetSelected(0, true);
                }
                else
                {
                    lstDocSelCols.SetSelected(lastIndexSelected, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shares its logic with the available-list handler, so both lists drive the same button
        /// rules. The first two if/else blocks are overridden by the assignments after them. In the
        /// end, Add is enabled when any available item is highlighted, Remove when any selected
        /// item is highlighted, and Move Up or Down only when exactly one is highlighted and it is
        /// not already at that end. Example: with [A,B,C] and only C highlighted, Up is enabled and
        /// Down is not.
        /// </summary>
        private void lstDocSelCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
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

                bool bEnable = (lstDocAvCols.SelectedIndices.Count > 0);
                btnDocAdd.Enabled = bEnable;

                int count = lstDocSelCols.SelectedIndices.Count;
                bEnable = (count > 0);
                bool bOne = (count == 1);
                // The && short-circuits when the count is not one, so GetSelected is never called
                // with index -1 on an empty list.
                btnDocMoveUp.Enabled = (bOne && !lstDocSelCols.GetSelected(0));
                btnDocMoveDn.Enabled = (bOne && !lstDocSelCols.GetSelected(lstDocSelCols.Items.Count - 1));

                btnDocRemove.Enabled = bEnable;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same computation as lstDocSelCols_SelectedIndexChanged, run when the highlight in the
        /// available list changes.
        /// </summary>
        private void lstDocAvCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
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

                bool bEnable = (lstDocAvCols.SelectedIndices.Count > 0);
                btnDocAdd.Enabled = bEnable;

                int count = lstDocSelCols.SelectedIndices.Count;
                bEnable = (count > 0);
                bool bOne = (count == 1);
                btnDocMoveUp.Enabled = (bOne && !lstDocSelCols.GetSelected(0));
                btnDocMoveDn.Enabled = (bOne && !lstDocSelCols.GetSelected(lstDocSelCols.Items.Count - 1));

                btnDocRemove.Enabled = bEnable;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the highlighted caption with the one below it and moves the highlight with it, so
        /// [A,B,C] with B highlighted becomes [A,C,B] with B highlighted at index 2. Only strings
        /// move, and tableSelColumns is keyed by caption, so no table needs updating.
        /// </summary>
        private void btnDocMoveDn_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (lstDocSelCols.SelectedIndex == lstDocSelCols.Items.Count - 1)
                    return;

                int index = lstDocSelCols.SelectedIndex;
                string temp = (string)lstDocSelCols.SelectedItem;

                string temp1 = lstDocSelCols.Items[index + 1].ToString();

                lstDocSelCols.Items[index + 1] = temp;
                lstDocSelCols.Items[index] = temp1;

                lstDocSelCols.SelectedIndex = lstDocSelCols.SelectedIndex + 1;

                // Clears the old position and selects the new one, leaving only the moved item
                // highlighted.
                lstDocSelCols.SetSelected(index, false);
                lstDocSelCols.SetSelected(index + 1, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Upward counterpart of btnDocMoveDn_Click; returns without change when the first item is
        /// highlighted.
        /// </summary>
        private void btnDocMoveUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (lstDocSelCols.SelectedIndex == 0)
                    return;

                int index = lstDocSelCols.SelectedIndex;
                string temp = (string)lstDocSelCols.SelectedItem;
                string temp1 = lstDocSelCols.Items[index - 1].ToString();

                lstDocSelCols.Items[index - 1] = temp;
                lstDocSelCols.Items[index] = temp1;
                lstDocSelCols.SelectedIndex = lstDocSelCols.SelectedIndex - 1;

                lstDocSelCols.SetSelected(index, false);
                lstDocSelCols.SetSelected(index - 1, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Double-clicking an available caption runs the same move as the Add button.
        /// </summary>
        private void lstDocAvCols_DoubleClick(object sender, System.EventArgs e)
        {
            AddDoc();
        }

        /// <summary>
        /// Double-clicking a selected caption runs the same move as the Remove button.
        /// </summary>
        private void lstDocSelCols_DoubleClick(object sender, System.EventArgs e)
        {
            RemoveDoc();
        }
        #endregion
    }
}
