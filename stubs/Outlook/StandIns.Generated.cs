// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Outlook
{
    public partial class MailItemClass : StandInObject, MailItem
    {
        public Account SendUsingAccount { get => Get<Account>("SendUsingAccount"); set => Set("SendUsingAccount", value); }
        public string SenderName { get => Get<string>("SenderName"); }
        public string SenderEmailAddress { get => Get<string>("SenderEmailAddress"); }
        public string SenderEmailType { get => Get<string>("SenderEmailType"); }
        public AddressEntry Sender { get => Get<AddressEntry>("Sender"); set => Set("Sender", value); }
        public bool Sent { get => Get<bool>("Sent"); }
        public bool Submitted { get => Get<bool>("Submitted"); }
        public string HTMLBody { get => Get<string>("HTMLBody"); set => Set("HTMLBody", value); }
        public OlBodyFormat BodyFormat { get => Get<OlBodyFormat>("BodyFormat"); set => Set("BodyFormat", value); }
        public DateTime ReceivedTime { get => Get<DateTime>("ReceivedTime"); }
        public DateTime SentOn { get => Get<DateTime>("SentOn"); }
        public string ReceivedByName { get => Get<string>("ReceivedByName"); }
        public string SentOnBehalfOfName { get => Get<string>("SentOnBehalfOfName"); set => Set("SentOnBehalfOfName", value); }
        public string Categories { get => Get<string>("Categories"); set => Set("Categories", value); }
    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public string Name { get => Get<string>("Name"); }
        public string Version { get => Get<string>("Version"); }
        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        public event ApplicationEvents_11_StartupEventHandler Startup;
    }

    public partial class NameSpaceClass : StandInObject, NameSpace
    {
        public string Type { get => Get<string>("Type"); }
        public OlExchangeConnectionMode ExchangeConnectionMode { get => Get<OlExchangeConnectionMode>("ExchangeConnectionMode"); }
        public Accounts Accounts { get => Get<Accounts>("Accounts"); }
    }

    public partial class FolderClass : StandInObject, Folder
    {
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public string Description { get => Get<string>("Description"); set => Set("Description", value); }
        public string EntryID { get => Get<string>("EntryID"); }
        public OlItemType DefaultItemType { get => Get<OlItemType>("DefaultItemType"); }
        public bool InAppFolderSyncObject { get => Get<bool>("InAppFolderSyncObject"); set => Set("InAppFolderSyncObject", value); }
    }

    public partial class FoldersClass : StandInObject, Folders
    {

    }

    public partial class ItemsClass : StandInObject, Items
    {
        public event ItemsEvents_ItemAddEventHandler ItemAdd;
    }

    public partial class StoreClass : StandInObject, Store
    {
        public string DisplayName { get => Get<string>("DisplayName"); }
        public string StoreID { get => Get<string>("StoreID"); }
        public string FilePath { get => Get<string>("FilePath"); }
        public OlExchangeStoreType ExchangeStoreType { get => Get<OlExchangeStoreType>("ExchangeStoreType"); }
        public bool IsCachedExchange { get => Get<bool>("IsCachedExchange"); }
    }

    public partial class StoresClass : StandInObject, Stores
    {

    }

    public partial class ExplorerClass : StandInObject, Explorer
    {
        public OlWindowState WindowState { get => Get<OlWindowState>("WindowState"); set => Set("WindowState", value); }
        public object ActiveInlineResponse { get => Get<object>("ActiveInlineResponse"); }
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
    }

    public partial class ExplorersClass : StandInObject, Explorers
    {
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public partial class InspectorClass : StandInObject, Inspector
    {
        public OlWindowState WindowState { get => Get<OlWindowState>("WindowState"); set => Set("WindowState", value); }
        public int Left { get => Get<int>("Left"); set => Set("Left", value); }
        public int Top { get => Get<int>("Top"); set => Set("Top", value); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public int Height { get => Get<int>("Height"); set => Set("Height", value); }
    }

    public partial class InspectorsClass : StandInObject, Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    public partial class SelectionClass : StandInObject, Selection
    {

    }

    public partial class RecipientClass : StandInObject, Recipient
    {
        public string Name { get => Get<string>("Name"); }
        public string Address { get => Get<string>("Address"); }
        public int Type { get => Get<int>("Type"); set => Set("Type", value); }
        public bool Resolved { get => Get<bool>("Resolved"); }
        public AddressEntry AddressEntry { get => Get<AddressEntry>("AddressEntry"); set => Set("AddressEntry", value); }
        public string EntryID { get => Get<string>("EntryID"); }
        public PropertyAccessor PropertyAccessor { get => Get<PropertyAccessor>("PropertyAccessor"); }
    }

    public partial class RecipientsClass : StandInObject, Recipients
    {

    }

    public partial class AddressEntryClass : StandInObject, AddressEntry
    {
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public string Address { get => Get<string>("Address"); set => Set("Address", value); }
        public string Type { get => Get<string>("Type"); set => Set("Type", value); }
        public OlDisplayType DisplayType { get => Get<OlDisplayType>("DisplayType"); }
        public OlAddressEntryUserType AddressEntryUserType { get => Get<OlAddressEntryUserType>("AddressEntryUserType"); }
    }

    public partial class ExchangeUserClass : StandInObject, ExchangeUser
    {
        public string PrimarySmtpAddress { get => Get<string>("PrimarySmtpAddress"); }
        public string Alias { get => Get<string>("Alias"); }
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public string Address { get => Get<string>("Address"); set => Set("Address", value); }
        public string Type { get => Get<string>("Type"); set => Set("Type", value); }
        public string ID { get => Get<string>("ID"); }
        public OlDisplayType DisplayType { get => Get<OlDisplayType>("DisplayType"); }
        public OlAddressEntryUserType AddressEntryUserType { get => Get<OlAddressEntryUserType>("AddressEntryUserType"); }
        public PropertyAccessor PropertyAccessor { get => Get<PropertyAccessor>("PropertyAccessor"); }
        public ExchangeUser GetExchangeUser() { throw new NotSupportedException("ExchangeUserClass.GetExchangeUser"); }
        public ExchangeDistributionList GetExchangeDistributionList() { throw new NotSupportedException("ExchangeUserClass.GetExchangeDistributionList"); }
    }

    public partial class ExchangeDistributionListClass : StandInObject, ExchangeDistributionList
    {
        public string PrimarySmtpAddress { get => Get<string>("PrimarySmtpAddress"); }
        public string Alias { get => Get<string>("Alias"); }
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public string Address { get => Get<string>("Address"); set => Set("Address", value); }
        public string Type { get => Get<string>("Type"); set => Set("Type", value); }
        public string ID { get => Get<string>("ID"); }
        public OlDisplayType DisplayType { get => Get<OlDisplayType>("DisplayType"); }
        public OlAddressEntryUserType AddressEntryUserType { get => Get<OlAddressEntryUserType>("AddressEntryUserType"); }
        public PropertyAccessor PropertyAccessor { get => Get<PropertyAccessor>("PropertyAccessor"); }
        public ExchangeUser GetExchangeUser() { throw new NotSupportedException("ExchangeDistributionListClass.GetExchangeUser"); }
        public ExchangeDistributionList GetExchangeDistributionList() { throw new NotSupportedException("ExchangeDistributionListClass.GetExchangeDistributionList"); }
    }

    public partial class AttachmentClass : StandInObject, Attachment
    {
        public string DisplayName { get => Get<string>("DisplayName"); set => Set("DisplayName", value); }
        public string FileName { get => Get<string>("FileName"); }
        public int Index { get => Get<int>("Index"); }
        public OlAttachmentType Type { get => Get<OlAttachmentType>("Type"); }
    }

    public partial class AttachmentsClass : StandInObject, Attachments
    {

    }

    public partial class UserPropertyClass : StandInObject, UserProperty
    {
        public string Name { get => Get<string>("Name"); }
        public OlUserPropertyType Type { get => Get<OlUserPropertyType>("Type"); }
        public object Value { get => Get<object>("Value"); set => Set("Value", value); }
    }

    public partial class UserPropertiesClass : StandInObject, UserProperties
    {

    }

    public partial class PropertyAccessorClass : StandInObject, PropertyAccessor
    {

    }

    public partial class SyncObjectsClass : StandInObject, SyncObjects
    {

    }

    public partial class SyncObjectClass : StandInObject, SyncObject
    {
        public string Name { get => Get<string>("Name"); }
    }

}
