/*
 * Edits express-search options held in an XML file: whether the search starts by itself after a
 * delay, that delay in seconds, and how many results to return. The constructor works out a
 * per-user file under the application data folder and a default under the install root, preferring
 * a readable custom configuration copy, and caps the result count from a registry value. After
 * SetCurrentSession, LoadControl fills the controls from the per-user file when it parses and from
 * the default otherwise; button1 reloads the default. ApplyChanges rebuilds the General section of
 * the per-user file from the current control values.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

using System.IO;
using System.Xml;

using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Search;
using System.Resources;
using RenreDex;

namespace Jaldenex.Worksite.Windows
{
    public class ESUserControl : LocalizableESUserControl, ISearchPreference
    {
        /// <summary>
        /// Null until SetCurrentSession runs; LoadControl and ApplyChanges return at once while it
        /// is null.
        /// </summary>
        IManSession session = null;

        /// <summary>
        /// Result-count ceiling used when the registry supplies no usable override.
        /// </summary>
        const int MAX_NUM_RESULTS = 40;

        const string CustomConfigFileDirectory = @"CustomConfiguration\";
        private string ESConfigXMLFilePath = string.Empty;
        private string ESDefaultXmlFilePath = string.Empty;
        /// <summary>
        /// Subkey under the current user's hive read by InitializeSliderMaximum.
        /// </summary>
        string expressSearchKeyPath = @"Software\Jaldenex\WorkSite\8.0\ExpressSearch";

        public ESUserControl()
        {
            // Paths and the result ceiling are set before any file is read, so a later load can
            // clamp NumResults against the final maximum.
            InitializeFiles();
            InitializeSliderMaximum();

            button1.Click += new EventHandler(button1_Click);
            chSupportTimeout.CheckedChanged += new EventHandler(chSupportTimeout_CheckedChanged);
            this.Load += new EventHandler(ESUserControl_Load);
        }

        /// <summary>
        /// Sets the ceiling to 40 first, then replaces it with the registry value. A missing key
        /// keeps 40; a missing or non-integer value makes the cast throw, and the catch also keeps
        /// 40.
        /// </summary>
        private void InitializeSliderMaximum()
        {
            // initialize nmNumbResults slider maximum
            nmNumResults.Maximum = MAX_NUM_RESULTS;
            RegistryKey rKey = null;

            try
            {
                // The one-argument OpenSubKey opens the key read-only and returns null when it
                // does not exist.
                rKey = Registry.CurrentUser.OpenSubKey(expressSearchKeyPath);
                if (rKey != null)
                {
                    int maxSet = (int)rKey.GetValue("MaxValueForMaximumResults");
                    nmNumResults.Maximum = maxSet;
                    rKey.Close();
                }
            }
            catch
            {
                if (rKey != null)
                    rKey.Close();
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : InitializeFiles
        // Description : Initializes the xml config files with proper values
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeFiles()
        {
            // Same folder setup as the email profile control, but the default path is built with
            // Path.Combine, so the install root needs no trailing backslash.
            try
            {
                string strConfDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (strConfDir.LastIndexOf(@"\") != (strConfDir.Length - 1))
                    strConfDir += @"\Jaldenex";
                else
                    strConfDir += @"Jaldenex";

                if (!System.IO.Directory.Exists(strConfDir))
                    System.IO.Directory.CreateDirectory(strConfDir);

                strConfDir += @"\QuickSearch\Config\";
                if (!System.IO.Directory.Exists(strConfDir))
                    System.IO.Directory.CreateDirectory(strConfDir);
                ESConfigXMLFilePath = strConfDir + "ExpressSearchSettings.xml";

                ReadRegCustomClass rReg = new ReadRegCustomClass();
                if (rReg != null)
                {
                    // This field briefly holds the install root and is then overwritten with the
                    // full file path below.
                    ESDefaultXmlFilePath = rReg.InstallRootPath;
                }
                // Example: a root of "C:\App" gives
                // "C:\App\CustomConfiguration\DefaultExpressSearchSettings.xml". A null root makes
                // Path.Combine throw, ending the method with no default path.
                string strXmlCustomConfigFile = Path.Combine(ESDefaultXmlFilePath, CustomConfigFileDirectory, "DefaultExpressSearchSettings.xml");
                if (DoesCustomConfigFileExist(strXmlCustomConfigFile) == true)
                {
                    ESDefaultXmlFilePath = strXmlCustomConfigFile;
                }
                else
                {
                    ESDefaultXmlFilePath = Path.Combine(ESDefaultXmlFilePath, "DefaultExpressSearchSettings.xml");
                }

            }
            catch
            {
            }
        }
        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : DoesCustomConfigFileExist
        // Description : used to check whether file exist or not
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private bool DoesCustomConfigFileExist(string strPath)
        {
            // Opens the file read-only and closes it at once; any failure returns false, so this
            // tests readability rather than bare existence.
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


        // method implementation for the ISearchPreference interface
        public void ApplyChanges()
        {
            // Without a session the controls were never loaded, so nothing is written.
            try
            {
                if (session == null)
                    return;

                ApplyESChanges();
            }
            catch { }
        }


        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : ApplyESChanges
        // Description : Saves the current ExpressSearch settings to the xml config file
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void ApplyESChanges()
        {
            try
            {
                // A missing or unparsable file is replaced by a skeleton with an empty General
                // element under a Configuration root.
                if (IsXmlFileExist(ESConfigXMLFilePath) == false)
                {
                    File.Create(ESConfigXMLFilePath).Close();
                    XmlTextWriter xtr = new XmlTextWriter(ESConfigXMLFilePath, null);
                    xtr.WriteStartDocument();
                    xtr.WriteStartElement("Configuration");
                    xtr.WriteStartElement("General");
                    xtr.WriteEndElement();
                    xtr.WriteEndElement();
                    xtr.Close();
                }

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(ESConfigXMLFilePath);

                // Existing settings are cleared so the three elements below are not appended to
                // old ones.
                XmlNodeList generalList = doc.SelectNodes("/Configuration//General");
                if (generalList != null && generalList.Count > 0)
                {
                    generalList[0].RemoveAll();
                }

                // If no General element exists, one is added under the root so there is always a
                // node to write into.
                XmlNodeList genList = doc.SelectNodes("/Configuration//General");
                if (genList.Count == 0)
                {
                    doc.DocumentElement.AppendChild(doc.CreateNode(XmlNodeType.Element, "General", ""));
                    genList = doc.SelectNodes("/Configuration//General");
                }

                XmlNode node = genList[0];

                string strVal = string.Empty;
                // Stored as "1" or "0"; InitializeSettings treats only an exact "1" as enabled.
                if (chSupportTimeout.Checked == true)
                {
                    strVal = strVal = "1";
                }
                else
                {
                    strVal = "0";
                }

                XmlNode child = doc.CreateNode(XmlNodeType.Element, "AutoStartEnabled", "");
                child.InnerText = strVal;
                node.AppendChild(child);

                child = doc.CreateNode(XmlNodeType.Element, "AutostartSeconds", "");
                child.InnerText = nmTimeoutInterval.Value.ToString();
                node.AppendChild(child);

                child = doc.CreateNode(XmlNodeType.Element, "NumResults", "");
                child.InnerText = nmNumResults.Value.ToString();
                node.AppendChild(child);

                // Any exception up to here is swallowed, leaving the file as it was last saved.
                doc.Save(ESConfigXMLFilePath);
            }
            catch { }

        }

        // method implementation for the ISearchPreference interface
        public void SetCurrentSession(IManSession _session)
        {
            // Only stores the session; the controls are filled later by LoadControl.
            session = _session;
        }


        void ESUserControl_Load(object sender, EventArgs e)
        {
        }

        #region Initialization

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : InitializeSettings
        // Description : inititalize the controls
        //               
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeSettings(string strXmlFileToRead)
        {
            // Reads each child of the first General element by name; unknown names are ignored,
            // and missing elements leave their controls unchanged. One catch surrounds the loop,
            // so a bad value stops the reading of later elements.
            XmlNodeList xnList = null;

            try
            {

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader xmlReader = XmlReader.Create(strXmlFileToRead, settings);

                if (xmlReader == null)
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(xmlReader);

                String strXPath = "/Configuration//General";

                xnList = doc.SelectNodes(strXPath);
                if (xnList == null || xnList.Count == 0)
                    return;

                XmlNodeList childList = xnList[0].ChildNodes;

                if (xnList != null)
                {
                    foreach (XmlNode node in childList)
                    {
                        String nodeName = node.Name;
                        switch (nodeName)
                        {

                            case "NumResults":
                                int iNum = Convert.ToInt32(node.InnerText, 10);

                                // Values above the ceiling are clamped, so 100 with a maximum of
                                // 40 becomes 40. A value below the control's minimum is not
                                // clamped, and NumericUpDown throws, which is swallowed.
                                if (iNum > this.nmNumResults.Maximum)
                                {
                                    iNum = (int)this.nmNumResults.Maximum;
                                }
                                this.nmNumResults.Value = iNum;
                                break;

                            case "AutoStartEnabled":
                                // The checkbox and the delay control are set together here so the
                                // delay control matches the flag even if the checkbox event does
                                // not fire.
                                if (node.InnerText == "1")
                                {
                                    chSupportTimeout.Checked = true;
                                    nmTimeoutInterval.Enabled = true;
                                }
                                else
                                {
                                    chSupportTimeout.Checked = false;
                                    nmTimeoutInterval.Enabled = false;
                                }

                                break;

                            case "AutostartSeconds":
                                // Not clamped, so a value outside the control's range throws and
                                // stops the reading of any later elements.
                                int iSeconds = Convert.ToInt32(node.InnerText, 10);
                                this.nmTimeoutInterval.Value = iSeconds;
                                break;

                            default:
                                break;
                        }
                    }
                }
                xmlReader.Close();
            }


            catch { }
        }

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
        #endregion

        #region Event Handlers

        /////////////////////////////////////////////////////////////////////////////////////////////////
        // Method      : chSupportTimeout_CheckedChanged
        // Description : activate deactivate the correspondence controls
        /////////////////////////////////////////////////////////////////////////////////////////////////
        private void chSupportTimeout_CheckedChanged(object sender, EventArgs e)
        {
            // The delay only matters when auto-start is on, so its control is enabled only while
            // the box is checked.
            try
            {
                if (chSupportTimeout.Checked == false)
                    nmTimeoutInterval.Enabled = false;
                else
                    nmTimeoutInterval.Enabled = true;
            }
            catch { }
        }
        #endregion
        #region Control Event Handlers

        private void btnReset_Click(object sender, EventArgs e)
        {
            InitializeSettings(ESDefaultXmlFilePath);
        }
        #endregion
        public void LoadControl()
        {
            try
            {
                // Without a session the method returns and the controls keep their designer
                // values.
                if (session == null)
                    return;

                string toOpen = string.Empty;

                // A corrupt per-user file counts as missing, so the default is read instead.
                if (IsXmlFileExist(ESConfigXMLFilePath))
                {
                    toOpen = ESConfigXMLFilePath;
                }
                else
                {
                    toOpen = ESDefaultXmlFilePath;
                }
                InitializeSettings(toOpen);
            }
            catch { }
        }

        /// <summary>
        /// Reloads the default values into the controls only; the per-user file changes only when
        /// ApplyChanges runs.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            InitializeSettings(ESDefaultXmlFilePath);
        }
    }
}
