/*
 * Wraps one Outlook message for bulk filing. SetItem binds an Outlook item and opens it through a
 * Redemption RDOSession, either by entry and store ID or by saving it to a temporary .MSG file and
 * reopening that file; most later members then read MAPI properties from m_rdoMail or
 * OutlookMailItem, so SetItem has to run first. Address helpers turn entry IDs and address entries
 * into SMTP strings and remember them in two static maps that every instance shares for the life
 * of the process. MarkItemAsQueued and MarkItemAsFiled write the named Filing* properties and swap
 * the message class, through the Outlook PropertyAccessor when the Outlook major version is above
 * 11 and otherwise through Redemption fields followed by SaveChanges. DoCleanUp, run by the next
 * SetItem and by Dispose, drops the message and deletes any temporary file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using Interop.WSMAPIEx;
using Redemption;
using MailItem = Microsoft.Office.Interop.Outlook.MailItem;
using Recipients = Microsoft.Office.Interop.Outlook.Recipients;
using Recipient = Microsoft.Office.Interop.Outlook.Recipient;
using AddressEntry = Microsoft.Office.Interop.Outlook.AddressEntry;
using OlDisplayType = Microsoft.Office.Interop.Outlook.OlDisplayType;
using OlSaveAsType = Microsoft.Office.Interop.Outlook.OlSaveAsType;
using OlUserPropertyType = Microsoft.Office.Interop.Outlook.OlUserPropertyType;
using OlExchangeStoreType = Microsoft.Office.Interop.Outlook.OlExchangeStoreType;

using BulkLoader.Properties;

namespace BulkLoader
{
	public class BulkMailItem : DisposableObject
	{
		#region Member Variables

		/// <summary>
		/// PropTag for InternetMessageId
		/// </summary>
		private const string PR_INTERNET_MESSAGE_ID = "1035001E";

		/// <summary>
		/// PropTag for Message SearchKey
		/// </summary>
		private const string PR_SEARCH_KEY = "300B0102";

		/// <summary>
		/// PropTag for Message Sensitivity
		/// </summary>
		private const string PR_SENSITIVITY = "360003";

		/// <summary>
		/// PropTag for Received By  - EMail address
		/// </summary>
		private const string PR_RECEIVED_BY_EMAIL_ADDRESS = "76001E";

		/// <summary>
		/// PropTag for Received By
		/// </summary>
		private const int PR_RECEIVED_BY_ENTRYID = 0x3F0102;

		/// <summary>
		/// PropTag for Sent On Behalf Of
		/// </summary>
		private const string PR_SENT_REPRESENTING_ENTRYID = "410102";


		/// <summary>
		/// PropTag for Store EntryId
		/// </summary>
		private const string PR_STORE_ENTRYID = "FFB0102";

		/// <summary>
		/// PropTag for MessageClass
		/// </summary>
		private const string PR_MESSAGE_CLASS = "1A001E";

		/// <summary>
		/// PropTag for Public Folder EntryId
		/// </summary>
		private const string PR_PUBLIC_FOLDER_ENTRYID = "663C0102";

        /// <summary>
        /// Static cache from an address entry ID to its SMTP address. GetSMTPAddress fills it with
        /// Outlook AddressEntry.ID keys and GetSenderSMTPAddress with sender entry IDs. Entries are
        /// never removed, so a changed address keeps its old value until the process ends. The
        /// capacity of 200 is only an initial size, not a limit.
        /// </summary>
        private static Hashtable s_mapAddressBook = new Hashtable(200);

		/// <summary>
		/// Holds the same tag value as the PR_SENT_REPRESENTING_ENTRYID hex string, but as an int,
		/// so SentByEmailAddress can index Fields with it without parsing.
		/// </summary>
		private const int PR_SENT_REPRESENTING_ENTRYID_W = 0x410102;

		/// <summary>
		/// Declare variables for MAPIUtils and RDOSession and MailItem
		/// </summary>
		private MAPIUtils m_MAPIUtils;
		/// <summary>
		/// Created per instance in the constructor. SetItemByID gives it the Outlook item's MAPI
		/// session the first time it runs, which GetMessageFromID, GetMessageFromMsgFile and the
		/// address book lookups rely on.
		/// </summary>
		private RDOSession m_rdoSession;
		/// <summary>
		/// Redemption view of the current message. It is null until SetItem succeeds and is set
		/// back to null by DoCleanUp. Members that read it without a null check throw
		/// NullReferenceException before binding; most of them catch it and log.
		/// </summary>
		public RDOMail	m_rdoMail;

		/// <summary>
		/// Object property for the outlook Item
		/// </summary>
		internal OutlookItem OutlookMailItem { get; private set; }

		/// <summary>
		/// Local variables
		/// </summary>
		private string m_sStoreID = string.Empty;
		/// <summary>
		/// Set by SetItemByID. It is also the only key MarkItemAsQueued uses when it reopens the
		/// message to read back the X-GUID.
		/// </summary>
		private string m_sEntryID = string.Empty;
		/// <summary>
		/// A new value is made on every SetItemByID call, so binding the same message twice gives
		/// two different GUIDs unless MarkItemAsQueued adopts one already stored on the message.
		/// </summary>
		private Guid m_Guid = Guid.Empty;
        /// <summary>
        /// Property set that HrGetPropTag, HrGetPropTag2 and HrSetOneProp pass to GetIDsFromNames
        /// together with names such as "FilingCount". It must match the set in the PropertyAccessor
        /// URLs, or the two write paths would store different properties.
        /// </summary>
        private const string m_sGUID = "{00020329-0000-0000-C000-000000000046}";
		/// <summary>
		/// Filled lazily by ParentEntryID the first time it is read while still empty.
		/// </summary>
		private string m_sParentEntryID = string.Empty;
		private string m_sParentFolderEntryID = string.Empty;
		/// <summary>
		/// Path of the temporary .MSG file that backs m_rdoMail, or empty. DoCleanUp deletes
		/// whatever file is at this path, including one that was passed in through
		/// SetMessageLoadLocation.
		/// </summary>
		private string m_sMessageLoadLocation = string.Empty;
		private Debug m_Log;
		/// <summary>
		/// Chooses the final step of SaveChanges: a second Redemption Save when true, and closing
		/// the Outlook item with olSave when false.
		/// </summary>
		private bool m_bInspectorWindow;
		/// <summary>
		/// Forces SetItem to use the save-to-file path even when an entry ID and a store ID are
		/// available. MessageID sets it only for the length of its own SetItem call.
		/// </summary>
		private bool m_bLocalSave;
        /// <summary>
        /// Set only around the SaveChanges call in the Redemption branch of MarkItemAsQueued. While
        /// it is true, SaveChanges skips both the Outlook Save and the Outlook Close, so changes
        /// are committed through Redemption only.
        /// </summary>
        private bool m_bSSF;
        /// <summary>
        /// Static cache from a received-by entry ID string to the addresses that
        /// ReceivedByEmailAddress derived from it. It is created by the first constructor call and
        /// shared by every later instance.
        /// </summary>
        private static Dictionary<string, List<string>> m_EntryidToSMTPMap;

		#endregion

		#region Enums

		/// <summary>
		/// Full property tags, with the property ID in the high 16 bits and the type in the low 16
		/// bits, so the values can index Fields directly without any name lookup.
		/// </summary>
		public enum MAPI_PROP : int
		{
			PR_ICON_INDEX = 0x10800003,
			PR_LAST_VERB_EXECUTED = 0x10810003,
			PR_MESSAGE_CLASS = 0x001A001E,
		}

		/// <summary>
		/// Type codes that are added to, or ORed into, the tag returned by GetIDsFromNames to form
		/// a complete tag for a named property. A mismatched type makes the read or write target a
		/// different property.
		/// </summary>
		public enum MAPI_PROP_TYPE : int
		{
			PT_SYSTIME = 0x40,
			PT_STRING8 = 0x1E,
			PT_TSTRING = 0x1F,
			PT_LONG = 0x3,
		}

		#endregion

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public BulkMailItem()
		{
			m_MAPIUtils = RedemptionLoader.new_MAPIUtils();
			m_rdoSession = RedemptionLoader.new_RDOSession();
			m_Log = Debug.SingletonDebug();

            // The map is static, so only the first instance creates it and every later instance
            // reuses the cached entries.
            if (m_EntryidToSMTPMap == null)
            {
                m_EntryidToSMTPMap = new Dictionary<string, List<string>>();
            }
        }

		#endregion Construction

		#region Properties

		/// <summary>
		/// Wrapper property for the MailItem.Session to give away the Session
		/// </summary>
		public object NameSpace
		{
			get { return this.Application.Session; }
		}

		/// <summary>
		/// Wrapper property for the MailItem.Application to give away the Application
		/// </summary>
		public Microsoft.Office.Interop.Outlook.Application Application
		{
			get
			{
				// Returns null when OutlookMailItem is not set or the COM call fails. The failure
				// is only logged, so callers must check for null themselves.
				Microsoft.Office.Interop.Outlook.Application oApplication = null;
				try
				{
					oApplication = this.OutlookMailItem.Application;
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.Application");
				}
				return oApplication;
			}
		}

		/// <summary>
		/// The Sensitivity.
		/// </summary>
		public int Sensitivity
		{
			get
			{
				// The result stays -1 when the property is absent or any step throws. The tag text
				// is parsed as hex, so "360003" becomes 0x00360003, and the field value is parsed
				// as a decimal integer.
				int lSensitivty = -1;
				try
				{
					int lPropTag = Int32.Parse(PR_SENSITIVITY, NumberStyles.HexNumber);
					object vValue = m_rdoMail.Fields[lPropTag];

					if (vValue != null)
					{
						lSensitivty = Int32.Parse(vValue.ToString());
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.Sensitivity");
				}
				return lSensitivty;
			}
		}

		/// <summary>
		/// The MessageClass property.
		/// </summary>
		public string MessageClass
		{
			get { return this.m_rdoMail.MessageClass; }
		}

		/// <summary>
		/// The Categories of the current message.
		/// </summary>
		public string Categories
		{
			get { return this.m_rdoMail.Categories; }
		}

		/// <summary>
		/// Gets and sets the EntryID of the current message.
		/// </summary>
		public string EntryID
		{
			get { return m_sEntryID; }
			set { m_sEntryID = value; }
		}

		/// <summary>
		/// The IsEmail accessor property.
		/// </summary>
		public bool IsEmail
		{
			get
			{
				// Only the IPM.DOCUMENT class, compared after ToUpper, counts as non-email; every
				// other class, including custom ones, is treated as email. SaveAs uses this flag
				// to choose between saving the whole message and saving its first attachment.
				if (m_rdoMail.MessageClass.ToUpper() != "IPM.DOCUMENT")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The DocName accessor property.
		/// </summary>
		public string DocName
		{
			get
			{
				// Redemption attachment collections are 1-based. This reads the first attachment,
				// the same one SaveAs writes for non-email items, and it throws if the item has no
				// attachments.
				return m_rdoMail.Attachments.Item(1).FileName;
			}
		}

		/// <summary>
		/// Gets and sets the StoreID of the current message.
		/// </summary>
		public string StoreID
		{
			get { return m_sStoreID; }
			set { m_sStoreID = value; }
		}

		/// <summary>
		/// Gets and sets the GUID of the current message.
		/// </summary>
		public Guid GUID
		{
			get { return m_Guid; }
			set { m_Guid = value; }
		}

		/// <summary>
		/// The ReceiveDate accessor property.
		/// </summary>
		public DateTime ReceiveDate
		{
			get { return m_rdoMail.ReceivedTime; }
		}

		/// <summary>
		/// The SentDate accessor property.
		/// </summary>
		public DateTime SentDate
		{
			get { return m_rdoMail.SentOn; }
		}

		/// <summary>
		/// Gets and Sets the subject line of the current message.
		/// </summary>
		public string Subject
		{
			get { return m_rdoMail.Subject; }
			set { m_rdoMail.Subject = value; }
		}

		/// <summary>
		/// Gets the MessageId of the current message.
		/// </summary>
		public string MessageID
		{

			get
			{
				string sMessageId = string.Empty;

				try
				{
					// When no message is bound yet, the item is bound from OutlookMailItem's
					// internal item through the temporary .MSG path, because m_bLocalSave is
					// raised for that one SetItem call. The bound message then stays in place for
					// later members.
					if (m_rdoMail == null)
					{
						m_bLocalSave = true;
						this.SetItem(OutlookMailItem.InternalItem);
						m_bLocalSave = false;
					}

					int lPropTag = Int32.Parse(PR_INTERNET_MESSAGE_ID, NumberStyles.HexNumber);
					object vValue = m_rdoMail.Fields[lPropTag];

					if (vValue != null)
					{
						// Only the part between '<' and '>' of the stored header value is kept.
						sMessageId = StringHelper.Between(vValue.ToString(), '<', '>');
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.MessageID");
				}
				try
				{
					// An empty ID is logged as a warning but still returned. The separate try
					// protects the Subject read, which throws when m_rdoMail is still null.
					if (sMessageId == "")
					{
						m_Log.Add((int)Log_Level.Error, "WARNING: MessageId is Empty for " + m_rdoMail.Subject, "MailItem.MessageID");
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, "ERROR2: " + e.Message, "MailItem.MessageID");
				}

				return sMessageId;
			}
		}

		/// <summary>
		/// Gets the SearhKey of the current message.
		/// </summary>
		public string SearhKey
		{
			get
			{
				string sSearchKey = string.Empty;

				try
				{
					// The binary value comes back as uppercase hex with two digits per byte,
					// through MapiBinaryPropValToString. When the property is missing, both error
					// messages are logged and an empty string is returned.
					int lPropTag = Int32.Parse(PR_SEARCH_KEY, NumberStyles.HexNumber);
					object vValue = m_rdoMail.Fields[lPropTag];

					if (vValue != null)
					{
						sSearchKey = this.MapiBinaryPropValToString(vValue);
					}
					else
					{
						m_Log.Add((int)Log_Level.Error, "ERROR: Missing Search Fields in the collection", "MailItem.SearyKey");
					}
					if (sSearchKey == string.Empty)
					{
						m_Log.Add((int)Log_Level.Error, "ERROR: Missing Search Key", "MailItem.SearyKey");
					}

				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.SearyKey");
				}
				return sSearchKey;
			}
		}

		/// <summary>
		/// Gets the ParentFolderEntryID of the current message.
		/// </summary>
		public string ParentFolderEntryID
		{
			get
			{
				string sParentFolderEntryID = string.Empty;
				Microsoft.Office.Interop.Outlook.MAPIFolder ParentItem = null;
				Redemption.MAPIFolder rdoParent = null;

				try
				{
					// Reads the public-folder entry ID tag from the Outlook parent folder through
					// a Redemption MAPIFolder that shares the same MAPI object. A folder without
					// that property gives an empty string, and GetSmartParentFolderEntryID then
					// falls back to ParentEntryID.
					int lPropTag = Int32.Parse(PR_PUBLIC_FOLDER_ENTRYID, NumberStyles.HexNumber);

					ParentItem = (this.OutlookMailItem.Parent) as Microsoft.Office.Interop.Outlook.MAPIFolder;
					rdoParent = RedemptionLoader.new_MAPIFolder();
					rdoParent.SetMAPIOBJECT(ParentItem.MAPIOBJECT);

					object vValue = rdoParent.Fields[lPropTag];

					if (vValue != null)
					{
						sParentFolderEntryID = this.MapiBinaryPropValToString(vValue);
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.ParentFolderEntryID");
				}
				finally
				{
					// Both COM wrappers are released in finally, so they are freed on the failure
					// path as well as on success.
					if (rdoParent != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(rdoParent);
						rdoParent = null;
					}
					if (ParentItem != null)
					{
						System.Runtime.InteropServices.Marshal.ReleaseComObject(ParentItem);
						ParentItem = null;
					}
				}
				return sParentFolderEntryID;
			}
		}

		/// <summary>
		/// Gets the ConversationIndex of the current message.
		/// </summary>
		public string ConversationIndex
		{
			get
			{
				return this.OutlookMailItem.ConversationIndex;
			}
		}

		/// <summary>
		/// Gets the "Received by" of the current message.
		/// </summary>
		public string ReceivedBy
		{

			get
			{
				string senderName = "";
				RDOAddressBook addrBook = null;
				RDOAddressEntry addrEntryReceipent = null;

				try
				{
					if (this.m_rdoMail != null)
					{
						// The tag is already an int here, so no hex parsing is needed.
						// HrArrayToString turns the binary entry ID into the string form that
						// GetAddressEntryFromID takes.
						object receivedBy = this.m_rdoMail.Fields[PR_RECEIVED_BY_ENTRYID];
						if (receivedBy != null)
						{
							string dataReceivedBy = this.m_MAPIUtils.HrArrayToString(receivedBy);
							if (dataReceivedBy != null && dataReceivedBy.Length > 0 && this.m_rdoSession != null)
							{
								addrBook = this.m_rdoSession.AddressBook;
								if (addrBook != null)
								{
									addrEntryReceipent = addrBook.GetAddressEntryFromID(dataReceivedBy);
									if (addrEntryReceipent != null)
									{
										if (addrEntryReceipent.NTAccountName != null && addrEntryReceipent.NTAccountName.Length > 0)
										{
											senderName = StringHelper.RightOfRightmostOf(addrEntryReceipent.NTAccountName,'\\');
											m_Log.Add((int)Log_Level.Error, "**NTAccount Name: " + addrEntryReceipent.NTAccountName +
												"  **Account Name: " + senderName, "MailItem.ReceivedBy");
										}
										else if (addrEntryReceipent.SMTPAddress != null && addrEntryReceipent.SMTPAddress.Length > 0)
										{
											senderName = StringHelper.LeftOfRightmostOf(addrEntryReceipent.SMTPAddress,'@');
										}
									}
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message + " - " + e.StackTrace, "MailItem.ReceivedBy");
				}
				finally
				{
					if (addrBook != null)
					{
						Marshal.ReleaseComObject(addrBook);
						addrBook = null;
					}
					if (addrEntryReceipent != null)
					{
						Marshal.ReleaseComObject(addrEntryReceipent);
						addrEntryReceipent = null;
					}
				}
				return senderName;
			}
		}

        /// <summary>
        /// Resolves the sent-representing entry ID through the session address book and appends to
        /// sAddresses, in this order, the SMTP address and then a made-up "account@organization"
        /// address when the canonical address contains "/O=". The list is appended to and never
        /// cleared. The return value is the account part of the NT name, or an empty string.
        /// </summary>
        public string SentByEmailAddress(ref List<string> sAddresses)
        {
            m_Log.Add((int)Log_Level.Detailed, "SentByEmailAddress begins @@@@@", "MailItem");
            string senderName = "";
            try
            {
                if (this.m_rdoMail != null)
                {
                    object receivedBy = this.m_rdoMail.Fields[PR_SENT_REPRESENTING_ENTRYID_W];
                    if (receivedBy != null)
                    {
                        string dataReceivedBy = this.m_MAPIUtils.HrArrayToString(receivedBy);
                       
                        if (dataReceivedBy != null && dataReceivedBy.Length > 0 && this.m_rdoSession != null)
                        {
                            RDOAddressBook addrBook = this.m_rdoSession.AddressBook;
                            if (addrBook != null)
                            {
                                RDOAddressEntry addrEntryReceipent = addrBook.GetAddressEntryFromID(dataReceivedBy);
                                if (addrEntryReceipent != null)
                                {
                                    string smtpAddress = addrEntryReceipent.SMTPAddress;
                                    sAddresses.Add(smtpAddress);

									m_Log.Add((int)Log_Level.Error, "Email Received by (Name): " + addrEntryReceipent.Name, "");

									m_Log.Add((int)Log_Level.Error, "Email Received by (SMTPAddress): " + smtpAddress, "");
                                    
                                    if(addrEntryReceipent.NTAccountName != null && addrEntryReceipent.NTAccountName.Length > 0)
                                    {
                                        senderName = StringHelper.RightOfRightmostOf(addrEntryReceipent.NTAccountName,'\\');
                                        m_Log.Add((int)Log_Level.Error, "Email Received by (NTAccount Name): " + addrEntryReceipent.NTAccountName, "");

                                    }
                                    
                                    string cannonicalAddress = addrEntryReceipent.Address;
                                    m_Log.Add((int)Log_Level.Error, "Email Received by (Canonical Address): " + cannonicalAddress, "");

                                    // Worked example: for an Address such as
                                    // "/O=ORG1/OU=SITE/CN=..." the start index moves just past
                                    // "/O=", iIndex1 finds the next '/', and with the account
                                    // "user1" the appended entry is "user1@ORG1". With no NT
                                    // account name, the entry starts with '@'.
                                    int iIndex = cannonicalAddress.IndexOf("/O=");
                                    if (-1 != iIndex)
                                    {
                                        iIndex += 3;
                                        int iIndex1 = cannonicalAddress.IndexOf("/", iIndex);

                                        sAddresses.Add(senderName + "@" + cannonicalAddress.Substring(iIndex, iIndex1 - iIndex));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add((int)Log_Level.Error, e.Message + " - " + e.StackTrace, "MailItem.ReceivedBy");
            }
            finally
            {
            }
            m_Log.Add((int)Log_Level.Detailed, "SentByEmailAddress ends @@@@@", "MailItem");
            return senderName;
        }
		/// <summary>
		/// Does the same resolution as SentByEmailAddress, but for the received-by entry ID, and
		/// uses the static m_EntryidToSMTPMap as a memo keyed by the entry ID string. The session
		/// address book is consulted only on a cache miss.
		/// </summary>
		public string ReceivedByEmailAddress(ref List<string> sAddresses)
        {
            m_Log.Add((int)Log_Level.Detailed, "ReceivedByEmailAddress begins @@@@@", "MailItem");
			string senderName = "";

			try
			{
				if (this.m_rdoMail != null)
				{
					object receivedBy = this.m_rdoMail.Fields[PR_RECEIVED_BY_ENTRYID];
                    m_Log.Add((int)Log_Level.Detailed, "get PR_RECEIVED_BY_ENTRYID @@@@@", "MailItem");

					if (receivedBy != null)
					{
						string dataReceivedBy = this.m_MAPIUtils.HrArrayToString(receivedBy);
						if (dataReceivedBy != null && dataReceivedBy.Length > 0)
                        {
                            List<string> smtpAddresses = null;
                            if (m_EntryidToSMTPMap.ContainsKey(dataReceivedBy))
                            {
                                smtpAddresses = m_EntryidToSMTPMap[dataReceivedBy];
                            }

                            // On a cache hit, the stored addresses are appended and the method
                            // returns an empty string at once. So only the first lookup of a given
                            // entry ID in the process returns the account name.
                            if (smtpAddresses != null)
                            {
                                foreach (string x in smtpAddresses)
                                {
                                    sAddresses.Add(x);
                                }
                                return senderName;
                            }

                            if (this.m_rdoSession != null)
                            {
							    RDOAddressBook addrBook = this.m_rdoSession.AddressBook;

                                m_Log.Add((int)Log_Level.Detailed, "get address book @@@@@", "MailItem");

							    if (addrBook != null)
							    {
                                    RDOAddressEntry addrEntryReceipent = addrBook.GetAddressEntryFromID(dataReceivedBy);

                                    m_Log.Add((int)Log_Level.Detailed, "get convert entryid to address @@@@@", "MailItem");
                                    
                                    if (addrEntryReceipent != null)
								    {
									    string smtpAddress = addrEntryReceipent.SMTPAddress;

                                        m_Log.Add((int)Log_Level.Detailed, "get smtp @@@@@", "MailItem");
                                        
                                        sAddresses.Add(smtpAddress);

                                        // The cached list starts with the SMTP address, and the
                                        // made-up address is added to it further down, so later
                                        // hits reproduce both entries in the same order as this
                                        // first call.
                                        smtpAddresses = new List<string>();
                                        smtpAddresses.Add(smtpAddress);
                                        m_EntryidToSMTPMap[dataReceivedBy] = smtpAddresses;

                                        m_Log.Add((int)Log_Level.Error, "Email Received by (Name): " + addrEntryReceipent.Name, "");

                                        m_Log.Add((int)Log_Level.Error, "Email Received by (SMTPAddress): " + smtpAddress, "");
									
									    if (addrEntryReceipent.NTAccountName != null && addrEntryReceipent.NTAccountName.Length > 0)
									    {
										    senderName = StringHelper.RightOfRightmostOf(addrEntryReceipent.NTAccountName, '\\');
										    m_Log.Add((int)Log_Level.Error, "Email Received by (NTAccount Name): " +
											    addrEntryReceipent.NTAccountName, "");
									    }
                            		
									    string cannonicalAddress = addrEntryReceipent.Address;
									    m_Log.Add((int)Log_Level.Error, "Email Received by (Canonical Address): " + cannonicalAddress, "");

									    int iIndex = cannonicalAddress.IndexOf("/O=");
									    if (-1 != iIndex)
									    {
										    iIndex += 3;
										    int iIndex1 = cannonicalAddress.IndexOf("/", iIndex);
                                            string sReceivedBy = senderName + "@" + cannonicalAddress.Substring(iIndex, iIndex1 - iIndex);
										    sAddresses.Add(sReceivedBy);

                                            smtpAddresses.Add(sReceivedBy);
									    }
								    }
							    }
                            }
						}
					}
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message + " - " + e.StackTrace, "MailItem.ReceivedBy");
			}
			finally
			{
			}
            m_Log.Add((int)Log_Level.Detailed, "ReceivedByEmailAddress ends @@@@@", "MailItem");
			return senderName;
		}
		/// <summary>
		/// Gets the "Sent on behalf of" of the current message.
		/// </summary>
		public string SentOnBehalfOf
		{
			get
			{
				// Each byte of the binary entry ID becomes one char. The text after the last '='
				// is kept, and NUL chars are trimmed from both ends. For example, bytes spelling
				// "...CN=user1" followed by a NUL give "user1".
				string sendBehalfOf = "";

				try
				{
					StringBuilder sbEmailAddressString = new StringBuilder();
					int lSentRepresentingEntryIdTag = Int32.Parse(PR_SENT_REPRESENTING_ENTRYID, NumberStyles.HexNumber);

					object vSentRepresentingEntryIdValue = m_rdoMail.Fields[lSentRepresentingEntryIdTag];

					if (vSentRepresentingEntryIdValue != null)
					{
						object[] arrBinaryData1 = vSentRepresentingEntryIdValue as object[];
						int iArraySize1 = arrBinaryData1.Length;

						object[] arrConvertedEmailAddress1 = new object[iArraySize1];

						for (int i = 0; i < iArraySize1; i++)
						{
							object valueString1 = (char)Convert.ToInt32(arrBinaryData1[i].ToString());
							arrConvertedEmailAddress1[i] = valueString1;
							sbEmailAddressString.Append(valueString1);
						}

						//Making sure the conversion is proper
						if (sbEmailAddressString != null && sbEmailAddressString.Length > 0)
						{
							// If there is no '=', the result depends on how StringHelper handles a
							// missing separator; whatever comes back is used as long as it is not
							// null.
							string sendBehalfOfUser = StringHelper.RightOfRightmostOf(sbEmailAddressString.ToString(), '=');

							if (sendBehalfOfUser != null)
							{
								sendBehalfOf = sendBehalfOfUser.Trim('\0');
							}
						}
					}

				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.SentOnBehalfOf");
				}
				return sendBehalfOf;
			}
		}

		/// <summary>
		/// Gets the ParentEntryID of the current message.
		/// </summary>
		private string ParentEntryID
		{

			get
			{
				// Reads the value once from OutlookMailItem and caches it. An empty value is read
				// again on each call until it is non-empty.
				if ((this.OutlookMailItem != null) && (m_sParentEntryID == string.Empty))
				{
					m_sParentEntryID = this.OutlookMailItem.ParentEntryID;
				}

				return m_sParentEntryID;
			}
		}

		/// <summary>
		/// Gets the store EntryID of the current message.
		/// </summary>
		public string MessageStoreEntryID
		{

			get
			{
				// Builds a hex string of the store entry ID. Unlike MapiBinaryPropValToString, it
				// uses {0:X} without padding, so the bytes 0x0A and 0x1B give "A1B" rather than
				// "0A1B".
				string sMsgStoreEntryID = string.Empty;
				try
				{
					StringBuilder sbEntryIDString = new StringBuilder();

					int lPropTag = Int32.Parse(PR_STORE_ENTRYID, NumberStyles.HexNumber);

					object vEntryIDValue = m_rdoMail.Fields[lPropTag];

					if (vEntryIDValue != null)
					{
						object[] arrBinaryData = vEntryIDValue as object[];
						int iArraySize = arrBinaryData.Length;

						object[] arrConvertedEntryID = new object[iArraySize];

						for (int i = 0; i < iArraySize; i++)
						{
							int valueInt = Convert.ToInt32(arrBinaryData[i].ToString());
							string valueString = string.Format("{0:X}", valueInt);

							arrConvertedEntryID[i] = valueString;
							sbEntryIDString.Append(valueString);
						}

						sMsgStoreEntryID = sbEntryIDString.ToString();
					}
				}
				catch (Exception e)
				{
					m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.MessageStoreEntryID");
				}
				return sMsgStoreEntryID;
			}
		}

		public bool HasAttachments
		{
			get
			{
				// First checks PR_HASATTACH through a SafeMailItem wrapped around m_rdoMail. When
				// that is missing or false, it counts the attachments instead. Any exception, for
				// example when no message is bound, gives false.
				bool retVal = false;
				try
				{
					Redemption.SafeMailItem oSafeRDOMail = RedemptionLoader.new_SafeMailItem();
					oSafeRDOMail.Item = this.m_rdoMail;
					int iProp = Convert.ToInt32(0x0E1B000B);    // PR_HASATTACH
					object oData = oSafeRDOMail.Fields[iProp];
					if (oData != null)
					{
						if (Convert.ToBoolean(oData))
						{
							retVal = true;
						}
					}
					if (retVal == false)
					{
						Redemption.Attachments oAttachments = oSafeRDOMail.Attachments;
						if (oAttachments != null)
						{
							if (oAttachments.Count > 0)
							{
								retVal = true;
							}
						}
					}
				}
				catch (Exception)
				{
				}
				return retVal;
			}
		}

		/// <summary>
		/// Gets the BCC of the current message.
		/// </summary>
		public string BCC
		{
			get
			{
				return m_rdoMail.BCC;
			}
		}

		/// <summary>
		/// Gets the CC of the current message.
		/// </summary>
		public string CC
		{
			get
			{
				return m_rdoMail.CC;
			}
		}
        public bool IsSubDomainEmailAddress(string strAddress, ref List<string> EMailDomains)
        {
            bool result = false;
            try
            {
				foreach(string strSubDomain in EMailDomains)        
                {
                    if(strAddress.Trim().EndsWith(strSubDomain.Trim()))
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch ( Exception )
            {

            }
            return result;
        }
		/// <summary>
		/// Builds a semicolon-separated suggestion list. External addresses come first, then
		/// internal To recipients, then other internal recipients. BCC recipients, the current user
		/// and addresses matched by EMailDomains are skipped. "Internal" means the address contains
		/// the current user's domain suffix. Exchange ("ex") entries are set aside and resolved in
		/// a second pass. Any exception is logged and returns whatever has been joined so far,
		/// usually an empty string.
		/// </summary>
		public string GetRecipientsLists(ref List<string> EMailDomains)
		{
			string sRecipientLists = "";

            MailItem mailItem = null;
			string myEmail = "";
			string sSenderAddress = "";

			string strSuffix = "";
			List<string> tmpSendTo = new List<string>();
			List<string> tmpInternalTo = new List<string>();
			List<string> tmpExternalTo = new List<string>();

			bool bIsSenderInternal = false;
			int lMaxRecipients = 0;
			int lRecipientCount = 0;

			try
			{
				if (!OutlookMailItem.IsMail)
				{
					return sSenderAddress;
				}

				mailItem = (MailItem)OutlookMailItem.InternalItem;

				if(mailItem == null )
				{
					return "";
				}

				// Cap taken from the registry; it limits the external count in the loops and the
				// final list size, as traced below.
				lMaxRecipients = RegistryHelper.SingletonRegistryHelper().MaxRecipientsForSuggestion;

				myEmail = GetCurrentOutlookUser();
				
				// The suffix is the text after the first '@' of the user's SMTP address. With no
				// '@', strSuffix stays empty, and since Contains("") is true, every address then
				// counts as internal.
				int iEMailDomain = myEmail.IndexOf('@');
				if(iEMailDomain>0)
				{
					strSuffix = myEmail.Substring(iEMailDomain + 1);
				}

				// An external sender is added first. An internal sender who is not the current
				// user is appended after the recipient loops instead.
				sSenderAddress = GetSenderSMTPAddress();

				//check whether it's an internal mail
				if (sSenderAddress.Contains(strSuffix))
				{
					bIsSenderInternal = true;
				}					

				//always add senders address in send to to make sure one always get lower score
				if (!bIsSenderInternal && !string.IsNullOrEmpty(sSenderAddress))
				{
					tmpSendTo.Add(sSenderAddress);
				}

				//Start adding recipients
				Recipients oRecipients = mailItem.Recipients;
				// Outlook collections are 1-based, so the index runs from 1 to Count.
				if (oRecipients != null && 1 <= oRecipients.Count)
				{
					int i = 1;
					List<Recipient> lObjects = new List<Recipient>();
				

					for (; lRecipientCount < lMaxRecipients && i <= oRecipients.Count; ++i)
					{
						Recipient oRecipient = oRecipients[i];
						if (oRecipient != null)
						{
							// In Outlook's recipient types 3 is BCC, which is skipped, and 1
							// further down is To. Entries without an address type are skipped as
							// well.
							if (3 != oRecipient.Type &&
								 oRecipient.AddressEntry != null &&
								 oRecipient.AddressEntry.Type != null)
							{
								// Exchange entries are deferred so that the cheaper SMTP entries
								// fill the cap first; the second loop resolves them with the same
								// rules.
								if (oRecipient.AddressEntry.Type.ToLower() == "ex")
								{
									lObjects.Add(oRecipient);
									continue;
								}

								string sTempSMTP = "";

								sTempSMTP = GetSMTPAddress(oRecipient.AddressEntry, ref m_Log);

                                if (sTempSMTP == myEmail)
                                {
                                    continue;
                                }

								if (IsSubDomainEmailAddress(sTempSMTP, ref EMailDomains))
								{
									continue;
								}

								// Internal addresses are only collected and don't use up
								// lRecipientCount. Once the external count plus the internal lists
								// reach the cap, the scan stops.
								if (sTempSMTP.Contains(strSuffix))
								{
									if (1 == oRecipient.Type)
									{
										if (!tmpInternalTo.Contains(sTempSMTP))
										{
											tmpInternalTo.Add(sTempSMTP);
										}
									}
									else
										if (!tmpExternalTo.Contains(sTempSMTP))	
										{
											tmpExternalTo.Add(sTempSMTP);
										}

									int lCount = tmpInternalTo.Count + tmpExternalTo.Count;
									if (lRecipientCount + lCount >= lMaxRecipients)
									{
										break;
									}
								}
								else
								{
									// When one slot is left and the sender is internal, the scan
									// stops so that slot is kept for the sender appended after the
									// loops.
									if (lRecipientCount == lMaxRecipients - 1 && bIsSenderInternal)
									{
										break;
									}
									else
									{
										tmpSendTo.Add(sTempSMTP);
										++lRecipientCount;
									}
								}
							}
						}
					}

					// Same classification as the first loop, but the cap is checked before each
					// entry, and an entry that resolves to an empty address is skipped.
					foreach(Recipient oDLRecipient in lObjects)
					{
						string sTempSMTP = "";

						int lCount = tmpInternalTo.Count + tmpExternalTo.Count;
						if (lRecipientCount + lCount >= lMaxRecipients)
						{
								break;
						}

						sTempSMTP = GetSMTPAddress(oDLRecipient.AddressEntry, ref m_Log);
						if (string.IsNullOrEmpty(sTempSMTP))
						{
							continue;
						}

						if (sTempSMTP == myEmail)
						{
							continue;
						}
						if (IsSubDomainEmailAddress(sTempSMTP, ref EMailDomains))
						{
							continue;
						}
						if (sTempSMTP.Contains(strSuffix))
						{
							if (1 == oDLRecipient.Type)
							{
								if (!tmpInternalTo.Contains(sTempSMTP))
								{
									tmpInternalTo.Add(sTempSMTP);
								}
							}
							else
							{
								if (!tmpExternalTo.Contains(sTempSMTP))
								{
									tmpExternalTo.Add(sTempSMTP);
								}
							}
						}
						else
						{
							if (lRecipientCount == lMaxRecipients - 1 && bIsSenderInternal)
							{
								break;
							}
							else
							{
								tmpSendTo.Add(sTempSMTP);
								++lRecipientCount;
							}
						}
					}

				}
				if (bIsSenderInternal && myEmail != sSenderAddress)
				{
					tmpSendTo.Add(sSenderAddress);
				}

				lRecipientCount = oRecipients.Count;

				// Internal To addresses are added until the list reaches the cap. That check runs
				// after the add, so the list can land exactly on the cap. Other internal addresses
				// are added only while the list is still below the cap.
				if (tmpSendTo.Count <= lMaxRecipients)
				{
					foreach (string sEmailAddress in tmpInternalTo)
					{
                        tmpSendTo.Add(sEmailAddress);
                        if (tmpSendTo.Count >= lMaxRecipients)
							break;
					}

					foreach (string sEmailAddress in tmpExternalTo)
					{
                        if (tmpSendTo.Count >= lMaxRecipients)
							break;
						tmpSendTo.Add(sEmailAddress);
					}

				}

				// Joins with ';' and no trailing separator, so ["a","b"] becomes "a;b".
				int lRecipientAdded = 0;
				foreach (string sEmailAddress in tmpSendTo)
				{
					if (lRecipientAdded > 0)
					{
						sRecipientLists += ";";
					}
					sRecipientLists += sEmailAddress;
					++lRecipientAdded;
				}
			}
			catch (System.Exception e)
			{
				m_Log.Add( (int)Log_Level.Critical, "Exception: " + e.ToString(), "MailItem.GetRecipientsLists" );
			}
			return sRecipientLists;
		}
		

		/// <summary>
		/// Null entries or entries without a type are logged and give an empty string. Exchange
		/// entries resolve to the primary SMTP address of the distribution list or the user; other
		/// types return Address unchanged. Only non-empty results are cached, so a failed lookup is
		/// tried again next time.
		/// </summary>
		private static string GetSMTPAddress(AddressEntry addressEntry, ref Debug oLog)
		{
			string retVal = "";

			try
			{
				if (addressEntry == null  || addressEntry.Type == null )
				{
					oLog.Add( (int)Log_Level.Critical, "AddressEntry or AddressEntry Type is NULL",
										  "BulkMailItem.GetSenderSMTPAddress" );
					return retVal;
				}

				// The cache lookup comes before the type check, so a cached entry is returned
				// without touching the Exchange objects.
				if(s_mapAddressBook.Contains(addressEntry.ID))
				{
					return s_mapAddressBook[addressEntry.ID].ToString();
				}
				if (addressEntry.Type.ToLower() == "ex")
				{
					if(addressEntry.DisplayType == OlDisplayType.olDistList)
						retVal = addressEntry.GetExchangeDistributionList().PrimarySmtpAddress;
					else
						retVal = addressEntry.GetExchangeUser().PrimarySmtpAddress;
				}
				else
				{
					retVal = addressEntry.Address;
				}

				if ( !string.IsNullOrEmpty(retVal) && !s_mapAddressBook.Contains( addressEntry.ID) )
				{
					s_mapAddressBook.Add( addressEntry.ID, retVal );
				}
			}
			catch (System.Exception e)
			{
				// unable to find the address
                oLog.Add( (int)Log_Level.Critical, "Exception: " + e.ToString(), "MailItem.GetSMTPAddress" );
            }
			return retVal;
		}
		/// <summary>
		/// Added logic to fetch the current outlook user
		/// </summary>
		/// <returns></returns>
		private string GetCurrentOutlookUser()
		{
			// Resolves the session's current user through GetSMTPAddress, so the result shares the
			// static cache. A non-MailItem internal item fails the cast, and this or any other
			// failure returns an empty string.
			string sMyEmail = "";
			Microsoft.Office.Interop.Outlook.Application oApp = null;
			Microsoft.Office.Interop.Outlook.NameSpace oNs = null;
			Microsoft.Office.Interop.Outlook.NameSpace oNs1 = null;

			try
			{
				MailItem oMailItem = (MailItem)OutlookMailItem.InternalItem;
				if (oMailItem == null)
				{
					return "";
				}
				if (oNs1 == null)
				{
					oApp = oMailItem.Application;

					//do not release the application because its from MailItem
					if (oApp != null)
					{
						oNs = oApp.GetNamespace("MAPI");
					}
				}
				else
				{
					oNs = oNs1;
				}

				if (oNs != null)
				{
					if (oNs.CurrentUser != null)
					{
						sMyEmail = GetSMTPAddress(oNs.CurrentUser.AddressEntry, ref m_Log);
					}
				}
			}
			catch (System.Exception)
			{
				
			}
			return sMyEmail;
		}
		public string GetSenderSMTPAddress()
		{
			// strPa is the MAPI tag URL used as the last resort for Exchange senders.
			string retVal = "";
			string strPa = "http://schemas.microsoft.com/mapi/proptag/0x39FE001F";

			MailItem oMailItem = null;
			try
			{
				if (!OutlookMailItem.IsMail)
				{
					return retVal;
				}

				oMailItem = (MailItem)OutlookMailItem.InternalItem;
				if (oMailItem == null)
				{
					return "";
				}

				// For an unsent item, the account the item will be sent with decides the address.
				// Sent items, or items without an account, fall through to the sender fields.
				if (oMailItem.Sent == false)
				{
					Microsoft.Office.Interop.Outlook.Account account = oMailItem.SendUsingAccount;
					if (account != null)
					{
						retVal = account.SmtpAddress;
					}
				}

				if (string.IsNullOrEmpty(retVal))
				{
					// Exchange senders are read through MAPIEx first and then through the
					// PropertyAccessor. Other sender types use SenderEmailAddress as it is.
					if (oMailItem.SenderEmailType != null && oMailItem.SenderEmailType.ToLower() == "ex")
					{
						MAPIExMessage objMapiExMessage = new Interop.WSMAPIEx.MAPIExMessage();
						objMapiExMessage.MAPIOBJECT = oMailItem.MAPIOBJECT;
						GlobalMAPIExSession.OutlookSession(oMailItem.Session);
						objMapiExMessage.Session = GlobalMAPIExSession.Instance;

						string entryID = objMapiExMessage.SenderRepresentingEntryId;
						retVal = objMapiExMessage.SenderSMTPAddress;
						objMapiExMessage.Detach();

						if (string.IsNullOrEmpty(retVal) && oMailItem.PropertyAccessor !=null)
						{
							retVal = oMailItem.PropertyAccessor.GetProperty(strPa) as string;
						}

						// A value already cached for the sender entry ID wins over the value just
						// read. Otherwise the fresh value is stored, even when it is empty.
						if ( s_mapAddressBook.Contains( entryID) )
						{
							return s_mapAddressBook[entryID].ToString();
						}

						s_mapAddressBook[entryID] = retVal;
					}
					else
						retVal = oMailItem.SenderEmailAddress;
				}
			}
			catch (System.Exception e)
			{
				m_Log.Add( (int)Log_Level.Critical, e.ToString(), "BulkMailItem.GetSenderSMTPAddress" );
			}
			return retVal;
		}
		#region Email From, To, Mailbox owner

		/// <summary>
		/// Retrieves From item for email
		/// </summary>
		public string From
		{
			get
			{
				return m_rdoMail.SenderName;
			}
		}

		/// <summary>
		/// Retrieves To list for the email
		/// </summary>
		public string SentTo
		{
			get
			{
				return m_rdoMail.To;
			}
		}

		/// <summary>
		/// Gives away the MailboxOwner for the email
		/// </summary>
		public string MailBoxOwner
		{
			get
			{
				// The received-by account name comes first; only when it is empty is the
				// sent-on-behalf name used.
				string sMailBoxOwner = this.ReceivedBy;

				if (sMailBoxOwner.Length == 0)
				{
					sMailBoxOwner = this.SentOnBehalfOf;
				}

				return sMailBoxOwner;
			}
		}

		public RDOMail MessageItem
		{
			get { return m_rdoMail; }
		}

		#endregion /* Email accessor methods */

		#endregion /* Properties */

		#region Public methods

		/// <summary>
		/// Sets the current email message based on entryid, storeid.
		/// </summary>
		/// <param name="sEntryId"></param>
		/// <param name="sStoreId"></param>
		/// <returns></returns>
		private bool SetItemByID(string sEntryId, string sStoreId)
		{
			try
			{
				// The RDO session borrows the Outlook item's MAPI session only while it has none,
				// so later bindings on this instance reuse the first one.
				if (m_rdoSession.MAPIOBJECT == null)
				{
					m_rdoSession.MAPIOBJECT = OutlookMailItem.MAPIObject;
				}  
				this.EntryID = sEntryId;
				this.StoreID = sStoreId;
				// A new GUID is made on every binding, before the lookup, so it changes even when
				// GetMessageFromID fails.
				m_Guid = Guid.NewGuid();
				m_Log.Add((int)Log_Level.Detailed, "**Dumping X-GUID for current MailItem: " + m_Guid.ToString().ToUpper(), "SetItemByID");
				
				m_Log.Add((int)Log_Level.Detailed, "m_rdoSession.GetMessageFromID begins @@@@@", "SetItemByID");
				// Returns true even when this throws, in which case m_rdoMail stays null from
				// DoCleanUp.
				m_rdoMail = m_rdoSession.GetMessageFromID(sEntryId, sStoreId);
				m_Log.Add((int)Log_Level.Detailed, "m_rdoSession.GetMessageFromID ends @@@@@", "SetItemByID");

			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, "Exception: " + e.ToString(), "SetItemByID");
			}
			return true;
		}

		/// <summary>
		/// Sets the current email message based on the outlook item.
		/// </summary>
		/// <param name="selOutlookItem"></param>
		public void SetItem(object selOutlookItem)
		{
			try
			{
				// Dropping the previous message and deleting its temporary file first lets one
				// instance be reused across many items.
				this.DoCleanUp();

				OutlookItem oOutlookItem = new OutlookItem(selOutlookItem, m_Log);

				this.OutlookMailItem = oOutlookItem;

				if (oOutlookItem != null)
				{
					string sEntryId = oOutlookItem.EntryID;
					string sStoreId = oOutlookItem.StoreID;

					//If not saving locally and the entryid and storeid are both available 
					//just refer the item using the entryid and storeid
					if (m_bLocalSave == false && !String.IsNullOrEmpty(sEntryId) && !String.IsNullOrEmpty(sStoreId))
					{
						// The ID path opens the live message in its store, so later Redemption
						// writes change the stored item.
						this.SetItemByID(oOutlookItem.EntryID, oOutlookItem.StoreID);
					}
					else
					{
						// The fallback saves a Unicode .MSG copy to the temp folder and opens that
						// file. Later writes through m_rdoMail then change the copy, and DoCleanUp
						// deletes it on the next binding.
						Redemption.SafeMailItem oSafeRDOMail = RedemptionLoader.new_SafeMailItem();

						if (oSafeRDOMail != null)
						{
							try
							{
								oSafeRDOMail.Item = selOutlookItem;

								//Call our global GetUniqueFilename especially to take care of Unique Ids
								m_sMessageLoadLocation = this.GetUniqueFileName(Path.GetTempPath());
								oSafeRDOMail.SaveAs(m_sMessageLoadLocation, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode);
								m_rdoMail = m_rdoSession.GetMessageFromMsgFile(m_sMessageLoadLocation);
							}
							catch (Exception e)
							{
								m_Log.Add((int)Log_Level.Error, "ERROR: " + e.Message, "MailItem.SetItem");
							}

							Marshal.ReleaseComObject(oSafeRDOMail);
							oSafeRDOMail = null;
						}
					}
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, "EXCEPTION: " + e.Message, "MailItem.SetItem");
			}
		}

		/// <summary>
		/// Sets the current email based on the MessageLoadLocation.
		/// </summary>
		/// <param name="sMessageLoadLocation"></param>
		/// <returns></returns>
		public bool SetMessageLoadLocation(string sMessageLoadLocation)
		{
			bool res = false;
			try
			{
				// Binds only when no message is bound and the path is not empty. A failure or an
				// exception gives false. The path is recorded, so DoCleanUp will later delete that
				// file.
				if (m_rdoMail == null  && string.Empty != sMessageLoadLocation )
				{
					m_sMessageLoadLocation = sMessageLoadLocation;
					m_rdoMail = m_rdoSession.GetMessageFromMsgFile(m_sMessageLoadLocation);
					if (m_rdoMail != null)
					{
						res = true;
					}
				}
			}
			catch
			{
			}
			return res;
		}

		#region Temp file methods

		/// <summary>
		/// Gets a temporary file.
		/// </summary>
		/// <param name="sPath"></param>
		/// <returns></returns>
		public string  GetUniqueFileName(string sPath)
		{
			string returnVal; // Return-value.
			string sFileName = string.Empty;
			string TempFilename;	// Temporary file name.
			long lCounter;

			lCounter = 1;

			DateTime dtNow = DateTime.Now;
			string sTempDateTimeFileName = dtNow.Year.ToString() + "-" +
				((dtNow.Month.ToString().Length == 1) ? "0" + dtNow.Month.ToString() : dtNow.Month.ToString()) + "-" +
				((dtNow.Day.ToString().Length == 1) ? "0" + dtNow.Day.ToString() : dtNow.Day.ToString()) + " " +
				((dtNow.Hour.ToString().Length == 1) ? "0" + dtNow.Hour.ToString() : dtNow.Hour.ToString()) + "." +
				((dtNow.Minute.ToString().Length == 1) ? "0" + dtNow.Minute.ToString() : dtNow.Minute.ToString()) + "." +
				((dtNow.Second.ToString().Length == 1) ? "0" + dtNow.Second.ToString() : dtNow.Second.ToString()) + "." +
				dtNow.Millisecond.ToString();

			TempFilename = sPath + "BlkTemp" + sTempDateTimeFileName;

			// Appends ".MSG" and, on a name clash, tries "_1", "_2" and so on until a free name is
			// found. sPath is joined directly, so it needs a trailing separator, which
			// Path.GetTempPath supplies.
			string sCandidate = TempFilename;
			while (true)
			{
				returnVal = sCandidate + ".MSG";
				if (!File.Exists(returnVal))
				{
					sFileName = returnVal;
					break;
				}
				else
				{
					sCandidate = TempFilename + "_" + lCounter.ToString();
					lCounter += 1;
				}
			}

			return sFileName;
		}

		/// <summary>
		/// Saves the email as msg file
		/// </summary>
		/// <param name="sTempDir"></param>
		/// <param name="bSaveAsUnicode"></param>
		/// <returns></returns>
		public string SaveAsTempFile(string sTempDir, HandleHolder oParentWindow, bool bSaveAsUnicode)
		{
            m_Log.Add((int)Log_Level.Detailed, "SaveAsTempFile call begins @@@@@", "BulkMailItem");
			// Makes sure the folder exists before a name is picked in it.
			Helper.CheckFolderExists(sTempDir);

			string filename = this.GetUniqueFileName(sTempDir);
			// GetUniqueFileName returns only names that did not exist, so this warning shows only
			// if the file appears between the two calls.
			if (File.Exists(filename))
			{
				MessageBox.Show(oParentWindow, BulkLoaderLocalizableResources.msgDupFile + filename, BulkLoaderLocalizableResources.msgWorksite);
				string sMessage = string.Format("Duplicate File {0} exist ", filename);
				m_Log.Add((int)Log_Level.Error, sMessage, "BulkMailItem.SaveAsTempFile");
			}

            m_Log.Add((int)Log_Level.Detailed, "OOM saveas begins @@@@@", "BulkMailItem");
			this.SaveAs(filename, bSaveAsUnicode);
            m_Log.Add((int)Log_Level.Detailed, "OOM saveas ends @@@@@", "BulkMailItem");
            if (!File.Exists(filename))
			{
				MessageBox.Show(oParentWindow, BulkLoaderLocalizableResources.EMAIL_RETRIEVE_ERROR, BulkLoaderLocalizableResources.msgWorksite);
				string sMessage = string.Format("File {0} doesn't exist", filename);
				m_Log.Add((int)Log_Level.Error, sMessage, "BulkMailItem.SaveAsTempFile");
				filename = "";
			}

            m_Log.Add((int)Log_Level.Detailed, "SaveAsTempFile call ends @@@@@", "BulkMailItem");
			return filename;
		}

		#endregion /* Temp file methods */

		/// <summary>
		/// Retrieves the filing count from MAPI
		/// </summary>
		/// <returns></returns>
		private int GetFilingCount()
		{
			int lFilingCount = 0;

			try
			{
				// A missing, empty or zero FilingCount gives 0. A stored value that is not an int
				// makes the cast throw, which also gives 0.
				object vProp = this.HrGetOneProp("FilingCount", MAPI_PROP_TYPE.PT_LONG);

				if (!this.IsNullOrEmpty(vProp))
				{
					lFilingCount = (int)vProp;
				}
			}
			catch
			{
			}

			return lFilingCount;
		}

		/// <summary>
		/// Returns the queued status string
		/// </summary>
		/// <param name="sQueuedStatus"></param>
		/// <param name="lFilingCount"></param>
		/// <returns></returns>
		private string GetQueuedStatusString(string sQueuedStatus, int lFilingCount)
		{
			return sQueuedStatus;
		}

		/// <summary>
		/// Marks an item as queued for bulk filing
		/// </summary>
		/// <param name="sQueuedStatusTag"></param>
		/// <returns></returns>
		public bool MarkItemAsQueued(string sQueuedStatusTag)
		{
            m_Log.Add((int)Log_Level.Detailed, "MailItemAsQueued called", "BulkMailItem");

			// The new count is the stored FilingCount plus one, so the first queueing writes 1.
			// returnVal becomes false only on a failed Outlook save that isn't recovered by the
			// fallback, or on an outer exception.
			bool returnVal = true;
			try
			{
				//Get FilingCount
				int iFilingCount = GetFilingCount() + 1;

				//get the outlook version
				long lVer = 0;
                Microsoft.Office.Interop.Outlook.Application oApp = null;

                Microsoft.Office.Interop.Outlook.MailItem iMailItem = null;
                // Only mail items give a typed MailItem. Other item types use the PropertyAccessor
                // and Save of the OutlookItem wrapper.
                if ((OutlookItemType.eMailItem == this.OutlookMailItem.Type))
                {
                    oApp = OutlookMailItem.Application;
                    iMailItem = (Microsoft.Office.Interop.Outlook.MailItem)this.OutlookMailItem.InternalItem;
                }
                else
                {
                    oApp = OutlookMailItem.Application;
                }

					
					if (oApp != null)
					{
						// The major version comes from the first two characters of Version, so
						// "16.0.x" gives 16.
						lVer = int.Parse(oApp.Version.Substring(0, 2));
					}


                    string strMsgClass = "IPM.Note.WorkSite.Ems.Filed";
                    string strMessageClass = "";


                    bool bPropIndexExists = false;
                    if (m_rdoMail != null)
                        strMessageClass = m_rdoMail.MessageClass;

                    // An item that already carries the filed class skips the PropertyAccessor
                    // branch and is handled by the Redemption branch below.
                    if(strMessageClass.ToLower() == strMsgClass.ToLower())
                    {
                        m_Log.Add((int)Log_Level.Detailed, "Processing already filed email....", "BulkMailItem::MarkItemAsQueued");

                        bPropIndexExists = true;
                    }

                    if (lVer > 11 && !bPropIndexExists)
                    {
                        m_Log.Add((int)Log_Level.Detailed, "Use outlook object model and save properties...", "BulkMailItem::MarkItemAsQueued");

                        string sURL1 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatusCode";
                        string sURL2 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingCount";
                        string sURL3 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatus";
                        string sURL4 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalClass";
                        string sURL5 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalIcon";
                        string sURLPR_MESSAGE_CLASS = "http://schemas.microsoft.com/mapi/proptag/0x001A001E";
                        string sURLPR_ICON_INDEX = "http://schemas.microsoft.com/mapi/proptag/0x10800003";
                        string sURL_EWS_AUTOFILED_GUID = "http://schemas.microsoft.com/mapi/string/{00020386-0000-0000-C000-000000000046}/x-autn-guid";

                        Microsoft.Office.Interop.Outlook.PropertyAccessor oPA = null;

                        if (iMailItem != null)
                        {
                            oPA = iMailItem.PropertyAccessor;
                        }
                        else
                        {
                            oPA = OutlookMailItem.PropertyAccessor;
                        }

                        if (oPA != null)
                        {
                            m_Log.Add((int)Log_Level.Detailed, "Setting properties...", "BulkMailItem::MarkItemAsQueued");

                            // The queued status code is 1; MarkItemAsFiled writes 2.
                            oPA.SetProperty(sURL1, 1);
                            oPA.SetProperty(sURL3, this.GetQueuedStatusString(sQueuedStatusTag, iFilingCount));
                            oPA.SetProperty(sURL2, iFilingCount);

                            //if it doesn't exists..set it...otherwise leave it untouch
                            object oCurVal = null;
                            try
                            {
                                oCurVal = oPA.GetProperty(sURL4);

                            }
                            catch (Exception) { }
                            // The original class and icon are written only when they are absent or
                            // empty, and the icon also when it is 0. So queueing again keeps the
                            // values from before the first marking.
                            if (oCurVal == null || oCurVal.ToString() == "")
                            {
                                oPA.SetProperty(sURL4, this.m_rdoMail.MessageClass);
                            }


                            //if it doesn't exists..set it...otherwise leave it untouch
                            object oCurIconVal = null;
                            try
                            {
                                oCurIconVal = oPA.GetProperty(sURL5);

                            }
                            catch (Exception) { }

                            // EWS X-GUID
                            m_Log.Add((int)Log_Level.Detailed, "Checking X-GUID exists or not", "BulkMailItem::MarkItemAsQueued");
                            object oGUIDVal = null;
                            try
                            {
                                oGUIDVal = oPA.GetProperty(sURL_EWS_AUTOFILED_GUID);
                            }
                            catch (Exception) { }
                            try
                            {
                                // On this path an existing X-GUID is deleted and replaced with
                                // this instance's GUID in upper case, while the Redemption path
                                // below adopts an existing one.
                                if (oGUIDVal != null && oGUIDVal.ToString() != "")
                                {
                                    // if GUID already exists delete it before setting it
                                    oPA.DeleteProperty(sURL_EWS_AUTOFILED_GUID);
                                }
                                m_Log.Add((int)Log_Level.Detailed, "Setting GUID using OOM...\nGUID:- " + GUID.ToString().ToUpper(), "BulkMailItem::MarkItemAsQueued");
                                oPA.SetProperty(sURL_EWS_AUTOFILED_GUID, GUID.ToString().ToUpper());
                            }
							catch(Exception ex)
                            {
                                m_Log.Add((int)Log_Level.Error, "Exception @ GUID : " + ex.Message + ex.StackTrace, "BulkMailItem::MarkItemAsQueued");
                            }

                            try
                            {
                                if (oCurIconVal == null || oCurIconVal.ToString() == "" || int.Parse(oCurIconVal.ToString()) == 0)
                                {
                                    if (m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] != null)
                                    {
                                        oPA.SetProperty(sURL5, m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);
                                    }
                                }


                                //set the receiveditem message class to be queued item in case of email
                                if (this.IsSettableMsgClass(this.MessageClass))
                                {
                                    // The class swap is limited by IsSettableMsgClass. The icon
                                    // index is set to -1 together with it.
                                    string sMessageClass = "IPM.Note.WorkSite.Ems.Queued";
                                    oPA.SetProperty(sURLPR_MESSAGE_CLASS, sMessageClass);
                                    oPA.SetProperty(sURLPR_ICON_INDEX, -1);
                                }
                            }
                            catch(Exception e)
                            {
                                m_Log.Add((int)Log_Level.Detailed, "Exception SetProperty: " + e.Message + e.StackTrace, "BulkMailItem::MailItemAsQueued");
                            }
                        }



                        // A failed Outlook save sets this flag; the same values are then written
                        // through Redemption and committed with SaveChanges.
                        bool bAttemptToSaveSafely = false;
                        try
                        {
                            //try to save the new message...
                            if (iMailItem != null)
                            {
                                iMailItem.Save();
                            }
                            else
                            {
                                OutlookMailItem.Save();
                            }
                            m_Log.Add((int)Log_Level.Detailed, "** Done saving properties...", "BulkMailItem::MarkItemAsQueued");
                        }
                        catch (Exception e)
                        {
                            returnVal = false;
                            bAttemptToSaveSafely = true;
                            string sMessage = string.Format("Exception while calling m_CurrentMailItem.m_MailItem.Save() for item ‘{0}’ {1} - {2}", (iMailItem != null ? iMailItem.Subject : "**EMPTY oMail item".ToString()), e.ToString(), e.StackTrace);
                            m_Log.Add((int)Log_Level.Detailed, sMessage, "BulkMailItem::MarkItemAsQueued");
                            // Only this HRESULT shows the access-denied warning, and only when the
                            // ShowAccessDenied registry flag is set. The active Explorer's window
                            // handle is the dialog's parent.
                            if (e.HResult == -2147024891)
                            {
                                // MAPI_E_NO_ACCESS
                                sMessage = string.Format("** MAPI_E_NO_ACCESS for item {0}", (iMailItem != null ? iMailItem.Subject : "**EMPTY oMail item".ToString()));
                                m_Log.Add((int)Log_Level.Detailed, sMessage, "BulkMailItem::MarkItemAsQueued");
                                IntPtr oHandleHolder = IntPtr.Zero;
                                (oApp.ActiveExplorer() as IOleWindow).GetWindow(out oHandleHolder);
                                RegistryHelper rh = RegistryHelper.SingletonRegistryHelper();
                                if (rh.ShowAccessDenied)
                                {
                                    rh.ShowAccessDeniedWarning(e.Message, oHandleHolder);
                                }
                            }
                        }

                        // returnVal becomes true again only when SaveChanges reports that every
                        // one of its steps succeeded.
                        if (bAttemptToSaveSafely)
                        {
                            this.HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 1);
                            this.HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_TSTRING, this.GetQueuedStatusString(sQueuedStatusTag, iFilingCount));
                            this.HrSetOneProp("FilingCount", MAPI_PROP_TYPE.PT_LONG, iFilingCount);
                            this.HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_TSTRING, this.m_rdoMail.MessageClass);
                            this.HrSetPropIfMissing("FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, this.m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);

                            //set the receiveditem message class to be queued item in case of email
                            if (this.IsSettableMsgClass(this.MessageClass))
                            {
                                string sMessageClass = "IPM.Note.WorkSite.Ems.Queued";
                                m_rdoMail.Fields[(int)MAPI_PROP.PR_MESSAGE_CLASS] = sMessageClass;
                                m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] = -1;
                            }
                            m_Log.Add((int)Log_Level.Detailed, "Call SaveChanges ", "BulkMailItem::MailItemAsQueued");
                            if (this.SaveChanges())
                            {
                                returnVal = true;
                            }
                            bAttemptToSaveSafely = false;
                        }
                    }
                    else
                    {
                        this.HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 1);
                        this.HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_TSTRING, this.GetQueuedStatusString(sQueuedStatusTag, iFilingCount));
                        this.HrSetOneProp("FilingCount", MAPI_PROP_TYPE.PT_LONG, iFilingCount);
                        this.HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_TSTRING, this.m_rdoMail.MessageClass);
                        this.HrSetPropIfMissing("FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, this.m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);

                        //set the receiveditem message class to be queued item in case of email
                        if (this.IsSettableMsgClass(this.MessageClass))
                        {
                            string sMessageClass = "IPM.Note.WorkSite.Ems.Queued";
                            m_rdoMail.Fields[(int)MAPI_PROP.PR_MESSAGE_CLASS] = sMessageClass;
                            m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] = -1;
                        }
                        m_Log.Add((int)Log_Level.Detailed, "Call SaveChanges ", "BulkMailItem::MailItemAsQueued");

                        // With m_bSSF set, SaveChanges commits through Redemption only and skips
                        // the Outlook Save and Close.
                        this.m_bSSF = true;
                        this.SaveChanges();
                        this.m_bSSF = false;


                        //X-GUID - Get the GUID again from the message given the current access method may override the X-GUID
                        if (m_rdoSession != null)
                        {
                            // Reopens the message by entry ID alone to read the X-GUID as it is
                            // stored. If one is present it replaces GUID, so callers see the
                            // stored value; otherwise this instance's GUID is written and saved.
                            RDOMail freshRDOMail = m_rdoSession.GetMessageFromID(this.EntryID);
                            if(freshRDOMail != null)
                            {
                                int iRedemption_GUID = freshRDOMail.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", "x-autn-guid");
                                // The named-property tag is ORed with PT_TSTRING (0x1F), which
                                // makes it string-typed.
                                iRedemption_GUID |= (int)MAPI_PROP_TYPE.PT_TSTRING;
                                object bugvalue = freshRDOMail.Fields[iRedemption_GUID];
                                if (bugvalue != null && bugvalue.ToString().Length > 0)
                                {
                                    m_Log.Add((int)Log_Level.Detailed, "X-GUID already exists..Existing X-GUID..." + bugvalue.ToString().ToUpper(), "BulkMailItem::MailItemAsQueued");
                                    GUID = new Guid(bugvalue.ToString().ToUpper());
                                }
                                else
                                {
                                    m_Log.Add((int)Log_Level.Detailed, "Dumping X-GUID:- " + GUID.ToString().ToUpper(), "BulkMailItem::MailItemAsQueued");
                                    freshRDOMail.Fields[iRedemption_GUID] = GUID.ToString().ToUpper();
                                    freshRDOMail.Subject = freshRDOMail.Subject;
                                    freshRDOMail.Save();
                                }
                            }
                        }
                        
                    }
			}
			catch (Exception e)
			{
				returnVal = false;
				m_Log.Add((int)Log_Level.Error, "Exception: " + e.Message + e.StackTrace, "BulkMailItem.MarkItemAsQueued");
			}
            m_Log.Add((int)Log_Level.Detailed, "MailItemAsQueued called", "BulkMailItem");
			return returnVal;
		}

        /// <summary>
        /// Checks whether Outlook is running in Online Mode(Un-filtered list scenario for Archive Mailboxes) [Extended logic]
        /// </summary>
        /// <returns></returns>
        private bool IsOutlookOnlineModeEx()
        {
            // True only in olOnline connection mode. Any other mode, a missing Application or an
            // exception gives false.
            bool bIsOnline = false;
            try
            {
                Microsoft.Office.Interop.Outlook.NameSpace oNameSpace = null;
                if (Application != null)
                {
                    oNameSpace = Application.GetNamespace("MAPI"); // It is risky to cache this as the user can change modes frequently.
                    if (oNameSpace != null)
                    {
                        if (Microsoft.Office.Interop.Outlook.OlExchangeConnectionMode.olOnline
                            == oNameSpace.ExchangeConnectionMode)
                            bIsOnline = true;
                        m_Log.Add((int)Log_Level.Critical, "Online Mode 2: " + bIsOnline.ToString(), "BulkMailItem:IsOutlookOnlineModeEx"); ;
                    }
                }
            }
            catch (Exception e)
            {
                m_Log.Add((int)Log_Level.Critical, "Exception: " + e, "BulkMailItem");
            }

            return bIsOnline;
        }

		/// <summary>
		/// Marks an item as filed .
		/// </summary>
		/// <param name="oDestination"></param>
		/// <param name="sDocumentID"></param>
		/// <param name="sFilingStatusTag"></param>
		public void MarkItemAsFiled(cDestination oDestination, string sDocumentID, string sFilingStatusTag)
		{
            m_Log.Add((int)Log_Level.Detailed, "MailItemAsFiled called", "BulkMailItem");

			//If we are processing a email 
			if (this.OutlookMailItem.IsMail && IsOutlookOnlineModeEx())
			{
				// Mail in online mode is written through MAPIEx custom properties by
				// MarkEmailAsFiled, and the method returns here. All other items use the
				// version-based branches below.
				this.MarkEmailAsFiled(oDestination, sDocumentID, sFilingStatusTag);
				return;
			}

			try
			{
				//get the outlook version
				long lVer = 0;
				Microsoft.Office.Interop.Outlook.Application oApp = null;
				oApp = OutlookMailItem.Application;

				if (oApp != null)
				{
					// The version is parsed from the first two characters, as in MarkItemAsQueued;
					// above 11 uses the PropertyAccessor, otherwise Redemption fields.
					lVer = int.Parse(oApp.Version.Substring(0, 2));
				}

				//use property accessor which is faster for outlook version 2007
				if (lVer > 11)
				{
					string sURL1 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatusCode";
					string sURL2 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingDocumentID";
					string sURL3 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingFolder";
					string sURL4 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingStatus";
					string sURL5 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalClass";
					string sURL6 = "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/FilingOriginalIcon";
					string sURLPR_MESSAGE_CLASS = "http://schemas.microsoft.com/mapi/proptag/0x001A001E";
					string sURLPR_ICON_INDEX = "http://schemas.microsoft.com/mapi/proptag/0x10800003";
					Microsoft.Office.Interop.Outlook.PropertyAccessor oPA = null;

					oPA = OutlookMailItem.PropertyAccessor;

					if (oPA != null)
					{
						oPA.SetProperty(sURL1, 2);
						oPA.SetProperty(sURL2, sDocumentID);
						oPA.SetProperty(sURL3, oDestination.FilingPath);
						// FilingDate is added as an Outlook user property of type olDateTime
						// instead of through the accessor, and it holds local time.
						this.OutlookMailItem.UserProperties.Add("FilingDate", OlUserPropertyType.olDateTime, null, null);
						this.OutlookMailItem.UserProperties["FilingDate"].Value = System.DateTime.Now;
						oPA.SetProperty(sURL4, sFilingStatusTag);
						object oCurVal = null;
						try
						{
							oCurVal = oPA.GetProperty(sURL5);

						}
						catch (Exception) { }
						if (oCurVal == null || oCurVal.ToString() == "")
						{
							oPA.SetProperty(sURL5, this.m_rdoMail.MessageClass);
						}


						//if it doesn't exists..set it...otherwise leave it untouch
						object oCurIconVal = null;
						try
						{
							oCurIconVal = oPA.GetProperty(sURL6);

						}
						catch (Exception) { }
						
						
						if (oCurIconVal == null || oCurIconVal.ToString() == "" || int.Parse(oCurIconVal.ToString()) == 0)
						{
							if (m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] != null)
							{
								oPA.SetProperty(sURL6, m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);
							}
						}

						//set the receiveditem message class to be filed item in case of email
						if (this.IsSettableMsgClass(this.MessageClass))
						{
							string sMessageClass = this.GetFiledMessageClass();
							oPA.SetProperty(sURLPR_MESSAGE_CLASS, sMessageClass);
							oPA.SetProperty(sURLPR_ICON_INDEX, -1);
						}

						//try to save the new message...
						bool bAttemptToSaveSafely = false;
						try
						{
							OutlookMailItem.Save();
						}
						catch
						{
							// The save exception is swallowed. The Redemption fallback rewrites
							// the same values and keeps the item's filed state the same as on the
							// accessor path.
							bAttemptToSaveSafely = true;
						}


						if (bAttemptToSaveSafely)
						{
							this.HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 2);
							this.HrSetOneProp("FilingDocumentID", MAPI_PROP_TYPE.PT_TSTRING, sDocumentID);
							this.HrSetOneProp("FilingFolder", MAPI_PROP_TYPE.PT_TSTRING, oDestination.FilingPath);

							// The Redemption paths store FilingDate as a PT_SYSTIME converted from
							// local time to GMT, unlike the user property written above.
							this.HrSetOneProp("FilingDate", MAPI_PROP_TYPE.PT_SYSTIME, m_MAPIUtils.HrLocalToGMT(System.DateTime.Now));

							this.HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_TSTRING, sFilingStatusTag);
							this.HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_TSTRING, m_rdoMail.MessageClass);
							this.HrSetPropIfMissing("FilingOriginalIcon",
													MAPI_PROP_TYPE.PT_LONG, m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);

							//set the receiveditem message class to be filed item in case of email
							if (this.IsSettableMsgClass(this.MessageClass))
							{
								string sMessageClass = this.GetFiledMessageClass();
								m_rdoMail.Fields[(int)MAPI_PROP.PR_MESSAGE_CLASS] = sMessageClass;
								m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] = -1;
							}

							this.SaveChanges();
						}
					}
				}
				else
				{
					//If we aren't working with outlook 2007 use the old mechanism
					this.HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 2);
					this.HrSetOneProp("FilingDocumentID", MAPI_PROP_TYPE.PT_TSTRING, sDocumentID);
					this.HrSetOneProp("FilingFolder", MAPI_PROP_TYPE.PT_TSTRING, oDestination.FilingPath);
					this.HrSetOneProp("FilingDate", MAPI_PROP_TYPE.PT_SYSTIME, m_MAPIUtils.HrLocalToGMT(System.DateTime.Now));
					this.HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_TSTRING, sFilingStatusTag);
					this.HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_TSTRING, m_rdoMail.MessageClass);
					this.HrSetPropIfMissing("FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX]);


					//set the receiveditem message class to be filed item in case of email
					if (this.IsSettableMsgClass(this.MessageClass))
					{
						string sMessageClass = this.GetFiledMessageClass();
						m_rdoMail.Fields[(int)MAPI_PROP.PR_MESSAGE_CLASS] = sMessageClass;
						m_rdoMail.Fields[(int)MAPI_PROP.PR_ICON_INDEX] = -1;
					}
					
					this.SaveChanges();
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "BulkMailItem.MarkItemAsFiled");
			}
		}

		/// <summary>
		/// Checks if an item is queued.
		/// </summary>
		/// <returns></returns>
		public bool IsItemQueued()
		{
			bool res = false;
			try
			{
				if (this.OutlookMailItem.IsMail)
				{
					// Reads the class directly from the MAPI object instead of through
					// m_rdoMail.MessageClass. Any class containing "queued", ignoring case,
					// counts, such as "IPM.Note.X.Queued". Non-mail items always give false.
					int iPropTag = Int32.Parse(PR_MESSAGE_CLASS, System.Globalization.NumberStyles.HexNumber);
					object messageClass = m_MAPIUtils.HrGetOneProp(m_rdoMail.MAPIOBJECT, iPropTag);
					if (messageClass != null)
					{
						if (((string)messageClass).ToLower().Contains("queued"))
						{
							res = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.IsItemQueuedOrFiled");
			}
			return res;
		}

		/// <summary>
		/// Gets the ParentFolderEntryID of the parent for the current message.
		/// </summary>
		public string GetSmartParentFolderEntryID()
		{
			string sParentFolderEntryID = "";

			// The public-folder entry ID is preferred. When it is empty, the Outlook ParentEntryID
			// is used.
			string sContainingTopFolderEntryID = this.ParentFolderEntryID;
			if (sContainingTopFolderEntryID != null && sContainingTopFolderEntryID.Length > 0)
			{
				sParentFolderEntryID = sContainingTopFolderEntryID;
			}
			else
			{
				//It must be email item
				sParentFolderEntryID = this.ParentEntryID;
            }

            return sParentFolderEntryID;
		}

		public bool IsStoreExchangeMailbox (out bool isArchiveMailbox)
		{
			string storeName = "";
			isArchiveMailbox = false;
			// Passes storeName by reference so GetStoreKind can fill in the display name of the
			// store.
			Redemption.TxStoreKind kind = this.GetStoreKind(ref storeName);
            m_Log.Add((int)Log_Level.Error, kind.ToString(), "IsStoreExchangeMailbox");
            // Only primary and delegate Exchange mailboxes count. The archive flag is set only for
            // those, when the lower-cased store name contains either localized archive marker.
            bool isMailbox = ( kind == TxStoreKind.skPrimaryExchangeMailbox || 
				kind == TxStoreKind.skDelegateExchangeMailbox );
			if( isMailbox )
			{
				m_Log.Add((int)Log_Level.Detailed, "Mailbox : " + storeName , "IsStoreExchangeMailbox");
				if (!string.IsNullOrEmpty(storeName))
				{
					if (storeName.ToLower().Contains( BulkLoaderLocalizableResources.ArchiveMailBox1.ToLower()) ||
						storeName.ToLower().Contains( BulkLoaderLocalizableResources.ArchiveMailBox2.ToLower()))
					{
						isArchiveMailbox = true;
						m_Log.Add((int)Log_Level.Detailed, "isArchiveMailbox: " + isArchiveMailbox.ToString(), "IsStoreExchangeMailbox");
					}
				}
			}

			return isMailbox;
		}

		#region Private/Protected methods

		/// <summary>
		/// Saves he email as msg file
		/// </summary>
		/// <param name="sFileName"></param>
		/// <param name="bSaveAsUnicode"></param>
		private void SaveAs(string sFileName, bool bSaveAsUnicode)
		{
			try
			{
				// For non-email items (IPM.DOCUMENT) the first attachment's file is written to
				// sFileName instead of a .MSG.
				if (IsEmail)
				{
					RegistryHelper rh = RegistryHelper.SingletonRegistryHelper();

					string tempFile = sFileName;
					bool needTempSave = false;
					// When the target already exists and Outlook does the save, Outlook writes to
					// a ".temp" sibling first, which is then copied to sFileName and deleted.
					if (File.Exists(sFileName) )
					{
						tempFile = tempFile + ".temp";
						needTempSave = true;
					}

					if (true == bSaveAsUnicode)
					{
						if (rh.SaveAsUsingOOM)
						{
							OutlookMailItem.SaveAs(tempFile, OlSaveAsType.olMSGUnicode);

							if( needTempSave )
							{
								File.Copy( tempFile, sFileName );
								File.Delete( tempFile );
							}
						}
						else
						{
							m_rdoMail.SaveAs(sFileName, OlSaveAsType.olMSGUnicode);
						}
					}
					else
					{
						if (rh.SaveAsUsingOOM)
						{
							OutlookMailItem.SaveAs(tempFile, OlSaveAsType.olMSG);

							if (needTempSave)
							{
								File.Copy(tempFile, sFileName);
								File.Delete(tempFile);
							}
						}
						else
						{
							m_rdoMail.SaveAs(sFileName, OlSaveAsType.olMSG);
						}
					}
				}
				else
				{
					m_rdoMail.Attachments.Item(1).SaveAsFile(sFileName);
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.SaveAs");
			}
		}

		/// <summary>
		/// Check for the message classs
		/// </summary>
		/// <param name="sMsgClass"></param>
		/// <returns></returns>
		private bool IsWorkSiteMsgClass(string sMsgClass)
		{
			bool bRetVal = false;
			// A test on the first 21 characters after ToUpper; the length check keeps Substring
			// from throwing on shorter classes.
			if ((sMsgClass.Length > 20) && (sMsgClass.ToUpper().Substring(0, 21) == "IPM.NOTE.WORKSITE.EMS"))
			{
				return true;
			}
			return bRetVal;
		}

		/// <summary>
		/// Gets the Proptag value from the Redemption.
		/// </summary>
		/// <param name="oMsg"></param>
		/// <param name="sPropName"></param>
		/// <param name="lType"></param>
		/// <returns></returns>
		private int HrGetPropTag2(ref Redemption.RDOMail oMsg, string sPropName, MAPI_PROP_TYPE lType)
		{
			int lPropTag = 0;

			try
			{
				// Adds the type code to the named-property tag. On any failure it returns 0, which
				// callers treat as meaning there is no such property.
				lPropTag = oMsg.GetIDsFromNames(m_sGUID, sPropName);
				lPropTag = lPropTag + (int)lType;
			}
			catch
			{
			}
			return lPropTag;
		}

		/// <summary>
		/// Restores the MAPI property from the Outlook Object model to RDO
		/// </summary>
		/// <param name="oMsg"></param>
		/// <param name="sSourcePropName"></param>
		/// <param name="lSourcePropType"></param>
		/// <param name="lDestinationPropTag"></param>
		private void RestoreOneProp(ref Redemption.RDOMail oMsg,
									string sSourcePropName,
									MAPI_PROP_TYPE lSourcePropType,
									int lDestinationPropTag)
		{
			try
			{
				// Copies a non-empty named value into a fixed tag. An empty or missing source
				// leaves the destination as it is.
				int lPropTag = HrGetPropTag2(ref oMsg, sSourcePropName, lSourcePropType);

				if (lPropTag != 0)
				{
					object vValue = oMsg.Fields[lPropTag];

					if (vValue != null && vValue.ToString() != "")
					{
						oMsg.Fields[lDestinationPropTag] = vValue;
					}
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.RestoreOneProp");
			}
		}

		/// <summary>
		/// Deletes the MAPI Property tags
		/// </summary>
		/// <param name="oMsg"></param>
		/// <param name="sPropertyName"></param>
		/// <param name="lPropType"></param>
		private void ClearMapiProp(ref Redemption.RDOMail oMsg, string sPropertyName, MAPI_PROP_TYPE lPropType)
		{
			try
			{
				int lPropTag = 0;

				lPropTag = HrGetPropTag2(ref oMsg, sPropertyName, lPropType);
				if (lPropTag != 0)
				{
					// Assigning null to the field is how the named property is cleared through
					// Redemption; nothing is saved here.
					oMsg.Fields[lPropTag] = null;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Removes all custom props from the item after is is queued.
		/// </summary>
		/// <param name="sMsgFilePath"></param>
		private void CleanUpMsgFile(string sMsgFilePath)
		{
            m_Log.Add((int)Log_Level.Detailed, "CleanUpMsgFile begins @@@@@", "BulkMailItem");
			try
			{
				// Works on m_rdoMail. If its class is in the same prefix family as the queued and
				// filed classes, the original class and icon are copied back first, and then each
				// Filing* property is cleared. There is no Save call in this method.
				Redemption.RDOMail oMsg = m_rdoMail;

				if (oMsg != null)
				{
					//Restore original msg
					if (this.IsWorkSiteMsgClass((string)oMsg.Fields[(int)MAPI_PROP.PR_MESSAGE_CLASS]))
					{
						// Restoring has to happen before clearing, because the values come from
						// FilingOriginalClass and FilingOriginalIcon, which are cleared below.
						this.RestoreOneProp(ref oMsg, "FilingOriginalClass",
							MAPI_PROP_TYPE.PT_TSTRING, (int)MAPI_PROP.PR_MESSAGE_CLASS);

						this.RestoreOneProp(ref oMsg, "FilingOriginalIcon",
							MAPI_PROP_TYPE.PT_LONG, (int)MAPI_PROP.PR_ICON_INDEX);
					}

					//Clear FiledBrowser props
					this.ClearMapiProp(ref oMsg, "FilingFolder", MAPI_PROP_TYPE.PT_TSTRING);
					this.ClearMapiProp(ref oMsg, "FilingStatus", MAPI_PROP_TYPE.PT_TSTRING);
					this.ClearMapiProp(ref oMsg, "FilingStatusCode", MAPI_PROP_TYPE.PT_LONG);
					this.ClearMapiProp(ref oMsg, "FilingDocumentID", MAPI_PROP_TYPE.PT_TSTRING);
					this.ClearMapiProp(ref oMsg, "FilingDate", MAPI_PROP_TYPE.PT_SYSTIME);
					this.ClearMapiProp(ref oMsg, "FilingOriginalClass", MAPI_PROP_TYPE.PT_TSTRING);
					this.ClearMapiProp(ref oMsg, "FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG);
				}
			}
			catch
			{
			}
            m_Log.Add((int)Log_Level.Detailed, "CleanUpMsgFile ends @@@@@", "BulkMailItem");
		}

		/// <summary>
		/// Saves an email.
		/// </summary>
		private void Save()
		{
			try
			{
				// A missing message is skipped silently, and Save errors are only logged.
				if (m_rdoMail != null)
					m_rdoMail.Save();
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.Save");
			}
		}

		/// <summary>
		/// Gets the Proptag based on the type
		/// </summary>
		/// <param name="sPropName"></param>
		/// <param name="lType"></param>
		/// <returns></returns>
		private int HrGetPropTag(string sPropName, MAPI_PROP_TYPE lType)
		{
			int lPropTag = 0;

			try
			{
				lPropTag = m_rdoMail.GetIDsFromNames(m_sGUID, sPropName);
				lPropTag = lPropTag + (int)lType;
			}
			catch
			{
			}

			return lPropTag;
		}

		/// <summary>
		/// Sets the MAPI Prop tag using RDO
		/// </summary>
		/// <param name="sPropertyName"></param>
		/// <param name="lType"></param>
		/// <param name="vValue"></param>
		/// <returns></returns>
		private int HrSetOneProp(string sPropertyName, MAPI_PROP_TYPE lType, object vValue)
		{
			int lPropTag = 0;
			try
			{
				// Writes the value under the named property of m_rdoMail. Exceptions are
				// swallowed, and nothing is persisted until SaveChanges or Save runs.
				int lNewPropTag = m_rdoMail.GetIDsFromNames(m_sGUID, sPropertyName);
				lNewPropTag = lNewPropTag + (int)lType;

				m_rdoMail.Fields[lNewPropTag] = vValue;
			}
			catch
			{
			}
			if (lPropTag != 0)
			{
				m_Log.Add((int)Log_Level.Error, "cItem.HrSetOneProp Failed: "
					+ lPropTag + " " + sPropertyName + " " + lType + " " + vValue, "BulkMailItem");
			}
			return lPropTag;
		}

		/// <summary>
		/// Sets the MAPI Proptag if missing
		/// </summary>
		/// <param name="sPropName"></param>
		/// <param name="lType"></param>
		/// <param name="vValue"></param>
		private void HrSetPropIfMissing(string sPropName, MAPI_PROP_TYPE lType, object vValue)
		{
			// IsNullOrEmpty treats 0 as empty, so a stored FilingOriginalIcon of 0 counts as
			// missing and gets overwritten.
			if (!(this.IsPropSet(sPropName, lType)))
			{
				this.HrSetOneProp(sPropName, lType, vValue);
			}
		}

		/// <summary>
		/// Gets and proptag value
		/// </summary>
		/// <param name="sPropName"></param>
		/// <param name="lType"></param>
		/// <returns></returns>
		private object HrGetOneProp(string sPropName, MAPI_PROP_TYPE lType)
		{
			object vRetVal = null;

			try
			{
				int lPropTag = HrGetPropTag(sPropName, lType);
				if (lPropTag != 0)
				{
					vRetVal = m_rdoMail.Fields[lPropTag];
				}
			}
			catch
			{
			}
			return vRetVal;
		}

		/// <summary>
		/// Checks if the MAPIProp is set.
		/// </summary>
		/// <param name="sPropName"></param>
		/// <param name="lType"></param>
		/// <returns></returns>
		private bool IsPropSet(string sPropName, MAPI_PROP_TYPE lType)
		{
			object vRetVal = HrGetOneProp(sPropName, lType);

			return !(this.IsNullOrEmpty(vRetVal));
		}

		/// <summary>
		/// Checks if the Value is NULL or empty
		/// </summary>
		/// <param name="vPropValue"></param>
		/// <returns></returns>
		private bool IsNullOrEmpty(object vPropValue)
		{
			bool bRetVal = false;

			try
			{
				// Null, empty text or text that parses to 0 is empty. Non-numeric text makes
				// int.Parse throw, which is caught and leaves false, so "IPM.Note" counts as set.
				if (vPropValue == null || vPropValue.ToString() == "" || int.Parse(vPropValue.ToString()) == 0)
				{
					bRetVal = true;
				}
			}
			catch
			{
			}
			return bRetVal;
		}

		private bool IsSettableMsgClass(string sMsgClass)
		{
			// Accepts exactly IPM.NOTE, or any class whose first 22 upper-cased characters equal
			// the prefix ending with a dot. For example, "IPM.Note.Custom" is not settable and
			// keeps its class.
			if ((sMsgClass.ToUpper() == "IPM.NOTE"))
			{
				return true;
			}
			else if ((sMsgClass.Length > 21) && (sMsgClass.ToUpper().Substring(0, 22) == "IPM.NOTE.WORKSITE.EMS."))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Determines the type of the filed item
		/// </summary>
		/// <returns></returns>
		private string GetFiledMessageClass()
		{
			int lVerbNum = 0;

			try
			{
				// A missing verb, or a value that is not an int and so throws in the cast, leaves
				// 0.
				object vVerbNum = m_rdoMail.Fields[(int)MAPI_PROP.PR_LAST_VERB_EXECUTED];
				if (vVerbNum != null)
				{
					lVerbNum = (int)vVerbNum;
				}
			}
			catch
			{
			}

			// Verb 102 or 103 gives the ".Re" filed class, 104 gives ".Fw", and anything else
			// gives the plain filed class.
			switch (lVerbNum)
			{
				case 102:
				case 103:
					return "IPM.Note.WorkSite.Ems.Filed.Re";

				case 104:
					return "IPM.Note.WorkSite.Ems.Filed.Fw";

				default:
					return "IPM.Note.WorkSite.Ems.Filed";
			}
		}

		/// <summary>
		/// Save changes to the email. Including marking an item queued or filed.
		/// </summary>
		/// <returns>saved email</returns>
		private bool SaveChanges()
		{
			// The steps run in order, each in its own try: a Redemption Save; an Outlook Save when
			// the major version is below 14 and m_bSSF is clear; a Subject self-assignment; then
			// either a second Redemption Save (inspector) or closing the Outlook item with olSave.
			// A failed step makes the result false, but the later steps still run.
			bool bSaved = true;
			m_Log.Add((int)Log_Level.Detailed, "SaveChanges called", "BulkMailItem");

			long lVer = 0;
			Microsoft.Office.Interop.Outlook.Application oApp=null;

            try
            {
                oApp = OutlookMailItem.Application;

                if (oApp != null)
                {
                    lVer = int.Parse(oApp.Version.Substring(0, 2));
                }

                m_Log.Add((int)Log_Level.Detailed, "Calling m_MessageItem.Save()", "BulkMailItem - SaveChanges");
                m_rdoMail.Save();
                m_Log.Add((int)Log_Level.Detailed, "Done m_MessageItem.Save()", "BulkMailItem - SaveChanges");
            }
            catch (Exception e)
            {
                bSaved = false;
                m_Log.Add((int)Log_Level.Detailed, "Exception 1 - " + e.Message + " - " + e.StackTrace, "BulkMailItem - SaveChanges");
            }
            try
            {
                // A version of 0, from a missing Application, also passes this check, so the
                // Outlook Save is attempted then too.
                if (lVer < 14 && !this.m_bSSF)
                {
                    m_Log.Add((int)Log_Level.Detailed, "Calling OutlookMailItem.Save()", "BulkMailItem - SaveChanges");
                    OutlookMailItem.Save(); // forcing OOM to commit in MAPI Store.
                    m_Log.Add((int)Log_Level.Detailed, "Done OutlookMailItem.Save()", "BulkMailItem - SaveChanges");
                }
            }
            catch (Exception e)
            {
                bSaved = false;
                m_Log.Add((int)Log_Level.Detailed, "Exception 2 - " + e.Message + " - " + e.StackTrace, "BulkMailItem - SaveChanges");
            }
			//Tell Outlook that the item has changed so it is not cached.
            m_Log.Add((int)Log_Level.Detailed, "Calling m_MessageItem.Subject", "BulkMailItem - SaveChanges");
            // This reassignment is outside any try, so an exception here leaves SaveChanges
            // without running the final step.
            m_rdoMail.Subject = m_rdoMail.Subject;
            m_Log.Add((int)Log_Level.Detailed, "Done m_MessageItem.Subject", "BulkMailItem - SaveChanges");

            try
            {
                // For an inspector-held item, only Redemption saves again. Otherwise, the Outlook
                // mail item is closed with olSave under the same version and flag rules as the
                // Outlook Save above.
                if (m_bInspectorWindow)
                {
                    m_rdoMail.Save();
                }

                else
                {
                    if(false == this.m_bSSF && OutlookItemType.eMailItem == this.OutlookMailItem.Type && this.OutlookMailItem.InternalItem != null && lVer < 14)
                    {
                        Microsoft.Office.Interop.Outlook._MailItem oOutlookMailItem = (Microsoft.Office.Interop.Outlook._MailItem)this.OutlookMailItem.InternalItem;
                        oOutlookMailItem.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olSave);
                    }
                }

                Marshal.ReleaseComObject(oApp); 
            }
            catch (Exception e)
            {
                bSaved = false;
                m_Log.Add((int)Log_Level.Detailed, "Exception 3 - " + e.Message + " - " + e.StackTrace, "BulkMailItem - SaveChanges");
            }

            return bSaved;
		}

		/// <summary>
		/// Converts a MAPI binary(How its stored in MAPI) to readable string.
		/// </summary>
		/// <param name="binaryPropVal"></param>

		/// <returns></returns>
		private string MapiBinaryPropValToString(object binaryPropVal)
		{
			string sRetVal = string.Empty;

			try
			{
				if (binaryPropVal != null)
				{
					StringBuilder sbEntryIDString = new StringBuilder();

					object[] arrBinaryData = binaryPropVal as object[];
					int iArraySize = arrBinaryData.Length;

					for (int i = 0; i < iArraySize; i++)
					{
						// Each element's text is parsed as an int and printed as two uppercase hex
						// digits, so the bytes 1 and 171 give "01AB". Input that is not an array
						// makes Length throw, which is logged and gives an empty string.
						int valueInt = Convert.ToInt32(arrBinaryData[i].ToString());
						string valueString = string.Format("{0:X2}", valueInt);

						sbEntryIDString.Append(valueString);
					}

					sRetVal = sbEntryIDString.ToString();
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "MailItem.MapiBinaryPropValToString");
			}
			return sRetVal;
		}
		internal Redemption.TxStoreKind GetStoreKind(ref string storeName)
		{
			Redemption.TxStoreKind kind = Redemption.TxStoreKind.skUnknown;
			Microsoft.Office.Interop.Outlook.MAPIFolder oPFolder = null;
			Redemption.RDOStores oMessageStores = null;
			Redemption.RDOSession oSession = null;

			try
			{
				// Uses its own RDOSession on the item's MAPI session; it is released in finally.
				oSession = RedemptionLoader.new_RDOSession();

				oSession.MAPIOBJECT = OutlookMailItem.MAPIObject;
				oPFolder = OutlookMailItem.GetFolderFromID(ParentEntryID, StoreID);

				//Determine StoreKind
				if (oPFolder != null)
				{
					// Outlook's store type is mapped to Redemption's kinds: a plain or primary
					// Exchange mailbox becomes primary, an additional mailbox becomes delegate,
					// and a public folder becomes public folders.
					OlExchangeStoreType oExchangeStoreType = oPFolder.Store.ExchangeStoreType;

					switch (oExchangeStoreType)
					{
						case OlExchangeStoreType.olExchangeMailbox:
							kind = TxStoreKind.skPrimaryExchangeMailbox;
							break;

						case OlExchangeStoreType.olPrimaryExchangeMailbox:
							kind = TxStoreKind.skPrimaryExchangeMailbox;
							break;

						case OlExchangeStoreType.olExchangePublicFolder:
							kind = TxStoreKind.skPublicFolders;
							break;

						case OlExchangeStoreType.olNotExchange:
							kind = TxStoreKind.skUnknown;
							break;

						case OlExchangeStoreType.olAdditionalExchangeMailbox:
							kind = TxStoreKind.skDelegateExchangeMailbox;
							break;
					}

					storeName = oPFolder.Store.DisplayName;
				}
				// When the kind is still unknown, for example for a non-Exchange store,
				// Redemption's own StoreKind and Name for the folder's store are used instead.
				if (kind == TxStoreKind.skUnknown)
				{
					m_Log.Add((int)Log_Level.Error, "Get using Session->GetStoreFromID", "GetStoreKind");
					Redemption.RDOStore oStore = oSession.GetStoreFromID(oPFolder.StoreID);

					//get the storekind directly from store
					if (oStore != null)
					{
						kind = oStore.StoreKind;
						storeName = oStore.Name;
					}
				}
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Error, e.Message, "BulkMailItem.GetStoreKind");
			}
			finally
			{
				if (oPFolder != null)
				{
					Marshal.ReleaseComObject(oPFolder);
					oPFolder = null;
				}
				if (oMessageStores != null)
				{
					Marshal.ReleaseComObject(oMessageStores);
					oMessageStores = null;
				}
				if (oSession != null)
				{
					Marshal.ReleaseComObject(oSession);
					oSession = null;
				}
			}

			return kind;
		}
		#endregion /* Private/Protected methods */

		#endregion

		#region Public Control Command Properties

		/// <summary>
		/// Gets and sets whether the item is handled in an inspector window.
		/// </summary>
		public bool InspectorWindow
		{
			get { return m_bInspectorWindow; }
			set { m_bInspectorWindow = value; }
		}

		#endregion

		private bool IsAttachmentEmbeededImage(ref Redemption.Attachment oAtt)
		{
			bool result = false;
			try
			{
				// The existing comments name the tags. The result is true when the hidden flag is
				// set, or when there is a rendering position other than -1 and no rendering data.
				int iProp1 = Convert.ToInt32(0x7FFE000B);    // PR_ATTACHMENT_HIDDEN
				int iProp2 = Convert.ToInt32(0x3712001E);    // PR_ATTACH_CONTENT_ID
				int iProp3 = Convert.ToInt32(0x370B0003);    // PR_RENDERING_POSITION
				int iProp4 = Convert.ToInt32(0x37090102);    // PR_ATTACH_RENDERING
				object oData = oAtt.Fields[iProp1];
				if (oData != null)
				{
					if (Convert.ToBoolean(oData))
					{
						result = true;
					}
				}
                // When the rendering position is missing, the unboxing cast throws. The catch then
                // logs, and the result found from the hidden flag is kept.
                if((int)oAtt.Fields[iProp3] != -1 && oAtt.Fields[iProp4] == null)
                {
                    result = true;
                }
			}
			catch (Exception e)
			{
				m_Log.Add((int)Log_Level.Critical, "exception - " + e.Message, "IsAttachmentEmbeededImage");
			}
			return result;
		}

		/// <summary>
		/// Does memory cleanup. If file is opened then closes it and removes the temp file.
		/// </summary>
		private void DoCleanUp()
		{
			// Only drops the reference. The temporary file is deleted if present, with delete
			// failures ignored.
			m_rdoMail = null;
			if (string.Empty != m_sMessageLoadLocation)
			{
				if (File.Exists(m_sMessageLoadLocation))
				{
					try
					{
						File.Delete(m_sMessageLoadLocation);
					}
					catch
					{
					}
				}
				// The path is cleared even when the delete failed, so that file is not tried
				// again.
				m_sMessageLoadLocation = string.Empty;
			}
		}

		/// <summary>
		/// Release all resources used by RedemLib.
		/// </summary>
		/// <param name="Disposing"></param>
		public override void Dispose( bool Disposing )
		{
			try
			{
				// Releases m_MAPIUtils and then runs DoCleanUp. Disposed is set only when both
				// finish without an exception.
				if (m_MAPIUtils != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(m_MAPIUtils);
					m_MAPIUtils = null;
				}
				this.DoCleanUp();
				Disposed = true;
			}
			catch
			{
			}
		}

		private void MarkEmailAsFiled(cDestination oDestination, string sDocumentID, string sFilingStatusTag)
		{
			m_Log.Add((int)Log_Level.Error, "MarkEmailAsFiled Begin@@@@@", "MailItem.MarkEmailAsFiled");

			IMAPIExMessage oAddInMessage = null;
			MAPIExCustomProps oCustomProps = null;

			try
			{
				// Wraps the same MAPI object as m_rdoMail, so the changes land on the bound
				// message and are committed by SaveChanges at the end.
				oAddInMessage = new MAPIExMessage();
				oAddInMessage.MAPIOBJECT = this.m_rdoMail.MAPIOBJECT;

				oCustomProps = new MAPIExCustomProps();
				oCustomProps.Add("FilingOriginalClass", PropertySetId.PSETIDPublicStrings, MAPIExDataType.String, null);
				oCustomProps.Add("FilingOriginalIcon", PropertySetId.PSETIDPublicStrings, MAPIExDataType.Long, null);

				// The original class and icon are loaded before the new values are added, so an
				// existing original is kept and only a missing one is filled in.
				oAddInMessage.GetCustomProps(ref oCustomProps);

				oCustomProps.Add("FilingStatusCode", PropertySetId.PSETIDPublicStrings, MAPIExDataType.Long, 2);
				oCustomProps.Add("FilingDocumentID", PropertySetId.PSETIDPublicStrings, MAPIExDataType.String, sDocumentID);
				oCustomProps.Add("FilingFolder", PropertySetId.PSETIDPublicStrings, MAPIExDataType.String, oDestination.FilingPath);
				oCustomProps.Add("FilingStatus", PropertySetId.PSETIDPublicStrings, MAPIExDataType.String, sFilingStatusTag);
				// FilingDate is stored as UTC here, matching the GMT conversion on the Redemption
				// paths.
				oCustomProps.Add("FilingDate", PropertySetId.PSETIDPublicStrings,
									MAPIExDataType.Systime, System.DateTime.Now.ToUniversalTime());

				if (string.IsNullOrEmpty(oCustomProps.GetValue("FilingOriginalClass") as string))
				{
					oCustomProps.SetValueByName("FilingOriginalClass", oAddInMessage.MessageClass);
				}

				// -1000 serves as the marker for "no stored icon". The current IconIndex is
				// recorded only when none is stored and the message's own index is not -1000;
				// otherwise the icon entry is taken out of the set before SetCustomProps.
				int lPR_ICON_INDEX_VALUE = -1000;
				object oPR_ICON_INDEX_VALUE = oCustomProps.GetValue("FilingOriginalIcon");
				if (oPR_ICON_INDEX_VALUE != null)
				{
					lPR_ICON_INDEX_VALUE = Convert.ToInt32(oPR_ICON_INDEX_VALUE);
				}
				
				if (-1000 == lPR_ICON_INDEX_VALUE && -1000 != oAddInMessage.IconIndex)
				{
					oCustomProps.SetValueByName("FilingOriginalIcon", oAddInMessage.IconIndex);
				}
				else
				{
					oCustomProps.Remove("FilingOriginalIcon");
				}

				//set the receiveditem message class to be filed item in case of email
				if (this.IsSettableMsgClass(this.MessageClass))
				{
					string sMessageClass = this.GetFiledMessageClass(); 
					oAddInMessage.MessageClass = sMessageClass;
					oAddInMessage.IconIndex = -1;
				}

				oAddInMessage.SetCustomProps(oCustomProps);
				oAddInMessage.SaveChanges();

			}
			catch (System.Exception e)
			{
				this.m_Log.Add((int)Log_Level.Error, "Exception: " + e.ToString(), "MailItem.MarkEmailAsFiled");
			}
			finally
			{
				if (oAddInMessage != null)
				{
					// Detach runs before the COM release, inside finally, so the wrapper is let go
					// on both the success path and the failure path.
					oAddInMessage.Detach();
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oAddInMessage);
					oAddInMessage = null;
				}
				if (oCustomProps != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(oCustomProps);
					oCustomProps = null;
				}
			}
			m_Log.Add((int)Log_Level.Error, "MarkEmailAsFiled End@@@@@", "MailItem.MarkEmailAsFiled");

		}
	}
}
