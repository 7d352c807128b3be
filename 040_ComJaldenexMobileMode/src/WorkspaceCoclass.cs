/*
 * Exposes a workspace as a COM-visible object that answers to many folder, page and workspace
 * interfaces, most of whose members forward to shared Internal* members or to the attached profile
 * in m_Profile. Instances come only from the static GetFor overloads, which build a moniker from
 * the database moniker and the folder id, ask the session DMS cache for it, and construct and
 * populate a new object only when the cache returns null. A new object is passed its
 * DORVIZO_PROJECTS record through SetTo and then receives m_Profile, either from Profile.GetFor or
 * from the profile of a Document built from a DORVIZO_DOCMASTER record. Attribute-backed
 * properties such as Class, Type, CreationDate, InUseBy and Size read m_Profile on every access,
 * so they depend on that profile having been assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
// common interop using
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.OffSite;
using System.Reflection;
using Com.Jaldenex.MobileMode.Db;
namespace Com.Jaldenex.MobileMode
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name"), Serializable()]
    public partial class WorkspaceCoclass : OSFolder, IOSFolder, IOSWorkspace, NRTFolder, INRTFolder2, INRTPage, INRTPage2, INRTFolder3, IManWorkspace, IManTab, IManProfiledFolder
    {
        #region COCLASS Specific Methods

        /// <summary>
        /// Runs once per type load; the descriptor pairs one object type code with a list of four
        /// further codes, and the same s_Type is handed to every instance's base constructor and
        /// returned by ObjectTypeClass.
        /// </summary>
        static WorkspaceCoclass()
        {
            s_Type = new IManObjectTypeClass((imObjectType)141, new imObjectType[] { (imObjectType)125, (imObjectType)51, (imObjectType)90, (imObjectType)88 });
        }

        /// <summary>
        /// Declared with new to hide the inherited ObjectTypeClass, so code that reaches it through
        /// WorkspaceCoclass gets this class's descriptor.
        /// </summary>
        public static new IManObjectTypeClass ObjectTypeClass { get { return s_Type; } }

        /// <summary>
        /// Private so that objects are made only by the GetFor factories after a cache miss; the
        /// moniker is computed by GetMonikerFor from the same db and FolderID, so it equals the key
        /// those factories look up. SetInitialized runs only after the base constructor call has
        /// completed.
        /// </summary>
        private WorkspaceCoclass(Database db, int FolderID, FolderOpsBase ops)
            : base(s_Type, db, GetMonikerFor(db, FolderID), FolderID, ops)
        {
            SetInitialized();
        }

        public static string GetMonikerFor(Database db, int folderid)
        {
            StringBuilder TheMonikerStr = new StringBuilder();
            // For a database whose moniker is M and folder id 42 this yields "M!page:42:"; the
            // trailing colon is part of the key, so any other code that builds workspace cache
            // keys has to produce exactly this form to hit the same entry.
            TheMonikerStr.AppendFormat("{0}!page:{1}:", db.Moniker, folderid);
            return TheMonikerStr.ToString();
        }
        /// <summary>
        /// Returns the cached workspace for the project's id, or builds one. On a cache hit the
        /// existing object is returned as is, so the fields of offsiteProject are not applied to
        /// it.
        /// </summary>
        public static WorkspaceCoclass GetFor(Database database, DORVIZO_PROJECTS offsiteProject, bool forceRefresh)
        {
            // PRJ_ID is turned into text and parsed again, so a value whose text is not a valid
            // Int32 throws FormatException or OverflowException before any cache access.
            string Moniker = WorkspaceCoclass.GetMonikerFor(database, Int32.Parse( offsiteProject.PRJ_ID.ToString()));
            // Removing the client cache entry before the Request below means a previously cached
            // object for this moniker is not handed back from the client cache.
            if (forceRefresh)
            {
                // clear client cache entry, if requested
                database.Sessioned.DMS.Cache.Remove(Moniker);
            }
            DMS imanDms = database.InternalSession.InternalDMS;

            // Bypassing the Session-bound Moniker resolution should save round trips to the cache/server as we're not validating this
            // implicitly in any way

            WorkspaceCoclass item = (WorkspaceCoclass)database.Sessioned.DMS.Cache.Request(Moniker);
            // On a miss the item is built, given the project record through SetTo, and only then
            // passed to Profile.GetFor, so the profile lookup sees the state SetTo established.
            if (item == null)
            {
                item = new WorkspaceCoclass(database, Int32.Parse( offsiteProject.PRJ_ID.ToString()), new SIDedFolderOps());
                item.SetTo(offsiteProject);
                item.m_Profile = Com.Jaldenex.MobileMode.Profile.GetFor(item);
            }
            return item;
        }

        /// <summary>
        /// Variant used when a document record is at hand: the workspace profile comes from the
        /// Document built for offsiteProfile instead of Profile.GetFor, and there is no refresh
        /// option, so a cached entry is always reused.
        /// </summary>
        public static WorkspaceCoclass GetFor(Database database, DORVIZO_DOCMASTER offsiteProfile, DORVIZO_PROJECTS offsiteProject)
        {
            string Moniker = WorkspaceCoclass.GetMonikerFor(database, Int32.Parse( offsiteProject.PRJ_ID.ToString()));
            DMS imanDms = database.InternalSession.InternalDMS;

            // Bypassing the Session-bound Moniker resolution should save round trips to the cache/server as we're not validating this
            // implicitly in any way

            WorkspaceCoclass item = (WorkspaceCoclass)database.Sessioned.DMS.Cache.Request(Moniker);
            if (item == null)
            {
                item = new WorkspaceCoclass(database, Int32.Parse( offsiteProject.PRJ_ID.ToString()), new SIDedFolderOps());
                item.SetTo(offsiteProject);
                Document doc = Document.GetFor(database, offsiteProfile);
                // The cast through object lets doc.Profile be converted to the concrete Profile
                // whatever its static type; it throws InvalidCastException if the runtime object
                // is not a Profile.
                item.m_Profile = (Profile)(object)doc.Profile;
            }
            return item;
        }
        /// <summary>
        /// Resolves the project record by database name and folder id, then defers to the project
        /// overload without forcing a refresh.
        /// </summary>
        public static WorkspaceCoclass GetFor(Database database, int folderid)
        {
            DORVIZO_PROJECTS offsiteProject = ImanDbUtils.getFolder(database.Name, folderid);
            if (offsiteProject == null)
            {
                // The message is the resource text followed directly by the id, a space and the
                // database name; folder 42 in database X gives that text plus "42 X".
                throw new Exception(MMR.CantFindWorkspaceInDatabase + folderid + " " + database.Name);
            }
            bool forceRefresh = false;
            return GetFor(database, offsiteProject, forceRefresh);
        }
        #endregion

        /// <summary>
        /// Every Owner implementation reads and writes the same InternalOwner; the setters cast
        /// through object to User, so a value of any other runtime type throws
        /// InvalidCastException.
        /// </summary>
        IOSUser IOSFolder.Owner
        {
            get { return InternalOwner; }
            set { InternalOwner = (User)(object)value; }
        }
        IManUser IManWorkspace.Owner
        {
            get { return InternalOwner; }
            set { InternalOwner = (User)(object)value; }
        }
        NRTUser INRTPage.Owner { get { return InternalOwner; } }
        NRTUser INRTPage2.Owner { get { return InternalOwner; } }
        NRTUser INRTFolder.Owner { get { return InternalOwner; } }
        NRTUser INRTFolder2.Owner { get { return InternalOwner; } }
        NRTUser INRTFolder3.Owner { get { return InternalOwner; } }
        /// <summary>
        /// All five Rules implementations return the same InternalRules object cast to NRTRules.
        /// </summary>
        NRTRules INRTPage.Rules
        {
            get
            {
                // INRTPage.Rules
                return (NRTRules)InternalRules;
            }
        }
        NRTRules INRTPage2.Rules
        {
            get
            {
                return (NRTRules)InternalRules;
            }
        }
        NRTRules INRTFolder3.Rules
        {
            get
            {
                return (NRTRules)InternalRules;
            }
        }
        NRTRules INRTFolder2.Rules
        {
            get
            {
                return (NRTRules)InternalRules;
            }
        }
        NRTRules INRTFolder.Rules
        {
            get
            {
                // INRTFolder.Rules
                return (NRTRules)InternalRules;
            }
        }
        /// <summary>
        /// Both LogEvent implementations pass their arguments unchanged to InternalLogEvent.
        /// </summary>
        void INRTPage.LogEvent(NRTRuleEventType evntType, string customData)
        {
            InternalLogEvent(evntType, customData);
        }
        void INRTPage2.LogEvent(NRTRuleEventType evntType, string customData)
        {
            InternalLogEvent(evntType, customData);
        }
        bool INRTPage.IsOperationAllowed(PageOperation TheOperation)
        {
            // Every listed case and the default return false, so no page operation is reported as
            // allowed; INRTPage2 forwards here, so changing a case affects both interfaces.
            switch (TheOperation)
            {
                case PageOperation.imPgCopyContents:
                    return false;
                case PageOperation.imPgCreateFolder:
                    return false;
                case PageOperation.imPgDelete:
                    return false;
                case PageOperation.imPgDocCreateDoc:
                    return false;
                case PageOperation.imPgDocCreateVersion:
                    return false;
                case PageOperation.imPgDocRouteFor:
                    return false;
                case PageOperation.imPgDocRouteForTransient:
                    return false;
                case PageOperation.imPgDocSetClass:
                    return false;
                case PageOperation.imPgProfileDoc:
                    return false;
                default:
                    return false;
            }
        }

        bool INRTPage2.IsOperationAllowed(PageOperation TheOperation)
        {
            // The cast to INRTPage is what reaches the explicit implementation above; an explicit
            // interface member cannot be called on this directly.
            return ((INRTPage) this).IsOperationAllowed(TheOperation);
        }

        IOSWorkspace IOSFolder.Workspace { get { return InternalPage; } }
        /// <summary>
        /// Casting InternalParent through object compiles whatever its declared type is; a null
        /// parent stays null, while a parent that lacks the target interface throws
        /// InvalidCastException.
        /// </summary>
        IOSFolder IOSFolder.Parent { get { return (IOSFolder)(object)InternalParent; } }
        INRTFolder INRTFolder3.Parent { get { return (INRTFolder)(object)InternalParent; } }
        INRTFolder INRTFolder2.Parent { get { return (INRTFolder)(object)InternalParent; } }
        INRTFolder INRTFolder.Parent { get { return (INRTFolder)(object)InternalParent; } }
        /// <summary>
        /// Read from the profile attribute table on each access, so it needs m_Profile set and
        /// throws InvalidCastException if the stored attribute is not a DocumentClass.
        /// </summary>
        public DocumentClass InternalSubClass
        {
            get
            {
                return (DocumentClass)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileSubClass);
            }
        }
        public IManDocumentClass SubClass
        {
            get { return InternalSubClass; }
            set { }
        }
        string IOSWorkspace.SubClass
        {
            // Unlike the object-returning forms, this one dereferences Name, so a null subclass
            // attribute throws NullReferenceException here instead of returning null.
            get { return InternalSubClass.Name; }
            set { }
        }
        NRTDocumentClass INRTPage.SubClass
        {
            get
            {
                return InternalSubClass;
            }
            set { }
        }
        NRTDocumentClass INRTPage2.SubClass
        {
            get
            {
                return InternalSubClass;
            }
            set { }
        }
        public void let_SubClass(IManDocumentClass pVal)
        {
            throw new NotImplementedException();
        }

        void INRTPage2.let_SubClass(NRTDocumentClass pVal)
        {
            throw new NotImplementedException();
        }

        void INRTPage.let_SubClass(NRTDocumentClass pVal)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Shared accessor through which the attribute get and set methods further down reach the
        /// profile.
        /// </summary>
        internal Profile InternalProfile { get { return this.m_Profile; } }
        public IManProfile Profile { get { return InternalProfile; } }

        public DocumentClass InternalClass
        {
            get
            {
                return (DocumentClass)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileClass);
            }
        }
        public IManDocumentClass Class
        {
            get { return InternalClass; }
            set { }
        }
        /// <summary>
        /// Returns only the class name string and dereferences InternalClass, so it throws when the
        /// class attribute is null.
        /// </summary>
        public string DocumentClass
        {
            get { return InternalClass.Name; }
            set { }
        }
        NRTDocumentClass INRTPage.Class
        {
            get
            {
                return (NRTDocumentClass)InternalClass;
            }
            set { }
        }
        NRTDocumentClass INRTPage2.Class
        {
            get
            {
                return (NRTDocumentClass)InternalClass;
            }
            set { }
        }
        public void let_Class(IManDocumentClass cls)
        {
            throw new NotImplementedException();
        }

        void INRTPage.let_Class(NRTDocumentClass cls)
        {
            throw new NotImplementedException();
        }

        void INRTPage2.let_Class(NRTDocumentClass cls)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// All three AdditionalProperties forms return the same InternalAdditionalProperties cast
        /// to NRTAdditionalProperties.
        /// </summary>
        NRTAdditionalProperties INRTFolder3.AdditionalProperties
        {
            get
            {
                return (NRTAdditionalProperties)InternalAdditionalProperties;
            }
        }
        NRTAdditionalProperties INRTFolder2.AdditionalProperties
        {
            get
            {
                return (NRTAdditionalProperties)InternalAdditionalProperties;
            }
        }
        NRTAdditionalProperties INRTFolder.AdditionalProperties
        {
            get
            {
                return (NRTAdditionalProperties)InternalAdditionalProperties;
            }
        }
        /// <summary>
        /// Every Type form below reads this one attribute; the string form returns its Name and so
        /// throws when the attribute is null.
        /// </summary>
        public DocumentType InternalDocumentType
        {
            get
            {
                return (DocumentType)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileType);
            }
        }
        public IManDocumentType Type
        {
            get { return InternalDocumentType; }
            set { }
        }
        public void let_Type(IManDocumentType pVal)
        {
            throw new NotImplementedException();
        }
        string IOSWorkspace.Type
        {
            get { return InternalDocumentType.Name; }
            set { }
        }
        NRTDocumentType INRTPage.Type
        {
            get
            {
                return (NRTDocumentType)InternalDocumentType;
            }
            set { }
        }
        void INRTPage.let_Type(NRTDocumentType pVal)
        {
            throw new NotImplementedException();
        }
        NRTDocumentType INRTPage2.Type
        {
            get
            {
                return (NRTDocumentType)InternalDocumentType;
            }
            set { }
        }
        void INRTPage2.let_Type(NRTDocumentType pVal)
        {
            throw new NotImplementedException();
        }
        public DateTime InternalCreationDate
        {
            get
            {
                // The creation date is held as text: the attribute is cast to string and parsed
                // with DateTime.Parse under the current culture, so text in another format throws
                // FormatException.
                return DateTime.Parse((string)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileDateCreated));
            }
        }
        public DateTime CreationDate { get { return InternalCreationDate; } }
        string IOSWorkspace.CreationDate
        {
            get
            {
                // This form skips parsing and returns the attribute's own ToString, which also
                // throws when the attribute is null.
                return m_Profile.GetAttributeByID(imProfileAttributeID.imProfileDateCreated) .ToString();
            }
        }
        public DateTime InternalDateModified
        {
            get
            {
                // Unlike the creation date, this attribute is unboxed straight to DateTime, so it
                // must already hold a DateTime; the string form formats it with the current
                // culture.
                return (DateTime)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileDateModified);
            }
        }
        string IOSWorkspace.DateModified { get { return this.InternalDateModified.ToString(); } }
        public DateTime DateModified { get { return this.InternalDateModified; } }

        public User InternalLastUser
        {
            get
            {
                return (User)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileLastUser);
            }
        }
        public IManUser LastUser { get { return InternalLastUser; } }
        NRTUser INRTPage.LastUser { get { return InternalLastUser; } }
        NRTUser INRTPage2.LastUser { get { return InternalLastUser; } }
        /// <summary>
        /// Always null; casting null to either history list interface keeps it null, so all three
        /// HistoryList forms return null.
        /// </summary>
        public object InternalHistoryList { get { return null; } }
        public IManHistoryList HistoryList { get { return (IManHistoryList)InternalHistoryList; } }
        NRTHistoryList INRTPage.HistoryList
        {
            get
            {
                return (NRTHistoryList)InternalHistoryList;
            }
        }
        NRTHistoryList INRTPage2.HistoryList
        {
            get
            {
                return (NRTHistoryList)InternalHistoryList;
            }
        }
        public object InternalNoteFolders { get { throw new NotImplementedException(); } }
        public IManNoteFolders NoteFolders { get { return (IManNoteFolders)InternalNoteFolders; } }
        string IOSFolder.View { get { return InternalView; } }
        EffectiveAccess IOSFolder.EffectiveAccess { get { return InternalEffectiveAccess; } }
        /// <summary>
        /// The effective access value is converted to AccessRight by a plain cast, without any
        /// mapping between the two.
        /// </summary>
        public AccessRight EffectiveRights { get { return (AccessRight)InternalEffectAccessAsAccessRight; } }
        bool IOSFolder.Hidden { get { return InternalHidden; } }
        string IOSFolder.Path { get { return InternalPath; } }
        /// <summary>
        /// Returns false for any workspace operation.
        /// </summary>
        public bool IsWorkspaceOperationAllowed(imWorkspaceOperation TheOperation)
        {
            return false;
        }
        public void UpdateAll(string @file, ref object errors)
        {
            throw new NotImplementedException();
        }
        public IManProfileUpdateResult UpdateAllWithResults(string @file)
        {
            throw new NotImplementedException();
        }
        void INRTPage.Update(string Path, PageUpdateOptions options, ref object errors)
        {
            throw new NotImplementedException();
        }
        void INRTPage2.Update(string Path, PageUpdateOptions options, ref object errors)
        {
            throw new NotImplementedException();
        }
        public void GetCopy(string Path)
        {
            throw new NotImplementedException();
        }
        public object InternalEventFolders { get { throw new NotImplementedException(); } }
        public IManEventFolders EventFolders { get { return (IManEventFolders)InternalEventFolders; } }
        NRTEventFolders INRTPage.EventFolders { get { return (NRTEventFolders)InternalEventFolders; } }
        NRTEventFolders INRTPage2.EventFolders { get { return (NRTEventFolders)InternalEventFolders; } }
        /// <summary>
        /// WorkspaceID and PageID both return InternalFolderID, the same id that forms the moniker.
        /// </summary>
        public int WorkspaceID { get { return InternalFolderID; } }
        public int PageID { get { return InternalFolderID; } }
        /// <summary>
        /// A new Tabs object is created on every read, so two reads return different instances and
        /// nothing set on one is seen through the other.
        /// </summary>
        public Tabs InternalTabs { get { return new Tabs(); } }
        public IManTabs Tabs { get { return (IManTabs)(object)InternalTabs; } }
        public User InternalInUseBy
        {
            get
            {
                return (User)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileInUseBy);
            }
        }
        public IManUser InUseBy { get { return InternalInUseBy; } }
        NRTUser INRTPage.InUseBy { get { return InternalInUseBy; } }
        NRTUser INRTPage2.InUseBy { get { return InternalInUseBy; } }
        public string InternalSubType
        {
            get
            {
                // Cast to string, so a non-string value in this attribute throws
                // InvalidCastException.
                return (string)m_Profile.GetAttributeByID(imProfileAttributeID.imImpPltDocSubType);
            }
        }
        public string SubType { get { return InternalSubType; } set { } }
        /// <summary>
        /// All setter forms converge here and write through InternalProfile.
        /// </summary>
        public void InternalSetAttributeByID(imProfileAttributeID Attribute, Object val)
        {
            InternalProfile.SetAttributeByID(Attribute, val);
        }
        public void SetAttributeByID(imProfileAttributeID Attribute, Object val)
        {
            InternalSetAttributeByID(Attribute, val);
        }
        public void SetAttributeValueByID(AttributeID idx, object newVal)
        {
            // The AttributeID is converted to imProfileAttributeID by its underlying value, so the
            // same number must name the intended attribute in both enums.
            InternalSetAttributeByID((imProfileAttributeID)idx, newVal);
        }
        public imWorkspaceSubtype SubTypeEnum
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public IManLinkListFolders LinkListFolders { get { throw new NotImplementedException(); } }
        public IManMessageFolders MessageFolders { get { throw new NotImplementedException(); } }

        public int InternalSize
        {
            get
            {
                // Unboxes to int, so the attribute must hold a boxed Int32; any other numeric type
                // throws InvalidCastException.
                return (int)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileSize);
            }
        }
        public int Size { get { return InternalSize; } }
        public void AddToRecentWorkspaces()
        {
            // no-op
        }
        public object InternalTaskFolders { get { throw new NotImplementedException(); } }
        public IManTaskFolders TaskFolders { get { return (IManTaskFolders)InternalTaskFolders; } }
        NRTTaskFolders INRTPage.TaskFolders { get { return (NRTTaskFolders)InternalTaskFolders; } }
        NRTTaskFolders INRTPage2.TaskFolders { get { return (NRTTaskFolders)InternalTaskFolders; } }
        public IManConnectorFolders ConnectorFolders { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Each read calls WorkspaceSubfolders.GetFor(this); the INRTPage and INRTPage2 forms make
        /// the same call.
        /// </summary>
        public IManDocumentFolders DocumentFolders { get { return WorkspaceSubfolders.GetFor(this); } }
        NRTFolders INRTPage.DocumentFolders { get { return WorkspaceSubfolders.GetFor(this); } }
        NRTFolders INRTPage2.DocumentFolders { get { return WorkspaceSubfolders.GetFor(this); } }

        #region IManProfiledFolder

        private object InternalGetAttributeByID(imProfileAttributeID Attribute)
        {
            // The owner is answered from InternalOwner instead of the profile, keeping this
            // attribute consistent with the Owner properties; every other id is read from
            // InternalProfile.
            if (Attribute == imProfileAttributeID.imProfileOwner)
            {
                return InternalOwner;
            }
            else
            {
                return InternalProfile.GetAttributeByID(Attribute);
            }
        }

        /// <summary>
        /// The value form has no owner special case and always asks the profile.
        /// </summary>
        private object InternalGetAttributeValueByID(imProfileAttributeID Attribute)
        {
            return InternalProfile.GetAttributeValueByID(Attribute);
        }

        public object GetAttributeByID(imProfileAttributeID Attribute)
        {
            return InternalGetAttributeByID(Attribute);
        }

        public object GetAttributeValueByID(imProfileAttributeID Attribute)
        {
            return InternalGetAttributeValueByID(Attribute);
        }

        /// <summary>
        /// INRTPage maps to the attribute form with the owner special case, while INRTPage2 maps to
        /// the value form, so the same index can yield different results through the two
        /// interfaces.
        /// </summary>
        object INRTPage.GetAttributeByID(AttributeID idx)
        {
            return InternalGetAttributeByID((imProfileAttributeID)idx);
        }
        object INRTPage2.GetAttributeByID(AttributeID idx)
        {
            return this.InternalGetAttributeValueByID((imProfileAttributeID)idx);
        }
        #endregion
        public INRTReferenceFolders ReferenceFolders { get { throw new NotImplementedException(); } }
        public NRTDiscussionFolders DiscussionFolders { get { throw new NotImplementedException(); } }
        public INRTIssueFolders IssueFolders { get { throw new NotImplementedException(); } }
        public INRTLinkFolders LinkFolders { get { throw new NotImplementedException(); } }
        public NRTUsers ExplicitUserGrants { get { throw new NotImplementedException(); } }
        public NRTUsers ConsolidatedUserGrants { get { throw new NotImplementedException(); } }
        public NRTGroups ExplicitGroupGrants { get { throw new NotImplementedException(); } }
        /// <summary>
        /// The cast through object compiles whatever InternalContents is declared as and throws at
        /// run time if the object lacks IOSContents.
        /// </summary>
        public IOSContents Contents { get { return (IOSContents)(object)this.InternalContents; } }
        public IOSFolders SubFolders { get { return this.InternalSubfolders; } }
        /// <summary>
        /// Every Database form returns the same InternalDatabase object.
        /// </summary>
        public IOSDatabase Database { get { return this.InternalDatabase; } }
        INRTDatabase INRTFolder.Database { get { return this.InternalDatabase; } }
        INRTDatabase INRTFolder2.Database { get { return this.InternalDatabase; } }
        INRTDatabase INRTFolder3.Database { get { return this.InternalDatabase; } }
        INRTDatabase INRTPage.Database { get { return this.InternalDatabase; } }
        INRTDatabase INRTPage2.Database { get { return this.InternalDatabase; } }
        /// <summary>
        /// Every Security form casts the same InternalSecurity object to the interface it is
        /// declared with.
        /// </summary>
        INRTSecurity INRTPage.Security { get { return (INRTSecurity)InternalSecurity; } }
        INRTSecurity INRTPage2.Security { get { return (INRTSecurity)InternalSecurity; } }
        INRTSecurity INRTFolder.Security { get { return (INRTSecurity)InternalSecurity; } }
        INRTSecurity INRTFolder2.Security { get { return (INRTSecurity)InternalSecurity; } }
        INRTSecurity INRTFolder3.Security { get { return (INRTSecurity)InternalSecurity; } }
        IManSecurity IManWorkspace.Security { get { return (IManSecurity)InternalSecurity; } }
        IManSecurity IManProfiledFolder.Security { get { return (IManSecurity)InternalSecurity; } }
        IManSecurity IManTab.Security { get { return (IManSecurity)InternalSecurity; } }
    }
}
