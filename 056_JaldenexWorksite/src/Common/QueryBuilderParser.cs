/*
 * Turns free search text such as "author: smith report" into label/value pairs and keeps the
 * unlabeled remainder as full text. The constructor picks a language-specific keyword XML file,
 * preferring a copy under CustomConfiguration. It fills the caption map and the shared DateArray
 * from that file. ParseString then adds the database's own captions and scans for colons. For each
 * colon, ExtractKeywordValue reads the label backward and ExtractValue reads the value forward;
 * the pair is recorded and the consumed text is cut from the buffer before scanning restarts, and
 * FullTextString returns what is left.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using System.IO;
using RenreDex;
using System.Xml;
using System.Collections.Specialized;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

namespace Jaldenex.Worksite.Common
{
    class QueryBuilderParser
    {

        /// <summary>
        /// Labels listed here are skipped even when they map to an attribute; the class itself
        /// never adds entries.
        /// </summary>
        private ArrayList listIgnoredCaptions = new ArrayList();
        /// <summary>
        /// Uppercase, space-free caption text mapped to its profile attribute. The first entry for
        /// a key wins, so entries loaded from the keyword file shadow database captions with the
        /// same text.
        /// </summary>
        private Dictionary<string, Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID> dictCaptions = new Dictionary<string, Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID>();
        /// <summary>
        /// Text left after the last ParseString call has removed every recognised label and value.
        /// </summary>
        private string m_strFullString = string.Empty;
        /// <summary>
        /// Uppercased relative-date phrases from the keyword file. The list is static, so every
        /// instance shares it, and each successful load appends to it again.
        /// </summary>
        public static ArrayList DateArray = new ArrayList();
        /// <summary>
        /// Relative name of the keyword file. InitializeKeywordFileNames replaces it with a
        /// language subfolder path for supported languages.
        /// </summary>
        private string strKeywordFileName = "QSKeywords.xml";
        private static string strCustomConfigDir = "CustomConfiguration\\";
        /// <summary>
        /// The file name must be settled before LoadShowCaption, because LoadShowCaption builds its
        /// path from it.
        /// </summary>
        public QueryBuilderParser()
        {
            InitializeKeywordFileNames();
            LoadShowCaption(ref dictCaptions);
        }

        /// <summary>
        /// Any failure to open the file for reading counts as absent, including a file that exists
        /// but is locked or denied.
        /// </summary>
        private bool DoesCustomConfigFileExist(string strPath)
        {
            try
            {
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                fs.Close();
                return true;
            }
            catch
            {
            }
            return false;
        }

        private string GetCustomizedOrDefaultPath(string strRootPath, string strKeywordFileName)
        {
            string strReturnFilePath = strRootPath;
            string strCustomFilePath = Path.Combine(strReturnFilePath, strCustomConfigDir);

            // Localized names look like "fr\QSKeywords_fr.xml". Their first three characters, the
            // folder and backslash, are dropped, so custom copies sit flat in CustomConfiguration,
            // e.g. CustomConfiguration\QSKeywords_fr.xml.
            if (strKeywordFileName.Contains(@"\QSKeywords_"))
            {
                strCustomFilePath = Path.Combine(strCustomFilePath, strKeywordFileName.Substring(@"fr\".Length));
            }
            else
            {
                strCustomFilePath = Path.Combine(strCustomFilePath, strKeywordFileName);
            }

            if (DoesCustomConfigFileExist(strCustomFilePath))
            {
                strReturnFilePath = strCustomFilePath;
            }
            else
            {
                strReturnFilePath = Path.Combine(strReturnFilePath, strKeywordFileName);
            }
            return strReturnFilePath;
        }

        /// <summary>
        /// Languages other than the five listed, and any exception, leave the default
        /// QSKeywords.xml.
        /// </summary>
        private void InitializeKeywordFileNames()
        {
            try
            {
                ReadRegCustomClass objReadRegCustom = new ReadRegCustomClass();
                string strLanguageName = objReadRegCustom.InstallLanguage;
                // A blank install language falls back to the current UI culture's two-letter code.
                // The install language is lowercased so "FR" also selects French.
                string strLanguage = string.IsNullOrWhiteSpace(strLanguageName) ? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName : strLanguageName.ToLower();
                if (strLanguage == "fr")
                {
                    strKeywordFileName = @"fr\QSKeywords_fr.xml";
                }
                else if(strLanguage == "de")
                {
                    strKeywordFileName = @"de\QSKeywords_de.xml";
                }
                else if(strLanguage == "es")
                {
                    strKeywordFileName = @"es\QSKeywords_es.xml";
                }
                else if(strLanguage == "pt")
                {
                    strKeywordFileName = @"pt\QSKeywords_pt.xml";
                }
                else if (strLanguage == "zh")
                {
                    strKeywordFileName = @"zh\QSKeywords_zh.xml";
                }
            }
            catch
            {
            }
        }


        public string FullTextString
        {
            get { return m_strFullString; }
        }
        /// <summary>
        /// Returns the label/value pairs found in strText under the label as typed. Any exception
        /// is swallowed, and the pairs gathered so far are returned; in that case FullTextString
        /// keeps its previous value.
        /// </summary>
        public NameValueCollection ParseString(IManDatabase preferredDb, string strText, WSCaptions.ViewTypes viewType)
        {
            NameValueCollection dictReturnValue = new NameValueCollection();

            try
            {
                WSCaptions WSSearchCaptions = new WSCaptions();
                WSSearchCaptions.ViewType = viewType;
                WSSearchCaptions.Database = preferredDb;

                Dictionary<imProfileAttributeID, string> dictProfileAttrIDCaption = null;

                // The map filled here supplies the database-specific captions that are merged into
                // dictCaptions below.
                WSSearchCaptions.GetAllCaptions(out dictProfileAttrIDCaption);


                foreach (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID profAttrID in dictProfileAttrIDCaption.Keys)
                {

                    string strCaption = dictProfileAttrIDCaption[profAttrID].ToUpper();
                   
                    // Spaces are stripped to match the key form used by LoadShowCaption.
                    strCaption = strCaption.Replace(" ", "");
                  

                    if (!dictCaptions.ContainsKey(strCaption))
                    {
                        dictCaptions.Add(strCaption, profAttrID);
                    }
                }

                StringBuilder strSearchBuild = new StringBuilder(strText);
                string str = strSearchBuild.ToString();
                int nCount = strSearchBuild.Length;
                // Only colons trigger parsing. Text without a colon passes through unchanged into
                // FullTextString.
                for (int i = 0; i < nCount; i++)
                {
                    if (str[i] == ':')
                    {
                        if (ExtractKeywordValue(preferredDb, i, strSearchBuild, ref dictReturnValue, viewType))
                        {
                            str = strSearchBuild.ToString();
                            nCount = strSearchBuild.Length;
                            // A successful extraction shortens the buffer and shifts every later
                            // index, so the copy and length are refreshed and the loop restarts at
                            // 0 after the increment.
                            i = -1;
                        }
                    }

                }

                string strBuffer = strSearchBuild.ToString();
                m_strFullString = strBuffer;
            }
            catch
            {
            }
            return dictReturnValue;
        }

        /// <summary>
        /// A missing keyword file returns early and leaves the map and DateArray untouched. Parse
        /// errors are swallowed.
        /// </summary>
        private void LoadShowCaption(ref Dictionary<string, Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID> dictCaptions)
        {
            try
            {
                string installRootPath = string.Empty;

                RenreDex.ReadRegCustomClass objReadRegCustom = new RenreDex.ReadRegCustomClass();

                if (objReadRegCustom != null)
                {
                    installRootPath = objReadRegCustom.InstallRootPath;
                }
                // installRootPath starts as the root folder and is replaced by the full path of
                // the chosen keyword file.
                installRootPath = GetCustomizedOrDefaultPath(installRootPath, strKeywordFileName);

                FileInfo fi = new FileInfo(installRootPath);

                if (!fi.Exists)
                    return;

                XmlReaderSettings xs = new XmlReaderSettings();
                xs.IgnoreWhitespace = true;

                
                XmlReader dataFile = XmlReader.Create(installRootPath, xs);
                
                if (dataFile == null)
                    return;

                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, the document's external references such as DTDs are not
                // fetched while loading.
                xmldoc.XmlResolver = null;
               
                xmldoc.Load(installRootPath);

                // Only the first keyword node matching each attributeId is read. Its child texts,
                // uppercased and with spaces removed, become captions.
                string strXpath = "/Keywords/DocumentCaptions/keyword[@attributeId = '2003']";
                XmlNodeList nodeList = xmldoc.SelectNodes(strXpath);
                if (nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList[0].ChildNodes)
                    {
                        string strData = node.InnerText.ToUpper();
                        strData = strData.Replace(" ", "");
                        


                        // Both the 2003 and the 2002 keyword lists map their captions to
                        // imProAttrClientName.
                        imProfileAttributeID profAttrID = imProfileAttributeID.imProAttrClientName;
                        if (!dictCaptions.ContainsKey(strData))
                        {
                            dictCaptions.Add(strData, profAttrID);
                        }
                    }

                }

                strXpath = "/Keywords/DocumentCaptions/keyword[@attributeId = '2002']";
                nodeList = xmldoc.SelectNodes(strXpath);
                if (nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList[0].ChildNodes)
                    {
                        string strData = node.InnerText.ToUpper();
                        strData = strData.Replace(" ", "");

                        imProfileAttributeID profAttrID = imProfileAttributeID.imProAttrClientName;
                        if (!dictCaptions.ContainsKey(strData))
                        {
                            dictCaptions.Add(strData, profAttrID);
                        }
                    }

                }

                // Every Value under a DateValue anywhere below Keywords is collected, uppercased,
                // for ExtractValue's "last"/"this" matching.
                strXpath = "/Keywords//DateValues//DateValue//Value";
                nodeList = xmldoc.SelectNodes(strXpath);
                foreach (XmlNode node in nodeList)
                {
                    DateArray.Add(node.InnerText.ToUpper());
                }
                dataFile.Close();

            }
            catch
            {
            }
        }

        /// <summary>
        /// index is the position of a colon in strSearchBuild. It returns true only when a label
        /// was matched and text was removed from the buffer.
        /// </summary>
        private bool ExtractKeywordValue(IManDatabase preferredDb, int index, StringBuilder strSearchBuild, ref NameValueCollection dictReturnValue, WSCaptions.ViewTypes viewType)
        {
            bool blnReturnValue = false;
            try
            {
                string strKey = string.Empty;
                // Spaces between the label and the colon are skipped first, so "author :" works
                // too.
                int i = index - 1;
                for (; i >= 0 && strSearchBuild[i] == ' '; i--)
                {
                }
                
                bool blnFoundMatch = false;

                StringBuilder strCaption = new StringBuilder();
                int nStringBuilderIndex = 0;
                imProfileAttributeID profAttrID = imProfileAttributeID.imProAttrNotYetDefined;
                // Walks backward. Because Insert is called at a growing index, strCaption holds
                // the characters reversed, and they are reversed again once a space or the start
                // of the text is reached.
                for (; !blnFoundMatch && i >= 0; i--)
                {
                    char ch = strSearchBuild[i];
                    strCaption.Insert(nStringBuilderIndex, ch);
                    ++nStringBuilderIndex;
                    if (ch == ' ' || i == 0)
                    {
                        char[] arrChar=strCaption.ToString().Trim().ToCharArray();
                        Array.Reverse(arrChar);
                        string strFindString = new string(arrChar);
                        string strSearch=strFindString;
                        // The indexer throws for a word that is not a caption. The catch then
                        // returns false, the buffer stays unchanged, and ParseString moves on to
                        // the next colon.
                        profAttrID = dictCaptions[strSearch.ToUpper()];
                        // The nearest word is tried first. The walk reaches earlier words only
                        // when a word maps to imProAttrNotYetDefined or is in the ignored list.
                        if (profAttrID != imProfileAttributeID.imProAttrNotYetDefined && listIgnoredCaptions.Contains(strFindString.ToUpper()) == false)
                        {
                            blnFoundMatch = true;
                            strKey = strFindString;
                            break;
                        }
                    }

                }

                if (blnFoundMatch)
                {

                    WSCaptions WSSearchCaptions = new WSCaptions();
                    WSSearchCaptions.Database = preferredDb;
                    WSSearchCaptions.ViewType = viewType;

                    string strDisplayCaption;
                    WSCaptions.CaptionDataTypes lDataType = WSCaptions.CaptionDataTypes.DataType_BSTR;
                    WSSearchCaptions.GetCaptionFromProfileAttributeID(profAttrID, out strDisplayCaption, out lDataType);

                    int endIndex = 0;

                    // The caption's data type matters here, because only DataType_DATE values get
                    // the relative-date extension.
                    string strValue = ExtractValue(index, strSearchBuild, ref endIndex, lDataType);

                    // endIndex equals index only when ExtractValue failed early, e.g. when the
                    // colon ends the text; the label is then recorded with an empty value.
                    if (index != endIndex)
                    {
                        dictReturnValue.Add(strKey, strValue);
                    }
                    else
                    {
                        dictReturnValue.Add(strKey, "");
                    }

                    // The comparison is case-sensitive against the label as typed.
                    if (strKey.CompareTo("scope") != 0)
                    {
                        // For "author: smith report", the label starts at i=0 and the value ends
                        // at endIndex=13. Removing 13 characters leaves " report".
                        int iRemove = (endIndex - i) ;
                        if(i < 0)
                        {
                            i = 0;
                        }
                        // Clamping keeps Remove within the buffer.
                        if (iRemove > strSearchBuild.Length)
                        {
                            iRemove = strSearchBuild.Length;
                        }
                        strSearchBuild.Remove(i, iRemove);
                        blnReturnValue = true;
                    }
                    else
                    {
                        // For "scope" only the label and its colon are removed, and true is
                        // returned so the caller rescans.
                        strSearchBuild.Remove(i, index + 1 - i);
                        blnReturnValue = true;
                    }

                }
            }
            catch
            {
            }
            return blnReturnValue;
        }

        /// <summary>
        /// Reads the value after the colon at index and sets endIndex to the first position after
        /// it. A value is either one space-delimited word, a parenthesised phrase, or a
        /// "last"/"this" date phrase.
        /// </summary>
        private string ExtractValue(int index, StringBuilder strSearchBuild, ref int endIndex, WSCaptions.CaptionDataTypes lDataType)
        {
            string strValue = string.Empty;
            // The early assignment keeps endIndex equal to index if an exception occurs, which the
            // caller reads as an empty value.
            endIndex = index;

            try
            {
                int i = index + 1;
                for (; i < strSearchBuild.Length && strSearchBuild[i] == ' '; i++)
                {
                }
                char strEndChar = ' ';
                bool blnBraces = false;
                // If only spaces follow the colon, i equals the length, this indexer throws, and
                // an empty value is returned.
                if (strSearchBuild[i] == '(')
                {
                    blnBraces = true;
                    strEndChar = ')';
                }

                StringBuilder strVal = new StringBuilder();
                int nStringBuilderIndex = 0;
                // In brace mode the opening '(' is collected as well, and collection stops before
                // the first ')'.
                while (i < strSearchBuild.Length && strSearchBuild[i] != strEndChar)
                {
                    strVal.Insert(nStringBuilderIndex, strSearchBuild[i]);
                    i++;
                    nStringBuilderIndex++;
                }

                if (!blnBraces)
                {
                    // For a date caption whose value is "last" or "this", following characters are
                    // tried one at a time until the growing text matches a DateArray entry.
                    if (lDataType == WSCaptions.CaptionDataTypes.DataType_DATE)
                    {
                        if (strVal.ToString().ToUpper() == "LAST" || strVal.ToString().ToUpper() == "THIS")
                        {
                            int iTempIndex = i;
                            bool blnDateAvailble = false;

                            StringBuilder strTempDate = new StringBuilder();
                            strTempDate.Append(strVal);
                            int iValLength = strVal.Length;
                            // For "date: last week x", "last" grows through "last " and "last w"
                            // until it reaches "last week". If DateArray contains "LAST WEEK", i
                            // moves past the 'k'.
                            while (iTempIndex < strSearchBuild.Length)
                            {
                                strVal.Insert(nStringBuilderIndex, strSearchBuild[iTempIndex]);
                                strTempDate.Append(strSearchBuild[iTempIndex]);


                                // Matching is case-insensitive, because DateArray holds uppercase
                                // text.
                                if (DateArray.Contains(strTempDate.ToString().ToUpper()))
                                {
                                    blnDateAvailble = true;
                                    iTempIndex++;
                                    break;
                                }

                                iTempIndex++;
                                nStringBuilderIndex++;
                            }

                            if (blnDateAvailble == true)
                            {
                                i = iTempIndex;
                            }
                            else
                            {
                                // Without a match, the extra characters are dropped and i is left
                                // at the end of "last"/"this".
                                strVal.Length = iValLength;
                            }

                        }
                    }
                }

                // Any ')' in the buffer allows the step past the closing brace. When none exists,
                // the loop above already ran to the end.
                int iClosingBracePos = strSearchBuild.ToString().IndexOf(')');
                if (blnBraces && iClosingBracePos != -1)
                {
                    i++;
                }
                if (blnBraces)
                {
                    string strTrimBraces = strVal.ToString();

                    // The leading '(' is stripped, so "(annual plan)" yields "annual plan" and
                    // endIndex points just past ')'.
                    if (strTrimBraces.LastIndexOf(')') == -1)
                    {
                        strTrimBraces = strTrimBraces.Substring(1);
                        strVal.Remove(0, strVal.Length);
                        strVal.Append(strTrimBraces);
                    }
                    else
                    {
                        strTrimBraces = strTrimBraces.Substring(1, index - 1);
                        strVal.Remove(0, strVal.Length);
                        strVal.Append(strTrimBraces);
                    }
                }
                endIndex = i;
                strValue = strVal.ToString();
            }
            catch
            {
            }
            return strValue;
        }


    }
}
