/*
 * Holds the string keys, plus two formatting values and one integer, that name entries passed
 * between commands through context-item maps. GetDefaultFolderForWorkSpace puts the chosen
 * workspace into such a map under DESTINATIONOBJECT before running the default email folder
 * command. A key here must therefore match the name the receiving code reads. A changed value
 * fails quietly, because ExtractContextItem swallows a missing-key error and leaves the caller's
 * object unchanged, which there means null.
 */
namespace DalvaVel
{
	partial class Constants
	{
		/// <summary>
		/// Every member is static, so an instance carries no state and this constructor does
		/// nothing.
		/// </summary>
		public Constants()
		{
           
		}
        /// <summary>
        /// These are plain static fields, not const or readonly, so any code can reassign one at
        /// runtime, and every later lookup then uses the new text.
        /// </summary>
        public static string NRTDMS = "NRTDMS";
        public static string IMANDESTINATIONOBJECT = "IManDestinationObject";
        /// <summary>
        /// The workspace is stored under this key, but the command's result is read back under the
        /// literal "NewDestinationObject", which has no entry in this class.
        /// </summary>
        public static string DESTINATIONOBJECT = "DestinationObject";
        public static string IMPORTEDDOCUMENT = "ImportedDocument";
        /// <summary>
        /// Same text as IManExt2_BrowseCmd_SelectedObjects, so both names address one map entry;
        /// change them together, or code using one name stops finding values stored under the
        /// other.
        /// </summary>
        public static string IMANEXT2_BROWSECMD_SELECTEDOBJECTS = "ImanExt2.BrowseCmd.SelectedObjects";
        /// <summary>
        /// Same text as SelectedImanSessions, so the two must stay equal for the same reason.
        /// </summary>
        public static string SELECTEDIMANSESSIONS = "SelectedImanSessions";
        public static string IMANDMS = "IManDMS";
        /// <summary>
        /// Same text as PARENTWINDOW further down.
        /// </summary>
        public static string ParentWindow = "ParentWindow";
        public static string SelectedImanSessions = "SelectedImanSessions";
        public static string SelectedNRTSessions = "SelectedNRTSessions";
        public static string IManExt2_BrowseCmd_WindowTitle = "IManExt2.BrowseCmd.WindowTitle";
        public static string IManExt2_BrowseCmd_OkButtonCaption = "IManExt2.BrowseCmd.OkButtonCaption";
        public static string IManExt2_BrowseCmd_CancelButtonCaption = "IManExt2.BrowseCmd.CancelButtonCaption";
        public static string IManExt2_BrowseCmd_SelectableObjectTypes = "IManExt2.BrowseCmd.SelectableObjectTypes";
        public static string IManExt2_MultiFileSelection = "IManExt2.MultiFileSelection";
        public static string IManExt2_BrowseCmd_SelectedObjects = "IManExt2.BrowseCmd.SelectedObjects";
        public static string IManExt_Refresh = "IManExt.Refresh";
        public static string ISPRINTING = "IsPrinting";
        public static string ISMOVEOPERATION = "IsMoveOperation";
        public static string ISAPPROVED = "IsApproved";
        public static string IMANEXT_IMPORT_FILENAME = "IManExt.Import.FileName";
        public static string IMANEXT_NEWPROFILE_PROFILENOUI = "IManExt.NewProfile.ProfileNoUI";
        public static string IMANEXT_INHERITSECURITY = "IManExt.InheritSecurity";
        public static string IMANEXT_IMPORT_DOCAUTHOR = "IManExt.Import.DocAuthor";
        public static string IMANEXT_IMPORT_DOCCLASS = "IManExt.Import.DocClass";
        public static string IMANEXT_IMPORT_DOCDESC = "IManExt.Import.DocDescription";
        public static string IMANEXT_IMPORT_MESSAGEID = "IManExt.Import.MessageID";
        public static string IMANEXT_OPENCMD_NOCMDUI = "IManExt.OpenCmd.NoCmdUI";
        public static string IMANEXT_FILE_AS_PRIVATE = "IManExt.FileAsPrivate";
        public static string IMANEXT_APPMODE = "IManExt.AppMode";
        public static string OFFSITEDMS = "OffsiteDMS";
        public static string MAILITEM = "MailItem";
        public static string COMMANDLIST = "IManExt2.CommandList";
        public static string OUTLOOKAPPLICATIONOBJECT = "Outlook.AppObject";
        public static string APPMODE = "AppMode";
        public static string WORKSPACE_NAME = "WorkspaceName";
        public static string OFFSITE = "IsOffSite";
        public static string PARENTWINDOW = "ParentWindow";
        public static string FOLDER_NAME = "FolderName";
        public static string FOLDER_PATH = "FolderPath";
        public static string CLIENT = "Client";
        public static string MATTER = "Matter";
        public static string DATABSE = "Database";
        public static string CONVERSATION_THREAD = "ConversationThread";
        public static string MONIKER = "Moniker";
        public static string REFRESH = "Refresh";
        public static string FOLDERID = "FolderID";
        public static string quadeZo_SaveAttachmentFileNames = "quadeZo.Attachment.FileNames";
        public static string quadeZo_SaveAttachmentUnicodeFileNames = "quadeZo.Attachment.UnicodeFileNames";
        public static string quadeZo_SourceFiles = "quadeZo.SourceFiles";
        public static string quadeZo_SaveAsNewDocument = "quadeZo.SaveAsNewDocument";
        public static string quadeZo_SaveAsNewVersion = "quadeZo.SaveAsNewVersion";
        public static string CUSTOM25 = "CUSTOM25";
        public static string COMMENTS = "Comments";
        public static string IMANEXT2_DEFAULTLOCATION = "IManExt2.DefaultLocation";
        public static string ZALNELIO_OBJECT = "ZalneLioObject";
        public static string ACTORS = "Actors";
        public static string DEFAULT_FOLDER_SUFFIX = "[WorkSite]";
        /// <summary>
        /// For example, string.Format(FOLDER_SUFFIX_FORMAT, "Inbox", DEFAULT_FOLDER_SUFFIX) gives
        /// "Inbox [WorkSite]", the two parts joined by a single space.
        /// </summary>
        public static string FOLDER_SUFFIX_FORMAT = "{0} {1}";
        public static int UNSYNCED_SENT_ITEMS_INTERVAL = 15;


	}
}
