/*
 * Chooses the thread culture from the install language recorded in the registry. The language name
 * is looked up in three registry places in turn, converted to a culture through the Win32
 * LocaleNameToLCID call, and applied to both the UI and formatting culture of the current thread.
 * SetCulture instead applies separate UI and formatting culture names chosen by the caller.
 */
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using Microsoft.Win32;

namespace EmailFiler
{
    public static class Localization
    {
        // Outlook item language setting cannot be programmatically accessed, so 
        //  we run while using the System's UI culture. This can still mismatch the
        //  Outlook language, so we can override the culture using a registry setting "UseCulture".

        // Default (UseCulture = 0): current culture = current UI culture
        // UseCulture = 1: current culture = current user culture

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern int LocaleNameToLCID(string lpName, uint dwFlags);

        /// <summary>
        /// An unknown name makes the CultureInfo constructor throw. Because the UI culture is set
        /// first, a bad locale alone leaves the new UI culture in place. The failure is only logged
        /// as a warning.
        /// </summary>
        internal static void SetCulture(string name, string locale, LogManager Log)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
                Thread.CurrentThread.CurrentCulture = new CultureInfo(locale);
            }
            catch
            {
                Log.Add(0, "Warning: Specified Culture " + name + " not recognised, using default", "Localization.SetCulture");
            }
        }

        /// <summary>
        /// Returns empty when the key or value is missing, and null when the value exists but is
        /// not a string, since the as cast fails.
        /// </summary>
        private static string GetRegValue(string path, string key, bool currentUser = false)
        {
            string result = string.Empty;
            RegistryKey regKey = null;
            if (currentUser)
            {
                regKey = Registry.CurrentUser.OpenSubKey(path);
            }
            else
            {
                regKey = Registry.LocalMachine.OpenSubKey(path);
            }
            if (regKey != null)
            {
                object regvalue = regKey.GetValue(key);
                if (regvalue != null)
                {
                    result = regvalue as string;
                }
            }
            return result; // returns to sender the result 
        }
        /// <summary>
        /// Tries the per-user key, then the machine key, then the machine key under Wow6432Node,
        /// where 32-bit software writes on 64-bit Windows; the first non-empty value wins.
        /// </summary>
        public static string GetInstallLanguage()
        {
            string installLanguage = string.Empty;

            installLanguage = GetRegValue(@"Software\Jaldenex\WorkSite\8.0\Common\", @"InstallLanguage", true);
            if (string.IsNullOrEmpty(installLanguage))
            {
                installLanguage = GetRegValue(@"SOFTWARE\Jaldenex\WorkSite\Client\Common\InstallRoot", "InstallLanguage", false);
                if (string.IsNullOrEmpty(installLanguage))
                {
                    installLanguage = GetRegValue(@"SOFTWARE\Wow6432Node\Jaldenex\WorkSite\Client\Common\InstallRoot", "InstallLanguage", false);
                }
            }

            return installLanguage;
        }

        /// <summary>
        /// Falls back to a fixed default culture when no install language is recorded, and a
        /// whitespace-only value counts as missing. A name such as de-DE is turned into a numeric
        /// locale identifier before the CultureInfo is built.
        /// </summary>
        public static CultureInfo GetInstallLanguageCI()
        {
            string installLanguage = GetInstallLanguage();
            var culture = new CultureInfo(1033);
            if (! string.IsNullOrWhiteSpace(installLanguage))
            {
                culture = new CultureInfo(LocaleNameToLCID(installLanguage, 0));
            }
            return culture;
        }

        internal static void SetCultureByInstall()
        {
            var culture = GetInstallLanguageCI();
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
