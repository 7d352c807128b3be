using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
    /// <summary>
    /// Request bodies sent to the service.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class WRestRequestContracts
    {
        /// <summary>
        /// Request for an email filing folder. Every member has EmitDefaultValue = false, so null
        /// strings and null arrays are left out of the body. The ints are also left out when they
        /// are 0, which means FolderId, Sid, FilingOption and RequestType cannot be sent as an
        /// explicit zero.
        /// </summary>
        [DataContract]
        public class FilingFolder
        {
            /// <summary>
            /// Type of the mail client.
            /// </summary>
            [DataMember(Name = "client_type", EmitDefaultValue = false)]
            public string ClientType
            {
                get;
                set;
            }

            /// <summary>
            /// Target database for retrieving the email.
            /// </summary>
            [DataMember(Name = "database", EmitDefaultValue = false)]
            public string Database
            {
                get;
                set;
            }

            /// <summary>
            /// true, if the external filing is enabled; false, otherwise.
            /// </summary>
            [DataMember(Name = "enabled", EmitDefaultValue = false)]
            public string Enabled
            {
                get;
                set;
            }

            /// <summary>
            /// Plain int on the wire; it is never converted to a named option here.
            /// </summary>
            [DataMember(Name = "filing_option", EmitDefaultValue = false)]
            public int FilingOption
            {
                get;
                set;
            }

            /// <summary>
            /// Folder identifier in the weldaVo WORK database, if a folder is associated with filing option FilingOption.FiledInDMSFolder.
            /// </summary>
            [DataMember(Name = "folder_id", EmitDefaultValue = false)]
            public int FolderId
            {
                get;
                set;
            }

            /// <summary>
            /// Associated folder name.
            /// </summary>
            [DataMember(Name = "folder_name", EmitDefaultValue = false)]
            public string FolderName
            {
                get;
                set;
            }

            /// <summary>
            /// Folder identifier within the mailbox store where the email is currently located.
            /// </summary>
            [DataMember(Name = "mailbox_folder_id", EmitDefaultValue = false)]
            public string MailboxFolderId
            {
                get;
                set;
            }

            /// <summary>
            /// Omitted from the body when null, like the other strings.
            /// </summary>
            [DataMember(Name = "mailbox_id", EmitDefaultValue = false)]
            public string MailboxId
            {
                get;
                set;
            }

            /// <summary>
            /// Type of the request.
            /// </summary>
            [DataMember(Name = "request_type", EmitDefaultValue = false)]
            public int RequestType
            {
                get;
                set;
            }

            /// <summary>
            /// Serialized as a key/value collection. It is left out when null.
            /// </summary>
            [DataMember(Name = "properties", EmitDefaultValue = false)]
            public FilingFolderProperty Properties { get; set; }

            [DataMember(Name = "sid", EmitDefaultValue = false)]
            public int Sid { get; set; }

            [DataMember(Name = "mailbox_owner", EmitDefaultValue = false)]
            public string MailboxOwner { get; set; }

            /// <summary>
            /// Sent as a JSON array of ints. Null leaves the member out, while an empty array is
            /// still emitted.
            /// </summary>
            [DataMember(Name = "filters", EmitDefaultValue = false)]
            public int[] Filters { get; set; }
        }

        /// <summary>
        /// Collection of the additional properties for an external email filing.
        /// </summary>
        [CollectionDataContract]
        public class FilingFolderProperty : Dictionary<string, string>
        {
        }
    }
}
