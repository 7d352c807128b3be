// Own type of Lorrono.API.Export, written from its caller (Extract.ExtractGetMainFileInfo).
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// The opened document as a whole: its format and how many sub-files it holds. Filled from the
    /// engine's record as it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ExtractMainFileInfo
    {
        internal int numSubFiles;
        internal uint infoFlag;
        internal DocFormatInfo docInfo = new DocFormatInfo();

        public int NumSubFiles
        {
            get { return numSubFiles; }
        }

        public uint InfoFlag
        {
            get { return infoFlag; }
        }

        public DocFormatInfo DocFormatInfo
        {
            get { return docInfo; }
        }
    }
}
