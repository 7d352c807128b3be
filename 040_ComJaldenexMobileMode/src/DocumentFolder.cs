/*
 * Represents an ordinary document folder whose data comes from a project row in the offline store,
 * looked up by folder ID. The ID-based GetFor fetches that row and hands it to the row-based
 * GetFor. That overload builds the moniker, optionally drops the cached entry, and returns the
 * cached folder or creates one with folder operations and fills it from the row. The explicit
 * interface properties forward to the Internal members inherited from OSFolder, so each interface
 * view of the folder reports the same state.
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
    public class DocumentFolder : OSFolder, INRTFolder, IManFolder, IManObject, IManDocumentFolder, INRTFolder2, INRTFolder3, NRTFolder, IOSFolder
    {
        #region Declarations
        /// <summary>
        /// Shared by every DocumentFolder: the documents-folder type, paired with the plain folder
        /// type in the array, set once in the static constructor.
        /// </summary>
        static IManObjectTypeClass s_Type;
        #endregion

        #region Constructors, Statics
        static DocumentFolder()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imOBJECT_TYPE_FOLDER_DOCS, new imObjectType[] { imObjectType.imOBJECT_TYPE_FOLDER });
        }

        /// <summary>
        /// Exposes the same shared type object that every instance is built with.
        /// </summary>
        public static IManObjectTypeClass ObjectTypeClass
        {
            get { return s_Type; }
        }

        /// <summary>
        /// Private, so instances come only from GetFor; all arguments go to OSFolder, and
        /// SetInitialized runs after that base construction has finished.
        /// </summary>
        private DocumentFolder(Database db, bool IsRoot, string mk, int FolderID, FolderOpsBase ops)
            : base(s_Type, db, IsRoot, mk, FolderID, ops)
        {
            SetInitialized();
        }

        public static string GetMonikerFor(Database db, int folderid)
        {
            StringBuilder b = new StringBuilder();
            // Example: database moniker M and folder 42 give "M!Folder:ordinary,42:"; the
            // row-based GetFor builds this same string from PRJ_ID, so both paths use one cache
            // key.
            b.AppendFormat("{0}!Folder:ordinary,{1}:", db.Moniker, folderid);
            return b.ToString();
        }

        public static DocumentFolder GetFor(Database database, bool IsRoot, int folderid)
        {
            // The row is looked up by database name and folder ID; a null result means no such
            // folder and ends the call with an exception naming the ID and the database.
            Com.Jaldenex.MobileMode.Db.DORVIZO_PROJECTS offsiteProject = Com.Jaldenex.MobileMode.OffSite.ImanDbUtils.getFolder(database.Name, folderid);
            if (offsiteProject == null) 
                throw new Exception(MMR.CannotFindDocFolderInDb + folderid + " " + database.Name);
            // This path never forces a refresh, so a folder already in the cache is returned as it
            // is.
            Boolean forceRefresh = false;
            return DocumentFolder.GetFor(database, offsiteProject, forceRefresh);
        }

        #endregion

        /// <summary>
        /// Returns the cached folder for the row's PRJ_ID or builds and fills a new one; with
        /// forceRefresh true the cache entry is removed first, so a new folder is built from the
        /// given row instead of reusing the old one.
        /// </summary>
        public static DocumentFolder GetFor(Database database, Com.Jaldenex.MobileMode.Db.DORVIZO_PROJECTS offsiteProject, Boolean forceRefresh)
        {
            // PRJ_ID is turned into text and parsed back, so a value that is not numeric or lies
            // outside the Int32 range throws here.
            string mk = GetMonikerFor(database, Int32.Parse(offsiteProject.PRJ_ID.ToString()));

            if (forceRefresh)
            {
                database.Sessioned.DMS.Cache.Remove(mk);
            }

            Session internalSession = database.InternalSession;
            DMS internalDMS     = internalSession.InternalDMS;

            // The explicit cast throws if this moniker is cached with an object of another type.
            DocumentFolder MyObject = (DocumentFolder)database.Sessioned.DMS.Cache.Request(mk);

            if (MyObject == null)
            {
                // New folders are always non-root and use SIDedFolderOps; SetTo fills their state
                // from the row before they are returned.
                MyObject = new DocumentFolder(database, false, mk, Int32.Parse(offsiteProject.PRJ_ID.ToString()), new SIDedFolderOps()); //i.e. the Ops that DocumentFolder is going to use
                MyObject.SetTo(offsiteProject);
            }

            return MyObject;
        }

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

        IOSDatabase IOSFolder.Database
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

        IOSFolder IOSFolder.Parent
        {
            get { return (IOSFolder)this.InternalParent; }
        }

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

        IOSUser IOSFolder.Owner
        {
            get { return InternalOwner; }
            // The setter casts to User, so any other IOSUser implementation throws
            // InvalidCastException.
            set { InternalOwner = (User)value; }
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
        /// Public rather than explicit, so callers reach Contents and SubFolders without going
        /// through an interface.
        /// </summary>
        public IOSContents Contents
        {
            get { return (IOSContents)InternalContents; }
        }

        public IOSFolders SubFolders
        {
            get { return InternalSubfolders; }
        }

        /// <summary>
        /// The workspace view maps to InternalPage.
        /// </summary>
        IOSWorkspace IOSFolder.Workspace
        {
            get { return InternalPage; }
        }
        EffectiveAccess IOSFolder.EffectiveAccess
        {
            get { return InternalEffectiveAccess; }
        }
        String IOSFolder.Path
        {
            get { return InternalPath; }
        }

        #endregion
    }
}
