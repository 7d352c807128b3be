// Own type of Lorrono.API.Export, written from its callers (ProcessIniFile, the conversion calls).
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>HTML output options.</summary>
    public class HtmlOptionInfo
    {
        public HTMLStyleSheetType StyleSheetType { get; set; }
        public string BaseURL { get; set; }
        public int CompressionQuality { get; set; }
        public string DefaultOutputDirectory { get; set; }
        public bool DisplayRelativeFontSize { get; set; }
        public bool EnableEmptyRows { get; set; }
        public int[] FontSizeMap { get; set; } = { 8, 10, 12, 14, 18, 24, 36 };
        public bool ForceOutputCharSet { get; set; }
        public bool ForceSourceCharSet { get; set; }
        public bool GenerateURLs { get; set; }
        public string JavaArchive { get; set; }
        public string JavaURL { get; set; }
        public string MainURL { get; set; }
        public int MaximumMemoryUsage { get; set; }
        public bool NbspEmptyCells { get; set; }
        public bool NoPictures { get; set; }
        public Charset OutputCharSet { get; set; }
        public LanguageID OutputLanguageID { get; set; }
        public HTMLGraphicType OutputRasterGraphicType { get; set; }
        public HTMLGraphicType OutputVectorGraphicType { get; set; }
        public string PicturePath { get; set; }
        public string PictureURL { get; set; }
        public bool RasterizeFiles { get; set; }
        public byte Redact { get; set; }
        public bool RemoveEmptyColumns { get; set; }
        public bool RemoveEmptyRows { get; set; }
        public bool RemoveFileNameSpaces { get; set; }
        public byte ReplaceCharacter { get; set; }
        public int RowsBeforeSplit { get; set; }
        public Charset SourceCharSet { get; set; }
        public bool SupportCellSpan { get; set; }
        public bool SupportColumnHeadings { get; set; }
        public bool SupportColumnWidth { get; set; }
        public bool SupportFontFace { get; set; }
        public bool SupportRFC1942cols { get; set; }
        public bool SupportRowHeadings { get; set; }
        public bool SupportRowSpan { get; set; }
        public bool SupportUserFontSizeMapping { get; set; }
        public TableBorder TableBorder { get; set; }
        public int TableBorderWidth { get; set; }
        public bool TabsToTables { get; set; }
        public bool UseDocumentColors { get; set; }
        public bool UseDocumentFontInfo { get; set; }
        public int VectorToRasterXRes { get; set; }
        public int VectorToRasterYRes { get; set; }

        /// <summary>Copies the settings into the record the engine reads. Strings travel as UTF-8 pointers.</summary>
        internal KVHTMLOptionsEx ToKVHTMLOptionsEx()
        {
            KVHTMLOptionsEx rec = new KVHTMLOptionsEx();
            rec.StyleSheetType = (int)StyleSheetType;
            rec.BaseURL = BaseURL;
            rec.CompressionQuality = CompressionQuality;
            rec.DefaultOutputDirectory = DefaultOutputDirectory;
            rec.DisplayRelativeFontSize = DisplayRelativeFontSize;
            rec.EnableEmptyRows = EnableEmptyRows;
            rec.FontSizeMap = new int[7];
            if (FontSizeMap != null) Array.Copy(FontSizeMap, rec.FontSizeMap, Math.Min(7, FontSizeMap.Length));
            rec.ForceOutputCharSet = ForceOutputCharSet;
            rec.ForceSourceCharSet = ForceSourceCharSet;
            rec.GenerateURLs = GenerateURLs;
            rec.JavaArchive = JavaArchive;
            rec.JavaURL = JavaURL;
            rec.MainURL = MainURL;
            rec.MaximumMemoryUsage = MaximumMemoryUsage;
            rec.NbspEmptyCells = NbspEmptyCells;
            rec.NoPictures = NoPictures;
            rec.OutputCharSet = (int)OutputCharSet;
            rec.OutputLanguageID = (int)OutputLanguageID;
            rec.OutputRasterGraphicType = (int)OutputRasterGraphicType;
            rec.OutputVectorGraphicType = (int)OutputVectorGraphicType;
            rec.PicturePath = PicturePath;
            rec.PictureURL = PictureURL;
            rec.RasterizeFiles = RasterizeFiles;
            rec.Redact = Redact;
            rec.RemoveEmptyColumns = RemoveEmptyColumns;
            rec.RemoveEmptyRows = RemoveEmptyRows;
            rec.RemoveFileNameSpaces = RemoveFileNameSpaces;
            rec.ReplaceCharacter = ReplaceCharacter;
            rec.RowsBeforeSplit = RowsBeforeSplit;
            rec.SourceCharSet = (int)SourceCharSet;
            rec.SupportCellSpan = SupportCellSpan;
            rec.SupportColumnHeadings = SupportColumnHeadings;
            rec.SupportColumnWidth = SupportColumnWidth;
            rec.SupportFontFace = SupportFontFace;
            rec.SupportRFC1942cols = SupportRFC1942cols;
            rec.SupportRowHeadings = SupportRowHeadings;
            rec.SupportRowSpan = SupportRowSpan;
            rec.SupportUserFontSizeMapping = SupportUserFontSizeMapping;
            rec.TableBorder = (int)TableBorder;
            rec.TableBorderWidth = TableBorderWidth;
            rec.TabsToTables = TabsToTables;
            rec.UseDocumentColors = UseDocumentColors;
            rec.UseDocumentFontInfo = UseDocumentFontInfo;
            rec.VectorToRasterXRes = VectorToRasterXRes;
            rec.VectorToRasterYRes = VectorToRasterYRes;
            return rec;
        }
    }
}
