/*
 * Holds the options for exporting a PowerPoint presentation to a fixed-format file. Three of them
 * (intent, document properties and structure tags) are kept in a PowerPointParams registry subkey
 * beneath the root key the base class opens. Load and Persist call the base first, because the
 * base sets m_reg, which both use. The other settings, such as frame, handout order, output type,
 * hidden slides and range, keep their constructor defaults or whatever a caller assigns for the
 * life of the object. Values are stored as text, and unknown or missing text leaves a field
 * unchanged.
 */
using iManExtInterfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace dortaLia
{
    [System.Runtime.InteropServices.ComVisible(false)]    
    public class ExportPowerPointParameters : PersistParams, IExportAsFixedFormatPowerPointParams
    {
        private PpFixedFormatType m_ExportFormat;
        private PpFixedFormatIntent m_Intent;
        private MsoTriState m_FrameSlides;
        private PpPrintHandoutOrder m_HandoutOrder;
        private PpPrintOutputType m_OutputType;
        private MsoTriState m_PrintHiddenSlides;
        /// <summary>
        /// The constructor does not set this field, so Range is null until a caller assigns a
        /// PrintRange.
        /// </summary>
        private PrintRange m_Range;
        private PpPrintRangeType m_RangeType;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string m_SlideShowName;        
        private bool m_IncludeDocProps;
        private bool m_DocStructureTags;

        private string PowerPointSubkey = @"PowerPointParams";
        private string strIntent = @"Intent";
        private string strIncludeDocumentProperties = @"IncludeDocumentProperties";
        private string strDocumentStructureTags = @"DocumentStructureTags";        

        public ExportPowerPointParameters()
        {
            // These are the values in effect whenever no stored setting replaces them.
            m_ExportFormat = PpFixedFormatType.ppFixedFormatTypePDF;
            m_Intent = PpFixedFormatIntent.ppFixedFormatIntentPrint;
            m_FrameSlides = MsoTriState.msoFalse;
            m_HandoutOrder = PpPrintHandoutOrder.ppPrintHandoutHorizontalFirst;
            m_OutputType = PpPrintOutputType.ppPrintOutputSlides;
            m_PrintHiddenSlides = MsoTriState.msoFalse;
            m_RangeType = PpPrintRangeType.ppPrintAll;
            m_SlideShowName = string.Empty;
            m_IncludeDocProps = true;
            m_DocStructureTags = true;
        }

        internal override bool Load()
        {
            bool bRetVal = true;
            // Any exception below, for example from casting a non-string registry value, ends
            // reading at that point and is swallowed. Later values are not read, and the method
            // still returns the base result.
            try
            {
                bRetVal = base.Load();
                // m_reg is null when the base could not open its root key; the PowerPoint settings
                // then stay as they are.
                if (m_reg != null)
                {
                    bool tryParseBool = false;
                    RegistryKey subkey = m_reg.OpenSubKey(PowerPointSubkey);
                    if (subkey != null)
                    {
                        // Stored text maps back to an intent: OptimizeForOnScreen gives screen
                        // output and OptimizeForPrint gives print. A missing value is null,
                        // matches neither, and keeps the current intent.
                        switch ((string)subkey.GetValue(strIntent))
                        {
                            case @"OptimizeForOnScreen":                                
                                m_Intent = PpFixedFormatIntent.ppFixedFormatIntentScreen;
                                break;
                            case @"OptimizeForPrint":                            
                                m_Intent = PpFixedFormatIntent.ppFixedFormatIntentPrint;
                                break;
                        }

                        // The booleans are stored as True or False. Text that TryParse rejects
                        // leaves the field as it was.
                        if (bool.TryParse((string)subkey.GetValue(strIncludeDocumentProperties), out tryParseBool))
                            m_IncludeDocProps = tryParseBool;
                        if (bool.TryParse((string)subkey.GetValue(strDocumentStructureTags), out tryParseBool))
                            m_DocStructureTags = tryParseBool;

                        subkey.Close();
                    }
                }
            }
            catch
            {
            }
            return bRetVal;
        }

        internal override bool Persist()
        {
            bool bRetVal = true;
            try
            {
                // The base call must come first because it creates or reopens the root key in
                // m_reg that this method writes under.
                bRetVal = base.Persist();
                if (m_reg != null)
                {
                    // When the subkey cannot be opened writable it is created with read-write
                    // checking for the writes that follow.
                    RegistryKey subkey = m_reg.OpenSubKey(PowerPointSubkey, true);
                    if (subkey == null)
                    {
                        subkey = m_reg.CreateSubKey(PowerPointSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    if (subkey != null)
                    {
                        // The two intents are saved as the same texts Load expects, so they
                        // round-trip. Screen is written as OptimizeForOnScreen and read back as
                        // ppFixedFormatIntentScreen.
                        switch (m_Intent)
                        {
                            case PpFixedFormatIntent.ppFixedFormatIntentPrint:
                                subkey.SetValue(strIntent, "OptimizeForPrint");
                                break;
                            case PpFixedFormatIntent.ppFixedFormatIntentScreen:
                                subkey.SetValue(strIntent, "OptimizeForOnScreen");
                                break;                            
                        }

                        // SetValue stores each bool as its text, True or False, which
                        // bool.TryParse reads back in Load.
                        subkey.SetValue(strIncludeDocumentProperties, m_IncludeDocProps);
                        subkey.SetValue(strDocumentStructureTags, m_DocStructureTags);

                        subkey.Close();
                    }
                }
            }
            catch
            {
                // Failures in the base or in this method are reported to the caller as false.
                bRetVal = false;
            }
            return bRetVal;
        }
                
        public PpFixedFormatType ExportFormat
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

        public PpFixedFormatIntent Intent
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

        public MsoTriState FrameSlides
        {
            get
            {
                return m_FrameSlides;
            }
            set
            {
                m_FrameSlides = value;
            }
        }

        public PpPrintHandoutOrder HandoutOrder
        {
            get
            {
                return m_HandoutOrder;
            }
            set
            {
                m_HandoutOrder = value;
            }
        }

        public PpPrintOutputType OutputType
        {
            get
            {
                return m_OutputType;
            }
            set
            {
                m_OutputType = value;
            }
        }

        public MsoTriState PrintHiddenSlides
        {
            get
            {
                return m_PrintHiddenSlides;
            }
            set
            {
                m_PrintHiddenSlides = value;
            }
        }

        public PrintRange Range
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

        public PpPrintRangeType RangeType
        {
            get
            {
                return m_RangeType;
            }
            set
            {
                m_RangeType = value;
            }
        }

        public string SlideShowName
        {
            get
            {
                return m_SlideShowName;
            }
            set
            {
                m_SlideShowName = value;
            }
        }

        public bool IncludeDocProperties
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

        public bool DocStructureTags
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

        private OptimizeFor _enOptimizeFor;
        /// <summary>
        /// Kept only in memory; Load and Persist never read or write it.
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
