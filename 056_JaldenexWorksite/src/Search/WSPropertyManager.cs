/*
 * Loads search keyword captions and type mappings from XML files in the user's roaming application
 * data folder into static collections that the whole process shares. The static constructor runs
 * first. It makes sure the Jaldenex folder exists, picks the keyword file name from the UI
 * language, and fills the fixed date and email lists. LoadProperties then fills each
 * NameValueCollection only while it is empty. Every setup and load step swallows its own failures,
 * so a missing or broken file just leaves the matching collection empty or partly filled.
 */
using System;
using System.Xml;
using System.Collections.Specialized;
using System.Collections;
using System.IO;
using System.Globalization;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// Class to handle Property name and value custom mapping and custom look up
    /// </summary>
    public class WSPropertyManager
    {
        /// <summary>
        /// Arraylist of email specific metadata
        /// </summary>
        public static ArrayList EmailMetadata = new ArrayList();
        /// <summary>
        /// ArrayList of Date information
        /// </summary>
        public static ArrayList DateArray = new ArrayList();
        /// <summary>
        /// Key value pair of Property
        /// </summary>
        public static NameValueCollection propertyCaption = new NameValueCollection();
        /// <summary>
        /// Key value pair of Type value
        /// </summary>
        public static NameValueCollection TypeValues = new NameValueCollection();
        /// <summary>
        /// Default keyword file name
        /// </summary>
        static string strKeywordFileName = "QSKeywords.xml";

        /// <summary>
        /// Runs once, before the first use of any static member. SetKeywordFileName must finish
        /// before LoadPropertyMapping reads strKeywordFileName, and this constructor guarantees
        /// that. The date phrases and email field names are fixed literals, added in this order.
        /// </summary>
        static WSPropertyManager()
        {
            SetLogFilePath();
            SetKeywordFileName();
            DateArray.Add("TODAY");
            DateArray.Add("YESTERDAY");
            DateArray.Add("LAST 7 DAYS");
            DateArray.Add("LAST 1 YEAR");
            DateArray.Add("LAST 30 DAYS");
            //Email specific metadata
            EmailMetadata.Add("C14ALIAS");
            EmailMetadata.Add("C13ALIAS");
            EmailMetadata.Add("C15ALIAS");
            EmailMetadata.Add("C16ALIAS");
            EmailMetadata.Add("C2DATE");
            EmailMetadata.Add("C1DATE");
        }

        #region Set Property file name based on language code ID
        /// <summary>
        /// Set Property file name based on language code ID
        /// </summary>
        static private void SetKeywordFileName()
        {
            try
            {
                // Only the two-letter code of the UI culture is checked. For example, de-AT gives
                // "de" and selects QSKeywords_de.xml. Any language not listed, or an exception,
                // keeps the default QSKeywords.xml.
                string languageCode = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                if (languageCode == "fr")
                {
                    strKeywordFileName = "QSKeywords_fr.xml";
                }
                else if (languageCode == "de")
                {
                    strKeywordFileName = "QSKeywords_de.xml";
                }
                else if (languageCode == "es")
                {
                    strKeywordFileName = "QSKeywords_es.xml";
                }
                else if (languageCode == "pt")
                {
                    strKeywordFileName = "QSKeywords_pt.xml";
                }
                else if (languageCode == "zh")
                {
                    strKeywordFileName = "QSKeywords_zh.xml";
                }
            }
            catch
            { }
        }
        #endregion

        #region Set Log file Path
        /// <summary>
        /// Sets the Log file path
        /// </summary>
        static private void SetLogFilePath()
        {
            try
            {
                string strFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                // This avoids a doubled separator when the AppData path already ends in a
                // backslash. For example, a path ending in Roaming becomes Roaming\Jaldenex.
                if (strFileName.LastIndexOf(("\\")) != (strFileName.Length - 1))
                {

                    strFileName = strFileName + "\\Jaldenex";
                }
                else
                {
                    strFileName = strFileName + "Jaldenex";
                }

                // Only the Jaldenex folder is created here. The QuickSearch\Config subfolders read
                // later are not created.
                Directory.CreateDirectory(strFileName);
            }
            catch
            { }
        }
        #endregion

        /// <summary>
        /// Initialize property caption and Type values
        /// </summary>
        public static void LoadProperties()
        {
            // Both checks test Count rather than a loaded flag. A file that parses but has no
            // matching entries leaves the collection empty, so it is read again on every call. A
            // partial load that failed midway is never retried.
            if (propertyCaption.Count == 0)
            {
                LoadPropertyMapping();
            }
            if (TypeValues.Count == 0)
            {
                LoadTypeMapping();
            }
        }

        #region Load Property Value pair mapping
        /// <summary>
        /// Load Property Value pair mapping
        /// </summary>
        static private void LoadPropertyMapping()
        {
            try
            {
                // Builds the path with the same separator rule as SetLogFilePath. With a French UI
                // and an AppData path ending in Roaming, the result is
                // Roaming\Jaldenex\QuickSearch\Config\QSKeywords_fr.xml.
                string strConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (strConfigFile.LastIndexOf(("\\")) != (strConfigFile.Length - 1))
                {
                    strConfigFile = strConfigFile + "\\Jaldenex";
                }
                else
                {
                    strConfigFile = strConfigFile + "Jaldenex";
                }

                strConfigFile = strConfigFile + @"\QuickSearch\Config\";
                strConfigFile = strConfigFile + strKeywordFileName;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                // A missing or unreadable file makes XmlReader.Create throw rather than return
                // null. The empty catch below then leaves propertyCaption unchanged.
                XmlReader reader = XmlReader.Create(strConfigFile, settings);

                if (reader == null)
                {
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                // Only the direct children of the root element are visited. Nested elements are
                // not searched.
                IEnumerator propertyEnum = doc.DocumentElement.GetEnumerator();
                if (propertyEnum == null)
                {
                    return;
                }
                while (propertyEnum.MoveNext())
                {
                    XmlNode node = (XmlNode)propertyEnum.Current;
                    if (node != null)
                    {
                        // Children without an alias attribute are skipped. The key is the
                        // element's text in upper case, and the value is the alias. For example,
                        // an element with alias "Author" and text author adds the key AUTHOR with
                        // the value Author. If two elements share a key, NameValueCollection keeps
                        // both values under that key.
                        XmlAttribute attr = node.Attributes["alias"];
                        if (attr != null)
                        {
                            string strName = node.InnerText.ToUpper();
                            propertyCaption.Add(strName, attr.Value);
                        }
                    }
                }
                // Reached only when parsing and the loop succeed.
                reader.Close();
            }
            catch 
            {}
        }
        #endregion

        #region Load Type Value mapping
        /// <summary>
        /// Load Type Value mapping
        /// </summary>
        static private void LoadTypeMapping()
        {
            try
            {
                string strConfigFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (strConfigFile.LastIndexOf(("\\")) != (strConfigFile.Length - 1))
                {
                    strConfigFile = strConfigFile + "\\Jaldenex";
                }
                else
                {
                    strConfigFile = strConfigFile + "Jaldenex";
                }

                // Unlike the keyword file, this mapping file name is fixed and does not depend on
                // the UI language.
                strConfigFile = strConfigFile + @"\QuickSearch\Config\QSKeywordMapping.xml";

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreWhitespace = true;
                XmlReader reader = XmlReader.Create(strConfigFile, settings);

                if (reader == null)
                {
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                IEnumerator propertyEnum = doc.DocumentElement.GetEnumerator();
                if (propertyEnum == null)
                {
                    return;
                }
                while (propertyEnum.MoveNext())
                {
                    XmlNode node = (XmlNode)propertyEnum.Current;
                    if (node != null)
                    {
                        // Entries are read from the value attribute, and elements without it are
                        // ignored.
                        XmlAttribute attr = node.Attributes["value"];
                        if (attr != null)
                        {
                            string strName = node.InnerText.ToUpper();
                            // The direction is reversed from propertyCaption: the attribute value
                            // becomes the key and the upper-cased text becomes the value. For
                            // example, value "doc" with text Word stores TypeValues["doc"] =
                            // "WORD". Lookups use the attribute text, and by default
                            // NameValueCollection compares keys without regard to case.
                            TypeValues.Add(attr.Value, strName);
                        }
                    }
                }
                // As with the property file, an exception skips this Close and lands in the empty
                // catch.
                reader.Close();
            }
            catch
            { }
        }
        #endregion
    }
}
