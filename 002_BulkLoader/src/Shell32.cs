using System;
using System.Runtime.InteropServices;

namespace BulkLoader
{
  /// <summary>
  /// Static-only holder for shell icon lookups; the private constructor below stops instances.
  /// </summary>
  public class Shell32
  {
    public const int MAX_PATH = 260;

    /// <summary>
    /// Field order and fixed string sizes must match the native layout, since Marshal.SizeOf(info)
    /// is passed as the buffer size.
    /// </summary>
    public struct SHFILEINFO
    {
      public const int NAMESIZE = 80;
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs( UnmanagedType.ByValTStr, SizeConst = MAX_PATH )]
      public string szDisplayName;
      [MarshalAs( UnmanagedType.ByValTStr, SizeConst = NAMESIZE )]
      public string szTypeName;
    };

    public enum FILE_ATTRIBUTE : uint
    {
      DIRECTORY = 0x00000010,
      NORMAL = 0x00000080,
    }

    public enum SHGFI : uint
    {
      ICON        = 0x000000100,     // get icon
      LINKOVERLAY = 0x000008000,     // put a link overlay on icon
      SELECTED    = 0x000010000,     // show icon in selected state
      /// <summary>
      /// Zero, so OR-ing it in changes nothing; large is what the call returns when SMALLICON is
      /// absent.
      /// </summary>
      LARGEICON   = 0x000000000,     // get large icon
      SMALLICON   = 0x000000001,     // get small icon
      OPENICON    = 0x000000002,     // get open icon
      SHELLICONSIZE = 0x000000004,     // get shell size icon
      /// <summary>
      /// With this flag the shell does not touch the disk, so a bare extension such as ".pdf" is
      /// enough.
      /// </summary>
      USEFILEATTRIBUTES = 0x000000010,    // use passed dwFileAttribute
      TYPENAME    = 0x000000400,     // get type name
      PIDL        = 8,        // pszPath is a pidl
      EXETYPE     = 0x000002000,     // return exe type
      SYSICONINDEX = 0x000004000,     // get system icon index
    }

    [DllImport("Shell32.dll")]
    public  static extern IntPtr SHGetFileInfo(
        string pszPath,
        FILE_ATTRIBUTE dwFileAttributes,
        ref SHFILEINFO psfi,
        uint cbFileInfo,
        SHGFI uFlags
    );

    // Return icon from filename or extension.
    public static System.Drawing.Icon GetFileIcon( string extension, bool smallIcon, bool linkOverlay)
    {
      Shell32.SHFILEINFO info = new Shell32.SHFILEINFO();
      Shell32.SHGFI flags = Shell32.SHGFI.USEFILEATTRIBUTES | Shell32.SHGFI.ICON;

      if (linkOverlay)
      {
        flags |= Shell32.SHGFI.LINKOVERLAY;
      }

      if(smallIcon)
      {
        flags |= SHGFI.SMALLICON;
      }
      else
      {
        flags |= SHGFI.LARGEICON;
      }

      if(extension.IndexOf('.') == -1)
      {
        extension = "." + extension;
      }

      // The return value is not checked; on failure info.hIcon stays IntPtr.Zero from the new
      // struct.
      Shell32.SHGetFileInfo(
        extension,
        Shell32.FILE_ATTRIBUTE.NORMAL,
        ref info,
        (uint) Marshal.SizeOf(info),
        flags
      );

      // Clone gives a managed copy so the native handle can be destroyed right after; FromHandle
      // alone would leave the icon tied to that handle.
      System.Drawing.Icon icon = (System.Drawing.Icon) System.Drawing.Icon.FromHandle(info.hIcon).Clone();
      // The shell hands ownership of hIcon to the caller, so it must be released here once copied.
      BulkLoader.User32.DestroyIcon( info.hIcon ); // Cleanup

      return icon;
    }
    private Shell32(){}
  }
}
