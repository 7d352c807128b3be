// Own type of Lorrono.API.Export, written from its callers (HtmlExport.Highlight).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Words to highlight in the HTML output and the markup written around each occurrence.
    /// </summary>
    public class HtmlHighlight
    {
        public string[] Terms { get; set; }
        public string MarkupStart { get; set; }
        public string MarkupEnd { get; set; }

        /// <summary>
        /// The native form: the terms as an array of UTF-8 string pointers in HGlobal memory,
        /// released by FreeKVHTMLHighlight.
        /// </summary>
        internal KVHTMLHighlight ToKVHTMLHighlight()
        {
            KVHTMLHighlight hl = new KVHTMLHighlight();
            UTF8StringMarshaler m = new UTF8StringMarshaler();
            int n = (Terms == null) ? 0 : Terms.Length;
            hl.nTerms = n;
            if (n > 0)
            {
                hl.ppTerms = Marshal.AllocHGlobal(IntPtr.Size * n);
                for (int i = 0; i < n; i++)
                {
                    Marshal.WriteIntPtr(hl.ppTerms, i * IntPtr.Size, m.MarshalManagedToNative(Terms[i]));
                }
            }
            hl.pszMarkupStart = MarkupStart;
            hl.pszMarkupEnd = MarkupEnd;
            return hl;
        }

        internal static void FreeKVHTMLHighlight(KVHTMLHighlight hl)
        {
            if (hl.ppTerms != IntPtr.Zero)
            {
                for (int i = 0; i < hl.nTerms; i++)
                {
                    IntPtr p = Marshal.ReadIntPtr(hl.ppTerms, i * IntPtr.Size);
                    if (p != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(p);
                    }
                }
                Marshal.FreeHGlobal(hl.ppTerms);
                hl.ppTerms = IntPtr.Zero;
            }
        }
    }

    /// <summary>Native record of HtmlHighlight; layout shared with stubs/ExportEngine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVHTMLHighlight
    {
        internal int nTerms;
        internal IntPtr ppTerms;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string pszMarkupStart;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string pszMarkupEnd;
    }
}
