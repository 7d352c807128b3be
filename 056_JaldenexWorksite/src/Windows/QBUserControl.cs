/*
 * Implements the search-preference page where a user picks which profile attributes appear in the
 * query builder and puts them in order. The caller must call SetCurrentSession before LoadControl,
 * ApplyChanges or Reset will do anything, because each of them returns early while the session is
 * null. LoadControl reads the saved per-user XML, or the install-time default if there is no valid
 * saved file, and fills a checked list box. tableIndexToProperty maps each list position to its
 * attribute ID, and the move buttons keep that map in step with the list. ApplyChanges writes the
 * checked IDs back in display order, and every method swallows its own exceptions.
 */
#region Using References
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Jaldenex.Worksite.Common;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Collections;
using Jaldenex.Worksite.Search;
using System.Resources;
using RenreDex;
using Jaldenex.Worksite;
using System.Collections.Generic;
#endregion

namespace Jaldenex.Worksite.Windows
{
    public class QBUserControl : LocalizableQBUserControl, ISearchPreference
    {
        #region Variables
        /// <summary>
        /// Stays null until SetCurrentSession is called, and LoadControl, ApplyChanges and Reset do
        /// nothing while it is null.
        /// </summary>
        IManSession _session = null;
        /// <summary>
        /// A folder under the install root whose copies of the default and caption XML files, if
        /// present, are used instead of the root copies.
        /// </summary>
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";
        /// <summary>
        /// Set to true by a move, a reset, or a checked set that differs from the snapshot when
        /// changes are applied. Nothing here sets it back to false after construction.
        /// </summary>
        public bool Changed { get; private set; }
        /// <summary>
        /// The checked indices captured at the end of LoadControl, which ApplyBuilderChanges
        /// compares against the current checked indices to detect edits.
        /// </summary>
        System.Array initialCollection;
        /// <summary>
        /// The per-user file that ApplyBuilderChanges writes and LoadControl prefers, under the
        /// AppData folder.
        /// </summary>
        private string QBConfigXMLFilePath = string.Empty;
        /// <summary>
        /// The file that Reset reads, and that LoadControl falls back to when the per-user file is
        /// missing or unparsable.
        /// </summary>
        private string QBDefaultXmlFilePath = string.Empty;
        private string QBCaptionsFilePath = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// The paths are resolved and the discarded list is filled once here, before any handler
        /// can run. List contents are only loaded later, by LoadControl.
        /// </summary>
        public QBUserControl()
        {
            InitializeFiles();
            InitializeDiscardedList();

            btnQueryBuilderReset.Click += new EventHandler(btnQueryBuilderReset_Click);
            btnMoveDown.Click += new EventHandler(btnMoveDown_Click);
            btnMoveUp.Click += new EventHandler(btnMoveUp_Click);
            this.Load += new EventHandler(QBUserControl_Load);
            Changed = false;
        }

        /// <summary>
        /// Builds the per-user config folder and creates each level if needed. For example, an
        /// AppData path ending in "\Roaming" becomes "...\Roaming\Jaldenex\QuickSearch\Config\".
        /// The default and caption files are then resolved against the install root read from the
        /// registry helper.
        /// </summary>
        private void InitializeFiles()
        {
            try
            {
                String strPath = String.Empty;
                strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                // Adds a separator only when AppData does not already end in a backslash, so the
                // path never gets a doubled backslash.
                if (strPath.LastIndexOf("\\") != strPath.Length - 1)
                    strPath += @"\Jaldenex";
                else
                    strPath += @"Jaldenex";

                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);

                strPath += @"\QuickSearch\Config\";
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);

                QBConfigXMLFilePath = strPath + @"QueryBuilder.xml";

                // If InstallRootPath is empty, Path.Combine produces relative paths such as
                // "CustomConfiguration\DefaultQueryBuilder.xml". These then resolve against the
                // process's current directory.
                ReadRegCustomClass regUtil = new ReadRegCustomClass();
                String currentPath = String.Empty;
                if (regUtil != null)
                {
                    currentPath = regUtil.InstallRootPath;
                }
                String QBDefaultXmlFilePath_Custom = Path.Combine(currentPath,
                    CustomConfigFileDirectory, "DefaultQueryBuilder.xml");
                // A readable file in CustomConfiguration takes precedence over the file of the
                // same name in the install root.
                if (DoesCustomConfigFileExist(QBDefaultXmlFilePath_Custom))
                {
                    QBDefaultXmlFilePath = QBDefaultXmlFilePath_Custom;
                }
                else
                {
                    QBDefaultXmlFilePath = Path.Combine(currentPath, @"DefaultQueryBuilder.xml");
                }

                String QBCaptionsFilePath_Custom = Path.Combine(currentPath,
                    CustomConfigFileDirectory, "QSKeywords.xml");
                if (DoesCustomConfigFileExist(QBCaptionsFilePath_Custom))
                {
                    QBCaptionsFilePath = QBCaptionsFilePath_Custom;
                }
                else
                {
                    QBCaptionsFilePath = Path.Combine(currentPath, @"QSKeywords.xml");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tests whether a file exists by opening it for reading. Any failure, including a missing
        /// file, a denied permission or a sharing lock, yields false, so "exists" here means
        /// "currently readable".
        /// </summary>
        private bool DoesCustomConfigFileExist(String strPath)
        {
            try
            {
                FileStream FReader = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                //If control reaches here then file exists
                FReader.Close();
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// These attribute IDs are kept out of the list, both when read from a saved file and when
        /// added from the database captions. The Show and Scope entries are not among them and are
        /// handled separately.
        /// </summary>
        private void InitializeDiscardedList()
        {
            try
            {
                listDiscarded.Add((imProfileAttributeID)99);
                listDiscarded.Add((imProfileAttributeID)23);
                listDiscarded.Add((imProfileAttributeID)74);
                listDiscarded.Add((imProfileAttributeID)22);
                listDiscarded.Add((imProfileAttributeID)108);
                listDiscarded.Add((imProfileAttributeID)107);

                listDiscarded.Add((imProfileAttributeID)106);
                listDiscarded.Add((imProfileAttributeID)109);
                listDiscarded.Add((imProfileAttributeID)77);
                listDiscarded.Add((imProfileAttributeID)89);

                listDiscarded.Add((imProfileAttributeID)69);
                listDiscarded.Add((imProfileAttributeID)70);
                listDiscarded.Add((imProfileAttributeID)71);
                listDiscarded.Add((imProfileAttributeID)60);
                listDiscarded.Add((imProfileAttributeID)72);
                listDiscarded.Add((imProfileAttributeID)61);
                listDiscarded.Add((imProfileAttributeID)73);
                listDiscarded.Add((imProfileAttributeID)62);
                listDiscarded.Add((imProfileAttributeID)63);
                listDiscarded.Add((imProfileAttributeID)64);
                listDiscarded.Add((imProfileAttributeID)65);
                listDiscarded.Add((imProfileAttributeID)66);
                listDiscarded.Add((imProfileAttributeID)67);
                listDiscarded.Add((imProfileAttributeID)68);

                listDiscarded.Add((imProfileAttributeID)0);
                listDiscarded.Add((imProfileAttributeID)17);
                listDiscarded.Add((imProfileAttributeID)98);
                listDiscarded.Add((imProfileAttributeID)85);
                listDiscarded.Add((imProfileAttributeID)82);
                listDiscarded.Add((imProfileAttributeID)103);
                listDiscarded.Add((imProfileAttributeID)111);
                listDiscarded.Add((imProfileAttributeID)83);
                listDiscarded.Add((imProfileAttributeID)14);
                listDiscarded.Add((imProfileAttributeID)21);
                listDiscarded.Add((imProfileAttributeID)19);
                listDiscarded.Add((imProfileAttributeID)80);
                listDiscarded.Add((imProfileAttributeID)101);
                listDiscarded.Add((imProfileAttributeID)15);
                listDiscarded.Add((imProfileAttributeID)79);
                listDiscarded.Add((imProfileAttributeID)16);
                listDiscarded.Add((imProfileAttributeID)97);
                listDiscarded.Add((imProfileAttributeID)100);
                listDiscarded.Add((imProfileAttributeID)20);
                listDiscarded.Add((imProfileAttributeID)75);
                listDiscarded.Add((imProfileAttributeID)105);
                listDiscarded.Add((imProfileAttributeID)104);
                listDiscarded.Add((imProfileAttributeID)110);
                listDiscarded.Add((imProfileAttributeID)12);
                listDiscarded.Add((imProfileAttributeID)78);
                listDiscarded.Add((imProfileAttributeID)84);
                listDiscarded.Add((imProfileAttributeID)7);
                listDiscarded.Add((imProfileAttributeID)76);
                listDiscarded.Add((imProfileAttributeID)81);
                listDiscarded.Add((imProfileAttributeID)18);
                listDiscarded.Add((imProfileAttributeID)96);
            }
            catch
            {
            }
        }
        #endregion

        #region ISearchPreference implementation
        /// <summary>
        /// The public entry point for saving. It is a no-op until a session has been set.
        /// </summary>
        public void ApplyChanges()
        {
            try
            {
                if (_session == null)
                    return;

                ApplyBuilderChanges();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the changes in xml.
        /// </summary>
        private void ApplyBuilderChanges()
        {
            // Rewrites the per-user file so that its QueryBuilder element holds one property child
            // per checked item, in list order. For example, with items A, B, C where A and C are
            // checked, it writes the IDs mapped at positions 0 and 2.
            try
            {
                // A missing or unparsable file is recreated as an empty Configuration/QueryBuilder
                // skeleton. File.Create truncates any corrupt content before the writer fills it.
                if (!IsXmlFileExist(QBConfigXMLFilePath))
                {
                    File.Create(QBConfigXMLFilePath).Close();
                    XmlTextWriter xmlWriter = new XmlTextWriter(QBConfigXMLFilePath, null);
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("Configuration");
                    xmlWriter.WriteStartElement("QueryBuilder");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();
                }

                XmlDocument xmlConfigDoc = new XmlDocument();
                xmlConfigDoc.XmlResolver = null;
                xmlConfigDoc.Load(QBConfigXMLFilePath);

                // RemoveAll clears the children and attributes of the first QueryBuilder match, so
                // earlier selections are replaced rather than appended to.
                XmlNodeList xmlQueryBuilderList = xmlConfigDoc.SelectNodes(@"/Configuration//QueryBuilder");
                if (xmlQueryBuilderList != null && xmlQueryBuilderList.Count > 0)
                    xmlQueryBuilderList[0].RemoveAll();

                // This is used to get the Earlier saved configuration
                xmlQueryBuilderList = xmlConfigDoc.SelectNodes(@"/Configuration//QueryBuilder");
                // Covers a file that parses but has no QueryBuilder element: one is appended under
                // the root element, so xmlQuery below is never taken from an empty list.
                if (xmlQueryBuilderList.Count == 0)
                {
                    xmlConfigDoc.DocumentElement.AppendChild(xmlConfigDoc.CreateNode(XmlNodeType.Element,
                        "QueryBuilder", ""));
                    xmlQueryBuilderList = xmlConfigDoc.SelectNodes(@"/Configuration//QueryBuilder");
                }
                XmlNode xmlQuery = xmlQueryBuilderList[0];

                Array arrAfterChkChange = Array.CreateInstance(typeof(System.Int32), this.chLBQueryBuilder.CheckedIndices.Count);
                this.chLBQueryBuilder.CheckedIndices.CopyTo(arrAfterChkChange, 0);
                // Compares the arrays element by element in order. If LoadControl never stored a
                // snapshot, initialCollection is null, the comparison returns false, and Changed
                // is set.
                if (!((IStructuralEquatable)arrAfterChkChange).Equals(initialCollection,
                                                 System.Collections.StructuralComparisons.StructuralEqualityComparer))
                {
                    Changed = true;
                }

                // CheckedIndices enumerates in ascending index order, so the saved order follows
                // the order shown in the list.
                foreach (int checkedIndex in this.chLBQueryBuilder.CheckedIndices)
                {
                    // The Hashtable returns a boxed value, which this unboxes to the enum. The ID
                    // is then written as its plain decimal integer text.
                    imProfileAttributeID iID = (imProfileAttributeID)(tableIndexToProperty[checkedIndex]);
                    String strValue = Convert.ToInt32(iID).ToString();

                    XmlNode xmlPropNode = xmlConfigDoc.CreateNode(XmlNodeType.Element, "property", "");
                    xmlPropNode.InnerText = strValue;
                    xmlQuery.AppendChild(xmlPropNode);
                }

                xmlConfigDoc.Save(QBConfigXMLFilePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Must be called before LoadControl, ApplyChanges or Reset, because each returns early
        /// while the session is null.
        /// </summary>
        public void SetCurrentSession(IManSession _session)
        {
            this._session = _session;
        }
        #endregion

        private void QBUserControl_Load(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills the list in three passes: saved entries first, checked and in file order; then
        /// every other attribute caption from the preferred database, unchecked; then Show and
        /// Scope, unchecked, if the file lacked them. The counter i must equal the item's position,
        /// so this assumes the list box starts empty.
        /// </summary>
        private void FillCheckedListBox(XmlNodeList list)
        {
            try
            {
                // Both callers check for a null session first, so PreferredDatabase is read only
                // from a real session.
                IManDatabase defaultDB = _session.PreferredDatabase;
                tableIndexToProperty.Clear();

                // Fill with the earlier saved configuration
                WSCaptions wSCaptions = new WSCaptions();
                Boolean isScopeFound = false, isShowFound = false;
                int i = 0;
                if (list != null)
                {
                    foreach (var node in list)
                    {
                        string strPropValue = ((XmlNode)node).InnerText;

                        if (strPropValue == "2003") // Hardcoded required for the condition "Show: " to apply
                        {
                            string strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_CAPTION;
                            chLBQueryBuilder.Items.Add(strCaption);
                            // The item was just added at position i, so checking index i checks
                            // that item.
                            chLBQueryBuilder.SetItemChecked(i, true);
                            tableIndexToProperty.Add(i, (imProfileAttributeID)2003);
                            i++;
                            isShowFound = true;
                        }
                        else if (strPropValue == "2002") // Hardcoded required for the condition "Scope(path): " to apply
                        {
                            string strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SCOPE_CAPTION;
                            chLBQueryBuilder.Items.Add(strCaption);
                            chLBQueryBuilder.SetItemChecked(i, true);
                            tableIndexToProperty.Add(i, (imProfileAttributeID)2002);
                            i++;
                            isScopeFound = true;
                        }
                        else
                        {
                            // A non-numeric value makes Convert.ToInt32 throw. The outer catch
                            // then ends the fill and leaves whatever was added so far.
                            imProfileAttributeID iID = (imProfileAttributeID)Convert.ToInt32(strPropValue);
                            // Discarded IDs are skipped without advancing i, so positions stay
                            // contiguous.
                            if (!listDiscarded.Contains(iID))
                            {
                                String strCaption = String.Empty;
                                WSCaptions.CaptionDataTypes iDatatype = WSCaptions.CaptionDataTypes.DataType_BSTR;

                                wSCaptions.GetCaptionFromProfileAttributeID(defaultDB, iID, out strCaption,
                                    out iDatatype);

                                chLBQueryBuilder.Items.Add(strCaption);
                                chLBQueryBuilder.SetItemChecked(i, true);
                                tableIndexToProperty.Add(i, iID);
                                i++;
                            }

                        }
                    }
                }

                // Fill what is remaining
                Dictionary<imProfileAttributeID, string> d;
                wSCaptions.GetAllCaptions(defaultDB, out d);

                foreach (imProfileAttributeID _iID in d.Keys)
                {
                    // ContainsValue stops an attribute that was already listed from the saved file
                    // from being added a second time.
                    if (!tableIndexToProperty.ContainsValue(_iID) && !listDiscarded.Contains(_iID))
                    {
                        string strCaption = d[_iID];
                        chLBQueryBuilder.Items.Add(strCaption);
                        tableIndexToProperty.Add(i, _iID);
                        i++;
                    }
                }

                // Show and Scope always end up in the list once the fill completes, appended last
                // when the saved file did not include them.
                if (isShowFound == false)
                {
                    string strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SHOW_CAPTION;
                    chLBQueryBuilder.Items.Add(strCaption);
                    tableIndexToProperty.Add(i, (imProfileAttributeID)2003);
                    i++;
                }

                if (isScopeFound == false)
                {
                    string strCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SCOPE_CAPTION;
                    chLBQueryBuilder.Items.Add(strCaption);
                    tableIndexToProperty.Add(i, (imProfileAttributeID)2002);
                    i++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns every property element under any QueryBuilder under Configuration. It returns
        /// null if the file cannot be opened or parsed, and FillCheckedListBox then lists only the
        /// unchecked remainder.
        /// </summary>
        private XmlNodeList ReadNodeListFromXmlFile(string strXmlFileToRead)
        {
            XmlNodeList list = null;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;

                XmlReader xReader = XmlReader.Create(strXmlFileToRead, settings);
                if (xReader == null)
                    return list;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xReader);

                string strRouteToEle = @"/Configuration//QueryBuilder//property";
                list = xmlDoc.SelectNodes(strRouteToEle);
                xReader.Close();
            }
            catch
            { }
            return list;
        }

        /// <summary>
        /// Returns false when the file is absent or fails to parse as XML, and true when it loads.
        /// Callers use it to decide whether the file can be reused.
        /// </summary>
        private bool IsXmlFileExist(String strPath)
        {
            bool bIsValidXml = true;
            try
            {
                FileInfo fInfo = new FileInfo(strPath);
                //If file do not exists then set return value to false
                if (!fInfo.Exists)
                    return !bIsValidXml;

                XmlDocument xmlConfigDoc = new XmlDocument();
                xmlConfigDoc.XmlResolver = null;
                try
                {
                    xmlConfigDoc.Load(strPath);
                }
                catch
                {
                    bIsValidXml = false;
                }
            }
            catch
            {
            }
            return bIsValidXml;
        }

        /// <summary>
        /// Swaps the selected item with the one above it: its text, check state and mapped
        /// attribute ID. With no selection (-1), the Items[-2] lookup throws and the catch leaves
        /// everything unchanged.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (chLBQueryBuilder.SelectedIndex == 0)
                    return;

                int selectedIndex = chLBQueryBuilder.SelectedIndex;
                String strCurrentItemValue = (string)chLBQueryBuilder.SelectedItem;
                String strCurrentPrevItemValue = chLBQueryBuilder.Items[selectedIndex - 1].ToString();

                System.Windows.Forms.CheckState iCurrentItemCheckState = chLBQueryBuilder.GetItemCheckState(selectedIndex);
                System.Windows.Forms.CheckState iCurrentPrevItemCheckState = chLBQueryBuilder.GetItemCheckState(selectedIndex - 1);

                imProfileAttributeID currentItemProp = (imProfileAttributeID)tableIndexToProperty[selectedIndex];
                imProfileAttributeID currentPrevItemProp = (imProfileAttributeID)tableIndexToProperty[selectedIndex - 1];

                // Both keys are removed before they are re-added, because Hashtable.Add throws on
                // a key that already exists.
                tableIndexToProperty.Remove(selectedIndex);
                tableIndexToProperty.Remove(selectedIndex - 1);

                tableIndexToProperty.Add(selectedIndex - 1, currentItemProp);
                tableIndexToProperty.Add(selectedIndex, currentPrevItemProp);

                // This is mandatorily required for proper reflection of the check values just after, the exchange of the values
                chLBQueryBuilder.SetItemCheckState(selectedIndex - 1, System.Windows.Forms.CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(selectedIndex, System.Windows.Forms.CheckState.Unchecked);

                // Restores the saved check states crosswise, so each state moves along with its
                // item.
                chLBQueryBuilder.SetItemCheckState(selectedIndex - 1, iCurrentItemCheckState);
                chLBQueryBuilder.SetItemCheckState(selectedIndex, iCurrentPrevItemCheckState);

                chLBQueryBuilder.Items[selectedIndex - 1] = (object)strCurrentItemValue;
                chLBQueryBuilder.Items[selectedIndex] = (object)strCurrentPrevItemValue;

                // Moves the selection to the item's new position, so repeated clicks keep moving
                // the same entry.
                chLBQueryBuilder.SelectedIndex = chLBQueryBuilder.SelectedIndex - 1; // To show the selection on the moved item
                Changed = true;
            }
            catch
            {
            }

        }

        /// <summary>
        /// The mirror of btnMoveUp_Click, swapping with the item below. On an empty list,
        /// SelectedIndex -1 equals Count-1, so it returns at once. With no selection in a non-empty
        /// list, GetItemCheckState(-1) throws and the catch leaves the list unchanged.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (chLBQueryBuilder.SelectedIndex == chLBQueryBuilder.Items.Count - 1)
                    return;

                int selectedIndex = chLBQueryBuilder.SelectedIndex;
                String strCurrentItemValue = (string)chLBQueryBuilder.SelectedItem;
                String strCurrentNextItemValue = chLBQueryBuilder.Items[selectedIndex + 1].ToString();

                System.Windows.Forms.CheckState iCurrentItemCheckState = chLBQueryBuilder.GetItemCheckState(selectedIndex);
                System.Windows.Forms.CheckState iCurrentNextItemCheckState = chLBQueryBuilder.GetItemCheckState(selectedIndex + 1);

                imProfileAttributeID currentItemProp = (imProfileAttributeID)tableIndexToProperty[selectedIndex];
                imProfileAttributeID currentNextItemProp = (imProfileAttributeID)tableIndexToProperty[selectedIndex + 1];

                tableIndexToProperty.Remove(selectedIndex);
                tableIndexToProperty.Remove(selectedIndex + 1);

                tableIndexToProperty.Add(selectedIndex + 1, currentItemProp);
                tableIndexToProperty.Add(selectedIndex, currentNextItemProp);

                // This is mandatorily required for proper reflection of the check values just after, the exchange of the values
                chLBQueryBuilder.SetItemCheckState(selectedIndex + 1, System.Windows.Forms.CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(selectedIndex, System.Windows.Forms.CheckState.Unchecked);

                chLBQueryBuilder.SetItemCheckState(selectedIndex + 1, iCurrentItemCheckState);
                chLBQueryBuilder.SetItemCheckState(selectedIndex, iCurrentNextItemCheckState);

                chLBQueryBuilder.Items[selectedIndex + 1] = (object)strCurrentItemValue;
                chLBQueryBuilder.Items[selectedIndex] = (object)strCurrentNextItemValue;

                chLBQueryBuilder.SelectedIndex = chLBQueryBuilder.SelectedIndex + 1; // To show the selection on the moved item
                Changed = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the list from the default file, ignoring the per-user file. Nothing is written
        /// until ApplyChanges runs. Changed is set even if the result matches what was shown.
        /// </summary>
        private void btnQueryBuilderReset_Click(object sender, EventArgs e)
        {
            try
            {
                if (_session == null)
                    return;

                //Reset data
                chLBQueryBuilder.Items.Clear();
                XmlNodeList list = ReadNodeListFromXmlFile(QBDefaultXmlFilePath);
                FillCheckedListBox(list);

                Changed = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills the list from the per-user file when it parses, or from the default file
        /// otherwise. It then snapshots the checked indices as the baseline for change detection.
        /// </summary>
        public void LoadControl()
        {
            try
            {
                if (_session == null)
                    return;

                String strConfigPath = String.Empty; // Load the relevant ini.
                if (IsXmlFileExist(QBConfigXMLFilePath))
                    strConfigPath = QBConfigXMLFilePath;
                else
                    strConfigPath = QBDefaultXmlFilePath;

                XmlNodeList list = ReadNodeListFromXmlFile(strConfigPath);
                FillCheckedListBox(list);

                initialCollection = Array.CreateInstance(typeof(System.Int32), this.chLBQueryBuilder.CheckedIndices.Count);
                this.chLBQueryBuilder.CheckedIndices.CopyTo(initialCollection, 0);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Holds boxed attribute IDs. Contains matches them by value because the boxed enum values
        /// compare equal.
        /// </summary>
        ArrayList listDiscarded = new ArrayList();
        /// <summary>
        /// Maps list position (int) to attribute ID. FillCheckedListBox rebuilds it, and the move
        /// handlers swap its entries to match the items on screen.
        /// </summary>
        Hashtable tableIndexToProperty = new Hashtable();

    }
}
