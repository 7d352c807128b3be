// The strongly typed class of the tray program's strings, with the members WESMainForm reads.
namespace WESClient.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizableResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizableResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WESClient.Properties.LocalizableResources", typeof(LocalizableResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string IDS_CHANGE_SERVER {
            get {
                return ResourceManager.GetString("IDS_CHANGE_SERVER", resourceCulture);
            }
        }
        
        internal static string IDS_EMPTY {
            get {
                return ResourceManager.GetString("IDS_EMPTY", resourceCulture);
            }
        }
        
        internal static string IDS_EXIT {
            get {
                return ResourceManager.GetString("IDS_EXIT", resourceCulture);
            }
        }
        
        internal static string IDS_OFFLINE_MODE {
            get {
                return ResourceManager.GetString("IDS_OFFLINE_MODE", resourceCulture);
            }
        }
        
        internal static string IDS_OPEN_WORKSITE_EXPRES_SEARCH {
            get {
                return ResourceManager.GetString("IDS_OPEN_WORKSITE_EXPRES_SEARCH", resourceCulture);
            }
        }
        
        internal static string IDS_OPEN_WORKSITE_MINER {
            get {
                return ResourceManager.GetString("IDS_OPEN_WORKSITE_MINER", resourceCulture);
            }
        }
        
        internal static string IDS_PREFERENCES {
            get {
                return ResourceManager.GetString("IDS_PREFERENCES", resourceCulture);
            }
        }
        
        internal static string IDS_PREFERENCE_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_PREFERENCE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string IDS_SERVER_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("IDS_SERVER_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string IDS_WES_CLIENT_BUSY {
            get {
                return ResourceManager.GetString("IDS_WES_CLIENT_BUSY", resourceCulture);
            }
        }
        
        internal static string IDS_WORKSITE_EXPRESS {
            get {
                return ResourceManager.GetString("IDS_WORKSITE_EXPRESS", resourceCulture);
            }
        }
        
        internal static string IDS_WORKSITE_MINER {
            get {
                return ResourceManager.GetString("IDS_WORKSITE_MINER", resourceCulture);
            }
        }
    }
}
