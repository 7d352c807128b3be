namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("50344852-B260-42BD-A819-EF22B00430C5")]
    public interface IWFolderMapping
    {
        /// <summary>
        /// Indicates if the folder mapping is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Indicates that the return value of the request. weldaVo Work returns 0 on success.
        /// </summary>
        WEMFolderMappingStatus StatusCode { get; set; }      // IDL helpstring("Indicates that the return value of the request. weldaVo Work returns 0 on success.")

        /// <summary>
        /// The weldaVo Work user ID of the user requesting the operation.
        /// </summary>
        string UserID { get; set; }      // IDL helpstring("The weldaVo Work user ID of the user requesting the operation.")

        /// <summary>
        /// Type of filing request.
        /// </summary>
        WEMFilingRequestType RequestType { get; set; }

        /// <summary>
        /// Filing operation being conducted
        /// </summary>
        WEMOperation Operation { get; set; }     // IDL helpstring("Filing operation being conducted.")

        /// <summary>
        /// Folder ID in weldaVo Work of a folder or workspace.
        /// </summary>
        string FolderID { get; set; }

        /// <summary>
        /// The email folder path. This could be a email object store.
        /// </summary>
        string EMFolder { get; set; }

        /// <summary>
        /// The user's email address.
        /// </summary>
        string Mailbox { get; set; }         // IDL helpstring("The user's email address.")]

        /// <summary>
        /// The last doucment's sync timestamp.
        /// </summary>
        string SyncState { get; set; }

        /// <summary>
        /// The client type, Outlook
        /// </summary>
        WEMClientType ClientType { get; set; }       // IDL helpstring("The client type, Outlook.")]

        /// <summary>
        /// The related Profile for a Document Folder Map object
        /// </summary>
        IWProfile Profile { get; set; }      // IDL helpstring("The related Profile for a Document Folder Map object.")]

        /// <summary>
        ///  Any additional properties that a back end may capture in a request.
        /// </summary>
        IWStrings OtherProperties { get; set; }      // IDL helpstring("Any additional properties that a back end may capture in a request.")]

        /// <summary>
        /// Last successful synchronization time.
        /// </summary>
        DateTime LastSync { get; set; }      // IDL helpstring("Last successful synchronzation time.")]

        // IDL helpstring("Description Mappped Folder"),
        IWFolder Folder { get; set; }

        // IDL helpstring("Saves the current code mapping to the database."),]
        void Update();

        // IDL helpstring("Returns the Database ID of the Folder or Workspace this mapping maps to."),]
        string Database { get; }
    }
}
