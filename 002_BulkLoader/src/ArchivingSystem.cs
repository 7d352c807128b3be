/*
 * Reads a per-user registry key once to learn a custom property GUID and a set of property names
 * with their types, then checks whether an Outlook mail item carries any of those properties,
 * which counts as already archived. IsArchived calls Initialize lazily under a lock. Initialize
 * fills CustomPropertyGUID and CustomPropertyNames and sets the Initialized and
 * IsValidArchivingSystem flags. IsArchived then builds one MAPI property name per entry and stops
 * at the first one the item holds.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace BulkLoader
{
    class ArchivingSystem
    {
        /// <summary>
        /// Reference HKCU\Software\Jaldenex\WorkSite\8.0\Common\ArchivingSystem Settings key for Custom Property GUID and the custom property names
        ///
        /// </summary>
        const string ARCHIVING_SYSTEM_PATH = @"Software\Jaldenex\WorkSite\8.0\Common\Archiving System Settings";
        /// <summary>
        /// Each value name is matched against this without regard to case; every other non-empty
        /// string value in the key is taken as a property name whose data is its type.
        /// </summary>
        const string CUSTOM_PROPERTY_GUID_KEY = "Custom Property GUID";

        /// <summary>
        /// Guards the one-time registry load so that concurrent IsArchived calls cannot scan the
        /// key or fill the dictionary at the same time.
        /// </summary>
        private object InitLock { get; set; } = new object();
        /// <summary>
        /// Created when the type is first used; the private constructor makes this the only
        /// instance, so the loaded settings are shared across the process.
        /// </summary>
        public static ArchivingSystem Instance { get; private set; } = new ArchivingSystem();

        private string CustomPropertyGUID { get; set; } = string.Empty;
        /// <summary>
        /// Maps a registry value name to its string data; IsArchived uses that data as the type
        /// segment of the property name.
        /// </summary>
        private Dictionary<string, string> CustomPropertyNames { get; set; } = new Dictionary<string, string>();

        private ArchivingSystem()
        {
        }

        /// <summary>
        /// Indicates if Initialize() has been called.
        /// </summary>
        bool Initialized { get; set; }

        /// <summary>
        /// Indicates IF a valid archiving system reg pattern was detected
        /// A valid archiving system requires the CustomPropertyGUID and at leat 1 custompropertyname
        /// </summary>
        bool IsValidArchivingSystem { get; set; }

        /// <summary>
        /// Check for and initialize Archiving System, if necessary.
        /// </summary>
        /// <returns>true, on success, false, otherwise</returns>
        bool Initialize()
        {
            try
            {
                lock (InitLock)
                {
                    if (!Initialized)
                    {
                        // A missing key leaves both settings empty but still marks initialization
                        // done, so IsValidArchivingSystem ends up false.
                        RegistryKey regkey = Registry.CurrentUser.OpenSubKey(ARCHIVING_SYSTEM_PATH);
                        if (null != regkey)
                            foreach (string valueName in regkey.GetValueNames())
                                if (!string.IsNullOrEmpty(valueName))
                                {
                                    //
                                    // look for Custom Property GUID key/value pair
                                    //
                                    object value = regkey.GetValue(valueName);
                                    if (null != value)
                                    {
                                        string valueString = value as string;
                                        // Non-string values such as numbers or binary data give
                                        // null from the cast and are ignored, the same as empty
                                        // strings.
                                        if (!string.IsNullOrEmpty(valueString))
                                        {
                                            if (0 == string.Compare(valueName, CUSTOM_PROPERTY_GUID_KEY, true))
                                            {
                                                CustomPropertyGUID = valueString;
                                                Debug.Log.Add(Debug.LevelValues.INFORMATION, "Custom Property GUID: " + CustomPropertyGUID, "ArchivingSystem.Initialize");
                                            }
                                            else if (!CustomPropertyNames.ContainsKey(valueName))
                                            {
                                                Debug.Log.Add(Debug.LevelValues.INFORMATION, string.Format("Custom Property Name: {0}, Type: {1}", valueName, valueString), "ArchivingSystem.Initialize");
                                                // The ContainsKey check keeps Add from throwing if a
                                                // name is already present, as after a retry that
                                                // follows an exception partway through the scan.
                                                CustomPropertyNames.Add(valueName, valueString);
                                            }
                                        }
                                    }
                                }
                        // With a GUID but no other string values, Count is 0 and the result is
                        // false, so IsArchived reports the system as not configured.
                        IsValidArchivingSystem = !string.IsNullOrEmpty(CustomPropertyGUID) && 0 < CustomPropertyNames.Count;
                        // This is set only after the scan completes, so an exception leaves it
                        // false and the next call scans again; once it is true, the key is never
                        // read again.
                        Initialized = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.Log.Add(Debug.LevelValues.INFORMATION, ex.ToString(), "ArchivingSystem.Initialize");
            }
            // Returns true even when the key was absent; it is false only when an exception
            // stopped the scan before the flag was set.
            return Initialized;
        }

        /// <summary>
        /// Checks if the supplied BulkMailItem has already been Archived
        /// </summary>
        /// <param name="oBulkMailItem"></param>
        /// <returns></returns>
        public bool IsArchived(ref BulkMailItem oBulkMailItem)
        {
            Debug.Log.Add(Debug.LevelValues.INFORMATION, "Enter", "ArchivingSystem.IsArchived");

            bool retVal = false;
            try
            {
                if (null == oBulkMailItem)
                    Debug.Log.Add(Debug.LevelValues.ERROR, "Invalid parameter: oBulkMailItem", "ArchivingSystem.IsArchived");
                else if (null == oBulkMailItem.OutlookMailItem)
                    Debug.Log.Add(Debug.LevelValues.INFORMATION, "oBulkMailItem.OutlookMailItem is not initialized", "ArchivingSystem.IsArchived");
                else
                {
                    // The return value is ignored; IsValidArchivingSystem alone decides whether a
                    // lookup happens.
                    Initialize();
                    if (!IsValidArchivingSystem)
                        Debug.Log.Add(Debug.LevelValues.INFORMATION, "ArchivingSystem not configured", "ArchivingSystem.IsArchived");
                    else
                    {
                        Microsoft.Office.Interop.Outlook.PropertyAccessor propertyAccessor = oBulkMailItem.OutlookMailItem.PropertyAccessor;
                        if (null == propertyAccessor)
                            Debug.Log.Add(Debug.LevelValues.ERROR, "Failed to get property accessor.", "ArchivingSystem.IsArchived");
                        else
                        {
                            // A single property present is enough; the loop stops at the first one
                            // found, in the dictionary's enumeration order.
                            foreach (KeyValuePair<string, string> propertyNameType in CustomPropertyNames)
                            {
                                //
                                // http://schemas.microsoft.com/mapi/id/{62852A69-5DA2-4E36-B94C-5F26A7F105F6}/00008543
                                // http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000000}/com.iw.processed
                                // http://schemas.microsoft.com/mapi/string/{62852A69-5DA2-4E36-B94C-5F26A7F105F6}/SentToIDOL
                                //
                                string propertyName = propertyNameType.Key;
                                string propertyType = propertyNameType.Value;
                                // The doubled braces emit literal braces: with GUID abc, name Foo
                                // and type string, the result ends in mapi/string/{abc}/Foo.
                                string soapPropertyName = string.Format("http://schemas.microsoft.com/mapi/{0}/{{{1}}}/{2}", propertyType, CustomPropertyGUID, propertyName);
                                object propertyValue = null;
                                try
                                {
                                    // GetProperty raises an error when the item lacks the
                                    // property, so the empty catch turns absence into a null value
                                    // that means not found.
                                    propertyValue = propertyAccessor.GetProperty(soapPropertyName);
                                }
                                catch
                                {
                                }
                                if (null != propertyValue)
                                {
                                    retVal = true;
                                    Debug.Log.Add(Debug.LevelValues.INFORMATION, "Found ArchivingSystem property: " + propertyName, "ArchivingSystem.IsArchived");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged, and the method returns retVal, which is false
                // unless a property was already found.
                Debug.Log.Add(Debug.LevelValues.ERROR, ex.ToString(), "ArchivingSystem.IsArchived");
            }

            Debug.Log.Add(Debug.LevelValues.INFORMATION, "Exit", "ArchivingSystem.IsArchived");

            return retVal;
        }
    }
}
