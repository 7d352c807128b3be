using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document History resource: entries are loaded one by one, then posted together.
  /// </summary>
  public class WRestDocumentHistory2 : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/history";

    private readonly List<HistoryEntry> _loaded = new List<HistoryEntry>();

    public WRestDocumentHistory2(string library, string docId)
    {
      Operation = string.Format(OPERATION, library, docId);
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Queue one history entry.
    /// </summary>
    public void Load(IWDocumentHistoryType activityCode, string comments, string application, string location, string user, int pagesPrinted, int duration)
    {
      _loaded.Add(new HistoryEntry()
      {
        ActivityCode = (int)activityCode,
        Comments = comments,
        Application = application,
        Location = location,
        User = user,
        PagesPrinted = pagesPrinted,
        Duration = duration
      });
    }

    /// <summary>
    /// Post the queued entries and clear the queue. Returns the HTTP status.
    /// </summary>
    public int PostLoaded()
    {
      Log.TraceEnter();

      int n = Post<PostData>(Operation, new PostData() { Entries = _loaded.ToArray() });
      _loaded.Clear();

      Log.TraceExit(string.Format("{0}", n));
      return n;
    }

    [DataContract]
    public class PostData
    {
      [DataMember(Name = "data")]
      public HistoryEntry[] Entries { get; set; }
    }

    [DataContract]
    public class HistoryEntry
    {
      [DataMember(Name = "activity_code")]
      public int ActivityCode { get; set; }

      [DataMember(Name = "comments", EmitDefaultValue = false)]
      public string Comments { get; set; }

      [DataMember(Name = "application", EmitDefaultValue = false)]
      public string Application { get; set; }

      [DataMember(Name = "location", EmitDefaultValue = false)]
      public string Location { get; set; }

      [DataMember(Name = "user", EmitDefaultValue = false)]
      public string User { get; set; }

      [DataMember(Name = "pages_printed")]
      public int PagesPrinted { get; set; }

      [DataMember(Name = "duration")]
      public int Duration { get; set; }
    }
  }
}
