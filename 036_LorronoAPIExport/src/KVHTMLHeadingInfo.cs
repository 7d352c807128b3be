/*
 * Sequential-layout record for HTML output that holds paragraph length and font size ranges, bold,
 * italic, underline, indent, tab and space requirements, and spacing before and after.
 */
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct KVHTMLHeadingInfo
	{
		internal int minParaLen;
		internal int maxParaLen;
		internal int fontSizeMin;
		internal int fontSizeMax;
		/// <summary>
		/// Each bool here is marshalled as one byte instead of the default four-byte Win32 BOOL, so
		/// the native field offsets line up.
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
		internal int mSpaceBefore;
		internal int mSpaceAfter;
	}
}
