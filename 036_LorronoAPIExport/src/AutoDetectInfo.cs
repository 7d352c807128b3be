// Own type of Lorrono.API.Export, written from its callers (GetAutoDetectInfo of HtmlExport and XmlExport).
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// What the engine found out about the input by looking at it. Passed to the engine as an [Out]
    /// record, so the fields are the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class AutoDetectInfo
    {
        internal int eClass;
        internal int eFormat;
        internal int lVersion;
        internal uint ulAttributes;

        /// <summary>ulAttributes bit: the input is text the engine can convert.</summary>
        internal const uint KVAttr_Convertible = 0x1;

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

        /// <summary>True when the engine can convert the input to HTML or XML.</summary>
        public bool IsConvertible
        {
            get { return (ulAttributes & KVAttr_Convertible) == KVAttr_Convertible; }
        }
    }
}
