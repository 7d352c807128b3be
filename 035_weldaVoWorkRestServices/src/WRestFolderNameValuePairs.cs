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
  /// representation of Folder Name-Value Pairs resource.<br/>
  /// </summary>
  /// <example>Create a WRestFolderNameValuePairs object, then call its <a href="#Get">Get</a> method.
  /// <code>
  /// WRestFolderNameValuePairs restService = new WRestFolderNameValuePairs(library, folderId);
  /// restService.Query = "fields=cc_ddef.status&cc_ddef.legal_nature_of_matter=WRestChildCustomTableSearch";
  /// WRestFolderNameValuePairs.GetData pairs = restService.Get();
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestFolderNameValuePairs : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/folders/{1}/name-value-pairs";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="folderId">folder ID.</param>
    public WRestFolderNameValuePairs(string library, string folderId)
    {
      Operation = string.Format(OPERATION, library, folderId);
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
    /// Get name-value pairs.
    /// </summary>
    /// <returns></returns>
    ///<overloads vstest.unittest.testname="WRestFolderNameValuePairs.NameValues">
    ///<doc_act>get</doc_act>
    ///<webapi_req>curl -XGET -H 'Content-Type: application/json' -H 'X-Auth-Token:  WAuthToken' 
    /// "URL_to_Server/work/api/library/libraries/{library_name}
    /// /folders/{folder_id}/name-value-pairs?
    /// fields=cc_ddef.status&amp;cc_ddef.legal_nature_of_matter=WRestChildCustomTableSearch"</webapi_req>
    ///<summary_comments>Gets the name/value pairs for folder.<br></br>If the folder is a welcome-enabled workspace 
    ///and you have an installation ID, you get a substitute name attribute of workspace_master.name and type instead 
    ///of name and doc_type. If the request is for a workspace with the substitute name attribute, add the -d&apos;{
    ///&quot;installation_id&quot;:&quot;ID&quot;}&apos; to get a substitute name and type for documents inside the 
    ///workspace; otherwise, only the DMS names and doc types are returned.</summary>
    ///<scenario_comments>Used with WorkSite Workflow Manager.<br></br>Used with welcome-enabled workspaces. For 
    ///more information, see API Concepts.<br></br></scenario_comments>
    ///<attrs_usage_comments>The fields query to limit the scope of the response to workspace_master.name and the 
    ///document_master.doc_type.<br></br>The name-value pairs (attributes you want to specify) separated by 
    ///ampersands.</attrs_usage_comments>
    ///<pivotal_query_comments>The following attributes are available for retrieval by using the fields= query 
    ///syntax. Attributes in the GETResponse are already part of the system's List of Values (LOV) and are only 
    ///retrievable. To change or add new LOVs, use the PowerForm feature of weldaVo Work. For more information, 
    ///see the documentation on customizing weldaVo Drive.
    ///Script <doc id=&quot;1&quot;/><doc id=&quot;2&quot;/></pivotal_query_comments>
    /// <success_code>200 OK</success_code>
    /// 
    /// <remarks>Gets the name/value pairs for folder.  If the folder is a welcome-enabled workspace and you have 
    /// an installation ID, you get a substitute name attribute of workspace_master.name and type instead of name 
    /// and doc_type. If the request is for a workspace with the substitute name attribute, add the -d'{ 
    /// "installation_id":"ID"}' to get a substitute name and type for documents inside the workspace; otherwise, 
    /// only the DMS names and doc types are returned.
    /// <para>Used with WorkSite Workflow Manager.</para>
    /// <para>Used with welcome-enabled workspaces. For more information, see API Concepts.</para>
    /// <para>The name-value pairs (attributes you want to specify) separated by ampersands.</para>
    /// <para>The fields query to limit the scope of the response to workspace_master.name and the document_master.
    /// doc_type.</para>
    /// <para>There are usage constraints for this operation.</para>
    /// <para>
    ///Version Added: API v1.1<br></br>
    ///Minimum weldaVo Work Version: 9.2 NPL 1<br></br>
    ///</para>
    /// </remarks>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      Log.TraceExit();
      return r;
    }

    /// <summary>
    /// Get return data container.
    /// </summary>
    [DataContract]
    public class GetData
    {
      /// <summary>
      /// Data portion of the response content, generic datatype. Contains the list of resource-owned items.
      /// </summary>
      [DataMember(Name = "data")]
      public FolderItems Items
      {
        get; protected set;
      }
    }

    /// <summary>
    /// name/value pairs of a folder.
    /// </summary>
    [CollectionDataContract]
    public class FolderItems : Dictionary<string, string>
    {
    }
  }
}
