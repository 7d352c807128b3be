/*
 * Maps stored offsite project rows onto folder objects exposed through COM interfaces. GetFor
 * chooses a subclass from the row's TYPE, SUBTYPE, saved-search value and reference database.
 * SetTo copies the row's columns into fields. Public members call AssertInitialized and then an
 * Internal counterpart that reads those fields. Many setters and structural operations throw a
 * read-only PermissionException. Subfolders and document folders come from the FolderOpsBase in
 * m_Ops. Parent, owner, subfolders and additional properties are fetched lazily and cached, and
 * InternalRefresh drops the cached parent and subfolders. The static helper table routes the
 * "!DocumentContents" moniker part to DocumentsHandler.
 */
using System;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using System.Reflection;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode {
  /// <summary>
  /// Folder implementation for use in MobileMode.
  /// </summary>
  [Serializable]
  [System.Runtime.InteropServices.ComVisible(true)]
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
  [System.Reflection.DefaultMember("Name")]
  public abstract partial class OSFolder : IManObjectBase, IManObject {
    #region Part 1: Housekeeping

    /// <summary>
    /// Passes -1 as the folder ID, marked invalid. It also passes true for the flag that the
    /// ID-taking constructor sets to false.
    /// </summary>
    internal OSFolder(IManObjectTypeClass Type, Database db, string mk, FolderOpsBase ops) : this(Type, db, true, mk, /*invalid*/ -1, ops) {
    }

    /// <summary>
    /// Supplies a real folder ID and passes false for the flag that the moniker-only constructor
    /// sets to true.
    /// </summary>
    internal OSFolder(IManObjectTypeClass Type, Database db, string mk, int fid, FolderOpsBase ops) : this(Type, db, false, mk, fid, ops) {
    }
    #endregion

    internal static object DocumentsHandler(object thisobj, string RemainingMoniker, string[] values) {
      // thisobj must be an OSFolder, and its contents must be a Documents collection; otherwise
      // the casts throw InvalidCastException.
      Documents contents = (Documents)ContentsBase.GetFor((OSFolder)thisobj);
      // An empty remainder means the moniker ends at the contents, so the collection itself is the
      // result. Any further text is parsed against that collection.
      if (RemainingMoniker.Length == 0) {
        return contents;
      }
      return contents.ParseRemainingMoniker(RemainingMoniker);
    }

    /// <summary>
    /// Get the OSFolder implementation which corresponds to this particular offsite project.
    /// </summary>
    /// <param name="db"></param>
    /// <param name="offsiteProject"></param>
    /// <param name="forceRefresh">If true, the offsite project may be loaded again.</param>
    public static OSFolder GetFor(Database db, DORVIZO_PROJECTS offsiteProject, bool forceRefresh) {
      OSFolder osFolder = null;
      // A null row gives a null folder without any lookup.
      if (offsiteProject != null) {
        // TYPE is nullable. A null TYPE matches neither 0 nor 1, so it reaches the InvalidType
        // exception below.
        if (offsiteProject.TYPE == 0) {
          String subtype = offsiteProject.SUBTYPE;
          switch (subtype) {
            case "S":
              osFolder = SubscriptionFolder.GetFor(db, offsiteProject, forceRefresh);
              break;
            case "Q":
              osFolder = Tab.GetFor(db, offsiteProject, forceRefresh);
              break;
            case "F":
              osFolder = FavoritesFolder.GetFor(db, offsiteProject, forceRefresh);
              break;
            // An empty or null subtype is told apart by the row's other columns. For example,
            // DOC_SAVED_SEARCH 5 gives a DocumentSearchFolder, and a null or 0 value falls through
            // to the reference-database check.
            case "":
            case null:
              if (offsiteProject.DOC_SAVED_SEARCH != null && offsiteProject.DOC_SAVED_SEARCH != 0) {
                osFolder = DocumentSearchFolder.GetFor(db, offsiteProject, forceRefresh);
                // The flag is set here so that IsSearch and IsContentSearch report true for the
                // folder returned.
                osFolder.m_IsSearch = true;
              }
              else {
                // A non-empty REFERENCE_DATABASE makes the row a shortcut. Without one, it is a
                // plain document folder.
                if (offsiteProject.REFERENCE_DATABASE != null && offsiteProject.REFERENCE_DATABASE.Length > 0) {
                  // A reference into a database that the session reports as a link-site database
                  // yields no folder at all.
                  if (((Session) db.Session).InternalIsLinkSiteDB(offsiteProject.REFERENCE_DATABASE)) {
                    osFolder = null;
                  }                    
                  else {
                    osFolder = ShortcutFolder.GetFor(db, offsiteProject, forceRefresh);
                  }
                }
                else {
                  osFolder = DocumentFolder.GetFor(db, offsiteProject, forceRefresh);
                }
              }
              break;
            // Unrecognised subtypes give null rather than an exception, unlike unrecognised types.
            default:
              osFolder = null;
              break;
          }
        }
        else if (offsiteProject.TYPE == 1) {
          osFolder = WorkspaceCoclass.GetFor(db, offsiteProject, forceRefresh);
        }
        else {
          throw new FolderException(FolderException.FolderErrors.InvalidType);
        }
      }
      return osFolder;
    }

    /// <summary>
    /// Find the folder implementation for the offsite project with the given in the database
    /// </summary>
    /// <param name="database"></param>
    /// <param name="folderid"></param>
    public static OSFolder GetFor(Database database, int folderid) {
      // The row is looked up by database name and folder ID. A missing row returns null before any
      // subclass factory is called.
      DORVIZO_PROJECTS offsiteProject = ImanDbUtils.getFolder(database.Name, folderid);
      if (offsiteProject == null) {
        return null;
      }

      // Lookups by ID always allow the subclass factory to reload the project.
      bool forceRefresh = true;
      return GetFor(database, offsiteProject, forceRefresh);
    }

    /// <summary>
    /// Returns the root OSFolder.
    /// </summary>
    /// <param name="db"></param>
    /// <param name="IsRoot">This argument is ignored.</param>
    /// <param name="folderid"></param>
    public static OSFolder GetFor(Database db, bool IsRoot, int folderid) {
      // Identical to GetFor(db, folderid). The IsRoot flag has no effect.
      return GetFor(db, folderid);
    }

    /// <summary>
    /// DEPRECATED!
    /// </summary>
    public static OSFolder GetFor(Database db) {
      // Always returns null.
      return null;
    }

    internal DORVIZO_PROJECTS OffsiteProject {
      get {
        return m_OffsiteProject;
      }
    }

    internal void SetTo(DORVIZO_PROJECTS offsiteProject) {
      m_OffsiteProject = offsiteProject;
      // A null TYPE is stored as 0.
      m_Type = offsiteProject.TYPE.GetValueOrDefault();
      m_Subtype = offsiteProject.SUBTYPE;
      // The IDs are converted through their string form before parsing, so the row's numeric type
      // does not matter as long as it prints as an int.
      m_FolderID = int.Parse(offsiteProject.PRJ_ID.ToString());
      m_ParentFolderID = int.Parse(offsiteProject.PRJ_PID.ToString());
      // It is really important for the root level folder to have a Parent ID of 0
      // so that the engine will treat it as the server level folder. 
      m_Root = false;
      m_RootLevel = (offsiteProject.PRJ_PID == 0);
      // IS_HIDDEN is a text column, interpreted by Statics.BoolishStringToBool.
      m_Hidden = Statics.BoolishStringToBool(offsiteProject.IS_HIDDEN);
      // Only the exact string "Y" turns inheritance on. Lowercase or other values give false.
      m_InheritSecurity = (offsiteProject.INHERITS_SECURITY == "Y");
      // This recomputes the same test GetFor uses to pick DocumentSearchFolder.
      m_IsSearch = offsiteProject.DOC_SAVED_SEARCH != null && offsiteProject.DOC_SAVED_SEARCH != 0;
      m_Overflow = false;
      m_View = "";

      m_Name = offsiteProject.PRJ_NAME;
      m_Description = offsiteProject.PRJ_DESCRIPT;
      m_EmailPrefix = offsiteProject.EMAIL;
      m_Path = offsiteProject.PRJ_LOCATION;
      m_UserProperty1 = offsiteProject.CUSTOM1;
      m_UserProperty2 = offsiteProject.CUSTOM2;
      m_UserProperty3 = offsiteProject.CUSTOM3;
      // The owner is resolved eagerly here. InternalOwner repeats the lookup only if this left it
      // null.
      m_Owner = User.GetFor(InternalDatabase, offsiteProject.PRJ_OWNER);
      // A missing security value grants full access. Otherwise the string is parsed as the enum's
      // integer value, so non-numeric text throws FormatException.
      if (offsiteProject.EFFECTIVE_SECURITY == null) {
        m_EffectiveAccess = Interfaces.EffectiveAccess.All;
      }
      else {
        m_EffectiveAccess = (EffectiveAccess)int.Parse(offsiteProject.EFFECTIVE_SECURITY);
      }

      // Target fields are only written for reference rows. For other rows, any values already in
      // these fields are left unchanged.
      if (offsiteProject.REFERENCE_DATABASE != null && offsiteProject.REFERENCE_DATABASE.Length > 0) {
        m_TargetDb = offsiteProject.REFERENCE_DATABASE;
        m_TargetType = offsiteProject.REFERENCE_TYPE.ToString();
        m_TargetSubType = offsiteProject.REFERENCE_SUBTYPE;
        m_TargetFolderID = int.Parse(offsiteProject.REFERENCE_PRJ_ID.ToString());
      }
    }

    internal Databased Databased {
      get {
        return m_Databased;
      }
    }

    #region IManObject Members

    /// <summary>
    /// Always throws, so no folder state is ever written back.
    /// </summary>
    public void InternalUpdate() {
      // I'd like to make this a no-error on OSFolders, but that might allow something 
      // that previously failed to now succeed.
      throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
    }

    public void Update() {
      // The initialization check runs first, so an uninitialized folder reports that error instead
      // of the read-only one.
      AssertInitialized();
      InternalUpdate();
    }

    #endregion

    #region IManObjectBase Members

    /// <summary>
    /// Updates all the attributes of a previously fetched object by re-fetching them again. It is a good idea
    /// to call Refresh prior to accessing frequently created objects since the underlying references are cached aggressively.
    /// </summary>
    public void InternalRefresh() {
      // Clearing the caches makes the next InternalParent or InternalSubfolders call fetch again.
      // m_Owner and m_AdditionalProperties are not cleared.
      m_parent = null;
      m_Subfolders = null;
      m_Ops.Refresh();
    }

    public void Refresh() {
      AssertInitialized();
      InternalRefresh();
    }

    #endregion

    #region INRTFolder Members

    /// <summary>
    /// This overload of IsOperationAllowed is not the preferred one, and is not fully implemented.
    /// Use the one with the imFolderOp enumeration instead.
    /// </summary>
    /// <param name="TheOperation"></param>
    /// <returns></returns>
    public bool IsOperationAllowed(FolderOperation TheOperation) {
      // Only LOGEVENT and CREATEDOCUMENT can ever be allowed, and only when effective access is
      // ReadWrite or All. For example, Read access gives false for both.
      switch (TheOperation) {
        case FolderOperation.LOGEVENT:
          return InternalEffectiveAccess == Interfaces.EffectiveAccess.ReadWrite || InternalEffectiveAccess == Interfaces.EffectiveAccess.All;

        case FolderOperation.ADDDOCUMENT:
          return false;

        case FolderOperation.REMOVEDOCUMENT:
          return false;

        case FolderOperation.SAVE:
          return false;

        case FolderOperation.CREATEDOCUMENT:
          return InternalEffectiveAccess == Interfaces.EffectiveAccess.ReadWrite || InternalEffectiveAccess == Interfaces.EffectiveAccess.All;

        case FolderOperation.MOVEDOCUMENTBETWEENFOLDERS:
          return false;

        case FolderOperation.COPYDOCUMENTBETWEENFOLDERS:
          return false;

        case FolderOperation.EDIT:
          return false;

        default:
          return false;
      }
    }

    /// <summary>
    /// Assess whether an operation is allowed based on the imFolderOp enumeration.
    /// </summary>
    /// <param name="op"></param>
    /// <returns></returns>
    public bool IsOperationAllowed(imFolderOp op) {
      // Every listed case and the fallback return false, so no imFolderOp is ever allowed.
      switch (op) {
        case imFolderOp.EDIT:
          return false;
        case imFolderOp.SAVE:
          return false;
        case imFolderOp.SECURITY:
          return false;
        case imFolderOp.ADDDOCUMENT:
          return false;
        case imFolderOp.REMOVEDOCUMENT:
          return false;
      }
      return false;
    }

    public void InternalRemoveDocument(Document document) {
      // Removal is handed to the contents collection obtained from ContentsBase.GetFor for this
      // folder.
      InternalContents.InternalRemove(document);
    }

    public void RemoveDocument(NRTDocument docobj) {
      AssertInitialized();
      // The argument must be this library's Document type, or the cast throws
      // InvalidCastException.
      InternalRemoveDocument((Document) docobj);
    }

    public void InternalRemoveSubFolder(OSFolder folder) {
      throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
    }

    public void RemoveSubFolder(INRTFolder fldr) {
      AssertInitialized();
      InternalRemoveSubFolder((OSFolder) fldr);
    }

    public void InternalLogEvent(NRTRuleEventType evntType, string customData) {
      throw new NotImplementedException("OSFolder.InternalLogEvent()");
    }

    public void InternalLogEvent(IManRuleEventType evntType, string customData) {
      throw new NotImplementedException("OSFolder.InternalLogEvent()");
    }

    public void LogEvent(NRTRuleEventType evntType, string customData) {
      AssertInitialized();
      InternalLogEvent(evntType, customData);
    }

    public void LogEvent(IManRuleEventType evntType, string customData) {
      AssertInitialized();
      // The IManRuleEventType value is cast and routed to the same internal overload as the NRT
      // version.
      InternalLogEvent((NRTRuleEventType) evntType, customData);
    }

    public void InternalMoveTo(FoldersBase destinationFolders) {
      throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
    }

    public void MoveTo(NRTFolders DestinationFolderCollection) {
      AssertInitialized();
      InternalMoveTo((FoldersBase) DestinationFolderCollection);
    }

    /// <summary>
    /// Move this folder to another IManFolders.
    /// </summary>
    /// <param name="pDestinationFoldersCollection"></param>
    public void MoveTo(IManFolders pDestinationFoldersCollection) {
      AssertInitialized();
      InternalMoveTo((FoldersBase) pDestinationFoldersCollection);
    }

    public void InternalAddDocument(Document documentToAdd) {
      // Adding goes through the contents collection rather than the folder's own fields.
      InternalContents.Add(documentToAdd);
    }

    /// <summary>
    /// Add the specified document to this folder.
    /// </summary>
    /// <param name="doc">The document to add</param>
    public void AddDocument(NRTDocument doc) {
      AssertInitialized();
      InternalAddDocument((Document) doc);
    }

    public void InternalCopyTo(FoldersBase DestinationFoldersCollection, bool CopyOnlyDocuments) {
      throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
    }

    /// <summary>
    /// Copy this folder to the collection of folders passed in through the argument
    /// </summary>
    /// <param name="DestinationFoldersCollection"></param>
    /// <param name="CopyOnlyDocuments"></param>
    public void CopyTo(NRTFolders DestinationFoldersCollection, bool CopyOnlyDocuments) {
      AssertInitialized();
      InternalCopyTo((FoldersBase) DestinationFoldersCollection, CopyOnlyDocuments);
    }

    /// <summary>
    /// Reads the same flag as InternalIsSearch, so both properties always agree.
    /// </summary>
    public bool InternalIsContentSearch {
      get { return m_IsSearch; }
    }

    public bool IsContentSearch {
      get {
        AssertInitialized();
        return InternalIsContentSearch;
      }
    }

    public int InternalFolderID {
      get { return m_FolderID; }
    }

    public int FolderID {
      get {
        AssertInitialized();
        return InternalFolderID;
      }
    }

    public string InternalName {
      get { return m_Name; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public string Name {
      get {
        AssertInitialized();
        return InternalName;
      }
      // Checks initialization and then discards the value, without throwing. InternalName's
      // setter, by contrast, throws.
      set {
        AssertInitialized();
      }
    }

    public string InternalDescription {
      get { return m_Description; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public string Description {
      get {
        AssertInitialized();
        return InternalDescription;
      }
      set {
        AssertInitialized();
        // Forwards to InternalDescription, whose setter throws the read-only exception.
        InternalDescription = value;
      }
    }

    public string InternalEmailPrefix {
      get { return m_EmailPrefix; }
      // Unlike most fields, the prefix can be changed, which also changes the FullEmail result.
      set { m_EmailPrefix = value; }
    }

    public string EmailPrefix {
      get {
        AssertInitialized();
        return InternalEmailPrefix;
      }
      set {
        AssertInitialized();
        InternalEmailPrefix = value;
      }
    }

    string CalculateFullEmail() {
      // Without a prefix there is no address, so an empty string is returned and no session lookup
      // happens.
      if (m_EmailPrefix == null || m_EmailPrefix.Length == 0) {
        return "";
      }

      // The domain comes from the session configuration property named by s_EmailDomain.
      SessionAdditionalProperty griddomain = ((SessionAdditionalProperties) Databased.Session.ConfigurationData).InternalItemByName(s_EmailDomain);

      // For example, prefix P, database name D and domain value X produce "P.D@X".
      return m_EmailPrefix + "." + Databased.Database.Name + "@" + griddomain.Value;
    }

    public string InternalFullEmail {
      get { return CalculateFullEmail(); }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public User InternalOwner {
      get {
        // Lazily resolves the owner from the stored row if SetTo did not.
        if (m_Owner == null) {
          m_Owner = User.GetFor(InternalDatabase, m_OffsiteProject.PRJ_OWNER);
        }

        return m_Owner;
      }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public IManUser Owner {
      get {
        AssertInitialized();
        return InternalOwner;
      }
      set {
        AssertInitialized();
        // The cast runs first, then InternalOwner's setter throws, so no owner is ever replaced.
        InternalOwner = (User) value;
      }
    }

    public string InternalPath {
      get { return m_Path; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public SearchParameters InternalSearchParameters {
      // Always null for these folders.
      get { return null; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public NRTSearchParameters SearchParameters {
      get {
        AssertInitialized();
        return InternalSearchParameters;
      }
    }

    public bool InternalInheritSecurity {
      get { return m_InheritSecurity; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public bool InheritSecurity {
      get {
        AssertInitialized();
        return InternalInheritSecurity;
      }
      set {
        AssertInitialized();
        // The initialization check still runs first, then the change is refused.
        throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
      }
    }

    public bool InternalIsSearch {
      get { return m_IsSearch; }
      // Settable, unlike most Internal properties; GetFor uses this after construction.
      set { m_IsSearch = value; }
    }

    public bool IsSearch {
      get {
        AssertInitialized();
        return InternalIsSearch;
      }
    }

    public bool InternalOverflow {
      get { return m_Overflow; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public bool Overflow {
      get {
        AssertInitialized();
        return InternalOverflow;
      }
    }

    internal ContentsBase InternalContents {
      get {
        // Fetched on every access rather than cached. Contents and Documents return this same
        // lookup under different interface casts.
        return ContentsBase.GetFor(this);
      }
    }

    public IManContents Contents {
      get {
        AssertInitialized();
        return (IManContents) ContentsBase.GetFor(this);
      }
    }

    public NRTDocuments Documents {
      get {
        AssertInitialized();
        return (NRTDocuments) InternalContents;
      }
    }

    public Database InternalDatabase {
      // Unlike Database, this skips AssertInitialized.
      get { return m_Databased.Database; }
    }

    public IManDatabase Database {
      get {
        AssertInitialized();
        return InternalDatabase;
      }
    }

    public bool InternalHidden {
      get { return m_Hidden; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public bool Hidden {
      get {
        AssertInitialized();
        return InternalHidden;
      }
      set {
        AssertInitialized();
      }
    }

    public EffectiveAccess InternalEffectiveAccess {
      get { return m_EffectiveAccess; }
      set {
        // The field is always updated first. For a workspace, the value is also copied to its
        // profile. For other subclasses, the direct cast throws InvalidCastException, which the
        // catch absorbs.
        m_EffectiveAccess = value;
        try {
          WorkspaceCoclass workspace = (WorkspaceCoclass) this;
          if (workspace != null) {
            workspace.InternalProfile.EffectiveAccess = value;
          }
        }
        catch (Exception ex) {
          // Do nothing, essentially catch an invalid cast so that this still works for search folders
        }
      }
    }

    public imAccessRight InternalEffectAccessAsAccessRight {
      get {
        imAccessRight right = imAccessRight.fAccessDenied;
        // Each EffectiveAccess value maps to its imAccessRight counterpart. Any value outside the
        // four named ones, such as a number parsed from an unexpected security string, is treated
        // as denied.
        switch (m_EffectiveAccess) {
          case Interfaces.EffectiveAccess.Read:
            right = imAccessRight.fAccessRead;
            break;
          case Interfaces.EffectiveAccess.ReadWrite:
            right = imAccessRight.fAccessReadWrite;
            break;
          case Interfaces.EffectiveAccess.All:
            right = imAccessRight.fAccessAll;
            break;
          case Interfaces.EffectiveAccess.None:
            right = imAccessRight.fAccessDenied;
            break;
          default:
            right = imAccessRight.fAccessDenied;
            break;
        }
        return right;
      }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public AccessRight EffectiveAccess {
      get {
        AssertInitialized();
        // Converts the imAccessRight enum to AccessRight by casting its underlying value.
        return (AccessRight)InternalEffectAccessAsAccessRight;
      }
    }

    internal string InternalView {
      get { return m_View; }
      set { throw new PermissionException(PermissionException.PermissionErrors.ReadOnly); }
    }

    public string View {
      get {
        AssertInitialized();
        return InternalView;
      }
      // The value is forwarded to InternalView, whose setter throws.
      set {
        AssertInitialized();
        InternalView = value;
      }
    }

    public bool InternalRootLevel {
      get { return m_RootLevel; }
      set { m_RootLevel = value; }
    }

    public bool InternalIsRoot {
      // Reflects m_Root, which SetTo always sets to false.
      get { return m_Root; }
    }

    public FoldersBase InternalDocumentFolders {
      get {
        // Not cached: each access asks m_Ops for a fresh collection.
        return m_Ops.GetDocumentFolders();
      }
    }

    public FoldersBase InternalSubfolders {
      get {
        // Cached until InternalRefresh clears it.
        if (m_Subfolders == null) {
          m_Subfolders = m_Ops.GetFolders();
        }

        return m_Subfolders;
      }
    }

    /// <summary>
    /// Folders and SubFolders skip AssertInitialized, unlike most public members.
    /// </summary>
    public NRTFolders Folders {
      get {
        return InternalDocumentFolders;
      }
    }
    public IManFolders SubFolders {
      get {
        return InternalSubfolders;
      }
    }

    internal object InternalAdditionalProperties {
      get {
        AssertInitialized();

        // Created once and kept. InternalRefresh does not reset it.
        if (m_AdditionalProperties == null) {
          m_AdditionalProperties = FolderAdditionalProperties.GetFor(this);
        }

        return m_AdditionalProperties;
      }
    }

    public IManAdditionalProperties AdditionalProperties {
      get {
        AssertInitialized();
        return (IManAdditionalProperties) InternalAdditionalProperties;
      }
    }

    public WorkspaceCoclass InternalPage {
      get { 
        // The walk starts at the parent, so a workspace never returns itself. For example, for a
        // folder under a folder under a workspace, the walk takes two steps and returns that
        // workspace. With no workspace ancestor, the walk ends at null and null is returned.
        OSFolder current = InternalParent;
        while (current != null && !(current is WorkspaceCoclass)) {
          current = current.InternalParent;
        }
        return (WorkspaceCoclass) current;
      }
    }

    public INRTPage Page {
      get {
        AssertInitialized();
        return InternalPage;
      }
    }

    public IManWorkspace Workspace {
      get {
        AssertInitialized();
        return (InternalPage);
      }
    }

    public string InternalUserProperty1 {
      get { return m_UserProperty1; }
      // Internal setters store the value, while the public UserProperty setters below always throw
      // after the initialization check.
      set { m_UserProperty1 = value; }
    }

    public string InternalUserProperty2 {
      get { return m_UserProperty2; }
      set { m_UserProperty2 = value; }
    }

    public string InternalUserProperty3 {
      get { return m_UserProperty3; }
      set { m_UserProperty3 = value; }
    }

    public string UserProperty1 {
      get {
        AssertInitialized();
        return InternalUserProperty1;
      }
      set {
        AssertInitialized();
        throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
      }
    }

    public string UserProperty2 {
      get {
        AssertInitialized();
        return InternalUserProperty2;
      }
      set {
        AssertInitialized();
        throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
      }
    }

    public string UserProperty3 {
      get {
        AssertInitialized();
        return InternalUserProperty3;
      }
      set {
        AssertInitialized();
        throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
      }
    }

    // Not publicly implementable
    internal object InternalRules {
      get { return null; }
    }

    public IManRules Rules {
      get {
        AssertInitialized();
        return (IManRules) InternalRules;
      }
    }

    public INRTFolder CreateSubFolder(string Name, string descr, SecurityType defSecurity, NRTSearchParameters SearchParms) {
      AssertInitialized();
      // After the initialization check, this always throws NotImplementedException.
      // CreateSubFolderEx throws the read-only exception instead.
      throw new NotImplementedException();
    }

    // Not implementable publicly
    public object InternalSecurity {
      get { return null; }
    }

    public IManSecurity Security {
      // No initialization check here; the result is always null.
      get { return (IManSecurity) InternalSecurity; }
    }

    internal int InternalType {
      get { return m_Type; }
    }

    internal string InternalSubtype {
      get { return m_Subtype; }
    }

    internal OSFolder InternalParent {
      get {
        // The checks run in order: root, then uninitialized (-1), then top level (0), then the
        // cache.
        if (InternalIsRoot) { return null; }
        if (m_ParentFolderID == -1) { throw new ApplicationStateException(ApplicationStateException.AppStates.ObjectNotInitialized); }
        if (m_ParentFolderID == 0) { return null; }

        if (m_parent == null) {
          // The lookup uses PRJ_PID from the stored row rather than m_ParentFolderID. If the row
          // is missing, GetFor returns null, nothing is cached, and the next access queries again.
          DORVIZO_PROJECTS offsiteProject = ImanDbUtils.getFolder(InternalDatabase.Name, int.Parse(m_OffsiteProject.PRJ_PID.ToString()));
          bool forceRefresh = true;
          m_parent = OSFolder.GetFor(InternalDatabase, offsiteProject, forceRefresh);
        }

        return m_parent;
      }
    }

    public IManFolder Parent {
      get {
        AssertInitialized();
        return (IManFolder) InternalParent;
      }
    }

    public bool IsRootLevelFolder {
      get {
        AssertInitialized();
        return InternalRootLevel;
      }
    }

    public INRTFolder CreateSubFolderEx(string NewFolderName, string NewFolderDescription, string Custom1, string Custom2, string Custom3, SecurityType DefaultSecurity, NRTSearchParameters SearchParms) {
      AssertInitialized();
      throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
    }

    public IManFolders Path {
      get { return null; }
    }

    public string FullEmail {
      get { return InternalFullEmail; }
    }

    public IManLocation Location {
      get { return null; }
    }

    public bool IsRoot {
      // Always false, independent of m_Root.
      get { return false; }
    }

    public IManCustomProperties CustomProperties {
      get { return null; }
    }

    public int InternalTargetFolderID {
      get { return m_TargetFolderID; }
    }

    public OSFolder InternalResolve() {
      // Looks up the target database by name among the session's databases, then finds the folder
      // there by its target ID. A missing row gives null.
      return OSFolder.GetFor(this.m_Databased.Session.Databases.InternalItemByName(m_TargetDb), m_TargetFolderID);
    }

    public IManFolder Resolve() {
      return (IManFolder) InternalResolve();
    }

    public IManObjectType InternalTargetType() {
      // m_TargetType holds the reference type as text. Type "0" is narrowed by subtype letter; for
      // example, "0" with "O" gives DocumentFolder. Type "1" gives a workspace. Any other
      // combination falls through to the bad-object type class.
      if (m_TargetType == "0") {
        if (m_TargetSubType == "K") {
          return ShortcutFolder.ObjectTypeClass;
        }
        else if (m_TargetSubType == "O") {
          return DocumentFolder.ObjectTypeClass;
        }
        else if (m_TargetSubType == "C") {
          return DocumentSearchFolder.ObjectTypeClass;
        }
        else if (m_TargetSubType == "S") {
          return SubscriptionFolder.ObjectTypeClass;
        }
        else if (m_TargetSubType == "Q") {
          return Tab.ObjectTypeClass;
        }
      }
      else if (m_TargetType == "1") {
        return WorkspaceCoclass.ObjectTypeClass;
      }
      return new IManObjectTypeClass(imObjectType.fTypeBadObType, (imObjectType[]) null);
    }

    public IManObjectType TargetType {
      get { return (InternalTargetType()); }
    }

    public bool InternalOffline() {
      return m_Offline;
    }

    public bool Offline { get { return InternalOffline(); } }
    #endregion

    /// <summary>
    /// The name of the session configuration property that supplies the email domain in
    /// CalculateFullEmail.
    /// </summary>
    protected static string s_EmailDomain = "Email Domain";

    /// <summary>
    /// Maps the "!DocumentContents" moniker segment to DocumentsHandler, which returns or parses
    /// into the folder's Documents collection.
    /// </summary>
    internal static GetObjectByIDHelper[] s_OIDHelpers = { 
      new GetObjectByIDHelper("!DocumentContents" , new PartialMonikerHandler(OSFolder.DocumentsHandler))
    };
  }
}
