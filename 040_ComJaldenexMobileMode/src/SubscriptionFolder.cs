/*
 * Provides a user's subscription folder, backed by an offsite project row and exposed to COM
 * through folder and subscription-folder interfaces. The project overload of GetFor derives a
 * moniker from the database moniker and project ID and can evict that moniker from the session
 * cache. It then reuses a cached instance, or creates one, fills it via SetTo and marks it as a
 * search. The database overload memoizes the folder on the database. It loads the current user's
 * subscription project row and stores the result in database.InternalSubscriptionFolder. The
 * interface members read the inherited Internal* state.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode {
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]


    // COM Default Member
    [DefaultMember("Name")]

    [Serializable]
    public partial class SubscriptionFolder : OSFolder, IOSFolder, IManSubscriptionFolder, INRTFolder2 {
        public new static IManObjectTypeClass ObjectTypeClass { get { return s_Type; } }

        /// <summary>
        /// Runs before any instance exists, so s_Type is set before the constructor passes it to
        /// the base.
        /// </summary>
        static SubscriptionFolder() {
          // Setup the Infrastructure Data
          s_Type = new IManObjectTypeClass( imObjectType.imSubscriptionFolder, imObjectType.imNRTNrtFolder );
        }

        // Private Constructors
        private SubscriptionFolder(Database db, int FolderID,
                                            FolderOpsBase ops )
            : base( s_Type, db, GetMonikerFor( db, FolderID), FolderID, ops) {
            // The base call computed the moniker from db and FolderID, so it matches the key
            // GetFor looks up in the cache.
            SetInitialized();
        }
        
        // STatic Helpers
        public new static string GetMonikerFor( Database db, int folderid ) {
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            // Database moniker DB and folder 7 yield DB!SubscriptionFolder:7:; the tag keeps it
            // distinct from a shortcut folder with the same ID.
            s.AppendFormat("{0}!SubscriptionFolder:{1}:", db.Moniker, folderid);
            return( s.ToString() );
        }

        public static SubscriptionFolder GetFor( Database db, DORVIZO_PROJECTS offsiteProject, bool forceRefresh ) {
            // Non-integer PRJ_ID text makes int.Parse throw before the cache is touched.
            string moniker = GetMonikerFor( db, int.Parse( offsiteProject.PRJ_ID.ToString() ) );
            
            if( forceRefresh ) {
                db.Sessioned.DMS.Cache.Remove( moniker );
            }

            DMS session = db.InternalSession.InternalDMS;
            SubscriptionFolder folder = (SubscriptionFolder) db.Sessioned.DMS.Cache.Request( moniker );
            // Only a newly built folder gets SetTo and InternalIsSearch; a cached one is returned
            // unchanged, so forceRefresh is needed to rebuild from a changed row.
            if( folder == null ) {
                folder = new SubscriptionFolder( db, int.Parse( offsiteProject.PRJ_ID.ToString()), new SIDedFolderOps() );
                folder.SetTo(offsiteProject);
                folder.InternalIsSearch = true;
            }
            return ( folder );

        }

        public static SubscriptionFolder GetFor( Database database ) {
            SubscriptionFolder folder = database.InternalSubscriptionFolder;

            // Once stored on the database, later calls skip the query entirely.
            if ( folder != null ) {
                return folder;
            }

            DORVIZO_PROJECTS offsiteProject = ImanDbUtils.getSubscriptionFolder( database.Name, database.InternalSession.UserID );

            // No row means this user has no subscription folder; null is returned and nothing is
            // stored, so the next call queries again.
            if ( offsiteProject == null ) {
                return null;
            }

            bool forceRefresh = false;
            // The result is cast to SubscriptionFolder, so a different folder kind from
            // OSFolder.GetFor throws InvalidCastException.
            folder = (SubscriptionFolder) OSFolder.GetFor( database, offsiteProject, forceRefresh );
            database.InternalSubscriptionFolder = (SubscriptionFolder) folder;

            return database.InternalSubscriptionFolder;
        }
        #region IManFolder Members

        /// <summary>
        /// The Owner setters cast to User, so an owner from another implementation throws
        /// InvalidCastException.
        /// </summary>
        IManUser IManFolder.Owner { get { return( InternalOwner ); } set { InternalOwner = (User) value; } }
        IManFolder IManFolder.Parent { get { return( (IManFolder) InternalParent ); } }
        IManRules IManFolder.Rules { get { return( (IManRules) InternalRules ); } }
        IManSecurity IManFolder.Security { get { return( (IManSecurity) InternalSecurity ); } }
        bool INRTFolder2.IsContentSearch { get { return( InternalIsContentSearch ); } }


        #endregion

        #region IOSFolder

        IOSContents IOSFolder.Contents { get { return( (IOSContents) InternalContents ); } }
        IOSFolders IOSFolder.SubFolders { get { return( InternalSubfolders ); } }

        IOSDatabase IOSFolder.Database { get { return( InternalDatabase ); } }
        string IOSFolder.Description { get { return( InternalDescription ); } }
        string IOSFolder.EmailPrefix { get { return( InternalEmailPrefix ); } }
        string IOSFolder.Name { get { return( InternalName ); } }
        IOSUser IOSFolder.Owner { get { return( InternalOwner ); } set { InternalOwner = (User) value; } }
        IOSWorkspace IOSFolder.Workspace { get { return( InternalPage ); } }
        IOSFolder IOSFolder.Parent { get { return( (IOSFolder) InternalParent ); } }
        string IOSFolder.View { get { return( InternalView ); } }
        EffectiveAccess IOSFolder.EffectiveAccess { get { return( InternalEffectiveAccess ); } }
        bool IOSFolder.Hidden { get { return( InternalHidden ); } }
        string IOSFolder.Path { get { return( InternalPath ); } }

        #endregion

        #region IManSubscriptionFolder Members

        IManUser IManSubscriptionFolder.Owner {
            get {
                return( InternalOwner );
            }
            set {
               InternalOwner = (User) value;
            }
        }
        public IManFolders FindRootSubscriptionFoldersNotSubscribedTo(
            ManStrings DatabaseNames,
            IManSubscriptionFolderSearchParameters SearchParms
        ) {
            // Always throws; this search is not available on this folder.
            throw new System.NotSupportedException();
        }

        IManDatabase IManSubscriptionFolder.Database {
            get { return( InternalDatabase ); }
        }
        IManFolder IManSubscriptionFolder.Parent {
            get { return( (IManFolder) InternalParent ); }
        }
        IManRules IManSubscriptionFolder.Rules {
            // Delegates through the explicit IManFolder.Rules, so both interfaces return the same
            // InternalRules object.
            get { return ( (IManFolder) this ).Rules ; }
        }
        #endregion

        #region INRTFolder Members

        /// <summary>
        /// These public members read the same internal state as the explicit interface versions
        /// above, so both agree.
        /// </summary>
        public NRTAdditionalProperties AdditionalProperties {
            get { return ( NRTAdditionalProperties ) InternalAdditionalProperties; }
        }

        public INRTDatabase Database {
            get { return InternalDatabase ; }
        }

        public NRTUser Owner {
            get { return InternalOwner ; }
        }

        public INRTFolder Parent {
            get { return ( INRTFolder ) InternalParent ; }
        }

        public NRTRules Rules {
            get { return ( NRTRules ) InternalRules ; }
        }

        public INRTSecurity Security {
            get { return ( INRTSecurity ) InternalSecurity ; }
        }
        #endregion
    }
}
