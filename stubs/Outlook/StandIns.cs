// Stands in for Microsoft Outlook as a host program: the application with its explorers and inspectors, the
// MAPI namespace holding the stores, folders and items that the host example creates, and the items themselves.
// Everything is kept in memory; SaveAs writes the item to disk as an RFC 822 text message (the stand-in's message
// file, which the Redemption stand-in reads back). Events fire when the stand-in's own methods change what they
// report: ItemSend on Send, ItemAdd when an item lands in a folder, NewExplorer/NewInspector, SelectionChange,
// FolderSwitch, Activate and Close.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Outlook
{
    public partial class ApplicationClass
    {
        readonly NameSpaceClass session;
        readonly ExplorersClass explorers;
        readonly InspectorsClass inspectors;
        internal Explorer activeExplorer;
        internal Inspector activeInspector;
        // The running instance whose windows these are (an instance sharing its mailbox shares its windows).
        readonly ApplicationClass windows;

        /// <summary>
        /// The Outlook the host example started, if any. Outlook runs once per user: `new Application()` while it runs
        /// gets that instance's mailbox, explorers and inspectors.
        /// </summary>
        public static ApplicationClass Running { get; set; }

        /// <summary>Items printed through PrintOut, in order (what the host would have sent to the printer).</summary>
        public List<object> Printed { get; }

        public ApplicationClass()
        {
            Set("Name", "Outlook");
            Set("Version", "16.0.0.0");
            ApplicationClass running = Running;
            session = running?.session ?? new NameSpaceClass(this);
            explorers = running?.explorers ?? new ExplorersClass(this);
            inspectors = running?.inspectors ?? new InspectorsClass(this);
            windows = running?.windows ?? this;
            Printed = running?.Printed ?? new List<object>();
        }

        public Application Application => this;
        public NameSpace Session => session;
        public Explorers Explorers => explorers;
        public Inspectors Inspectors => inspectors;
        public Explorer ActiveExplorer() => windows.activeExplorer;
        public Inspector ActiveInspector() => windows.activeInspector;

        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
                throw new COMException("Only the MAPI namespace is supported.", unchecked((int)0x80070057));
            return session;
        }

        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType != OlItemType.olMailItem)
                throw new NotSupportedException("ApplicationClass.CreateItem(" + ItemType + ")");
            return new MailItemClass(this);
        }

        public void Quit()
        {
            Quit_?.Invoke();
        }

        event ApplicationEvents_11_QuitEventHandler Quit_;
        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add { Quit_ += value; } remove { Quit_ -= value; } }

        /// <summary>Raises ItemSend the way Outlook does before a mail leaves; returns true when a handler cancelled.</summary>
        internal bool RaiseItemSend(object item)
        {
            bool cancel = false;
            ItemSend?.Invoke(item, ref cancel);
            return cancel;
        }

    }

    public partial class NameSpaceClass
    {
        readonly ApplicationClass app;
        readonly StoresClass stores = new StoresClass();
        readonly SyncObjectsClass syncObjects = new SyncObjectsClass();
        RecipientClass currentUser;

        public NameSpaceClass(ApplicationClass app)
        {
            this.app = app;
            Set("Type", "MAPI");
        }

        public Application Application => app;
        public Stores Stores => stores;
        public Store DefaultStore => stores.Count > 0 ? stores.List[0] : null;
        public Recipient CurrentUser => currentUser;
        public SyncObjects SyncObjects => syncObjects;
        /// <summary>The MAPI session object: the namespace itself, which the Redemption stand-in opens.</summary>
        public object MAPIOBJECT => this;
        public Folders Folders => new FoldersClass(this, stores.List.Select(s => (FolderClass)s.GetRootFolder()));
        internal ApplicationClass App => app;

        /// <summary>The mailbox user of the profile (the host example names the user).</summary>
        public Recipient SetCurrentUser(string name, string smtpAddress)
        {
            currentUser = new RecipientClass(this, name, smtpAddress, (int)OlMailRecipientType.olOriginator);
            return currentUser;
        }

        /// <summary>Adds a store (mailbox or data file) with the default folders Outlook creates in one.</summary>
        public Store AddStore(string displayName, OlExchangeStoreType storeType = OlExchangeStoreType.olPrimaryExchangeMailbox, string filePath = null)
        {
            var store = new StoreClass(this, displayName, storeType, filePath);
            stores.AddItem(store);
            return store;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            if (DefaultStore == null)
                throw new COMException("The profile has no store.", unchecked((int)0x8004010F));
            return DefaultStore.GetDefaultFolder(FolderType);
        }

        public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            foreach (StoreClass store in StoresFor(EntryIDStore))
            {
                object item = store.AllFolders().SelectMany(f => f.ItemList).FirstOrDefault(i => string.Equals(ItemCore.Of(i)?.EntryID, EntryIDItem, StringComparison.OrdinalIgnoreCase));
                if (item != null)
                    return item;
            }
            throw new COMException("The message could not be found: " + EntryIDItem, unchecked((int)0x8004010F));
        }

        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            foreach (StoreClass store in StoresFor(EntryIDStore))
            {
                FolderClass folder = store.AllFolders().FirstOrDefault(f => string.Equals(f.EntryID, EntryIDFolder, StringComparison.OrdinalIgnoreCase));
                if (folder != null)
                    return folder;
            }
            throw new COMException("The folder could not be found: " + EntryIDFolder, unchecked((int)0x8004010F));
        }

        /// <summary>The host's folder dialog: the stand-in shows none, so the user cancels (null).</summary>
        public MAPIFolder PickFolder() => null;

        internal IEnumerable<StoreClass> StoresFor(object storeId)
        {
            string id = storeId as string;
            return stores.List.Cast<StoreClass>().Where(s => string.IsNullOrEmpty(id) || string.Equals(s.StoreID, id, StringComparison.OrdinalIgnoreCase));
        }

        internal StoreClass StoreOf(string storeId) => StoresFor(storeId).FirstOrDefault(s => !string.IsNullOrEmpty(storeId));
    }

    public partial class StoreClass
    {
        readonly NameSpaceClass session;
        readonly FolderClass root;
        readonly Dictionary<OlDefaultFolders, FolderClass> defaults = new Dictionary<OlDefaultFolders, FolderClass>();
        internal readonly MapiProps Props = new MapiProps();

        public StoreClass(NameSpaceClass session, string displayName, OlExchangeStoreType storeType, string filePath)
        {
            this.session = session;
            Set("DisplayName", displayName);
            Set("StoreID", Ids.NewStoreId());
            Set("ExchangeStoreType", storeType);
            Set("FilePath", filePath ?? string.Empty);
            root = new FolderClass(session, this, null, displayName);
            AddDefault(OlDefaultFolders.olFolderInbox, "Inbox");
            AddDefault(OlDefaultFolders.olFolderSentMail, "Sent Items");
            AddDefault(OlDefaultFolders.olFolderDeletedItems, "Deleted Items");
            AddDefault(OlDefaultFolders.olFolderDrafts, "Drafts");
            AddDefault(OlDefaultFolders.olFolderOutbox, "Outbox");
        }

        /// <summary>The mailbox owner (a delegate or shared mailbox has its own; the primary mailbox's is the profile user).</summary>
        public AddressEntry Owner => owner ?? (ExchangeStoreType == OlExchangeStoreType.olPrimaryExchangeMailbox ? session.CurrentUser?.AddressEntry : null);

        AddressEntry owner;

        public void SetOwner(string name, string smtpAddress) => owner = new AddressEntryClass(name, smtpAddress);

        void AddDefault(OlDefaultFolders type, string name) => defaults[type] = (FolderClass)root.Folders.Add(name);

        public NameSpace Session => session;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Props);
        public MAPIFolder GetRootFolder() => root;

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            if (!defaults.TryGetValue(FolderType, out FolderClass folder))
                throw new COMException("The store has no such default folder: " + FolderType, unchecked((int)0x8004010F));
            return folder;
        }

        internal IEnumerable<FolderClass> AllFolders() => root.SelfAndDescendants();
    }

    public partial class FolderClass
    {
        readonly NameSpaceClass session;
        readonly StoreClass store;
        readonly FolderClass parent;
        readonly ItemsClass items;
        readonly FoldersClass folders;
        internal readonly MapiProps Props = new MapiProps();

        public FolderClass(NameSpaceClass session, StoreClass store, FolderClass parent, string name)
        {
            this.session = session;
            this.store = store;
            this.parent = parent;
            Set("Name", name);
            Set("EntryID", Ids.NewEntryId());
            Set("DefaultItemType", OlItemType.olMailItem);
            items = new ItemsClass(this);
            folders = new FoldersClass(this, Enumerable.Empty<FolderClass>());
        }

        public Application Application => session.App;
        public NameSpace Session => session;
        public object Parent => (object)parent ?? session;
        public Store Store => store;
        public string StoreID => store.StoreID;
        public Items Items => items;
        public Folders Folders => folders;
        public object MAPIOBJECT => this;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Props);
        public string FolderPath => parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name;
        public string FullFolderPath => FolderPath;
        /// <summary>The message class new items of the folder get (from its default item type).</summary>
        public string DefaultMessageClass => DefaultItemType == OlItemType.olMailItem ? "IPM.Note" : "IPM." + DefaultItemType.ToString().Substring(2).Replace("Item", "");
        /// <summary>The icon the folder shows (kept; the host draws it).</summary>
        public stdole.StdPicture CustomIcon => Get<stdole.StdPicture>("CustomIcon");
        public void SetCustomIcon(stdole.StdPicture Picture) => Set("CustomIcon", Picture);
        internal IList<object> ItemList => items.List;
        internal StoreClass StoreObject => store;

        public void Delete()
        {
            parent?.folders.RemoveItem(this);
            store?.RaiseFolderDeleted(EntryID);
        }

        public MAPIFolder CopyTo(MAPIFolder DestinationFolder)
        {
            var target = (FolderClass)DestinationFolder;
            var copy = (FolderClass)target.Folders.Add(Name);
            foreach (object item in items.List.ToList())
                ItemCore.Of(item).CopyTo(copy);
            foreach (FolderClass sub in folders.List.ToList())
                sub.CopyTo(copy);
            return copy;
        }

        public void MoveTo(MAPIFolder DestinationFolder)
        {
            string oldParentId = parent?.EntryID ?? string.Empty;
            parent?.folders.RemoveItem(this);
            ((FolderClass)DestinationFolder).folders.AddItem(this);
            store?.RaiseFolderMoved(EntryID, oldParentId, DestinationFolder.EntryID);
        }

        public void Display()
        {
            var explorer = (ExplorerClass)session.App.Explorers.Add(this);
            explorer.Display();
        }

        internal IEnumerable<FolderClass> SelfAndDescendants() => new[] { this }.Concat(folders.List.Cast<FolderClass>().SelectMany(f => f.SelfAndDescendants()));

        internal FolderClass Reparented(FolderClass newParent) => newParent;
    }

    public partial class FoldersClass : IEnumerable
    {
        readonly object owner;
        readonly List<MAPIFolder> list;

        public FoldersClass(object owner, IEnumerable<FolderClass> folders)
        {
            this.owner = owner;
            list = folders.Cast<MAPIFolder>().ToList();
        }

        public int Count => list.Count;
        public object Parent => owner;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public MAPIFolder this[object Index] => Item(Index);
        internal IList<MAPIFolder> List => list;

        public MAPIFolder Item(object Index)
        {
            if (Index is string name)
                return list.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new COMException("The folder does not exist: " + name, unchecked((int)0x8004010F));
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        public MAPIFolder Add(string Name, object Type = null)
        {
            var parent = owner as FolderClass;
            if (parent == null)
                throw new COMException("Folders can be added only below a folder.", unchecked((int)0x80070057));
            if (list.Any(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new COMException("Cannot create the folder: a folder of that name exists.", unchecked((int)0x80040604));
            var folder = new FolderClass((NameSpaceClass)parent.Session, parent.StoreObject, parent, Name);
            list.Add(folder);
            parent.StoreObject?.RaiseFolderCreated(folder.EntryID);
            return folder;
        }

        public void Remove(int Index) => list.RemoveAt(Index - 1);
        internal void AddItem(MAPIFolder folder) => list.Add(folder);
        internal void RemoveItem(MAPIFolder folder) => list.Remove(folder);
    }

    public partial class ItemsClass : IEnumerable
    {
        readonly FolderClass folder;
        readonly List<object> list = new List<object>();

        public ItemsClass(FolderClass folder) { this.folder = folder; }

        public int Count => list.Count;
        public object Parent => folder;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[object Index] => Item(Index);
        internal IList<object> List => list;

        public object Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        /// <summary>A new mail item in this folder (saved when its Save is called).</summary>
        public object Add(object Type = null)
        {
            var item = new MailItemClass((ApplicationClass)folder.Application);
            item.Core.PendingFolder = folder;
            return item;
        }

        public void Remove(int Index) => list.RemoveAt(Index - 1);

        internal void AddItem(object item)
        {
            if (list.Contains(item))
                return;
            list.Add(item);
            ItemAdd?.Invoke(item);
        }

        internal void RemoveItem(object item) => list.Remove(item);
    }

    /// <summary>The state every stand-in item shares: where it lives, its MAPI properties and its sub-objects.</summary>
    public class ItemCore
    {
        static readonly Dictionary<object, ItemCore> cores = new Dictionary<object, ItemCore>();
        internal readonly object Item;
        internal readonly ApplicationClass App;
        internal readonly MapiProps Props = new MapiProps();
        internal FolderClass Folder;
        internal FolderClass PendingFolder;
        internal bool Saved;

        internal ItemCore(object item, ApplicationClass app)
        {
            Item = item;
            App = app;
            cores[item] = this;
            Props.Set(MapiProps.PR_ENTRYID, Ids.NewEntryId());
            Props.Set(MapiProps.PR_SEARCH_KEY, Guid.NewGuid().ToByteArray());
            Props.Set(MapiProps.PR_CREATION_TIME, DateTime.Now);
            Props.Set(MapiProps.PR_CONVERSATION_INDEX, Ids.NewConversationIndex());
        }

        public static ItemCore Of(object item) => item != null && cores.TryGetValue(item, out ItemCore core) ? core : null;

        internal string EntryID => (string)Props.Get(MapiProps.PR_ENTRYID);

        /// <summary>Puts the item into a folder (raising the folder's ItemAdd) and takes it out of the one it was in.</summary>
        internal void PutInto(FolderClass target)
        {
            if (Folder == target)
                return;
            ((ItemsClass)Folder?.Items)?.RemoveItem(Item);
            Folder = target;
            PendingFolder = null;
            Saved = true;
            ((ItemsClass)target.Items).AddItem(Item);
        }

        internal void Save()
        {
            if (Folder == null)
                PutInto(PendingFolder ?? (FolderClass)App.Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts));
            Saved = true;
        }

        /// <summary>Delete moves the item to Deleted Items; deleting it there removes it for good.</summary>
        internal void Delete()
        {
            if (Folder == null)
                return;
            var deleted = (FolderClass)Folder.StoreObject.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems);
            if (Folder == deleted)
            {
                ((ItemsClass)Folder.Items).RemoveItem(Item);
                Folder = null;
            }
            else
                PutInto(deleted);
        }

        internal object CopyTo(FolderClass target)
        {
            var mail = Item as MailItemClass;
            if (mail == null)
                throw new NotSupportedException("Copy of " + Item.GetType().Name);
            var copy = mail.Clone();
            ItemCore.Of(copy).PutInto(target);
            return copy;
        }
    }

    public partial class MailItemClass
    {
        internal readonly ItemCore Core;
        readonly RecipientsClass recipients;
        readonly AttachmentsClass attachments;
        readonly UserPropertiesClass userProperties = new UserPropertiesClass();

        public MailItemClass(ApplicationClass app)
        {
            Core = new ItemCore(this, app);
            recipients = new RecipientsClass(this, (NameSpaceClass)app.Session);
            attachments = new AttachmentsClass(this);
            MessageClass = "IPM.Note";
            Set("SenderEmailType", "SMTP");
            Set("BodyFormat", OlBodyFormat.olFormatPlain);
            Core.Props.Set(MapiProps.PR_INTERNET_MESSAGE_ID, "<" + Guid.NewGuid().ToString("N") + "@outlook.standin>");
        }

        public Application Application => Core.App;
        public NameSpace Session => Core.App.Session;
        public object Parent => (object)Core.Folder ?? Core.PendingFolder;
        public OlObjectClass Class => OlObjectClass.olMail;
        public string EntryID => Core.Folder == null ? string.Empty : Core.EntryID;
        public string MessageClass { get => (string)Core.Props.Get(MapiProps.PR_MESSAGE_CLASS); set => Core.Props.Set(MapiProps.PR_MESSAGE_CLASS, value); }
        public string Subject
        {
            get => (string)Core.Props.Get(MapiProps.PR_SUBJECT) ?? string.Empty;
            set
            {
                Core.Props.Set(MapiProps.PR_SUBJECT, value);
                // As MAPI sets it with the subject: a prefix of one to three letters before ": " (e.g. "Re: "), else empty.
                int colon = value?.IndexOf(": ", StringComparison.Ordinal) ?? -1;
                Core.Props.Set(MapiProps.PR_SUBJECT_PREFIX, colon >= 1 && colon <= 3 && value.Take(colon).All(char.IsLetter) ? value.Substring(0, colon + 2) : value == null ? null : string.Empty);
            }
        }
        public string Body { get => (string)Core.Props.Get(MapiProps.PR_BODY) ?? string.Empty; set => Core.Props.Set(MapiProps.PR_BODY, value); }
        public string ConversationIndex => (string)Core.Props.Get(MapiProps.PR_CONVERSATION_INDEX);
        public DateTime CreationTime => (DateTime)Core.Props.Get(MapiProps.PR_CREATION_TIME);
        public OlSensitivity Sensitivity { get => (OlSensitivity)Convert.ToInt32(Core.Props.Get(MapiProps.PR_SENSITIVITY) ?? 0); set => Core.Props.Set(MapiProps.PR_SENSITIVITY, (int)value); }
        public bool Saved => Core.Saved;
        public int Size => Encoding.UTF8.GetByteCount(Subject + Body) + attachments.List.Sum(a => a.Size);
        public Recipients Recipients => recipients;
        public Attachments Attachments => attachments;
        public UserProperties UserProperties => userProperties;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Core.Props);
        /// <summary>The MAPI message object: the item itself, which the Redemption stand-in opens.</summary>
        public object MAPIOBJECT => this;
        public Inspector GetInspector => ((InspectorsClass)Core.App.Inspectors).For(this);

        public string To { get => recipients.Names(OlMailRecipientType.olTo); set => recipients.Replace(OlMailRecipientType.olTo, value); }
        public string CC { get => recipients.Names(OlMailRecipientType.olCC); set => recipients.Replace(OlMailRecipientType.olCC, value); }
        public string BCC { get => recipients.Names(OlMailRecipientType.olBCC); set => recipients.Replace(OlMailRecipientType.olBCC, value); }

        /// <summary>Who the mail is from (what the host example gives a received mail).</summary>
        public void SetSender(string name, string address, string addressType = "SMTP")
        {
            Set("SenderName", name);
            Set("SenderEmailAddress", address);
            Set("SenderEmailType", addressType);
            Set("Sender", new AddressEntryClass(name, address, addressType));
        }

        /// <summary>Marks the mail as received at the given time (the host example's incoming mail).</summary>
        public void SetReceived(DateTime sentOn, DateTime receivedTime)
        {
            Set("Sent", true);
            Set("SentOn", sentOn);
            Set("ReceivedTime", receivedTime);
        }

        public void Save() => Core.Save();

        public void SaveAs(string Path, object Type = null)
        {
            OlSaveAsType type = Type == null ? OlSaveAsType.olMSG : (OlSaveAsType)Convert.ToInt32(Type);
            MessageFile.Write(this, Path, type);
        }

        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave)
                Save();
            ((InspectorsClass)Core.App.Inspectors).CloseFor(this);
        }

        public void PrintOut() => Core.App.Printed.Add(this);

        public void Delete() => Core.Delete();

        public object Move(MAPIFolder DestFldr)
        {
            Core.PutInto((FolderClass)DestFldr);
            return this;
        }

        public object Copy()
        {
            var copy = Clone();
            if (Core.Folder != null)
                ItemCore.Of(copy).PutInto(Core.Folder);
            return copy;
        }

        public void Display(object Modal = null)
        {
            var inspector = ((InspectorsClass)Core.App.Inspectors).For(this);
            inspector.Display(Modal);
        }

        /// <summary>Sends the mail: ItemSend first (a handler may cancel), then the mail is sent and kept in Sent Items.</summary>
        public void Send()
        {
            if (recipients.Count == 0)
                throw new COMException("Outlook does not recognize one or more names.", unchecked((int)0x80004005));
            if (Core.App.RaiseItemSend(this))
                return;
            Set("Sent", true);
            Set("Submitted", true);
            Set("SentOn", DateTime.Now);
            if (string.IsNullOrEmpty(SenderName) && Core.App.Session.CurrentUser != null)
                SetSender(Core.App.Session.CurrentUser.Name, Core.App.Session.CurrentUser.Address);
            Core.PutInto((FolderClass)(SaveSentMessageFolder ?? Core.App.Session.GetDefaultFolder(OlDefaultFolders.olFolderSentMail)));
            ((InspectorsClass)Core.App.Inspectors).CloseFor(this);
        }

        internal MailItemClass Clone()
        {
            var copy = new MailItemClass(Core.App);
            copy.Core.Props.CopyFrom(Core.Props, MapiProps.PR_ENTRYID);
            foreach (string key in new[] { "SenderName", "SenderEmailAddress", "SenderEmailType", "Sender", "Sent", "SentOn", "ReceivedTime", "Categories", "HTMLBody", "BodyFormat", "SentOnBehalfOfName", "ReceivedByName" })
                if (Has(key))
                    copy.Set(key, Get<object>(key));
            foreach (Recipient r in recipients)
                copy.recipients.AddRecipient(r.Name, r.Address, r.Type);
            foreach (AttachmentClass a in attachments.List)
                copy.attachments.AddContent(a.FileName, a.Content);
            return copy;
        }
    }

    public partial class ExplorersClass : IEnumerable
    {
        readonly ApplicationClass app;
        readonly List<Explorer> list = new List<Explorer>();

        public ExplorersClass(ApplicationClass app) { this.app = app; }

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public Explorer this[object Index] => Item(Index);

        public Explorer Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        /// <summary>A new explorer window on the folder (NewExplorer fires); the first one becomes the active explorer.</summary>
        public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal)
        {
            var explorer = new ExplorerClass(app, (MAPIFolder)Folder);
            list.Add(explorer);
            NewExplorer?.Invoke(explorer);
            if (app.activeExplorer == null)
                app.activeExplorer = explorer;
            return explorer;
        }

        internal void Closed(Explorer explorer)
        {
            list.Remove(explorer);
            if (app.activeExplorer == explorer)
                app.activeExplorer = list.LastOrDefault();
        }
    }

    public partial class ExplorerClass
    {
        readonly ApplicationClass app;
        readonly SelectionClass selection = new SelectionClass();
        MAPIFolder currentFolder;
        CommandBars commandBars;

        public ExplorerClass(ApplicationClass app, MAPIFolder folder)
        {
            this.app = app;
            currentFolder = folder;
            Set("WindowState", OlWindowState.olMaximized);
        }

        /// <summary>As .NET Framework gives an object's hash code: never negative (Mono's may be).</summary>
        public override int GetHashCode() => base.GetHashCode() & int.MaxValue;

        public Application Application => app;
        public NameSpace Session => app.Session;
        public string Caption => currentFolder == null ? "Outlook" : currentFolder.Name + " - Outlook";
        public Selection Selection => selection;
        public CommandBars CommandBars => commandBars ?? (commandBars = new CommandBarsClass(app));

        public MAPIFolder CurrentFolder
        {
            get => currentFolder;
            set
            {
                if (currentFolder == value)
                    return;
                currentFolder = value;
                selection.Clear();
                FolderSwitch?.Invoke();
            }
        }

        /// <summary>What the user does by clicking items in the list: the selection changes (SelectionChange fires).</summary>
        public void Select(params object[] items)
        {
            selection.Replace(items);
            SelectionChange?.Invoke();
        }

        public void Activate()
        {
            app.activeExplorer = this;
            app.activeInspector = null;
            Activate_?.Invoke();
        }

        public void Display() => Activate();

        public void Close()
        {
            ((ExplorersClass)app.Explorers).Closed(this);
            Close_?.Invoke();
        }

        event ExplorerEvents_10_ActivateEventHandler Activate_;
        event ExplorerEvents_10_CloseEventHandler Close_;
        event ExplorerEvents_10_ActivateEventHandler ExplorerEvents_10_Event.Activate { add { Activate_ += value; } remove { Activate_ -= value; } }
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add { Close_ += value; } remove { Close_ -= value; } }
    }

    public partial class SelectionClass : IEnumerable
    {
        readonly List<object> list = new List<object>();

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public object this[object Index] => Item(Index);

        public object Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        internal void Replace(IEnumerable<object> items) { list.Clear(); list.AddRange(items); }
        internal void Clear() => list.Clear();
    }

    public partial class InspectorsClass : IEnumerable
    {
        readonly ApplicationClass app;
        readonly List<Inspector> list = new List<Inspector>();

        public InspectorsClass(ApplicationClass app) { this.app = app; }

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public Inspector this[object Index] => Item(Index);

        public Inspector Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        /// <summary>The inspector showing the item, created (NewInspector fires) when there is none yet.</summary>
        internal InspectorClass For(object item)
        {
            var found = list.Cast<InspectorClass>().FirstOrDefault(i => i.CurrentItem == item);
            if (found != null)
                return found;
            var inspector = new InspectorClass(app, item);
            list.Add(inspector);
            NewInspector?.Invoke(inspector);
            return inspector;
        }

        internal void CloseFor(object item)
        {
            foreach (InspectorClass inspector in list.Cast<InspectorClass>().Where(i => i.CurrentItem == item).ToList())
                inspector.Closed();
        }

        internal void Remove(InspectorClass inspector)
        {
            list.Remove(inspector);
            if (app.activeInspector == inspector)
                app.activeInspector = null;
        }
    }

    public partial class InspectorClass : InspectorEvents_Event
    {
        readonly ApplicationClass app;
        readonly object item;
        CommandBars commandBars;

        public InspectorClass(ApplicationClass app, object item)
        {
            this.app = app;
            this.item = item;
            Set("WindowState", OlWindowState.olNormalWindow);
            window = OutlookWindows.Open(Caption);
        }

        // The inspector's own window (Outlook opens it with the inspector; it is the active window then).
        readonly IntPtr window;

        public Application Application => app;
        public NameSpace Session => app.Session;
        public object CurrentItem => item;
        public string Caption => (item as _OutlookItem)?.Subject + " - Message";
        public CommandBars CommandBars => commandBars ?? (commandBars = new CommandBarsClass(app));

        public void Activate() { app.activeInspector = this; }
        public void Display(object Modal = null) => Activate();

        public void Close(OlInspectorClose SaveMode)
        {
            if (SaveMode == OlInspectorClose.olSave)
                (item as _OutlookItem)?.Save();
            Closed();
        }

        internal void Closed()
        {
            ((InspectorsClass)app.Inspectors).Remove(this);
            OutlookWindows.Close(window);
            Close_?.Invoke();
        }

        event InspectorEvents_CloseEventHandler Close_;
        event InspectorEvents_CloseEventHandler InspectorEvents_Event.Close { add { Close_ += value; } remove { Close_ -= value; } }
    }

    public partial class StoresClass : IEnumerable
    {
        readonly List<Store> list = new List<Store>();

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public Store this[object Index] => Item(Index);
        internal IList<Store> List => list;

        public Store Item(object Index)
        {
            if (Index is string name)
                return list.FirstOrDefault(s => string.Equals(s.DisplayName, name, StringComparison.OrdinalIgnoreCase))
                    ?? throw new COMException("The store does not exist: " + name, unchecked((int)0x8004010F));
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        internal void AddItem(Store store) => list.Add(store);
    }

    public partial class RecipientsClass : IEnumerable
    {
        readonly object item;
        readonly NameSpaceClass session;
        readonly List<Recipient> list = new List<Recipient>();

        public RecipientsClass(object item, NameSpaceClass session) { this.item = item; this.session = session; }

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public Recipient this[object Index] => Item(Index);

        public Recipient Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        /// <summary>A To recipient; "Name &lt;address&gt;" gives both, a bare address is also the name.</summary>
        public Recipient Add(string Name)
        {
            ParseName(Name, out string name, out string address);
            return AddRecipient(name, address, (int)OlMailRecipientType.olTo);
        }

        public void Remove(int Index) => list.RemoveAt(Index - 1);

        public Recipient AddRecipient(string name, string address, int type, string addressType = "SMTP")
        {
            var recipient = new RecipientClass(session, name, address, type, addressType);
            list.Add(recipient);
            return recipient;
        }

        internal string Names(OlMailRecipientType type) => string.Join("; ", list.Where(r => r.Type == (int)type).Select(r => r.Name));

        internal void Replace(OlMailRecipientType type, string value)
        {
            list.RemoveAll(r => r.Type == (int)type);
            foreach (string part in (value ?? string.Empty).Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                ParseName(part, out string name, out string address);
                AddRecipient(name, address, (int)type);
            }
        }

        static void ParseName(string text, out string name, out string address)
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

    public partial class RecipientClass
    {
        public RecipientClass(NameSpaceClass session, string name, string address, int type, string addressType = "SMTP")
        {
            Set("Name", name);
            Set("Address", address);
            Set("Type", type);
            Set("EntryID", Ids.HexOf("RCPT:" + address));
            Set("AddressEntry", new AddressEntryClass(name, address, addressType));
        }

        /// <summary>A recipient resolves when it has an address (a bare name with no @ and no Exchange entry does not).</summary>
        public bool Resolve()
        {
            bool resolved = !string.IsNullOrEmpty(Address) && (Address.Contains("@") || AddressEntry.Type == "EX");
            Set("Resolved", resolved);
            return resolved;
        }
    }

    public partial class AddressEntryClass
    {
        internal readonly MapiProps Props = new MapiProps();

        static readonly Dictionary<string, AddressEntryClass> book = new Dictionary<string, AddressEntryClass>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The entry with that ID (what the address book resolves), or null.</summary>
        public static AddressEntryClass FromID(string id)
        {
            lock (book)
                return book.TryGetValue(id ?? string.Empty, out AddressEntryClass entry) ? entry : null;
        }

        public AddressEntryClass(string name, string address, string addressType = "SMTP")
        {
            lock (book)
                book[Ids.HexOf("AB:" + addressType + ":" + address)] = this;
            Set("Name", name);
            Set("Address", address);
            Set("Type", addressType);
            Set("DisplayType", OlDisplayType.olUser);
            Set("AddressEntryUserType", addressType == "EX" ? OlAddressEntryUserType.olExchangeUserAddressEntry : OlAddressEntryUserType.olSmtpAddressEntry);
        }

        public string ID => Ids.HexOf("AB:" + Type + ":" + Address);
        /// <summary>The mailbox alias: as the host example set it, else the local part of the SMTP address.</summary>
        public string Alias => Get<string>("Alias") ?? LocalPart(Type == "EX" ? Get<string>("SmtpAddress") : Address);
        static string LocalPart(string smtp) => string.IsNullOrEmpty(smtp) ? string.Empty : smtp.Split('@')[0];
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Props);

        /// <summary>An Exchange entry's user; its SMTP address is the one the host example gave (SetSmtpAddress), else null for non-Exchange entries.</summary>
        public ExchangeUser GetExchangeUser()
        {
            if (Type != "EX" || DisplayType != OlDisplayType.olUser)
                return null;
            var user = new ExchangeUserClass();
            user.Set("Name", Name);
            user.Set("Address", Address);
            user.Set("Type", Type);
            user.Set("PrimarySmtpAddress", Get<string>("SmtpAddress"));
            return user;
        }

        public ExchangeDistributionList GetExchangeDistributionList()
        {
            if (Type != "EX" || DisplayType != OlDisplayType.olDistList)
                return null;
            var list = new ExchangeDistributionListClass();
            list.Set("Name", Name);
            list.Set("PrimarySmtpAddress", Get<string>("SmtpAddress"));
            return list;
        }

        public void SetSmtpAddress(string smtp) => Set("SmtpAddress", smtp);
    }

    public partial class AttachmentsClass : IEnumerable
    {
        readonly object item;
        readonly List<AttachmentClass> list = new List<AttachmentClass>();

        public AttachmentsClass(object item) { this.item = item; }

        public int Count => list.Count;
        public object Parent => item;
        public IEnumerator GetEnumerator() => list.Cast<Attachment>().ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public Attachment this[object Index] => Item(Index);
        internal IList<AttachmentClass> List => list;

        public Attachment Item(object Index)
        {
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        /// <summary>Attaches a file (its content is read now) or another item (saved as a message file).</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            AttachmentClass attachment;
            if (Source is string path)
                attachment = AddContent(Path.GetFileName(path), File.ReadAllBytes(path));
            else if (Source is MailItemClass mail)
                attachment = AddContent((mail.Subject.Length == 0 ? "Untitled" : mail.Subject) + ".msg", MessageFile.Bytes(mail));
            else
                throw new COMException("Unsupported attachment source.", unchecked((int)0x80070057));
            if (DisplayName is string display)
                attachment.DisplayName = display;
            return attachment;
        }

        public void Remove(int Index) => list.RemoveAt(Index - 1);

        internal AttachmentClass AddContent(string fileName, byte[] content)
        {
            var attachment = new AttachmentClass(this, fileName, content, list.Count + 1);
            list.Add(attachment);
            return attachment;
        }

        internal void Delete(AttachmentClass attachment) => list.Remove(attachment);
    }

    public partial class AttachmentClass
    {
        readonly AttachmentsClass owner;
        internal readonly byte[] Content;
        internal readonly MapiProps Props = new MapiProps();

        public AttachmentClass(AttachmentsClass owner, string fileName, byte[] content, int index)
        {
            this.owner = owner;
            Content = content;
            Set("FileName", fileName);
            Set("DisplayName", fileName);
            Set("Index", index);
            Set("Type", OlAttachmentType.olByValue);
            Props.Set(MapiProps.PR_ATTACH_LONG_FILENAME, fileName);
            Props.Set(MapiProps.PR_ATTACH_SIZE, content.Length);
        }

        public int Size => Content.Length;
        public object Parent => owner.Parent;
        public string PathName => string.Empty;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(Props);
        public void SaveAsFile(string Path) => File.WriteAllBytes(Path, Content);
        public void Delete() => owner.Delete(this);
    }

    public partial class UserPropertiesClass : IEnumerable
    {
        readonly List<UserProperty> list = new List<UserProperty>();

        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
        [System.Runtime.CompilerServices.IndexerName("_Index")]
        public UserProperty this[object Index] => Item(Index);

        public UserProperty Item(object Index)
        {
            if (Index is string name)
                return Find(name) ?? throw new COMException("The property does not exist: " + name, unchecked((int)0x8002000B));
            int i = Convert.ToInt32(Index);
            if (i < 1 || i > list.Count)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return list[i - 1];
        }

        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserProperty existing = Find(Name);
            if (existing != null)
                return existing;
            var property = new UserPropertyClass(this, Name, Type);
            list.Add(property);
            return property;
        }

        public UserProperty Find(string Name, object Custom = null) => list.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));
        public void Remove(int Index) => list.RemoveAt(Index - 1);
        internal void Delete(UserProperty property) => list.Remove(property);
    }

    public partial class UserPropertyClass
    {
        readonly UserPropertiesClass owner;

        public UserPropertyClass(UserPropertiesClass owner, string name, OlUserPropertyType type)
        {
            this.owner = owner;
            Set("Name", name);
            Set("Type", type);
        }

        public void Delete() => owner.Delete(this);
    }

    /// <summary>Reads and writes an object's MAPI properties by schema name (proptag URLs and named properties).</summary>
    public partial class PropertyAccessorClass
    {
        const string PropTagPrefix = "http://schemas.microsoft.com/mapi/proptag/0x";
        readonly MapiProps props;

        public PropertyAccessorClass(MapiProps props) { this.props = props; }

        public object GetProperty(string SchemaName)
        {
            object value = props.Get(Key(SchemaName));
            if (value == null)
                throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", unchecked((int)0x8004010F));
            return value;
        }

        public void SetProperty(string SchemaName, object Value) => props.Set(Key(SchemaName), Value);
        public void DeleteProperty(string SchemaName) => props.Remove(Key(SchemaName));

        const string NamedPrefix = "http://schemas.microsoft.com/mapi/string/";

        static object Key(string schemaName)
        {
            if (schemaName.StartsWith(PropTagPrefix, StringComparison.OrdinalIgnoreCase))
                return int.Parse(schemaName.Substring(PropTagPrefix.Length), NumberStyles.HexNumber);
            if (schemaName.StartsWith(NamedPrefix, StringComparison.OrdinalIgnoreCase))
            {
                string rest = schemaName.Substring(NamedPrefix.Length);
                int slash = rest.IndexOf('/');
                if (slash > 0)
                    return MapiProps.NamedId(rest.Substring(0, slash), rest.Substring(slash + 1));
            }
            return schemaName;
        }
    }

    public partial class SyncObjectsClass : IEnumerable
    {
        readonly SyncObjectClass appFolders = new SyncObjectClass("Application Folders");

        public int Count => 1;
        public SyncObject AppFolders => appFolders;
        public IEnumerator GetEnumerator() => new[] { appFolders }.GetEnumerator();

        public SyncObject Item(object Index)
        {
            if (Convert.ToInt32(Index) != 1)
                throw new COMException("Array index out of bounds.", unchecked((int)0x8002000B));
            return appFolders;
        }
    }

    public partial class SyncObjectClass
    {
        public SyncObjectClass(string name) { Set("Name", name); }

        /// <summary>How many times a synchronisation was started.</summary>
        public int Starts => Get<int>("Starts");

        public void Start() => Set("Starts", Starts + 1);
        public void Stop() { }
    }

    /// <summary>
    /// The MAPI properties of a stand-in object, keyed by property id (the tag without its type, so PT_STRING8 and
    /// PT_UNICODE tags reach the same value) or by the name of a named property.
    /// </summary>
    public class MapiProps
    {
        public const int PR_MESSAGE_CLASS = 0x001A001E;
        public const int PR_SUBJECT = 0x0037001E;
        public const int PR_SUBJECT_PREFIX = 0x003D001E;
        public const int PR_SENSITIVITY = 0x00360003;
        public const int PR_BODY = 0x1000001E;
        public const int PR_INTERNET_MESSAGE_ID = 0x1035001E;
        public const int PR_SEARCH_KEY = 0x300B0102;
        public const int PR_ENTRYID = 0x0FFF0102;
        public const int PR_CREATION_TIME = 0x30070040;
        public const int PR_CONVERSATION_INDEX = 0x00710102;
        public const int PR_ICON_INDEX = 0x10800003;
        public const int PR_ATTACH_LONG_FILENAME = 0x3707001E;
        public const int PR_ATTACH_SIZE = 0x0E200003;

        static readonly Dictionary<string, int> named = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The tag (without type) of a named property, the same for every object, as GetIDsFromNames gives it.</summary>
        public static int NamedId(string guid, string name)
        {
            string key = guid.Trim('{', '}') + "/" + name;
            lock (named)
            {
                if (!named.TryGetValue(key, out int id))
                    named[key] = id = (0x8000 + named.Count) << 16;
                return id;
            }
        }

        readonly Dictionary<object, object> values = new Dictionary<object, object>();

        static object Normalize(object key) => key is int tag ? (object)(tag >> 16 & 0xFFFF) : ((string)key).ToLowerInvariant();

        public object Get(object key) => values.TryGetValue(Normalize(key), out object v) ? v : null;

        public void Set(object key, object value)
        {
            if (value == null)
                Remove(key);
            else
                values[Normalize(key)] = value;
        }

        public void Remove(object key) => values.Remove(Normalize(key));

        internal void CopyFrom(MapiProps other, params int[] except)
        {
            var skip = new HashSet<object>(except.Select(t => Normalize(t)));
            foreach (var pair in other.values)
                if (!skip.Contains(pair.Key))
                    values[pair.Key] = pair.Value;
        }
    }

    /// <summary>Identifiers in the forms Outlook uses: hex entry ids, store ids and conversation indexes.</summary>
    public static class Ids
    {
        static int counter;

        public static string NewEntryId() => "00000000" + Guid.NewGuid().ToString("N").ToUpperInvariant() + (++counter).ToString("X8");
        public static string NewStoreId() => "0000000038A1BB1005E5101AA1BB08002B2A56C2" + Guid.NewGuid().ToString("N").ToUpperInvariant();
        public static string NewConversationIndex() => "01" + DateTime.UtcNow.Ticks.ToString("X12").Substring(0, 10) + Guid.NewGuid().ToString("N").ToUpperInvariant();
        public static string HexOf(string text) => Hex(Encoding.UTF8.GetBytes(text));
        public static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("X2")));

        public static byte[] Bytes(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
            return bytes;
        }
    }

    /// <summary>The stand-in's message file: an RFC 822 text message with the item's headers, body and attachments.</summary>
    public static class MessageFile
    {
        public static void Write(MailItemClass mail, string path, OlSaveAsType type)
        {
            switch (type)
            {
                case OlSaveAsType.olTXT:
                    File.WriteAllText(path, "From: " + mail.SenderName + "\r\nTo: " + mail.To + "\r\nSubject: " + mail.Subject + "\r\n\r\n" + mail.Body, Encoding.UTF8);
                    break;
                case OlSaveAsType.olHTML:
                    File.WriteAllText(path, string.IsNullOrEmpty(mail.HTMLBody) ? "<html><body><pre>" + System.Net.WebUtility.HtmlEncode(mail.Body) + "</pre></body></html>" : mail.HTMLBody, Encoding.UTF8);
                    break;
                default:
                    File.WriteAllBytes(path, Bytes(mail));
                    break;
            }
        }

        public static byte[] Bytes(MailItemClass mail)
        {
            var text = new StringBuilder();
            void Header(string name, string value) { if (!string.IsNullOrEmpty(value)) text.Append(name).Append(": ").Append(value.Replace("\r", " ").Replace("\n", " ")).Append("\r\n"); }
            Header("Message-ID", (string)mail.Core.Props.Get(MapiProps.PR_INTERNET_MESSAGE_ID));
            Header("From", string.IsNullOrEmpty(mail.SenderEmailAddress) ? mail.SenderName : "\"" + mail.SenderName + "\" <" + mail.SenderEmailAddress + ">");
            Header("To", Addresses(mail, OlMailRecipientType.olTo));
            Header("Cc", Addresses(mail, OlMailRecipientType.olCC));
            Header("Bcc", Addresses(mail, OlMailRecipientType.olBCC));
            Header("Subject", mail.Subject);
            if (mail.Sent)
                Header("Date", mail.SentOn.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
            if (mail.Sent && mail.ReceivedTime != default(DateTime))
                Header("X-Received-Time", mail.ReceivedTime.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
            Header("X-Message-Class", mail.MessageClass);
            Header("X-Categories", mail.Categories);
            Header("X-Sensitivity", ((int)mail.Sensitivity).ToString(CultureInfo.InvariantCulture));
            const string boundary = "----=_StandIn_Part";
            bool multipart = mail.Attachments.Count > 0;
            if (multipart)
                text.Append("MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n--").Append(boundary).Append("\r\n");
            text.Append("Content-Type: text/plain; charset=utf-8\r\n\r\n").Append(mail.Body).Append("\r\n");
            if (multipart)
            {
                foreach (AttachmentClass a in ((AttachmentsClass)mail.Attachments).List)
                    text.Append("--").Append(boundary).Append("\r\nContent-Type: application/octet-stream; name=\"").Append(a.FileName)
                        .Append("\"\r\nContent-Disposition: attachment; filename=\"").Append(a.FileName)
                        .Append("\"\r\nContent-Transfer-Encoding: base64\r\n\r\n").Append(Convert.ToBase64String(a.Content, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
                text.Append("--").Append(boundary).Append("--\r\n");
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        static string Addresses(MailItemClass mail, OlMailRecipientType type) =>
            string.Join(", ", mail.Recipients.Cast<Recipient>().Where(r => r.Type == (int)type).Select(r => r.Name == r.Address ? r.Address : "\"" + r.Name + "\" <" + r.Address + ">"));
    }

    // Members the email add-in (005) and EmailFiler (004) call.
    public partial class ApplicationClass
    {
        COMAddIns comAddIns;

        /// <summary>The loaded COM add-ins (the host example adds the add-in it connects); shared with the running Outlook.</summary>
        public COMAddIns COMAddIns => Running != null && Running != this ? Running.COMAddIns : comAddIns ?? (comAddIns = new COMAddInsClass());

        /// <summary>The topmost window: the active inspector, else the active explorer.</summary>
        public object ActiveWindow() => (object)ActiveInspector() ?? ActiveExplorer();
    }

    public partial class MailItemClass
    {
        /// <summary>Outlook's conversation ID: the GUID part of the conversation index.</summary>
        public string ConversationID
        {
            get
            {
                string index = ConversationIndex;
                return string.IsNullOrEmpty(index) || index.Length < 44 ? string.Empty : index.Substring(12, 32);
            }
        }

        /// <summary>The subject without its reply and forward prefixes.</summary>
        public string ConversationTopic
        {
            get
            {
                string topic = Subject ?? string.Empty;
                for (bool cut = true; cut;)
                {
                    cut = false;
                    foreach (string prefix in new[] { "RE:", "FW:", "FWD:", "AW:", "WG:" })
                    {
                        if (topic.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                        {
                            topic = topic.Substring(prefix.Length).TrimStart();
                            cut = true;
                        }
                    }
                }
                return topic;
            }
        }

        /// <summary>The entry ID of the mailbox owner who received the mail (the host may set "ReceivedByEntryID").</summary>
        public string ReceivedByEntryID
        {
            get
            {
                if (Has("ReceivedByEntryID"))
                    return Get<string>("ReceivedByEntryID");
                var owner = (Core.Folder?.Store as StoreClass)?.Owner as AddressEntryClass;
                return owner?.ID ?? string.Empty;
            }
        }

        /// <summary>Where Send files the mail (Sent Items when not set).</summary>
        public MAPIFolder SaveSentMessageFolder { get => Get<MAPIFolder>("SaveSentMessageFolder"); set => Set("SaveSentMessageFolder", value); }

        /// <summary>Starts a new conversation for the mail.</summary>
        public void ClearConversationIndex() => Core.Props.Set(MapiProps.PR_CONVERSATION_INDEX, Ids.NewConversationIndex());
    }

    public partial class FolderClass
    {
        public stdole.StdPicture GetCustomIcon() => CustomIcon;
    }

    public partial class InspectorClass
    {
        /// <summary>Since Outlook 2007 Word is the editor of every mail.</summary>
        public bool IsWordMail() => item is MailItem;
    }

    public partial class InspectorsClass
    {
        public Application Application => app;
    }

    /// <summary>Folder changes of a store, for Redemption's store events.</summary>
    public partial class StoreClass
    {
        internal event Action<string> FolderCreated;
        internal event Action<string> FolderDeleted;
        internal event Action<string, string, string> FolderMoved;

        internal void RaiseFolderCreated(string entryId) => FolderCreated?.Invoke(entryId);
        internal void RaiseFolderDeleted(string entryId) => FolderDeleted?.Invoke(entryId);
        internal void RaiseFolderMoved(string entryId, string oldParentId, string newParentId) => FolderMoved?.Invoke(entryId, oldParentId, newParentId);
    }
}
