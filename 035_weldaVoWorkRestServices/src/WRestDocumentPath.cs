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
  /// representation of Document Path resource.<br/>
  /// </summary>
  /// <example>Create a WRestDocumentPath object, then call its <a href="#Get">Get</a> method.
  /// <code>
  /// WRestDocumentPath restService = new WRestDocumentPath(library, docId);
  /// WRestDocumentPath.GetData documentOperations = restService.Get();
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestDocumentPath : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/path";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="docId">Document ID, with or without version.</param>
    public WRestDocumentPath(string library, string docId)
    {
      // The ID is inserted as given, so "123" and "123.4" both fit; a library or ID containing a
      // slash would add extra path segments.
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
    ///<overloads vstest.unittest.testname="WRestDocumentPath.DocumentPath">
    ///<doc_act>get</doc_act>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_id}/path"</webapi_req>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_id}.{version_number}/path"</webapi_req>
    ///<summary_comments>Gets the path.  This output includes the folder you are in, all the way up until it gets to the Workspace.</summary_comments>
    ///<scenario_comments>Useful for documents or updating parent folders on weldaVo Work.</scenario_comments>
    ///<success_code>200 OK</success_code>
    ///<remarks>Gets the path.  This output includes the folder you are in, all the way up until it gets to the Workspace.
    /// <para>Useful for documents or updating parent folders on weldaVo Work.</para>
    ///<para>
    ///Version Added: API v1.2<br></br>
    ///Minimum weldaVo Work Version: 9.3.4<br></br>
    ///</para>
    ///</remarks>
    /// <parameter_comments>The version number is optional.</parameter_comments>
    ///</overloads>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // Query comes from the base class; when the caller sets none, only the path above is sent.
      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      // Only the elapsed time is logged at debug level; the result follows in the trace exit.
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      // Formatting with "{0}" turns a null response into an empty string, so the trace never
      // throws on null.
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
      /// Array of FolderNode structures.
      /// </summary>
      [DataMember(Name = "data")]
      public DocumentPath[] Paths
      {
        // The setter is protected because the serializer fills it; callers only read it. Each
        // element is one path, ordered as the server returns it.
        get; protected set;
      }
    }

    /// <summary>
    /// A container for FolderNode objects.
    /// </summary>
    [CollectionDataContract]
    public class DocumentPath : List<WRestResponseContracts.FolderNode>
    {
    }
  }
}
