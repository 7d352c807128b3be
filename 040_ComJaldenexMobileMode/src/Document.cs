/*
 * Represents one version of a document held in the offsite store that ImanDbUtils reads and
 * writes, and exposes it through several COM-visible document interfaces that all read and write
 * one profile object. Each instance is identified by a moniker built from the database moniker,
 * the document number and the version. The constructor registers the instance in the session
 * cache, and the static factories check that cache before loading a profile record from the store.
 * Changes reach the store through InternalUpdate or through the check-in helpers behind the
 * CheckIn overloads, and both paths end by adding the document to the worklist and refreshing it.
 * Moniker suffixes for the profile, versions and related documents are resolved by static handlers
 * registered in the static constructor.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using com.jaldenex.worksite.weldaVo;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.MobileMode.Ops;
using System.Runtime.InteropServices;
using Com.Jaldenex.Exceptions;
using System.Text;
using Com.Jaldenex.MobileMode.Mixins;
using log4net;

namespace Com.Jaldenex.MobileMode
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMemberAttribute("Number")]
    public partial class Document : Content, INRTDocument, IManContent, IManObject, IManProfiledContent, IManDocument, IOSDocument, IOSContent, IOSObject, NRTDocument, IManDocument3
    {
        #region Declarations

        static readonly ILog log = LogManager.GetLogger(typeof(Document));

        /// <summary>
        /// Type descriptor passed to the base constructor for every instance: the document type,
        /// listed together with the document-extension and document-version types.
        /// </summary>
        static IManObjectTypeClass s_Type;
        /// <summary>
        /// Moniker suffix handlers shared by every instance; the base class receives them in the
        /// constructor, so a moniker carrying one of these prefixes is routed to the matching
        /// static handler below.
        /// </summary>
        static GetObjectByIDHelper[] s_OIDHelpers;

        /// <summary>
        /// Wraps the owning Database and gives access to the DMS (cache, session cookie,
        /// encryption, client notification) and to the session work area used by check-in, update
        /// and discard.
        /// </summary>
        protected Databased m_Databased;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once before first use, so the descriptor and the handler table exist before any
        /// instance constructor passes them to the base class.
        /// </summary>
        static Document()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imTypeDoc,
                                         new imObjectType[] {imObjectType.imTypeDocExtension,
                                                              imObjectType.imTypeDocVersion});
#pragma warning disable 0618
            s_OIDHelpers = new GetObjectByIDHelper[] {
                new GetObjectByIDHelper("!Profile:", ProfileHandler),
                new GetObjectByIDHelper("!Versions", VersionsHandler),
                new GetObjectByIDHelper("!RelatedDocuments", RelatedDocumentsHandler) };
#pragma warning restore 0618
        }

        /// <summary>
        /// Builds its moniker with GetMonikerFor and hands it to the base together with the shared
        /// type and handlers. The new instance is registered in the cache without checking for an
        /// existing entry, which is why the factories query the cache before calling this.
        /// </summary>
        public Document(Database db, int num, int version) : base(s_Type, GetMonikerFor(db, num, version), s_OIDHelpers)
        {
            m_Databased = new Databased(db);

            // Once registered, any later cache lookup of this moniker finds this instance, even
            // before its profile is filled.
            m_Databased.DMS.Cache.Add(this.Monikered, this);

            // Create the profile
            m_Profile = Com.Jaldenex.MobileMode.Profile.GetFor(this);
            // Number and Version read these two fields back from the profile, so they are seeded
            // here before the object is marked initialized; the factories fill the remaining
            // profile fields afterwards through SetTo.
            m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileNum, num);
            m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileVersion, version);

            // Fully initialized; return the entity
            SetInitialized();
        }

        #endregion

        #region Moniker mechanics

        /// <summary>
        /// Example: a database moniker "DB" with number 42 and version 1 gives "DB!Document:42,1:".
        /// The factories use this same string as the cache key, so it must match what the
        /// constructor registers.
        /// </summary>
        public static String GetMonikerFor(Database db, Int32 number, Int32 version)
        {
            StringBuilder monikerBuilder = new StringBuilder();
            monikerBuilder.AppendFormat("{0}!Document:{1},{2}:", db.Moniker, number, version);

            return monikerBuilder.ToString();
        }

        /// <summary>
        /// Resolves the "!Profile:" suffix: returns the document's profile when nothing follows the
        /// suffix, otherwise hands the rest of the moniker to the profile to parse. thisobj must be
        /// a Document or the cast throws.
        /// </summary>
        internal static object ProfileHandler(Object thisobj, String RemainingMoniker, String[] values)
        {
            Profile entity = Com.Jaldenex.MobileMode.Profile.GetFor((Document)thisobj);

            if (RemainingMoniker.Length == 0)
                return entity;
            else
                return entity.ParseRemainingMoniker(RemainingMoniker);
        }

        /// <summary>
        /// Same pattern as ProfileHandler for "!Versions", using the versions collection obtained
        /// from ContentsBase.
        /// </summary>
        internal static object VersionsHandler(Object thisobj, String RemainingMoniker, String[] values)
        {
            Versions entity = ContentsBase.GetForVersions((Document)thisobj);

            if (RemainingMoniker.Length == 0)
                return entity;
            else
                return entity.ParseRemainingMoniker(RemainingMoniker);
        }

        /// <summary>
        /// Same pattern as ProfileHandler for "!RelatedDocuments".
        /// </summary>
        internal static object RelatedDocumentsHandler(Object thisobj, String RemainingMoniker, String[] values)
        {
            RelatedDocuments entity = ContentsBase.GetForRelatedDocuments((Document)thisobj);

            if (RemainingMoniker.Length == 0)
                return entity;
            else
                return entity.ParseRemainingMoniker(RemainingMoniker);
        }

        #endregion

        #region Internal properties used for merge

        /// <summary>
        /// Worklist entry time used during merge; null when not set.
        /// </summary>
        internal DateTime? WorkListEntryTime { get { return m_WorkListEntryTime; } set { m_WorkListEntryTime = value; } }

        /// <summary>
        /// Marks a document not yet checked in to the store; InternalCheckin reads it to choose the
        /// replace path, and the check-in helpers clear it.
        /// </summary>
        internal Boolean BrandNew { get { return m_BrandNew; } set { m_BrandNew = value; } }

        /// <summary>
        /// Returns the concrete profile without the initialization check that Profile performs, so
        /// the factories and the check-in code can reach it.
        /// </summary>
        public Profile InternalProfile { get { return m_Profile; } }

        #endregion

        #region Factories

        /// <summary>
        /// Builds a document from a record already read from the store. On a cache hit the cached
        /// instance is returned unchanged and the record is ignored. On a miss a new instance is
        /// created, and its profile is set from the record plus checkout info and worklist time
        /// looked up by database name, number and version.
        /// </summary>
        public static Document GetFor(Database db, Com.Jaldenex.MobileMode.Db.DORVIZO_DOCMASTER offsiteDocument)
        {
            // Convert.ToInt32 throws for values outside the Int32 range.
            int num = Convert.ToInt32(offsiteDocument.DOCNUM);
            int version = Convert.ToInt32(offsiteDocument.VERSION);
            string monikerFor = GetMonikerFor(db, num, version);
            // The cast assumes that whatever is cached under a document moniker is a Document.
            Document ent = (Document)db.Sessioned.DMS.Cache.Request(monikerFor);


            if (ent == null)
            {
                ent = new Document(db, num, version);
                ent.InternalProfile.SetTo(offsiteDocument, ImanDbUtils.getCheckoutInfo(db.Name, num, version), ImanDbUtils.getWorklistTime(db.Name, num, version));
            }

            return ent;
        }

        /// <summary>
        /// Unlike GetFor, this always reads the record from the store and reapplies it to the
        /// profile, even on a cache hit, so a cached instance picks up the current stored values.
        /// </summary>
        public static Document GetForWithRefresh(Database db, int number, int version)
        {

            string monikerFor = GetMonikerFor(db, number, version);
            Document ent = (Document)db.Sessioned.DMS.Cache.Request(monikerFor);

            // Read before the cache result is used, so a missing record throws CollectionException
            // even when an instance is cached, and no new instance is created.
            Com.Jaldenex.MobileMode.Db.DORVIZO_DOCMASTER offsiteDoc = ImanDbUtils.getProfile(db.Name, number, version);
            if (offsiteDoc == null)
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "Document " + number + ", " + version, "No collection");
            }

            if (ent == null)
            {
                ent = new Document(db, number, version);
            }

            // Runs for cached and newly created instances alike.
            ent.InternalProfile.SetTo(offsiteDoc, ImanDbUtils.getCheckoutInfo(db.Name, number, version), ImanDbUtils.getWorklistTime(db.Name, number, version));
            return ent;
        }

        /// <summary>
        /// Reapplies caller-supplied data instead of querying the store, so callers that already
        /// loaded the records can skip the per-document lookups. A null doc throws; checkoutinfo
        /// and dtWorklistTime are passed through as given.
        /// </summary>
        public static Document GetForWithoutRefresh(Database db, Com.Jaldenex.MobileMode.Db.DORVIZO_DOCMASTER doc, Com.Jaldenex.MobileMode.Db.DORVIZO_CHECKOUT checkoutinfo, DateTime? dtWorklistTime)
        {
            if (doc == null)
            {
                throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "Document.GetForWithoutRefresh", "No collection");
            }
            // DOCNUM is parsed through its string form; a value that does not fit in Int32 throws
            // here.
            int number = int.Parse(doc.DOCNUM.ToString());
            string monikerFor = GetMonikerFor(db, number, doc.VERSION);
            Document ent = (Document)db.Sessioned.DMS.Cache.Request(monikerFor);

            if (ent == null)
            {
                ent = new Document(db, number, doc.VERSION);
            }

            ent.InternalProfile.SetTo(doc, checkoutinfo, dtWorklistTime);
            return ent;
        }

        /// <summary>
        /// Checks the cache first and queries the store only on a miss, where a missing record
        /// throws CollectionException. A cached instance is returned without refreshing it.
        /// </summary>
        public static Document GetFor(Database db, int number, Int32 version)
        {
            string monikerFor = GetMonikerFor(db, number, version);
            Document ent = (Document)db.Sessioned.DMS.Cache.Request(monikerFor);

            if (ent == null)
            {
                Com.Jaldenex.MobileMode.Db.DORVIZO_DOCMASTER offsiteDoc = ImanDbUtils.getProfile(db.Name, number, version);
                if (offsiteDoc == null)
                {
                    throw new CollectionException(CollectionException.CollectionErrors.ObjectDoesNotExist, "Document " + number + ", " + version, "No collection");
                }

                ent = new Document(db, number, version);
                ent.InternalProfile.SetTo(offsiteDoc, ImanDbUtils.getCheckoutInfo(db.Name, number, version), ImanDbUtils.getWorklistTime(db.Name, number, version));
            }

            return ent;
        }

        // Returns a document or null
        public static Document GetIfExists(Database db, int number, Int32 version)
        {
            // Same lookup as GetFor, but a record missing from the store yields null instead of an
            // exception, and in that case no instance is created or cached.
            string monikerFor = GetMonikerFor(db, number, version);
            Document ent = (Document)db.Sessioned.DMS.Cache.Request(monikerFor);

            if (ent == null)
            {
                Com.Jaldenex.MobileMode.Db.DORVIZO_DOCMASTER offsiteDoc = ImanDbUtils.getProfile(db.Name, number, version);

                if (offsiteDoc != null)
                {
                    ent = new Document(db, number, version);
                    ent.InternalProfile.SetTo(offsiteDoc, ImanDbUtils.getCheckoutInfo(db.Name, number, version), ImanDbUtils.getWorklistTime(db.Name, number, version));
                }
            }

            return ent;
        }

        #endregion

        #region Document missing

        public Databased Databased { get { return m_Databased; } }

        #endregion

        #region Content implementors

        // Generic Document behavior
        String IOSDocument.Author
        {
            // The IOSDocument form reads and writes the raw author value as a string, while the
            // NRTUser and IManUser forms below convert it to user objects.
            get
            {
                AssertInitialized();
                return (String)m_Profile.InternalGetValueByID(imProfileAttributeID.imProfileAuthor);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileAuthor, value);
            }
        }

        /// <summary>
        /// The getter returns the profile's user object; the setter stores only value.Name, so the
        /// profile keeps the author as a name string.
        /// </summary>
        public NRTUser Author
        {
            get
            {
                AssertInitialized();
                return (NRTUser)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileAuthor);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileAuthor, value.Name);
            }
        }

        /// <summary>
        /// let_ methods are property-put forms for COM callers; this one goes through the Author
        /// setter.
        /// </summary>
        public void let_Author(NRTUser pVal)
        {
            this.Author = pVal;
        }

        IManUser IManDocument.Author
        {
            get
            {
                AssertInitialized();
                return (IManUser)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileAuthor);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileAuthor, value.Name);
            }
        }

        /// <summary>
        /// Does the same work as the IManDocument.Author setter, written out instead of going
        /// through the property.
        /// </summary>
        public void let_Author(IManUser pVal)
        {
            AssertInitialized();
            m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileAuthor, pVal.Name);
        }

        /// <summary>
        /// Works like Author: the getter returns a user object and the setter stores the user's
        /// name.
        /// </summary>
        public NRTUser Operator
        {
            get
            {
                AssertInitialized();
                return (NRTUser)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileOperator);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileOperator, value.Name);
            }
        }

        public void let_Operator(NRTUser pVal)
        {
            this.Operator = pVal;
        }


        IManUser IManDocument.Operator
        {
            get
            {
                AssertInitialized();
                return (IManUser)m_Profile.InternalGetFieldByID(imProfileAttributeID.imProfileOperator);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileOperator, value.Name);
            }
        }

        public void let_Operator(IManUser pVal)
        {
            AssertInitialized();
            m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileOperator, pVal.Name);
        }
        String IOSDocument.Operator
        {
            get
            {
                AssertInitialized();
                return (String)m_Profile.InternalGetValueByID(imProfileAttributeID.imProfileOperator);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileOperator, value);
            }
        }

        /// <summary>
        /// Read from the profile, whose checkout fields come from the checkout info that the
        /// factories pass to SetTo.
        /// </summary>
        public bool InternalCheckedOut
        {
            get
            {
                AssertInitialized();
                return (bool)InternalProfile.GetAttributeValueByID(imProfileAttributeID.imProfileCheckedOut);
            }
        }
        public bool CheckedOut { get { return this.InternalCheckedOut; } }

        /// <summary>
        /// Fixed at false for every document here.
        /// </summary>
        public bool Archived { get { return false; } }

        /// <summary>
        /// Parses the stored sub-type number through its string form, so the field may hold an int
        /// or a numeric string. Text that is not an integer yields the enum default. Example: "2"
        /// gives (imDocumentSubType)2.
        /// </summary>
        public imDocumentSubType InternalSubType
        {
            get
            {
                int tempInt;
                if (Int32.TryParse(m_Profile.InternalGetFieldByID(imProfileAttributeID.imProfileSubTypeNum).ToString(), out tempInt))
                {
                    return (imDocumentSubType)tempInt;
                }
                return default(imDocumentSubType);
            }
        }

        /// <summary>
        /// Converts between the two sub-type enums by numeric value, so the two enums must keep
        /// matching numbers.
        /// </summary>
        public DocumentSubType SubType
        {
            get { return (DocumentSubType)this.InternalSubType; }
            set { ((IManDocument)this).SubType = (imDocumentSubType)value; }
        }

        imDocumentSubType IManDocument.SubType
        {
            get
            {
                AssertInitialized();
                return this.InternalSubType;
            }
            set
            {
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileSubTypeNum, value);
            }
        }


        // Get the Folders collection for a document.

        internal FoldersForDocument InternalFolders
        {
            // Built on first access and reused afterwards, so filing changes made later are not
            // seen through this property unless that collection itself is refreshed.
            get
            {
                if (m_Folders == null)
                {
                    m_Folders = FoldersForDocument.GetFor(Databased.Database, this.Number, this.Version);
                }

                return m_Folders;
            }
        }

        /// <summary>
        /// The public form and the IManDocument form return the same cached collection.
        /// </summary>
        public NRTFolders Folders
        {
            get
            {
                return this.InternalFolders;
            }
        }

        IManFolders IManDocument.Folders
        {
            get
            {
                return InternalFolders;
            }
        }

        public Boolean Locked { get { return false; } }

        /// <summary>
        /// Every operation is allowed except save, which returns false.
        /// </summary>
        public Boolean IsOperationAllowed(DocumentOperation TheOperation)
        {
            AssertInitialized();
            Boolean result = true;

            switch (TheOperation)
            {
                case DocumentOperation.opSave:
                    {
                        result = false;
                        break;
                    }
            }

            return result;

        }

        /// <summary>
        /// Applies the same rule for the imDocumentOperation enum: only imSaveOp returns false.
        /// </summary>
        public Boolean IsOperationAllowed(imDocumentOperation TheOperation)
        {
            AssertInitialized();
            Boolean result = true;

            switch (TheOperation)
            {
                case imDocumentOperation.imSaveOp:
                    {
                        result = false;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// The getter reads the profile. The setter updates the profile and also writes the new
        /// path for this number and version straight to the store, so the change does not wait for
        /// an Update call.
        /// </summary>
        public String CheckoutPath
        {
            get
            {
                return (String)this.InternalProfile.GetAttributeValueByID(imProfileAttributeID.imProfileCheckoutPathname);
            }
            set
            {
                this.InternalProfile.SetAttributeByID(imProfileAttributeID.imProfileCheckoutPathname, value);
                ImanDbUtils.updateCheckoutPathNoModifiedOffline(this.Database.Name, m_Profile.InternalOffsiteDocument.DOCNUM, m_Profile.InternalOffsiteDocument.VERSION, value);
            }
        }

        /// <summary>
        /// new DateTime(0) (zero ticks) stands for "no access time": the getter returns it when the
        /// attribute is null, and the setter ignores it, so this value is never written to the
        /// profile.
        /// </summary>
        internal DateTime InternalAccessTime
        {
            get
            {
                if (this.Profile.GetAttributeValueByID(imProfileAttributeID.imProfileAccessTime) != null)
                {
                    return (DateTime)this.Profile.GetAttributeValueByID(imProfileAttributeID.imProfileAccessTime);
                }
                return new DateTime(0);
            }
            set
            {
                DateTime dtBase = new DateTime(0);
                if (value != dtBase)
                {
                    this.InternalProfile.InternalSetFieldByID(imProfileAttributeID.imProfileAccessTime, value);
                }
            }
        }
        public DateTime AccessTime
        {
            get
            {
                AssertInitialized();
                return this.InternalAccessTime;
            }
        }

        public NRTAdditionalProperties AdditionalProperties
        {
            get { throw new NotImplementedException(); }
        }

        IManAdditionalProperties IManDocument.AdditionalProperties
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region STATIC FUNCTIONS

        /// <summary>
        /// Returns true for every database; the parameter is not read.
        /// </summary>
        public static bool AllowFlatspaceDocuments(Database database)
        {
            return true;
        }


        #endregion

        #region CHECKINS

        /// <summary>
        /// Called for a document not yet checked in (BrandNew) and for imCheckinWithNewVersion. If
        /// the store already holds a profile for this number and version, the file replaces it
        /// using the checkout info. Otherwise a new profile is created, filed in
        /// destinationFolderOrNull when one is given. A false result from the store throws; on
        /// success BrandNew is cleared and the profile is reloaded.
        /// </summary>
        private Document InternalCheckinReplace(String Filename, IManFolder destinationFolderOrNull)
        {
            // Copies the profile's current fields into its offsite record before that record is
            // sent to the store.
            this.m_Profile.PopulateOffsiteDocument();

            // if we don't get a match on this, it's really big trouble!  We shouldn't have been able to check it out if there 
            // wasn't a corresponding dmprofile
            if (ImanDbUtils.getProfile(Databased.Database.Name, Number, Version) != null)
            {
                if (!ImanDbUtils.checkinReplace(m_Databased.DMS.SessionCookie, this.Databased.Database.Name,
                    this.Number, this.Version, m_Profile.InternalOffsiteDocument, m_Profile.InternalCheckoutInfo,
                    Filename, true, this.m_Databased.DMS.Encryption))
                {
                    throw new Exception(MMR.UnableToReplaceDoc);
                }
            }
            else
            // this is the case where we should do the checkin_to_new stored procedure
            {
                bool bReturn = false;

                string sessionCookie = this.m_Databased.DMS.SessionCookie;

                if (destinationFolderOrNull == null)
                {
                    bReturn = ImanDbUtils.checkinToNewProfile(sessionCookie,
                                             Databased.Database.Name,
                                             m_Profile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                             m_Profile.InternalCheckoutInfo, // checkout info
                                             Filename,  // the filename (could be blank, but was assigned from the contents member
                                             true,  // set doc to readonly
                                             this.m_Databased.DMS.Encryption); // get encryption to use
                }
                else
                {
                    // The destination's FolderID selects the offsite folder whose MODIFIED_OFFLINE
                    // value is sent with the check-in.
                    int inDestFolder = destinationFolderOrNull.FolderID;

                    // OSFolder.GetFor loads the folder so its offsite project record can be read.
                    OSFolder f = OSFolder.GetFor(this.InternalDatabase, inDestFolder);

                    string folderModifiedOffline = f.OffsiteProject.MODIFIED_OFFLINE;

                    // An empty value is replaced with "N", so an empty string is never passed to
                    // the store.
                    if (folderModifiedOffline.Length < 1)
                        folderModifiedOffline = "N";

                    bReturn = ImanDbUtils.checkinToNewProfileToFolder(sessionCookie,
                                             Databased.Database.Name,
                                             m_Profile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                             m_Profile.InternalCheckoutInfo, // checkout info
                                             inDestFolder, // filer all the IMProfiles here
                                             folderModifiedOffline,
                                             Filename,  // the filename (could be blank, but was assigned from the contents member
                                             true,  // set doc to readonly
                                             true, // rename the source file according to Smartsave Option
                                             this.m_Databased.DMS.Encryption); // get encryption to use

                    // Refreshes the folder's documents collection only if one already exists, so
                    // the newly filed document shows up in it without creating the collection.
                    Documents filedDocs = ContentsBase.GetForDocumentsIfExists(f);

                    if (filedDocs != null)
                        filedDocs.Refresh();
                }


                if (!bReturn)
                {
                    throw new Exception(MMR.UnableToCheckinDoc);
                }
            }

            // Cleared only after a successful store call; a throw above leaves the document marked
            // as new.
            this.m_BrandNew = false;

            // Reloads the profile so that values assigned by the store are visible on this
            // instance.
            this.m_Profile.InternalRefresh();

            return this;
        }

        /// <summary>
        /// Replaces the stored file for the current number and version without passing the offsite
        /// record or checkout info, unlike InternalCheckinReplace. The profile is still populated
        /// first and reloaded after the call.
        /// </summary>
        private Document InternalCheckinReplaceOnly(String Filename)
        {
            this.m_BrandNew = false;

            this.m_Profile.PopulateOffsiteDocument();

            if (!ImanDbUtils.checkinReplace(m_Databased.DMS.SessionCookie, Databased.Database.Name,
                this.Number, this.Version, Filename, true, this.m_Databased.DMS.Encryption))
            {
                throw new Exception(MMR.UnableToReplaceDoc);
            }

            this.m_Profile.InternalRefresh();

            return this;
        }

        /// <summary>
        /// Creates a separate document through the database, copies this profile into it, and
        /// checks the file in under the new profile, optionally filed in the destination folder.
        /// Only the new document's profile is reloaded afterwards.
        /// </summary>
        private Document InternalCheckinToNewDocument(String Filename, IManFolder destinationFolderOrNull)
        {
            this.m_BrandNew = false;

            this.m_Profile.PopulateOffsiteDocument();

            // InternalCreateDocument supplies the new instance; CopyFrom then copies this
            // profile's fields into it, and PopulateOffsiteDocument builds the record that is
            // sent.
            Document newDocument = InternalDatabase.InternalCreateDocument();

            newDocument.m_Profile.CopyFrom(this.m_Profile);

            newDocument.m_Profile.PopulateOffsiteDocument();

            bool bReturn = false;

            string sessionCookie = m_Databased.DMS.SessionCookie;

            if (destinationFolderOrNull == null)
            {
                bReturn = ImanDbUtils.checkinToNewProfile(sessionCookie,
                                         Databased.Database.Name,
                                         newDocument.InternalProfile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                         this.InternalProfile.InternalCheckoutInfo, // checkout info
                                         Filename,  // the filename (could be blank, but was assigned from the contents member
                                         true,  // set doc to readonly
                                         this.m_Databased.DMS.Encryption); // get encryption to use
            }
            else
            {
                // The destination handling matches InternalCheckinReplace: the folder's
                // MODIFIED_OFFLINE value is read and defaulted to "N" when empty.
                int inDestFolder = destinationFolderOrNull.FolderID;
                string folderModifiedOffline = OSFolder.GetFor(this.InternalDatabase, inDestFolder).OffsiteProject.MODIFIED_OFFLINE;

                if (folderModifiedOffline.Length < 1)
                    folderModifiedOffline = "N";

                bReturn = ImanDbUtils.checkinToNewProfileToFolder(sessionCookie,
                                         Databased.Database.Name,
                                         newDocument.InternalProfile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                         newDocument.InternalProfile.InternalCheckoutInfo, // checkout info
                                         inDestFolder, // filer all the IMProfiles here
                                         folderModifiedOffline,
                                         Filename,  // the filename (could be blank, but was assigned from the contents member
                                         true,  // set doc to readonly
                                         true, // rename the source file according to Smartsave Option
                                         this.m_Databased.DMS.Encryption); // get encryption to use
            }
            if (!bReturn)
            {
                throw new Exception(MMR.UnableToCheckinDoc);
            }

            newDocument.InternalProfile.InternalRefresh();

            return this;
        }

        /// <summary>
        /// Checks the file in as another version of the same document number, giving that version a
        /// negative number derived from the current one, and reloads the new version's profile
        /// afterwards.
        /// </summary>
        private Document InternalCheckinToNewVersion(String Filename, IManFolder destinationFolderOrNull)
        {
            this.m_BrandNew = false;

            this.m_Profile.PopulateOffsiteDocument();

            // Example: version 3 gives -4, version -4 gives -5, and version 0 gives -1. The result
            // is always negative and always differs from the current version.
            Int32 newVersion = this.Version > 0 ? (0 - this.Version - 1) : this.Version - 1;

            // The constructor registers this instance in the cache under the new version's
            // moniker.
            Document newDocument = new Document(this.InternalDatabase, this.Number, newVersion);

            newDocument.m_Profile.CopyFrom(this.m_Profile);

            newDocument.m_Profile.PopulateOffsiteDocument();

            // The record sent to the store must carry newVersion, whatever VERSION value CopyFrom
            // and PopulateOffsiteDocument left in it.
            newDocument.m_Profile.InternalOffsiteDocument.VERSION = newVersion;

            bool bReturn = false;

            string sessionCookie = m_Databased.DMS.SessionCookie;

            if (destinationFolderOrNull == null)
            {
                bReturn = ImanDbUtils.checkinToNewProfile(sessionCookie,
                                         Databased.Database.Name,
                                         newDocument.InternalProfile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                         newDocument.InternalProfile.InternalCheckoutInfo, // checkout info
                                         Filename,  // the filename (could be blank, but was assigned from the contents member
                                         true,  // set doc to readonly
                                         this.m_Databased.DMS.Encryption); // get encryption to use
            }
            else
            {
                int inDestFolder = destinationFolderOrNull.FolderID;
                string folderModifiedOffline = OSFolder.GetFor(this.InternalDatabase, inDestFolder).OffsiteProject.MODIFIED_OFFLINE;

                if (folderModifiedOffline.Length < 1)
                    folderModifiedOffline = "N";

                bReturn = ImanDbUtils.checkinToNewProfileToFolder(sessionCookie,
                                         Databased.Database.Name,
                                         newDocument.InternalProfile.InternalOffsiteDocument, // the doc to use, with all the updated stuff
                                         newDocument.InternalProfile.InternalCheckoutInfo, // checkout info
                                         inDestFolder, // filer all the IMProfiles here
                                         folderModifiedOffline,
                                         Filename,  // the filename (could be blank, but was assigned from the contents member
                                         true,  // set doc to readonly
                                         true, // rename the source file according to Smartsave Option
                                         this.m_Databased.DMS.Encryption); // get encryption to use
            }

            if (!bReturn)
            {
                throw new Exception(MMR.UnableToCheckinDoc);
            }

            newDocument.InternalProfile.InternalRefresh();



            return this;
        }

        /// <summary>
        /// Returns the file's extension without its leading dot, or "" for null or empty input.
        /// Example: "C:\work\report.docx" gives "docx" and "notes" gives "". FileInfo can throw for
        /// names it rejects as invalid paths.
        /// </summary>
        internal static String ExtractExtension(String Filename)
        {
            string extension = "";

            if (Filename != null && Filename.Length > 0)
            {
                FileInfo fi = new FileInfo(Filename);
                extension = fi.Extension;
                if (extension.Length > 0 && extension[0] == '.')
                    extension = extension.Substring(1);
            }

            return extension;
        }

        /// <summary>
        /// Shared body of every CheckIn overload. It refuses frozen documents, stores the file's
        /// extension in upper case, dispatches on the disposition, then adds the resulting document
        /// to the worklist, refreshes the worklist and notifies the client. An unlisted disposition
        /// throws NotImplementedException after the extension is set but before any worklist
        /// change.
        /// </summary>
        private Document InternalCheckin(String Filename, imCheckinDisposition action,
                                        IManFolder destinationFolderOrNull)
        {
            // The nullable cast lets a missing frozen attribute pass; only an explicit true
            // throws.
            bool? frozen = (bool?)this.Profile.GetAttributeByID(imProfileAttributeID.imProfileFrozen);

            if (frozen.HasValue && frozen.Value)
            {
                throw new Exception(MMR.FrozenDocument + "(" + this.Number.ToString() + "," + this.Version.ToString() + ")");
            }

            Document newDoc;

            String extension = Document.ExtractExtension(Filename);

            // Example: "memo.pdf" stores "PDF", and a null or empty filename stores "".
            this.Profile.SetAttributeByID(imProfileAttributeID.imProfileExtension, extension.ToUpper());

            switch (action)
            {
                // imCheckinReplaceOriginal takes the replace path only for a document not yet
                // checked in; otherwise it checks in under a newly created document.
                case imCheckinDisposition.imCheckinReplaceOriginal:
                    {
                        if (this.m_BrandNew)
                        {
                            newDoc = InternalCheckinReplace(Filename, destinationFolderOrNull);
                        }
                        else
                        {
                            newDoc = InternalCheckinToNewDocument(Filename, destinationFolderOrNull);
                        }

                        break;
                    }
                case imCheckinDisposition.imCheckinWithNewVersion:
                    {
                        newDoc = InternalCheckinReplace(Filename, destinationFolderOrNull);

                        break;
                    }
                case imCheckinDisposition.imCheckinReplaceOnly:
                    {
                        newDoc = this.InternalCheckinReplaceOnly(Filename);
                        break;
                    }
                case imCheckinDisposition.imCheckinWithNewVersionAndRename:
                    {
                        newDoc = InternalCheckinToNewVersion(Filename, destinationFolderOrNull);
                        break;
                    }
                // Writes profile changes through InternalUpdate only when hasProfileChanged
                // reports some. No file is sent, but the worklist steps below still run.
                case imCheckinDisposition.imCheckinDoNotCheckIn:
                    {
                        if (this.m_Profile.hasProfileChanged())
                        {
                            this.InternalUpdate();
                        }
                        newDoc = this;
                        break;
                    }
                default:
                    {
                        throw new NotImplementedException("Checkin only implemented for action imCheckinReplaceOriginal");
                    }
            }

            // Reached for every disposition that did not throw.
            WorklistOps.DoAddToWorklist(newDoc);
            this.Databased.Session.WorkArea.Worklist.Refresh();

            //IM sends a read notification once when you update a document and again on checkin.
            // Mobile mode only does it on checkin.
            this.Databased.DMS.NotifyClient(newDoc.ObjectID);

            return newDoc;
        }

        /// <summary>
        /// The public overloads check initialization, set ErrorResults to null, cast the
        /// disposition enum by value and pass no destination folder; the options argument is not
        /// read.
        /// </summary>
        public NRTDocument CheckIn(String filename, CheckinDisposition action, CheckinOptions options, ref object ErrorResults)
        {
            AssertInitialized();
            ErrorResults = null;
            return InternalCheckin(filename, (imCheckinDisposition)action, null);
        }

        public IManDocument CheckIn(String filename, imCheckinDisposition action, imCheckinOptions options, ref object ErrorResults)
        {
            AssertInitialized();
            ErrorResults = null;
            return InternalCheckin(filename, action, null);
        }

        /// <summary>
        /// Checks in the same way as the other overloads but returns null instead of a result
        /// object. The options, event, application, comment and location arguments are not read.
        /// </summary>
        public IManCheckinResult CheckInExWithResults(String filename, imCheckinDisposition action, imCheckinOptions options,
                                    imHistEvent RecordedEvent, String PerformingApplication, String Comment, String Location)
        {
            AssertInitialized();

            InternalCheckin(filename, action, null);

            return null;
        }

        public IManCheckinResult CheckInWithResults(String filename, imCheckinDisposition action, imCheckinOptions options)
        {
            AssertInitialized();
            InternalCheckin(filename, action, null);
            return null;
        }

        public NRTDocument CheckInEx(String filename, CheckinDisposition action,
            CheckinOptions options, HistEvent RecordedEvent, String PerformingApplication, String Comment,
            String Location, ref object ErrorResults)
        {
            AssertInitialized();
            ErrorResults = null;
            return InternalCheckin(filename, (imCheckinDisposition)action, null);
        }

        public IManDocument CheckInEx(String filename, imCheckinDisposition action,
            imCheckinOptions options, imHistEvent RecordedEvent, String PerformingApplication,
            String Comment, String Location, ref object ErrorResults)
        {
            AssertInitialized();
            ErrorResults = null;
            return InternalCheckin(filename, action, null);
        }

        /// <summary>
        /// Checks in with imCheckinReplaceOriginal into the given folder, then wraps the resulting
        /// document in a CheckinResult. The event, application, comment and location arguments are
        /// not read.
        /// </summary>
        public IManCheckinResult CheckInExToFolderAsNewDocumentWithResults(String filename, imCheckinOptions options,
                                    IManFolder DestinationFolder, imHistEvent RecordedEvent, String PerformingApplication,
                                    String Comment, String Location)
        {
            AssertInitialized();
            Document doc = InternalCheckin(filename, imCheckinDisposition.imCheckinReplaceOriginal, DestinationFolder);
            return CheckinResult.GetFor(doc.Databased.Database, doc);
        }

        /// <summary>
        /// Same as the Ex variant above, without the history arguments.
        /// </summary>
        public IManCheckinResult CheckInToFolderAsNewDocumentWithResults(String filename, imCheckinOptions options,
            IManFolder DestinationFolder)
        {
            AssertInitialized();
            Document doc = InternalCheckin(filename, imCheckinDisposition.imCheckinReplaceOriginal, DestinationFolder);
            return CheckinResult.GetFor(doc.Databased.Database, doc);

        }
        #endregion

        #region CHEKOUT

        public void CheckOut(String filename, CheckOutOptions options, DateTime duedate, String comments)
        {
            throw new NotImplementedException();
        }

        public void CheckOut(String filename, imCheckOutOptions options, DateTime duedate, String comments)
        {
            throw new NotImplementedException();
        }

        public void CheckOutEx(String filename, CheckOutOptions options, DateTime duedate, String CheckoutComments,
                                                HistEvent CurrentActivity, String GeneratingApplication, String Location)
        {
            throw new NotImplementedException();
        }

        public void CheckOutEx(String filename, imCheckOutOptions options, DateTime duedate, String CheckoutComments,
                                                imHistEvent CurrentActivity, String GeneratingApplication, String Location)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region NRTDocument Extra Members

        /// <summary>
        /// Returns the raw checkout location from the profile; unlike the public properties it
        /// skips the initialization check.
        /// </summary>
        internal string InternalCheckoutLocation
        {
            get
            {
                return (string)m_Profile.GetAttributeByID(imProfileAttributeID.imProfileCheckoutLocation);
            }
        }
        #endregion

        #region IManDocument Extra Members

        public string CheckoutComment
        {
            get
            {
                AssertInitialized();
                return (string)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileCheckoutComments);
            }
        }

        public DateTime CheckoutDueDate
        {
            get
            {
                AssertInitialized();
                return (DateTime)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileCheckoutDueDate);
            }
        }

        public string CheckoutLocation
        {
            get
            {
                return InternalCheckoutLocation;
            }
        }

        /// <summary>
        /// Returns default(DateTime) when there is no checkout record or its CHECKOUTWHEN is null,
        /// so callers get a value rather than an exception.
        /// </summary>
        public DateTime CheckoutTime
        {
            get
            {
                AssertInitialized();
                if (m_Profile.InternalCheckoutInfo != null)
                {
                    if (!m_Profile.InternalCheckoutInfo.CHECKOUTWHEN.HasValue)
                    {
                        return new DateTime();
                    }
                    else
                    {
                        return m_Profile.InternalCheckoutInfo.CHECKOUTWHEN.Value;
                    }
                }
                return new DateTime();
            }
        }

        /// <summary>
        /// Passes the class object itself to the profile, while the Type setter below passes only
        /// the type's name.
        /// </summary>
        public NRTDocumentClass Class
        {
            get
            {
                return (NRTDocumentClass)Profile.GetAttributeByID(imProfileAttributeID.imProfileClass);
            }
            set
            {
                Profile.SetAttributeByID(imProfileAttributeID.imProfileClass, value);
            }
        }

        public void let_Class(NRTDocumentClass pVal)
        {
            Class = pVal;
        }

        IManDocumentClass IManProfiledContent.Class
        {
            get
            {
                return (IManDocumentClass)Profile.GetAttributeByID(imProfileAttributeID.imProfileClass);
            }
            set
            {
                Profile.SetAttributeByID(imProfileAttributeID.imProfileClass, value);
            }
        }
        IManDocumentClass IManDocument.Class
        {
            get
            {
                return (IManDocumentClass)Profile.GetAttributeByID(imProfileAttributeID.imProfileClass);
            }
            set
            {
                Profile.SetAttributeByID(imProfileAttributeID.imProfileClass, value);
            }
        }

        /// <summary>
        /// Goes through the IManProfiledContent Class setter, which sets the same profile attribute
        /// as the other forms.
        /// </summary>
        public void let_Class(IManDocumentClass cls)
        {
            ((IManProfiledContent)this).Class = cls;
        }

        public DateTime CreationDate
        {
            get
            {
                AssertInitialized();
                return (DateTime)Profile.GetAttributeByID(imProfileAttributeID.imProfileCreationTime);
            }
        }

        public NRTCustomAttributes CustomAttributes
        {
            get { throw new NotImplementedException(); }
        }

        IManCustomAttributes IManDocument.CustomAttributes
        {
            get { throw new NotImplementedException(); }
        }

        public string Description
        {
            get
            {
                AssertInitialized();
                return (string)Profile.GetAttributeByID(imProfileAttributeID.imProfileDescription);
            }
            set
            {
                AssertInitialized();
                Profile.SetAttributeByID(imProfileAttributeID.imProfileDescription, value);
            }
        }

        public DateTime EditDate
        {
            get
            {
                AssertInitialized();
                return (DateTime)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileEditTime);
            }
        }

        /// <summary>
        /// Read from the profile's IOSProfile view rather than through an attribute ID.
        /// </summary>
        public DateTime OriginalEditDate
        {
            get
            {
                AssertInitialized();
                return ((IOSProfile)Profile).OriginalEditDate;
            }
        }

        public DateTime EditProfileTime
        {
            get
            {
                AssertInitialized();
                return (DateTime)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileEditProfileTime);
            }
        }

        /// <summary>
        /// Converts the profile's EffectiveAccess enum by numeric value, as EffectiveAccess further
        /// down does for imAccessRight.
        /// </summary>
        public AccessRight EffectiveRights
        {
            get
            {
                return (AccessRight)this.m_Profile.EffectiveAccess;
            }
        }

        public String Extension
        {
            get
            {
                AssertInitialized();
                return (String)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileExtension);
            }
        }

        /// <summary>
        /// Converts the attribute enum by numeric value, so AttributeID and imProfileAttributeID
        /// must keep matching numbers.
        /// </summary>
        public object GetAttributeByID(AttributeID AttributeNumber)
        {
            return Profile.GetAttributeByID((imProfileAttributeID)AttributeNumber);
        }

        /// <summary>
        /// History is not kept here; all three HistoryList forms return null.
        /// </summary>
        public NRTHistoryList HistoryList { get { return null; } }

        IManHistoryList IManProfiledContent.HistoryList { get { return null; } }

        IManHistoryList IManDocument.HistoryList { get { return null; } }

        public NRTUser InUseBy
        {
            get
            {
                AssertInitialized();
                return (NRTUser)Profile.GetAttributeByID(imProfileAttributeID.imProfileInUseBy);
            }
        }

        IManUser IManProfiledContent.InUseBy
        {
            get
            {
                AssertInitialized();
                return (IManUser)Profile.GetAttributeByID(imProfileAttributeID.imProfileInUseBy);
            }
        }

        IManUser IManDocument.InUseBy
        {
            get
            {
                AssertInitialized();
                return (IManUser)m_Profile.InternalGetFieldByID(imProfileAttributeID.imProfileInUseBy);
            }
        }

        public bool Indexable
        {
            get
            {
                AssertInitialized();
                return (bool)Profile.GetAttributeValueByID(imProfileAttributeID.imProfileIndexable);
            }
            set
            {
                AssertInitialized();
                Profile.SetAttributeByID(imProfileAttributeID.imProfileIndexable, value);
            }
        }

        public Boolean IsAnyVersionCheckedOut { get { throw new NotImplementedException(); } }

        IManDocument IManDocument.LatestVersion { get { return this.InternalLatestVersion; } }

        public NRTDocument LatestVersion { get { return this.InternalLatestVersion; } }

        /// <summary>
        /// Loads every stored version of this number and picks the highest. vMax starts at -1, so a
        /// negative version is never chosen; with versions 1, 2 and -3 the result is version 2. A
        /// null list, an empty list or a list of only negative versions throws
        /// ApplicationStateException. The result comes from GetFor with the record, so a cached
        /// instance is returned as it is.
        /// </summary>
        private Document InternalLatestVersion
        {
            get
            {
                AssertInitialized();

                int vMax = -1;
                DORVIZO_DOCMASTER oDoc = null;
                IList<DORVIZO_DOCMASTER> profiles = ImanDbUtils.getAllVersionsOfDocument(this.Database.Name, this.Number);

                if (null != profiles)
                {
                    foreach (DORVIZO_DOCMASTER oDocO in profiles)
                    {
                        int vDoc = oDocO.VERSION;
                        if (vDoc > vMax)
                        {
                            vMax = vDoc;
                            oDoc = oDocO;
                        }
                    }
                }

                if (null == oDoc)
                    throw new ApplicationStateException(ApplicationStateException.AppStates.ReallyScrewedUp, "No documents found");

                return Document.GetFor(InternalDatabase, oDoc);
            }
        }

        public Boolean IsLatestVersion
        {
            get
            {
                return this.InternalIsLatestVersion;
            }
        }

        /// <summary>
        /// Returns false as soon as any stored version of this number exceeds this.Version; a null
        /// or empty list counts as latest. Example: this version 2 with stored versions 1, 2 and 3
        /// gives false.
        /// </summary>
        private bool InternalIsLatestVersion
        {
            get
            {
                IList<DORVIZO_DOCMASTER> profiles = ImanDbUtils.getAllVersionsOfDocument(this.Database.Name, this.Number);

                if (null != profiles)
                {
                    foreach (DORVIZO_DOCMASTER oDocO in profiles)
                    {
                        int vDoc = oDocO.VERSION;
                        if (vDoc > this.Version)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }


        /// <summary>
        /// Skips the initialization check; the public forms below add it.
        /// </summary>
        internal User InternalLastUser
        {
            get
            {
                return (User)Profile.GetAttributeByID(imProfileAttributeID.imProfileLastUser);
            }
        }

        public NRTUser LastUser
        {
            get
            {
                AssertInitialized();
                return InternalLastUser;
            }
        }

        IManUser IManDocument.LastUser
        {
            get
            {
                AssertInitialized();
                return InternalLastUser;
            }
        }

        /// <summary>
        /// Returns the last user's name as a string.
        /// </summary>
        String IOSDocument.LastUser
        {
            get
            {
                AssertInitialized();
                return InternalLastUser.Name;
            }
        }

        public Boolean LockDocument(Boolean RefreshProfile)
        {
            throw new NotImplementedException();
        }

        public void LogEvent(NRTRuleEventType evntType, string customData)
        {
            throw new NotImplementedException();
        }

        public Boolean MarkedForArchive { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        /// <summary>
        /// Name has no initialization check of its own, but Profile performs one on every access.
        /// </summary>
        public string Name { get { return (string)Profile.GetAttributeByID(imProfileAttributeID.imProfileName); } set { Profile.SetAttributeByID(imProfileAttributeID.imProfileName, value); } }

        /// <summary>
        /// Read back from the profile field that the constructor seeded; LocallyCreated reports a
        /// document as locally created when this number is negative.
        /// </summary>
        public Int32 Number
        {
            get
            {
                return Convert.ToInt32(Profile.GetAttributeByID(imProfileAttributeID.imProfileNum));
            }
        }

        /// <summary>
        /// Reloads the profile from the store; the cached folders collection is not reset.
        /// </summary>
        public void Refresh()
        {
            this.InternalProfile.InternalRefresh();
        }

        public bool RelateDocument(int docnum, string comments)
        {
            throw new NotImplementedException();
        }

        public void RemoveRelation(int docNumber)
        {
            throw new NotImplementedException();
        }

        public void RestoreFromArchive()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null retention attribute yields 365; otherwise the stored value must be a boxed int
        /// for the cast.
        /// </summary>
        public int RetentionDays
        {
            get
            {
                AssertInitialized();
                return (int)(Profile.GetAttributeValueByID(imProfileAttributeID.imProfileRetentionTime) ?? 365);
            }
        }

        public NRTRules Rules
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// No security object is provided; returns null after the initialization check.
        /// </summary>
        public INRTSecurity Security
        {
            get
            {
                AssertInitialized();
                return null;
            }
        }

        /// <summary>
        /// Uses the same numeric enum conversion as GetAttributeByID.
        /// </summary>
        public void SetAttributeValueByID(AttributeID AttributeNumber, object NewValue)
        {
            Profile.SetAttributeByID((imProfileAttributeID)AttributeNumber, NewValue);
        }

        public NRTDocumentClass SubClass
        {
            get
            {
                return (NRTDocumentClass)Profile.GetAttributeByID(imProfileAttributeID.imProfileSubClass);
            }
            set
            {
                Profile.SetAttributeByID(imProfileAttributeID.imProfileSubClass, value);
            }
        }

        public NRTDocument Sync(String DocumentPath, CheckinDisposition HowToCheckIn, DateTime EchoEditDateTime, ref object ErrorResults)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The getter returns the profile's type object. The setter stores the type's Name, so
        /// value must implement INRTDocumentType or the cast throws.
        /// </summary>
        public NRTDocumentType Type
        {
            get
            {
                AssertInitialized();
                return (NRTDocumentType)Profile.GetAttributeByID(imProfileAttributeID.imProfileType);
            }
            set
            {
                AssertInitialized();
                Profile.SetAttributeByID(imProfileAttributeID.imProfileType, ((INRTDocumentType)value).Name);
            }
        }

        public Boolean UnlockDocument()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Seeded by the constructor; a version created by InternalCheckinToNewVersion is negative.
        /// </summary>
        public int Version
        {
            get
            {
                AssertInitialized();
                return (Int32)Profile.GetAttributeByID(imProfileAttributeID.imProfileVersion);
            }
        }

        /// <summary>
        /// Obtained from ContentsBase on each access rather than stored on the document.
        /// </summary>
        internal ContentsBase InternalVersions
        {
            get
            {
                AssertInitialized();
                return ContentsBase.GetForVersions(this);
            }
        }

        public NRTDocuments Versions
        {
            get
            {
                AssertInitialized();
                return (NRTDocuments)InternalVersions;
            }
        }

        IManContents IManDocument.Versions
        {
            get
            {
                AssertInitialized();
                return (IManContents)InternalVersions;
            }
        }

        public void let_SubClass(NRTDocumentClass pVal)
        {
            this.SubClass = pVal;
        }

        public void let_Type(NRTDocumentType pVal)
        {
            this.Type = pVal;
        }

        /// <summary>
        /// Asks the store to copy the file for this number and version to Path, using the session
        /// cookie and the DMS encryption setting. A false result throws, with the number, version
        /// and path in the message.
        /// </summary>
        private void InternalGetCopy(string Path)
        {

            if (!ImanDbUtils.copyDocumentToPath(m_Databased.DMS.SessionCookie, this.Database.Name,
                this.Number, this.Version, Path, this.m_Databased.DMS.Encryption))
            {
                throw new Exception(MMR.UnableToCopyDocToPath + this.Number.ToString() + "," + this.Version.ToString() + ")" + Path);
            }
        }
        /// <summary>
        /// The backed-up-if-necessary option is rejected with ValueException; every other option
        /// makes the same plain copy.
        /// </summary>
        public void GetCopy(string Path, imGetCopyOptions options)
        {
            if (options == imGetCopyOptions.imGetCopyBackedUpIfNecessary)
            {
                throw new ValueException(ValueException.ValueErrors.UnimplementedType);
            }

            InternalGetCopy(Path);
        }

        /// <summary>
        /// Same rule as the overload above, for the other options enum.
        /// </summary>
        public void GetCopy(string Path, Jaldenex.WorkSite.weldaVo.GetCopyOptions options)
        {
            if (options == Jaldenex.WorkSite.weldaVo.GetCopyOptions.imGetCopyBackedUpIfNecessary)
            {
                throw new ValueException(ValueException.ValueErrors.UnimplementedType);
            }

            InternalGetCopy(Path);
        }

        /// <summary>
        /// Shared by Update, UpdateProfile, UpdateWithResults and the do-not-check-in disposition.
        /// It refuses frozen documents, copies the profile into its offsite record, marks the
        /// record modified offline and stamps both edit-profile times. It then writes the record
        /// over the existing stored profile, adds the document to the worklist and refreshes the
        /// worklist.
        /// </summary>
        private void InternalUpdate()
        {
            bool? frozen = (bool?)this.Profile.GetAttributeByID(imProfileAttributeID.imProfileFrozen);

            if (frozen.HasValue && frozen.Value)
            {
                throw new Exception(MMR.FrozenDocument + "(" + this.Number.ToString() + "," + this.Version.ToString() + ")");
            }

            this.m_Profile.PopulateOffsiteDocument();

            // Sets the same MODIFIED_OFFLINE field that IOSDocument.ModifiedInOffsite sets to "Y"
            // for true.
            this.m_Profile.InternalOffsiteDocument.MODIFIED_OFFLINE = "Y";

            // The two timestamps come from separate DateTime.Now calls and can differ slightly.
            this.m_Profile.InternalOffsiteDocument.EDITPROFILEWHEN = DateTime.Now;

            this.m_Profile.InternalOffsiteDocument.OFFSITE_EDITPROFILEWHEN = DateTime.Now;

            ImanDbUtils.updateExistingProfile(Databased.Database.Name, m_Profile.InternalOffsiteDocument);
            WorklistOps.DoAddToWorklist(this);

            this.Databased.Session.WorkArea.Worklist.Refresh();
        }

        public void Update()
        {
            AssertInitialized();
            InternalUpdate();
        }

        /// <summary>
        /// errs is set to null; failures surface as exceptions thrown by InternalUpdate.
        /// </summary>
        public void UpdateProfile(ref object errs)
        {
            AssertInitialized();
            errs = null;
            InternalUpdate();
        }

        /// <summary>
        /// Returns a ProfileUpdateResult for the database after the update; no per-field results
        /// are gathered here.
        /// </summary>
        public IManProfileUpdateResult UpdateWithResults()
        {
            AssertInitialized();
            InternalUpdate();
            return new ProfileUpdateResult(InternalDatabase);
        }

        /// <summary>
        /// Convert.ToInt32 turns a null size attribute into 0.
        /// </summary>
        public int Size
        {
            get
            {
                return Convert.ToInt32(InternalProfile.GetAttributeValueByID(imProfileAttributeID.imProfileSize));
            }
        }

        /// <summary>
        /// Unlike Database, skips the initialization check.
        /// </summary>
        internal Database InternalDatabase
        {
            get
            {
                return m_Databased.Database;
            }
        }

        /// <summary>
        /// All four Database forms return the same Database instance after the initialization
        /// check.
        /// </summary>
        public Interfaces.IOSDatabase Database
        {
            get
            {
                AssertInitialized();
                return this.m_Databased.Database;
            }
        }

        IManDatabase IManProfiledContent.Database
        {
            get
            {
                AssertInitialized();
                return this.m_Databased.Database;
            }
        }

        IManDatabase IManDocument.Database
        {
            get
            {
                AssertInitialized();
                return this.m_Databased.Database;
            }
        }

        INRTDatabase INRTDocument.Database
        {
            get
            {
                AssertInitialized();
                return this.m_Databased.Database;
            }
        }

        /// <summary>
        /// Obtained from ContentsBase on each access.
        /// </summary>
        internal RelatedDocuments InternalRelatedDocuments
        {
            get
            {
                return ContentsBase.GetForRelatedDocuments(this);
            }
        }

        public NRTDocuments RelatedDocuments
        {
            get
            {
                AssertInitialized();
                return this.InternalRelatedDocuments;
            }
        }

        IManRelatedDocuments IManDocument.RelatedDocuments
        {
            get
            {
                AssertInitialized();
                return this.InternalRelatedDocuments;
            }
        }

        public String Comment
        {
            get
            {
                AssertInitialized();
                return (String)this.Profile.GetAttributeByID(imProfileAttributeID.imProfileComment);
            }
            set
            {
                AssertInitialized();
                this.Profile.SetAttributeByID(imProfileAttributeID.imProfileComment, value);
            }
        }

        public Int32 OffsiteSID { get { throw new NotImplementedException(); } }

        #region IManDocument Members


        public IManAttachments Attachments
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Same numeric conversion as EffectiveRights, into imAccessRight.
        /// </summary>
        public imAccessRight EffectiveAccess
        {
            get { return (imAccessRight)m_Profile.EffectiveAccess; }
        }

        public bool HasAttachments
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

        public bool LockContent(bool RefreshProfile)
        {
            throw new NotImplementedException();
        }

        public void LogEvent(IManRuleEventType evntType, string customData)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Checks initialization before handing out the profile. Members that go through it,
        /// including Number and Version, therefore depend on the constructor having reached
        /// SetInitialized.
        /// </summary>
        public IManProfile Profile
        {
            get
            {
                this.AssertInitialized();
                return m_Profile;
            }
        }

        IManRules IManProfiledContent.Rules
        {
            get { throw new NotImplementedException(); }
        }

        IManSecurity IManProfiledContent.Security
        {
            get
            {
                AssertInitialized();
                return null;
            }
        }

        IManDocumentClass IManProfiledContent.SubClass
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

        IManDocumentType IManProfiledContent.Type
        {
            get
            {
                return (IManDocumentType)Profile.GetAttributeByID(imProfileAttributeID.imProfileType);
            }
            set
            {
                Profile.SetAttributeByID(imProfileAttributeID.imProfileType, value);
            }
        }

        public bool UnlockContent()
        {
            throw new NotImplementedException();
        }

        public void let_SubClass(IManDocumentClass pVal)
        {
            throw new NotImplementedException();
        }

        public void let_Type(IManDocumentType t)
        {
            ((IManProfiledContent)this).Type = t;
        }
        #endregion

        #region IManProfileTarget Members

        /// <summary>
        /// Delegates to the profile after an initialization check; SetAttributeByID below skips
        /// that check.
        /// </summary>
        public object GetAttributeByID(imProfileAttributeID Attribute)
        {
            AssertInitialized();
            return m_Profile.GetAttributeByID(Attribute);
        }

        public object GetAttributeValueByID(imProfileAttributeID Attribute)
        {
            AssertInitialized();
            return m_Profile.GetAttributeValueByID(Attribute);
        }

        public IManProfileUpdateResult Refile(IManProfile Profile, IManSecurity Security)
        {
            throw new NotImplementedException();
        }

        IManRules IManDocument.Rules
        {
            get { throw new NotImplementedException(); }
        }

        IManSecurity IManDocument.Security
        {
            get {AssertInitialized(); return null; }
        }

        public void SetAttributeByID(imProfileAttributeID Attribute, object pVal)
        {
            m_Profile.SetAttributeByID(Attribute, pVal);
        }

        /// <summary>
        /// The setter stores only value.Name, like the other user and type setters.
        /// </summary>
        IManDocumentClass IManDocument.SubClass
        {
            get
            {
                AssertInitialized();
                return (IManDocumentClass)m_Profile.InternalGetFieldByID(imProfileAttributeID.imProfileSubClass);
            }
            set
            {
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileSubClass, value.Name);
            }
        }
        public IManDocument Sync(string DocumentPath, imCheckinDisposition HowToCheckIn, DateTime EchoEditDateTime, ref object ErrorResults)
        {
            throw new NotImplementedException();
        }

        public IManSyncResult SyncWithResults(string DocumentPath, imCheckinDisposition HowToCheckIn, DateTime EchoEditDateTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The setter stores the type's Name, matching the public Type setter.
        /// </summary>
        IManDocumentType IManDocument.Type
        {
            get
            {
                AssertInitialized();
                return (IManDocumentType)m_Profile.InternalGetFieldByID(imProfileAttributeID.imProfileType);
            }
            set
            {
                AssertInitialized();
                m_Profile.InternalSetFieldByID(imProfileAttributeID.imProfileType, value.Name);
            }
        }

        IOSProfile IOSDocument.Profile
        {
            get
            {
                AssertInitialized();
                return this.m_Profile;
            }
        }

        MobileMode.Interfaces.EffectiveAccess IOSDocument.EffectiveAccess
        {
            get
            {
                AssertInitialized();
                return m_Profile.EffectiveAccess;
            }
        }




        #endregion


        /// <summary>
        /// Deletes this number and version from the store first, then removes the document from the
        /// worklist, the checked-out list and each folder it is filed in. Each removal is guarded
        /// by Contains, so lists that never held it are left alone. Folders is the cached
        /// collection, so it reflects filing as of its first load.
        /// </summary>
        public void Discard()
        {
            ImanDbUtils.delete(m_Databased.DMS.SessionCookie, this.m_Databased.Database.Name, this.Number, this.Version);
            IManContents worklist = m_Databased.Session.WorkArea.Worklist;
            if (worklist.Contains(this))
            {
                worklist.RemoveByObject(this);
            }
            IManContents checkoutList = m_Databased.Session.WorkArea.CheckedOutList;
            if (checkoutList.Contains(this))
            {
                checkoutList.RemoveByObject(this);
            }
            foreach (IManFolder folder in Folders)
            {
                IManContents folderContents = folder.Contents;
                if (folderContents.Contains(this))
                {
                    folderContents.RemoveByObject(this);
                }

            }
        }


        /// <summary>
        /// True only for a negative document number.
        /// </summary>
        bool IOSDocument.LocallyCreated
        {
            get
            {
                return this.Number < 0;
            }
        }


        /// <summary>
        /// Write-only: true sets "Y" and false sets "N", and nothing happens when the profile has
        /// no offsite record yet.
        /// </summary>
        bool IOSDocument.ModifiedInOffsite
        {
            set
            {
                if (m_Profile.InternalOffsiteDocument != null)
                {
                    m_Profile.InternalOffsiteDocument.MODIFIED_OFFLINE = value ? "Y" : "N";
                }
            }
        }
    }

    #endregion
}
