/*
 * Holds one document's profile as a hashtable of attribute values keyed by WSProfileAttributeID,
 * plus a set of plain properties, and exposes it to COM callers. The table is filled in one of
 * three ways: from a profile JSON (the string constructor unwraps it and hands it to
 * CreateDocumentObjectFromJToken), from another IWDocument through Clone, or through the typed
 * properties. Almost every typed property reads through GetAttributeValueByID and writes through
 * SetAttributeByID. That setter normalises date attributes, mirrors document number, version and
 * database into the base object, and reports each stored change to AddChange, which records it
 * only while Track_Change is on. VirtualID strings of the form prefix!a.b drive
 * VirtualDocumentType, DocumentType and MakeOffline. Server and Workspace are resolved lazily, and
 * Workspace can call the server when it knows a workspace ID but no name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using Newtonsoft.Json.Linq;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// manages a single document 
    /// </summary> 
    [ComVisible(true)]
    [ProgId("weldaVo.iwObjects.WDocument")]
    [ClassInterface(ClassInterfaceType.None)] //Default interface
    [Guid("6D67F92B-2BA1-43B4-B0A4-41FAA55604B7")]
    [Serializable]
    public class WDocument : WObjectBase
        , IWDocument
    {
        /// <summary>
        /// store field value pairs 
        /// </summary>
        protected Hashtable m_Fields;

        /// <summary>
        /// This property is never used
        /// </summary>
        protected string _internalID = null;

        /// <summary>
        /// m-modified; 
        /// d-deletd; 
        /// storage of field value pairs that were modified
        /// </summary> 
        protected Hashtable m_changedFields;

        /// <summary>
        /// Marker stored as the value for each attribute in m_changedFields; AddChange writes only
        /// this value and IsAttributeValueChanged compares against it.
        /// </summary>
        private const string MODIFIED_FLAG = "m";

        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public WDocument()
            : base()
        {
            // Every constructor runs InitializeMembers before anything else, because the property
            // setters used afterwards dereference the hashtables, AdditionalProperties, the
            // required field list and _ws without null checks.
            InitializeMembers();
        }

        /// <summary>
        /// ctor with given json
        /// </summary>
        /// <param name="json">doc_profile json</param>
        /// <param name="url"></param>
        /// <param name="filePath"></param>
        public WDocument(string json, string url = null, string filePath = null)
        {
            Log.TraceEnter();
            InitializeMembers();

            // A null or empty string leaves the object in its initialized state: read rights,
            // document WSType, unknown document type and IsLatest of -1.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }


            JObject obj = null;
            // A parse failure is logged with the raw text and swallowed, so the caller gets an
            // empty document rather than an exception.
            try
            {
                obj = JObject.Parse(json);
            }
            catch
            {
                Log.Warn("Not valid json file: " + json);
                return;
            }
            if (obj == null)
            {
                return;
            }


            // The profile is found in two steps: take "data" if present, otherwise the root, then
            // step into "doc_profile" if that exists. For example, {"data":{"doc_profile":{...}}}
            // and {"doc_profile":{...}} both resolve to the inner object, while a flat profile
            // object is used as it stands.
            JToken doc_profile = obj.SelectToken("data");
            if (doc_profile == null)
            {
                doc_profile = obj;
            }

            JToken innerToken = doc_profile.SelectToken("doc_profile");
            if (innerToken != null)
            {
                doc_profile = innerToken;
            }
            // This must run before the trustee merge below. It can replace documentSecurity with a
            // new list built from "documentSecurity", and UpdateAcls then appends to whatever list
            // is present.
            CreateDocumentObjectFromJToken(doc_profile, url, filePath);

            //// user_trustees
            var user = obj.SelectToken("user_trustees", false);
            // Trustee arrays are read from the root object, not from the resolved profile, so they
            // are found only beside "data" at the top level; UpdateAcls ignores a missing or
            // non-array token.
            UpdateAcls(ref user);


            //group_trustees
            var group = obj.SelectToken("group_trustees", false);
            UpdateAcls(ref group);

            // Each named child property of additionalProperties is added under its own name with
            // its value rendered by JToken.ToString. A string value therefore arrives as the bare
            // text, while an object or array value arrives as its JSON text.
            innerToken = doc_profile.SelectToken("additionalProperties");
            if (innerToken != null)
            {
                foreach (var item in innerToken.Children())
                {
                    if (item.HasValues)
                    {
                        //[ Name, Count ]
                        var prop = item as JProperty;
                        if (prop != null && !string.IsNullOrEmpty(prop.Name))
                        {
                            AdditionalProperties.AddItem(prop.Name, prop.Value.ToString());
                        }
                    }
                }
            }

            // warnings.requiredFields is one comma-separated string. Each entry loses its
            // underscores and gets "imProfile" prepended before MiscUtility.ToEnum maps it, so
            // "custom_1" becomes "imProfilecustom1".
            innerToken = doc_profile.SelectToken("warnings");
            if (innerToken != null)
            {
                var required = innerToken.SelectToken("requiredFields")?.ToString();
                if (!string.IsNullOrEmpty(required))
                {
                    var fields = required.Split(',');
                    var attributes = new List<WSProfileAttributeID>();
                    foreach (var attr in fields)
                    {
                        var id = MiscUtility.ToEnum<WSProfileAttributeID>("imProfile" + attr.Replace("_", ""));
                        attributes.Add(id);
                    }
                    // The setter copies the array into a fresh list, so later changes to the local
                    // list do not reach the document.
                    RequiredFields = attributes.ToArray();
                }
            }
            Log.TraceExit();
        }
        #endregion

        #region Document specific operations

        /// <summary>
        /// ctor with IWDocument
        /// </summary>
        /// <param name="wCopy"></param>
        public WDocument(IWDocument wCopy)
            : base()
        {
            // The clone is applied after initialization, so a null source simply leaves the
            // defaults in place.
            InitializeMembers();
            Clone(wCopy);   
        }

        /// <summary>
        /// initialization
        /// </summary>
        private void InitializeMembers()
        {
            // m_Fields holds the attribute values and m_changedFields holds the modified markers;
            // both start empty on every construction path.
            m_Fields = new Hashtable();
            m_changedFields = new Hashtable();

            this.AdditionalProperties = new WAdditionalProperties();
            _requiredFields = new List<WSProfileAttributeID>();

            // -1 means the value is not defined. The JSON parser replaces it only when "is_latest"
            // is present.
            IsLatest = -1;

            EffectiveRights = WSAccessRights.eWSAccessRightRead;
            this.WSType = WSTypes.eWSTypeDocument;
            // Gives _ws a default instance, because workspace_id, workspace_name, the Database
            // setter and the Workspace getter dereference the field directly.
            _ws = new WWorkspace();
            _docType = IWEnumDocumentType.eIWUnknownDocumentType;
            // Clearing _server makes the Server property look the server up on first use; _iwl
            // starts empty until the IWL setter runs.
            _server = null;
            _iwl = null;
        }

        /// <summary>
        /// get current type of doc
        /// </summary>
        public virtual WSTypes ObjectType { get { return this.WSType; } }

        /// <summary>
        /// get user access rights
        /// </summary>
        public WSAccessRights EffectiveRights { get; set; }

        /// <summary>
        /// get or set author name
        /// </summary>
        /// <returns></returns>
        public string Author
        {
            // String getters share one pattern: a missing attribute reads as an empty string.
            // Values stored from JSON are JToken instances, and Convert.ChangeType turns them into
            // strings through IConvertible, which JValue implements.
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileAuthor);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                // Setting null or an empty string stores nothing when the attribute was absent,
                // but replaces an existing value (see SetAttributeByID).
                SetAttributeByID(WSProfileAttributeID.eWSProfileAuthor, value);
            }
        }

        /// <summary>
        /// get or set doc class
        /// </summary>
        /// <returns></returns>
        public string Class
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileClass);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileClass, value);
            }
        }

        /// <summary>
        /// get or set doc sub class
        /// </summary>
        public string SubClass
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileSubClass);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileSubClass, value);
            }
        }

        /// <summary>
        /// get or set create date
        /// </summary>
        public DateTime CreateDate
        {
            get
            {
                // Date getters go through GetDateTimeValueByAttribute, so an absent date reads as
                // DateTime.MinValue instead of throwing.
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileCreateDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCreateDate, value);
            }
        }

        /// <summary>
        /// get edit date
        /// </summary>
        public DateTime EditDate
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileEditDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileEditDate, value);
            }
        }

        /// <summary>
        /// get or set create date in file system;
        /// </summary>
        public DateTime FileCreateDate
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileFileCreateDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileFileCreateDate, value);
            }
        }

        /// <summary>
        /// get or set modification date in file system
        /// </summary>
        public DateTime FileModifyDate
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileFileEditDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileFileEditDate, value);
            }
        }

        /// <summary>
        /// get or set edit profile time
        /// </summary>
        public DateTime EditProfileTime
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileEditProfileTime);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileEditProfileTime, value);
            }
        }

        /// <summary>
        /// get or set custom 1
        /// </summary>
        public string Custom1
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileCustom1);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCustom1, value);
            }
        }

        /// <summary>
        /// get or set custom 2
        /// </summary>
        public string Custom2
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileCustom2);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCustom2, value);
            }
        }

        /// <summary>
        /// Gets or sets the document database id.
        /// </summary>
        public new string Database
        {
            // Falls back to the base object's Database when no database attribute is stored, so a
            // document whose ID was set but whose profile lacks "database" still reports one.
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileDatabase);
                if (val == null)
                    return base.Database;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                // SetAttributeByID already copies this attribute into base.Database. The setter
                // also pushes the value to the workspace so that later workspace queries target
                // the same database.
                SetAttributeByID(WSProfileAttributeID.eWSProfileDatabase, value);
                base.Database = value;
                _ws.Database = value;
            }
        }

        /// <summary>
        /// Gets default security for document
        /// </summary>
        public string DefaultSecurity
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileDefaultSecurity);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileDefaultSecurity, value);
            }
        }

        /// <summary>
        /// Gets document security Acl's.
        /// </summary>
        public IWACLs documentSecurity { get; set; }

        /// <summary>
        /// Gets document description;
        /// </summary>
        public string Description
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileDescription);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileDescription, value);
            }
        }


        /// <summary>
        /// Gets document number.
        /// </summary>
        public long DocNum
        {
            get
            {
                // Falls back to BaseNumber when the attribute is absent. The setter updates
                // BaseNumber as well, through SetAttributeByID, so the two stay in step.
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileDocNum);
                if (val == null)
                    return this.BaseNumber;
                return (long)Convert.ChangeType(val, typeof(long));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileDocNum, value);
            }
        }

        /// <summary>
        /// Gets document extension name.
        /// </summary>
        public string DocExtension
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileDocExtension);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileDocExtension, value);
            }
        }

        /// <summary>
        /// Does document have any attachments
        /// </summary>
        public bool HasAttachment
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileHasAttachment);
                // Boolean getters read an absent attribute as false. Convert.ChangeType accepts
                // stored bool values, JValue booleans and strings such as "True".
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileHasAttachment, value);
            }
        }

        /// <summary>
        /// Does document have weldaVo link
        /// </summary>
        public bool HasweldaVoLink
        {
            get
            {
                // True only when an additional property named weldaVoLink exists with non-empty
                // text. The null-conditional operators make a missing AdditionalProperties count
                // as false.
                return !string.IsNullOrEmpty(AdditionalProperties?.ItemByName("weldaVoLink")?.Value);
            }
        }

        /// <summary>
        /// Gets or sets the document's hash.
        /// </summary>
        public string Hash { get; set; }

        /// <summary>
        /// Gets or sets document ID.
        /// </summary>
        public string ID
        {
            get { return this.ObjectID; }
            // After the object ID changes, the base object's database, number and version are
            // written back as attributes, so the typed getters agree with the base values. For
            // example, a BaseNumber of 0 is stored as the attribute value 0, because its text "0"
            // is not empty.
            set
            {
                ObjectID = value;
                Database = base.Database;
                DocNum = BaseNumber;
                VersionNumber = BaseVersion;
            }
        }

        /// <summary>
        /// Gets document's object ID.
        /// </summary>
        public string ObjectID
        {
            get
            {
                // An empty base object ID falls back to VirtualID, so offline or virtual documents
                // still report an ID.
                if (string.IsNullOrEmpty(base.ObjectID))
                {
                    return VirtualID;
                }

                return base.ObjectID;
            }
            set
            {
                base.ObjectID = value;
            }
        }

        /// <summary>
        /// Gets or sets document indexable boolean.
        /// </summary>
        public bool indexable
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileIndexable);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileIndexable, value);
            }
        }

        /// <summary>
        /// Gets or sets document's in use boolean.
        /// </summary>
        public bool InUse
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileInUse);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileInUse, value);
            }
        }

        /// <summary>
        /// Gets or sets document's in use by.
        /// </summary>
        public string in_use_by
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileInUseBy);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileInUseBy, value);
            }
        }

        /// <summary>
        /// Gets or sets document's checked out boolean.
        /// </summary>
        public bool IsCheckedOut
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsCheckedOut);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileIsCheckedOut, value);
            }
        }

        /// <summary>
        /// Gets or sets document's archived boolean.
        /// </summary>
        public bool Is_Archived
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsArchived);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileIsArchived, value);
            }
        }

        /// <summary>
        /// Gets or sets document's declared boolean.
        /// </summary>
        public bool Is_Declared
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsDeclared);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileIsDeclared, value);
            }
        }

        /// <summary>
        /// Gets or sets IsHiPaa
        /// </summary>
        public bool IsHiPaa
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsHipaa);
                return val != null && (bool)Convert.ChangeType(val, typeof(bool));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileIsHipaa, value);
            }
        }

        /// <summary>
        /// Gets or sets document's IsLatest attribute.
        /// 0 => Document is not latest, 1 => Document is latest, -1 => Not defined.
        /// DMSSearch does not return this attribute. 
        /// Hence need it to create a workaround for DMSSearch.
        /// </summary>
        public int IsLatest { get; set; }

        /// <summary>
        /// Gets or sets document's IWL.
        /// </summary>
        private string _iwl;
        /// <summary>
        /// Every assignment, including null from Clone or from JSON without "iwl", is passed on to
        /// ParsingIWL after the raw text is kept in _iwl.
        /// </summary>
        public string IWL
        {
            get
            {
                return _iwl;
            }
            set
            {
                _iwl = value;
                ParsingIWL(value);
            }
        }

        /// <summary>
        /// Gets or sets document's last user.
        /// </summary>
        public string LastUser
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileLastUser);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileLastUser, value);
            }
        }

        /// <summary>
        /// Gets or sets document's latest version number.
        /// </summary>
        public string Latest { get; set; }

        /// <summary>
        /// Gets or sets document's operator.
        /// </summary>
        public string Operator
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileOperator);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileOperator, value);
            }
        }

        /// <summary>
        /// Gets or sets document's size.
        /// </summary>
        public long Size
        {
            get
            {
                // The ActualSize additional property overrides the stored size, but only when a
                // size attribute exists. With size 1024 and ActualSize "2048" the result is 2048;
                // with ActualSize "abc" TryParse fails and 1024 is returned; with no size
                // attribute the result is 0 whatever ActualSize holds.
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileSize);
                if (val == null)
                    return 0;
                var actualSizeString = AdditionalProperties.ItemByName("ActualSize");
                if (actualSizeString != null && long.TryParse(actualSizeString.Value, out long actualSize))
                {
                    return actualSize;
                }
                return (long)Convert.ChangeType(val, typeof(long));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileSize, value);
            }
        }

        /// <summary>
        /// Gets or sets document's type.
        /// </summary>
        public string Type
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileType);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileType, value);
            }
        }

        /// <summary>
        /// These names are matched case-insensitively against the profile's "wstype" value in
        /// CreateDocumentObjectFromJToken to choose WSType.
        /// </summary>
        private string TYPE_DOCUMENT_SHORTCUT = "document_shortcut";
        private string TYPE_DOCUMENT = "document";
        private string TYPE_EMAIL = "email";

        /// <summary>
        /// Gets or sets document's content type.
        /// </summary>
        public string content_type { get; set; }

        /// <summary>
        /// native type (format) in string
        /// </summary>
        public string NativeType { get; set; }

        /// <summary>
        /// native type (format) in integer
        /// </summary>
        public int NativeTypeIndex { get; set; }

        /// <summary>
        /// Gets or sets document's version number.
        /// </summary>
        public long VersionNumber
        {
            get
            {
                // Falls back to BaseVersion when the attribute is absent. The setter also updates
                // BaseVersion through SetAttributeByID.
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileVersionNumber);
                if (val == null)
                    return this.BaseVersion;
                return (long)Convert.ChangeType(val, typeof(long));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileVersionNumber, value);
            }
        }

        /// <summary>
        /// current virtual id of the object
        /// </summary>
        public string VirtualID { get; set; }

        /// <summary>
        /// current path of the document object
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// current document object type
        /// </summary>
        public WSTypes WSType { get; set; }

        /// <summary>
        /// activity date for activity response
        /// </summary>
        public DateTime Activity_Date
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileActivityDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileActivityDate, value);
            }
        }

        /// <summary>
        /// whether this document is most recent activity or not
        /// </summary>
        public bool IsMostRecentActivity { get; set; }

        /// <summary>
        /// work space id where document resides if document is returned as part of search this is empty because search results don’t have
        /// work space information, this is being set to return data when workspace attribute query returns workspace information.
        /// </summary>
        public string workspace_id
        {
            // Reads and writes the _ws field directly rather than through the Workspace getter, so
            // no server request is triggered.
            get { return _ws.ID; }
            set
            {
                _ws.ID = value;
            }
        }

        /// <summary>
        /// workspace name
        /// </summary>
        public string workspace_name
        {
            get { return _ws.Name; }
            set
            {
                _ws.Name = value;
            }
        }

        /// <summary>
        /// whether current document is a real one with OriginalDocumentID as ID and VirtualID as DocNum + VersionNumber
        /// else it is a virtual document.
        /// </summary>
        public bool IsVirtual
        {
            // A plain flag set from the profile's "IsVirtual" value or copied in Clone.
            // VirtualDocumentType and DocumentType read it together with VirtualID.
            get;
            set;
        }

        /// <summary>
        /// the parent_id whether it's folder or workspace
        /// </summary>
        public string Parent_ID { get; set; }

        /// <summary>
        /// Gets or sets file checkout path.
        /// </summary>
        public string checkout_path
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutPath);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutPath, value);
            }
        }

        /// <summary>
        /// Gets or sets checkout location.
        /// </summary>
        public string checkout_location { get; set; }

        /// <summary>
        /// Gets or sets checkout comments.
        /// </summary>
        public string checkout_comments
        {
            get
            {
                object val = GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutComments);
                if (val == null)
                    return string.Empty;
                return (string)Convert.ChangeType(val, typeof(string));
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutComments, value);
            }
        }

        /// <summary>
        /// Gets or sets checkout due date.
        /// </summary>
        public DateTime checkout_due_date
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileCheckOutDueDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutDueDate, value);
            }
        }

        /// <summary>
        /// Gets or sets checkout date.
        /// </summary>
        public DateTime checkout_date
        {
            get
            {
                return GetDateTimeValueByAttribute(WSProfileAttributeID.eWSProfileCheckOutDate);
            }
            set
            {
                SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutDate, value);
            }
        }

        /// <summary>
        /// Gets or sets operations.
        /// </summary>
        public IWOptionKeys Operations { get; set; }

        /// <summary>
        /// set attribute by given id and value
        /// </summary>
        /// <param name="Attribute"></param>
        /// <param name="pVal"></param>
        /// <returns></returns>
        public void SetAttributeByID(WSProfileAttributeID Attribute, object pVal)
        {
            // The Custom21 to Custom24 range check relies on those enum members being declared
            // consecutively.
            bool isDateTime = false;
            if (Attribute == WSProfileAttributeID.eWSProfileActivityDate ||
                 Attribute == WSProfileAttributeID.eWSProfileCreateDate ||
                 Attribute == WSProfileAttributeID.eWSProfileEditDate ||
                 Attribute == WSProfileAttributeID.eWSProfileEditProfileTime ||
                 Attribute == WSProfileAttributeID.eWSProfileFileCreateDate ||
                 Attribute == WSProfileAttributeID.eWSProfileFileEditDate ||
                 Attribute == WSProfileAttributeID.eWSProfileFileRecDate ||
                 Attribute == WSProfileAttributeID.eWSProfileFirstRSDate ||
                 Attribute == WSProfileAttributeID.eWSProfileIndexDate ||
                 Attribute == WSProfileAttributeID.eWSProfileCheckOutDueDate ||
                 Attribute == WSProfileAttributeID.eWSProfileCheckOutDate ||
                 Attribute == WSProfileAttributeID.eWSProfilePublishTime ||
                 (Attribute >= WSProfileAttributeID.eWSProfileCustom21 && Attribute <= WSProfileAttributeID.eWSProfileCustom24)
                )
            {
                isDateTime = true;
            }

            // A null value for a date attribute skips this branch and goes through the general
            // path below. There it overwrites an existing date with null, or is ignored when the
            // date was absent.
            if (isDateTime && pVal != null)
            {
                DateTime datetimeValue;
                try
                {
                    // Dates are converted in order: first a direct DateTime conversion (DateTime
                    // values, date strings, JValue dates), then Unix time via a long. For example,
                    // an integer JValue such as 1500000000 fails the first conversion and goes to
                    // MiscUtility.FromUnixTime. If both fail, the value becomes DateTime.MinValue.
                    datetimeValue = (DateTime)Convert.ChangeType(pVal, typeof(DateTime));
                }
                catch
                {
                    try
                    {
                        datetimeValue = MiscUtility.FromUnixTime((long)Convert.ChangeType(pVal, typeof(long)));
                    }
                    catch
                    {
                        datetimeValue = DateTime.MinValue;
                    }
                }

                try
                {
                    // An existing key is always overwritten, even with MinValue. A new key is
                    // stored only when the date is neither DateTime.MinValue nor
                    // SqlDateTime.MinValue. A date earlier than the SqlDateTime range makes the
                    // explicit SqlDateTime conversion throw; that exception is caught below,
                    // logged at Info level, and nothing is stored.
                    if (m_Fields.ContainsKey(Attribute))
                    {
                        m_Fields[Attribute] = datetimeValue;
                        AddChange(Attribute);
                    }
                    else if ((SqlBoolean)(datetimeValue != DateTime.MinValue) && (SqlBoolean)(!((SqlDateTime)datetimeValue == SqlDateTime.MinValue)))
                    {
                        m_Fields.Add(Attribute, datetimeValue);
                        AddChange(Attribute);
                    }
                }
                catch (Exception e)
                {
                    Log.Info($"SetAttributeByID {Attribute}: {e.Message}.");
                }
            }
            else
            {
                // Changing the checked-out state invalidates the cached operation list, so the
                // next IsOperationAllowed call fetches it again from the server.
                if (Attribute == WSProfileAttributeID.eWSProfileIsCheckedOut)
                {
                    Operations = null;
                }

                // Document number, version and database are mirrored into the base object before
                // the table is updated. A null value resets the number or version to 0 and the
                // database to an empty string.
                if (Attribute == WSProfileAttributeID.eWSProfileDocNum)
                {
                    if (pVal == null)
                        BaseNumber = 0;
                    else
                        BaseNumber = (long)Convert.ChangeType(pVal, typeof(long));
                }
                else if (Attribute == WSProfileAttributeID.eWSProfileVersionNumber)
                {
                    if (pVal == null)
                        BaseVersion = 0;
                    else
                        BaseVersion = (long)Convert.ChangeType(pVal, typeof(long));
                }
                else if (Attribute == WSProfileAttributeID.eWSProfileDatabase)
                {
                    base.Database = pVal == null ? string.Empty : (string)Convert.ChangeType(pVal, typeof(string));
                }

                // An existing key is overwritten with any value, including null or empty, so the
                // key stays in the table and GetAttributeValueByID returns that null as if the
                // attribute were absent.
                if (m_Fields.ContainsKey(Attribute))
                {
                    m_Fields[Attribute] = pVal;
                    AddChange(Attribute);
                }
                else
                {
                    // A new key needs a value whose ToString is non-empty. A JSON null arrives as
                    // a JValue whose text is empty, so it is skipped; the comment attribute is the
                    // only one stored as an empty string when its value is null or empty.
                    if (pVal != null && !string.IsNullOrEmpty(pVal.ToString()))
                    {
                        m_Fields.Add(Attribute, pVal);
                        AddChange(Attribute);
                    }
                    else if (Attribute == WSProfileAttributeID.eWSProfileComment)
                    {
                        // Add "comment" with empty string
                        m_Fields.Add(Attribute, string.Empty);
                        AddChange(Attribute);
                    }
                }
            }
        }

        /// <summary>
        /// get value by given attribute
        /// </summary>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        public object GetAttributeValueByID(WSProfileAttributeID Attribute)
        {
            // Returns null both for a missing key and for a key whose stored value is null;
            // callers cannot tell the two apart.
            if (m_Fields.ContainsKey(Attribute))
            {
                return m_Fields[Attribute];
            }

            return null;
        }

        /// <summary>
        /// call this method to get datetime value of given attribute
        /// </summary>
        /// <param name="attribute"></param>
        /// <returns></returns>
        protected DateTime GetDateTimeValueByAttribute(WSProfileAttributeID attribute)
        {
            // For the date attributes SetAttributeByID stores DateTime values, so this conversion
            // normally returns the stored value unchanged; only absence is mapped to MinValue.
            var val = GetAttributeValueByID(attribute);
            if (val == null)
                return DateTime.MinValue;
            return (DateTime)Convert.ChangeType(val, typeof(DateTime));
        }

        /// <summary>
        /// AdditionalProperties
        /// </summary>
        public IWAdditionalProperties AdditionalProperties
        {
            get;
            set;
        }

        /// <summary>
        /// clone an IWDocument
        /// </summary>
        /// <param name="wDoc"></param>
        public void Clone(IWDocument wDoc)
        {
            // Copies field by field from the source's typed properties and attribute table; a null
            // source is ignored.
            if (wDoc == null)
            {
                return;
            }

            // ID is assigned first because its setter writes the base database, number and version
            // into the attribute table. The explicit Database, DocNum and VersionNumber
            // assignments further down then overwrite those with the source's values.
            ID = wDoc.ID;
            InternalID = wDoc.InternalID;
            // Dates are copied only when the source actually holds them, because the source getter
            // would return MinValue and that would overwrite any date this document already has.
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileActivityDate) != null)
            {
                this.Activity_Date = wDoc.Activity_Date;
            }

            // The additional properties object is shared by reference, not copied, so later
            // AddItem calls on either document are seen by both.
            this.AdditionalProperties = wDoc.AdditionalProperties;
            SetAttributeByID(WSProfileAttributeID.eWSProfileAuthor, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileAuthor));
            SetAttributeByID(WSProfileAttributeID.eWSProfileClass, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileClass));
            content_type = wDoc.content_type;
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileCreateDate) != null)
                CreateDate = wDoc.CreateDate;

            object val;
            // Both loops walk enum values by incrementing, so they depend on Custom1 to Custom30,
            // and Custom1Description to InUseByDescription, being declared as consecutive ranges.
            // Absent source values are skipped rather than written as null.
            for (WSProfileAttributeID att = WSProfileAttributeID.eWSProfileCustom1; att <= WSProfileAttributeID.eWSProfileCustom30; att++)
            {
                val = wDoc.GetAttributeValueByID(att);
                if (val != null)
                    SetAttributeByID(att, val);
            }

            for (WSProfileAttributeID attDesc = WSProfileAttributeID.eWSProfileCustom1Description; attDesc <= WSProfileAttributeID.eWSProfileInUseByDescription; attDesc++)
            {
                val = wDoc.GetAttributeValueByID(attDesc);
                if (val != null)
                    SetAttributeByID(attDesc, val);
            }
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileNRTCustom31) != null)
                SetAttributeByID(WSProfileAttributeID.eWSProfileNRTCustom31, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileNRTCustom31));



            Database = wDoc.Database;
            DefaultSecurity = wDoc.DefaultSecurity;
            Description = wDoc.Description;
            DocExtension = wDoc.DocExtension;
            DocNum = wDoc.DocNum;
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileEditDate) != null)
                EditDate = wDoc.EditDate;
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileEditProfileTime) != null)
                EditProfileTime = wDoc.EditProfileTime;
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileFileCreateDate) != null)
                FileCreateDate = wDoc.FileCreateDate;
            if (wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileFileEditDate) != null)
                FileModifyDate = wDoc.FileModifyDate;
            FilePath = wDoc.FilePath;
            // Boolean properties are copied unconditionally, so a source without the attribute
            // leaves an explicit false stored here, because false's text "False" is not empty.
            HasAttachment = wDoc.HasAttachment;
            InUse = wDoc.InUse;
            in_use_by = wDoc.in_use_by;
            IsCheckedOut = wDoc.IsCheckedOut;
            IsHiPaa = wDoc.IsHiPaa;
            IsLatest = wDoc.IsLatest;
            this.IsMostRecentActivity = wDoc.IsMostRecentActivity;
            // Assigning through the IWL property runs ParsingIWL on the copied text.
            IWL = wDoc.IWL;
            SetAttributeByID(WSProfileAttributeID.eWSProfileLastUser, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileLastUser));
            Latest = wDoc.Latest;
            SetAttributeByID(WSProfileAttributeID.eWSProfileOperator, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileOperator));
            this.Parent_ID = wDoc.Parent_ID;
            IsVirtual = wDoc.IsVirtual;
            Size = wDoc.Size;
            SetAttributeByID(WSProfileAttributeID.eWSProfileSubClass, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileSubClass));
            SetAttributeByID(WSProfileAttributeID.eWSProfileType, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileType));
            this.NativeType = wDoc.NativeType;
            this.NativeTypeIndex = wDoc.NativeTypeIndex;
            VersionNumber = wDoc.VersionNumber;
            // The workspace ID and name are first written into the current _ws. The next
            // assignment then replaces _ws with the source's workspace object, which is shared by
            // reference, and reading the source's Workspace property may contact the server.
            this.workspace_id = wDoc.workspace_id;
            this.workspace_name = wDoc.workspace_name;
            this.Workspace = wDoc.Workspace;
            WSType = wDoc.WSType;
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutPath, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutPath));
            checkout_location = wDoc.checkout_location;
            // Checkout dates are copied without a presence check. An absent source date arrives as
            // MinValue, which is not stored for a new key but overwrites an existing one.
            checkout_due_date = wDoc.checkout_due_date;
            checkout_date = wDoc.checkout_date;
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutComments, wDoc.GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutComments));
            Hash = wDoc.Hash;
            // Source ACLs are appended to any list already held here rather than replacing it; a
            // new WACLs is created only when none exists.
            if (wDoc.documentSecurity != null)
            {
                if (this.documentSecurity == null)
                    this.documentSecurity = new WACLs();
                this.documentSecurity.AddRange(wDoc.documentSecurity);
            }

            if (wDoc.HasweldaVoLink && !this.HasweldaVoLink)
            {
                this.AdditionalProperties.AddItem("weldaVoLink", wDoc.AdditionalProperties.ItemByName("weldaVoLink").Value);
            }

            // The getter and setter both copy, so the two documents do not share the required
            // field list.
            RequiredFields = wDoc.RequiredFields;
        }

        /// <summary>
        /// create nw IWDocument using current IWDocument object
        /// </summary>
        /// <returns></returns>
        public IWDocument Clone()
        {
            // The object initializer runs each setter in the order written, so ID is set first and
            // the later Database, DocNum and VersionNumber assignments win. Dates that read as
            // MinValue are not stored in the new document, because it has no keys yet.
            // AdditionalProperties is shared, documentSecurity is cloned, and Workspace receives
            // _ws directly without triggering a server lookup.
            WDocument doc = new WDocument()
            {
                ID = ID,
                InternalID = InternalID,
                Activity_Date = Activity_Date,
                AdditionalProperties = AdditionalProperties,
                Author = Author,
                Class = Class,
                content_type = content_type,
                CreateDate = CreateDate,
                Database = Database,
                DefaultSecurity = DefaultSecurity,
                Description = Description,
                DocExtension = DocExtension,
                DocNum = DocNum,
                EditDate = EditDate,
                EditProfileTime = EditProfileTime,
                FileCreateDate = FileCreateDate,
                FileModifyDate = FileModifyDate,
                FilePath = FilePath,
                HasAttachment = HasAttachment,
                InUse = InUse,
                indexable = indexable,
                in_use_by = in_use_by,
                IsCheckedOut = IsCheckedOut,
                Is_Declared = Is_Declared,
                IsHiPaa = IsHiPaa,
                IsLatest = IsLatest,
                IsMostRecentActivity = IsMostRecentActivity,
                IWL = IWL,
                LastUser = LastUser,
                Latest = Latest,
                Operator = Operator,
                Parent_ID = Parent_ID,
                IsVirtual = IsVirtual,
                Size = Size,
                SubClass = SubClass,
                Type = Type,
                NativeType = NativeType,
                NativeTypeIndex = NativeTypeIndex,
                VersionNumber = VersionNumber,
                workspace_id = workspace_id,
                workspace_name = workspace_name,
                Workspace = _ws,
                WSType = WSType,
                checkout_path = checkout_path,
                checkout_location = checkout_location,
                checkout_due_date = checkout_due_date,
                checkout_date = checkout_date,
                checkout_comments = checkout_comments,
                documentSecurity = documentSecurity == null ? null : documentSecurity.Clone(),
                VirtualID = VirtualID,
                Hash = Hash,
                RequiredFields = RequiredFields
            };
            object val;

            // The custom values and their descriptions are copied through SetAttributeByID on the
            // new document, skipping any that are absent here.
            for (WSProfileAttributeID att = WSProfileAttributeID.eWSProfileCustom1; att <= WSProfileAttributeID.eWSProfileCustom30; att++)
            {
                val = GetAttributeValueByID(att);
                if (val != null)
                    doc.SetAttributeByID(att, val);
            }

            for (WSProfileAttributeID attDesc = WSProfileAttributeID.eWSProfileCustom1Description; attDesc <= WSProfileAttributeID.eWSProfileInUseByDescription; attDesc++)
            {
                val = GetAttributeValueByID(attDesc);
                if (val != null)
                    doc.SetAttributeByID(attDesc, val);
            }

            // Attributes without a typed property are copied one by one. An absent value passes
            // null, which the new document ignores, except for the comment attribute: a null there
            // is stored as an empty string, so every clone ends up with a comment entry.
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileNRTCustom31, GetAttributeValueByID(WSProfileAttributeID.eWSProfileNRTCustom31));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileActivityDate, GetAttributeValueByID(WSProfileAttributeID.eWSProfileActivityDate));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsArchived, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsArchived));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsCheckedOut, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsCheckedOut));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutDate, GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutDate));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileComment, GetAttributeValueByID(WSProfileAttributeID.eWSProfileComment));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIndexDate, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIndexDate));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileDocExtension, GetAttributeValueByID(WSProfileAttributeID.eWSProfileDocExtension));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileExtension, GetAttributeValueByID(WSProfileAttributeID.eWSProfileExtension));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutFlag, GetAttributeValueByID(WSProfileAttributeID.eWSProfileCheckOutFlag));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsDataVaultProtocolled, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsDataVaultProtocolled));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsEmail, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsEmail));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsKVLModified, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsKVLModified));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsKeyed, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsKeyed));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsRecord, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsRecord));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsReserved, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsReserved));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsSigned, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsSigned));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileRelStatus, GetAttributeValueByID(WSProfileAttributeID.eWSProfileRelStatus));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileXplosionFlag, GetAttributeValueByID(WSProfileAttributeID.eWSProfileXplosionFlag));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileName, GetAttributeValueByID(WSProfileAttributeID.eWSProfileName));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileLastDepotFlags, GetAttributeValueByID(WSProfileAttributeID.eWSProfileLastDepotFlags));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileIsRestorable, GetAttributeValueByID(WSProfileAttributeID.eWSProfileIsRestorable));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileStatus, GetAttributeValueByID(WSProfileAttributeID.eWSProfileStatus));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileSubClass, GetAttributeValueByID(WSProfileAttributeID.eWSProfileSubClass));
            doc.SetAttributeByID(WSProfileAttributeID.eWSProfileStatusBarString, GetAttributeValueByID(WSProfileAttributeID.eWSProfileStatusBarString));

            return doc;
        }

        /// <summary>
        /// Gets document's virtual document type.
        /// </summary>
        public IWEnumVirtualDocumentType VirtualDocumentType
        {
            // Requires IsVirtual and a non-empty VirtualID, which is split on both '!' and '.' and
            // must yield exactly three parts. "offline!0.0" gives OfflineNew and "offline!42.0"
            // gives OfflineProfiled. Any other first part is online: a third part of "1", as in
            // "abc!12.1", gives OnlineProfile, and anything else gives OnlineVersion.
            get
            {
                if (IsVirtual == false || string.IsNullOrEmpty(VirtualID))
                    return IWEnumVirtualDocumentType.eIWDocID_None;
                string[] FinalVId = VirtualID.Split(new char[] { '!', '.' });
                if (FinalVId.Length != 3)
                {
                    return IWEnumVirtualDocumentType.eIWDocID_None;
                }
                if (FinalVId[0] == "offline")
                {
                    if (FinalVId[1] == "0")
                        return IWEnumVirtualDocumentType.eIWDocID_OfflineNew;
                    else
                        return IWEnumVirtualDocumentType.eIWDocID_OfflineProfiled;
                }
                else
                {
                    if (FinalVId[2] == "1")
                        return IWEnumVirtualDocumentType.eIWDocID_OnlineProfile;
                    else
                        return IWEnumVirtualDocumentType.eIWDocID_OnlineVersion;
                }
            }
        }
        #region DocumentType

        private IWEnumDocumentType _docType = IWEnumDocumentType.eIWUnknownDocumentType;
        public IWEnumDocumentType DocumentType
        {
            get
            {
                // A known type is cached, but it is still promoted to offline whenever a VirtualID
                // appears later. An unknown result is never cached as final: it is recomputed on
                // each read, because the number, version or database may arrive afterwards.
                if (_docType != IWEnumDocumentType.eIWUnknownDocumentType)
                {
                    if (_docType != IWEnumDocumentType.eIWOfflineDocument && !string.IsNullOrEmpty(VirtualID))
                    {
                        _docType = IWEnumDocumentType.eIWOfflineDocument;
                    }
                    return _docType;
                }
                if (IsVirtual || !string.IsNullOrEmpty(VirtualID))
                {
                    _docType = IWEnumDocumentType.eIWOfflineDocument;
                }
                else if (this.DocNum == 0 || this.VersionNumber == 0 || string.IsNullOrEmpty(this.Database))
                {
                    _docType = IWEnumDocumentType.eIWUnknownDocumentType; //unknown type
                }
                else if (this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileType) == null ||
                    this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileClass) == null ||
                    this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileAuthor) == null ||
                    this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileDatabase) == null ||
                    this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileFileCreateDate) == null ||
                    this.GetAttributeValueByID(WSProfileAttributeID.eWSProfileFileEditDate) == null)
                {
                    _docType = IWEnumDocumentType.eIWOnlineVersionDocument;
                }
                else
                {
                    _docType = IWEnumDocumentType.eIWCompleteOnlineDocument;
                }
                return _docType;
            }
            // An explicit value set here is kept by the getter unless VirtualID later forces the
            // offline type.
            set
            {
                _docType = value;
            }
        }

        /// <summary>
        /// Evaluates VirtualDocumentType up to twice, splitting VirtualID each time; both online
        /// variants count.
        /// </summary>
        public bool IsOnlineVirtual
        {
            get
            {
                return VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OnlineProfile ||
                        VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OnlineVersion;
            }

        }

        /// <summary>
        /// True for either offline variant, that is, a VirtualID whose first part is "offline".
        /// </summary>
        public bool IsOfflineVirtual
        {
            get
            {
                return VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OfflineProfiled ||
                        VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OfflineNew;
            }

        }
        #endregion

        /// <summary> 
        /// enables tracking of changed attributes
        /// </summary>
        public bool Track_Change
        {
            // The getter is private, so only this class reads the flag, in AddChange.
            private get;
            set;
        }

        /// <summary>
        /// stops tracking and clears the changed attributes
        /// </summary>
        public void ResetTrackChanges()
        {
            // Turns tracking off before clearing the table, so nothing is recorded until a caller
            // sets Track_Change again.
            Track_Change = false;
            m_changedFields.Clear();
        }

        /// <summary>
        /// check whether a named attribute value is chagned by user
        /// </summary>
        /// <param name="Attribute"></param>
        /// <returns></returns>
        public bool IsAttributeValueChanged(WSProfileAttributeID Attribute)
        {
            // True only for attributes recorded while tracking was on; the table is cleared by
            // ResetTrackChanges.
            if (m_changedFields.Count == 0)
                return false;
            if (m_changedFields.ContainsKey(Attribute) && (string)m_changedFields[Attribute] == MODIFIED_FLAG)
                return true;
            return false;
        }

        /// <summary>
        /// Gets document's is compound attribute.
        /// </summary>

        public bool IsCompoundFile
        {
            get
            {

                // This getter has a side effect: when FilePath is empty it is replaced with
                // checkout_path before the file is checked.
                if (string.IsNullOrEmpty(FilePath) && string.IsNullOrEmpty(checkout_path))
                {
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(FilePath))
                        FilePath = checkout_path;
                }
                if (FileUtil.FileExists(FilePath) != WBoolean.eWTrue)
                {
                    return false;
                }
                // The result of NativeMethods.StgIsStorageFile is compared with zero only; any
                // other return value, and any missing file, gives false.
                int IsCompound = NativeMethods.StgIsStorageFile(FilePath);
                if (IsCompound == 0) //compound file
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// check whether a document operation is allowed by given operation type
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        public bool IsOperationAllowed(IWEnumFileOperation op)
        {
            // Operations are loaded lazily. When none are cached and the server is online, the
            // REST call receives this document by reference and the operations are read back from
            // whatever object it leaves in thisDoc.
            if (Operations == null)
            {
                // this workaround is for TWS...
                var server = this.Server;
                if (server != null && server.IsConnected == IWEnumConnectionMode.eIWConnectionModeOnLine)
                {
                    string errorMsg;
                    IWDocument thisDoc = this;
                    server.RestService.GetDocumentOperations(ref thisDoc, out errorMsg);
                    Operations = thisDoc.Operations;
                }
            }

            // return true if the operation is not defined
            if (Operations != null && Operations.Count > 0)
            {
                // The check-in flag is set aside because a declared document is refused check-in
                // even when the server lists that operation as allowed.
                bool checkin = false;
                if (op == IWEnumFileOperation.eWSFileCheckin)
                {
                    checkin = true;
                }

                // operation name excludes im
                var operation = op.ToString().ToLowerInvariant().Replace("im", "");
                //check checkout first as operations is driven by checkout.
                var opValue = Operations.ValueByName(operation);
                // The lookup key is the enum name in lower case with every "im" removed, so
                // eWSFileCheckin becomes "ewsfilecheckin". An empty operation list, or a name not
                // in the list, allows the operation.
                if (opValue != null)
                {
                    if (checkin && Is_Declared)
                    {
                        return false; // declared document cannot check-in.
                    }

                    return (bool)Convert.ChangeType(opValue, typeof(bool));
                }
            }

            // Reached when no operation list could be obtained or the operation is not listed, so
            // unknown operations are permitted.
            return true;
        }

        /// <summary>
        /// switches the document to offline
        /// </summary>
        /// <returns></returns>
        public bool MakeOffline()
        {
            // Only online virtual documents can be switched; any other kind returns false and
            // nothing is changed.
            if (IsOnlineVirtual)
            {
                // The old ID is kept as the OriginalDocumentID additional property when it differs
                // from the virtual ID.
                if (VirtualID != ID && !string.IsNullOrEmpty(VirtualID) && !string.IsNullOrEmpty(ID))
                {
                    this.AdditionalProperties.AddItem("OriginalDocumentID", ID);
                }

                if (VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OnlineProfile)
                {
                    // A profile-only document becomes new offline, and its number and version are
                    // reset to 0. The chained assignment sets DocNum first, and each setter also
                    // updates the base values.
                    VirtualID = "offline!0.0";
                    this.VersionNumber = this.DocNum = 0;
                }
                else if (VirtualDocumentType == IWEnumVirtualDocumentType.eIWDocID_OnlineVersion)
                {
                    // A version document keeps its number in the new ID: DocNum 42 gives
                    // "offline!42.0", which VirtualDocumentType then reads as OfflineProfiled.
                    VirtualID = "offline!#.0".Replace("#", this.DocNum.ToString());
                }
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// update attribute state when data are changed
        /// </summary>
        /// <param name="attributeID"></param>
        private void AddChange(WSProfileAttributeID attributeID)
        {
            // Called by SetAttributeByID for every stored value; with tracking off nothing is
            // recorded, so changes made while loading the profile are not counted.
            if (Track_Change)
            {
                if (m_changedFields.ContainsKey(attributeID))
                {
                    m_changedFields[attributeID] = MODIFIED_FLAG;
                }
                else
                {
                    m_changedFields.Add(attributeID, MODIFIED_FLAG);
                }
            }
        }

        private List<WSProfileAttributeID> _requiredFields;

        /// <summary>
        /// required fields; 
        /// This is for TWS only not for weldaVo Control
        /// </summary>
        public WSProfileAttributeID[] RequiredFields
        {
            // The getter returns a copy, so callers cannot change the list through the array.
            // Assigning null makes the List constructor throw ArgumentNullException.
            get { return _requiredFields.ToArray(); }
            set
            {
                _requiredFields = new List<WSProfileAttributeID>(value);
            }
        }


        #region InheritiMangeLink

        /// <summary>
        /// This whole method handles Email attachment, 
        /// not email itself because email has weldaVoLink thorugh server cached json. 
        /// </summary>
        /// <param name="wDoc"></param>
        public void InheritiMangeLink(IWDocument wDoc)
        {
            // Copies the weldaVoLink additional property from the source only when the source's
            // content_type is the string "5", the source has a link, and this document has none.
            if (wDoc == null)
                return;

            if (wDoc.content_type == "5" 
                && wDoc.HasweldaVoLink 
                && !HasweldaVoLink
                && AdditionalProperties.ItemByName("weldaVoLink") == null)
            {
                AdditionalProperties.AddItem("weldaVoLink",
                    wDoc.AdditionalProperties.ItemByName("weldaVoLink")?.Value);
            }
        }
        #endregion

        /// <summary>
        /// verify required fields
        /// </summary>
        public bool MissedRequiredFields
        {
            get
            {
                // Returns true at the first required attribute that is absent, null or has empty
                // text. For example, with Author required and no author stored, the result is
                // true; with no required fields the result is false.
                if (RequiredFields.Length == 0)
                {
                    return false;
                }

                foreach (WSProfileAttributeID id in this.RequiredFields)
                {
                    object val = GetAttributeValueByID(id);
                    if (val == null || string.IsNullOrEmpty(val.ToString()))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// get server
        /// </summary>
        private IWWeldaVoServer _server;
        public IWWeldaVoServer Server
        {
            get
            {
                // The server is looked up once through WServerMgr and cached. A null result is not
                // cached, so the lookup is tried again on the next read.
                if (_server == null)
                {
                    _server = WServerMgr.Instance.GetServer(this);
                }
                return _server;
            }
        }

        /// <summary>
        /// default workspace actually is a folder;
        /// </summary>
        private IWWorkspace _ws;
        public IWWorkspace Workspace
        {
            get
            {
                // Without an ID the default workspace is returned as is. With an ID but no name,
                // and the server online, the workspace is fetched and replaces _ws.
                if (string.IsNullOrEmpty(_ws.ID))
                {
                    return _ws;
                }
                if (string.IsNullOrEmpty(_ws.Name))
                {
                    try
                    {
                        if (Server?.IsConnected == IWEnumConnectionMode.eIWConnectionModeOnLine)
                        {
                            var additional = string.Empty;
                            // The workspace's database is filled from the document before the
                            // request when it has none, so the server query targets the document's
                            // database.
                            if (string.IsNullOrEmpty(_ws.Database))
                            {
                                _ws.Database = Database; // We should set Database here.
                            }
                            Server.RestService.GetWorkspace(_ws, out IWWorkspace ws, ref additional);

                            if (ws != null)
                            {
                                _ws = ws;
                            }
                            _getOnlineWSdata = true;
                        }
                    }
                    catch (WebException ex)
                    {
                        // Only WebException is caught and logged here; other exceptions from the
                        // REST call reach the caller of the property.
                        Log.PublishException(ExceptionType.NET_REST, ex, $"Get Workspace : {_ws.ID}");
                    }
                }
                return _ws;
            }
            set
            {
                _ws = value;
            }
        }

        /// <summary>
        /// This is only for getting workspace from server. we have to use a flag so that each document is only going to be queried once.
        /// </summary>
        protected bool _getOnlineWSdata;

        /// <summary>
        /// update document object by user profile
        /// </summary>
        /// <param name="wDoc"></param>
        public void UpdatePropertyByProfile(IWDocument wDoc)
        {
            // Merges only the hash, the inherited weldaVoLink and the FileType property from the
            // source profile; all other fields stay as they are.
            if (wDoc == null)
                return;
            this.Hash = wDoc.Hash;
            InheritiMangeLink(wDoc);

            UpdateEnumFileType(wDoc);
        }


        // enum file type support
        public void UpdateEnumFileType(IWDocument wDoc)
        {
            if (wDoc == null)
                return;

            // Copies the FileType additional property when the source has one; a missing or empty
            // source collection changes nothing.
            if (wDoc.AdditionalProperties?.Count > 0)
            {
                var prop = wDoc.AdditionalProperties.ItemByName("FileType");
                if (prop != null)
                {
                    AdditionalProperties.AddItem(prop.Name, prop.Value);
                }
            }
        }

        #endregion

        #region json parsing

        /// <summary>
        /// fill the document fields from the profile json
        /// </summary>
        /// <param name="profileObject"></param>
        /// <param name="url"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>

        private void CreateDocumentObjectFromJToken(JToken profileObject, string url = null, string filePath = null)
        {
            // Reads one profile object and stores its fields through the setters, so type
            // conversion and the skipping of empty values happen in SetAttributeByID.
            if (profileObject == null)
            {
                return;
            }

            var obj = profileObject;
            // A non-object token, such as an array, is replaced by its first object child, so [
            // {...} ] parses the first element. Without an object child the method logs and
            // returns, leaving the document unchanged.
            if (obj.Type != JTokenType.Object)
            {
                var token = obj.Children().FirstOrDefault(x => x.Type == JTokenType.Object);
                if (token != null)
                {
                    profileObject = token;
                }
                if (profileObject == null || profileObject.Type != JTokenType.Object)
                {
                    Log.TraceExit($"profileObject's type is {profileObject.Type}");
                    return;
                }
            }

            JObject document = (JObject)profileObject;
            JToken value;

            // "access" must be a string naming a WSAccessRights member. Enum.Parse is
            // case-sensitive and throws on an unknown name, and that exception is not caught here.
            if (document.ContainsKey("access"))
            {
                value = document["access"];
                if (value !=null && value.Type == JTokenType.String)
                    this.EffectiveRights = (WSAccessRights)Enum.Parse(typeof(WSAccessRights), value?.ToString());
            }


            // The indexer returns null for a missing key, and that null is ignored. Present values
            // are stored as JToken objects and are converted only when read; the document's
            // description comes from the "name" key further down.
            SetAttributeByID(WSProfileAttributeID.eWSProfileAuthor, document?["author"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileAuthorDescription, document?["author_description"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileClass, document?["class"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileClassDescription, document?["class_description"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileInUseByDescription, document?["in_use_by_description"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileComment, document?["comment"]);
            this.content_type = document?["content_type"]?.ToString();
            // Date keys follow the date path in SetAttributeByID, so a numeric value is taken as
            // Unix time.
            SetAttributeByID(WSProfileAttributeID.eWSProfileCreateDate, document?["create_date"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileDatabase, document?["database"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileDefaultSecurity, document?["default_security"]);
            // Storing document_number and, before it, database also sets BaseNumber and
            // base.Database. The ID setter below then writes those same base values back.
            SetAttributeByID(WSProfileAttributeID.eWSProfileDocNum, document?["document_number"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileEditDate, document?["edit_date"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileEditProfileTime, document?["edit_profile_date"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileDocExtension, document?["extension"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileActivityDate, document?["activity_date"]);
            // When the profile has no extension, it is derived from the filePath argument or,
            // failing that, from the current FilePath. FilePath is assigned from "file_path" only
            // further down, so at this point it holds whatever the object had before parsing. For
            // example, "Report.DOCX" gives ".DOCX", which becomes "docx".
            if (GetAttributeValueByID(WSProfileAttributeID.eWSProfileDocExtension) == null)
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    filePath = FilePath;
                }
                if (!string.IsNullOrEmpty(filePath))
                {
                    var extension = System.IO.Path.GetExtension(filePath);
                    if (!string.IsNullOrEmpty(extension))
                    {
                        var index = extension.IndexOf('.');
                        if (index >= 0 && (index + 1) < extension.Length)
                        {
                            extension = extension.Substring(index + 1).ToLowerInvariant();
                        }
                    }
                    SetAttributeByID(WSProfileAttributeID.eWSProfileDocExtension, extension);
                }
            }

            SetAttributeByID(WSProfileAttributeID.eWSProfileFileCreateDate, document.SelectToken("file_create_date"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileFileEditDate, document.SelectToken("file_edit_date"));
            this.FilePath = document.SelectToken("file_path")?.ToString();
            SetAttributeByID(WSProfileAttributeID.eWSProfileHasAttachment, document.SelectToken("has_attachment"));
            // ID is assigned only when "id" is present. Its setter writes VersionNumber from
            // BaseVersion, which the "version" key parsed later then overrides.
            if (document.SelectToken("id")?.ToString() != null)
            {
                ID = document.SelectToken("id")?.ToString();
            }
            InternalID = document.SelectToken("internal_id")?.ToString();
            // The server name is taken from the URL only when none is set yet.
            if (!string.IsNullOrEmpty(url) && string.IsNullOrEmpty(ServerName))
            {
                ServerName = UrlUtil.GetRelativeUrl(url, true);
            }
            SetAttributeByID(WSProfileAttributeID.eWSProfileIsHipaa, document.SelectToken("is_hipaa"));

            VirtualID = document.SelectToken("VirtualID")?.ToString();
            // A missing "IsVirtual" means false; a present one is converted through JValue's
            // IConvertible.
            value = document.SelectToken("IsVirtual");
            IsVirtual = value != null && (bool)Convert.ChangeType(value, typeof(bool));


            SetAttributeByID(WSProfileAttributeID.eWSProfileIndexable, document.SelectToken("indexable"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileInUse, document.SelectToken("in_use"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileInUseBy, document.SelectToken("in_use_by"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileInUseByDescription, document?["in_use_by_description"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileIsCheckedOut, document.SelectToken("is_checked_out"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutPath, document.SelectToken("checkout_path"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutDueDate, document.SelectToken("checkout_due_date"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutDate, document.SelectToken("checkout_date"));
            this.checkout_location = document.SelectToken("checkout_location")?.ToString();
            SetAttributeByID(WSProfileAttributeID.eWSProfileCheckOutComments, document.SelectToken("checkout_comments"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileIsArchived, document.SelectToken("is_archived"));
            SetAttributeByID(WSProfileAttributeID.eWSProfileIsDeclared, document.SelectToken("is_declared"));
            // The JSON boolean is stored as 1 or 0; without the key IsLatest keeps its previous
            // value, -1 after construction.
            if (document.SelectToken("is_latest") != null)
            {
                IsLatest = (bool)Convert.ChangeType(document.SelectToken("is_latest"), typeof(bool)) ? 1 : 0;
            }
            Latest = document?.SelectToken("latest")?.ToString();
            IWL = document?.SelectToken("iwl")?.ToString();
            SetAttributeByID(WSProfileAttributeID.eWSProfileLastUser, document?["last_user"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileDescription, document?["name"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileOperator, document?["operator"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileOperatorDescription, document?["operator_description"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileIsRestorable, document?["is_restorable"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileSize, document?["size"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileSubClass, document?["sub_class"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileSubClassDescription, document?["sub_class_description"]);
            // The value is converted through its text: a JSON true renders as "True" and parses,
            // while text that is not a boolean makes Convert.ToBoolean throw.
            if (document["is_most_recent_activity"] != null)
            {
                IsMostRecentActivity = Convert.ToBoolean(document["is_most_recent_activity"].ToString());
            }

            SetAttributeByID(WSProfileAttributeID.eWSProfileType, document?["type"]);
            SetAttributeByID(WSProfileAttributeID.eWSProfileTypeDescription, document?["type_description"]);

            // some query requires "version"?
            try
            {
                // A version that cannot be converted to a number (for example "abc") throws in
                // SetAttributeByID; the exception is swallowed and the version keeps its previous
                // value.
                SetAttributeByID(WSProfileAttributeID.eWSProfileVersionNumber, document?["version"]);
            }
            catch { }
            if (document["parent_id"]?.ToString() != null)
            {
                Parent_ID = document["parent_id"]?.ToString();
            }
            // The counter pairs the n-th enum value from Custom1 with the key "custom{n}", so
            // Custom1 to Custom30 read custom1 to custom30.
            int cnt = 1;
            for (WSProfileAttributeID att = WSProfileAttributeID.eWSProfileCustom1; att <= WSProfileAttributeID.eWSProfileCustom30; att++)
                SetAttributeByID(att, document?[string.Format("custom{0}", cnt++)]);

            cnt = 1;
            for (WSProfileAttributeID attDesc = WSProfileAttributeID.eWSProfileCustom1Description; attDesc <= WSProfileAttributeID.eWSProfileCustom30Description; attDesc++)
            {
                SetAttributeByID(attDesc, document?[string.Format("custom{0}_description", cnt++)]);
                // After custom12_description the counter jumps to 29. The 13th enum value in this
                // range therefore reads custom29_description, the 14th reads custom30_description,
                // and so on up to Custom30Description.
                if (cnt == 13)
                    cnt = 29;
            }

            SetAttributeByID(WSProfileAttributeID.eWSProfileNRTCustom31, document?[string.Format("custom{0}", 31)]);


            // The workspace ID is changed only when present. The name assignment that follows is
            // unconditional, so a profile without "workspace_name" clears the name.
            if (document["workspace_id"]?.ToString() != null)
            {
                this.workspace_id = document["workspace_id"]?.ToString();
            }
            this.workspace_name = document?["workspace_name"]?.ToString();


            Hash = document?["hash"]?.ToString();

            value = document.SelectToken("documentSecurity");
            var container = value;
            // A "documentSecurity" array replaces any existing ACL list. ACLs with the same id
            // keep only the later one, and the first element that is not an object stops the loop,
            // keeping only the ACLs read before it.
            if (container != null && container.Type == JTokenType.Array)
            {
                var docSecurity = new WACLs();
                foreach (var item in container.Children())
                {
                    if (item.Type != JTokenType.Object)
                    {
                        break;
                    }

                    var acl = item.ToObject<WACL>();
                    if (acl != null)
                    {
                        var attribute = docSecurity.ItemById(acl.id);
                        if (attribute != null)
                        {
                            docSecurity.RemoveById(attribute.id);
                        }
                        docSecurity.Add(acl);
                    }
                }
                this.documentSecurity = docSecurity;
            }

            if ((value = document.SelectToken("typeIndex")) != null)
            {
                // When "typeIndex" is present, the native format name is taken from the same
                // "type" value that was stored as the type attribute above.
                this.NativeTypeIndex = (int)Convert.ChangeType(value, typeof(int));
                this.NativeType = document.SelectToken("type").ToString();
            }

            value = document.SelectToken("wstype");
            if (value != null)
            {
                // An unrecognised or missing "wstype" leaves WSType unchanged, which is the
                // document type after initialization.
                if (string.Compare(value.ToString(), TYPE_DOCUMENT, ignoreCase: true) == 0)
                {
                    this.WSType = WSTypes.eWSTypeDocument;
                }
                else if (string.Compare(value.ToString(), TYPE_EMAIL, ignoreCase: true) == 0)
                {
                    this.WSType = WSTypes.eWSTypeEmail;
                }
                else if (string.Compare(value.ToString(), TYPE_DOCUMENT_SHORTCUT, ignoreCase: true) == 0)
                {
                    this.WSType = WSTypes.eWSTypeDocumentShortcut;
                }
            }
            return;
        }

        /// <summary>
        /// Appends each object element of a trustee array to documentSecurity after normalising its
        /// access value. Non-object elements are skipped, and there is no replacement by id as
        /// there is for "documentSecurity".
        /// </summary>
        private void UpdateAcls(ref JToken trustees)
        {
            if (trustees == null)
            {
                return;
            }
            if (trustees.Type == JTokenType.Array)
            {
                if (documentSecurity == null)
                {
                    documentSecurity = new WACLs();
                }
                foreach (JObject token in trustees.Children().OfType<JObject>())
                {
                    var acl = token.ToObject<WACL>();
                    if (acl == null)
                    {
                        // An element that deserialises to null ends the whole merge, so later
                        // trustees in the same array are not added.
                        Log.Warn($"Invalid acl: {token.ToString()}");
                        return;
                    }
                    ValidateACL(acl);
                    this.documentSecurity.Add(acl);
                }
            }
        }

        /// <summary>
        /// validate acl to make sure it is using Read/write/full_access instead of 2 and 3.
        /// </summary>
        /// <param name="acl"></param>
        private void ValidateACL(WACL acl)
        {
            if (acl == null) return;
            // Only an ACL whose access is Read but whose access_level text says otherwise is
            // changed: "read_write" gives ReadWrite and "full_access" gives All. Any other text
            // leaves the access as it was.
            if (acl.access == WSAccessRights.eWSAccessRightRead && acl.access_level != "read")
            {
                if (acl.access_level == "read_write")
                {
                    acl.access = WSAccessRights.eWSAccessRightReadWrite;
                }
                else if (acl.access_level == "full_access")
                {
                    acl.access = WSAccessRights.eWSAccessRightAll;
                }
            }
        }

        #endregion
    }
}
