// Own type of Lorrono.API.Export, written from its callers (Extract, ExtractSubFileExtractInfo).
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Format of a document or sub-file as the engine detected it. The fields are the native
    /// record (embedded in the extract records), read back as they are.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DocFormatInfo
    {
        internal int eClass;
        internal int eFormat;
        internal int lVersion;

        public DocumentClass DocClass
        {
            get { return (DocumentClass)eClass; }
        }

        public DocumentFormat DocFormat
        {
            get { return (DocumentFormat)eFormat; }
        }

        public int Version
        {
            get { return lVersion; }
        }
    }
}
