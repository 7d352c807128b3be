using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using WRestRequestContracts = weldaVo.Work.RestServices.WRestRequestContracts;
using WRestResponseContracts = weldaVo.Work.RestServices.WRestResponseContracts;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Email Filing Folders resource.<br/>
  ///
  /// In API v2:
  /// - the GET returns all mapped folders, while before it returns only creator's own mapped folders.
  /// - There is a new name value pair available - msg_ID as multiple characters.
  /// - new property "created_by" is added to each mapped filing folder.
  /// </summary>
  /// <example>
  /// create a WRestEmailFilingFolders object, then call its available methods, such as <a href="#FilingFoldersCollection">Replace</a> / <a href="#getter">Get</a>.
  /// <code>
  /// WRestEmailFilingFolders restService = new WRestEmailFilingFolders(library);
  /// restService.Query = "q={name:fff, class:fff}&fields=name,class";
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestEmailFilingFolders : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/filing-folders";
    /// <summary>
    /// Singular path, chosen by the constructor flag.
    /// </summary>
    private const string OPERATION_LEGACY = "libraries/{0}/filing-folder";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    public WRestEmailFilingFolders(string library, bool legacy = false)
    {
      // The legacy flag only switches the path; query and request shapes stay the same.
      Operation = string.Format((legacy ? OPERATION_LEGACY : OPERATION), library);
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
    /// <returns>Array of FilingFolder.</returns>
    ///<overloads vstest.unittest.testname="WRestEmailFilingFolders.FilingFoldersCollection">
    ///<doc_act>get</doc_act>
    ///<webapi_req>curl -XGET -H 'Content-Type: application/json' -H 'X-Auth-Token:  WAuthToken' "URL_to_Server/work/api/library/libraries/{library_name}/filing-folder?q=%7Bname%3Afff%2C+class%3Afff%7D&fields=name,class"</webapi_req>
    ///<summary_comments>Here is an example of the request headers and request URI for this REST operation:</summary_comments>
    ///<success_code>200 OK</success_code>
    ///</overloads>
    public WRestResponseContracts.FilingFolder[] Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      // Query is logged in full, so its contents appear in debug logs.
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      Log.TraceExit(string.Format("{0}", r?.Folders?.Length));
      // Null when the response or its data is missing, not an empty array.
      return r?.Folders;
    }
    /// <summary>
    /// <a href="" target="_blank">Post </a> sub-resource.<br/>
    /// </summary>
    /// <summary>
    /// Create a folder's email folder mapping, preserving the base folder.
    /// </summary>
    /// <returns></returns>
    public WRestResponseContracts.FilingFolder Post(WRestRequestContracts.FilingFolder folder)
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // The request and response use different contract types for the same folder.
      WRestResponseContracts.FilingFolder r = Post<WRestRequestContracts.FilingFolder, WRestResponseContracts.FilingFolder>(Operation, folder);

      sw.Stop();
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      // Nothing about the created folder is traced; check the return value for null.
      Log.TraceExit();
      return r;
    }

    /// <summary>
    /// Folder attributes container.
    /// </summary>
    [DataContract]
    public class GetData
    {
      /// <summary>
      /// Filing folders.
      /// </summary>
      [DataMember(Name = "data")]
      public WRestResponseContracts.FilingFolder[] Folders
      {
        get; protected set;
      }
    }
  }
}
