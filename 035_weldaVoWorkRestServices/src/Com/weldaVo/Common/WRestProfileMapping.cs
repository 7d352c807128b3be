/*
 * Holds the JSON key names for work REST payloads as string constants, grouped by payload kind:
 * document, workspace and folder profiles with the response envelope, user records, email filing
 * folders, search parameters and custom properties. The classes carry no state or behaviour. Each
 * value must match the server's key exactly, because JObject lookups compare key strings
 * case-sensitively. Many of these strings also appear verbatim as DataMember names on the response
 * contracts. A change here does not reach those attributes, so both must be edited together.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Com.weldaVo.Common
{
    /// <summary>
    /// Keys for profiles. The values for author, class, create_date, database, default_security,
    /// document_number, the date keys, extension, id, in_use, in_use_by, indexable, is_checked_out,
    /// last_user, name, operator, size, type, version, workspace_id, workspace_name and wstype are
    /// the same strings DocProfile in WRestResponseContracts binds. Both sides therefore read the
    /// same JSON members.
    /// </summary>
    internal class ProfileMapping
    {
        /// <summary>
        /// Top-level keys that name which kind of profile an object carries: a general profile, a
        /// document profile or a workspace profile.
        /// </summary>
        public const string PROFILE = "profile";
        public const string DOC_PROFILE = "doc_profile";
        public const string WS_PROFILE = "workspace_profile";

        public const string ACCESS = "access";
        public const string ACTIVETY_DATE = "activity_date";
        public const string AUTHOR = "author";
        public const string AUTHOR_DESCRIPTION = "author_description";
        public const string CLASS = "class";
        public const string CLASS_DESCRIPTION = "class_description";
        public const string COMMENT = "comment";
        public const string CONVERSATION_COUNT = "conversation_count";
        public const string CONVERSATION_ID = "conversation_id";
        public const string CONVERSATION_NAME = "conversation_name";
        public const string CREATE_DATE = "create_date";
        /// <summary>
        /// A composite format string, not a key by itself. string.Format(CUSTOM, 3) yields custom3,
        /// and string.Format(CUSTOM_DESCRIPTION, 3) yields custom3_description. Used unformatted,
        /// it would look up the literal text custom{0}.
        /// </summary>
        public const string CUSTOM = "custom{0}";
        public const string CUSTOM_DESCRIPTION = "custom{0}_description";
        public const string DATABASE = "database";
        public const string DECLARED_DATE = "declared_date";
        public const string DEFAULT_SECURITY = "default_security";
        public const string DESCRIPTION = "description";
        public const string DOCUMENT_NUMBER = "document_number";
        public const string DUE_DATE = "due_date";
        public const string EDIT_DATE = "edit_date";
        public const string EDIT_PROFILE_DATE = "edit_profile_date";
        public const string EDIT_TIME = "edit_time";
        public const string EFFECTIVE_SECURITY = "effective_security";
        /// <summary>
        /// Email header keys are the bare words cc, from and to, with no email_ prefix.
        /// </summary>
        public const string EMAIL_CC = "cc";
        public const string EMAIL_FROM = "from";
        public const string EMAIL_TO = "to";
        public const string ENABLED = "enabled";
        public const string EXTENSION = "extension";
        public const string FILE_CREATE_DATE = "file_create_date";
        public const string FILE_EDIT_DATE = "file_edit_date";
        public const string FOLDER_ID = "folder_id";
        public const string FOLDER_TYPE = "folder_type";
        public const string HAS_ATTACHMENT = "has_attachment";
        public const string HAS_SUBFOLDERS = "has_subfolders";
        public const string HAS_DOCUMENTS = "has_documents";
        public const string ID = "id";
        public const string IN_USE = "in_use";
        public const string IN_USE_BY = "in_use_by";
        public const string IN_USE_BY_DESCRIPTION = "in_use_by_description";
        public const string INDEXABLE = "indexable";
        public const string IWL = "iwl";
        public const string IS_ARCHIVED = "is_archived";
        public const string IS_CHECKED_OUT = "is_checked_out";
        public const string IS_CONTAINER_SAVED_SEARCH = "is_container_saved_search";
        public const string IS_CONTENT_SAVED_SEARCH = "is_content_saved_search";
        public const string IS_DECLARED = "is_declared";
        public const string IS_ENABLED = "is_enabled";
        public const string IS_EXTERNAL = "is_external";
        public const string IS_EXTERNAL_AS_NORMAL = "is_external_as_normal";
        public const string IS_HIDDEN = "is_hidden";
        public const string IS_HIPAA = "is_hipaa";
        public const string IS_LATEST = "is_latest";
        public const string IS_MOST_RECENT_ACTIVITY = "is_most_recent_activity";
        public const string IS_RELATED = "is_related";
        public const string IS_RESTORABLE = "is_restorable";
        /// <summary>
        /// The key has an underscore (last_user) even though the constant name has none.
        /// </summary>
        public const string LASTUSER = "last_user";
        public const string LASTUSER_DESCRIPTION = "last_user_description";
        public const string LATEST = "latest";
        public const string LINKSITE_URL = "linksite_url";
        /// <summary>
        /// LOCATION and AUDIT_LOCATION further down hold the same string, location. A lookup with
        /// either one reads the same member.
        /// </summary>
        public const string LOCATION = "location";
        public const string MSG_ID = "msg_id";
        public const string NAME = "name";
        public const string OPERATOR = "operator";
        public const string OPERATOR_DESCRIPTION = "operator_description";
        public const string PARENT_ID = "parent_id";
        public const string PATH = "path";
        public const string RETAIN_DAYS = "retain_days";
        public const string SIZE = "size";
        /// <summary>
        /// SUB_CLASS (sub_class) and SUBCLASS (subclass) are different keys, and so are their
        /// _description forms. Using the wrong one finds nothing in a payload that uses the other
        /// spelling.
        /// </summary>
        public const string SUB_CLASS = "sub_class";
        public const string SUB_CLASS_DESCRIPTION = "sub_class_description";
        public const string SUBCLASS = "subclass";
        public const string SUBCLASS_DESCRIPTION = "subclass_description";
        public const string SUBJECT = "subject";
        public const string SUBTYPE = "subtype";
        public const string TARGET = "target";
        public const string TYPE = "type";
        public const string TYPE_DESCRIPTION = "type_description";
        public const string USER_TRUSTEES = "user_trustees";
        public const string GROUP_TRUSTEES = "group_trustees";
        public const string VERSION = "version";
        public const string VIEW_TYPE = "view_type";
        public const string WORKSPACE_ID = "workspace_id";
        public const string WORKSPACE_NAME = "workspace_name";
        public const string OWNER = "owner";
        public const string OWNER_DESCRIPTION = "owner_description";
        public const string RECEIVED_DATE = "received_date";
        public const string SENT_DATE = "sent_date";
        public const string DOC_TYPE = "doc_type";
        public const string CHECKOUT_PATH = "checkout_path";
        public const string CHECKOUT_LOCATION = "checkout_location";
        public const string CHECKOUT_COMMENTS = "checkout_comments";
        public const string CHECKOUT_DUE_DATE = "checkout_due_date";
        public const string CHECKOUT_DATE = "checkout_date";
        public const string RESERVED_DOC_NUM = "reserved_doc_num";
        public const string KEEP_LOCKED = "keep_locked";
        /// <summary>
        /// COMMENTS (comments) and COMMENT (comment) differ by one letter and are separate keys.
        /// </summary>
        public const string COMMENTS = "comments";
        /// <summary>
        /// The constant name and its value differ in word order; the key actually used is
        /// inherit_profile_from_folder.
        /// </summary>
        public const string INHERIT_FOLDER_PROFILE = "inherit_profile_from_folder";
        /// <summary>
        /// AUDIT names the audit object. The AUDIT_ keys that follow have no audit_ prefix in their
        /// values, for example activity_code and duration.
        /// </summary>
        public const string AUDIT = "audit";
        public const string AUDIT_ACTIVITY_CODE = "activity_code";
        public const string AUDIT_APPLICATION = "application";
        public const string AUDIT_PAGES_PRINTED = "pages_printed";
        public const string AUDIT_LOCATION = "location";
        public const string AUDIT_DURATION = "duration";
        public const string FILE_PATH = "file_path";
        /// <summary>
        /// IsVirtual and VirtualID are PascalCase, unlike the snake_case keys around them, and only
        /// match when written with that exact casing.
        /// </summary>
        public const string IS_VIRTUAL = "IsVirtual";
        public const string VIRTUAL_ID = "VirtualID";
        public const string WSTYPE = "wstype";

        /// <summary>
        /// Keys of the response envelope. JSON_FIELD and JSON_ERROR are the same names that the
        /// Warning contract in WRestResponseContracts binds through its DataMember attributes.
        /// </summary>
        public const string JSON_DATA = "data";
        public const string JSON_RESULTS = "results";
        public const string JSON_WARNINGS = "warnings";
        public const string JSON_ERROR = "error";
        public const string JSON_FIELD = "field";

        /// <summary>
        /// These keys are camelCase (additionalProperties, requiredFields), unlike the rest of this
        /// class, and must be matched with that casing.
        /// </summary>
        public const string ADDITIONAL_PROPERTIES = "additionalProperties";
        public const string REQUIRED_FIELDS = "requiredFields";
        public const string LABEL = "label";

        public const string OUTPUT_DATA = "output_data";
        public const string INTERNAL_ID = "internal_id";
        public const string CONTENT_TYPE = "content_type";

    }

    /// <summary>
    /// Keys of a user record. Every key except userid matches a DataMember name on UserDetails.
    /// USERID (userid) and USER_ID (user_id) are distinct keys.
    /// </summary>
    internal class UserProfileMapping
    {
        public const string DISTINGUISHED_NAME = "distinguished_name";
        public const string FULL_NAME = "full_name";
        public const string EMAIL = "email";
        public const string ID = "id";
        public const string IS_EXTERNAL = "is_external";
        public const string LOCATION = "location";
        public const string PHONE = "phone";
        /// <summary>
        /// The constant name is abbreviated, but the key is spelled out: preferred_database.
        /// </summary>
        public const string PREFERRED_DB = "preferred_database";
        public const string SYNC_ID = "sync_id";
        public const string USER_DOMAIN = "user_domain";
        public const string USER_ID = "user_id";
        public const string USER_NOS = "user_nos";
        public const string USERID = "userid";

    }

    /// <summary>
    /// Keys of an email filing folder. All twelve match DataMember names on FilingFolder in both
    /// WRestRequestContracts and WRestResponseContracts. The request form also sends filters, which
    /// has no constant here.
    /// </summary>
    internal class FilingProfileMapping
    {
        public const string ENABLED = "enabled";
        public const string REQUEST_TYPE = "request_type";
        public const string CLIENT_TYPE = "client_type";
        public const string FILING_OPTION = "filing_option";
        public const string FOLDER_ID = "folder_id";
        /// <summary>
        /// The constant is named FOLDER_ENTRYID, but its key is mailbox_folder_id, which is
        /// separate from folder_id above.
        /// </summary>
        public const string FOLDER_ENTRYID = "mailbox_folder_id";
        public const string MAILBOX_ID = "mailbox_id";
        public const string MAILBOX_OWNER = "mailbox_owner";
        public const string SID = "sid";
        public const string FOLDER_NAME = "folder_name";
        public const string DATABASE = "database";
        public const string PROPERTIES = "properties";
    }

    /// <summary>
    /// Names of search parameters. Constants exist only for custom1 through custom16, custom29 and
    /// custom30.
    /// </summary>
    internal class SearchParameterMapping
    {
        /// <summary>
        /// The constant is spelled ADDITIONAL_FILEDS; its value is additional_fields.
        /// </summary>
        public const string ADDITIONAL_FILEDS = "additional_fields";
        public const string ANYWHERE = "anywhere";
        public const string AUTHOR = "author";
        public const string CHECKED_OUT = "checked_out";
        public const string COMMENTS = "comments";
        public const string CUSTOM1 = "custom1";
        public const string CUSTOM2 = "custom2";
        public const string CUSTOM3 = "custom3";
        public const string CUSTOM4 = "custom4";
        public const string CUSTOM5 = "custom5";
        public const string CUSTOM6 = "custom6";
        public const string CUSTOM7 = "custom7";
        public const string CUSTOM8 = "custom8";
        public const string CUSTOM9 = "custom9";
        public const string CUSTOM10 = "custom10";
        public const string CUSTOM11 = "custom11";
        public const string CUSTOM12 = "custom12";
        public const string CUSTOM13 = "custom13";
        public const string CUSTOM14 = "custom14";
        public const string CUSTOM15 = "custom15";
        public const string CUSTOM16 = "custom16";
        public const string CUSTOM29 = "custom29";
        public const string CUSTOM30 = "custom30";
        public const string DOCUMENT_NUMBER = "document_number";
        public const string DOCUMENT_VERSION = "document_version";
        public const string EDIT_DATE = "edit_date";
        public const string EMAIL_ONLY = "email_only";
        public const string EXCLUDE_EMAILS = "exclude_emails";
        public const string FILE_TARGET = "file_target";
        public const string HAS_ATTACHMENT = "has_attachment";
        public const string IN_USE = "in_use";
        public const string IN_USE_BY = "in_use_by";
        public const string LAST_USER = "last_user";
        public const string LIMIT = "limit";
        public const string NAME = "name";
        public const string OFFSET = "offset";
        public const string OPERATOR = "operator";
        public const string OWNER = "owner";
        public const string RECEIVED_DATE = "received_date";
        public const string RECIPIENT = "recipient";
        public const string SENDER = "sender";
        public const string SENT_DATE = "sent_date";
        public const string SUBJECT = "subject";
        public const string TOTAL = "total";
        public const string TYPE = "type";
        public const string EMAIL = "email";
        public const string SUBTYPE = "subtype";
        public const string LANGUAGE = "language";
    }

    /// <summary>
    /// Custom property names are PascalCase rather than snake_case, so comparisons must use this
    /// exact casing.
    /// </summary>
    internal class CustomPropertyMapping
    {
        public const string LAST_PRF_UPDATE_UTCTIME = "LastUpdateUtcTime";
        public const string LAST_PROCESS_NAME = "LastProcess";
    }
}
