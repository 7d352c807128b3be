// Stand-in for the DMS server sync API library (Com.Jaldenex.WorkSite.DmsCOM): interfaces.
// Lists are zero-based (Item(0) is the first) and enumerable; Push adds at the end.
using System;
using System.Collections.Generic;

namespace Com.Jaldenex.WorkSite.DmsCOM
{
    public interface INRList<T> : IEnumerable<T>
    {
        int Count { get; }
        T Item(int index);
        void Push(T item);
    }

    public interface ILoginAgent { }

    public interface Database
    {
        string Name { get; }
        bool Hidden { get; }
        bool Primary { get; }
    }

    public interface DatabaseList : INRList<Database> { }

    public interface ILogonResults
    {
        string DefaultDatabaseName { get; }
        DatabaseList Databases { get; }
        string LogonID { get; }
    }

    public interface LogonResults : ILogonResults { }

    public interface NRNameValuePair
    {
        string Name { get; }
        string Value { get; }
    }

    public interface NRNameValuePairList : INRList<NRNameValuePair> { }

    public interface NRDatabaseConfiguration
    {
        string DatabaseName { get; }
        NRNameValuePairList DatabaseRegistryKeyList { get; }
    }

    public interface NRDatabaseConfigurationList : INRList<NRDatabaseConfiguration> { }

    public interface NRServerConfiguration
    {
        string ServerName { get; }
        NRNameValuePairList ServerRegistryKeyList { get; }
        NRDatabaseConfigurationList DatabaseConfigurationList { get; }
    }

    public interface INRFolderEx
    {
        string GetByID(NRFolderExValue id);
    }

    public interface NRFolderEx : INRFolderEx { }

    public interface NRFolderExList : INRList<NRFolderEx> { }

    public interface NRFolderNvp
    {
        int FolderId { get; }
        int Sid { get; }
        string Name { get; }
        string Value { get; }
    }

    public interface NRProfileEx
    {
        string GetByID(NRProfileExValue id);
    }

    public interface NRProfileExList : INRList<NRProfileEx> { }

    public interface ProfileColumnSelections
    {
        void SetAllTrue();
        void SetAllFalse();
        void SetByID(NRProfileExValue id, bool selected);
    }

    public interface NRSearchItem
    {
        NRSearchItemType ID { get; set; }
        string data { get; set; }
    }

    public interface NRSearchItemList : INRList<NRSearchItem> { }

    public interface INRSearchItemListResult
    {
        string Clause { get; }
    }

    public interface INRSearchItemList2 : NRSearchItemList
    {
        INRSearchItemListResult ParseEntries(string userId, int database, string emailTypes, int flags, bool latestVersionOnly, bool caseSensitive, NRProfileSearchExType searchType);
        INRSearchItemListResult ParseFolderEntries(string userId, int database, string emailTypes, int flags, bool caseInsensitive);
    }

    public interface NRSyncItem
    {
        string Sid { get; }
        int UserNum { get; }
        SyncItemType ItemType { get; }
        int ItemId { get; }
        int ItemVersion { get; }
        SyncItemVersionHandlingType VersionHandling { get; }
        string EditWhen { get; }
    }

    public interface NRSyncItemList : INRList<NRSyncItem> { }

    public interface NRSyncPref
    {
        int lUserNum { get; }
        int lSavedSearchId { get; }
        NRSearchItemList SearchItemList { get; }
    }

    public interface NRCheckout2
    {
        string Database { get; set; }
        string DocNumber { get; set; }
        string Version { get; set; }
        string Alias { get; set; }
        string AppName { get; set; }
        string Author { get; set; }
        string CheckoutDate { get; set; }
        string CheckoutPath { get; set; }
        string Comments { get; set; }
        string Description { get; set; }
        string DueDate { get; set; }
        string Location { get; set; }
        string Portable { get; set; }
    }

    public interface NRTypeMap
    {
        string Description { get; }
        string DetectType { get; }
        int DetectValue { get; }
        string TypeAlias { get; }
    }

    public interface NRTypeMapList : INRList<NRTypeMap> { }

    public interface NRDocType2
    {
        string Alias { get; }
        string AppExtension { get; }
        bool AutoDetect { get; }
        string Description { get; }
        string DmsExtension { get; }
        bool Indexable { get; }
    }

    public interface NRDocType2List : INRList<NRDocType2> { }

    public interface NRApplication
    {
        string Alias { get; }
        string Description { get; }
        string Path { get; }
        bool PrimaryApp { get; }
        bool dde { get; }
        string ddeName { get; }
        string ddeOpen { get; }
        string ddeOpenRead { get; }
        string ddePrint1 { get; }
        string ddePrint2 { get; }
        string ddeTopic { get; }
        string odma { get; }
    }

    public interface NRApplicationList : INRList<NRApplication> { }

    public interface NRChangeEvent
    {
        NRChangeEventObjectType objectType { get; }
        NRChangeEventActionType ActionType { get; }
        int objectId { get; }
        int ObjectVersion { get; }
        int RelatedObjectID { get; }
        int RelatedObjectVersion { get; }
        string RelatedObjectDb { get; }
        int TreeID { get; }
    }

    public interface NRChangeEventList : INRList<NRChangeEvent> { }

    public interface NRString
    {
        string Value { get; set; }
    }

    public interface NRStringList : INRList<NRString> { }

    public interface NRLong
    {
        int Value { get; set; }
    }

    public interface NRLongList : INRList<NRLong> { }

    public interface NRDocID
    {
        int DocNum { get; set; }
        int Version { get; set; }
    }

    public interface NRDocIDList : INRList<NRDocID> { }

    public interface NRChangeEventFilterOption
    {
        NRChangeEventFilterOptionType Type { get; set; }
        NRStringList ValueList { get; set; }
    }

    public interface NRChangeEventFilterOptionList : INRList<NRChangeEventFilterOption> { }

    public interface NRChangeEventFilter
    {
        NRChangeEventFilterType Type { get; set; }
        NRChangeEventFilterOptionList OptionList { get; set; }
    }

    public interface NRPreference
    {
        int Sid { get; }
        int IsEnabled { get; }
        string Alias { get; }
    }

    public interface NRPreferenceList : INRList<NRPreference> { }

    public interface NRFormCaption
    {
        int Number { get; }
        string Caption { get; }
    }

    public interface NRFormCaptionList : INRList<NRFormCaption> { }

    public interface IDms2
    {
        int GetChangeEventQueueSize(string database, int objectMask, int actionMask, string queueName, out int size);
    }
}
