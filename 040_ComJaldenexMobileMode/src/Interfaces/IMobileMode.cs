/*
 * Declares the COM-facing contract for offline work: enums for object kinds, progress states and
 * sync task kinds, plus interfaces for documents, folders, workspaces, sessions, search-parameter
 * collections, launch methods, progress reporting and the sync controller. Each type carries a
 * fixed Guid, so COM clients bind to the same identity across builds, and several are also marked
 * ComVisible. The enums give more than one name to the same number, so values written under either
 * naming scheme compare equal with no conversion. Sync is driven through IOSSync, while
 * IOSProgress, IOSProgressGroup and IOSProgressCallback report per-group status and task counts
 * identified by an integer group ID.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode.Interfaces
{
  /// <summary>
  /// Numbering starts at Unknown = -1, so WorkSpace is 0 and each later member counts up to
  /// CategoryUnderFavorites at 10; the OBJ_ names reuse those numbers, e.g. OBJ_FOLDER and Folder
  /// are both 5. Because two names share each value, Enum.ToString on such a value may return
  /// either name, so the text form should not be stored or compared.
  /// </summary>
  [Guid("01A55497-1849-4c6e-B053-F914E7058FCC")]
  [ComVisible(true)]
  public enum OSObjectType
  {
    /// <summary>
    /// A negative marker keeps the unset value outside the 0 to 10 range of real kinds.
    /// </summary>
    Unknown = -1,
    WorkSpace,
    MyMatters,
    MyFavorites,
    Category,
    Tab,
    Folder,
    DocumentWorkist,
    CheckedOutDocuments,
    SearchFolder,
    SubscribedMyMatters,
    CategoryUnderFavorites,
    // The names the sync progress dialog (022 SyncDetailsForm, SynchronizationHandler) uses for the same values.
    OBJ_NULL = Unknown, OBJ_ROOT = WorkSpace, OBJ_WORKSPACE = MyMatters, OBJ_FAVORITE = MyFavorites, OBJ_CATEGORY = Category,
    OBJ_TAB = Tab, OBJ_FOLDER = Folder, OBJ_WORKLIST = DocumentWorkist, OBJ_CHECKOUTLIST = CheckedOutDocuments,
    /// <summary>
    /// The pairing is by value, not by similar wording: OBJ_WORKSPACE above is MyMatters (2), not
    /// WorkSpace (0), and OBJ_WORKAREA is SubscribedMyMatters (9).
    /// </summary>
    OBJ_SEARCH_FOLDER = SearchFolder, OBJ_WORKAREA = SubscribedMyMatters, OBJ_PEROPLE_CATETORY = CategoryUnderFavorites,
  }

  /// <summary>
  /// Values run Error -1, Waiting 0, Starting 1, Synchronizing 2, Finishing 3, Cancelled 4,
  /// Finished 5, Paused 6. Paused sits after Finished, so a numeric test such as status &gt;=
  /// Finished also matches Paused.
  /// </summary>
  [Guid("AACA329C-3D30-47dd-99C3-A0142FD205E9")]
  [ComVisible(true)]
  public enum OSProgressStatus
  {
    /// <summary>
    /// Being negative, Error sorts below every waiting, active or ending state.
    /// </summary>
    Error = -1,
    Waiting = 0,
    Starting,
    Synchronizing,
    Finishing,
    Cancelled,
    Finished,
    Paused,

    // other names callers use for the states above
    PENDING = Waiting,
    ONGOING = Synchronizing,
    /// <summary>
    /// DONE is 5 and FAILED is -1; Starting, Finishing and Paused have no second name.
    /// </summary>
    DONE = Finished,
    FAILED = Error,
    CANCELED = Cancelled
  }


  /// <summary>
  /// DocTypes is 0 and each member counts up to PostHocPaths at 15; the aliases fold onto those
  /// values, some several to one. A switch over this type may carry only one case label per value,
  /// so labels for two aliases of the same value, such as Folder and DocWorkspace, will not compile
  /// together.
  /// </summary>
  [Guid("146B53B0-B149-4710-BC20-CE890968C081")]
  [ComVisible(true)]
  public enum SyncTaskType
  {
    Unknown = -1,   // Not a sync task type
    DocTypes = 0,   // Document Class Profile Info (Formerly FormDefinitions)
    /// <summary>
    /// Keeping this slot at 1 holds Applications and every later member at their current numbers;
    /// removing it would shift them all down by one.
    /// </summary>
    TypeMaps,    // Obsolete
    Applications,   // Applications/Launch Methods
    CheckedOutDocuments,
    DocumentWorklist,
    MyFavorites,
    MyMatters,
    SubMyMatters,
    Folder,
    Document,       // Document with Profile Info
    DocumentChunk,  // Chunk of document
    EventQueueConsumption,
    Cleanup,
    ConflictDiscovery,
    Seed,
    /// <summary>
    /// This is the highest distinct task value, 15.
    /// </summary>
    PostHocPaths,

    // the sync engine's other names for the kinds above (the last one is PostHocPaths again, so NumTaskTypes stays 16)
    FullSync = Seed,
    /// <summary>
    /// DocContent is Document (9), the whole document with profile, not DocumentChunk (10).
    /// </summary>
    DocContent = Document,
    DocWorkspace = Folder,
    /// <summary>
    /// DocWorkspace and IncludeLocalFolderContents both equal Folder (8), so a value of 8 cannot
    /// tell which name was meant.
    /// </summary>
    IncludeLocalFolderContents = Folder,
    ItemList = DocumentWorklist,
    ItemListCheckout = CheckedOutDocuments,
    ItemListCheckedout = CheckedOutDocuments,
    Replay = EventQueueConsumption,
    UpdateInclusionPath = PostHocPaths,
    UpdateMainItemsOnDiff = PostHocPaths,
    /// <summary>
    /// Any value from DocTypes (0) through PostHocPaths (15) indexes an array of this length;
    /// Unknown (-1) does not.
    /// </summary>
    NumTaskTypes
  }

  /// <summary>
  /// Extends both IOSContent and IOSObject, so a document can be passed wherever either is
  /// expected.
  /// </summary>
  [Guid("9CAD6039-09F8-488e-8A27-32093273535C")]
  public interface IOSDocument : IOSContent, IOSObject
  {
    /// <summary>
    /// The default option is compiled into each C# caller that omits it, so changing it here
    /// affects only callers that are rebuilt.
    /// </summary>
    void GetCopy(String Path, imGetCopyOptions options = imGetCopyOptions.imGetCopyBackedUpIfNecessary);
    IOSDatabase Database { get; }
    IOSProfile Profile { get; }
    EffectiveAccess EffectiveAccess { get; }
    void Update();
    int Number { get; }
    int Version { get; }
    int Size { get; }
    DateTime EditDate { get; }
    DateTime CreationDate { get; }
    String LastUser { get; }
    string Extension { get; }
    int RetentionDays { get; }
    string Description { get; set; }
    string Name { get; set; }
    string Author { get; set; }
    string Operator { get; set; }
    string Comment { get; set; }
    DateTime EditProfileTime { get; }
    object GetAttributeValueByID(imProfileAttributeID attrid);
    void SetAttributeByID(imProfileAttributeID attrid, object Value);

    int OffsiteSID { get; }  // Current coordinated offsite SID 
    void Discard();
    bool LocallyCreated { get; }
    DateTime OriginalEditDate { get; }
    /// <summary>
    /// Only a setter is declared, so callers can flag the document through this interface but
    /// cannot read the flag back.
    /// </summary>
    bool ModifiedInOffsite { set; }
  }

  [Guid("84B5AC1A-889D-4020-9739-7AA039842AA5")]
  public interface IOSFolderSearchParameter
  {
    imFolderAttributeID Attribute { get; }
    string Value { get; set; }
  }

  /// <summary>
  /// Entries are keyed by folder attribute: Add pairs an attribute with a value, and
  /// ItemByAttribute, Contains and RemoveByAttribute address entries by that same key.
  /// </summary>
  [Guid("6AED0A34-E31B-486a-A1B8-BB20FCB36A1D")]
  public interface IOSFolderSearchParameters
  {
    int Count { get; }
    bool Empty { get; }
    IOSFolderSearchParameter ItemByAttribute(imFolderAttributeID attrid);
    IOSFolderSearchParameter ItemByIndex(int index);
    bool Overflow { get; }
    void RemoveByAttribute(imFolderAttributeID attrid);
    void RemoveByObject(IOSFolderSearchParameter param);
    bool Contains(imFolderAttributeID attrid);
    void Clear();
    IOSFolderSearchParameter Add(imFolderAttributeID attrid, string ValueToAdd);
  }

  [Guid("9F637DE3-07E3-4ba0-91F5-3E55136E20EC")]
  public interface IOSPortable
  {
    /// <summary>
    /// Dispatch ID 0 makes IsPortable the default member for late-bound COM callers.
    /// </summary>
    [DispId(0)]
    bool IsPortable();
  }

  [Guid("F8055AB5-7D0F-4f39-94A2-887D9AF13270")]
  public interface IOSProfileSearchParameter
  {
    imProfileAttributeID Attribute { get; }
    string Value { get; set; }
  }

  /// <summary>
  /// Same shape as the folder parameter collection, but keyed by profile attribute.
  /// </summary>
  [Guid("B71E2D7C-E47F-42d0-81C3-51E1DBC04BBF")]
  public interface IOSProfileSearchParameters
  {
    int Count { get; }
    bool Empty { get; }
    IOSProfileSearchParameter ItemByAttribute(imProfileAttributeID attrid);
    IOSProfileSearchParameter ItemByIndex(int index);
    bool Overflow { get; }
    void RemoveByAttribute(imProfileAttributeID attrid);
    void RemoveByObject(IOSProfileSearchParameter param);
    bool Contains(imProfileAttributeID attrid);
    void Clear();
    IOSProfileSearchParameter Add(imProfileAttributeID attrid, string ValueToAdd);
  }

  [Guid("D6380B6F-1A18-485c-9B87-61FD233A051A")]
  public interface IOSLaunchMethod
  {
    string Name { get; set; }
    string Path { get; set; }
    bool UseDDE { get; set; }
    string DDEName { get; set; }
    string DDETopic { get; set; }
    string DDEOpen { get; set; }
    string DDEOpenReadOnly { get; set; }
    string DDEPrint { get; set; }
    string DDEPrintAndExit { get; set; }
    imIntMode IntegrationMode { get; set; }
    string Description { get; set; }
    string ID { get; }
  }

  [Guid("5A09CD5B-02B7-4bea-9AA3-4B4B203744EF")]
  public interface IOSLaunchMethods : System.Collections.IEnumerable
  {
    IOSLaunchMethod ItemByID(String name);
    IOSLaunchMethod ItemByIndex(int OneBasedIndex);
    int Count { get; }
    bool Empty { get; }
    bool Overflow { get; }
    bool CanContain(imObjectType objectttype);
    bool Contains(IOSLaunchMethod lm);
    void Clear();
    void Remove(IOSLaunchMethod lm);
    /// <summary>
    /// Add takes no arguments and returns the new entry, so its name, path and DDE settings are
    /// filled in afterward through the IOSLaunchMethod setters; its ID has only a getter.
    /// </summary>
    IOSLaunchMethod Add();
  }

  [Guid("D1FFE5E7-4043-4da8-B600-CE7CF6FDE77F")]
  public interface IOSFolders : IEnumerable
  {
    IOSFolder ItemByIndex(int OneBasedIndex);
    int Count { get; }
    bool Empty { get; }
    bool Overflow { get; }
    bool CanContain(imObjectType objectttype);
    bool Contains(IOSFolder folder);
    bool IsOperationAllowed(imFoldersOp op);
  }

  [Guid("FB3FADB5-8AD9-4cef-B3DD-51C26296B4BD")]
  public interface IOSFolder
  {
    IOSContents Contents { get; }
    IOSFolders SubFolders { get; }
    IOSDatabase Database { get; }
    string Description { get; }
    string EmailPrefix { get; }
    int FolderID { get; }
    bool IsRootLevelFolder { get; }
    string Name { get; }
    IOSUser Owner { get; set; }
    IOSWorkspace Workspace { get; }
    IOSFolder Parent { get; }
    string View { get; }
    EffectiveAccess EffectiveAccess { get; }
    bool Hidden { get; }
    bool IsOperationAllowed(imFolderOp operation);
    string Path { get; }
    bool IsRoot { get; }
  }

  [Guid("D3E54C9D-A76F-41cf-B71B-4A103D89DFA8")]
  public interface IOSUserPreferences
  {
    bool GetModifiableByID(imPreferenceType preftype);
    string GetCaptionByID(imPreferenceType preftype);
    void SetCaptionByID(imPreferenceType preftype, string cap);
    bool GetVisibleByID(imPreferenceType preftype);
    void SetVisibleByID(imPreferenceType preftype, bool IsVisible);
    string WorkAreaCaption { get; set; }
  }

  /// <summary>
  /// SearchFolders takes the imported ManStrings and IManFolderSearchParameters types rather than
  /// IOSStrings and IOSFolderSearchParameters, so callers must build those types.
  /// </summary>
  [Guid("784FAB26-DFEF-4a2d-BEBF-82C2B0C70A98")]
  public interface IOSWorkArea2 : IOSWorkArea
  {
    IOSFolders SearchFolders(ManStrings dblist, IManFolderSearchParameters parameters);
  }

  [Guid("1BC25529-E94A-40f4-A60F-EEB876254059")]
  public interface IOSWorkArea
  {
    /// <summary>
    /// The database names are passed as an IOSStrings list, and the search criteria as profile
    /// attribute and value pairs.
    /// </summary>
    IOSContents SearchDocuments(IOSStrings DatabaseNames, IOSProfileSearchParameters SearchParameters);
    IOSContents Worklist { get; }
    IOSContents CheckedOutList { get; }
    IOSUserPreferences UserPreferences { get; }
    bool Available { get; }
    IOSContents ModifiedDocuments { get; }
  }

  [Guid("219F6038-FD04-4d79-A332-155E7D8890B4")]
  public interface IOSSessions : IEnumerable
  {
    IOSSession ItemByIndex(int OneBasedIndex);
    IOSSession ItemByName(String SessionName);
    int Count { get; }
    bool Empty { get; }
  }

  [Guid("3650FB1E-AEFD-4492-A04B-39A4EA25D12E")]
  public interface IOSSession
  {
    string Alias { get; set; }
    bool AllVersions { get; set; }
    bool Connected { get; }
    IOSDatabases Databases { get; }
    IOSDMS DMS { get; }
    IOSDatabase PreferredDatabase { get; }
    String ServerName { get; }
    String UserID { get; }
    String ObjectID { get; }
    IOSWorkArea WorkArea { get; }
    int MaxRows { get; set; }
  }

  /// <summary>
  /// Adds PreviouslySynced on top of IOSSession; callers holding an IOSSession must cast to this
  /// interface to read it.
  /// </summary>
  [Guid("55D40F14-8288-4add-AAB8-E3329A58C488")]
  public interface IOSSession2 : IOSSession
  {
    bool PreviouslySynced { get; }
  }

  [Guid("78D937B5-6570-4db9-B06B-46747C87E10E")]
  public interface IOSForm
  {
    int FormID { get; }
    imFormType FormType { get; }
    string Caption { get; }
    int X { get; }
    int Y { get; }
    int Width { get; }
    int Height { get; }
    IOSControls Controls { get; }
  }

  [Guid("EF5E0ACF-5E1D-4360-BC06-6C0ACF52C2BE")]
  public interface IOSForms : IEnumerable
  {
    IOSForm Item(imFormType formType);
    int Count { get; }
    bool Empty { get; }
  }

  [Guid("B9A3162F-5097-449f-9706-34544F13D949")]
  public interface IOSStrings : IEnumerable
  {
    int Count { get; }
    bool Empty { get; }
    string ItemByIndex(int OneBasedIndex);
    bool Overflow { get; }
    void Clear();
    bool Contains(string TargetString);
    void RemoveByIndex(int OneBasedIndex);
    void RemoveByString(string TargetString);
    void Add(string TargetString);
  }

  [Guid("6C76BFC3-FD94-421e-8EF3-6C8537DC0A8D")]
  public interface IOSUsers : IEnumerable
  {
    IOSUser ItemByID(string UserID);
    IOSUser ItemByIndex(int OneBasedIndex);
    int Count { get; }
    bool Empty { get; }
    bool Overflow { get; }
    bool CanContain(imObjectType objectttype);
    bool Contains(IOSUser user);
  }

  [Guid("17322EE8-0605-48e6-9DEA-921267FC051B")]
  [ComVisible(true)]
  public interface IOSUser
  {
    string Name { get; }
  }

  /// <summary>
  /// Exposes overall task counts, and per-group detail through GetGroupByID or by enumerating
  /// GetProgressGroups.
  /// </summary>
  [Guid("CD661AB6-4A00-4dbd-AC56-3F79B4E54527")]
  [ComVisible(true)]
  public interface IOSProgress
  {
    OSProgressStatus Status { get; }
    int TasksDone { get; }
    int TasksTotal { get; }
    int GroupID { get; }
    string CurrentGroupName { get; }
    IOSProgressGroup GetGroupByID(int GroupID_);
    System.Collections.IEnumerable GetProgressGroups();
  }

  /// <summary>
  /// Most members report their outcome as a bool instead of throwing through COM. The syncNow
  /// overloads narrow the scope step by step: task type, then database name, then item id, then
  /// version.
  /// </summary>
  [Guid("922CC86A-B8C7-4797-8A17-1A12C675A79C")]
  [ComVisible(true)]
  public interface IOSSync
  {
    bool isAnotherSyncInProgress();
    bool resetSyncInProgress();
    bool discardState();
    bool startSyncLoop(IOSSynchronizeCallback callback_);
    bool stopSyncLoop();
    bool isActivelySynchronizing();
    System.Collections.IEnumerable getConflicts();
    bool resolveConflict(IOSDocumentConflict conflict_, int newDocnum_, int newVersion_, DateTime newEditDate_);
    bool syncNow();
    bool syncNow(SyncTaskType type_);
    bool syncNow(SyncTaskType type_, string strDatabaseName_);
    bool syncNow(SyncTaskType type_, string strDatabaseName_, int id_);
    bool syncNow(SyncTaskType type_, string strDatabaseName_, int id_, int version_);
    string getErrorOutput();
    int getPercentageDone();
    bool mayDeleteRepository();
    bool deleteRepository(bool bForce_);
    bool isSufficientDiskSpaceAvailable();
    bool refreshConflict(IOSDocumentConflict conflict_);
    /// <summary>
    /// This overload takes the same arguments as the first resolveConflict plus a description
    /// string.
    /// </summary>
    bool resolveConflict(IOSDocumentConflict conflict_, int newDocnum_, int newVersion_, DateTime newEditDate_, string strDesc_);
    System.Collections.IEnumerable getAllConflicts();
  }

  [Guid("5A4CF4EA-2135-4fb0-9AE1-42DE6E23E09C")]
  [ComVisible(true)]
  public interface IOSProgressCallback
  {
    void OnPriorityChange();
    /// <summary>
    /// Status and counts arrive keyed by an integer group ID, which IOSProgress.GetGroupByID
    /// accepts.
    /// </summary>
    void OnStatusChange(int GroupID_, OSProgressStatus NewStatus_);
    void OnProgress(int GroupID_, int NewTasksDone_, int NewTasksTotal_);
  }

  [Guid("F8A77633-822A-43d2-86C3-6BBE7F79A808")]
  [ComVisible(true)]
  public interface IOSProgressGroup
  {
    OSProgressStatus Status { get; }
    int TasksDone { get; }
    int TasksTotal { get; }
    string GroupName { get; }
    int Priority { get; }
    int GroupID { get; }
    /// <summary>
    /// Declared as int rather than OSObjectType; a caller must cast it to use it as that enum.
    /// </summary>
    int ObjectType { get; }
    void MovePriorityUp();
    void MovePriorityDown();
    void Cancel();
  }

  [Guid("EA07E007-E2E8-4A07-AB8F-E6ED5A2D1C0A")]
  [ComVisible(true)]
  public interface IOSObject
  {
    bool HasObjectID { get; }
    String ObjectID { get; }
  }

  [Guid("AF7C6CA2-7F97-4341-BFE9-9DC6772285F2")]
  public interface IOSUserPreferences2 : IOSUserPreferences
  {
    void Refresh();
  }

  /// <summary>
  /// Inherits IOSFolder, so a workspace can be used wherever a folder is expected. Its dates are
  /// strings here, whereas IOSDocument uses DateTime.
  /// </summary>
  [Guid("C0254167-E012-4719-8E2A-8022D48AF4C9")]
  public interface IOSWorkspace : IOSFolder
  {
    string DocumentClass { get; set; }
    string SubClass { get; set; }
    string Type { get; set; }
    string SubType { get; set; }
    string ID { get; }
    int WorkspaceID { get; }
    int Size { get; }
    string CreationDate { get; }
    string DateModified { get; }
    void GetCopy(string path);
    bool IsWorkspaceOperationAllowed(imWorkspaceOperation theOperation);
    System.Object GetAttributeByID(imProfileAttributeID attid);
    System.Object GetAttributeValueByID(imProfileAttributeID attid);
  }

  [Guid("66C308D2-973A-4f09-BB33-06A383627B8F")]
  public interface IOSRelativeDate
  {
    bool IsSet { get; set; }
    int Value { get; set; }
  }

  [Guid("BFCBD903-556A-4bb7-9E5E-922D6E45802C")]
  public interface IOSDocuments : IOSContents, IOSObject, IEnumerable
  {
    IOSContent AddDocumentReference(IOSDocument doc);
  }

  /// <summary>
  /// ItemByIndex is inherited from IOSFolders and returns IOSFolder, so reading a workspace back
  /// needs a cast to IOSWorkspace.
  /// </summary>
  [Guid("B53FF9C6-A736-4fb0-B05E-05D159CE4273")]
  public interface IOSWorkspaces : IOSFolders, IEnumerable
  {
    void AddWorkspace(IOSWorkspace workspaceToAdd);
  }

  /// <summary>
  /// Units run from finest to coarsest, Second 0 through Year 7, so comparing the numbers orders
  /// the units by size.
  /// </summary>
  public enum RelativeGranularity
  {
    Second = 0,
    Minute = 1,
    Hour = 2,
    Day = 3,
    Week = 4,
    Month = 5,
    Quarter = 6,
    Year = 7
  }

  [Guid("5B595629-1668-4f9e-B2E4-00B27A483AB0")]
  [ComVisible(true)]
  public interface IOSUserNameLookup
  {
    /// <summary>
    /// Takes a server name and returns a user name for that server.
    /// </summary>
    string getExistingUserName(string strServerName_);
  }

  /// <summary>
  /// Declares the same attribute get and set signatures as IOSDocument, which also exposes its
  /// profile through the Profile property.
  /// </summary>
  [Guid("27C39CE2-56AE-424e-BBFD-2D5A601DD2D8")]
  public interface IOSProfile
  {
    object GetAttributeValueByID(imProfileAttributeID attrid);
    void SetAttributeByID(imProfileAttributeID attrid, object Value);
    DateTime OriginalEditDate { get; }
  }
}
