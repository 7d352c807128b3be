// Native record of Lorrono.API.Export; field order is the order the engine (stubs/ExportEngine) reads.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    [StructLayout(LayoutKind.Sequential)]
    internal class KVHTMLTemplateEx
    {
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MainTop;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MainBottom;
        internal int BlockSize;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string ChunkTemplate;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string EndBlock;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string FirstH1End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string FirstH1Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string H2HTML;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string H3HTML;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string H4HTML;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string H5HTML;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string H6HTML;
        internal bool HardPageMakesNewBlock;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string LastH1End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string LastH1Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MiddleH1End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string MiddleH1Start;
        internal bool PutBlocksInSeparateFiles;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string StartBlock;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH1;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH1End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH1LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH1Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH2;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH2End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH2LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH2Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH3;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH3End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH3LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH3Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH4;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH4End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH4LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH4Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH5;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH5End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH5LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH5Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH6;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH6End;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH6LeafNode;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TOCH6Start;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string TableHTML;
        internal bool TableHTMLForSpreadsheetOnly;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string UserSummary;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string XEndBlock;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string XFile;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string XStartBlock;
    }
}
