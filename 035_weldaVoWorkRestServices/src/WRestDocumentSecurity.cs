using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document Security resource.
  /// </summary>
  public class WRestDocumentSecurity : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/security";

    public WRestDocumentSecurity(string library, string docId)
    {
      Operation = string.Format(OPERATION, library, docId);
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Get method.
    /// </summary>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      Log.TraceExit(string.Format("{0}", r));
      return r;
    }

    /// <summary>
    /// Retrieve function return value: default security and access control list.
    /// </summary>
    [DataContract]
    public class GetData
    {
      [DataMember(Name = "default_security")]
      public string DefaultSecurity
      {
        get; protected set;
      }

      [DataMember(Name = "data")]
      public DocSecurity[] Items
      {
        get; protected set;
      }
    }

    /// <summary>
    /// one access control entry.
    /// </summary>
    [DataContract]
    public class DocSecurity
    {
      [DataMember(Name = "id")]
      public string Id { get; protected set; }

      [DataMember(Name = "type")]
      public string Type { get; protected set; }

      [DataMember(Name = "access_level")]
      public string AccessLevel { get; protected set; }

      [DataMember(Name = "name")]
      public string Name { get; protected set; }

      [DataMember(Name = "sid")]
      public string Sid { get; protected set; }

      [DataMember(Name = "access")]
      public int Access { get; protected set; }
    }
  }
}
