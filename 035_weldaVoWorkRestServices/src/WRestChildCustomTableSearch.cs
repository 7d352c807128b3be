using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using WRestResponseContracts = weldaVo.Work.RestServices.WRestResponseContracts;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Custom-2 Or Custom-30 Table Search resource.<br/>
  /// </summary>
  /// <example>Create a WRestChildCustomTableSearch object, then call its <a href="#Get">Get</a> method.
  /// <code>
  /// WRestChildCustomTableSearch restService = new WRestChildCustomTableSearch(library, childCustomType, parentAlias);
  /// restService.Query = query;
  /// WRestChildCustomTableSearch.GetData childCustomData = restService.Get();
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestChildCustomTableSearch : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/customs/custom{1}/search";
    /// <summary>
    /// Child form: parent table number, parent alias, then child table number.
    /// </summary>
    private const string OPERATION_CHILD = "libraries/{0}/customs/custom{1}/{2}/custom{3}/search";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="childCustomType">WCustomAttributType.iwCustom2 or WCustomAttributType.iwCustom30</param>
    public WRestChildCustomTableSearch(string library, WCustomAttributType childCustomType, string parentAlias)
    {
      // Only the two child table types are accepted; any other value throws before a request is
      // built.
      switch (childCustomType)
      {
        case WCustomAttributType.iwCustom2:
        case WCustomAttributType.iwCustom30:
          if (string.IsNullOrEmpty(parentAlias))
          {
            // With no parent alias the child table is searched on its own, for example custom2
            // gives "customs/custom2/search".
            Operation = string.Format(OPERATION, library, (int)childCustomType);
          }
          else
          {
            // The parent table is fixed by the child: custom2 lies under custom1 and custom30
            // under custom29. Alias "X" with custom30 gives "customs/custom29/X/custom30/search".
            Operation = string.Format(OPERATION_CHILD, library, (childCustomType == WCustomAttributType.iwCustom2) ? 1 : 29, parentAlias, (int)childCustomType);
          }
          break;
        default:
          // The message goes into the paramName argument of this overload, not into Message.
          throw new ArgumentOutOfRangeException(string.Format("expect WCustomAttributType.iwCustom2 or WCustomAttributType.iwCustom30, actual: {0}", childCustomType));
      }
    }

    /// <summary>
    /// Operation
    /// </summary>
    private string Operation
    {
      get;
      set;
    }
    /// <summary>
    /// <a href="" target="_blank">Get </a> sub-resource.<br/>
    /// </summary>
    /// <returns>The GetData container.</returns>
    ///<overloads vstest.unittest.testname="WRestChildCustomTableSearch.CustomTableSearch">
    ///<doc_act>get</doc_act>
    ///<webapi_req>/// Custom2:
    /// curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" \
    /// "URL_to_Server/work/api/library/libraries/{library_name}/customs/custom1/custom2/search?query=a==b&limit=5"
    ///
    /// Custom30:
    /// curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" \
    /// "URL_to_Server/work/api/library/libraries/{library_name}/customs/custom29/custom30/search?query=a==b&limit=5"</webapi_req>
    ///<summary_comments>Searches for values in the Custom-2 or the Custom-30 table.</summary_comments>
    ///<scenario_comments>Use this operation to populate a pick list or Custom/2 or Custom/30 values, or to search for matches.</scenario_comments>
    ///<success_code>200 OK</success_code>
    ///<remarks>Searches for values in the Custom-2 or the Custom-30 table.
    /// <para>Use this operation to populate a pick list or Custom/2 or Custom/30 values, or to search for matches.</para>
    ///<para>
    ///Version Added: API v1.2<br></br>
    ///Minimum weldaVo Work Version: 9.3.3.258<br></br>
    ///</para>
    ///</remarks>
    ///</overloads>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      // The null check keeps a failed request from throwing here; only the total count is traced.
      Log.TraceExit(string.Format("total count: {0}", r?.TotalCount));
      return r;
    }
    /// <summary>
    /// Get method return value.
    /// </summary>
    [DataContract]
    public class GetData
    {
      /// <summary>
      /// Custom2 or Custom30 attributes.
      /// </summary>
      [DataMember(Name = "data")]
      public WRestResponseContracts.CustomAttribute[] Items
      {
        get; protected set;
      }
      /// <summary>
      /// total item count, included a subset of search result has been retrieved only.
      /// </summary>
      [DataMember(Name = "total_count")]
      public int TotalCount
      {
        // Can exceed Items.Length when the query limit returns only part of the matches.
        get; protected set;
      }
    }
  }
}
