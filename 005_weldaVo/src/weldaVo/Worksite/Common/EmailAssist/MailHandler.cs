/*
 * Wraps one Outlook MailItem and gives read and write access to its headers, bodies, MAPI
 * properties and named custom properties, along with helpers for deleting the item or local files,
 * stamping a client-matter tag onto the body, and parsing bracketed tokens out of the subject. Two
 * Redemption SafeMailItem wrappers are used. safeItem is created lazily by SafeMail and stays
 * bound to the item for reads. m_oSafeMail is bound to the item by each property method just for
 * that call. The message ID is looked up once and cached, and Dispose only drops references.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;
using System.Text;
using Redemption;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using iManUtilities.Proxies;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using weldaVo.Worksite.Common.EmailAssist;
using WorkSiteEmailManagement;
using System.Linq;
using weldaVo.Worksite.Common;
using EMM;

namespace weldaVo.Worksite.Common.EmailAssist
{
    internal class MailHandler
    {
        #region Fields

        private Outlook.MailItem mailItem;
        /// <summary>
        /// Cached result of GetUniqueMessageID; read it through MessageID so the lookup happens
        /// first.
        /// </summary>
        private string messageID = "";
        private string fileName;
        /// <summary>
        /// Property tag passed to the SafeMail indexer in GetUniqueMessageID.
        /// </summary>
        private const uint PR_INTERNET_MESSAGE_ID = 271908894;
        private const uint PR_DISPLAY_BCC = 235012126;
        private const uint PR_ICON_INDEX = 276824067;
        /// <summary>
        /// Set by the MessageID getter so the ID is fetched at most once, even when the fetch
        /// produced an empty string.
        /// </summary>
        private bool m_bMessageIdRead = false;

        private bool isWord;
        /// <summary>
        /// Wrapper created and bound once by SafeMail and then reused by From, To, CC, BCC,
        /// HTMLBody, ReceivedByName and the RTF stamping branch.
        /// </summary>
        Redemption.SafeMailItem safeItem = null;
        private const uint PR_CAT = 36865;
        /// <summary>
        /// Separate wrapper used by the property methods; each one sets Item to mailItem before
        /// indexing, so earlier bindings do not matter.
        /// </summary>
        private Redemption.SafeMailItem m_oSafeMail;
        private Debug m_oLog;

        #endregion  // Fields

        /// <summary>
        /// Only stores references; nothing is read from the item until a member asks for it.
        /// </summary>
        internal MailHandler(bool IsWord, Debug Log, Outlook.MailItem oMailItem)
        {
            isWord = IsWord;
            this.mailItem = oMailItem;
            m_oLog = Log;
        }

        #region MailItm methods
        internal void GetUniqueMessageID()
        {            
            int nLength;

            // Get original Message ID from the SafeMail class if we don't already have it
            // This is shared by the ProcessItem class which calls methods to set and read it

            try
            {
                // If SafeMail could not be created it returns null, and the indexer then throws;
                // the catch leaves an empty ID.
                object Value = SafeMail[(int)PR_INTERNET_MESSAGE_ID];
                if (Value != null)
                    messageID = Value.ToString();
            }
            catch
            {
                messageID = "";
            }

            messageID = messageID.Trim();
            nLength = messageID.Length;
            // Strips one pair of enclosing angle brackets, so "<abc@host>" becomes "abc@host".
            // "<>" has length 2 and is left unchanged.
            if (nLength > 2 && messageID[0] == '<' && messageID[nLength - 1] == '>')
            {
                messageID = messageID.Substring(1, nLength - 2);               
            }
        }

        /// <summary>
        /// Errors are logged and not rethrown. The log line reads MessageID, which triggers the ID
        /// lookup if it has not run yet.
        /// </summary>
        internal void ClearConversationIndex()
        {
            try
            {
                MailItem.ClearConversationIndex();
                Debug.Log.Add(LogType.Verbose, "MailPropertyChange: Conversational Thread Cleared - " +
                    MessageID, "MailHandler");
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.ClearConversationIndex -" + e.Message  + "-" + e.StackTrace, "MailHandler");
            }
        }


        /// <summary>
        /// -1 serves as a sentinel: if reading BodyFormat throws, nFormat keeps it and plain text
        /// is reported.
        /// </summary>
        private Outlook.OlBodyFormat BodyFormat(Outlook.MailItem olMsg)
        {
            int nFormat = -1;
           
            try
            {
                nFormat = (int)olMsg.BodyFormat;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.BodyFormat - " + e.Message + " - " + e.StackTrace, "MailHandler");
} 
            // default to plain text
            if (nFormat == -1 )
                return Outlook.OlBodyFormat.olFormatPlain;
 
            return (Outlook.OlBodyFormat)nFormat;
        }

        /// <summary>
        /// Exact, case-sensitive comparison with the out-of-office template message class; any
        /// other class returns false.
        /// </summary>
        public bool IsOutOfOffice()
        {
            if (MailItem.MessageClass.ToString() == "IPM.Note.Rules.OofTemplate.Microsoft")
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only clears the three references and releases nothing explicitly. Afterwards, members
        /// that dereference mailItem or the wrappers will throw, apart from those that check for
        /// null.
        /// </summary>
        internal void Dispose()
        {
            try
            {
                if (safeItem != null)
                    safeItem = null;

                if (mailItem != null)
                    mailItem = null;

                if (m_oSafeMail != null)
                    m_oSafeMail = null;
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                Debug.Log.Add(LogType.Error, "ComException: " + comEx.Message, "MailHandler::Dispose");
            }
        }

        /// <summary>
        /// A null item is skipped. Save failures are logged, not rethrown.
        /// </summary>
        internal void Save()
        {
            try
            {
                if (mailItem != null)
                    mailItem.Save();
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.Save -" + e.Message + "-" + e.StackTrace, "MailHandler");
} 
        }

        /// <summary>
        /// Returns the Outlook item itself, not a MailHandler, or null when the ID resolves to an
        /// item that is not a MailItem. Exceptions from GetItemFromID are not caught here.
        /// </summary>
        public static Outlook.MailItem GetMailHandlerByEntryID(Outlook.Application App, string EntryID, string StoreID)
        {
            object myItem = App.Session.GetItemFromID(EntryID, StoreID);

            if (myItem is Outlook.MailItem)
            {
                Outlook.MailItem item = (Outlook.MailItem)myItem;
                return item;
            }
            
            return null;
        }
        #endregion  // MailItem methods

        #region Public properties

        #region MetaData Methods
        /// <summary>
        /// The first read caches the result, so a failed lookup stays empty for the life of this
        /// handler.
        /// </summary>
        internal string MessageID
        {
            get
            {
                if (!m_bMessageIdRead)
                {
                    GetUniqueMessageID();
                    m_bMessageIdRead = true;
                }
                return messageID;
            }
        }

        internal string ConversationalTopic
        {
            get
            {
                return MailItem.ConversationTopic;
            }
        }

        internal bool IsWord
        {
            get
            {
                return isWord;
            }
        }
        #endregion  // Metadata Methods
        #region Mail Properties

        /// <summary>
        /// The cast requires the item's Parent to be a folder; otherwise an InvalidCastException
        /// reaches the caller.
        /// </summary>
        internal string StoreID
        {
            get
            {
                return ((Outlook.MAPIFolder)MailItem.Parent).StoreID;
            }
        }

        internal string EntryID
        {
            get
            {
                return MailItem.EntryID;
            }
        }

        /// <summary>
        /// Uses SenderName when it is non-empty and falls back to SentOnBehalfOfName. It returns ""
        /// when both are empty or when the item has no Application.
        /// </summary>
        internal string SenderName
        {
            get
            {
                Outlook.Application myApp = MailItem.Application;
                if (myApp != null)
                {
                    string senderName = MailItem.SenderName;
                    if (String.IsNullOrEmpty(senderName))
                    {
                        if (!String.IsNullOrEmpty(MailItem.SentOnBehalfOfName) )
                        {
                            return MailItem.SentOnBehalfOfName;
                        }
                    }
                    else
                        return senderName;
                }

                return "";
            }
        }

        internal bool HasAttachment()
        {
            if(MailItem.Attachments.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads through SafeMail rather than the Outlook object and maps null to "". If SafeMail
        /// returned null, this throws NullReferenceException, and the same holds for To, CC and
        /// BCC.
        /// </summary>
        internal string From
        {
            get
            {
                if (SafeMail.SenderName != null)
                    return SafeMail.SenderName;
                else
                    return "";
            }
        }

        internal string To
        {
            get
            {
                if (SafeMail.To != null)
                    return SafeMail.To;
                else
                    return "";
            }
        }

        /// <summary>
        /// The getter reads through SafeMail while the setter writes through the Outlook item.
        /// </summary>
        internal string CC
        {
            get
            {
                if (SafeMail.CC != null)
                    return SafeMail.CC;
                else
                    return "";
            }
            set
            {
                MailItem.CC = value;
            }
        }

        internal string BCC
        {
            get
            {
                if (SafeMail.BCC != null)
                    return SafeMail.BCC;
                else
                    return "";
            }
            set
            {
                MailItem.BCC = value;
            }
        }

        /// <summary>
        /// Reads the mailItem field directly and passes the value through CheckDate's
        /// daylight-saving adjustment, as ReceivedOn also does.
        /// </summary>
        internal DateTime SentOn
        {
            get
            {
                return CheckDate(mailItem.SentOn);
            }
        }

        internal DateTime ReceivedOn
        {
            get
            {
                return CheckDate(mailItem.ReceivedTime);
            }
        }     

        internal string FileName
        {
            get
            {
                return fileName;
            }
        }

        /// <summary>
        /// Unlike From or To, a null value is passed through unchanged.
        /// </summary>
        public string ReceivedByName
        {
            get
            {
                return SafeMail.ReceivedByName;
            }
        }

        #endregion  // Mail Properties

        /// <summary>
        /// Returns the first 44 characters. If the index is shorter, Substring throws after
        /// strIndex already holds the full value, so a 30-character index is logged and returned
        /// whole.
        /// </summary>
        internal string ConversationalIndex
        {
            get
            {
                string strIndex = "";
                try
                {
                     strIndex = MailItem.ConversationIndex;
                     if (strIndex != null)
                         strIndex = strIndex.Substring(0, 44);
                     else
                         strIndex = "";
                }
                catch (Exception e)
                {
                    Debug.Log.Add(LogType.Error, "ERROR: MailHandler.ConversationalIndex -" + e.Message +"-" + e.StackTrace, "MailHandler");
} 
                return strIndex;               
            }
        }

        /// <summary>
        /// Same source as ConversationalIndex but not truncated. A null item or null index gives
        /// "".
        /// </summary>
        internal string FullConversationalIndex
        {
            get
            {
                string strIndex = "";
                try
                {
                    if (mailItem != null)
                       strIndex = mailItem.ConversationIndex;
                    if (strIndex == null)
                        strIndex = "";
                }
                catch (Exception e)
                {
                    Debug.Log.Add(LogType.Error, "ERROR: MailHandler.FullConversationalIndex -" + e.Message + "-" + e.StackTrace, "MailHandler");
                }
                return strIndex;
            }
        }

        /// <summary>
        /// Creates the wrapper on first use and binds it to the current mailItem. When creation
        /// fails, a message box is shown, null is returned and safeItem stays null, so every later
        /// access retries and can show the box again.
        /// </summary>
        public Redemption.SafeMailItem SafeMail
        {
            get
            {
                try
                {
                    if (safeItem == null)
                    {
                        safeItem = RedemptionLoader.new_SafeMailItem();
                        safeItem.Item = mailItem;
                    }
               }
                catch (Exception e) 
                {
                    MessageBox.Show(e.Message + ", \n\r\n\r" + WorkSiteEmailManagement.Properties.Resources.msgReferLog);
                    Debug.Log.Add(LogType.Error, "ERROR: Please register the EMMAPIUtils DLL in the installation directory.  Message - " + e.Message, "MailHandler");
                }
                return safeItem;
                }
        }

        /// <summary>
        /// The setter swaps the item but does not rebind safeItem or reset the cached message ID,
        /// so both still reflect the previous item.
        /// </summary>
        public Outlook.MailItem MailItem
        {
            get
            {
                return mailItem;
            }
            set
            {
                mailItem = value;
            }
        }

        /// <summary>
        /// Returns "" for a missing item or a null subject. The setter requires mailItem to be
        /// non-null.
        /// </summary>
        public string Subject
        {
            get
            {
                if (mailItem != null && mailItem.Subject == null)
                    return "";
                else if( mailItem == null)
                    return "";

                return mailItem.Subject;
            }
            set
            {
                mailItem.Subject = value;
            }
        }

        public string Main
        {
            get
            {
                return mailItem.Body;
            }
            set
            {
                mailItem.Body = value;
            }
        }

        /// <summary>
        /// A null or empty HTML body becomes "". The getter reads through SafeMail, but the setter
        /// writes through the Outlook item.
        /// </summary>
        public string HTMLBody
        {
            get
            {
                string strHTMLBody = SafeMail.HTMLBody;
                if (strHTMLBody == null || strHTMLBody == "")
                    return "";

                return SafeMail.HTMLBody;
            }
            set
            {
                mailItem.HTMLBody = value;
            }
        }

		/// <summary>
		/// Returns "" whenever RegistryHandler.IsOIM is set. Otherwise the item's conversation
		/// index is used as a value name in a per-user open-objects cache key. A found path is kept
		/// in m_sOpenedFromWorkSiteFolder, while a miss leaves it empty, so the registry is read
		/// again next time. All exceptions are swallowed and the result so far is returned.
		/// </summary>
		internal string OpenedFromWorkSiteFolder
        {
            get
            {
                if (RegistryHandler.IsOIM)
                    return "";

                Debug.Log.Add(LogType.Verbose, "Enter", "MailHandler.OpenedFromWorkSiteFolder");
                string fileLoc = string.Empty;
                try
                {
                    if (string.Empty == m_sOpenedFromWorkSiteFolder)
                    {
                        string conversationIndex = mailItem.ConversationIndex;
                        if (!string.IsNullOrEmpty(conversationIndex))
                        {
                            Microsoft.Win32.RegistryKey cache = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\FileSite\\OpenObjectsCache");
                            if ( null != cache )
                            {
                                object o = cache.GetValue(conversationIndex); 
                                if (null != o)
                                    m_sOpenedFromWorkSiteFolder = o as string;

                                cache.Close();
                            }
                        }
                    }

                    fileLoc = m_sOpenedFromWorkSiteFolder;
					}
				catch { }
                Debug.Log.Add(LogType.Verbose, "Exit", "MailHandler.OpenedFromWorkSiteFolder");
                return fileLoc;
            }
        }
        #endregion  // Public Properties

        #region Delete Methods

        /// <summary>
        /// If MessageID has not been read before the delete, the log line reads it from the deleted
        /// item, and GetUniqueMessageID falls back to an empty ID on failure.
        /// </summary>
        internal void Delete()
        {
            // delete Outlook item from Outlook folder
            try
            {
                ((Outlook._MailItem)mailItem).Delete();
                Debug.Log.Add(LogType.Info, "ItemProcess: Deleted Email - " + MessageID, "MailHandler");
            }
            catch (Exception e)
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.Delete -" + e.Message + "-" + e.StackTrace, "MailHandler");
            } 
        }

        /// <summary>
        /// Returns true only when fileName existed and was deleted. A null or invalid path makes
        /// FileInfo throw, which is logged and gives false.
        /// </summary>
        public bool DeleteLocalFile()
        {
            try
            {
                FileInfo fi = new FileInfo(fileName);

                if (fi.Exists)
                {
                    File.Delete(fileName);
                    Debug.Log.Add(LogType.Info, "ItemProcess: Deleted (" + fileName + ") - " + MessageID, "MailHandler");
                    return true;
                }

                return false;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.DeleteLocalFile -" + e.Message + "-" + e.StackTrace, "MailHandler");
                return false;
            } 
        }

        /// <summary>
        /// Refuses to delete a file whose lines are all blank or which has no lines, and returns
        /// false. Reading stops at the first non-blank line.
        /// </summary>
        public bool DeleteLocalFile(string fName)
        {
            try
            {
                FileInfo fi = new FileInfo(fName);

                using (StreamReader txtReader = new StreamReader(fName))
                {
                    bool Empty = true;
                    while (!txtReader.EndOfStream)
                    {
                        string line = txtReader.ReadLine().Trim();
                        if (line != "")
                        {
                            Empty = false;
                            break;
                        }
                    }

                    if (Empty)
                    {
                        Debug.Log.Add(LogType.Error, "ItemProcess (LocalDelete): WARNING Unable to Delete (" + fName + ") - Email is empty", "MailHandler");
                        return false;
                    }
                }

                // Reached only after the using block has closed the reader, so the file is no
                // longer held open. A missing file has already failed in the StreamReader
                // constructor and returned false from the catch.
                if (fi.Exists)
                {
                    File.Delete(fName);
                    Debug.Log.Add(LogType.Verbose, "ItemProcess (LocalDelete): Deleted (" + fName + ") - " + MessageID, "MailHandler");
                    return true;
                }

                return false;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.DeleteLocalFile (LocalDelete) -" + e.Message + "-" + e.StackTrace, "MailHandler");
                return false;
            } 
        }
        #endregion  // Delete methods

        #region Helpers
        /// <summary>
        /// Strips every listed character, spaces included, so "Re: a/b?" becomes "Reab". A null
        /// Subject throws inside the try and yields "".
        /// </summary>
        private string CheckString(string Subject)
        {
            try
            {
                //Remove problematic characters that can be history.
                Subject = Subject.Replace("/", "");
                Subject = Subject.Replace(" ", ""); 
                Subject = Subject.Replace("\\", "");
                Subject = Subject.Replace("|", "");
                Subject = Subject.Replace("?", "");
                Subject = Subject.Replace(":", "");
                Subject = Subject.Replace("*", "");
                Subject = Subject.Replace("<", "");
                Subject = Subject.Replace(">", "");
                Subject = Subject.Replace("\"", "");
                return Subject;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.CheckString -" + e.Message + "-" + e.StackTrace, "MailHandler");
                return "";
            } 
        }

        /// <summary>
        /// Returns the text between each '[' and the following ']'. The array starts with one slot
        /// per '[' piece and loses its last slot for each piece that is empty or has no ']'. Filled
        /// entries always sit at indices 0..cnt-1, so only unfilled slots are dropped. For example,
        /// "[A] hi [B.C] x" splits into "", "A] hi ", "B.C] x", which gives {"A", "B.C"}. A null
        /// input returns null.
        /// </summary>
        internal static string[] CheckBoxSubjectForCustom(string checkSubject)
        {
            // take the string passed in and split it into an arrary by the "[" character
            try
            {
                string[] arrSubject = checkSubject.Split('[');
                int cnt = 0;
                string[] arrCustom = new string[arrSubject.Length];

                foreach (string str in arrSubject)
                {
                    if (str.Length > 0)
                    {
                        //now look for the ending bracket "]"
                        int stop2 = str.IndexOf(']');
                        if (stop2 != -1)
                        {
                            cnt++;

                            // now stuff it into the array
                            arrCustom[cnt - 1] = str.Substring(0, stop2);
                        }
                        else
                        { // file into temp array
                            string[] tmpArray = new string[arrCustom.Length - 1];

                            for (int i = 0; i < tmpArray.Length; i++)
                            {
                                tmpArray[i] = arrCustom[i];
                            }
                            arrCustom = tmpArray;
                        }
                    }
                    else
                    { // file into temp array
                        string[] tmpArray = new string[arrCustom.Length - 1];

                        for (int i = 0; i < tmpArray.Length; i++)
                        {
                            tmpArray[i] = arrCustom[i];
                        }
                        arrCustom = tmpArray;
                    }
                }

                return arrCustom;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.CheckBoxSubjectForCustom -" + e.Message + "-" + e.StackTrace, "MailHandler");
                return null;
            } 
        }

        #endregion

        #region Property Methods
        /// <summary>
        /// Binds m_oSafeMail only for this write and then unbinds it. Exceptions propagate to the
        /// caller, and nothing is written if the wrapper cannot be created.
        /// </summary>
        internal void SetProperty(int nPropTag, Object Value)
        {
            if (m_oSafeMail == null)
                m_oSafeMail = RedemptionLoader.new_SafeMailItem();

            if (m_oSafeMail != null) 
            {
                m_oSafeMail.Item = mailItem;
                m_oSafeMail[nPropTag] = Value;
                m_oSafeMail.Item = null;
            }
        }

        /// <summary>
        /// Appends "(client:matter)" to the end of the body. Nothing is stamped when the lowercased
        /// client is in the ignore list, the list starts with "*", either value is empty, or the
        /// trimmed body already ends with the same tag ignoring case. Client "ABC" and matter "123"
        /// give "(ABC:123)". Failures, including a null client, are logged only.
        /// </summary>
        internal void StampClientMatterTag(string client, string matter)
        {
            try
            {
                if (m_oSafeMail == null)
                    m_oSafeMail = RedemptionLoader.new_SafeMailItem();

                if (m_oSafeMail != null && mailItem != null)
                {
                    List<string> listIgnoreClientValues = RegistryHandler.getFilingClientValuesToIgnore();
                    if (listIgnoreClientValues.Contains(client.ToLower()))
                    {
                        return;
                    }

                    if (listIgnoreClientValues.Count > 0 && listIgnoreClientValues[0] == "*")
                    {
                        Debug.Log.Add(LogType.Debug, "StampClientMatterTag Ignore all Client Matter tags", "MailHandler");
                        return;
                    }

                    if (client.Length > 0 && matter.Length > 0)
                    {
                        string clientMatter = "(" + client + ":" + matter + ")";
                        string myBody = mailItem.Body.ToLower().Trim();
                        if (myBody.EndsWith(clientMatter.ToLower()))
                            return;

                        // Detects whether the body already ends with some other tag of the same
                        // shape. Only when none is found is an extra blank line added before the
                        // new tag, so consecutive tags stay on adjacent lines.
                        Regex reTag = new Regex(@"\([A-Za-z0-9]+:[0-9]+\)$");
                        Match match = reTag.Match(myBody);

                        if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatHTML)
                        {
                            // The tag goes in just before the closing body element. If there is no
                            // "</body>", tagPos is -1, Substring throws, and the body is left
                            // unchanged.
                            int tagPos = mailItem.HTMLBody.ToLower().IndexOf("</body>");
                            StringBuilder newBody = new StringBuilder(mailItem.HTMLBody.Substring(0, tagPos) + "<br>");
                            if (!match.Success)
                                newBody.Append(@"<br>");

                            newBody.Append(clientMatter);
                            newBody.Append(mailItem.HTMLBody.Substring(tagPos, mailItem.HTMLBody.Length - tagPos));
                            mailItem.HTMLBody = newBody.ToString();
                        }
                        else if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatRichText)
                        {
                            // Goes through the SafeMail property so the cached wrapper is created
                            // before it is used.
                            SafeMail.Item = mailItem;
                            if (safeItem.RTFBody != null)
                            {
                                // The new body is the RTF up to position tagPos - 1, then the
                                // fixed RTF groups plus the tag, then everything from the last
                                // "}}" onward.
                                int tagPos = safeItem.RTFBody.LastIndexOf("}}");
                                string defaultData = "{\\rtlch\\fcs1 \\af0 \\ltrch\\fcs0 \\insrsid2102133 \\par }{\\rtlch\\fcs1 \\af0 \\ltrch\\fcs0 \\insrsid14764562 \\par }";
                                string rtlch = "{\\rtlch\\fcs1 \\af0 \\ltrch\\fcs0 \\insrsid2176674 ";
                                string insert = defaultData + rtlch + clientMatter + " }";
                                StringBuilder newRTFBody = new StringBuilder(safeItem.RTFBody.Substring(0, (tagPos - 1)) + insert);
                                newRTFBody.Append(safeItem.RTFBody.Substring(tagPos, safeItem.RTFBody.Length - tagPos));
                                safeItem.RTFBody = newRTFBody.ToString();
                            }
                        }
                        else if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatPlain)
                        {
                            // Plain text: a newline, a second newline when no existing tag was
                            // matched, and then the tag are appended to the body.
                            StringBuilder textBody = new StringBuilder(Environment.NewLine);
                            if (!match.Success)
                                textBody.Append(Environment.NewLine);

                            textBody.Append(clientMatter);
                            mailItem.Body = mailItem.Body + textBody.ToString();
                        }
                    }
                }
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.StampIT -" + e.Message + "-" + e.StackTrace, "MailHandler");
            }
        }

        /// <summary>
        /// Resolves PropertyName in the m_strNamedPropId property set to a tag through
        /// GetIDsFromNames and writes Value there, binding m_oSafeMail only for the call. Failures
        /// are logged and swallowed.
        /// </summary>
        internal void AddCustomProperty(string PropertyName, Outlook.OlUserPropertyType Type, object Value)
        {
            try
            {
                try
                {
                    if (m_oSafeMail == null)
                        m_oSafeMail = RedemptionLoader.new_SafeMailItem();

                    int nPropTag = 0;

                    if (m_oSafeMail != null && mailItem != null)
                    {
                        m_oSafeMail.Item = mailItem;
                        String strCC = m_oSafeMail.CC;

                        nPropTag = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);
                        m_oSafeMail[nPropTag] = Value;
                        
                        m_oSafeMail.Item = null;
                    }
                }
                catch (Exception e1)
                {
                    Debug.Log.Add(LogType.Error, "ERROR: MailHandler.AddCustomProperty (NamedProperty) - " + e1.Message + e1.StackTrace, "MailHandler");
                }
            }
            catch (Exception e2) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: MailHandler.AddCustomProperty -" + e2.Message + "-" + e2.StackTrace, "MailHandler");
            } 
        }

        /// <summary>
        /// Shifts the time by one hour when its daylight-saving state differs from the current one.
        /// For example, a July (summer-time) timestamp read in January (no summer time) is moved
        /// one hour earlier.
        /// </summary>
        internal DateTime CheckDate(DateTime Date)
        {
            try
            {
                if (Date.IsDaylightSavingTime() && !DateTime.Now.IsDaylightSavingTime())
                    return Date.AddHours(-1);
                else if (!Date.IsDaylightSavingTime() && DateTime.Now.IsDaylightSavingTime())
                    return Date.AddHours(1);
                else
                    return Date;
            }
            catch
            {
                return Date;
            }
        }

        /// <summary>
        /// Compares the text exactly against localized resource strings, which are resolved under
        /// the current UI culture. Any unmatched text or failure gives olNoFlagIcon.
        /// </summary>
        public static OlFlagIcon FlagColour(string Color)
        {
            try
            {
                if (Color == WorkSiteEmailManagement.Properties.Resources.outGreen)
                    return OlFlagIcon.olGreenFlagIcon;
                else if (Color == WorkSiteEmailManagement.Properties.Resources.outBlue)
                    return OlFlagIcon.olBlueFlagIcon;
                else if (Color == WorkSiteEmailManagement.Properties.Resources.outOrange)
                    return OlFlagIcon.olOrangeFlagIcon;
                else if (Color == WorkSiteEmailManagement.Properties.Resources.outPurple)
                    return OlFlagIcon.olPurpleFlagIcon;
                else if (Color == WorkSiteEmailManagement.Properties.Resources.outRed)
                    return OlFlagIcon.olRedFlagIcon;
                else if (Color == WorkSiteEmailManagement.Properties.Resources.outYellow)
                    return OlFlagIcon.olYellowFlagIcon;
                else
                    return OlFlagIcon.olNoFlagIcon;
            }
            catch
            {
                return OlFlagIcon.olNoFlagIcon;
            }
        }

        /// <summary>
        /// Maps a missing, empty or unreadable property to "".
        /// </summary>
        internal string GetCustomPropertyEx(string PropertyName)
        {
            object myProperty = GetCustomProperty(PropertyName);

            if (myProperty == null)
                return "";

            return myProperty.ToString();
        }

        /// <summary>
        /// Returns the value's string form, or null when the value is missing, empty or unreadable.
        /// Because RemoveCustomProperty stores "", a removed property reads back as null. Unlike
        /// the writers, this leaves m_oSafeMail bound to the item.
        /// </summary>
        private object GetCustomProperty(string PropertyName)
        {
            try
            {
                int nPropTag = 0;
                string strProperty = "";

                try
                {
                    if (m_oSafeMail == null)
                        m_oSafeMail = RedemptionLoader.new_SafeMailItem();

                    if (m_oSafeMail != null)
                    {
                        m_oSafeMail.Item = mailItem;

                        nPropTag = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);

                        Object myObject = m_oSafeMail[nPropTag];
                        if (myObject != null)
                            strProperty = myObject.ToString();

                        if (strProperty == "")
                            return null;

                        return strProperty;
                    }
                }
                catch (Exception) 
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            return null;
        }


        /// <summary>
        /// Yes/no values are stored as text "1" or "0", so true becomes "1". If a yes/no value is
        /// not a bool, the cast throws, nothing is written and the error is swallowed silently.
        /// </summary>
        internal void SetCustomProperty(string PropertyName, Outlook.OlUserPropertyType Type, object Value)
        {
            try
            {
                if (Type == Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo)
                {
                    Type = Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText;
                    if ((bool)Value)
                        Value = "1";
                    else
                        Value = "0";
                }

                AddCustomProperty(PropertyName, Type, Value);
            }
            catch { }
        }

        /// <summary>
        /// Clears the property by writing "" instead of deleting it; GetCustomProperty treats "" as
        /// absent.
        /// </summary>
        internal void RemoveCustomProperty(string PropertyName)
        {
            try
            {
                try
                {
                    int nPropTag = 0;

                    if (m_oSafeMail == null)
                        m_oSafeMail = RedemptionLoader.new_SafeMailItem();

                    if (m_oSafeMail != null && mailItem != null)
                    {
                        m_oSafeMail.Item = mailItem;

                        nPropTag = m_oSafeMail.GetIDsFromNames(m_strNamedPropId, PropertyName);
                        m_oSafeMail[nPropTag] = "";

                        Object myObject = m_oSafeMail[nPropTag];
                        
                        m_oSafeMail.Item = null;
                    }
                }
                catch (Exception e1)
                {
                    Debug.Log.Add(LogType.Error, "ERROR: MailHandler.RemoveCustomProperty (NamedProperty) - " + e1.Message, "MailHandler");
                }
            }
            catch (Exception e2) 
            {
                Debug.Log.Add(LogType.Warning, "ERROR: MailHandler.RemoveCustomProperty -" + e2.Message + "-" + e2.StackTrace, "MailHandler");
            } 
        }
        #endregion // Property Methods

        #region Private fields
        /// <summary>
        /// Empty means no cache path has been found yet, so OpenedFromWorkSiteFolder looks it up
        /// again.
        /// </summary>
        private string m_sOpenedFromWorkSiteFolder = String.Empty;        
        #endregion

        #region MyRegion
        /// <summary>
        /// Returns true when any bracketed subject token equals the Registry.Databases value for
        /// this database's upper-cased name. Other tokens are split on '.' and passed to
        /// Dms.ResolveCustomFields, and when that succeeds the token is removed from Subject
        /// through its setter, which changes the mail item. Tokens are compared only when the
        /// database name is a key. Any failure logs and returns false.
        /// </summary>
        internal bool CheckSubjectForCustom(IManDatabase Database, DMS Dms, RegistryHandler Registry)
        {
            try
            {
                bool bFile = false;
                // this will split the string into custom elements for testing
                string[] arrayCustom = CheckBoxSubjectForCustom(Subject);
                string[] arrCustom = new string[arrayCustom.Length];
                
                for (int i = 0; i < arrayCustom.Length; i++)
                {
                    if (Registry.Databases.ContainsKey(Database.Name.ToUpper()))
                    {
                        if ((string)arrayCustom.GetValue(i) == Registry.Databases[Database.Name.ToUpper()].ToString())
                        {
                            bFile = true;
                        }
                        else // check to see if there are any other custom properties
                        {
                            string delimStr = ".";
                            string[] customProps = new string[1];

                            customProps = ((string)arrayCustom.GetValue(i)).Split(delimStr.ToCharArray());
                            if (Dms.ResolveCustomFields(Registry, customProps))
                            {
                                string value = (string)arrayCustom.GetValue(i);
                                int foundPos = Subject.IndexOf(value, 1);
                                int occurrences = 2;

                                try
                                {
                                    // Widens the removal to cover the '[' plus up to two spaces
                                    // before it. For "Hello [A.B] world", foundPos is 7, index 5
                                    // is a space and index 4 is not, so occurrences is 2. Removal
                                    // then starts at 5 and spans 7+3+1-5 = 6 characters, which
                                    // gives "Hello world".
                                    for (int j = 2; j <= 3; j++)
                                    {
                                        if (Subject.Substring(foundPos - j, 1) != " ")
                                            break;
                                        occurrences = j;
                                    }
                                }
                                catch{}

                                int removeStart = Math.Max(foundPos - occurrences, 0);
                                Subject = Subject.Remove(removeStart, (foundPos + value.Length + 1 - removeStart));
                            }
                        }
                    }
                }

                return bFile;
            }
            catch (Exception e) 
            {
                Debug.Log.Add(LogType.Error, "ERROR: EventHandler.CheckSubjectForCustom -" + e.Message + "-" + e.StackTrace, "EventHandler");
                return false;
            } 
}
        #endregion
        /// <summary>
        /// Property-set GUID passed to GetIDsFromNames for every named custom property that is
        /// read, written or cleared.
        /// </summary>
        private const string m_strNamedPropId = "{00020329-0000-0000-C000-000000000046}";
        private const uint PR_FLAG_STATUS = 277872643;
        private const uint PR_FOLLOWUP_ICON = 278200323;
    }
}
