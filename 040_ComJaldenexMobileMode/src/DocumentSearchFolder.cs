/*
 * Represents a document search folder built from a project row of the offline store and kept in
 * the session DMS cache under its own moniker form, which differs from that of ordinary folders.
 * GetFor parses the row's PRJ_ID, can drop the cached entry first, and on a miss creates the
 * folder, fills it from the row and flags it as a search. The explicit interface members forward
 * to the Internal state inherited from OSFolder, so the IMan, INRT and IOS views report the same
 * data.
 */
namespace Com.Jaldenex.MobileMode
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Com.Jaldenex.WorkSite.weldaVo;
    using Com.Jaldenex.MobileMode.Interfaces;

    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch), DefaultMember("Name"), Serializable]
    public class DocumentSearchFolder : OSFolder, INRTFolder, IManFolder, IManObject, INRTFolder2, INRTFolder3, NRTFolder, IOSFolder, IManDocumentSearchFolder
    {
        #region Declarations
        /// <summary>
        /// Shared by every DocumentSearchFolder: the document-search-folder type paired with the
        /// plain folder type, set once in the static constructor.
        /// </summary>
        static IManObjectTypeClass s_Type;
        #endregion

        #region Constructors, Statics
        static DocumentSearchFolder()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imOBJECT_TYPE_FOLDER_DOC_SEARCH, new imObjectType[] { imObjectType.imOBJECT_TYPE_FOLDER });
        }

        /// <summary>
        /// Exposes the same shared type object that every instance is built with.
        /// </summary>
        public static IManObjectTypeClass ObjectTypeClass
        {
            get { return s_Type; }
        }

        /// <summary>
        /// Private, so instances come only from GetFor; unlike DocumentFolder it computes its own
        /// moniker from the ID, takes no root flag, and marks itself initialized after base
        /// construction.
        /// </summary>
        private DocumentSearchFolder(Database db, int FolderID, FolderOpsBase ops)
            : base(s_Type, db, GetMonikerFor(db, FolderID), FolderID, ops)
        {
            SetInitialized();
        }

        public static string GetMonikerFor(Database db, int folderid)
        {
            StringBuilder b = new StringBuilder();
            // Example: moniker M and folder 7 give "M!DocumentSearchFolder:7:", so a search folder
            // and an ordinary folder with the same ID use different cache keys.
            b.AppendFormat("{0}!DocumentSearchFolder:{1}:", db.Moniker, folderid);
            return b.ToString();
        }

        /// <summary>
        /// With forceRefresh true the cache entry is removed first, so a new instance is built from
        /// the given row instead of the cached one being returned.
        /// </summary>
        public static DocumentSearchFolder GetFor(Database database, Com.Jaldenex.MobileMode.Db.DORVIZO_PROJECTS offsiteProject, Boolean forceRefresh)
        {
            // PRJ_ID is turned into text and parsed, so a value that is not numeric or overflows
            // Int32 throws here.
            string mk = GetMonikerFor(database, Int32.Parse(offsiteProject.PRJ_ID.ToString()));

            if (forceRefresh)
            {
                database.Sessioned.DMS.Cache.Remove(mk);
            }
            Session internalSession = database.InternalSession;
            DMS internalDMS = internalSession.InternalDMS;
            // The explicit cast throws if the moniker is cached with an object of another type.
            DocumentSearchFolder MyObject = (DocumentSearchFolder)database.Sessioned.DMS.Cache.Request(mk);

            if (MyObject == null)
            {
                // The ID is parsed again here, and the constructor rebuilds the moniker from it,
                // giving the same key as mk.
                MyObject = new DocumentSearchFolder(database, Int32.Parse(offsiteProject.PRJ_ID.ToString()), new SIDedFolderOps());
                MyObject.SetTo(offsiteProject);
                // Set after SetTo has filled the row data, and only for newly built instances; a
                // cached folder is returned without this step.
                MyObject.InternalIsSearch = true;
            }

            return MyObject;
        }
        #endregion

        #region IManDocumentSearchFolder

        /// <summary>
        /// The setter casts to User, so any other IManUser implementation throws
        /// InvalidCastException.
        /// </summary>
        IManUser IManFolder.Owner
        {
            get { return InternalOwner; }
            set { InternalOwner = (User)value; }
        }

        /// <summary>
        /// Forwards to InternalParent and casts it to IManFolder, which throws if the parent does
        /// not implement it.
        /// </summary>
        IManFolder IManFolder.Parent
        {
            get { return (IManFolder)InternalParent; }
        }

        public IManFolderSearchParameters FolderSearchParameters
        {
            get { return null; }
        }

        public ManStrings DatabaseNames
        {
            get { return null; }
        }

        public Boolean AllDatabases
        {
            get { return false; }
            set { }
        }

        public IManQuery ProfileSearchParameters2
        {
            get { return null; }
        }

        public IManProfileSearchParameters ProfileSearchParameters
        {
            get { return null; }
        }

        #endregion

        #region INRT/IMan/IOS Folder Implementations

        /// <summary>
        /// Each Security view casts the shared InternalSecurity, so the cast throws if that object
        /// does not implement INRTSecurity.
        /// </summary>
        INRTSecurity INRTFolder.Security
        {
            get { return (INRTSecurity)this.InternalSecurity; }
        }

        INRTSecurity INRTFolder2.Security
        {
            get { return (INRTSecurity)this.InternalSecurity; }
        }

        INRTSecurity INRTFolder3.Security
        {
            get { return (INRTSecurity)this.InternalSecurity; }
        }

        INRTDatabase INRTFolder.Database
        {
            get { return this.InternalDatabase; }
        }

        INRTDatabase INRTFolder2.Database
        {
            get { return this.InternalDatabase; }
        }

        INRTDatabase INRTFolder3.Database
        {
            get { return this.InternalDatabase; }
        }

        /// <summary>
        /// Every Parent view forwards to InternalParent and casts it to the interface that view
        /// asks for.
        /// </summary>
        INRTFolder INRTFolder2.Parent
        {
            get { return (INRTFolder)this.InternalParent; }
        }

        INRTFolder INRTFolder3.Parent
        {
            get { return (INRTFolder)this.InternalParent; }
        }

        INRTFolder INRTFolder.Parent
        {
            get { return (INRTFolder)this.InternalParent; }
        }

        /// <summary>
        /// All Owner views return the same InternalOwner.
        /// </summary>
        NRTUser INRTFolder.Owner
        {
            get { return this.InternalOwner; }
        }

        NRTUser INRTFolder2.Owner
        {
            get { return this.InternalOwner; }
        }

        NRTUser INRTFolder3.Owner
        {
            get { return InternalOwner; }
        }

        NRTRules INRTFolder3.Rules
        {
            get { return (NRTRules)InternalRules; }
        }

        NRTRules INRTFolder2.Rules
        {
            get { return (NRTRules)InternalRules; }
        }

        NRTRules INRTFolder.Rules
        {
            get { return (NRTRules)InternalRules; }
        }

        NRTAdditionalProperties INRTFolder3.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)InternalAdditionalProperties; }
        }

        NRTAdditionalProperties INRTFolder2.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)InternalAdditionalProperties; }
        }

        NRTAdditionalProperties INRTFolder.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)InternalAdditionalProperties; }
        }

        /// <summary>
        /// Only the INRTFolder2 view exposes this flag, read from InternalIsContentSearch.
        /// </summary>
        bool INRTFolder2.IsContentSearch
        {
            get { return InternalIsContentSearch; }
        }

        /// <summary>
        /// Contents is cast to IOSContents, while subfolders and database are returned without a
        /// cast.
        /// </summary>
        IOSContents IOSFolder.Contents
        {
            get { return (IOSContents)InternalContents; }
        }

        IOSFolders IOSFolder.SubFolders
        {
            get { return InternalSubfolders; }
        }

        IOSDatabase IOSFolder.Database
        {
            get { return InternalDatabase; }
        }

        /// <summary>
        /// Description, email prefix, name, view, hidden state and path each forward to the
        /// matching Internal member.
        /// </summary>
        String IOSFolder.Description
        {
            get { return InternalDescription; }
        }

        String IOSFolder.EmailPrefix
        {
            get { return InternalEmailPrefix; }
        }

        String IOSFolder.Name
        {
            get { return InternalName; }
        }

        IOSUser IOSFolder.Owner
        {
            get { return InternalOwner; }
            // The setter casts to User, so any other IOSUser implementation throws
            // InvalidCastException.
            set { InternalOwner = (User)value; }
        }

        /// <summary>
        /// The workspace view maps to InternalPage.
        /// </summary>
        IOSWorkspace IOSFolder.Workspace
        {
            get { return InternalPage; }
        }

        IOSFolder IOSFolder.Parent
        {
            get { return (IOSFolder)InternalParent; }
        }

        string IOSFolder.View
        {
            get { return InternalView; }
        }

        EffectiveAccess IOSFolder.EffectiveAccess
        {
            get { return InternalEffectiveAccess; }
        }

        bool IOSFolder.Hidden
        {
            get { return InternalHidden; }
        }

        String IOSFolder.Path
        {
            get { return InternalPath; }
        }

        #endregion
    }
}
