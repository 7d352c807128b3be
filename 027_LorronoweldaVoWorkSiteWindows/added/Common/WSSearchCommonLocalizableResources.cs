// Resources of the grid library's shared captions and messages (WSSearchCommonLocalizableResources),
// read by WSCaptions, ErrorHandling and WSGroupByDlg: the keys they read.
namespace Lorrono.weldaVo.WorkSite.Windows.Common
{
    public class WSSearchCommonLocalizableResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Lorrono.weldaVo.WorkSite.Windows.Common.WSSearchCommonLocalizableResources", typeof(WSSearchCommonLocalizableResources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string IDS_ERROR_HANDLING_EXCEPTION { get { return ResourceManager.GetString("IDS_ERROR_HANDLING_EXCEPTION", Culture); } }

        public static string IDS_ERR_SESSIONNOTSET { get { return ResourceManager.GetString("IDS_ERR_SESSIONNOTSET", Culture); } }

        public static string IDS_MSGBOX_CAPTION { get { return ResourceManager.GetString("IDS_MSGBOX_CAPTION", Culture); } }

        public static string IDS_STRING_ACCESS_TIME { get { return ResourceManager.GetString("IDS_STRING_ACCESS_TIME", Culture); } }

        public static string IDS_STRING_ARCHIVED { get { return ResourceManager.GetString("IDS_STRING_ARCHIVED", Culture); } }

        public static string IDS_STRING_CHECKED_OUT { get { return ResourceManager.GetString("IDS_STRING_CHECKED_OUT", Culture); } }

        public static string IDS_STRING_CHECKOUT_COMMENTS { get { return ResourceManager.GetString("IDS_STRING_CHECKOUT_COMMENTS", Culture); } }

        public static string IDS_STRING_CHECKOUT_DUE_DATE { get { return ResourceManager.GetString("IDS_STRING_CHECKOUT_DUE_DATE", Culture); } }

        public static string IDS_STRING_CHECKOUT_PATH { get { return ResourceManager.GetString("IDS_STRING_CHECKOUT_PATH", Culture); } }

        public static string IDS_STRING_CHECKOUT_WHEN { get { return ResourceManager.GetString("IDS_STRING_CHECKOUT_WHEN", Culture); } }

        public static string IDS_STRING_COMMENT { get { return ResourceManager.GetString("IDS_STRING_COMMENT", Culture); } }

        public static string IDS_STRING_CONTAINER_ID { get { return ResourceManager.GetString("IDS_STRING_CONTAINER_ID", Culture); } }

        public static string IDS_STRING_CREATE_DATE { get { return ResourceManager.GetString("IDS_STRING_CREATE_DATE", Culture); } }

        public static string IDS_STRING_CUSTOM31 { get { return ResourceManager.GetString("IDS_STRING_CUSTOM31", Culture); } }

        public static string IDS_STRING_DATABASE { get { return ResourceManager.GetString("IDS_STRING_DATABASE", Culture); } }

        public static string IDS_STRING_DECLARED { get { return ResourceManager.GetString("IDS_STRING_DECLARED", Culture); } }

        public static string IDS_STRING_DEFAULT_SECURITY { get { return ResourceManager.GetString("IDS_STRING_DEFAULT_SECURITY", Culture); } }

        public static string IDS_STRING_DESCRIPTION { get { return ResourceManager.GetString("IDS_STRING_DESCRIPTION", Culture); } }

        public static string IDS_STRING_DOCNUM { get { return ResourceManager.GetString("IDS_STRING_DOCNUM", Culture); } }

        public static string IDS_STRING_ECHO_ENABLED { get { return ResourceManager.GetString("IDS_STRING_ECHO_ENABLED", Culture); } }

        public static string IDS_STRING_EDIT_DATE { get { return ResourceManager.GetString("IDS_STRING_EDIT_DATE", Culture); } }

        public static string IDS_STRING_EDIT_PROFILE_TIME { get { return ResourceManager.GetString("IDS_STRING_EDIT_PROFILE_TIME", Culture); } }

        public static string IDS_STRING_EDIT_TIME { get { return ResourceManager.GetString("IDS_STRING_EDIT_TIME", Culture); } }

        public static string IDS_STRING_EMAIL_BCC { get { return ResourceManager.GetString("IDS_STRING_EMAIL_BCC", Culture); } }

        public static string IDS_STRING_EMAIL_CC { get { return ResourceManager.GetString("IDS_STRING_EMAIL_CC", Culture); } }

        public static string IDS_STRING_EMAIL_FROM { get { return ResourceManager.GetString("IDS_STRING_EMAIL_FROM", Culture); } }

        public static string IDS_STRING_EMAIL_RECEIVED { get { return ResourceManager.GetString("IDS_STRING_EMAIL_RECEIVED", Culture); } }

        public static string IDS_STRING_EMAIL_SENT { get { return ResourceManager.GetString("IDS_STRING_EMAIL_SENT", Culture); } }

        public static string IDS_STRING_EMAIL_SUBJECT { get { return ResourceManager.GetString("IDS_STRING_EMAIL_SUBJECT", Culture); } }

        public static string IDS_STRING_EMAIL_TO { get { return ResourceManager.GetString("IDS_STRING_EMAIL_TO", Culture); } }

        public static string IDS_STRING_EXTENSION { get { return ResourceManager.GetString("IDS_STRING_EXTENSION", Culture); } }

        public static string IDS_STRING_EXTERNAL_AS_NORMAL { get { return ResourceManager.GetString("IDS_STRING_EXTERNAL_AS_NORMAL", Culture); } }

        public static string IDS_STRING_FILE_SIZE { get { return ResourceManager.GetString("IDS_STRING_FILE_SIZE", Culture); } }

        public static string IDS_STRING_FULL_TEXT { get { return ResourceManager.GetString("IDS_STRING_FULL_TEXT", Culture); } }

        public static string IDS_STRING_HAS_ATTACHMENT { get { return ResourceManager.GetString("IDS_STRING_HAS_ATTACHMENT", Culture); } }

        public static string IDS_STRING_IN_USE { get { return ResourceManager.GetString("IDS_STRING_IN_USE", Culture); } }

        public static string IDS_STRING_IN_USE_BY { get { return ResourceManager.GetString("IDS_STRING_IN_USE_BY", Culture); } }

        public static string IDS_STRING_IS_EXTERNAL { get { return ResourceManager.GetString("IDS_STRING_IS_EXTERNAL", Culture); } }

        public static string IDS_STRING_IS_RELATED { get { return ResourceManager.GetString("IDS_STRING_IS_RELATED", Culture); } }

        public static string IDS_STRING_LOCATION { get { return ResourceManager.GetString("IDS_STRING_LOCATION", Culture); } }

        public static string IDS_STRING_MARKED_FOR_ARCHIVE { get { return ResourceManager.GetString("IDS_STRING_MARKED_FOR_ARCHIVE", Culture); } }

        public static string IDS_STRING_MESSAGE_UNIQUE_ID { get { return ResourceManager.GetString("IDS_STRING_MESSAGE_UNIQUE_ID", Culture); } }

        public static string IDS_STRING_NET_NODE { get { return ResourceManager.GetString("IDS_STRING_NET_NODE", Culture); } }

        public static string IDS_STRING_OWNER { get { return ResourceManager.GetString("IDS_STRING_OWNER", Culture); } }

        public static string IDS_STRING_PROJECT_ITEM_PARENT_SID { get { return ResourceManager.GetString("IDS_STRING_PROJECT_ITEM_PARENT_SID", Culture); } }

        public static string IDS_STRING_PROJECT_ITEM_SID { get { return ResourceManager.GetString("IDS_STRING_PROJECT_ITEM_SID", Culture); } }

        public static string IDS_STRING_QUICK_RETRIEVE { get { return ResourceManager.GetString("IDS_STRING_QUICK_RETRIEVE", Culture); } }

        public static string IDS_STRING_RETAIN_DAYS { get { return ResourceManager.GetString("IDS_STRING_RETAIN_DAYS", Culture); } }

        public static string IDS_STRING_SUB_TYPE { get { return ResourceManager.GetString("IDS_STRING_SUB_TYPE", Culture); } }

        public static string IDS_STRING_USER { get { return ResourceManager.GetString("IDS_STRING_USER", Culture); } }

        public static string IDS_STRING_VERSION { get { return ResourceManager.GetString("IDS_STRING_VERSION", Culture); } }
    }
}
