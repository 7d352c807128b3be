/*
 * Builds an in-memory WorkSite options collection once, at construction, from the registry;
 * PersistantOptions and other callers then read it through RegWSOptions. GetRegistrySettings reads
 * three sources in a fixed order (HKCR, HKLM, HKCU), and each value found goes through
 * GetOrCreateOption into a named group and item. Because an existing item is never overwritten,
 * the first source to store a name wins, so call order sets precedence. HKLM reads fall back to a
 * "Client" path when the "8.0" key is missing, and some settings try one hive and then the other.
 * IsIntegrationEnabled is static and reads the registry directly, separate from the collection.
 */
using System;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteAddinInterfaces;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Owns a single options collection that is filled once, in the constructor, and is never
    /// reloaded afterwards.
    /// </summary>
    internal class RegMgr
    {
        /// <summary>
        /// Created with the object and filled by GetRegistrySettings; the same instance is handed
        /// out by RegWSOptions.
        /// </summary>
        WSOptions _wsOptions = new WSOptions();
        
        /// <summary>
        /// Constructor
        /// </summary>
        public RegMgr()
        {
            // Building a RegMgr reads the registry and can also show a Yes/No dialog and delete an
            // HKCR key (see GetHKCRSettings), so it should only be created where UI is allowed.
            GetRegistrySettings();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~RegMgr()
        {
            // The options collection may still be held by callers, so it is left intact here.
        }
        
        /// <summary>
        /// Gets a reference to the WorkSite Options collection
        /// </summary>
        public WSOptions RegWSOptions
        {
            get
            {
                // Returns the field itself, so every caller shares the collection loaded in the
                // constructor.
                return _wsOptions;
            }
        }

        /// <summary>
        /// Retrieves an option from a WSOptions collection, or, if it does not exist
        /// creates an option in the WSOptions collection
        /// </summary>
        /// <param name="optionKey">The name of the option's key</param>
        /// <param name="bHKLM">Does the option from from HKLM (true) or HKCU (false)</param>
        /// <param name="strName">The name of the option</param>
        /// <param name="value">The value of the option</param>
        private void GetOrCreateOption( string optionKey, bool bHKLM, string strName, Object value )
        {
            // Groups are looked up by name; a name not found (or not a WSOption) starts a new
            // group.
            WSOption wsKeyVal = (_wsOptions.ItemByName(optionKey) as WSOption);
            if( wsKeyVal == null )
            {
                wsKeyVal = new WSOption();
                wsKeyVal.Name = optionKey;
                // ApplyToAll is set only when the group is created, so whichever call first
                // creates a group decides its flag; later calls with a different bHKLM leave it
                // unchanged.
                wsKeyVal.ApplyToAll = bHKLM;

                _wsOptions.Add(wsKeyVal);
            }

            WSOptionKeys optionKeyValues = (wsKeyVal.OptionNameValueCollection as WSOptionKeys);
            if( optionKeyValues == null )
                optionKeyValues = new WSOptionKeys();

            // If an item with this name already exists, its value is kept and the new value is
            // dropped. This makes the first stored value win, e.g. an HKLM value read earlier
            // beats an HKCU value with the same group and name.
            WSItem optionKeyVal = (optionKeyValues.ItemByName(strName) as WSItem);
            if( optionKeyVal == null )
            {
                optionKeyVal = new WSItem();
                optionKeyVal.Name = strName;
                optionKeyVal.Object = value;
                optionKeyValues.Add(optionKeyVal);
            }
        }

        /// <summary>
        /// The main function to get all necessary registry settings
        /// </summary>
        private void GetRegistrySettings()
        {
            // The order matters because earlier reads take precedence: HKCR runs first, then HKLM,
            // then HKCU.
            GetHKCRSettings();
            GetHKLMSettings();
            GetHKCUSettings();
        }

        /// <summary>
        /// Get all necessary HKEY_CLASSES_ROOT registry settings
        /// </summary>
        private void GetHKCRSettings()
        {
            // Stays false when the ODMA key is absent, and is still stored that way below.
            bool odmaInstalled = false;
            // The key is opened read-only to test for its existence. Deleting it is done
            // separately below, where a failure is caught.
            using ( RegistryKey key = Registry.ClassesRoot.OpenSubKey("ODMA32\\MHODMA\\DEFAULT", false) )
            {
                if (key != null)
                {
                    try
                    {
                        odmaInstalled = true;
                        // Asks the user before deleting; a No answer leaves the key and keeps
                        // odmaInstalled true.
                        if (MessageBox.Show(Properties.LocalizableResources.IDS_MSG_REMOVE_ODMA, 
                                Properties.LocalizableResources._WORKSITE,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                // Deletes the key through a new handle, not the read-only one;
                                // throwOnMissing is true, so a key that has gone missing or cannot
                                // be deleted lands in the catch and keeps the flag true.
                                Registry.ClassesRoot.DeleteSubKey("ODMA32\\MHODMA\\DEFAULT", true);
                                odmaInstalled = false;
                            }
                            catch
                            {
                                odmaInstalled = true;
                            }
                        }
                    }
                    catch( Exception ex)
                    {
                        // Reached only if showing the question or the inner block throws outside
                        // its own catch; the error is reported and odmaInstalled keeps its current
                        // value.
                        String message = Properties.LocalizableResources.ERROR_ODMASETTINGS;
                            using (new EnableThemingInScope(true))
                        WSMessageBox.Show(message + Environment.NewLine, ex.GetType().ToString() + Environment.NewLine + ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
                    }
                }
            }
            // Always runs, found or not, and stores a boxed bool. It is the first option written
            // during construction, so if it creates the Common group, that group gets ApplyToAll
            // true.
            GetOrCreateOption("Common", true, "DEFAULT", odmaInstalled);
        }

        /// <summary>
        /// Get all necessary HKEY_LOCAL_MACHINE registry settings
        /// </summary>
        private void GetHKLMSettings()
        {
            // Each HKLM read stores a value only when the key exists (at the 8.0 path or its
            // Client variant) and yields a non-empty value. With a null default, a missing value
            // stores nothing.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\", "INTEGRATION", "PromptUserForSpecifiedConnectMode", null);
            // With default "true", the item is stored as "true" whenever the Options key exists
            // but has no INTEGRATION value. IsIntegrationEnabled does not use this item.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "INTEGRATION", "true");
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "Disable No Button", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "GUIMode", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "Enable Cost Recovery", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "WordApplicationType", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "ExcelApplicationType", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "PowerPointApplicationType", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "WordDocumentOpenFilter", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "ExcelDocumentOpenFilter", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "PowerPointDocumentOpenFilter", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "VisioDocumentOpenFilter", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "MSProjectDocumentOpenFilter", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "WordInsertFileFilter", null);
            // HKLM is tried first. HKCU is read only when HKLM stored nothing, which with a null
            // default means the key or value is missing or empty.
            if (!GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "LOCALOPEN", null))
                GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "LOCALOPEN", null);
            if (!GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "LOCALSAVEAS", null))
                GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "LOCALSAVEAS", null);
            if (!GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "SETFOOTER", null))
                GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\MenuSettings", "INTEGRATION", "SETFOOTER", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "RemoveMergeLinkOnClose", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "PrintPreviewOverride", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "EnhancedApplicationIntegrationOpen", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "EnhancedApplicationIntegrationSave", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "MaintainCompatibilityWith97And2003", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "OptimizeVersionEditingUpload", null);
            // A non-null default is stored as the boxed int 1 when the key exists but the value is
            // missing; its ToString is "1", so it passes the non-empty check.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "AlwaysUploadNewDocuments", 1);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "ReportPossibleUnlockErrorMessage", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "Disable2007ReplaceOriginal", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "EnableExcelPrintLogging", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "EnablePowerPointPrintLogging", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "EnableWordPrintLogging", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "ShowNrlInWordFileMRU", 1);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "ShowNrlInExcelFileMRU", 1);
            // Same pattern; stores the int 20 when the key exists without this value.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "MaxRecentFileDescriptionLength", 20);
            if (!GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "Legal Blackline", null))
                GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "Legal Blackline", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", "PreserveOldVersion", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", global::Jaldenex.Worksite.Common.iKeyVal.VALUE_OFFICECAPTIONFORMAT, null );
            // Checks only whether this key exists. The stored item name is the key path itself,
            // and its value is "true" when the key is present. Nothing is stored when it is
            // absent, and the Client fallback is not applied.
            GetLMRegKey("SOFTWARE\\Classes\\Installer\\Products\\00002109020090400000000000F01FEC", "Common", "SOFTWARE\\Classes\\Installer\\Products\\00002109020090400000000000F01FEC", null);
            // This path contains no "8.0", so when it is missing the Client fallback reopens the
            // same path.
            GetLMRegistrySetting("Software\\BrivaVo\\iManExt", "Common", "ShapeHotfix", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", "EnableMCC", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", "Enable OLE linking support", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", "UseNewImportCmd", null);
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options\\", "Common", "CollaborativeModeSwitch", null);
            // A boolean default becomes the text "False", which is non-empty, so it is stored
            // whenever the key exists.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "WS85SP3U1iManExtensibilityCompatible", false);
            // An HKCU read placed among the HKLM reads. It runs before GetHKCUSettings, so its
            // value wins over any later read of the same group and name.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "PromptSecondSaveConfirmation", null);
            // Like the INTEGRATION option above, stores "true" when the key exists without this
            // value.
            GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "NoZeroByteCreation", "true");
        }
            
        /// <summary>
        /// Get all necessary HKEY_CURRENT_USER registry settings
        /// </summary>
        private void GetHKCUSettings()
        {
            // HKCU reads have no Client fallback. A group first created here gets ApplyToAll
            // false, but Common and usually INTEGRATION already exist by now.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "PromptUserForSpecifiedConnectMode", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Use Square Brackets in Title", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Accessibility", null);
            // The reverse of the HKLM pattern: the user value is tried first, and the machine
            // value under integration Options is read only when no user value was stored.
            if (!GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "SaveAsNewVersion", null))
                GetLMRegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "Common", "SaveAsNewVersion", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Show profile for checkin as newversion", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "AlwaysSortWorkListbyEditDate", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "ShowWorklistPerDatabase", null);
            // The int default 0 gives the text "0", which is non-empty, so it is stored whenever
            // the key exists.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Use Forms Per Database", 0);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Do not use wild cards", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "Do not filter OcrCompare", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "DeleteLocalFilesAfterImport", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\", "INTEGRATION", "ToolOptionsSaveAs", null);

            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\General\\Portable", "Common", "PORTABLE_DRIVE", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\General\\Echo", "Common", "ECHO_DRIVE", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\General\\Echo", "Common", "ECHO_SIZE", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\General\\Echo", "Common", "ECHO_MODIFIED", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\General\\Echo", "Common", "ECHO_DIRECTORY", null);
            // A PowerPoint options value under the Office registry tree, stored in the INTEGRATION
            // group.
            GetCURegistrySetting("Software\\Microsoft\\Office\\12.0\\PowerPoint\\Options", "INTEGRATION", "DefaultFormat", null);
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "INTEGRATION", "Use Square Brackets in Title", null);
            // The first read for the Portable group, so if it stores a value it creates that group
            // with ApplyToAll false.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Portable\\", "Portable", "Default Database", null);
            // PersistantOptions.GetLocalPath reads this INTEGRATION/LocalPath item, and its
            // WriteSetting writes the same HKCU key. A new value written there is not seen here
            // until a new RegMgr is built.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", "INTEGRATION", "LocalPath", null);
            // The default is the string "10", stored when the Advanced Options key exists without
            // this value.
            GetCURegistrySetting("Software\\Jaldenex\\WorkSite\\8.0\\Common\\Advanced Options\\", "Common", "MaximumMatterWorklistItems", "10");
        }

        /// <summary>
        /// Get a registry key from HKLM and add it to the WS Options structure
        /// </summary>
        /// <param name="key">Absolute path of the key to get in the registry</param>
        /// <param name="sOptionKey">Option Key of the value to get</param>
        /// <param name="sOptionName">Option Name of the value to get</param>
        /// <param name="defaultVal">Default Object to set the value to if missing</param>
        /// <returns>True if the key had a valid value</returns>
        private bool GetLMRegKey(string key, string sOptionKey, string sOptionName, Object defaultVal)
        {
            // Returns true only when something was stored.
            bool bResult = false;
            Object sVal = defaultVal;
            
            // An empty option name starts at "false", but an existing key still overrides it with
            // "true" below.
            if (String.IsNullOrEmpty(sOptionName))
                sVal = "false";
            
            using (RegistryKey tmpSubKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (tmpSubKey != null)
                {
                    sVal = "true";
                }
                // With a null default and a missing key, sVal stays null and nothing is stored. A
                // non-null default is stored even when the key is missing.
                if (sVal != null && !string.IsNullOrEmpty(sVal.ToString()))
                {
                    // The option group falls back to the last segment of the key path when
                    // sOptionKey is empty.
                    GetOrCreateOption(String.IsNullOrEmpty(sOptionKey)?GetOptionKeyName(key):sOptionKey, true, sOptionName, sVal);
                    bResult = true;
                }
            }
            return bResult;
        }
        
        /// <summary>
        /// Get a registry setting from HKLM and add it to the WS Options structure
        /// </summary>
        /// <param name="key">Absolute path of the key to get in the registry</param>
        /// <param name="sOptionKey">Option Key of the value to get</param>
        /// <param name="name">Option Name of the value to get</param>
        /// <param name="defaultVal">Default Object to set the value to if missing</param>
        /// <returns>True if the setting was found</returns>
        private bool GetLMRegistrySetting(string key, string sOptionKey, string name, Object defaultVal)
        {
            // Returns true only if a non-empty value was stored from either the 8.0 path or the
            // Client path.
            bool bResult = false;
            Object result = defaultVal;
            using (RegistryKey tmpSubKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (tmpSubKey != null)
                {
                    // An empty name means only the key's presence is recorded, as the text "true".
                    if (String.IsNullOrEmpty(name))
                        result = "true";
                    else
                        result = tmpSubKey.GetValue(name, defaultVal);

                    // Null and empty-string results are skipped, so a registry value set to ""
                    // counts as not found and lets a caller try HKCU.
                    if (result != null && !string.IsNullOrEmpty(result.ToString()))
                    {
                        GetOrCreateOption(String.IsNullOrEmpty(sOptionKey)?GetOptionKeyName(key):sOptionKey, true, name, result);
                        bResult = true;
                    }
                    
                    tmpSubKey.Close();
                }
                else
                {
                    // Replaces every "8.0" in the path. For example,
                    // "Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\" becomes
                    // "Software\\Jaldenex\\WorkSite\\Client\\integration\\Options\\". The Client
                    // key is consulted only when the 8.0 key is missing, not when it lacks the
                    // value.
                    key = key.Replace("8.0", "Client");
                    using (RegistryKey sub = Registry.LocalMachine.OpenSubKey(key))
                    {
                        if (sub != null)
                        {
                            if (String.IsNullOrEmpty(name))
                                result = "true";
                            else
                                result = sub.GetValue(name, defaultVal);

                            if (result != null && !string.IsNullOrEmpty(result.ToString()))
                            {
                                // The group name is derived from the rewritten Client path when no
                                // sOptionKey is given.
                                GetOrCreateOption(String.IsNullOrEmpty(sOptionKey) ? GetOptionKeyName(key) : sOptionKey, true, name, result);
                                bResult = true;
                            }
                        }
                    }
                }
            }
            
            return bResult;
        }
        
        /// <summary>
        /// Get a registry setting from HKCU and add it to the WS Options structure
        /// </summary>
        /// <param name="key">Absolute path of the key to get in the registry</param>
        /// <param name="sOptionKey">Option Key of the value to get</param>
        /// <param name="name">Option Name of the value to get</param>
        /// <param name="defaultVal">Default Object to set the value to if missing</param>
        /// <returns>True if the setting was found</returns>
        private bool GetCURegistrySetting(string key, string sOptionKey, string name, Object defaultVal)
        {
            // Same lookup as GetLMRegistrySetting, but against HKCU and with no Client fallback.
            bool bResult = false;
            Object result = defaultVal;
            using (RegistryKey tmpSubKey = Registry.CurrentUser.OpenSubKey(key))
            {
                if (tmpSubKey != null)
                {
                    if (String.IsNullOrEmpty(name))
                        result = "true";
                    else
                        result = tmpSubKey.GetValue(name, defaultVal);

                    if (result != null && !string.IsNullOrEmpty(result.ToString()))
                    {
                        // Passes false, so a group first created here gets ApplyToAll false.
                        GetOrCreateOption(String.IsNullOrEmpty(sOptionKey) ? GetOptionKeyName(key) : sOptionKey, false, name, result);
                        bResult = true;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Converts the full key name into a cleaner version by taking the last
        /// section of the key and using that as the option key
        /// </summary>
        /// <param name="fullKey">The original full key name</param>
        /// <returns>A string representing the last section of the key</returns>
        private string GetOptionKeyName(string fullKey)
        {
            // Only called when sOptionKey is empty.
            if( String.IsNullOrEmpty(fullKey))
                return null;    // Shouldn't hit this but just in case

            int pos = -1;
            // A path with no backslash is returned whole, e.g. "Portable" gives "Portable".
            if( ( pos = fullKey.LastIndexOf("\\") ) < 0 )
                return fullKey;
            
            // A trailing backslash is dropped before taking the last segment. For example,
            // "A\\B\\Options\\" has its last backslash at Length-1, is trimmed to "A\\B\\Options",
            // and returns "Options".
            if( pos == fullKey.Length || pos == ( fullKey.Length -1 ) )             // That was a trailing character.
            {
                fullKey = fullKey.Substring( 0, pos );
                pos = fullKey.LastIndexOf("\\");
            }
            // When there is no trailing separator, for example "A\\B", pos is 1 and "B" is
            // returned.
            return fullKey.Substring( (pos + 1));;
        }

        /// <summary>
        /// Reads the integration enabled registry setting to determine if integration
        /// is enabled
        /// </summary>
        /// <returns>True if integration is enabled, else false</returns>
        internal static bool IsIntegrationEnabled()
        {
            // Integration counts as enabled unless a registry value says otherwise.
            bool result = true;
            using (RegistryKey integrationOptionsSubKeys = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\Options\\"))
            {
                // If the 8.0 key exists, only it is read and the Client key is ignored, even when
                // the 8.0 key lacks the value.
                if (integrationOptionsSubKeys != null)
                {
                    string strDefault = "Y";
                    // A missing value keeps the default of "Y".
                    strDefault = Convert.ToString(integrationOptionsSubKeys.GetValue("INTEGRATION", strDefault));
                    // Only "Y" in any case means enabled. Any other text, such as "N", "1" or
                    // "true", gives false.
                    result = string.Compare(strDefault, "Y", StringComparison.OrdinalIgnoreCase) == 0;
                }
                else
                {
                    // Used only when the 8.0 Options key is absent. If the Client key is also
                    // absent, strDefault stays "Y" and the result is true.
                    using (RegistryKey Client = Registry.LocalMachine.OpenSubKey("Software\\Jaldenex\\WorkSite\\Client\\integration\\Options\\"))
                    {
                        string strDefault = "Y";
                        if (Client != null)
                            strDefault = Convert.ToString(Client.GetValue("INTEGRATION", strDefault));
                        result = string.Compare(strDefault, "Y", StringComparison.OrdinalIgnoreCase) == 0;
                    }
                }
            }
            return result;
        }
    }
}
