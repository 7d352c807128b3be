/*
 * Builds folder-shortcut objects from offsite project rows and exposes them to COM under several
 * folder interfaces. GetFor with a folder ID loads the project row and hands it to the project
 * overload. That overload derives a cache moniker, can evict it, and either reuses the cached
 * instance or creates one and fills it via SetTo. The explicit interface members all read the same
 * inherited Internal* state, so every interface view reports the same values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode {
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]

    // COM Default Member
    [System.Reflection.DefaultMember("Name")]

    [Serializable]
    public partial class ShortcutFolder : OSFolder, IOSFolder, IManFolderShortcut, INRTFolder, INRTFolder2, INRTFolder3 {
        public new static IManObjectTypeClass ObjectTypeClass { get { return s_Type; } }

        /// <summary>
        /// Runs before any instance exists, so s_Type is set before the constructor passes it to
        /// the base; the descriptor pairs the shortcut folder kind with the NRT folder kind.
        /// </summary>
        static ShortcutFolder() {
          // Setup the Infrastructure Data
          s_Type = new IManObjectTypeClass( imObjectType.imNRTShortcutFolder, imObjectType.imNRTNrtFolder );
        }

        // Private Constructors
        private ShortcutFolder( Database db, bool IsRoot, string mk, int FolderID, FolderOpsBase ops )
            : base( s_Type, db, IsRoot, mk, FolderID, ops ) {
            // Runs after the base constructor has stored database, moniker, ID and ops, so the
            // instance is flagged initialized with that state in place.
            SetInitialized();
        }

        // Helpers
        public new static string GetMonikerFor( Database db, int folderid ) {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            // The moniker is the cache key: database moniker DB and folder 42 give
            // DB!ShortcutFolder:42:, and the ShortcutFolder tag keeps it apart from other folder
            // kinds with the same ID.
            s.AppendFormat("{0}!ShortcutFolder:{1}:", db.Moniker, folderid );
            return( s.ToString() );
        }
        public static ShortcutFolder GetFor( Database database, bool IsRoot, int folderid ) {
            DORVIZO_PROJECTS project = ImanDbUtils.getFolder( database.Name, folderid );

            // A missing row throws rather than returning null; the message appends the folder ID
            // and database name.
            if ( project == null ) {
                throw new System.Exception(MMR.CantFindShortcutFolder + folderid + " " + database.Name );  
            }
            return GetFor( database, project, false );
        }

        public static ShortcutFolder GetFor( Database database, DORVIZO_PROJECTS offsiteProject, bool forceRefresh ) {
            // PRJ_ID goes through its string form into int.Parse, so text that is not a 32-bit
            // integer throws before the cache is touched.
            string moniker = GetMonikerFor( database, int.Parse( offsiteProject.PRJ_ID.ToString() ) );
            
            if( forceRefresh ) {
                database.Sessioned.DMS.Cache.Remove( moniker );
            }

            ShortcutFolder folder = (ShortcutFolder) database.Sessioned.DMS.Cache.Request( moniker );
            // Only a new instance is filled from offsiteProject; a cache hit keeps its existing
            // state, which is why forceRefresh evicts the moniker first.
            if( folder == null ) {
                folder = new ShortcutFolder( database, false, moniker, int.Parse( offsiteProject.PRJ_ID.ToString() ), new SIDedFolderOps() );
                folder.SetTo(offsiteProject);
            }
            return ( folder );

        }

        #region IManFolderShortcut Members

        /// <summary>
        /// Each interface version has its own explicit member, all casting the same internal
        /// object, so COM callers see identical values whichever interface they hold.
        /// </summary>
        INRTSecurity INRTFolder.Security { get { return( (INRTSecurity) InternalSecurity ); } }
        INRTSecurity INRTFolder2.Security { get { return( (INRTSecurity) InternalSecurity ); } }
        INRTSecurity INRTFolder3.Security { get { return( (INRTSecurity) InternalSecurity ); } }

        INRTDatabase INRTFolder.Database { get { return( InternalDatabase ); } }
        INRTDatabase INRTFolder2.Database { get { return( InternalDatabase ); } }
        INRTDatabase INRTFolder3.Database { get { return( InternalDatabase ); } }
        IOSDatabase IOSFolder.Database { get { return( InternalDatabase ); } }

        INRTFolder INRTFolder2.Parent { get { return( (INRTFolder) InternalParent ); } }
        INRTFolder INRTFolder3.Parent { get { return( (INRTFolder) InternalParent ); } }
        INRTFolder INRTFolder.Parent { get { return( (INRTFolder) InternalParent ); } }
        IOSFolder IOSFolder.Parent { get { return( (IOSFolder) InternalParent ); } }

        NRTUser INRTFolder.Owner { get { return( InternalOwner ); } }
        NRTUser INRTFolder2.Owner { get { return( InternalOwner ); } }
        NRTUser INRTFolder3.Owner { get { return( InternalOwner ); } }
        /// <summary>
        /// The setter casts to User, so an IOSUser from any other implementation throws
        /// InvalidCastException.
        /// </summary>
        IOSUser IOSFolder.Owner { get { return( InternalOwner ); } set { InternalOwner = (User) value; } }


        NRTRules INRTFolder3.Rules { get { return( (NRTRules) InternalRules ); } }
        NRTRules INRTFolder2.Rules { get { return( (NRTRules) InternalRules ); } }
        NRTRules INRTFolder.Rules { get { return( (NRTRules) InternalRules ); } }

        NRTAdditionalProperties INRTFolder3.AdditionalProperties { get { return( (NRTAdditionalProperties) InternalAdditionalProperties ); } }
        NRTAdditionalProperties INRTFolder2.AdditionalProperties { get { return( (NRTAdditionalProperties) InternalAdditionalProperties ); } }
        NRTAdditionalProperties INRTFolder.AdditionalProperties { get { return( (NRTAdditionalProperties) InternalAdditionalProperties ); } }
        public IOSContents Contents { get { return( (IOSContents) InternalContents ); } }
        public IOSFolders SubFolders { get { return( InternalSubfolders ); } }


        IOSWorkspace IOSFolder.Workspace { get { return( InternalPage ); } }


        EffectiveAccess IOSFolder.EffectiveAccess { get { return( InternalEffectiveAccess ); } }

        string IOSFolder.Path { get { return( InternalPath ); } }

        #endregion
    }
}
