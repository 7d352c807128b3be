using System;
using System.Collections;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System.Runtime.InteropServices;

namespace weldaVo.iwObjects
{
    #region ClassWFolder
    /// <summary>
    /// Class for weldaVo WorkSite folder
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// Property and method interface for interface IIManWrkFolder.
    /// </para>
    /// </remarks>
    ///
    [Serializable]
    [ComVisible(true)]
    [Guid("1F4598DB-442F-461F-8211-075F779F3581")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("weldaVo.iwObjects.WFolder")]
    public class WFolder : IWFolder, IWObject
    {
        #region Private fields

        private IWFolder m_oParent;
        private IWWorkspace m_ParentWorkspace;
        private IWObjects m_contents;
        /// <summary>
        /// Profile attributes keyed by WSProfileAttributeID; date attributes are stored as DateTime
        /// after conversion in SetAttributeByID.
        /// </summary>
        private Hashtable m_Fields;
        private IWWeldaVoServer _server;
        /// <summary>
        /// Set once the workspace has been fetched from the server, so the Workspace getter makes
        /// at most one successful online request per instance.
        /// </summary>
        private bool _getOnlineWSdata;
        private String _serverName;
        protected const string TYPE_DOCUMENT_SEARCH_FOLDER = "documentSearchFolder";
        protected const string TYPE_FOLDER = "folder";
        protected const string TYPE_FOLDER_SHORTCUT = "folder_shortcut";
        protected const string TYPE_WORKSPACE = "workspace";
        protected const string TYPE_WORKSPACE_SHORTCUT = "workspace_shortcut";
        protected const string TYPE_TAB = "tab";
        /// <summary>
        /// Marked non-serialized, so a deserialized folder has a null helper until something
        /// reassigns it.
        /// </summary>
        [NonSerialized]
        protected InternalUtil _util;
        #endregion

        #region Private member variables
        private IWAdditionalProperties m_additionalprops = new WAdditionalProperties();
       
        #endregion

        #region Constructors

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public WFolder()
        {
            InitializeMembers();
        }
        /// <summary>
        /// Constructor create WFolder object from Json string
        /// </summary>
        /// <param name="json"></param>
        public WFolder(string json, string url = null)
        {
            // Initialize WFolder members
            InitializeMembers();

            // Create WFolder object using json string
            CreateFolderObjectFromJToken(json, url);
        }

        #endregion
       
        #region private and protected methods

        private void InitializeMembers()
        {
            m_Fields = new Hashtable();
            WSType = WSTypes.wstypeFolder;
            // A fresh folder grants all rights until parsed JSON supplies an effective_security
            // value.
            EffectiveRights = WSAccessRights.wsarAll;
            _server = null;
            _util = new InternalUtil();
            _serverName = null;
        }

        #endregion

        #region IWObject properties 
        /// <summary>
        /// Returns the destination's unique ID.
        /// </summary>
        public String ObjectID
        {
            get { return ID; }
        }

        /// <summary>
        /// Returns the type of WorkSite object.
        /// </summary>
        public WSTypes ObjectType
        {
            get { return WSType; }
        }

        #endregion


        #region IWFolder Interface Implementation

        /// <summary>
        /// Returns enumumerate of security rights.
        /// </summary>
        public WSAccessRights EffectiveRights { get; set; }

        public IWObjects SubFolders { get; set; }

        public IWObjects Contents
        {
            get { return m_contents; }
        }

        /// <summary>
        /// Not implemented for folders; does nothing.
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// Not implemented for folders; does nothing.
        /// </summary>
        public void Update()
        {
        }
        #endregion

        #region IWFolder Properties
        //
        // Members defined in interface IWFolder
        //
        /// <summary>
        /// Returns Activity date.
        /// </summary>
        public DateTime ActivityDate
        {
            get { return GetDataTimeValueByAttribute(WSProfileAttributeID.wsActivityDate); }
            set { SetAttributeByID(WSProfileAttributeID.wsActivityDate, value); }
        }

        /// <summary>
        /// Property for the WorkSite database.
        /// </summary>
        public String Database
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsDatabase);

                if (oTmp != null)
                {
                    try
                    {
                        // Conversion failures are swallowed here, so a value that cannot become a
                        // string reads as empty; the other string getters below let the exception
                        // propagate.
                        Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                        if (oTmp1 != null)
                        {
                            return ((String)oTmp1);
                        }
                    }
                    catch { }
                }

                return ( String.Empty );
            }

            set
            {
                SetAttributeByID(WSProfileAttributeID.wsDatabase, value);
                // The database is mirrored onto the parent workspace, creating a placeholder one
                // if needed, so a later online workspace lookup has the database to query.
                if (m_ParentWorkspace == null)
                    m_ParentWorkspace = new WWorkspace();

                m_ParentWorkspace.Database = value;
            }
        }

        /// <summary>
        ///  Returns default security.
        /// </summary>
        public String DefaultSecurity
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsDefaultSecurity);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }

                return (String.Empty);
            }

            set
            {
                SetAttributeByID(WSProfileAttributeID.wsDefaultSecurity, value);
            }
        }

        /// <summary>
        /// Edit date.
        /// </summary>
        public DateTime EditDate
        {
            get { return GetDataTimeValueByAttribute(WSProfileAttributeID.wsEditDate); }
            set { SetAttributeByID(WSProfileAttributeID.wsEditDate, value); }
        }

        /// <summary>
        ///  Indicates whether it's normal or external.
        /// </summary>
        public Boolean Is_External_as_normal
        {
            get 
            { 
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsIsExternalAsNormal);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(Boolean));

                    if (oTmp1 != null)
                    {
                        return ((Boolean)oTmp1);
                    }
                }

                return ( false );
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsIsExternalAsNormal, value);
            }
        }

        /// <summary>
        /// Folder type may be: E
        ///  - Personal is a default workspace (AKA Personal area).
        ///  - Technical - Technical area: email in, custom company folders, etc.
        ///  - User - User folder. Created by user in his Personal area.
        ///  - Common - Common area in Personal area (read-only area for all users).
        ///  - Word - word search folders
        ///  - Doc - doc search folders
        ///  - Tab - tabs(pads) on the desktop
        ///  - Root - root folder on the desktop.
        ///  
        /// </summary>
        public String Folder_Type { get; set; }

        /// <summary>
        /// Indicates whether folder has sub-folders.
        /// </summary>
        public Boolean Has_SubFolders { get; set; }

        /// <summary>
        /// Indicates whether folder has documents.
        /// </summary>
        public Boolean Has_Documents { get; set; }

        /// <summary>
        /// Object ID.
        /// </summary>
        public String ID { get; set; }

        /// <summary>
        /// Indicates whether container is saved search.
        /// </summary>
        public Boolean Is_Container_Saved_Search { get; set; }

        /// <summary>
        ///  Indicates whether content is saved search.
        /// </summary>
        public Boolean Is_Content_Saved_Search { get; set; }

        /// <summary>
        /// Indicates whether folder is hidden.
        /// </summary>
        public Boolean Is_Hidden { get; set; }

        /// <summary>
        ///  Name.
        /// </summary>
        public String Name
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsName);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }

                return ( String.Empty );
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsName, value);
            }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public String Description
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsDescription);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }

                return ( String.Empty );
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsDescription, value);
            }
        }

        /// <summary>
        /// Owner.
        /// </summary>
        public String Owner
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsOwner);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));	

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }

                return ( String.Empty );              
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsOwner, value);
            }
        }

        /// <summary>
        /// Owner description.
        /// </summary>
        public String Owner_Description
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsOwnerDescription);

				if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }

                return ( String.Empty );
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsOwnerDescription, value);
            }
        }

        /// <summary>
        /// Parent object ID
        /// </summary>
        public String Parent_ID { get; set; }

        /// <summary>
        ///  Parent workspace ID.
        /// </summary>
        public String Workspace_ID
        {
            get 
            {
                // Returns null rather than empty when no parent workspace has been set.
                return (m_ParentWorkspace?.ID);
            }

            set
            {
                // Setting the id creates a placeholder workspace; this is also what the Workspace
                // getter checks to decide whether a server lookup is needed.
                if (m_ParentWorkspace == null)
                    m_ParentWorkspace = new WWorkspace();

                m_ParentWorkspace.ID = value;
            }
        }

        /// <summary>
        /// Parent workspace name.
        /// </summary>
        public String Workspace_Name
        {
            get
            {
                return (m_ParentWorkspace?.Name);
            }

            set
            {
                if (m_ParentWorkspace == null)
                    m_ParentWorkspace = new WWorkspace();

                m_ParentWorkspace.Name = value;
            }
        }

        /// <summary>
        ///  Parent of the folder.
        /// </summary>
        /// 
        public IWFolder Parent
        {
            get { return m_oParent; }
        }

        /// <summary>
        /// Subtype.
        /// </summary>
        public String SubType
        {
            get
            {
                Object oTmp = GetAttributeValueByID(WSProfileAttributeID.wsSubtype);

                if (oTmp != null)
                {
                    Object oTmp1 = Convert.ChangeType(oTmp, typeof(String));

                    if (oTmp1 != null)
                    {
                        return ((String)oTmp1);
                    }
                }
                return ( String.Empty );
            }

            set 
            {
                SetAttributeByID(WSProfileAttributeID.wsSubtype, value);
            }
        }

        /// <summary>
        ///  The type of the view "display or borrowed profile"
        /// </summary>
        public String View_Type { get; set; }

        /// <summary>
        /// WorkSite object type.
        /// </summary>
        public WSTypes WSType { get; set; }

        //
        // Members defined in interface IWProfileObj
        //
        /// <summary>
        /// Full user domain\username.
        /// </summary>
        public String FullEmail { get; set; }

        /// <summary>
        /// Parent workspace.
        /// </summary>
        public IWWorkspace Workspace
        {
            get
            {
                // Return parent workspace if folder is not null
                if (!String.IsNullOrEmpty(m_ParentWorkspace?.ID))
                    return (m_ParentWorkspace);


                // Parent Work Space Object not available
                // Retrieve it if Online
                //
                if(!_getOnlineWSdata )
                {
                    // Get Workspace from the server.

                    try
                    {
                        //Set specific workspace.                      
                        if (Server?.IsConnected == IWEnumConnectionMode.wsmOnlineMode)
                        {
                            String jsonWSDetails = String.Empty;
                            // The current placeholder workspace is passed in and replaced by the
                            // result through the out parameter.
                            _server?.RestService.GetWorkspace(m_ParentWorkspace, out m_ParentWorkspace,ref jsonWSDetails);
                            _getOnlineWSdata = true;
                        }

                    }
                    catch (WebException webEx)
                    {
                        // Only web errors are logged and suppressed; other exceptions from the
                        // server call reach the caller.
                        Log.PublishException(ExceptionType.WEBEXCEPTION, webEx, $"Get Workspace : {m_ParentWorkspace?.ID}");
                    }
                }

                // Return Workspace
                return m_ParentWorkspace;
            }
        }

        //
        // Method defined in interface IIManWrkFolder
        //
        /// <summary>
        /// Sets profile attribute
        /// </summary>
        /// 
        /// <param name="Attribute">Attribute ID.</param>
        /// <param name="pVal">Attribute value.</param>
        /// 
        /// <returns></returns>
        public void SetAttributeByID(WSProfileAttributeID Attribute, Object pVal)
        {
            // Check for valid attributes
            Boolean IsDateTimeAttr = false;

            // Change the flag if the attirbutes is of type datetime
            if (Attribute == WSProfileAttributeID.wsActivityDate ||
                Attribute == WSProfileAttributeID.wsCheckinDateAsLocal ||
                Attribute == WSProfileAttributeID.wsEditDate ||
                Attribute == WSProfileAttributeID.wsExpirationDate ||
                Attribute == WSProfileAttributeID.wsReleaseDate ||
                Attribute == WSProfileAttributeID.wsLastValidationDate ||
                Attribute == WSProfileAttributeID.wsCheckoutDate ||
                Attribute == WSProfileAttributeID.wsCheckoutDueDate ||
                Attribute == WSProfileAttributeID.wsCreateDate ||
                (Attribute == WSProfileAttributeID.wsUD1Date ||
                Attribute == WSProfileAttributeID.wsUD2Date ||
                Attribute == WSProfileAttributeID.wsUD3Date ||
                Attribute == WSProfileAttributeID.wsUD4Date))
            {
                IsDateTimeAttr = true;
            }

            // Date attributes accept either a value convertible to DateTime or a Unix timestamp;
            // if both conversions fail, DateTime(0) is stored instead of throwing.
            if (IsDateTimeAttr && pVal != null)
            {
                DateTime dt;
                // datetime is sent from server as unix timestamp
                try
                {
                    dt = (DateTime)Convert.ChangeType(pVal, typeof(DateTime));
                }
                catch
                {
                    // Try if it is a unix time stamp
                    try
                    {
                        // Example: a numeric value such as 1500000000 fails the direct DateTime
                        // conversion and is then read as seconds via MiscUtility.FromUnixTime.
                        dt = MiscUtility.FromUnixTime((long)Convert.ChangeType(pVal, typeof(long)));
                    }
                    catch
                    {
                        dt = new DateTime(0);
                    }
                }

                if (m_Fields.ContainsKey(Attribute))
                {
                    m_Fields[Attribute] = dt; //overwrite the existing value.
                    return;
                }

                m_Fields.Add(Attribute, dt); //add new value.
                return;
            }

            // All other data types go here
            if (m_Fields.ContainsKey(Attribute))
            {
                // An existing entry is overwritten even with null, so clearing an attribute keeps
                // the key present with a null value.
                m_Fields[Attribute] = pVal; //overwrite the existing value.
                return;
            }

            // New null values are not added, so GetAttributeValueByID still returns null for them.
            if (pVal != null)
                m_Fields.Add(Attribute, pVal); //add new value.
        }

        /// <summary>
        /// Returns profile attribute.
        /// </summary>
        /// 
        /// <param name="Attribute">Attribute ID.</param>
        /// 
        /// <returns></returns>
        public Object GetAttributeValueByID(WSProfileAttributeID Attribute)
        {
            if (m_Fields.ContainsKey(Attribute))
            {
                return m_Fields[Attribute];
            }

            return (null);
        }

        private DateTime GetDataTimeValueByAttribute(WSProfileAttributeID attribute)
        {
            Object oTmp = GetAttributeValueByID(attribute);

            if (oTmp == null)
            {
                // DateTime(0), i.e. DateTime.MinValue, is the "not set" value for every date
                // getter.
                return (new DateTime(0));
            }

            try
            {
                return (DateTime)Convert.ChangeType(oTmp, typeof(DateTime));
            }
            catch
            {
                try
                {
                    return (MiscUtility.FromUnixTime((long)Convert.ChangeType(oTmp, typeof(long))));
                }
                catch { }
            }

            return (new DateTime(0));
        }

        #endregion

        #region IManWrkProfile Interface Implementation

        /// <summary>
        /// Returns the IWAdditionalProperties object that stores the CDF name - CDF value pair
        /// </summary>
        public IWAdditionalProperties AdditionalProperties
        {
            get
            {
                return (m_additionalprops);
            }

            set
            {
                m_additionalprops = value;
            }
        }

        /// <summary>
        /// Returns the Internal document ID for OE connect
        /// </summary>
        public String InternalID { get; set; }
        /// <summary>
        /// Represents an RESTProfile Server this document belongs to..
        /// </summary>
        public IWWeldaVoServer Server
        {
            get
            {
                // The server is resolved lazily through WServerMgr and cached for the life of the
                // object.
                if(_server == null)
                    _server = WServerMgr.Instance.GetServer(this);

                return _server;
            }       
        }
        /// <summary>
        /// Represents an REST Profile Server name this document belongs to.
        /// </summary>
        public String ServerName
        {
            get
            {
                // Once a server has been resolved its display name takes precedence over any name
                // set directly.
                if (_server != null)
                    return (_server.Display_name);
                else
                    return _serverName;
            }

            set
            {
                _serverName = value;
            }
        }

        #endregion

        /// <summary>
        /// Create folder object from Json string.
        /// </summary>
        /// <param name="json"></param>
        protected JToken CreateFolderObjectFromJToken(string json, string url = null)
        {
            JToken jFldObj = null;
            try
            {
                jFldObj = JObject.Parse(json);
                CreateFolderObjectFromJToken(jFldObj,url );
            }
            catch
            {
                // Invalid JSON is only logged; the folder keeps its initialized defaults and null
                // is returned so callers can stop further parsing.
                Log.Warn($"Not valid json file: {json}");
            } 

            return (jFldObj);
        }
        /// <summary>
        /// Create folder object
        /// </summary>
        /// <param name="fldobj"></param>
        /// <param name="url"></param>
        private void CreateFolderObjectFromJToken(JToken fldobj, string url=null)
        {
            // JSON without a wstype member is treated as not a folder and leaves every field
            // untouched.
            if (fldobj == null || fldobj.SelectToken("wstype") == null)
                return;


            // Database
            SetAttributeByID(WSProfileAttributeID.wsDatabase, fldobj["database"]);

            // Default Security
            SetAttributeByID(WSProfileAttributeID.wsDefaultSecurity, fldobj["default_security"]);

            // Edit Date
            SetAttributeByID(WSProfileAttributeID.wsEditDate, fldobj["edit_date"]);

            // Effective Securoty
            if (fldobj["effective_security"] != null)
            {
                // Rights are reset to none before parsing, so an empty effective_security string
                // yields no rights rather than the default of all.
                EffectiveRights = 0;
                string effective_Security = fldobj["effective_security"].ToString();
                if (!string.IsNullOrEmpty(effective_Security))
                {
                    // Enum.Parse throws on an unknown name, and the exception escapes to the
                    // string overload, which logs it as invalid JSON after the fields set so far.
                    EffectiveRights = (WSAccessRights)Enum.Parse(typeof(WSAccessRights), effective_Security);
                }
            }

            // Is External As Normal
            if (fldobj["is_external_as_normal"] != null)
                Is_External_as_normal = Convert.ToBoolean(fldobj["is_external_as_normal"].ToString());

            // Folder Type
            if (fldobj["folder_type"] != null)
                Folder_Type = fldobj["folder_type"].ToString();

            // Has Sub-Folders
            Has_SubFolders = (fldobj.SelectToken("has_subfolders") != null) ? Convert.ToBoolean(fldobj.SelectToken("has_subfolders").ToString()) : false;



            // ID
            if (fldobj["id"] != null)
            {
                ID = fldobj["id"].ToString();
                // InternalID depends on the id, so it is only computed when an id is present.
                InternalID = _util.GetInternalID(url, ID);
            }

            // Is Container Saved Search
            if (fldobj["is_container_saved_search"] != null)
                Is_Container_Saved_Search = Convert.ToBoolean(fldobj["is_container_saved_search"].ToString());

            // Is Content Saved Search
            if (fldobj["is_content_saved_search"] != null)
                Is_Content_Saved_Search = Convert.ToBoolean(fldobj["is_content_saved_search"].ToString());

            // Is Hidden
            if (fldobj["is_hidden"] != null)
                Is_Hidden = Convert.ToBoolean(fldobj["is_hidden"].ToString());

            // Description
			SetAttributeByID(WSProfileAttributeID.wsDescription, fldobj["description"]);

            // Name
			SetAttributeByID(WSProfileAttributeID.wsName, fldobj["name"]);

            // Owner
			SetAttributeByID(WSProfileAttributeID.wsOwner, fldobj["owner"]);

            // Folder Profile
			if (fldobj["profile"] != null && fldobj["profile"]["class"] != null)
				SetAttributeByID(WSProfileAttributeID.wsFolderClass, fldobj["profile"]["class"]);

			if (fldobj["profile"] != null && fldobj["profile"]["subclass"] != null)
				SetAttributeByID(WSProfileAttributeID.wsFolderSubClass, fldobj["profile"]["subclass"]);

            //Parent Id
            if(fldobj["parent_id"] != null )
                Parent_ID = fldobj["parent_id"].ToString() ;

            // SubType
			SetAttributeByID(WSProfileAttributeID.wsSubtype, fldobj["subtype"]);

            // Workspace Object ID
            Workspace_ID = fldobj.SelectToken("workspace_id")?.ToString();

            // Workspace Name
            Workspace_Name = fldobj.SelectToken("workspace_name")?.ToString();

            // View Type
            View_Type = fldobj.SelectToken("view_type")?.ToString();

            // WS Type
            if (fldobj["wstype"] != null)
            {
                // Unrecognised wstype values, including tab, map to wstypeNone.
                if (fldobj["wstype"].ToString() == TYPE_FOLDER)
                    WSType = WSTypes.wstypeFolder;
                else if (fldobj["wstype"].ToString() == TYPE_DOCUMENT_SEARCH_FOLDER)
                    WSType = WSTypes.wstypeDocSearchFolder;
                else if (fldobj["wstype"].ToString() == TYPE_WORKSPACE)
                    WSType = WSTypes.wstypeWorkspace;
                else if (fldobj["wstype"].ToString() == TYPE_WORKSPACE_SHORTCUT)
                    WSType = WSTypes.wstypeWorkspaceShortcut;
                else if (fldobj["wstype"].ToString() == TYPE_FOLDER_SHORTCUT)
                    WSType = WSTypes.wstypeFolderShortcut;
                else
                    WSType = WSTypes.wstypeNone;
            }
        }

        #region CommonMethods
        /// <summary>
        /// Determines whether specified object is same as current instance.
        /// </summary>
        /// 
        /// <param name="wObject">IWObject object.</param>
        /// 
        /// <returns>true if specified object is same as current instance; otherwise false.</returns>
        /// 
        public Boolean HasSameID(IWObject wObject)
        {
            // Ids are compared case-insensitively; a null argument compares against null, so it
            // matches only a folder whose own id is null.
            if (String.Compare(this.ID, wObject?.ObjectID, true) != 0)
                return false;

            return true;
        }

        #endregion
    }

    #endregion
}
