namespace Lorrono.weldaVo.WorkSite.Windows {
    using Lorrono.weldaVo.WorkSite.Windows;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource1 {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource1() {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("WSCaptions.Resource1", typeof(Resource1).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string IDS_STRING_ACCESS_TIME1 {
            get {
                return ResourceManager.GetString("IDS_STRING_ACCESS_TIME1", resourceCulture);
            }
        }

        internal static string IDS_STRING_ARCHIVED {
            get {
                return ResourceManager.GetString("IDS_STRING_ARCHIVED", resourceCulture);
            }
        }

        internal static string IDS_STRING_CHECKED_OUT {
            get {
                return ResourceManager.GetString("IDS_STRING_CHECKED_OUT", resourceCulture);
            }
        }

        internal static string IDS_STRING_CHECKOUT_COMMENTS {
            get {
                return ResourceManager.GetString("IDS_STRING_CHECKOUT_COMMENTS", resourceCulture);
            }
        }

        internal static string IDS_STRING_CHECKOUT_DUE_DATE {
            get {
                return ResourceManager.GetString("IDS_STRING_CHECKOUT_DUE_DATE", resourceCulture);
            }
        }

        internal static string IDS_STRING_CHECKOUT_PATH {
            get {
                return ResourceManager.GetString("IDS_STRING_CHECKOUT_PATH", resourceCulture);
            }
        }

        internal static string IDS_STRING_CHECKOUT_WHEN {
            get {
                return ResourceManager.GetString("IDS_STRING_CHECKOUT_WHEN", resourceCulture);
            }
        }

        internal static string IDS_STRING_COMMENT {
            get {
                return ResourceManager.GetString("IDS_STRING_COMMENT", resourceCulture);
            }
        }

        internal static string IDS_STRING_CONTAINER_ID {
            get {
                return ResourceManager.GetString("IDS_STRING_CONTAINER_ID", resourceCulture);
            }
        }

        internal static string IDS_STRING_CREATE_DATE {
            get {
                return ResourceManager.GetString("IDS_STRING_CREATE_DATE", resourceCulture);
            }
        }

        internal static string IDS_STRING_CUSTOM31 {
            get {
                return ResourceManager.GetString("IDS_STRING_CUSTOM31", resourceCulture);
            }
        }

        internal static string IDS_STRING_DATABASE {
            get {
                return ResourceManager.GetString("IDS_STRING_DATABASE", resourceCulture);
            }
        }

        internal static string IDS_STRING_DECLARED {
            get {
                return ResourceManager.GetString("IDS_STRING_DECLARED", resourceCulture);
            }
        }

        internal static string IDS_STRING_DEFAULT_SECURITY {
            get {
                return ResourceManager.GetString("IDS_STRING_DEFAULT_SECURITY", resourceCulture);
            }
        }

        internal static string IDS_STRING_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_STRING_DESCRIPTION", resourceCulture);
            }
        }

        internal static string IDS_STRING_DOCNUM {
            get {
                return ResourceManager.GetString("IDS_STRING_DOCNUM", resourceCulture);
            }
        }

        internal static string IDS_STRING_ECHO_ENABLED {
            get {
                return ResourceManager.GetString("IDS_STRING_ECHO_ENABLED", resourceCulture);
            }
        }

        internal static string IDS_STRING_EDIT_DATE {
            get {
                return ResourceManager.GetString("IDS_STRING_EDIT_DATE", resourceCulture);
            }
        }

        internal static string IDS_STRING_EDIT_PROFILE_TIME {
            get {
                return ResourceManager.GetString("IDS_STRING_EDIT_PROFILE_TIME", resourceCulture);
            }
        }

        internal static string IDS_STRING_EDIT_TIME {
            get {
                return ResourceManager.GetString("IDS_STRING_EDIT_TIME", resourceCulture);
            }
        }

        internal static string IDS_STRING_EXTENSION {
            get {
                return ResourceManager.GetString("IDS_STRING_EXTENSION", resourceCulture);
            }
        }

        internal static string IDS_STRING_EXTERNAL_AS_NORMAL {
            get {
                return ResourceManager.GetString("IDS_STRING_EXTERNAL_AS_NORMAL", resourceCulture);
            }
        }

        internal static string IDS_STRING_FILE_SIZE {
            get {
                return ResourceManager.GetString("IDS_STRING_FILE_SIZE", resourceCulture);
            }
        }

        internal static string IDS_STRING_FULL_TEXT {
            get {
                return ResourceManager.GetString("IDS_STRING_FULL_TEXT", resourceCulture);
            }
        }

        internal static string IDS_STRING_HAS_ATTACHMENT {
            get {
                return ResourceManager.GetString("IDS_STRING_HAS_ATTACHMENT", resourceCulture);
            }
        }

        internal static string IDS_STRING_IN_USE {
            get {
                return ResourceManager.GetString("IDS_STRING_IN_USE", resourceCulture);
            }
        }

        internal static string IDS_STRING_IN_USE_BY {
            get {
                return ResourceManager.GetString("IDS_STRING_IN_USE_BY", resourceCulture);
            }
        }

        internal static string IDS_STRING_IS_EXTERNAL {
            get {
                return ResourceManager.GetString("IDS_STRING_IS_EXTERNAL", resourceCulture);
            }
        }

        internal static string IDS_STRING_IS_RELATED {
            get {
                return ResourceManager.GetString("IDS_STRING_IS_RELATED", resourceCulture);
            }
        }

        internal static string IDS_STRING_LOCATION {
            get {
                return ResourceManager.GetString("IDS_STRING_LOCATION", resourceCulture);
            }
        }

        internal static string IDS_STRING_MARKED_FOR_ARCHIVE {
            get {
                return ResourceManager.GetString("IDS_STRING_MARKED_FOR_ARCHIVE", resourceCulture);
            }
        }

        internal static string IDS_STRING_MESSAGE_UNIQUE_ID {
            get {
                return ResourceManager.GetString("IDS_STRING_MESSAGE_UNIQUE_ID", resourceCulture);
            }
        }

        internal static string IDS_STRING_NET_NODE {
            get {
                return ResourceManager.GetString("IDS_STRING_NET_NODE", resourceCulture);
            }
        }

        internal static string IDS_STRING_PROJECT_ITEM_PARENT_SID {
            get {
                return ResourceManager.GetString("IDS_STRING_PROJECT_ITEM_PARENT_SID", resourceCulture);
            }
        }

        internal static string IDS_STRING_PROJECT_ITEM_SID {
            get {
                return ResourceManager.GetString("IDS_STRING_PROJECT_ITEM_SID", resourceCulture);
            }
        }

        internal static string IDS_STRING_QUICK_RETRIEVE {
            get {
                return ResourceManager.GetString("IDS_STRING_QUICK_RETRIEVE", resourceCulture);
            }
        }

        internal static string IDS_STRING_RETAIN_DAYS {
            get {
                return ResourceManager.GetString("IDS_STRING_RETAIN_DAYS", resourceCulture);
            }
        }

        internal static string IDS_STRING_SUB_TYPE {
            get {
                return ResourceManager.GetString("IDS_STRING_SUB_TYPE", resourceCulture);
            }
        }

        internal static string IDS_STRING_USER {
            get {
                return ResourceManager.GetString("IDS_STRING_USER", resourceCulture);
            }
        }

        internal static string IDS_STRING_VERSION {
            get {
                return ResourceManager.GetString("IDS_STRING_VERSION", resourceCulture);
            }
        }
    }
}
