using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Download resource.<br/>
  /// </summary>
  /// <example>Create a WRestDocumentDownload object, then call its <a href="#Get">Get</a> method.
  /// <code>
  /// WRestDocumentDownload restService = new WRestDocumentDownload(library, docId);
  /// int nBytes = restService.Get(localFilePath);
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestDocumentDownload : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/download";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="docId">Document ID, with or without version.</param>
    public WRestDocumentDownload(string library, string docId)
    {
      // The version is part of docId; when it is left out, the server picks the version.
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
    /// make an HTTP GET request to download a document version from the server. See Download v1.2 API.
    /// </summary>
    /// <param name="localFilePath">full path of the downloaded file.</param>
    /// <returns>number of downloaded bytes.</returns>
    ///<overloads vstest.unittest.testname="WRestDocumentDownload.Download">
    ///<doc_act>download</doc_act>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_id}/download"</webapi_req>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" "URL_to_Server/work/api/library/libraries/{library_name}/documents/{doc_num}.{version_number}/download"</webapi_req>
    ///<summary_comments>Downloads documents from server.</summary_comments>
    ///<scenario_comments>Used when downloading documents to work with a client-side application.</scenario_comments>
    ///<success_code>200 OK</success_code>
    ///<remarks>Downloads documents from server.
    /// <para>Used when downloading documents to work with a client-side application.</para>
    ///</remarks>
    /// <parameter_comments>The version number is optional. When omitted, you download the latest version. However, since you already know the document ID, we recommend you specify the version, to avoid an extra network round trip to the server just to get the latest version number.</parameter_comments>
    ///</overloads>
    public int Get(string localFilePath)
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // The base class writes the body to localFilePath and returns the byte count, which is what
      // this method returns.
      int n = GetDownload(Operation, localFilePath, Query);

      sw.Stop();
      // The time covers the whole transfer, so on a large file it reflects download size more than
      // server delay.
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      // Trace exit records the byte count, so a zero here shows an empty download.
      Log.TraceExit(string.Format("{0}", n));
      return n;
    }
  }
}
