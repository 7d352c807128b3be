// The strongly typed resources of the command and its dialog (the part has no
// Resources.Designer.cs): only the entries the code reads; the images are blank placeholders.
namespace Com.weldaVo.iManLibraryPicker.Properties {

    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Com.weldaVo.iManLibraryPicker.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap database_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("database_16", resourceCulture); } }

        internal static string Label_Off { get { return ResourceManager.GetString("Label_Off", resourceCulture); } }

        internal static string Label_On { get { return ResourceManager.GetString("Label_On", resourceCulture); } }

        internal static string Label_Recent_Libraries { get { return ResourceManager.GetString("Label_Recent_Libraries", resourceCulture); } }

        internal static string Label_Selected_Libraries { get { return ResourceManager.GetString("Label_Selected_Libraries", resourceCulture); } }

        internal static System.Drawing.Icon LibPicker { get { return (System.Drawing.Icon)ResourceManager.GetObject("LibPicker", resourceCulture); } }

        internal static System.Drawing.Bitmap loader { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("loader", resourceCulture); } }

        internal static string MENU_PICK_LIBRARIES { get { return ResourceManager.GetString("MENU_PICK_LIBRARIES", resourceCulture); } }

        internal static System.Drawing.Bitmap Refresh { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Refresh", resourceCulture); } }

        internal static System.Drawing.Bitmap session_16 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("session_16", resourceCulture); } }

        internal static System.Drawing.Icon ToggleOff { get { return (System.Drawing.Icon)ResourceManager.GetObject("ToggleOff", resourceCulture); } }

        internal static System.Drawing.Icon ToggleOn { get { return (System.Drawing.Icon)ResourceManager.GetObject("ToggleOn", resourceCulture); } }

        internal static string TOOLTIP_ON_REFRESH { get { return ResourceManager.GetString("TOOLTIP_ON_REFRESH", resourceCulture); } }

        internal static string TOOLTIP_ON_SCANNING { get { return ResourceManager.GetString("TOOLTIP_ON_SCANNING", resourceCulture); } }

        internal static string TOOLTIP_ON_TOGGLE { get { return ResourceManager.GetString("TOOLTIP_ON_TOGGLE", resourceCulture); } }
    }
}
