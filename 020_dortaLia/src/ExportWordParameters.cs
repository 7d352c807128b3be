/*
 * Holds the options for exporting a Word document to a fixed-format file. It persists the
 * optimisation target, export item, bookmark mode and the document-property and structure-tag
 * flags in a WordParams registry subkey below the root key opened by the base class. Load and
 * Persist each run the base version first because it sets m_reg. Each enum setting is saved as a
 * fixed text that Load maps back to the same value, so a save followed by a load restores it.
 * Range, page bounds, format and extension pointer are not stored and keep their defaults or
 * caller values.
 */
using iManExtInterfaces;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace dortaLia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExportWordParameters : PersistParams, IExportAsFixedFormatWordParams
    {
        private WdExportFormat m_ExportFormat;
        private WdExportOptimizeFor m_OptimizeFor;
        
        /// <summary>
        /// Range, From and To together describe which part is exported. From and To are plain ints
        /// starting at 0, with no checks applied here.
        /// </summary>
        private WdExportRange m_Range;
        private int m_From;
        private int m_To;

        private WdExportItem m_Item;
        private bool m_IncludeDocProps;
        private WdExportCreateBookmarks m_CreateBookmarks;
        private bool m_DocStructureTags;

        /// <summary>
        /// Defaults to Type.Missing, the interop marker for an omitted optional argument.
        /// </summary>
        private object m_FixedFormatExtClassPtr;

        private string WordSubkey = @"WordParams";
        private string strOptimizeFor = @"OptimizeFor";
        private string strExportItem = @"ExportItem";
        private string strIncludeDocumentProperties = @"IncludeDocumentProperties";
        private string strCreateBookmarks = @"CreateBookmarks";
        private string strDocumentStructureTags = @"DocumentStructureTags";

        /// <summary>
        /// These defaults apply until Load finds a readable stored value for a field.
        /// </summary>
        public ExportWordParameters()
        {
            m_ExportFormat = WdExportFormat.wdExportFormatPDF;
            m_OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint;
            m_Range = WdExportRange.wdExportAllDocument;
            m_From = 0;
            m_To = 0;
            m_Item = WdExportItem.wdExportDocumentContent;
            m_IncludeDocProps = true;
            m_CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks;
            m_DocStructureTags = true;

            m_FixedFormatExtClassPtr = Type.Missing;
        }

        internal override bool Load()
        {
            bool bRetVal = true;
            bool tryParseBool = false;

            // Exceptions anywhere below are swallowed. Reading stops at the failing value, later
            // fields stay unchanged, and the method returns the base result.
            try
            {
                bRetVal = base.Load();
                // base.Load sets m_reg; null means no root key was found, leaving every Word
                // setting at its current value.
                if (m_reg != null)
                {
                    RegistryKey subkey = m_reg.OpenSubKey(WordSubkey);
                    if (subkey != null)
                    {
                        // Missing values come back null, match no case and leave m_OptimizeFor
                        // untouched.
                        switch ((string)subkey.GetValue(strOptimizeFor))
                        {
                            case @"OptimizeForOnScreen":
                                m_OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForOnScreen;
                                break;
                            case @"OptimizeForPrint":
                                m_OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint;
                                break;
                        }

                        // Only DocumentContent and DocumentWithMarkup are recognised, so no other
                        // export item can be restored from the registry.
                        switch ((string)subkey.GetValue(strExportItem))
                        {
                            case @"DocumentContent":
                                m_Item = WdExportItem.wdExportDocumentContent;
                                break;
                            case @"DocumentWithMarkup":
                                m_Item = WdExportItem.wdExportDocumentWithMarkup;
                                break;
                        }

                        tryParseBool = false;
                        if (bool.TryParse((string)subkey.GetValue(strIncludeDocumentProperties), out tryParseBool))
                            m_IncludeDocProps = tryParseBool;

                        // Three bookmark modes map back from text. For example, a saved Headings
                        // restores wdExportCreateHeadingBookmarks, and unknown text keeps the
                        // current mode.
                        switch ((string)subkey.GetValue(strCreateBookmarks))
                        {
                            case @"Headings":
                                m_CreateBookmarks = WdExportCreateBookmarks.wdExportCreateHeadingBookmarks;
                                break;
                            case @"WordBookmarks":
                                m_CreateBookmarks = WdExportCreateBookmarks.wdExportCreateWordBookmarks;
                                break;
                            case @"NoBookmarks":
                                m_CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks;
                                break;
                        }

                        // The out parameter overwrites this starting value, so a failed parse
                        // leaves m_DocStructureTags as it was.
                        tryParseBool = true;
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
                // The base must run first because it makes sure the root key exists and leaves it
                // writable in m_reg.
                bRetVal = base.Persist();
                if (m_reg != null)
                {
                    // The subkey is opened for writing, or created with read-write checking when
                    // it does not exist yet.
                    RegistryKey subkey = m_reg.OpenSubKey(WordSubkey, true);
                    if (subkey == null)
                    {
                        subkey = m_reg.CreateSubKey(WordSubkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }
                    if (subkey != null)
                    {
                        // Each switch writes the exact text Load looks for. An enum value outside
                        // the listed cases writes nothing, and the older stored text stays.
                        switch (m_OptimizeFor)
                        {
                            case WdExportOptimizeFor.wdExportOptimizeForPrint:
                                subkey.SetValue(strOptimizeFor, "OptimizeForPrint");
                                break;
                            case WdExportOptimizeFor.wdExportOptimizeForOnScreen:
                                subkey.SetValue(strOptimizeFor, "OptimizeForOnScreen");
                                break;
                        }

                        switch (m_Item)
                        {
                            case WdExportItem.wdExportDocumentContent:
                                subkey.SetValue(strExportItem, "DocumentContent");
                                break;
                            case WdExportItem.wdExportDocumentWithMarkup:
                                subkey.SetValue(strExportItem, "DocumentWithMarkup");
                                break;
                        }

                        // SetValue stores the bool as text, True or False, which Load parses back
                        // with bool.TryParse.
                        subkey.SetValue(strIncludeDocumentProperties, m_IncludeDocProps);

                        // Bookmark modes are saved under the names Load maps back, so all three
                        // round-trip.
                        switch (m_CreateBookmarks)
                        {
                            case WdExportCreateBookmarks.wdExportCreateNoBookmarks:
                                subkey.SetValue(strCreateBookmarks, "NoBookmarks");
                                break;
                            case WdExportCreateBookmarks.wdExportCreateHeadingBookmarks:
                                subkey.SetValue(strCreateBookmarks, "Headings");
                                break;
                            case WdExportCreateBookmarks.wdExportCreateWordBookmarks:
                                subkey.SetValue(strCreateBookmarks, "WordBookmarks");
                                break;
                        }

                        subkey.SetValue(strDocumentStructureTags, m_DocStructureTags);

                        subkey.Close();
                    }
                }
            }
            catch
            {
                // Any exception during the save, whether from the base or from registry access
                // here, becomes a false result.
                bRetVal = false;
            }
            return bRetVal;
        }

        public WdExportFormat ExportFormat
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

        public WdExportOptimizeFor OptimizeFor
        {
            get
            {
                return m_OptimizeFor;
            }
            set
            {
                m_OptimizeFor = value;
            }
        }

        public WdExportRange Range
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

        public int From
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

        public int To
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

        public WdExportItem Item
        {
            get
            {
                return m_Item;
            }
            set
            {
                m_Item = value;
            }
        }

        public bool IncludeDocProps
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

        public WdExportCreateBookmarks CreateBookmarks
        {
            get
            {
                return m_CreateBookmarks;
            }
            set
            {
                m_CreateBookmarks = value;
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
