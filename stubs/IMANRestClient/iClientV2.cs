// Stands in for the REST client library "IMANRestClient" (class WeldaVo.Server.Rest.Service.iClientV2),
// which weldaVo.iwObjects creates by name. It talks to the DMS REST server (the stand-in in
// stubs/RestServer): discovery (/api), explicit login (/api/v1/session/login, network-login),
// token refresh (application-login), logout, and the library calls weldaVo.iwObjects makes through it.
// The sign-in dialog is not part of it: the user name and password come from the environment
// variables IMANRESTCLIENT_USER and IMANRESTCLIENT_PASSWORD (none set: the login counts as cancelled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using weldaVo.IWInterfaces;
using weldaVo.iwObjects;
using weldaVo.Work.RestServices;

namespace WeldaVo.Server.Rest.Service
{
    public class iClientV2 : IiClientV2
    {
        private const string TOKEN_HEADER = "X-Auth-Token";
        private string _loginToken;
        private string _preferredLibrary;

        public iClientV2()
        {
        }

        #region properties
        public string RestUrl { get; set; }
        public string ServerUrl { get; set; }
        public string CustomerRestEndPoint { get; set; }
        public object Token { get; set; }
        public string ExtensionID { get; set; }
        public int LastHttpStatusCode { get; private set; }
        public string UserID { get; private set; }
        public string CustomerID { get; set; }
        public IWUser LoginUser { get; set; }
        public IWEnumLoginType LoginType { get; set; }
        public string[] Databases { get; private set; }
        public string[] FarDatabases { get; private set; }
        public int LastErrorCode { get; private set; }
        public string LastError { get; private set; }
        public Exception LastException { get; private set; }
        public DateTime TokenExpires { get; set; }
        public Version RestAPIVersion { get; private set; }

        /// <summary>
        /// Host name of the server.
        /// </summary>
        public string Domain
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(ServerUrl ?? string.Empty, UriKind.Absolute, out uri) ? uri.Host : null;
            }
        }

        public string AppUrl
        {
            get { return HostUrl; }
        }

        /// <summary>
        /// scheme://host:port of the server URL: discovery and session calls are made there.
        /// </summary>
        private string HostUrl
        {
            get
            {
                Uri uri;
                return Uri.TryCreate(ServerUrl ?? string.Empty, UriKind.Absolute, out uri) ? uri.GetLeftPart(UriPartial.Authority) : null;
            }
        }
        #endregion

        #region HTTP
        /// <summary>
        /// Sends one request; returns the HTTP status (0 when no answer came) and the answer body.
        /// </summary>
        private int Send(string method, string url, string body, string token, out string response, out WebHeaderCollection headers)
        {
            response = string.Empty;
            headers = null;
            LastException = null;
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Accept = "application/json";
                request.Proxy = null;
                if (!string.IsNullOrEmpty(token))
                    request.Headers[TOKEN_HEADER] = token;
                if (body != null)
                {
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    request.ContentType = "application/json";
                    request.ContentLength = data.Length;
                    using (var s = request.GetRequestStream())
                        s.Write(data, 0, data.Length);
                }

                HttpWebResponse rsp;
                try
                {
                    rsp = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException we) when (we.Response != null)
                {
                    rsp = (HttpWebResponse)we.Response;
                }

                using (rsp)
                using (var reader = new StreamReader(rsp.GetResponseStream(), Encoding.UTF8))
                {
                    response = reader.ReadToEnd();
                    headers = rsp.Headers;
                    return LastHttpStatusCode = (int)rsp.StatusCode;
                }
            }
            catch (Exception ex)
            {
                LastException = ex;
                LastError = ex.Message;
                return LastHttpStatusCode = 0;
            }
        }

        private int Send(string method, string url, string body, out string response)
        {
            WebHeaderCollection headers;
            return Send(method, url, body, Token?.ToString(), out response, out headers);
        }

        /// <summary>
        /// Records a failed call: the status as error code and the answer (or exception) as error text.
        /// </summary>
        private int Fail(int status, string response)
        {
            LastErrorCode = status;
            if (!string.IsNullOrEmpty(response))
                LastError = response;
            return -1;
        }

        private void ClearError()
        {
            LastErrorCode = 0;
            LastError = string.Empty;
            LastException = null;
        }
        #endregion

        #region application
        /// <summary>
        /// Sets the server and finds its REST API (the newest version /api lists) unless a REST URL
        /// is given.
        /// </summary>
        public int Initialize(string resturl, string serverUrl, string appkey, string clientkey)
        {
            ClearError();
            ServerUrl = serverUrl;
            RestUrl = resturl;
            if (string.IsNullOrEmpty(HostUrl))
                return Fail(0, "invalid server url");

            string json;
            WebHeaderCollection headers;
            int status = Send("GET", HostUrl + "/api", null, null, out json, out headers);
            if (status != 200)
                return Fail(status, json);

            ReadApi(JObject.Parse(json));
            return 0;
        }

        /// <summary>
        /// Reads /api: the REST URL and version, and when signed in the user, customer and libraries.
        /// </summary>
        private void ReadApi(JObject api)
        {
            var data = api["data"] as JObject;
            if (data == null)
                return;

            var latest = (data["versions"] as JArray)?.OfType<JObject>()
                .OrderBy(v => { Version ver; return Version.TryParse((string)v["version"], out ver) ? ver : new Version(0, 0); })
                .LastOrDefault();
            if (latest != null)
            {
                if (string.IsNullOrEmpty(RestUrl))
                    RestUrl = (string)latest["url"];
                Version version;
                if (Version.TryParse((string)latest["version"], out version))
                    RestAPIVersion = version;
            }

            var user = data["user"] as JObject;
            if (user != null)
            {
                UserID = (string)user["id"];
                CustomerID = (string)user["customer_id"] ?? CustomerID;
            }

            var work = data["work"] as JObject;
            if (work != null)
            {
                _preferredLibrary = (string)work["preferred_library"];
                var libraries = (work["libraries"] as JArray)?.OfType<JObject>().ToList() ?? new List<JObject>();
                string home = (string)libraries.FirstOrDefault(l => string.Equals((string)l["alias"], _preferredLibrary, StringComparison.OrdinalIgnoreCase))?["region"];
                Databases = libraries.Select(l => (string)l["alias"]).ToArray();
                FarDatabases = libraries.Where(l => !string.IsNullOrEmpty((string)l["region"]) && !string.Equals((string)l["region"], home, StringComparison.OrdinalIgnoreCase))
                    .Select(l => (string)l["alias"]).ToArray();
            }
        }

        /// <summary>
        /// Signs in: an unexpired token is kept; otherwise the user's name and password log in
        /// (as a virtual user, then as a network user). 0 signed in, 1 cancelled (no credentials),
        /// -1 failed (LastErrorCode holds the HTTP status, LastError the server's answer).
        /// </summary>
        public int AutoLogin(bool bSilentLogin = false)
        {
            ClearError();
            if (Token != null && !TokenExpired())
                return 0;

            if (string.IsNullOrEmpty(HostUrl))
                return Fail(0, "missing server url");

            string user = Environment.GetEnvironmentVariable("IMANRESTCLIENT_USER");
            string password = Environment.GetEnvironmentVariable("IMANRESTCLIENT_PASSWORD");
            if (string.IsNullOrEmpty(user) || password == null)
            {
                if (bSilentLogin)
                    return Fail(2, "no stored credential for a silent login");
                return 1;
            }

            string json = null;
            WebHeaderCollection headers = null;
            int status = 0;
            var body = new JObject { ["application_name"] = "Web Mobile", ["user_id"] = user, ["password"] = password, ["persona"] = "login" }.ToString();
            foreach (var op in (user.IndexOfAny(new[] { '\\', '@' }) == -1) ? new[] { "session/login", "session/network-login" } : new[] { "session/network-login", "session/login" })
            {
                status = Send("PUT", HostUrl + "/api/v1/" + op, body, null, out json, out headers);
                if (status == 200)
                    break;
            }
            if (status != 200)
                return Fail(status, json);

            var answer = JObject.Parse(json);
            _loginToken = headers?[TOKEN_HEADER] ?? (string)answer[TOKEN_HEADER];
            SetToken(_loginToken, answer);
            LoginType = IWEnumLoginType.LoginType_UserNamePassword;

            if (LoadSession() != 0)
                return -1;
            return 0;
        }

        private void SetToken(string token, JObject answer)
        {
            Token = token;
            CustomerID = (string)answer["customer_id"] ?? CustomerID;
            int maxAge = (int?)answer["max_age"] ?? 0;
            TokenExpires = maxAge > 0 ? DateTime.Now.AddSeconds(maxAge) : DateTime.MaxValue;
        }

        /// <summary>
        /// After signing in: user, customer and libraries from /api, the customer endpoint and the
        /// signed-in user's details.
        /// </summary>
        private int LoadSession()
        {
            string json;
            int status = Send("GET", HostUrl + "/api?features=true", null, out json);
            if (status != 200)
                return Fail(status, json);
            ReadApi(JObject.Parse(json));

            CustomerRestEndPoint = RestUrl.TrimEnd('/') + "/customers/" + CustomerID;

            status = Send("GET", CustomerRestEndPoint + "/users/me", null, out json);
            if (status != 200)
                return Fail(status, json);
            LoginUser = (JObject.Parse(json)["data"] as JObject)?.ToObject<WUser>();
            return 0;
        }

        /// <summary>
        /// Ends the session on the server and forgets the token.
        /// </summary>
        public void Logout()
        {
            ClearError();
            string json;
            int status = Send("GET", HostUrl + "/api/v1/session/logout", null, out json);
            if (status != 200)
                Fail(status, json);

            Token = null;
            _loginToken = null;
            TokenExpires = DateTime.MinValue;
        }

        /// <summary>
        /// Gets a new token for the login token (application login).
        /// </summary>
        public void RefreshToken()
        {
            ClearError();
            if (string.IsNullOrEmpty(_loginToken))
                return;

            string json;
            WebHeaderCollection headers;
            var body = new JObject { ["application_name"] = "Web Mobile", ["login_token"] = _loginToken, ["persona"] = "user" }.ToString();
            int status = Send("PUT", HostUrl + "/api/v1/session/application-login", body, null, out json, out headers);
            if (status != 200)
            {
                Fail(status, json);
                return;
            }
            var answer = JObject.Parse(json);
            SetToken(headers?[TOKEN_HEADER] ?? (string)answer[TOKEN_HEADER], answer);
        }

        public bool TokenExpired()
        {
            return TokenExpires <= DateTime.Now;
        }

        public int GetDatabasesWithRegion(out ArrayList dbs, out ArrayList farDbs, out string strjson)
        {
            ClearError();
            dbs = null;
            farDbs = null;
            int status = Send("GET", HostUrl + "/api", null, out strjson);
            if (status != 200)
                return Fail(status, strjson);

            ReadApi(JObject.Parse(strjson));
            dbs = new ArrayList(Databases ?? new string[0]);
            farDbs = new ArrayList(FarDatabases ?? new string[0]);
            return 0;
        }

        /// <summary>
        /// The server's system configuration (system/config) as name-value pairs.
        /// </summary>
        public int GetConfigurations(out Dictionary<string, string> configurations, out string strJson)
        {
            ClearError();
            configurations = null;
            int status = Send("GET", CustomerRestEndPoint + "/system/config", null, out strJson);
            if (status != 200)
                return Fail(status, strJson);

            configurations = new Dictionary<string, string>();
            foreach (var p in ((JObject.Parse(strJson)["data"] as JObject) ?? new JObject()).Properties())
                configurations[p.Name] = p.Value.ToString();
            return 0;
        }

        public int GetCaptionsByIDs(string database, out string strjson, string ids = null, int limit = 500)
        {
            ClearError();
            string library = string.IsNullOrEmpty(database) ? _preferredLibrary : database;
            string url = string.Format("{0}/libraries/{1}/captions?limit={2}", CustomerRestEndPoint, library, limit);
            if (!string.IsNullOrEmpty(ids))
                url += "&ids=" + Uri.EscapeDataString(ids);
            int status = Send("GET", url, null, out strjson);
            return status == 200 ? 0 : Fail(status, strjson);
        }
        #endregion

        #region objects
        public int GetDocumentOperations(ref IWDocument wDoc, out string strjson)
        {
            ClearError();
            var request = new WRestDocumentOperations(wDoc.Database, wDoc.ObjectID) { Connector = WRestV2ClientConnector.CreateInstance(this) };
            var rsp = request.Get();
            strjson = request.LastResponse;
            if (rsp?.Items == null)
                return Fail(request.LastReturnCode, request.LastRequestError);

            var operations = new WOptionKeys();
            foreach (var kv in rsp.Items)
                operations.Add(kv.Key, kv.Value);
            wDoc.Operations = operations;
            return 0;
        }

        public int GetWorkspace(IWObject idObj, out IWWorkspace wks, ref string strjson)
        {
            ClearError();
            wks = null;
            string json;
            int status = Send("GET", string.Format("{0}/libraries/{1}/workspaces/{2}", CustomerRestEndPoint, idObj.Database, idObj.ObjectID), null, out json);
            strjson = json;
            if (status != 200)
                return Fail(status, json);

            wks = new WWorkspace(JObject.Parse(json)["data"]?.ToString(), ServerUrl);
            return 0;
        }

        /// <summary>
        /// Reads the latest version of the document's number; true when the object is that version.
        /// </summary>
        public bool IsLatestVersion(IWObject idObj, out IWDocument doc)
        {
            ClearError();
            doc = null;
            var wObj = new WObject(idObj.Database, idObj.ObjectID);
            string json;
            int status = Send("GET", string.Format("{0}/libraries/{1}/documents/{2}", CustomerRestEndPoint, wObj.Database, wObj.BaseNumber), null, out json);
            if (status != 200)
            {
                Fail(status, json);
                return false;
            }

            doc = new WDocument(JObject.Parse(json)["data"]?.ToString(), ServerUrl);
            return wObj.BaseVersion == 0 || doc.VersionNumber == wObj.BaseVersion;
        }
        #endregion

        #region not used by this build's callers
        public int GetConfigFieldFiles(string fieldName, string defaultConfigurationFolderPath, Dictionary<string, string> specificConfigurationFolderPaths, string stagingFilePath, string database) { throw new NotSupportedException(); }
        public int GetConfigFilesInfo(string appname, string database, out IWConfigFileInfos fileinfos, ref string strJson) { throw new NotSupportedException(); }
        public int GetConfigFile(string configFileURL, string filepath, string database, ref string strJson) { throw new NotSupportedException(); }
        public int GetSettingFiles(string settingCategory, string defaultConfigurationFolderPath, Dictionary<string, string> specificConfigurationFolderPaths, string stagingFolderPath) { throw new NotSupportedException(); }
        public int GetSettingFilesInfo(string settingCategory, out IWConfigFileInfos fileInfos, ref string strJson) { throw new NotSupportedException(); }
        public int GetSettingFile(string configFileURL, string filePath, ref string strJson) { throw new NotSupportedException(); }
        public int GetSettings(out Dictionary<string, string> settings, out string strJson) { throw new NotSupportedException(); }
        public int GetAppTypes(string database, out object appTypeList, int offset, int limit, ref string strjson, string extension) { throw new NotSupportedException(); }
        public int GetAllCheckoutDocuments(long limit, bool bTotal, List<string> fileTypes, out IWObjects docs, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int GetDatabases(out ArrayList dbs, out string strjson) { throw new NotSupportedException(); }
        public int GetDefaultEmailFolderFromWorkspace(IWObject ws, out IWFolder fld, ref string strjson) { throw new NotSupportedException(); }
        public int GetDocument(IWObject obj, out IWDocument doc, ref string strjson) { throw new NotSupportedException(); }
        public int GetDocumentCheckoutInfo(IWObject idObj, out IWCheckoutInfo checkoutInfo, ref string strjson) { throw new NotSupportedException(); }
        public int GetDocumentFile(IWObject wDoc, string path, IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport) { throw new NotSupportedException(); }
        public int GetDocumentFile(IWDocument wDoc, string path = "", bool updateFilePath = false, IWDocumentHistoryType enumHistType = IWDocumentHistoryType.iwHistoryExport) { throw new NotSupportedException(); }
        public int GetDocumentPath(IWObject docIdObj, out IWWorkspace rootWorkspace, out IWFolder parentFld, out string path, ref string strjson) { throw new NotSupportedException(); }
        public int GetFolder(IWObject wObj, out IWFolder fld, ref string strjson) { throw new NotSupportedException(); }
        public int GetFolderChildren(IWObject idObj, uint limit, out IWObjects objlist, ref string strjson, bool exclude_docs = false) { throw new NotSupportedException(); }
        public int FolderSearch(IWFolderSearchParameters wsParams, string database, out IWObjects objlist, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int GetFolderPath(IWObject idObj, out string strPath, ref string strjson) { throw new NotSupportedException(); }
        public int GetFolderPath(IWObject idObj, out string strPath, out IWWorkspace rootWS, ref string strjson) { throw new NotSupportedException(); }
        public int GetFolderNameValuePairs(IWObject idObj, out Dictionary<string, string> namevalues, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentCustomAttibutes(WCustomAttributType wctype, long since_days, long limit, long offset, bool bTotal, string database, out IWCustomAttributes cusattribs, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentDocuments(long types, long since_days, long limit, long offset, bool bTotal, List<string> fileTypes, string database, out IWObjects docs, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public void GetRecentDocuments(WSRecentDocumentTypes types, long since_days, long limit, long offset, bool bTotal, List<string> fileTypes, out IWObjects docs, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentEmails(int since_days, out IWObjects docs, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentViewedDocuments(string database, out IWObjects docs, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentFolders(long since_days, long limit, long offset, bool bTotal, string database, out IWObjects fls, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int GetRecentWorkspaces(long since_days, long limit, long offset, bool bTotal, string database, out IWObjects wks, out int iTotal, ref string strjson) { throw new NotSupportedException(); }
        public int GetMyFavorites(long limit, long offset, bool bTotal, List<string> fileTypes, string database, out IWObjects favs, out int iTotal, ref string strjson) { throw new NotSupportedException(); }
        public int GetMyMatters(long limit, long offset, bool bTotal, string database, out IWObjects wks, out int iTotal, ref string strjson) { throw new NotSupportedException(); }
        public int GetPreviewPage(IWObject docObj, int pageno, int iWidth, int iHeight, string filename, ref string previewToken, ref string strjson) { throw new NotSupportedException(); }
        public int GetUser(string useId, string database, out IWUser user, ref string strjson) { throw new NotSupportedException(); }
        public int GetLoginUser(string database, out IWUser user, ref string strjson) { throw new NotSupportedException(); }
        public int SearchUserBySmtpAddress(string database, string userSmtpAddress, out List<IWUser> users, ref string strjson) { throw new NotSupportedException(); }
        public int GetVirtualDocument(string databaseID, out string newID, ref string strjson) { throw new NotSupportedException(); }
        public int GetVirtualVersion(IWObject docObj, out string newID, ref string strjson) { throw new NotSupportedException(); }
        public int GetWorkspaceChildren(IWObject idObj, uint limit, out IWObjects objlist, ref string strjson) { throw new NotSupportedException(); }
        public int WorkspaceSearch(IWWorkspaceSearchParameters wsParams, string database, out IWObjects objlist, out int iTotalCount, ref string strjson) { throw new NotSupportedException(); }
        public int CreateDocumentCopy(IWObject fldidObj, IWDocument copiedDoc, out IWDocument newDoc, ref string strjson) { throw new NotSupportedException(); }
        public int CreateSubFolder(IWObject fld, IWFolderProfile fldprof, ref string newfldid, ref string strjson) { throw new NotSupportedException(); }
        public int DeleteDocument(IWObject docObj, ref string strjson) { throw new NotSupportedException(); }
        public int DeleteDocumentLock(IWObject docObj, ref IWDocument updatedDoc, ref string strjson) { throw new NotSupportedException(); }
        public int EmailFilingRequest(IWObjects request, string database, ref string strjson) { throw new NotSupportedException(); }
        public int LockDocument(IWObject doc, ref IWCheckoutInfo wDocCheckoutInfo, ref string strjson) { throw new NotSupportedException(); }
        public int RelateFixedFormatDocument(IWDocument sourceDocumentLibraryID, IWDocument fixedFormatDocumentID, ref string json) { throw new NotSupportedException(); }
        public int UpdateDocumentHistory(IWDocument doc, IWDocumentHistory docHist, ref string strjson) { throw new NotSupportedException(); }
        public int UpdateDocumentProfile(IWDocument docprofile, ref string strjson) { throw new NotSupportedException(); }
        public int UpdateDocumentWithProfile(IWDocument docprofile, string uploadFilePath, string updateIdealFilePath, IWEnumFileLockOption lockOption, out IWDocument updatedDoc, ref string strjson) { throw new NotSupportedException(); }
        public int UploadAsNewVersion(IWObject docObj, IWDocument docprofile, string uploadFilePath, string newVerIdealPath, IWEnumFileLockOption lockOption, string auditComments, out IWDocument newVer, ref string strjson) { throw new NotSupportedException(); }
        public int UploadFileToFolder(IWFolder folder, string filename, IWDocument docprofile, IWEnumFileLockOption lockOption, string auditComments, out IWDocument newDoc, ref string strjson) { throw new NotSupportedException(); }
        public int InsertFilingFolder(string strDatabase, ref IWFilingFolder filingfolder, ref string strjson) { throw new NotSupportedException(); }
        public int GetFilingFolders(string strDatabase, string userid, out IWObjects flds, ref string strjson) { throw new NotSupportedException(); }
        public int UpdateFilingFolder(string strDatabase, IWFilingFolder filingfolder, ref string strjson) { throw new NotSupportedException(); }
        public int DeleteFilingFolder(string strDatabase, long sid, ref string strjson) { throw new NotSupportedException(); }
        public int GetCustomTableEntry(WCustomAttributType customType, string alias, string database, out IWCustomAttribute customAttr, ref string strjson) { throw new NotSupportedException(); }
        public int GetChildCustomTableEntry(WCustomAttributType customType, string parentAlias, string childAlias, string database, out IWCustomAttribute customAtti, ref string strjson) { throw new NotSupportedException(); }
        public int SearchCustomTableEntries(WCustomAttributType customType, int iLimit, int iOffset, string query, bool bTotalFlag, string database, out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true) { throw new NotSupportedException(); }
        public int SearchChildCustomTableEntries(WCustomAttributType customType, string parentAlias, int iLimit, int iOffset, string query, bool bTotalFlag, string database, out IWCustomAttributes customAttrs, out int iTotalCount, ref string strjson, bool begins_with = true) { throw new NotSupportedException(); }
        public int CreateFolderInWorkspace(IWObject fld, IWFolderProfile fldprof, ref string newfldid, ref string strjson) { throw new NotSupportedException(); }
        public IWProfileSearchParameters CreateProfileSearchParameters() { throw new NotSupportedException(); }
        public IWWorkspaceSearchParameters CreateWorkspaceSearchParameters() { throw new NotSupportedException(); }
        public IWFolderSearchParameters CreateFolderSearchParameters() { throw new NotSupportedException(); }
        public void CheckoutDocument(string customerId, string libraryId, string documentId, string jsonPost, string path) { throw new NotSupportedException(); }
        public int GetVisibleFields(out string json) { throw new NotSupportedException(); }
        public int GetWebAppVersion(out Version version) { throw new NotSupportedException(); }
        #endregion
    }
}
