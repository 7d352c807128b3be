/*
 * Win32 interop declarations for shell icons, handle cleanup, window lookup and WM_COPYDATA
 * messaging, plus a helper that fetches the icon of a file type. GetFileIcon asks SHGetFileInfo
 * for an icon by extension alone, using USEFILEATTRIBUTES so no real file has to exist. It clones
 * the result into a managed Icon and then frees the native handle. The remaining static helpers
 * forward to DestroyIcon and CloseHandle and discard their results. The private constructor and
 * the lack of instance members leave the class as a holder of statics.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;


namespace WSExpressSearch
{
    public class Shell32
    {
        private Shell32()
        {
        }

        /// <summary>
        /// Sequential layout mirrors the native struct sent with WM_COPYDATA: lpData points to a
        /// block of cbData bytes, and dwData carries an extra value chosen by the sender.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT 
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }


        public enum FILE_ATTRIBUTE : uint
        {
            DIRECTORY = 0x00000010,
            NORMAL = 0x00000080
        }

        /// <summary>
        /// The possible flags for the SHGetFileInfo
        /// </summary>
        public enum SHGFI : uint
        {
            /// <summary>get icon</summary>
            ICON = 0x000000100,

            /// <summary>put a link overlay on icon</summary>
            LINKOVERLAY = 0x000008000,    
            
            /// <summary>show icon in selected state</summary>
            SELECTED = 0x000010000,  
            
            /// <summary>get large icon</summary>
            LARGEICON = 0x000000000,  
            
            /// <summary>get small icon</summary>
            SMALLICON = 0x000000001,

            /// <summary>get open icon</summary>
            OPENICON = 0x000000002,         

            /// <summary>get shell size icon</summary>
            SHELLICONSIZE = 0x000000004,    

            /// <summary>use the passed file attributes</summary>
            USEFILEATTRIBUTES = 0x000000010, 

            /// <summary>Name will be filled</summary>
            TYPENAME = 0x000000400,          

            /// <summary>pszPath is a pidl</summary>
            PIDL = 0x000000008,                

            /// <summary>return exe type</summary>
            EXETYPE = 0x000002000,           

            /// <summary>SysIconIndex will be filled</summary>
            SYSICONINDEX = 0x000004000,     
        }


        /// <summary>
        /// Fixed buffer sizes set the marshalled size that GetFileIcon passes as cbFileInfo through
        /// Marshal.SizeOf. CharSet.Auto picks the string encoding used for both text fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public const int NAMESIZE = 80;
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };
        public const int MAX_PATH = 256;

        /// <summary>
        /// Message id for SendMessage whose lParam points to a COPYDATASTRUCT.
        /// </summary>
        public const uint WM_COPYDATA = 0x004A;

        [DllImport("Shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath,
                        FILE_ATTRIBUTE dwFileAttributes,
                        ref SHFILEINFO psfi,
                        uint cbFileInfo,
                        SHGFI uFlags);
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Maps the Kernel32 CloseHandle export under the managed name DestroyHandle.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        public static extern int DestroyHandle(IntPtr handle);


        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);


        //This will always retrieve the icon from the registry and if it finds it, doesn`t hit the disk.
        public static Icon GetFileIcon(string extension, bool smallIcon, bool linkOverlay)
        {
            SHFILEINFO shfi = new SHFILEINFO();
            SHGFI flags = SHGFI.ICON |
                    SHGFI.USEFILEATTRIBUTES;
            if (linkOverlay)
            {
                flags |= SHGFI.LINKOVERLAY;
            }

            // LARGEICON is zero, so the else branch leaves the flags unchanged and a large icon is
            // simply the result of not setting SMALLICON.
            if (smallIcon)
            {
                flags |= SHGFI.SMALLICON;
            }
            else
            {
                flags |= SHGFI.LARGEICON;
            }
            // A bare extension gains a leading dot, so "txt" becomes ".txt". Any text that already
            // contains a dot, such as "report.txt", is passed unchanged. A null extension throws
            // here.
            if (-1 == extension.IndexOf('.'))
                extension = "." + extension;

            // The return value is ignored, and the result is read only from shfi.hIcon.
            SHGetFileInfo(extension, FILE_ATTRIBUTE.NORMAL, ref shfi, (uint)Marshal.SizeOf(shfi), flags);
            // Cloning first means the returned Icon does not depend on the native handle freed on
            // the next line. The caller owns and disposes the clone.
            Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
            Shell32.DestroyIcon(shfi.hIcon);

            return icon;
        }


        /// <summary>
        /// Public wrapper for releasing an icon handle that was obtained elsewhere; the native
        /// result is dropped.
        /// </summary>
        public static void DestroyIconHandle(IntPtr hICon)
        {
            DestroyIcon(hICon);
        }

        /// <summary>
        /// Wrapper over CloseHandle; the result and last error are not checked.
        /// </summary>
        public static void DestroyHandles(IntPtr handle)
        {
            DestroyHandle(handle);
        }
    }
}
