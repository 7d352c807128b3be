using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace weldaVo.Utilities
{
    /// <summary>
    /// Handler for registry read and write.
    /// </summary>
    public static class RegistryHandler
    {
        #region Read Registry
        /// <summary>
        /// Get the data from the specific registry value.
        /// </summary>
        /// <param name="RegistryRoot">The registry root:HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER</param>
        /// <param name="rootKeyName">The registry key name.</param>
        /// <param name="valueName">The registry value name.</param>
        /// <param name="defaultValue">The default value of the registry key value if the key value doesn't exist.</param>
        /// <returns>the registry key value.</returns>
        public static String GetStringValue(RegistryKey RegistryRoot, String rootKeyName, String valueName, String defaultValue)
        {
            // The default is returned whenever the key or value is missing or the read throws.
            String strResult = defaultValue;

            try
            {
                using (RegistryKey key = RegistryRoot.OpenSubKey(rootKeyName, false))
                {
                    if (key != null)
                    {
                        Object objectId = key.GetValue(valueName);

                        if (objectId != null)
                        {
                            // Non-string values, such as DWORDs, are returned as their ToString
                            // text.
                            strResult = objectId.ToString();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed, so callers cannot tell a failed read from a
                // missing value.
                Log.Error("Registry read error: " + rootKeyName + "\\" + valueName, exception);
            }

            return strResult;
        }

        /// <summary>
        /// Get the data from the specific registry value.
        /// </summary>
        /// <param name="rootKeyName">The registry key name.</param>
        /// <param name="valueName">The registry value name.</param>
        /// <param name="defaultValue">The default value of the registry key value if the key value doesn't exist.</param>
        /// <returns>the registry key value.</returns>
        public static String GetStringValue(String rootKeyName, String valueName, String defaultValue)
        {
            // This overload always reads from HKEY_CURRENT_USER.
            return GetStringValue(Registry.CurrentUser, rootKeyName, valueName, defaultValue);
        }
        #endregion

        #region Write Registry
        /// <summary>
        /// Write the string data to the specific registry value.
        /// </summary>
        /// <param name="rootKeyName">The registry key name.</param>
        /// <param name="valueName">The registry value name.</param>
        /// <param name="value">The data to write to the registry value.</param>
        public static void SetStringValue(String rootKeyName, String valueName, String value)
        {
            try
            {
                // Creates the key when it is missing; writes only go to HKEY_CURRENT_USER.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(rootKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (key != null)
                    {
                        // Stored as a string value; a null value throws and is logged by the catch
                        // below.
                        key.SetValue(valueName, value);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error("Registry write error: " + rootKeyName + "\\" + valueName, exception);
            }
        }

        public static List<string> GetValueNames(RegistryHive hive, string Path)
        {
            // Always opens the 64-bit view, so keys redirected for 32-bit processes are not read.
            using (RegistryKey Key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (RegistryKey subKey = Key?.OpenSubKey(Path))
            {
                if (subKey != null)
                    return new List<string>(subKey.GetValueNames());
            }

            // A missing key gives an empty list, never null; an access failure still throws.
            return new List<string>();

        }
        #endregion
    }
}
