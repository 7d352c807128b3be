/*
 * Stores two export preferences as DWORD values under a "General" subkey of a per-user registry
 * key below HKEY_CURRENT_USER: whether to open the result after export, and what to optimize the
 * output for. StoreOptions reads these from an ICommonOptions object and GetOptions writes them
 * back onto one, so the same object can be loaded before a dialog runs and saved after it. Both
 * methods close the keys they open and swallow registry errors.
 */
namespace obdaDex
{
    class ExportCommonOptionsDataAccess
    {
        private string ExportAsFixedFormatPath = @"SOFTWARE\Jaldenex\WorkSite\8.0\iManExt\ExportAsFixedFormat";
        const string GENERALSUBKEY_REGSTRING = "General";
        const string OPENAFTER_EXPORT_REGSTRING = "OpenAfterExport";
        const string OPTMIZE_FOR_REGSTRING = "OptimizeFor";
        /// <summary>
        /// These take the language defaults, so VIEWDOCUMENTAFTER_PUBLISH is 0 and
        /// DONOTVIEWDOCUMENT is 1. A stored DWORD of 0 therefore means open after export.
        /// </summary>
        enum ViewOptions { VIEWDOCUMENTAFTER_PUBLISH, DONOTVIEWDOCUMENT }

        public void StoreOptions(ICommonOptions options)
        {
            Microsoft.Win32.RegistryKey oKey = null, iKey = null;
            
            try
            {
                iKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ExportAsFixedFormatPath, true);
                // If the parent key is missing, it is created along with the General subkey and
                // closed. It is then reopened as writable below, so both paths continue from the
                // same state.
                if (iKey == null)
                {
                    iKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ExportAsFixedFormatPath);
                    iKey.CreateSubKey(GENERALSUBKEY_REGSTRING);
                    iKey.Close();
                }

                iKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ExportAsFixedFormatPath, true);
                if (iKey != null)
                {
                    oKey = iKey.OpenSubKey(GENERALSUBKEY_REGSTRING, true);
                    if (oKey == null)
                    {
                        oKey = iKey.CreateSubKey(GENERALSUBKEY_REGSTRING, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }
                    if (oKey != null)
                    {
                        if (options.ViewDocumentAfterPublish)
                            oKey.SetValue(OPENAFTER_EXPORT_REGSTRING, (int)ViewOptions.VIEWDOCUMENTAFTER_PUBLISH, Microsoft.Win32.RegistryValueKind.DWord);
                        else
                            oKey.SetValue(OPENAFTER_EXPORT_REGSTRING, (int)ViewOptions.DONOTVIEWDOCUMENT, Microsoft.Win32.RegistryValueKind.DWord);
                      
                        // The enum is stored as its integer value, and GetOptions reads it back
                        // with a direct cast.
                        oKey.SetValue(OPTMIZE_FOR_REGSTRING, (int)options.OptimizeFor, Microsoft.Win32.RegistryValueKind.DWord);
                        oKey.Close();
                    }
                }
                iKey.Close();
            }
            catch
            {
                // A registry failure ends the call quietly after releasing whatever keys were
                // opened, and nothing after the failing step is written.
                if (oKey != null)
                    oKey.Close();
                if (iKey != null)
                    iKey.Close();
                return;
            }
        }


        public void GetOptions(ICommonOptions options)
        {
            Microsoft.Win32.RegistryKey oKey = null, iKey = null;

            try
            {
                iKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ExportAsFixedFormatPath, true);
                // If the key or subkey does not exist, the options object keeps the values it
                // already had. Defaults are applied only when reading throws.
                if (iKey != null)
                {
                    oKey = iKey.OpenSubKey(GENERALSUBKEY_REGSTRING);
                    if (oKey != null)
                    {
                        // This is reset first, so any stored value other than 0 reads as not
                        // opening the document.
                        options.ViewDocumentAfterPublish = false;
                        // GetValue returns null for a missing value, and unboxing null throws.
                        // That sends control to the catch, which applies the defaults.
                        if ((ViewOptions)oKey.GetValue(OPENAFTER_EXPORT_REGSTRING) == ViewOptions.VIEWDOCUMENTAFTER_PUBLISH)
                            options.ViewDocumentAfterPublish = true;

                        options.OptimizeFor = (obdaDex.OptimizeFor)oKey.GetValue(OPTMIZE_FOR_REGSTRING);
                    }
                }
            }
            catch
            {
                // After a read error the fallback is to not open the document and to optimize for
                // print.
                options.ViewDocumentAfterPublish = false ;
                options.OptimizeFor = obdaDex.OptimizeFor.exportOptimizeForPrint;
                return;
            }
            finally
            {
                if (oKey != null)
                    oKey.Close();
                if (iKey != null)
                    iKey.Close();
            }
        }


    }
}
