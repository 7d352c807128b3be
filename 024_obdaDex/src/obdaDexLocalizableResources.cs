using System.Globalization;
using System.Resources;

namespace obdaDex
{
    /// <summary>
    /// Localizable strings of the commands (obdaDexLocalizableResources.resx).
    /// </summary>
    internal class obdaDexLocalizableResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("obdaDex.obdaDexLocalizableResources", typeof(obdaDexLocalizableResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string IDS_Office2PDF_Title => ResourceManager.GetString("IDS_Office2PDF_Title", Culture);
        internal static string IDS_Office2PDF_Menu => ResourceManager.GetString("IDS_Office2PDF_Menu", Culture);
        internal static string IDS_Office2PDF_HelpText => ResourceManager.GetString("IDS_Office2PDF_HelpText", Culture);
    }
}
