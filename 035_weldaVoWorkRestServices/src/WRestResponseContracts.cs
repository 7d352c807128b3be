/*
 * Declares the data contracts that work REST responses are deserialized into. Each member is bound
 * to a JSON key through DataMember, and most have protected setters: the serializer fills them and
 * outside code only reads them. Dates arrive as strings. DocProfile and CheckoutInfo keep each raw
 * string in one member and, in an OnDeserialized callback, convert it with
 * WRestJsonConvert.DeserializeDateTime into a DateTime member that the serializer ignores. Most
 * contracts implement IExtensibleDataObject so that unknown members can be kept rather than
 * discarded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Com.weldaVo.Common;
using Newtonsoft.Json.Linq;

namespace weldaVo.Work.RestServices
{
    /// <summary>
    /// The contracts are nested types, so callers name them as WRestResponseContracts.DocProfile
    /// and so on. FilingFolder and FilingFolderProperty here are separate types from the same-named
    /// ones in WRestRequestContracts.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class WRestResponseContracts
    {
        /// <summary>
        /// Profile of one document. Members missing from the JSON keep their defaults: null for
        /// strings, 0 for the ints and false for the bools. An absent in_use therefore reads the
        /// same as in_use false.
        /// </summary>
        [DataContract]
        public class DocProfile : IExtensibleDataObject
        {
            /// <summary>
            /// Backing store for ExtensionData. A serializer that honours IExtensibleDataObject
            /// puts JSON members with no matching DataMember here, so they can be written back out
            /// if the object is serialized again. The same pattern repeats in CheckoutInfo,
            /// FolderNode, CustomAttribute, UserDetails and FilingFolder.
            /// </summary>
            ExtensionDataObject _extensionDataObject;
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }
            [DataMember(Name = "author")]
            public string Author
            {
                get;
                protected set;
            }

            [DataMember(Name = "class")]
            public string Class
            {
                get;
                protected set;
            }

            /// <summary>
            /// The raw create_date string, exactly as received, is what gets serialized. CreateDate
            /// below is IgnoreDataMember and is only computed from this string in OnDeserialized. A
            /// value assigned to CreateDate alone is therefore never written out, and it is
            /// replaced on the next deserialization.
            /// </summary>
            [DataMember(Name = "create_date")]
            public string create_date { get; protected set; }

            /// <summary>
            /// Date(time) when the document profile was initially created.
            /// </summary>
            [IgnoreDataMember]
            public DateTime CreateDate
            {
                get;
                protected set;
            }

            [DataMember(Name = "database")]
            public string Database
            {
                get;
                protected set;
            }

            /// <summary>
            /// Default security associated with the document profile.
            /// </summary>
            [DataMember(Name = "default_security")]
            public string DefaultSecurity
            {
                get;
                protected set;
            }

            /// <summary>
            /// An int, so a missing document_number leaves 0 rather than null, and that cannot be
            /// told apart from a server value of 0. Size and Version below behave the same way.
            /// </summary>
            [DataMember(Name = "document_number")]
            public int DocumentNumber
            {
                get;
                protected set;
            }

            /// <summary>
            /// edit_date, edit_profile_date, file_create_date and file_edit_date follow the same
            /// pattern as create_date: each raw string is the serialized member, and its DateTime
            /// counterpart is derived from it.
            /// </summary>
            [DataMember(Name = "edit_date")]
            public string edit_date { get; protected set; }

            /// <summary>
            /// Date(time) when the document profile was last modified; corresponds to any change in document security, version, modification, etc.
            /// </summary>
            [IgnoreDataMember]
            public DateTime EditDate
            {
                get;
                protected set;
            }

            [DataMember(Name = "edit_profile_date")]
            public string edit_profile_date { get; protected set; }

            /// <summary>
            /// Date(time) when the document metadata was last modified, including comments, keywords, etc.
            /// </summary>
            [IgnoreDataMember]
            public DateTime EditProfileDate
            {
                get;
                protected set;
            }

            [DataMember(Name = "extension")]
            public string Extension
            {
                get;
                protected set;
            }

            [DataMember(Name = "file_create_date")]
            public string file_create_date { get; protected set; }

            /// <summary>
            /// Date(time) when the associated native was created by the feature application.
            /// </summary>
            [IgnoreDataMember]
            public DateTime FileCreateDate
            {
                get;
                protected set;
            }

            [DataMember(Name = "file_edit_date")]
            public string file_edit_date { get; protected set; }

            /// <summary>
            /// Date(time) when the associated native was last changed by the feature application.
            /// </summary>
            [IgnoreDataMember]
            public DateTime FileEditDate
            {
                get;
                protected set;
            }

            [DataMember(Name = "id")]
            public string Id
            {
                get;
                protected set;
            }

            [DataMember(Name = "in_use")]
            public bool InUse
            {
                get;
                protected set;
            }

            [DataMember(Name = "in_use_by")]
            public string InUseBy
            {
                get;
                protected set;
            }

            [DataMember(Name = "indexable")]
            public bool Indexable
            {
                get;
                protected set;
            }

            [DataMember(Name = "is_checked_out")]
            public bool IsCheckedOut
            {
                get;
                protected set;
            }

            [DataMember(Name = "last_user")]
            public string LastUser
            {
                get;
                protected set;
            }

            [DataMember(Name = "name")]
            public string Name
            {
                get;
                protected set;
            }

            [DataMember(Name = "operator")]
            public string Operator
            {
                get;
                protected set;
            }

            [DataMember(Name = "size")]
            public int Size
            {
                get;
                protected set;
            }

            [DataMember(Name = "type")]
            public string Type
            {
                get;
                protected set;
            }

            [DataMember(Name = "version")]
            public int Version
            {
                get;
                protected set;
            }

            [DataMember(Name = "workspace_id")]
            public string WorkspaceId
            {
                get;
                protected set;
            }

            [DataMember(Name = "workspace_name")]
            public string WorkspaceName
            {
                get;
                protected set;
            }

            /// <summary>
            /// Visible, Hidden or Restricted.
            /// </summary>
            [DataMember(Name = "wstype")]
            public string WorkType
            {
                // Read from the wstype key, not from a key matching the property name. JSON
                // lookups must use wstype (ProfileMapping.WSTYPE).
                get;
                protected set;
            }

            /// <summary>
            /// Runs once the serializer has set this object's members, so all five raw date strings
            /// are in place before conversion. If the callback did not run, the five DateTime
            /// properties would stay at default(DateTime), which is DateTime.MinValue, because they
            /// are never bound directly. What a DateTime holds when its string is null or
            /// unparseable depends on WRestJsonConvert.DeserializeDateTime.
            /// </summary>
            [OnDeserialized()]
            void OnDeserialized(StreamingContext ctx)
            {
                //convert to CreateDate
                CreateDate = WRestJsonConvert.DeserializeDateTime(create_date);
                //convert to EditDate
                EditDate = WRestJsonConvert.DeserializeDateTime(edit_date);
                //convert to EditProfileDate
                EditProfileDate = WRestJsonConvert.DeserializeDateTime(edit_profile_date);
                //convert to FileCreateDate
                FileCreateDate = WRestJsonConvert.DeserializeDateTime(file_create_date);
                //convert to FileEditDate
                FileEditDate = WRestJsonConvert.DeserializeDateTime(file_edit_date);                
            }
        }

        /// <summary>
        /// One warning entry. It does not implement IExtensibleDataObject, so members other than
        /// field and error are not kept anywhere after deserialization.
        /// </summary>
        [DataContract]
        public class Warning
        {
            [DataMember(Name = "field")]
            public string Field
            {
                get;
                protected set;
            }

            [DataMember(Name = "error")]
            public string Error
            {
                get;
                protected set;
            }
        }

        /// <summary>
        /// Checkout details of one document version. Its ExtensionData backing field is declared at
        /// the end of the class. checkout_date and checkout_due_date use the same
        /// string-then-DateTime pairing as DocProfile.
        /// </summary>
        [DataContract]
        public class CheckoutInfo : IExtensibleDataObject
        {
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }

            /// <summary>
            /// User alias
            /// </summary>
            [DataMember(Name = "alias")]
            public string Alias
            {
                get;
                protected set;
            }

            /// <summary>
            /// Application name
            /// </summary>
            [DataMember(Name = "app_name")]
            public string AppName
            {
                get;
                protected set;
            }

            /// <summary>
            /// Author
            /// </summary>
            [DataMember(Name = "author")]
            public string Author
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout comment
            /// </summary>
            [DataMember(Name = "checkout_comment")]
            public string CheckoutComment
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout date
            /// </summary>
            [DataMember(Name = "checkout_date")]
            public string checkout_date { get; protected set; }

            /// <summary>
            /// Convered checkout date from UTC stirng formate to Datetime.
            /// </summary>
            [IgnoreDataMember]
            public DateTime CheckoutDate
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout Description.
            /// </summary>
            [DataMember(Name = "checkout_description")]
            public string CheckoutDescription
            {
                get;
                protected set;
            }

            /// <summary>
            /// Date(time) when the checkout will expire; only returned by the server if available for the particular work environment
            /// </summary>
            [DataMember(Name = "checkout_due_date")]
            public string checkout_due_date { get; protected set; }

            /// <summary>
            /// Convered checkout Due date from UTC stirng formate to Datetime.
            /// </summary>
            [IgnoreDataMember]
            public DateTime CheckoutDueDate
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout loaction.
            /// </summary>
            [DataMember(Name = "checkout_location")]
            public string CheckoutLocation
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout path.
            /// </summary>
            [DataMember(Name = "checkout_path")]
            public string CheckoutPath
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checkout portable.
            /// </summary>
            [DataMember(Name = "checkout_portable")]
            public bool CheckoutPortable
            {
                get;
                protected set;
            }

            /// <summary>
            /// Database alias
            /// </summary>
            [DataMember(Name = "database")]
            public string Database
            {
                get;
                protected set;
            }

            /// <summary>
            /// Document Number.
            /// </summary>
            [DataMember(Name = "document_number")]
            public int DocumentNumber
            {
                get;
                protected set;
            }

            /// <summary>
            /// Document Version.
            /// </summary>
            [DataMember(Name = "version")]
            public int Version
            {
                get;
                protected set;
            }

            /// <summary>
            /// Checked-out by
            /// </summary>
            [DataMember(Name = "in_use_by")]
            public string InUseBy
            {
                get;
                // InUseBy and InUseByDescription have public setters, unlike the protected setters
                // on the rest of this contract, so callers can assign them after deserialization.
                set;
            }

            /// <summary>
            /// Checked-out by friendly name
            /// </summary>
            [DataMember(Name = "in_use_by_description")]
            public string InUseByDescription
            {
                get;
                set;
            }

            /// <summary>
            /// Converts the two raw date strings after the members are set. When checkout_due_date
            /// is absent, its string stays null and CheckoutDueDate holds whatever
            /// DeserializeDateTime yields for null. Code that needs to know whether a due date
            /// exists should test checkout_due_date.
            /// </summary>
            [OnDeserialized()]
            void OnDeserialized(StreamingContext ctx)
            {
                // CheckoutDate
                CheckoutDate = WRestJsonConvert.DeserializeDateTime(checkout_date);
                // CheckoutDueDate                
                CheckoutDueDate = WRestJsonConvert.DeserializeDateTime(checkout_due_date);                
            }

            /// <summary>
            /// Backing field for ExtensionData. It has no DataMember attribute, so where it is
            /// declared in the class makes no difference to serialization.
            /// </summary>
            ExtensionDataObject _extensionDataObject;
        }

        /// <summary>
        /// Minimal folder descriptor. Id and WsType are marked IsRequired, so deserialization
        /// throws when either key is missing. Database, FolderType and Name fall back to null
        /// instead.
        /// </summary>
        [DataContract]
        public class FolderNode : IExtensibleDataObject
        {
            ExtensionDataObject _extensionDataObject;
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }

            /// <summary>
            /// Database identifier of the folder.
            /// </summary>
            [DataMember(Name = "database")]
            public string Database
            {
                get;
                protected set;
            }

            /// <summary>
            /// FolderType (folder_type) and WsType (wstype) come from two distinct keys; neither is
            /// derived from the other.
            /// </summary>
            [DataMember(Name = "folder_type")]
            public string FolderType
            {
                get;
                protected set;
            }

            /// <summary>
            /// Requested folder identifier.
            /// </summary>
            [DataMember(Name = "id", IsRequired = true)]
            public string Id
            {
                get;
                protected set;
            }

            /// <summary>
            /// Friendly name of the folder.
            /// </summary>
            [DataMember(Name = "name")]
            public string Name
            {
                get;
                protected set;
            }

            /// <summary>
            /// Folder-type.
            /// </summary>
            [DataMember(Name = "wstype", IsRequired = true)]
            public string WsType
            {
                get;
                protected set;
            }
        }

        /// <summary>
        /// A custom attribute entry. Enabled is a bool, so a missing enabled key reads as false.
        /// </summary>
        [DataContract]
        public class CustomAttribute : IExtensibleDataObject
        {
            ExtensionDataObject _extensionDataObject;
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }

            [DataMember(Name = "id")]
            public string Id
            {
                get;
                protected set;
            }

            [DataMember(Name = "description")]
            public string Description
            {
                get;
                protected set;
            }

            [DataMember(Name = "wstype")]
            public string WsType
            {
                get;
                protected set;
            }

            [DataMember(Name = "enabled")]
            public bool Enabled
            {
                get;
                protected set;
            }
        }

        /// <summary>
        /// User record. Apart from database and login, its keys are the values of the
        /// UserProfileMapping constants. That class's userid key has no member here, only user_id.
        /// </summary>
        [DataContract]
        public class UserDetails : IExtensibleDataObject
        {
            ExtensionDataObject _extensionDataObject;
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }
            /// <summary>
            /// Database that the user has been synchronized with, if any.
            /// </summary>
            [DataMember(Name = "database")]
            public string Database
            {
                get;
                protected set;
            }

            // Description DataMember result[distinguished_name]
            [DataMember(Name = "distinguished_name")]
            public string DistinguishedName
            {
                get;
                protected set;
            }

            // Description DataMember result[email]
            [DataMember(Name = "email")]
            public string Email
            {
                get;
                protected set;
            }

            // Description DataMember result[full_name]
            [DataMember(Name = "full_name")]
            public string FullName
            {
                get;
                protected set;
            }

            // Description DataMember result[id]
            [DataMember(Name = "id")]
            public string Id
            {
                get;
                protected set;
            }

            // Description DataMember result[is_external]
            [DataMember(Name = "is_external")]
            public bool IsExternal
            {
                get;
                protected set;
            }

            /// <summary>
            /// Read from the login key; an absent key gives false. No UserProfileMapping constant
            /// names this key.
            /// </summary>
            [DataMember(Name = "login")]
            public bool Login
            {
                get;
                protected set;
            }

            // Description DataMember result[preferred_database]
            [DataMember(Name = "preferred_database")]
            public string PreferredDatabase
            {
                get;
                protected set;
            }

            // Description DataMember result[sync_id]
            [DataMember(Name = "sync_id")]
            public string SyncId
            {
                get;
                protected set;
            }

            // Description DataMember result[user_domain]
            [DataMember(Name = "user_domain")]
            public string UserDomain
            {
                get;
                protected set;
            }

            // Description DataMember result[user_nos]
            [DataMember(Name = "user_nos")]
            public int UserNos
            {
                get;
                protected set;
            }

            // Description DataMember result[location]
            [DataMember(Name = "location")]
            public string Location
            {
                get;
                protected set;
            }

            // Description DataMember result[phone]
            [DataMember(Name = "phone")]
            public string Phone
            {
                get;
                protected set;
            }

            // Description DataMember result[user_id]
            [DataMember(Name = "user_id")]
            public string UserId
            {
                get;
                protected set;
            }
        }

        /// <summary>
        /// Response form of an email filing folder. Unlike the request FilingFolder, ClientType is
        /// an int, Properties is an array of dictionaries, and there is no filters member. Enabled
        /// is a string here too, so it holds the server's text rather than a parsed bool.
        /// </summary>
        [DataContract]
        public class FilingFolder : IExtensibleDataObject
        {
            ExtensionDataObject _extensionDataObject;
            public ExtensionDataObject ExtensionData
            {
                get
                {
                    return _extensionDataObject;
                }

                set
                {
                    _extensionDataObject = value;
                }
            }

            /// <summary>
            /// An int, so an absent client_type reads as 0.
            /// </summary>
            [DataMember(Name = "client_type")]
            public int ClientType { get; protected set; }

            [DataMember(Name = "database")]
            public string Database { get; protected set; }

            /// <summary>
            /// true, if the external filing is enabled; false, otherwise.
            /// </summary>
            [DataMember(Name = "enabled")]
            public string Enabled { get; protected set; }

            /// <summary>
            /// FilingOption, FolderId, RequestType and Sid are ints; an absent key reads as 0,
            /// indistinguishable from an explicit zero.
            /// </summary>
            [DataMember(Name = "filing_option")]
            public int FilingOption { get; protected set; }

            /// <summary>
            /// Folder identifier in the weldaVo WORK database, if a folder is associated with filing option FilingOption.FiledInDMSFolder.
            /// </summary>
            [DataMember(Name = "folder_id")]
            public int FolderId { get; protected set; }

            /// <summary>
            /// Associated folder name.
            /// </summary>
            [DataMember(Name = "folder_name")]
            public string FolderName { get; protected set; }

            /// <summary>
            /// Folder identifier within the mailbox store where the email is currently located.
            /// </summary>
            [DataMember(Name = "mailbox_folder_id")]
            public string MailboxFolderId { get; protected set; }

            [DataMember(Name = "mailbox_id")]
            public string MailboxId { get; protected set; }

            /// <summary>
            /// Null when properties is absent; an empty JSON array gives a zero-length array
            /// instead. Each element is its own string-to-string dictionary, so the same key can
            /// appear in several elements.
            /// </summary>
            [DataMember(Name = "properties")]
            public WRestResponseContracts.FilingFolderProperty[] Properties { get; protected set; }
            /// <summary>
            /// Type of the request.
            /// </summary>
            [DataMember(Name = "request_type")]
            public int RequestType { get; protected set; }

            [DataMember(Name = "sid")]
            public int Sid { get; protected set; }

            [DataMember(Name = "mailbox_owner")]
            public string MailboxOwner { get; protected set; }
        }

        /// <summary>
        /// Marked CollectionDataContract, so the serializer treats it as a collection of key/value
        /// entries rather than a class with members. It adds nothing to Dictionary&lt;string,
        /// string&gt;. Key lookups use the default string comparer and are case-sensitive.
        /// </summary>
        [CollectionDataContract]
        public class FilingFolderProperty : Dictionary<string, string>
        {
        }
    }
}
