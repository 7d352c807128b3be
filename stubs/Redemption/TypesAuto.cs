// Stands in for the Redemption types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("Redemption")]

namespace Redemption
{
    /// <summary>What every MAPI object of the library offers.</summary>
    public partial interface _MAPIProp
    {
        object MAPIOBJECT { get; }
        RDOFields Fields { get; }
        string EntryID { get; }
        int GetIDsFromNames(string GUID, string ID);
        void Save();
    }

    // standin: RDOFieldsClass
    public partial interface RDOFields
    {
        [IndexerName("_Index")] object this[int PropTag] { get; set; }
    }

    // standin: RDOSessionClass
    [ComImport, Guid("E54C5168-AA8C-405F-9C14-A4037302BD9D"), CoClass(typeof(RDOSessionClass))]
    public partial interface RDOSession
    {
        object MAPIOBJECT { get; set; }
        bool LoggedOn { get; }
        RDOStores Stores { get; }
        RDOAddressBook AddressBook { get; }
        RDOAddressEntry CurrentUser { get; }
        RDOMail GetMessageFromID(string EntryID, object EntryIDStore = null, object Flags = null);
        RDOMail GetMessageFromMsgFile(string FileName, object CreateNew = null);
        RDOStore GetStoreFromID(string EntryIDStore, object Flags = null);
        RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null);
        RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType);
    }

    // standin: RDOStoreClass
    [ComImport, Guid("1EDC0526-2A75-4DBC-B532-B3402B699B1B")]
    public partial interface RDOStore : _MAPIProp
    {
        string Name { get; set; }
        TxStoreKind StoreKind { get; }
        RDOFolder IPMRootFolder { get; }
        RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType);
        RDOFolder GetFolderFromID(string EntryID, object Flags = null);
        bool CompareEntryIDs(string EntryID1, string EntryID2);
        event IRDOStoreEvents_OnFolderCreatedEventHandler OnFolderCreated;
        event IRDOStoreEvents_OnFolderDeletedEventHandler OnFolderDeleted;
        event IRDOStoreEvents_OnFolderMovedExEventHandler OnFolderMovedEx;
    }

    public delegate void IRDOStoreEvents_OnFolderCreatedEventHandler(string EntryID);
    public delegate void IRDOStoreEvents_OnFolderDeletedEventHandler(string EntryID);
    public delegate void IRDOStoreEvents_OnFolderMovedExEventHandler(string EntryID, string OldParentEntryId, string NewParentEntryID);

    // standin: RDOExchangeMailboxStoreClass
    public partial interface RDOExchangeMailboxStore : RDOStore
    {
        RDOAddressEntry Owner { get; }
    }

    // standin: RDOStoresClass
    public partial interface RDOStores : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Index")] RDOStore this[object Index] { get; }
        RDOStore get__Item(object Index);
        RDOStore Item(object Index);
    }

    // (stood in for by RDOFolderClass, through RDOFolder2)
    public partial interface RDOFolder : _MAPIProp
    {
        string Name { get; set; }
        string StoreID { get; }
        RDOStore Store { get; }
        object Parent { get; }
        RDOFolders Folders { get; }
        string FolderPath { get; }
        void Delete();
    }

    // standin: RDOFolderClass (every folder is an RDOFolder2)
    public partial interface RDOFolder2 : RDOFolder
    {
        string DefaultMessageClass { get; }
        int DefaultItemType { get; }
        rdoFolderKind FolderKind { get; }
        RDOFolderSynchronizer ExchangeSynchonizer { get; }
    }

    // standin: RDOFolderSynchronizerClass
    public partial interface RDOFolderSynchronizer
    {
        RDOSyncMessagesCollection SyncItems(string PreviousSyncData, object SQLRestriction = null);
    }

    // standin: RDOFoldersClass
    public partial interface RDOFolders : IEnumerable
    {
        int Count { get; }
        RDOFolder Item(object Index);
        RDOFolder Add(string Name, object Type = null);
    }

    // standin: RDOMailClass
    public partial interface RDOMail : _MAPIProp
    {
        string Subject { get; set; }
        string Body { get; set; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string To { get; }
        string CC { get; }
        string BCC { get; }
        DateTime SentOn { get; }
        DateTime ReceivedTime { get; }
        bool Sent { get; }
        string MessageClass { get; set; }
        string Categories { get; set; }
        string StoreID { get; }
        object Parent { get; }
        RDORecipients Recipients { get; }
        Attachments Attachments { get; }
        string ConversationIndex { get; }
        string ReceivedByEntryID { get; }
        object get_Fields(object PropTag);
        void set_Fields(object PropTag, object Value);
        void SaveAs(string Path, object Type = null);
        void Delete(object DeleteFlags = null);
    }

    // standin: RDORecipientClass
    public partial interface RDORecipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; }
        RDOAddressEntry AddressEntry { get; }
    }

    // standin: RDORecipientsClass
    public partial interface RDORecipients : IEnumerable
    {
        int Count { get; }
        RDORecipient Item(object Index);
        RDORecipient get__Item(object Index);
    }

    // standin: RDOAddressBookClass
    public partial interface RDOAddressBook
    {
        RDOAddressEntry GetAddressEntryFromID(string EntryID, object Flags = null);
    }

    // standin: RDOAddressEntryClass
    public partial interface RDOAddressEntry
    {
        string Name { get; }
        string Address { get; }
        string Type { get; }
        string EntryID { get; }
        string SMTPAddress { get; }
        string NTAccountName { get; }
        string Alias { get; }
    }

    // standin: SafeMailItemClass
    [ComImport, Guid("0A95BE2D-1543-46BE-AD6D-18653034BF87")]
    public partial interface SafeMailItem : _ISafeItem
    {
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string To { get; }
        string CC { get; }
        string BCC { get; }
        string Body { get; }
        string HTMLBody { get; }
        string RTFBody { get; set; }
        string SentOnBehalfOfName { get; }
        string ReceivedByName { get; }
        int GetIDsFromNames(string GUID, object ID);
    }

    public partial interface _ISafeItem
    {
        [IndexerName("_Index")] object this[int PropTag] { get; set; }
        object Item { get; set; }
        RDOFields Fields { get; }
        Attachments Attachments { get; }
        SafeRecipients Recipients { get; }
        void SaveAs(string Path, object Type = null);
    }

    // standin: SafeRecipientClass
    public partial interface SafeRecipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; }
    }

    // standin: SafeRecipientsClass
    public partial interface SafeRecipients : IEnumerable
    {
        int Count { get; }
        SafeRecipient Item(object Index);
    }

    // standin: SafeAppointmentItemClass
    public partial interface SafeAppointmentItem : _ISafeItem
    {
    }

    // standin: SafeMeetingItemClass
    public partial interface SafeMeetingItem : _ISafeItem
    {
    }

    // standin: AttachmentClass
    public partial interface Attachment
    {
        string FileName { get; }
        string DisplayName { get; }
        int Size { get; }
        RDOFields Fields { get; }
        [IndexerName("_Index")] object this[int PropTag] { get; set; }
        void SaveAsFile(string Path);
    }

    // standin: AttachmentsClass
    public partial interface Attachments : IEnumerable
    {
        int Count { get; }
        Attachment Item(object Index);
    }

    // standin: MAPIUtilsClass
    [ComImport, Guid("D45B0772-5801-4E61-9CBA-84120557A4D7")]
    public partial interface MAPIUtils
    {
        object HrGetOneProp(object MAPIProp, int PropTag);
        void HrSetOneProp(object MAPIProp, int PropTag, object Value, bool bSave = true);
        string HrArrayToString(object InputArray);
        DateTime HrLocalToGMT(DateTime Value);
        int GetIDsFromNames(object MAPIProp, string GUID, object ID, bool bCreate = false);
        MessageItem GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        void Cleanup();
    }

    // standin: MAPIFolderClass
    public partial interface MAPIFolder
    {
        object MAPIOBJECT { get; }
        RDOFields Fields { get; }
        void SetMAPIOBJECT(object Value);
    }

    // standin: MessageItemClass
    public partial interface MessageItem
    {
        object MAPIOBJECT { get; }
        RDOFields Fields { get; }
        string EntryID { get; }
        [IndexerName("_Index")] object this[int PropTag] { get; set; }
    }

    // standin: RDOSyncMessagesCollectionClass
    public partial interface RDOSyncMessagesCollection : IEnumerable
    {
        int Count { get; }
        string SyncData { get; }
    }
}
