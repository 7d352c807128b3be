using System.Runtime.Serialization;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// A coded representation of the file in the offline list.
    /// </summary>
    [DataContract]
    public class WIPCOfflineUploadFile : WIPCOfflineFile
    {
        /// <summary>
        /// A structured iWl representation of the document to be opened during a fail over.
        /// </summary>
        [DataMember(Name = "open_iwl")]
        public string OpenIWL { get; set; }

        /// <summary>
        /// The path to the document to checkin if the user chooses to restore this document to the server.
        /// </summary>
        [DataMember(Name = "checkin_iwl")]
        public string CheckinIWL { get; set; }

        /// <summary>
        /// The path to the document to unlock. This will only be used if the user doesn't need to see the
        /// document for the checkin dialog box, but only the the metadata dialog box.
        /// </summary>
        [DataMember(Name = "unlock_iwl")]
        public string UnlockIWL { get; set; }
    }

    /// <summary>
    /// A coded representation of the checkout overdue file in the offline list.
    /// </summary>
    [DataContract]
    public class WIPCOfflineCheckoutOverdueFile : WIPCOfflineFile
    {
        /// <summary>
        /// The doclose note threshold value at the time the doclose reminder is generated.
        /// </summary>
        [DataMember(Name = "age_threshold")]
        public double AgeThreshold { get; set; }

        /// <summary>
        /// The time in hours that the document has been checked out.
        /// </summary>
        [DataMember(Name = "checkedout_duration")]
        public double CheckedoutDuration { get; set; }

        /// <summary>
        /// Indicate whether the checked out file is in use or not.
        /// </summary>
        [DataMember(Name = "file_in_use")]
        public bool FileInUse { get; set; }

        /// <summary>
        /// The iWL path to the document to open.
        /// </summary>
        [DataMember(Name = "open_iwl")]
        public string OpenIWL { get; set; }

        /// <summary>
        /// The iWL path to the document to unlock.
        /// </summary>
        [DataMember(Name = "unlock_iwl")]
        public string UnlockIWL { get; set; }
    }

    /// <summary>
    /// A coded representation of the docclose reminder file in the offline list.
    /// </summary>
    [DataContract]
    public class WIPCOfflineDocCloseReminderFile : WIPCOfflineFile
    {
        /// <summary>
        /// The doclose note threshold value at the time the doclose reminder is generated.
        /// </summary>
        [DataMember(Name = "reminder_hour")]
        public double ReminderHour { get; set; }

        /// <summary>
        /// The time in hours that the document has been checked out.
        /// </summary>
        [DataMember(Name = "checkedout_duration")]
        public double CheckedoutDuration { get; set; }

        /// <summary>
        /// The iWL path to the document to open.
        /// </summary>
        [DataMember(Name = "open_iwl")]
        public string OpenIWL { get; set; }
    }

    /// <summary>
    /// A message representing an item to display in the offline edit listing.
    /// </summary>
    [DataContract]
    public class WIPCOfflineUploadListing : WIPCActivity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineUploadListing()
        {
            // TypeFullName carries the concrete type name with the message, so every message class
            // sets it in its constructor; a new message type that skips this line goes out without
            // it.
            TypeFullName = GetType().FullName;
            // All offline listing messages share the OfflineListing activity type, so a receiver
            // has to tell them apart by TypeFullName, not by ActivityType.
            this.ActivityType = WIPCActivityType.OfflineListing;
        }

        /// <summary>
        /// The file represented in the item. This includes the display name for the item as well
        /// as the iWL strings that can be used to check the file back into the DMS or use 
        /// COC to start the offline document.
        /// </summary>
        [DataMember(Name = "file")]
        public WIPCOfflineUploadFile File { get; set; }
    }

    /// <summary>
    /// A message representing an item to display in the checkout overdue listing.
    /// </summary>
    [DataContract]
    public class WIPCOfflineCheckoutOverdueListing : WIPCActivity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineCheckoutOverdueListing()
        {
            // Same activity type as the upload listing; the file payload here is a
            // WIPCOfflineCheckoutOverdueFile, and only TypeFullName records that difference.
            TypeFullName = this.GetType().FullName;
            ActivityType = WIPCActivityType.OfflineListing;
        }

        /// <summary>
        /// The file represented in the item. This includes the display name for the item as well
        /// as the iWL strings that can be used to check the file back into the DMS or use 
        /// COC to start the offline document.
        /// </summary>
        [DataMember(Name = "file")]
        public WIPCOfflineCheckoutOverdueFile File { get; set; }
    }

    /// <summary>
    /// A message representing an item to display in the doc close reminder listing.
    /// </summary>
    [DataContract]
    public class WIPCOfflineDocCloseReminderListing : WIPCActivity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineDocCloseReminderListing()
        {
            // Shares the OfflineListing activity type with the other listings; TypeFullName is
            // what marks this as a doc close reminder item.
            TypeFullName = this.GetType().FullName;
            ActivityType = WIPCActivityType.OfflineListing;
        }

        /// <summary>
        /// The file represented in the item. This includes the display name for the item as well
        /// as the iWL strings that can be used to check the file back into the DMS or use 
        /// COC to start the offline document.
        /// </summary>
        [DataMember(Name = "file")]
        public WIPCOfflineDocCloseReminderFile File { get; set; }
    }

    /// <summary>
    /// A message indicating that the server or first process is done sending the file representations
    /// for the offline listing. If sent to all processes, another process may be sending information
    /// about why an item went offline.
    /// </summary>
    [DataContract]
    public class WIPCOfflineListingEnd : WIPCActivity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineListingEnd()
        {
            // Carries no payload, so the type name and activity type are the whole message; it
            // marks the end of a run of listing items.
            TypeFullName = GetType().FullName;
            this.ActivityType = WIPCActivityType.OfflineListing;
        }
    }

    /// <summary>
    /// A message indicating that a reminder should be sent to the user. The server will keep track
    /// of what should be done based on the action taken.
    /// </summary>
    [DataContract]
    public class WIPCOfflineListingReminder : WIPCActivity
    {
        /// <summary>
        /// A toggle (True/False) to indicate whether or not the snooze option was chosen by the user.
        /// </summary>
        [DataMember(Name = "snooze")]
        public bool Snooze { get; set; }

        /// <summary>
        /// A toggle (True/False) to indicate whether or not the dismiss option was chosen by the user.
        /// </summary>
        [DataMember(Name = "dismiss")]
        public bool Dismiss { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineListingReminder()
        {
            // Snooze and Dismiss are separate flags with nothing here preventing both, or neither,
            // from being set; the receiver decides what each combination means.
            TypeFullName = GetType().FullName;
            this.ActivityType = WIPCActivityType.OfflineListing;
        }
    }

    /// <summary>
    /// A message indicating that the server or someone with its current state should respond to one
    /// of the offline listing requests (e.g. open requests or checkin files/).
    /// </summary>
    [DataContract]
    public class WIPCOfflineListingRequest : WIPCActivity
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCOfflineListingRequest()
        {
            // An empty request; the receiver identifies it only by its type name and activity
            // type.
            TypeFullName = GetType().FullName;
            this.ActivityType = WIPCActivityType.OfflineListing;
        }
    }
}
