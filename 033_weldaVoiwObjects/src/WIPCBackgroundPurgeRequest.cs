using System;
using System.Runtime.Serialization;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Provides a message for requesting the Background Support delete a 
    /// file.
    /// </summary>
    [DataContract]
    public class WIPCBackgroundPurgeRequest : WIPCMessageBase
    {
        /// <summary>
        /// The file requesting the be purged.
        /// </summary>
        [DataMember(Name = "file_name", IsRequired = true)]
        public string FileName { get; set; }

        /// <summary>
        /// The last moment the request needs to be preserved as invalid.
        /// This is done because the file may be reopened within enough time that
        /// a purge request would purge it, then an unpurge process then unhides it
        /// and the file is now incorrectly visible.  Instead the data can be marked
        /// as invalid, purged then when the file is removed, it's now considered 
        /// valid (and removed).
        /// </summary>
        [DataMember(Name = "delay_in_seconds")]
        public Int32 DelayInSeconds { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WIPCBackgroundPurgeRequest() : base()
        {
            // DelayInSeconds is not required, so a sender that leaves it out gets the Int32
            // default of 0.
            TypeFullName = GetType().FullName;
        }
    }
}
