// Stand-in for the DMS server sync API library (Com.Jaldenex.WorkSite.DmsCOM): the data objects it hands out and
// the creatable classes callers fill in (search items, id lists, change-event filters, checkout records).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    /// <summary>A zero-based list; Push adds at the end.</summary>
    public class NRListBase<T> : INRList<T>
    {
        protected readonly List<T> m_Items = new List<T>();
        public NRListBase() { }
        public NRListBase(IEnumerable<T> items) { m_Items.AddRange(items); }
        public int Count { get { return m_Items.Count; } }
        public T Item(int index) { return m_Items[index]; }
        public void Push(T item) { m_Items.Add(item); }
        public IEnumerator<T> GetEnumerator() { return m_Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public class DatabaseListImpl : NRListBase<Database>, DatabaseList { public DatabaseListImpl(IEnumerable<Database> i) : base(i) { } }
    public class NRNameValuePairListImpl : NRListBase<NRNameValuePair>, NRNameValuePairList { public NRNameValuePairListImpl(IEnumerable<NRNameValuePair> i) : base(i) { } }
    public class NRDatabaseConfigurationListImpl : NRListBase<NRDatabaseConfiguration>, NRDatabaseConfigurationList { public NRDatabaseConfigurationListImpl(IEnumerable<NRDatabaseConfiguration> i) : base(i) { } }
    public class NRFolderExListImpl : NRListBase<NRFolderEx>, NRFolderExList { public NRFolderExListImpl(IEnumerable<NRFolderEx> i) : base(i) { } }
    public class NRProfileExListImpl : NRListBase<NRProfileEx>, NRProfileExList { public NRProfileExListImpl(IEnumerable<NRProfileEx> i) : base(i) { } }
    public class NRSyncItemListImpl : NRListBase<NRSyncItem>, NRSyncItemList { public NRSyncItemListImpl(IEnumerable<NRSyncItem> i) : base(i) { } }
    public class NRTypeMapListImpl : NRListBase<NRTypeMap>, NRTypeMapList { public NRTypeMapListImpl(IEnumerable<NRTypeMap> i) : base(i) { } }
    public class NRDocType2ListImpl : NRListBase<NRDocType2>, NRDocType2List { public NRDocType2ListImpl(IEnumerable<NRDocType2> i) : base(i) { } }
    public class NRApplicationListImpl : NRListBase<NRApplication>, NRApplicationList { public NRApplicationListImpl(IEnumerable<NRApplication> i) : base(i) { } }
    public class NRChangeEventListImpl : NRListBase<NRChangeEvent>, NRChangeEventList { public NRChangeEventListImpl(IEnumerable<NRChangeEvent> i) : base(i) { } }
    public class NRPreferenceListImpl : NRListBase<NRPreference>, NRPreferenceList { public NRPreferenceListImpl(IEnumerable<NRPreference> i) : base(i) { } }
    public class NRFormCaptionListImpl : NRListBase<NRFormCaption>, NRFormCaptionList { public NRFormCaptionListImpl(IEnumerable<NRFormCaption> i) : base(i) { } }
    public class NRSearchItemListImpl : NRListBase<NRSearchItem>, NRSearchItemList { public NRSearchItemListImpl(IEnumerable<NRSearchItem> i) : base(i) { } }

    public class NRStringListClass : NRListBase<NRString>, NRStringList { }
    public class NRLongListClass : NRListBase<NRLong>, NRLongList { }
    public class NRDocIDListClass : NRListBase<NRDocID>, NRDocIDList { }
    public class NRChangeEventFilterOptionListClass : NRListBase<NRChangeEventFilterOption>, NRChangeEventFilterOptionList { }

    public class NRStringClass : NRString { public string Value { get; set; } }
    public class NRLongClass : NRLong { public int Value { get; set; } }
    public class NRDocIDClass : NRDocID { public int DocNum { get; set; } public int Version { get; set; } }
    public class NRSearchItemClass : NRSearchItem { public NRSearchItemType ID { get; set; } public string data { get; set; } }

    public class NRChangeEventFilterOptionClass : NRChangeEventFilterOption
    {
        public NRChangeEventFilterOptionType Type { get; set; }
        public NRStringList ValueList { get; set; }
    }

    public class NRChangeEventFilterClass : NRChangeEventFilter
    {
        public NRChangeEventFilterType Type { get; set; }
        public NRChangeEventFilterOptionList OptionList { get; set; }
    }

    public class NRCheckout2Class : NRCheckout2
    {
        public string Database { get; set; }
        public string DocNumber { get; set; }
        public string Version { get; set; }
        public string Alias { get; set; }
        public string AppName { get; set; }
        public string Author { get; set; }
        public string CheckoutDate { get; set; }
        public string CheckoutPath { get; set; }
        public string Comments { get; set; }
        public string Description { get; set; }
        public string DueDate { get; set; }
        public string Location { get; set; }
        public string Portable { get; set; }
    }

    /// <summary>Which profile values a profile list carries (all after SetAllTrue).</summary>
    public class ProfileColumnSelectionsClass : ProfileColumnSelections
    {
        readonly HashSet<int> m_Selected = new HashSet<int>();
        bool m_All = true;
        public void SetAllTrue() { m_All = true; m_Selected.Clear(); }
        public void SetAllFalse() { m_All = false; m_Selected.Clear(); }
        public void SetByID(NRProfileExValue id, bool selected)
        {
            if (m_All && !selected) { m_All = false; foreach (NRProfileExValue v in Enum.GetValues(typeof(NRProfileExValue))) m_Selected.Add((int)v); }
            if (selected) m_Selected.Add((int)id); else m_Selected.Remove((int)id);
        }
        internal bool IsSelected(int id) { return m_All || m_Selected.Contains(id); }
    }

    /// <summary>A folder's values as strings, keyed by NRFolderExValue.</summary>
    public class NRFolderExClass : NRFolderEx
    {
        internal readonly Dictionary<int, string> Values = new Dictionary<int, string>();
        public string GetByID(NRFolderExValue id) { string v; return Values.TryGetValue((int)id, out v) && v != null ? v : ""; }
    }

    /// <summary>A document's profile values as strings, keyed by NRProfileExValue.</summary>
    public class NRProfileExImpl : NRProfileEx
    {
        internal readonly Dictionary<int, string> Values = new Dictionary<int, string>();
        public string GetByID(NRProfileExValue id) { string v; return Values.TryGetValue((int)id, out v) && v != null ? v : ""; }
    }

    public class LogonDatabase : Database
    {
        public string Name { get; internal set; }
        public bool Hidden { get; internal set; }
        public bool Primary { get; internal set; }
    }

    public class LogonResultsImpl : LogonResults
    {
        public string DefaultDatabaseName { get; internal set; }
        public DatabaseList Databases { get; internal set; }
        public string LogonID { get; internal set; }
    }

    public class NRNameValuePairImpl : NRNameValuePair
    {
        public NRNameValuePairImpl(string name, string value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class NRDatabaseConfigurationImpl : NRDatabaseConfiguration
    {
        public string DatabaseName { get; internal set; }
        public NRNameValuePairList DatabaseRegistryKeyList { get; internal set; }
    }

    public class NRServerConfigurationImpl : NRServerConfiguration
    {
        public string ServerName { get; internal set; }
        public NRNameValuePairList ServerRegistryKeyList { get; internal set; }
        public NRDatabaseConfigurationList DatabaseConfigurationList { get; internal set; }
    }

    public class NRSyncItemImpl : NRSyncItem
    {
        public string Sid { get; internal set; }
        public int UserNum { get; internal set; }
        public SyncItemType ItemType { get; internal set; }
        public int ItemId { get; internal set; }
        public int ItemVersion { get; internal set; }
        public SyncItemVersionHandlingType VersionHandling { get; internal set; }
        public string EditWhen { get; internal set; }
    }

    public class NRSyncPrefImpl : NRSyncPref
    {
        public int lUserNum { get; internal set; }
        public int lSavedSearchId { get; internal set; }
        public NRSearchItemList SearchItemList { get; internal set; }
    }

    public class NRTypeMapImpl : NRTypeMap
    {
        public string Description { get; internal set; }
        public string DetectType { get; internal set; }
        public int DetectValue { get; internal set; }
        public string TypeAlias { get; internal set; }
    }

    public class NRDocType2Impl : NRDocType2
    {
        public string Alias { get; internal set; }
        public string AppExtension { get; internal set; }
        public bool AutoDetect { get; internal set; }
        public string Description { get; internal set; }
        public string DmsExtension { get; internal set; }
        public bool Indexable { get; internal set; }
    }

    public class NRApplicationImpl : NRApplication
    {
        public string Alias { get; internal set; }
        public string Description { get; internal set; }
        public string Path { get; internal set; }
        public bool PrimaryApp { get; internal set; }
        public bool dde { get; internal set; }
        public string ddeName { get; internal set; }
        public string ddeOpen { get; internal set; }
        public string ddeOpenRead { get; internal set; }
        public string ddePrint1 { get; internal set; }
        public string ddePrint2 { get; internal set; }
        public string ddeTopic { get; internal set; }
        public string odma { get; internal set; }
    }

    public class NRChangeEventImpl : NRChangeEvent
    {
        public NRChangeEventObjectType objectType { get; internal set; }
        public NRChangeEventActionType ActionType { get; internal set; }
        public int objectId { get; internal set; }
        public int ObjectVersion { get; internal set; }
        public int RelatedObjectID { get; internal set; }
        public int RelatedObjectVersion { get; internal set; }
        public string RelatedObjectDb { get; internal set; }
        public int TreeID { get; internal set; }
    }

    public class NRPreferenceImpl : NRPreference
    {
        public int Sid { get; internal set; }
        public int IsEnabled { get; internal set; }
        public string Alias { get; internal set; }
    }

    public class NRFormCaptionImpl : NRFormCaption
    {
        public int Number { get; internal set; }
        public string Caption { get; internal set; }
    }

    /// <summary>Settings for encrypting document content kept on this machine.</summary>
    public class EncryptionClass
    {
        public string DerivationKey { get; set; }
        public EncryptionMode EncryptionMode { get; set; }
        public short KeySize { get; set; }
    }

    /// <summary>Encrypts or decrypts a file with AES, the key derived from the encryption's derivation key.</summary>
    public class EncryptTransform
    {
        static readonly byte[] s_Salt = { 0x44, 0x6d, 0x73, 0x43, 0x4f, 0x4d, 0x53, 0x61, 0x6c, 0x74 };
        readonly EncryptionClass m_Encryption;
        readonly bool m_Encrypt;

        public EncryptTransform(EncryptionClass encryption, bool encrypt) { m_Encryption = encryption; m_Encrypt = encrypt; }

        public void Transform(string sourcePath, string targetPath)
        {
            int bits = m_Encryption.KeySize == 128 || m_Encryption.KeySize == 192 || m_Encryption.KeySize == 256 ? m_Encryption.KeySize : 256;
            using (var derive = new Rfc2898DeriveBytes(m_Encryption.DerivationKey ?? "", s_Salt, 1000))
            using (var aes = Aes.Create())
            {
                aes.KeySize = bits;
                aes.Key = derive.GetBytes(bits / 8);
                aes.IV = derive.GetBytes(16);
                using (var input = File.OpenRead(sourcePath))
                using (var output = File.Create(targetPath))
                using (var crypto = new CryptoStream(output, m_Encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor(), CryptoStreamMode.Write))
                    input.CopyTo(crypto);
            }
        }
    }
}
