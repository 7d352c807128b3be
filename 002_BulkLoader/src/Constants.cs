/*
 * The loader shares these string keys across its code: names of entries in a ContextItems
 * collection, import and browse options, and profile fields. The command classes use ISPRINTING
 * and ISMOVEOPERATION as the keys they add before running cmdBulkLoader. Several names hold
 * identical text, so code that uses different aliases still matches the same entry.
 */
using System.Resources;

namespace BulkLoader
{
    /// <summary>
    /// Every member is static, so callers read the keys through the type name and never need an
    /// instance.
    /// </summary>
    class Constants
    {
        /// <summary>
        /// The empty constructor leaves nothing to initialise, because the class holds only static
        /// fields.
        /// </summary>
        public Constants()
        {
        }
        public static string NRTDMS = "NRTDMS";
        public static string IMANDESTINATIONOBJECT = "IManDestinationObject";
        public static string DESTINATIONOBJECT = "DestinationObject";
        public static string IMPORTEDDOCUMENT = "ImportedDocument";
        /// <summary>
        /// This value is identical to IManExt2_BrowseCmd_SelectedObjects and
        /// IMANEXT2_BROWSECMD_SELECTED_OBJECTS; any of the three finds the same entry, but editing
        /// one alias does not change the others.
        /// </summary>
        public static string IMANEXT2_BROWSECMD_SELECTEDOBJECTS = "ImanExt2.BrowseCmd.SelectedObjects";
        /// <summary>
        /// SELECTEDIMANSESSIONS and SelectedImanSessions hold the same text.
        /// </summary>
        public static string SELECTEDIMANSESSIONS = "SelectedImanSessions";
        public static string IMANDMS = "IManDMS";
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

        /// <summary>
        /// The command classes add this key and ISMOVEOPERATION with the value true, and remove
        /// them once the loader returns normally.
        /// </summary>
        public static string ISPRINTING = "IsPrinting";
        public static string ISMOVEOPERATION = "IsMoveOperation";

        /// <summary>
        /// These keys share the IManExt.Import prefix; IMANEXT_IMPORT_DOCAUTHOR has the same text
        /// as IMPORTDOCAUTHOR further down.
        /// </summary>
        public static string IMANEXT_IMPORT_FILENAME = "IManExt.Import.FileName";
        public static string IMANEXT_NEWPROFILE_PROFILENOUI = "IManExt.NewProfile.ProfileNoUI";
        public static string IMANEXT_INHERITSECURITY = "IManExt.InheritSecurity";
        public static string IMANEXT_IMPORT_DOCAUTHOR = "IManExt.Import.DocAuthor";
        public static string IMANEXT_IMPORT_DOCCLASS = "IManExt.Import.DocClass";
        public static string IMANEXT_IMPORT_DOCDESC = "IManExt.Import.DocDescription";
        public static string IMANEXT_IMPORT_MESSAGEID = "IManExt.Import.MessageID";
        public static string IMANEXT_OPENCMD_NOCMDUI = "IManExt.OpenCmd.NoCmdUI";
        public static string IMANEXT_FILE_AS_PRIVATE = "IManExt.FileAsPrivate";

        public static string OFFSITEDMS = "OffsiteDMS";
        public static string OFFSITE = "IsOffSite";
        public static string MAILITEM = "MailItem";

        public static string DoEmailDupDetection = "DoEmailDupDetection";
        public static string IMANEXT_IMPORT_DOCTYPE = "IManExt.Import.DocType";

        public static string IMANEXT_IMPORT_DUPLICATE_PROFILE_FROM_DOC = "IManExt.Import.DuplicateProfileFromDoc";

        public static string IMANEXT_DO_NOT_ADD_COMMENTS = "IManExt.Import.DoNotAddComments";

        public static string IMANEXT2_DEFAULTLOCATION = "IManExt2.DefaultLocation";
        public static string IMANEXT2_BROWSECMD_SELECTED_OBJECTS = "IManExt2.BrowseCmd.SelectedObjects";
        public static string IMPORTDELETELOCALFILES = "IManExt.Import.DeleteLocalFiles";
        public static string SAVEEMAILCMDBROWSELOCATION = "IManExt.SaveEmailCmd.BrowseLocation";
        public static string REQUESTNEWDESTINATIONOBJECT = "RequestNewDestinationObject";
        public static string IMPORTCMDDISABLESWITCHDATABASES = "IManExt.ImportCmd.DisableSwitchDatabases";
        public static string IMPORTEMAILDELEGATE = "IManExt.Import.EmailDelegate";
        public static string IMPORTDOCAUTHOR = "IManExt.Import.DocAuthor";
        public static string SAVEEMAILCMDEMAILMSGFILE = "IManExt.SaveEmailCmd.EmailMsgFile";
        public static string NEWDESTINATIONOBJECT = "NewDestinationObject";

        public static string CUSTOM25 = "CUSTOM25";
        public static string COMMENTS = "Comments";

    }
}
