using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document Operations resource.<br/>
  /// </summary>
  /// <example>Create a WRestDocumentOperations object, then call its <a href="#Get">Get</a> method.
  /// <code>
  /// WRestDocumentOperations restService = new WRestDocumentOperations(library, docId);
  /// WRestDocumentOperations.GetData documentOperations = restService.Get();
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestDocumentOperations : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/operations";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="docId">Document ID, with or without version.</param>
    public WRestDocumentOperations(string library, string docId)
    {
      // The version suffix, when present, stays inside the ID segment, for example "1234.2" gives
      // "libraries/lib/documents/1234.2/operations".
      Operation = string.Format(OPERATION, library, docId);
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
    /// Get method.
    /// </summary>
    /// <returns>A GetData object</returns>
    ///<overloads vstest.unittest.testname="WRestDocumentOperations.Operations">
    ///<doc_act>get</doc_act>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_id}/operations"</webapi_req>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_id}.{version_number}/operations"</webapi_req>
    ///<summary_comments>Gets operations.</summary_comments>
    ///<success_code>200 OK</success_code>
    ///<remarks>Gets operations.
    /// <para>
    ///Version Added: API v2<br></br>
    ///Minimum weldaVo Work Version: 9.5<br></br>
    ///</para>
    ///</remarks>
    /// <parameter_comments>The version number is optional.</parameter_comments>
    ///</overloads>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // The result holds whatever operation names and values the server sends; this class reads
      // none of them.
      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      Log.TraceExit(string.Format("{0}", r));
      return r;
    }

    /// <summary>
    /// Retrieve function return value.
    /// </summary>
    [DataContract]
    public class GetData
    {
      /// <summary>
      /// the available operations.
      /// </summary>
      [DataMember(Name = "data")]
      public Operations Items
      {
        // A dictionary, so a repeated operation name in the response cannot appear twice here.
        get; protected set;
      }
    }

    /// <summary>
    /// available operations, name/value pairs.
    /// </summary>
    [CollectionDataContract]
    public class Operations : Dictionary<string, string>
    {
    }
  }
}
