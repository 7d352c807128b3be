// Native record of Lorrono.API.Export; field order is the order the engine (stubs/ExportEngine) reads.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    [StructLayout(LayoutKind.Sequential)]
    internal class KVXMLOptions
    {
        internal int StyleSheetType;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string BaseURL;
        internal int CompressionQuality;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string DefaultOutputDirectory;
        internal int EmptyParaType;
        internal bool EnableEmptyRows;
        internal bool ForceOutputCharSet;
        internal bool ForceSourceCharSet;
        internal bool GenerateURLs;
        internal int HardPageBreakType;
        internal bool IndexOnly;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string JavaURL;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MainURL;
        internal int MaximumMemoryUsage;
        internal bool NbspEmptyCells;
        internal int OutputCharSet;
        internal int OutputLanguageID;
        internal int OutputRasterGraphicType;
        internal int OutputVectorGraphicType;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string PicturePath;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string PictureURL;
        internal bool RasterizeFiles;
        internal byte Redact;
        internal bool RemoveEmptyColumns;
        internal bool RemoveEmptyRows;
        internal bool RemoveFileNameSpaces;
        internal byte ReplaceCharacter;
        internal int RowsBeforeSplit;
        internal int SourceCharSet;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string StyleSheet;
        internal bool SupportCellSpan;
        internal bool SupportColumnHeadings;
        internal bool SupportColumnWidth;
        internal bool SupportRowHeadings;
        internal bool SupportRowSpan;
        internal int TableBorder;
        internal int TableBorderWidth;
        internal bool UseDocumentColors;
        internal bool UseDocumentFontInfo;
        internal bool UseExistingStyleSheet;
        internal bool UseVerityDTD;
        internal int VectorToRasterXRes;
        internal int VectorToRasterYRes;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string VerityDTDPath;
    }
}
