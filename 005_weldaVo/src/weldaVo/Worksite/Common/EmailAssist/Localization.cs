/*
 * Sets the current thread's UI and formatting cultures, either from culture names passed in or
 * from an install language read from the registry, and supplies a localized menu caption.
 * GetInstallLanguage tries a per-user key first, then a machine-wide key, then the same machine
 * key under the Wow6432Node view. GetInstallLanguageCI turns the found locale name into an LCID
 * through the Win32 LocaleNameToLCID call and falls back to culture 1033. SetCultureByInstall
 * applies that one culture to both settings, and only for the calling thread.
 */
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public static class Localization
    {
        /// <summary>
        /// Win32 import; callers here always pass 0 for dwFlags.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);

        /// <summary>
        /// name sets the UI culture used for resource lookup, and locale sets the formatting
        /// culture. Any constructor failure is logged and swallowed, and because the UI culture is
        /// assigned first, a rejected locale still leaves the new UI culture in place.
        /// </summary>
        internal static void SetCulture(string name, string locale, Debug Log)
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);                
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(locale);
            }
            catch
            {
                Log.Add(LogType.Error, "Warning: Specified Culture " + name + " not recognised, using default", "Localization.SetCulture");
            }
        }

        /// <summary>
        /// The resource is resolved under the current UI culture, so SetCulture or
        /// SetCultureByInstall should run first; the English literal is returned only if the lookup
        /// throws.
        /// </summary>
        public static string GetMenuOptionLocalization()
        {
            try
            {
                return WorkSiteEmailManagement.Properties.Resources.menuEmailFilingSettings;
            }
            catch
            {
                return "E-Mail Filing Settings";
            }
        }

        /// <summary>
        /// currentUser chooses HKCU over HKLM. The result is empty when the key or the value is
        /// missing, and null when the value exists but is not a string.
        /// </summary>
        private static string GetRegValue(string path, string key, bool currentUser = false)
        {
            string ret = string.Empty;
            RegistryKey rk = null;

            if (currentUser)
            {
                rk = Registry.CurrentUser.OpenSubKey(path);
            }
            else
            {
                rk = Registry.LocalMachine.OpenSubKey(path);
            }

            if (null != rk)
            {
                object o = rk.GetValue(key);
                if (null != o)
                    ret = o as string;
            }

            return ret;
        }

        public static string GetInstallLanguage()
        {
            string installLanguage = string.Empty;
            // The per-user setting wins; each machine-wide key is consulted only while the result
            // is still null or empty.
            installLanguage = GetRegValue("Software\\Jaldenex\\WorkSite\\8.0\\Common\\", "InstallLanguage", true);

            if (string.IsNullOrEmpty(installLanguage))
            {
                installLanguage = GetRegValue("SOFTWARE\\Jaldenex\\WorkSite\\Client\\Common\\InstallRoot", "InstallLanguage", false);
                if (string.IsNullOrEmpty(installLanguage))
                {
                    installLanguage = GetRegValue("SOFTWARE\\Wow6432Node\\Jaldenex\\WorkSite\\Client\\Common\\InstallRoot", "InstallLanguage", false);
                }
            }    

            return installLanguage;
        }

        public static CultureInfo GetInstallLanguageCI()
        {
            string installLanguage = GetInstallLanguage();

            // US English default, kept when no install language is found or the name cannot be
            // mapped.
            CultureInfo culture = new CultureInfo(1033);
            if (!string.IsNullOrWhiteSpace(installLanguage))
            {
                // An unrecognised locale name makes the call return 0, in which case the US English
                // default is kept.
                int lcid = LocaleNameToLCID(installLanguage, 0);
                if (lcid != 0)
                    culture = new CultureInfo(lcid);
            }

            return culture;
        }

        internal static void SetCultureByInstall()
        {
            CultureInfo culture = GetInstallLanguageCI();

            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
