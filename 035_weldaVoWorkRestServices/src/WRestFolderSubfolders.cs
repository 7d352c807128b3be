using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Subfolders resource.<br/>
  /// </summary>
  /// <example>
  /// create a WRestFolderSubfolders object, then call its available methods, such as <a href="#PostSubfolders">Post</a>/<a href="#GetFound">Get Found</a>.
  /// <code>
  /// WRestFolderSubfolders restService = new WRestFolderSubfolders(library, folderId);
  /// WRestResponseContracts.FolderNode fnSubfolder = restService.Post(data);
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestFolderSubfolders : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/folders/{1}/subfolders";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="folderId">parent folder ID.</param>
    public WRestFolderSubfolders(string library, string folderId)
    {
      // The new subfolder is created under folderId; the body only describes the child.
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
    /// <a href="" target="_blank">Post </a> sub-resource.<br/>
    /// </summary>
    /// <param name="data">request data.</param>
    /// <returns></returns>
    ///<overloads vstest.unittest.testname="WRestFolderSubfolders.Subfolders">
    ///<doc_act>post</doc_act>
    ///<webapi_res>curl -XPOST -H 'Content-Type: multipart/form-data' -H 'X-Auth-Token:  WAuthToken' 
    /// "URL_to_Server/work/api/library/libraries/{library_name}/folders/{parent_folder_id}/subfolders"</webapi_res>
    ///<summary_comments>Creates a subfolder and returns a FolderNode object.
    /// <para>The URI includes the ID of the parent folder in which the new subfolder is created.
    /// To create a subfolder in a workspace or a top-level folder, use Libraries, Workspaces or Libraries, Folders
    /// to get the required ID to use in the URI. You can specify a name, a description, a document owner, the edit
    /// date, and default security for the document by supplying a JSON object, which is the data.</para>
    ///<para><b>NOTE:</b> When the caller is not a workspace owner, creation of new 
    ///workspaces and subfolders is controlled by the weldaVo Work site options, as follows:</para>
    ///<para>&lt; To create a new workspace: Workspaces &gt; Allow user to create new workspace. To create a new 
    ///folder (subfolder): Folders & Documents &gt; Allow user to create sub-Folders.</para>
    /// </summary>
    ///<success_code>200 OK</success_code>
    public WRestResponseContracts.FolderNode Post(WRestFolderSubfolders.PostData data)
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // The response wraps the created node in "data", which is unwrapped below.
      PostResponseData r = Post<PostData, PostResponseData>(Operation, data);

      sw.Stop();
      // Query is logged but not sent; POST uses only Operation and the body.
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      // An empty string is traced when nothing came back, so the trace call never gets null.
      Log.TraceExit(r?.Folder?.Id ?? "");

      if (r == null)
      {
        return null;
      }
      else
      {
        // Can still be null when the response has no data member.
        return r.Folder;
      }
    }

    /// <summary>
    /// request data model of POST.
    /// </summary>
    [DataContract]
    public class PostData
    {
      /// <summary>
      /// folder name.
      /// </summary>
      [DataMember(Name = "name", EmitDefaultValue = false)]
      public string Name
      {
        get; set;
      }
      /// <summary>
      /// description.
      /// </summary>
      [DataMember(Name = "description", EmitDefaultValue = false)]
      public string Description
      {
        get; set;
      }
      /// <summary>
      /// new owner.
      /// </summary>
      [DataMember(Name = "owner", EmitDefaultValue = false)]
      public string Owner
      {
        get; set;
      }
      /// <summary>
      /// default security.
      /// </summary>
      [DataMember(Name="default_security", EmitDefaultValue = false)]
      public string DefaultSecurity
      {
        get; set;
      }
      /// <summary>
      /// edit date in String format.
      /// </summary>
      [DataMember(Name = "edit_date", EmitDefaultValue = false)]
      private string edit_date
      {
        // Private but still serialized, because DataContractSerializer reads private data members.
        get; set;
      }
      /// <summary>
      /// edit date.
      /// </summary>
      [IgnoreDataMember]
      public DateTime? EditDate
      {
        // Not serialized directly; OnSerializing copies it into edit_date.
        get; set;
      }

      /// <summary>
      /// event handler of serialization.
      /// </summary>
      /// <param name="ctx"></param>
      [OnSerializing]
      private void OnSerializing(StreamingContext ctx)
      {
        // Runs before each serialization, so the last EditDate set wins; a null EditDate is passed
        // to the converter as null.
        edit_date = WRestJsonConvert.SerializeDateTime(EditDate);
      }
    }
    /// <summary>
    /// response of POST.
    /// </summary>
    [DataContract]
    public class PostResponseData
    {
      /// <summary>
      /// newly created folder.
      /// </summary>
      [DataMember(Name = "data")]
      public WRestResponseContracts.FolderNode Folder
      {
        get; protected set;
      }
    }
  }
}
