// Stand-in for the DMS type library (Com.Jaldenex.WorkSite.weldaVo): interfaces
// Written from the members the project's code calls or implements (part 040 implements many of these).
using System;
using System.Collections;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("weldaVo")]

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
        IManAdditionalProperty Add(string Name, string val);
        int Count { get; }
        IManAdditionalProperty ItemByIndex(int val);
        IManAdditionalProperty ItemByName(string val);
        void Refresh();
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

    public interface IManContents : IManQuery, IManObject, IEnumerable
    {
        bool Contains(IManContent Content);
        bool Overflow { get; }
        void Refresh();
        int Count { get; }
        IManContent ItemByIndex(int Index);
        void RemoveByObject(IManContent ContentToRemove);
        bool IsOperationAllowed(imContentsOp op);
    }

    public interface IManControl : IManObject
    {
        object ActiveXProperties { get; }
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
        IManControl Item(object OneBasedIndex);
    }

    public interface IManCustomAttribute : IManObject
    {
        string Description { get; }
        IManCustomAttributes GetChildList(string SearchCriteria, imSearchAttributeType searchType, imSearchEnabledDisabled EnabledOrDisabled, bool SearchAtBegin);
        string Name { get; }
        IManCustomAttribute Parent { get; }
        imProfileAttributeID Type { get; }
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
        IManAdditionalProperties ConfigurationData { get; }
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
        IManContents Worklist { get; }
        IManFolder Root { get; }
        IManForms Forms { get; }
        IManLaunchMethods NonPrimaryApplications { get; }
        IManLaunchMethods PrimaryApplications { get; }
        IManRoles Roles { get; }
        IManRuleEventTypes RuleEventTypes { get; }
        IManUsers SearchUsers(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin);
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
        string Value { get; set; }
    }

    public interface IManDocument : IManProfiledContent, IManContent, IManObject
    {
        IManDocument CheckInEx(string filename, imCheckinDisposition action, imCheckinOptions options, imHistEvent hevent, string application, string comment, string location, ref object ErrorResults);
        DateTime AccessTime { get; }
        IManAdditionalProperties AdditionalProperties { get; }
        IManUser Author { get; set; }
        IManDocument CheckIn(string filename, imCheckinDisposition action, imCheckinOptions options, ref object ErrorResults);
        bool CheckedOut { get; }
        string CheckoutComment { get; }
        string CheckoutLocation { get; }
        string CheckoutPath { get; set; }
        string Comment { get; set; }
        IManDatabase Database { get; }
        string Description { get; set; }
        DateTime EditDate { get; }
        imAccessRight EffectiveAccess { get; }
        string Extension { get; }
        IManFolders Folders { get; }
        object GetAttributeByID(imProfileAttributeID Attribute);
        object GetAttributeValueByID(imProfileAttributeID Attribute);
        void GetCopy(string Path, imGetCopyOptions options = default(imGetCopyOptions));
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
        new IManDocumentClass SubClass { get; set; }
        imDocumentSubType SubType { get; set; }
        IManDocument Sync(string DocumentPath, imCheckinDisposition HowToCheckIn, DateTime EchoEditDateTime, ref object ErrorResults);
        bool UnlockContent();
        void Update();
        IManProfileUpdateResult UpdateWithResults();
        int Version { get; }
        IManContents Versions { get; }
        IManCustomAttributes CustomAttributes { get; }
        new IManDocumentClass Class { get; set; }
        new IManDocumentType Type { get; set; }
        IManRelatedDocuments RelatedDocuments { get; }
        IManRules Rules { get; }
        IManUser Operator { get; set; }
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
        ManStrings DatabaseNames { get; }
        IManProfileSearchParameters ProfileSearchParameters { get; }
    }

    public interface IManDocumentType : IManObject
    {
        string ApplicationExtension { get; }
        string Description { get; }
        string Name { get; }
        IManLaunchMethod Openmethod { get; }
        IManLaunchMethod Viewmethod { get; }
        IManLaunchMethods OtherApplications { get; }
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
        new IManContent ItemByIndex(int Index);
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
        IManUser Owner { get; set; }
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
        IManFolder Resolve();
        IManObjectType TargetType { get; }
    }

    public interface IManFolders : IManObject, IEnumerable
    {
        void Refresh();
        int Count { get; }
        IManFolder ItemByIndex (int OneBasedIndex);
        bool Overflow { get; set; }
        void Sort (IManObjectSort sorter);
    }

    public interface IManForm : IManObject
    {
        IManControls Controls { get; }
        imFormType Type { get; }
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
        void Clear();
    }

    public interface IManGroups : IManObject, IEnumerable
    {
        IManGroup ItemByName(string Name);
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
        IManLaunchMethod Add();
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
        IManDatabase Database { get; }
        IManDocumentClass SubClass { get; set; }
        IManHistoryList HistoryList { get; }
        IManRules Rules { get; }
        IManSecurity Security { get; }
        IManUser InUseBy { get; }
    }

    public interface IManProfiledFolder : IManObject
    {
        IManSecurity Security { get; }
    }

    public interface IManQuery : IManObject, IEnumerable
    {

    }

    public interface IManRelatedDocuments : IManObject, IEnumerable
    {

    }

    public interface IManRelativeDate : IManObject
    {
        int Value { get; set; }
        bool IsSet { get; set; }
    }

    public interface IManRole : IManObject
    {
        IManRoleSearchProfiles SearchValues { get; }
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
        int Count { get; }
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
        IManDatabases WebDatabases { get; }
    }

    public interface IManSession2 : IManSession, IManObject
    {

    }

    public interface IManSession3 : IManSession2, IManSession, IManObject
    {

    }

    public interface IManSessions : IManObject, IEnumerable
    {
        IManSession Add(string ServerName);
        int Count { get; }
        IManSession ItemByIndex(int Index);
        IManSession ItemByName(string Index);
        void RemoveByName(string Index);
    }

    public interface IManStrings : IManObject, IEnumerable
    {
        bool Contains(string Value);
        void RemoveByString(string Value);
        void Add(string Value);
        void Clear();
        int Count { get; }
        string ItemByIndex(int index);
    }

    public interface IManSubscriptionFolder : IManFolder, IManObject
    {
        new IManFolders SubFolders { get; }
        new IManDatabase Database { get; }
        new IManFolder Parent { get; }
        new IManRules Rules { get; }
        new IManUser Owner { get; set; }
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
        new IManDatabase Database { get; }
        new IManFolder Parent { get; }
        new IManSecurity Security { get; }
        new IManUser Owner { get; set; }
        new void LogEvent(IManRuleEventType evntType, string customData);
        new void MoveTo(IManFolders pDestinationFoldersCollection);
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
        IManDatabase PreferredDatabase { get; }
        IManSecurityTemplates SecurityTemplates { get; }
        imNOS NOS { get; }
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
        void Clear();
    }

    public interface IManUserPreferences : IManObject
    {
        string GetCaptionByID(imPreferenceType preftype);
        void SetVisibleByID(imPreferenceType preftype, bool IsVisible);
        bool GetVisibleByID(imPreferenceType preftype);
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
        IManWorkspaces RecentWorkspaces { get; }
    }

    public interface IManWorkspace : IManFolder, IManObject
    {
        void AddToRecentWorkspaces();
        object GetAttributeByID(imProfileAttributeID AttributeID);
        object GetAttributeValueByID(imProfileAttributeID AttributeID);
        IManProfile Profile { get; }
        new IManSecurity Security { get; }
        new IManUser Owner { get; set; }
    }

    public interface IManWorkspaceSearchParameters : IManFolderSearchParameters, IManObject, IEnumerable
    {
        new void Add(imFolderAttributeID AttributeID, string Value);
        void Clear();
        bool Contains(imFolderAttributeID AttributeID);
        bool Empty { get; }
    }

    public interface IManWorkspaces : IManObject, IEnumerable
    {
        bool Contains(IManFolder Folder);

    }

    public interface INRTAdditionalProperties : IEnumerable
    {

    }

    public interface INRTAdditionalProperty
    {

    }

    public interface INRTAttributeDefinition
    {
        AttributeID AttrID { get; }
        AttributeType Type { get; }
        string Caption { get; }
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
        NRTSessions Sessions { get; }
        object GetObjectByID(string ObjectID);
    }

    public interface INRTDatabase
    {
        string Name { get; }
        INRTSession Session { get; }
        NRTAttributeDefinitions AttributeDefinitions { get; }
        NRTUsers FindUsers(NRTUserParameters SearchCriteria, ref object oflow);
        NRTDocument GetDocument(int Number, int vers);
        IManUsers SearchUsersEx(string SearchCriteria, imSearchAttributeType searchType, bool SearchAtBegin, imNOSType sVal);
        NRTUsers SearchUsersEx(string SearchCriteria, SearchAttributeType searchType, bool SearchAtBegin, NOSType sVal, ref object pSearchStatus);
    }

    public interface INRTDatabase2 : INRTDatabase
    {
        NRTAdditionalProperties ConfigurationData { get; }
        new NRTAttributeDefinitions AttributeDefinitions { get; }
    }

    public interface INRTDatabases : IEnumerable
    {
        INRTDatabase Item(object Index);
    }

    public interface INRTDocument
    {
        string ID { get; }
        string CheckoutPath { get; set; }
        INRTDatabase Database { get; }
        string Description { get; }
        object GetAttributeByID(imProfileAttributeID Attribute);
        object GetAttributeByID(AttributeID Attribute);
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
        NRTDocumentType Item(object Index);
    }

    public interface INRTDocuments : IEnumerable
    {

    }

    public interface INRTFolder
    {
        void AddDocument(INRTDocument Document);
        INRTDatabase Database { get; }
        INRTFolder Parent { get; }
        INRTSecurity Security { get; }
        NRTAdditionalProperties AdditionalProperties { get; }
        NRTRules Rules { get; }
        NRTUser Owner { get; }
    }

    public interface INRTFolder2 : INRTFolder
    {
        INRTDatabase Database { get; }
        INRTFolder Parent { get; }
        INRTSecurity Security { get; }
        NRTAdditionalProperties AdditionalProperties { get; }
        NRTRules Rules { get; }
        NRTUser Owner { get; }
        bool IsContentSearch { get; }
    }

    public interface INRTFolder3 : INRTFolder2, INRTFolder
    {
        new INRTDatabase Database { get; }
        new INRTFolder Parent { get; }
        new INRTSecurity Security { get; }
        new NRTAdditionalProperties AdditionalProperties { get; }
        new NRTRules Rules { get; }
        new NRTUser Owner { get; }
    }

    public interface INRTFolders : IEnumerable
    {

    }

    public interface INRTFolders2 : INRTFolders
    {
        INRTFolder Add2(string name, string desc, SecurityType sec, NRTSearchParameters parms);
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
        IntMode IntegrationMode { get; set; }
    }

    public interface INRTLaunchMethods : IEnumerable
    {
        NRTLaunchMethod Add();
        NRTLaunchMethod Item(object Index);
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
        INRTDatabase Database { get; }
        INRTSecurity Security { get; }
        NRTDocumentClass Class { get; set; }
        NRTDocumentClass SubClass { get; set; }
        NRTDocumentType Type { get; set; }
        NRTEventFolders EventFolders { get; }
        NRTFolders DocumentFolders { get; }
        NRTHistoryList HistoryList { get; }
        NRTRules Rules { get; }
        NRTTaskFolders TaskFolders { get; }
        NRTUser InUseBy { get; }
        NRTUser LastUser { get; }
        NRTUser Owner { get; }
        object GetAttributeByID(AttributeID idx);
        void LogEvent(NRTRuleEventType evntType, string customData);
        void Update(string Path, PageUpdateOptions options, ref object errors);
        void let_Class(NRTDocumentClass cls);
        void let_SubClass(NRTDocumentClass pVal);
        void let_Type(NRTDocumentType pVal);
    }

    public interface INRTPage2 : INRTPage
    {
        INRTDatabase Database { get; }
        INRTSecurity Security { get; }
        NRTDocumentClass Class { get; set; }
        NRTDocumentClass SubClass { get; set; }
        NRTDocumentType Type { get; set; }
        NRTEventFolders EventFolders { get; }
        NRTFolders DocumentFolders { get; }
        NRTHistoryList HistoryList { get; }
        NRTRules Rules { get; }
        NRTTaskFolders TaskFolders { get; }
        NRTUser InUseBy { get; }
        NRTUser LastUser { get; }
        NRTUser Owner { get; }
        new bool IsOperationAllowed(PageOperation TheOperation);
        object GetAttributeByID(AttributeID idx);
        void LogEvent(NRTRuleEventType evntType, string customData);
        void Update(string Path, PageUpdateOptions options, ref object errors);
        void let_Class(NRTDocumentClass cls);
        void let_SubClass(NRTDocumentClass pVal);
        void let_Type(NRTDocumentType pVal);
    }

    public interface INRTReferenceFolders : IEnumerable
    {

    }

    public interface INRTSearchParameter
    {
        AttributeID Attribute { get; }
    }

    public interface INRTSearchParameters : IEnumerable
    {
        NRTSearchParameter Add(AttributeID Attribute, string fieldValue);
    }

    public interface INRTSecurity
    {

    }

    public interface INRTSession
    {
        INRTDMS NRTDMS { get; }
        string Alias { get; }
        bool AllVersions { get; set; }
        bool Connected { get; }
        NRTAttributeSelections DefaultAttributeSelections { get; }
        void Logout();
        string ServerName { get; }
        int Timeout { get; set; }
        NRTDatabases Databases { get; }
        string UserID { get; }
        INRTDatabase PreferredDatabase { get; }
    }

    public interface INRTSession2 : INRTSession
    {
        NRTDatabases Databases { get; }
        INRTDatabase PreferredDatabase { get; }
        NRTAdditionalProperties ConfigurationData { get; }
    }

    public interface INRTSessions : IEnumerable
    {
        int Count { get; }
        INRTSession Item(object Index);
        INRTSession Add(string ServerName, object Before, object After);
    }

    public interface INRTUser
    {
        string ID { get; }
        string Name { get; }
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
    }

    public interface NRTAdditionalProperties : INRTAdditionalProperties, IEnumerable
    {
        int Count { get; }
        NRTAdditionalProperty Item(object Index);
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
        void Clear();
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
        void GetCopy(string Path, GetCopyOptions options);
        bool IsOperationAllowed(DocumentOperation TheOperation);
        NRTDocument CheckInEx(string filename, CheckinDisposition action, CheckinOptions options, HistEvent RecordedEvent, string PerformingApplication, string Comment, string Location, ref object ErrorResults);
    }

    public interface NRTDocumentClass : INRTDocumentClass
    {

    }

    public interface NRTDocumentClasses : IEnumerable
    {

    }

    public interface NRTDocumentType : INRTDocumentType
    {
        string ApplicationExtension { get; }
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
        void Add(HistEvent Activity, int duration, int PagesPrinted, string application, string comment, string location, string CustomString1, string CustomString2, object CustomNumber1, object CustomNumber2, object CustomNumber3);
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
        int Count { get; }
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
    }

    public interface NRTSessions : INRTSessions, IEnumerable
    {
        IManSession Add(string ServerName);
        void Remove(string ServerName);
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

    public interface NRTUserParameters : INRTUserParameters, IEnumerable
    {

    }

    public interface NRTUsers : INRTUsers, IEnumerable
    {
        int Count { get; }
        NRTUser Item(object Index);
    }

    public interface IManProfileError : IManObject
    {
        imProfileAttributeID AttribID { get; }
        imProfileErrorCode ErrorCode { get; }
        string Description { get; }
    }

    public interface IManRoleSearchProfiles : IManObject, IEnumerable
    {

    }

    public interface INRTUserParameters
    {
        void Add(UserAttributeID Attribute, string Value);
    }

    public interface IManRoleSearchProfile : IManObject
    {
        imProfileAttributeID FieldID { get; }
        bool Writeable { get; }
        IManStrings LegalValues { get; }
    }

    public interface IManAttributeSelections : IManObject
    {
        void Clear();
        void Add(imProfileAttributeID AttributeID);
    }

    public interface INRTAttributeSelections
    {
        void Clear();
    }

    public interface INRTDMS3 : INRTDMS
    {
        object GetObjectBySID(string SID);
    }

    public interface NRTDMS3 : INRTDMS3
    {
    }

    public interface NRTSession2 : INRTSession2
    {
    }

    public interface IManContentShortcuts : IManContents, IManObject, IEnumerable
    {
        IManContentShortcut AddNewContentShortcut(IManProfiledContent Target);
    }

    public interface IManSyncPrefs : IManObject
    {
        IManProfileSearchParameters Filter { get; }
        void Refresh();
        void Update();
    }

    public interface IManWorkArea2 : IManWorkArea, IManObject
    {
        IManSyncPrefs SyncPrefs { get; }
    }

    public interface IManWorkArea3 : IManWorkArea2, IManWorkArea, IManObject
    {
        void RefreshSyncInfo();
        IManFolders SyncFolders { get; }
    }

    public interface IManPortableItem : IManObject
    {
        bool MarkedForPortable { get; set; }
    }

    public interface IManPortableItem2 : IManPortableItem, IManObject
    {
        bool IncludeInSynchronization { get; set; }
        bool ExcludeFromSynchronization { get; set; }
    }
}
