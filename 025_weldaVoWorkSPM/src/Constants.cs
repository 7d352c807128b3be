/*
 * Holds the string values shared across the add-in as static fields: security level names, the
 * context-item keys that ISPMCommand writes and InputParameters.Get reads, the JSON property name
 * OutputParameters looks up inside returned security data, and several identifier strings. Callers
 * refer to them by name so the same key text is used when writing and reading a context item.
 */
namespace weldaVo.Work.SPM
{
    internal class Constants
    {
        public static string SecurityPublic = "public";
        public static string SecurityView = "view";
        public static string SecurityPrivate = "private";
        /// <summary>
        /// Key under which ISPMCommand stores a boolean after the editor dialog closes: true after
        /// OK, false after Cancel.
        /// </summary>
        public static string Refresh = "IManExt.Refresh";
        public static string Save = "Save";
        public static string Cancel = "Cancel";
        public static string None = "none";
        public static string ParentWindow = "ParentWindow";
        /// <summary>
        /// Default security is read under this "ICommand." key, while the trustee keys below use
        /// the "ISPMCommand." prefix.
        /// </summary>
        public static string DefaultSecurity = "ICommand.DefaultSecurity";
        public static string DefaultSecurityEditable = "ISPMCommand.DefaultSecurityEditable";
        /// <summary>
        /// A JSON property name, not a context-item key: OutputParameters looks for it inside the
        /// returned security object.
        /// </summary>
        public static string DefaultSecurityParam = "default_security";
        public static string SPMHostUrl = "SPM_HOSTURL";
        /// <summary>
        /// Values stored under these two keys are JSON array text, which InputParameters.Get
        /// deserializes into Trustee arrays.
        /// </summary>
        public static string UserTrusteesJSON = "ISPMCommand.UserTrusteesJSON";
        public static string GroupTrusteesJSON = "ISPMCommand.GroupTrusteesJSON";
        public static string UserNames = "ISPMCommand.UserNames";
        public static string UserAccessRights = "ISPMCommand.UserAccessRights";
        public static string GroupNames = "ISPMCommand.GroupNames";
        public static string GroupAccessRights = "ISPMCommand.GroupAccessRights";
        /// <summary>
        /// InputParameters.Get reads these keys into the Profile fields of matching names; a null
        /// or unreadable item becomes an empty string.
        /// </summary>
        public static string ObjectName = "IManSPMCommand.ObjectName";
        public static string Author = "IManSPMCommand.Author";
        public static string AuthorDescription = "IManSPMCommand.AuthorDescription";
        public static string Operator = "IManSPMCommand.Operator";
        public static string OperatorDescription = "IManSPMCommand.OperatorDescription";
        public static string Owner = "IManSPMCommand.Owner";
        public static string OwnerDescription = "IManSPMCommand.OwnerDescription";
        public static string Custom1 = "IManSPMCommand.Custom1";
        public static string Custom2 = "IManSPMCommand.Custom2";
        public static string SelectedIManObject = "SelectedIManObject";
        public static string IsNewObject = "IManSPM.IsNewObject";
        public static string NewObjectType = "IManSPM.NewObjectType";
        public static string SelctedDatabase = "IManSPM.SelectedDatabase";
        public static string NewObjectParent = "IManSPM.NewObjectParent";
        public static string HostURL = "IManSPMCommand.HostURL";
        public static string FolderType = "IManSPMCommand.FolderType";
        public static string COMMON_AUTH_APP_COOKIE = "3CEEF535-CE6A-4C05-BEBC-333A5AC92E2C";
        public static string COMMON_AUTH_MUTEX_OBJECT = "5DEB0A5C-E230-478C-B90D-2899D1A18CC0";
        public static string CLSID_COMMONAUTH = "E278C076-6F35-48FB-B98D-A0BFD3047915";
        public static string CLSID_COMMONAUTH2 = "400B4A08-30FA-4D1D-8458-FD4321D91366";
        public static string COMMON_AUTH_APP_COOKIE2 = "AB1FFCA7-393F-4068-9F31-9BFD62C697E1";
    }
}
