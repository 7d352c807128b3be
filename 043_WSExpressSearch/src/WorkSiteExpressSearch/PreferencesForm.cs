/*
 * A Windows Forms preferences dialog that edits two settings: the number of search results, kept
 * in one per-user XML file, and an ordered, checkable list of document profile attributes for the
 * query builder, kept in a second per-user XML file, with a default list read from the install
 * root. The constructor resolves the three file paths before creating one ConfigXMLParser per
 * file, then wires the buttons; filling the controls waits for the Load event. The query-builder
 * list and tableIndexToProperty are built together, so list position i maps to the attribute ID
 * stored under key i, and the move buttons swap entries in both. OK writes the general value and
 * then, only if the list finished loading, every checked attribute in list order; Cancel closes
 * without writing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Search;

namespace WorkSiteExpressSearch
{
    /// <summary>
    /// The controls used here (nmNumResults, chLBQueryBuilder and the buttons) are inherited from
    /// LocalizablePreferencesForm, since this non-partial class does not declare them; this class
    /// adds the loading, saving and reordering logic.
    /// </summary>
    public class PreferencesForm : LocalizablePreferencesForm
    {        
        private const long HKEY_CURRENT_USER = 0x80000001;
        private const int OpenRegKeyRead = 131097;
        private const int OpenRegKeyWrite = 131078;
        /// <summary>
        /// Subfolder of the install root. If a DefaultQueryBuilder.xml can be opened there, it
        /// replaces the one directly under the install root as the default list.
        /// </summary>
        private const string CustomConfigFileDirectory = @"CustomConfiguration\";
        /// <summary>
        /// Reads and writes the "General" section that holds NumResults.
        /// </summary>
        private ConfigXMLParser ESxmlParser;
        /// <summary>
        /// Holds the user's saved query-builder list; read when the form loads and rewritten on OK.
        /// </summary>
        private ConfigXMLParser CommonxmlParser;
        /// <summary>
        /// Read-only source of the default query-builder list, used when no saved list exists and
        /// by the reset button.
        /// </summary>
        private ConfigXMLParser OutofBoxParser;
        /// <summary>
        /// Caption for every attribute the preferred database knows. It is filled by GetAllCaptions
        /// in both the fill and reset paths and supplies the unchecked entries appended after the
        /// saved ones.
        /// </summary>
        private Dictionary<imProfileAttributeID, string> captionMap;        
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int RegOpenKeyEx(IntPtr keyBase,
          string keyName,
          IntPtr reserved,
          int access,
          out IntPtr keyHandle);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int RegSetValueEx(IntPtr keyBase,
          string valueName,
          IntPtr reserved,
          RegistryValueKind type,
          string data,
          int rawDataLength);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int RegCloseKey(IntPtr keyHandle);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int RegDeleteValue(IntPtr keyHandle,string valueName);
        private readonly int NativeBytesPerCharacter = Marshal.SystemDefaultCharSize;
        private string ESSettingsXMLFilePath = string.Empty;
        private string CommonSettingsXMLFilePath = string.Empty;
        private string outofBoxXMLFilePath = string.Empty;
        
        /// <summary>
        /// Key is a position in chLBQueryBuilder and value is the imProfileAttributeID shown there.
        /// Keys must stay 0..Items.Count-1 in step with the items, because saving looks up each
        /// checked index here.
        /// </summary>
        private Hashtable tableIndexToProperty = new Hashtable();
        private Hashtable cmbServerIndexToInfo = new Hashtable();
        /// <summary>
        /// Attribute IDs that are never shown in the list, whatever their source. ID 0 is included,
        /// so a saved entry that FindProfileId cannot parse (it returns 0) is dropped as well.
        /// </summary>
        ArrayList listDiscarded = new ArrayList();        
        /// <summary>
        /// Set only when FillQueryBuilderListBox completes without an exception. If it stays false,
        /// OK leaves the saved query-builder file untouched instead of clearing it and writing a
        /// partial list.
        /// </summary>
        private bool queryBuilderLoaded = false;

        /// <summary>
        /// Order matters: the paths must be resolved before the parsers are built from them. If
        /// InitializeFiles fails early, the paths stay string.Empty and the parsers receive empty
        /// paths.
        /// </summary>
        public PreferencesForm()
        {            
            InitializeFiles();
            // Must be populated before Load, because both list-building paths filter against it.
            InitializeDiscardedList();
            ESxmlParser = new ConfigXMLParser(ESSettingsXMLFilePath);
            CommonxmlParser = new ConfigXMLParser(CommonSettingsXMLFilePath);
            OutofBoxParser = new ConfigXMLParser(outofBoxXMLFilePath);
            // Handlers are attached here in code, so each click runs exactly the methods below.
            btnResetGeneral.Click += new System.EventHandler(this.btnResetGeneral_Click);
            btnQueryBuilderReset.Click += new System.EventHandler(this.btnQueryBuilderReset_Click);
            btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            Load += new EventHandler(this.PreferencesForm_Load);
        }
        
        private void InitializeDiscardedList()
        {
            try
            {
                // Entries are boxed enum values; ArrayList.Contains compares them by value with
                // the IDs produced by FindProfileId or taken from captionMap.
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
            }
            catch
            {
            }
        }
        /// <summary>
        /// Initialize your config files' names
        /// </summary>
        private void InitializeFiles()
        {
            //Initialize path of ExpressSearchSettings.xml first
            try
            {
                // Per-user roaming application-data folder; a vendor subfolder and then
                // QuickSearch\Config are created under it.
                string basePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                // A backslash is added only when the base does not already end with one. A base
                // ending in "\" gets the folder name appended directly; one without gets "\"
                // first, so the path never holds a doubled separator.
                if (basePath.LastIndexOf(@"\") != basePath.Length - 1)
                {
                    basePath += @"\Jaldenex";
                }
                else
                {
                    basePath += @"Jaldenex";
                }
                // Each level is created if missing so the parsers can later write their files into
                // an existing folder.
                if (!System.IO.Directory.Exists(basePath))
                {
                    System.IO.Directory.CreateDirectory(basePath);
                }
                basePath += @"\QuickSearch\Config\";
                if (!System.IO.Directory.Exists(basePath))
                {
                    System.IO.Directory.CreateDirectory(basePath);
                }
                // Both per-user files share the same config folder.
                ESSettingsXMLFilePath = basePath + "ExpressSearchSettings.xml";
                CommonSettingsXMLFilePath = basePath + "QueryBuilder.xml";

                RenreDex.ReadRegCustomClass oReadReg = new RenreDex.ReadRegCustomClass();
                if (oReadReg != null)
                {
                    // The install root comes from the registry reader class; it is the base for
                    // both candidate default files.
                    outofBoxXMLFilePath = oReadReg.InstallRootPath;
                }


                // Path.Combine joins the root, the custom subfolder and the file name, e.g. root
                // "R" gives R\CustomConfiguration\DefaultQueryBuilder.xml.
                string customCommonSettingsXMLFilePath = System.IO.Path.Combine(outofBoxXMLFilePath, CustomConfigFileDirectory
                    , "DefaultQueryBuilder.xml");
                // The custom file wins only if it can actually be opened. Otherwise the file
                // directly under the install root is used without checking that it exists.
                if (DoesCustomConfigFileExist(customCommonSettingsXMLFilePath))
                {
                    outofBoxXMLFilePath = customCommonSettingsXMLFilePath;
                }
                else
                {
                    outofBoxXMLFilePath = System.IO.Path.Combine(outofBoxXMLFilePath, "DefaultQueryBuilder.xml");
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Returns true only if the file can be opened for reading and is closed again. A file that
        /// exists but is locked or unreadable counts as missing.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read).Close();
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
        
        /// <summary>
        /// Fills the general tab first, then the query-builder list. If setting the icon throws,
        /// the catch skips both, and the controls keep their designer values.
        /// </summary>
        void PreferencesForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.Icon = Properties.LocalizableResources.IDI_M_PREFERENCES;                
                RefreshGeneralTab();
                FillQueryBuilderListBox();

            }
            catch (Exception)
            {
            }
        }
        private void RefreshQueryBuilderTab()
        {
            try
            {
                XmlNodeList resultNodeList = CommonxmlParser.ReadChildNodesFromXmlFile("QueryBuilder");  // this grabs all child nodes of the root folder
                if (resultNodeList.Count == 0)
                {
                    return;
                }
                
                foreach (XmlNode n in resultNodeList)
                {
                    string value=n.InnerText;
                    int index = FindPropertyIndex(value);
                    chLBQueryBuilder.SetItemChecked(index, true);
                }
            }
            catch (Exception)
            {
            }
        }

        private int FindPropertyIndex(string text)
        {
            int ind = -1;
            try
            {
                for (int i = 0; i < tableIndexToProperty.Count; i++)
                {
                    if (tableIndexToProperty[i].ToString() == text)
                    {
                        ind = i;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return ind;
        }
        /// <summary>
        /// Builds the list in two passes: first the saved attributes in file order, all checked,
        /// then every other captioned attribute, unchecked. resultIndex is both the next item
        /// position and the next table key, so the two stay aligned.
        /// </summary>
        private void FillQueryBuilderListBox()
        {
            try
            {
                // The session and database come from the shared Common object; captions are looked
                // up against the user's preferred database.
                INRTSession2 session = (INRTSession2)WSExpressSearch.Common.Session;
                INRTDatabase db = session.PreferredDatabase;
                tableIndexToProperty.Clear();
                Jaldenex.Worksite.Common.WSCaptions csptnClass = new Jaldenex.Worksite.Common.WSCaptions();
                csptnClass.GetAllCaptions((IManDatabase)db, out captionMap);

                int resultIndex = 0;
                XmlNodeList resultNodeList = CommonxmlParser.ReadChildNodesFromXmlFile("QueryBuilder");  // this grabs all child nodes of the root folder
                // No saved list at all falls back to the install-root defaults.
                // ResetQueryBuilderTab advances resultIndex by ref, so if it adds 5 defaults the
                // appended items continue at keys 5, 6 and so on.
                if (resultNodeList == null)
                {
                    ResetQueryBuilderTab(ref resultIndex);
                }
                else if (resultNodeList != null)
                {
                    foreach (XmlNode n in resultNodeList)
                    {
                        string propID = n.InnerText;
                        // The node text is the attribute ID as a decimal number, the form
                        // HandleQueryBuilderTab writes.
                        imProfileAttributeID profID = FindProfileId(propID, captionMap);
                        if(!listDiscarded.Contains(profID))
                        {
                            string caption = string.Empty;
                            Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes captionType = new Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes();
                            // The caption comes from the database for each saved ID rather than
                            // from captionMap.
                            csptnClass.GetCaptionFromProfileAttributeID((IManDatabase)db, profID, out caption, out captionType);
                            chLBQueryBuilder.Items.Add(caption);
                            chLBQueryBuilder.SetItemChecked(resultIndex, true);
                            // Checking by resultIndex works because the item was just added at
                            // that position.
                            tableIndexToProperty.Add(resultIndex, profID);
                            resultIndex++;
                        }                        
                    }
                }
                //Fill other items, if ExpSearchSettings does not have them.
                
                foreach (imProfileAttributeID profID in captionMap.Keys)
                {
                    // ContainsValue is a linear scan; it keeps an attribute already shown from the
                    // saved list from appearing twice. Appended items follow captionMap's
                    // enumeration order.
                    if (!tableIndexToProperty.ContainsValue(profID)&& !listDiscarded.Contains(profID) )
                    {
                        string caption = captionMap[profID];
                        chLBQueryBuilder.Items.Add(caption);
                        tableIndexToProperty.Add(resultIndex, profID);
                        resultIndex++;
                    }
                }
                queryBuilderLoaded = true;
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Rebuilds the list from the default file only. index must equal the current item count,
        /// which is 0 after the clear here; it is left one past the last added key for the caller.
        /// Attributes missing from the default file are not appended here, unlike in
        /// FillQueryBuilderListBox.
        /// </summary>
        private void ResetQueryBuilderTab(ref int index)
        {
            try
            {
                tableIndexToProperty.Clear();
                chLBQueryBuilder.Items.Clear();
                IEnumerator enumr = chLBQueryBuilder.CheckedIndices.GetEnumerator();
                while (enumr.MoveNext())
                {
                    int i = (int)enumr.Current;
                    chLBQueryBuilder.SetItemChecked(i, false);
                }

            INRTSession2 session = (INRTSession2)WSExpressSearch.Common.Session;
            INRTDatabase db = session.PreferredDatabase;
            Jaldenex.Worksite.Common.WSCaptions csptnClass = new Jaldenex.Worksite.Common.WSCaptions();
            // Captions are fetched again so the reset button works even if the first load failed.
            csptnClass.GetAllCaptions((IManDatabase)db, out captionMap);

            // If this read yields no node list, the foreach throws, the catch runs, and the list
            // is left empty.
            XmlNodeList resultNodeList = OutofBoxParser.ReadChildNodesFromXmlFile("QueryBuilder");  // this grabs all child nodes of the root folder
                foreach (XmlNode n in resultNodeList)
                {
                    string propID = n.InnerText;
                    imProfileAttributeID profID = FindProfileId(propID, captionMap);
                    if (!listDiscarded.Contains(profID))
                    {
                        string caption = string.Empty;
                        
                        Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes captionType = new Jaldenex.Worksite.Common.WSCaptions.CaptionDataTypes();
                        csptnClass.GetCaptionFromProfileAttributeID((IManDatabase)db, profID, out caption, out captionType);
                        chLBQueryBuilder.Items.Add(caption);
                        // Every default entry starts checked; discarded IDs are skipped without
                        // advancing index, so positions stay contiguous.
                        chLBQueryBuilder.SetItemChecked(index, true);
                        tableIndexToProperty.Add(index, profID);
                        index++;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Parses the text as a base-10 integer and casts it to the enum, e.g. "12" gives ID 12.
        /// Any parse failure, such as "abc" or an overflow, returns ID 0. The captionMap argument
        /// plays no part in the result.
        /// </summary>
        private imProfileAttributeID FindProfileId(string text, Dictionary<imProfileAttributeID, string> captionMap)
        {
            imProfileAttributeID profID = (imProfileAttributeID)0;
            try
            {
                profID = (imProfileAttributeID)(Convert.ToInt32(text, 10));
            }
            catch (Exception)
            {
            }
            return profID;
        }
        /// <summary>
        /// Only child nodes named NumResults are used; if several exist, the last one wins. A
        /// missing section (null list) resets the value to 20.
        /// </summary>
        private void RefreshGeneralTab()
        {
            try
            {
                // ExpressSearchSettings.xml
                // Get NumResults parameters
                XmlNodeList resultNodeList = ESxmlParser.ReadChildNodesFromXmlFile("General");  // this grabs all child nodes of the root folder
                if (resultNodeList != null)
                {
                    foreach (XmlNode n in resultNodeList)  // for all the child nodes
                    {
                        string title = n.Name;
                        if (title == "NumResults")
                        {
                            // Non-numeric text makes Convert throw, and a number outside the
                            // control's Minimum/Maximum makes the Value setter throw. In either
                            // case the catch leaves the previous value.
                            this.nmNumResults.Value = Convert.ToInt32(n.InnerText, 10);
                        }
                    }
                }
                else
                {
                    ResetGeneralTab();
                }
            }
            catch (Exception)
            {
            }
        }

        private void ResetGeneralTab()
        {
            try
            {
                // The same default applies when the general section is missing and when the reset
                // button is pressed. The change is saved only on OK.
                this.nmNumResults.Value = 20;                
            }
            catch (Exception)
            {
            }
        }
        void SetStartUpRegKey(bool bStartup)
        {
            IntPtr keyHandle;
            int access = OpenRegKeyRead | OpenRegKeyWrite;
            RegOpenKeyEx(new IntPtr(unchecked((int)HKEY_CURRENT_USER)), WSExpressSearch.Common.WindowsAutoStartKey, IntPtr.Zero, access, out keyHandle);
            if (bStartup == true)
            {
                string strValue = "\"";
                strValue += Assembly.GetEntryAssembly().Location;
                strValue += "\" -background";
                RegSetValueEx(keyHandle, "WSExpressSearch", IntPtr.Zero, RegistryValueKind.String, strValue, strValue.Length * NativeBytesPerCharacter);
            }
            else
            {
                RegDeleteValue(keyHandle, "WSExpressSearch");
            }
            RegCloseKey(keyHandle);
        }

        private void label5_Click(object sender, System.EventArgs e)
        {
        
        }


        /// <summary>
        /// Closes without writing; the files change only in btnOK_Click, so every edit in the
        /// dialog is dropped.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// General settings are saved before the query-builder list. Each handler catches its own
        /// errors, so a failure in one does not stop the other, and the form closes after both.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            try
            {
                HandleGeneralTab();
                HandleQueryBuilderTab();
                                
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the whole section: all children are deleted, then one "property" node is
        /// written for each checked index in ascending order. The file therefore records the
        /// current on-screen order. For example, [A checked, B, C checked] writes A's ID then C's.
        /// Unchecked attributes are not stored; the next load re-appends them from captionMap.
        /// </summary>
        private void HandleQueryBuilderTab()
        {
            try
            {
                if (!queryBuilderLoaded)
                {
                    return;
                }
                CommonxmlParser.DeleteAllChildren("QueryBuilder");
                foreach (int i in chLBQueryBuilder.CheckedIndices)
                {                
                    imProfileAttributeID value = (imProfileAttributeID)tableIndexToProperty[i];
                    int intValue = (int)value;
                    // Written as a decimal string, the format FindProfileId parses back.
                    string propID = intValue.ToString();
                    CommonxmlParser.WriteXMLNodesToXmlFile("QueryBuilder", "property", propID, null , null , 0);
                }
            }
            catch (Exception)
            {
            }
        }

        private void HandleGeneralTab()
        {
            try
            {
                // Read before the section is cleared, so the value written is the control's
                // current one.
                decimal value = nmNumResults.Value;
                ESxmlParser.DeleteAllChildren("General");
                // Stored as decimal.ToString(); RefreshGeneralTab reads it back with
                // Convert.ToInt32.
                ESxmlParser.WriteXMLNodesToXmlFile("General", "NumResults", value.ToString(), null, null, 0);
            }
            catch (Exception)
            {
            }
        }

        private bool IsLoggedIn(string p)
        {
            bool isLoggedIn = false;
            try
            {
                isLoggedIn = ((IManDMS)WSExpressSearch.Common.DMSObject).Sessions.ItemByName(p).Connected;
            }
            catch (Exception)
            {
            }

            return isLoggedIn;
        }

        private bool GetAutoLoginForServer(object p)
        {
            bool bResult = false;
            try
            {
                string sKey = WSExpressSearch.Common.RegisteredServerPath;
                sKey += "\\";
                sKey += (string)p;
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(sKey);
                // If the return value is Y, log in automatically
                if ((string)rKey.GetValue("AutoLogin") == "Y")
                {
                    bResult = true;
                }
                rKey.Close();
            }
            catch (Exception)
            {
            }
            return bResult;
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                RegisterServerCmd pRegServerCmd = new RegisterServerCmdClass();
                ContextItems pCtxItem = new ContextItemsClass();
                pCtxItem.Add(WSExpressSearch.ContextItemNames.NRTDMS, WSExpressSearch.Common.DMSObject);
                pRegServerCmd.Initialize(pCtxItem);
                pRegServerCmd.Update();

                if (pRegServerCmd.Status == 0)
                {
                    pRegServerCmd.Execute();
                }
            }
            catch (Exception)
            {
            }
        }

        private void cmbServers_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void chSupportTimeout_CheckStateChanged(object sender, System.EventArgs e)
        {
        }

        private void chSupportTimeout_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Swaps the selected item with the one above in three parallel places: the table entry,
        /// the check state and the item text. Selecting index 0 returns early because there is
        /// nothing above.
        /// </summary>
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (chLBQueryBuilder.SelectedIndex == 0)
                    return;
            
                int current=chLBQueryBuilder.SelectedIndex;
                string selectedItem = (string)chLBQueryBuilder.SelectedItem;
                string textInNextIndex = chLBQueryBuilder.Items[current - 1].ToString();
                CheckState state = chLBQueryBuilder.GetItemCheckState(current);
                CheckState stateNext = chLBQueryBuilder.GetItemCheckState(current - 1);
                //code for manipulationg hashtable values
                imProfileAttributeID propID = (imProfileAttributeID)(tableIndexToProperty[current]);
                imProfileAttributeID nextPropID = (imProfileAttributeID)(tableIndexToProperty[current - 1]);
                tableIndexToProperty.Remove(current);
                tableIndexToProperty.Remove(current - 1);
                tableIndexToProperty.Add(current - 1, propID);
                tableIndexToProperty.Add(current, nextPropID);

                // Both positions are first set to Unchecked, then given each other's states, so
                // the check moves with the item.
                chLBQueryBuilder.SetItemCheckState(current - 1, CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(current, CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(current - 1, state);
                chLBQueryBuilder.SetItemCheckState(current, stateNext);


                chLBQueryBuilder.Items[current - 1] = selectedItem;
                chLBQueryBuilder.Items[current] = textInNextIndex;
                // The selection follows the moved item up one position, so repeated clicks keep
                // moving it.
                chLBQueryBuilder.SelectedIndex = (chLBQueryBuilder.SelectedIndex - 1);
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Mirror of btnMoveUp_Click: swaps the selected item with the one below it. The last item
        /// returns early. textInPrevIndex holds the text of the item below the selection.
        /// </summary>
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (chLBQueryBuilder.SelectedIndex == (chLBQueryBuilder.Items.Count-1))
                    return;
                int current = chLBQueryBuilder.SelectedIndex;
                string selectedItem = (string)chLBQueryBuilder.SelectedItem;
                string textInPrevIndex = chLBQueryBuilder.Items[current + 1].ToString();
                CheckState state = chLBQueryBuilder.GetItemCheckState(current);
                CheckState stateNext = chLBQueryBuilder.GetItemCheckState(current + 1);

                //code for manipulationg hashtable values
                imProfileAttributeID propID = (imProfileAttributeID)(tableIndexToProperty[current]);
                imProfileAttributeID nextPropID = (imProfileAttributeID)(tableIndexToProperty[current + 1]);
                tableIndexToProperty.Remove(current);
                tableIndexToProperty.Remove(current + 1);
                tableIndexToProperty.Add(current + 1, propID);
                tableIndexToProperty.Add(current, nextPropID);

                chLBQueryBuilder.SetItemCheckState(current + 1, CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(current, CheckState.Unchecked);
                chLBQueryBuilder.SetItemCheckState(current + 1, state);
                chLBQueryBuilder.SetItemCheckState (current, stateNext);


                chLBQueryBuilder.Items[current + 1] = selectedItem;
                chLBQueryBuilder.Items[current] = textInPrevIndex;
                // The selection moves down with the item.
                chLBQueryBuilder.SelectedIndex = (chLBQueryBuilder.SelectedIndex + 1);
            }
            catch (Exception)
            {
            }
        }

        private void btnResetGeneral_Click(object sender, EventArgs e)
        {
            ResetGeneralTab();
        }

        /// <summary>
        /// Starts at 0 because ResetQueryBuilderTab clears every item before adding the defaults.
        /// queryBuilderLoaded is left as it is, so a reset after a failed load still is not saved
        /// on OK.
        /// </summary>
        private void btnQueryBuilderReset_Click(object sender, EventArgs e)
        {
            int tableIndex = 0;
            ResetQueryBuilderTab(ref tableIndex);
        }
    }
}
