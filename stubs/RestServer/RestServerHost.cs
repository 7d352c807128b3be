// Stands in for the DMS REST server: an HttpListener on 127.0.0.1 serving the sign-in endpoints
// (/api, /api/v1/session/*, /auth/oauth2/*) and the library endpoints the REST client calls, from
// the data in RestStore. Tokens are issued on login and checked on every library call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace RestServer
{
  public class RestServerHost : IDisposable
  {
    private const string TOKEN_HEADER = "X-Auth-Token";
    private static readonly string[] ApiTokenKinds = { "login", "app", "access" };
    private static readonly string[] InternalKeys = { "parent_folders", "operations", "acl", "checkout", "history", "shortcuts", "name_value_pairs" };

    private readonly HttpListener _listener = new HttpListener();
    private Thread _thread;

    public RestServerHost(int port, string dataDir)
    {
      Port = port;
      Store = new RestStore(dataDir);
      _listener.Prefixes.Add(BaseUrl + "/");
    }

    public int Port { get; }

    public RestStore Store { get; }

    /// <summary>
    /// e.g. http://127.0.0.1:8181
    /// </summary>
    public string BaseUrl { get { return "http://127.0.0.1:" + Port; } }

    /// <summary>
    /// REST base for library calls of the customer.
    /// </summary>
    public string CustomerRestEndPoint { get { return BaseUrl + "/work/api/v2/customers/" + Store.CustomerId; } }

    public void Start()
    {
      _listener.Start();
      _thread = new Thread(Loop) { IsBackground = true, Name = "RestServer" };
      _thread.Start();
    }

    public void Dispose()
    {
      try
      {
        _listener.Stop();
        _listener.Close();
      }
      catch (ObjectDisposedException)
      {
      }
    }

    private void Loop()
    {
      while (_listener.IsListening)
      {
        HttpListenerContext ctx;
        try
        {
          ctx = _listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
      }
    }

    #region plumbing

    private class Reply
    {
      public int Status = 200;
      public byte[] Body;
      public string ContentType = "application/json";
      public Dictionary<string, string> Headers = new Dictionary<string, string>();
    }

    private static Reply Json(int status, JToken body)
    {
      return new Reply { Status = status, Body = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body.ToString(Newtonsoft.Json.Formatting.None)) };
    }

    private static Reply Error(int status, string code, string message)
    {
      return Json(status, new JObject { ["error"] = new JObject { ["code"] = code, ["message"] = message } });
    }

    private static Reply Data(JToken data, int status = 200)
    {
      return Json(status, new JObject { ["data"] = data });
    }

    private class Call
    {
      public string Method;
      public string[] Segments;
      public NameValueCollection Query;
      public byte[] RawBody;
      public string ContentType;
      public string Token;
      public string UserId;

      public string Body { get { return Encoding.UTF8.GetString(RawBody); } }

      public JObject JsonBody
      {
        get
        {
          string s = Body;
          return string.IsNullOrWhiteSpace(s) ? null : RestStore.ParseJson(s);
        }
      }

      public NameValueCollection Form { get { return HttpUtility.ParseQueryString(Body); } }
    }

    private void Handle(HttpListenerContext ctx)
    {
      Reply reply;
      try
      {
        var req = ctx.Request;
        var call = new Call
        {
          Method = req.HttpMethod.ToUpperInvariant(),
          Segments = req.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray(),
          Query = HttpUtility.ParseQueryString(req.Url.Query),
          ContentType = req.ContentType ?? string.Empty,
          Token = req.Headers[TOKEN_HEADER] ?? req.Cookies[TOKEN_HEADER]?.Value
        };
        string authz = req.Headers["Authorization"];
        if (call.Token == null && authz != null && authz.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
          call.Token = authz.Substring(7).Trim();
        }
        using (var ms = new MemoryStream())
        {
          req.InputStream.CopyTo(ms);
          call.RawBody = ms.ToArray();
        }
        reply = Route(call);
      }
      catch (Exception ex)
      {
        reply = Error(500, "internal_error", ex.Message);
      }

      try
      {
        var rsp = ctx.Response;
        rsp.StatusCode = reply.Status;
        rsp.ContentType = reply.ContentType;
        foreach (var h in reply.Headers)
        {
          rsp.Headers[h.Key] = h.Value;
        }
        byte[] body = reply.Body ?? new byte[0];
        rsp.ContentLength64 = body.Length;
        rsp.OutputStream.Write(body, 0, body.Length);
        rsp.Close();
      }
      catch (Exception)
      {
        // the client went away
      }
    }

    private static bool Is(string[] s, int start, params string[] names)
    {
      if (s.Length - start != names.Length) return false;
      for (int i = 0; i < names.Length; i++)
      {
        if (names[i] != null && !string.Equals(s[start + i], names[i], StringComparison.OrdinalIgnoreCase)) return false;
      }
      return true;
    }

    #endregion

    private Reply Route(Call c)
    {
      string[] s = c.Segments;

      if (s.Length == 0) return Page(200, "Work server", "<p>Work REST server stand-in.</p>");
      if (Is(s, 0, "api")) return Api(c);
      if (Is(s, 0, "login", "network.html")) return NetworkLoginPage(c);
      if (Is(s, 0, "login", "saml.html")) return SamlLoginPage(c);
      if (s.Length == 4 && Is(s, 0, "api", "v1", "session", null))
      {
        switch (s[3].ToLowerInvariant())
        {
          case "login":
          case "network-login":
            return c.Method == "PUT" || c.Method == "POST" ? ExplicitLogin(c) : Error(405, "method_not_allowed", c.Method);
          case "application-login":
            return ApplicationLogin(c);
          case "saml-login":
            return SamlLogin(c);
          case "logout":
            return Logout(c);
        }
      }
      if (Is(s, 0, "auth", "oauth2", "token")) return OauthToken(c);
      if (Is(s, 0, "auth", "oauth2", "revoke-token")) return RevokeToken(c);
      if (Is(s, 0, "auth", "oauth2", "authorize")) return Authorize(c);

      // REST base: .../customers/{id}/..., or /api/v1/..., /api/v2/..., /work/api/v2/...
      int start = Array.FindIndex(s, x => string.Equals(x, "customers", StringComparison.OrdinalIgnoreCase));
      if (start >= 0)
      {
        if (start + 1 >= s.Length || s[start + 1] != Store.CustomerId) return Error(404, "not_found", "unknown customer");
        start += 2;
      }
      else
      {
        start = Array.FindIndex(s, x => x.Length > 1 && x[0] == 'v' && char.IsDigit(x[1])) + 1;
        if (start <= 0) return Error(404, "not_found", string.Join("/", s));
      }

      c.UserId = Store.CheckToken(c.Token, ApiTokenKinds);
      if (c.UserId == null) return Error(401, "unauthorized", "missing or invalid auth token");

      lock (Store.Lock)
      {
        return RouteApi(c, start);
      }
    }

    private Reply RouteApi(Call c, int i)
    {
      string[] s = c.Segments;
      if (Is(s, i, "users", "me")) return Data(UserJson(Store.FindUser(c.UserId)));
      if (Is(s, i, "users", null))
      {
        var u = Store.FindUser(s[i + 1]);
        return u == null ? Error(404, "not_found", "no such user") : Data(UserJson(u));
      }
      if (Is(s, i, "system", "config")) return Data(new JObject { ["Version"] = DmsVersion });
      if (Is(s, i, "settings", "app-extensions")) return Data(Store.State["app_extensions"]);

      if (s.Length - i < 2 || !string.Equals(s[i], "libraries", StringComparison.OrdinalIgnoreCase)) return Error(404, "not_found", string.Join("/", s));
      string lib = s[i + 1];
      if (!Store.HasLibrary(lib)) return Error(404, "not_found", "no such library: " + lib);
      i += 2;

      if (Is(s, i, "documents") && c.Method == "GET") return SearchDocuments(c, lib);
      if (s.Length - i >= 2 && string.Equals(s[i], "documents", StringComparison.OrdinalIgnoreCase)) return RouteDocument(c, lib, i + 1);
      if (s.Length - i == 3 && string.Equals(s[i], "folders", StringComparison.OrdinalIgnoreCase)) return RouteFolder(c, lib, s[i + 1], s[i + 2].ToLowerInvariant());
      if (Is(s, i, "folders", null) && c.Method == "GET") return Folder(lib, s[i + 1]);
      if (Is(s, i, "filing-folders") || Is(s, i, "filing-folder")) return FilingFolders(c, lib);
      if (Is(s, i, "filing-folders", null) || Is(s, i, "filing-folder", null)) return FilingFolder(c, lib, s[i + 1]);
      if (Is(s, i, "email", "filing-request") && c.Method == "POST") return FilingRequest(c, lib);
      if (Is(s, i, "customs", null, "search")) return CustomSearch(c, lib, s[i + 1], null);
      if (Is(s, i, "customs", null, null, null, "search")) return CustomSearch(c, lib, s[i + 3], s[i + 2]);
      if (Is(s, i, "captions")) return Captions(c, lib);
      if (Is(s, i, "workspaces", null) && c.Method == "GET") return Workspace(lib, s[i + 1]);
      return Error(404, "not_found", string.Join("/", s));
    }

    #region sign-in

    private string DmsVersion { get { return (string)Store.State["dms_version"] ?? "10.3.0"; } }

    private Reply Api(Call c)
    {
      string user = Store.CheckToken(c.Token, ApiTokenKinds);
      var data = new JObject
      {
        ["auth_status"] = user == null ? "unauthenticated" : "authenticated",
        ["dms_version"] = DmsVersion,
        ["versions"] = new JArray(
          new JObject { ["name"] = "v1", ["url"] = BaseUrl + "/api/v1", ["version"] = "1.0" },
          new JObject { ["name"] = "v2", ["url"] = BaseUrl + "/work/api/v2", ["version"] = "2.0" }),
        ["capabilities"] = Store.State["capabilities"] ?? new JArray()
      };
      if (user != null)
      {
        var u = Store.FindUser(user);
        data["user"] = new JObject { ["id"] = u["user_id"], ["customer_id"] = Store.CustomerId, ["email"] = u["email"] };
        data["work"] = new JObject
        {
          ["preferred_library"] = u["preferred_database"],
          ["libraries"] = Store.State["libraries"]
        };
        if (string.Equals(c.Query["features"], "true", StringComparison.OrdinalIgnoreCase))
        {
          data["features"] = Store.State["features"] ?? new JObject();
        }
      }
      return Data(data);
    }

    private Reply LoginReply(string token)
    {
      var r = Json(200, new JObject { [TOKEN_HEADER] = token, ["customer_id"] = Store.CustomerId, ["max_age"] = Store.MaxAge });
      r.Headers[TOKEN_HEADER] = token;
      return r;
    }

    private Reply ExplicitLogin(Call c)
    {
      JObject body = c.JsonBody;
      var user = body == null ? null : Store.CheckPassword((string)body["user_id"], (string)body["password"]);
      if (user == null) return Error(401, "invalid_credentials", "invalid user name or password");
      return LoginReply(Store.IssueToken((string)user["user_id"], "login"));
    }

    private Reply ApplicationLogin(Call c)
    {
      JObject body = c.JsonBody;
      string user = Store.CheckToken((string)body?["login_token"], "login", "refresh");
      if (user == null) return Error(401, "invalid_token", "login token invalid or revoked");
      return LoginReply(Store.IssueToken(user, "app"));
    }

    private Reply Logout(Call c)
    {
      if (Store.CheckToken(c.Token, ApiTokenKinds) == null) return Error(401, "unauthorized", "missing or invalid auth token");
      Store.RevokeToken(c.Token);
      return Json(200, new JObject());
    }

    private Reply OauthToken(Call c)
    {
      if (c.Method != "POST") return Error(405, "method_not_allowed", c.Method);
      var f = c.Form;
      string user = null;
      string refresh = null;
      switch (f["grant_type"])
      {
        case "authorization_code":
          user = Store.CheckToken(f["code"], "code");
          if (user != null && !PkceMatches(Store.TokenNote(f["code"]), f["code_verifier"])) user = null;
          Store.RevokeToken(f["code"]);
          break;
        case "refresh_token":
          user = Store.CheckToken(f["refresh_token"], "refresh", "login");
          refresh = f["refresh_token"];
          break;
        case "password":
          user = (string)Store.CheckPassword(f["username"], f["password"])?["user_id"];
          break;
        default:
          return Json(400, new JObject { ["error"] = "unsupported_grant_type" });
      }
      if (user == null) return Json(401, new JObject { ["error"] = "invalid_grant" });
      return Json(200, new JObject
      {
        ["access_token"] = Store.IssueToken(user, "access"),
        ["refresh_token"] = refresh ?? Store.IssueToken(user, "refresh"),
        ["expires_in"] = Store.MaxAge,
        ["token_type"] = "bearer"
      });
    }

    private Reply RevokeToken(Call c)
    {
      string token = c.Form["access_token"] ?? c.Form["token"] ?? c.Token;
      if (!Store.RevokeToken(token)) return Json(401, new JObject { ["error"] = "invalid_token" });
      return Json(200, new JObject());
    }

    /// <summary>
    /// Code grant: a signed-in caller (token) or a posted user name and password is sent on to
    /// redirect_uri with a one-time code; otherwise a sign-in form is shown.
    /// </summary>
    private Reply Authorize(Call c)
    {
      NameValueCollection p = c.Method == "POST" ? c.Form : c.Query;
      string user = Store.CheckToken(c.Token, ApiTokenKinds);
      if (user == null && p["username"] != null)
      {
        user = (string)Store.CheckPassword(p["username"], p["password"])?["user_id"];
        if (user == null) return Html(401, "Invalid user name or password.", p);
      }
      if (user == null) return Html(200, null, p);

      string redirect = p["redirect_uri"];
      if (string.IsNullOrEmpty(redirect)) return Error(400, "invalid_request", "redirect_uri missing");
      string challenge = p["code_challenge"] == null ? null : (p["code_challenge_method"] ?? "plain") + ":" + p["code_challenge"];
      string location = redirect + (redirect.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(Store.IssueToken(user, "code", challenge));
      if (!string.IsNullOrEmpty(p["state"])) location += "&state=" + Uri.EscapeDataString(p["state"]);
      var r = new Reply { Status = 302, Body = new byte[0], ContentType = "text/plain" };
      r.Headers["Location"] = location;
      return r;
    }

    /// <summary>
    /// A code issued with a PKCE challenge ("method:challenge") needs the matching verifier.
    /// </summary>
    private static bool PkceMatches(string challenge, string verifier)
    {
      if (challenge == null) return true;
      if (verifier == null) return false;
      int i = challenge.IndexOf(':');
      string method = challenge.Substring(0, i), expected = challenge.Substring(i + 1);
      if (string.Equals(method, "S256", StringComparison.OrdinalIgnoreCase))
      {
        byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.ASCII.GetBytes(verifier));
        verifier = Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_');
      }
      return verifier == expected;
    }

    private static Reply Html(int status, string message, NameValueCollection p)
    {
      var sb = new StringBuilder("<html><body><form method=\"post\">");
      if (message != null) sb.Append("<p>").Append(HttpUtility.HtmlEncode(message)).Append("</p>");
      foreach (string k in p.AllKeys.Where(k => k != null && k != "username" && k != "password"))
      {
        sb.AppendFormat("<input type=\"hidden\" name=\"{0}\" value=\"{1}\"/>", HttpUtility.HtmlAttributeEncode(k), HttpUtility.HtmlAttributeEncode(p[k]));
      }
      sb.Append("<input name=\"username\"/><input name=\"password\" type=\"password\"/><input type=\"submit\"/></form></body></html>");
      return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(sb.ToString()), ContentType = "text/html" };
    }

    private static Reply Page(int status, string title, string body)
    {
      string html = "<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body>" + body + "</body></html>";
      return new Reply { Status = status, Body = Encoding.UTF8.GetBytes(html), ContentType = "text/html; charset=utf-8" };
    }

    private static string SignInForm(string action, string message)
    {
      var sb = new StringBuilder();
      if (message != null) sb.Append("<p>").Append(HttpUtility.HtmlEncode(message)).Append("</p>");
      sb.AppendFormat("<form method=\"post\" action=\"{0}\">", action);
      sb.Append("<label>User ID <input name=\"userid\"/></label><label>Password <input name=\"password\" type=\"password\"/></label>");
      sb.Append("<input type=\"submit\" value=\"Sign in\"/></form>");
      return sb.ToString();
    }

    /// <summary>
    /// Explicit sign-in page: a form posting userid and password back to this page; the client
    /// takes the credentials from the post, the page only says whether they are right.
    /// </summary>
    private Reply NetworkLoginPage(Call c)
    {
      const string action = "/login/network.html";
      if (c.Method != "POST") return Page(200, "Sign in", SignInForm(action, null));
      var f = c.Form;
      if (Store.CheckPassword(f["userid"], f["password"]) == null) return Page(200, "Sign in", SignInForm(action, "Invalid user name or password."));
      return Page(200, "Signed in", "<p>Signed in as " + HttpUtility.HtmlEncode(f["userid"]) + ".</p>");
    }

    /// <summary>
    /// SAML sign-in: the identity provider's form; right credentials give a page posting a
    /// SAMLResponse (one assertion whose ID is a one-time token) back here, where it is taken.
    /// </summary>
    private Reply SamlLoginPage(Call c)
    {
      const string action = "/login/saml.html";
      if (c.Method != "POST") return Page(200, "Sign in", SignInForm(action, null));
      var f = c.Form;
      if (f["SAMLResponse"] != null) return Page(200, "Signed in", "<p>Signed in.</p>");
      var user = Store.CheckPassword(f["userid"], f["password"]);
      if (user == null) return Page(200, "Sign in", SignInForm(action, "Invalid user name or password."));

      string userId = (string)user["user_id"];
      string xml = string.Format(
        "<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" ID=\"_r{0}\"><saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"_{0}\"><saml:Subject><saml:NameID>{1}</saml:NameID></saml:Subject></saml:Assertion></samlp:Response>",
        Store.IssueToken(userId, "saml"), System.Security.SecurityElement.Escape(userId));
      string saml = Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
      return Page(200, "Signing in", string.Format(
        "<form method=\"post\" action=\"{0}\"><input type=\"hidden\" name=\"SAMLResponse\" value=\"{1}\"/><input type=\"submit\" value=\"Continue\"/></form><script>document.forms[0].submit();</script>",
        action, saml));
    }

    /// <summary>
    /// PUT {saml_token}: the base64 assertion issued by the SAML page, good once.
    /// </summary>
    private Reply SamlLogin(Call c)
    {
      string user = null;
      try
      {
        string xml = Encoding.UTF8.GetString(Convert.FromBase64String((string)c.JsonBody?["saml_token"] ?? ""));
        string id = (string)System.Xml.Linq.XElement.Parse(xml).Attribute("ID");
        string token = id != null && id.StartsWith("_") ? id.Substring(1) : null;
        user = Store.CheckToken(token, "saml");
        Store.RevokeToken(token);
      }
      catch (Exception ex) when (ex is FormatException || ex is System.Xml.XmlException)
      {
      }
      if (user == null) return Error(401, "invalid_token", "SAML token invalid");
      return LoginReply(Store.IssueToken(user, "login"));
    }

    private JObject UserJson(JObject u)
    {
      var r = (JObject)u.DeepClone();
      r.Remove("password");
      if (r["id"] == null) r["id"] = r["user_id"];
      return r;
    }

    #endregion

    #region documents

    private static JObject Profile(JObject doc)
    {
      var p = (JObject)doc.DeepClone();
      foreach (var k in InternalKeys) p.Remove(k);
      if (p["wstype"] == null) p["wstype"] = "document";
      return p;
    }

    private static IEnumerable<JObject> Filter(IEnumerable<JObject> items, NameValueCollection q)
    {
      foreach (string k in q.AllKeys.Where(k => k != null))
      {
        string v = q[k];
        items = items.Where(x => x[k] == null || x[k] is JContainer || string.Equals(x[k].ToString(), v, StringComparison.OrdinalIgnoreCase));
      }
      return items;
    }

    private static IEnumerable<JObject> Page(IEnumerable<JObject> items, NameValueCollection q)
    {
      int n;
      if (int.TryParse(q["offset"], out n)) items = items.Skip(n);
      if (int.TryParse(q["limit"], out n)) items = items.Take(n);
      return items;
    }

    private Reply SearchDocuments(Call c, string lib)
    {
      var q = new NameValueCollection(c.Query);
      foreach (var k in new[] { "limit", "offset", "total", "profile_check" }) q.Remove(k);
      var found = Filter(Store.List("documents", lib).OfType<JObject>(), q).ToList();
      return Data(new JObject { ["results"] = new JArray(Page(found, c.Query).Select(Profile)) });
    }

    private Reply RouteDocument(Call c, string lib, int i)
    {
      string[] s = c.Segments;
      JObject doc = Store.FindDocument(lib, s[i]);
      if (doc == null) return Error(404, "not_found", "no such document: " + s[i]);
      string sub = s.Length > i + 1 ? s[i + 1].ToLowerInvariant() : "";
      if (s.Length > i + 2) return Error(404, "not_found", string.Join("/", s));

      switch (sub + ":" + c.Method)
      {
        case ":GET":
          return Data(Profile(doc));
        case "download:GET":
          {
            byte[] content = Store.ReadContent(lib, doc);
            if (content == null) return Error(404, "not_found", "document has no content");
            if (!string.IsNullOrEmpty(c.Query["activity"]))
            {
              AddHistory(doc, new JObject { ["activity"] = c.Query["activity"], ["user"] = c.UserId, ["date"] = Now() });
              Store.Save();
            }
            return new Reply { Body = content, ContentType = "application/octet-stream" };
          }
        case "operations:GET":
          return Data(doc["operations"] ?? new JObject());
        case "path:GET":
          return Data(new JArray(Parents(doc).Select(f => new JArray(PathTo(lib, f)))));
        case "security:GET":
          return Json(200, new JObject { ["default_security"] = doc["default_security"], ["data"] = doc["acl"] ?? new JArray() });
        case "checkout:GET":
          return doc["checkout"] == null ? Error(404, "not_found", "document is not checked out") : Data(doc["checkout"]);
        case "checkout:PATCH":
          {
            if (doc["checkout"] == null) return Error(404, "not_found", "document is not checked out");
            doc["checkout"]["checkout_path"] = (string)c.JsonBody?["checkout_path"];
            Store.Save();
            return Data(doc["checkout"]);
          }
        case "lock:POST":
          return LockDocument(c, lib, doc);
        case "lock:DELETE":
          Unlock(doc);
          Store.Save();
          return Json(200, new JObject());
        case "history:POST":
          foreach (var e in (JArray)c.JsonBody?["data"] ?? new JArray()) AddHistory(doc, (JObject)e);
          Store.Save();
          return Json(201, new JObject());
        case "versions:POST":
          return Upload(c, lib, doc, true);
        case "file:PUT":
          return Upload(c, lib, doc, false);
      }
      return Error(404, "not_found", string.Join("/", s));
    }

    private static string Now()
    {
      return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
    }

    private static void AddHistory(JObject doc, JObject entry)
    {
      if (doc["history"] == null) doc["history"] = new JArray();
      ((JArray)doc["history"]).Add(entry);
    }

    private Reply LockDocument(Call c, string lib, JObject doc)
    {
      if ((bool?)doc["is_checked_out"] == true && !string.Equals((string)doc["in_use_by"], c.UserId, StringComparison.OrdinalIgnoreCase))
      {
        return Error(409, "locked", "document is checked out by " + doc["in_use_by"]);
      }
      JObject b = c.JsonBody ?? new JObject();
      doc["is_checked_out"] = true;
      doc["in_use"] = true;
      doc["in_use_by"] = c.UserId;
      doc["checkout"] = new JObject
      {
        ["database"] = lib,
        ["document_number"] = doc["document_number"],
        ["version"] = doc["version"],
        ["checkout_path"] = b["checkout_path"],
        ["checkout_comment"] = b["comments"],
        ["checkout_location"] = b["location"],
        ["checkout_due_date"] = b["due_date"],
        ["checkout_date"] = Now(),
        ["in_use_by"] = c.UserId
      };
      Store.Save();
      return Json(200, new JObject());
    }

    private static void Unlock(JObject doc)
    {
      doc["is_checked_out"] = false;
      doc["in_use"] = false;
      doc["in_use_by"] = "";
      doc.Remove("checkout");
    }

    /// <summary>
    /// Multipart upload ("profile" JSON part and "file" part): a new version, or new content of
    /// this version.
    /// </summary>
    private Reply Upload(Call c, string lib, JObject doc, bool newVersion)
    {
      var parts = Multipart.Parse(c.RawBody, c.ContentType);
      byte[] file;
      if (!parts.TryGetValue("file", out file)) return Error(400, "invalid_request", "file part missing");
      JObject options = parts.ContainsKey("profile") ? RestStore.ParseJson(Encoding.UTF8.GetString(parts["profile"])) : new JObject();

      JObject target = doc;
      if (newVersion)
      {
        var versions = Store.List("documents", lib).OfType<JObject>().Where(d => (int?)d["document_number"] == (int?)doc["document_number"]);
        int next = versions.Max(d => (int?)d["version"] ?? 1) + 1;
        target = (JObject)doc.DeepClone();
        target.Remove("history");
        target["version"] = next;
        target["id"] = string.Format("{0}!{1}.{2}", lib, doc["document_number"], next);
        Unlock(target);
        Store.List("documents", lib).Add(target);
      }
      target["comment"] = options["comments"];
      target["edit_date"] = Now();
      target["last_user"] = c.UserId;
      Store.WriteContent(lib, target, file);
      if ((bool?)options["keep_locked"] != true)
      {
        Unlock(doc);
      }
      Store.Save();
      return Data(Profile(target), newVersion ? 201 : 200);
    }

    #endregion

    #region folders

    private IEnumerable<string> Parents(JObject doc)
    {
      return ((JArray)doc["parent_folders"] ?? new JArray()).Select(x => (string)x);
    }

    private static JObject Node(string lib, JObject f)
    {
      return new JObject
      {
        ["database"] = f["database"] ?? lib,
        ["folder_type"] = f["folder_type"] ?? "regular",
        ["id"] = f["id"],
        ["name"] = f["name"],
        ["wstype"] = f["wstype"] ?? "folder"
      };
    }

    /// <summary>
    /// Nodes from the top (workspace) down to the folder.
    /// </summary>
    private List<JObject> PathTo(string lib, string folderId)
    {
      var path = new List<JObject>();
      var seen = new HashSet<string>();
      JObject f = Store.FindFolder(lib, folderId);
      while (f != null && seen.Add((string)f["id"]))
      {
        path.Insert(0, Node(lib, f));
        f = f["parent_id"] == null ? null : Store.FindFolder(lib, (string)f["parent_id"]);
      }
      return path;
    }

    private Reply RouteFolder(Call c, string lib, string folderId, string sub)
    {
      JObject folder = Store.FindFolder(lib, folderId);
      if (folder == null) return Error(404, "not_found", "no such folder: " + folderId);

      if (sub == "children" && c.Method == "GET")
      {
        var items = new List<JObject>();
        items.AddRange(Store.List("folders", lib).OfType<JObject>().Where(f => (string)f["parent_id"] == folderId).Select(f => Node(lib, f)));
        if (!string.Equals(c.Query["exclude_docs"], "true", StringComparison.OrdinalIgnoreCase))
        {
          items.AddRange(Store.List("documents", lib).OfType<JObject>().Where(d => Parents(d).Contains(folderId)).Select(Profile));
          foreach (JObject sc in (JArray)folder["shortcuts"] ?? new JArray())
          {
            JObject target = Store.FindDocument(lib, (string)sc["document_id"]);
            if (target == null) continue;
            items.Add(new JObject
            {
              ["wstype"] = "document_shortcut",
              ["database"] = lib,
              ["id"] = string.Format("{0}.{1}", lib, sc["shortcut_id"]),
              ["shortcut_id"] = sc["shortcut_id"],
              ["document_number"] = target["document_number"],
              ["name"] = target["name"],
              ["version"] = target["version"],
              ["iwl"] = target["iwl"],
              ["target"] = new JObject
              {
                ["id"] = target["id"],
                ["database"] = lib,
                ["document_number"] = target["document_number"],
                ["name"] = target["name"],
                ["type"] = target["type"],
                ["wstype"] = "document",
                ["doc_type"] = target["doc_type"] ?? "document"
              }
            });
          }
        }
        return Json(200, new JObject { ["data"] = new JArray(Page(items, c.Query)), ["total_count"] = items.Count });
      }
      if (sub == "subfolders" && c.Method == "POST")
      {
        JObject b = c.JsonBody;
        if (string.IsNullOrEmpty((string)b?["name"])) return Error(400, "invalid_request", "name missing");
        var folders = Store.List("folders", lib);
        int next = folders.OfType<JObject>().Select(f => { int n; return int.TryParse((string)f["id"], out n) ? n : 0; }).DefaultIfEmpty(0).Max() + 1;
        var nf = new JObject
        {
          ["id"] = next.ToString(),
          ["database"] = lib,
          ["name"] = b["name"],
          ["description"] = b["description"],
          ["owner"] = b["owner"] ?? c.UserId,
          ["default_security"] = b["default_security"] ?? folder["default_security"],
          ["edit_date"] = b["edit_date"] ?? Now(),
          ["wstype"] = "folder",
          ["folder_type"] = "regular",
          ["parent_id"] = folderId
        };
        folders.Add(nf);
        Store.Save();
        return Data(Node(lib, nf), 201);
      }
      if (sub == "name-value-pairs" && c.Method == "GET")
      {
        return Data(folder["name_value_pairs"] ?? new JObject());
      }
      return Error(404, "not_found", sub);
    }

    /// <summary>
    /// A folder's node (database, type, id, name) by its id.
    /// </summary>
    private Reply Folder(string lib, string id)
    {
      JObject f = Store.FindFolder(lib, id);
      return f == null ? Error(404, "not_found", "no such folder: " + id) : Data(Node(lib, f));
    }

    /// <summary>
    /// A workspace (a stored folder of wstype workspace) by its id or "LIB!id".
    /// </summary>
    private Reply Workspace(string lib, string id)
    {
      JObject ws = Store.FindFolder(lib, id) ?? (id.Contains("!") ? Store.FindFolder(lib, id.Substring(id.LastIndexOf('!') + 1)) : null);
      if (ws == null || !string.Equals((string)ws["wstype"], "workspace", StringComparison.OrdinalIgnoreCase)) return Error(404, "not_found", "no such workspace: " + id);
      var p = (JObject)ws.DeepClone();
      foreach (var k in InternalKeys) p.Remove(k);
      if (p["database"] == null) p["database"] = lib;
      return Data(p);
    }

    #endregion

    #region email filing

    private static JObject FilingFolderJson(JObject f)
    {
      var r = (JObject)f.DeepClone();
      if (r["properties"] is JObject p) r["properties"] = new JArray(p);
      return r;
    }

    private Reply FilingFolders(Call c, string lib)
    {
      var list = Store.List("filing_folders", lib);
      if (c.Method == "GET")
      {
        var q = new NameValueCollection(c.Query);
        foreach (var k in new[] { "limit", "offset" }) q.Remove(k);
        return Data(new JArray(Page(Filter(list.OfType<JObject>(), q), c.Query).Select(FilingFolderJson)));
      }
      if (c.Method == "POST")
      {
        JObject b = c.JsonBody;
        if (b == null) return Error(400, "invalid_request", "body missing");
        int sid = list.OfType<JObject>().Select(f => (int?)f["sid"] ?? 0).DefaultIfEmpty(0).Max() + 1;
        b["sid"] = sid;
        if (b["database"] == null) b["database"] = lib;
        if (b["mailbox_owner"] == null) b["mailbox_owner"] = c.UserId;
        list.Add(b);
        Store.Save();
        return Json(201, FilingFolderJson(b));
      }
      return Error(405, "method_not_allowed", c.Method);
    }

    private Reply FilingFolder(Call c, string lib, string sidText)
    {
      var list = Store.List("filing_folders", lib);
      JObject f = list.OfType<JObject>().FirstOrDefault(x => (string)x["sid"] == sidText);
      if (f == null) return Error(404, "not_found", "no such filing folder: " + sidText);
      if (c.Method == "PUT")
      {
        JObject b = c.JsonBody;
        if (b == null) return Error(400, "invalid_request", "body missing");
        foreach (var p in b.Properties().Where(p => p.Name != "sid"))
        {
          f[p.Name] = p.Value.DeepClone();
        }
        Store.Save();
        return Data(FilingFolderJson(f));
      }
      if (c.Method == "DELETE")
      {
        list.Remove(f);
        Store.Save();
        return Json(200, new JObject());
      }
      return Error(405, "method_not_allowed", c.Method);
    }

    private Reply FilingRequest(Call c, string lib)
    {
      var requests = c.JsonBody?["Requests"] as JArray;
      if (requests == null || requests.Count == 0) return Error(400, "invalid_request", "no filing requests");
      var list = Store.List("filing_requests", lib);
      var stored = new JArray();
      foreach (JObject r in requests)
      {
        var copy = (JObject)r.DeepClone();
        copy["request_id"] = list.Count + 1;
        copy["user"] = c.UserId;
        copy["submit_date"] = Now();
        list.Add(copy);
        stored.Add(copy);
      }
      Store.Save();
      return Data(stored, 201);
    }

    #endregion

    #region customs and captions

    private Reply CustomSearch(Call c, string lib, string table, string parentAlias)
    {
      JObject customs = (JObject)Store.State["customs"][lib] ?? new JObject();
      IEnumerable<JObject> items = ((JArray)customs[table.ToLowerInvariant()] ?? new JArray()).OfType<JObject>();
      if (parentAlias != null)
      {
        items = items.Where(x => string.Equals((string)x["parent"], parentAlias, StringComparison.OrdinalIgnoreCase));
      }
      string alias = c.Query["alias"];
      if (!string.IsNullOrEmpty(alias))
      {
        items = items.Where(x => string.Equals((string)x["id"], alias, StringComparison.OrdinalIgnoreCase));
      }
      string query = c.Query["query"];
      if (!string.IsNullOrEmpty(query))
      {
        bool beginsWith = !string.Equals(c.Query["begins_with"], "false", StringComparison.OrdinalIgnoreCase);
        Func<string, bool> match = v => v != null && (beginsWith
          ? v.StartsWith(query, StringComparison.OrdinalIgnoreCase)
          : v.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0);
        items = items.Where(x => match((string)x["id"]) || match((string)x["description"]));
      }
      if (!string.IsNullOrEmpty(c.Query["enabled"]))
      {
        bool enabled = string.Equals(c.Query["enabled"], "true", StringComparison.OrdinalIgnoreCase);
        items = items.Where(x => ((bool?)x["enabled"] ?? true) == enabled);
      }
      var all = items.ToList();
      var data = new JArray(Page(all, c.Query).Select(x =>
      {
        var r = (JObject)x.DeepClone();
        r["wstype"] = table.ToLowerInvariant();
        if (r["enabled"] == null) r["enabled"] = true;
        return r;
      }));
      return Json(200, new JObject { ["data"] = data, ["total_count"] = all.Count });
    }

    private Reply Captions(Call c, string lib)
    {
      IEnumerable<JObject> items = ((JArray)Store.State["captions"][lib] ?? new JArray()).OfType<JObject>();
      if (!string.IsNullOrEmpty(c.Query["alias"])) items = items.Where(x => string.Equals((string)x["alias"], c.Query["alias"], StringComparison.OrdinalIgnoreCase));
      if (!string.IsNullOrEmpty(c.Query["locale"])) items = items.Where(x => x["locale"] == null || (string)x["locale"] == c.Query["locale"]);
      return Data(new JArray(items.Select(x => { var r = (JObject)x.DeepClone(); r["database"] = lib; return r; })));
    }

    #endregion
  }
}
