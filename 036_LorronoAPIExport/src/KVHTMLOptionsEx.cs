// Native record of Lorrono.API.Export; field order is the order the engine (stubs/ExportEngine) reads.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    [StructLayout(LayoutKind.Sequential)]
    internal class KVHTMLOptionsEx
    {
        internal int StyleSheetType;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string BaseURL;
        internal int CompressionQuality;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string DefaultOutputDirectory;
        internal bool DisplayRelativeFontSize;
        internal bool EnableEmptyRows;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        internal int[] FontSizeMap;
        internal bool ForceOutputCharSet;
        internal bool ForceSourceCharSet;
        internal bool GenerateURLs;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string JavaArchive;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string JavaURL;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MainURL;
        internal int MaximumMemoryUsage;
        internal bool NbspEmptyCells;
        internal bool NoPictures;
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
        internal bool SupportCellSpan;
        internal bool SupportColumnHeadings;
        internal bool SupportColumnWidth;
        internal bool SupportFontFace;
        internal bool SupportRFC1942cols;
        internal bool SupportRowHeadings;
        internal bool SupportRowSpan;
        internal bool SupportUserFontSizeMapping;
        internal int TableBorder;
        internal int TableBorderWidth;
        internal bool TabsToTables;
        internal bool UseDocumentColors;
        internal bool UseDocumentFontInfo;
        internal int VectorToRasterXRes;
        internal int VectorToRasterYRes;
    }
}
