/*
 * Turns search-box text into search parameter objects, a database list and flags that callers read
 * through the public properties. The constructor loads captions, type words, show words, date
 * phrases, boolean words, size units and field mappings from XML files, preferring copies in the
 * CustomConfiguration folder. The Session setter adds the database's TYPE caption and reads two
 * configuration items. ParseQuery tokenises the text, runs a first pass for type, show and action
 * keywords, then a second pass that turns each remaining caption:value token into a query fragment
 * by data type, and finally joins free text and fragments. Exceptions are caught locally, so
 * failures surface as false, empty strings or partly built queries.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
using System.IO;
using System.Xml;
using Jaldenex.Worksite.Common;

namespace Jaldenex.Worksite.Search
{

    /// <summary>
    /// COM-visible parser that turns search-box text into weldaVo profile and workspace search
    /// parameters. Every call fills the parameter objects and flags that the public properties then
    /// expose.
    /// </summary>
    [ComVisibleAttribute(true),
     ClassInterfaceAttribute(ClassInterfaceType.None),
     GuidAttribute("09F64479-1E2A-4d9e-815B-FE150153C64A")]
    public class WSKeywordParser : IWSKeywordParser
    {
        #region data_members
        // This is the data member which holds the list of properties whose value
        // has to be a descriptive word like YERSTERDAY,LAST MONTH.Or the value of the property
        // should be one of the predefined values like document,email,work space.
        NameValueCollection dictVivisimoProperty = new NameValueCollection();
        // This is similar to the dictVivisimoProperty. The only difference is that
        // this will have the map of properties for the "find in this folder option"
        NameValueCollection dictWSVivisimoProperty = new NameValueCollection();

        // This holds the list of valid keyword that can be used for the search
        ArrayList listAllowedWSProperty = new ArrayList();

        // This hold the dictionary for all the type values such as email,doc,workspace etc
        //Earlier it was the static member of the class.Now to support the customization ,we have made it as instace member.
        NameValueCollection dictTypeValues = new NameValueCollection();

        // This hashtable will hold the list of all the tokens
        ArrayList m_tokenArr = new ArrayList();

        // During the first pass parsing the Type, Show and Action captions are searched for
        // in the query text.This hash table will hold the list of those captions.
        NameValueCollection firstPassArray = new NameValueCollection();
        /// <summary>
        /// Maps an upper-cased caption word with its spaces removed to an attribute id string.
        /// ConstructAllKeywords fills it on every ParseQuery from the database captions of three
        /// views and from the keyword file. NameValueCollection.Add joins the values of a repeated
        /// key with commas, so every reader splits the looked-up value on ',' and uses the first
        /// id; a default NameValueCollection also compares keys without regard to case.
        /// </summary>
        NameValueCollection dictProfileCaption = new NameValueCollection();

        // Email view captions a re stored separately to figure out the type of the search(
        // whether it is document or email search) after first pass.
        // We need to set the implicit document type and we have to know whether any captions
        // in the query are exclusive to email view.
        // Earlier this was a class member(Now we need to support the customization.Hence made it instance member)
        ArrayList listEmailCaptions = new ArrayList();

        // List of operators used in the date keywords.
        ArrayList listOperators = new ArrayList();

        // HashTable to store the valid show keyword's values and their actualm value
        // This hashtable maps the values such as Checkedout,Worklist,Recent etc to actual
        // visimo keyword equivalent
        // This dictionary will have the show values for English as well as the translated languages
        NameValueCollection validShowValues = new NameValueCollection();

        // Hold the valid values of type caption.
        // The Values will be email,drafts,documents both for English as well as the
        // translated languages
        NameValueCollection typeValues = new NameValueCollection();

        // hashtable for sizeUnits
        NameValueCollection sizeUnits = new NameValueCollection();

        // List holding the true values for the boolean caption
        ArrayList listTrueValues = new ArrayList();

        // List holding the false value for the boolean captions
        ArrayList listFalseValues = new ArrayList();

        // List containing multiple value IDs
        ArrayList listMultipleValues = new ArrayList();

        // the XML file which contains the allowed keywords
        String strKeywordFileName = "QSKeywords.xml";
        /// <summary>
        /// Relative name of the type mapping file read by InitializeTypeValues.
        /// InitializeKeywordFileNames may replace it, together with strKeywordFileName, by a copy
        /// in a language subfolder, and it does so before any loader reads a file.
        /// </summary>
        String strTypeMappingFileName = "QSTypeMapping.xml";

        /// <summary>
        /// Field name from the FieldMapping.xml entry whose attributeId is 2009. That entry is kept
        /// out of dictVivisimoProperty and is used only by CreateFullText for the IDS_BODY search
        /// type; it stays empty when the entry is missing, and the body query then starts with a
        /// bare ':'.
        /// </summary>
        string strBodyField = string.Empty;

        // Operators supported between the search terms
        string[] operators = new string[] { "AND", "OR", "NOT" };

        // Maps the date values (Today,Yesterday etc) to their index
        public static NameValueCollection DateIndexCollection = new NameValueCollection();
        #endregion

        #region CustomFiles
        /// <summary>
        /// Registry helper created by the constructor; it supplies the install root and the install
        /// language, and it is queried again for the two leading-wildcard restriction settings.
        /// </summary>
        public RenreDex.ReadRegCustomClass _ReadRegCustom;
        /// <summary>
        /// Base folder for every XML file this class reads; both the default path and the
        /// CustomConfiguration path are built on it.
        /// </summary>
        public string m_InstallRootPath = string.Empty;
        /// <summary>
        /// Subfolder name used when looking for the two field mapping files;
        /// GetCustomizedOrDefaultPath reaches the same folder through strCustomConfigDir.
        /// </summary>
        private const string CustomConfigFileDirectory = "CustomConfiguration\\";
        /// <summary>
        /// CustomConfiguration\ folder
        /// </summary>
        private static string strCustomConfigDir = @"CustomConfiguration\";
        #endregion

        #region constructors

        /// <summary>
        /// Builds every lookup table once, so ParseQuery needs no file access apart from the
        /// keyword file it reads for captions. The order matters: the install root must be known
        /// before InitializeKeywordFileNames, and that method must run before any loader because it
        /// sets the file names they read. A missing or unreadable file leaves its table empty
        /// instead of failing construction, since each loader swallows its own exceptions.
        /// </summary>
        public WSKeywordParser()
        {
            _ReadRegCustom = new RenreDex.ReadRegCustomClass();
            if (_ReadRegCustom != null)
            {
                // gets the install folder.
                m_InstallRootPath = _ReadRegCustom.InstallRootPath;
                // An install root ending in Win32 loses that suffix, so the XML files are looked
                // up in the folder above it; a root not ending in Win32 is used unchanged.
                string strUnMetering = "Win32";
                if (m_InstallRootPath.EndsWith(strUnMetering))
                    m_InstallRootPath = m_InstallRootPath.Remove(m_InstallRootPath.Length - (strUnMetering.Length), strUnMetering.Length);
            }

            // Picks the language-specific keyword and type mapping file names; every loader below
            // depends on them.
            InitializeKeywordFileNames();
            // Add supported operators to the hashtable
            listOperators.Add("<");
            // GetQueryForDate and GetQueryForWSDate test the first character of a date value
            // against these three entries, and IndexOf on this list picks the branch that handles
            // the value.
            listOperators.Add(">");
            listOperators.Add("=");
            // Type, show and action captions go into firstPassArray here; the Session setter later
            // adds the database's own TYPE caption to the same collection.
            InitializeFirstPassArray();

            // Initialize the Vivisimo Property after loading the doc and email captions
            // so as to clear the duplicate captions.
            InitializeVivisimoDictionary();
            // Fixed whitelist of attributes that ExtractWSKeywordValue accepts in a workspace
            // search; captions for any other attribute produce no workspace fragment.
            InitializeAllowedWSProperties();
            // Loads the type mapping file, whose keyword entries become the TALIAS value lists
            // used for TYPE searches.
            InitializeTypeValues();

            // Intialize the DateValues(Today,Yesterday etc)
            InitializeDateValues();

            // Initialize Values for Show Keyword(Checkedout,Recent,Worklist)
            InitializeValuesForShow();

            // Initialize Values for Type Keyword(Email,Document,Work space
            InitializeValuesForType();

            // Initialize Values for Boolean
            InitializeValuesForBoolean();

            //Initialize list contaiing multiple value IDs
            InitializeMultipleValues();


            // Initialize Vivimso Dictionary(Workspace) Captions
            InitializeWSVivisimoDictionary();

        }
        /// <summary>
        /// Returns true only when the file is present. File.Exists already answers false for a
        /// null, empty or inaccessible path, and the catches turn any other failure into false too,
        /// so callers simply fall back to the default path in the install root.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            bool bFound = false;
            try
            {
                bFound = System.IO.File.Exists(strPath);
            }
            catch (System.IO.IOException e)
            {
            }
            catch (Exception e)
            {
            }
            return bFound;
        }

        /// <summary>
        /// Loads the workspace field mapping (attribute id to index field name) into
        /// dictWSVivisimoProperty. The custom copy wins over the default. If neither file exists, the
        /// dictionary stays empty.
        /// </summary>
        private void InitializeWSVivisimoDictionary()
        {
            // The three-part Path.Combine yields the CustomConfiguration folder under the install
            // root followed by WSFieldMapping.xml; because CustomConfigFileDirectory ends in a
            // backslash no separator is doubled.
            try
            {
                string strKeywordFile = m_InstallRootPath;
                string strCustomConfigFile = Path.Combine(strKeywordFile, CustomConfigFileDirectory, "WSFieldMapping.xml");

                /* First try to load the file from the custom config path */
                if (this.DoesCustomConfigFileExist(strCustomConfigFile))
                    strKeywordFile = strCustomConfigFile;
                else /* if not find the file in the default folder */
                    strKeywordFile = Path.Combine(strKeywordFile, "WSFieldMapping.xml");


                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                // With neither copy present the dictionary stays empty, and later lookups such as
                // the workspace full-text field under key 2011 return null, which concatenates as
                // an empty field name.
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                // The reader only serves as a non-null check and is closed at the end; the
                // document itself is loaded a second time, straight from the path, by
                // XmlDocument.Load.
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                // With the resolver set to null, XmlDocument does not fetch external DTDs or
                // entities named in the file while loading it.
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract Doc Caption.
                XmlNodeList nodes = xmlDocObj.SelectNodes("//Fields/Field");
                foreach (XmlNode node in nodes)
                {
                    // Each Field element maps its attributeId to the index field name in its text.
                    // A repeated attributeId is comma-joined by NameValueCollection.Add, and a
                    // Field without the attribute throws, which ends loading at that element with
                    // the earlier entries kept.
                    String schemaID = node.Attributes["attributeId"].Value;
                    String value = node.InnerText;
                    dictWSVivisimoProperty.Add(schemaID, value);
                }

                // Close the Reader
                reader.Close();
            }
            catch (System.Exception eee)
            {
            }
        }

        /*This function is only for translated keywords file name next to default keyword file QSKeyword.xml*/
        private void InitializeKeywordFileNames()
        {
            // Only five language codes change the file names; any other language keeps
            // QSKeywords.xml and QSTypeMapping.xml from the install root.
            try
            {
                /* Take installed Local language in preference over CurrentUICulture label */
                RenreDex.ReadRegCustomClass _ReadRegCustomClass = new RenreDex.ReadRegCustomClass();
                string InstallLanguage = _ReadRegCustomClass.InstallLanguage;
                // The registry install language wins and is lower-cased, so FR selects the French
                // files; only a blank value falls back to the two-letter code of the current UI
                // culture.
                string strLanguage = string.IsNullOrWhiteSpace(InstallLanguage) ? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName : InstallLanguage.ToLower();

                /* If the culture is French ,use QSKeywords_fr.xml for keyword as well as type mapping */
                if (strLanguage == "fr")
                {
                    // Language files live in a subfolder named after the code.
                    // GetCustomizedOrDefaultPath drops that three-character folder prefix when it
                    // looks in CustomConfiguration, so a custom QSKeywords_fr.xml sits directly in
                    // that folder.
                    strKeywordFileName = @"fr\QSKeywords_fr.xml";
                    strTypeMappingFileName = @"fr\QSTypeMapping_fr.xml";
                }

                /* If the culture is German ,use QSKeywords_de.xml for keyword as well as type mapping */
                else if (strLanguage == "de")
                {
                    strKeywordFileName = @"de\QSKeywords_de.xml";
                    strTypeMappingFileName = @"de\QSTypeMapping_de.xml";
                }

                /* If the culture is Spanish Spain ,use QSKeywords_es.xml for keyword as well as type mapping */
                else if (strLanguage == "es")
                {
                    strKeywordFileName = @"es\QSKeywords_es.xml";
                    strTypeMappingFileName = @"es\QSTypeMapping_es.xml";
                }
                /* If the culture is Brazilian Potugese ,use QSKeywords_pt.xml for keyword as well as type mapping */
                else if (strLanguage == "pt")
                {
                    strKeywordFileName = @"pt\QSKeywords_pt.xml";
                    strTypeMappingFileName = @"pt\QSTypeMapping_pt.xml";
                }
                /* If the culture is Chinese ,use QSKeywords_zh.xml for keyword and the default type mapping */
                else if (strLanguage == "zh")
                {
                    strKeywordFileName = @"zh\QSKeywords_zh.xml";
                    // With no language folder in this name, the custom-folder lookup for the type
                    // mapping also uses the plain file name for Chinese.
                    strTypeMappingFileName = @"QSTypeMapping.xml";
                }


            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Attributes listed here accept several values separated by ';', which GetQueryForString
        /// and GetQueryForWSString turn into an OR group. The list is fixed in code and does not
        /// depend on any file; other attributes keep a ';' as part of the value.
        /// </summary>
        private void InitializeMultipleValues()
        {
            try
            {
                // Add the Attribute values for which we support multiple values such as AUTHOR,OPERATOR,etc
                listMultipleValues.Add(imProfileAttributeID.imProfileAuthor);
                listMultipleValues.Add(imProfileAttributeID.imProfileClass);
                listMultipleValues.Add(imProfileAttributeID.imProfileSubClass);
                listMultipleValues.Add(imProfileAttributeID.imProfileType);
                listMultipleValues.Add(imProfileAttributeID.imProfileOperator);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom29);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom30);

                listMultipleValues.Add(imProfileAttributeID.imProfileCustom1);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom2);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom3);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom4);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom5);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom6);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom7);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom8);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom9);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom10);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom11);
                listMultipleValues.Add(imProfileAttributeID.imProfileCustom12);
            }
            catch (System.Exception eee)
            {
            }
        }

        // Folder
        public IManFolder Folder
        {
            get
            {
                // Set only by HandleSpecialDocValues when the database scope keyword meets a
                // folder, document folder, workspace or folder shortcut scope object; ParseQuery
                // does not clear it between calls.
                return folder;
            }
        }

        /// <summary>
        /// The type of this object decides how the database scope keyword (attribute 2002) narrows
        /// a search; while it is null that keyword is accepted but adds no restriction.
        /// </summary>
        public IManObject ScopeObject
        {
            get
            {
                return scopeObject;
            }
            set
            {
                scopeObject = value;
            }
        }

        /// <summary>
        /// Setting the session also registers the preferred database's TYPE caption as a first-pass
        /// keyword and reads two configuration items. Each assignment adds the caption again;
        /// NameValueCollection comma-joins the repeated ids under the same key, which is why
        /// ExtractScopeAndType splits the type id on ','.
        /// </summary>
        public IManSession Session
        {
            get
            {
                return M_loggedInSession;
            }
            set
            {
                M_loggedInSession = value;
                WSCaptions captions = new WSCaptions();
                captions.Database = Session.PreferredDatabase;
                captions.ViewType = WSCaptions.ViewTypes.DocView;
                // Make TYPE caption to non-translatable
                string strCaption = "";
                WSCaptions.CaptionDataTypes lCaptionDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
                captions.GetCaptionFromProfileAttributeID(imProfileAttributeID.imProfileType,
                    out strCaption, out lCaptionDataType);

                // The caption is upper-cased like the keys loaded from the XML and mapped to the
                // type attribute id, so a database whose TYPE caption differs from the keyword
                // file still has it recognised in the first pass.
                firstPassArray.Add(strCaption.ToUpper(), ((int)imProfileAttributeID.imProfileType).ToString());

                // Get the use system file dates option settings
                if (M_loggedInSession.ConfigurationData.ItemByName("Use System Dates").Value.ToLower() == "n")
                    bUseSystemFileDates = false;

                // Get the Email related captions
                IManAdditionalProperty emailTypes = M_loggedInSession.ConfigurationData.ItemByName("Email Types");
                // Email Types is stored only when the item exists. A non-blank value stops
                // ExtractValuesForType from writing its TALIAS email list, and ParseQuery then
                // sets the email-only mode on both parameter sets instead.
                if (emailTypes != null)
                    strEmailTypesValue = emailTypes.Value;

            }
        }

        // Initialize the values for boolean
        void InitializeValuesForBoolean()
        {
            // Reads the true words, the false words and the size units from the keyword file,
            // preferring the CustomConfiguration copy through GetCustomizedOrDefaultPath.
            try
            {
                string strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);

                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract True List
                string xPath = "/Keywords/BooleanValues/BooleanValue[@valueType = '1']";
                // BooleanValue elements with valueType 1 list words meaning true and those with
                // valueType 2 words meaning false. Each child's text is lower-cased, and the
                // boolean builders look up the trimmed, lower-cased value the user typed with
                // IndexOf, which is an exact, case-sensitive comparison.
                XmlNodeList nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    XmlNodeList tNodes = node.ChildNodes;
                    foreach (XmlNode tNode in tNodes)
                    {
                        String value = tNode.InnerText.ToLower();
                        listTrueValues.Add(value);
                    }
                }

                // Extract False List
                xPath = "/Keywords/BooleanValues/BooleanValue[@valueType = '2']";
                nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    XmlNodeList fNodes = node.ChildNodes;
                    foreach (XmlNode fNode in fNodes)
                    {
                        String value = fNode.InnerText.ToLower();
                        listFalseValues.Add(value);
                    }
                }

                // Extract sizeunit values needed for Integer values
                xPath = "/Keywords//SizeUnits//SizeUnit[@unit ='1']";
                // Size unit captions are stored upper-cased under the code '1' or '2'. FindUnits
                // multiplies by 1024 for code '1' and by 1024*1024 otherwise, so 3 with a unit
                // listed under '1' becomes 3072.
                nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    XmlNodeList fNodes = node.ChildNodes;
                    foreach (XmlNode fNode in fNodes)
                    {
                        // The text is trimmed so whitespace in the XML cannot stop FindUnits from
                        // matching the last two characters of a size value.
                        sizeUnits.Add((fNode.InnerText.Trim()).ToUpper(), "1");
                    }
                }
                xPath = "/Keywords//SizeUnits//SizeUnit[@unit ='2']";
                nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    XmlNodeList fNodes = node.ChildNodes;
                    foreach (XmlNode fNode in fNodes)
                    {
                        sizeUnits.Add((fNode.InnerText.Trim()).ToUpper(), "2");
                    }
                }

                // Close the Reader
                reader.Close();
            }
            catch (Exception e)
            {
            }
        }

        // Initialize the vlaues for Type keyword
        void InitializeValuesForType()
        {
            // Reads the words that a TYPE value may use for email, documents and workspaces, for
            // the type attribute only.
            try
            {
                string strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);

                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract document captions only
                string xPath = "/Keywords/TypeValues/TypeValue[@attributeId = '" + (((int)imProfileAttributeID.imProfileType).ToString()) + "']";
                XmlNodeList nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    // Get the type of the captions i.e. email or document
                    String type = node.Attributes["valueType"].Value;
                    // valueType 1 lists email words, 2 document words and 4 workspace words; any
                    // other valueType is ignored. Each word is lower-cased and mapped to the fixed
                    // English literal that ExtractValuesForType compares against, so translated
                    // words reach the same branches.
                    switch (type)
                    {
                        case "1":
                            XmlNodeList emailNodes = node.ChildNodes;
                            foreach (XmlNode emailNode in emailNodes)
                            {
                                String value = emailNode.InnerText.ToLower();
                                typeValues.Add(value, "email");

                            }

                            break;
                        case "2":
                            XmlNodeList docNodes = node.ChildNodes;
                            foreach (XmlNode docNode in docNodes)
                            {
                                String value = docNode.InnerText.ToLower();
                                typeValues.Add(value, "document");

                            }

                            break;
                        case "4":
                            XmlNodeList wsNodes = node.ChildNodes;
                            foreach (XmlNode wsNode in wsNodes)
                            {
                                String value = wsNode.InnerText.ToLower();
                                typeValues.Add(value, "workspace");

                            }

                            break;

                    }
                }

                // Close the Reader
                reader.Close();
            }
            catch (Exception e)
            {
            }
        }

        // Initialize the vlaues for Show keyword
        void InitializeValuesForShow()
        {
            // Reads the words a show keyword may take and maps them to three fixed literals.
            try
            {
                string strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);

                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract document captions only
                String xPath = "/Keywords/ShowValues/ShowValue[@attributeId = '2003']";
                // Only ShowValue elements for attribute 2003 are read. The valueType names the
                // meaning, and the three handled names become the literals 'checkedout',
                // 'worklist' and 'normal' that ExtractScopeAndType and HandleSpecialDocValues
                // switch on; any other valueType is ignored.
                XmlNodeList nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    // Get the type of the captions i.e. email or document
                    String type = node.Attributes["valueType"].Value;
                    switch (type)
                    {
                        case "checkedout":
                            XmlNodeList checkedOutNodes = node.ChildNodes;
                            foreach (XmlNode checkedOutNode in checkedOutNodes)
                            {
                                String value = checkedOutNode.InnerText.ToLower();
                                // Keys are lower-cased words in any language, values the English
                                // literal, so translated words lead to the same switch cases.
                                validShowValues.Add(value, "checkedout");
                            }

                            break;
                        case "worklist":
                            XmlNodeList worklistNodes = node.ChildNodes;
                            foreach (XmlNode worklistNode in worklistNodes)
                            {
                                String value = worklistNode.InnerText.ToLower();
                                validShowValues.Add(value, "worklist");

                            }

                            break;
                        case "normal":
                            XmlNodeList normalNodes = node.ChildNodes;
                            foreach (XmlNode normalNode in normalNodes)
                            {
                                String value = normalNode.InnerText.ToLower();
                                validShowValues.Add(value, "normal");

                            }

                            break;


                    }
                }

                // Close the Reader
                reader.Close();
            }
            catch (Exception e)
            {
            }
        }

        // This function will initialize the dictionary for the Type, Show and Action captions
        // which are handled during the first pass.
        private void InitializeFirstPassArray()
        {
            // Builds the caption table of the first pass: the TYPE captions, the show captions
            // (2003) and the action captions (2006) from the keyword file.
            try
            {
                string strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);
                /* Check whether the file exist or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract Type Caption.
                string xPath = "/Keywords/DocumentCaptions/keyword[@attributeId = '";
                // The type attribute id comes from the enum while the show and action ids are
                // written literally; each group maps every upper-cased caption word of its keyword
                // element to the id string that ExtractScopeAndType compares against.
                xPath += ((int)imProfileAttributeID.imProfileType).ToString();
                xPath += "']";
                XmlNodeList nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {

                    String schemaID = node.Attributes["attributeId"].Value;
                    XmlNodeList childNodes = node.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        String value = childNode.InnerText;
                        // Upper-cased to match the form in which ExtractScopeAndType builds the
                        // word before the ':'.
                        firstPassArray.Add(value.ToUpper(), schemaID);
                    }

                }

                // Extract Show Caption.
                nodes = xmlDocObj.SelectNodes("/Keywords/DocumentCaptions/keyword[@attributeId = '2003']");
                foreach (XmlNode node in nodes)
                {
                    String schemaID = node.Attributes["attributeId"].Value;
                    XmlNodeList childNodes = node.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        String value = childNode.InnerText;
                        firstPassArray.Add(value.ToUpper(), schemaID);
                    }
                }

                // Extract Action Caption.
                nodes = xmlDocObj.SelectNodes("/Keywords/DocumentCaptions/keyword[@attributeId = '2006']");
                foreach (XmlNode node in nodes)
                {
                    String schemaID = node.Attributes["attributeId"].Value;
                    XmlNodeList childNodes = node.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        String value = childNode.InnerText;
                        firstPassArray.Add(value.ToUpper(), schemaID);
                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
            }
        }

        // Initilaize the date values.
        void InitializeDateValues()
        {
            // Loads the date phrases (today, last week and the like) shared by every parser
            // instance.
            try
            {
                // Clear all the existing date indexes before loading
                DateIndexCollection.Clear();

                // DateIndexCollection is static, so all instances share it; clearing and reloading
                // it here means the most recently constructed parser's keyword file decides the
                // date phrases for every instance.
                string strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);
                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract Doc Caption.
                string xPath = "/Keywords/DateValues/DateValue";
                XmlNodeList nodes = xmlDocObj.SelectNodes(xPath);
                foreach (XmlNode node in nodes)
                {
                    XmlNodeList childNodes = node.ChildNodes;
                    // The attributeId of a DateValue is its date index. HandleSpecialDateValues
                    // reads '1' as today, '2' as yesterday and '3' to '8' as this week, last week,
                    // this month, last month, this year and last year. Every child phrase is
                    // lower-cased and mapped to that index.
                    String index = node.Attributes["attributeId"].Value;
                    foreach (XmlNode childNode in childNodes)
                    {
                        String value = childNode.InnerText.ToLower();
                        DateIndexCollection.Add(value, index);
                    }
                }
                // Close the Reader
                reader.Close();
            }
            catch (System.Exception eee)
            {
            }
        }

        // Initialize the type values dictionary
        void InitializeTypeValues()
        {
            // Loads the type mapping file chosen by InitializeKeywordFileNames, preferring a
            // CustomConfiguration copy.
            try
            {
                string strKeywordFile = GetCustomizedOrDefaultPath(strTypeMappingFileName);
                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Load all the keyword values from the XML file
                XmlNodeList nodes = xmlDocObj.SelectNodes("//KeywordMapping/keyword");
                foreach (XmlNode node in nodes)
                {
                    // Each keyword's value attribute is the key and its text a comma-separated
                    // list of TALIAS values. HandleSpecialDocValues and ExtractValuesForType split
                    // that list on ',' and join the parts with OR; ExtractValuesForType also reads
                    // the 'email' entry to build its email clause.
                    String key = node.Attributes["value"].Value;
                    String val = node.InnerText;
                    dictTypeValues.Add(key, val);

                }

                // Close the Reader
                reader.Close();
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Fills the workspace whitelist with name, description, author, subclass, all thirty
        /// custom fields, the database scope id and create date; ExtractWSKeywordValue also lets
        /// 2002 through directly.
        /// </summary>
        void InitializeAllowedWSProperties()
        {
            try
            {
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileName);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileDescription);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileAuthor);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileSubClass);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom1);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom2);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom3);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom4);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom5);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom6);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom7);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom8);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom9);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom10);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom11);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom12);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom13);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom14);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom15);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom16);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom17);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom18);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom19);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom20);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom21);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom22);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom23);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom24);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom25);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom26);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom27);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom28);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom29);
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCustom30);
                listAllowedWSProperty.Add((imProfileAttributeID)2002); // Database scope
                listAllowedWSProperty.Add(imProfileAttributeID.imProfileCreateDate);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Loads FieldMapping.xml, which names the index fields for every document and email
        /// fragment, with the same custom-then-default lookup as the workspace mapping.
        /// </summary>
        void InitializeVivisimoDictionary()
        {
            try
            {
                string strKeywordFile = m_InstallRootPath;
                string strCustomConfigFile = Path.Combine(strKeywordFile, CustomConfigFileDirectory, "FieldMapping.xml");

                /* First try to load the file from the custom config path */
                if (this.DoesCustomConfigFileExist(strCustomConfigFile))
                    strKeywordFile = strCustomConfigFile;
                else /* if not find the file in the default folder */
                    strKeywordFile = Path.Combine(strKeywordFile, "FieldMapping.xml");

                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract Doc Caption.
                XmlNodeList nodes = xmlDocObj.SelectNodes("//Fields/Field");
                foreach (XmlNode node in nodes)
                {
                    String schemaID = node.Attributes["attributeId"].Value;
                    // The body entry (2009) is held apart in strBodyField for CreateFullText;
                    // every other entry goes into dictVivisimoProperty.
                    if (schemaID == "2009")
                        strBodyField = node.InnerText;
                    else
                    {
                        String value = node.InnerText;
                        // A value may hold several comma-separated field names. Range builders
                        // read entry [0] as the lower-bound field and [1] as the upper-bound
                        // field, and the document date builder may switch create and edit dates to
                        // entries [3] to [5].
                        dictVivisimoProperty.Add(schemaID, value);
                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
            }

        }

        public string FolderID
        {
            get
            {
                return strFolderId;
            }
            set
            {
                strFolderId = value;
            }
        }

        public String DatabaseID
        {
            get
            {
                return strDatabaseId;
            }
            set
            {
                strDatabaseId = value;
            }
        }

        /// <summary>
        /// Factory for every parameter object and date range. ParseQuery and Parse return early
        /// without it, and ConvertToRealDate then returns an empty string.
        /// </summary>
        public IManDMS DMSObject
        {
            get
            {
                return iManDmsObject;
            }
            set
            {
                iManDmsObject = value;
            }
        }

        public bool IsWorkspaceSearch
        {
            get
            {
                // True after ParseQuery took the workspace path: a workspace search type, or a
                // workspace TYPE word accepted outside a quick search.
                return m_bWorkspaceSearch;
            }
        }

        public bool IsCheckedOutSearch
        {
            get
            {
                // Set in the first pass by a show word meaning checked out when no worklist word
                // came first; ParseQuery then returns right after the first pass.
                return m_bCheckedOutSearch;
            }
        }

        public bool IsDatabasesIncluded
        {
            get
            {
                // True when the database scope keyword put one database name into IManDatabases.
                return m_bDatabasesIncluded;
            }
        }

        public bool IsWorklistSearch
        {
            get
            {
                return m_bWorklistSearch;
            }
        }

        public IManStrings IManDatabases
        {
            get
            {
                // Replaced by a new list at the start of each ParseQuery; the scope handlers put
                // at most one name into it, the database of the scope object.
                return imanDatabases;
            }
        }

        public IManWorkspaceSearchParameters WorkspaceSearchParameters
        {
            get
            {
                return imanWorkspaceParameters;
            }
        }

        public IManProfileSearchParameters ProfileSearchParameters
        {
            get
            {
                return imanSearchProfileParameters;
            }
        }

        /// <summary>
        /// Entry point for the search box. bFirstPassOnly stops after the type, show and action
        /// keywords; strSearchType such as IDS_BODY picks where free text is searched;
        /// bEmailOnlySearch is reset here and set when the text or a TYPE word makes the search
        /// email-only. Results stay in the parameter objects and flags exposed by the properties,
        /// and an exception leaves whatever was built so far.
        /// </summary>
        public void ParseQuery(String strSearchText, IManDatabase preferredDb, ref bool bEmailOnlySearch,
           bool bFirstPassOnly, String strSearchType, bool bQuickSearch)
        {
            try
            {
                // Assign the event arguments for the current function for later use.
                // As the values are passed as references,we don't want to loose the old values
                // when we do not use references in the function called.

                _strDocNum = string.Empty;
                _strActionVersionNumber = string.Empty;
                _isActionCommand = false;
                _isActionCommandOnLatestVersion = false;
                _actionDatabase = string.Empty;

                // Per-call results are cleared before anything can return early, so FullTextFound
                // and the action command state never carry over from a previous query.
                _fullTextFound = false;
                m_bSearchAgainstDescription = false;

                //Remember Parser Search Type
                querySearchType = searchType;

                //Remember Quick Search
                this.bQuickSearch = bQuickSearch;

                // A null database ends the call here, before the search flags and parameter
                // objects below are reset.
                if (preferredDb == null)
                    return;

                // Set the appropriate values for the search text as the search text can alter
                // glob search property to a specific property and the value
                strFullTextString = string.Empty;
                m_strAnywhereValue = string.Empty;
                strDescriptionValue = string.Empty;
                m_bWorkspaceSearch = false;
                m_bWorklistSearch = false;
                m_bCheckedOutSearch = false;
                m_bDatabasesIncluded = false;
                // A new list object replaces the old one, so a list the caller obtained earlier
                // through IManDatabases is not emptied by this call.
                imanDatabases = new ManStringsClass();
                SearchEmailOnly = false;
                bEmailOnlySearch = false;
                m_bImplicitTypeSpecified = false;
                m_bExplicitTypeSpecified = false;
                m_bTypeQueryField = false;
                m_bEmailTypeSpecified = false;
                m_bExplicitDocumentSearch = false;
                // Read a new value from Registry.
                m_bSearchAgainstDescription = IsSearchAgainstDescription();

                // Without the DMS object no parameter objects can be created, so the search is
                // reported as not email-only and the call ends.
                if (iManDmsObject == null)
                {
                    bEmailOnlySearch = false;
                    return;
                }

                // Create profile search parameters.
                if (imanSearchProfileParameters == null)
                    imanSearchProfileParameters = DMSObject.CreateProfileSearchParameters();
                else
                    imanSearchProfileParameters.Clear();

                // Both profile parameter sets start in the not-email mode; the explicit document
                // and email type checks at the end of this method may switch it to documents only
                // or email only.
                imanSearchProfileParameters.SearchEmail = imSearchEmail.imSearchEmailNotEmail;

                // Create workspace parameters.
                if (imanWorkspaceParameters == null)
                    imanWorkspaceParameters = DMSObject.CreateWorkspaceSearchParameters();
                else
                    imanWorkspaceParameters.Clear();


                // Create query search parametyers
                if (imanQuerySearchParameters == null)
                    imanQuerySearchParameters = DMSObject.CreateProfileSearchParameters();
                else
                    imanQuerySearchParameters.Clear();

                imanQuerySearchParameters.SearchEmail = imSearchEmail.imSearchEmailNotEmail;

                /** If there are no keywords **/
                if (strSearchText.IndexOf(':') == -1)
                {
                    // Text without any ':' holds no keywords, so it is used whole as free text and
                    // only the search type chooses the query form; tokenising and caption loading
                    // are skipped.
                    strFullTextString = strSearchText;

                    // For workspace document only full text search is possible.Email search among the workspace
                    // search is not possible and hence skip the email checking for workspace search
                    if (searchType == ParserSearchType.imSearchTypeWorkspace)
                    {
                        // In the workspace branch the text always counts as full text found, even
                        // when it is blank, while only non-blank text adds a query.
                        _fullTextFound = true;

                        if (strFullTextString.Trim().Length > 0)
                        {
                            strFullTextString = CreateFullText(strFullTextString.Trim(), strSearchType);
                            // Workspace free text is bound to the field mapped to 2011 in
                            // WSFieldMapping.xml. For 'merger' with an empty search type
                            // CreateFullText gives '(merger)', and the query becomes that field
                            // name followed by ':(merger)'.
                            String schemaId = dictWSVivisimoProperty["2011"];
                            schemaId += ":";
                            String value = strFullTextString.Trim();
                            schemaId += value;
                            imanSearchProfileParameters.AddFullTextSearch(schemaId, imFullTextSearchLocation.imFullTextSearchLocationAny);
                            imanQuerySearchParameters.AddFullTextSearch(schemaId, imFullTextSearchLocation.imFullTextSearchLocationAny);
                        }

                        m_bWorkspaceSearch = true;
                        return;
                    }
                    else if (searchType == ParserSearchType.imSearchTypeEmail)
                    {
                        if (strFullTextString.Length > 0)
                        {
                            strFullTextString = strFullTextString.Trim();
                            strFullTextString = CreateFullText(strFullTextString, strSearchType);

                            String ftSearch = strFullTextString;
                            // With an empty search type and description-only searching enabled,
                            // the text is bound to the description field (key 3) and does not
                            // count as full text found; otherwise the text is searched as given
                            // and counts.
                            if ((strSearchType.Length == 0) && (m_bSearchAgainstDescription))
                            {
                                ftSearch = dictVivisimoProperty["3"];
                                ftSearch += ":";
                                ftSearch += strFullTextString;
                            }
                            else
                                _fullTextFound = true;


                            // The TALIAS clause restricts hits to the notes, mime and gw types;
                            // for 'budget' with an empty search type the query becomes '(budget)
                            // AND TALIAS: (notes or mime or gw)'.
                            ftSearch += " AND TALIAS: (notes or mime or gw)";

                            imanSearchProfileParameters.AddFullTextSearch(ftSearch, imFullTextSearchLocation.imFullTextSearchLocationAny);
                            imanQuerySearchParameters.AddFullTextSearch(ftSearch, imFullTextSearchLocation.imFullTextSearchLocationAny);
                        }

                        // An email search type is reported as email-only even when the text is
                        // empty.
                        bEmailOnlySearch = true;
                        return;
                    }
                    else if ((searchType == ParserSearchType.imSearchTypeDocument) ||
                        (searchType == ParserSearchType.imSearchTypeAny))
                    {
                        if (strFullTextString.Length > 0)
                        {
                            strFullTextString = strFullTextString.Trim();

                            // These four search types map straight to a search location on the
                            // parameters, so the text is passed as typed without CreateFullText
                            // wrapping; any other type, including the empty one, goes through
                            // CreateFullText and searches everywhere.
                            if (strSearchType.Equals("IDS_BODY"))
                            {
                                _fullTextFound = true;
                                imanSearchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationBody);
                                imanQuerySearchParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationBody);
                            }
                            else if (strSearchType.Equals("IDS_DESCRIPTION"))
                            {
                                _fullTextFound = true;
                                imanSearchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationName);
                                imanQuerySearchParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationName);
                            }
                            else if (strSearchType.Equals("IDS_COMMENTS"))
                            {
                                _fullTextFound = true;
                                imanSearchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationComment);
                                imanQuerySearchParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationComment);
                            }
                            else if (strSearchType.Equals("IDS_DESCRIPTION_COMMENTS"))
                            {
                                _fullTextFound = true;
                                imanSearchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationNameOrComment);
                                imanQuerySearchParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationNameOrComment);
                            }
                            else
                            {
                                strFullTextString = CreateFullText(strFullTextString, strSearchType);
                                String ftSearch = strFullTextString;
                                if ((strSearchType.Length == 0) && (m_bSearchAgainstDescription))
                                {
                                    ftSearch = dictVivisimoProperty["3"];
                                    ftSearch += ":";
                                    ftSearch += strFullTextString;
                                }
                                else
                                    _fullTextFound = true;

                                imanSearchProfileParameters.AddFullTextSearch(ftSearch, imFullTextSearchLocation.imFullTextSearchLocationAny);
                                imanQuerySearchParameters.AddFullTextSearch(ftSearch, imFullTextSearchLocation.imFullTextSearchLocationAny);
                            }
                        }
                    }



                    // Keyword-free text ends here, so the token array and caption tables are not
                    // touched for it.
                    return;
                }


                // The query contains keywords too.
                PopulateTokenArray(strSearchText);

                // The first pass runs over the token array; each consumed type, show or action
                // token gets a non-null parsedQuery, which the second pass below uses to skip it.
                StringBuilder strSearchBuild = new StringBuilder(strSearchText);
                RunFirstPassParser(strSearchBuild, ref bEmailOnlySearch);

                // This condition will become true only if the search term is action:<command>
                if (_isActionCommand)
                {
                    // Set by an action token of the form number[.version][.database]; the query
                    // matches the document number fields and, unless the latest version was asked
                    // for, the version fields as well.
                    string strVivisimoAction = GetFullTextForActionCommand();
                    imanSearchProfileParameters.AddFullTextSearch(strVivisimoAction, imFullTextSearchLocation.imFullTextSearchLocationAny);
                }

                // For the second pass of the search do not continue as we need to filter the documents
                // by the second pass.
                if ((m_bCheckedOutSearch) || (m_bWorklistSearch) || (bFirstPassOnly) || (_isActionCommand))
                    return;

                m_bEmailSearchSpecified = bEmailOnlySearch;


                // Captions are loaded only after the first pass because
                // LoadDefaultPropertiesFromXmlFile leaves out the email captions once that pass
                // has made the search an explicit document or workspace search.
                ConstructAllKeywords(preferredDb, ref bEmailOnlySearch);

                String strQueryText = String.Empty;




                // A workspace TYPE word or workspace search type sends the tokens through the
                // workspace field mapping and returns before the document steps, so no email
                // TALIAS clause, description grouping or email mode is applied.
                if (((m_bWorkspaceSearch) || (querySearchType == ParserSearchType.imSearchTypeWorkspace)))
                {
                    // If the search was not empty.

                    if (strSearchBuild.Length > 0)
                        HandleWorkspaceSearch(preferredDb, strSearchBuild);

                    ConstructQueryFromProcessedTokens(ref strQueryText, strSearchType, bEmailOnlySearch);
                    if (strQueryText.Length > 0)
                        imanSearchProfileParameters.AddFullTextSearch(strQueryText, imFullTextSearchLocation.imFullTextSearchLocationAny);

                    m_bWorkspaceSearch = true;
                    return;
                }



                // bFullText decides whether the assembled query is added to the profile parameters
                // at all; a TYPE field written into the query counts even when the builder holds
                // no other text.
                bool bFullText = false;
                if (((strSearchBuild.ToString().Trim().Length > 0) || (m_bTypeQueryField)))
                {
                    bFullText = true;
                }

                StringBuilder strFieldQueryText = new StringBuilder();
                // Second pass: each keyword token not consumed by the first pass is scanned for
                // ':' and handed to ExtractKeywordValue; the first ':' that yields a fragment wins
                // and the rest of that token is not scanned.
                for (int iCnt = 0; iCnt < m_tokenArr.Count; iCnt++)
                {
                    ParserToken keyword = (ParserToken)m_tokenArr[iCnt];
                    // Outer parentheses are trimmed so a grouped token such as '(author:smith' is
                    // scanned from its caption; GetParsedString later puts the parentheses back
                    // around the fragment.
                    StringBuilder tokenParsed = new StringBuilder(keyword.token.Trim(new char[] { '(', ')' }));


                    bool bOper = keyword.bIsOperator;
                    if ((bOper == false) && (keyword.bIsFullText == false))
                    {

                        if (keyword.parsedQuery == null)
                        {

                            string strSearchKeyword = tokenParsed.ToString();

                            int searchBuildLength = tokenParsed.Length;
                            for (int jCnt = 0; jCnt < searchBuildLength; jCnt++)
                            {
                                if (strSearchKeyword[jCnt] == ':')
                                {

                                    // An enclosed value such as title:"annual report" is read from
                                    // the untrimmed token so its own brackets or quotes reach
                                    // ExtractValue intact.
                                    if (keyword.bIsFieldTextValueEnclosed)
                                        tokenParsed = new StringBuilder(keyword.token);
                                    if (ExtractKeywordValue(preferredDb, jCnt, tokenParsed, strFieldQueryText, bEmailOnlySearch))
                                    {
                                        keyword.parsedQuery = strFieldQueryText.ToString();
                                        m_tokenArr[iCnt] = keyword;
                                        // The shared buffer is emptied after each success so the
                                        // next token's fragment starts clean.
                                        strFieldQueryText = strFieldQueryText.Remove(0, strFieldQueryText.Length);
                                        break;
                                    }



                                }
                            }
                        }
                    }
                }


                // Joins free text and fragments; in this document path it may also append the
                // implicit email TALIAS clause when an email-only caption was used or the search
                // type is email.
                ConstructQueryFromProcessedTokens(ref strQueryText, strSearchType, bEmailOnlySearch);

                if ((strQueryText.Length > 0))
                {
                    // An explicit document TYPE word limits results to documents only.
                    if (m_bExplicitDocumentSearch)
                        imanSearchProfileParameters.SearchEmail = imSearchEmail.imSearchEmailOnlyDocuments;

                    if (bFullText == true)
                        imanSearchProfileParameters.AddFullTextSearch(strQueryText, imFullTextSearchLocation.imFullTextSearchLocationAny);

                }


                // With an explicit email TYPE word and a configured Email Types value,
                // ExtractValuesForType wrote no TALIAS list, so the email restriction is applied
                // here through the email mode of both parameter sets.
                if (!m_bExplicitDocumentSearch && bEmailOnlySearch && m_bExplicitTypeSpecified && !String.IsNullOrWhiteSpace(strEmailTypesValue))
                {
                    if (imanSearchProfileParameters != null)
                        imanSearchProfileParameters.SearchEmail = imSearchEmail.imSearchEmailOnlyEmail;

                    if (imanQuerySearchParameters != null)
                        imanQuerySearchParameters.SearchEmail = imSearchEmail.imSearchEmailOnlyEmail;
                }

            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// True for a bare NOT or one opening a group, '(NOT', in any case. PopulateTokenArray
        /// already flags a bare NOT as an operator, so on the free-text path only '(NOT' reaches
        /// this check as true.
        /// </summary>
        bool CheckIfNotCondition(String strTok)
        {
            String strTemp = strTok.Trim();
            if ((strTok.Trim().ToUpper() == "(NOT") || (strTok.Trim().ToUpper() == "NOT"))
                return true;

            return false;

        }

        /// <summary>
        /// Any ':' makes a token a keyword token, so a time such as 10:30 is treated as a keyword
        /// token as well.
        /// </summary>
        bool CheckIfFieldText(String strTok)
        {
            if (strTok.Contains(":"))
                return true;

            return false;
        }

        /// <summary>
        /// Splits the query on spaces into ParserToken entries whose posIndex equals their position
        /// in m_tokenArr, so neighbours are reached as posIndex-1 and posIndex+1. Values opened by
        /// '(' or '"' right after ':' are rejoined across the split pieces until the closing
        /// character, the whole words AND, OR and NOT become operators, and any other piece without
        /// ':' is free text.
        /// </summary>
        void PopulateTokenArray(String strSearchText)
        {

            // Check for scope and replace the ':' with '$' so that string.split method will not consider
            // this as delimeter and will not split the text
            string scopeCaption = Jaldenex.Worksite.Windows.Properties.LocalizableResources.IDS_SCOPE_CAPTION.ToLower();
            string tempString = strSearchText;

            // The scope caption's ': ' is hidden as '$ ' so the collapsing loop below keeps its
            // space, leaving the scope value a separate token; it is restored right after the
            // loop.
            tempString = tempString.Replace(scopeCaption + ": ", scopeCaption + "$ ");
            string tempString_last = string.Empty;
            // Repeats until nothing changes so any run of spaces after a ':' collapses; 'author:
            // smith' becomes 'author:smith' and survives the split as one token.
            do
            {
                tempString_last = tempString;
                tempString = tempString_last.Replace(": ", ":");
            }
            while (!tempString.Equals(tempString_last));
            tempString = tempString.Replace(scopeCaption + "$ ", scopeCaption + ": ");
            strSearchText = tempString;


            this.m_tokenArr.Clear();
            string tempS = strSearchText;
            // Empty text yields an empty token array. Split on a single space keeps empty pieces
            // for runs of spaces, and the length check below drops them without giving them an
            // index.
            if (tempS.Length > 0)
            {
                char[] sp = { ' ' };
                string[] strArr = tempS.Split(sp);
                int index = 0;

                String tempStr = String.Empty;
                bool bClosedParenFound = false;

                string strTempQry = String.Empty;
                bool bClosedSinglequoteFound = false;

                foreach (String token in strArr)
                {
                    if (token.Length > 0)
                    {
                        System.Console.WriteLine(token);
                        ParserToken newToken = new ParserToken();
                        newToken.token = token;
                        newToken.bIsFieldTextValueEnclosed = false;


                        // Inside an open bracketed value, pieces are appended with single spaces
                        // until one contains ')', and only then is the whole value added as one
                        // enclosed token. For 'author:(john smith)' the pieces 'author:(john' and
                        // 'smith)' come back as the single token 'author:(john smith)'.
                        if (bClosedParenFound)//Workspace search
                        {

                            tempStr = tempStr + " " + token;
                            if (newToken.token.IndexOf(')') != -1)
                            {
                                bClosedParenFound = false;
                                newToken.token = tempStr;
                                newToken.bIsOperator = false;
                                newToken.bIsFullText = false;
                                newToken.bIsFieldTextValueEnclosed = true;
                                newToken.posIndex = index;
                                index++;
                                this.m_tokenArr.Add(newToken);
                                tempStr = "";

                            }

                        }

                        else if (bClosedSinglequoteFound)//(Body|Description|Subject:\"
                        {
                            // Same joining for a value opened by a double quote, ended by the
                            // piece that holds the closing quote; 'title:"annual' and 'report"'
                            // become the enclosed token 'title:"annual report"'.
                            strTempQry = strTempQry + " " + token;
                            if (newToken.token.IndexOf('"') != -1)
                            {

                                bClosedSinglequoteFound = false;
                                newToken.token = strTempQry;
                                newToken.bIsOperator = false;
                                newToken.bIsFullText = false;
                                newToken.bIsFieldTextValueEnclosed = true;
                                newToken.posIndex = index;
                                index++;
                                this.m_tokenArr.Add(newToken);
                                strTempQry = "";

                            }

                        }

                        else
                        {

                            bool result = CheckIfFieldText(newToken.token);
                            if (result == true)
                                newToken.bIsFullText = false;
                            else
                                newToken.bIsFullText = true;

                            if (result == true)
                            {
                                // The character after the first ':' decides whether the value is
                                // enclosed. For a token ending in ':' that index is past the end;
                                // the exception is swallowed and the token stays an ordinary,
                                // unenclosed keyword token.
                                int keyWordValueIndex = newToken.token.IndexOf(':');
                                try
                                {

                                    // A bracketed value already closed in this piece is marked
                                    // enclosed; an unclosed one starts the joining state and the
                                    // piece is held back without a token.
                                    if (newToken.token[keyWordValueIndex + 1] == '(')
                                    {
                                        keyWordValueIndex = newToken.token.IndexOf(')');
                                        if (keyWordValueIndex == -1)
                                        {
                                            bClosedParenFound = true;
                                            tempStr += token;
                                            continue;
                                        }
                                        else
                                            newToken.bIsFieldTextValueEnclosed = true;

                                    }
                                    else if (newToken.token[keyWordValueIndex + 1] == '\"')
                                    {
                                        // The closing quote is searched from two characters past
                                        // the ':', just after the opening quote, so 'a:"x"' is
                                        // complete while 'a:"x' waits for a later piece.
                                        keyWordValueIndex = newToken.token.IndexOf('\"', keyWordValueIndex + 2);
                                        if (keyWordValueIndex == -1)
                                        {
                                            bClosedSinglequoteFound = true;
                                            strTempQry += token;
                                            continue;
                                        }
                                        else
                                            newToken.bIsFieldTextValueEnclosed = true;

                                    }


                                }
                                catch (Exception e)
                                {
                                }
                            }

                            // Only a whole piece equal to AND, OR or NOT in any case becomes an
                            // operator, and an operator stops counting as free text; '(NOT' or
                            // 'OR)' stay ordinary words.
                            foreach (String strVal in operators)
                            {
                                if (strVal.ToLower() == token.ToLower())
                                {
                                    newToken.bIsOperator = true;
                                    newToken.bIsFullText = false;
                                    break;
                                }
                                else
                                    newToken.bIsOperator = false;

                            }
                            newToken.posIndex = index;
                            index++;
                            this.m_tokenArr.Add(newToken);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns a keyword token's fragment with the token's own grouping brackets kept in place.
        /// Every '(' and ')' of the original token is copied and the fragment is inserted at the
        /// first other character, so '(author:smith' with fragment F:(smith) gives '(F:(smith)' and
        /// 'class:memo)' with G:(memo) gives 'G:(memo))'. An enclosed token returns its fragment
        /// unchanged.
        /// </summary>
        String GetParsedString(ParserToken strTok)
        {
            String strParsedText = String.Empty;

            /** If the Field Text is already enclosed,simply return it **/
            if (strTok.bIsFieldTextValueEnclosed)
            {
                strParsedText = strTok.parsedQuery;
                return strParsedText;
            }


            String strTemp = strTok.token;
            String strOriginalToken = strTok.token;

            strTemp = strTemp.Trim(new char[] { '(', ')' });

            char[] strArr = strOriginalToken.ToCharArray();
            bool bFound = false;
            foreach (char ch in strArr)
            {
                if (ch == '(')
                    strParsedText += ch.ToString();
                else if (ch == ')')
                    strParsedText += ch.ToString();
                else
                {
                    if (bFound == false)
                    {
                        strParsedText += strTok.parsedQuery;
                        bFound = true;
                    }
                }
            }
            return strParsedText;

        }

        /// <summary>
        /// Walks the tokens once and sorts them into two buffers, free-text words into the
        /// expandable one and keyword fragments into the non-expandable one. A final step joins
        /// them, binding free text to a field or search type and adding the anywhere value,
        /// collected description values and the implicit email clause. The result is appended to
        /// strQueryText.
        /// </summary>
        void ConstructQueryFromProcessedTokens(ref String strQueryText, String strSearchType, bool bEmailOnlySearch)
        {
            // Always true, so the operator branch below runs for every token flagged as an
            // operator.
            bool bOperatorProcessed = true;
            StringBuilder strExpandableQuery = new StringBuilder(); // Typable search text
            StringBuilder strNonExpandableQuery = new StringBuilder(); // No-wild card search text

            int tokenArrayCount = m_tokenArr.Count;
            for (int iCnt = 0; iCnt < tokenArrayCount; iCnt++)
            {
                ParserToken keyword = (ParserToken)m_tokenArr[iCnt];
                bool bOper = keyword.bIsOperator;
                if (bOper == false) /** Not an operator **/
                {
                    if (keyword.bIsFullText == false) /* A Keyword */
                    {
                        String strTokenParse = GetParsedString(keyword);
                        try
                        {
                            // The first token has no predecessor: index -1 throws, and the catch
                            // appends its fragment with no joiner.
                            ParserToken prevKeyword = (ParserToken)m_tokenArr[keyword.posIndex - 1];
                            // A fragment following a keyword whose own fragment is non-empty is
                            // joined with AND, so 'author:smith class:memo' gives 'F:(smith) AND
                            // G:(memo)'. After a keyword with an empty fragment, such as a
                            // consumed show or description token, the fragment is appended without
                            // a joiner.
                            if (((prevKeyword.bIsFullText == false) && (prevKeyword.bIsOperator == false)) ||
                                ((prevKeyword.bIsFullText == true) && (strNonExpandableQuery.Length > 0)))
                            {
                                if ((prevKeyword.parsedQuery != null) && (prevKeyword.parsedQuery.Length > 0) &&
                                    (strTokenParse.Length > 0))
                                    strNonExpandableQuery.Append(" AND " + strTokenParse);
                                else
                                    strNonExpandableQuery.Append(strTokenParse);

                            }
                            else
                            {
                                strNonExpandableQuery.Append(strTokenParse);
                            }
                        }
                        catch
                        {
                            strNonExpandableQuery.Append(strTokenParse);
                        }
                    }
                    else /* It is a full text */
                    {
                        // Ordinary free text goes to the expandable buffer with a trailing space;
                        // only a word starting a negated group reaches the else branch.
                        if (CheckIfNotCondition(keyword.token) == false)
                            strExpandableQuery.Append(keyword.token + " ");
                        else
                        {
                            try
                            {
                                // '(NOT' before a keyword opens a negated group in the fragment
                                // buffer, with a leading space when that buffer is not empty;
                                // before free text the word stays with the free text; before an
                                // operator nothing is written.
                                ParserToken nextKeyword = (ParserToken)m_tokenArr[keyword.posIndex + 1];
                                if ((nextKeyword.bIsFullText == false) && (nextKeyword.bIsOperator == false))
                                {
                                    if (strNonExpandableQuery.Length > 0)
                                        strNonExpandableQuery.Append(" (NOT ");
                                    else
                                        strNonExpandableQuery.Append("(NOT ");
                                }
                                else if (nextKeyword.bIsFullText) // If the next word is a free text/ operator add the full text also.
                                    strExpandableQuery.Append(keyword.token + " ");

                                // Mark the NOT token as an operator.
                                ParserToken currKeyword = (ParserToken)m_tokenArr[keyword.posIndex];
                                // The word is re-marked as an operator in the array so that later
                                // walks over m_tokenArr treat it as one.
                                currKeyword.bIsOperator = true;
                                currKeyword.bIsFullText = false;
                                m_tokenArr[keyword.posIndex] = currKeyword;
                            }
                            catch
                            {
                                // A trailing '(NOT' has no next token; the out-of-range index
                                // lands here, the word is kept as free text and the token is still
                                // marked as an operator.
                                strExpandableQuery.Append(keyword.token + " ");
                                // Mark the NOT token as an operator.
                                ParserToken currKeyword = (ParserToken)m_tokenArr[keyword.posIndex];
                                currKeyword.bIsOperator = true;
                                currKeyword.bIsFullText = false;
                                m_tokenArr[keyword.posIndex] = currKeyword;
                            }
                        }
                    }
                }
                else if (bOper == bOperatorProcessed) /* An operator Found */
                {
                    try
                    {
                        // An operator is written into the free-text buffer when free text precedes
                        // it, or when it is a NOT that is not the last token. If the next token is
                        // free text opening a group, the free text so far is wrapped in brackets
                        // first, so 'a b OR (c' gives '(a b ) OR (c '.
                        if (((ParserToken)m_tokenArr[keyword.posIndex - 1]).bIsFullText ||
                            (CheckIfNotCondition(keyword.token) && (keyword.posIndex < (m_tokenArr.Count - 1)))) /** If the previous token is a full text search **/
                        {
                            ParserToken nextToken = (ParserToken)m_tokenArr[keyword.posIndex + 1];
                            if (nextToken.bIsFullText && (nextToken.token.IndexOf('(') != -1))
                            {
                                /* Put the whole query within brackets which is required for the OR operation */
                                strExpandableQuery.Insert(0, '(');
                                strExpandableQuery.Append(") ");
                            }
                            strExpandableQuery.Append(keyword.token.ToUpper() + " ");

                        }
                    }
                    catch (Exception e) //Ignore the subsequent OR though index out of bound exception occurs
                    {
                        // An operator at the very start has no previous token, and one after free
                        // text at the end has no next token; the index exception sends either case
                        // to the fragment buffer, upper-cased.
                        if (strNonExpandableQuery.Length > 0)
                            strNonExpandableQuery.Append(" " + keyword.token.ToUpper() + " ");
                        else
                            strNonExpandableQuery.Append(keyword.token.ToUpper() + " ");
                    }
                }


            }

            // Workspace searches bind the free text to the 2011 workspace field and AND it with
            // the fragments; none of the document steps below run.
            if ((m_bWorkspaceSearch) || (querySearchType == ParserSearchType.imSearchTypeWorkspace))
            {
                if (strExpandableQuery.Length > 0)
                {
                    strFullTextString = CreateFullText(strExpandableQuery.ToString(), strSearchType);
                    strQueryText = dictWSVivisimoProperty["2011"];
                    strQueryText += ":";
                    String value = strFullTextString.ToString().Trim();
                    strQueryText += value;
                }

                if ((strQueryText.ToString().Trim().Length > 0) && (strNonExpandableQuery.ToString().Trim().Length > 0))
                    strQueryText += " AND " + strNonExpandableQuery;
                else if (strNonExpandableQuery.ToString().Trim().Length > 0)
                    strQueryText = strNonExpandableQuery.ToString();

            }
            else
            {
                // Skipped once an email TYPE word has set m_bEmailTypeSpecified; otherwise
                // SetImplicitDocumentType may append the email TALIAS clause to the fragments, and
                // the flag records that this step ran. With an explicit TYPE word the step runs
                // only for an email search type.
                if (((m_bExplicitTypeSpecified == false) || (querySearchType == ParserSearchType.imSearchTypeEmail)) &&
                    (!m_bEmailTypeSpecified))
                {
                    SetImplicitDocumentType(strNonExpandableQuery, ref bEmailOnlySearch);
                    m_bEmailTypeSpecified = true;
                }
                else
                    m_bEmailTypeSpecified = false;

                // In description-only mode free text and collected description values form one OR
                // group. With free text 'merger', a description value 'plan*' and an empty search
                // type the result is D:(merger OR plan*), where D is the description field,
                // followed by ' AND ' and the fragments when there are any.
                if (m_bSearchAgainstDescription)
                {
                    if (m_strAnywhereValue.Length > 0)
                    {
                        _fullTextFound = true;
                        strQueryText += m_strAnywhereValue;
                        // The anywhere text also goes into the query parameter set as full text.
                        imanQuerySearchParameters.AddFullTextSearch(strQueryText, imFullTextSearchLocation.imFullTextSearchLocationAny);
                    }

                    if ((strExpandableQuery.ToString().Trim().Length > 0) || (strDescriptionValue.Trim().Length > 0))
                    {
                        _fullTextFound = true;
                        if (strSearchType.Length == 0)
                        {
                            if (strQueryText.Length > 0)
                                strQueryText += " AND ";

                            String ftSearch = dictVivisimoProperty["3"];
                            strQueryText += ftSearch;
                            strQueryText += ":";
                        }

                        strQueryText += "(";

                        if (strExpandableQuery.ToString().Trim().Length > 0)
                        {
                            if (strSearchType.Length == 0)
                                strQueryText += strExpandableQuery.ToString().Trim();
                            else
                                strQueryText += CreateFullText(strExpandableQuery.ToString(), strSearchType);
                        }


                        if (strDescriptionValue.Trim().Length > 0)
                        {
                            if (strExpandableQuery.ToString().Trim().Length > 0)
                                strQueryText += " OR ";
                            strQueryText += strDescriptionValue;

                            // This is used for the web search query construction.
                            if ((imanQuerySearchParameters != null) &&
                                (!imanQuerySearchParameters.Contains(imProfileAttributeID.imProfileDescription)))
                                imanQuerySearchParameters.Add(imProfileAttributeID.imProfileDescription, strQueryText);

                        }
                        strQueryText += ")";

                        if (strNonExpandableQuery.ToString().Trim().Length > 0)
                            strQueryText += " AND ";


                    }
                    if (strNonExpandableQuery.ToString().Trim().Length > 0)
                    {
                        strQueryText += strNonExpandableQuery.ToString();
                    }

                }
                else
                {
                    // Outside description-only mode the free text and the anywhere value share one
                    // bracketed group; free text 'merger' with fragment F:(smith) and an empty
                    // search type gives '(merger) AND F:(smith)'.
                    if ((strExpandableQuery.ToString().Trim().Length > 0) || (m_strAnywhereValue.Length > 0))
                        strQueryText += "(";

                    if (m_strAnywhereValue.Length > 0)
                    {
                        _fullTextFound = true;
                        strQueryText += m_strAnywhereValue;
                        imanQuerySearchParameters.AddFullTextSearch(strQueryText, imFullTextSearchLocation.imFullTextSearchLocationAny);
                    }


                    if (strExpandableQuery.ToString().Trim().Length > 0)
                    {
                        _fullTextFound = true;
                        // With a search type set, the free text is wrapped by CreateFullText for
                        // that type's field instead of being used bare.
                        if (strSearchType.Length == 0)
                            strQueryText += strExpandableQuery.ToString().Trim();
                        else
                            strQueryText += CreateFullText(strExpandableQuery.ToString(), strSearchType);


                        // With an anywhere value but no free text, the "(" opened above is
                        // closed in the branch below.
                        strQueryText += ")";

                        if (strNonExpandableQuery.ToString().Trim().Length > 0)
                            strQueryText += " AND ";


                    }
                    else if (m_strAnywhereValue.Length > 0)
                    {
                        strQueryText += ")";

                        if (strNonExpandableQuery.ToString().Trim().Length > 0)
                            strQueryText += " AND ";
                    }
                    if (strNonExpandableQuery.ToString().Trim().Length > 0)
                    {

                        strQueryText += strNonExpandableQuery.ToString();
                    }
                }

            }
        }

        /// <summary>
        /// Builds the action command query from the two field names in mapping entry 1, used for
        /// the document number, and entry 2, used for the version. For document 123 and version 2
        /// it returns '(A:(123) AND B:(123))  AND(C:(2) AND D:(2))'; for the latest version only
        /// the first group is kept. A mapping entry with fewer than two names throws and the text
        /// built so far is returned.
        /// </summary>
        String GetFullTextForActionCommand()
        {
            string strTemp = string.Empty;
            try
            {
                string[] arrValues = dictVivisimoProperty["1"].Split(',');
                strTemp += "(";
                strTemp += arrValues[0];
                strTemp += ":";
                strTemp += "(" + _strDocNum + ")";
                strTemp += " AND ";
                strTemp += arrValues[1];
                strTemp += ":(" + _strDocNum + ")";
                strTemp += ")";

                // 'L' in either case marks the latest version and leaves the version fields out of
                // the query.
                if (_strActionVersionNumber.ToLower() == "l")
                {
                    _isActionCommandOnLatestVersion = true;
                }
                else
                {

                    _isActionCommandOnLatestVersion = false;
                    arrValues = dictVivisimoProperty["2"].Split(',');
                    strTemp += "  AND(";
                    strTemp += arrValues[0];
                    strTemp += ":";
                    strTemp += "(" + _strActionVersionNumber + ")";
                    strTemp += " AND ";
                    strTemp += arrValues[1];
                    strTemp += ":";
                    strTemp += "(" + _strActionVersionNumber + ")";
                    strTemp += ")";
                }
            }
            catch (System.Exception eee)
            {
            }

            return strTemp;

        }

        /// <summary>
        /// True only when the per-user search options key holds a searchagainstdescription value of
        /// 1. A missing key gives false; a missing value is null and cannot be unboxed to int, so
        /// that case also ends as false through the catch. The finally block closes the key
        /// whenever it was opened.
        /// </summary>
        bool IsSearchAgainstDescription()
        {
            bool bReturnValue = false;
            RegistryKey wsKey = null;

            try
            {
                wsKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExtSearch");
                if (wsKey == null)
                    return bReturnValue;

                Int32 bSearchAgainstDescription = (int)wsKey.GetValue("searchagainstdescription");
                if (bSearchAgainstDescription == 1)
                    bReturnValue = true;

                wsKey.Close();
            }
            catch (Exception e)
            { }
            finally
            {
                if (wsKey != null)
                    wsKey.Close();
            }

            return bReturnValue;
        }

        /// <summary>
        /// Binds free text to the field chosen by the search type. An empty type only adds
        /// brackets, 'merger' giving '(merger)'; IDS_DESCRIPTION gives '(D:merger)', IDS_COMMENTS
        /// '(C:merger)', IDS_BODY '(B:merger)' with the body field, IDS_DESCRIPTION_COMMENTS
        /// '((D:merger) OR (C:merger))' and IDS_ANYWHERE '(merger)'. Any other type returns the
        /// text unchanged.
        /// </summary>
        String CreateFullText(String strFullTextString, String strSearchType)
        {
            String strQueryText = strFullTextString;
            try
            {
                // Comment field (key 24) and description field (key 3); a missing mapping gives
                // null, which concatenates as an empty field name.
                String strComment = dictVivisimoProperty["24"];
                String strDescription = dictVivisimoProperty["3"];

                if (strSearchType.Length == 0)
                {
                    // Blank text under an empty type comes back exactly as given, without
                    // brackets.
                    if (strFullTextString.Trim().Length > 0)
                    {
                        strQueryText = "(";
                        strQueryText += strFullTextString.Trim();
                        strQueryText += ")";
                    }
                    return strQueryText;
                }

                if (strSearchType == "IDS_DESCRIPTION_COMMENTS")
                {
                    strQueryText = "((";
                    strQueryText += strDescription;
                    strQueryText += ":";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += ") OR (";
                    strQueryText += strComment;
                    strQueryText += ":";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += "))";

                }
                else if (strSearchType == "IDS_DESCRIPTION")
                {
                    strQueryText = "(";
                    strQueryText += strDescription;
                    strQueryText += ":";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += ")";

                }
                else if (strSearchType == "IDS_BODY")
                {
                    strQueryText = "(";

                    strQueryText += strBodyField;
                    strQueryText += ":";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += ")";

                }
                else if (strSearchType == "IDS_COMMENTS")
                {
                    strQueryText = "(";
                    strQueryText += strComment;
                    strQueryText += ":";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += ")";
                }
                else if (strSearchType == "IDS_ANYWHERE")
                {
                    strQueryText = "(";
                    strQueryText += strFullTextString.Trim();
                    strQueryText += ")";
                }
            }
            catch (Exception e)
            {
            }
            return strQueryText;
        }

        /// <summary>
        /// Appends the email TALIAS clause when an email-only caption was used
        /// (m_bImplicitTypeSpecified) or the search type is email, joining it with AND when
        /// fragments already exist, and reports the search as email-only through the ref flag.
        /// Otherwise nothing changes.
        /// </summary>
        void SetImplicitDocumentType(StringBuilder strFieldQuery, ref bool bEmailOnlySearch)
        {
            try
            {
                if ((m_bImplicitTypeSpecified) || (querySearchType == ParserSearchType.imSearchTypeEmail))
                {
                    if (strFieldQuery.Length > 0)
                        strFieldQuery.Append(" AND ");
                    strFieldQuery.Append("TALIAS: (notes or mime or gw)");
                    bEmailOnlySearch = true;
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Workspace counterpart of the second pass in ParseQuery: each keyword token not consumed
        /// by the first pass is turned into a fragment by ExtractWSKeywordValue, which is stored in
        /// the token's parsedQuery for ConstructQueryFromProcessedTokens.
        /// </summary>
        void HandleWorkspaceSearch(IManDatabase preferredDb, StringBuilder strSearchBuild)
        {
            try
            {
                StringBuilder strField = new StringBuilder();
                for (int iCnt = 0; iCnt < m_tokenArr.Count; iCnt++)
                {
                    ParserToken keyword = (ParserToken)m_tokenArr[iCnt];
                    StringBuilder tokenParsed = new StringBuilder(keyword.token.Trim(new char[] { '(', ')' }));

                    bool bOper = keyword.bIsOperator;
                    if ((bOper == false) && (keyword.bIsFullText == false))
                    {
                        if (keyword.parsedQuery == null)
                        {

                            string strSearchKeyword = tokenParsed.ToString();


                            int searchBuildLength = tokenParsed.ToString().Length;
                            for (int jCnt = 0; jCnt < searchBuildLength; jCnt++)
                            {
                                if (strSearchKeyword[jCnt] == ':')
                                {

                                    if (ExtractWSKeywordValue(preferredDb, jCnt, tokenParsed, strField))
                                    {
                                        // The shared buffer is copied into the token and emptied
                                        // so the next token starts clean.
                                        keyword.parsedQuery = strField.ToString();
                                        m_tokenArr[iCnt] = keyword;
                                        strField = strField.Remove(0, strField.Length);
                                        break;
                                    }



                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
            }

        }

        // find the keyword and its value and put the corresponding query text to the
        // strQuery
        bool ExtractWSKeywordValue(IManDatabase preferredDb, int index, StringBuilder strSearchBuild, StringBuilder strQuery)
        {
            // Returns true only when a whitelisted caption produced a fragment in strQuery; on
            // success the caption and value are cut out of the token builder.
            bool bReturnValue = false;
            try
            {
                // Walks left from the ':' past any spaces, collecting characters in reverse until
                // a space or the start of the text, then reverses them; for 'author:smith' this
                // yields AUTHOR.
                int iMarker = index - 1;
                while ((iMarker >= 0) && (strSearchBuild[iMarker] == ' '))
                    iMarker--;
                // Find the keyword asociated.
                bool bFoundWSProperty = false;
                StringBuilder strProperty_Build = new StringBuilder();
                int iWidth = 0;
                string strWSProperty = string.Empty;

                while ((bFoundWSProperty == false) && (iMarker >= 0))
                {
                    Char ch = strSearchBuild[iMarker];
                    strProperty_Build.Insert(iWidth, ch);
                    iWidth++;
                    if ((ch == ' ') || (iMarker == 0))			// While scanning a search term,
                    {
                        // Check if 'now duplicated' search term is in 'registeredWSProperties'
                        char[] arr = strProperty_Build.ToString().Trim().ToCharArray();
                        Array.Reverse(arr);
                        String strFirstPassKey = new String(arr);
                        strFirstPassKey = strFirstPassKey.ToUpper();
                        // An unknown caption gives null, the Split call throws, and the catch
                        // makes the method return false, so the token adds nothing.
                        String strValue = dictProfileCaption[strFirstPassKey];
                        String[] strValArray = strValue.Split(',');
                        // Only the first id is used when the caption maps to several.
                        imProfileAttributeID attrId = (imProfileAttributeID)Convert.ToInt32(strValArray[0]);
                        if (strValArray.GetLength(0) > 0)
                        {
                            // A caption outside the workspace whitelist is not accepted, and the
                            // scan continues further left.
                            if ((listAllowedWSProperty.Contains(attrId)) || (((int)attrId) == 2002))
                            {
                                strFirstPassKey = strValArray[0]; /* Schema ID  */
                                bFoundWSProperty = true;
                                strWSProperty = strFirstPassKey;
                                break;
                            }
                        }
                    }
                    iMarker--;
                }

                if (bFoundWSProperty)
                {
                    string strProperty = strWSProperty;

                    // The data type comes from the workspace view of the database and picks the
                    // builder below; a type with no builder leaves the result false.
                    WSCaptions.CaptionDataTypes lDataType = GetDataTypeForProperty(preferredDb, strProperty, WSCaptions.ViewTypes.WorkSpaceView);

                    int endIndex = 0;
                    // ExtractValue returns the text after the ':' without its outer brackets and
                    // sets endIndex just past the value.
                    string strValue = ExtractValue(index, strSearchBuild, strWSProperty, ref endIndex, lDataType);

                    // The scope id 2002 is handled even with an empty value because it takes its
                    // meaning from the scope object, not from text.
                    if ((strValue.Length > 0) || (strWSProperty == "2002"))
                    {
                        // Name, description, author and scope have fixed forms; every other
                        // attribute falls back to the builder for its data type.
                        bReturnValue = HandleSpecialValues(strWSProperty, strValue, strQuery);
                        if (bReturnValue == false)
                        {
                            if ((lDataType == WSCaptions.CaptionDataTypes.DataType_BSTR) || (lDataType == WSCaptions.CaptionDataTypes.DataType_DISPATCH))
                            {
                                bReturnValue = GetQueryForWSString(strWSProperty, strValue, strQuery);
                            }
                            else if ((lDataType == WSCaptions.CaptionDataTypes.DataType_DATE) ||
                              (lDataType == WSCaptions.CaptionDataTypes.DataType_TIME))
                            {
                                bReturnValue = GetQueryForWSDate(strWSProperty, strValue, strQuery);
                            }
                            else if ((lDataType == WSCaptions.CaptionDataTypes.DataType_I4) ||
                             (lDataType == WSCaptions.CaptionDataTypes.DataType_SIZE))
                            {
                                bReturnValue = GetQueryForWSInteger(strWSProperty, strValue, strQuery);
                            }
                            else if (lDataType == WSCaptions.CaptionDataTypes.DataType_BOOL)
                            {
                                bReturnValue = GetQueryForWSBoolean(strWSProperty, strValue, strQuery);
                            }

                        }

                        if (strWSProperty == "2002")
                        {
                            // For the scope keyword only the caption and the ':' are removed.
                            strSearchBuild.Remove(iMarker, index - iMarker + 1);
                        }
                        else
                        {
                            // Otherwise the caption, ':' and value are cut out, with the length
                            // capped at the builder's size.
                            int removeIndex = endIndex - iMarker;
                            if (iMarker < 0)
                                iMarker = 0;
                            if (removeIndex > strSearchBuild.Length)
                                removeIndex = strSearchBuild.Length;
                            strSearchBuild.Remove(iMarker, removeIndex);
                        }
                    }

                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Handles workspace attributes with fixed forms and returns false for the rest so the
        /// caller uses the data-type builder. Name gives N:(value); description adds wildcards by
        /// the workspace registry settings, 'plan' becoming '*plan*', or 'plan*' when leading
        /// wildcards are restricted, or staying 'plan' when wildcards are off; author turns 'a;b'
        /// into A:(a OR b).
        /// </summary>
        bool HandleSpecialValues(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrID = (imProfileAttributeID)Convert.ToInt32(strProperty);
                if (attrID == imProfileAttributeID.imProfileName)
                {
                    String strSchemaId = dictWSVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValue);
                    strQuery.Append(")");
                    bReturnValue = true;

                }
                else if (attrID == imProfileAttributeID.imProfileDescription)
                {
                    // Add the wild cards to the description based on the registry settings.
                    string strCorrectSearchString = string.Empty;
                    bool bWildCardAllowed = IsDescriptionWildCardAllowed();
                    bool bLeadingWildCardRestricted = IsDescriptionLeadingWildCardRestricted();

                    if (bWildCardAllowed)
                    {
                        if (bLeadingWildCardRestricted)
                            strCorrectSearchString = strValue + "*";
                        else
                            strCorrectSearchString = "*" + strValue + "*";
                    }
                    else
                        strCorrectSearchString = strValue;

                    String strSchemaId = dictWSVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strCorrectSearchString);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (attrID == imProfileAttributeID.imProfileAuthor)
                {
                    String strCorrectQueryString = String.Empty;
                    String[] vecGroups = strValue.Split(new char[] { ';' });
                    int iCnt = 0;
                    foreach (String strVal in vecGroups)
                    {
                        strCorrectQueryString += strVal;
                        iCnt++;
                        if (iCnt < vecGroups.Length)
                            strCorrectQueryString += " OR ";
                    }

                    String strSchemaId = dictWSVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strCorrectQueryString);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strProperty == "2002")
                {
                    // In a workspace search the scope keyword honours only a database scope
                    // object, which becomes the only entry of IManDatabases; any other scope, or
                    // none, still returns true without a restriction.
                    IManDatabase iManDatabase = null;
                    if (scopeObject != null)
                    {
                        imObjectType type = (scopeObject as IManObject).ObjectType.ObjectType;
                        switch (type)
                        {
                            case imObjectType.imObjectTypeDatabase:
                                iManDatabase = scopeObject as IManDatabase;
                                if (iManDatabase != null)
                                {
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(iManDatabase.Name);
                                    m_bDatabasesIncluded = true;
                                }
                                break;
                        }

                    }
                    bReturnValue = true;
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Maps a true word to W:(Y) and a false word to W:(N) using the lists from the keyword
        /// file and the workspace field mapping; a word in neither list returns false and writes
        /// nothing.
        /// </summary>
        bool GetQueryForWSBoolean(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrId = (imProfileAttributeID)Convert.ToInt32(strProperty);
                int iTrueIndex = listTrueValues.IndexOf(strValue.ToLower().Trim());
                int iFalseIndex = listFalseValues.IndexOf(strValue.ToLower().Trim());
                if (iTrueIndex != -1)
                {
                    String strSchemaId = dictWSVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append("Y");
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (iFalseIndex != -1)
                {
                    String strSchemaId = dictWSVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append("N");
                    strQuery.Append(")");
                    bReturnValue = true;
                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Builds a numeric range from the document mapping's field pair, lower bound first.
        /// '10-20' gives L:(10) AND U:(20); '&gt;10' gives L:(11) and '&lt;10' gives U:(9), turning
        /// strict comparisons into inclusive bounds; '=10' or '10' gives L:(10) AND U:(10). In the
        /// range, '&gt;', '=' and plain forms Custom17 to Custom20 values get '.0' when they lack a
        /// decimal point.
        /// </summary>
        bool GetQueryForWSInteger(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrId = (imProfileAttributeID)Convert.ToInt32(strProperty);
                String[] strVivisimoValueArray = dictVivisimoProperty[strProperty].Split(',');
                String strVal = strValue.Trim();
                if (strVal.Contains("-"))
                {
                    // A value with more than one '-' is not a range, and the method returns false
                    // without writing.
                    string[] tempArry = strVal.Split('-');
                    if (tempArry.GetLength(0) != 2)
                        bReturnValue = false;
                    else
                    {
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                            (attrId == imProfileAttributeID.imProfileCustom18) ||
                            (attrId == imProfileAttributeID.imProfileCustom19) ||
                            (attrId == imProfileAttributeID.imProfileCustom20))
                        {
                            tempArry[0] = GetDoubleValue(tempArry[0]);
                        }
                        strQuery.Append(tempArry[0]);
                        strQuery.Append(")");
                        strQuery.Append(" AND ");
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                            (attrId == imProfileAttributeID.imProfileCustom18) ||
                            (attrId == imProfileAttributeID.imProfileCustom19) ||
                            (attrId == imProfileAttributeID.imProfileCustom20))
                        {
                            tempArry[1] = GetDoubleValue(tempArry[1]);
                        }
                        strQuery.Append(tempArry[1]);
                        strQuery.Append(")");
                        bReturnValue = true;
                    }
                }
                else if (strVal[0] == '<')
                {
                    String strValueTemp = strVal.Substring(1);
                    // Double.Parse follows the current culture's decimal separator; text that is
                    // not a number throws and the method returns false with nothing written.
                    double dbValue = Double.Parse(strValueTemp);
                    dbValue--;
                    if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                        (attrId == imProfileAttributeID.imProfileCustom18) ||
                        (attrId == imProfileAttributeID.imProfileCustom19) ||
                        (attrId == imProfileAttributeID.imProfileCustom20))
                    {
                        strValueTemp = GetDoubleValue(strValueTemp);
                    }
                    strValueTemp = dbValue.ToString();
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strVal[0] == '>')
                {
                    String strValueTemp = strVal.Substring(1);
                    double dbValue = Double.Parse(strValueTemp);
                    dbValue++;
                    strValueTemp = dbValue.ToString();
                    if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                        (attrId == imProfileAttributeID.imProfileCustom18) ||
                        (attrId == imProfileAttributeID.imProfileCustom19) ||
                        (attrId == imProfileAttributeID.imProfileCustom20))
                    {
                        strValueTemp = GetDoubleValue(strValueTemp);
                    }
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strVal[0] == '=')
                {
                    String strValueTemp = strVal.Substring(1);
                    if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                        (attrId == imProfileAttributeID.imProfileCustom18) ||
                        (attrId == imProfileAttributeID.imProfileCustom19) ||
                        (attrId == imProfileAttributeID.imProfileCustom20))
                    {
                        strValueTemp = GetDoubleValue(strVal.Substring(1));
                    }
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else
                {
                    String strValueTemp = strVal;
                    if ((attrId == imProfileAttributeID.imProfileCustom17) ||
                        (attrId == imProfileAttributeID.imProfileCustom18) ||
                        (attrId == imProfileAttributeID.imProfileCustom19) ||
                        (attrId == imProfileAttributeID.imProfileCustom20))
                    {
                        strValueTemp = GetDoubleValue(strVal);
                    }
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":(");
                    strQuery.Append(strValueTemp);
                    strQuery.Append(")");
                    bReturnValue = true;
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Workspace date builder with '-' as the range separator. Dates are parsed in the current
        /// culture and written in the invariant 'G' form, MM/dd/yyyy HH:mm:ss, converted to
        /// universal time first when the server uses UTC. Operators are tried first, then ranges,
        /// then the date phrases; anything else must parse as a single date and covers that whole
        /// day.
        /// </summary>
        bool GetQueryForWSDate(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                bool bUTC = IsUTCSupported();
                String strVal = strValue.Trim();
                String[] strVivisimoValueArray = dictVivisimoProperty[strProperty].Split(',');
                // Only the first character is tested against the operators; the rest, with every
                // space removed, is the date text.
                if (listOperators.Contains(strVal[0].ToString()))
                {
                    int index = listOperators.IndexOf(strVal[0].ToString());
                    String val = (String)listOperators[index];
                    StringBuilder strTemp = new StringBuilder();
                    for (int iCnt = 1; iCnt < strVal.Length; iCnt++)
                    {
                        if (strVal[iCnt] != ' ')
                            strTemp.Append(strVal[iCnt]);
                    }
                    // '>' writes the day after the given date into the lower-bound field, so '>d'
                    // starts the next day; '>=d' starts at d itself.
                    if (val == ">")
                    {
                        bool bEqual = IsEqualFound(strTemp.ToString());
                        string str = strTemp.ToString();
                        if (bEqual)
                        {
                            // The leading '=' is dropped, so '=d' becomes 'd' before parsing.
                            str = strTemp.ToString().Trim().Substring(1, strTemp.Length - 1);
                        }
                        DateTime dt = DateTime.Parse(str, System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            DateTime narrowedDt = dt.AddDays(1);

                            strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            DateTime narrowedDt = dt.AddDays(1);
                            strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                    }
                    else if (val == "<")
                    {
                        // '<' writes the given date's midnight into the upper-bound field; '<='
                        // moves it to the next midnight so the whole day is included.
                        bool bEqual = IsEqualFound(strTemp.ToString());
                        string str = strTemp.ToString();
                        if (bEqual)
                        {
                            str = strTemp.ToString().Trim().Substring(1, strTemp.Length - 1);
                        }
                        DateTime dt = DateTime.Parse(str, System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                DateTime narrowedDt = dt.AddDays(1);
                                strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);

                            }
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                DateTime narrowedDt = dt.AddDays(1);
                                strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                    }
                    else if (val == "=")
                    {
                        // Parses the value after the "=".
                        DateTime dtTemp = DateTime.Parse(strTemp.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        // '=' spans the whole day, from 00:00:00 to 23:59:59 of the parsed date.
                        DateTime dt = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, 0, 0, 0);
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }

                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                        strQuery.Append(" AND ");
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        DateTime dt1 = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, 23, 59, 59);
                        strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            dt1 = dt1.ToUniversalTime();
                            strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                        bReturnValue = true;
                    }
                    bReturnValue = true;
                }
                else if (strVal.Contains("-"))
                {
                    // A range needs exactly one '-': the first date starts at 00:00:00 and the
                    // second ends at 23:59:59, so both end days are whole. A date written with '-'
                    // splits into more parts and returns false.
                    String[] arr = strVal.Split('-');
                    if (arr.GetLength(0) != 2)
                        return bReturnValue;
                    DateTime srcDate = DateTime.Parse(arr[0], System.Globalization.CultureInfo.CurrentCulture);
                    DateTime desDate = DateTime.Parse(arr[1], System.Globalization.CultureInfo.CurrentCulture);
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    DateTime dt = new DateTime(srcDate.Year, srcDate.Month, srcDate.Day, 0, 0, 0);
                    if (bUTC == false)
                    {
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt = dt.ToUniversalTime();
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt1 = new DateTime(desDate.Year, desDate.Month, desDate.Day, 23, 59, 59);
                    if (bUTC == false)
                    {
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt1 = dt1.ToUniversalTime();
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (HandleSpecialDateValues(strQuery, strProperty, strValue, strVivisimoValueArray, bUTC))
                {
                    bReturnValue = true;
                }
                else
                {
                    // A date phrase such as today was tried just above; anything left must parse
                    // as one date, covered from 00:00:00 to 23:59:59, and text that does not parse
                    // throws and returns false.
                    DateTime dt = DateTime.Parse(strValue, System.Globalization.CultureInfo.CurrentCulture);
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dtTemp = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dtTemp = dtTemp.ToUniversalTime();
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
                    strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt1 = dt1.ToUniversalTime();
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }
        // This function will check whether the Server supports
        // UTC time or not
        // The logged in session is being used to get time and a good practice would
        // be calling PrefDb.GetServerTime() and finding out the server timezone
        // comparing the time against the client time.
        // In the above approach as we have to call a remote function we will
        // we did not check in that manner. 
        bool IsUTCSupported()
        {
            // Reads the server's time setting from the session configuration rather than asking
            // the database for its time.
            bool bReturnValue = false;

            try
            {
                if (M_loggedInSession == null)
                    return bReturnValue;
                // True only when the session's 'UTC In Use' item is 'y' in any case; no session or
                // no item gives false.
                IManAdditionalProperty configData = M_loggedInSession.ConfigurationData.ItemByName("UTC In Use");
                if ((configData != null) && (configData.Value.ToLower() == "y"))
                    bReturnValue = true;
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }
        // This function will check whether the given string contains
        // '=' at its start.If it is found then return true else it will return false
        bool IsEqualFound(String strValue)
        {
            bool bReturnValue = false;
            try
            {
                int iCount = 0;
                // Leading spaces are skipped; an empty or all-space string runs past the end, and
                // the catch returns false.
                while (strValue[iCount] == ' ')
                    iCount++;
                if (strValue[iCount] == '=')
                    bReturnValue = true;
            }
            catch (Exception e)
            {
            }

            return bReturnValue;
        }

        // Adds the date range for the special date values (today, yesterday etc.)
        // to the profile search parameters.
        bool HandleWSSpecialDateValues(string strProperty, String strValue)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrID = (imProfileAttributeID)Convert.ToInt32(strProperty);
                IManDateRange iManDateRange = iManDmsObject.CreateDateRange();
                if (iManDateRange == null)
                    return bReturnValue;
                // The phrase must be a key in DateIndexCollection; an unknown phrase returns false
                // before anything is added.
                String strIndex = DateIndexCollection[strValue.ToLower().Trim()];
                if (strIndex == null)
                    return false;
                if (strIndex.Trim().ToLower() == "1") // Today
                {
                    // Today and yesterday become relative ranges with day granularity, offsets
                    // 0..0 and -1..-1; the other phrases become absolute ranges whose start and
                    // end are computed from today's date.
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = 0;
                    iManDateRange.RelativeEndDate.Value = 0;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "2")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = -1;
                    iManDateRange.RelativeEndDate.Value = -1;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "3")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    // The Calculate methods overwrite both dates through ref; the starting values
                    // are only placeholders for the calls.
                    CalculateThisWeek(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "4")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastWeek(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "5")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateThisMonth(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "6")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastMonth(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "7")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateThisYear(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "8")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeAbsolute;
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastYear(ref startDate, ref endDate);
                    iManDateRange.AbsoluteStartDate.Value = startDate;
                    iManDateRange.AbsoluteEndDate.Value = endDate;
                    String strTemp = iManDateRange.Value;
                    imanSearchProfileParameters.Add(attrID, strTemp);
                    bReturnValue = true;
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Builds W:(value) from the workspace mapping. For attributes allowing several values, ';'
        /// separates them, parts containing a space get their own brackets and parts are ORed, so
        /// 'john smith;mary' gives W:((john smith) OR mary). Other attributes use the value as
        /// typed.
        /// </summary>
        private bool GetQueryForWSString(string strProperty, string strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrId = (imProfileAttributeID)Convert.ToInt32(strProperty, 10);
                string strCorrectValue = string.Empty;
                // Check whether the particular attribute supports multiple value.
                if (listMultipleValues.Contains(attrId))
                {
                    string[] tempArr = strValue.Split(';');
                    // There can be multiple keyword for this keyword,So construct he query in this fashion
                    int iCnt = 0;
                    foreach (String temp in tempArr)
                    {
                        if (temp.Contains(" "))
                            strCorrectValue += "(";
                        strCorrectValue += temp;
                        if (temp.Contains(" "))
                            strCorrectValue += ")";
                        iCnt++;
                        if (iCnt < tempArr.GetLength(0))
                            strCorrectValue += " OR ";
                    }
                }
                else
                    strCorrectValue = strValue;
                String strSchemaId = dictWSVivisimoProperty[strProperty];
                strQuery.Append(strSchemaId);
                strQuery.Append(":");
                strQuery.Append("(");
                strQuery.Append(strCorrectValue);
                strQuery.Append(")");
                bReturnValue = true;
            }
            catch (Exception e)
            {
            }

            return bReturnValue;

        }

        /// <summary>
        /// Reads the document-description leading-wildcard setting through the registry helper;
        /// only 'y' in any case restricts, and a missing or empty value leaves leading wildcards
        /// allowed.
        /// </summary>
        bool IsDocDescriptionLeadingWildCardRestricted()
        {
            bool restrict = false;
            if (_ReadRegCustom == null)
                return restrict;

            string wildCardRestriction = _ReadRegCustom.QueryStringValue(@"Common\Options\RestrictLeadingWildcardDescriptionSearch", "");

            if ((wildCardRestriction == null) || (wildCardRestriction.Length == 0))
                return restrict;

            if (wildCardRestriction.ToLower() == "y")
                restrict = true;
            return restrict;
        }

        /// <summary>
        /// Wildcards are added to document description values only when the current user's Advanced
        /// Options value 'Do not use wild cards' is 'n' in any case; a missing key or value means
        /// no wildcards.
        /// </summary>
        bool IsDocDescriptionWildCardAllowed()
        {

            bool bWildCard = false;
            RegistryKey iManKey = null;
            try
            {
                iManKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options");
                if (iManKey == null)
                    return bWildCard;

                // 'as string' turns a non-string registry value into null, which counts as no
                // wildcards.
                string wildCardEnabled = iManKey.GetValue("Do not use wild cards") as string;

                if ((wildCardEnabled == null) || (wildCardEnabled.Length == 0))
                    return bWildCard;

                if (wildCardEnabled.ToLower() == "n")
                    bWildCard = true;

                if (iManKey != null)
                    iManKey.Close();
            }
            catch (Exception e)
            {

                if (iManKey != null)
                    iManKey.Close();
            }

            return bWildCard;
        }

        /// <summary>
        /// Workspace counterpart, read from the setting name with the WS suffix; only 'y'
        /// restricts.
        /// </summary>
        bool IsDescriptionLeadingWildCardRestricted()
        {
            bool restrict = false;
            if (_ReadRegCustom == null)
                return restrict;

            string wildCardRestriction = _ReadRegCustom.QueryStringValue(@"Common\Options\RestrictLeadingWildcardDescriptionSearchWS", "");

            if ((wildCardRestriction == null) || (wildCardRestriction.Length == 0))
                return restrict;

            if (wildCardRestriction.ToLower() == "y")
                restrict = true;
            return restrict;
        }

        /// <summary>
        /// Workspace counterpart of IsDocDescriptionWildCardAllowed, read from the value name
        /// ending in WS; only 'n' allows wildcards.
        /// </summary>
        bool IsDescriptionWildCardAllowed()
        {

            bool bWildCard = false;
            RegistryKey iManKey = null;
            try
            {
                iManKey = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options");
                if (iManKey == null)
                    return bWildCard;

                string wildCardEnabled = iManKey.GetValue("Do not use wild cards WS") as string;

                if ((wildCardEnabled == null) || (wildCardEnabled.Length == 0))
                    return bWildCard;

                if (wildCardEnabled.ToLower() == "n")
                    bWildCard = true;

                if (iManKey != null)
                    iManKey.Close();
            }
            catch (Exception e)
            {

                if (iManKey != null)
                    iManKey.Close();
            }

            return bWildCard;
        }

        /// <summary>
        /// Fills dictProfileCaption with caption words from the document, email and workspace views
        /// of the given database, then with the keyword file's captions. Entries are added without
        /// clearing, so a caption met more than once holds comma-joined ids and readers take the
        /// first.
        /// </summary>
        void ConstructAllKeywords(IManDatabase preferredDb, ref bool bEmailOnlySearch)
        {
            try
            {
                // Populate the array with document captions.
                WSCaptions captions = new WSCaptions();
                captions.Database = preferredDb;
                captions.ViewType = WSCaptions.ViewTypes.DocView;
                Dictionary<imProfileAttributeID, string> captionsMap;
                // The same WSCaptions object is reused; changing ViewType before each
                // GetAllCaptions call selects the next view.
                captions.GetAllCaptions(out captionsMap);
                RemoveAllSpacesinCaptions(captionsMap);

                // Populate the array with email captions
                captions.ViewType = WSCaptions.ViewTypes.EmailView;
                captions.GetAllCaptions(out captionsMap);
                RemoveAllSpacesinCaptions(captionsMap);

                // Populate the array with work space captions.
                captions.ViewType = WSCaptions.ViewTypes.WorkSpaceView;
                captions.GetAllCaptions(out captionsMap);
                RemoveAllSpacesinCaptions(captionsMap);

                LoadDefaultPropertiesFromXmlFile(preferredDb, captions.ViewType);

            }

            catch (Exception e)
            {
            }
        }

        // This function checks whether the customized keyworkfile /default keyworkfile whould
        // be used.
        /* A sample invocaltion of the function 
         * GetCustomizedOrDefaultPath(strKeywordFileName)
         * will return the "CustomConfiguration\QSKeywords.xml" if found,else the
         * control returns the default path of the keyword file in the install folder
         * 
         */
        string GetCustomizedOrDefaultPath(string strKeywordFileName)
        {
            /* Check whether the keyword file exist in the custom configuration folder */
            string strKeywordFile = m_InstallRootPath;
            // The CustomConfiguration folder is looked up directly under the install root.
            string strCustomConfigFile = Path.Combine(strKeywordFile, strCustomConfigDir);

            /* Fr the custom configutaion file path,dont take the [Language]_ portion */
            if (strKeywordFileName.Contains(@"\QSKeywords_") || strKeywordFileName.Contains(@"\QSTypeMapping_"))
                strCustomConfigFile = Path.Combine(strCustomConfigFile, strKeywordFileName.Substring(3));
            else
                strCustomConfigFile = Path.Combine(strCustomConfigFile, strKeywordFileName);

            // The install-root path is returned even when that file is absent too; callers check
            // for existence themselves and skip loading.
            if (this.DoesCustomConfigFileExist(strCustomConfigFile))
                strKeywordFile = strCustomConfigFile;
            else
                strKeywordFile = Path.Combine(strKeywordFile, strKeywordFileName);

            return strKeywordFile;
        }

        // This function will load the keyworkds values from the XML file.
        void LoadDefaultPropertiesFromXmlFile(IManDatabase preferredDb, WSCaptions.ViewTypes viewTypes)
        {
            try
            {
                // Document captions from the keyword file are added after the database captions
                // and map the upper-cased word to an attribute id.
                String strKeywordFile = GetCustomizedOrDefaultPath(strKeywordFileName);

                /* Check whether the file exisit or not*/
                FileInfo planFile = new FileInfo(strKeywordFile);
                if (!planFile.Exists)
                    return;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strKeywordFile, settings);
                if (reader == null)
                    return;

                XmlDocument xmlDocObj = new XmlDocument();
                xmlDocObj.XmlResolver = null;
                xmlDocObj.Load(strKeywordFile);

                // Extract Doc Caption.
                XmlNodeList nodes = xmlDocObj.SelectNodes("//Keywords/DocumentCaptions/keyword");
                foreach (XmlNode node in nodes)
                {
                    String schemaID = node.Attributes["attributeId"].Value;
                    XmlNodeList childNodes = node.ChildNodes;
                    foreach (XmlNode childNode in childNodes)
                    {
                        String value = childNode.InnerText;
                        dictProfileCaption.Add(value.ToUpper(), schemaID);
                    }

                }

                // Extract Email Captions
                if ((!m_bExplicitDocumentSearch) && (!m_bWorkspaceSearch))
                {
                    // Email captions are added only while the first pass has not fixed the search
                    // as explicit document or workspace, so in those searches they are unknown
                    // words. Each is also listed in listEmailCaptions, where SetDocumentType finds
                    // it to mark the search as implicitly email.
                    nodes = xmlDocObj.SelectNodes("//Keywords/EmailCaptions/keyword");
                    foreach (XmlNode node in nodes)
                    {
                        if (node != null)
                        {
                            String schemaID = node.Attributes["attributeId"].Value;
                            XmlNodeList childNodes = node.ChildNodes;
                            foreach (XmlNode childNode in childNodes)
                            {
                                String value = childNode.InnerText;
                                dictProfileCaption.Add(value.ToUpper(), schemaID);
                                listEmailCaptions.Add(value.ToUpper());
                            }
                        }
                    }
                }
                // Close the Reader
                reader.Close();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Adds each database caption to dictProfileCaption with its spaces removed and
        /// upper-cased, keyed to the attribute id as a decimal string, so a caption such as 'Create
        /// Date' is matched when typed as createdate before the ':'. Null captions are skipped.
        /// </summary>
        void RemoveAllSpacesinCaptions(Dictionary<imProfileAttributeID, string> captionMap)
        {

            try
            {
                foreach (imProfileAttributeID attrId in captionMap.Keys)
                {
                    String valueId = Convert.ToString((int)attrId);
                    String caption = captionMap[attrId];
                    if (caption != null)
                    {
                        StringBuilder strTemp = new StringBuilder();
                        for (int iCnt = 0; iCnt < caption.Length; iCnt++)
                        {
                            if (caption[iCnt] != ' ')
                                strTemp.Append(caption[iCnt]);
                        }
                        dictProfileCaption.Add(strTemp.ToString().ToUpper(), valueId);

                    }

                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// First pass over keyword tokens: each ':' in a token is tried with ExtractScopeAndType
        /// until one succeeds. A success stores the produced text, a TALIAS clause for TYPE or
        /// empty for show and action, as the token's parsedQuery, which marks the token as handled
        /// for the second pass.
        /// </summary>
        void RunFirstPassParser(StringBuilder strSearchBuild, ref bool bEmailOnlySearch)
        {
            try
            {
                StringBuilder strField = new StringBuilder();
                for (int iCnt = 0; iCnt < m_tokenArr.Count; iCnt++)
                {
                    ParserToken keyword = (ParserToken)m_tokenArr[iCnt];
                    StringBuilder tokenParsed = new StringBuilder(keyword.token.Trim(new char[] { '(', ')' }));

                    bool bOper = keyword.bIsOperator;
                    if ((bOper == false) && (keyword.bIsFullText == false))
                    {

                        string strSearchKeyword = tokenParsed.ToString();

                        int searchBuildLength = tokenParsed.Length;
                        for (int jCnt = 0; jCnt < searchBuildLength; jCnt++)
                        {
                            if (strSearchKeyword[jCnt] == ':')
                            {
                                if (keyword.bIsFieldTextValueEnclosed)
                                    tokenParsed = new StringBuilder(keyword.token);

                                if (ExtractScopeAndType(jCnt, ref tokenParsed, ref bEmailOnlySearch, strField))
                                {
                                    keyword.parsedQuery = strField.ToString();
                                    m_tokenArr[iCnt] = keyword;
                                    strField = strField.Remove(0, strField.Length);
                                    break;
                                }



                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Checks whether the word before the ':' is a TYPE, show or action caption and handles it.
        /// The first word reached must be in firstPassArray, otherwise false is returned at once.
        /// TYPE values go to ExtractValuesForType, show values set the checked-out or worklist flag
        /// and action values go to ExtractQueryForAction; on success the caption and value are cut
        /// from the token builder.
        /// </summary>
        bool ExtractScopeAndType(int index, ref StringBuilder strSearchBuild, ref bool bEmailOnlySearch, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                int iMarker = index - 1;
                while ((iMarker >= 0) && (strSearchBuild[iMarker] == ' '))
                    iMarker--;
                // Find the keyword asociated.
                bool bFoundWSProperty = false;
                StringBuilder strProperty_Build = new StringBuilder();
                int iWidth = 0;
                string strWSProperty = string.Empty;
                string strCaption = string.Empty;
                while ((bFoundWSProperty == false) && (iMarker >= 0))
                {
                    Char ch = strSearchBuild[iMarker];
                    strProperty_Build.Insert(iWidth, ch);
                    iWidth++;
                    if ((ch == ' ') || (iMarker == 0))			// While scanning a search term,
                    {
                        // Check if 'now duplicated' search term is in 'registeredWSProperties'
                        char[] arr = strProperty_Build.ToString().Trim().ToCharArray();
                        Array.Reverse(arr);
                        String strFirstPassKey = new String(arr);
                        strFirstPassKey = strFirstPassKey.ToUpper();
                        String strValue = firstPassArray[strFirstPassKey];
                        if ((strValue == null) || (strValue.Length == 0))
                            return bReturnValue;
                        strWSProperty = strFirstPassKey;
                        strCaption = strValue;
                        bFoundWSProperty = true;
                        break;
                    }
                    iMarker--;
                }

                if (bFoundWSProperty)
                {
                    int endIndex = 0;
                    // Values are always read as strings here, so the date-phrase joining in
                    // ExtractValue does not apply.
                    WSCaptions.CaptionDataTypes lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    string strValue = ExtractValue(index, strSearchBuild, strWSProperty, ref endIndex, lDataType);

                    if (strValue.Length > 0)
                    {
                        // The type check compares the first comma-separated id, because the
                        // Session setter can add the TYPE caption a second time under the same
                        // key.
                        string strAttrId = firstPassArray[strWSProperty];
                        /* Id Type attribute,then handle Email/Document/Workspace/Work Product */
                        if (Convert.ToInt32(strAttrId.Split(',')[0]) == (int)(imProfileAttributeID.imProfileType))
                        {
                            bReturnValue = ExtractValuesForType(strValue, strAttrId, strQuery, ref bEmailOnlySearch);
                        }

                        /* If it shows property */
                        else if (strAttrId == "2003")
                        {
                            String extractedLiteral = validShowValues[strValue.Trim().ToLower()];
                            if (extractedLiteral != null)
                            {

                                switch (extractedLiteral)
                                {
                                    case "checkedout":
                                        // Checked-out and worklist exclude each other: whichever
                                        // word comes first sets its flag, yet both words count as
                                        // handled. 'normal' is not handled in this pass and leaves
                                        // the token for the second pass.
                                        if (!m_bWorklistSearch)
                                            m_bCheckedOutSearch = true;
                                        bReturnValue = true;
                                        break;
                                    case "worklist":
                                        if (!m_bCheckedOutSearch)
                                            m_bWorklistSearch = true;
                                        bReturnValue = true;
                                        break;
                                    // Dont handle NORMAL_SHOWVALUE param on Windows Desktop End.
                                }

                            }
                        }

                        /* If it is action property */
                        else if (strAttrId == "2006")
                        {
                            ExtractQueryForAction(strValue, ref bReturnValue);
                        }


                        // Extract scope from the query text..
                        if (bReturnValue)
                        {

                            // Cuts from the start of the caption up to the end of the value,
                            // capped at the builder's length.
                            int removeIndex = endIndex - iMarker;
                            if (iMarker < 0)
                                iMarker = 0;
                            if (removeIndex > strSearchBuild.Length)
                                removeIndex = strSearchBuild.Length;
                            strSearchBuild.Remove(iMarker, removeIndex);
                        }
                    }

                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Parses number[.version][.database]. '123' means the latest version in the preferred
        /// database, '123.4' version 4, '123.L' the latest, '123.DB' the latest in DB because a
        /// second part that is neither L nor an integer names the database, and '123.4.DB' version
        /// 4 in DB. A non-integer document number returns without marking an action command.
        /// </summary>
        void ExtractQueryForAction(string strValue, ref bool bReturnValue)
        {
            try
            {
                string[] arr = strValue.Split('.');
                if (arr.Length > 0)
                {
                    string strDocNum = arr[0];
                    int result = -1;
                    if (!int.TryParse(strDocNum, out result))
                        return;
                    // These fields are set before the session is read, so a missing session still
                    // leaves an action command, with an empty database.
                    _strDocNum = strDocNum;
                    _isActionCommand = true;
                    bReturnValue = true;

                    // Put the Default version as Latest
                    _strActionVersionNumber = "L";

                    // Put the default database as current database
                    _actionDatabase = Session.PreferredDatabase.Name;

                    // This becomes true only if a database name is specified in place of a version.
                    bool bFoundDatabase = false;

                    /* If a version is specified */
                    if (arr.Length > 1)
                    {
                        //Dont trim the value.
                        string strVersion = arr[1];
                        bool bFoundVersion = false;

                        // This can be Latest or a version Number
                        if (strVersion.ToLower() == "l")
                        {

                            _strActionVersionNumber = "L";
                            bFoundVersion = true;
                        }
                        else
                        {
                            result = -1;

                            if (int.TryParse(strVersion, out result))
                            {
                                _strActionVersionNumber = strVersion;
                                bFoundVersion = true;
                            }
                        }

                        /* If it is not a version */
                        if (bFoundVersion == false)
                        {
                            _actionDatabase = strVersion;
                            bFoundDatabase = true;
                        }

                    }

                    // A third part names the database only when the second part was a version.
                    if ((bFoundDatabase == false) && (arr.Length > 2))
                    {
                        string strDatabase = arr[2];
                        _actionDatabase = strDatabase;
                    }
                }
            }
            catch (System.Exception eee)
            {
            }


        }

        /// <summary>
        /// Handles a TYPE value that may list several words separated by ';'. Words meaning
        /// document, email or workspace set the search mode; other words become TALIAS terms,
        /// expanded through the type mapping when it has an entry. With neither word known, 'a;b'
        /// yields TALIAS:(a OR b). Afterwards the search type is recomputed unless IsTypeIgnored is
        /// set.
        /// </summary>
        bool ExtractValuesForType(String strValue, String strAttrId, StringBuilder strQuery, ref bool bEmailOnlySearch)
        {
            bool bReturnValue = false;
            try
            {
                String[] strValArray = strValue.Split(';');
                int iCnt = 0;
                bool bQryFound = false;
                // Set by a document word or a mapped TALIAS word; it later makes the document
                // search type win.
                bool bParenFnd = false;
                bool bExpDisNeeded = false;
                // Cleared by a document word so the next TALIAS term is not preceded by ' OR '.
                bool bType = true;
                foreach (String typeValue in strValArray)
                {
                    string value = string.Empty;
                    try
                    {
                        // typeValues holds the keyword file's words mapped to email, document or
                        // workspace.
                        value = typeValues[typeValue.Trim().ToLower()];
                    }
                    catch { }
                    if ((value != null) && (value.Length > 0))
                    {
                        /* The type value is already parsed */
                        String strTstType = value.Split(',')[0];
                        if (strTstType == "document")
                        {
                            // A document word counts only if no email-only or workspace mode was
                            // set earlier, so the first mode chosen wins.
                            if ((!bEmailOnlySearch) && (!m_bWorkspaceSearch))
                                m_bExplicitDocumentSearch = true;
                            bReturnValue = true;
                            m_bExplicitTypeSpecified = true;
                            bParenFnd = true;
                            bType = false;
                        }
                        else if (strTstType == "email")
                        {
                            if ((!m_bWorkspaceSearch) && (!m_bExplicitDocumentSearch))
                            {
                                bEmailOnlySearch = true;
                                m_bEmailTypeSpecified = true;
                                String[] arrEmailValues = dictTypeValues["email"].Split(',');
                                int iTestCount = arrEmailValues.GetLength(0);
                                // With an Email Types configuration no TALIAS list is written
                                // here; ParseQuery sets the email-only mode on the parameters
                                // instead.
                                if (String.IsNullOrWhiteSpace(strEmailTypesValue))
                                {
                                    if (!bQryFound)
                                    {
                                        strQuery.Append("TALIAS:(");
                                        bQryFound = true;
                                    }
                                    if ((iCnt < strValArray.GetLength(0) && (bQryFound) && (iCnt > 0)) && (bType))
                                        strQuery.Append(" OR ");
                                    bType = true;
                                    // The email entry of the type mapping is split on ',' and
                                    // ORed, so an entry 'notes,mime' yields notes OR mime inside
                                    // the TALIAS group.
                                    for (int jCnt = 0; jCnt < iTestCount; jCnt++)
                                    {
                                        strQuery.Append(arrEmailValues[jCnt]);
                                        if (jCnt < (iTestCount - 1))
                                            strQuery.Append(" OR ");
                                    }
                                }
                            }
                            bReturnValue = true;
                            m_bExplicitTypeSpecified = true;
                        }

                        else if (strTstType == "workspace")
                        {
                            // In a quick search a workspace word is accepted but changes nothing.
                            if (!bQuickSearch)
                            {
                                if ((!m_bExplicitDocumentSearch) && (!bEmailOnlySearch))
                                    m_bWorkspaceSearch = true;
                                bReturnValue = true;
                                m_bExplicitTypeSpecified = true;
                            }
                            else
                                bReturnValue = true;
                        }


                    }
                    else
                    {
                        // Words not in typeValues are looked up in the type mapping; a hit expands
                        // into all its comma-separated values inside the TALIAS group.
                        string val = dictTypeValues[typeValue];
                        if (val != null)
                        {
                            String[] strValues = val.Split(',');
                            if (strValues.GetLength(0) > 0)
                            {
                                if (!bQryFound)
                                {
                                    strQuery.Append("TALIAS:(");
                                    bQryFound = true;
                                }
                                if ((iCnt < strValArray.GetLength(0) && (bQryFound) && (iCnt > 0) && (!bExpDisNeeded)) && (bType))
                                    strQuery.Append(" OR ");
                                bType = true;
                                bParenFnd = true;
                            }
                            for (int jCnt = 0; jCnt < strValues.GetLength(0); jCnt++)
                            {
                                strQuery.Append(strValues[jCnt]);
                                if (jCnt < (strValues.GetLength(0) - 1))
                                    strQuery.Append(" OR ");
                            }
                            bReturnValue = true;
                            m_bTypeQueryField = true;
                        }
                        else
                        {
                            // An unmapped word is written as a TALIAS term unchanged.
                            if (!bQryFound)
                            {
                                strQuery.Append("TALIAS:(");
                                bQryFound = true;
                            }
                            if ((iCnt < strValArray.GetLength(0) && (bQryFound) && (iCnt > 0) && (!bExpDisNeeded)) && (bType))
                                strQuery.Append(" OR ");
                            bType = true;
                            bParenFnd = false;
                            strQuery.Append(typeValue);
                            bReturnValue = true;
                        }
                        m_bExplicitTypeSpecified = true;
                        m_bTypeQueryField = true;
                    }
                    iCnt++;
                    // The TALIAS group is closed after the last word, and only when one was
                    // opened.
                    if ((iCnt == strValArray.GetLength(0)) && (bQryFound))
                        strQuery.Append(")");

                }

                // Set the exact search type if the type search
                // param is ignored and the current search itset is
                // managed by query parser(outer refine).We have to set the
                // search type only on outer refine of desktop search window
                // to preserve the current search type for further queries
                if (!ignoreType)
                {

                    // Based on the type search query tokens
                    // set the appropriate search type for the current search
                    // window
                    if (bParenFnd)
                        querySearchType = ParserSearchType.imSearchTypeDocument;
                    else if (bEmailOnlySearch)
                        querySearchType = ParserSearchType.imSearchTypeEmail;
                    else if (m_bWorkspaceSearch)
                        querySearchType = ParserSearchType.imSearchTypeWorkspace;
                    else
                        querySearchType = searchType;
                }
                else // No changes
                {
                    // When types are ignored, success depends on querySearchType still equalling
                    // searchType, and querySearchType is then reset to searchType.
                    if (querySearchType == searchType)
                        bReturnValue = true;
                    else
                        bReturnValue = false;

                    // restore the search type back
                    querySearchType = searchType;
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }
        /// <summary>
        /// Older, simpler entry point. It builds fresh parameters holding only full text, and adds
        /// the email TALIAS filter when an implicit email type is recorded. It replaces
        /// strFullTextString with the text of this call.
        /// </summary>
        public IManProfileSearchParameters Parse(String strSearchText, out bool bEmailOnlySearch)
        {
            // Without the DMS object there is no parameter set to return.
            bEmailOnlySearch = false;
            if (iManDmsObject == null)
                return null;
            IManProfileSearchParameters searchProfileParameters = iManDmsObject.CreateProfileSearchParameters();
            try
            {
                if (searchProfileParameters == null)
                    return null;
                searchProfileParameters.Clear();

                String strWSF15QueryText = strSearchText;
                // Text without ':' is passed through as trimmed full text.
                if (strWSF15QueryText.IndexOf(':') == -1)
                {
                    strFullTextString = strWSF15QueryText;
                    if (strFullTextString.Length > 0)
                    {
                        strFullTextString = strFullTextString.Trim();
                        searchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationAny);
                    }
                    return searchProfileParameters;
                }

                StringBuilder strQueryText = new StringBuilder();
                StringBuilder strSearchBuild = new StringBuilder(strWSF15QueryText);
                int index = strSearchBuild.Length;
                for (int iCnt = 0; iCnt < index; iCnt++)
                {
                    if (strWSF15QueryText[iCnt] == ':')
                    {
                        strWSF15QueryText = strSearchBuild.ToString();
                        index = strSearchBuild.Length;
                    }
                }

                // strImplicitDocumentType is written only by the string overload of
                // SetDocumentType; when it says email and no explicit type was recorded, the email
                // TALIAS clause is appended.
                if ((!m_bExplicitTypeSpecified && ((strImplicitDocumentType.Length > 0) && (strImplicitDocumentType == "email"))))
                {
                    if (strQueryText.Length > 0)
                        strQueryText.Append(" AND ");
                    strQueryText.Append("(TALIAS: (notes or mime or gw))");
                    SearchEmailOnly = true;
                }

                // The trimmed text and the optional clause are joined with a space, so the full
                // text is never empty and is always added.
                strFullTextString = strSearchBuild.ToString().Trim();
                strFullTextString += " ";
                strFullTextString += strQueryText.ToString();
                if (strFullTextString.Length > 0)
                {
                    searchProfileParameters.AddFullTextSearch(strFullTextString, imFullTextSearchLocation.imFullTextSearchLocationAny);
                }

                bEmailOnlySearch = SearchEmailOnly;

            }
            catch (Exception e)
            {
            }

            return searchProfileParameters;
        }

        /// <summary>
        /// Free text of the last call: ParseQuery sets it for keyword-free text and workspace free
        /// text, and Parse sets it on every call.
        /// </summary>
        public String FullText
        {
            get
            {
                return strFullTextString;
            }
        }


        /// <summary>
        /// Turns one caption:value pair of a token into a fragment for a document or email search.
        /// The caption is found by scanning left from the ':' and looked up in dictProfileCaption;
        /// ExtractValue reads the value using the data type from the email view for email-only
        /// searches and the document view otherwise. Special attributes are tried first, then the
        /// builder for the data type.
        /// </summary>
        bool ExtractKeywordValue(IManDatabase preferredDb, int index, StringBuilder strSearchBuild, StringBuilder strQuery, bool bEmailOnlySearch)
        {
            bool bReturnValue = false;
            try
            {
                String strCaption = String.Empty;
                int iMarker = index - 1;
                while ((iMarker >= 0) && (strSearchBuild[iMarker] == ' '))
                    iMarker--;
                // Find the keyword asociated.
                bool bFoundDocProperty = false;
                StringBuilder strProperty_Build = new StringBuilder();
                int iWidth = 0;
                string strDocProperty = string.Empty;
                while ((bFoundDocProperty == false) && (iMarker >= 0))
                {
                    Char ch = strSearchBuild[iMarker];
                    strProperty_Build.Insert(iWidth, ch);
                    iWidth++;
                    if ((ch == ' ') || (iMarker == 0))			// While scanning a search term,
                    {
                        // Check if 'now duplicated' search term is in 'registeredWSProperties'
                        char[] arr = strProperty_Build.ToString().Trim().ToCharArray();
                        Array.Reverse(arr);
                        String strFirstPassKey = new String(arr);
                        strFirstPassKey = strFirstPassKey.ToUpper();
                        string strValue = string.Empty;
                        // An unknown caption gives null, the Split throws, and the method returns
                        // false, leaving the token's parsedQuery null.
                        strValue = dictProfileCaption[strFirstPassKey];
                        String[] strValArray = strValue.Split(',');
                        if (strValArray.GetLength(0) > 0)
                        {
                            bFoundDocProperty = true;
                            strDocProperty = strValArray[0];
                            strCaption = strFirstPassKey;
                            break;
                        }
                    }
                    iMarker--;
                }

                if (bFoundDocProperty)
                {
                    String strProperty = strDocProperty;
                    WSCaptions.ViewTypes viewType = WSCaptions.ViewTypes.DocView;
                    if (bEmailOnlySearch)
                        viewType = WSCaptions.ViewTypes.EmailView;

                    WSCaptions.CaptionDataTypes lDataType = GetDataTypeForProperty(preferredDb, strProperty,
                        viewType);

                    int endIndex = 0;
                    string strValue = ExtractValue(index, strSearchBuild, strDocProperty, ref endIndex, lDataType);

                    // Add to parameter
                    AddToQueryParameter(strDocProperty, strValue);

                    // The raw value was recorded in the query parameter set just above, before any
                    // check. From here an empty value is ignored, except for the scope id 2002.
                    if ((strValue.Length > 0) || (strDocProperty == "2002"))
                    {
                        // Attribute 2001 produces no fragment: its caption and ':' are removed and
                        // true is returned, so the token's parsedQuery becomes empty and adds
                        // nothing to the query.
                        if (strDocProperty == "2001")
                        {
                            int removeIndex = (index - iMarker + 1);
                            if (iMarker < 0)
                                iMarker = 0;
                            if (removeIndex > strSearchBuild.Length)
                                removeIndex = strSearchBuild.Length;
                            strSearchBuild.Remove(iMarker, removeIndex);
                            SetDocumentType(strCaption);
                            return true;
                        }

                        bReturnValue = HandleSpecialDocValues(strDocProperty, strValue, strQuery);
                        if (bReturnValue == false)
                        {
                            // No builder exists for other data types, including DataType_NOTHING
                            // when the caption lookup failed, so the result stays false.
                            if ((lDataType == WSCaptions.CaptionDataTypes.DataType_BSTR) || (lDataType == WSCaptions.CaptionDataTypes.DataType_DISPATCH))
                            {
                                bReturnValue = GetQueryForString(strDocProperty, strValue, strQuery, strCaption, bEmailOnlySearch);
                            }
                            else if ((lDataType == WSCaptions.CaptionDataTypes.DataType_DATE) || (lDataType == WSCaptions.CaptionDataTypes.DataType_TIME))
                            {
                                bReturnValue = GetQueryForDate(strDocProperty, strValue, strQuery);
                            }
                            else if ((lDataType == WSCaptions.CaptionDataTypes.DataType_I4) ||
                             (lDataType == WSCaptions.CaptionDataTypes.DataType_SIZE))
                            {
                                bReturnValue = GetQueryForInteger(strDocProperty, strValue, strQuery);
                            }
                            else if (lDataType == WSCaptions.CaptionDataTypes.DataType_BOOL)
                            {
                                bReturnValue = GetQueryForBoolean(strDocProperty, strValue, strQuery);
                            }


                        }

                        if (bReturnValue)
                        {
                            if (strDocProperty == "2002")
                            {
                                strSearchBuild.Remove(iMarker, index - iMarker + 1);

                            }
                            else
                            {
                                int removeIndex = endIndex - iMarker;
                                if (iMarker < 0)
                                    iMarker = 0;
                                if (removeIndex > strSearchBuild.Length)
                                    removeIndex = strSearchBuild.Length;

                                // If the computed length runs past the end, the retry removes one
                                // character less.
                                try
                                {
                                    strSearchBuild.Remove(iMarker, removeIndex);
                                }
                                catch { strSearchBuild.Remove(iMarker, removeIndex - 1); }


                            }
                            SetDocumentType(strCaption);
                        }
                    }

                }

            }
            catch (Exception e)
            {
            }


            return bReturnValue;
        }

        /// <summary>
        /// Records the raw value under its attribute in imanQuerySearchParameters; only the first
        /// value for each attribute is kept, and a non-numeric id or missing parameter set adds
        /// nothing.
        /// </summary>
        void AddToQueryParameter(String strProperty, String strValue)
        {
            try
            {
                imProfileAttributeID attrID = (imProfileAttributeID)Convert.ToInt32(strProperty, 10);

                if ((imanQuerySearchParameters != null) && !imanQuerySearchParameters.Contains(attrID))
                    imanQuerySearchParameters.Add(attrID, strValue);


            }
            catch (Exception e)
            {
            }
        }

        // This function will set the type of the search based on the captions found.
        void SetDocumentType(String strCaption)
        {
            // An email-only caption marks the search as implicitly email;
            // ConstructQueryFromProcessedTokens then adds the email TALIAS clause through
            // SetImplicitDocumentType. Other captions leave the flag unchanged.
            try
            {
                if (listEmailCaptions.Contains(strCaption))
                    m_bImplicitTypeSpecified = true;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Handles attributes whose fragment does not come from the data type and returns false for
        /// the rest. TYPE expands a type-mapping entry into TALIAS:(x OR y); description adds
        /// wildcards or, in description-only mode, collects the value; show 'normal' searches the
        /// user in four fields; scope narrows by the scope object; 2004 stores an anywhere value.
        /// Description, show, scope and 2004 return true even when they write nothing.
        /// </summary>
        bool HandleSpecialDocValues(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID attrID = (imProfileAttributeID)Convert.ToInt32(strProperty);
                if (attrID == imProfileAttributeID.imProfileType)
                {
                    String type = dictTypeValues[strValue];
                    // A TYPE value missing from the type mapping returns false, so the data-type
                    // builder then writes it as an ordinary field value.
                    if (type == null)
                        return bReturnValue;
                    String[] typeValues = type.Split(',');
                    if (typeValues.GetLength(0) > 0)
                        strQuery.Append("TALIAS:(");
                    for (int iCnt = 0; iCnt < typeValues.GetLength(0); iCnt++)
                    {
                        strQuery.Append(typeValues[iCnt]);
                        if (iCnt < (typeValues.GetLength(0) - 1))
                            strQuery.Append(" OR ");
                    }
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (attrID == imProfileAttributeID.imProfileDescription)
                {
                    if (m_bSearchAgainstDescription)
                    {
                        // The following code works for the 'Descripting Only Search'.
                        // The description values are collected and added to the query later.
                        String strCorrectSearchString = String.Empty;
                        // A quoted phrase is kept as is; otherwise wildcards are added without
                        // doubling an existing '*', so 'plan' becomes '*plan*' and '*plan' becomes
                        // '*plan*'. Values are collected in strDescriptionValue, ORed, and nothing
                        // is written to the fragment.
                        if (strValue.StartsWith("\""))
                            strCorrectSearchString = strValue;
                        else if (this.IsDocDescriptionWildCardAllowed())
                        {
                            if (this.IsDocDescriptionLeadingWildCardRestricted())
                            {
                                string strTemp = string.Empty;
                                strTemp = strValue;
                                if (!strValue.EndsWith("*"))
                                    strTemp += "*";
                                strCorrectSearchString = strTemp;
                            }
                            else
                            {
                                string strTemp = string.Empty;
                                if (!strValue.StartsWith("*"))
                                    strTemp += "*";
                                strTemp += strValue;
                                if (!strValue.EndsWith("*"))
                                    strTemp += "*";
                                strCorrectSearchString = strTemp;
                            }
                        }
                        else
                            strCorrectSearchString = strValue;

                        if (strDescriptionValue.Trim().Length > 0)
                            strDescriptionValue += " OR ";
                        strDescriptionValue += strCorrectSearchString;

                    }
                    else
                    {
                        // Outside description-only mode wildcards are added without checking
                        // quotes or existing asterisks, and the value goes straight into D:(...).
                        String strCorrectSearchString = String.Empty;
                        if (this.IsDocDescriptionWildCardAllowed())
                        {
                            if (this.IsDocDescriptionLeadingWildCardRestricted())
                            {
                                strCorrectSearchString = strValue + "*";
                            }
                            else
                            {
                                strCorrectSearchString = "*" + strValue + "*";
                            }
                        }
                        else
                            strCorrectSearchString = strValue;
                        String strSchemaId = dictVivisimoProperty[strProperty];

                        strQuery.Append(strSchemaId);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        strQuery.Append(strCorrectSearchString);
                        strQuery.Append(")");
                    }
                    bReturnValue = true;
                }
                else if (strProperty.ToLower() == "2003") // Show option.
                {
                    // Only 'normal' writes anything: the session user id is searched as author,
                    // operator, sender or recipient. Checked-out and worklist words were handled
                    // in the first pass and here return true with no fragment.
                    String strCaption = validShowValues[strValue.Trim().ToLower()];
                    if (strCaption != null)
                    {
                        switch (strCaption)
                        {
                            case "normal":
                                {
                                    string strTemp = M_loggedInSession.UserID;

                                    strQuery.Append("IMAUTHOR:(" + strTemp + ") OR ");
                                    strQuery.Append("IMOPERATOR:(" + strTemp + ") OR ");
                                    strQuery.Append("EMAILFROM:(" + strTemp + ") OR ");
                                    strQuery.Append("EMAILTO:(" + strTemp + ")");
                                }

                                break;
                            default:
                                break;
                        }
                    }
                    bReturnValue = true;
                }

                // If there is no database constraint specified in the dialog,then  decide the respective fields
                // based the current scope.
                else if (((strProperty == "2002")))
                {
                    // In a quick search the scope keyword is accepted without narrowing.
                    if (bQuickSearch)
                        return true;

                    IManDatabase iManDatabase = null;
                    IManFolder iManFolder = null;
                    IManDocumentFolder documentFolder = null;
                    IManTab tab = null;
                    IManWorkspace workspace = null;
                    // Each container type restricts the profile search to its object id through
                    // ProfileAttributeFolderId and lists its database as the only one; a database
                    // scope only sets the list. A folder shortcut is resolved to its target folder
                    // first.
                    if (scopeObject != null)
                    {
                        imObjectType type = (scopeObject as IManObject).ObjectType.ObjectType;
                        switch (type)
                        {
                            case imObjectType.imObjectTypeDatabase:
                                iManDatabase = scopeObject as IManDatabase;
                                if (iManDatabase != null)
                                {
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(iManDatabase.Name);
                                    m_bDatabasesIncluded = true;
                                }
                                break;
                            case imObjectType.imObjectTypeFolder:
                                iManFolder = scopeObject as IManFolder;
                                if (iManFolder != null)
                                {
                                    imanSearchProfileParameters.Add(ProfileAttributeFolderId, iManFolder.ObjectID);
                                    string strDatabaseName = iManFolder.Database.Name;
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(strDatabaseName);
                                    folder = iManFolder;
                                    m_bDatabasesIncluded = true;
                                }
                                break;
                            case imObjectType.imObjectTypeDocumentFolder:
                                documentFolder = scopeObject as IManDocumentFolder;
                                if (documentFolder != null)
                                {
                                    imanSearchProfileParameters.Add(ProfileAttributeFolderId, documentFolder.ObjectID);
                                    string strDatabaseName = documentFolder.Database.Name;
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(strDatabaseName);
                                    folder = documentFolder;
                                    m_bDatabasesIncluded = true;

                                }
                                break;
                            case imObjectType.imObjectTypeTab:
                                tab = scopeObject as IManTab;
                                if (tab != null)
                                {
                                    imanSearchProfileParameters.Add(ProfileAttributeFolderId, tab.ObjectID);
                                    string strDatabaseName = tab.Database.Name;
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(strDatabaseName);
                                    m_bDatabasesIncluded = true;

                                }
                                break;
                            case imObjectType.imObjectTypeWorkspace:
                                workspace = scopeObject as IManWorkspace;
                                if (workspace != null)
                                {
                                    imanSearchProfileParameters.Add(ProfileAttributeFolderId, workspace.ObjectID);
                                    string strDatabaseName = workspace.Database.Name;
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(strDatabaseName);
                                    folder = workspace;
                                    m_bDatabasesIncluded = true;

                                }
                                break;
                            case imObjectType.imObjectTypeFolderShortcut:
                                IManFolderShortcut folderShortCut = scopeObject as IManFolderShortcut;
                                if (folderShortCut != null)
                                {
                                    IManFolder iManLinkedFolder = folderShortCut.Resolve();
                                    imanSearchProfileParameters.Add(ProfileAttributeFolderId, iManLinkedFolder.ObjectID);
                                    string strDatabaseName = iManLinkedFolder.Database.Name;
                                    imanDatabases = new ManStringsClass();
                                    imanDatabases.Add(strDatabaseName);
                                    folder = iManLinkedFolder;
                                    m_bDatabasesIncluded = true;

                                }
                                break;
                        }

                    }
                    bReturnValue = true;
                }
                else if (strProperty == "2004")
                {
                    // The anywhere value is wrapped in brackets and merged into the free-text
                    // group by ConstructQueryFromProcessedTokens instead of being written to the
                    // fragment.
                    m_strAnywhereValue = "(";
                    m_strAnywhereValue += strValue;
                    m_strAnywhereValue += ")";
                    bReturnValue = true;
                }


            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Maps a true word to F:(Y) and a false word to F:(N) using the document field mapping; a
        /// word in neither list returns false.
        /// </summary>
        bool GetQueryForBoolean(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                int iTrueIndex = listTrueValues.IndexOf(strValue.ToLower().Trim());
                int iFalseIndex = listFalseValues.IndexOf(strValue.ToLower().Trim());
                if (iTrueIndex != -1)
                {
                    String strSchemaId = dictVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append("Y");
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (iFalseIndex != -1)
                {
                    String strSchemaId = dictVivisimoProperty[strProperty];
                    strQuery.Append(strSchemaId);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append("N");
                    strQuery.Append(")");
                    bReturnValue = true;
                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Document counterpart of GetQueryForWSInteger with two differences: the size attribute
        /// goes to HandleSizeValue, and a plain value gets an extra pair of brackets, '10' giving
        /// (L:(10) AND U:(10)).
        /// </summary>
        bool GetQueryForInteger(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                String[] strVivisimoValueArray = dictVivisimoProperty[strProperty].Split(',');
                imProfileAttributeID prop = (imProfileAttributeID)Convert.ToInt32(strProperty);
                if (prop == imProfileAttributeID.imProfileSize)
                    bReturnValue = HandleSizeValue(strProperty, strValue, strVivisimoValueArray, strQuery);
                else
                {

                    String strVal = strValue.Trim();
                    if (strVal.Contains("-"))
                    {
                        string[] tempArry = strVal.Split('-');
                        if (tempArry.GetLength(0) != 2)
                            bReturnValue = false;
                        else
                        {
                            strQuery.Append(strVivisimoValueArray[0]);
                            strQuery.Append(":");
                            strQuery.Append("(");
                            if ((prop == imProfileAttributeID.imProfileCustom17) ||
                                 (prop == imProfileAttributeID.imProfileCustom18) ||
                                 (prop == imProfileAttributeID.imProfileCustom19) ||
                                 (prop == imProfileAttributeID.imProfileCustom20))
                            {
                                tempArry[0] = GetDoubleValue(tempArry[0]);
                            }
                            strQuery.Append(tempArry[0]);
                            strQuery.Append(")");
                            strQuery.Append(" AND ");
                            strQuery.Append(strVivisimoValueArray[1]);
                            strQuery.Append(":");
                            strQuery.Append("(");

                            if ((prop == imProfileAttributeID.imProfileCustom17) ||
                                 (prop == imProfileAttributeID.imProfileCustom18) ||
                                 (prop == imProfileAttributeID.imProfileCustom19) ||
                                 (prop == imProfileAttributeID.imProfileCustom20))
                            {
                                tempArry[1] = GetDoubleValue(tempArry[1]);
                            }
                            strQuery.Append(tempArry[1]);
                            strQuery.Append(")");
                            bReturnValue = true;
                        }
                    }
                    else if (strVal[0] == '<')
                    {
                        String strValueTemp = strVal.Substring(1);
                        double dbValue = Double.Parse(strValueTemp);
                        dbValue--;
                        if ((prop == imProfileAttributeID.imProfileCustom17) ||
                             (prop == imProfileAttributeID.imProfileCustom18) ||
                             (prop == imProfileAttributeID.imProfileCustom19) ||
                             (prop == imProfileAttributeID.imProfileCustom20))
                        {
                            strValueTemp = GetDoubleValue(strValueTemp);
                        }
                        strValueTemp = dbValue.ToString();
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        bReturnValue = true;
                    }
                    else if (strVal[0] == '>')
                    {
                        String strValueTemp = strVal.Substring(1);
                        double dbValue = Double.Parse(strValueTemp);
                        dbValue++;
                        strValueTemp = dbValue.ToString();
                        if ((prop == imProfileAttributeID.imProfileCustom17) ||
                             (prop == imProfileAttributeID.imProfileCustom18) ||
                             (prop == imProfileAttributeID.imProfileCustom19) ||
                             (prop == imProfileAttributeID.imProfileCustom20))
                        {
                            strValueTemp = GetDoubleValue(strValueTemp);
                        }
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        bReturnValue = true;
                    }
                    else if (strVal[0] == '=')
                    {
                        String strValueTemp = strVal.Substring(1);
                        if ((prop == imProfileAttributeID.imProfileCustom17) ||
                             (prop == imProfileAttributeID.imProfileCustom18) ||
                             (prop == imProfileAttributeID.imProfileCustom19) ||
                             (prop == imProfileAttributeID.imProfileCustom20))
                        {
                            strValueTemp = GetDoubleValue(strVal.Substring(1));
                        }
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        strQuery.Append(" AND ");
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        bReturnValue = true;
                    }
                    else
                    {
                        String strValueTemp = strVal;
                        if ((prop == imProfileAttributeID.imProfileCustom17) ||
                             (prop == imProfileAttributeID.imProfileCustom18) ||
                             (prop == imProfileAttributeID.imProfileCustom19) ||
                             (prop == imProfileAttributeID.imProfileCustom20))
                        {
                            strValueTemp = GetDoubleValue(strVal);
                        }
                        strQuery.Append("(");
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        strQuery.Append(" AND ");
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":(");
                        strQuery.Append(strValueTemp);
                        strQuery.Append(")");
                        strQuery.Append(")");
                        bReturnValue = true;
                    }
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        // This function will check whether the real value contains the '.'.
        // If the value contains '.' then return the given value without changing
        // else it will be modified into a form matching visimo's setting
        // without '.0' and then returns back the value.
        // We need this for the properties because in visimo side all
        // properties are stored as SINGLE only.If they are not modified then
        // the search wil fail and it will throw only documents having float values.
        string GetDoubleValue(string strRealValue)
        {
            string strReturn = string.Empty;
            try
            {
                // '5' becomes '5.0' and '5.5' is returned unchanged; a null input throws and an
                // empty string is returned.
                if (strRealValue.Contains("."))
                    return strRealValue;
                strReturn = strRealValue + ".0";
            }
            catch (Exception e)
            {
            }

            return strReturn;
        }
        /// <summary>
        /// Turns a size value with optional units into byte counts written in the invariant
        /// culture, so the decimal point is always '.'. '10KB-20KB' keeps both ends inclusive;
        /// '&gt;1KB' and '&lt;1KB' move the bound by one byte, giving L:(1025) and U:(1023) when KB
        /// is listed under code 1; '=' or a plain value sets both bounds to the same number.
        /// </summary>
        bool HandleSizeValue(String strProperty, String strValue, String[] strVivisimoValueArray, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                String strVal = strValue.Trim();
                if (strVal.Contains("-"))
                {
                    string[] tempArry = strVal.Split('-');
                    // A range must have exactly two parts; otherwise nothing is written and false
                    // is returned.
                    if (tempArry.GetLength(0) != 2)
                        return bReturnValue;
                    string strTempVal1 = tempArry[0].Trim();
                    string strTempVal2 = tempArry[1].Trim();

                    double dbVal1 = 0;
                    /* find value along with units */
                    if (!FindUnits(strTempVal1, out dbVal1, IntegerOperator.EQUAL))
                        return bReturnValue;
                    double dbVal2 = 0;

                    /* find value along with units */
                    if (!FindUnits(strTempVal2, out dbVal2, IntegerOperator.EQUAL))
                        return bReturnValue;
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal1.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal2.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strVal[0] == '>')
                {
                    double dbVal = 0;
                    String strVal1 = strVal.Substring(1);
                    /* find value along with units */
                    if (!FindUnits(strVal1, out dbVal, IntegerOperator.GREATER_THAN))
                        return bReturnValue;
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strVal[0] == '<')
                {
                    double dbVal = 0;
                    String strVal1 = strVal.Substring(1);
                    /* find value along with units */
                    if (!FindUnits(strVal1, out dbVal, IntegerOperator.LESS_THAN))
                        return bReturnValue;
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else if (strVal[0] == '=')
                {
                    double dbVal = 0;
                    String strVal1 = strVal.Substring(1);
                    /* find value along with units */
                    if (!FindUnits(strVal1, out dbVal, IntegerOperator.EQUAL))
                        return bReturnValue;
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    bReturnValue = true;
                }
                else
                {
                    double dbVal = 0;
                    String strVal1 = strVal;
                    /* find value along with units */
                    if (!FindUnits(strVal1, out dbVal, IntegerOperator.EQUAL))
                        return bReturnValue;
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":(");
                    strQuery.Append(dbVal.ToString(CultureInfo.InvariantCulture));
                    strQuery.Append(")");
                    bReturnValue = true;
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Tells FindUnits how to shift the parsed number: minus one for LESS_THAN, plus one for
        /// GREATER_THAN and none for EQUAL, which turns strict comparisons into inclusive bounds.
        /// </summary>
        enum IntegerOperator
        {
            LESS_THAN,
            GREATER_THAN,
            EQUAL
        }
        /// <summary>
        /// Splits the text into a number and its last two characters. When those are a known size
        /// unit the number is multiplied by 1024 for code 1 or by 1024*1024 otherwise, so '2MB'
        /// with MB under code 2 gives 2097152; else the whole text is parsed as a float. A failed
        /// parse leaves 0 and the method still returns true.
        /// </summary>
        bool FindUnits(string firstString, out double valueSecond, IntegerOperator Operator)
        {
            bool bReturnValue = false;
            valueSecond = 0;
            try
            {
                StringBuilder sb1 = new StringBuilder();
                int iIndex = 0;
                // For text shorter than two characters this loop adds nothing and the whole text
                // becomes the unit candidate.
                for (iIndex = 0; iIndex < firstString.Length - 2; iIndex++)
                    sb1.Append(firstString[iIndex]);
                StringBuilder sb2 = new StringBuilder();
                for (int iCnt = iIndex; iCnt < firstString.Length; iCnt++)
                    sb2.Append(firstString[iCnt]);
                double dbTemp = 0.0;
                string unitCaption = sizeUnits[sb2.ToString().ToUpper()];
                if (unitCaption != null && unitCaption.Length > 0)
                {
                    // The number before a unit may hold only digits and the current culture's
                    // decimal point; a sign, thousands separator or space makes the parse fail.
                    double.TryParse(sb1.ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out dbTemp);
                    if (unitCaption == "1")
                        dbTemp = dbTemp * 1024;
                    else
                        dbTemp = dbTemp * 1024 * 1024;
                }
                else
                {
                    double.TryParse(firstString, NumberStyles.Float, CultureInfo.CurrentCulture, out dbTemp);
                }
                if (Operator == IntegerOperator.LESS_THAN)
                {
                    dbTemp = (dbTemp - 1);
                }
                else if (Operator == IntegerOperator.GREATER_THAN)
                {
                    dbTemp = (dbTemp + 1);
                }
                valueSecond = dbTemp;
                bReturnValue = true;
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }
        /// <summary>
        /// Document counterpart of GetQueryForWSDate. Ranges use '_' here, so a date written with
        /// '-' is not split. When system file dates are off, create and edit date searches use the
        /// field names at positions 3 to 5 of their mapping entry, which then must hold at least
        /// six names.
        /// </summary>
        bool GetQueryForDate(String strProperty, String strValue, StringBuilder strQuery)
        {
            bool bReturnValue = false;
            try
            {
                bool bUTC = IsUTCSupported();
                String strVal = strValue.Trim();
                String[] strVivisimoValueArray = dictVivisimoProperty[strProperty].Split(',');
                imProfileAttributeID prop = (imProfileAttributeID)Convert.ToInt32(strProperty, 10);
                // bUseSystemFileDates is cleared by the Session setter when the 'Use System Dates'
                // item is 'n'.
                if (!bUseSystemFileDates)
                {
                    if ((prop == imProfileAttributeID.imProfileCreateDate) ||
                        (prop == imProfileAttributeID.imProfileEditDate))
                    {
                        strVivisimoValueArray[0] = strVivisimoValueArray[3];
                        strVivisimoValueArray[1] = strVivisimoValueArray[4];
                        strVivisimoValueArray[2] = strVivisimoValueArray[5];
                    }
                }
                if (listOperators.Contains(strVal[0].ToString()))
                {
                    int index = listOperators.IndexOf(strVal[0].ToString());
                    String val = (String)listOperators[index];
                    StringBuilder strTemp = new StringBuilder();
                    for (int iCnt = 1; iCnt < strVal.Length; iCnt++)
                    {
                        if (strVal[iCnt] != ' ')
                            strTemp.Append(strVal[iCnt]);
                    }
                    if (val == ">")
                    {
                        bool bEqual = IsEqualFound(strTemp.ToString());
                        string str = strTemp.ToString();
                        if (bEqual)
                        {
                            // For '>=d' the text after the operator is '=d'; the '=' is removed
                            // before parsing, and the lower bound becomes d itself instead of the
                            // next day.
                            str = strTemp.ToString().Trim().Substring(1, strTemp.Length - 1);
                        }
                        DateTime dt = DateTime.Parse(str, System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            DateTime narrowedDt = dt.AddDays(1);

                            strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            DateTime narrowedDt = dt.AddDays(1);
                            strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                    }
                    else if (val == "<")
                    {
                        bool bEqual = IsEqualFound(strTemp.ToString());
                        string str = strTemp.ToString();
                        if (bEqual)
                        {
                            // '<d' puts d's midnight into the upper-bound field; '<=d' moves it to
                            // the following midnight to take in all of d.
                            str = strTemp.ToString().Trim().Substring(1, strTemp.Length - 1);
                        }
                        DateTime dt = DateTime.Parse(str, System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                DateTime narrowedDt = dt.AddDays(1);
                                strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            if (bEqual)
                            {
                                DateTime narrowedDt = dt.AddDays(1);
                                strToken = narrowedDt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            }
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                    }
                    else if (val == "=")
                    {
                        DateTime dtTemp = DateTime.Parse(strTemp.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                        strQuery.Append(strVivisimoValueArray[0]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        DateTime dt = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, 0, 0, 0);
                        String strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            dt = dt.ToUniversalTime();
                            strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }

                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                        strQuery.Append(" AND ");
                        strQuery.Append(strVivisimoValueArray[1]);
                        strQuery.Append(":");
                        strQuery.Append("(\"");
                        DateTime dt1 = new DateTime(dtTemp.Year, dtTemp.Month, dtTemp.Day, 23, 59, 59);
                        strToken = String.Empty;
                        if (bUTC == false)
                        {
                            strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            dt1 = dt1.ToUniversalTime();
                            strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                        }
                        strQuery.Append(strToken);
                        strQuery.Append("\")");
                        bReturnValue = true;
                    }
                    bReturnValue = true;
                }
                else if (strVal.Contains("_"))
                {
                    // Exactly one '_' is needed: 'a_b' spans from the start of day a to 23:59:59
                    // of day b.
                    String[] arr = strVal.Split('_');
                    if (arr.GetLength(0) != 2)
                        return bReturnValue;
                    DateTime srcDate = DateTime.Parse(arr[0], System.Globalization.CultureInfo.CurrentCulture);
                    DateTime desDate = DateTime.Parse(arr[1], System.Globalization.CultureInfo.CurrentCulture);
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    DateTime dt = new DateTime(srcDate.Year, srcDate.Month, srcDate.Day, 0, 0, 0);
                    if (bUTC == false)
                    {
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt = dt.ToUniversalTime();
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt1 = new DateTime(desDate.Year, desDate.Month, desDate.Day, 23, 59, 59);
                    if (bUTC == false)
                    {
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt1 = dt1.ToUniversalTime();
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (HandleSpecialDateValues(strQuery, strProperty, strValue, strVivisimoValueArray, bUTC))
                {
                    bReturnValue = true;
                }
                else
                {
                    // Anything left must parse as a single date in the current culture and covers
                    // that whole day; unparseable text throws and the method returns false.
                    DateTime dt = DateTime.Parse(strValue, System.Globalization.CultureInfo.CurrentCulture);
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dtTemp = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dtTemp = dtTemp.ToUniversalTime();
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);
                    strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt1 = dt1.ToUniversalTime();
                        strToken = dt1.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        /// <summary>
        /// Writes lower and upper bounds for a phrase found in DateIndexCollection; an unknown
        /// phrase returns false with nothing written. Index 1 is today and 2 yesterday, each from
        /// 00:00:00 to 23:59:59; indexes 3 to 8 take their ranges from the Calculate methods for
        /// this and last week, month and year. Bounds are converted to universal time first when
        /// the server uses UTC.
        /// </summary>
        bool HandleSpecialDateValues(StringBuilder strQuery, String strProperty,
            String strValue, String[] strVivisimoValueArray, bool bUTC)
        {
            bool bReturnValue = false;
            try
            {
                String strIndex = DateIndexCollection[strValue.ToLower().Trim()];
                if (strIndex == null)
                    return false;
                if (strIndex.Trim().ToLower() == "1") // Today
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    // Today's bounds come from DateTime.Today, the local calendar day.
                    DateTime dtTemp = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, System.DateTime.Today.Day, 0, 0, 0);
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dtTemp = dtTemp.ToUniversalTime();
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month,
                        System.DateTime.Today.Day, 23, 59, 59);
                    if (bUTC == false)
                    {
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt = dt.ToUniversalTime();
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "2")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime yesterDay = System.DateTime.Today.AddDays(-1);
                    DateTime dtTemp = new DateTime(yesterDay.Year, yesterDay.Month, yesterDay.Day, 0, 0, 0);
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dtTemp = dtTemp.ToUniversalTime();
                        strToken = dtTemp.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    DateTime dt = new DateTime(yesterDay.Year, yesterDay.Month, yesterDay.Day, 23, 59, 59);
                    if (bUTC == false)
                    {
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dt = dt.ToUniversalTime();
                        strToken = dt.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "3")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    // CalculateThisWeek replaces both placeholders; the end is today at 23:59:59,
                    // not the end of the week.
                    CalculateThisWeek(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append("  AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "4")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastWeek(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "5")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateThisMonth(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "6")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastMonth(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "7")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateThisYear(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }
                else if (strIndex.Trim().ToLower() == "8")
                {
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    DateTime startDate = DateTime.Today;
                    DateTime endDate = DateTime.Today;
                    CalculateLastYear(ref startDate, ref endDate);
                    strQuery.Append("(\"");
                    String strToken = String.Empty;
                    if (bUTC == false)
                    {
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        startDate = startDate.ToUniversalTime();
                        strToken = startDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    strQuery.Append(" AND ");
                    strQuery.Append(strVivisimoValueArray[1]);
                    strQuery.Append(":");
                    strQuery.Append("(\"");
                    if (bUTC == false)
                    {
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        endDate = endDate.ToUniversalTime();
                        strToken = endDate.ToString("G", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                    }
                    strQuery.Append(strToken);
                    strQuery.Append("\")");
                    bReturnValue = true;
                }

            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }

        // This function will calculate the last year range.
        void CalculateLastYear(ref DateTime startDate, ref DateTime endDate)
        {
            try
            {
                // For any day of year Y the range runs from 1 January of Y-1 at 00:00:00 to 31
                // December of Y-1 at 23:59:59.
                startDate = new DateTime((System.DateTime.Today.AddYears(-1)).Year, 1, 1, 0, 0, 0);
                endDate = new DateTime((System.DateTime.Today.AddYears(-1)).Year, 12, 31, 23, 59, 59);
            }
            catch (Exception e)
            {
            }
        }

        // This function will calculate the this year range.
        void CalculateThisYear(ref DateTime startDate, ref DateTime endDate)
        {
            try
            {
                // Covers the whole current calendar year, including days not yet reached.
                startDate = new DateTime(System.DateTime.Today.Year, 1, 1, 0, 0, 0);
                endDate = new DateTime(System.DateTime.Today.Year, 12, 31, 23, 59, 59);
            }
            catch (Exception e)
            {
            }
        }
        // This function will calculate the last month range.
        void CalculateLastMonth(ref DateTime startDate, ref DateTime endDate)
        {
            try
            {
                // In January the previous month is December of the previous year, so the year is
                // lowered; otherwise the current year is kept. In March, for example, the range is
                // 1 February to its last day, 28 or 29 by DaysInMonth, ending at 23:59:59.
                int iYear = System.DateTime.Today.Year;
                if (System.DateTime.Today.Month == 1)
                {
                    iYear = System.DateTime.Today.Year - 1;
                }
                startDate = new DateTime(iYear, (System.DateTime.Today.AddMonths(-1)).Month, 1, 0, 0, 0);
                int iDays = System.DateTime.DaysInMonth(iYear, startDate.Month);
                endDate = new DateTime(iYear, startDate.Month, iDays, 23, 59, 59);
            }
            catch (Exception e)
            {
            }
        }
        // This function will calculate the current month range.
        void CalculateThisMonth(ref DateTime startDate, ref DateTime endDate)
        {
            try
            {
                // Runs from the first to the last day of the current month, so days after today
                // are included.
                startDate = new DateTime(System.DateTime.Today.Year,
                    System.DateTime.Today.Month, 1, 0, 0, 0);
                int iDays = System.DateTime.DaysInMonth(System.DateTime.Today.Year, System.DateTime.Today.Month);

                endDate = new DateTime(System.DateTime.Today.Year,
                       System.DateTime.Today.Month, iDays, 23, 59, 59);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Weeks run Sunday to Saturday. The end is the Saturday before the current week, four days
        /// back on a Wednesday and one day back on a Sunday, and the start is six days before that
        /// end, so on a Sunday last week is the seven days ending yesterday.
        /// </summary>
        void CalculateLastWeek(ref DateTime startDate, ref DateTime endDate)
        {
            try
            {
                // Find the start day and end day of last week

                DateTime yesterDate = System.DateTime.Today;
                DateTime endDayTemp = System.DateTime.Today;
                DateTime startDayTemp = System.DateTime.Today;
                switch (yesterDate.DayOfWeek)
                {
                    case DayOfWeek.Saturday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-7);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Friday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-6);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Thursday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-5);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Wednesday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-4);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Tuesday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-3);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Monday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-2);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Sunday:
                        {
                            endDayTemp = System.DateTime.Today.AddDays(-1);
                            startDayTemp = endDayTemp.AddDays(-6);
                            break;
                        }
                }
                endDate = new DateTime(endDayTemp.Year, endDayTemp.Month, endDayTemp.Day, 23, 59, 59);
                startDate = new DateTime(startDayTemp.Year, startDayTemp.Month, startDayTemp.Day, 0, 0, 0);
            }
            catch (Exception e)
            {
            }
        }

        void CalculateThisWeek(ref DateTime startDate, ref DateTime endDate)
        {
            // The week starts on Sunday and ends today at 23:59:59; on a Wednesday the start is
            // three days back, on a Sunday it is today itself.
            try
            {
                // Find the start day and end day of this week
                endDate = new DateTime(System.DateTime.Today.Year,
                    System.DateTime.Today.Month, System.DateTime.Today.Day, 23, 59, 59);
                DateTime startDayTemp = System.DateTime.Today;
                switch (System.DateTime.Today.DayOfWeek)
                {
                    case DayOfWeek.Friday:
                        {
                            startDayTemp = endDate.AddDays(-5);
                            break;
                        }
                    case DayOfWeek.Saturday:
                        {
                            startDayTemp = endDate.AddDays(-6);
                            break;
                        }
                    case DayOfWeek.Thursday:
                        {
                            startDayTemp = endDate.AddDays(-4);
                            break;
                        }
                    case DayOfWeek.Wednesday:
                        {
                            startDayTemp = endDate.AddDays(-3);
                            break;
                        }
                    case DayOfWeek.Tuesday:
                        {
                            startDayTemp = endDate.AddDays(-2);
                            break;
                        }
                    case DayOfWeek.Monday:
                        {
                            startDayTemp = endDate.AddDays(-1);
                            break;
                        }
                    case DayOfWeek.Sunday:
                        {
                            startDayTemp = endDate;
                            break;
                        }
                }

                startDate = new DateTime(startDayTemp.Year, startDayTemp.Month, startDayTemp.Day, 0, 0, 0);
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Builds F:(value) with the first field name of the document mapping. Custom13 to Custom16
        /// skip multi-value handling and may mark the search as implicitly email through their
        /// caption. Attributes in listMultipleValues split on ';', bracket parts containing spaces
        /// and OR them, 'john smith;mary' giving F:((john smith) OR mary). A quoted value keeps its
        /// quotes inside the brackets.
        /// </summary>
        bool GetQueryForString(String strProperty, String strValue, StringBuilder strQuery, String strCaption, bool bEmailOnlSearch)
        {
            bool bReturnValue = false;
            try
            {
                imProfileAttributeID eProp = (imProfileAttributeID)Convert.ToInt32(strProperty, 10);
                String[] strVivisimoValueArray = dictVivisimoProperty[strProperty].Split(',');
                if (strVivisimoValueArray.GetLength(0) == 0)
                    return bReturnValue;
                if ((eProp == imProfileAttributeID.imProfileCustom13) ||
                   (eProp == imProfileAttributeID.imProfileCustom14) ||
                    (eProp == imProfileAttributeID.imProfileCustom15) ||
                     (eProp == imProfileAttributeID.imProfileCustom16))
                {
                    SetDocumentType(strCaption);
                    strQuery.Append(strVivisimoValueArray[0]);
                    strQuery.Append(":");
                    strQuery.Append("(");
                    strQuery.Append(strValue);
                    strQuery.Append(")");
                    return true;
                }
                strQuery.Append(strVivisimoValueArray[0]);
                strQuery.Append(":");
                // Check whether the particular attribute supports multiple value.
                if (listMultipleValues.Contains(eProp))
                {
                    string[] tempArr = strValue.Split(';');
                    strQuery.Append("(");
                    // There can be multiple keyword for this keyword,So construct he query in this fashion
                    int iCnt = 0;
                    foreach (String temp in tempArr)
                    {
                        if (temp.Contains(" "))
                        {
                            strQuery.Append("(");
                        }
                        strQuery.Append(temp);
                        if (temp.Contains(" "))
                        {
                            strQuery.Append(")");
                        }
                        iCnt++;
                        if (iCnt < tempArr.GetLength(0))
                            strQuery.Append(" OR ");
                    }
                    strQuery.Append(")");
                }
                else
                {
                    strQuery.Append("(");
                    strQuery.Append(strValue);
                    strQuery.Append(")");
                }
                bReturnValue = true;
            }
            catch (Exception e)
            {
            }
            return bReturnValue;

        }

        /// <summary>
        /// Asks WSCaptions for the caption and data type of an attribute in the given view. A
        /// non-numeric id or failed lookup returns DataType_NOTHING, which none of the builders
        /// handle.
        /// </summary>
        WSCaptions.CaptionDataTypes GetDataTypeForProperty(IManDatabase preferredDb, string strKeyword, WSCaptions.ViewTypes lViewType)
        {
            WSCaptions.CaptionDataTypes lDataType = WSCaptions.CaptionDataTypes.DataType_NOTHING;

            try
            {
                imProfileAttributeID iProperty = (imProfileAttributeID)Convert.ToInt32(strKeyword);
                WSCaptions captions = new WSCaptions();
                captions.Database = preferredDb;
                captions.ViewType = lViewType;
                String strCaption = string.Empty;
                captions.GetCaptionFromProfileAttributeID(iProperty, out strCaption, out lDataType);
            }
            catch (Exception e)
            {
            }
            return lDataType;
        }

        /// <summary>
        /// Applies only to the TALIAS property: an email format word sets SearchEmailOnly, and a
        /// word found in WSPropertyManager.TypeValues is replaced by its comma-separated values,
        /// upper-cased and joined with OR. Other properties and unknown words are left alone.
        /// </summary>
        void SetValidValueProperty(ref String strValue, ref String strProperty)
        {
            try
            {
                if (strProperty == "TALIAS")
                {
                    if ((strValue.ToUpper() == "NOTES") || (strValue.ToUpper() == "GW") ||
                        (strValue.ToUpper() == "MSG") || (strValue.ToUpper() == "DXL") ||
                        (strValue.ToUpper() == "MIME") || (strValue.ToUpper() == "EMAIL"))
                    {
                        SearchEmailOnly = true;
                    }
                    String strV = strValue.ToUpper();
                    String val = WSPropertyManager.TypeValues[strV];
                    if ((val != null) && (val.Length > 0))
                    {
                        strValue = "";
                        String[] strArr = val.Split(',');
                        for (int iCnt = 0; iCnt < strArr.GetLength(0); iCnt++)
                        {
                            if (iCnt > 0)
                                strValue += " OR ";
                            strValue += strArr[iCnt].ToUpper();
                        }
                    }

                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Sends one of four date field names to its phrase builder; any other name returns an
        /// empty string.
        /// </summary>
        String GetValueForDate(String strProperty, String strValue)
        {
            string strRetValue = string.Empty;
            try
            {
                if (strProperty == "EDITWHEN")
                {
                    strRetValue = GetValueForModifieddate(strValue);
                }
                else if (strProperty == "ENTRYWHEN")
                {
                    strRetValue = GetValueForCreateddate(strValue);
                }
                else if (strProperty == "C2DATE")//C2DATESTART/c2dateend
                {
                    strRetValue = GetValueForSentdate(strValue);
                }
                else if (strProperty == "C1DATE")//C1DATESTART/c1dateend
                {
                    strRetValue = GetValueForReceiveddate(strValue);
                }
            }
            catch (Exception e)
            {
            }
            return strRetValue;
        }
        /// <summary>
        /// Builds a start and end pair on the received-date fields from an English phrase, in the
        /// current culture's short date format. TODAY and YESTERDAY give one day; LAST 7 DAYS, LAST
        /// 30 DAYS and LAST 1 YEAR reach back that far from today, so the last 7 days span eight
        /// calendar dates. An unknown phrase leaves both dates out but still closes the bracket.
        /// </summary>
        string GetValueForReceiveddate(string strValue)
        {
            string strTemp = string.Empty;
            try
            {
                strTemp += "(c1datestart: ";
                DateTime dt;
                if (strValue.ToUpper() == "TODAY")
                {
                    strTemp += System.DateTime.Today.ToShortDateString();
                    strTemp += "AND c1dateend: ";
                    strTemp += System.DateTime.Today.ToShortDateString();
                }
                else if (strValue.ToUpper() == "YESTERDAY")
                {
                    dt = System.DateTime.Today;
                    dt = dt.Date;
                    DateTime yesterDay = dt.AddDays(-1);
                    strTemp += yesterDay.ToShortDateString();
                    strTemp += "AND c1dateend: ";
                    strTemp += yesterDay.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 7 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-7);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c1dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 1 YEAR")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddYears(-1);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c1dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 30 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-30);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c1dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                strTemp += ")";
            }
            catch (Exception e)
            {
            }
            return strTemp;
        }
        /// <summary>
        /// Same phrases as the received-date builder, written against the sent-date start and end
        /// fields.
        /// </summary>
        string GetValueForSentdate(string strValue)
        {
            string strTemp = string.Empty;
            try
            {
                strTemp += "(c2datestart: ";
                DateTime dt;
                if (strValue.ToUpper() == "TODAY")
                {
                    strTemp += System.DateTime.Today.ToShortDateString();
                    strTemp += "AND c2dateend: ";
                    strTemp += System.DateTime.Today.ToShortDateString();
                }
                else if (strValue.ToUpper() == "YESTERDAY")
                {
                    dt = System.DateTime.Today;
                    dt = dt.Date;
                    DateTime yesterDay = dt.AddDays(-1);
                    strTemp += yesterDay.ToShortDateString();
                    strTemp += "AND c2dateend: ";
                    strTemp += yesterDay.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 7 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-7);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c2dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 1 YEAR")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddYears(-1);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c2dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 30 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-30);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND c2dateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                strTemp += ")";
            }
            catch (Exception e)
            {
            }
            return strTemp;
        }

        /// <summary>
        /// Same phrases again, written against the create-date start and end fields.
        /// </summary>
        string GetValueForCreateddate(string strValue)
        {
            string strTemp = string.Empty;
            try
            {
                strTemp += "(createdatestart: ";
                DateTime dt;
                if (strValue.ToUpper() == "TODAY")
                {
                    strTemp += System.DateTime.Today.ToShortDateString();
                    strTemp += "AND createdateend: ";
                    strTemp += System.DateTime.Today.ToShortDateString();
                }
                else if (strValue.ToUpper() == "YESTERDAY")
                {
                    dt = System.DateTime.Today;
                    dt = dt.Date;
                    DateTime yesterDay = dt.AddDays(-1);
                    strTemp += yesterDay.ToShortDateString();
                    strTemp += "AND createdateend: ";
                    strTemp += yesterDay.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 7 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-7);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND createdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 1 YEAR")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddYears(-1);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND createdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 30 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-30);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND createdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                strTemp += ")";
            }
            catch (Exception e)
            {
            }

            return strTemp;

        }

        /// <summary>
        /// Same phrases again, written against the edit-date start and end fields.
        /// </summary>
        string GetValueForModifieddate(string strValue)
        {
            string strTemp = string.Empty;
            try
            {
                strTemp += "(editdatestart: ";
                DateTime dt;
                if (strValue.ToUpper() == "TODAY")
                {
                    strTemp += System.DateTime.Today.ToShortDateString();
                    strTemp += "AND editdateend: ";
                    strTemp += System.DateTime.Today.ToShortDateString();
                }
                else if (strValue.ToUpper() == "YESTERDAY")
                {
                    dt = System.DateTime.Today;
                    dt = dt.Date;
                    DateTime yesterDay = dt.AddDays(-1);
                    strTemp += yesterDay.ToShortDateString();
                    strTemp += "AND editdateend: ";
                    strTemp += yesterDay.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 7 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-7);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND editdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 1 YEAR")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddYears(-1);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND editdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                else if (strValue.ToUpper() == "LAST 30 DAYS")
                {
                    dt = System.DateTime.Today;
                    DateTime dtTemp = dt.AddDays(-30);
                    DateTime endDate = System.DateTime.Today;
                    strTemp += dtTemp.ToShortDateString();
                    strTemp += "AND editdateend: ";
                    strTemp += endDate.ToShortDateString();
                }
                strTemp += ")";
            }
            catch (Exception e)
            {
            }

            return strTemp;

        }

        /// <summary>
        /// Adds one property to a profile parameter set by numeric id. Id 7 is the type attribute,
        /// expanded through WSPropertyManager.TypeValues when that holds an entry; ids 10, 11, 45
        /// and 46 are dates converted by ConvertToRealDate; any other id gets '*' on both sides,
        /// 'smith' being searched as '*smith*'. A non-numeric id throws and nothing is added.
        /// </summary>
        void SetIManProfileParameters(IManProfileSearchParameters searchProfileParameters, String strValue, String strProperty)
        {
            try
            {
                int index = Convert.ToInt32(strProperty);
                if (strProperty == "7") // Type caption
                {
                    String val = strValue.ToUpper();
                    String strTemp = WSPropertyManager.TypeValues[val];
                    if ((strTemp == null) || (strTemp.Length == 0))
                        searchProfileParameters.Add(imProfileAttributeID.imProfileType, val);
                    else
                        searchProfileParameters.Add(imProfileAttributeID.imProfileType, strTemp);
                }
                else if ((strProperty == "10") || (strProperty == "11") || (strProperty == "45") || (strProperty == "46"))
                {
                    SetValueForDateType(searchProfileParameters, strProperty, strValue);
                }
                else
                {
                    String strNewValue = "*" + strValue + "*";
                    imProfileAttributeID iAttr = (imProfileAttributeID)index;
                    searchProfileParameters.Add(iAttr, strNewValue);
                }
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// A phrase ConvertToRealDate does not know gives an empty string and adds nothing.
        /// </summary>
        void SetValueForDateType(IManProfileSearchParameters searchProfileParameters, String strProperty, string strValue)
        {
            try
            {
                imProfileAttributeID iAttr = (imProfileAttributeID)Convert.ToInt32(strProperty);
                string strRtnVal = ConvertToRealDate(strValue);
                if (strRtnVal.Length > 0)
                    searchProfileParameters.Add(iAttr, strRtnVal);

            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Turns an English date word into an weldaVo relative day range. "LAST 7 DAYS" is -6..0
        /// and "LAST 30 DAYS" is -29..0, so both include today; "LAST 1 YEAR" is -365..0. An
        /// unknown word returns an empty string.
        /// </summary>
        string ConvertToRealDate(string strValue)
        {
            string strRetValue = string.Empty;
            try
            {
                // Each phrase builds a relative day range through the DMS object and returns its
                // string Value; without the DMS object or a range object the result is empty.
                IManDMS iManDms = this.DMSObject;
                if (iManDms == null)
                    return string.Empty;
                IManDateRange iManDateRange = iManDms.CreateDateRange();
                if (iManDateRange == null)
                    return string.Empty;
                if (strValue.ToUpper() == "TODAY")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = 0;
                    iManDateRange.RelativeEndDate.Value = 0;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    strRetValue = iManDateRange.Value;
                }
                else if (strValue.ToUpper() == "YESTERDAY")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = -1;
                    iManDateRange.RelativeEndDate.Value = -1;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    strRetValue = iManDateRange.Value;
                }
                else if (strValue.ToUpper() == "LAST 7 DAYS")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = -6;
                    iManDateRange.RelativeEndDate.Value = 0;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    strRetValue = iManDateRange.Value;
                }
                else if (strValue.ToUpper() == "LAST 1 YEAR")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = -365;
                    iManDateRange.RelativeEndDate.Value = 0;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    strRetValue = iManDateRange.Value;
                }
                else if (strValue.ToUpper() == "LAST 30 DAYS")
                {
                    iManDateRange.DateRangeType = imDateRangeType.imDateRangeTypeRelative;
                    iManDateRange.RelativeStartDate.Value = -29;
                    iManDateRange.RelativeEndDate.Value = 0;
                    iManDateRange.RelativeGranularity = imGranularity.imGranularityDay;
                    strRetValue = iManDateRange.Value;
                }
            }
            catch (Exception e)
            {
            }
            return strRetValue;
        }

        /// <summary>
        /// Sets strImplicitDocumentType to email for properties in WSPropertyManager.EmailMetadata,
        /// for the keyword Contents and for SUBJECT in any case, where Parse later reads it. It
        /// always returns true and leaves strValue untouched.
        /// </summary>
        bool SetDocumentType(ref String strValue, string strKeyword, string strProperty)
        {
            bool bReturnValue = true;
            try
            {
                if ((WSPropertyManager.EmailMetadata.Contains(strProperty)) || (strKeyword == "Contents"))
                {
                    strImplicitDocumentType = "email";
                }
                else if (strKeyword.ToUpper() == "SUBJECT")
                {
                    strImplicitDocumentType = "email";
                }
            }
            catch (Exception e)
            {
            }
            return bReturnValue;
        }
        /// <summary>
        /// Reads the value after the ':' at index and sets endIndex to the first position after it.
        /// A bracketed value is read to its matching ')' with nesting counted and returned without
        /// the outer pair; a quoted value is read to the closing quote and returned with its
        /// quotes; anything else ends at the next space. For a date field, LAST or THIS is extended
        /// with the following text until it forms a known date phrase.
        /// </summary>
        String ExtractValue(int index, StringBuilder strSearchBuild, String strKeyword, ref int endIndex, WSCaptions.CaptionDataTypes lDataType)
        {
            string stValue = string.Empty;
            try
            {
                // Spaces between ':' and the value are skipped. A ':' at the very end leaves the
                // index out of range, and the catch returns an empty value.
                int iMarker = index + 1;
                while ((iMarker < strSearchBuild.Length) && (strSearchBuild[iMarker] == ' '))
                    iMarker++;
                char chValue = ' ';
                bool bPareFnd = false;
                bool bDoubleQuote = false;
                int iCount = 0;
                // chValue is the terminator: ')' for a bracketed value, '"' for a quoted one and a
                // space otherwise; the opening quote itself is skipped.
                if (strSearchBuild[iMarker] == '(')
                {
                    bPareFnd = true;
                    chValue = ')';
                }
                else if (strSearchBuild[iMarker] == '"')
                {
                    bDoubleQuote = true;
                    chValue = '"';
                    iMarker++;
                }
                StringBuilder tempBuild = new StringBuilder();
                int width = 0;
                while (iMarker < strSearchBuild.Length)
                {
                    if ((!bPareFnd) && (strSearchBuild[iMarker] == chValue))
                        break;
                    tempBuild.Insert(width, strSearchBuild[iMarker]);
                    // Nesting depth: '(a(b)c)' reaches depth 0 only at its last ')', so inner
                    // brackets stay part of the value.
                    if (bPareFnd)
                    {
                        if (strSearchBuild[iMarker] == '(')
                            iCount++;
                        if (strSearchBuild[iMarker] == ')')
                            iCount--;
                        if (iCount == 0)
                            break;
                    }
                    iMarker++;
                    width++;
                }
                if ((iMarker < strSearchBuild.Length) && (strSearchBuild[iMarker] == '"') && (bDoubleQuote))
                    iMarker++;
                if ((!bPareFnd) && (lDataType == WSCaptions.CaptionDataTypes.DataType_DATE))
                {
                    // Characters after LAST or THIS are added one at a time until the lower-cased
                    // text is a DateIndexCollection key, such as a phrase meaning last week; if no
                    // key matches, the value shrinks back to the single word and endIndex stays
                    // after it.
                    if ((tempBuild.ToString().ToUpper() == "LAST") || (tempBuild.ToString().ToUpper() == "THIS"))
                    {

                        // As spaces are not removed from eh query text,skip all spaces and check 
                        // for the next term
                        int pos = iMarker;
                        bool bFound = false;
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.Append(tempBuild);
                        int iValLength = tempBuild.Length;
                        while (pos < strSearchBuild.Length)
                        {
                            tempBuild.Insert(width, strSearchBuild[pos]);
                            strBuilder.Append(strSearchBuild[pos]);
                            if (DateIndexCollection[strBuilder.ToString().ToLower()] != null)
                            {
                                bFound = true;
                                pos++;
                                break;
                            }
                            pos++;
                            width++;
                        }
                        if (bFound)
                            iMarker = pos;
                        else
                            tempBuild.Length = iValLength;
                    }
                }
                // Skip the closing paren of the value
                int tempIndex = strSearchBuild.ToString().IndexOf(')');
                if ((bPareFnd) && (tempIndex != -1))
                    iMarker++;
                if (bPareFnd)
                {
                    // '(john smith)' becomes 'john smith': the text after the first '(' up to the
                    // last ')'. If no ')' was read, only the '(' is dropped.
                    string tempStr = tempBuild.ToString();
                    int tempi = tempStr.LastIndexOf(')');
                    if (tempi == -1)
                    {
                        tempStr = tempStr.Substring(1);
                        tempBuild.Remove(0, tempBuild.Length);
                        tempBuild.Append(tempStr);
                    }
                    else
                    {
                        tempStr = tempStr.Substring(1, tempi - 1);
                        tempBuild.Remove(0, tempBuild.Length);
                        tempBuild.Append(tempStr);
                    }
                }
                else if (bDoubleQuote)
                {
                    // Quotes skipped while reading are put back around the value, so title:"annual
                    // report" yields "annual report" with its quotes.
                    StringBuilder tempBuild1 = new StringBuilder();
                    tempBuild1.Append("\"");
                    tempBuild1.Append(tempBuild);
                    tempBuild1.Append("\"");
                    tempBuild = tempBuild1;
                }
                // endIndex lies past the value, its closing bracket or quote and any joined date
                // phrase; callers cut from the caption start up to this position.
                endIndex = iMarker;

                stValue = tempBuild.ToString();
            }
            catch (Exception e)
            {
            }

            return stValue;
        }

        /// <summary>
        /// For the four date keywords the value must be in WSPropertyManager.DateArray, compared
        /// upper-cased; any other keyword is accepted.
        /// </summary>
        bool ValidateKeywordValue(StringBuilder strValue, string strKeyword)
        {
            bool bReturnValue = true;
            try
            {
                if ((strKeyword == "EDITWHEN") || (strKeyword == "ENTRYWHEN") || (strKeyword == "C1DATE") || (strKeyword == "C2DATE"))
                {
                    if (!WSPropertyManager.DateArray.Contains(strValue.ToString().ToUpper()))
                        bReturnValue = false;
                }
            }
            catch (Exception e)
            {
            }



            return bReturnValue;
        }

        /// <summary>
        /// Search type chosen by the caller; ParseQuery copies it into querySearchType at the start
        /// of each call.
        /// </summary>
        public ParserSearchType SearchType
        {
            get
            {
                return searchType;
            }
            set
            {
                searchType = value;
            }
        }

        /// <summary>
        /// Search type after parsing: a TYPE word may change it to document, email or workspace
        /// unless IsTypeIgnored is set.
        /// </summary>
        public ParserSearchType QuerySearchType
        {
            get
            {
                return querySearchType;
            }
        }

        // This can be set to ignore reading the types from
        // the keywords(Currently used by outside refine D&D)
        public bool IsTypeIgnored
        {
            get
            {
                return ignoreType;
            }
            set
            {
                ignoreType = value;
            }
        }

        /// <summary>
        /// Parameter set built beside the main one: the first raw value of each keyword attribute,
        /// the free text of keyword-free queries, and the anywhere and description text.
        /// </summary>
        public IManProfileSearchParameters QuerySearchParameters
        {
            get
            {
                return imanQuerySearchParameters;
            }
        }

        public bool IsActionCommand
        {
            get
            {
                return _isActionCommand;
            }
        }

        public bool IsActionCommandOnLatestVersion
        {
            get
            {
                return _isActionCommandOnLatestVersion;
            }
        }


        /// <summary>
        /// Database named in an action command, or the preferred database of the session when none
        /// was given; empty when no action command was parsed.
        /// </summary>
        public string ActionDatabase
        {
            get
            {
                return _actionDatabase;
            }
        }
        #endregion

        #region private data members
        // Profile attribute used to restrict the search to a folder
        const imProfileAttributeID ProfileAttributeFolderId = (imProfileAttributeID)89;

        /// <summary>
        /// Set by a TYPE value that named a type or TALIAS term; it keeps the implicit email clause
        /// out unless the search type is email.
        /// </summary>
        bool m_bExplicitTypeSpecified = false;
        /// <summary>
        /// Set when an email-only caption was used; SetImplicitDocumentType then adds the email
        /// TALIAS clause.
        /// </summary>
        bool m_bImplicitTypeSpecified = false;

        IManDMS iManDmsObject = null;
        String strFullTextString = String.Empty;
        String strExplicitDocumentType = String.Empty;
        /// <summary>
        /// Written only by the string overload of SetDocumentType and read by Parse; ParseQuery
        /// does not reset it.
        /// </summary>
        String strImplicitDocumentType = String.Empty;
        String strFolderId = String.Empty;
        String strDatabaseId = String.Empty;

        IManProfileSearchParameters imanSearchProfileParameters = null;
        IManWorkspaceSearchParameters imanWorkspaceParameters = null;

        /// <summary>
        /// Email-only flag of the Parse path and SetValidValueProperty; ParseQuery clears it at the
        /// start.
        /// </summary>
        bool SearchEmailOnly = false;

        bool m_bWorkspaceSearch = false;
        bool m_bCheckedOutSearch = false;
        bool m_bWorklistSearch = false;
        bool m_bDatabasesIncluded = false;
        /// <summary>
        /// Set by a document TYPE word; it switches the profile search to documents only and keeps
        /// email captions out of the caption table.
        /// </summary>
        bool m_bExplicitDocumentSearch = false;
        IManStrings imanDatabases = null;
        /// <summary>
        /// Bracketed value of attribute 2004, merged into the free-text group by
        /// ConstructQueryFromProcessedTokens.
        /// </summary>
        String m_strAnywhereValue = String.Empty;
        /// <summary>
        /// Description values collected in description-only mode, joined with OR and placed in the
        /// description field group.
        /// </summary>
        String strDescriptionValue = String.Empty;
        // Contains the logged in session.This is assigned by the client
        IManSession M_loggedInSession = null;

        IManObject scopeObject = null;
        IManFolder folder = null;

        // Use the system file dates for the created/edited date searches
        bool bUseSystemFileDates = true;

        // Email Types
        String strEmailTypesValue = String.Empty;

        /* This variable to identify whether it is a quicksearch */
        bool bQuickSearch = false;

        ParserSearchType searchType = ParserSearchType.imSearchTypeAny;
        /// <summary>
        /// Starts as searchType on each ParseQuery and may be changed by a TYPE word; workspace
        /// handling in ConstructQueryFromProcessedTokens checks it.
        /// </summary>
        ParserSearchType querySearchType = ParserSearchType.imSearchTypeAny;

        // This becomes true if TYPE field is specified in FieldText value.
        // So used only for the second pass.
        bool m_bTypeQueryField = false;

        bool m_bEmailSearchSpecified = false;
        /// <summary>
        /// Set when an email TYPE word chose email-only mode, or once the implicit email step has
        /// run, so that step adds its clause at most once.
        /// </summary>
        bool m_bEmailTypeSpecified = false;

        // This can be set by outside to ignore
        // retriving the type values from the search
        // text
        bool ignoreType = false;

        /// <summary>
        /// Created on the first ParseQuery and cleared on later ones; filled beside
        /// imanSearchProfileParameters.
        /// </summary>
        IManProfileSearchParameters imanQuerySearchParameters = null;

        #endregion

        #region Added for Description-only Search -based on the registry entry.
        /// <summary>
        /// Read from the registry at the start of every ParseQuery; when set, free text and
        /// description values are searched in the description field only.
        /// </summary>
        bool m_bSearchAgainstDescription = false;

        //
        // Indicates we searched for a free-text term somewhere in the query.
        //
        bool _fullTextFound = false;
        public bool FullTextFound { get { return _fullTextFound; } set { _fullTextFound = value; } }

        /// <summary>
        /// Set by ExtractQueryForAction; ParseQuery then adds the document number query and returns
        /// after the first pass.
        /// </summary>
        bool _isActionCommand = false;
        bool _isActionCommandOnLatestVersion = false;
        string _actionDatabase = string.Empty;
        /// <summary>
        /// 'L' for the latest version, or the version digits typed after the document number.
        /// </summary>
        string _strActionVersionNumber = string.Empty;
        string _strDocNum = string.Empty;
        #endregion

    }
}
