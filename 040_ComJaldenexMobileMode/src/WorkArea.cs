/*
 * Gives a session one shared work area and routes the lookup of its contained objects. GetFor
 * first asks the session's cache for the object under the session moniker plus "!WorkArea:", and
 * only builds a new WorkArea when the cache has none. A new WorkArea adds itself to that cache.
 * Moniker strings that extend past the work area are matched against the static helper table, and
 * each handler hands back a worklist, checked-out list, modified-documents list or user
 * preferences. The search methods and collection properties pass this work area to the
 * ContentsBase, FoldersBase and folder factories, which build the actual results.
 */
using System;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode
{
    [Serializable()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class WorkArea : IManObjectBase, IOSWorkArea, IOSWorkArea2, IManWorkArea
    {
        /// <summary>
        /// Shared shape of all four handlers: thisobj must be a WorkArea, or the cast throws
        /// InvalidCastException. An empty RemainingMoniker means the moniker stopped at the
        /// collection, so the collection itself is returned. Any remaining text is passed to that
        /// collection's ParseRemainingMoniker to find an object inside it. A null RemainingMoniker
        /// fails on Length.
        /// </summary>
        internal static object WorklistHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return ((WorkArea)thisobj).InternalWorklist;
            }
            return ((WorkArea)thisobj).InternalWorklist.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object CheckedOutListHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return ((WorkArea)thisobj).InternalCheckedOutList;
            }
            return ((WorkArea)thisobj).InternalCheckedOutList.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object ModifiedDocumentsHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return ((WorkArea)thisobj).InternalModifiedDocuments;
            }
            return ((WorkArea)thisobj).InternalModifiedDocuments.ParseRemainingMoniker(RemainingMoniker);
        }

        internal static object UserPreferencesHandler(object thisobj, string RemainingMoniker, string[] values)
        {
            if (RemainingMoniker.Length == 0)
            {
                return ((WorkArea)thisobj).InternalUserPreferences;
            }
            return ((WorkArea)thisobj).InternalUserPreferences.ParseRemainingMoniker(RemainingMoniker);
        }
        /// <summary>
        /// Private so that instances come only from GetFor. The object registers itself in the
        /// session's cache under its moniker before SetInitialized, which is what lets later GetFor
        /// calls with the same moniker find it.
        /// </summary>
        private WorkArea(MobileMode.Session sess, string mk)
            : base(s_Types, mk, s_OIDHelpers)
        {
            m_Sessioned = new MobileMode.Mixins.Sessioned(sess);
            m_Sessioned.DMS.Cache.Add(Moniker, this);
            SetInitialized();
        }

        /// <summary>
        /// s_Types and s_OIDHelpers are passed to the base constructor, and the static constructor
        /// fills them before the first instance is built. Each helper pairs a moniker fragment with
        /// the handler that resolves it.
        /// </summary>
        static WorkArea()
        {
            s_Types = new IManObjectTypeClass(WorkSite.weldaVo.imObjectType.IManWorkArea);

            s_OIDHelpers = new GetObjectByIDHelper[] {
                new GetObjectByIDHelper("!ModifiedDocuments", ModifiedDocumentsHandler),
                new GetObjectByIDHelper("!CheckedOutList:", CheckedOutListHandler),
                new GetObjectByIDHelper("!worklist:", WorklistHandler),
                new GetObjectByIDHelper("!UserPreferences", UserPreferencesHandler)
                };


        }

        internal ContentsBase InternalSearchDocuments(Strings dbs, SearchParameters sps)
        {
            return ContentsBase.GetForSearch(this, dbs, sps);
        }

        /// <summary>
        /// Both arguments are cast to their concrete classes, so an interface object from any other
        /// implementation throws InvalidCastException.
        /// </summary>
        public IOSContents SearchDocuments(IOSStrings DatabaseNames, IOSProfileSearchParameters sps)
        {
            return (IOSContents)InternalSearchDocuments((Strings)DatabaseNames, (SearchParameters)sps);
        }

        /// <summary>
        /// Runs a folder search over the listed databases through FoldersBase.GetForSearch, with
        /// this work area as the owner of the result.
        /// </summary>
        public FoldersBase InternalSearchFolders(ManStrings dblist, FolderSearchParameters parameters)
        {
            Strings incomingList = new Strings();
            foreach (string db in dblist)
            {
                incomingList.Add(db);
            }

            return MobileMode.FoldersBase.GetForSearch(this, dblist.ToStrings(), parameters);
        }

        /// <summary>
        /// The database list goes through Strings.GetFor and the parameters are cast to
        /// SearchParameters, then the call joins the same path as the public SearchDocuments.
        /// </summary>
        IManContents IManWorkArea.SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree)
        {
            return (IManContents)InternalSearchDocuments(Strings.GetFor(dblist), (SearchParameters)profparams);
        }

        IManFolders IManWorkArea.SearchFolders(ManStrings dblist, IManFolderSearchParameters parameters)
        {
            return MobileMode.FoldersBase.GetForSearch(this, dblist.ToStrings(), (FolderSearchParameters)parameters);
        }


        public IOSFolders SearchFolders(ManStrings dblist, IManFolderSearchParameters parameters)
        {
            return MobileMode.FoldersBase.GetForSearch(this, dblist.ToStrings(), (FolderSearchParameters)parameters);
        }

        /// <summary>
        /// Favorites and subscription folders both hang off the session's preferred database, which
        /// is the same object the two folder properties below read.
        /// </summary>
        internal void ClearSubscriptionAndFavoritesFolder()
        {
            m_Sessioned.Session.InternalPreferredDatabase.ClearSubscriptionAndFavoritesFolder();
        }

        #region Properties
        public UserPreferences InternalUserPreferences
        {
            get { return MobileMode.UserPreferences.GetFor(this); }
        }

        MobileMode.Mixins.Sessioned m_Sessioned;
        public Mixins.Sessioned Sessioned
        {
            get { return m_Sessioned; }
        }

        public Session InternalSession
        {
            get { return m_Sessioned.Session; }
        }

        #endregion
        #region Static Utility methods

        /// <summary>
        /// Example: a session moniker "S" gives "S!WorkArea:". The collection monikers build on
        /// this string, such as "S!WorkArea:!CheckedOutList:".
        /// </summary>
        public static string GetMonikerFor(Session sess)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!WorkArea:", sess.Moniker);
            return sb.ToString();
        }

        /// <summary>
        /// On a cache miss the constructor both builds the object and caches it, so repeated calls
        /// for one session reuse the first instance as long as the cache keeps it.
        /// </summary>
        public static WorkArea GetFor(Session sess)
        {
            string MonikerForWorkArea = GetMonikerFor(sess);
            WorkArea wa
                = (WorkArea)sess.InternalDMS.Cache.Request(MonikerForWorkArea);

            if (wa == null)
            {
                wa = new WorkArea(sess, MonikerForWorkArea);
            }
            return wa;
        }
        /// <summary>
        /// Every read goes through a ContentsBase factory rather than a field on this object, so
        /// the three collection properties hold no state of their own here.
        /// </summary>
        public WorkAreaWorklistContents InternalWorklist
        {
            get
            {
                return ContentsBase.GetFor(this);
            }
        }
        public WorkAreaModifiedDocuments InternalModifiedDocuments
        {
            get
            {
                return ContentsBase.GetForModifiedDocuments(this);
            }
        }
        public WorkAreaCheckedOutListContents InternalCheckedOutList
        {
            get
            {
                return ContentsBase.GetForCheckedOutList(this);
            }
        }

        #endregion
        #region IOS2WorkArea Implementation
        public IOSContents ModifiedDocuments
        {
            get { return InternalModifiedDocuments; }
        }

        public IOSContents Worklist
        {
            get { return InternalWorklist; }
        }

        public IOSContents CheckedOutList
        {
            get { return InternalCheckedOutList; }
        }

        public IOSUserPreferences UserPreferences
        {
            get { return this.InternalUserPreferences; }
        }

        /// <summary>
        /// Always reports true; nothing in this class ever makes the work area unavailable.
        /// </summary>
        public bool Available
        {
            get { return true; }
        }

        public IManSession Session
        {
            get { return m_Sessioned.Session; }
        }


        IManUserPreferences IManWorkArea.UserPreferences
        {
            get { return this.InternalUserPreferences; }
        }

        /// <summary>
        /// Resolved from the session's preferred database on each read, like SubscriptionFolder
        /// below.
        /// </summary>
        public IManFavoritesFolder FavoritesFolder
        {
            get { return MobileMode.FavoritesFolder.GetFor(m_Sessioned.Session.InternalPreferredDatabase); }
        }

        IManContents IManWorkArea.CheckedOutList
        {
            get { return InternalCheckedOutList; }
        }

        public IManSubscriptionFolder SubscriptionFolder
        {
            get { return MobileMode.SubscriptionFolder.GetFor(m_Sessioned.Session.InternalPreferredDatabase); }
        }

        public IManWorkspaces RecentWorkspaces
        {
            get { return null; }
        }

        IManContents IManWorkArea.Worklist
        {
            get { return InternalWorklist; }
        }

        #endregion
    }
}
