namespace Jaldenex.WorkSite.FileSite.WorkSiteFilingFolderExt
{
    /// <summary>
    /// This class contains base localization command processing.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Sets the culture for this instance.
        /// </summary>
        /// 
        /// <param name="name">The name.</param>
        /// <param name="locale">The locale.</param>
        internal static void SetCulture(string name, string locale)
        {
            // Any exception, including a null or unrecognised name or locale, is logged and
            // swallowed.
            try
            {
                // UI culture is set first, so a rejected locale leaves the new UI culture in
                // place.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(name);
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(locale);
            }
            catch
            {
                VelteTix.Worksite.Common.EmailAssist.Debug.AddToLog(0, "Warning: Specified Culture " + name + " not recognised, using default",
                                                                     "Localization.SetCulture");
            }
        }
    }
}
