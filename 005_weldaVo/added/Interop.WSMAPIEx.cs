// The add-in's embedded interop types of WSMAPIEx: the product's MAPI helper library
// that the inbox/sent-items filers and the suggestion code use to read and stamp messages. Only the members the
// add-in calls. WSMAPIEx is installed with the product and is not on this machine: `new MAPIExSession()` asks COM for
// its class and fails here (the callers catch that and log it).
using System;
using System.Runtime.InteropServices;

namespace Interop.WSMAPIEx
{
    [ComImport]
    [Guid("65256F81-2CE5-4F19-A150-3F2277A4608D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExMessage
    {
        [DispId(1)] void SaveAs([MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(7)] void SaveChanges();
        [DispId(8)] void Delete(bool Permanently);
        [DispId(9)] void PrintOut();
        [DispId(13)] bool HasAttachments { get; }
        [DispId(17)] object MAPIOBJECT { set; }
        [DispId(18)] string EntryId { get; }
        [DispId(19)] string Subject { get; }
        [DispId(22)] string SenderName { get; }
        [DispId(23)] string SenderSMTPAddress { get; }
        [DispId(24)] string MessageClass { get; set; }
        [DispId(28)] int IconIndex { get; set; }
        [DispId(42)] string MessageId { get; }
        [DispId(43)] DateTime MessageDeliveryTime { get; }
        [DispId(44)] DateTime ClientSubmitTime { get; }
        [DispId(45)] string DisplayTo { get; }
        [DispId(46)] string DisplayCc { get; }
        [DispId(47)] string DisplayBcc { get; }
        [DispId(53)] MAPIExSession Session { get; set; }
        [DispId(70)] int FilingStatusCode { get; set; }
        [DispId(71)] string FilingStatus { get; set; }
        [DispId(72)] DateTime FilingDate { get; set; }
        [DispId(73)] string FilingLocation { get; set; }
        [DispId(74)] string FilingFolder { get; set; }
        [DispId(75)] string FilingDocumentID { get; set; }
        [DispId(76)] int FilingOriginalIcon { get; set; }
        [DispId(77)] string FilingOriginalClass { get; set; }
        [DispId(78)] bool DeleteAfterFiling { get; set; }
        [DispId(79)] string WSGuid { get; set; }
        [DispId(80)] DateTime GetTimeProp(uint PropTag);
        [DispId(81)] string GetStringProp(uint PropTag);
        [DispId(82)] string GetBinaryProp(uint PropTag);
        [DispId(83)] void GetCustomProp([MarshalAs(UnmanagedType.BStr)] string Name, PropertySetId PropSet, MAPIExDataType DataType, ref object Value);
        [DispId(84)] void SetCustomProp([MarshalAs(UnmanagedType.BStr)] string Name, PropertySetId PropSet, object Value);
        [DispId(85)] bool GetFileAsPrivate([MarshalAs(UnmanagedType.BStr)] string FolderId);
        [DispId(86)] string GetActors(int MaxActors, [MarshalAs(UnmanagedType.BStr)] string CurrentUserAddress, [MarshalAs(UnmanagedType.BStr)] string Domains);
        [DispId(87)] void LoadFromFile([MarshalAs(UnmanagedType.BStr)] string sFileToLoad, bool bOpenReadWrite);
        [DispId(88)] void Detach();
        [DispId(89)] object GetAttachments();
        [DispId(90)] MAPIExAttachment OpenAttach(uint AttachNum);
        [DispId(91)] bool FileAsPrivate { get; set; }
        [DispId(92)] string ConversationIndex { get; }
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F25")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExAttachment
    {
        [DispId(1)] int AttachmentNum { get; }
        [DispId(2)] string FileExtension { get; }
        [DispId(3)] string LongFileName { get; }
        [DispId(4)] string DisplayName { get; }
        [DispId(5)] void SaveAs([MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(6)] DateTime CreationTime { get; }
        [DispId(7)] DateTime LastModificationTime { get; }
        [DispId(8)] void Detach();
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F25")]
    public interface MAPIExAttachment : IMAPIExAttachment
    {
    }

    [ComImport]
    [Guid("65256F81-2CE5-4F19-A150-3F2277A4608D")]
    [CoClass(typeof(MAPIExMessageClass))]
    public interface MAPIExMessage : IMAPIExMessage
    {
    }

    [ComImport]
    [Guid("182F82F4-FA4F-4AB2-BD39-604DD2A60001")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MAPIExMessageClass
    {
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F21")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExSession
    {
        [DispId(1)] object MAPIOBJECT { set; }
        [DispId(2)] MAPIExStore DefaultStore { get; }
        [DispId(3)] MAPIExStore OpenStore([MarshalAs(UnmanagedType.BStr)] string StoreId);
        [DispId(4)] void Logoff();
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F21")]
    [CoClass(typeof(MAPIExSessionClass))]
    public interface MAPIExSession : IMAPIExSession
    {
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F22")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MAPIExSessionClass
    {
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F23")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExStore
    {
        [DispId(1)] MAPIExMessage OpenMessage([MarshalAs(UnmanagedType.BStr)] string EntryId);
        [DispId(2)] MAPIExFolder OpenFolder([MarshalAs(UnmanagedType.BStr)] string EntryId);
        [DispId(3)] MAPIExFolder OpenDefaultFolder(MAPIExDefaultFolders Folder);
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F23")]
    public interface MAPIExStore : IMAPIExStore
    {
    }

    /// <summary>Raised by a folder registered for events when an item is added to it.</summary>
    public delegate void MAPIExFolderItemAddEventHandler([MarshalAs(UnmanagedType.BStr)] string FolderEntryId, [MarshalAs(UnmanagedType.BStr)] string ItemEntryId);

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F24")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExFolder
    {
        [DispId(1)] string Name { get; }
        [DispId(2)] string EntryId { get; }
        [DispId(3)] void RegisterForEvents();
        [DispId(4)] object GetItems([MarshalAs(UnmanagedType.BStr)] string SortProperty, object After, int MaxItems);
        [DispId(5)] void DeleteMessage([MarshalAs(UnmanagedType.BStr)] string EntryId, bool Permanently);
        [DispId(6)] object MAPIOBJECT { set; }
        [DispId(7)] string PublicFolderEntryId { get; }
        [DispId(8)] MAPIExMessage FindAssociatedMessage([MarshalAs(UnmanagedType.BStr)] string MessageClass, bool Create);
        [DispId(9)] MAPIExMessage CreateAssociatedMessage([MarshalAs(UnmanagedType.BStr)] string MessageClass);
        [DispId(10)] void Detach();
        event MAPIExFolderItemAddEventHandler ItemAdd;
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F24")]
    [CoClass(typeof(MAPIExFolderClass))]
    public interface MAPIExFolder : IMAPIExFolder
    {
    }

    [ComImport]
    [Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F26")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MAPIExFolderClass
    {
    }

    public enum MAPIExDefaultFolders
    {
        Unknown = -1,
        NonDefaultFolder = 0,
        Inbox = 1,
        SentMail = 2,
    }

    /// <summary>MAPI property tags the filers read.</summary>
    public enum PropTag : uint
    {
        PR_CLIENT_SUBMIT_TIME = 0x00390040,
        PR_MESSAGE_DELIVERY_TIME = 0x0E060040,
    }

    public enum MAPIExPropertyTag : uint
    {
        PR_CLIENT_SUBMIT_TIME = 0x00390040,
        PR_MESSAGE_DELIVERY_TIME = 0x0E060040,
    }

    public enum MAPIExDataType
    {
        Unspecified = 0,
        Null = 1,
        I2 = 2,
        Long = 3,
        R4 = 4,
        Double = 5,
        Currency = 6,
        Apptime = 7,
        Error = 8,
        Boolean = 9,
        Object = 10,
        I8 = 11,
        String = 12,
        Systime = 13,
        Clsid = 14,
        Binary = 15,
        Ptr = 16
    }

    public enum PropertySetId
    {
        PSETIDCommon,
        PSETIDPublicStrings,
        PSETIDAddress,
        PSETIDInternetHeaders,
        PSETIDAppointment,
        PSETIDMeeting,
        PSETIDLog,
        PSETIDMessaging,
        PSETIDNote,
        PSETIDPostRss,
        PSETIDTask,
        PSETIDUnifiedMessaging,
        PSETIDMapi,
        PSETIDAirSync,
        PSETIDSharing,
        PSETIDXmlExtractedEntities
    }
}
