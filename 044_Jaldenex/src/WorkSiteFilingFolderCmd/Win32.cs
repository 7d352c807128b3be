/*
 * Declares interop shapes for native Win32 calls: three structs with sequential layout and 4-byte
 * packing, so fields stay in declared order, plus a [Flags] enum of extended window style bits.
 */
using System;
using System.Runtime.InteropServices;

namespace WorkSiteFilingFolderCmd
{
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=4)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// cbSize must hold the marshalled size of this struct. With Pack=4 that is 20 bytes in a
    /// 32-bit process (five 4-byte fields) and 24 in a 64-bit one, where hwnd takes 8 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FLASHWINFO
    {
        public int cbSize;			/* size of struct */
        public IntPtr hwnd;			/* target hWnd */
        public int dwFlags;			/* flags */
        public int uCount;			/* flash count */
        public int dwTimeout;		/* rate in ms */
    }

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    /// <summary>
    /// [Flags] lets these bits be OR-combined, for example WS_EX_TOPMOST | WS_EX_TOOLWINDOW = 0x88.
    /// </summary>
    [Flags]
    public enum ExtendedWindowStyleFlags
    {
        WS_EX_DLGMODALFRAME = 0x00000001,
        WS_EX_NOPARENTNOTIFY = 0x00000004,
        WS_EX_TOPMOST = 0x00000008,
        WS_EX_ACCEPTFILES = 0x00000010,
        WS_EX_TRANSPARENT = 0x00000020,

        WS_EX_MDICHILD = 0x00000040,
        WS_EX_TOOLWINDOW = 0x00000080,
        WS_EX_WINDOWEDGE = 0x00000100,
        WS_EX_CLIENTEDGE = 0x00000200,
        WS_EX_CONTEXTHELP = 0x00000400,

        WS_EX_RIGHT = 0x00001000,
        /// <summary>
        /// The zero-valued members are defaults meaning "bit not set". Combining them changes
        /// nothing, and a HasFlag test against them is always true.
        /// </summary>
        WS_EX_LEFT = 0x00000000,
        WS_EX_RTLREADING = 0x00002000,
        WS_EX_LTRREADING = 0x00000000,
        WS_EX_LEFTSCROLLBAR = 0x00004000,
        WS_EX_RIGHTSCROLLBAR = 0x00000000,

        WS_EX_CONTROLPARENT = 0x00010000,
        WS_EX_STATICEDGE = 0x00020000,
        WS_EX_APPWINDOW = 0x00040000,

        WS_EX_LAYERED = 0x00080000,

        WS_EX_NOINHERITLAYOUT = 0x00100000, // Disable inheritence of mirroring by children
        WS_EX_LAYOUTRTL = 0x00400000, // Right to left mirroring

        WS_EX_COMPOSITED = 0x02000000,
        WS_EX_NOACTIVATE = 0x08000000
    }
}
