/*
 * Wraps a single Outlook item of unknown kind and gives callers one set of members for its IDs,
 * parent folder, store, session, properties, message class and saving. The constructor tests the
 * raw object against each Outlook item interface in a fixed order, keeps the first match in the
 * matching typed field, and records the kind in m_ItemType. Most members then either switch on
 * m_ItemType after ValidOutlookItem approves it, or repeat the chain of as-casts and write each
 * result back into the typed fields. Appointment lookups go through InternalAppointmentItem. Some
 * members log failures to the Debug instance and return null or an empty string, while others let
 * exceptions reach the caller.
 */
using Microsoft.Office.Interop.Outlook;
using System;

namespace BulkLoader
{
    /// <summary>
    /// Holds one raw item and at most one non-null typed view of it at a time, so every member can
    /// dispatch on either the stored kind or the field that is set.
    /// </summary>
    internal class OutlookItem
    {
        /// <summary>
        /// The object passed to the constructor. It is assigned nowhere else, so the as-cast chains
        /// in the getters always test this same reference.
        /// </summary>
        private object m_outlookitem;
        /// <summary>
        /// Log sink shared by every member that reports a problem. Each call passes a state, a
        /// message and a source tag such as "OutlookItem::Save" or "OutlookItem.MessageClass".
        /// </summary>
        private Debug m_Log;

        /// <summary>
        /// One typed reference per supported item interface. DetermineItemType fills only the field
        /// that matches, and the switch-based members read that field without checking the others.
        /// The as-cast getters rewrite these fields as they run, so their contents follow the most
        /// recent getter rather than only the constructor.
        /// </summary>
        private MailItem m_MailItem;
        private AppointmentItem m_AppointmentItem;
        private ContactItem m_ContactItem;
        private DistListItem m_DistListItem;
        private DocumentItem m_DocumentItem;
        private JournalItem m_JournalItem;
        private MeetingItem m_MeetingItem;
        private NoteItem m_NoteItem;
        private PostItem m_PostItem;
        private RemoteItem m_RemoteItem;
        private ReportItem m_ReportItem;
        private TaskItem m_TaskItem;
        private TaskRequestAcceptItem m_TaskRequestAcceptItem;
        private TaskRequestDeclineItem m_TaskRequestDeclineItem;
        private TaskRequestItem m_TaskRequestItem;
        private TaskRequestUpdateItem m_TaskRequestUpdateItem;
        private SharingItem m_SharingItem;

        /// <summary>
        /// The kind chosen at construction, and the key for every switch in this class. It stays
        /// eNone when the object is null or matches none of the interfaces tested.
        /// </summary>
        private OutlookItemType m_ItemType;

        /// <summary>
        /// The type is set before ValidOutlookItem is read, because that property switches on
        /// m_ItemType and checks the matching typed field that DetermineItemType has just filled.
        /// </summary>
        public OutlookItem(object outlookitem, Debug oLog)
        {
            this.m_outlookitem = outlookitem;
            this.m_Log = oLog;
            // Also fills the one typed field for the detected kind as a side effect. Later members
            // that switch on m_ItemType rely on that field being non-null.
            this.m_ItemType = this.DetermineItemType();

            // When DetermineItemType returns a concrete kind, it has already set the matching
            // field, so this test fails in practice only for eNone. In that case ValidOutlookItem
            // writes the "Unknown Outlook Item." entry once, here at construction.
            if (ValidOutlookItem == false)
            {
                // Forces the stored kind to eNone whenever the typed field does not back it, so
                // the switch-based members fall through and return their defaults instead of
                // dereferencing a null field.
                this.m_ItemType = OutlookItemType.eNone;
            }
        }

        /// <summary>
        /// Exposes the kind fixed at construction. Callers can branch on it, for example to treat
        /// eMailItem differently, without touching the interop object themselves.
        /// </summary>
        internal OutlookItemType Type
        {
            get { return this.m_ItemType; }
        }

        /// <summary>
        /// Runs a first-match-wins chain of type tests. The order decides the result when an object
        /// answers to more than one interface: a MeetingItem test placed before MailItem, for
        /// instance, would reclassify such objects. Each successful branch stores the cast object
        /// in its own field and returns at once, so no later field is touched.
        /// </summary>
        private OutlookItemType DetermineItemType()
        {
            // A null item skips every test and falls through to eNone, leaving all typed fields
            // null.
            if (this.m_outlookitem != null)
            {
                // MailItem is tested first. An object that is a MailItem is therefore always
                // reported as eMailItem, whatever else it might also implement.
                if ((this.m_outlookitem is MailItem))
                {
                    this.m_MailItem = this.m_outlookitem as MailItem;
                    return OutlookItemType.eMailItem;
                }

                if ((this.m_outlookitem is AppointmentItem))
                {
                    this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                    return OutlookItemType.eAppointmentItem;
                }

                if ((this.m_outlookitem is ContactItem))
                {
                    this.m_ContactItem = this.m_outlookitem as ContactItem;
                    return OutlookItemType.eContactItem;
                }

                if ((this.m_outlookitem is DistListItem))
                {
                    this.m_DistListItem = this.m_outlookitem as DistListItem;
                    return OutlookItemType.eDistListItem;
                }

                if ((this.m_outlookitem is DocumentItem))
                {
                    this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                    return OutlookItemType.eDocumentItem;
                }

                if ((this.m_outlookitem is JournalItem))
                {
                    this.m_JournalItem = this.m_outlookitem as JournalItem;
                    return OutlookItemType.eJournalItem;
                }

                if ((this.m_outlookitem is MeetingItem))
                {
                    this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                    return OutlookItemType.eMeetingItem;
                }

                if ((this.m_outlookitem is NoteItem))
                {
                    this.m_NoteItem = this.m_outlookitem as NoteItem;
                    return OutlookItemType.eNoteItem;
                }

                if ((this.m_outlookitem is PostItem))
                {
                    this.m_PostItem = this.m_outlookitem as PostItem;
                    return OutlookItemType.ePostItem;
                }

                if ((this.m_outlookitem is RemoteItem))
                {
                    this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                    return OutlookItemType.eRemoteItem;
                }

                if ((this.m_outlookitem is ReportItem))
                {
                    this.m_ReportItem = this.m_outlookitem as ReportItem;
                    return OutlookItemType.eReportItem;
                }

                if ((this.m_outlookitem is TaskItem))
                {
                    this.m_TaskItem = this.m_outlookitem as TaskItem;
                    return OutlookItemType.eTaskItem;
                }

                // The three task-request response kinds and the task request itself are tested
                // separately, each returning its own enum value. The switch-based members handle
                // each one in its own case and never group them.
                if ((this.m_outlookitem is TaskRequestAcceptItem))
                {
                    this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                    return OutlookItemType.eTaskRequestAcceptItem;
                }

                if ((this.m_outlookitem is TaskRequestDeclineItem))
                {
                    this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                    return OutlookItemType.eTaskRequestDeclineItem;
                }

                if ((this.m_outlookitem is TaskRequestItem))
                {
                    this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                    return OutlookItemType.eTaskRequestItem;
                }

                if ((this.m_outlookitem is TaskRequestUpdateItem))
                {
                    this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                    return OutlookItemType.eTaskRequestUpdateItem;
                }

                // SharingItem is the last kind tested. Anything that fails this test as well
                // reaches the eNone return below.
                if ((this.m_outlookitem is SharingItem))
                {
                    this.m_SharingItem = this.m_outlookitem as SharingItem;
                    return OutlookItemType.eSharingItem;
                }
            }

            // Reached for null input and for any object that implements none of the seventeen
            // listed interfaces, such as an item kind this chain does not cover.
            return OutlookItemType.eNone;
        }
        /// <summary>
        /// Checks that the typed field for the stored kind is actually set. For example, with
        /// m_ItemType = eAppointmentItem and m_AppointmentItem holding the item, the result is
        /// true. The property has a side effect: every false result writes a log entry, so each
        /// switch-based member called on an eNone wrapper adds another "Unknown Outlook Item."
        /// line.
        /// </summary>
        private bool ValidOutlookItem
        {
            get
            {
                // Starts as false, so any kind without a case below, which means eNone, counts as
                // invalid.
                bool bValidItem = false;

                switch (this.m_ItemType)
                {
                    // Each case looks only at the field for its own kind. Because the getters can
                    // rewrite the fields, this check reflects the fields' current state, not only
                    // the state at construction.
                    case OutlookItemType.eMailItem:
                        {
                            bValidItem = (this.m_MailItem != null);
                            break;
                        }
                    case OutlookItemType.eMeetingItem:
                        {
                            bValidItem = (this.m_MeetingItem != null);
                            break;
                        }
                    case OutlookItemType.eAppointmentItem:
                        {
                            bValidItem = (this.m_AppointmentItem != null);
                            break;
                        }
                    case OutlookItemType.eContactItem:
                        {
                            bValidItem = (this.m_ContactItem != null);
                            break;
                        }
                    case OutlookItemType.eDistListItem:
                        {
                            bValidItem = (this.m_DistListItem != null);
                            break;
                        }
                    case OutlookItemType.eDocumentItem:
                        {
                            bValidItem = (this.m_DocumentItem != null);
                            break;
                        }
                    case OutlookItemType.eJournalItem:
                        {
                            bValidItem = (this.m_JournalItem != null);
                            break;
                        }
                    case OutlookItemType.eNoteItem:
                        {
                            bValidItem = (this.m_NoteItem != null);
                            break;
                        }
                    case OutlookItemType.ePostItem:
                        {
                            bValidItem = (this.m_PostItem != null);
                            break;
                        }
                    case OutlookItemType.eRemoteItem:
                        {
                            bValidItem = (this.m_RemoteItem != null);
                            break;
                        }
                    case OutlookItemType.eReportItem:
                        {
                            bValidItem = (this.m_ReportItem != null);
                            break;
                        }
                    case OutlookItemType.eTaskItem:
                        {
                            bValidItem = (this.m_TaskItem != null);
                            break;
                        }
                    case OutlookItemType.eTaskRequestAcceptItem:
                        {
                            bValidItem = (this.m_TaskRequestAcceptItem != null);
                            break;
                        }
                    case OutlookItemType.eTaskRequestDeclineItem:
                        {
                            bValidItem = (this.m_TaskRequestDeclineItem != null);
                            break;
                        }
                    case OutlookItemType.eTaskRequestItem:
                        {
                            bValidItem = (this.m_TaskRequestItem != null);
                            break;
                        }
                    case OutlookItemType.eTaskRequestUpdateItem:
                        {
                            bValidItem = (this.m_TaskRequestUpdateItem != null);
                            break;
                        }
                    case OutlookItemType.eSharingItem:
                        {
                            bValidItem = (this.m_SharingItem != null);
                            break;
                        }
                }

                // Logged on every invalid result, not just once. Code that polls several members
                // of an unrecognised item produces one log line per member call.
                if (bValidItem == false)
                {
                    this.m_Log.Add(Debug.eState.BAD, "Unknown Outlook Item.", "OutlookItem.ValidOutlookItem");
                }

                return bValidItem;
            }
        }
        /// <summary>
        /// Tests the raw object directly instead of m_ItemType or m_MailItem, so the answer does
        /// not depend on any getter that may have rewritten the typed fields.
        /// </summary>
        public bool IsMail
        {
            get
            {
                bool bMail = false;

                if ((this.m_outlookitem is MailItem))
                {
                    bMail = true;
                }

                return bMail;
            }
        }
        /// <summary>
        /// Returns the item's own EntryID by trying each interface in the same order as
        /// DetermineItemType. It does not consult m_ItemType or ValidOutlookItem, so it neither
        /// logs nor checks validity.
        /// </summary>
        public string EntryID
        {
            get
            {
                // Every as-cast in this chain is written back into its field. After the getter
                // returns, the fields for the kinds tested before the match hold null and the
                // matching field holds the item, which keeps HasAttachment and the switch-based
                // members consistent with the raw object.
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    return this.m_MailItem.EntryID;
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    return this.m_AppointmentItem.EntryID;
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return this.m_ContactItem.EntryID;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return this.m_DistListItem.EntryID;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return this.m_DocumentItem.EntryID;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return this.m_JournalItem.EntryID;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return this.m_MeetingItem.EntryID;
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return this.m_NoteItem.EntryID;
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return this.m_PostItem.EntryID;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return this.m_RemoteItem.EntryID;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return this.m_ReportItem.EntryID;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return this.m_TaskItem.EntryID;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return this.m_TaskRequestAcceptItem.EntryID;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return this.m_TaskRequestDeclineItem.EntryID;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return this.m_TaskRequestItem.EntryID;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return this.m_TaskRequestUpdateItem.EntryID;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return this.m_SharingItem.EntryID;
                }

                // An empty string marks an object that matched no interface, including a null
                // item. Callers cannot tell this apart from an item whose EntryID really is empty.
                return "";
            }
        }
        /// <summary>
        /// Follows the same as-cast chain as EntryID and returns the conversation index string of
        /// whichever interface matches first.
        /// </summary>
        public string ConversationIndex
        {
            get
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    return this.m_MailItem.ConversationIndex;
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    return this.m_AppointmentItem.ConversationIndex;
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return this.m_ContactItem.ConversationIndex;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return this.m_DistListItem.ConversationIndex;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return this.m_DocumentItem.ConversationIndex;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return this.m_JournalItem.ConversationIndex;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return this.m_MeetingItem.ConversationIndex;
                }

                // A note item gets an empty string instead of a value read from the note, so
                // callers see the same result as for an unrecognised object.
                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return "";
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return this.m_PostItem.ConversationIndex;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return this.m_RemoteItem.ConversationIndex;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return this.m_ReportItem.ConversationIndex;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return this.m_TaskItem.ConversationIndex;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return this.m_TaskRequestAcceptItem.ConversationIndex;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return this.m_TaskRequestDeclineItem.ConversationIndex;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return this.m_TaskRequestItem.ConversationIndex;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return this.m_TaskRequestUpdateItem.ConversationIndex;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return this.m_SharingItem.ConversationIndex;
                }

                // Reached only when no interface matched. The empty string matches the note case
                // above.
                return "";
            }
        }
        /// <summary>
        /// Reads the StoreID of the folder that contains the item. Only the mail branch guards its
        /// Parent access; the other branches hard-cast Parent to MAPIFolder, so a parent that is
        /// not a folder raises InvalidCastException out of this getter.
        /// </summary>
        public string StoreID
        {
            get
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    // oParent starts as null, so an exception thrown by Parent, which the empty
                    // catch below swallows, leads to the empty-string result.
                    object oParent = null;
                    try
                    {
                        oParent = this.m_MailItem.Parent;
                    }
                    catch (System.Exception)
                    {
                    }

                    // A null or unreadable parent gives an empty string instead of an exception.
                    // If the parent is not a folder, however, the cast on the next line still
                    // throws.
                    if (oParent != null)
                    {
                        return ((MAPIFolder)oParent).StoreID;
                    }
                    else
                    {
                        return "";
                    }
                }

                // Appointments go through InternalAppointmentItem, which can swap in the
                // appointment's parent appointment or return null. A null result makes the Parent
                // dereference here throw NullReferenceException, which is not caught in this
                // getter.
                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    return ((MAPIFolder)InternalAppointmentItem.Parent).StoreID;
                }

                // Contacts and every later kind read Parent directly and cast it, with no fallback
                // and no catch.
                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return ((MAPIFolder)this.m_ContactItem.Parent).StoreID;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return ((MAPIFolder)this.m_DistListItem.Parent).StoreID;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return ((MAPIFolder)this.m_DocumentItem.Parent).StoreID;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return ((MAPIFolder)this.m_JournalItem.Parent).StoreID;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return ((MAPIFolder)this.m_MeetingItem.Parent).StoreID;
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return ((MAPIFolder)this.m_NoteItem.Parent).StoreID;
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return ((MAPIFolder)this.m_PostItem.Parent).StoreID;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return ((MAPIFolder)this.m_RemoteItem.Parent).StoreID;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return ((MAPIFolder)this.m_ReportItem.Parent).StoreID;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return ((MAPIFolder)this.m_TaskItem.Parent).StoreID;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestAcceptItem.Parent).StoreID;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestDeclineItem.Parent).StoreID;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestItem.Parent).StoreID;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestUpdateItem.Parent).StoreID;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return ((MAPIFolder)this.m_SharingItem.Parent).StoreID;
                }

                // Empty string for unrecognised or null items, the same sentinel that the mail
                // branch uses for a missing parent.
                return "";
            }
        }
        /// <summary>
        /// Returns the EntryID of the containing folder. Paired with StoreID, it gives the two
        /// arguments GetFolderFromID expects, so a caller can later reopen the same folder.
        /// </summary>
        public string ParentEntryID
        {
            get
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    // Unlike the mail branch in StoreID, this one reads Parent without a try, so
                    // an exception from Parent or from the cast leaves this getter.
                    return ((MAPIFolder)this.m_MailItem.Parent).EntryID;
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    // Uses the same InternalAppointmentItem route as StoreID, so both getters
                    // resolve the folder from the same appointment object, whether that is the
                    // item itself or its parent appointment.
                    return ((MAPIFolder)InternalAppointmentItem.Parent).EntryID;
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return ((MAPIFolder)this.m_ContactItem.Parent).EntryID;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return ((MAPIFolder)this.m_DistListItem.Parent).EntryID;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return ((MAPIFolder)this.m_DocumentItem.Parent).EntryID;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return ((MAPIFolder)this.m_JournalItem.Parent).EntryID;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return ((MAPIFolder)this.m_MeetingItem.Parent).EntryID;
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return ((MAPIFolder)this.m_NoteItem.Parent).EntryID;
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return ((MAPIFolder)this.m_PostItem.Parent).EntryID;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return ((MAPIFolder)this.m_RemoteItem.Parent).EntryID;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return ((MAPIFolder)this.m_ReportItem.Parent).EntryID;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return ((MAPIFolder)this.m_TaskItem.Parent).EntryID;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestAcceptItem.Parent).EntryID;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestDeclineItem.Parent).EntryID;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestItem.Parent).EntryID;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestUpdateItem.Parent).EntryID;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return ((MAPIFolder)this.m_SharingItem.Parent).EntryID;
                }

                return "";
            }
        }
        /// <summary>
        /// Returns the raw Parent object, not cast to any type. Only mail items are protected
        /// against an exception here, and for unrecognised items the result is an empty string, not
        /// null.
        /// </summary>
        public object Parent
        {
            get
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    // A failure while reading the mail item's parent becomes a null return, while
                    // the other kinds let the same failure propagate.
                    object oParent = null;
                    try
                    {
                        oParent = this.m_MailItem.Parent;
                    }
                    catch (System.Exception)
                    {
                        oParent = null;
                    }

                    return oParent;
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    // Returns whatever InternalAppointmentItem chose, which may be the parent
                    // appointment of the wrapped item rather than the item itself. If that
                    // property returns null, reading Parent throws.
                    return InternalAppointmentItem.Parent;
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return this.m_ContactItem.Parent;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return this.m_DistListItem.Parent;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return this.m_DocumentItem.Parent;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return this.m_JournalItem.Parent;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return this.m_MeetingItem.Parent;
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return this.m_NoteItem.Parent;
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return this.m_PostItem.Parent;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return this.m_RemoteItem.Parent;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return this.m_ReportItem.Parent;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return this.m_TaskItem.Parent;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return this.m_TaskRequestAcceptItem.Parent;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return this.m_TaskRequestDeclineItem.Parent;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return this.m_TaskRequestItem.Parent;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return this.m_TaskRequestUpdateItem.Parent;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return this.m_SharingItem.Parent;
                }

                // The string sentinel means the return type can be a string even though every
                // branch above returns an Outlook object or null. Callers that cast the result to
                // MAPIFolder must handle that case.
                return "";
            }
        }
        /// <summary>
        /// Commits pending changes through the typed field for the stored kind. Any exception,
        /// whether from the validity check or from Save itself, is caught and logged with the
        /// source "OutlookItem::Save", so callers get no signal of failure apart from the log.
        /// </summary>
        public void Save()
        {
            try
            {
                // For an eNone item this only adds the "Unknown Outlook Item." log entry and skips
                // the save.
                if (ValidOutlookItem)
                {
                    // Dispatch relies on the typed field for each kind being the one
                    // ValidOutlookItem just confirmed as non-null, so no extra null checks are
                    // needed inside the cases.
                    switch (this.m_ItemType)
                    {
                        case OutlookItemType.eMailItem:
                            {
                                this.m_MailItem.Save();

                                break;
                            }
                        case OutlookItemType.eMeetingItem:
                            {
                                this.m_MeetingItem.Save();

                                break;
                            }
                        case OutlookItemType.eAppointmentItem:
                            {
                                this.m_AppointmentItem.Save();

                                break;
                            }
                        case OutlookItemType.eContactItem:
                            {
                                this.m_ContactItem.Save();

                                break;
                            }
                        case OutlookItemType.eDistListItem:
                            {
                                this.m_DistListItem.Save();

                                break;
                            }
                        case OutlookItemType.eDocumentItem:
                            {
                                this.m_DocumentItem.Save();

                                break;
                            }
                        case OutlookItemType.eJournalItem:
                            {
                                this.m_JournalItem.Save();

                                break;
                            }
                        case OutlookItemType.eNoteItem:
                            {
                                this.m_NoteItem.Save();

                                break;
                            }
                        case OutlookItemType.ePostItem:
                            {
                                this.m_PostItem.Save();

                                break;
                            }
                        case OutlookItemType.eRemoteItem:
                            {
                                this.m_RemoteItem.Save();

                                break;
                            }
                        case OutlookItemType.eReportItem:
                            {
                                this.m_ReportItem.Save();

                                break;
                            }
                        case OutlookItemType.eTaskItem:
                            {
                                this.m_TaskItem.Save();

                                break;
                            }
                        case OutlookItemType.eTaskRequestAcceptItem:
                            {
                                this.m_TaskRequestAcceptItem.Save();

                                break;
                            }
                        case OutlookItemType.eTaskRequestDeclineItem:
                            {
                                this.m_TaskRequestDeclineItem.Save();

                                break;
                            }
                        case OutlookItemType.eTaskRequestItem:
                            {
                                this.m_TaskRequestItem.Save();

                                break;
                            }
                        case OutlookItemType.eTaskRequestUpdateItem:
                            {
                                this.m_TaskRequestUpdateItem.Save();

                                break;
                            }
                        case OutlookItemType.eSharingItem:
                            {
                                this.m_SharingItem.Save();

                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only the exception message is logged here, without the stack trace that the
                // property getters further down include.
                this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message, "OutlookItem::Save");
            }
        }
        /// <summary>
        /// Writes the item to strFileName in the format given by oType. It validates and dispatches
        /// like Save, and logs any exception under "OutlookItem::SaveAs" instead of throwing.
        /// </summary>
        public void SaveAs(string strFileName, OlSaveAsType oType)
        {
            try
            {
                if (ValidOutlookItem)
                {
                    // Each case converts the typed field to its underscore-prefixed interface and
                    // calls SaveAs on it. The conversion uses as, so the call goes through
                    // whatever that conversion yields for the live object.
                    switch (this.m_ItemType)
                    {
                        case OutlookItemType.eMailItem:
                            {
                                (this.m_MailItem as _MailItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eMeetingItem:
                            {
                                (this.m_MeetingItem as _MeetingItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eAppointmentItem:
                            {
                                (this.m_AppointmentItem as _AppointmentItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eContactItem:
                            {
                                (this.m_ContactItem as _ContactItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eDistListItem:
                            {
                                (this.m_DistListItem as _DistListItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eDocumentItem:
                            {
                                (this.m_DocumentItem as _DocumentItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eJournalItem:
                            {
                                (this.m_JournalItem as _JournalItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eNoteItem:
                            {
                                (this.m_NoteItem as _NoteItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.ePostItem:
                            {
                                (this.m_PostItem as _PostItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eRemoteItem:
                            {
                                (this.m_RemoteItem as _RemoteItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eReportItem:
                            {
                                (this.m_ReportItem as _ReportItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eTaskItem:
                            {
                                (this.m_TaskItem as _TaskItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eTaskRequestAcceptItem:
                            {
                                (this.m_TaskRequestAcceptItem as _TaskRequestAcceptItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eTaskRequestDeclineItem:
                            {
                                (this.m_TaskRequestDeclineItem as _TaskRequestDeclineItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eTaskRequestItem:
                            {
                                (this.m_TaskRequestItem as _TaskRequestItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eTaskRequestUpdateItem:
                            {
                                (this.m_TaskRequestUpdateItem as _TaskRequestUpdateItem).SaveAs(strFileName, oType);

                                break;
                            }
                        case OutlookItemType.eSharingItem:
                            {
                                (this.m_SharingItem as _SharingItem).SaveAs(strFileName, oType);

                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failed export, such as an unwritable path or a format the item kind does not
                // support, appears only as this log entry. No file is produced and nothing is
                // thrown.
                this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message, "OutlookItem::SaveAs");
            }
        }

        /// <summary>
        /// Walks from the item to its parent folder, then to the Application, its Session, and that
        /// session's MAPIOBJECT. The result is the underlying MAPI object of the Outlook namespace,
        /// not of the item. Every branch hard-casts Parent, so a parent that is not a folder throws
        /// out of this getter.
        /// </summary>
        public object MAPIObject
        {
            get
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    // The folder is only a route to the Application. Every item in the same
                    // session yields the same Session.MAPIOBJECT, whichever item is wrapped.
                    return ((MAPIFolder)this.m_MailItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    // Appointments reach the session through InternalAppointmentItem, so this
                    // throws NullReferenceException when that property returns null.
                    return ((MAPIFolder)InternalAppointmentItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return ((MAPIFolder)this.m_ContactItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return ((MAPIFolder)this.m_DistListItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return ((MAPIFolder)this.m_DocumentItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return ((MAPIFolder)this.m_JournalItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return ((MAPIFolder)this.m_MeetingItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return ((MAPIFolder)this.m_NoteItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return ((MAPIFolder)this.m_PostItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return ((MAPIFolder)this.m_RemoteItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return ((MAPIFolder)this.m_ReportItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return ((MAPIFolder)this.m_TaskItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestAcceptItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestDeclineItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return ((MAPIFolder)this.m_TaskRequestUpdateItem.Parent).Application.Session.MAPIOBJECT;
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return ((MAPIFolder)this.m_SharingItem.Parent).Application.Session.MAPIOBJECT;
                }

                // Unrecognised items return an empty string, not null, even though the successful
                // branches return a COM object.
                return "";
            }
        }
        /// <summary>
        /// Returns the Outlook Application that owns the item, read from the typed field chosen by
        /// m_ItemType. The result is null for eNone items or when the read throws, and the
        /// exception is logged under "OutlookItem.Application".
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Application Application
        {
            get
            {
                // null is the default result. It survives both an invalid item and a caught
                // exception, so callers must check for null before using the Application.
                Microsoft.Office.Interop.Outlook.Application oApp = null;

                try
                {
                    // Unlike MAPIObject, this path never touches Parent, so it also works for
                    // items whose parent cannot be read as a folder.
                    if (ValidOutlookItem)
                    {
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    oApp = this.m_MailItem.Application;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    oApp = this.m_MeetingItem.Application;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    oApp = this.m_AppointmentItem.Application;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    oApp = this.m_ContactItem.Application;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    oApp = this.m_DistListItem.Application;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    oApp = this.m_DocumentItem.Application;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    oApp = this.m_JournalItem.Application;

                                    break;
                                }
                            case OutlookItemType.eNoteItem:
                                {
                                    oApp = this.m_NoteItem.Application;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    oApp = this.m_PostItem.Application;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    oApp = this.m_RemoteItem.Application;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    oApp = this.m_ReportItem.Application;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    oApp = this.m_TaskItem.Application;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    oApp = this.m_TaskRequestAcceptItem.Application;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    oApp = this.m_TaskRequestDeclineItem.Application;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    oApp = this.m_TaskRequestItem.Application;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    oApp = this.m_TaskRequestUpdateItem.Application;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    oApp = this.m_SharingItem.Application;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message, "OutlookItem.Application");
                }

                return oApp;
            }
        }
        /// <summary>
        /// Returns the item's PropertyAccessor for reading or writing MAPI properties by schema
        /// name. The value is null when the item is invalid or the read fails, and the failure is
        /// logged together with its stack trace.
        /// </summary>
        public PropertyAccessor PropertyAccessor
        {
            get
            {
                // Typed with the fully qualified name, which is the same interop PropertyAccessor
                // type as the property's return type.
                Microsoft.Office.Interop.Outlook.PropertyAccessor oProp = null;

                try
                {
                    if (ValidOutlookItem)
                    {
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    oProp = this.m_MailItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    oProp = this.m_MeetingItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    oProp = this.m_AppointmentItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    oProp = this.m_ContactItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    oProp = this.m_DistListItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    oProp = this.m_DocumentItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    oProp = this.m_JournalItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eNoteItem:
                                {
                                    oProp = this.m_NoteItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    oProp = this.m_PostItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    oProp = this.m_RemoteItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    oProp = this.m_ReportItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    oProp = this.m_TaskItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    oProp = this.m_TaskRequestAcceptItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    oProp = this.m_TaskRequestDeclineItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    oProp = this.m_TaskRequestItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    oProp = this.m_TaskRequestUpdateItem.PropertyAccessor;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    oProp = this.m_SharingItem.PropertyAccessor;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // This entry appends the stack trace directly after the message with no
                    // separator. The log text is therefore one run-on string for each failure.
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message + ex.StackTrace, "OutlookItem.PropertyAccessor");
                }

                return oProp;
            }
        }

        /// <summary>
        /// Returns the item's custom UserProperties collection. It follows the same validity,
        /// dispatch and logging pattern as PropertyAccessor.
        /// </summary>
        public UserProperties UserProperties
        {
            get
            {
                Microsoft.Office.Interop.Outlook.UserProperties oProp = null;

                try
                {
                    if (ValidOutlookItem)
                    {
                        // This switch has no eNoteItem case, so for a note item the result stays
                        // null without any log entry, while every other recognised kind returns
                        // its collection.
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    oProp = this.m_MailItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    oProp = this.m_MeetingItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    oProp = this.m_AppointmentItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    oProp = this.m_ContactItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    oProp = this.m_DistListItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    oProp = this.m_DocumentItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    oProp = this.m_JournalItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    oProp = this.m_PostItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    oProp = this.m_RemoteItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    oProp = this.m_ReportItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    oProp = this.m_TaskItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    oProp = this.m_TaskRequestAcceptItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    oProp = this.m_TaskRequestDeclineItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    oProp = this.m_TaskRequestItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    oProp = this.m_TaskRequestUpdateItem.UserProperties;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    oProp = this.m_SharingItem.UserProperties;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message + ex.StackTrace, "OutlookItem.UserProperties");
                }

                // null here can mean an invalid item, a note item, or a caught exception, and only
                // the first and last of these leave a log entry.
                return oProp;
            }
        }

        /// <summary>
        /// Gives back the typed field for the stored kind as a plain object. For any valid item
        /// this is the same reference the constructor received, but for eNone it is null, not the
        /// raw object.
        /// </summary>
        public object InternalItem
        {
            get
            {
                // Stays null for eNone. Callers that need the raw input of an unrecognised item
                // cannot get it through this property.
                object oItem = null;

                try
                {
                    if (ValidOutlookItem)
                    {
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    oItem = this.m_MailItem;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    oItem = this.m_MeetingItem;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    oItem = this.m_AppointmentItem;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    oItem = this.m_ContactItem;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    oItem = this.m_DistListItem;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    oItem = this.m_DocumentItem;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    oItem = this.m_JournalItem;

                                    break;
                                }
                            case OutlookItemType.eNoteItem:
                                {
                                    oItem = this.m_NoteItem;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    oItem = this.m_PostItem;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    oItem = this.m_RemoteItem;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    oItem = this.m_ReportItem;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    oItem = this.m_TaskItem;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    oItem = this.m_TaskRequestAcceptItem;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    oItem = this.m_TaskRequestDeclineItem;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    oItem = this.m_TaskRequestItem;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    oItem = this.m_TaskRequestUpdateItem;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    oItem = this.m_SharingItem;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message + ex.StackTrace, "OutlookItem.InternalItem");
                }

                return oItem;
            }
        }

        /// <summary>
        /// Gets or sets the item's message class string through the typed field for the stored
        /// kind. Both accessors swallow and log exceptions under the same source tag, so read and
        /// write failures share one log label.
        /// </summary>
        public string MessageClass
        {
            get
            {
                // Starts as string.Empty, so an invalid item or a failed read yields an empty
                // string, not null.
                string strClass = string.Empty;

                try
                {
                    if (ValidOutlookItem)
                    {
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    strClass = this.m_MailItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    strClass = this.m_MeetingItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    strClass = this.m_AppointmentItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    strClass = this.m_ContactItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    strClass = this.m_DistListItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    strClass = this.m_DocumentItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    strClass = this.m_JournalItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eNoteItem:
                                {
                                    strClass = this.m_NoteItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    strClass = this.m_PostItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    strClass = this.m_RemoteItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    strClass = this.m_ReportItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    strClass = this.m_TaskItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    strClass = this.m_TaskRequestAcceptItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    strClass = this.m_TaskRequestDeclineItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    strClass = this.m_TaskRequestItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    strClass = this.m_TaskRequestUpdateItem.MessageClass;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    strClass = this.m_SharingItem.MessageClass;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message + ex.StackTrace, "OutlookItem.MessageClass");
                }

                return strClass;
            }

            // Assigns the new class to the live item only. Nothing is persisted here, so the
            // change is written to the store only if a later Save call succeeds.
            set
            {
                try
                {
                    // An eNone item ignores the assignment and only logs the "Unknown Outlook
                    // Item." entry.
                    if (ValidOutlookItem)
                    {
                        switch (this.m_ItemType)
                        {
                            case OutlookItemType.eMailItem:
                                {
                                    this.m_MailItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eMeetingItem:
                                {
                                    this.m_MeetingItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eAppointmentItem:
                                {
                                    this.m_AppointmentItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eContactItem:
                                {
                                    this.m_ContactItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eDistListItem:
                                {
                                    this.m_DistListItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eDocumentItem:
                                {
                                    this.m_DocumentItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eJournalItem:
                                {
                                    this.m_JournalItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eNoteItem:
                                {
                                    this.m_NoteItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.ePostItem:
                                {
                                    this.m_PostItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eRemoteItem:
                                {
                                    this.m_RemoteItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eReportItem:
                                {
                                    this.m_ReportItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eTaskItem:
                                {
                                    this.m_TaskItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestAcceptItem:
                                {
                                    this.m_TaskRequestAcceptItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestDeclineItem:
                                {
                                    this.m_TaskRequestDeclineItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestItem:
                                {
                                    this.m_TaskRequestItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eTaskRequestUpdateItem:
                                {
                                    this.m_TaskRequestUpdateItem.MessageClass = value;

                                    break;
                                }
                            case OutlookItemType.eSharingItem:
                                {
                                    this.m_SharingItem.MessageClass = value;

                                    break;
                                }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // A rejected assignment, for example one the item refuses, ends here, and the
                    // caller's value is silently dropped.
                    this.m_Log.Add(Debug.eState.BAD, "Exception: " + ex.Message + ex.StackTrace, "OutlookItem.MessageClass");
                }
            }
        }

        /// <summary>
        /// Chooses which appointment object the folder-based getters should climb from. If the
        /// appointment's Parent is a folder with a non-empty StoreID, the appointment itself is
        /// used. If reading that throws, the code tries Parent as an AppointmentItem and uses it
        /// when its own Parent is a folder. Any other outcome yields null.
        /// </summary>
        private AppointmentItem InternalAppointmentItem
        {
            get
            {
                // null is the result whenever neither path succeeds, including the case where the
                // folder's StoreID comes back as an empty string without any exception.
                AppointmentItem appItem = null;
                string strStore = string.Empty;

                try
                {
                    // When Parent is not a MAPIFolder, the as-cast yields null and reading StoreID
                    // throws NullReferenceException, which sends control to the fallback below
                    // instead of failing outright.
                    strStore = (this.m_AppointmentItem.Parent as MAPIFolder).StoreID;
                    // Requires a non-empty StoreID. A folder that reports an empty store ID leaves
                    // appItem null, and no fallback is tried because no exception occurred.
                    if (String.Empty != strStore)
                    {
                        appItem = this.m_AppointmentItem;
                    }
                }
                catch 
                {
                    // The fallback covers an appointment whose Parent is itself an
                    // AppointmentItem. That parent appointment then stands in for the wrapped item
                    // in every getter that walks up to a folder.
                    try
                    {
                        AppointmentItem appTemp = null;
                        // If Parent is neither a folder nor an appointment, appTemp stays null,
                        // the if below is skipped, and the result remains null without any
                        // exception.
                        appTemp = this.m_AppointmentItem.Parent as AppointmentItem;
                        if (null != appTemp)
                        {
                            // Reading StoreID here is a check that the parent appointment really
                            // sits in a folder. If its Parent is not a MAPIFolder, this throws and
                            // the inner catch clears the result.
                            strStore = (appTemp.Parent as MAPIFolder).StoreID;
                            appItem = appTemp;
                        }
                    }
                    catch 
                    {
                        // Any failure in the fallback, including an unreadable or non-folder
                        // grandparent, ends with null and no log entry.
                        appItem = null;
                    }
                }

                // Callers dereference this result immediately, so a null return turns into
                // NullReferenceException in every caller except GetFolderFromID, which catches it.
                return appItem;
            }
        }

        /// <summary>
        /// Opens a folder from the given entry and store IDs, using the wrapped item only to reach
        /// the Outlook session through its parent folder. The IDs need not belong to this item: a
        /// pair taken from ParentEntryID and StoreID of another wrapper works too. Any failure, or
        /// an unrecognised item, returns null.
        /// </summary>
        public MAPIFolder GetFolderFromID(string parentEntryID, string storeID)
        {
            try
            {
                this.m_MailItem = this.m_outlookitem as MailItem;
                if (this.m_MailItem != null)
                {
                    // The as-cast yields null when Parent is not a folder. The following member
                    // access then throws, and the outer catch turns that into a null return.
                    return (this.m_MailItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_AppointmentItem = this.m_outlookitem as AppointmentItem;
                if (this.m_AppointmentItem != null)
                {
                    // A null result from InternalAppointmentItem also ends in the outer catch, so
                    // appointments whose folder cannot be found return null here instead of
                    // throwing.
                    return (InternalAppointmentItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_ContactItem = this.m_outlookitem as ContactItem;
                if (this.m_ContactItem != null)
                {
                    return (this.m_ContactItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_DistListItem = this.m_outlookitem as DistListItem;
                if (this.m_DistListItem != null)
                {
                    return (this.m_DistListItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_DocumentItem = this.m_outlookitem as DocumentItem;
                if (this.m_DocumentItem != null)
                {
                    return (this.m_DocumentItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_JournalItem = this.m_outlookitem as JournalItem;
                if (this.m_JournalItem != null)
                {
                    return (this.m_JournalItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_MeetingItem = this.m_outlookitem as MeetingItem;
                if (this.m_MeetingItem != null)
                {
                    return (this.m_MeetingItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_NoteItem = this.m_outlookitem as NoteItem;
                if (this.m_NoteItem != null)
                {
                    return (this.m_NoteItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_PostItem = this.m_outlookitem as PostItem;
                if (this.m_PostItem != null)
                {
                    return (this.m_PostItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_RemoteItem = this.m_outlookitem as RemoteItem;
                if (this.m_RemoteItem != null)
                {
                    return (this.m_RemoteItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_ReportItem = this.m_outlookitem as ReportItem;
                if (this.m_ReportItem != null)
                {
                    return (this.m_ReportItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_TaskItem = this.m_outlookitem as TaskItem;
                if (this.m_TaskItem != null)
                {
                    return (this.m_TaskItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_TaskRequestAcceptItem = this.m_outlookitem as TaskRequestAcceptItem;
                if (this.m_TaskRequestAcceptItem != null)
                {
                    return (this.m_TaskRequestAcceptItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_TaskRequestDeclineItem = this.m_outlookitem as TaskRequestDeclineItem;
                if (this.m_TaskRequestDeclineItem != null)
                {
                    return (this.m_TaskRequestDeclineItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_TaskRequestItem = this.m_outlookitem as TaskRequestItem;
                if (this.m_TaskRequestItem != null)
                {
                    return (this.m_TaskRequestItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_TaskRequestUpdateItem = this.m_outlookitem as TaskRequestUpdateItem;
                if (this.m_TaskRequestUpdateItem != null)
                {
                    return (this.m_TaskRequestUpdateItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }

                this.m_SharingItem = this.m_outlookitem as SharingItem;
                if (this.m_SharingItem != null)
                {
                    return (this.m_SharingItem.Parent as MAPIFolder).Application.Session.GetFolderFromID(parentEntryID, storeID);
                }
            }
            catch
            {
            }

            // Reached both after a caught exception and when no interface matched. Callers cannot
            // distinguish a bad ID pair from an item that gives no route to a session.
            return null;
        }
        /// <summary>
        /// Reports whether a mail item has at least one attachment. For example, a Count of 2 gives
        /// true and a Count of 0 gives false. Any non-mail item returns false without being
        /// inspected.
        /// </summary>
        public bool HasAttachment
        {
            get
            {
                bool bHasAttachment = false;

                // Reads m_MailItem instead of the raw object, so the answer follows the current
                // field state. That field is set by the constructor for mail items and by each
                // as-cast getter.
                if (this.m_MailItem != null)
                {
                    // An exception from Attachments or Count is not caught here and reaches the
                    // caller.
                    bHasAttachment = this.m_MailItem.Attachments.Count > 0 ? true : false;
                }

                return bHasAttachment;
            }
        }
    }

}
