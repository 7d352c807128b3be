namespace Lorrono.weldaVo.WorkSite.Windows.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lorrono.weldaVo.WorkSite.Windows.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Icon collapse_qb {
            get {
                object obj = ResourceManager.GetObject("collapse_qb", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon expand_qb {
            get {
                object obj = ResourceManager.GetObject("expand_qb", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap express_search_16 {
            get {
                object obj = ResourceManager.GetObject("express_search_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ExpressSearch {
            get {
                object obj = ResourceManager.GetObject("ExpressSearch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon IDB_ARCHIVED {
            get {
                object obj = ResourceManager.GetObject("IDB_ARCHIVED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_ARCHIVED_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_ARCHIVED_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_ARCHIVED_RELATED {
            get {
                object obj = ResourceManager.GetObject("IDB_ARCHIVED_RELATED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_ARCHIVED_RELATED_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_ARCHIVED_RELATED_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_CHECKEDOUT_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_CHECKEDOUT_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_CHECKEDOUT_DOCUMENT {
            get {
                object obj = ResourceManager.GetObject("IDB_CHECKEDOUT_DOCUMENT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_CHECKEDOUT_RECORD {
            get {
                object obj = ResourceManager.GetObject("IDB_CHECKEDOUT_RECORD", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_CHECKEDOUT_RELATED {
            get {
                object obj = ResourceManager.GetObject("IDB_CHECKEDOUT_RELATED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_CHECKEDOUT_RELATED_COMPOUND {
            get {
                object obj = ResourceManager.GetObject("IDB_CHECKEDOUT_RELATED_COMPOUND", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_COLLAPSE {
            get {
                object obj = ResourceManager.GetObject("IDB_COLLAPSE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_EXPAND {
            get {
                object obj = ResourceManager.GetObject("IDB_EXPAND", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_EXTERNAL {
            get {
                object obj = ResourceManager.GetObject("IDB_EXTERNAL", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_GROUP {
            get {
                object obj = ResourceManager.GetObject("IDB_GROUP", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_LOCKED_COMPOUND {
            get {
                object obj = ResourceManager.GetObject("IDB_LOCKED_COMPOUND", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_LOCKED_DOCUMENT {
            get {
                object obj = ResourceManager.GetObject("IDB_LOCKED_DOCUMENT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_LOCKED_REL_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_LOCKED_REL_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_LOCKED_RELATED {
            get {
                object obj = ResourceManager.GetObject("IDB_LOCKED_RELATED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IDB_MSG {
            get {
                object obj = ResourceManager.GetObject("IDB_MSG", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon IDB_RELATED {
            get {
                object obj = ResourceManager.GetObject("IDB_RELATED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_RELATED_COMPOUND_FILE {
            get {
                object obj = ResourceManager.GetObject("IDB_RELATED_COMPOUND_FILE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_SERVER_SELECTED {
            get {
                object obj = ResourceManager.GetObject("IDB_SERVER_SELECTED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_UNGROUP {
            get {
                object obj = ResourceManager.GetObject("IDB_UNGROUP", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_USER {
            get {
                object obj = ResourceManager.GetObject("IDB_USER", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDB_WORKSPACE {
            get {
                object obj = ResourceManager.GetObject("IDB_WORKSPACE", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap IDG_LOGOWHEEL {
            get {
                object obj = ResourceManager.GetObject("IDG_LOGOWHEEL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_ATTACHMENT {
            get {
                object obj = ResourceManager.GetObject("IDI_ATTACHMENT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_ATTACHMENT_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_ATTACHMENT_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_BROKENDOCLINK {
            get {
                object obj = ResourceManager.GetObject("IDI_BROKENDOCLINK", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_COLLAPSED {
            get {
                object obj = ResourceManager.GetObject("IDI_COLLAPSED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_DOC_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_DOC_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_EXPANDED {
            get {
                object obj = ResourceManager.GetObject("IDI_EXPANDED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_EXTERNAL_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_EXTERNAL_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_M_ATTACHMENT_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_M_ATTACHMENT_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_M_DOC_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_M_DOC_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_M_EXTERNAL_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_M_EXTERNAL_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_M_STATUS_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_M_STATUS_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_PINNED {
            get {
                object obj = ResourceManager.GetObject("IDI_PINNED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_STATUS_FLAG {
            get {
                object obj = ResourceManager.GetObject("IDI_STATUS_FLAG", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon IDI_UNPINNED {
            get {
                object obj = ResourceManager.GetObject("IDI_UNPINNED", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap JaldenexUniversalSearch {
            get {
                object obj = ResourceManager.GetObject("JaldenexUniversalSearch", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pinwheel_16 {
            get {
                object obj = ResourceManager.GetObject("pinwheel_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pinwheel_32_white {
            get {
                object obj = ResourceManager.GetObject("pinwheel_32_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pinwheel_dark_32 {
            get {
                object obj = ResourceManager.GetObject("pinwheel_dark_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap universal_search_16 {
            get {
                object obj = ResourceManager.GetObject("universal_search_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
