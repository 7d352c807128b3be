using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.MobileMode;

// The Com.Jaldenex.Exceptions types the offline DMS throws. Each carries the error it was raised for and a message
// from the MMR resources; the HRESULT is built from the error so COM callers can tell them apart.
namespace Com.Jaldenex.Exceptions
{
    [ComVisible(false)]
    public abstract class JaldenexException : COMException
    {
        const int FACILITY_ITF = 0x40000;

        protected JaldenexException(string title, string message, int code, string detail)
            : base(Compose(title, message, detail), unchecked((int)0x80000000) | FACILITY_ITF | (0x200 + code))
        {
            Detail = detail;
        }

        protected JaldenexException(string title, string message, int code, Exception inner)
            : base(Compose(title, message, inner == null ? null : inner.Message), inner)
        {
            HResult = unchecked((int)0x80000000) | FACILITY_ITF | (0x200 + code);
            Detail = inner == null ? null : inner.Message;
        }

        public string Detail { get; }

        static string Compose(string title, string message, string detail)
        {
            string text = string.IsNullOrEmpty(message) ? title : (string.IsNullOrEmpty(title) ? message : title + ": " + message);
            return string.IsNullOrEmpty(detail) ? text : text + " " + detail;
        }
    }

    [ComVisible(false)]
    public class CollectionException : JaldenexException
    {
        public enum CollectionErrors { CollectionReadOnly = 1, ObjectAlreadyExists, ObjectDoesNotExist }

        public CollectionErrors Error { get; }

        public CollectionException(CollectionErrors error) : this(error, null, (string)null) { }

        public CollectionException(CollectionErrors error, string item, string where)
            : base(MMR.Collectionexception, Text(error), (int)error, Join(item, where))
        {
            Error = error;
        }

        static string Join(string item, string where)
        {
            if (string.IsNullOrEmpty(item)) return where;
            return string.IsNullOrEmpty(where) ? item : item + " (" + where + ")";
        }

        static string Text(CollectionErrors error)
        {
            switch (error)
            {
                case CollectionErrors.CollectionReadOnly: return MMR.Collectionisreadonly;
                case CollectionErrors.ObjectAlreadyExists: return MMR.Objectalreadyexistsincollection;
                default: return MMR.Objectdoesnotexistincollection;
            }
        }
    }

    [ComVisible(false)]
    public class PermissionException : JaldenexException
    {
        public enum PermissionErrors { ReadOnly = 1 }

        public PermissionErrors Error { get; }

        public PermissionException(PermissionErrors error) : base(MMR.Permissionexception, MMR.Objectisreadonly, 10 + (int)error, (string)null)
        {
            Error = error;
        }
    }

    [ComVisible(false)]
    public class RepositoryException : JaldenexException
    {
        /// <summary>Same values as the eSyncError members of the same names: callers hand Err on as an eSyncError.</summary>
        public enum RepositoryErrors
        {
            FileRepositoryInconsistency = eSyncError.FileRepositoryInconsistency,
            DatabaseVersionMismatch = eSyncError.DatabaseVersionMismatch,
            CouldNotUpdateExistingProfile = eSyncError.CouldNotUpdateExistingProfile,
            CouldNotGenerateNewDocnum = eSyncError.CouldNotGenerateNewDocnum
        }

        public RepositoryErrors Error { get; }

        public RepositoryErrors Err { get { return Error; } }

        public RepositoryException(RepositoryErrors error) : this(error, (string)null) { }

        public RepositoryException(RepositoryErrors error, string detail)
            : base(MMR.RepositoryExceptionexception, Text(error), 20 + (int)error, detail)
        {
            Error = error;
        }

        static string Text(RepositoryErrors error)
        {
            switch (error)
            {
                case RepositoryErrors.FileRepositoryInconsistency: return MMR.FileRepositoryInconsistency;
                case RepositoryErrors.DatabaseVersionMismatch: return MMR.DatabaseVersionMismatch;
                case RepositoryErrors.CouldNotUpdateExistingProfile: return MMR.CouldNotUpdateExistingProfile;
                default: return MMR.CouldNotGenerateNewDocnum;
            }
        }
    }

    [ComVisible(false)]
    public class RangeException : JaldenexException
    {
        public enum RangeErrors { IndexOutOfRange = 1, IndexTypeUnknown, NotFound }

        public RangeErrors Error { get; }

        public RangeException(RangeErrors error) : this(error, (string)null) { }

        public RangeException(RangeErrors error, string detail)
            : base(MMR.Rangeexception, Text(error), 30 + (int)error, detail)
        {
            Error = error;
        }

        static string Text(RangeErrors error)
        {
            switch (error)
            {
                case RangeErrors.IndexOutOfRange: return MMR.Indexoutofrange;
                case RangeErrors.IndexTypeUnknown: return MMR.Indexofunknowntype;
                default: return MMR.Itemnotfound;
            }
        }
    }

    [ComVisible(false)]
    public class DateRangeException : JaldenexException
    {
        public enum DateRangeErrors { AbsoluteDateRequired = 1, RelativeDateRequired, StartDateNotSet, InvalidFormat }

        public DateRangeErrors Error { get; }

        public DateRangeException(DateRangeErrors error) : base(MMR.DateRangeexception, Text(error), 40 + (int)error, (string)null)
        {
            Error = error;
        }

        static string Text(DateRangeErrors error)
        {
            switch (error)
            {
                case DateRangeErrors.AbsoluteDateRequired: return MMR.Absolutedaterequired;
                case DateRangeErrors.RelativeDateRequired: return MMR.Relativedaterequired;
                case DateRangeErrors.StartDateNotSet: return MMR.Startdateisnotset;
                default: return MMR.Invaliddaterangeformat;
            }
        }
    }

    [ComVisible(false)]
    public class ApplicationStateException : JaldenexException
    {
        public enum AppStates
        {
            OperationNotAllowed = 1, ObjectNotInitialized, ObjectAlreadyInitialized, InitializationRegistryError,
            InitializationOffsiteError, SessionSettingsError1, SessionSettingsError2, UnknownEnumerator, ReallyScrewedUp
        }

        public AppStates State { get; }

        public ApplicationStateException(AppStates state) : this(state, (string)null) { }

        public ApplicationStateException(AppStates state, string detail)
            : base(MMR.Stateexception, Text(state), 50 + (int)state, detail)
        {
            State = state;
        }

        public ApplicationStateException(AppStates state, Exception inner)
            : base(MMR.Stateexception, Text(state), 50 + (int)state, inner)
        {
            State = state;
        }

        static string Text(AppStates state)
        {
            switch (state)
            {
                case AppStates.OperationNotAllowed: return MMR.Operationnotallowed;
                case AppStates.ObjectNotInitialized: return MMR.Objectnotinitialized;
                case AppStates.ObjectAlreadyInitialized: return MMR.Objectisalreadyinitialized;
                case AppStates.InitializationRegistryError: return MMR.Initializationerrorregistryreaderror;
                case AppStates.InitializationOffsiteError: return MMR.Initializationerroroffsiteerror;
                case AppStates.SessionSettingsError1: return MMR.SessionSettingsNull1;
                case AppStates.SessionSettingsError2: return MMR.SessionSettingsNull2;
                case AppStates.UnknownEnumerator: return MMR.Unknowninitializationvalue;
                default: return MMR.Somethingreallybadhappenedinternally;
            }
        }
    }

    [ComVisible(false)]
    public class SyncException : JaldenexException
    {
        /// <summary>Same values as the eSyncError members of the same names: callers hand Err on as an eSyncError.</summary>
        public enum SyncErrors
        {
            ServerCallFailed = eSyncError.ServerCallFailed,
            PrimaryDatabaseChanged = eSyncError.PrimaryDatabaseChanged,
            NoAutoLoginServers = eSyncError.NoAutoLoginServers,
            TooManyDefaultDatabases = eSyncError.TooManyDefaultDatabases,
            TooManyAutoLoginUsers = eSyncError.TooManyAutoLoginUsers,
            AutoLoginUserChanged = eSyncError.AutoLoginUserChanged,
            DatabaseGUIDChanged = eSyncError.DatabaseGUIDChanged
        }

        public SyncErrors Error { get; }

        public SyncErrors Err { get { return Error; } }

        public SyncException(SyncErrors error) : this(error, (string)null) { }

        public SyncException(SyncErrors error, string detail)
            : base(MMR.Synchronizationexception, Text(error), 70 + (int)error, detail)
        {
            Error = error;
        }

        static string Text(SyncErrors error)
        {
            switch (error)
            {
                case SyncErrors.ServerCallFailed: return MMR.ServerCallFailed;
                case SyncErrors.PrimaryDatabaseChanged: return MMR.PrimaryDatabaseChanged;
                case SyncErrors.NoAutoLoginServers: return MMR.NoAutoLoginServers;
                case SyncErrors.TooManyDefaultDatabases: return MMR.TooManyDefaultDatabases;
                case SyncErrors.TooManyAutoLoginUsers: return MMR.TooManyAutoLoginUsers;
                case SyncErrors.AutoLoginUserChanged: return MMR.AutoLoginUserChanged;
                default: return MMR.DatabaseGUIDChanged;
            }
        }
    }

    [ComVisible(false)]
    public class ValueException : JaldenexException
    {
        public enum ValueErrors { BadType = 1, UnimplementedType }

        public ValueErrors Error { get; }

        public ValueException(ValueErrors error)
            : base(MMR.Valueexception, error == ValueErrors.BadType ? MMR.Badtype : MMR.Operationnotimplementedforthisoption, 90 + (int)error, (string)null)
        {
            Error = error;
        }
    }

    [ComVisible(false)]
    public class SearchException : JaldenexException
    {
        public enum SearchErrors { InvalidParameters = 1 }

        public SearchErrors Error { get; }

        public SearchException(SearchErrors error) : base(MMR.Searchexception, MMR.Invalidargument, 100 + (int)error, (string)null)
        {
            Error = error;
        }
    }

    [ComVisible(false)]
    public class FolderException : JaldenexException
    {
        public enum FolderErrors { InvalidType = 1 }

        public FolderErrors Error { get; }

        public FolderException(FolderErrors error) : base(MMR.FolderExceptionexception, MMR.Invalidfoldertype, 110 + (int)error, (string)null)
        {
            Error = error;
        }
    }

    /// <summary>The online DMS could not be reached; the sync loop waits and tries again.</summary>
    [ComVisible(false)]
    public class DmsConnectivityException : JaldenexException
    {
        public DmsConnectivityException() : base(MMR.Synchronizationexception, MMR.Thefollowingserverappearstobeunreacable, 120, (string)null) { }
    }

    /// <summary>The sync client's OnUpdated call rejected a change.</summary>
    [ComVisible(false)]
    public class OnUpdatedException : JaldenexException
    {
        public eOnUpdatedError Error { get; }

        public eOnUpdatedError Err { get { return Error; } }

        public string OnUpdatedMessage { get; }

        public OnUpdatedException(eOnUpdatedError error, string message)
            : base(MMR.Onupdatedcallfailed, message, 130 + (int)error, (string)null)
        {
            Error = error;
            OnUpdatedMessage = message;
        }
    }
}
