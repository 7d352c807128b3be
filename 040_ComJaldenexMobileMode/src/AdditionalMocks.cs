/*
 * Declares the COM-visible contract a synchronization run uses to report back to its caller. A
 * callback interface receives start, progress, per-document conflicts, updates, errors and
 * completion. A conflict record and a set of enums classify changes, conflicts and errors. A
 * conflict object bundles the change and conflict kinds with the database name, document number,
 * version and folder sets, so a callback sees through OnConflict much of what OnUpdated receives
 * as separate parameters. Several enums give a second name to an existing value, so both spellings
 * compile to the same number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// Each value is pinned explicitly to 0 through 3, so reordering the members leaves every
    /// stored or marshalled number unchanged.
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }

    /// <summary>
    /// Represents a server-side conflict.
    /// </summary>
    /// <seealso cref="IOSSynchronizeCallback"/>
    [Guid("49E18BD5-1CC4-49ce-989D-814D2FA6D6B8")]
    [ComVisible(true)]
    public interface IOSDocumentConflict
    {
        /// <summary>
        /// eConflictType puts None at -1, so a field left at its default of 0 reads as Fileserver,
        /// not None, until it is assigned.
        /// </summary>
        eConflictType ConflictType { get; set; }

        /// <summary>
        /// This uses the same enum that OnUpdated receives, so a conflict and an update describe a
        /// change with the same values.
        /// </summary>
        eChangeType ChangeType { get; set; }

        string DatabaseName { get; set; }

        double DocNum { get; set; }

        int Version { get; set; }

        /// <summary>
        /// AddedToFolders, RemovedFromFolders and AllContainingFolders are untyped IEnumerable, so
        /// consumers must cast each element. The parameter comments on OnUpdated name IManFolder as
        /// the element type for the added and removed sets.
        /// </summary>
        IEnumerable AddedToFolders { get; set; }

        IEnumerable RemovedFromFolders { get; set; }

        IEnumerable AllContainingFolders { get; set; }

        string AdditionalInfo { get; set; }

        /// <summary>
        /// Unlike the two kinds above, this enum puts None at 0, so a field left at its default
        /// here does mean no error.
        /// </summary>
        eOnUpdatedError OnUpdatedError { get; set; }

    }

    /// <summary>
    /// The interface takes the default dual COM form, so vtable-bound clients depend on member
    /// order; adding or reordering members, including the OnError overloads, changes the layout
    /// those clients expect.
    /// </summary>
    [Guid("009098AC-1BD4-4399-B334-0BB0B4F24D99")]
    [ComVisible(true)]
    public interface IOSSynchronizeCallback
    {
        void OnStart();

        void OnProgress();

        /// <summary>
        /// Called with one IOSDocumentConflict per conflicting document.
        /// </summary>
        void OnConflict(IOSDocumentConflict Conflict);

        /// <summary>
        /// The parameterless OnError and the two OnError methods below are distinct members to COM,
        /// which has no overloading, so late-bound callers see three separate methods.
        /// </summary>
        void OnError();

        void OnCompleted();

        /// <summary>
        /// Returns a bool to the caller and passes back a replacement document number, version and
        /// edit timestamp through out parameters. C# requires an implementation to assign all three
        /// out values on every return path, even when no conflict arose.
        /// </summary>
        bool OnUpdated(
                            eChangeType ChangeType,             // the type of change that occurred
                            string DatabaseName,                // database name
                            int DocNum,                         // document number
                            int Version,                        // document version
                            IEnumerable addToFolders,     // collection of IManFolder
                            IEnumerable removeFromFolders,// collection of IManFolder
                            out int NewDocnum,                    // new document number in case of conflict
                            out int NewVersion,                   // new version in case of conflict
                            out DateTime NewEditDate             // time stamp of the new version
                        );


        /// <summary>
        /// Notification of error status
        /// </summary>
        /// <param name="error">The error code.</param>
        void OnError(eSyncError error);

        /// <summary>
        /// Notification of error status
        /// </summary>
        /// <param name="error">The error code.</param>
        /// <param name="strAdditionalInfo">Additional information about the error</param>
        void OnError(eSyncError error, String strAdditionalInfo);
    }

    /// <summary>
    /// Signature for handlers that take a target object, the remaining moniker string and a string
    /// array, and return an object.
    /// </summary>
    internal delegate object PartialMonikerHandler(object targetobject, String RemainingMoniker, String[] values);

    /// <summary>
    /// Members without an explicit value count up from NewDocument = 0: NewVersion is 1,
    /// DocumentChanged 2, ProfileOnlyChanged 3 and FolderModificationsOnly 4. Inserting a member
    /// mid-list would renumber every member after it.
    /// </summary>
    [Guid("26E47705-0412-4c30-A42A-7AE4C5D09FC4")]
    [ComVisible(true)]
    public enum eChangeType
    {
        /// <summary>
        /// None sits at -1, outside the 0-based run, so default(eChangeType) is NewDocument, not
        /// None.
        /// </summary>
        None = -1,

        NewDocument = 0,    // offline doc is empty

        NewVersion,         // offline doc is based on older version

        DocumentChanged,    // offline doc is not empty but based on a different version than online

        ProfileOnlyChanged, // doc version and modification date are the same but profile changed

        FolderModificationsOnly, // will be returned from OnUpdated() only

        // other names callers use for the kinds above
        DocumentEdited = DocumentChanged,
        /// <summary>
        /// An alias shares its target's number: DocumentEdited and DocumentChanged are both 2. Both
        /// names therefore cannot appear as case labels in one switch, and a received value cannot
        /// reveal which name the sender used.
        /// </summary>
        PropertyEdited = ProfileOnlyChanged
    }

    /// <summary>
    /// Implicit numbering runs from Fileserver = 0 to OnUpdatedCallFailed = 14, then continues from
    /// FileserverChangeOnly = 15 to CONFLICT_INTO_RO_FOLDER = 20. New members belong at the end of
    /// that run; inserting one earlier, for example before FileserverChangeOnly, would move it from
    /// 15 to 16 and shift everything after it.
    /// </summary>
    [Guid("422DFC5F-277D-43de-B2E2-4E4573D06CBA")]
    [ComVisible(true)]
    public enum eConflictType
    {
        None = -1,

        Fileserver = 0,

        OnlineDocumentDeleted,

        OnlineVersionDeleted,

        OnlineSecurityChangeOnly,

        OnlineDocumentCheckedOut,

        OnlineDocumentLocked,

        OnlineDocumentArchived,

        OnlineProfileModifiedOnly,

        OnlineDocumentModified,

        OnlineNewVersionCreated,

        OnlineNewVersionCreatedAndCheckedOut,

        OnlineFolderNotFound,

        OnlineFolderAccessRevoked,

        OnlineFolderContentRemoved, // When trying to add a document to a folder but the whole folder process failed.


        /// <summary>
        /// OnUpdatedCallFailed holds 14, which the alias OnUpdatedErrorOccured below reuses.
        /// </summary>
        OnUpdatedCallFailed,

        // kinds the callers name that the list above lacked
        FileserverChangeOnly,
        OfflineDocumentDeleted,
        CheckedInBadProfileOnly,
        CheckedOnlineBadProfileOnly,
        OnlineFolderCheckDocumentRemoved,
        CONFLICT_INTO_RO_FOLDER,

        // other names callers use for kinds above
        OnUpdatedErrorOccured = OnUpdatedCallFailed,
        OnlineSecurityChangedOnly = OnlineSecurityChangeOnly,
        /// <summary>
        /// OnlineSecurityChangedOnly equals 3 and OnlineDocumentEdited equals 8, the values of the
        /// members they alias.
        /// </summary>
        OnlineDocumentEdited = OnlineDocumentModified
    }


    /// <summary>
    /// The values are BadProfile 1, Generic 2 and conflicts 3. OnUpdateErrorBadProfile reuses 1 and
    /// gn_general reuses 2.
    /// </summary>
    [Guid("17ECECE4-B6E5-4922-8F0A-1A02A99E75F1")]
    [ComVisible(true)]
    public enum eOnUpdatedError
    {
        None = 0,

        BadProfile,

        Generic,

        conflicts,

        // other names callers use for the kinds above
        OnUpdateErrorBadProfile = BadProfile,
        gn_general = Generic
    }

    /// <summary>
    /// Error codes that could be passed to the IOSSynchronizeCallback.OnError methods
    /// </summary>
    /// <seealso cref="IOSSynchronizeCallback"/>
    [Guid("73F684CB-064A-47d1-B06E-72216E3F08D1")]
    [ComVisible(true)]
    public enum eSyncError
    {
        /// <summary>
        /// Syncronization completed sussefully
        /// </summary>
        Success,

        /// <summary>
        /// Unable to download a document
        /// </summary>
        CouldNotDownloadDocument,

        /// <summary>
        /// Unable to get throttling values from the server
        /// </summary>
        CouldNotRetrieveThrottlingValues,

        /// <summary>
        /// Not a single server has auto logins enabled
        /// </summary>
        NoAutoLoginServers,

        /// <summary>
        /// All the databases defined as default have no users with auto-login
        /// </summary>
        TooManyDefaultDatabases,

        /// <summary>
        /// A database has more than one user with autologin enabled
        /// </summary>
        TooManyAutoLoginUsers,

        /// <summary>
        /// There are no databases on the server
        /// </summary>
        NoDatabasesOnTheRemoteServer,

        /// <summary>
        /// An error occured during logon to a remote (or maybe the local) server
        /// </summary>
        DmsLogonException,

        /// <summary>
        /// The autologin user was changed since last sync
        /// </summary>
        AutoLoginUserChanged,

        /// <summary>
        /// The server GUID has changed since last sync
        /// </summary>
        DatabaseGUIDChanged,

        /// <summary>
        /// The default database flag on a database has changed
        /// </summary>
        PrimaryDatabaseChanged,

        /// <summary>
        /// Unable to log in the connection pool
        /// </summary>
        ConnectionPoolLoginError,

        /// <summary>
        /// Unable to log out the connection pool
        /// </summary>
        ConnectionPoolLogoutError,

        /// <summary>
        /// An exception of an unexpected kind was caught
        /// </summary>
        UnhandledException,

        /// <summary>
        /// A call to the server failed
        /// </summary>
        ServerCallFailed,

        /// <summary>
        /// Another sync operation is already running
        /// </summary>
        SyncAlreadyInProgress,

        /// <summary>
        /// Can't rollback failed file transaction
        /// </summary>
        CouldNotRollbackFileTransactionForDatabase,

        /// <summary>
        /// Missing or extra files found in the repository
        /// </summary>
        FileRepositoryInconsistency,

        /// <summary>
        /// Some of the valid documents listed in the database are missing from the file repository
        /// </summary>
        RepositoryDatabaseInconsistency,

        /// <summary>
        /// The client could not get an offsite DOCNUM from the server
        /// </summary>
        CouldNotGenerateNewDocnum,

        /// <summary>
        /// The client could not updated an existing profile value
        /// </summary>
        CouldNotUpdateExistingProfile,

        /// <summary>
        /// Version of offsite catalog doest not match the one of online databsae
        /// </summary>
        DatabaseVersionMismatch,

        /// <summary>
        /// Server does not exists for the database
        /// </summary>
        NoServerForDatabase
    }
}
