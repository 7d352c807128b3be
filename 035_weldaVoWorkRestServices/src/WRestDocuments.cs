using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Documents search resource.
  /// </summary>
  public class WRestDocuments : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents";

    public WRestDocuments(string library)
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
      public ResultData Data
      {
        get; protected set;
      }
    }

    /// <summary>
    /// found documents.
    /// </summary>
    [DataContract]
    public class ResultData
    {
      [DataMember(Name = "results")]
      public WRestResponseContracts.DocProfile[] Items
      {
        get; protected set;
      }
    }
  }
}
