// Stand-in for the DMS client's MAPI helper library WSMAPIEx (its MAPIExFolder class), which the Outlook add-in
// creates with `new` and attaches to an Outlook folder through the folder's MAPIOBJECT. It works over the Outlook
// stand-in's folders. The interface is the library's own (the add-in embeds the same declaration); members the add-in
// never calls on it keep their places and are not supported.
using System;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ComActivation.WSMAPIEx
{
    [ComImport, Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F24"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMAPIExFolder
    {
        string Name { get; }
        string EntryId { get; }
        void RegisterForEvents();
        object GetItems([MarshalAs(UnmanagedType.BStr)] string SortProperty, object After, int MaxItems);
        void DeleteMessage([MarshalAs(UnmanagedType.BStr)] string EntryId, bool Permanently);
        object MAPIOBJECT { set; }
        string PublicFolderEntryId { get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        object FindAssociatedMessage([MarshalAs(UnmanagedType.BStr)] string MessageClass, bool Create);
        [return: MarshalAs(UnmanagedType.Interface)]
        object CreateAssociatedMessage([MarshalAs(UnmanagedType.BStr)] string MessageClass);
        void Detach();
    }

    [ComImport, Guid("4F2C8E0A-7A7B-4C6E-9B47-1D0E5C3A2F26")]
    public class MAPIExFolderClass
    {
    }

    /// <summary>A folder of the mailbox, once attached (MAPIOBJECT); Detach lets it go.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MAPIExFolderStandIn : IMAPIExFolder
    {
        private const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);
        private Outlook.MAPIFolder folder;

        private Outlook.MAPIFolder Folder
        {
            get { return folder ?? throw new COMException("No folder is attached.", MAPI_E_NOT_FOUND); }
        }

        public string Name => Folder.Name;
        public string EntryId => Folder.EntryID;
        public object MAPIOBJECT { set { folder = (Outlook.MAPIFolder)value; } }

        /// <summary>Only a folder of a public-folder store has a public entry id; for any other the property is not found.</summary>
        public string PublicFolderEntryId
        {
            get
            {
                if (Folder.Store.ExchangeStoreType != Outlook.OlExchangeStoreType.olExchangePublicFolder)
                    throw new COMException("The folder has no public entry id.", MAPI_E_NOT_FOUND);
                return Folder.EntryID;
            }
        }

        public void Detach() => folder = null;

        public void RegisterForEvents() => throw new NotSupportedException();
        public object GetItems(string SortProperty, object After, int MaxItems) => throw new NotSupportedException();
        public void DeleteMessage(string EntryId, bool Permanently) => throw new NotSupportedException();
        public object FindAssociatedMessage(string MessageClass, bool Create) => throw new NotSupportedException();
        public object CreateAssociatedMessage(string MessageClass) => throw new NotSupportedException();
    }
}
