// Stand-in for the DMS client's MAPI helper library WSMAPIEx: its session (created with `new`, handed Outlook's MAPI
// session through MAPIOBJECT), the message store, folders (also created with `new` and attached to an Outlook folder
// through its MAPIOBJECT) and messages, working over the Outlook stand-in's mailbox. The interfaces are the library's
// own as the add-in embeds them (on Windows the runtime treats the embedded copies as the library's types; here the
// stand-in implements the add-in's copies). A message's filing properties are the named properties (PS_PUBLIC_STRINGS)
// the add-in's send-and-file writes through Redemption: FilingLocation, Move (delete after filing), FileAsPrivate;
// WSGuid is the x-wsguid internet header. Times are UTC, as MAPI keeps them. Members the add-in never calls on it keep
// their places and are not supported.
extern alias AddIn;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using AddIn::Interop.WSMAPIEx;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ComActivation.WSMAPIEx
{
    internal static class Mapi
    {
        public const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);
        public const string PS_PUBLIC_STRINGS = "{00020329-0000-0000-C000-000000000046}";
        public const string PS_INTERNET_HEADERS = "{00020386-0000-0000-C000-000000000046}";

        public static COMException NotFound(string what) => new COMException(what + " was not found.", MAPI_E_NOT_FOUND);
    }

    /// <summary>A MAPI session over the Outlook namespace handed to it (MAPIOBJECT); Logoff lets it go.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MAPIExSessionStandIn : MAPIExSession
    {
        private Outlook.NameSpace session;

        private Outlook.NameSpace Session => session ?? throw new COMException("No MAPI session is attached.", unchecked((int)0x80040111));

        public object MAPIOBJECT { set { session = (Outlook.NameSpace)value; } }
        public MAPIExStore DefaultStore => new MAPIExStoreStandIn(Session, Session.DefaultStore);

        public MAPIExStore OpenStore(string StoreId)
        {
            Outlook.Store store = Session.Stores.Cast<Outlook.Store>().FirstOrDefault(s => string.Equals(s.StoreID, StoreId, StringComparison.OrdinalIgnoreCase));
            return new MAPIExStoreStandIn(Session, store ?? throw Mapi.NotFound("The store"));
        }

        public void Logoff() => session = null;
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MAPIExStoreStandIn : MAPIExStore
    {
        private readonly Outlook.NameSpace session;
        private readonly Outlook.Store store;

        public MAPIExStoreStandIn(Outlook.NameSpace session, Outlook.Store store)
        {
            this.session = session;
            this.store = store;
        }

        public MAPIExMessage OpenMessage(string EntryId) => new MAPIExMessageStandIn((Outlook.MailItem)(object)session.GetItemFromID(EntryId, store.StoreID));
        public MAPIExFolder OpenFolder(string EntryId) => new MAPIExFolderStandIn { MAPIOBJECT = session.GetFolderFromID(EntryId, store.StoreID) };

        public MAPIExFolder OpenDefaultFolder(MAPIExDefaultFolders Folder)
        {
            if (Folder != MAPIExDefaultFolders.Inbox && Folder != MAPIExDefaultFolders.SentMail)
                throw Mapi.NotFound("The default folder " + Folder);
            return new MAPIExFolderStandIn { MAPIOBJECT = store.GetDefaultFolder(Folder == MAPIExDefaultFolders.Inbox ? Outlook.OlDefaultFolders.olFolderInbox : Outlook.OlDefaultFolders.olFolderSentMail) };
        }
    }

    /// <summary>A folder of the mailbox, once attached (MAPIOBJECT); Detach lets it go. ItemAdd is raised for each item
    /// that lands in it (the Outlook folder's own ItemAdd), from the first subscriber on.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MAPIExFolderStandIn : MAPIExFolder
    {
        private Outlook.MAPIFolder folder;
        private Outlook.Items items;
        private MAPIExFolderItemAddEventHandler itemAdd;

        private Outlook.MAPIFolder Folder
        {
            get { return folder ?? throw new COMException("No folder is attached.", Mapi.MAPI_E_NOT_FOUND); }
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
                    throw new COMException("The folder has no public entry id.", Mapi.MAPI_E_NOT_FOUND);
                return Folder.EntryID;
            }
        }

        public event MAPIExFolderItemAddEventHandler ItemAdd
        {
            add { itemAdd += value; RegisterForEvents(); }
            remove { itemAdd -= value; }
        }

        public void RegisterForEvents()
        {
            if (items != null)
                return;
            string entryId = Folder.EntryID;
            items = Folder.Items;
            items.ItemAdd += item => itemAdd?.Invoke(entryId, (item as Outlook.MailItem)?.EntryID);
        }

        /// <summary>The folder's mails whose time property (PR_CLIENT_SUBMIT_TIME, PR_MESSAGE_DELIVERY_TIME) is later than
        /// After (UTC), earliest first, at most MaxItems of them (all for 0).</summary>
        public object GetItems(string SortProperty, object After, int MaxItems)
        {
            uint tag = (uint)(PropTag)Enum.Parse(typeof(PropTag), SortProperty);
            DateTime after = DateTime.SpecifyKind((DateTime)After, DateTimeKind.Utc);
            var found = Folder.Items.OfType<Outlook.MailItem>().Select(m => new MAPIExMessageStandIn(m))
                .Select(m => new { m, time = m.Time(tag) }).Where(x => x.time > after).OrderBy(x => x.time).Select(x => (object)x.m);
            return (MaxItems > 0 ? found.Take(MaxItems) : found).ToArray();
        }

        public void DeleteMessage(string EntryId, bool Permanently)
        {
            Outlook.MailItem mail = Folder.Items.OfType<Outlook.MailItem>().FirstOrDefault(m => m.EntryID == EntryId);
            new MAPIExMessageStandIn(mail ?? throw Mapi.NotFound("The message")).Delete(Permanently);
        }

        public void Detach() => folder = null;

        public MAPIExMessage FindAssociatedMessage(string MessageClass, bool Create) => throw new NotSupportedException();
        public MAPIExMessage CreateAssociatedMessage(string MessageClass) => throw new NotSupportedException();
    }

    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class MAPIExMessageStandIn : MAPIExMessage
    {
        private const uint PR_ICON_INDEX = 0x10800003;
        private Outlook.MailItem mail;

        public MAPIExMessageStandIn(Outlook.MailItem mail) { this.mail = mail; }

        private Outlook.MailItem Mail => mail ?? throw new COMException("No message is attached.", Mapi.MAPI_E_NOT_FOUND);

        /// <summary>A time property by tag, in UTC (submit time is when Outlook sent the mail, delivery when it arrived);
        /// MinValue when the message has none.</summary>
        internal DateTime Time(uint tag)
        {
            DateTime time = tag == (uint)PropTag.PR_CLIENT_SUBMIT_TIME ? Mail.SentOn : tag == (uint)PropTag.PR_MESSAGE_DELIVERY_TIME ? Mail.ReceivedTime
                : (DateTime)(Get(Tag(tag)) ?? default(DateTime));
            return time == default(DateTime) ? DateTime.MinValue : time.ToUniversalTime();
        }

        private static string Tag(uint tag) => "http://schemas.microsoft.com/mapi/proptag/0x" + tag.ToString("X8");
        private object Prop(uint tag) => Get(Tag(tag)) ?? throw Mapi.NotFound("The property");

        private object Get(string schemaName)
        {
            try { return Mail.PropertyAccessor.GetProperty(schemaName); }
            catch (COMException) { return null; }
        }

        private static string Named(string propSet, string name) => "http://schemas.microsoft.com/mapi/string/" + propSet + "/" + name;
        private object Named(string name) => Get(Named(Mapi.PS_PUBLIC_STRINGS, name));
        private void SetNamed(string name, object value) => Mail.PropertyAccessor.SetProperty(Named(Mapi.PS_PUBLIC_STRINGS, name), value);

        private static string SetGuid(PropertySetId set)
        {
            switch (set)
            {
                case PropertySetId.PSETIDPublicStrings: return Mapi.PS_PUBLIC_STRINGS;
                case PropertySetId.PSETIDInternetHeaders: return Mapi.PS_INTERNET_HEADERS;
                default: throw new NotSupportedException("Property set " + set);
            }
        }

        public object MAPIOBJECT { set { mail = (Outlook.MailItem)value; } }
        public string EntryId => Mail.EntryID;
        public string Subject => Mail.Subject;
        public string SenderName => Mail.SenderName;
        public string SenderSMTPAddress => Mail.SenderEmailAddress;
        public string MessageClass { get => Mail.MessageClass; set => Mail.MessageClass = value; }
        public int IconIndex { get => Convert.ToInt32(Get(Tag(PR_ICON_INDEX)) ?? -1); set => Mail.PropertyAccessor.SetProperty(Tag(PR_ICON_INDEX), value); }
        public string MessageId => (string)Get(Tag(0x1035001E));
        public DateTime MessageDeliveryTime => GetTimeProp((uint)PropTag.PR_MESSAGE_DELIVERY_TIME);
        public DateTime ClientSubmitTime => GetTimeProp((uint)PropTag.PR_CLIENT_SUBMIT_TIME);
        public string DisplayTo => Mail.To;
        public string DisplayCc => Mail.CC;
        public string DisplayBcc => Mail.BCC;
        public bool HasAttachments => Mail.Attachments.Count > 0;

        public int FilingStatusCode { get => Convert.ToInt32(Named("FilingStatusCode") ?? 0); set => SetNamed("FilingStatusCode", value); }
        public string FilingStatus { get => (string)Named("FilingStatus") ?? string.Empty; set => SetNamed("FilingStatus", value); }
        public DateTime FilingDate { get => (DateTime?)Named("FilingDate") ?? DateTime.MinValue; set => SetNamed("FilingDate", value); }
        public string FilingLocation { get => (string)Named("FilingLocation") ?? string.Empty; set => SetNamed("FilingLocation", value); }
        public string FilingFolder { get => (string)Named("FilingFolder") ?? string.Empty; set => SetNamed("FilingFolder", value); }
        public string FilingDocumentID { get => (string)Named("FilingDocumentID") ?? string.Empty; set => SetNamed("FilingDocumentID", value); }
        /// <summary>-1000 until the original icon is kept.</summary>
        public int FilingOriginalIcon { get => Convert.ToInt32(Named("FilingOriginalIcon") ?? -1000); set => SetNamed("FilingOriginalIcon", value); }
        public string FilingOriginalClass { get => (string)Named("FilingOriginalClass") ?? string.Empty; set => SetNamed("FilingOriginalClass", value); }
        public bool DeleteAfterFiling { get => Convert.ToBoolean(Named("Move") ?? false); set => SetNamed("Move", value.ToString()); }
        public bool FileAsPrivate { get => Convert.ToBoolean(Named("FileAsPrivate") ?? false); set => SetNamed("FileAsPrivate", value.ToString()); }
        public string WSGuid { get => (string)Get(Named(Mapi.PS_INTERNET_HEADERS, "x-wsguid")) ?? string.Empty; set => Mail.PropertyAccessor.SetProperty(Named(Mapi.PS_INTERNET_HEADERS, "x-wsguid"), value); }

        public DateTime GetTimeProp(uint PropTag) => Time(PropTag) == DateTime.MinValue ? throw Mapi.NotFound("The time property") : Time(PropTag);
        public string GetStringProp(uint PropTag) => (string)Prop(PropTag);
        /// <summary>A binary property as hex digits.</summary>
        public string GetBinaryProp(uint PropTag) => BitConverter.ToString((byte[])Prop(PropTag)).Replace("-", "");
        public void GetCustomProp(string Name, PropertySetId PropSet, MAPIExDataType DataType, ref object Value) => Value = Get(Named(SetGuid(PropSet), Name));
        public void SetCustomProp(string Name, PropertySetId PropSet, object Value) => Mail.PropertyAccessor.SetProperty(Named(SetGuid(PropSet), Name), Value);

        public void SaveAs(string FileName) => Mail.SaveAs(FileName, Outlook.OlSaveAsType.olMSG);
        public void SaveChanges() => Mail.Save();
        public void PrintOut() => Mail.PrintOut();

        /// <summary>A deleted message goes to Deleted Items; permanently, it is gone.</summary>
        public void Delete(bool Permanently)
        {
            Outlook.MailItem deleted = Mail;
            deleted.Delete();
            if (Permanently && deleted.Parent is Outlook.MAPIFolder)
                deleted.Delete();
        }

        public void Detach() => mail = null;

        public MAPIExSession Session { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        /// <summary>Whether the message is marked to be filed as private (its FileAsPrivate property) for the folder it is filed to.</summary>
        public bool GetFileAsPrivate(string FolderId) => FileAsPrivate;

        /// <summary>The people a mail is between: its sender and recipients, without the current user and the addresses of
        /// the given domains (";"-joined, e.g. the DMS's filing addresses), at most MaxActors, ";"-joined.</summary>
        public string GetActors(int MaxActors, string CurrentUserAddress, string Domains)
        {
            string[] domains = (Domains ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(";", new[] { Mail.SenderEmailAddress }.Concat(Mail.Recipients.Cast<Outlook.Recipient>().Select(r => r.Address))
                .Where(a => !string.IsNullOrEmpty(a) && !string.Equals(a, CurrentUserAddress, StringComparison.OrdinalIgnoreCase)
                    && !domains.Any(d => a.EndsWith("@" + d, StringComparison.OrdinalIgnoreCase) || a.EndsWith("." + d, StringComparison.OrdinalIgnoreCase)))
                .Distinct(StringComparer.OrdinalIgnoreCase).Take(MaxActors));
        }
        public void LoadFromFile(string sFileToLoad, bool bOpenReadWrite) => throw new NotSupportedException();
        public object GetAttachments() => throw new NotSupportedException();
        public MAPIExAttachment OpenAttach(uint AttachNum) => throw new NotSupportedException();
        public string ConversationIndex => Mail.ConversationIndex;
    }
}
