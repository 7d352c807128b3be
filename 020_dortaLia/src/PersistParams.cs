/*
 * Base class for the export option sets. It holds the settings shared by every format: output
 * file, open-after-export, IRM retention and two PDF flags. The persistent ones are stored under a
 * root key in the current user's registry, split into General, PDF and XPS subkeys. Load opens
 * that root key writable and leaves it in m_reg, where the subclasses find it for their own
 * subkeys. Persist creates the key tree when needed and then reopens it writable. The class is
 * exposed to COM with a fixed GUID and a dual class interface.
 */
using iManExtInterfaces;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace dortaLia
{
    
    [Guid("F8AB95B5-1674-45d5-9E36-231CFF4EB64A")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class PersistParams : IExportAsFixedFormatParams
    {
        /// <summary>
        /// Not persisted. It starts null and changes only through OutputFileName.
        /// </summary>
        protected object m_OutputFileName;
        protected bool m_OpenAfterExport;
        protected bool m_KeepIRM;

        //PDF Params.
        protected bool m_BitmapMissingFonts;
        protected bool m_UseISO19005_1;

        /// <summary>
        /// Root key shared with subclasses. It is null until Load or Persist opens it, and stays
        /// null after a failed open.
        /// </summary>
        protected RegistryKey m_reg;
        
        private string ExportAsFixedFormatPath = @"SOFTWARE\Jaldenex\WorkSite\8.0\lanleBex\ExportAsFixedFormat";
        private string GeneralSubkey = @"General";
        private string strOpenAfterExport = @"OpenAfterExport";
        private string PDFSubkey = @"PDF";
        private string strUseISO19005_1 = @"UseISO19005_1";
        private string strBitmapMissingFonts = @"BitmapMissingFonts";
        private string XPSSubkey = @"XPS";
        private string strKeepIRM = @"KeepIRM";

        /// <summary>
        /// Defaults used when no stored value replaces them: open after export, keep IRM and bitmap
        /// missing fonts are on, and ISO 19005-1 is off.
        /// </summary>
        public PersistParams()
        {
            m_OutputFileName = null;
            m_OpenAfterExport = true;
            m_KeepIRM = true;
            m_BitmapMissingFonts = true;
            m_UseISO19005_1 = false;
        }

        public object OutputFileName
        {
            get
            {
                return m_OutputFileName;
            }
            set
            {
                m_OutputFileName = value;
            }
        }

        public bool OpenAfterExport
        {
            get
            {
                return m_OpenAfterExport;
            }
            set
            {
                m_OpenAfterExport = value;
            }
        }

        public bool KeepIRM
        {
            get
            {
                return m_KeepIRM;
            }
            set
            {
                m_KeepIRM = value;
            }
        }

        public bool BitmapMissingFonts
        {
            get
            {
                return m_BitmapMissingFonts;
            }
            set
            {
                m_BitmapMissingFonts = value;
            }
        }

        public bool UseISO19005_1
        {
            get 
            { 
                return m_UseISO19005_1; 
            }
            set 
            { 
                m_UseISO19005_1 = value; 
            }
        }

        virtual internal bool Load()
        {
            bool bRetVal = true;
            bool tryParseBool = false;

            // Any exception below is swallowed, so Load still returns true. Fields read before the
            // failure keep their new values.
            try
            {                
                // The key is opened writable so subclasses can reuse m_reg. A missing key yields
                // null, and all fields keep their current values.
                m_reg = Registry.CurrentUser.OpenSubKey(ExportAsFixedFormatPath, true);
                if (m_reg != null)
                {
                    // General options
                    RegistryKey subkey = m_reg.OpenSubKey(GeneralSubkey);
                    if (subkey != null)
                    {
                        tryParseBool = false;
                        // GetValue gives null for a missing value, and TryParse then fails,
                        // leaving the default. Text such as True or false parses regardless of
                        // letter case.
                        if (bool.TryParse((string)subkey.GetValue(strOpenAfterExport), out tryParseBool))
                            m_OpenAfterExport = tryParseBool;
                        subkey.Close();
                    }

                    // PDF options
                    subkey = m_reg.OpenSubKey(PDFSubkey);
                    if (subkey != null)
                    {
                        tryParseBool = false;
                        if (bool.TryParse((string)subkey.GetValue(strUseISO19005_1), out tryParseBool))
                            m_UseISO19005_1 = tryParseBool;

                        tryParseBool = false;
                        if (bool.TryParse((string)subkey.GetValue(strBitmapMissingFonts), out tryParseBool))
                            m_BitmapMissingFonts = tryParseBool;
                        
                        subkey.Close();
                    }
                    // XPS options
                    subkey = m_reg.OpenSubKey(XPSSubkey);
                    if (subkey != null)
                    {
                        tryParseBool = false;
                        if (bool.TryParse((string)subkey.GetValue(strKeepIRM), out tryParseBool))
                            m_KeepIRM = tryParseBool;
                        subkey.Close();
                    }
                }
            }
            catch
            {
               
            }
            return bRetVal;
        }

        virtual internal bool Persist()
        {
            bool bRetVal = false;
            // First create the registry key
            if (m_reg == null)
            {
                // m_reg is null when Load never ran or found no key. In that case the key and its
                // three subkeys are created, then closed before the writable reopen below.
                m_reg = Registry.CurrentUser.CreateSubKey(ExportAsFixedFormatPath);
                m_reg.CreateSubKey(GeneralSubkey);
                m_reg.CreateSubKey(PDFSubkey);
                m_reg.CreateSubKey(XPSSubkey);
                m_reg.Close();
            }

            // The key is reopened writable in every case, replacing what m_reg held, so the
            // subkeys below can be opened for writing.
            m_reg = Registry.CurrentUser.OpenSubKey(ExportAsFixedFormatPath, true);
            if (m_reg != null)
            {
                // Each subkey is opened writable or, if absent, created with a read-write check. A
                // null result skips that group of values.
                RegistryKey subkey = m_reg.OpenSubKey(GeneralSubkey, true);
                if (subkey == null)
                {
                    subkey = m_reg.CreateSubKey(GeneralSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (subkey != null)
                {
                    // SetValue stores the bool as text, True or False, the form Load parses back.
                    subkey.SetValue(strOpenAfterExport, m_OpenAfterExport);
                    subkey.Close();
                }
                               
                // PDF Specific Options
                subkey = m_reg.OpenSubKey(PDFSubkey, true);
                if (subkey == null)
                {
                    subkey = m_reg.CreateSubKey(PDFSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (subkey != null)
                {
                    subkey.SetValue(strUseISO19005_1, m_UseISO19005_1);
                    subkey.SetValue(strBitmapMissingFonts, m_BitmapMissingFonts);
                    subkey.Close();
                }
               
                // XPS Specific Options
                subkey = m_reg.OpenSubKey(XPSSubkey, true);
                if (subkey == null)
                {
                    subkey = m_reg.CreateSubKey(XPSSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                if (subkey != null)
                {
                    subkey.SetValue(strKeepIRM, m_KeepIRM);
                    subkey.Close();
                }
            }
            return bRetVal;
        }

        private OptimizeFor _enOptimizeFor;
        /// <summary>
        /// Held in memory only; Load and Persist do not touch it.
        /// </summary>
        public OptimizeFor ExportOptimizeFor
        {
            get
            {
                return _enOptimizeFor;
            }
            set
            {
                _enOptimizeFor = value;
            }
        }
    }
}
