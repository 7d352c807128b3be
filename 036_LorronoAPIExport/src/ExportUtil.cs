// Own type of Lorrono.API.Export, written from its callers (style mappings, extracted metadata).
using System.Text;

namespace Lorrono.API.Export
{
    internal static class ExportUtil
    {
        /// <summary>
        /// The .NET encoding of an engine character set. bigEndian picks the byte order of
        /// KVCS_UNICODE; an unknown character set is taken as UTF-8, the engine's own default.
        /// </summary>
        internal static Encoding KeyviewToDotNetEncoding(Charset charset, bool bigEndian = false)
        {
            switch (charset)
            {
                case Charset.KVCS_ASCII:
                    return Encoding.ASCII;
                case Charset.KVCS_1252:
                    return Encoding.GetEncoding(1252);
                case Charset.KVCS_UNICODE:
                    return bigEndian ? Encoding.BigEndianUnicode : Encoding.Unicode;
                default:
                    return new UTF8Encoding(false);
            }
        }
    }
}
