// Stand-in for the DMS type library (Com.Jaldenex.WorkSite.weldaVo): interfaces
// Written from the members the project's code calls or implements (part 040 implements many of these).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.WorkSite.weldaVo
{
    public interface IEMFilingRequest : IManObject
    {
        EMClientType ClientType { get; set; }
        string EMFolder { get; set; }
        string EMObjectID { get; set; }
        IManFolder Folder { get; }
        int FolderID { get; set; }
        string Mailbox { get; set; }
        EMOperation Operation { get; set; }
        ManStrings OtherProperties { get; }
        IManProfile Profile { get; }
        EMFilingRequestType RequestType { get; set; }
        int RetryCount { get; set; }
        EMRequestStatus StatusCode { get; set; }
        void Update();
        string UserID { get; set; }
    }

    public interface IEMFilingRequests : IManObject, IEnumerable
    {
        int Count { get; }
        IEMFilingRequest ItemByIndex(int index);
    }

    public interface IEMFolderMapping : IManObject
    {
        EMClientType ClientType { get; set; }
        IManDatabase Database { get; }
        string EMFolder { get; set; }
        bool Enabled { get; set; }
        IManFolder Folder { get; }
        int FolderID { get; set; }
        string FolderName { get; }
        DateTime LastSync { get; }
        string Mailbox { get; set; }
        EMOperation Operation { get; set; }
        ManStrings OtherProperties { get; }
        IManProfile Profile { get; }
        EMFilingRequestType RequestType { get; set; }
        EMFolderMappingStatus StatusCode { get; set; }
        string SyncState { get; set; }
        void Update();
        string UserID { get; set; }
    }

    public interface IEMFolderMappings : IManObject, IEnumerable
    {
        bool ContainsEMFolder(string EMFolder);
        int Count { get; }
        IEMFolderMapping ItemByIndex(int index);
        void Remove(IEMFolderMapping FolderMapping);
    }

    public interface IManAdditionalProperties : IManObject, IEnumerable
    {
        IManAdditionalProperty get_ItemByIndex(int val);
        IManAdditionalProperty Add(string Name, string val);
        int Count { get; }
        IManAdditionalProperty ItemByIndex(int val);
        IManAdditionalProperty ItemByName(string val);
    }

    public interface IManAdditionalProperty : IManObject
    {
        string Name { get; }
        string Value { get; }
    }

    public interface IManAttachments : IManObject, IEnumerable
    {

    }

    public interface IManAttributeDefinition : IManObject
    {
        string Caption { get; }
    }

    public interface IManAttributeDefinitions : IManObject, IEnumerable
    {
        IManAttributeDefinition ItemByID(imProfileAttributeID val);
    }

    public interface IManCancel : IManObject
    {

    }

    public interface IManCheckinResult : IManObject
    {
        int ErrorCode { get; }
        IManProfileErrors ErrorList { get; }
        string ErrorMessage { get; }
        IManDocument Result { get; }
        bool Succeeded { get; }
    }

    public interface IManConnectorFolders : IManObject, IEnumerable
    {

    }

    public interface IManContent : IManObject
    {

    }

    public interface IManContentShortcut : IManObject
    {
        string Description { get; }
        bool Offline { get; }
        IManContent Resolve();
        string TargetDatabaseName { get; }
        IManDocumentType TargetDocumentType { get; }
        int TargetNumber { get; }
        int TargetVersion { get; }
    }

    public interface IManContents : IManObject, IEnumerable
    {
        bool Contains(IManContent Content);
        bool Overflow { get; }
        void Refresh();
        IManContent get_ItemByIndex(int index);
        int Count { get; }
        IManContent ItemByIndex(int Index);
        void RemoveByObject(IManContent ContentToRemove);
    }

    public interface IManControl : IManObject
    {
        int Bottom { get; }
        string Caption { get; }
        int ControlID { get; }
        int Left { get; }
        string ProgID { get; }
        int Right { get; }
        int TabOrder { get; }
        int Top { get; }
        imControlType Type { get; }
    }

    public interface IManControls : IManObject, IEnumerable
    {

    }

    public interface IManCustomAttribute : IManObject
    {
        string Description { get; }
        IManCustomAttributes GetChildList(string SearchCriteria, imSearchAttributeType searchType, imSearchEnabledDisabled EnabledOrDisabled, bool SearchAtBegin);
        string Name { get; }
        IManCustomAttribute Parent { get; }
    }

    public interface IManCustomAttributes : IManObject, IEnumerable
    {
        int Count { get; }
        IManCustomAttribute ItemByIndex(int index);
    }

    public interface IManCustomProperties : IManObject, IEnumerable
    {

    }

    public interface IManDMS : IManObject
    {
        IManDateRange CreateDateRange();
        IManFolderSearchParameters CreateFolderSearchParameters();
        IManProfileSearchParameters CreateProfileSearchParameters();
        IManWorkspaceSearchParameters CreateWorkspaceSearchParameters();
        object GetObjectByID(string ObjectID);
        object GetObjectBySID(string SID);
        IManSessions Sessions { get; }
    }

    public interface IManDMS2 : IManDMS, IManObject
    {
        bool PerformNotification { get; set; }
    }

    public interface IManDMS3 : IManDMS2, IManDMS, IManObject
    {

    }

    public interface IManDatabase : IManObject
    {
        IManCustomAttributes SearchCustomAttributes(string SearchCriteria, imProfileAttributeID tableType, imSearchAttributeType searchType, imSearchEnabledDisabled EnabledOrDisabled, bool SearchAtBegin);
        IManAttributeDefinitions AttributeDefinitions { get; }
        IManAdditionalProperties ConfigurationData { get; }
        IManDocument CreateDocument();
        bool DeleteDocument(int docNumber, int Version);
        IManDocument GetDocument(int Number, int vers);
        IManDocumentType GetDocumentTypeFromPath(string DocumentPath);
        IManFolder GetFolder(int FolderID);
        IManUser GetUser(string userName);
        bool IsOperationAllowed(imDatabaseOperation TheOperation);
        string Name { get; }
        IManDocumentClasses SearchDocumentClasses(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin);
        IManDocumentTypes SearchDocumentTypes(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin);
        IManContents SearchDocuments(IManProfileSearchParameters profparams, bool searchtree);
        IManFolders SearchWorkspaces(IManProfileSearchParameters profparams, IManWorkspaceSearchParameters @params);
        IManSession Session { get; }
    }

    public interface IManDatabase2 : IManDatabase, IManObject
    {

    }

    public interface IManDatabase3 : IManDatabase2, IManDatabase, IManObject
    {

    }

    public interface IManDatabaseEM : IManObject
    {
        IEMFilingRequest CreateFilingRequest();
        IEMFolderMapping CreateFolderMapping();
        IEMFilingRequests EMFilingRequestsForUser(string UserID);
        IEMFolderMapping EMFolderMappingForEMFolder(string EMFolder);
        IEMFolderMappings EMFolderMappings { get; }
        IEMFolderMappings EMFolderMappingsForUser(string UserID);
        void RemoveFolderMapping(IEMFolderMapping FolderMapping);
    }

    public interface IManDatabases : IManObject, IEnumerable
    {
        IManDatabase get_ItemByIndex(int index);
        IManDatabase ItemByName(string Name);
        int Count { get; }
        IManDatabase ItemByIndex( int Index );
    }

    public interface IManDate : IManObject
    {
        bool IsSet { get; }
        DateTime Value { get; set; }
    }

    public interface IManDateRange : IManObject
    {
        IManDate AbsoluteEndDate { get; }
        IManDate AbsoluteStartDate { get; }
        imDateRangeType DateRangeType { get; set; }
        IManRelativeDate RelativeEndDate { get; }
        imGranularity RelativeGranularity { get; set; }
        IManRelativeDate RelativeStartDate { get; }
        string Value { get; }
    }

    public interface IManDocument : IManProfiledContent, IManContent, IManObject
    {
        IManDocument CheckInEx(string filename, imCheckinDisposition action, imCheckinOptions options, imHistEvent hevent, string application, string comment, string location, ref object ErrorResults);
        DateTime AccessTime { get; }
        IManAdditionalProperties AdditionalProperties { get; }
        IManUser Author { get; }
        IManDocument CheckIn(string filename, imCheckinDisposition action, imCheckinOptions options, ref object ErrorResults);
        bool CheckedOut { get; }
        string CheckoutComment { get; }
        string CheckoutLocation { get; }
        string CheckoutPath { get; }
        string Comment { get; set; }
        IManDatabase Database { get; }
        string Description { get; }
        DateTime EditDate { get; }
        imAccessRight EffectiveAccess { get; }
        string Extension { get; }
        IManFolders Folders { get; }
        object GetAttributeByID(imProfileAttributeID Attribute);
        object GetAttributeValueByID(imProfileAttributeID Attribute);
        void GetCopy(string Path, imGetCopyOptions options);
        IManHistoryList HistoryList { get; }
        IManUser InUseBy { get; }
        bool Indexable { get; }
        bool IsLatestVersion { get; }
        bool IsOperationAllowed(imDocumentOperation TheOperation);
        IManUser LastUser { get; }
        IManDocument LatestVersion { get; }
        bool Locked { get; }
        string Name { get; }
        int Number { get; }
        IManProfile Profile { get; }
        void Refresh();
        int RetentionDays { get; }
        IManSecurity Security { get; }
        void SetAttributeByID(imProfileAttributeID Attribute, object pVal);
        int Size { get; }
        IManDocumentClass SubClass { get; }
        imDocumentSubType SubType { get; }
        IManDocument Sync(string DocumentPath, imCheckinDisposition HowToCheckIn, DateTime EchoEditDateTime, ref object ErrorResults);
        bool UnlockContent();
        void Update();
        IManProfileUpdateResult UpdateWithResults();
        int Version { get; }
    }

    public interface IManDocument3 : IManDocument, IManProfiledContent, IManContent, IManObject
    {
        IManCheckinResult CheckInExToFolderAsNewDocumentWithResults(string filename, imCheckinOptions options, IManFolder Folder, imHistEvent hevent, string application, string comment, string location);
    }

    public interface IManDocumentClass : IManObject
    {
        imSecurityType DefaultSecurity { get; }
        string Description { get; }
        IManDocumentClasses GetSubClasses(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin);
        bool SubClassRequired { get; }
        string Name { get; }
    }

    public interface IManDocumentClasses : IManObject, IEnumerable
    {
        IManDocumentClass ItemByName(string Name);
        IManDocumentClass get_ItemByIndex(int index);
    }

    public interface IManDocumentFolder : IManFolder, IManObject
    {

    }

    public interface IManDocumentFolders : IManFolders, IManObject, IEnumerable
    {
        IManDocumentFolder AddNewDocumentFolder(string Name, string Description);
        IManDocumentFolder AddNewDocumentFolderInheriting(string Name, string Description);
    }

    public interface IManDocumentHistory : IManObject
    {

    }

    public interface IManDocumentSearchFolder : IManFolder, IManObject
    {
        IManStrings DatabaseNames { get; }
        IManProfileSearchParameters ProfileSearchParameters { get; }
    }

    public interface IManDocumentType : IManObject
    {
        string ApplicationExtension { get; }
        string Description { get; }
        string Name { get; }
    }

    public interface IManDocumentType2 : IManDocumentType, IManObject
    {

    }

    public interface IManDocumentTypes : IManObject, IEnumerable
    {
        int Count { get; }
        IManDocumentType Item ( object Index );
    }

    public interface IManDocuments : IManContents, IManObject, IEnumerable
    {
        bool Empty { get; }
        IManContent AddDocumentReference(IManDocument Target);
    }

    public interface IManEventFolders : IManObject, IEnumerable
    {

    }

    public interface IManEventSearchParameters : IManObject, IEnumerable
    {

    }

    public interface IManEvents : IManObject, IEnumerable
    {

    }

    public interface IManFavoritesFolder : IManFolder, IManObject
    {

    }

    public interface IManFavoritesFolders : IManObject, IEnumerable
    {

    }

    public interface IManFolder : IManObject
    {
        IManAdditionalProperties AdditionalProperties { get; }
        IManDatabase Database { get; }
        AccessRight EffectiveAccess { get; }
        int FolderID { get; }
        bool IsRootLevelFolder { get; }
        string Name { get; set; }
        IManFolder Parent { get; }
        IManSecurity Security { get; }
        void Update();
        IManWorkspace Workspace { get; }
        string Description { get; set; }
        string FullEmail { get; }
        bool Hidden { get; set; }
        void LogEvent(IManRuleEventType evntType, string customData);
        void MoveTo(IManFolders pDestinationFoldersCollection);
        IManFolders Path { get; }
        void Refresh();
        IManContents Contents { get; }
        IManUser Owner { get; }
        IManRules Rules { get; }
        IManFolders SubFolders { get; }
    }

    public interface IManFolder2 : IManFolder, IManObject
    {

    }

    public interface IManFolderSearchParameter : IManObject
    {
        imFolderAttributeID Attribute { get; }
        string Value { get; }
    }

    public interface IManFolderSearchParameters : IManObject, IEnumerable
    {
        IManFolderSearchParameter Add(imFolderAttributeID attr, string ValueToAdd);
        int Count { get; }
        IManFolderSearchParameter ItemByIndex(int OneBasedIndex);
    }

    public interface IManFolderShortcut : IManObject
    {
        IManDatabase Database { get; }
        string Name { get; }
        bool Offline { get; }
        IManObject Resolve();
        IManObjectType TargetType { get; }
    }

    public interface IManFolders : IManObject, IEnumerable
    {
        int Count { get; }
        IManFolder ItemByIndex (int OneBasedIndex);
        bool Overflow { get; set; }
        void Sort (IManObjectSort sorter);
    }

    public interface IManForm : IManObject
    {

    }

    public interface IManForms : IManObject, IEnumerable
    {

    }

    public interface IManFullTextSearchParameter : IManObject
    {

    }

    public interface IManGroup : IManObject
    {
        string Name { get; }
    }

    public interface IManGroupACL : IManObject
    {
        IManGroup Group { get; }
        imAccessRight Right { get; set; }
    }

    public interface IManGroupACLs : IManObject, IEnumerable
    {
        IManGroupACL Add(string GroupName, imAccessRight Right);
        int Count { get; }
        IManGroupACL ItemByIndex(int index);
    }

    public interface IManGroups : IManObject, IEnumerable
    {

    }

    public interface IManHasLocation : IManObject
    {

    }

    public interface IManHistoryList : IManObject
    {
        void Add(imHistEvent Activity, int duration, int PagesPrinted, string application, string comment, string location, string CustomString1, string CustomString2, object CustomNumber1, object CustomNumber2, object CustomNumber3);
    }

    public interface IManLaunchMethod : IManObject
    {

    }

    public interface IManLaunchMethods : IManObject, IEnumerable
    {

    }

    public interface IManLinkListFolders : IManObject, IEnumerable
    {

    }

    public interface IManLocation : IManObject
    {

    }

    public interface IManMessageFolders : IManObject, IEnumerable
    {

    }

    public interface IManMessageSearchParameters : IManObject, IEnumerable
    {

    }

    public interface IManMessages : IManObject, IEnumerable
    {

    }

    public interface IManNoteFolders : IManObject, IEnumerable
    {

    }

    public interface IManObject
    {
        string ObjectID { get; }
        IManObjectType ObjectType { get; }
    }

    public interface IManObjectSort
    {
        bool Less(IManObject object1, IManObject object2);
    }

    public interface IManObjectType
    {
        imObjectType ObjectType { get; }
        bool SupportsType(imObjectType ObjectTypeEnum);
        IManObjectTypes SupportedTypes { get; }
    }

    public interface IManObjectTypes : IEnumerable
    {
        bool Contains(imObjectType t);
    }

    public interface IManProfile : IManObject
    {
        object GetAttributeByID(imProfileAttributeID Attribute);
        object GetAttributeValueByID(imProfileAttributeID Attribute);
        void SetAttributeByID(imProfileAttributeID Attribute, object pVal);
    }

    public interface IManProfileErrors : IManObject, IEnumerable
    {
        int Count { get; }
        IManProfileError get_ItemByIndex(int index);
    }

    public interface IManProfileSearchParameter : IManObject
    {
        imProfileAttributeID Attribute { get; }
        string Value { get; }
    }

    public interface IManProfileSearchParameters : IManObject, IEnumerable
    {
        IManProfileSearchParameter Add(imProfileAttributeID attr, string ValueToAdd);
        IManFullTextSearchParameter AddFullTextSearch(string ValueToAdd, imFullTextSearchLocation Location);
        void Clear();
        bool Contains(imProfileAttributeID AttributeToTestFor);
        int Count { get; }
        bool Empty { get; }
        IManProfileSearchParameter ItemByAttribute(imProfileAttributeID Attribute);
        IManProfileSearchParameter ItemByIndex(int OneBasedIndex);
        void RemoveByAttribute(imProfileAttributeID Index);
        imSearchEmail SearchEmail { get; set; }
    }

    public interface IManProfileUpdateResult : IManObject
    {
        bool Succeeded { get; }
    }

    public interface IManProfiledContent : IManContent, IManObject
    {
        IManDocumentClass Class { get; set; }
        IManDocumentType Type { get; set; }
    }

    public interface IManProfiledFolder : IManObject
    {

    }

    public interface IManQuery : IManObject
    {

    }

    public interface IManRelatedDocuments : IManObject, IEnumerable
    {

    }

    public interface IManRelativeDate : IManObject
    {
        int Value { get; set; }
    }

    public interface IManRole : IManObject
    {

    }

    public interface IManRoles : IManObject, IEnumerable
    {

    }

    public interface IManRuleEventType : IManObject
    {

    }

    public interface IManRuleEventTypes : IManObject, IEnumerable
    {

    }

    public interface IManRuleHandlers : IManObject, IEnumerable
    {

    }

    public interface IManRules : IManObject, IEnumerable
    {

    }

    public interface IManSearchTermsContainer : IManObject
    {
        ManStrings SearchTerms { get; }
    }

    public interface IManSecurity : IManObject
    {
        imSecurityType DefaultVisibility { get; set; }
        IManGroupACLs GroupACLs { get; }
        bool Inherited { get; set; }
        IManUserACLs UserACLs { get; }
    }

    public interface IManSecurityTemplate : IManObject
    {
        IManSecurity Security { get; }
    }

    public interface IManSecurityTemplates : IManObject, IEnumerable
    {

    }

    public interface IManSession : IManObject
    {
        IManFolders SearchWorkspaces(IManStrings Databases, IManProfileSearchParameters ProfileParameters, IManWorkspaceSearchParameters WorkspaceParameters);
        string Alias { get; }
        bool AllVersions { get; set; }
        IManAdditionalProperties ConfigurationData { get; }
        bool Connected { get; }
        IManDMS DMS { get; }
        IManDatabases Databases { get; }
        void Logout();
        int MaxRowsForSearch { get; set; }
        int MaxRowsNonSearch { get; set; }
        string Password { get; }
        IManDatabase PreferredDatabase { get; }
        IManContents SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree);
        string ServerName { get; }
        bool SetOCRCompareFilter { get; set; }
        int Timeout { get; set; }
        void TrustedLogin();
        string UserID { get; }
        IManWorkArea WorkArea { get; }
    }

    public interface IManSession2 : IManSession, IManObject
    {

    }

    public interface IManSession3 : IManSession2, IManSession, IManObject
    {

    }

    public interface IManSessions : IManObject, IEnumerable
    {
        IManSession get_ItemByIndex(int index);
        IManSession Add(string ServerName);
        int Count { get; }
        IManSession ItemByIndex(int Index);
        IManSession ItemByName(string Index);
        void RemoveByName(string Index);
    }

    public interface IManStrings : IManObject, IEnumerable
    {
        void Add(string Value);
        void Clear();
        int Count { get; }
        string ItemByIndex(int index);
    }

    public interface IManSubscriptionFolder : IManObject
    {
        IManFolders SubFolders { get; }
    }

    public interface IManSubscriptionFolderSearchParameters : IManObject, IEnumerable
    {

    }

    public interface IManSubscriptionFolders : IManObject, IEnumerable
    {

    }

    public interface IManSyncResult : IManObject
    {

    }

    public interface IManTab : IManFolder, IManHasLocation, IManObject
    {

    }

    public interface IManTabContents : IManObject, IEnumerable
    {

    }

    public interface IManTabs : IManObject, IEnumerable
    {

    }

    public interface IManTaskFolders : IManObject, IEnumerable
    {

    }

    public interface IManTaskSearchParameters : IManObject, IEnumerable
    {

    }

    public interface IManTasks : IManObject, IEnumerable
    {

    }

    public interface IManUser : IManObject
    {
        IManSecurityTemplate DefaultSecurityTemplate { get; }
        string FullName { get; }
        IManGroups Groups { get; }
        bool LoginEnabled { get; }
        string Name { get; }
        IManRole Role { get; }
    }

    public interface IManUserACL : IManObject
    {
        IManUser User { get; }
        imAccessRight Right { get; set; }
    }

    public interface IManUserACLs : IManObject, IEnumerable
    {
        IManUserACL Add(string UserName, imAccessRight Right);
        int Count { get; }
        IManUserACL ItemByIndex(int index);
    }

    public interface IManUserPreferences : IManObject, IEnumerable
    {
        string GetCaptionByID(imPreferenceType preftype);
        void SetVisibleByID(imPreferenceType preftype, bool IsVisible);
    }

    public interface IManUsers : IManObject, IEnumerable
    {
        int Count { get; }
        IManUser ItemByIndex(int val);
    }

    public interface IManWorkArea : IManObject
    {
        IManFolders SearchProfiledFolders(IManStrings Databases, IManProfileSearchParameters ProfileParameters, IManFolderSearchParameters FolderParameters);
        IManContents CheckedOutList { get; }
        IManFavoritesFolder FavoritesFolder { get; }
        IManContents SearchDocuments(ManStrings dblist, IManProfileSearchParameters profparams, bool searchtree);
        IManFolders SearchFolders(ManStrings dblist, IManFolderSearchParameters parameters);
        IManSubscriptionFolder SubscriptionFolder { get; }
        IManUserPreferences UserPreferences { get; }
        IManContents Worklist { get; }
    }

    public interface IManWorkspace : IManFolder, IManObject
    {
        void AddToRecentWorkspaces();
        object GetAttributeByID(imProfileAttributeID AttributeID);
        object GetAttributeValueByID(imProfileAttributeID AttributeID);
        IManProfile Profile { get; }
    }

    public interface IManWorkspaceSearchParameters : IManObject, IEnumerable
    {
        void Add(imFolderAttributeID AttributeID, string Value);
        void Clear();
        bool Contains(imFolderAttributeID AttributeID);
        int Count { get; }
        bool Empty { get; }
        IManFolderSearchParameter ItemByIndex(int index);
    }

    public interface IManWorkspaces : IManObject, IEnumerable
    {

    }

    public interface INRTAdditionalProperties : IEnumerable
    {

    }

    public interface INRTAdditionalProperty
    {

    }

    public interface INRTAttributeDefinition
    {

    }

    public interface INRTAttributeDefinitions : IEnumerable
    {
        NRTAttributeDefinition Item(object Index);
    }

    public interface INRTCacheCheckpoint
    {

    }

    public interface INRTControl
    {
        int ControlID { get; }
    }

    public interface INRTControls : IEnumerable
    {

    }

    public interface INRTCustomAttribute
    {
        string Description { get; }
        object Name { get; }
    }

    public interface INRTDMS
    {
        INRTUserParameters CreateUserParameters();
        object Sessions { get; }
        object GetObjectByID(string ObjectID);
    }

    public interface INRTDatabase
    {
        string Name { get; }
        object Session { get; }
        NRTAttributeDefinitions AttributeDefinitions { get; }
        NRTUsers FindUsers(NRTUserParameters SearchCriteria, ref object oflow);
        NRTDocument GetDocument(int Number, int vers);
        IManUsers SearchUsersEx(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin, imNOSType sVal);
    }

    public interface INRTDatabase2 : INRTDatabase
    {
        NRTAdditionalProperties ConfigurationData { get; }
    }

    public interface INRTDatabases : IEnumerable
    {

    }

    public interface INRTDocument
    {
        string ID { get; }
        string CheckoutPath { get; set; }
        INRTDatabase Database { get; }
        string Description { get; }
        object GetAttributeByID(imProfileAttributeID Attribute);
        NRTUser LastUser { get; }
        NRTDocument LatestVersion { get; }
        int Number { get; }
        void Refresh();
        bool RelateDocument(int docnum, string comments);
        int Version { get; }
    }

    public interface INRTDocumentClass
    {

    }

    public interface INRTDocumentType
    {
        string Name { get; }
    }

    public interface INRTDocumentTypes : IEnumerable
    {

    }

    public interface INRTDocuments : IEnumerable
    {

    }

    public interface INRTFolder
    {
        void AddDocument(INRTDocument Document);
    }

    public interface INRTFolder2 : INRTFolder
    {

    }

    public interface INRTFolder3 : INRTFolder2, INRTFolder
    {

    }

    public interface INRTFolders : IEnumerable
    {

    }

    public interface INRTFolders2 : INRTFolders
    {

    }

    public interface INRTIssueFolders : IEnumerable
    {

    }

    public interface INRTIssueParameters : IEnumerable
    {

    }

    public interface INRTIssues : IEnumerable
    {

    }

    public interface INRTLaunchMethod
    {

    }

    public interface INRTLaunchMethods : IEnumerable
    {

    }

    public interface INRTLinkFolders : IEnumerable
    {

    }

    public interface INRTLinkParameters : IEnumerable
    {

    }

    public interface INRTLinks : IEnumerable
    {

    }

    public interface INRTPage
    {
        bool IsOperationAllowed(PageOperation TheOperation);
    }

    public interface INRTPage2 : INRTPage
    {

    }

    public interface INRTReferenceFolders : IEnumerable
    {

    }

    public interface INRTSearchParameter
    {

    }

    public interface INRTSearchParameters : IEnumerable
    {

    }

    public interface INRTSecurity
    {

    }

    public interface INRTSession
    {
        string Alias { get; }
        bool AllVersions { get; set; }
        bool Connected { get; }
        NRTAttributeSelections DefaultAttributeSelections { get; }
        void Logout();
        string ServerName { get; }
        int Timeout { get; set; }
    }

    public interface INRTSession2 : INRTSession
    {
        NRTDatabases Databases { get; }
        INRTDatabase PreferredDatabase { get; }
    }

    public interface INRTSessions : IEnumerable
    {
        int Count { get; }
        INRTSession Item(object Index);
    }

    public interface INRTUser
    {
        string ID { get; }
    }

    public interface INRTUsers : IEnumerable
    {

    }

    [ComImport, Guid("d7e3237c-db1d-3a37-1c6d-4d6ddce4fbcf"), CoClass(typeof(ManDMSClass))]
    public interface ManDMS : IManDMS
    {

    }

    [ComImport, Guid("5083dbd9-37e1-982e-b9e2-88ac6eccff48"), CoClass(typeof(ManStringsClass))]
    public interface ManStrings : IManStrings
    {
        bool Empty { get; }
        bool Contains( string Targetstring );
    }

    public interface NRTAdditionalProperties : INRTAdditionalProperties, IEnumerable
    {

    }

    public interface NRTAdditionalProperty : INRTAdditionalProperty
    {
        string Value { get; }
    }

    public interface NRTAttributeDefinition : INRTAttributeDefinition
    {

    }

    public interface NRTAttributeDefinitions : INRTAttributeDefinitions, IEnumerable
    {

    }

    public interface NRTAttributeSelections : IEnumerable
    {

    }

    public interface NRTControl : INRTControl
    {

    }

    public interface NRTControls : INRTControls, IEnumerable
    {

    }

    public interface NRTCustomAttribute : INRTCustomAttribute
    {

    }

    public interface NRTCustomAttributes : IEnumerable
    {

    }

    public interface NRTDMS : INRTDMS
    {

    }

    public interface NRTDatabase : INRTDatabase
    {

    }

    public interface NRTDatabases : INRTDatabases, IEnumerable
    {

    }

    public interface NRTDiscussionFolders : IEnumerable
    {

    }

    public interface NRTDiscussionParameters : IEnumerable
    {

    }

    public interface NRTDocument : INRTDocument
    {
        bool CheckedOut { get; }
        string CheckoutComment { get; }
        string Comment { get; }
        string Extension { get; }
        void GetCopy(string Path, imGetCopyOptions options);
        NRTHistoryList HistoryList { get; }
        NRTUser InUseBy { get; }
        bool Indexable { get; }
        bool IsLatestVersion { get; }
        bool IsOperationAllowed(imDocumentOperation TheOperation);
        string Name { get; }
        void SetAttributeValueByID(AttributeID AttributeNumber, object NewValue);
        int Size { get; }
        NRTDocumentType Type { get; }
        void UpdateProfile(ref object errs);
    }

    public interface NRTDocumentClass : INRTDocumentClass
    {

    }

    public interface NRTDocumentClasses : IEnumerable
    {

    }

    public interface NRTDocumentType : INRTDocumentType
    {

    }

    public interface NRTDocumentTypes : INRTDocumentTypes, IEnumerable
    {

    }

    public interface NRTDocuments : INRTDocuments, IEnumerable
    {

    }

    public interface NRTEventFolders : IEnumerable
    {

    }

    public interface NRTEventHandlers : IEnumerable
    {

    }

    public interface NRTEventParameters : IEnumerable
    {

    }

    public interface NRTEvents : IEnumerable
    {

    }

    public interface NRTFolder : INRTFolder
    {

    }

    public interface NRTFolders : INRTFolders, IEnumerable
    {

    }

    public interface NRTForm
    {

    }

    public interface NRTForms : IEnumerable
    {

    }

    public interface NRTGroups : IEnumerable
    {

    }

    public interface NRTHistoryList
    {

    }

    public interface NRTLaunchMethod : INRTLaunchMethod
    {

    }

    public interface NRTLaunchMethods : INRTLaunchMethods, IEnumerable
    {

    }

    public interface NRTMessages : IEnumerable
    {

    }

    public interface NRTPages : IEnumerable
    {

    }

    public interface NRTPerformanceSnapshot
    {

    }

    public interface NRTRole
    {

    }

    public interface NRTRoles : IEnumerable
    {

    }

    public interface NRTRuleEventType
    {

    }

    public interface NRTRuleEventTypes : IEnumerable
    {

    }

    public interface NRTRules : IEnumerable
    {

    }

    public interface NRTSearchParameter : INRTSearchParameter
    {

    }

    public interface NRTSearchParameters : INRTSearchParameters, IEnumerable
    {

    }

    public interface NRTSecurityTemplate
    {

    }

    public interface NRTSecurityTemplates : IEnumerable
    {

    }

    public interface NRTSession : INRTSession
    {
        NRTDatabases Databases { get; }
        string UserID { get; }
    }

    public interface NRTSessions : INRTSessions, IEnumerable
    {
        IManSession Add(string ServerName);
    }

    public interface NRTTaskFolders : IEnumerable
    {

    }

    public interface NRTTaskParameters : IEnumerable
    {

    }

    public interface NRTTasks : IEnumerable
    {

    }

    public interface NRTUser : INRTUser
    {
        bool HasPreferredDatabase { get; }
        string Name { get; }
        INRTDatabase PreferredDatabase { get; }
    }

    public interface NRTUserParameters : IEnumerable
    {

    }

    public interface NRTUsers : INRTUsers, IEnumerable
    {
        int Count { get; }
        NRTUser Item(object Index);
    }

    public interface IManProfileError : IManObject
    {

    }

    public interface IManRoleSearchProfiles : IManObject, IEnumerable
    {

    }

    public interface INRTUserParameters
    {

    }
}
