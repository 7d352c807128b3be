// Stands in for the Microsoft.Office.Interop.Outlook types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00062FFF-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Outlook")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Interop.Redemption")]

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What every Outlook item offers (the stand-in's shared base of the item interfaces).</summary>
    public partial interface _OutlookItem
    {
        Application Application { get; }
        OlObjectClass Class { get; }
        NameSpace Session { get; }
        object Parent { get; }
        string EntryID { get; }
        string MessageClass { get; set; }
        string ConversationIndex { get; }
        string Subject { get; set; }
        string Body { get; set; }
        string Categories { get; set; }
        DateTime CreationTime { get; }
        bool Saved { get; }
        int Size { get; }
        PropertyAccessor PropertyAccessor { get; }
        UserProperties UserProperties { get; }
        Attachments Attachments { get; }
        object MAPIOBJECT { get; }
        Inspector GetInspector { get; }
        void Save();
        void SaveAs(string Path, object Type = null);
        void Close(OlInspectorClose SaveMode);
        void PrintOut();
        void Delete();
        object Move(MAPIFolder DestFldr);
        object Copy();
        void Display(object Modal = null);
    }

    public partial interface _MailItem : _OutlookItem
    {
        Recipients Recipients { get; }
        Account SendUsingAccount { get; set; }
        string SenderName { get; }
        string SenderEmailAddress { get; }
        string SenderEmailType { get; }
        AddressEntry Sender { get; set; }
        bool Sent { get; }
        bool Submitted { get; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        DateTime ReceivedTime { get; }
        DateTime SentOn { get; }
        OlSensitivity Sensitivity { get; set; }
        string ReceivedByName { get; }
        string SentOnBehalfOfName { get; set; }
        string ConversationID { get; }
        string ConversationTopic { get; }
        string ReceivedByEntryID { get; }
        MAPIFolder SaveSentMessageFolder { get; set; }
        void ClearConversationIndex();
        void Send();
    }

    // standin: MailItemClass
    [ComImport, Guid("00063034-0000-0000-C000-000000000046")]
    public partial interface MailItem : _MailItem
    {
    }

    public partial interface _AppointmentItem : _OutlookItem
    {
    }

    public partial interface AppointmentItem : _AppointmentItem
    {
    }

    public partial interface _ContactItem : _OutlookItem
    {
    }

    public partial interface ContactItem : _ContactItem
    {
    }

    public partial interface _DistListItem : _OutlookItem
    {
    }

    public partial interface DistListItem : _DistListItem
    {
    }

    public partial interface _DocumentItem : _OutlookItem
    {
    }

    public partial interface DocumentItem : _DocumentItem
    {
    }

    public partial interface _JournalItem : _OutlookItem
    {
    }

    public partial interface JournalItem : _JournalItem
    {
    }

    public partial interface _MeetingItem : _OutlookItem
    {
    }

    public partial interface MeetingItem : _MeetingItem
    {
    }

    public partial interface _NoteItem : _OutlookItem
    {
    }

    public partial interface NoteItem : _NoteItem
    {
    }

    public partial interface _PostItem : _OutlookItem
    {
    }

    public partial interface PostItem : _PostItem
    {
    }

    public partial interface _RemoteItem : _OutlookItem
    {
    }

    public partial interface RemoteItem : _RemoteItem
    {
    }

    public partial interface _ReportItem : _OutlookItem
    {
    }

    public partial interface ReportItem : _ReportItem
    {
    }

    public partial interface _SharingItem : _OutlookItem
    {
    }

    public partial interface SharingItem : _SharingItem
    {
    }

    public partial interface _TaskItem : _OutlookItem
    {
    }

    public partial interface TaskItem : _TaskItem
    {
    }

    public partial interface _TaskRequestAcceptItem : _OutlookItem
    {
    }

    public partial interface TaskRequestAcceptItem : _TaskRequestAcceptItem
    {
    }

    public partial interface _TaskRequestDeclineItem : _OutlookItem
    {
    }

    public partial interface TaskRequestDeclineItem : _TaskRequestDeclineItem
    {
    }

    public partial interface _TaskRequestItem : _OutlookItem
    {
    }

    public partial interface TaskRequestItem : _TaskRequestItem
    {
    }

    public partial interface _TaskRequestUpdateItem : _OutlookItem
    {
    }

    public partial interface TaskRequestUpdateItem : _TaskRequestUpdateItem
    {
    }

    public partial interface _Application
    {
        Application Application { get; }
        string Name { get; }
        string Version { get; }
        NameSpace Session { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        COMAddIns COMAddIns { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        object ActiveWindow();
        NameSpace GetNamespace(string Type);
        object CreateItem(OlItemType ItemType);
        void Quit();
    }

    // standin: ApplicationClass
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : _Application, ApplicationEvents_11_Event
    {
    }

    public partial interface _NameSpace
    {
        Application Application { get; }
        string Type { get; }
        Recipient CurrentUser { get; }
        OlExchangeConnectionMode ExchangeConnectionMode { get; }
        object MAPIOBJECT { get; }
        Stores Stores { get; }
        Store DefaultStore { get; }
        Folders Folders { get; }
        Accounts Accounts { get; }
        SyncObjects SyncObjects { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        MAPIFolder PickFolder();
    }

    // standin: NameSpaceClass
    public partial interface NameSpace : _NameSpace
    {
    }

    public partial interface MAPIFolder
    {
        Application Application { get; }
        NameSpace Session { get; }
        object Parent { get; }
        string Name { get; set; }
        string Description { get; set; }
        string EntryID { get; }
        string StoreID { get; }
        Store Store { get; }
        string FolderPath { get; }
        string FullFolderPath { get; }
        string DefaultMessageClass { get; }
        Items Items { get; }
        Folders Folders { get; }
        OlItemType DefaultItemType { get; }
        bool InAppFolderSyncObject { get; set; }
        object MAPIOBJECT { get; }
        PropertyAccessor PropertyAccessor { get; }
        void Delete();
        MAPIFolder CopyTo(MAPIFolder DestinationFolder);
        void MoveTo(MAPIFolder DestinationFolder);
        void Display();
        void SetCustomIcon(stdole.StdPicture Picture);
        stdole.StdPicture GetCustomIcon();
    }

    public partial interface _Folder : MAPIFolder
    {
    }

    // standin: FolderClass
    public partial interface Folder : _Folder
    {
    }

    public partial interface _Folders : IEnumerable
    {
        int Count { get; }
        object Parent { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] MAPIFolder this[object Index] { get; }
        MAPIFolder Item(object Index);
        MAPIFolder Add(string Name, object Type = null);
        void Remove(int Index);
    }

    // standin: FoldersClass
    public partial interface Folders : _Folders
    {
    }

    public partial interface _Items : IEnumerable
    {
        int Count { get; }
        object Parent { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] object this[object Index] { get; }
        object Item(object Index);
        object Add(object Type = null);
        void Remove(int Index);
    }

    // standin: ItemsClass
    public partial interface Items : _Items, ItemsEvents_Event
    {
    }

    public partial interface _Store
    {
        string DisplayName { get; }
        string StoreID { get; }
        string FilePath { get; }
        OlExchangeStoreType ExchangeStoreType { get; }
        NameSpace Session { get; }
        PropertyAccessor PropertyAccessor { get; }
        bool IsCachedExchange { get; }
        MAPIFolder GetRootFolder();
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    // standin: StoreClass
    public partial interface Store : _Store
    {
    }

    public partial interface _Stores : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Store this[object Index] { get; }
        Store Item(object Index);
    }

    // standin: StoresClass
    public partial interface Stores : _Stores
    {
    }

    public partial interface _Explorer
    {
        Application Application { get; }
        NameSpace Session { get; }
        string Caption { get; }
        MAPIFolder CurrentFolder { get; set; }
        Selection Selection { get; }
        CommandBars CommandBars { get; }
        OlWindowState WindowState { get; set; }
        object ActiveInlineResponse { get; }
        void Activate();
        void Close();
        void Display();
    }

    // standin: ExplorerClass
    public partial interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    public partial interface _Explorers : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Explorer this[object Index] { get; }
        Explorer Item(object Index);
        Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal);
    }

    // standin: ExplorersClass
    public partial interface Explorers : _Explorers, ExplorersEvents_Event
    {
    }

    public partial interface _Inspector
    {
        Application Application { get; }
        NameSpace Session { get; }
        string Caption { get; }
        object CurrentItem { get; }
        CommandBars CommandBars { get; }
        OlWindowState WindowState { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        bool IsWordMail();
        void Activate();
        void Close(OlInspectorClose SaveMode);
        void Display(object Modal = null);
    }

    // standin: InspectorClass
    public partial interface Inspector : _Inspector
    {
    }

    public partial interface _Inspectors : IEnumerable
    {
        Application Application { get; }
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Inspector this[object Index] { get; }
        Inspector Item(object Index);
    }

    // standin: InspectorsClass
    public partial interface Inspectors : _Inspectors, InspectorsEvents_Event
    {
    }

    // standin: SelectionClass
    public partial interface Selection : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] object this[object Index] { get; }
        object Item(object Index);
    }

    // standin: RecipientClass
    public partial interface Recipient
    {
        string Name { get; }
        string Address { get; }
        int Type { get; set; }
        bool Resolved { get; }
        AddressEntry AddressEntry { get; set; }
        string EntryID { get; }
        PropertyAccessor PropertyAccessor { get; }
        bool Resolve();
    }

    // standin: RecipientsClass
    public partial interface Recipients : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Recipient this[object Index] { get; }
        Recipient Item(object Index);
        Recipient Add(string Name);
        void Remove(int Index);
    }

    // standin: AddressEntryClass
    public partial interface AddressEntry
    {
        string Name { get; set; }
        string Address { get; set; }
        string Type { get; set; }
        string ID { get; }
        OlDisplayType DisplayType { get; }
        OlAddressEntryUserType AddressEntryUserType { get; }
        string Alias { get; }
        PropertyAccessor PropertyAccessor { get; }
        ExchangeUser GetExchangeUser();
        ExchangeDistributionList GetExchangeDistributionList();
    }

    // standin: ExchangeUserClass
    public partial interface ExchangeUser : AddressEntry
    {
        string PrimarySmtpAddress { get; }
        string Alias { get; }
    }

    // standin: ExchangeDistributionListClass
    public partial interface ExchangeDistributionList : AddressEntry
    {
        string PrimarySmtpAddress { get; }
        string Alias { get; }
    }

    public partial interface Account
    {
        string DisplayName { get; }
        string SmtpAddress { get; }
        string UserName { get; }
    }

    public partial interface Accounts : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Account this[object Index] { get; }
        Account Item(object Index);
    }

    // standin: AttachmentClass
    public partial interface Attachment
    {
        string DisplayName { get; set; }
        string FileName { get; }
        string PathName { get; }
        int Index { get; }
        int Size { get; }
        OlAttachmentType Type { get; }
        object Parent { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
        void Delete();
    }

    // standin: AttachmentsClass
    public partial interface Attachments : IEnumerable
    {
        int Count { get; }
        object Parent { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] Attachment this[object Index] { get; }
        Attachment Item(object Index);
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }

    // standin: UserPropertyClass
    public partial interface UserProperty
    {
        string Name { get; }
        OlUserPropertyType Type { get; }
        object Value { get; set; }
        void Delete();
    }

    // standin: UserPropertiesClass
    public partial interface UserProperties : IEnumerable
    {
        int Count { get; }
        [System.Runtime.CompilerServices.IndexerName("_Index")] UserProperty this[object Index] { get; }
        UserProperty Item(object Index);
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
        void Remove(int Index);
    }

    public partial interface _PropertyAccessor
    {
        object GetProperty(string SchemaName);
        void SetProperty(string SchemaName, object Value);
        void DeleteProperty(string SchemaName);
    }

    // standin: PropertyAccessorClass
    public partial interface PropertyAccessor : _PropertyAccessor
    {
    }

    // standin: SyncObjectsClass
    public partial interface SyncObjects : IEnumerable
    {
        int Count { get; }
        SyncObject AppFolders { get; }
        SyncObject Item(object Index);
    }

    // standin: SyncObjectClass
    public partial interface SyncObject
    {
        string Name { get; }
        void Start();
        void Stop();
    }

    public partial interface PropertyPage
    {
        bool Dirty { get; }
        void Apply();
    }

    public partial interface PropertyPageSite
    {
        Application Application { get; }
        void OnStatusChange();
    }

    public partial interface PropertyPages
    {
        Application Application { get; }
        int Count { get; }
        object Item(object Index);
        void Add(object Page, string Title);
        void Remove(object Index);
    }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_StartupEventHandler();
    public delegate void ApplicationEvents_11_QuitEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void ExplorerEvents_10_ActivateEventHandler();
    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void InspectorEvents_CloseEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);
    public delegate void NameSpaceEvents_OptionsPagesAddEventHandler(PropertyPages Pages, MAPIFolder Folder);

    [ComImport, Guid("0006302C-0000-0000-C000-000000000046")]
    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_StartupEventHandler Startup;
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    [ComImport, Guid("0006300F-0000-0000-C000-000000000046")]
    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        event ExplorerEvents_10_CloseEventHandler Close;
        event ExplorerEvents_10_ActivateEventHandler Activate;
    }

    [ComImport, Guid("00063078-0000-0000-C000-000000000046")]
    public interface ExplorersEvents_Event
    {
        event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    [ComImport, Guid("0006307D-0000-0000-C000-000000000046")]
    public interface InspectorEvents_Event
    {
        event InspectorEvents_CloseEventHandler Close;
    }

    [ComImport, Guid("00063079-0000-0000-C000-000000000046")]
    public interface InspectorsEvents_Event
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    [ComImport, Guid("0006308C-0000-0000-C000-000000000046")]
    public interface NameSpaceEvents_Event
    {
        event NameSpaceEvents_OptionsPagesAddEventHandler OptionsPagesAdd;
    }

    [ComImport, Guid("00063077-0000-0000-C000-000000000046")]
    public interface ItemsEvents_Event
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;
    }
}
