/*
 * Holds the options for exporting an Excel workbook to a fixed-format file and stores some of them
 * in the current user's registry, under an ExcelParams subkey of the root key the base class
 * opens. Load and Persist each call the base version first, because the base sets m_reg, which
 * both then use to reach the subkey. Quality, the two document flags and the publish scope survive
 * a save and reload. Format, page range and extension pointer live only in memory. Values are
 * stored as text, so a missing or unrecognised value leaves the current field unchanged.
 */
using iManExtInterfaces;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace dortaLia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExportExcelParameters : PersistParams, IExportAsFixedFormatExcelParams
    {
        XlFixedFormatType m_ExportFormat;
        XlFixedFormatQuality m_Quality;
        /// <summary>
        /// Typed as object. Persist writes whatever is held with SetValue, which stores a boolean
        /// as its text form, such as True.
        /// </summary>
        object m_IncludeDocProps;
        object m_IgnorePrintAreas;
        /// <summary>
        /// From and To default to Type.Missing, the interop marker for an omitted optional
        /// argument, so no page bounds are given unless a caller sets them.
        /// </summary>
        object m_From;
        object m_To;
        object m_FixedFormatExtClassPtr;
        XlPublishWhat m_publishWhat;

        private string ExcelSubkey = @"ExcelParams";
        private string strQuality = @"Quality";
        private string strIncludeDocumentProperties = @"IncludeDocumentProperties";
        private string strIgnorePrintAreas = @"IgnorePrintAreas";
        private string strPublishWhat = @"PublishWhat";

        public ExportExcelParameters()
        {
            // These defaults stand whenever Load finds no key, no subkey or no readable value for
            // a field.
            m_ExportFormat = XlFixedFormatType.xlTypePDF;
            m_Quality = XlFixedFormatQuality.xlQualityStandard;
            m_IncludeDocProps = true;
            m_IgnorePrintAreas = true;
            m_From = Type.Missing;
            m_To = Type.Missing;
            m_FixedFormatExtClassPtr = Type.Missing;
            m_publishWhat = XlPublishWhat.xlPrintSheet;
        }

        internal override bool Load()
        {
            bool bRetVal = true;
            // Any exception below, such as a non-string registry value breaking a cast, is
            // swallowed. Reading stops at that point, fields already read keep their new values,
            // and the base result is returned.
            try
            {
                bRetVal = base.Load();
                // m_reg stays null when the base could not open its root key, so only defaults and
                // base values apply.
                if (m_reg != null)
                {
                    bool tryParseBool = false;
                    RegistryKey subkey = m_reg.OpenSubKey(ExcelSubkey);
                    if (subkey != null)
                    {
                        // GetValue returns null for a missing value, and a null string matches no
                        // case, so m_Quality keeps its current setting. Only the exact texts
                        // Minimum and Standard are recognised.
                        switch ((string)subkey.GetValue(strQuality))
                        {
                            case @"Minimum":
                                m_Quality = XlFixedFormatQuality.xlQualityMinimum;
                                break;
                            case @"Standard":
                                m_Quality = XlFixedFormatQuality.xlQualityStandard;
                                break;
                        }

                        // bool.TryParse accepts True or False in any letter case, which is the
                        // form Persist writes. On failure the field is left alone.
                        if (bool.TryParse((string)subkey.GetValue(strIncludeDocumentProperties), out tryParseBool))
                            m_IncludeDocProps = tryParseBool;
                        if (bool.TryParse((string)subkey.GetValue(strIgnorePrintAreas), out tryParseBool))
                            m_IgnorePrintAreas = tryParseBool;

                        // Only two scopes are read back. A stored ActiveSheet becomes
                        // xlPrintSheet, so a saved xlPrintSelection, for example, reloads as
                        // xlPrintSheet.
                        switch ((string)subkey.GetValue(strPublishWhat))
                        {
                            case "ActiveSheet":
                                m_publishWhat = XlPublishWhat.xlPrintSheet;
                                break;
                            case "Workbook":
                                m_publishWhat = XlPublishWhat.xlPrintBook;
                                break;
                        }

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
                // The base Persist must run first because it creates or reopens the root key held
                // in m_reg.
                bRetVal = base.Persist();
                if (m_reg != null)
                {
                    // The subkey is opened writable, or created with a read-write permission check
                    // when absent, so the values below can be set.
                    RegistryKey subkey = m_reg.OpenSubKey(ExcelSubkey, true);
                    if (subkey == null)
                    {
                        subkey = m_reg.CreateSubKey(ExcelSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    if (subkey != null)
                    {
                        // Only the two known quality levels are written. Any other value leaves
                        // the previously stored text in place.
                        switch (m_Quality)
                        {
                            case XlFixedFormatQuality.xlQualityStandard:
                                subkey.SetValue(strQuality, "Standard");
                                break;
                            case XlFixedFormatQuality.xlQualityMinimum:
                                subkey.SetValue(strQuality, "Minimum");
                                break;
                        }

                        subkey.SetValue(strIncludeDocumentProperties, m_IncludeDocProps);
                        subkey.SetValue(strIgnorePrintAreas, m_IgnorePrintAreas);

                        // Four print scopes collapse onto ActiveSheet, and only xlPrintBook is
                        // saved as Workbook, matching the two texts Load understands.
                        switch (m_publishWhat)
                        {
                            case XlPublishWhat.xlPrintAllExceptCharts:
                            case XlPublishWhat.xlPrintSheet:
                            case XlPublishWhat.xlPrintSelection:
                            case XlPublishWhat.xlPrintList:
                                subkey.SetValue(strPublishWhat, "ActiveSheet");
                                break;
                            case XlPublishWhat.xlPrintBook:
                                subkey.SetValue(strPublishWhat, "Workbook");
                                break;                            
                        }
                        
                        subkey.Close();
                    }
                }
            }
            catch
            {
                // Any exception during saving, including one from the base, is reported as false
                // instead of being thrown.
                bRetVal = false;
            }
            return bRetVal;
        }

        public XlFixedFormatType ExportFormat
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

        public XlFixedFormatQuality Quality
        {
            get
            {
                return m_Quality;
            }
            set
            {
                m_Quality = value;
            }
        }

        public object IncludeDocProperties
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

        public object IgnorePrintAreas
        {
            get
            {
                return m_IgnorePrintAreas;
            }
            set
            {
                m_IgnorePrintAreas = value;
            }
        }

        public object From
        {
            get
            {
                return m_From;
            }
            set
            {
                m_From = value;
            }
        }

        public object To
        {
            get
            {
                return m_To;
            }
            set
            {
                m_To = value;
            }
        }

        public object FixedFormatExtClassPtr
        {
            get
            {
                return m_FixedFormatExtClassPtr;
            }
            set
            {
                m_FixedFormatExtClassPtr = value;
            }
        }

        public XlPublishWhat PublishWhat
        {
            get
            {
                return m_publishWhat;
            }
            set
            {
                m_publishWhat = value;
            }
        }

        private OptimizeFor _enOptimizeFor;
        /// <summary>
        /// Kept only in memory; neither Load nor Persist reads or writes it.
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
