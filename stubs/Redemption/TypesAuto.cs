// Stands in for further Redemption types the callers use (members filled in from the callers).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Redemption
{
    // standin: AttachmentClass
    public partial interface Attachment
    {
    }

    // standin: AttachmentsClass
    public partial interface Attachments
    {
    }

    // standin: MAPIUtilsClass
    public partial interface MAPIUtils
    {
    }

    // standin: MessageItemClass
    public partial interface MessageItem
    {
    }

    // standin: RDOFolderClass
    public partial interface RDOFolder
    {
    }

    // standin: RDOFolder2Class
    public partial interface RDOFolder2
    {
    }

    // standin: RDOMailClass
    public partial interface RDOMail
    {
    }

    // standin: RDOSessionClass
    public partial interface RDOSession
    {
    }

    // standin: RDOStoreClass
    public partial interface RDOStore
    {
    }

    // standin: RDOStoresClass
    public partial interface RDOStores
    {
    }

    // standin: RDOFoldersClass
    public partial interface RDOFolders
    {
    }

    // standin: RDOAddressBookClass
    public partial interface RDOAddressBook
    {
    }

    // standin: RDOAddressEntryClass
    public partial interface RDOAddressEntry
    {
    }

    // standin: RDOAddressEntriesClass
    public partial interface RDOAddressEntries
    {
    }

    // standin: RDOExchangeMailboxStoreClass
    public partial interface RDOExchangeMailboxStore
    {
    }

    // standin: RDORecipientClass
    public partial interface RDORecipient
    {
    }

    // standin: RDORecipientsClass
    public partial interface RDORecipients
    {
    }

    // standin: SafeMailItemClass
    public partial interface SafeMailItem
    {
    }

    // standin: SafeRecipientClass
    public partial interface SafeRecipient
    {
    }

    // standin: SafeRecipientsClass
    public partial interface SafeRecipients
    {
    }

    // standin: SafeAppointmentItemClass
    public partial interface SafeAppointmentItem
    {
    }

    // standin: SafeMeetingItemClass
    public partial interface SafeMeetingItem
    {
    }

    // standin: MAPIPropClass
    public partial interface _MAPIProp
    {
    }

    // standin: ISafeItemClass
    public partial interface _ISafeItem
    {
    }

    // standin: RDOSyncMessagesCollectionClass
    public partial interface RDOSyncMessagesCollection
    {
    }
    // standin: MAPIFolderClass
    public partial interface MAPIFolder
    {
    }
}
