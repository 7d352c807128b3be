using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Database Captions resource.
  /// </summary>
  public class WRestDatabaseCaptions : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/captions";

    public WRestDatabaseCaptions(string library)
    {
      Operation = string.Format(OPERATION, library);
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
    /// Retrieve function return value.
    /// </summary>
    [DataContract]
    public class GetData
    {
      [DataMember(Name = "data")]
      public Caption[] Items
      {
        get; protected set;
      }
    }

    /// <summary>
    /// caption of a profile field in one database.
    /// </summary>
    [DataContract]
    public class Caption
    {
      [DataMember(Name = "database")]
      public string Database { get; protected set; }

      [DataMember(Name = "alias")]
      public string Alias { get; protected set; }

      [DataMember(Name = "label")]
      public string Label { get; protected set; }

      [DataMember(Name = "locale")]
      public int Locale { get; protected set; }
    }
  }
}
