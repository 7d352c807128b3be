using System.Globalization;
using System.Resources;

namespace dortaLia
{
    /// <summary>
    /// Localizable strings of the export options forms (dortaLia.dortaLiaLocalizableResources.resx).
    /// </summary>
    internal class dortaLiaLocalizableResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("dortaLia.dortaLiaLocalizableResources", typeof(dortaLiaLocalizableResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string PP_PUBLISH_SLIDES => ResourceManager.GetString("PP_PUBLISH_SLIDES", Culture);
        internal static string PP_PUBLISH_HANDOUTS => ResourceManager.GetString("PP_PUBLISH_HANDOUTS", Culture);
        internal static string PP_PUBLISH_NOTESPAGES => ResourceManager.GetString("PP_PUBLISH_NOTESPAGES", Culture);
        internal static string PP_PUBLISH_OUTLINEOVERVIEW => ResourceManager.GetString("PP_PUBLISH_OUTLINEOVERVIEW", Culture);
    }
}
