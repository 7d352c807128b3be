/*
 * Declares managed views of existing COM interfaces and the enums their members take, so the
 * program can call a mail-store automation library through runtime-callable wrappers. Each
 * ComImport interface is bound to an interface the COM server already defines by its Guid
 * attribute. The runtime supplies the implementation, so none of these types hold state or logic.
 * Strings cross as BSTRs and object arguments marked Struct cross as VARIANTs. Enum arguments
 * cross as their underlying integers, so the explicit enum values must match the server's.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Redemption
{
    [ComImport]
    [Guid("D45B0772-5801-4E61-9CBA-84120557A4D7")]
    public interface IMAPIUtils
    {
        /// <summary>
        /// MAPIProp crosses as a bare IUnknown pointer and ID as a VARIANT. bCreate has a C#
        /// default of false, so C# callers that omit it pass false.
        /// </summary>
        [DispId(3)]
        int GetIDsFromNames([In, MarshalAs(UnmanagedType.IUnknown)]object MAPIProp, [In, MarshalAs(UnmanagedType.BStr)]string GUID, [In, MarshalAs(UnmanagedType.Struct)]object ID, [In]bool bCreate = false);

        [DispId(9)]
        void Cleanup();

        /// <summary>
        /// EntryIDStore is optional. A C# caller may leave it out, and the compiler then passes
        /// Type.Missing, which reaches the server as a missing-argument VARIANT.
        /// </summary>
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MessageItem GetItemFromID([In, MarshalAs(UnmanagedType.BStr)]string EntryIDItem, [In, Optional, MarshalAs(UnmanagedType.Struct)]object EntryIDStore);
    }

    [ComImport]
    [Guid("0DD96226-ABB9-4559-BF01-39596EF920ED")]
    public interface IRDOFolderSynchronizer
    {
        /// <summary>
        /// The sync-data string crosses as a BSTR and the restriction as a VARIANT. The restriction
        /// may be omitted like the other optional object arguments.
        /// </summary>
        [DispId(1610743808)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RDOSyncMessagesCollection SyncItems([In, MarshalAs(UnmanagedType.BStr)]string PreviousSyncData, [In, Optional, MarshalAs(UnmanagedType.Struct)]object SQLRestriction);
    }

    /// <summary>
    /// Default folder kinds for IRDOSession.GetDefaultFolder
    /// </summary>
    [Guid("0710311C-A3F3-4CF1-9407-87439D38C544")]
    public enum rdoDefaultFolders
    {
        /// <summary>
        /// Values are explicit and not contiguous, and source order is not numeric order (30
        /// follows 9029). The number, not the position, is what reaches GetDefaultFolder, so a new
        /// member must carry the server's exact value.
        /// </summary>
        olFolderDeletedItems = 3,
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderNotes = 12,
        olFolderTasks = 13,
        olFolderDrafts = 16,
        
        olPublicFoldersAllPublicFolders = 18,
        olFolderConflicts = 19,
        olFolderSyncIssues = 20,
        olFolderLocalFailures = 21,
        olFolderServerFailures = 22,
        olFolderJunk = 23,
        olFolderRssSubscriptions = 25,
        olFolderToDo = 28,
        olFolderManagedEmail = 29,
        olPublicFoldersFavorites = 9029,

        olFolderSuggestedContacts = 30, 
        olFolderArchive = 9031,
        olFolderAllItemsSearch = 9032,
    }

    [ComImport]
    [Guid("E54C5168-AA8C-405F-9C14-A4037302BD9D")]
    public interface IRDOSession
    {
        /// <summary>
        /// Both directions use a bare IUnknown. Whatever is assigned crosses as an untyped COM
        /// pointer, and a read returns an object that must be cast to a specific interface before
        /// use.
        /// </summary>
        [DispId(3)]
        object MAPIOBJECT
        {
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;

            [DispId(3)]
            [param: In]
            [param: MarshalAs(UnmanagedType.IUnknown)]
            set;
        }

        [DispId(6)]
        RDOStores Stores
        { [DispId(6)]get;}

        /// <summary>
        /// FolderType crosses as its integer value, so an integer cast to rdoDefaultFolders that is
        /// not a declared member still reaches the server unchanged.
        /// </summary>
        [DispId(7)]
        RDOFolder GetDefaultFolder([In]rdoDefaultFolders FolderType);

        [DispId(10)]
        RDOFolder GetFolderFromID([In]string EntryIDFolder, [In, Optional]object EntryIDStore, [In, Optional]object Flags);

        [DispId(11)]
        RDOStore GetStoreFromID([In]string EntryIDStore, [In, Optional]object Flags);


        
    }

    [ComImport]
    [Guid("1EDC0526-2A75-4DBC-B532-B3402B699B1B")]
    public interface IRDOStore : _MAPIProp
    {
        /// <summary>
        /// The server's integer is converted to TxStoreKind without a range check, so an unlisted
        /// code arrives as an undeclared enum value rather than failing.
        /// </summary>
        [DispId(101)]
        TxStoreKind StoreKind
        {
            [DispId(101)]
            get;
        }

        [DispId(104)]
        RDOFolder IPMRootFolder
        {
            [DispId(104)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Unlike IRDOSession.GetFolderFromID, this takes no store argument, and Flags may be
        /// omitted.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RDOFolder GetFolderFromID([In, MarshalAs(UnmanagedType.BStr)]string EntryID, [In, Optional, MarshalAs(UnmanagedType.Struct)]object Flags);

        [DispId(9)]
        string EntryID
        {
            [DispId(9)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(10)]
        string Name
        {
            [DispId(10)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [DispId(10)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// Each store event handler receives entry IDs as BSTR strings. The moved variant also passes
    /// the old and new parent entry IDs, so a handler sees both the source and the destination.
    /// </summary>
    public delegate void IRDOStoreEvents_OnFolderCreatedEventHandler([In, MarshalAs(UnmanagedType.BStr)]string EntryID);

    public delegate void IRDOStoreEvents_OnFolderDeletedEventHandler([In, MarshalAs(UnmanagedType.BStr)]string EntryID);

    public delegate void IRDOStoreEvents_OnFolderMovedExEventHandler([In, MarshalAs(UnmanagedType.BStr)]string EntryID, [In, MarshalAs(UnmanagedType.BStr)]string OldParentEntryId, [In, MarshalAs(UnmanagedType.BStr)]string NewParentEntryID);


    [ComImport]
    [Guid("0A95BE2D-1543-46BE-AD6D-18653034BF87")]
    public interface ISafeMailItem : _ISafeItem
    {

        /// <summary>
        /// The wrapped item crosses as IDispatch both ways, so anything assigned must support late
        /// binding.
        /// </summary>
        [DispId(12245934)]
        Object Item
        {
            [DispId(12245934)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;

            [DispId(12245934)]
            [param: In]
            [param: MarshalAs(UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// IndexerName makes this indexer appear to COM as a parameterized property named Fields,
        /// while C# reads it as item[propTag]. Values cross as VARIANTs, so the runtime type of the
        /// returned object varies with the property read.
        /// </summary>
        [IndexerName("Fields")]
        [DispId(12245937)]
        object this[[In] int PropTag]
        {
            [DispId(12245937)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;

            [DispId(12245937)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            
            set;
        }

        /// <summary>
        /// Unlike IMAPIUtils.GetIDsFromNames, this acts on the item itself and has no bCreate
        /// argument.
        /// </summary>
        [DispId(12245933)]
        int GetIDsFromNames([In, MarshalAs(UnmanagedType.BStr)]string GUID, [In, MarshalAs(UnmanagedType.Struct)]object ID);

        [DispId(12245935)]
        string RTFBody
        {
            [DispId(12245935)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [DispId(12245935)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(63508)]
        SafeRecipients Recipients
        {
            [DispId(63508)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(63509)]
        Attachments Attachments
        {
            [DispId(63509)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(66)]
        string SentOnBehalfOfName
        {
            [DispId(66)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3098)]
        string SenderName
        {
            [DispId(3098)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(64)]
        string ReceivedByName
        {
            [DispId(64)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3588)]
        string To
        {
            [DispId(3588)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3587)]
        string CC
        {
            [DispId(3587)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(3586)]
        string BCC
        {
            [DispId(3586)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// HTMLBody is read-only here, while RTFBody above can also be set.
        /// </summary>
        [DispId(62468)]
        string HTMLBody
        {
            [DispId(62468)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

    }

    [Guid("AA3C3922-10BE-4DF1-B005-AA57468B63BB")]
    public enum TxStoreKind
    {
        /// <summary>
        /// skUnknown is 0, so a default or uninitialized TxStoreKind reads as skUnknown.
        /// </summary>
        skUnknown = 0,
        skPstAnsi = 1,
        skPstUnicode = 2,
        skPrimaryExchangeMailbox = 3,
        skDelegateExchangeMailbox = 4,
        skPublicFolders = 5,
        skBCM = 6,
        skIMAP4 = 7,
        skHotmail = 8,
        skEAS = 9
    }

    [Guid("417C9EA4-219A-4AC4-9ECF-68911740AFB1")]
    public enum rdoFlagIcon
    {
        /// <summary>
        /// olNoFlagIcon is 0, so default(rdoFlagIcon) is the no-flag value.
        /// </summary>
        olNoFlagIcon = 0,
        olPurpleFlagIcon = 1,
        olOrangeFlagIcon = 2,
        olGreenFlagIcon = 3,
        olYellowFlagIcon = 4,
        olBlueFlagIcon = 5,
        olRedFlagIcon = 6
    }

    [Guid("37B68245-A15D-49F3-93FA-CEE03DA51BEE")]
    public enum rdoFolderKind
    {
        /// <summary>
        /// fkRoot is 0, so default(rdoFolderKind) is fkRoot rather than a neutral value. Code that
        /// needs a "not set" state cannot rely on the default.
        /// </summary>
        fkRoot = 0,
        fkGeneric = 1,
        fkSearch = 2
    }
}
