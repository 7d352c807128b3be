using System;
namespace WorkSiteEmailManagement
{
	using System;
    using System.Xml;
    using System.Windows.Forms;
    using weldaVo.Worksite.Common.EmailAssist;

	/// <summary>
	///		Provides localized Outlook strings read from the locale file.
	/// </summary>
	internal class Mui
	{
		// Primary language IDs.
        internal enum PrimaryLanguageIDs
        {
            /// <summary>
            /// Values are primary language IDs, the low 10 bits of a Windows LCID;
            /// GetPrimaryLanguageString maps them to the Language node names in the locale file.
            /// </summary>
            LANG_ENGLISH		= 0x09,
            LANG_CZECH			= 0x05,
            LANG_DUTCH			= 0x13,
            LANG_FRENCH			= 0x0c,
            LANG_GERMAN			= 0x07,
            LANG_ITALIAN		= 0x10,
            LANG_POLISH			= 0x15,
            LANG_RUSSIAN		= 0x19,
            LANG_SPANISH		= 0x0a,
            LANG_SWEDISH		= 0x1d,
            LANG_DANISH			= 0x06,
            LANG_FINNISH		= 0x0b,
            LANG_HUNGARIAN		= 0x0e,
            LANG_NORWEGIAN		= 0x14,
            LANG_PORTUGUESE		= 0x16,
            LANG_CHINESE		= 0x04,
            LANG_SLOVAK			= 0x1b,
            LANG_HEBREW			= 0x0d,
            LANG_JAPANESE		= 0x11,
            LANG_KOREAN			= 0x12,
		}

        // Class data.
		private static Mui m_oMuiInstance		= null;
		/// <summary>
		/// Guards only the lazy creation in Instance; initialization has its own lock.
		/// </summary>
		private static Object InstanceLock		= new Object();

		private XmlDocument                 m_oOfficeMui                = null;
        private bool                        m_bInitialized              = false;
        private Debug                       m_oDebug                    = null;
        private RegistryHandler             m_oRegistry                 = null;
        private XmlNode						m_hLanguageNode             = null;
        private bool                        m_bPrimaryLanguage          = false;
        /// <summary>
        /// Holds the Office install LCID, the thread LCID or LANG_ENGLISH, depending on which one
        /// DetermineLCID found a node for; GetLocaleString rebuilds its lookup key from it.
        /// </summary>
        private int                         m_nLanguageId               = 0;

        private OutlookVersion              m_OutlookVersion            = OutlookVersion.Outlook2013;
        private Object                      InitializeLock              = new Object();

        // Localized folder names.
        private string m_sAllMailFolder     = "All Mail Folders";     
        private string m_sFolderList        = "Folder List";     
        private string m_sSearchFolder      = "Search Folders";     

        // Localized menu item names.
        private string m_sFileText          = "File";
        private string m_sInsertText        = "Insert";
        private string m_sItemText          = "Item";
        private string m_sNextText          = "Next";
        private string m_sViewText          = "View";
        private string m_sActionsText       = "Actions";

        // Localized view names.
        private string m_sTableView         = "Table View";

        // Localized folder names.
        private string m_sFavorites         = "Favorites";     
        
        // Localized message names.
        private string m_sTaskCompleted     = "Task Completed:";     
        private string m_sTaskUpdated       = "Task Update:";     

        // Localized object names.
        private string m_sIPM_SUBTREE       = "IPM_SUBTREE";     

        // Localized dialog names.
        private string m_sSelectFolder      = "Select Folder"; 
        private string m_sMoveItems         = "Move Items";
                
        /// <summary>
        /// Private so that all callers share the single instance from Instance.
        /// </summary>
        private Mui()
		{
		}

        private int GetPrimaryLanguageId()
        {
            int nId = 0;
            return nId;
        }

        private int GetSubLanguageId()
        {
            int nId = 0;
            return nId;
        }

        /// <summary>
        /// Return the Language ID for the UI MUI installation.
        /// <returns>
        /// The language for the UI MUI.
        /// </returns>
        private int GetOfficeMUILangId()
        {
            // The full LCID, sublanguage included, such as 0x0409; callers that want only the
            // language mask it with 0x3ff.
            int nLangId = Localization.GetInstallLanguageCI().LCID;

            return nLangId;
        }

        /// <summary>
        /// LANG_ENGLISH  			= 0x09 
		/// LANG_CZECH				= 0x05 
		/// LANG_DUTCH				= 0x13 
		/// LANG_FRENCH				= 0x0c 
		/// LANG_GERMAN				= 0x07 
		/// LANG_ITALIAN			= 0x10 
		/// LANG_POLISH				= 0x15 
		/// LANG_RUSSIAN			= 0x19 
		/// LANG_SPANISH			= 0x0a 
		/// LANG_SWEDISH			= 0x1d 
		/// LANG_DANISH				= 0x06 
		/// LANG_FINNISH			= 0x0b 
		/// LANG_HUNGARIAN			= 0x0e 
		/// LANG_NORWEGIAN			= 0x14 
		/// LANG_PORTUGUESE			= 0x16 
		/// LANG_CHINESE			= 0x04 
		/// LANG_SLOVAK				= 0x1b 
		/// LANG_HEBREW				= 0x0d 
		/// LANG_JAPANESE			= 0x11 
		/// LANG_KOREAN				= 0x12 
        /// </summary>
        /// <param name="_LanguageId"></param>
        /// <returns></returns>
        private string GetPrimaryLanguageString(int _LanguageId)
        {
            string sLangName = "LANG_ENGLISH";

            try
            {
                // Masking with 0x3ff keeps the primary language, e.g. 0x0411 & 0x3ff = 0x11, which
                // maps to LANG_JAPANESE.
                switch (_LanguageId & 0x3ff) 
                {
                    // Any unlisted language falls into the English case along with English itself.
                    default:					
                    case (int)PrimaryLanguageIDs.LANG_ENGLISH:
                        sLangName = "LANG_ENGLISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_CZECH: 
                        sLangName = "LANG_CZECH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_DUTCH:
                        sLangName = "LANG_DUTCH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_FRENCH: 
                        sLangName = "LANG_FRENCH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_GERMAN:					
                        sLangName = "LANG_GERMAN";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_ITALIAN: 
                        sLangName = "LANG_ITALIAN";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_POLISH: 
                        sLangName = "LANG_POLISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_RUSSIAN: 
                        sLangName = "LANG_RUSSIAN";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_SPANISH:					
                        sLangName = "LANG_SPANISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_SWEDISH: 
                        sLangName = "LANG_SWEDISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_DANISH:					
                        sLangName = "LANG_DANISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_FINNISH: 
                        sLangName = "LANG_FINNISH";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_HUNGARIAN: 
                        sLangName = "LANG_HUNGARIAN";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_NORWEGIAN:					
                        sLangName = "LANG_NORWEGIAN";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_PORTUGUESE: 
                        sLangName = "LANG_PORTUGUESE";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_CHINESE:					
                        sLangName = "LANG_CHINESE";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_SLOVAK: 
                        sLangName = "LANG_SLOVAK";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_HEBREW: 
                        sLangName = "LANG_HEBREW";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_JAPANESE:					
                        sLangName = "LANG_JAPANESE";
                        break;
                    case (int)PrimaryLanguageIDs.LANG_KOREAN: 
                        sLangName = "LANG_KOREAN";
                        break;
                }  // switch
            } 
            catch
            {
            }

            return sLangName;
        }

        /// <summary>
        /// Read the string from the MUI file.
        /// </summary>
        /// <returns></returns>
        private bool ReadLocaleLanguageStrings()
        {
            // Never set true, so the return value is always false whether or not strings were
            // loaded.
            bool bOK = false;

            try
            {
                // With no language node every string keeps its English default.
                if (m_hLanguageNode != null)
                {
                    // Get localized folder names.
                    m_sAllMailFolder    = GetLocaleString("All Mail Folders 2007");
                    m_sFolderList       = GetLocaleString("Folder List");
                    m_sSearchFolder     = GetLocaleString("Search Folders");
                    
                    // Get localized menu item names.
                    m_sFileText         = GetLocaleString("File");
                    m_sInsertText       = GetLocaleString("Insert");
                    m_sItemText         = GetLocaleString("Item");
                    m_sNextText         = GetLocaleString("Next");
                    m_sViewText         = GetLocaleString("View");
                    m_sActionsText      = GetLocaleString("Actions");

                    // Get localized view names.
                    m_sTableView        = GetLocaleString("TableView");

                    // Get localized folder names.
                    m_sFavorites        = GetLocaleString("Favorites");

                    // Get localized message names.
                    m_sTaskCompleted    = GetLocaleString("Task Completed");
                    m_sTaskUpdated      = GetLocaleString("Task Updated");

                    // Get localized object names.
                    m_sIPM_SUBTREE      = GetLocaleString("IPM_SUBTREE");

                    // Get localized dialog names.
                    m_sSelectFolder     = GetLocaleString("Select Folder"); 
                    m_sMoveItems        = GetLocaleString("Move Items");
                }
            }
            catch 
            {
            }

            return bOK;
        }

        /// <summary>
        /// Determine if the given language ID is the Primary and/or Sub language, and
        /// if not then use the thread's language ID which is always the primary language.
        /// This will find the proper String table that holds the primary language string id.
        /// </summary>
        private void DetermineLCID()
        {
            try
            {
                // Get the language ID of for the installed office MUI
                int nCurrLCID = m_nLanguageId = GetOfficeMUILangId();

                // Get the language ID of stringtable we need to use, like "409" english, "411" Japanese
                string sCurrLcidHex = string.Format("{0:X4}", nCurrLCID); // handles case where the LCID value is >= 0x000A

                // Find the node for the Office UI MUI language ID
                m_hLanguageNode = m_oOfficeMui.SelectSingleNode("//Languages/Language[@Name='" + sCurrLcidHex + "']");
                // If that node could not be found then get root node for the MUI
                // language which will be used to get the string from that stringtable
                if (m_hLanguageNode == null)
                {
                    m_bPrimaryLanguage = true;
                    m_hLanguageNode = m_oOfficeMui.SelectSingleNode("//Languages/Language[@Name='" + GetPrimaryLanguageString(m_nLanguageId) + "']");
                }

                // If the node for the MUI language could not be found then get the language ID of the thread language.
                if (m_hLanguageNode == null)
                {
                    // Reset to false because the thread LCID is tried as a full hex ID first.
                    m_bPrimaryLanguage = false;
                    nCurrLCID = m_nLanguageId = EMMPanel.NativeMethods.GetThreadLocale();
                    sCurrLcidHex = string.Format("{0:X4}", nCurrLCID); // handles case where the LCID value is >= 0x000A

                    // Find the node for the thread language ID.
                    m_hLanguageNode = m_oOfficeMui.SelectSingleNode("//Languages/Language[@Name='" + sCurrLcidHex + "']");
                }

                // If the node for the thread ID language could not be found then get root node for the MUI
                // language which will be used to get the string from that stringtable.
                if (m_hLanguageNode == null)
                {
                    m_bPrimaryLanguage  = true;
                    m_hLanguageNode = m_oOfficeMui.SelectSingleNode("//Languages/Language[@Name='" + GetPrimaryLanguageString(m_nLanguageId) + "']");
                }

                // If the node for the thread language ID could not be found then get root node for
                // LANG_ENGLISH which will be used to get the string from that stringtable.
                if (m_hLanguageNode == null)
                {
                    // m_bPrimaryLanguage stays true here and m_nLanguageId is set to English,
                    // so GetLocaleString looks under the LANG_ENGLISH name.
                    m_nLanguageId = (int)PrimaryLanguageIDs.LANG_ENGLISH;
                    m_hLanguageNode = m_oOfficeMui.SelectSingleNode("//Languages/Language[@Name='LANG_ENGLISH']");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Move up to the Primary Language Node and read a locale string,
        /// </summary>
        /// <param name="_StringToGet"></param>
        /// <returns></returns>
        private string GetLocaleString(string _StringToGet)
        {
            string sRetVal = _StringToGet;

            try
            {
                string sXpath;

                if (!m_bPrimaryLanguage)
                {
                    // The path starts with "//", so it searches the whole document, not only below
                    // m_hLanguageNode; the node merely has to exist.
                    sXpath = "//Languages/Language[@Name='" + string.Format("{0:X4}", m_nLanguageId) + "']//string[@Name='" + _StringToGet + "']";
                }
                else
                {
                    sXpath = "//Languages/Language[@Name='" + GetPrimaryLanguageString(m_nLanguageId) + "']//string[@Name='" + _StringToGet + "']";
                }

                // Read the strings.
                XmlNode hNode = m_hLanguageNode.SelectSingleNode(sXpath);
                if (hNode != null)
                {
                    hNode = hNode.Attributes.GetNamedItem("value");
                    if (hNode != null)
                    {
                        // A string element without a value attribute also leaves the key as the
                        // result.
                        sRetVal = hNode.Value;
                    }
                }
            }
            catch
            {
            }

            return sRetVal;
        }

        /// <summary>
        /// Gets the localized AllMailFolder string.
        /// </summary>
        public string AllMailFolder          { get { return m_sAllMailFolder; } }

        /// <summary>
        /// Gets the localized FolderList string.
        /// </summary>
        public string FolderList             { get { return m_sFolderList; } }

        /// <summary>
        /// Gets the localized SearchFolder string.
        /// </summary>
        public string SearchFolder           { get { return m_sSearchFolder; } }
        
        /// <summary>
        /// Gets the localized FileText string.
        /// </summary>
        public string FileText               { get { return m_sFileText; } }

        /// <summary>
        /// Gets the localized InsertText string.
        /// </summary>
        public string InsertText             { get { return m_sInsertText; } }

        /// <summary>
        /// Gets the localized ItemText string.
        /// </summary>
        public string ItemText               { get { return m_sItemText; } }

        /// <summary>
        /// Gets the localized NextText string.
        /// </summary>
        public string NextText               { get { return m_sNextText; } }

        /// <summary>
        /// Gets the localized ViewText string.
        /// </summary>
        public string ViewText               { get { return m_sViewText; } }

        /// <summary>
        /// Gets the localized TableView string.
        /// </summary>
        public string TableView              { get { return m_sTableView; } }

        /// <summary>
        /// Gets the localized ActionsText string.
        /// </summary>
        public string ActionsText            { get { return m_sActionsText; } }

        /// <summary>
        /// Gets the localized Favorites string.
        /// </summary>
        public string Favorites              { get { return m_sFavorites; } }

        /// <summary>
        /// Gets the localized TaskCompleted string.
        /// </summary>
        public string TaskCompleted          { get { return m_sTaskCompleted; } }

        /// <summary>
        /// Gets the localized TaskUpdated string.
        /// </summary>
        public string TaskUpdated            { get { return m_sTaskUpdated; } }

        /// <summary>
        /// Gets the localized IPM_SUBTREE string.
        /// </summary>
        public string IPM_SUBTREE            { get { return m_sIPM_SUBTREE; } }

        /// <summary>
        /// Gets the localized SelectFolder string.
        /// </summary>
        public string SelectFolder           { get { return m_sSelectFolder; } }

        /// <summary>
        /// Gets the localized MoveItems string.
        /// </summary>
        public string MoveItems              { get { return m_sMoveItems; } }

        /// <summary>
        /// Gets the instance of this Mui class.
        /// </summary>
        public static Mui Instance
        {
            get 
            { 
                // Need to lock anytime this is used.
                lock(InstanceLock)
                {
                    // if instance doesn't exist yet, create one now.        
                    if (m_oMuiInstance == null)
                    {
                        m_oMuiInstance = new Mui();
                    }
                }
                // Returns the instance but does not initialize it; every property returns the
                // English default until Initialize succeeds.
                return m_oMuiInstance; 
            }
        }

        /// <summary>
        /// Gets the PrimaryLanguageId.
        /// </summary>
        public int PrimaryLanguageId         { get { return GetPrimaryLanguageId(); } }

        /// <summary>
        /// Gets the SubLanguageId.
        /// </summary>
        public int SubLanguageId             { get { return GetSubLanguageId(); } }

        /// <summary>
        /// Gets the OfficeMUILangId.
        /// </summary>
        public int OfficeMUILangId           { get { return GetOfficeMUILangId(); } }

        /// <summary>
        /// Initialize object state.
        /// </summary>
        /// <param name="_OutlookVersion"></param>
        /// <param name="_RegistryHandler"></param>
        /// <param name="_Debug"></param>
        /// <returns>bool</returns>
        public bool Initialize(OutlookVersion _OutlookVersion, RegistryHandler _RegistryHandler, Debug _Debug)
        {
            try
            {
                // Initialization runs at most once; later calls return the cached result and
                // ignore their arguments.
                lock(InitializeLock)
                {                
                    if (!m_bInitialized)
                    {
                        m_OutlookVersion = _OutlookVersion;

                        m_oRegistry = _RegistryHandler;
                        m_oDebug = _Debug;
                        m_oOfficeMui = new XmlDocument();

                        // Trimming backslashes prevents a doubled separator when the install path
                        // ends in one.
                        string sFileName = m_oRegistry.WorksiteInstallPath.TrimEnd(new char[] { '\\' });
                        sFileName = sFileName + @"\iOutlook\FileSiteLocale.xml";
                        // Throws if the file is missing or malformed, which leaves m_bInitialized
                        // false so a later call tries again.
                        m_oOfficeMui.Load(sFileName);

                        DetermineLCID();

                        ReadLocaleLanguageStrings();

                        m_bInitialized = true;
                    }
                }
            }
            catch(Exception e)
            {
                // If the failure came before m_oDebug was assigned, this line itself throws a
                // NullReferenceException out of Initialize.
                m_oDebug.Add(0, "Exception: " + e.Message + e.StackTrace, "Mui.Initialize");
                m_bInitialized = false;
            }

            m_oDebug.Add(2, "Info: " + (m_bInitialized ? "Success" : "Failure"), "Mui.Initialize");

            return m_bInitialized;
        }
	}
}
