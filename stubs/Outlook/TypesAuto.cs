// Stands in for further Microsoft.Office.Interop.Outlook types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

[assembly: Guid("00062FFF-0000-0000-C000-000000000046")]
[assembly: ImportedFromTypeLib("Outlook")]

namespace Microsoft.Office.Interop.Outlook
{
    // standin: AddressEntryClass
    public partial interface AddressEntry
    {
    }

    // standin: ApplicationClass
    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : _Application, ApplicationEvents_11_Event
    {
    }

    // standin: AppointmentItemClass
    public partial interface AppointmentItem
    {
    }

    // standin: AttachmentClass
    public partial interface Attachment
    {
    }

    // standin: AttachmentsClass
    public partial interface Attachments
    {
    }

    // standin: ContactItemClass
    public partial interface ContactItem
    {
    }

    // standin: DistListItemClass
    public partial interface DistListItem
    {
    }

    // standin: DocumentItemClass
    public partial interface DocumentItem
    {
    }

    // standin: ExchangeUserClass
    public partial interface ExchangeUser
    {
    }

    // standin: ExplorerClass
    public partial interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    // standin: ExplorersClass
    public partial interface Explorers : _Explorers, ExplorersEvents_Event
    {
    }

    // standin: FolderClass
    public partial interface Folder : MAPIFolder
    {
    }

    // standin: FoldersClass
    public partial interface Folders
    {
    }

    // standin: InspectorClass
    public partial interface Inspector : InspectorEvents_10_Event
    {
    }

    // standin: InspectorsClass
    public partial interface Inspectors : InspectorsEvents_Event
    {
    }

    // standin: ItemsClass
    public partial interface Items : ItemsEvents_Event
    {
    }

    // standin: JournalItemClass
    public partial interface JournalItem
    {
    }

    // standin: MAPIFolderClass
    public partial interface MAPIFolder
    {
    }

    // standin: MailItemClass
    public partial interface MailItem : _MailItem, ItemEvents_10_Event
    {
    }

    // standin: MeetingItemClass
    public partial interface MeetingItem
    {
    }

    // standin: NameSpaceClass
    public partial interface NameSpace : _NameSpace
    {
    }

    // standin: NoteItemClass
    public partial interface NoteItem
    {
    }

    // standin: PostItemClass
    public partial interface PostItem
    {
    }

    // standin: PropertyAccessorClass
    public partial interface PropertyAccessor
    {
    }

    // standin: PropertyPageClass
    public partial interface PropertyPage
    {
    }

    // standin: PropertyPageSiteClass
    public partial interface PropertyPageSite
    {
    }

    // standin: PropertyPagesClass
    public partial interface PropertyPages
    {
    }

    // standin: RecipientClass
    public partial interface Recipient
    {
    }

    // standin: RecipientsClass
    public partial interface Recipients
    {
    }

    // standin: RemoteItemClass
    public partial interface RemoteItem
    {
    }

    // standin: ReportItemClass
    public partial interface ReportItem
    {
    }

    // standin: SelectionClass
    public partial interface Selection
    {
    }

    // standin: SharingItemClass
    public partial interface SharingItem
    {
    }

    // standin: StoreClass
    public partial interface Store
    {
    }

    // standin: StoresClass
    public partial interface Stores
    {
    }

    // standin: TaskItemClass
    public partial interface TaskItem
    {
    }

    // standin: TaskRequestAcceptItemClass
    public partial interface TaskRequestAcceptItem
    {
    }

    // standin: TaskRequestDeclineItemClass
    public partial interface TaskRequestDeclineItem
    {
    }

    // standin: TaskRequestItemClass
    public partial interface TaskRequestItem
    {
    }

    // standin: TaskRequestUpdateItemClass
    public partial interface TaskRequestUpdateItem
    {
    }

    // standin: UserPropertiesClass
    public partial interface UserProperties
    {
    }

    // standin: UserPropertyClass
    public partial interface UserProperty
    {
    }

    // standin: ApplicationClass
    public partial interface _Application
    {
    }

    // standin: ExplorerClass
    public partial interface _Explorer
    {
    }

    // standin: ExplorersClass
    public partial interface _Explorers
    {
    }

    // standin: FolderClass
    public partial interface _Folder
    {
    }

    // standin: MailItemClass
    public partial interface _MailItem
    {
    }

    // standin: NameSpaceClass
    public partial interface _NameSpace
    {
    }

    // standin: AccountClass
    public partial interface Account
    {
    }

    // standin: AccountsClass
    public partial interface Accounts
    {
    }
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_WriteEventHandler(ref bool Cancel);
    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_NewMailExEventHandler(string EntryIDCollection);
    public delegate void ApplicationEvents_11_StartupEventHandler();
    public delegate void ApplicationEvents_11_QuitEventHandler();
    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_FolderSwitchEventHandler();
    public delegate void ExplorerEvents_10_CloseEventHandler();
    public delegate void ExplorerEvents_10_ActivateEventHandler();
    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);
    public delegate void InspectorEvents_10_CloseEventHandler();
    public delegate void InspectorEvents_CloseEventHandler();
    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);
    public delegate void ItemsEvents_ItemAddEventHandler(object Item);

    [ComImport, Guid("0006302B-0000-0000-C000-000000000046")]
    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_CloseEventHandler Close;
        event ItemEvents_10_WriteEventHandler Write;
    }

    [ComImport, Guid("0006302C-0000-0000-C000-000000000046")]
    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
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

    [ComImport, Guid("0006302A-0000-0000-C000-000000000046")]
    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    [ComImport, Guid("00063079-0000-0000-C000-000000000046")]
    public interface InspectorsEvents_Event
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    [ComImport, Guid("00063077-0000-0000-C000-000000000046")]
    public interface ItemsEvents_Event
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;
    }
}
