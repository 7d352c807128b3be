// Own type of Lorrono.API.Export, written from its callers (HtmlExport TOCOptionInfo, ProcessIniFile).
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>Table-of-contents options: how headings are found, levels 1 to 6 (index 0 to 5).</summary>
    public class HtmlTOCOptionInfo
    {
        internal const int HeadingLevels = 6;

        private HtmlHeadingInfo[] m_headings = new HtmlHeadingInfo[HeadingLevels];

        public HeadingCreateOptions HeadingCreateType { get; set; }
        public bool AllowHeadingsInTables { get; set; }

        /// <summary>The heading description of a level, or null when none is set.</summary>
        public HtmlHeadingInfo GetHtmlHeadingInfo(int index)
        {
            return m_headings[index];
        }

        /// <summary>Sets (or with null, clears) the heading description of a level.</summary>
        public void SetHtmlHeadingInfo(HtmlHeadingInfo info, int index)
        {
            m_headings[index] = info;
        }

        /// <summary>The native form; each set level is copied into its own HGlobal block.</summary>
        internal KVHTMLTOCOptions ToKVHTMLTOCOptions()
        {
            KVHTMLTOCOptions opts = new KVHTMLTOCOptions();
            opts.eHeadingCreateType = (int)HeadingCreateType;
            opts.bAllowHeadingsInTables = AllowHeadingsInTables;
            for (int i = 0; i < HeadingLevels; i++)
            {
                if (m_headings[i] != null)
                {
                    KVHTMLHeadingInfo info = m_headings[i].ToKVHTMLHeadingInfo();
                    opts.pHeadingInfo[i] = Marshal.AllocHGlobal(Marshal.SizeOf(info));
                    Marshal.StructureToPtr(info, opts.pHeadingInfo[i], false);
                }
            }
            return opts;
        }

        /// <summary>Releases the heading blocks ToKVHTMLTOCOptions allocated.</summary>
        internal static void FreeKVHTMLTOCOptions(KVHTMLTOCOptions opts)
        {
            if (opts == null)
            {
                return;
            }
            for (int i = 0; i < opts.pHeadingInfo.Length; i++)
            {
                if (opts.pHeadingInfo[i] != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(opts.pHeadingInfo[i]);
                    opts.pHeadingInfo[i] = IntPtr.Zero;
                }
            }
        }
    }
}
