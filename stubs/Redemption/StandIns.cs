// Stands in for Redemption (extended MAPI access to Outlook's mailbox): the RDO objects, safe items and MAPI
// utilities, working over the Outlook stand-in's mailbox. A session opens the Outlook namespace handed to it through
// MAPIOBJECT; messages, stores, folders and address entries are the Outlook stand-in's own objects, and Fields reach
// their MAPI properties. Message files are the Outlook stand-in's RFC 822 files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn;

namespace Redemption
{
    public partial class RDOFieldsClass
    {
        readonly MapiProps props;
        readonly Func<int, object> computed;

        public RDOFieldsClass(MapiProps props, Func<int, object> computed = null)
        {
            this.props = props;
            this.computed = computed;
        }

        /// <summary>The property's value, or null when the object has none (as Redemption returns for a missing property).</summary>
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag]
        {
            get => computed?.Invoke(PropTag) ?? props.Get(PropTag);
            set => props.Set(PropTag, value);
        }
    }

    internal static class Mapi
    {
        public const int PR_HASATTACH = 0x0E1B000B;
        public const int PR_STORE_ENTRYID = 0x0FFB0102;

        /// <summary>The MAPI properties of a MAPIOBJECT handed out by the Outlook or Redemption stand-in.</summary>
        public static MapiProps PropsOf(object mapiObject)
        {
            switch (mapiObject)
            {
                case RDOMailClass rdo: return PropsOf(rdo.Mail);
                case MailItemClass mail: return ItemCore.Of(mail).Props;
                case FolderClass folder: return folder.Props;
                case StoreClass store: return store.Props;
                case AddressEntryClass entry: return entry.Props;
                default: throw new COMException("Not a MAPI object.", unchecked((int)0x80070057));
            }
        }

        public static NameSpaceClass SessionOf(object mapiObject)
        {
            switch (mapiObject)
            {
                case NameSpaceClass ns: return ns;
                case MailItemClass mail: return (NameSpaceClass)mail.Session;
                case FolderClass folder: return (NameSpaceClass)folder.Session;
                case StoreClass store: return (NameSpaceClass)store.Session;
                default: throw new COMException("MAPIOBJECT is not a MAPI session.", unchecked((int)0x80070057));
            }
        }

        public static MailItemClass MailOf(object item)
        {
            switch (item)
            {
                case MailItemClass mail: return mail;
                case RDOMailClass rdo: return rdo.Mail;
                default: throw new COMException("The item is not a message.", unchecked((int)0x80070057));
            }
        }

        public static RDOStore Store(StoreClass store, RDOSessionClass session) =>
            store.ExchangeStoreType == OlExchangeStoreType.olNotExchange
                ? (RDOStore)new RDOStoreClass(store, session)
                : new RDOExchangeMailboxStoreClass(store, session);
    }

    public partial class RDOSessionClass
    {
        NameSpaceClass ns;
        static ApplicationClass detached;

        /// <summary>Outlook's MAPI session (NameSpace.MAPIOBJECT): the session opens the same mailbox.</summary>
        public object MAPIOBJECT
        {
            get => ns;
            set => ns = value == null ? null : Mapi.SessionOf(value);
        }

        public bool LoggedOn => ns != null;
        public RDOStores Stores => new RDOStoresClass(Session.Stores.Cast<StoreClass>().Select(s => Mapi.Store(s, this)).ToList(), this);
        public RDOAddressBook AddressBook => new RDOAddressBookClass();
        public RDOAddressEntry CurrentUser => Session.CurrentUser == null ? null : new RDOAddressEntryClass((AddressEntryClass)Session.CurrentUser.AddressEntry);
        internal NameSpaceClass Session => ns ?? throw new COMException("MAPI_E_NOT_INITIALIZED: the session is not logged on.", unchecked((int)0x80040605));

        public RDOMail GetMessageFromID(string EntryID, object EntryIDStore = null, object Flags = null)
        {
            var mail = Session.GetItemFromID(EntryID, EntryIDStore) as MailItemClass;
            if (mail == null)
                throw new COMException("MAPI_E_NOT_FOUND", unchecked((int)0x8004010F));
            return new RDOMailClass(mail, this);
        }

        /// <summary>A message read from a message file; Save writes it back there.</summary>
        public RDOMail GetMessageFromMsgFile(string FileName, object CreateNew = null)
        {
            var app = ns != null ? (ApplicationClass)ns.Application : detached ?? (detached = new ApplicationClass());
            MailItemClass mail = MessageFileReader.Read(app, FileName);
            return new RDOMailClass(mail, this, FileName);
        }

        public RDOStore GetStoreFromID(string EntryIDStore, object Flags = null)
        {
            StoreClass store = Session.StoreOf(EntryIDStore) ?? throw new COMException("MAPI_E_NOT_FOUND", unchecked((int)0x8004010F));
            return Mapi.Store(store, this);
        }

        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null) =>
            new RDOFolderClass((FolderClass)Session.GetFolderFromID(EntryIDFolder, EntryIDStore), this);

        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType) =>
            new RDOFolderClass((FolderClass)Session.GetDefaultFolder((OlDefaultFolders)(int)FolderType), this);
    }

    public partial class RDOStoreClass
    {
        internal readonly StoreClass Store;
        internal readonly RDOSessionClass RdoSession;

        public RDOStoreClass(StoreClass store, RDOSessionClass session)
        {
            Store = store;
            RdoSession = session;
        }

        public string Name { get => Store.DisplayName; set => Store.Set("DisplayName", value); }
        public string EntryID => Store.StoreID;
        public object MAPIOBJECT => Store;
        public RDOFields Fields => new RDOFieldsClass(Store.Props);
        public int GetIDsFromNames(string GUID, string ID) => MapiProps.NamedId(GUID, ID);
        public void Save() { }
        public RDOFolder IPMRootFolder => new RDOFolderClass((FolderClass)Store.GetRootFolder(), RdoSession);
        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType) => new RDOFolderClass((FolderClass)Store.GetDefaultFolder((OlDefaultFolders)(int)FolderType), RdoSession);
        public RDOFolder GetFolderFromID(string EntryID, object Flags = null) => RdoSession.GetFolderFromID(EntryID, Store.StoreID);
        /// <summary>Whether two entry IDs name the same object (the stand-in's IDs are hex; case does not matter).</summary>
        public bool CompareEntryIDs(string EntryID1, string EntryID2) => string.Equals(EntryID1, EntryID2, StringComparison.OrdinalIgnoreCase);

        public TxStoreKind StoreKind
        {
            get
            {
                switch (Store.ExchangeStoreType)
                {
                    case OlExchangeStoreType.olPrimaryExchangeMailbox: return TxStoreKind.skPrimaryExchangeMailbox;
                    case OlExchangeStoreType.olExchangeMailbox:
                    case OlExchangeStoreType.olAdditionalExchangeMailbox: return TxStoreKind.skDelegateExchangeMailbox;
                    case OlExchangeStoreType.olExchangePublicFolder: return TxStoreKind.skPublicFolders;
                    default: return TxStoreKind.skPstUnicode;
                }
            }
        }
    }

    public partial class RDOExchangeMailboxStoreClass
    {
        readonly RDOStoreClass store;

        public RDOExchangeMailboxStoreClass(StoreClass store, RDOSessionClass session) { this.store = new RDOStoreClass(store, session); }

        public string Name { get => store.Name; set => store.Name = value; }
        public string EntryID => store.EntryID;
        public object MAPIOBJECT => store.MAPIOBJECT;
        public RDOFields Fields => store.Fields;
        public int GetIDsFromNames(string GUID, string ID) => store.GetIDsFromNames(GUID, ID);
        public void Save() { }
        public TxStoreKind StoreKind => store.StoreKind;
        public RDOFolder IPMRootFolder => store.IPMRootFolder;
        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType) => store.GetDefaultFolder(FolderType);
        public RDOFolder GetFolderFromID(string EntryID, object Flags = null) => store.GetFolderFromID(EntryID, Flags);
        public bool CompareEntryIDs(string EntryID1, string EntryID2) => store.CompareEntryIDs(EntryID1, EntryID2);
        public RDOAddressEntry Owner => store.Store.Owner == null ? null : new RDOAddressEntryClass((AddressEntryClass)store.Store.Owner);
    }

    public partial class RDOStoresClass : IEnumerable
    {
        readonly List<RDOStore> list;
        readonly RDOSessionClass session;

        public RDOStoresClass(List<RDOStore> list, RDOSessionClass session) { this.list = list; this.session = session; }

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();
        public RDOStore get__Item(object Index) => Item(Index);
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public RDOStore this[object Index] => Item(Index);

        public RDOStore Item(object Index)
        {
            if (Index is string name)
                return list.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new COMException("MAPI_E_NOT_FOUND", unchecked((int)0x8004010F));
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Index out of bounds", unchecked((int)0x8002000B));
            return list[i - 1];
        }
    }

    public partial class RDOFolderClass
    {
        internal readonly FolderClass Folder;
        readonly RDOSessionClass session;

        public RDOFolderClass(FolderClass folder, RDOSessionClass session) { Folder = folder; this.session = session; }

        public string Name { get => Folder.Name; set => Folder.Name = value; }
        public string EntryID => Folder.EntryID;
        public string StoreID => Folder.StoreID;
        public string FolderPath => Folder.FolderPath;
        public object MAPIOBJECT => Folder;
        public RDOFields Fields => new RDOFieldsClass(Folder.Props);
        public RDOStore Store => Mapi.Store((StoreClass)Folder.Store, session);
        public object Parent => Folder.Parent is FolderClass parent ? new RDOFolderClass(parent, session) : (object)session;
        public RDOFolders Folders => new RDOFoldersClass(Folder, session);
        public int GetIDsFromNames(string GUID, string ID) => MapiProps.NamedId(GUID, ID);
        public void Save() { }
        public void Delete() => Folder.Delete();
    }

    public partial class RDOFoldersClass : IEnumerable
    {
        readonly FolderClass folder;
        readonly RDOSessionClass session;

        public RDOFoldersClass(FolderClass folder, RDOSessionClass session) { this.folder = folder; this.session = session; }

        public int Count => folder.Folders.Count;
        public IEnumerator GetEnumerator() => folder.Folders.Cast<FolderClass>().Select(f => (RDOFolder)new RDOFolderClass(f, session)).ToList().GetEnumerator();
        public RDOFolder Item(object Index) => new RDOFolderClass((FolderClass)folder.Folders.Item(Index), session);
        public RDOFolder Add(string Name, object Type = null) => new RDOFolderClass((FolderClass)folder.Folders.Add(Name), session);
    }

    public partial class RDOMailClass
    {
        internal readonly MailItemClass Mail;
        readonly RDOSessionClass session;
        readonly string fileName;

        public RDOMailClass(MailItemClass mail, RDOSessionClass session, string fileName = null)
        {
            Mail = mail;
            this.session = session;
            this.fileName = fileName;
        }

        MapiProps Props => ItemCore.Of(Mail).Props;

        public string Subject { get => Mail.Subject; set => Mail.Subject = value; }
        public string Body { get => Mail.Body; set => Mail.Body = value; }
        public string SenderName => Mail.SenderName;
        public string SenderEmailAddress => Mail.SenderEmailAddress;
        public string To => Mail.To;
        public string CC => Mail.CC;
        public string BCC => Mail.BCC;
        public DateTime SentOn => Mail.SentOn;
        public DateTime ReceivedTime => Mail.ReceivedTime;
        public bool Sent => Mail.Sent;
        public string MessageClass { get => Mail.MessageClass; set => Mail.MessageClass = value; }
        public string Categories { get => Mail.Categories; set => Mail.Categories = value; }
        public string EntryID => fileName == null ? Mail.EntryID : string.Empty;
        public string StoreID => (Mail.Parent as FolderClass)?.StoreID ?? string.Empty;
        public object Parent => Mail.Parent is FolderClass folder ? new RDOFolderClass(folder, session) : null;
        public object MAPIOBJECT => Mail;
        public RDORecipients Recipients => new RDORecipientsClass(Mail);
        public Attachments Attachments => new AttachmentsClass(Mail);
        public RDOFields Fields => new RDOFieldsClass(Props, tag => Computed(Mail, tag));
        public int GetIDsFromNames(string GUID, string ID) => MapiProps.NamedId(GUID, ID);

        /// <summary>A message opened from a file is written back to it; a mailbox message stays where it is.</summary>
        public void Save()
        {
            if (fileName != null)
                MessageFile.Write(Mail, fileName, OlSaveAsType.olMSG);
            else
                Mail.Save();
        }

        public void SaveAs(string Path, object Type = null) => MessageFile.Write(Mail, Path, OlSaveAsType.olMSG);

        /// <summary>dfMoveToDeletedItems moves the message to Deleted Items; the other flags remove it for good.</summary>
        public void Delete(object DeleteFlags = null)
        {
            var flags = DeleteFlags == null ? redDeleteFlags.dfSoftDelete : (redDeleteFlags)Convert.ToInt32(DeleteFlags);
            var core = ItemCore.Of(Mail);
            if (flags == redDeleteFlags.dfMoveToDeletedItems)
            {
                core.Delete();
                return;
            }
            while (Mail.Parent is FolderClass)
                core.Delete();
        }

        internal static object Computed(MailItemClass mail, int tag)
        {
            switch (tag >> 16 & 0xFFFF)
            {
                case Mapi.PR_HASATTACH >> 16: return mail.Attachments.Count > 0;
                case Mapi.PR_STORE_ENTRYID >> 16: return (mail.Parent as FolderClass) == null ? null : Ids.Bytes(((FolderClass)mail.Parent).StoreID);
                default: return null;
            }
        }
    }

    public partial class RDORecipientsClass : IEnumerable
    {
        readonly MailItemClass mail;

        public RDORecipientsClass(MailItemClass mail) { this.mail = mail; }

        public int Count => mail.Recipients.Count;
        public IEnumerator GetEnumerator() => mail.Recipients.Cast<Recipient>().Select(r => (RDORecipient)new RDORecipientClass(r)).ToList().GetEnumerator();
        public RDORecipient Item(object Index) => new RDORecipientClass(mail.Recipients.Item(Index));
    }

    public partial class RDORecipientClass
    {
        readonly Recipient recipient;

        public RDORecipientClass(Recipient recipient) { this.recipient = recipient; }

        public string Name => recipient.Name;
        public string Address => recipient.Address;
        public int Type => recipient.Type;
        public RDOAddressEntry AddressEntry => new RDOAddressEntryClass((AddressEntryClass)recipient.AddressEntry);
    }

    public partial class RDOAddressBookClass
    {
        public RDOAddressEntry GetAddressEntryFromID(string EntryID, object Flags = null)
        {
            AddressEntryClass entry = AddressEntryClass.FromID(EntryID) ?? throw new COMException("MAPI_E_NOT_FOUND", unchecked((int)0x8004010F));
            return new RDOAddressEntryClass(entry);
        }
    }

    public partial class RDOAddressEntryClass
    {
        readonly AddressEntryClass entry;

        public RDOAddressEntryClass(AddressEntryClass entry) { this.entry = entry; }

        public string Name => entry.Name;
        public string Address => entry.Address;
        public string Type => entry.Type;
        public string EntryID => entry.ID;
        /// <summary>An SMTP entry's address; an Exchange entry's SMTP address as the host example gave it.</summary>
        public string SMTPAddress => entry.Type == "EX" ? entry.Get<string>("SmtpAddress") : entry.Address;
        public string NTAccountName => entry.Get<string>("NTAccountName");
        public string Alias => entry.Alias;
    }

    public partial class SafeMailItemClass
    {
        MailItemClass mail;

        /// <summary>The Outlook item (or RDO message) the safe item reads.</summary>
        public object Item
        {
            get => mail;
            // null lets the item go.
            set => mail = value == null ? null : Mapi.MailOf(value);
        }

        MailItemClass Mail => mail ?? throw new COMException("Item is not set.", unchecked((int)0x80004005));

        public RDOFields Fields => new RDOFieldsClass(ItemCore.Of(Mail).Props, tag => RDOMailClass.Computed(Mail, tag));
        public Attachments Attachments => new AttachmentsClass(Mail);
        public SafeRecipients Recipients => new SafeRecipientsClass(Mail);
        public string SenderName => Mail.SenderName;
        public string SenderEmailAddress => Mail.SenderEmailAddress;
        public string To => Mail.To;
        public string Body => Mail.Body;

        public void SaveAs(string Path, object Type = null)
        {
            OlSaveAsType type = Type == null ? OlSaveAsType.olMSG : (OlSaveAsType)Convert.ToInt32(Type);
            MessageFile.Write(Mail, Path, type);
        }
    }

    public partial class SafeRecipientsClass : IEnumerable
    {
        readonly MailItemClass mail;

        public SafeRecipientsClass(MailItemClass mail) { this.mail = mail; }

        public int Count => mail.Recipients.Count;
        public IEnumerator GetEnumerator() => mail.Recipients.Cast<Recipient>().Select(r => (SafeRecipient)new SafeRecipientClass(r)).ToList().GetEnumerator();
        public SafeRecipient Item(object Index) => new SafeRecipientClass(mail.Recipients.Item(Index));
    }

    public partial class SafeRecipientClass
    {
        readonly Recipient recipient;

        public SafeRecipientClass(Recipient recipient) { this.recipient = recipient; }

        public string Name => recipient.Name;
        public string Address => recipient.Address;
        public int Type => recipient.Type;
    }

    public partial class AttachmentsClass : IEnumerable
    {
        readonly MailItemClass mail;

        public AttachmentsClass(MailItemClass mail) { this.mail = mail; }

        public int Count => mail.Attachments.Count;
        public IEnumerator GetEnumerator() => mail.Attachments.Cast<Microsoft.Office.Interop.Outlook.Attachment>().Select(a => (Attachment)new AttachmentClass((Microsoft.Office.Interop.Outlook.AttachmentClass)a)).ToList().GetEnumerator();
        public Attachment Item(object Index) => new AttachmentClass((Microsoft.Office.Interop.Outlook.AttachmentClass)mail.Attachments.Item(Index));
    }

    public partial class AttachmentClass
    {
        readonly Microsoft.Office.Interop.Outlook.AttachmentClass attachment;

        public AttachmentClass(Microsoft.Office.Interop.Outlook.AttachmentClass attachment) { this.attachment = attachment; }

        public string FileName => attachment.FileName;
        public string DisplayName => attachment.DisplayName;
        public int Size => attachment.Size;
        public RDOFields Fields => new RDOFieldsClass(attachment.Props);
        public void SaveAsFile(string Path) => attachment.SaveAsFile(Path);
    }

    public partial class MAPIUtilsClass
    {
        public object HrGetOneProp(object MAPIProp, int PropTag) => MAPIProp is MailItemClass mail
            ? RDOMailClass.Computed(mail, PropTag) ?? Mapi.PropsOf(MAPIProp).Get(PropTag)
            : Mapi.PropsOf(MAPIProp).Get(PropTag);

        public void HrSetOneProp(object MAPIProp, int PropTag, object Value, bool bSave = true) => Mapi.PropsOf(MAPIProp).Set(PropTag, Value);

        public string HrArrayToString(object InputArray) => InputArray is byte[] bytes ? Ids.Hex(bytes) : Convert.ToString(InputArray, CultureInfo.InvariantCulture);

        public DateTime HrLocalToGMT(DateTime Value) => Value.ToUniversalTime();
    }

    /// <summary>The safe folder: a folder object opened from Outlook's MAPIFolder.MAPIOBJECT.</summary>
    public partial class MAPIFolderClass
    {
        FolderClass folder;

        public object MAPIOBJECT => folder;
        public void SetMAPIOBJECT(object Value) => folder = (FolderClass)Value;
        public RDOFields Fields => new RDOFieldsClass((folder ?? throw new COMException("MAPIOBJECT is not set.", unchecked((int)0x80004005))).Props);
    }

    /// <summary>Reads the Outlook stand-in's message file (RFC 822 text) back into a detached mail item.</summary>
    internal static class MessageFileReader
    {
        public static MailItemClass Read(ApplicationClass app, string path)
        {
            string text = File.ReadAllText(path, Encoding.UTF8);
            int split = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (split < 0)
                throw new COMException("The file is not a message file: " + path, unchecked((int)0x80030050));
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in text.Substring(0, split).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && !headers.ContainsKey(line.Substring(0, colon)))
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            var mail = (MailItemClass)app.CreateItem(OlItemType.olMailItem);
            var props = ItemCore.Of(mail).Props;
            if (headers.TryGetValue("Message-ID", out string id)) props.Set(MapiProps.PR_INTERNET_MESSAGE_ID, id);
            if (headers.TryGetValue("Subject", out string subject)) mail.Subject = subject;
            if (headers.TryGetValue("X-Message-Class", out string messageClass)) mail.MessageClass = messageClass;
            if (headers.TryGetValue("X-Categories", out string categories)) mail.Categories = categories;
            if (headers.TryGetValue("X-Sensitivity", out string sensitivity)) mail.Sensitivity = (OlSensitivity)int.Parse(sensitivity, CultureInfo.InvariantCulture);
            if (headers.TryGetValue("From", out string from))
            {
                ParseAddress(from, out string name, out string address);
                mail.SetSender(name, address);
            }
            if (headers.TryGetValue("Date", out string date))
            {
                DateTime sent = DateTime.Parse(date, CultureInfo.InvariantCulture).ToLocalTime();
                DateTime received = headers.TryGetValue("X-Received-Time", out string r) ? DateTime.Parse(r, CultureInfo.InvariantCulture).ToLocalTime() : sent;
                mail.SetReceived(sent, received);
            }
            foreach (var field in new[] { Tuple.Create("To", OlMailRecipientType.olTo), Tuple.Create("Cc", OlMailRecipientType.olCC), Tuple.Create("Bcc", OlMailRecipientType.olBCC) })
                if (headers.TryGetValue(field.Item1, out string list))
                    foreach (string part in SplitAddresses(list))
                    {
                        ParseAddress(part, out string name, out string address);
                        ((RecipientsClass)mail.Recipients).AddRecipient(name, address, (int)field.Item2);
                    }
            string body = text.Substring(split + 4);
            const string boundary = "------=_StandIn_Part";
            if (body.StartsWith(boundary, StringComparison.Ordinal))
            {
                string[] parts = body.Split(new[] { boundary }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string part in parts)
                {
                    int end = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (end < 0)
                        continue;
                    string partHeaders = part.Substring(0, end);
                    string content = part.Substring(end + 4);
                    int fn = partHeaders.IndexOf("filename=\"", StringComparison.Ordinal);
                    if (fn >= 0)
                    {
                        string fileName = partHeaders.Substring(fn + 10, partHeaders.IndexOf('"', fn + 10) - fn - 10);
                        ((Microsoft.Office.Interop.Outlook.AttachmentsClass)mail.Attachments).AddContent(fileName, Convert.FromBase64String(content.Trim()));
                    }
                    else if (partHeaders.Contains("text/plain"))
                        mail.Body = TrimBody(content);
                }
            }
            else
                mail.Body = TrimBody(body);
            return mail;
        }

        static string TrimBody(string text) => text.EndsWith("\r\n", StringComparison.Ordinal) ? text.Substring(0, text.Length - 2) : text;

        static IEnumerable<string> SplitAddresses(string list)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            foreach (char c in list)
            {
                if (c == '"') quoted = !quoted;
                if (c == ',' && !quoted) { parts.Add(current.ToString().Trim()); current.Clear(); }
                else current.Append(c);
            }
            if (current.Length > 0) parts.Add(current.ToString().Trim());
            return parts.Where(p => p.Length > 0);
        }

        static void ParseAddress(string text, out string name, out string address)
        {
            int lt = text.IndexOf('<');
            int gt = text.IndexOf('>', lt + 1);
            if (lt >= 0 && gt > lt)
            {
                address = text.Substring(lt + 1, gt - lt - 1).Trim();
                name = text.Substring(0, lt).Trim().Trim('"');
                if (name.Length == 0)
                    name = address;
            }
            else
                name = address = text.Trim();
        }
    }

    // Members the email add-in (005) and EmailFiler (004) call.
    public partial class RDOFolderClass
    {
        public string DefaultMessageClass => Folder.DefaultMessageClass;
        public int DefaultItemType => (int)Folder.DefaultItemType;
        /// <summary>A store's top folder is the root; every other folder of the stand-in is a generic folder.</summary>
        public rdoFolderKind FolderKind => Folder.Parent is FolderClass ? rdoFolderKind.fkGeneric : rdoFolderKind.fkRoot;
        public RDOFolderSynchronizer ExchangeSynchonizer => new RDOFolderSynchronizerClass(this);
    }

    /// <summary>Incremental sync of a folder: the messages added since the sync data the caller kept.</summary>
    public partial class RDOFolderSynchronizerClass
    {
        readonly RDOFolderClass folder;

        public RDOFolderSynchronizerClass(RDOFolderClass folder) { this.folder = folder; }

        /// <summary>
        /// PreviousSyncData is the SyncData of an earlier call (empty: everything is new). The restriction is not
        /// evaluated by the stand-in.
        /// </summary>
        public RDOSyncMessagesCollection SyncItems(string PreviousSyncData, object SQLRestriction = null)
        {
            var known = new HashSet<string>((PreviousSyncData ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
            var mails = folder.Folder.ItemList.OfType<MailItemClass>().ToList();
            var added = mails.Where(m => !known.Contains(m.EntryID)).Select(m => (object)new RDOMailClass(m, null)).ToList();
            return new RDOSyncMessagesCollectionClass(added, string.Join(";", mails.Select(m => m.EntryID)));
        }
    }

    public partial class RDOSyncMessagesCollectionClass : IEnumerable
    {
        readonly List<object> items;

        public RDOSyncMessagesCollectionClass(List<object> items, string syncData)
        {
            this.items = items;
            SyncData = syncData;
        }

        public int Count => items.Count;
        public string SyncData { get; }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class RDOMailClass
    {
        public string ConversationIndex => Mail.ConversationIndex;
        public string ReceivedByEntryID => Mail.ReceivedByEntryID;

        /// <summary>The accessor form of Fields[tag].</summary>
        public object get_Fields(object PropTag) => Fields[Convert.ToInt32(PropTag, CultureInfo.InvariantCulture)];

        /// <summary>Sets the property (null clears it).</summary>
        public void set_Fields(object PropTag, object Value) => Props.Set(Convert.ToInt32(PropTag, CultureInfo.InvariantCulture), Value);
    }

    public partial class RDORecipientsClass
    {
        public RDORecipient get__Item(object Index) => Item(Index);
    }

    public partial class SafeMailItemClass
    {
        public string CC => Mail.CC;
        public string BCC => Mail.BCC;
        public string HTMLBody => Mail.HTMLBody;
        public string SentOnBehalfOfName => Mail.SentOnBehalfOfName;
        public string ReceivedByName => Mail.ReceivedByName;

        /// <summary>The body in RTF: what was set, else the plain body as RTF.</summary>
        public string RTFBody
        {
            get => Mail.Has("RTFBody") ? Mail.Get<string>("RTFBody")
                : @"{\rtf1\ansi " + (Mail.Body ?? string.Empty).Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}").Replace("\r\n", @"\par ") + "}";
            set => Mail.Set("RTFBody", value);
        }

        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag]
        {
            get => Fields[PropTag];
            set => Fields[PropTag] = value;
        }

        public int GetIDsFromNames(string GUID, object ID) => MapiProps.NamedId(GUID, Convert.ToString(ID, CultureInfo.InvariantCulture));
    }

    public partial class MAPIUtilsClass
    {
        public int GetIDsFromNames(object MAPIProp, string GUID, object ID, bool bCreate = false) => MapiProps.NamedId(GUID, Convert.ToString(ID, CultureInfo.InvariantCulture));

        /// <summary>The message with the entry ID in the running Outlook's mailbox.</summary>
        public MessageItem GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            var app = ApplicationClass.Running ?? throw new COMException("MAPI_E_NOT_INITIALIZED: no MAPI session.", unchecked((int)0x80040605));
            object item = ((NameSpaceClass)app.Session).GetItemFromID(EntryIDItem, EntryIDStore);
            return new MessageItemClass(Mapi.MailOf(item));
        }

        /// <summary>Releases the MAPI session the utilities opened (the stand-in holds none).</summary>
        public void Cleanup() { }
    }

    /// <summary>A message opened by MAPIUtils.</summary>
    public partial class MessageItemClass
    {
        readonly MailItemClass mail;

        public MessageItemClass(MailItemClass mail) { this.mail = mail; }

        public object MAPIOBJECT => mail;
        public RDOFields Fields => new RDOFieldsClass(ItemCore.Of(mail).Props, tag => RDOMailClass.Computed(mail, tag));
        public string EntryID => mail.EntryID;
    }

    public partial class SafeAppointmentItemClass
    {
        /// <summary>A property of the item (Fields[tag]); null when no item is set.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag] { get => Fields?[PropTag]; set { if (Fields != null) Fields[PropTag] = value; } }
    }

    public partial class SafeMeetingItemClass
    {
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag] { get => Fields?[PropTag]; set { if (Fields != null) Fields[PropTag] = value; } }
    }

    public partial class AttachmentClass
    {
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag] { get => Fields[PropTag]; set => Fields[PropTag] = value; }
    }

    public partial class MessageItemClass
    {
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[int PropTag] { get => Fields[PropTag]; set => Fields[PropTag] = value; }
    }

    /// <summary>A store's folder events: raised when a folder of the Outlook stand-in's store is added, deleted or moved.</summary>
    public partial class RDOStoreClass
    {
        public event IRDOStoreEvents_OnFolderCreatedEventHandler OnFolderCreated
        {
            add { Store.FolderCreated += new Action<string>(value); }
            remove { Store.FolderCreated -= new Action<string>(value); }
        }

        public event IRDOStoreEvents_OnFolderDeletedEventHandler OnFolderDeleted
        {
            add { Store.FolderDeleted += new Action<string>(value); }
            remove { Store.FolderDeleted -= new Action<string>(value); }
        }

        public event IRDOStoreEvents_OnFolderMovedExEventHandler OnFolderMovedEx
        {
            add { Store.FolderMoved += new Action<string, string, string>(value); }
            remove { Store.FolderMoved -= new Action<string, string, string>(value); }
        }
    }

    public partial class RDOExchangeMailboxStoreClass
    {
        public event IRDOStoreEvents_OnFolderCreatedEventHandler OnFolderCreated { add { store.OnFolderCreated += value; } remove { store.OnFolderCreated -= value; } }
        public event IRDOStoreEvents_OnFolderDeletedEventHandler OnFolderDeleted { add { store.OnFolderDeleted += value; } remove { store.OnFolderDeleted -= value; } }
        public event IRDOStoreEvents_OnFolderMovedExEventHandler OnFolderMovedEx { add { store.OnFolderMovedEx += value; } remove { store.OnFolderMovedEx -= value; } }
    }
}
