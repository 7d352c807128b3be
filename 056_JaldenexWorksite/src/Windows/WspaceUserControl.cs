/*
 * Lets a user choose which columns a workspace view shows, with one list box of available columns
 * and one of selected columns. Each list is backed by a hashtable from list position to WSColumn,
 * read from or written to an XML section, and a hashtable from displayed caption to WSColumn, used
 * while the user edits. The constructor resolves a per-user XML file and a default XML file and
 * builds one XmlHelper for each. LoadControl, after a session is supplied, looks up captions in
 * the preferred database and fills both lists. The user file is used unless both of its sections
 * are missing. ApplyChanges rebuilds the position tables from the current list order and writes
 * both sections back to the per-user file only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Windows.Properties;
using RenreDex;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Summary description for WspaceUserControl.
    /// </summary>
    public class WspaceUserControl : LocalizableWspaceUserControl, ISearchPreference
    {
        #region Variable declarations

        /// <summary>
        /// Position-to-WSColumn table for the available section; LoadTablefromNode replaces it when
        /// loading, and HandleWspaceTab rebuilds it from list order before saving.
        /// </summary>
        private System.Collections.Hashtable tableWspaceAvIndexToProperty = new System.Collections.Hashtable();
        private System.Collections.Hashtable tableWspaceSelIndexToProperty = new System.Collections.Hashtable();
        /// <summary>
        /// Caption-to-WSColumn lookup that add, remove and save rely on; its keys must match the
        /// list box captions exactly, and Hashtable.Add throws on a duplicate caption.
        /// </summary>
        private System.Collections.Hashtable tableWspaceAvCaptionToProperty = new System.Collections.Hashtable();
        private System.Collections.Hashtable tableWspaceSelCaptionToProperty = new System.Collections.Hashtable();
        private string strProperty = string.Empty;

        //strings are populated in constructor from XmlHelper class
        private string AvXMLSection = string.Empty;
        /// <summary>
        /// Section names come from the per-user parser but are also used against the default
        /// parser, so both files must use the same section names.
        /// </summary>
        private string SelXMLSection = string.Empty;
        private string WspaceXMLFilePath = string.Empty;
        private string DefaultWspaceXMLFilePath = string.Empty;
        /// <summary>
        /// The per-user parser is both read and written; the default parser below is only read, for
        /// fallback and Reset.
        /// </summary>
        private XmlHelper WspacexmlParser;
        private XmlHelper DefaultWspacexmlParser;
        /// <summary>
        /// Subfolder under the install root that is checked first for a customized default file.
        /// </summary>
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";

        private System.Collections.Generic.Dictionary<imProfileAttributeID, string> captionMap;
        /// <summary>
        /// Set in LoadControl and passed to every caption lookup, so the lists cannot be filled
        /// before LoadControl runs with a connected session.
        /// </summary>
        private IManDatabase preferredDb;
        /// <summary>
        /// Created in LoadControl; LoadWspaceSettings uses it outside its try blocks, so an earlier
        /// call throws into the caller's catch and nothing is loaded.
        /// </summary>
        private WSCaptions captions;
        /// <summary>
        /// Receives the data-type out value of each caption lookup; LoadControl starts it as
        /// DataType_BSTR.
        /// </summary>
        private WSCaptions.CaptionDataTypes dtType;

        /// <summary>
        /// Set by SetCurrentSession or the SetSession property; LoadControl returns silently while
        /// it is null.
        /// </summary>
        public IManSession _Session;

        #endregion Variable declarations

        #region Constructors/Initializations

        /// <summary>
        /// Constructor for WspaceUserControl class.
        /// </summary>
        public WspaceUserControl()
            : base()
        {
            // Event wiring shares this try with the file setup, so an exception from building
            // either XmlHelper leaves every button and list handler unattached, and the catch
            // discards it.
            try
            {
                #region Get Files

                // Must run before the parsers are built because it fills both path fields; if it
                // fails, the paths stay empty and the parsers get empty paths.
                InitializeFiles();

                WspacexmlParser = new XmlHelper(WspaceXMLFilePath);
                DefaultWspacexmlParser = new XmlHelper(DefaultWspaceXMLFilePath);

                AvXMLSection = WspacexmlParser.AvString;
                SelXMLSection = WspacexmlParser.SelString;
                strProperty = WspacexmlParser.PropString;

                #endregion Get Files

                #region INIT UI Events

                // Handlers are attached here in code; double-clicking a list does the same as the
                // Add or Remove button.
                btnWspaceReset.Click += new System.EventHandler(this.btnWspaceReset_Click);
                btnWspaceMoveUp.Click += new System.EventHandler(this.btnWspaceMoveUp_Click);
                btnWspaceMoveDn.Click += new System.EventHandler(this.btnWspaceMoveDn_Click);
                lstWspaceSelCols.SelectedIndexChanged += new System.EventHandler(this.lstWspaceSelCols_SelectedIndexChanged);
                lstWspaceSelCols.DoubleClick += new EventHandler(this.lstWspaceSelCols_DoubleClick);
                btnWspaceRemove.Click += new System.EventHandler(this.btnWspaceRemove_Click);
                btnWspaceAdd.Click += new System.EventHandler(this.btnWspaceAdd_Click);
                lstWspaceAvCols.SelectedIndexChanged += new System.EventHandler(this.lstWspaceAvCols_SelectedIndexChanged);
                lstWspaceAvCols.DoubleClick += new EventHandler(this.lstWspaceAvCols_DoubleClick);

                #endregion INIT UI Events

                // The Load handler is empty; the lists are filled only when LoadControl is called.
                this.Load += new EventHandler(this.WspaceUserControl_Load);

            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();

            }
        }

        /// <summary>
        /// Builds the per-user path as the application-data folder plus
        /// Jaldenex\QuickSearch\Config\, creating each level if needed. It also picks the default
        /// file from the install root, preferring the CustomConfiguration subfolder.
        /// </summary>
        private void InitializeFiles()
        {
            #region Get Files

            try
            {
                //initialize the xml file paths for the default departments and users XML files
                string path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Adds a separator only when the folder lacks a trailing one, e.g. "C:\Data" gives
                // "C:\Data\Jaldenex" and "C:\Data\" gives the same.
                if (path.LastIndexOf("\\") != path.Length - 1)
                {
                    path += @"\" + "Jaldenex";
                }
                else
                {
                    path += "Jaldenex";
                }

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                path += @"\" + "QuickSearch\\Config\\";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // This helper is built with an empty path only to read the two file-name
                // properties.
                XmlHelper helper = new XmlHelper(string.Empty);

                WspaceXMLFilePath = path + helper.WorkSpaceXMLFile;

                ReadRegCustomClass customReg = new ReadRegCustomClass();
                string installPath = string.Empty;

                if (customReg != null)
                {
                    // The install root from the registry class is the base for both default-file
                    // candidates; if it is empty, Path.Combine yields paths relative to the
                    // working directory.
                    installPath = customReg.InstallRootPath;
                }

                //search the diretory for a customized xml file, if not there then use the default
                string customConfigDirectoryPath = Path.Combine(installPath, CustomConfigFileDirectory, helper.DefaultWorkSpaceXMLFile);
                if (DoesCustomConfigFileExist(customConfigDirectoryPath))
                {
                    //if customized --> get from custom folder where it is installed
                    DefaultWspaceXMLFilePath = customConfigDirectoryPath;
                }
                else
                {
                    //if default --> get from the install directory
                    DefaultWspaceXMLFilePath = Path.Combine(installPath, helper.DefaultWorkSpaceXMLFile);
                }
            }
            catch (Exception generalException)
            {
                // On failure, any path not yet assigned stays empty.
                string msg = generalException.Message.ToString();
            }

            #endregion Get Files
        }

        /// <summary>
        /// This function checks whether a Custom configuration file exist or not (wspace.xml or  (DepartmentsUsers.xml)
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                // Existence is tested by opening the file for read and closing it at once, so a
                // file that exists but cannot be opened (locked or denied) also counts as absent
                // and the install-directory default is used.
                new FileStream(strPath, FileMode.Open, FileAccess.Read).Close();
                return true;
            }
            catch
            { }

            return false;
        }
        #endregion Constructors/Initializations

        #region Helper Functions

        /// <summary>
        /// Reads both sections from the per-user file and falls back to the default file only when
        /// both are null.
        /// </summary>
        private void FillWspaceColumns()
        {
            try
            {
                #region WorkSpace View fill

                XmlNodeList WspaceAvlist = WspacexmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                XmlNodeList WspaceSellist = WspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);

                // Because the test is "either non-null", a user file with a selected section but
                // no available section loads an empty available list, and the default file is not
                // consulted.
                if (WspaceAvlist != null || WspaceSellist != null)
                {
                    LoadWspaceSettings(WspaceAvlist, WspaceSellist);
                }
                else
                {
                    WspaceAvlist = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                    WspaceSellist = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                    LoadWspaceSettings(WspaceAvlist, WspaceSellist);
                }

                #endregion WorkSpace View fill
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        /// <summary>
        /// This function gets the Workspace view list nodes and fills the forms controls.
        /// </summary>
        /// <param name="WspaceAvlist"></param>
        /// <param name="WspaceSellist"></param>
        private void LoadWspaceSettings(XmlNodeList WspaceAvlist, XmlNodeList WspaceSellist)
        {
            //set view type
            captions.ViewType = WSCaptions.ViewTypes.WorkSpaceView;

            // Reused as the out target of every caption lookup in both loops.
            string caption = string.Empty;

            #region Selected columns

            //Selected columns
            try
            {
                // The list and both selected tables are cleared first so that a reload (Reset or
                // LoadControl) replaces entries rather than appending to them.
                lstWspaceSelCols.Items.Clear();
                tableWspaceSelIndexToProperty.Clear();
                tableWspaceSelCaptionToProperty.Clear();

                if (WspaceSellist != null)
                {
                    // The out parameter replaces the index table; the loop below reads it by int
                    // keys 0 to Count-1, so it relies on the table being keyed that way.
                    WspacexmlParser.LoadTablefromNode(WspaceSellist, out tableWspaceSelIndexToProperty);

                    // EndUpdate sits in finally so the list redraws again even when a lookup
                    // throws partway through.
                    lstWspaceSelCols.BeginUpdate();
                    try
                    {
                        #region Add caption to list
                        WSColumn cs;
                        for (int index = 0; index < tableWspaceSelIndexToProperty.Count; index++)
                        {
                            cs = new WSColumn();
                            cs = (WSColumn)tableWspaceSelIndexToProperty[index];

                            //get caption from Caption Manager (need database)
                            captions.GetCaptionFromProfileAttributeID(preferredDb,
                                cs.AttrId, out caption, out dtType);

                            // An attribute whose caption comes back empty is left out of both the
                            // list and the caption table, so the next ApplyChanges, which saves
                            // from the lists, drops it from the file.
                            if (caption.Length > 0)
                            {
                                lstWspaceSelCols.Items.Add(caption);
                                // A duplicate caption throws here; the rest of the selected list
                                // is skipped, but the available section below still loads because
                                // it has its own try.
                                tableWspaceSelCaptionToProperty.Add(caption, cs);
                            }
                        }

                        #endregion Add caption to list
                    }
                    finally
                    {
                        lstWspaceSelCols.EndUpdate();
                    }
                }
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }

            #endregion Selected columns

            #region Available fields

            //Available fields
            try
            {
                // Same clearing as for the selected side; the available load then selects its
                // first item if any.
                lstWspaceAvCols.Items.Clear();
                tableWspaceAvIndexToProperty.Clear();
                tableWspaceAvCaptionToProperty.Clear();

                if (WspaceAvlist != null)
                {
                    WspacexmlParser.LoadTablefromNode(WspaceAvlist, out tableWspaceAvIndexToProperty);

                    lstWspaceAvCols.BeginUpdate();
                    try
                    {
                        #region Add caption to list
                        WSColumn cs;
                        for (int index = 0; index < tableWspaceAvIndexToProperty.Count; index++)
                        {
                            cs = new WSColumn();
                            cs = (WSColumn)tableWspaceAvIndexToProperty[index];

                            //get caption from Catpion Manager (need database)
                            captions.GetCaptionFromProfileAttributeID(preferredDb,
                                cs.AttrId, out caption, out dtType);

                            if (caption.Length > 0)
                            {
                                lstWspaceAvCols.Items.Add(caption);
                                tableWspaceAvCaptionToProperty.Add(caption, cs);
                            }
                        }
                        #endregion Add caption to list
                    }
                    finally
                    {
                        lstWspaceAvCols.EndUpdate();
                    }

                    //set first item selected
                    if (lstWspaceAvCols.Items.Count > 0) lstWspaceAvCols.SetSelected(0, true);
                }
            }
            catch (Exception generalException)
            {
                // An available section that fails partway keeps the items added before the
                // failure.
                string msg = generalException.Message.ToString();
            }

            #endregion Available fields
        }

        /// <summary>
        /// This function handles which of the buttons (add,move,remove) to enable based on list box status.
        /// </summary>
        private void SetWspaceButtonStatus()
        {
            try
            {
                if (lstWspaceAvCols.SelectedIndex >= 0)
                {
                    btnWspaceAdd.Enabled = true;
                }
                else
                {
                    btnWspaceAdd.Enabled = false;
                }

                if (lstWspaceSelCols.Items.Count <= 0)
                {
                    btnWspaceRemove.Enabled = false;
                }
                else
                {
                    btnWspaceRemove.Enabled = true;
                }


                // Add button
                bool buttonAvailable = (lstWspaceAvCols.SelectedIndices.Count > 0);
                // Overrides the earlier Add setting: Add is enabled whenever at least one
                // available item is selected.
                btnWspaceAdd.Enabled = buttonAvailable;

                // MpveUp / MoveDn buttons
                int selectedCount = lstWspaceSelCols.SelectedIndices.Count;
                buttonAvailable = (selectedCount > 0);
                bool isSingleSelection = (selectedCount == 1);
                // Move Up is enabled only for a single selection that is not the top row, e.g.
                // three items with index 0 selected gives GetSelected(0) true and the button
                // disabled. Because && short-circuits, an empty list never reaches
                // GetSelected(Count - 1) with -1.
                btnWspaceMoveUp.Enabled = (isSingleSelection && !lstWspaceSelCols.GetSelected(0));
                btnWspaceMoveDn.Enabled = (isSingleSelection && !lstWspaceSelCols.GetSelected(lstWspaceSelCols.Items.Count - 1));

                // Remove button
                btnWspaceRemove.Enabled = buttonAvailable;

            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        #endregion Helper Functions

        #region UI Controls

        private void WspaceUserControl_Load(object sender, EventArgs e)
        {
        }

        private void lstWspaceAvCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetWspaceButtonStatus();
        }

        private void lstWspaceSelCols_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetWspaceButtonStatus();
        }

        private void AddWspace()
        {
            try
            {
                // Both collections are live views of the current selection, so the items are first
                // copied across and then removed in reverse order. Removing the last selected item
                // first keeps the lower positions in SelectedItems valid.
                ListBox.SelectedIndexCollection selIndices = lstWspaceAvCols.SelectedIndices;
                ListBox.SelectedObjectCollection selItems = lstWspaceAvCols.SelectedItems;
                int currentIndex = 0;
                int nCount = selIndices.Count;

                for (int i = 0; i < nCount; i++)
                {
                    lstWspaceSelCols.Items.Add(selItems[i]);

                    WSColumn cs = (WSColumn)tableWspaceAvCaptionToProperty[selItems[i]];

                    //add to the Wspace hashtable
                    currentIndex = selIndices[i];
                    // The caption becomes a key in the selected table; Hashtable.Add throws if it
                    // is already there, leaving the move half done.
                    tableWspaceSelCaptionToProperty.Add(selItems[i], cs);
                }

                for (int i = nCount - 1; i >= 0; i--)
                {
                    string delStr = (string)selItems[i];
                    lstWspaceAvCols.Items.Remove(delStr);

                    //remove from the Wspace hashtable
                    tableWspaceAvCaptionToProperty.Remove(delStr);
                }

                // currentIndex ends as the position of the last selected item, and the item now at
                // that position is selected; e.g. five items with index 4 moved leaves a count of
                // 4, so the selection wraps to 0. If the list becomes empty, SetSelected(0) throws
                // after the move is complete and the catch absorbs it.
                if (currentIndex == lstWspaceAvCols.Items.Count)
                {
                    lstWspaceAvCols.SetSelected(0, true);
                }
                else
                {
                    lstWspaceAvCols.SetSelected(currentIndex, true);
                }
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        private void btnWspaceAdd_Click(object sender, System.EventArgs e)
        {
            AddWspace();
        }

        private void RemoveWspace()
        {
            try
            {
                // Mirrors AddWspace in the other direction; removed captions are appended to the
                // end of the available list, not returned to their old position.
                ListBox.SelectedIndexCollection selIndices = lstWspaceSelCols.SelectedIndices;
                ListBox.SelectedObjectCollection selItems = lstWspaceSelCols.SelectedItems;
                int currentIndex = 0;
                int nCount = selIndices.Count;

                for (int i = 0; i < nCount; i++)
                {
                    lstWspaceAvCols.Items.Add(selItems[i]);

                    WSColumn cs = (WSColumn)tableWspaceSelCaptionToProperty[selItems[i]];

                    //add to the Wspace hashtable
                    tableWspaceAvCaptionToProperty.Add(selItems[i], cs);

                    currentIndex = selIndices[i];
                }

                for (int i = nCount - 1; i >= 0; i--)
                {
                    string delStr = (string)selItems[i];
                    lstWspaceSelCols.Items.Remove(delStr);

                    //removed from the Wspace hashtable
                    tableWspaceSelCaptionToProperty.Remove(delStr);
                }

                // Same reselection rule as in AddWspace, with the same wrap to 0 when the last row
                // was moved.
                if (currentIndex == lstWspaceSelCols.Items.Count)
                {
                    lstWspaceSelCols.SetSelected(0, true);
                }
                else
                {
                    lstWspaceSelCols.SetSelected(currentIndex, true);
                }
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        private void btnWspaceRemove_Click(object sender, System.EventArgs e)
        {
            RemoveWspace();
        }

        private void btnWspaceReset_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reloads only from the default file, ignoring the per-user file. Nothing is
                // persisted until ApplyChanges.
                XmlNodeList WspaceAvlist = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(AvXMLSection);
                XmlNodeList WspaceSellist = DefaultWspacexmlParser.ReadChildNodesFromXmlFile(SelXMLSection);
                LoadWspaceSettings(WspaceAvlist, WspaceSellist);
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        private void btnWspaceMoveDn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // This also returns on an empty list, where SelectedIndex (-1) equals Count - 1
                // (-1).
                if (lstWspaceSelCols.SelectedIndex == lstWspaceSelCols.Items.Count - 1)
                {
                    return;
                }

                int iIndex = lstWspaceSelCols.SelectedIndex;

                string strItem = (string)lstWspaceSelCols.SelectedItem;

                // Only the caption strings are swapped; the caption table needs no change because
                // save order is taken from list order.
                string strItemDn = lstWspaceSelCols.Items[iIndex + 1].ToString();

                lstWspaceSelCols.Items[iIndex + 1] = strItem;

                lstWspaceSelCols.Items[iIndex] = strItemDn;

                lstWspaceSelCols.SelectedIndex = lstWspaceSelCols.SelectedIndex + 1;

                // The explicit deselect and select leave the highlight on the moved caption at
                // iIndex + 1.
                lstWspaceSelCols.SetSelected(iIndex, false);

                lstWspaceSelCols.SetSelected(iIndex + 1, true);
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        private void btnWspaceMoveUp_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Top row cannot move up; the enabled state of the button already prevents this,
                // but the check guards direct calls.
                if (lstWspaceSelCols.SelectedIndex == 0)
                {
                    return;
                }

                int iIndex = lstWspaceSelCols.SelectedIndex;

                string strItem = (string)lstWspaceSelCols.SelectedItem;

                string strItemUp = lstWspaceSelCols.Items[iIndex - 1].ToString();

                lstWspaceSelCols.Items[iIndex - 1] = strItem;

                lstWspaceSelCols.Items[iIndex] = strItemUp;

                lstWspaceSelCols.SelectedIndex = lstWspaceSelCols.SelectedIndex - 1;

                lstWspaceSelCols.SetSelected(iIndex, false);

                // The selection follows the moved caption to iIndex - 1.
                lstWspaceSelCols.SetSelected(iIndex - 1, true);
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        private void lstWspaceAvCols_DoubleClick(object sender, System.EventArgs e)
        {
            AddWspace();
        }

        private void lstWspaceSelCols_DoubleClick(object sender, System.EventArgs e)
        {
            RemoveWspace();
        }

        /// <summary>
        /// Handles writing an XML file for the recently assigned columns.
        /// </summary>
        private void HandleWspaceTab()
        {
            try
            {
                // Maps AttrId to caption across both lists; Add throws if an AttrId appears twice,
                // and since the writes come last, such a failure leaves the file unchanged.
                System.Collections.Hashtable attrIDTable = new System.Collections.Hashtable();

                // The index table is rebuilt so that list position becomes the key, e.g. selected
                // [A, B, C] after moving C up gives 0→A, 1→C, 2→B.
                tableWspaceSelIndexToProperty.Clear();

                string caption;
                WSColumn cs;

                for (int index = 0; index < lstWspaceSelCols.Items.Count; index++)
                {
                    caption = (string)lstWspaceSelCols.Items[index];

                    cs = new WSColumn();
                    // A caption missing from the caption table yields null here, and reading
                    // AttrId then throws, stopping the save before anything is written.
                    cs = (WSColumn)tableWspaceSelCaptionToProperty[caption];

                    //Table written to xml
                    tableWspaceSelIndexToProperty.Add(index, cs);

                    attrIDTable.Add(cs.AttrId, caption);
                }

                tableWspaceAvIndexToProperty.Clear();

                for (int index = 0; index < lstWspaceAvCols.Items.Count; index++)
                {
                    caption = (string)lstWspaceAvCols.Items[index];

                    cs = new WSColumn();
                    cs = (WSColumn)tableWspaceAvCaptionToProperty[caption];

                    //Table written to xml
                    tableWspaceAvIndexToProperty.Add(index, cs);

                    attrIDTable.Add(cs.AttrId, caption);
                }

                // Assigned to the parser before the section writes below.
                WspacexmlParser.CaptionToPropertyTable = attrIDTable;

                //Lastly, write this xml to the necessary file
                //WorkSpace view
                WspacexmlParser.DeleteAllChildren(SelXMLSection);
                // Each section is emptied and then rewritten, the selected section first and then
                // the available one, always in the per-user file.
                WspacexmlParser.WriteTableToSectionXmlFile(SelXMLSection, tableWspaceSelIndexToProperty);

                WspacexmlParser.DeleteAllChildren(AvXMLSection);
                WspacexmlParser.WriteTableToSectionXmlFile(AvXMLSection, tableWspaceAvIndexToProperty);
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }

        #endregion UI Controls

        #region interfaces

        /// <summary>
        /// This function is used to save the recently made changes to the corresponding xml files.
        /// </summary>
        public void ApplyChanges()
        {
            // Public save entry point; it writes whatever the two lists hold now, including an
            // unsaved Reset.
            HandleWspaceTab();
        }

        public void SetCurrentSession(IManSession _session)
        {
            // Only stores the session; LoadControl must be called afterwards to fill the lists.
            _Session = _session;
        }


        /// <summary>
        /// This function populates the tables of all columns, attributes, displayed, and available columns.
        /// </summary>
        public void LoadControl()
        {
            try
            {
                // A null session returns with no message, while a disconnected session shows an
                // error and leaves the lists untouched.
                if (_Session == null) return;

                if (!_Session.Connected)
                {
                    ErrorHandling.DisplayError(this.Handle, LocalizableResources.IDS_ERR_SESSIONNOTSET);
                    return;
                }
                else
                {
                    // The database and captions must be set before FillWspaceColumns, because
                    // every caption lookup uses both.
                    preferredDb = _Session.PreferredDatabase;
                    captions = new WSCaptions();
                    captions.GetAllCaptions(preferredDb, out captionMap);

                    dtType = WSCaptions.CaptionDataTypes.DataType_BSTR;

                    FillWspaceColumns();

                    // Sets the first selection and the Add/Remove state explicitly after filling;
                    // when both lists are empty, the buttons keep their previous state.
                    if (lstWspaceAvCols.Items.Count > 0)
                    {
                        btnWspaceAdd.Enabled = true;
                        lstWspaceAvCols.SelectedIndex = 0;
                        btnWspaceRemove.Enabled = false;
                    }
                    else if (lstWspaceSelCols.Items.Count > 0)
                    {
                        btnWspaceAdd.Enabled = false;
                        lstWspaceSelCols.SelectedIndex = 0;
                        btnWspaceRemove.Enabled = true;
                    }
                }
            }
            catch (Exception generalException)
            {
                string msg = generalException.Message.ToString();
            }
        }


        #region Public members

        /// <summary>
        /// Write-only alternative to SetCurrentSession with the same effect.
        /// </summary>
        public IManSession SetSession
        {
            set
            {
                _Session = value;
            }
        }

        #endregion Public members

        #endregion interfaces
    }
}
