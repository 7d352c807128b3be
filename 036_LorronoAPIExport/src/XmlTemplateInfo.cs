// Own type of Lorrono.API.Export, written from its callers (ProcessIniFile, the conversion calls).
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>XML template strings wrapped around the converted document and its blocks.</summary>
    public class XmlTemplateInfo
    {
        public string MainTop { get; set; }
        public string MainBottom { get; set; }
        public int BlockSize { get; set; }
        public string ChunkTemplate { get; set; }
        public string EndBlock { get; set; }
        public string FirstH1End { get; set; }
        public string FirstH1Start { get; set; }
        public string H2XML { get; set; }
        public string H3XML { get; set; }
        public string H4XML { get; set; }
        public string H5XML { get; set; }
        public string H6XML { get; set; }
        public bool HardPageMakesNewBlock { get; set; }
        public string LastH1End { get; set; }
        public string LastH1Start { get; set; }
        public string MiddleH1End { get; set; }
        public string MiddleH1Start { get; set; }
        public bool PutBlocksInSeparateFiles { get; set; }
        public string StartBlock { get; set; }
        public string TOCH1 { get; set; }
        public string TOCH1End { get; set; }
        public string TOCH1LeafNode { get; set; }
        public string TOCH1Start { get; set; }
        public string TOCH2 { get; set; }
        public string TOCH2End { get; set; }
        public string TOCH2LeafNode { get; set; }
        public string TOCH2Start { get; set; }
        public string TOCH3 { get; set; }
        public string TOCH3End { get; set; }
        public string TOCH3LeafNode { get; set; }
        public string TOCH3Start { get; set; }
        public string TOCH4 { get; set; }
        public string TOCH4End { get; set; }
        public string TOCH4LeafNode { get; set; }
        public string TOCH4Start { get; set; }
        public string TOCH5 { get; set; }
        public string TOCH5End { get; set; }
        public string TOCH5LeafNode { get; set; }
        public string TOCH5Start { get; set; }
        public string TOCH6 { get; set; }
        public string TOCH6End { get; set; }
        public string TOCH6LeafNode { get; set; }
        public string TOCH6Start { get; set; }
        public string UserSummary { get; set; }
        public string XEndBlock { get; set; }
        public string XFile { get; set; }
        public string XStartBlock { get; set; }

        /// <summary>Copies the settings into the record the engine reads. Strings travel as UTF-8 pointers.</summary>
        internal KVXMLTemplate ToKVXMLTemplate()
        {
            KVXMLTemplate rec = new KVXMLTemplate();
            rec.MainTop = MainTop;
            rec.MainBottom = MainBottom;
            rec.BlockSize = BlockSize;
            rec.ChunkTemplate = ChunkTemplate;
            rec.EndBlock = EndBlock;
            rec.FirstH1End = FirstH1End;
            rec.FirstH1Start = FirstH1Start;
            rec.H2XML = H2XML;
            rec.H3XML = H3XML;
            rec.H4XML = H4XML;
            rec.H5XML = H5XML;
            rec.H6XML = H6XML;
            rec.HardPageMakesNewBlock = HardPageMakesNewBlock;
            rec.LastH1End = LastH1End;
            rec.LastH1Start = LastH1Start;
            rec.MiddleH1End = MiddleH1End;
            rec.MiddleH1Start = MiddleH1Start;
            rec.PutBlocksInSeparateFiles = PutBlocksInSeparateFiles;
            rec.StartBlock = StartBlock;
            rec.TOCH1 = TOCH1;
            rec.TOCH1End = TOCH1End;
            rec.TOCH1LeafNode = TOCH1LeafNode;
            rec.TOCH1Start = TOCH1Start;
            rec.TOCH2 = TOCH2;
            rec.TOCH2End = TOCH2End;
            rec.TOCH2LeafNode = TOCH2LeafNode;
            rec.TOCH2Start = TOCH2Start;
            rec.TOCH3 = TOCH3;
            rec.TOCH3End = TOCH3End;
            rec.TOCH3LeafNode = TOCH3LeafNode;
            rec.TOCH3Start = TOCH3Start;
            rec.TOCH4 = TOCH4;
            rec.TOCH4End = TOCH4End;
            rec.TOCH4LeafNode = TOCH4LeafNode;
            rec.TOCH4Start = TOCH4Start;
            rec.TOCH5 = TOCH5;
            rec.TOCH5End = TOCH5End;
            rec.TOCH5LeafNode = TOCH5LeafNode;
            rec.TOCH5Start = TOCH5Start;
            rec.TOCH6 = TOCH6;
            rec.TOCH6End = TOCH6End;
            rec.TOCH6LeafNode = TOCH6LeafNode;
            rec.TOCH6Start = TOCH6Start;
            rec.UserSummary = UserSummary;
            rec.XEndBlock = XEndBlock;
            rec.XFile = XFile;
            rec.XStartBlock = XStartBlock;
            return rec;
        }
    }
}
