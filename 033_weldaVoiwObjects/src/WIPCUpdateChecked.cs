using System.Runtime.Serialization;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Payload for WIPCUpdateChecked. Result only says whether the check ran, never whether an
    /// update was found.
    /// </summary>
    [DataContract]
    public class WIPCUpdateCheckedData
    {
        /// <summary>
        /// Indicates if the update check was performed, but not the result
        /// of the update check.
        /// </summary>
        [DataMember(Name = "result", IsRequired = true)]
        public bool Result { get; set; }

        /// <summary>
        /// Contains an error code if the update check was not preformed.
        /// Only indicates if the check could be performed.
        /// </summary>
        [DataMember(Name = "error", EmitDefaultValue = false)]
        public string Error { get; set; }
    }

    /// <summary>
    /// Activity message announcing that an update check finished; Data may be null, so readers need
    /// to check it before use.
    /// </summary>
    [DataContract]
    public class WIPCUpdateChecked : WIPCActivity
    {
        /// <summary>
        /// The method to call to create the object.
        /// </summary>
        public WIPCUpdateChecked() : base()
        {
            // Sets the type name together with the UpdateChecked activity type so receivers can
            // route the message.
            TypeFullName = GetType().FullName;
            // UpdateChecked is the activity type that sets this apart from the offline listing
            // messages.
            ActivityType = WIPCActivityType.UpdateChecked;
        }

        /// <summary>
        /// Contains the result or error information.
        /// Could be null.
        /// </summary>
        [DataMember(Name = "data")]
        public WIPCUpdateCheckedData Data { get; set; }
    }
}
