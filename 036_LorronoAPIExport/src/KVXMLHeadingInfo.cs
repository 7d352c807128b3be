/*
 * Sequential-layout record for XML output that holds paragraph length and font size ranges, bold,
 * italic, underline, indent, tab and space requirements, and spacing before and after.
 */
using System.Runtime.InteropServices;
namespace Lorrono.API.Export
{
  [StructLayout(LayoutKind.Sequential)]
  internal struct KVXMLHeadingInfo
  {
    internal int minParaLen;
    internal int maxParaLen;
    internal int fontSizeMin;
    internal int fontSizeMax;
    /// <summary>
    /// Each bool here is marshalled as one byte instead of the default four-byte Win32 BOOL, so the
    /// layout matches the native struct.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    internal bool bMustBeBold;
    [MarshalAs(UnmanagedType.I1)]
    internal bool bMustBeItalic;
    [MarshalAs(UnmanagedType.I1)]
    internal bool bMustBeUnderlined;
    [MarshalAs(UnmanagedType.I1)]
    internal bool bNonZeroIndent;
    [MarshalAs(UnmanagedType.I1)]
    internal bool bNoTabs;
    [MarshalAs(UnmanagedType.I1)]
    internal bool bNoMultiSpaces;
    internal int nSpaceBefore;
    internal int nSpaceAfter;
  }
}
