// Own type of Lorrono.API.Export, written from its callers (ProcessIniFile, HtmlTOCOptionInfo).
namespace Lorrono.API.Export
{
    /// <summary>
    /// How a paragraph must look to be taken as a heading of one level when the engine builds the
    /// table of contents itself.
    /// </summary>
    public class HtmlHeadingInfo
    {
        public int MinParaLen { get; set; }
        public int MaxParaLen { get; set; }
        public int FontSizeMin { get; set; }
        public int FontSizeMax { get; set; }
        public bool MustBeBold { get; set; }
        public bool MustBeItalic { get; set; }
        public bool MustBeUnderlined { get; set; }
        public bool NonZeroIndent { get; set; }
        public bool NoTabs { get; set; }
        public bool NoMultiSpaces { get; set; }
        public int SpaceBefore { get; set; }
        public int SpaceAfter { get; set; }

        internal KVHTMLHeadingInfo ToKVHTMLHeadingInfo()
        {
            KVHTMLHeadingInfo info = new KVHTMLHeadingInfo();
            info.minParaLen = MinParaLen;
            info.maxParaLen = MaxParaLen;
            info.fontSizeMin = FontSizeMin;
            info.fontSizeMax = FontSizeMax;
            info.bMustBeBold = MustBeBold;
            info.bMustBeItalic = MustBeItalic;
            info.bMustBeUnderlined = MustBeUnderlined;
            info.bNonZeroIndent = NonZeroIndent;
            info.bNoTabs = NoTabs;
            info.bNoMultiSpaces = NoMultiSpaces;
            info.mSpaceBefore = SpaceBefore;
            info.mSpaceAfter = SpaceAfter;
            return info;
        }
    }
}
