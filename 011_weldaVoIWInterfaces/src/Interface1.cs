using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
    #region Basic Interfaces
    #region Enums
    /// <summary>
    /// Members are given explicit values, so the integer the client passes for a custom field stays
    /// the same if the list is reordered. Numbering jumps from 12 to 29, so no value between 13 and
    /// 28 is a member of this enum.
    /// </summary>
    [ComVisible(true)]
    public enum WCustomAttributType
    {
        iwCustom1 = 1,
        iwCustom2 = 2,
        iwCustom3 = 3,
        iwCustom4 = 4,
        iwCustom5 = 5,
        iwCustom6 = 6,
        iwCustom7 = 7,
        iwCustom8 = 8,
        iwCustom9 = 9,
        iwCustom10 = 10,
        iwCustom11 = 11,
        iwCustom12 = 12,
        iwCustom29 = 29,
        iwCustom30 = 30
    };


    /// <summary>
    /// Values are explicit and start at zero. Changing any of them changes the integer seen by COM
    /// callers, since this enum is COM-visible.
    /// </summary>
    [ComVisible(true)]
    public enum WEMClientType
    {
        ClientUnknown = 0,
        ClientBlackberry = 1,
        ClientWindowsMobile = 2,
        ClientMSOutlook = 3,
        ClientLotusNotes = 4,
        ClientGroupWise = 5,
        ClientMobilityServer = 6,
        ClientWeb = 7,
        ClientIPhone = 8,
        ClientCommunicationServer = 9,
        WEMClientTAP = 10
    };
    #endregion
    #region App Function
    /// <summary>
    /// The fixed Guid pins this interface's identity. Changing a member's signature while keeping
    /// the Guid leaves the identity the same with a different contract.
    /// </summary>
    [ComVisible(false)]
    [Guid("7F3CD126-08BC-4D64-97AF-7B9C67E75F37")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IiClient
    {
        #region Application Interfaces
        /// <summary>
        /// Members return an int status code. Details of a failure are exposed through
        /// LastErrorCode, LastError and LastException, and many members also hand back the raw
        /// response text in strJson.
        /// </summary>
        int Initialize(string v1apiUrl, string serverUrl, string appkey, string clientkey);
        int AutoLogin();
        void Logout();
        /// <summary>
        /// Both out parameters are assigned before the method returns, as the language requires,
        /// even when the call fails.
        /// </summary>
        int GetConfigurations(
            out Dictionary<string, string> configurations, out string strJson);
        int GetConfigFieldFiles(
            string fieldName, string configurationFilePath,string stagingFilePath);
        int GetConfigFilesInfo(string appname, out IWConfigFileInfos fileinfos, ref string strJson);
        int GetConfigFile(string configFileURL, string filepath, ref string strJson);
        /// <summary>
        /// The app type list comes back as a plain object, so callers must cast it to whatever the
        /// implementation builds.
        /// </summary>
        int GetAppTypes(out object appTypeList, int offset, int limit, ref string strjson);

        #endregion

        #region General Functions.
        /// <summary>
        /// The limit is a long here while most other list calls also take an offset. This one has
        /// none, so only the first page is reachable.
        /// </summary>
        int GetAllCheckoutDocuments(long limit, List<string> 
            fileTypes, out IWObjects docs, ref string strjson);
        int GetCheckoutDocuments(long limit, string database,
    List<string>
    fileTypes, out IWObjects docs, ref string strjson);

        /// <summary>
        /// Both defaults are compiled into each caller. Changing the 500 limit or the null ids
        /// default only affects callers once they are rebuilt.
        /// </summary>
        int GetCaptionsByIDs(out string strjson,
             string ids = null, int limit = 500);
        int GetDatabases(out System.Collections.ArrayList dbs,
             out string strjson);

        int GetDefaultEmailFolderFromWorkspace(string id, out IWFolder fld, ref  string strjson);
        int GetDocument(string id, out IWDocument doc, ref  string strjson);
        int GetDocumentCheckoutInfo(string id, out IWCheckoutInfo doc, ref string strjson);
        int GetDocumentFile(string id, string path,
            IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport);  //non-Boolean options cannot be default, so to use default 
        /// <summary>
        /// Every parameter after wDoc has a default, so a call with only a document relies on the
        /// implementation's handling of an empty path.
        /// </summary>
        int GetDocumentFile(IWDocument wDoc, string path = "",
           bool updateFilePath = false,
        IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport);		
                    
        /// <summary>
        /// wDoc is passed by ref, so the implementation may replace or update the caller's document
        /// object.
        /// </summary>
        int GetDocumentOperations(ref IWDocument wDoc, out string strjson);
        int GetDocumentPath(string docId, out IWWorkspace parentWS,
           out IWFolder parentFld, out string path, ref string strjson);
        int GetFolder(string id, out IWFolder fld, ref string strjson);
        /// <summary>
        /// The two overloads differ only by the uint limit. Because the limit is unsigned, a
        /// negative limit cannot be passed.
        /// </summary>
        int GetFolderChildren(string id, out IWObjects objlist, ref string strjson, bool exclude_docs = false);
        int GetFolderChildren(string id, uint limit, out IWObjects objlist, ref string strjson, bool exclude_docs = false);
        /// <summary>
        /// iTotalCount is an out parameter, so it is always assigned, including when the search
        /// fails.
        /// </summary>
        int FolderSearch(IWFolderSearchParameters wsParams, out IWObjects objlist, out int iTotalCount, ref string strjson);
        int GetFolderPath(string id, out string strPath, ref string strjson);
        /// <summary>
        /// This overload also returns the root workspace of the folder, which the shorter overload
        /// does not.
        /// </summary>
        int GetFolderPath(string id, out string strPath, out IWWorkspace rootWS, ref string strjson);
        int GetFolderNameValuePairs(string id, out Dictionary<string, string> namevalues, ref string strjson);
        /// <summary>
        /// The day window, limit and offset are longs. bTotal asks for a total, but this version
        /// has no out parameter to return one, so any total can only come back in strjson.
        /// </summary>
        int GetRecentCustomAttibutes(WCustomAttributType wctype, long since_days, long limit, long offset, bool bTotal, out IWCustomAttributes cusattribs, ref string strjson);
        /// <summary>
        /// types is a plain long rather than an enum, so any value compiles. The V2 interface adds
        /// an enum-typed overload.
        /// </summary>
        int GetRecentDocuments(long types, long since_days, long limit, long offset, bool bTotal, List<string> fileTypes, out IWObjects docs, ref string strjson);
        int GetRecentEmails(int since_days, out IWObjects docs, ref string strjson);
        int GetRecentViewedDocuments(ref string strjson);
        int GetRecentFolders(long since_days, long limit, long offset, bool bTotal, out IWObjects fls, ref string strjson);
        int GetRecentWorkspaces(long since_days, long limit, long offset, bool bTotal, out IWObjects wks, ref string strjson);

        int GetMyFavorites(long limit, long offset, bool bTotal, List<string> fileTypes, out IWObjects favs, ref string strjson);

        int GetMyMatters(long limit, long offset, bool bTotal, string scope, out IWObjects wks, ref string strjson);
        /// <summary>
        /// previewToken is passed by ref, so one call can hand the token back for the next page
        /// request.
        /// </summary>
        int GetPreviewPage(string docid, int pageno, int iWidth, int iHeight, string filename, ref string previewToken, ref string strjson);
        int GetUser(string useId, out IWUser user, ref string strjson);
        int GetLoginUser(out IWUser user, ref string strjson);
        /// <summary>
        /// wDoc is passed by ref so the required class fields can be applied to the caller's
        /// document.
        /// </summary>
        int GetClassRequiredFields(ref IWDocument wDoc, out string strjson);
        int SearchUserBySmtpAddress(string userSmtpAddress, out List<IWUser> users, ref string strjson);
        int GetVirtualDocument(string databaseID, out string newID, ref string strjson);
        int GetVirtualVersion(string docId, out string newID, ref string strjson);
        int GetWorkspace(string id, out IWWorkspace wks, ref string strjson);
        int GetWorkspaceChildren(string id, out IWObjects objlist, ref string strjson);
        int GetWorkspaceChildren(string id, uint limit, out IWObjects objlist, ref string strjson);
        int WorkspaceSearch(IWWorkspaceSearchParameters wsParams, out IWObjects objlist, out int iTotalCount, ref string strjson);
        /// <summary>
        /// This returns a bool rather than a status code, so a failed lookup cannot be told apart
        /// from "not the latest" through the return value alone.
        /// </summary>
        bool IsLatestVersion(string id, out IWDocument doc);

        #endregion
        #region Write Functions
        int CreateDocumentCopy(string fldid, IWDocument copiedDoc, out IWDocument newDoc, ref string strjson);
        /// <summary>
        /// newfldid is by ref rather than out, so the caller must initialise it before the call.
        /// </summary>
        int CreateSubFolder(string fldid, IWFolderProfile fldprof, ref string newfldid, ref string strjson);
        int DeleteDocument(string docid, ref string strjson);
        /// <summary>
        /// updatedDoc is by ref, so the caller's document reference can be replaced with the
        /// unlocked profile.
        /// </summary>
        int DeleteDocumentLock(string docid, ref IWDocument updatedDoc, ref string strjson);
        int EmailFilingRequest(IWObjects request, ref string strjson);
        /// <summary>
        /// The checkout info is passed by ref, so the caller's object may be filled in or replaced
        /// with the lock details.
        /// </summary>
        int LockDocument(string docid, ref IWCheckoutInfo wDocCheckoutInfo, ref string strjson);
        int RelateFixedFormatDocument(IWDocument sourceDocumentLibraryID, IWDocument fixedFormatDocumentID,  ref string json);
        int UpdateDocumentHistory(IWDocument doc, IWDocumentHistory docHist, ref string strjson);
        int UpdateDocumentProfile(string docid, IWDocument docprofile, ref string strjson);
        /// <summary>
        /// Uploads take a lock option that decides the lock state after the upload. The resulting
        /// document comes back through the out parameter.
        /// </summary>
        int UpdateDocumentWithProfile(string docid, IWDocument docprofile, string uploadFilePath, string updateIdealFilePath, 
            IWEnumFileLockOption lockOption, out IWDocument updatedDoc, ref string strjson);
        int UploadAsNewVersion(string docid, IWDocument docprofile, string uploadFilePath, string newVerIdealPath,
            IWEnumFileLockOption lockOption, string auditComments, out IWDocument newVer, ref string strjson);
        int UploadFileToFolder(string fldid, string filename, IWDocument docprofile, IWEnumFileLockOption lockOption, string auditComments, out IWDocument newDoc, ref string strjson);

        /// <summary>
        /// The filing folder is by ref, so values the server assigns to it can flow back to the
        /// caller.
        /// </summary>
        int InsertFilingFolder(string strDatabase, ref IWFilingFolder filingfolder, ref string strjson);
        int GetFilingFolders(string strDatabase, out IWObjects flds, ref string strjson);
        int UpdateFilingFolder(string strDatabase, IWFilingFolder filingfolder, ref string strjson);
        /// <summary>
        /// sid is an int here but a long in the V2 interface. Code shared between the two must
        /// narrow it for this version.
        /// </summary>
        int DeleteFilingFolder(string strDatabase, int sid, ref string strjson);
        #endregion
        int GetAvailableServers(out IWWeldaVoServers svrs, ref string strjson);

        int GetCustomTableEntry(WCustomAttributType customType, string alias, out IWCustomAttribute customAttr, ref string strjson);
        int GetChildCustomTableEntry(WCustomAttributType customType, string parentAlias, string childAlias, out IWCustomAttribute customAtti, ref string strjson);

        /// <summary>
        /// begins_with defaults to true and is compiled into callers. Without it, callers get
        /// prefix matching.
        /// </summary>
        int SearchCustomTableEntries(WCustomAttributType customType, int iLimit, int iOffset, string query, Boolean bTotalFlag,
            out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true);

        int SearchChildCustomTableEntries(WCustomAttributType customType, string parentAlias, int iLimit, int iOffset, string query, bool bTotalFlag,
            out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true);

        #region New Backstage Functions
        /// <summary>
        /// These factories let callers get search parameter objects without depending on the
        /// implementing types.
        /// </summary>
        IWProfileSearchParameters CreateProfileSearchParameters();
        IWWorkspaceSearchParameters CreateWorkspaceSearchParameters();
        IWFolderSearchParameters CreateFolderSearchParameters();

        #endregion

        #region Properties
        string RestUrl { get; set; }
        string ServerUrl { get; set; }
        /// <summary>
        /// The token is typed as object, so its concrete type is left to the implementation.
        /// </summary>
        Object Token { get; set; }
        int LastHttpStatusCode { get;  }
        string UserID { get; }
        IWUser LoginUser { get; set; }
        string Domain { get; }
        IWEnumLoginType LoginType { get; set; }
        int LastErrorCode { get; }
        string LastError { get; }
        Exception LastException { get; }
        /// <summary>
        /// TokenExpires and TokenExpired() belong with RefreshToken. A caller can check expiry
        /// before making a request and refresh first.
        /// </summary>
        void RefreshToken();
        DateTime TokenExpires { get; set; }
        Boolean TokenExpired();
        #endregion
    }
    #endregion
    #region App v2 Interface
    /// <summary>
    /// This is a separate interface with its own Guid rather than an extension of IiClient, so an
    /// implementation of one is not usable as the other.
    /// </summary>
    [ComVisible(false)]
    [Guid("290B0E8F-0B22-4D3C-8F1C-BC88BFB477A8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IiClientV2
    {
        #region Application Interfaces
        int Initialize(string resturl, string serverUrl, string appkey, string clientkey);
        /// <summary>
        /// The bSilentLogin default is compiled into callers. Existing calls keep passing false
        /// until they are rebuilt.
        /// </summary>
        int AutoLogin(bool bSilentLogin = false);
        void Logout();
        int GetConfigurations(
            out Dictionary<string, string> configurations, out string strJson);
        /// <summary>
        /// Besides the default folder, a per-key map of specific folder paths can be supplied. An
        /// empty map leaves only the default folder.
        /// </summary>
        int GetConfigFieldFiles(
            string fieldName, string defaultConfigurationFolderPath, Dictionary<string, string> specificConfigurationFolderPaths, string stagingFilePath, string database);
        int GetConfigFilesInfo(string appname, string database, out IWConfigFileInfos fileinfos, ref string strJson);
        int GetConfigFile(string configFileURL, string filepath, string database, ref string strJson);
        int GetSettingFiles(
           string settingCategory, string defaultConfigurationFolderPath, Dictionary<string, string> specificConfigurationFolderPaths, string stagingFolderPath);
        int GetSettingFilesInfo(string settingCategory, out IWConfigFileInfos fileInfos, ref string strJson);
        int GetSettingFile(string configFileURL, string filePath, ref string strJson);
        int GetSettings(out Dictionary<string, string> settings, out string strJson);
        /// <summary>
        /// In this version the extension is a required trailing parameter, placed after the ref
        /// argument.
        /// </summary>
        int GetAppTypes(string database, out object appTypeList, int offset, int limit, ref string strjson, string extension);

        #endregion

        #region General Functions.
        /// <summary>
        /// Unlike the first interface, this version returns the total through iTotalCount, so
        /// bTotal is no longer only a hint.
        /// </summary>
        int GetAllCheckoutDocuments(long limit, Boolean bTotal, List<string> fileTypes, out IWObjects docs, out int iTotalCount, ref string strjson);

        int GetCaptionsByIDs(string database, out string strjson,
             string ids = null, int limit = 500);
        int GetDatabases(out System.Collections.ArrayList dbs,
             out string strjson);
        /// <summary>
        /// This fills two lists, databases and far databases, which correspond to the Databases and
        /// FarDatabases properties below.
        /// </summary>
        int GetDatabasesWithRegion(out System.Collections.ArrayList dbs, out System.Collections.ArrayList farDbs,
             out string strjson);

        /// <summary>
        /// Most V2 members take an IWObject instead of a string id, so the object rather than a
        /// bare id identifies the target.
        /// </summary>
        int GetDefaultEmailFolderFromWorkspace(IWObject ws, out IWFolder fld, ref string strjson);
        int GetDocument(IWObject obj, out IWDocument doc, ref string strjson);
        int GetDocumentCheckoutInfo(IWObject idObj, out IWCheckoutInfo checkoutInfo, ref string strjson);
        int GetDocumentFile(IWObject wDoc, string path,
            IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport);  //non-Boolean options cannot be default, so to use default 
        int GetDocumentFile(IWDocument wDoc, string path = "",
           bool updateFilePath = false,
        IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport);
        int GetDocumentOperations(ref IWDocument wDoc, out string strjson);
        int GetDocumentPath(IWObject docIdObj, out IWWorkspace rootWorkspace,
            out IWFolder parentFld, out string path, ref string strjson);
        int GetFolder(IWObject wObj, out IWFolder fld, ref string strjson);
        int GetFolderChildren(IWObject idObj, uint limit, out IWObjects objlist, ref string strjson, bool exclude_docs = false);
        int FolderSearch(IWFolderSearchParameters wsParams, string database, out IWObjects objlist, out int iTotalCount, ref string strjson);
        int GetFolderPath(IWObject idObj, out string strPath, ref string strjson);
        int GetFolderPath(IWObject idObj, out string strPath, out IWWorkspace rootWS, ref string strjson);
        int GetFolderNameValuePairs(IWObject idObj, out Dictionary<string, string> namevalues, ref string strjson);
        int GetRecentCustomAttibutes(WCustomAttributType wctype, long since_days, long limit, long offset, bool bTotal, string database, out IWCustomAttributes cusattribs, out int iTotalCount, ref string strjson);
        /// <summary>
        /// Two GetRecentDocuments overloads exist. This one takes a long types value and a database
        /// and returns a status.
        /// </summary>
        int GetRecentDocuments(long types, long since_days, long limit,
            long offset, bool bTotal, List<string> fileTypes, string database, out IWObjects docs, out int iTotalCount, ref string strjson);
        /// <summary>
        /// This overload takes the WSRecentDocumentTypes enum, has no database parameter and
        /// returns void, so failure can only be read from the error properties.
        /// </summary>
        void GetRecentDocuments(WSRecentDocumentTypes types, long since_days, long limit, long offset, bool bTotal, List<string> fileTypes, out IWObjects docs, out int iTotalCount, ref string strjson);
        int GetRecentEmails(int since_days, out IWObjects docs, ref string strjson);
        int GetRecentViewedDocuments(string database, out IWObjects docs, ref string strjson);
        int GetRecentFolders(long since_days, long limit, long offset, bool bTotal, string database, out IWObjects fls, out int iTotalCount, ref string strjson);
        int GetRecentWorkspaces(long since_days, long limit, long offset, bool bTotal, string database, out IWObjects wks, out int iTotal, ref string strjson);

        /// <summary>
        /// The total is returned through iTotal when bTotal is set.
        /// </summary>
        int GetMyFavorites(long limit, long offset, Boolean bTotal, List<string> fileTypes, string database, out IWObjects favs, out int iTotal, ref string strjson);

        int GetMyMatters(long limit, long offset, bool bTotal, string database, out IWObjects wks, out int iTotal, ref string strjson);
        int GetPreviewPage(IWObject docObj, int pageno, int iWidth, int iHeight, string filename, ref string previewToken, ref string strjson);
        int GetUser(string useId, string database, out IWUser user, ref string strjson);
        int GetLoginUser(string database, out IWUser user, ref string strjson);
        int SearchUserBySmtpAddress(string database, string userSmtpAddress, out List<IWUser> users, ref string strjson);
        int GetVirtualDocument(string databaseID, out string newID, ref string strjson);
        int GetVirtualVersion(IWObject docObj, out string newID, ref string strjson);
        int GetWorkspace(IWObject idObj, out IWWorkspace wks, ref string strjson);
        int GetWorkspaceChildren(IWObject idObj, uint limit, out IWObjects objlist, ref string strjson);
        int WorkspaceSearch(IWWorkspaceSearchParameters wsParams, string database, out IWObjects objlist, out int iTotalCount, ref string strjson);
        bool IsLatestVersion(IWObject idObj, out IWDocument doc);

        #endregion
        #region Write Functions
        int CreateDocumentCopy(IWObject fldidObj, IWDocument copiedDoc, out IWDocument newDoc, ref string strjson);
        int CreateSubFolder(IWObject fld, IWFolderProfile fldprof, ref string newfldid, ref string strjson);
        int DeleteDocument(IWObject docObj, ref string strjson);
        int DeleteDocumentLock(IWObject docObj, ref IWDocument updatedDoc, ref string strjson);
        int EmailFilingRequest(IWObjects request, string database, ref string strjson);
        int LockDocument(IWObject doc, ref IWCheckoutInfo wDocCheckoutInfo, ref string strjson);
        int RelateFixedFormatDocument(IWDocument sourceDocumentLibraryID, IWDocument fixedFormatDocumentID, ref string json);
        int UpdateDocumentHistory(IWDocument doc, IWDocumentHistory docHist, ref string strjson);
        /// <summary>
        /// Unlike the first interface, no separate id is passed, so the document profile itself
        /// must identify the target.
        /// </summary>
        int UpdateDocumentProfile(IWDocument docprofile, ref string strjson);
        int UpdateDocumentWithProfile(IWDocument docprofile, string uploadFilePath, string updateIdealFilePath,
            IWEnumFileLockOption lockOption, out IWDocument updatedDoc, ref string strjson);
        int UploadAsNewVersion(IWObject docObj, IWDocument docprofile, string uploadFilePath, string newVerIdealPath,
            IWEnumFileLockOption lockOption, string auditComments, out IWDocument newVer, ref string strjson);
        int UploadFileToFolder(IWFolder folder, string filename, IWDocument docprofile, IWEnumFileLockOption lockOption, string auditComments, out IWDocument newDoc, ref string strjson);

        int InsertFilingFolder(string strDatabase, ref IWFilingFolder filingfolder, ref string strjson);
        /// <summary>
        /// This version also takes a user id, so filing folders can be listed for a specific user.
        /// </summary>
        int GetFilingFolders(string strDatabase, string userid, out IWObjects flds, ref string strjson);
        int UpdateFilingFolder(string strDatabase, IWFilingFolder filingfolder, ref string strjson);
        /// <summary>
        /// sid is a long here, unlike the int in IiClient.
        /// </summary>
        int DeleteFilingFolder(string strDatabase, long sid, ref string strjson);
        #endregion

        int GetCustomTableEntry(WCustomAttributType customType, string alias, string database, out IWCustomAttribute customAttr, ref string strjson);
        int GetChildCustomTableEntry(WCustomAttributType customType, string parentAlias, string childAlias, string database, out IWCustomAttribute customAtti, ref string strjson);


        int SearchCustomTableEntries(WCustomAttributType customType, int iLimit, int iOffset, string query, Boolean bTotalFlag, string database,
            out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true);

        int SearchChildCustomTableEntries(WCustomAttributType customType, string parentAlias, int iLimit,
            int iOffset, string query, bool bTotalFlag, string database,
            out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true);
        /// <summary>
        /// CreateFolderInWorkspace has the same shape as CreateSubFolder, and newfldid must
        /// likewise be initialised before the call.
        /// </summary>
        int CreateFolderInWorkspace(IWObject fld, IWFolderProfile fldprof, ref string newfldid, ref string strjson);
        #region New Backstage Functions
        IWProfileSearchParameters CreateProfileSearchParameters();
        IWWorkspaceSearchParameters CreateWorkspaceSearchParameters();

        IWFolderSearchParameters CreateFolderSearchParameters();

        #endregion
        #region Properties
        string RestUrl { get; set; }
        string ServerUrl { get; set; }
        string CustomerRestEndPoint { get; set; }
        Object Token { get; set; }
        string ExtensionID { get; set; }
        int LastHttpStatusCode { get; }
        string UserID { get; }
        /// <summary>
        /// CustomerID is settable alongside CustomerRestEndPoint, and CheckoutDocument takes a
        /// customer id explicitly.
        /// </summary>
        string CustomerID { get; set; }
        IWUser LoginUser { get; set; }
        string Domain { get; }
        IWEnumLoginType LoginType { get; set; }
        /// <summary>
        /// These arrays are read-only. Their contents correspond to the lists filled by
        /// GetDatabasesWithRegion.
        /// </summary>
        string[] Databases { get;}
        string[] FarDatabases { get; }
        int LastErrorCode { get; }
        string LastError { get; }
        Exception LastException { get; }
        void RefreshToken();
        DateTime TokenExpires { get; set; }
        Boolean TokenExpired();

        #endregion



        /// <summary>
        /// This returns void, so a failed checkout is not reported through a return code.
        /// </summary>
        void CheckoutDocument(string customerId, string libraryId, string documentId, string jsonPost, string path);
        /// <summary>
        /// Visible Fields
        /// </summary>
       int GetVisibleFields(out string json);
       /// <summary>
       /// The version comes back as an out System.Version, while RestAPIVersion exposes a separate
       /// version for the REST API.
       /// </summary>
       int GetWebAppVersion(out System.Version version);
       Version RestAPIVersion { get;}
       string AppUrl { get; }
    }
    #endregion

    /// <summary>
    /// These are const fields, so their values are copied into every assembly that uses them at
    /// compile time. Changing a string here has no effect on those assemblies until they are
    /// rebuilt.
    /// </summary>
    [ComVisible(true)]
    public static class OptionNames
    {
        /// <summary>
        /// Section names such as "common", "integration", "footer" and "audit" are mixed in with
        /// the key names. A key is only meaningful under its section.
        /// </summary>
        public const string g_strCommon = "common";
        public const string g_strDefaultFileFormat = "iwDefaultFileFormat";
        public const string g_strNoNumberFileFormat = "iwNoNumberFileFormat";
        public const string g_strFileCaptionFormat = "iwFileCaptionFormat";
        public const string g_strFileNameSizeFormat = "iwFileNameSizeFormat";
        public const string g_strFileCompareFormat = "iwFileCompareFormat";
        public const string g_strMsgFormat = "iwMessageFormat";
        public const string g_strOfflineNewDocFormat = "iwOfflineNewDocumentFormat";
        public const string g_strOfflineNewVerFormat = "iwOfflineNewVersionFormat";

        public const string g_strBackstageFileShortcutFormat = "iwFileShortcutFormat";
        public const string g_strBackstageFileShortcutDescription = "iwFileShortcutDescriptionFormat";

        public const string g_strBackstageFileFormatSection1 = "iwBackStageFileDescription";
        public const string g_strBackstageFileFormatSection2 = "iwBackStageFileDetailFormat";

        public const string g_strAttachmentFileNameFormat = "iwAttachmentFileNameFormat";

        public const string g_strFirmID = "iwFirmID";
        public const string g_strUseFileName4NewVersion = "iwUseFileName4NewVersion";

        public const string g_strPurgeRecentAgeThreshold = "iwPurgeRecentAgeThreshold";

        /// <summary>
        /// Unlike its neighbours, this key has no "iw" prefix. Key strings are matched exactly, so
        /// normalising the prefix would change the key.
        /// </summary>
        public const string g_strValidateCheckoutLocation = "ValidateCheckoutLocation";
        public const string g_strReEnabledAddinOption = "iwReEnabledAddinOption";

        //this user option cannot be overriden by the policy if the option value is "off",
        //otherwise, this option value is determined by the policy value
        public const string g_strCheckoutOverdueAgeThreshold = "iwCheckoutOverdueAgeThreshold";
        public const string g_strDocCloseReminderTimeOfDay = "iwDocCloseReminderTimeOfDay";
        public const string g_strDocCloseReminderSnoozeDuration = "iwDocCloseReminderSnoozeDuration";
        public const string g_strDocCloseReminderMaxSnoozeNum = "iwDocCloseReminderMaxSnoozeNum";
        public const string g_strUseDocCloseReminder = "iwUseDocCloseReminder";
        public const string g_strUseCheckoutOverdueReminder = "iwUseCheckoutOverdueReminder";
        public const string g_strDeleteLocalFilePostImport = "iwDeleteLocalFilePostImport";
        public const string g_strKeepOnlyLatestLocal = "iwOnlyKeepLatestVersionatLocal";

        /// <summary>
        /// The import and recent-files keys use a dotted form, unlike the other keys in this class.
        /// </summary>
        public const string g_strDefaultDocClass = "weldaVo.Import.DocClass";
        public const string g_strDefaultEmailClass = "weldaVo.Import.EmailClass";

        public const string g_strDirRecentFiles = "weldaVo.Work.Recent";
        public const string g_strDirPreviewPath = "iwPreviewPath";
        public const string g_strDirTemplatesPath = "iwTemplatesPath";
        public const string g_strDirViewPath = "iwViewPath";
        /// <summary>
        /// This has the same string value as g_VALUE_PRESERVE_OLD_VERSION, so the two constants
        /// name the same key.
        /// </summary>
        public const string g_PRESERVE_OLD_VERSION = "PreserveOldVersion";
        public const string g_strFileSave = "FileSave";
        /// <summary>
        ///     This enables "Edit with DMS" to support two more browsers other than IE
        ///     1. When this option is not defined, "Edit with DMS" only supports IE.
        ///     2. When this option value is "ALL", "Edit with DMS" supports IE/Firefox and other ActiveX supported browser.
        ///     3. When this option value is other than "ALL", we break it into segments with "," and
        ///     let weldaVo Work review compares this list with LinkApp to note if that browser type is allowed or not.
        /// </summary>
        public const string g_strAllowIWLCallsFromSpecifiedBrowsers = "iwAllowIWLCallsFromSpecifiedBrowsers";
        public const string g_strAdditionalHelpLanguages = "iwAdditionalHelpLanguages";
        public const string g_strUseGoDriveForStorage = "iwUseweldaVoDriveForOfflineStorage";

        /// <summary>
        ///     This key refers to an admin option to determine whether server side filing has been enabled in the site.
        ///     1. When its value is "True", server side filing has been enabled and user can use it. (But it still needs to be
        ///     configured in work.
        ///     2. When its value is "False", server side filing has not been enabled and this feature should not been shown in
        ///     WorkAgent.
        /// </summary>
        public const string g_strSysServerSideFiling = "im.feature.serverSideFiling";
        public const string g_strHPFlowBaseUrl = "im.share.baseUrl";
        public const string g_strSysLinksiteServer = "im.feature.share";
        public const string g_strSysFlexibleFolderInUse = "im.feature.flexibleFolders";
        public const string g_strSysEmailDomain = "im.email.domain";
        public const string g_strSysDefaultEmailFolder = "im.email.filingFolder.defaultName";
        public const string g_strSysArchiveFolders = "im.feature.serverSideFiling.archiveFolders";
        /// <summary>
        /// This value contains a space and no prefix, so it must be matched with the space
        /// included.
        /// </summary>
        public const string g_strSysDefaultEmailClass = "Email Class";//this is an term in Work configuration system which defines the default class for email.

        /// <summary>
        ///     This key refers to an admin option to determine whether server side filing has been enabled in the site.
        ///     1. When its value is "True", server side filing has been enabled and user can use it. (But it still needs to be
        ///     configured in work.
        ///     2. When its value is "False", server side filing has not been enabled and this feature should not been shown in
        ///     WorkAgent.
        /// </summary>
        public const string g_strSysServerSideFiling_Legacy = "ServerSideFiling";
        public const string g_strSysLinksiteServer_Legacy = "Linksite Server Available";
        public const string g_strHPFlowBaseUrl_Legacy = "HpFlow BaseUrl";
        /// <summary>
        /// "Flesible" is spelled this way in the member name only, while the value reads "Flexible
        /// Folders In Use". Renaming the member does not affect the key.
        /// </summary>
        public const string g_strSysFlesibleFolderInUse_Legacy = "Flexible Folders In Use";
        public const string g_strSysEmailDomain_Legacy = "Email Domain";
        public const string g_strSysDefaultEmailFolder_Legacy = "Default Email Folder";//in year 2015 Auto Drop Area was changed to the Default Email Folder.
        /// <summary>
        /// The "im" inside this value and the next one is part of the literal key.
        /// </summary>
        public const string g_strShowWaitCursor = "ShowimWaitCursor";
        public const string g_str_Prefer_Connect_Near_DB = "imPreferConnectNearDB";

        #region OpenMenuOptions constants
        /// <summary>
        /// The open-menu keys below are per-application names that are looked up as strings.
        /// g_strPptOpen and g_strPowerPointOpen are two distinct keys.
        /// </summary>
        public const string g_strDefaultOpen = "DefaultOpen";
        #region File Extension
        /// <summary>
        ///     Word's extension option name
        /// </summary>
        public const string g_strWdOpen = "wordOpen";
        /// <summary>
        ///     Visio's extension option name
        /// </summary>
        public const string g_strVisioOpen = "visioOpen";
        /// <summary>
        ///     PPT's extension option name
        /// </summary>
        public const string g_strPptOpen = "pptOpen";
        /// <summary>
        /// This is a separate key from "pptOpen", so both spellings may need handling when
        /// PowerPoint open options are read.
        /// </summary>
        public const string g_strPowerPointOpen = "powerpointOpen";
        /// <summary>
        ///     Excel's extension option name
        /// </summary>
        public const string g_strXlOpen = "excelOpen";
        /// <summary>
        ///     PJ's extension option name
        /// </summary>
        public const string g_strPjOpen = "pjOpen";
        #endregion
        /// <summary>
        ///     Open by using the id of the object's save with.
        /// </summary>
        public const string g_strIwOpenDefault = "iwOpenDefault";
        /// <summary>
        ///     Open object as read only by using 
        /// IWOpenForm.OpenObjectReadOnly
        /// API.
        /// </summary>
        public const string g_strIwOpenReadOnly = "iwOpenReadOnly";
        /// <summary>
        ///     Open object as a copy.
        /// </summary>
        public const string g_strIwOpenasCopy = "iwOpenasCopy";
        /// <summary>
        ///     Open object as a new version.
        /// </summary>
        public const string g_strIwOpenasNewVersion = "iwOpenNewVersion";
        /// <summary>
        ///     Open object in a browser (Currently only HTML and Visio files).
        /// </summary>
        public const string g_strIwOpeninBrowser = "iwOpeninBrowser";
        /// <summary>
        ///     Open PDF in Acrobat with a transform (38.x+).
        /// </summary>
        public const string g_strIwOpenwithTransform = "iwOpenwithTransform";
        /// <summary>
        ///     Open in Protected Mode (Excel and PowerPoint user must still authorize the file). Value
        ///     - Value = true: all files are open in protected view.
        ///     - Value = false: all/certain files are open in normal view.
        ///     - Value = unset: the file's location will be checked and determine open in which view (usually work marked as
        ///     unsecured sites which work open in protected view)
        /// </summary>
        public const string g_strIwOpeninProtectedView = "iwOpeninProtectedView";
        /// <summary>
        ///     Open in Repair Mode (will flag a mware warning)
        /// </summary>
        public const string g_strIwOpenandRepair = "iwOpenandRepair";
        /// <summary>
        ///     Open in Offline Explorer (not supported yet)
        /// </summary>
        public const string g_strIwLocalOpen = "iwLocalOpen";
        /// <summary>
        ///     Open as Link in Word
        /// </summary>
        public const string g_strIwOpenAsLink = "iwOpenAsLink";
        /// <summary>
        ///     Open as Link to Latest Version in Word
        /// </summary>
        public const string g_strIwOpenAsLink2Latest = "iwOpenLinkToLatest";
        /// <summary>
        /// "excel" differs from "excelOpen", which is used for the Excel open option above.
        /// </summary>
        public const string g_strExcel = "excel";

        /// <summary>
        ///     This user preference refers an option in General > Runtime setup in work configuration.
        ///     So, it's been set by the work admin.
        /// </summary>
        public const string g_VALUE_ENABLE_EVENTS_WHEN_EMBEDDED = "EnableEventsWhenEmbedded";
        public const string g_VALUE_ENABLE_RE_SAVE_WITH_LOCALE = "EnableReSaveWithLocale";
        #endregion
        #region integration
        /// <summary>
        /// The integration section holds the PassiveMode, GUIMode and PreserveOldVersion keys
        /// defined below.
        /// </summary>
        public const string g_IntegrationOption = "integration";
        /// <summary>
        ///     This option indicates that integration layer can not pop up any UI.
        ///     When this option has been set, no any UI will pop up in WorkAgent.
        /// </summary>
        public const string g_VALUE_PASSIVE_MODE = "PassiveMode";
        /// <summary>
        ///     This option indicates that integration behaves like a standalone client.
        /// </summary>
        public const string g_VALUE_GUI_MODE = "GUIMode";

        /// <summary>
        ///     If user checkin a document without requesting a version, we will create a new version by coping the
        ///     original one.
        ///     When PreserveOldVersion = Never, we just check in the document. The older version will be keeping as
        ///     the latest version.
        /// </summary>
        public const string g_VALUE_PRESERVE_OLD_VERSION = "PreserveOldVersion";
        /// <summary>
        ///     In solleNix.ocx, some message has two buttons. One button allows user to
        ///     do something and the other button doesn't. We use this option to decide
        ///     whether hide the button which doesn't allow4 user to do something. So
        ///     users don't have to wait for 30 seconds.
        ///     By default, this option is set as false, because of the secuirty
        ///     policy.
        /// </summary>
        public const string g_VALUE_DISABLE_NO_BUTTON = "Disable No Button";
        /// <summary>
        ///     This enables remove the merge link of a first-level merge document.
        /// </summary>
        public const string g_VALUE_REMOVEMERGELINKONCLOSE = "RemoveMergeLinkOnClose";
        /// <summary>
        /// There is one open-filter key per Office application. The names follow the
        /// &lt;App&gt;DocumentOpenFilter pattern.
        /// </summary>
        public const string g_VALUE_WORD_DOCUMENTOPENFILTER = "WordDocumentOpenFilter";
        public const string g_VALUE_EXCEL_DOCUMENTOPENFILTER = "ExcelDocumentOpenFilter";
        public const string g_VALUE_POWERPOINT_DOCUMENTOPENFILTER = "PowerPointDocumentOpenFilter";
        public const string g_VALUE_VISIO_DOCUMENTOPENFILTER = "VisioDocumentOpenFilter";
        public const string g_VALUE_PROJECT_DOCUMENTOPENFILTER = "ProjectDocumentOpenFilter";
        public const string g_VALUE_WORD_CLAUSE_FINDER = "WordClauseFinder";
        /// <summary>
        ///     This defines the behaivor of Insert weldaVo Field. When this option is off, users see a date list to
        ///     populate the DMS field.  When this option is on, users see a metadata table and click rows to insert fields.
        /// </summary>
        public const string g_VALUE_INSERT_WELDAVO_FIELD = "InsertweldaVoField";
        public const string g_VALUE_INTEGRATED_PROCESSES = "IntegratedProcesses";

        /// <summary>
        ///     This feature is by design here for future weldaVo Go Drive Office Addin Support.
        ///     When user explicitly clicks weldaVo Go Drive Link and then choosing "Edit with weldaVo" after downloaded:
        ///     When this option (ReopeniManDriveFile) is true, it does:
        ///     0. If the restricted file type option for weldaVo Go Drive is OFF: Check for the drive in case it's mapped at
        ///     another drive letter. If the drive is found:
        ///     1. Reopen the file without prompting in the mapped weldaVo Go Drive if this option is ON.
        ///     2. Pop up question to prompt to reopen the file without prompting in the mapped weldaVo Go Drive if this option
        ///     is OFF.
        ///     When this option (ReopeniManDriveFile) is false, it does:
        ///     1. Always keep the downloaded file in place and open the file at its original place.
        /// </summary>
        public const string g_VALUE_RE_OPEN_GODRIVE_FILE = "ReopeniManDriveFile";
        #endregion
        #region footer
        public const string g_strFooter = "footer";
        /// <summary>
        ///     Footer Format.
        /// </summary>
        public const string g_VALUE_FOOTERFORMAT = "iwFooterFormat";
        /// <summary>
        ///     Auto Insert Footer
        /// </summary>
        public const string g_VALUE_AUTOFOOTER = "AutoInsert";
        #endregion
        #region audit
        /// <summary>
        /// Print-audit enable keys exist for Word, Excel, PowerPoint and Project, but page keys
        /// exist only for Word, Excel and PowerPoint.
        /// </summary>
        public const string g_strAudit = "audit";
        public const string g_VALUE_ENABLE_AUDIT_WORD_PRINT = "EnableAuditWordPrint";
        public const string g_VALUE_ENABLE_AUDIT_EXCEL_PRINT = "EnableAuditExcelPrint";
        public const string g_VALUE_ENABLE_AUDIT_PPT_PRINT = "EnableAuditPowerPointPrint";
        public const string g_VALUE_ENABLE_AUDIT_PROJECT_PRINT = "EnableAuditProjectPrint";
        public const string g_VALUE_AUDIT_WORD_PRINT_PAGES = "AuditWordPrintPages";
        public const string g_VALUE_AUDIT_EXCEL_PRINT_PAGES = "AuditExcelPrintPages";
        public const string g_VALUE_AUDIT_PPT_PRINT_PAGES = "AuditPowerPointPrintPages";
        #endregion
        #region preprofile
        public const string g_strPreProfile = "preProfile";
        public const string g_VALUE_ENABLE_PROFILING_NEW_FILE = "enableProfilingNewFile";
        #endregion
        /// <summary>
        /// These application names are plain values without a section prefix. "MSProject" is one
        /// word.
        /// </summary>
        public const string g_VALUE_ENABLE_WORD_APP = "Word";
        public const string g_VALUE_ENABLE_EXCEL_APP = "Excel";
        public const string g_VALUE_ENABLE_PPT_APP = "PowerPoint";
        public const string g_VALUE_ENABLE_VISIO_APP = "Visio";
        public const string g_VALUE_ENABLE_MSProject_APP = "MSProject";
        #region workagent
        /// <summary>
        /// The threshold keys come in count and age pairs for notifications and for attention.
        /// </summary>
        public const string g_strWorkAgent = "workagent";
        public const string g_strNotificationCountThreshold = "NotificationCountThreshold";
        public const string g_strNotificationAgeThreshold = "NotificationAgeThreshold";
        public const string g_strAttentionCountThreshold = "AttentionCountThreshold";
        public const string g_strAttentionAgeThreshold = "AttentionAgeThreshold";
        public const string g_strNonIntegratedProcesses = "NonIntegratedProcesses";
        public const string g_strRestrictOriginsToRegisteredServers = "RestrictOriginsToRegisteredServers";
        /// <summary>
        ///     Allow Access From Browsers
        ///     Used to grant access different SolleNix agent APIs.
        /// </summary>
        public const string g_strAllowedOrigins = "AllowedOrigins";
        /// <summary>
        ///     This option is used to let users to determine if SolleNix Agent update menu should be enabled.
        /// </summary>
        public const string g_strHideAgentAutoUpdateMenu = "HideAgentAutoUpdateMenu";
        #endregion
        #region documentLinkCommands
        /// <summary>
        ///     Document Link Commands
        /// </summary>
        public const string g_strDocumentLinkCommands = "documentLinkCommands";
        /// <summary>
        ///     Link to latest version
        /// </summary>
        public const string g_strIwLinkLatestVersion = "iwLinkLatestVersion";
        /// <summary>
        ///     Link to this version
        /// </summary>
        public const string g_strIwLinkThisVersion = "iwLinkThisVersion";
        #endregion

        #region Acrobat Smart Plug-In Configure Options
        /// <summary>
        ///     This option specifies the a doc modified date after that the plug-in
        ///     will flag it as modified.
        /// </summary>
        public const string g_strPDDocModifiedDate = "PDDocModifiedDate";
        /// <summary>
        ///     It's an option whose value specifies an XML defining the source of
        ///     is matched. ( /Root/ToolId/MatchedSmartPDDocTagXml )
        /// </summary>
        public const string g_strMatchedSmartPDDocTagXml = "MatchedSmartPDDocTagXml";
        /// <summary>
        ///     This is the root option name of PD Doc Pages.
        /// </summary>
        public const string g_strPDDocPages = "PDDocPages";
        /// <summary>
        ///     Defines the page numbers to be printed.
        /// </summary>
        public const string g_strPDDocPageNumber = "PDDocPageNumber";
        public const string g_strPDDocPageLocation = "PDDocPageLocation";
        public const string g_strAcrobatPlugInHostAction = "AcrobatPlugInHostAction";
        #endregion
        #region cost recovery
        public const string g_strCostRecovery = "costrecovery";
        /// <summary>
        /// "Enabled" is also the value of g_VALUE_ENABLE_ADOBE_CONVERSION. The two are told apart
        /// only by their sections, costrecovery and adobeconversion.
        /// </summary>
        public const string g_VALUE_ENABLE_COST_RECOVERY = "Enabled";
        /// <summary>
        ///     the seconds to check time and send it to the server.
        /// </summary>
        public const string g_VALUE_COST_RECOVERY_INTERVAL = "Interval";
        #endregion
        #region adobeconversion
        public const string g_strAdobeConversion = "adobeconversion";
        /// <summary>
        /// This has the same literal as the cost recovery "Enabled" key, so it must be read under
        /// the adobeconversion section.
        /// </summary>
        public const string g_VALUE_ENABLE_ADOBE_CONVERSION = "Enabled";
        #endregion
        #region download
        /// <summary>
        /// "Mininum" is spelled this way in the key below. The key string must stay exactly as
        /// written to match.
        /// </summary>
        public const string g_strWebDownload = "webdownload";
        public const string g_strWebDownloadFileFormat = "WebDownloadFileFormat";
        public const string g_strWebDownloadVersionFileFormat = "WebDownloadVersionFormat";
        public const string g_strWebDownloadPath = "WebDownloadPath";
        public const string g_strWebDownloadAlwaysLatest = "WebDownloadAlwaysLatest";
        /// <summary>
        ///     This user option refers Preferences > Web Download > Minimum number of files to download as a single file.
        ///     For example, 5
        /// </summary>
        public const string g_strWebDownloadMininumFiles2Zip = "WebDownloadMininumFiles2Zip";
        #endregion

        #region shellexecute
        /// <summary>
        ///     This option refers to configure group in the General preference.
        ///     1. When users enable "Automatically open new document in application after download" option (The value is ON),
        ///     "Launch
        ///     2. When users disable "Automatically open new document in application after download" option (The value is OFF),
        ///     "Ignore"
        /// </summary>
        public const string g_shellexecute = "shellexecute";
        #endregion
        /// <summary>
        ///     This refers to the extension file black list in User Options.The black list variable is defined by admin option.
        ///     Values are separated by , in between.
        /// </summary>
        public const string g_blacklist = "blacklist";

        #region BackStage options
        /// <summary>
        ///     Backstage view's general settings section.
        /// </summary>
        public const string g_strBackstageView = "backstageView";
        /// <summary>
        /// These keys live under the backstageView section.
        /// </summary>
        public const string g_VALUE_CACHE_BS_OBJECTS = "CacheObjects";
        public const string g_VALUE_AUTO_BS_VIEW = "AutoUpdateView";
        #endregion

    }
    #region interface for OfflineLibrary
    /// <summary>
    /// Unlike the neighbouring enums, this one has no ComVisible attribute, and it has a trailing
    /// comma after its last member.
    /// </summary>
    public enum OpenFormCallerType
    {
        General = 0,
        InsertAttachment = 1,
    };
    #endregion

    /// <summary>
    /// Values start at zero, so a default-initialised OptimizeFor is exportOptimizeForPrint.
    /// </summary>
    [ComVisible(true)]
    public enum OptimizeFor
    {
        exportOptimizeForPrint = 0,
        exportOptimizeForOnScreen = 1
    };
    #endregion

    #region Callback
    /// <summary>
    /// The callback delegates are hidden from COM, while OnObjectsSelectedHandler and
    /// PreferredServerChangedHandler below are exposed.
    /// </summary>
    [ComVisible(false)]
    public delegate void PreExecuteCallbackHandler(object sender, WCommandCallbackEventArgs e);
    [ComVisible(false)]
    public delegate void OnInitUICallbackHandler(object sender, WCommandCallbackEventArgs e);

    #endregion

    #region Events
    [ComVisible(true)]
    public delegate void OnObjectsSelectedHandler(object sender, WCommandSelectionEventArgs e);
    #region Office Addin Support
    /// <summary>
    /// This has no ComVisible attribute, unlike the selection and server-change handlers.
    /// </summary>
    public delegate void SyncOfflineEventHandler(object sender, SyncOfflineEventArgs e);
    #endregion
    #endregion

    #region for v2 interface
    /// <summary>
    /// This uses the plain EventArgs, so subscribers get no details about the change and must query
    /// the client for the new server.
    /// </summary>
    [ComVisible(true)]
    public delegate void PreferredServerChangedHandler(object sender, EventArgs e);
    #endregion
}
