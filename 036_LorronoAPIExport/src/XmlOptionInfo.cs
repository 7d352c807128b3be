// Own type of Lorrono.API.Export, written from its callers (ProcessIniFile, the conversion calls).
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>XML output options.</summary>
    public class XmlOptionInfo
    {
        public XMLStyleSheetType StyleSheetType { get; set; }
        public string BaseURL { get; set; }
        public int CompressionQuality { get; set; }
        public string DefaultOutputDirectory { get; set; }
        public XMLEmptyParaType EmptyParaType { get; set; }
        public bool EnableEmptyRows { get; set; }
        public bool ForceOutputCharSet { get; set; }
        public bool ForceSourceCharSet { get; set; }
        public bool GenerateURLs { get; set; }
        public XMLHardPageBreakType HardPageBreakType { get; set; }
        public bool IndexOnly { get; set; }
        public string JavaURL { get; set; }
        public string MainURL { get; set; }
        public int MaximumMemoryUsage { get; set; }
        public bool NbspEmptyCells { get; set; }
        public Charset OutputCharSet { get; set; }
        public LanguageID OutputLanguageID { get; set; }
        public XMLGraphicType OutputRasterGraphicType { get; set; }
        public XMLGraphicType OutputVectorGraphicType { get; set; }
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
        public string StyleSheet { get; set; }
        public bool SupportCellSpan { get; set; }
        public bool SupportColumnHeadings { get; set; }
        public bool SupportColumnWidth { get; set; }
        public bool SupportRowHeadings { get; set; }
        public bool SupportRowSpan { get; set; }
        public TableBorder TableBorder { get; set; }
        public int TableBorderWidth { get; set; }
        public bool UseDocumentColors { get; set; }
        public bool UseDocumentFontInfo { get; set; }
        public bool UseExistingStyleSheet { get; set; }
        public bool UseVerityDTD { get; set; }
        public int VectorToRasterXRes { get; set; }
        public int VectorToRasterYRes { get; set; }
        public string VerityDTDPath { get; set; }

        /// <summary>Copies the settings into the record the engine reads. Strings travel as UTF-8 pointers.</summary>
        internal KVXMLOptions ToKVXMLOptions()
        {
            KVXMLOptions rec = new KVXMLOptions();
            rec.StyleSheetType = (int)StyleSheetType;
            rec.BaseURL = BaseURL;
            rec.CompressionQuality = CompressionQuality;
            rec.DefaultOutputDirectory = DefaultOutputDirectory;
            rec.EmptyParaType = (int)EmptyParaType;
            rec.EnableEmptyRows = EnableEmptyRows;
            rec.ForceOutputCharSet = ForceOutputCharSet;
            rec.ForceSourceCharSet = ForceSourceCharSet;
            rec.GenerateURLs = GenerateURLs;
            rec.HardPageBreakType = (int)HardPageBreakType;
            rec.IndexOnly = IndexOnly;
            rec.JavaURL = JavaURL;
            rec.MainURL = MainURL;
            rec.MaximumMemoryUsage = MaximumMemoryUsage;
            rec.NbspEmptyCells = NbspEmptyCells;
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
            rec.StyleSheet = StyleSheet;
            rec.SupportCellSpan = SupportCellSpan;
            rec.SupportColumnHeadings = SupportColumnHeadings;
            rec.SupportColumnWidth = SupportColumnWidth;
            rec.SupportRowHeadings = SupportRowHeadings;
            rec.SupportRowSpan = SupportRowSpan;
            rec.TableBorder = (int)TableBorder;
            rec.TableBorderWidth = TableBorderWidth;
            rec.UseDocumentColors = UseDocumentColors;
            rec.UseDocumentFontInfo = UseDocumentFontInfo;
            rec.UseExistingStyleSheet = UseExistingStyleSheet;
            rec.UseVerityDTD = UseVerityDTD;
            rec.VectorToRasterXRes = VectorToRasterXRes;
            rec.VectorToRasterYRes = VectorToRasterYRes;
            rec.VerityDTDPath = VerityDTDPath;
            return rec;
        }
    }
}
