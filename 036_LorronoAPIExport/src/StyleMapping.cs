// Own type of Lorrono.API.Export, written from its callers (StyleMapping property, ProcessIniFile, PrepareStyleMappings).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Maps a named document style to the markup written around text in that style.
    /// </summary>
    public class StyleMapping
    {
        /// <summary>Processing flags of a mapping (one bit each; DEFAULT is none).</summary>
        public enum KVSTYLEVALUE
        {
            KVSTYLEVALUE_DEFAULT = 0,
            KVSTYLEVALUE_PRE = 1,
            KVSTYLEVALUE_HEADING1 = 2,
            KVSTYLEVALUE_HEADING2 = 4,
            KVSTYLEVALUE_HEADING3 = 8,
            KVSTYLEVALUE_HEADING4 = 16,
            KVSTYLEVALUE_HEADING5 = 32,
            KVSTYLEVALUE_HEADING6 = 64,
            KVSTYLEVALUE_ORDERLIST = 128,
            KVSTYLEVALUE_UNORDEREDLIST = 256,
            KVSTYLEVALUE_DELETECONTENT = 512,
            KVSTYLEVALUE_ONCONSECUTIVEPARAGRAPHS = 1024,
            KVSTYLEVALUE_REDACT = 2048
        }

        public string StyleName { get; set; }
        public string MarkupStart { get; set; }
        public string MarkupEnd { get; set; }
        public int ProcessFlag { get; set; }

        /// <summary>
        /// The native form: each string encoded (UTF-8 when encoding is null) into HGlobal memory
        /// with its byte length. FreeKVStyle releases it.
        /// </summary>
        internal KVStyle ToKVStyle(Encoding encoding)
        {
            Encoding enc = encoding ?? new UTF8Encoding(false);
            KVStyle style = new KVStyle();
            style.StyleName = ToKVSTR(StyleName, enc);
            style.MarkupStart = ToKVSTR(MarkupStart, enc);
            style.MarkupEnd = ToKVSTR(MarkupEnd, enc);
            style.dwFlags = (uint)ProcessFlag;
            return style;
        }

        internal static void FreeKVStyle(KVStyle style)
        {
            FreeKVSTR(style.StyleName);
            FreeKVSTR(style.MarkupStart);
            FreeKVSTR(style.MarkupEnd);
        }

        private static KVSTR ToKVSTR(string s, Encoding enc)
        {
            KVSTR kvs = new KVSTR();
            if (s != null)
            {
                byte[] bytes = enc.GetBytes(s);
                kvs.pcString = Marshal.AllocHGlobal(bytes.Length + 1);
                Marshal.Copy(bytes, 0, kvs.pcString, bytes.Length);
                Marshal.WriteByte(kvs.pcString, bytes.Length, 0);
                kvs.cbString = bytes.Length;
            }
            return kvs;
        }

        private static void FreeKVSTR(KVSTR kvs)
        {
            if (kvs.pcString != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(kvs.pcString);
            }
        }
    }
}
