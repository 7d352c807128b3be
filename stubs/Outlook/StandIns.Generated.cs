// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Outlook
{
    public partial class AddressEntryClass : StandInObject, AddressEntry
    {

    }

    public partial class ApplicationClass : StandInObject, Application
    {
        public event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        public event ApplicationEvents_11_NewMailExEventHandler NewMailEx;
        public event ApplicationEvents_11_StartupEventHandler Startup;
        public event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public partial class AppointmentItemClass : StandInObject, AppointmentItem
    {

    }

    public partial class AttachmentClass : StandInObject, Attachment
    {

    }

    public partial class AttachmentsClass : StandInObject, Attachments
    {

    }

    public partial class ContactItemClass : StandInObject, ContactItem
    {

    }

    public partial class DistListItemClass : StandInObject, DistListItem
    {

    }

    public partial class DocumentItemClass : StandInObject, DocumentItem
    {

    }

    public partial class ExchangeUserClass : StandInObject, ExchangeUser
    {

    }

    public partial class ExplorerClass : StandInObject, Explorer
    {
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        public event ExplorerEvents_10_CloseEventHandler Close;
        public event ExplorerEvents_10_ActivateEventHandler Activate;
    }

    public partial class ExplorersClass : StandInObject, Explorers
    {
        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public partial class FolderClass : StandInObject, Folder
    {

    }

    public partial class FoldersClass : StandInObject, Folders
    {

    }

    public partial class InspectorClass : StandInObject, Inspector
    {
        public event InspectorEvents_10_CloseEventHandler Close;
    }

    public partial class InspectorsClass : StandInObject, Inspectors
    {
        public event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    public partial class ItemsClass : StandInObject, Items
    {
        public event ItemsEvents_ItemAddEventHandler ItemAdd;
    }

    public partial class JournalItemClass : StandInObject, JournalItem
    {

    }

    public partial class MAPIFolderClass : StandInObject, MAPIFolder
    {

    }

    public partial class MailItemClass : StandInObject, MailItem
    {
        public event ItemEvents_10_SendEventHandler Send;
        public event ItemEvents_10_CloseEventHandler Close;
        public event ItemEvents_10_WriteEventHandler Write;
    }

    public partial class MeetingItemClass : StandInObject, MeetingItem
    {

    }

    public partial class NameSpaceClass : StandInObject, NameSpace
    {

    }

    public partial class NoteItemClass : StandInObject, NoteItem
    {

    }

    public partial class PostItemClass : StandInObject, PostItem
    {

    }

    public partial class PropertyAccessorClass : StandInObject, PropertyAccessor
    {

    }

    public partial class PropertyPageClass : StandInObject, PropertyPage
    {

    }

    public partial class PropertyPageSiteClass : StandInObject, PropertyPageSite
    {

    }

    public partial class PropertyPagesClass : StandInObject, PropertyPages
    {

    }

    public partial class RecipientClass : StandInObject, Recipient
    {

    }

    public partial class RecipientsClass : StandInObject, Recipients
    {

    }

    public partial class RemoteItemClass : StandInObject, RemoteItem
    {

    }

    public partial class ReportItemClass : StandInObject, ReportItem
    {

    }

    public partial class SelectionClass : StandInObject, Selection
    {

    }

    public partial class SharingItemClass : StandInObject, SharingItem
    {

    }

    public partial class StoreClass : StandInObject, Store
    {

    }

    public partial class StoresClass : StandInObject, Stores
    {

    }

    public partial class TaskItemClass : StandInObject, TaskItem
    {

    }

    public partial class TaskRequestAcceptItemClass : StandInObject, TaskRequestAcceptItem
    {

    }

    public partial class TaskRequestDeclineItemClass : StandInObject, TaskRequestDeclineItem
    {

    }

    public partial class TaskRequestItemClass : StandInObject, TaskRequestItem
    {

    }

    public partial class TaskRequestUpdateItemClass : StandInObject, TaskRequestUpdateItem
    {

    }

    public partial class UserPropertiesClass : StandInObject, UserProperties
    {

    }

    public partial class UserPropertyClass : StandInObject, UserProperty
    {

    }

    public partial class ApplicationClass : StandInObject, _Application
    {

    }

    public partial class ExplorerClass : StandInObject, _Explorer
    {

    }

    public partial class ExplorersClass : StandInObject, _Explorers
    {

    }

    public partial class FolderClass : StandInObject, _Folder
    {

    }

    public partial class MailItemClass : StandInObject, _MailItem
    {

    }

    public partial class NameSpaceClass : StandInObject, _NameSpace
    {

    }

    public partial class AccountClass : StandInObject, Account
    {

    }

    public partial class AccountsClass : StandInObject, Accounts
    {

    }

}
