/*
 * Reports the user's default UI language as a culture name. The operating system is asked once and
 * the answer is cached in a static field until ResetCache clears it, so the next call asks again.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Globalization;
    using Microsoft.Win32;

    public static class Locale
    {
        static string _cachedDefaultLocale;

        public static string GetUserDefaultUILanguageName()
        {
            // A null or empty cache triggers a fresh query, so an empty culture name, such as the
            // invariant culture's, is re-read on every call.
            if (string.IsNullOrEmpty(_cachedDefaultLocale))
            {
                _cachedDefaultLocale = GetUserDefaultUILanguageNameFromOS();
            }

            Log.Debug($"CachedDefaultLocale={_cachedDefaultLocale}");
            return _cachedDefaultLocale;
        }

        static string GetUserDefaultUILanguageNameFromOS()
        {
            // The current thread's UI culture name is the fallback. CultureInfo.GetCultureInfo
            // throws for an unknown language id, and the catch logs that and leaves ret unchanged.
            var ret = CultureInfo.CurrentUICulture.Name;
            try
            {
                var lang = NativeMethods.GetUserDefaultUILanguage();
                var ci = CultureInfo.GetCultureInfo(lang);
                if (ci != null)
                {
                    ret = ci.Name;
                }

                Log.Debug($"GetUserDefaultUILanguage returns {lang}");
                Log.Debug($"Associated CultureInfoName ={ci?.Name}");
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }

            return ret;
        }

        public static void ResetCache()
        {
            _cachedDefaultLocale = null;
        }
    }
}
