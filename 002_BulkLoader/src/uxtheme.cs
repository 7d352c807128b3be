using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  public class uxtheme
    {        
        /// <summary>
        /// The native rectangle: left, top, right and bottom edges.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Both rectangles are passed by ref as RECT, edges rather than position and size.
        /// </summary>
        [DllImport("uxtheme.dll")]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref RECT pClipRect);
   
        [DllImport("uxtheme.dll")]
        public static extern IntPtr GetWindowTheme(IntPtr hWnd);
    }
}
