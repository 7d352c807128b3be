using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Defines well known context item names.
    /// </summary>
    [GuidAttribute("18BDEC5B-F05F-4BFC-B279-0F027579F583"),
    ComVisible(true)]
    public static class ContextItemNames
    {
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Temporary No UI test.
        /// </summary>
        public const string g_No_UI_TEST = "weldaVo.UnitTest";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Server List of IWServerConnectInfo (from GuidedProfile).  
        /// </summary>
        public const string g_Connect_AvailableServers = "weldaVo.AvailableServers";
        /// <summary>
        /// Indicate if current config is bound with preferred server.
        /// </summary>
        public const string g_Connect_Selected_PreferredServer = "weldaVo.Selected.PreferredServer";
        /// <summary>
        /// Selected Document Server.
        /// </summary>
        public const string g_Connect_DocServer = "weldaVo.DocServer";
        /// <summary>
        /// Selected auto login option.
        /// </summary>
        public const string g_Connect_AutoLogin = "weldaVo.AutoLogin";
        /// <summary>
        /// Selected Server.
        /// </summary>
        public const string g_Connect_Selected_Server = "weldaVo.Selected.Server";
        /// <summary>
        /// Selected Server Name.
        /// </summary>
        public const string g_Connect_Selected_ServerName = "weldaVo.Selected.ServerName";
        /// <summary>
        /// Selected User ID.
        /// </summary>
        public const string g_Connect_Selected_ID = "weldaVo.Selected.ID";
        /// <summary>
        /// Perform a test to see if selected server is reachable.
        /// </summary>
        public const string g_Connect_Check_IsServerReachable = "weldaVo.Check.IsServerReachable";
        /// <summary>
        /// If select server is reachable.
        /// </summary>
        public const string g_Connect_IsServerReachable = "weldaVo.IsServerReachable";
        /// <summary>
        /// Retry Login when connection lost.
        /// </summary>
        public const string g_Connect_RetryLogin = "weldaVo.RetryLogin";
        /// <summary>
        /// Failed Delivery Server.
        /// </summary>
        public const string g_Connect_Failed_Server = "weldaVo.Failed.Server";
        /// <summary>
        /// Key whose value says whether the UI may be refreshed.
        /// </summary>
        public const string g_Connect_Can_Refresh_UI = "weldaVo.CanRefreshUI";
        /// <summary>
        /// Key for the server manager object.
        /// </summary>
        public const string g_Connect_ServerMgr = "weldaVo.ServerMgr";

        // If missing DB Information.
        public const string g_Connect_Missing_DB = "weldaVo.DB.NotFound";
        // -----------------------------------------------------------------------------------------
        public const string g_Connect_Extension_ID = "weldaVo.ExtensionID";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Browser Single Selection.
        /// </summary>
        public const string g_SingleSelection = "weldaVo.SingleSelection";
        /// <summary>
        /// Selected IWObjects.  
        /// </summary>
        public const string g_SelectedIWObjects = "weldaVo.SelectedWObjects";
        /// <summary>
        /// Selected IWObject.  
        /// </summary>
        public const string g_SelectedIWObject = "weldaVo.SelectedWObject";
        /// <summary>
        /// Browser form caption.
        /// </summary>
        public const string g_BrowseFormCaption = "weldaVo.Browse.Caption";
        /// <summary>
        /// Browser object type.
        /// </summary>
        public const string g_BrowseObjectType = "weldaVo.Browse.ObjectType";

        /// <summary>
        /// Browser specific to the number of items to returned.
        /// </summary>
        public const string g_BrowseNumberofItems = "weldaVo.Browse.NumberofItems";
        /// <summary>
        /// Browser specific to the number of days to look back.
        /// </summary>
        public const string g_BrowseNumberofDays = "weldaVo.Browse.NumberofDays";
        /// <summary>
        /// Browser specific to the offset from beginning for documents or matters.
        /// </summary>
        public const string g_BrowseOffset = "weldaVo.Browse.Offset";
        /// <summary>
        /// Browser specific to get documents from current server only
        /// </summary>
        public const string g_BrowseCurrentServerOnly = "weldaVo.Browse.CurrentServerOnly";

        /// <summary>
        /// Browser specific to get documents latest incarnation or always latest version or subtype as input
        /// </summary>
        public const string g_BrowseGetDocIsLatestInfo = "weldaVo.Browse.GetDocIsLatest";

        /// <summary>
        /// Browser specific to the file types filter.
        /// </summary>
        public const string g_BrowseFilterTypes = "weldaVo.Browse.FilterTypes";
        /// <summary>
        /// Internal usage Browser specific to the file types filter.
        /// </summary>
        public const string g_BrowseSaveFilterTypes = "weldaVo.Browse.SaveFilterTypes";
        /// <summary>
        /// Browser specific to the selected file types by file extensions.
        /// </summary>
        public const string g_BrowseFilterTypeExtensions = "weldaVo.Browse.FilterType.Extensions";
        /// <summary>
        /// Browser specific to the selected file types index. 
        /// </summary>
        public const string g_BrowseSelectedTypesIndex = "weldaVo.Browse.TypesIndex";
        /// <summary>
        /// Browser specific to enumeration selection type.  
        /// </summary>
        public const string g_BrowseSelectionType = "weldaVo.Browse.SelectionType";
        // -----------------------------------------------------------------------------------------
        public const string g_CommandList = "weldaVo.CommandList";
        /// <summary>
        /// Command Button Action.
        /// </summary>
        public const string g_ButtonAction = "weldaVo.CommandButton";
        /// <summary>
        /// Selected IWCommand.
        /// </summary>
        public const string g_SelectedCommand = "weldaVo.SelectedCommand";
        /// <summary>
        /// Provide the Parent id of the selected menu items. 
        /// </summary>
        public const string g_SelectedParentID = "weldaVo.SelectedParentID";

        /// <summary>
        /// File names - Open the downloaded files in the weldaVo add-ins MRU panes.
        /// </summary>
        public const string g_DownloadedFileFullNames = "weldaVo.Open.DownloadedFileFullNames";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Open docs after ok button pressed in open dialog
        /// </summary>
        public const string g_OpenSelectedFiles = "weldaVo.Open.SelectedDocuments";
        /// <summary>
        /// Indicate if Download option is allowed in Open form.
        /// </summary>
        public const string g_AllowDownload = "weldaVo.Open.AllowDownload";
        /// <summary>
        /// Indicates if version selection is allowed in open form.
        /// </summary>
        public const string g_AllowSelectionTypes = "weldaVo.Open.AllowSelectionTypes";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Open Older Version indicating Read Only.
        /// </summary>
        public const string g_OpenOlderVersionReadOnly = "weldaVo.Open.OlderVersion.ReadOnly";
        /// <summary>
        /// Return always latest incarnation instead of latest version, default is false.
        /// </summary>
        public const string g_AlwaysLatest = "weldaVo.AlwaysLatestVersion";
        /// <summary>
        /// Selected command and no prompts.
        /// </summary>
        public const string g_NoVersionPrompts = "weldaVo.NoVersionPrompts";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Selected parent base on document profile, if there is one.
        /// </summary>
        public const string g_SelectedParent = "weldaVo.SelectedParent";
        /// <summary>
        /// Mailed Dcoument Properties for posting process.
        /// </summary>
        public const string g_MailedDocoumentProperties = "weldaVo.MailedDcoumentProperties";
        /// <summary>
        /// Mailed Dcoument XML Properties for posting process.
        /// </summary>
        public const string g_MailedDocoumentXmlProperties = "weldaVo.MailedDcoumentXmlProperties";
        /// <summary>
        /// Call from TaskPanel.  
        /// </summary>
        public const string g_CallFromTaskPanel = "weldaVo.CallFromTaskPanel";
        /// <summary>
        /// Call from InsertAttachment Form
        /// </summary>
        public const string g_CallFromInsertAttchment = "weldaVo.CallFromInsertAttachment";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Local file properties object.
        /// </summary>
        public const string g_LocalFileFullName = "weldaVo.Local.FileFullName";
        /// <summary>
        /// Original Document from which local file was produced.
        /// </summary>
        public const string g_OriginalDocument = "weldaVo.OriginalDocument";
        /// <summary>
        /// Local file in use.
        /// </summary>
        public const string g_LocalFileInUse = "weldaVo.Local.FileInUse";
        /// <summary>
        /// Destination object which is to be imported to.
        /// </summary>
        public const string g_DestinationObject = "DestinationObject";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Imported a new document.
        /// </summary>
        public const string g_ImportNewDocument = "weldaVo.NewDocument";
        /// <summary>
        /// Imported new documents.
        /// </summary>
        public const string g_ImportNewDocuments = "weldaVo.NewDocuments";

        // Import Document Properties
        public const string g_ImportDocDescription = "weldaVo.Import.DocDescription";
        /// <summary>
        /// The stored key text reads "DocExtion"; senders and readers must use this constant rather
        /// than retyping the text.
        /// </summary>
        public const string g_ImportDocExt = "weldaVo.Import.DocExtion";
        public const string g_ImportDocClass = "weldaVo.Import.DocClass";
        public const string g_ImportDocType = "weldaVo.Import.DocType";
        public const string g_ImportDocAuthor = "weldaVo.Import.DocAuthor";
        public const string g_ImportDocSubClass = "weldaVo.Import.DocSubclass";
        public const string g_ImportDeleteLocalFiles = "weldaVo.Import.DeleteLocalFiles";
        
        /// <summary>
        /// An interger value indicating a xml node value.
        /// </summary>
        public const string g_DocOpenLocation = "weldaVo.DocOpenLocation";

        /// <summary>
        /// String - Indicating a folder full path.
        /// The destination a download file, i.e. download as form.
        /// </summary>
        public const string g_FolderLocalPath = "weldaVo.FolderLocalPath";

        /// <summary>
        /// IWObject - Start location where any of the IWDM form will browse from.  
        /// </summary>
        public const string g_StartObject = "weldaVo.StartObject";
        // -----------------------------------------------------------------------------------------
        public const string g_ImportFileName = "weldaVo.Import.FileName";
        /// <summary>
        /// Keys for import custom fields 13 to 16 and 21 to 22; each key text ends with the field
        /// number.
        /// </summary>
        public const string g_ImportCustom13 = "weldaVo.Import.Custom13";
        public const string g_ImportCustom14 = "weldaVo.Import.Custom14";
        public const string g_ImportCustom15 = "weldaVo.Import.Custom15";
        public const string g_ImportCustom16 = "weldaVo.Import.Custom16";
        public const string g_ImportCustom21 = "weldaVo.Import.Custom21";
        public const string g_ImportCustom22 = "weldaVo.Import.Custom22";
        /// <summary>
        /// Key for the message ID used during import.
        /// </summary>
        public const string g_ImportMessageID = "weldaVo.Import.MessageID";
        public const string g_ImportHasAttachment = "weldaVo.Import.HasAttachment";
        /// <summary>
        /// Key for the flag that files the document as private.
        /// </summary>
        public const string g_FileAsPrivate = "weldaVo.FileAsPrivate";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Indicating the document has been imported.
        /// </summary>
        public const string g_ImportedDocument = "ImportedDocument";
        // -----------------------------------------------------------------------------------------
        public const string g_PR_CUSTOM25 = "weldaVo.Import.Custom25";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// In the pre-mail import process, the iwfolder shortcut will be loaded with this item,
        /// Value - an weldaVo document object.
        /// </summary>
        public const string g_PreImportDocProf = "weldaVo.PreImport.DocProf";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Application object.  Microsoft Word or MS Outlook, etc.
        /// </summary>
        public const string g_ApplicationObject = "ApplicationObject";
        /// <summary>
        /// Name of the calling application.
        /// </summary>
        public const string g_ApplicationName = "ApplicationName";
        /// <summary>
        /// HWnd of the active window.
        /// </summary>
        public const string g_ActiveWindowHWnd = "ActiveWindowHWnd";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// The Word.Document the weldaVo toolbar button is clicked on.
        /// </summary>
        public const string g_OfficeDocument = "Office.Document";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Start location where browser should start.
        /// </summary>
        public const string g_WindowLocation = "weldaVo.Window.Location";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Save As IWObject to show in IW Save As form.  Can be a document or a folder containing document. 
        /// </summary>
        public const string g_SaveVirtualDocument = "weldaVo.Save.VirtualDocument";
        /// <summary>
        /// Save As SaveAs file types filter content.
        /// </summary>
        public const string g_SaveCmdSelectionTypesArray = "weldaVo.Select.TypesArray";
        /// <summary>
        /// Save As default filename.
        /// </summary>
        public const string g_SaveCmdSaveAsDefaultFileName = "weldaVo.Save.FileName";
        /// <summary>
        /// The file extension for the new version.  This will over write the original file extension.
        /// </summary>
        public const string g_SaveCmdNewVersionFileExtension = "iMaange.Save.NewVersionFileExtension";
        /// <summary>
        /// Manage group will use this to indicate which profile type and page to use.
        /// </summary>
        public const string g_SaveCmdProfile = "weldaVo.Save.NewProfile";
        /// <summary>
        /// One of Miscellaneous Save As options.
        /// </summary>
        public const string g_SaveCmdSaveAsOption = "weldaVo.Save.SaveAsOption";
        /// <summary>
        /// Key for the save disposition used by the save command.
        /// </summary>
        public const string g_SaveCmdSaveDisposition = "weldaVo.Save.SaveDisposition";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Indicating that document has been updated.
        /// </summary>
        public const string g_UpdatedDocument = "weldaVo.UpdatedDocument";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// New version document properties.
        /// </summary>
        public const string g_NewVersionDocument = "weldaVo.NewVersion.Document";
        /// <summary>
        /// New comment for the document.
        /// </summary>
        public const string g_NewVersionComment = "weldaVo.NewVersion.Comment";
        /// <summary>
        /// Open As and Open As XML command we want to get the new path instead of launching the open form.
        /// At the end of the test harness, we will ask for the file path to be used for render/convert.
        /// </summary>
        public const string g_GetNewFilePath = "weldaVo.GetNewDocumentPath";
        /// <summary>
        /// Show default link text.  Default to false.
        /// </summary>
        public const string g_ShowDefaultLinkText = "weldaVo.ShowDefaultLinkText";
        /// <summary>
        /// Default link text.  Usually name of server and weldaVo work. 
        /// </summary>
        public const string g_DefaultLinkText = "weldaVo.DefaultLinkText";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// File paths after rendering has completed.
        /// </summary>
        public const string g_RenderedFileFullNames = "weldaVo.Render.FileFullNames";
        /// <summary>
        /// The rendered file tokens which are used later to delete the rendered file.
        /// </summary>
        public const string g_RenderedFileTokens = "weldaVo.Render.FileTokens";
        /// <summary>
        /// The page number of the selected document which needed to render.
        /// </summary>
        public const string g_RenderFilePageNumber = "weldaVo.Render.Page";
        /// <summary>
        /// The Image Width, in pixels, to be passed to RenderEngine for TIF file generation.
        /// </summary>
        public const string g_RenderImageWidth = "weldaVo.Render.ImageWidth";
        /// <summary>
        /// The Image Height, in pixels, to be passed to RenderEngine for TIF file generation.
        /// </summary>
        public const string g_RenderImageHeight = "weldaVo.Render.ImageHeight";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Indicating if the latest document should be linked by Send Link in browse commands.
        /// </summary>
        public const string g_SendLatestVersion = "weldaVo.SendLatestVersion";
        /// <summary>
        /// Send mail using MAPI.
        /// </summary>
        public const string g_Send_with_MAPI = "weldaVo.SendMailUsingMAPI";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Audit Action type
        /// </summary>
        public const string g_AuditTrailType = "weldaVo.AuditTrailType";
        /// <summary>
        /// Printed pages for audit trail
        /// </summary>
        public const string g_AuditPrintedPages = "weldaVo.AuditPrintedPages";
        /// <summary>
        /// Audit Activity Comments for a particular Action
        /// </summary>
        public const string g_AuditComments = "weldaVo.AuditComments";
        /// <summary>
        /// Audit Activity Duration in seconds in edit mode.
        /// </summary>
        public const string g_AuditEditDuration = "weldaVo.AuditEditDuration";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Indicating ignore any local file in use checking.  
        /// </summary>
        public const string g_IgnoreInUseFile = "weldaVo.IgnoreInUseFile";
        /// <summary>
        /// Parameter indicating whether the file is already online or offline
        /// </summary>
        public const string g_Offline = "weldaVo.Offline";
        /// <summary>
        /// The parent control associated with OfflineUI
        /// </summary>
        public const string g_ParentControl = "ParentControl";


        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Document count for all offline documents.
        /// </summary>
        public const string g_OfflineDocumentCount = "weldaVo.OfflineDocumentCount";
        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Custom field name-value paired properties.
        /// </summary>
        public const string g_CustomProperties = "weldaVo.Command.CustomProperties";
        /// <summary>
        /// Internet Short Cut URL property.
        /// </summary>
        public const string g_InternetShortcutUrl = "InternetShortcut.URL";
        /// <summary>
        /// Parameters passed from iwl file.
        /// </summary>
        public const string g_IwlParam = "param";

        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// The document to be used as the original in the compare and combine UI. (IWDocument)
        /// </summary>
        public const string g_CompareOriginalDocumentID = "weldaVo.Compare.OriginalDocumentID";
        /// <summary>
        /// The document to be used as the revised in the compare and combine UI. (IWDocument)
        /// </summary>
        public const string g_CompareRevisedDocumentID = "weldaVo.Compare.RevisedDocumentID";
        /// <summary>
        /// The document to be used as the original in the compare and combine UI. (IWDocument)
        /// </summary>
        public const string g_CompareOriginalDocument = "weldaVo.Compare.OriginalDocument";
        /// <summary>
        /// The document to be used as the revised in the compare and combine UI. (IWDocument)
        /// </summary>
        public const string g_CompareRevisedDocument = "weldaVo.Compare.RevisedDocument";

        // -----------------------------------------------------------------------------------------
        /// <summary>
        /// Help File Name
        /// </summary>
        public const string g_HelpFileName = "weldaVo.HelpFileName";

        /// <summary>
        /// Update the Footer on Word Doc, if required, before uploading
        /// </summary>
        public const string g_UpdateFooterBeforeUpload = "weldaVo.Footer.UpdateBeforeUpload";

        /// <summary>
        /// the senders full name - used to update footer property before uploading. 
        /// </summary>
        public const string g_EmailSenderName = "weldaVo.Email.SenderName";
        /// <summary>
        /// the senders primary email address - used to update footer property before uploading. 
        /// </summary>
        public const string g_EmailSenderEmailAddress = "weldaVo.Email.SenderEmailAddress";
        /// <summary>
        /// the email sent date and time - used to update footer property before uploading.  Format is "YYYY-MM-dd HH:mm:ss"
        /// </summary>
        public const string g_EmailSentDate = "weldaVo.Email.SentDate";

        /// <summary>
        /// Resolution to submit conflict, sync offline or send email as attachment
        /// </summary>
        public const string g_ConflictResolution = "weldaVo.ConflictResolution";
		/// <summary>
		/// Key for the reason a conflict was detected; it is used together with
		/// g_ConflictResolution.
		/// </summary>
		public const string g_ConflictReason = "weldaVo.ConflictReason";

        /// <summary>
        /// Flag indicating whether to ignore the conflict
        /// </summary>
        /// 
        public const string g_IgnoreDocumentConflict = "weldaVo.IgnoreDocumentConflict";
        /// <summary>
        /// Indicates that the process was initiated from IWLNRL URL
		/// </summary>
		public const string g_CalledFromIwlnrl = "weldaVo.CalledFromIwlnrl";

        /// <summary>
        /// Web downloaded path
        /// </summary>
        public const string g_strWebDownloadPath = "weldaVo.WebDownloadPath";

        /// <summary>
        /// ReOpenCoAuthoringSynchronizedDocument
        /// </summary>
        public const string g_ReOpenCoAuthoringSynchronizedDocument = "weldaVo.ReOpenCoAuthoringSynchronizedDocument";

        /// <summary>
        /// AES Seek Document Edit Operation 
        /// </summary>
        public const string g_ADS_Operation = "weldaVo.ADS.Operation";

        /// <summary>
        /// AES Seek Document Edit Prf 
        /// </summary>
        public const string g_ADS_Prf = "weldaVo.ADS.Prf";

        /// <summary>
        /// Key used alongside g_ADS_Operation and g_ADS_Prf, under the same "weldaVo.ADS." prefix.
        /// </summary>
        public const string g_ADS_Mhc = "weldaVo.ADS.Mhc";

        /// <summary>
        /// An Enterprise Mail Management (EMM) configuration setting to insert links as attachments only in the tap process.
        /// </summary>
        public const string g_Emm_Config_InsertLinkAsAttachmentOnly = "weldaVo.Emm_Config.InsertLinkAsAttachmentOnly";

        /// <summary>
        /// Indicates whether an audit trail entry should be logged.
        /// </summary>
        public const string g_LogAuditTrail = "weldaVo.LogAuditTrail";
    }
}
