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
  /// representation of All Children resource.<br/>
  /// </summary>
  /// <example>
  /// create a WRestFolderChildren object, then call its available methods, such as <a href="#GetAllChildren">Get</a>.
  /// <code>
  /// WRestFolderChildren restService = new WRestFolderChildren(library, folderId);
  /// restService.Query = query;
  /// WRestFolderChildren.GetData chilren = restService.Get();
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestFolderChildren : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/folders/{1}/children";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="folderId">folder ID.</param>
    public WRestFolderChildren(string library, string folderId)
    {
      // folderId goes into the path unescaped, for example "1.0" gives "folders/1.0/children".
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
    /// Retireve a list of children below the parent folder.
    /// </summary>
    /// <returns></returns>
    ///<overloads vstest.unittest.testname="WRestFolderChildren.GetAllChildren">
    ///<doc_act>retrieve</doc_act>
    ///<webapi_req>curl -XGET -H "Content-Type: application/json" -H "X-Auth-Token: WAuthToken" \
    /// "URL_to_Server/work/api/library/libraries/{library_name}/folders/{folder_id}/children"</webapi_req>
    ///<summary_comments>Returns a list of children objects in a specified parent folder, based primarily
    /// around the Name of the folders and documents, and secondarily by security. Answers the type of
    /// object and the relationship between the objects. The list can include the following object types:
    /// workspace, folder, document, and document shortcut. The list can include the following two relationship
    /// types: subfolder and directly attached documents. When the folder is located in the Recent Work
    /// folder usage type, the list contains the Workspaces and folders.</summary>
    ///<success_code>200 OK</success_code>
    ///
    /// <remarks>Returns a list of children objects in a specified parent folder, based primarily around the Name 
    /// of the folders and documents, and secondarily by security. Answers the type of object and the relationship 
    /// between the objects. The list can include the following object types: workspace, folder, document, and 
    /// document shortcut. The list can include the following two relationship types: subfolder and directly attached 
    /// documents. When the folder is located in the Recent Work folder usage type, the list contains the Workspaces 
    /// and folders.
    /// <para>There are usage constraints for this operation.</para>
    /// <para>
    ///Version Added: API v1.1<br></br>
    ///Minimum weldaVo Work Version: 9.2 NPL 1<br></br>
    ///</para>
    /// </remarks>
    /// <code>
    /// For example, when GetAllChildren is invoked on a normal workspace, results are returned as before, with the
    /// new attributes created_by and created_on added. In this example, there are four shortcuts and two documents
    /// in the workspace:
    /// 
    /// REST GET /work/api/v1/libraries/weldavo/folders/c0feaecaadd346f6ac23e972df2f6a54/children
    /// 
    /// {
    ///     "data": [
    ///         {
    ///             "wstype": "document_shortcut",
    ///             "database": "sp",
    ///             "id": "sp.14!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "shortcut_id": 14,
    ///             "document_number": 89375443,
    ///             "name": "DOC1",
    ///             "version": 1,
    ///             "total_versions": 3,
    ///             "iwl": "#weldavo",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:19:04Z",
    ///             "target": {
    ///                 "id": "sp.89375443!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///                 "database": "sp",
    ///                 "document_number": 89375443,
    ///                 "name": "DOC1",
    ///                type: "project",
    ///                "wstype": "document",
    ///                 "doc_type": "document"
    ///             }
    ///         },
    ///         
    ///         {"...Data about DOC2 and two other shortcuts."},
    ///         
    ///         {
    ///             "wstype": "document",
    ///             "database": "sp",
    ///             "id": "sp.89375443!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "document_number": 89375443,
    ///             "name": "DOC1",
    ///             "version": 3,
    ///             "total_versions": 3,
    ///             "iwl": "#sp",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:17:02Z",
    ///             "doc_type": "document"
    ///         },
    ///         
    ///         {"...Data about DOC2."}
    ///     ]
    /// }
    /// 
    /// When GetAllChildren is invoked on a library Home folder, results are returned newly structured after this
    /// release. The user always has access to workspaces he/she has access to, regardless of the nationality of
    /// the node. Regardless of the nationality of node, user can see all documents with shortcuts that he or she
    /// has access to. Documents accessible by the user that are not in accessible workspaces are not shown in
    /// library Home because only shortcuts are in library Home. When the id parameter value is library Home FolderId,
    /// get children returns all workspaces and all documents with shortcuts that the user has access to regardless
    /// of location. For example, the user has these three workspaces:
    /// 
    /// 
    /// REST /work/api/v1/libraries/weldavo/folders/1.0/children?fields=database.name.wstype.id.database_id.
    /// folder_id.document_number.iwl.created_by.created_on&q=database_id='1'
    /// 
    /// {
    ///     "data": [
    ///         {
    ///             "wstype": "workspace",
    ///             "database": "1",
    ///             "id": "1.1",
    ///             "database_id": "1",
    ///             "folder_id": 1,
    ///             "name": "My Workspace 1",
    ///             "iwl": "#1",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:12:06Z"
    ///         },
    ///         {
    ///             "wstype": "workspace",
    ///             "database": "1",
    ///             "id": "2.1",
    ///             "database_id": "1",
    ///             "folder_id": 2,
    ///             "name": "My Workspace 2",
    ///             "iwl": "#2",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:12:09Z"
    ///         },
    ///         {
    ///             "wstype": "workspace",
    ///             "database": "1",
    ///             "id": "3.1",
    ///             "database_id": "1",
    ///             "folder_id": 3,
    ///             "name": "My Workspace 3",
    ///             "iwl": "#3",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:12:12Z"
    ///         }
    ///     ]
    /// }
    /// 
    /// and has access to four documents, two (DOC1 and DOC2) with regular shortcuts, and two that are directly
    /// attached:
    /// 
    /// REST GET /work/api/v1/libraries/weldavo/folders/1.0/children/custom5_search?fields=wstype.id.database_id.
    /// document_number.folder_parent_id.iwl.created_by.created_on&q=database_id=1
    /// 
    /// {
    ///     "data": [
    ///         {
    ///             "wstype": "document_shortcut",
    ///             "database": "1",
    ///             "id": "1.14!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "database_id": "1",
    ///             "shortcut_id": 14,
    ///             "document_number": 89375443,
    ///             "folder_parent_id": 1,
    ///             "name": "DOC1",
    ///             "version": 1,
    ///             "total_versions": 3,
    ///             "iwl": "#1",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:19:04Z",
    ///             "target": {
    ///                 "id": "sp.89375443!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///                 "database": "sp",
    ///                 "document_number": 89375443,
    ///                 "name": "DOC1",
    ///                type: "project",
    ///                "wstype": "document",
    ///                 "doc_type": "document"
    ///             }
    ///         },
    ///         {
    ///             "wstype": "document_shortcut",
    ///             "database": "1",
    ///             "id": "1.15!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "database_id": "1",
    ///             "shortcut_id": 15,
    ///             "document_number": 89375445,
    ///             "folder_parent_id": 2,
    ///             "name": "DOC2",
    ///             "version": 1,
    ///             "total_versions": 3,
    ///             "iwl": "#2",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:19:06Z",
    ///             "target": {
    ///                 "id": "sp.89375443!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///                 "database": "sp",
    ///                 "document_number": 89375443,
    ///                 "name": "DOC1",
    ///                type: "project",
    ///                "wstype": "document",
    ///                 "doc_type": "document"
    ///             }
    ///         },
    ///         {
    ///             "wstype": "document",
    ///             "database": "1",
    ///             "id": "1.89375443!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "database_id": "1",
    ///             "document_number": 89375443,
    ///             "name": "DOC1",
    ///             "version": 3,
    ///             "total_versions": 3,
    ///             "iwl": "#1",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:17:02Z",
    ///             "doc_type": "document"
    ///         },
    ///         {
    ///             "wstype": "document",
    ///             "database": "1",
    ///             "id": "1.89375445!998BEBD1-7AF3-4B52-B3AD-14536C1B5386",
    ///             "database_id": "1",
    ///             "document_number": 89375445,
    ///             "name": "DOC2",
    ///             "version": 3,
    ///             "total_versions": 3,
    ///             "iwl": "#2",
    ///             "created_by": "calreno",
    ///             "created_on": "2017-04-10T17:17:14Z",
    ///             "doc_type": "document"
    ///         }
    ///     ]
    /// }
    /// </code>
    /// <para>NOTE: In 9.3 GA Hotfix 3, weldaVo Work 10, FolderDocumentTarget has a new attribute doc_type.</para>
    /// </remarks>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // Items arrive as base FolderItem objects, since the response gives no type hint the
      // serializer can use.
      GetData r = Get<GetData>(Operation, Query);

      // Skipped on a null response or missing data, leaving r as returned.
      if(r?.Items != null)
      {
        List<FolderItem> r2 = new List<FolderItem>();
        foreach (FolderItem item in r.Items)
        {
          FolderItem actualItem = null;

          // Case-insensitive match, so "Document_Shortcut" also converts; null WsType compares as
          // not equal and is kept.
          if (string.Compare(item.WsType, "document_shortcut", true) == 0)
          {
            Log.Debug("convert FolderItem to FolderDocumentShortcut, id: " + item.Id);

            // The round trip through JSON relies on ExtensionData keeping the members FolderItem
            // does not declare, such as document_number and target; without it the shortcut fields
            // would come back empty.
            string jsonString = WRestJsonConvert.ToJsonString<FolderItem>(item);
            actualItem = WRestJsonConvert.FromJsonString<FolderDocumentShortcut>(jsonString);
          }
          else
          {
            // Every other type keeps its base form, and its unknown members stay in ExtensionData.
            actualItem = item;
          }

          // Order is kept, so the result matches the server's order one to one.
          r2.Add(actualItem);
        }

        // The setter is public so the converted array can replace the original.
        r.Items = r2.ToArray();
      }

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      Log.TraceExit(string.Format("{0}", r?.Items?.Length));
      return r;
    }

    /// <summary>
    /// Get return data container.
    /// </summary>
    [DataContract]
    public class GetData
    {
      /// <summary>
      /// Contained items.
      /// </summary>
      [DataMember(Name = "data")]
      public FolderItem[] Items
      {
        // Public setter, unlike the other contracts, because Get swaps in converted items.
        get; set;
      }
      /// <summary>
      /// total item count.
      /// </summary>
      [DataMember(Name = "total_count")]
      public int TotalCount
      {
        // Read from the response and never checked against Items.Length.
        get; set;
      }
    }
    /// <summary>
    /// base class of contained item type.
    /// </summary>
    [KnownType(typeof(FolderDocumentShortcut))]
    [DataContract]
    public class FolderItem : IExtensibleDataObject
    {
      /// <summary>
      /// Keeps members this contract does not declare, which the shortcut conversion in Get depends
      /// on.
      /// </summary>
      private ExtensionDataObject _extensionDataObject;
      /// <summary>
      /// Implementation for serialize.
      /// </summary>
      public ExtensionDataObject ExtensionData
      {
        get => _extensionDataObject;
        set => _extensionDataObject = value;
      }

      /// <summary>
      /// Database containing the object.
      /// </summary>
      [DataMember(Name = "database")]
      public string Database
      {
        get; protected set;
      }
      /// <summary>
      /// ID of the subfolder.
      /// </summary>
      [DataMember(Name = "id")]
      public string Id
      {
        get; protected set;
      }
      /// <summary>
      /// name.
      /// </summary>
      [DataMember(Name = "name")]
      public string Name
      {
        get; protected set;
      }
      /// <summary>
      /// Always folder.
      /// </summary>
      [DataMember(Name = "wstype")]
      public string WsType
      {
        // Get branches on this value; only "document_shortcut" gets a subtype.
        get; protected set;
      }
    }
    /// <summary>
    /// contained document shortcut.
    /// </summary>
    [DataContract]
    public class FolderDocumentShortcut : FolderItem
    {
      /// <summary>
      /// document number.
      /// </summary>
      [DataMember(Name = "document_number")]
      public int DocumentNumber
      {
        get; protected set;
      }
      /// <summary>
      /// shortcut id.
      /// </summary>
      [DataMember(Name = "shortcut_id")]
      public string ShortcutId
      {
        // A string here, while the sample JSON sends a number.
        get; protected set;
      }
      /// <summary>
      /// ('ZOOM: user_id, workspace_name, workspace_number, folder_path, version', when referenced by quick search).
      /// </summary>
      [DataMember(Name = "iwl")]
      public string Iwl
      {
        get; protected set;
      }
      /// <summary>
      /// Version number.
      /// </summary>
      [DataMember(Name = "version")]
      public int Version
      {
        get; protected set;
      }
      /// <summary>
      /// Contains the target of the shortcut, a Document.
      /// </summary>
      [DataMember(Name = "target")]
      public FolderDocumentTarget Target
      {
        get; protected set;
      }
    }

    /// <summary>
    /// document target.
    /// </summary>
    [DataContract]
    public class FolderDocumentTarget
    {
      /// <summary>
      /// database.
      /// </summary>
      [DataMember(Name = "database")]
      public string Database
      {
        get; protected set;
      }
      /// <summary>
      /// document type.
      /// </summary>
      [DataMember(Name = "doc_type")]
      public string DocType
      {
        get; protected set;
      }
      /// <summary>
      /// document number.
      /// </summary>
      [DataMember(Name = "document_number")]
      public int DocumentNumber
      {
        get; protected set;
      }
      /// <summary>
      /// document ID.
      /// </summary>
      [DataMember(Name = "id")]
      public string Id
      {
        get; protected set;
      }
      /// <summary>
      /// name.
      /// </summary>
      [DataMember(Name = "name")]
      public string Name
      {
        get; protected set;
      }
      /// <summary>
      /// typically project.
      /// </summary>
      [DataMember(Name = "type")]
      public string Type
      {
        get; protected set;
      }
      /// <summary>
      /// typically document.
      /// </summary>
      [DataMember(Name = "wstype")]
      public string WSType
      {
        get; protected set;
      }
    }
  }
}
