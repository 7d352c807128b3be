#region "Namespace Import"

using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Visio;
using Microsoft.Win32;
using iManExtInterfaces;
using System.Runtime.InteropServices;

#endregion


namespace dortaLia
{
    /// <summary>
    /// This class defines the params required for exporting a Visio
    /// document as PDF or XPS.
    /// </summary>
    [ComVisible(false)]
    public class ExportVisioParameters : PersistParams, IExportAsFixedFormatVisioParams
    {
        /// <summary>
        /// Export settings for a Visio drawing; only Intent and the four option flags are stored in
        /// the VisioParams subkey, the rest keep their constructor values on every load.
        /// </summary>
        private VisFixedFormatTypes m_ExportFormat;
        private VisDocExIntent m_Intent;
        private VisPrintOutRange m_Range;
        private Int32 m_Start;
        private Int32 m_End;
        private Boolean m_ColorAsBlack;
        private Boolean m_IncludeBackground;
        private Boolean m_IncludeDocProps;
        private Boolean m_DocStructureTags;


        /// <summary>
        /// Defaults used when no stored settings exist: PDF, print quality, all pages, background,
        /// document properties and structure tags on, colour kept.
        /// </summary>
        public ExportVisioParameters()
        {
            m_ExportFormat = Microsoft.Office.Interop.Visio.VisFixedFormatTypes.visFixedFormatPDF;
            m_Intent = Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentPrint;
            m_Range = Microsoft.Office.Interop.Visio.VisPrintOutRange.visPrintAll;
            m_Start = 0;
            m_End = 0;
            m_ColorAsBlack = false;
            m_IncludeBackground = true;
            m_IncludeDocProps = true;
            m_DocStructureTags = true;
        }

        /// <summary>
        /// Registry value names; Load and Persist must use the same names or stored settings are
        /// silently ignored.
        /// </summary>
        String VisioSubkey = "VisioParams";
        String strIntent = "Intent";
        String strColorAsBlack = "ColorAsBlack";
        String strIncludeBackground = "IncludeBackground";
        String strIncludeDocumentProperties = "IncludeDocumentProperties";
        String strDocumentStructureTags = "DocumentStructureTags";
        /// <summary>
        /// this method reads the registry where all the app
        /// level settings are placed. this method reads the Visio
        /// export settings in the VisioParams sub key
        /// </summary>
        /// <returns></returns>
        internal override Boolean Load()
        {
            // Starts true so a missing registry root still counts as a successful load with
            // defaults kept.
            Boolean bRet = true;
            try
            {
                // The base class loads the shared settings and opens m_reg, so it must run before
                // the subkey is read.
                bRet = base.Load();

                if (m_reg != null)
                {
                    // get the reg subkey
                    Boolean blnTemp;
                    // Opened read-only; a missing subkey leaves every constructor default in
                    // place.
                    RegistryKey regSubKey = m_reg.OpenSubKey(VisioSubkey);
                    if (regSubKey != null)
                    {
                        // An unknown or missing Intent string leaves the current intent unchanged.
                        switch ((String)regSubKey.GetValue(this.strIntent))
                        {
                            case "OptimizeForOnScreen":
                                m_Intent = Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentScreen;
                                break;
                            case "OptimizeForPrint":
                                m_Intent = Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentPrint;
                                break;
                            default:
                                break;
                        }
                        // A missing or unparsable value reads as false, not as the constructor
                        // default, so once the subkey exists every flag that is not stored as
                        // "True" is off.
                        m_ColorAsBlack = Boolean.TryParse((String)regSubKey.GetValue(this.strColorAsBlack), out blnTemp) && blnTemp;
                        m_IncludeBackground = Boolean.TryParse((String)regSubKey.GetValue(this.strIncludeBackground), out blnTemp) && blnTemp;
                        m_IncludeDocProps = Boolean.TryParse((String)regSubKey.GetValue(this.strIncludeDocumentProperties), out blnTemp) && blnTemp;
                        m_DocStructureTags = Boolean.TryParse((String)regSubKey.GetValue(this.strDocumentStructureTags), out blnTemp) && blnTemp;
                        // The key is closed only on the normal path; an exception thrown earlier
                        // skips this Close.
                        regSubKey.Close();
                    }
                }
            }
            catch { }
            // Errors while reading the subkey are swallowed, so this result reflects only the base
            // load.
            return bRet;
        }

        /// <summary>
        /// this method saves the various user settings in the registry
        /// </summary>
        /// <returns></returns>
        internal override Boolean Persist()
        {
            // Starts true so that having no registry root is not reported as a failure.
            Boolean bRet = true;
            try
            {
                // The base class saves the shared settings first; if it returns false that result
                // is kept even when the subkey write succeeds.
                bRet = base.Persist();
                if (m_reg != null)
                {
                    // Opened writable because values are set below; a read-only handle would make
                    // SetValue throw.
                    RegistryKey regSubKey = m_reg.OpenSubKey(VisioSubkey, true);
                    if (regSubKey == null)
                    {
                        // Created on first save so that later loads find the subkey.
                        regSubKey = m_reg.CreateSubKey(VisioSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    if (regSubKey != null)
                    {
                        // Intent is stored as text, using the same strings that Load compares
                        // against.
                        switch (m_Intent)
                        {
                            case Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentScreen:
                                regSubKey.SetValue(this.strIntent, "OptimizeForOnScreen");
                                break;
                            case Microsoft.Office.Interop.Visio.VisDocExIntent.visDocExIntentPrint:
                                regSubKey.SetValue(this.strIntent, "OptimizeForPrint");
                                break;
                            default:
                                break;
                        }
                        // Booleans are written as their text form, "True" or "False", which
                        // Boolean.TryParse in Load reads back.
                        regSubKey.SetValue(this.strColorAsBlack, m_ColorAsBlack);
                        regSubKey.SetValue(this.strIncludeBackground, m_IncludeBackground);
                        regSubKey.SetValue(this.strIncludeDocumentProperties, m_IncludeDocProps);
                        regSubKey.SetValue(this.strDocumentStructureTags, m_DocStructureTags);
                        regSubKey.Close();
                    }
                }//if(m_reg!=null)...
            }
            catch { bRet = false; }
            // Any exception while writing makes the whole save report false, even if some values
            // were already written.
            return bRet;
        }

        #region IExportAsFixedFormatParams Members

        /// <summary>
        /// Implementation of the property for the Export format
        /// </summary>
        public Microsoft.Office.Interop.Visio.VisFixedFormatTypes ExportFormat
        {
            get
            {
                return m_ExportFormat;
            }
            set
            {
                m_ExportFormat = value;
            }
        }

        /// <summary>
        /// Implementation of the property for the Export Intent
        /// </summary>
        public Microsoft.Office.Interop.Visio.VisDocExIntent Intent
        {
            get
            {
                return m_Intent;
            }
            set
            {
                m_Intent = value;
            }
        }

        /// <summary>
        /// Implementation of the property for the Export range
        /// </summary>
        public Microsoft.Office.Interop.Visio.VisPrintOutRange Range
        {
            get
            {
                return m_Range;
            }
            set
            {
                m_Range = value;
            }
        }


        /// <summary>
        /// Implementation of the property for Start page number
        /// </summary>
        public Int32 Start
        {
            get
            {
                return m_Start;
            }
            set
            {
                m_Start = value;
            }
        }


        /// <summary>
        /// Implementation of the property for End page number
        /// </summary>
        public Int32 End
        {
            get
            {
                return m_End;
            }
            set
            {
                m_End = value;
            }
        }


        /// <summary>
        /// Implementation of the property for text color option
        /// </summary>
        public Boolean ColorAsBlack
        {
            get
            {
                return m_ColorAsBlack;
            }
            set
            {
                m_ColorAsBlack = value;
            }
        }


        /// <summary>
        /// Implementation of the property for Include background
        /// </summary>
        public Boolean IncludeBackground
        {
            get
            {
                return m_IncludeBackground;
            }
            set
            {
                m_IncludeBackground = value;
            }
        }

        /// <summary>
        /// Implementation of the property for IncludeDocProperties
        /// </summary>
        public Boolean IncludeDocProperties
        {
            get
            {
                return m_IncludeDocProps;
            }
            set
            {
                m_IncludeDocProps = value;
            }
        }

        /// <summary>
        /// Implementation of the property for DocStructureTags
        /// </summary>
        public Boolean DocStructureTags
        {
            get
            {
                return m_DocStructureTags;
            }
            set
            {
                m_DocStructureTags = value;
            }
        }

        /// <summary>
        /// Kept only in memory; it is not read or written by Load or Persist.
        /// </summary>
        OptimizeFor _enOptimizeFor;
        public OptimizeFor ExportOptimizeFor
        {
            get { return _enOptimizeFor; }
            set { _enOptimizeFor = value; }
        }

        #endregion
    }//End of Visio export params class. This class defines the params required for exporting a Visio
    //document as PDF or XPS.

}//namespace dortaLia
