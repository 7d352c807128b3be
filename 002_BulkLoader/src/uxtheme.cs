using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  public class uxtheme
    {        
        /// <summary>
        /// Both rectangles are passed by ref as System.Drawing.Rectangle, whose four int fields
        /// stand in for the native rectangle.
        /// </summary>
        [DllImport("uxtheme.dll")]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref Rectangle pRect, ref Rectangle pClipRect);
   
        [DllImport("uxtheme.dll")]
        public static extern IntPtr GetWindowTheme(IntPtr hWnd);
    }
}
