// DefaultEmailProfile: the profile values filed e-mails get by default, as the default
// e-mail profile dialog stores them under HKCU ...\8.0\iManExt\DefaultEmailProfile (value names are the dialog's field
// IDs, as ProfileMetaData reads them).
using Microsoft.Win32;

namespace WorkSiteEmailManagement
{
    internal class DefaultEmailProfile
    {
        private const string KeyPath = @"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile";

        // the dialog's field IDs, in DefaultEmailProfileFields order (author, class, custom1-4, description, subclass, custom29, custom30)
        private static readonly int[] FieldIds = { 382, 384, 385, 386, 387, 388, 391, 4010, 4020, 4030 };

        private readonly string[] m_values = new string[(int)DefaultEmailProfileFields.DefaultEmailProfileFieldsCount];

        /// <summary>Reads the stored values; a user who never stored defaults has none (every field empty).</summary>
        public bool Load()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                if (key == null)
                    return true;
                for (int i = 0; i < m_values.Length; i++)
                {
                    object value = key.GetValue(FieldIds[i].ToString());
                    m_values[i] = value == null ? string.Empty : value.ToString();
                }
            }
            return true;
        }

        public string Get(DefaultEmailProfileFields field)
        {
            return m_values[(int)field] ?? string.Empty;
        }
    }
}
