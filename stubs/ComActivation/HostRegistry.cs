// Stand-ins for the DMS desktop client's helper objects that read its settings (RenreDex
// ReadRegCustom, IDOLLanguageKeys), created with `new` of the [ComImport] classes of part 016.
// ReadRegCustom reads the client's registry (under Mono: Mono's registry files).
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using RenreDex;

namespace ComActivation
{
    /// <summary>
    /// Reads a value of the client's settings. A name is "Key\...\Value" below
    /// Software\Jaldenex\WorkSite\8.0, looked up for the current user first, then for the machine;
    /// the caller's default comes back when neither holds it. Value names match in any case, as in
    /// the Windows registry (Mono's matches them case-sensitively).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class ReadRegCustomStandIn : IRegReadWrapper, ReadRegCustom, IRegReadSpecialized
    {
        public const string ClientKey = @"Software\Jaldenex\WorkSite\8.0";
        private const string OffSiteKey = @"Software\Jaldenex\WorkSite\OffSite";

        public uint QueryDWORDValue(string bstrValueName, uint dwDefaultValue)
        {
            object value = Read(bstrValueName);
            if (value is int)
                return unchecked((uint)(int)value);
            if (value is long)
                return unchecked((uint)(long)value);
            uint number;
            if (value != null && uint.TryParse(value.ToString(), out number))
                return number;
            return dwDefaultValue;
        }

        public string QueryStringValue(string bstrValueName, string bstrDefaultValue)
        {
            object value = Read(bstrValueName);
            return value != null ? value.ToString() : bstrDefaultValue;
        }

        public string InstallRootPath => QueryStringValue(@"Common\InstallRoot\Path", "");

        public string InstallLanguage => QueryStringValue(@"Common\InstallRoot\InstallLanguage", null);

        public bool IsOffSiteInstalled
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(OffSiteKey, false))
                    return key != null;
            }
        }

        public bool UseFolderSecurity => QueryDWORDValue(@"Common\Options\UseFolderSecurity", 1) != 0;

        public bool EnhancedApplicationIntegrationSave => QueryDWORDValue(@"Integration\Options\EnhancedApplicationIntegrationSave", 0) != 0;

        /// <summary>The client's "save and synchronise on save" option as written ("Y" turns it on); empty when not set.</summary>
        public string IsEnableSaveSyncOnSave => QueryStringValue(@"Integration\Options\EnableSaveSyncOnSave", "");

        private static object Read(string name)
        {
            string[] parts = (name ?? "").Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return null;
            string keyName = string.Join(@"\", new[] { ClientKey }.Concat(parts.Take(parts.Length - 1)));
            string valueName = parts[parts.Length - 1];
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = hive.OpenSubKey(keyName, false))
                {
                    string stored = key?.GetValueNames().FirstOrDefault(n => string.Equals(n, valueName, StringComparison.OrdinalIgnoreCase));
                    object value = stored != null ? key.GetValue(stored) : null;
                    if (value != null)
                        return value;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The full-text search languages the server offers: the host setting IDOLLanguageKeys lists
    /// them as key:caption,key:caption (the first is the default). The key last selected is kept
    /// for the rest of the process.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class IDOLLanguageKeysStandIn : IIDOLLanguageKeys, IDOLLanguageKeys
    {
        public const string LanguagesSetting = "IDOLLanguageKeys";
        private static string s_lastSelected;

        private static string[][] Languages()
        {
            string setting = HostSettings.Get(LanguagesSetting) ?? "";
            return setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Split(new[] { ':' }, 2))
                .Select(pair => new[] { pair[0].Trim(), (pair.Length > 1 ? pair[1] : pair[0]).Trim() })
                .ToArray();
        }

        public void GetAllValues(out object idolTypes, out object idolCaptions, out string defaultType)
        {
            string[][] languages = Languages();
            idolTypes = languages.Select(l => l[0]).ToArray();
            idolCaptions = languages.Select(l => l[1]).ToArray();
            defaultType = GetDefaultKey();
        }

        public string GetLastSelectedKey(out string caption)
        {
            string key = s_lastSelected ?? GetDefaultKey();
            caption = Languages().Where(l => l[0] == key).Select(l => l[1]).FirstOrDefault() ?? "";
            return key;
        }

        public void SetSelectedKey(string langKey)
        {
            s_lastSelected = langKey;
        }

        public string GetDefaultKey()
        {
            return Languages().Select(l => l[0]).FirstOrDefault() ?? "";
        }
    }
}
