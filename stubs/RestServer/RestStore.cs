// Stands in for the DMS REST server's data: users, tokens, libraries with their documents,
// folders, filing folders, filing requests, custom tables and captions. Kept in memory as JSON and
// saved to a data folder (state.json, document contents under content/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RestServer
{
  public class RestStore
  {
    private readonly object _sync = new object();
    private readonly Dictionary<string, TokenInfo> _tokens = new Dictionary<string, TokenInfo>();

    public RestStore(string dataDir)
    {
      DataDir = dataDir;
      Directory.CreateDirectory(DataDir);
      string statePath = Path.Combine(DataDir, "state.json");
      State = File.Exists(statePath) ? ParseJson(File.ReadAllText(statePath)) : new JObject();
      Normalize();
    }

    public string DataDir { get; }

    /// <summary>
    /// The whole stored state. Change it only inside Lock.
    /// </summary>
    public JObject State { get; private set; }

    public object Lock { get { return _sync; } }

    public string CustomerId { get { return (string)State["customer_id"]; } }

    /// <summary>
    /// Token lifetime in seconds.
    /// </summary>
    public int MaxAge { get; set; } = 3600;

    private void Normalize()
    {
      if (State["customer_id"] == null) State["customer_id"] = "1";
      foreach (string k in new[] { "users", "libraries", "app_extensions" })
      {
        if (State[k] == null) State[k] = new JArray();
      }
      foreach (string k in new[] { "documents", "folders", "filing_folders", "filing_requests", "customs", "captions" })
      {
        if (State[k] == null) State[k] = new JObject();
      }
    }

    /// <summary>
    /// Merges a seed file (same shape as state.json) into the state. Documents may carry their
    /// content as "content" (text) or "content_base64"; it is moved to the content folder.
    /// </summary>
    public void LoadSeed(string seedFile)
    {
      Seed(ParseJson(File.ReadAllText(seedFile)));
    }

    /// <summary>
    /// Parses JSON keeping date-like strings as strings.
    /// </summary>
    public static JObject ParseJson(string json)
    {
      return JsonConvert.DeserializeObject<JObject>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
    }

    public void Seed(JObject seed)
    {
      lock (_sync)
      {
        foreach (var p in seed.Properties())
        {
          if (p.Value is JArray arr && State[p.Name] is JArray mine)
          {
            foreach (var item in arr) mine.Add(item.DeepClone());
          }
          else if (p.Value is JObject obj && State[p.Name] is JObject mineObj)
          {
            mineObj.Merge(obj.DeepClone(), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Concat });
          }
          else
          {
            State[p.Name] = p.Value.DeepClone();
          }
        }

        foreach (var lib in ((JObject)State["documents"]).Properties())
        {
          foreach (JObject doc in (JArray)lib.Value)
          {
            byte[] content = null;
            if (doc["content"] != null)
            {
              content = System.Text.Encoding.UTF8.GetBytes((string)doc["content"]);
              doc.Remove("content");
            }
            else if (doc["content_base64"] != null)
            {
              content = Convert.FromBase64String((string)doc["content_base64"]);
              doc.Remove("content_base64");
            }
            if (content != null)
            {
              WriteContent(lib.Name, doc, content);
            }
          }
        }
        Save();
      }
    }

    /// <summary>
    /// Writes the state to the data folder. Call inside Lock.
    /// </summary>
    public void Save()
    {
      File.WriteAllText(Path.Combine(DataDir, "state.json"), State.ToString(Formatting.Indented));
    }

    #region users and tokens

    public JObject FindUser(string userId)
    {
      return ((JArray)State["users"]).OfType<JObject>()
        .FirstOrDefault(u => string.Equals((string)u["user_id"], userId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The user whose id and password match, else null.
    /// </summary>
    public JObject CheckPassword(string userId, string password)
    {
      JObject u = FindUser(userId);
      return (u != null && (string)u["password"] == password) ? u : null;
    }

    /// <summary>
    /// New token; note is kept with it (the PKCE challenge of a code).
    /// </summary>
    public string IssueToken(string userId, string kind, string note = null)
    {
      string token = Guid.NewGuid().ToString("N");
      lock (_sync)
      {
        _tokens[token] = new TokenInfo { UserId = userId, Kind = kind, Note = note, Expires = DateTime.UtcNow.AddSeconds(MaxAge) };
      }
      return token;
    }

    public string TokenNote(string token)
    {
      lock (_sync)
      {
        TokenInfo t;
        return token != null && _tokens.TryGetValue(token, out t) ? t.Note : null;
      }
    }

    /// <summary>
    /// User id of a live token of one of the kinds given, else null.
    /// </summary>
    public string CheckToken(string token, params string[] kinds)
    {
      if (string.IsNullOrEmpty(token)) return null;
      lock (_sync)
      {
        TokenInfo t;
        if (_tokens.TryGetValue(token, out t) && t.Expires > DateTime.UtcNow && kinds.Contains(t.Kind))
        {
          return t.UserId;
        }
      }
      return null;
    }

    public bool RevokeToken(string token)
    {
      lock (_sync)
      {
        return token != null && _tokens.Remove(token);
      }
    }

    private class TokenInfo
    {
      public string UserId;
      public string Kind;
      public string Note;
      public DateTime Expires;
    }

    #endregion

    #region library data

    public JArray List(string section, string library)
    {
      JObject s = (JObject)State[section];
      if (s[library] == null) s[library] = new JArray();
      return (JArray)s[library];
    }

    public bool HasLibrary(string library)
    {
      return ((JArray)State["libraries"]).Any(l => string.Equals((string)l["alias"], library, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// A document by its id, by "number.version" or by number (latest version).
    /// </summary>
    public JObject FindDocument(string library, string docId)
    {
      var docs = List("documents", library).OfType<JObject>().ToList();
      var found = docs.FirstOrDefault(d => (string)d["id"] == docId);
      if (found != null) return found;

      string[] parts = docId.Split('.');
      int number, version;
      if (!int.TryParse(parts[0], out number)) return null;
      var sameNumber = docs.Where(d => (int?)d["document_number"] == number);
      if (parts.Length > 1 && int.TryParse(parts[1], out version))
      {
        return sameNumber.FirstOrDefault(d => (int?)d["version"] == version);
      }
      return sameNumber.OrderByDescending(d => (int?)d["version"] ?? 0).FirstOrDefault();
    }

    public JObject FindFolder(string library, string folderId)
    {
      return List("folders", library).OfType<JObject>().FirstOrDefault(f => (string)f["id"] == folderId);
    }

    private string ContentPath(string library, JObject doc)
    {
      string dir = Path.Combine(DataDir, "content", library);
      Directory.CreateDirectory(dir);
      string name = string.Format("{0}.{1}", (int?)doc["document_number"] ?? 0, (int?)doc["version"] ?? 1);
      return Path.Combine(dir, name);
    }

    public void WriteContent(string library, JObject doc, byte[] content)
    {
      File.WriteAllBytes(ContentPath(library, doc), content);
      doc["size"] = content.Length;
    }

    public byte[] ReadContent(string library, JObject doc)
    {
      string p = ContentPath(library, doc);
      return File.Exists(p) ? File.ReadAllBytes(p) : null;
    }

    #endregion
  }
}
