// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Redemption
{
    public partial class RDOFieldsClass : StandInObject, RDOFields
    {

    }

    public partial class RDOSessionClass : StandInObject, RDOSession
    {

    }

    public partial class RDOStoreClass : StandInObject, RDOStore
    {

    }

    public partial class RDOExchangeMailboxStoreClass : StandInObject, RDOExchangeMailboxStore
    {

    }

    public partial class RDOStoresClass : StandInObject, RDOStores
    {

    }

    public partial class RDOFolderClass : StandInObject, RDOFolder2
    {

    }

    public partial class RDOFolderSynchronizerClass : StandInObject, RDOFolderSynchronizer
    {

    }

    public partial class RDOFoldersClass : StandInObject, RDOFolders
    {

    }

    public partial class RDOMailClass : StandInObject, RDOMail
    {

    }

    public partial class RDORecipientClass : StandInObject, RDORecipient
    {

    }

    public partial class RDORecipientsClass : StandInObject, RDORecipients
    {

    }

    public partial class RDOAddressBookClass : StandInObject, RDOAddressBook
    {

    }

    public partial class RDOAddressEntryClass : StandInObject, RDOAddressEntry
    {

    }

    public partial class SafeMailItemClass : StandInObject, SafeMailItem
    {

    }

    public partial class SafeRecipientClass : StandInObject, SafeRecipient
    {

    }

    public partial class SafeRecipientsClass : StandInObject, SafeRecipients
    {

    }

    public partial class SafeAppointmentItemClass : StandInObject, SafeAppointmentItem
    {
        public object Item { get => Get<object>("Item"); set => Set("Item", value); }
        public RDOFields Fields { get => Get<RDOFields>("Fields"); }
        public Attachments Attachments { get => Get<Attachments>("Attachments"); }
        public SafeRecipients Recipients { get => Get<SafeRecipients>("Recipients"); }
        public void SaveAs(string Path, object Type = null) { }
    }

    public partial class SafeMeetingItemClass : StandInObject, SafeMeetingItem
    {
        public object Item { get => Get<object>("Item"); set => Set("Item", value); }
        public RDOFields Fields { get => Get<RDOFields>("Fields"); }
        public Attachments Attachments { get => Get<Attachments>("Attachments"); }
        public SafeRecipients Recipients { get => Get<SafeRecipients>("Recipients"); }
        public void SaveAs(string Path, object Type = null) { }
    }

    public partial class AttachmentClass : StandInObject, Attachment
    {

    }

    public partial class AttachmentsClass : StandInObject, Attachments
    {

    }

    public partial class MAPIUtilsClass : StandInObject, MAPIUtils
    {

    }

    public partial class MAPIFolderClass : StandInObject, MAPIFolder
    {

    }

    public partial class MessageItemClass : StandInObject, MessageItem
    {

    }

    public partial class RDOSyncMessagesCollectionClass : StandInObject, RDOSyncMessagesCollection
    {

    }

}
