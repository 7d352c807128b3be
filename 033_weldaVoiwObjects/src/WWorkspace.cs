using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using weldaVo.IWInterfaces;
using weldaVo.iwRestServices;
using weldaVo.Utilities;
using iwto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace weldaVo.iwObjects
{
	/// <summary>
	/// Summary description for WWorkspace.
	/// </summary>
	[Serializable()]
	[ComVisible(true)]
	[Guid("057727A0-0EAC-4D9A-8C80-C77D05F448A0")]
	[ClassInterface(ClassInterfaceType.None)]
#if NEW_EDITION
    [ProgId("weldaVo.iwObjects.WWorkspaceNE")]
#else
    [ProgId("weldaVo.iwObjects.WWorkspace")]
#endif
    public class WWorkspace : IWWorkspace
    {
        protected const string TYPE_WORKSPACE = "workspace";
        protected const string TYPE_WORKSPACE_SHORTCUT = "workspace_shortcut";

        protected InternalUtil _util = null;
        private string _serverName = null;
        private string _iwl = null;
        IWWeldaVoServer _server = null;

		// variables:
		Hashtable m_Fields;

        public WWorkspace()
		{
			InitializeMembers();
		}

        public WWorkspace(string json, string url = null)
        {
            InitializeMembers();
            CreateWorkspaceObjectFromJToken(json, url);
        }

        #region IWObject

        public string ObjectID
        {
            get { return ID; }
        }

        public WSTypes ObjectType
        {
            get { return WSType; }
        }

        public WSAccessRights EffectiveRights
        { get; set; }

        public DateTime ActivityDate
        {
            set { SetAttributeByID(WSProfileAttributeID.imProfileAttrActivityDate, value); }
            get { return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrActivityDate); }
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public IWObjects SubFolders
        { get; set; }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public IWObjects Contents
        { get; }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void Refresh() { }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void Update() { }

        #endregion 

        #region Self Properties

		public string Author
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrAuthor, value);}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrAuthor);  
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));				
			}
		}
		public string Class
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrClass, value);}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrClass);  
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public DateTime CreateDate
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrCreateDate, value);}
			get{ return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrCreateDate);	}
		}
		public DateTime EditDate
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrEditDate, value);}
			get{ return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrEditDate);	}
		}
		public string Custom1
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrCustom1, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrCustom1);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Custom2
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrCustom2, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrCustom2);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Custom3
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrCustom3, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrCustom3);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string DefaultSecurity
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrDefaultSecurity, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrDefaultSecurity);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public string DocType
		{ get; set; }
		public long DocNum
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrDocNum, value);		}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrDocNum);	
				return (pVal == null) ? 0 : (System.Int64)System.Convert.ChangeType(pVal, typeof(System.Int64));	}
		}
		public DateTime EditProfileDate
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrEditProfileDate, value);}
			get{ return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrEditProfileDate);	}
		}
		public bool Is_External_as_normal
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrIsExternalAsNormal, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrIsExternalAsNormal);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}
		public DateTime FileCreateDate
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrFileCreateDate, value);			}
			get{ return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrFileCreateDate);	}
		}
		public DateTime FileEditDate
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrFileEditDate, value);	}
			get{ return GetDataTimeValueByAttribute(WSProfileAttributeID.imProfileAttrFileEditDate);	}
		}
		public bool HasAttachment
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrHasAttachment, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrHasAttachment);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool Has_SubFolders
		{ get; set; }
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool Has_Documents
		{ get; set; }
		public string ID
		{ get; set; }
		public bool InUse
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrInUse, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrInUse);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}
		public bool IsCheckedOut
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrIsCheckedOut, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrIsCheckedOut);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool Is_Container_Saved_Search
		{ get; set; }
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool Is_Content_Saved_Search
		{ get; set; }
		
		public bool IsExternal
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrIsExternal, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrIsExternal);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}
		public bool Is_Hidden
		{ get; set; }
		public bool IsHiPaa
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrIsHiPaa, value);		}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrIsHiPaa);	
				return (pVal == null) ? false : (System.Boolean)System.Convert.ChangeType(pVal, typeof(System.Boolean));	}
		}

		// IWL can be like:
		// iw/<database>/workspaces?config=yes&:dms=<server>&:title=<title>
		public string IWL
		{
			set 
			{
				_iwl = value;
				if (!string.IsNullOrEmpty(_iwl))
				{
					string pattern = @":dms=(.+?)\&";
					Match match = Regex.Match(_iwl, pattern);
					if (match.Success)
					{
						ServerName = match.Groups[1].Value;
					}
				}
			}
			get { return _iwl; }
		}
		public string LastUser
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrLastUser, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrLastUser);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Location
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrLocation, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrLocation);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Name
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrDescription, value);	}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrName);	
				if (pVal == null)
				{
					pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrDescription);
				}
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));
			}
		}
		public string Description
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrDescription, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrDescription);
                return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));
			}
		}
		public string Operator
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrOperator, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrOperator);
                return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Owner
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrAuthor, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrAuthor);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public string Owner_Description
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrAuthorDescription, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrAuthorDescription);	
				return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public long Size
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrSize, value);				}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrSize);	
				return (pVal == null) ? 0 : (System.Int64)System.Convert.ChangeType(pVal, typeof(System.Int64));	}
		}
		public string SubType
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrSubType, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrSubType);	
                return (pVal == null) ? string.Empty : (System.String) System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		
		public string Type
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrType, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrType);
                return (pVal == null) ? string.Empty : (System.String)System.Convert.ChangeType(pVal, typeof(System.String));	}
		}
		public long VersionNumber
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrVersionNumber, value);			}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrVersionNumber);		
				return (pVal == null) ? 0 : (System.Int64)System.Convert.ChangeType(pVal, typeof(System.Int64));	}
		}
		
		public WSTypes WSType
		{ get; set; }
		public string FullEmail
		{ get; set; }
		public string Folder_Type
		{ get; set; }
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public IWFolder Parent
		{
            get { return null; }
        }
		
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public string View_Type
		{
			get { return ""; }
		}
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public IWWorkspace Workspace
		{
            get { return null; }
        }
		public long RetainDays
		{
			set{ SetAttributeByID(WSProfileAttributeID.imProfileAttrRetainDays, value);		}
			get{ object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrRetainDays);	
				return (pVal == null) ? 0 : (System.Int64)System.Convert.ChangeType(pVal, typeof(System.Int64));	}
		}
		public string Parent_ID
		{ get; set; }
		public void SetAttributeByID(WSProfileAttributeID Attribute, object pVal)
		{
			// Lots of types need to be converted to dates!
			bool bWantsDateTime = false;
			if (Attribute == WSProfileAttributeID.imProfileAttrActivityDate ||
				Attribute == WSProfileAttributeID.imProfileAttrCreateDate ||
				Attribute == WSProfileAttributeID.imProfileAttrEditDate ||
				Attribute == WSProfileAttributeID.imProfileAttrEditProfileDate ||
				Attribute == WSProfileAttributeID.imProfileAttrFileCreateDate ||
				Attribute == WSProfileAttributeID.imProfileAttrFileEditDate ||
				Attribute == WSProfileAttributeID.imProfileAttrDateRequired ||
				Attribute == WSProfileAttributeID.imProfileAttrDateRequested ||
				Attribute == WSProfileAttributeID.imProfileAttrDateCreated ||
				// Custom21 - Custom24
				((Attribute >= WSProfileAttributeID.imProfileAttrCustom1 + 20) &&
				 (Attribute <= WSProfileAttributeID.imProfileAttrCustom1 + 23)))
			{
				bWantsDateTime = true;
			}

			if ((bWantsDateTime) && (pVal != null))
			{
				// need to convert value to date format...
				DateTime theDate; 
				try{ theDate = (System.DateTime)System.Convert.ChangeType(pVal, typeof(System.DateTime)); }
				catch
				{
					long longDate;
					try 
					{ 
						longDate = (long)System.Convert.ChangeType(pVal, typeof(System.Int64)); 
						theDate = MiscUtility.FromUnixTime(longDate);
					}
					catch
					{
						theDate = new DateTime(0);
					}
				}
				
				if (m_Fields.ContainsKey(Attribute))
				{
					m_Fields[Attribute] = theDate;
				}
				else
				{
					m_Fields.Add(Attribute, theDate);
				}
			}
			else
			{
				if (m_Fields.ContainsKey(Attribute))
				{
					m_Fields[Attribute] = pVal;
				}
				else
				{
                    // don't add field if value is null or empty and field isn't added yet
                    if (pVal != null)
                    {
                        if (!string.IsNullOrEmpty(pVal.ToString()))
                        {
                            m_Fields.Add(Attribute, pVal);
                        }
                    }
				}
			}
		}

		public object GetAttributeValueByID(WSProfileAttributeID Attribute)
		{
			if (m_Fields.ContainsKey(Attribute))
			{
				return m_Fields[Attribute];
			}
			else
			{
				return null;
			}
		}

		#endregion

		#region Private Functions
        /// <summary>
        /// Reads a date attribute stored either as a date or as Unix time.
        /// </summary>
        private DateTime GetDataTimeValueByAttribute(WSProfileAttributeID attribute)
        {
            object pVal = GetAttributeValueByID(attribute);
            if (pVal == null)
            {
                return DateTime.MinValue;
            }

            try
            {
                return (System.DateTime)System.Convert.ChangeType(pVal, typeof(System.DateTime));
            }
            catch
            {
                try
                {
                    return MiscUtility.FromUnixTime((long)System.Convert.ChangeType(pVal, typeof(System.Int64)));
                }
                catch
                {
                    // don't want this to be able to throw an exception.
                }
            }

            return DateTime.MinValue;
        }

        #endregion

        public IWAdditionalProperties AdditionalProperties
        { get; set; }

        public string InternalID
        { get; set; }

        public IWWeldaVoServer Server
        {
            get 
            {
                if (_server == null)
                {
                    _server = WServerMgr.Instance.GetServer(this);
                }

                return _server;
            }
        }

        public string ServerName
        {
            get
            {
                if (_server != null)
                    return _server.Display_name;
                else
                    return _serverName;
            }
            set { _serverName = value; }
        }

        public string Database
        {
            get
            {
                object pVal = GetAttributeValueByID(WSProfileAttributeID.imProfileAttrDatabase);
                if (pVal != null)
                {
                    return (string)Convert.ChangeType(pVal, typeof(string));
                }

                InternalUtil iUtil = new InternalUtil();
                IWObject wObj = iUtil.GetPartialObjectInfoFromID(ID);
                if (wObj != null)
                    return wObj.Database;

                return string.Empty;
            }

            set
            {
                SetAttributeByID(WSProfileAttributeID.imProfileAttrDatabase, value);
            }
        }
        #region REST

        protected JToken CreateWorkspaceObjectFromJToken(string wsProfile, string url = null)
        {
            if (string.IsNullOrEmpty(wsProfile))
            {
                return null;
            }

            JToken token = null;
            // may be exception if data is not json type.
            try
            {
                token = JObject.Parse(wsProfile);
                CreateWorkspaceObjectFromJToken(token, url);
            }
            catch
            {
                Log.Warn(string.Format("Not valid json file: {0}", wsProfile));
            }            

            return token;
        }       

        private void CreateWorkspaceObjectFromJToken(JToken obj, string url = null)
        {
            if (obj == null)
            {
                return;
            }

            if ((obj.SelectToken("wstype") == null) ||
                ((!string.Equals(obj.SelectToken("wstype").ToString(), TYPE_WORKSPACE, StringComparison.OrdinalIgnoreCase)) &&
                (!string.Equals(obj.SelectToken("wstype").ToString(), TYPE_WORKSPACE_SHORTCUT, StringComparison.OrdinalIgnoreCase))))
            {
                return;
            }

            // ActivityDate
            SetAttributeByID(WSProfileAttributeID.imProfileAttrActivityDate, obj["activity_date"]);

            // Author
            SetAttributeByID(WSProfileAttributeID.imProfileAttrAuthor, obj["author"]);

            // Class
            SetAttributeByID(WSProfileAttributeID.imProfileAttrClass, obj["class"]);

            // CreateDate
            SetAttributeByID(WSProfileAttributeID.imProfileAttrCreateDate, obj["create_date"]);

            // Custom1, Custom2,..., Custom30
            int customIndex = 1;
            for (WSProfileAttributeID i = WSProfileAttributeID.imProfileAttrCustom1; i <= WSProfileAttributeID.imProfileAttrValue20; i++)
            {
                string key = string.Format("custom{0}", customIndex++);
                SetAttributeByID(i, obj[key]);
            }

            // Custom1_description,..., Custom12_description, Custom29_description, Custom30_description
            customIndex = 1;
            for (WSProfileAttributeID i = WSProfileAttributeID.imProfileAttrValueDescription1; i <= WSProfileAttributeID.imProfileAttrValueDescription20; i++)
            {
                SetAttributeByID(i, obj[string.Format("custom{0}_description", customIndex++)]);

                if (customIndex == 13)
                {
                    customIndex = 29;
                }
            }

            // Author_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrAuthorDescription, obj["author_description"]);

            // Operator_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrOperatorDescription, obj["operator_description"]);

            // Class_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrClassDescription, obj["class_description"]);

            // SubClass_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrSubClassDescription, obj["sub_class_description"]);

            // Type_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrTypeDescription, obj["type_description"]);

            // Database
            SetAttributeByID(WSProfileAttributeID.imProfileAttrDatabase, obj["database"]);

            // default_security
            SetAttributeByID(WSProfileAttributeID.imProfileAttrDefaultSecurity, obj["default_security"]);

            // Document_number
            SetAttributeByID(WSProfileAttributeID.imProfileAttrDocNum, obj["document_number"]);

            // Edit_date
            SetAttributeByID(WSProfileAttributeID.imProfileAttrEditDate, obj["edit_date"]);

            // Edit_profile_date
            SetAttributeByID(WSProfileAttributeID.imProfileAttrEditProfileDate, obj["edit_profile_date"]);

            // has_attachment
            SetAttributeByID(WSProfileAttributeID.imProfileAttrHasAttachment, obj["has_attachment"]);

            // is_external_as_normal
            SetAttributeByID(WSProfileAttributeID.imProfileAttrIsExternalAsNormal, obj["is_external_as_normal"]);

            // File_create_date
            SetAttributeByID(WSProfileAttributeID.imProfileAttrFileCreateDate, obj["file_create_date"]);

            // File_edit_date
            SetAttributeByID(WSProfileAttributeID.imProfileAttrFileEditDate, obj["file_edit_date"]);

            // has_subfolders
            Has_SubFolders = obj.SelectToken("has_subfolders") != null ? Convert.ToBoolean(obj.SelectToken("has_subfolders").ToString()) : false;

            // id
            ID = obj.SelectToken("id")?.ToString();

            // InternalID from Workspace's ID
            InternalID = !string.IsNullOrEmpty(url) ? _util.GetInternalID(url, ID) : null;

            // in_use
            SetAttributeByID(WSProfileAttributeID.imProfileAttrInUse, obj.SelectToken("in_use"));

            // in_use_by
            SetAttributeByID(WSProfileAttributeID.imProfileAttrLockedBy, obj.SelectToken("in_use_by"));

            // indexable
            SetAttributeByID(WSProfileAttributeID.imProfileAttrIndexable, obj.SelectToken("indexable"));

            // is_checked_out
            SetAttributeByID(WSProfileAttributeID.imProfileAttrIsCheckedOut, obj.SelectToken("is_checked_out"));

            // is_container_saved_search
            Is_Container_Saved_Search = obj.SelectToken("is_container_saved_search") != null ? Convert.ToBoolean(obj.SelectToken("is_container_saved_search").ToString()) : false;

            // is_content_saved_search
            Is_Content_Saved_Search = obj.SelectToken("is_content_saved_search") != null ? Convert.ToBoolean(obj.SelectToken("is_content_saved_search").ToString()) : false;

            // is_external
            SetAttributeByID(WSProfileAttributeID.imProfileAttrIsExternal, obj.SelectToken("is_external"));

            // is_external_as_normal
            Is_External_as_normal = obj.SelectToken("is_external_as_normal") != null ? Convert.ToBoolean(obj.SelectToken("is_external_as_normal").ToString()) : false;

            // is_hidden
            Is_Hidden = obj.SelectToken("is_hidden") != null ? Convert.ToBoolean(obj.SelectToken("is_hidden").ToString()) : false;

            // is_hipaa
            SetAttributeByID(WSProfileAttributeID.imProfileAttrIsHiPaa, obj["is_hipaa"]);

            // iwl
            IWL = obj.SelectToken("iwl")?.ToString();

            // last_user
            SetAttributeByID(WSProfileAttributeID.imProfileAttrLastUser, obj.SelectToken("last_user"));

            // location
            SetAttributeByID(WSProfileAttributeID.imProfileAttrLocation, obj.SelectToken("location"));

            // folder_description
            SetAttributeByID(WSProfileAttributeID.imProfileAttrDescription, obj.SelectToken("description"));

            // folder_name
            SetAttributeByID(WSProfileAttributeID.imProfileAttrName, obj.SelectToken("name"));

            // operator
            SetAttributeByID(WSProfileAttributeID.imProfileAttrOperator, obj.SelectToken("operator"));

            // retain_days
            SetAttributeByID(WSProfileAttributeID.imProfileAttrRetainDays, obj.SelectToken("retain_days"));

            // owner
            if (obj.SelectToken("owner") != null) Owner = obj.SelectToken("owner").ToString();

            // owner_description
            if (obj.SelectToken("owner_description") != null) Owner_Description = obj.SelectToken("owner_description").ToString();

            // size
            SetAttributeByID(WSProfileAttributeID.imProfileAttrSize, obj.SelectToken("size"));

            // subtype
            SetAttributeByID(WSProfileAttributeID.imProfileAttrSubType, obj.SelectToken("subtype"));

            // type
            SetAttributeByID(WSProfileAttributeID.imProfileAttrType, obj.SelectToken("type"));

            // version
            SetAttributeByID(WSProfileAttributeID.imProfileAttrVersionNumber, obj.SelectToken("version"));

            // wstype
            if (string.Equals(obj.SelectToken("wstype").ToString(), TYPE_WORKSPACE, StringComparison.OrdinalIgnoreCase))
            {
                WSType = WSTypes.LIB_WORKSPACE;
            }
            else if (string.Equals(obj.SelectToken("wstype").ToString(), TYPE_WORKSPACE_SHORTCUT, StringComparison.OrdinalIgnoreCase))
            {
                WSType = WSTypes.LIB_WORKSPACE_SHORTCUT;
            }
        }


        #endregion

        public bool HasSameID(IWObject wObject)
        {
            return (string.Compare(this.ID, wObject?.ObjectID, true) == 0);
        }

        /// <summary>
        /// Initialization
        /// </summary>
        private void InitializeMembers()
        {
            // array to store fields...
            m_Fields = new System.Collections.Hashtable();
            this.EffectiveRights = WSAccessRights.imWSAccessNone;
            this.WSType = WSTypes.LIB_WORKSPACE;

            _server = null;
            _util = new InternalUtil();
            _serverName = null;
            _iwl = null;
        }
    }

    #region WorkspaceShortcut
    [Serializable()]
	[ComVisible(true)]
	[Guid("8A2A56DE-FCFA-4DCF-8BB6-DCB4C527025C")]
	[ClassInterface(ClassInterfaceType.None)]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class WWorkspaceShortcut : WWorkspace, IWWorkspaceShortcut
	{
        private WWorkspace _targetWS = null;

        public WWorkspaceShortcut()
        {
            //"wstype": "workspace_shortcut"
            WSType = WSTypes.LIB_WORKSPACE_SHORTCUT;
        }

        public WWorkspaceShortcut(string json, string url = null) 
        {
            JToken token = CreateWorkspaceObjectFromJToken(json, url);
            if (token == null)
            {
                return;
            }

            JToken target = token.SelectToken("target");
            if (target != null)
            {
                TargetDatabase = target.SelectToken("database")?.ToString();
                TargetID = target.SelectToken("id")?.ToString();
                TargetSubType= target.SelectToken("subtype")?.ToString();
                if ((target.SelectToken("wstype") != null) && (target.SelectToken("wstype").ToString() == TYPE_WORKSPACE))
                {
                    TargetWStype = WSTypes.LIB_WORKSPACE;
                }
            }
        }

        #region shortcut specific
        // constructed from target part.
        public IWWorkspace Resolve()
        {
            if (_targetWS != null)
            {
                return _targetWS;
            }

            if (!string.IsNullOrEmpty(TargetID))
            {
                _targetWS = new WWorkspace()
                {
                    ID = TargetID,
                    Database = TargetDatabase,
                    WSType = TargetWStype,
                    SubType = TargetSubType
                };

                return _targetWS;
            }
            
            return null;
        }

        public string TargetDatabase
        { get; set; }
        public string TargetID
        { get; set; }
        public string TargetSubType
        { get; set; }
        public WSTypes TargetWStype
        { get; set; }

        #endregion
    }
    #endregion

    #region WWorkspaceSearchParameter

    [Serializable()]
	[Guid("9DB1CF55-71BB-4B35-BBBF-5B1C0D636C98")]
	[ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class WWorkspaceSearchParameter : IWWorkspaceSearchParameter
	{
		public WWorkspaceSearchAttributeID Attribute
		{
			set;
			get;
		}

		public string Value
		{
			set;
			get;
		}

		public WWorkspaceSearchParameter()
		{}
	}
	#endregion

	#region WWorkspaceSearchParameters
	[Serializable()]
	[Guid("98628004-07AD-418B-99F8-996C4DF9D031")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
    public class WWorkspaceSearchParameters : IWWorkspaceSearchParameters
	{
		System.Collections.ArrayList m_arr = new ArrayList();

		public WWorkspaceSearchParameters()
		{
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arr.GetEnumerator();
		}

		public IWWorkspaceSearchParameter Add(WWorkspaceSearchAttributeID AttributeToAdd, string ValueToAdd)
		{
			WWorkspaceSearchParameter theParam = new WWorkspaceSearchParameter();
			theParam.Attribute = AttributeToAdd;
			theParam.Value = ValueToAdd;
			m_arr.Add(theParam);
			return theParam;
		}

		public void Clear()
		{
			m_arr.Clear();
		}

		public bool Contains(WWorkspaceSearchAttributeID AttributeToTestFor)
		{
			foreach(WWorkspaceSearchParameter theParam in m_arr)
			{
				if (theParam.Attribute == AttributeToTestFor)
				{
					return true;
				}
			}

			return false;
		}
	}
    #endregion
}
