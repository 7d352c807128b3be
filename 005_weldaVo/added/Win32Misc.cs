// Small declarations the add-in's files name: Win32 message numbers and
// shell calls, log-level and option names of other versions of the add-in, and helpers of the filing pane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;

namespace EMMPanel
{
    internal static class _Win32
    {
        public const int WM_DESTROY = 0x0002;
        public const int WM_MOVE = 0x0003;
        public const int WM_SIZE = 0x0005;
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_SETFOCUS = 0x0007;
        public const int WM_ENABLE = 0x000A;
        public const int WM_PAINT = 0x000F;
        public const int WM_CLOSE = 0x0010;
        public const int WM_ERASEBKGND = 0x0014;
        public const int WM_SETTINGCHANGE = 0x001A;
        public const int WM_MOUSEACTIVATE = 0x0021;
        public const int WM_WINDOWPOSCHANGED = 0x0047;
        public const int WM_NCDESTROY = 0x0082;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_NCPAINT = 0x0085;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_PARENTNOTIFY = 0x0210;
        public const int WM_MOVING = 0x0216;
        public const int WM_ENTERSIZEMOVE = 0x0231;
        public const int WM_EXITSIZEMOVE = 0x0232;
    }

    /// <summary>The colours of Outlook's theme the filing pane takes.</summary>
    internal static class OutlookThemes
    {
        public static Color OutlookThemeColor
        {
            get { return SystemColors.Control; }
        }
    }
}

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>Log levels as the send-and-file dialog's other version names them.</summary>
    public static class OUT
    {
        public const int BAD = (int)LogType.Error;
        public const int MED = (int)LogType.Info;
    }

    /// <summary>What a filing-location entry shows: the full folder path or the workspace name.</summary>
    public enum LOC
    {
        LOC_FULLPATH = 0,
        LOC_WORKSPACENAME = 1,
    }

    /// <summary>Bits of the filing options a custom action carries.</summary>
    [Flags]
    public enum CustomActionOption
    {
        MOVE = 1,
        FILE_AS_PRIVATE = 2,
        PRINT = 4,
        FORCE_REVIEW = 8,
    }

    /// <summary>The filing indicator a message carries (the icon Outlook shows for it).</summary>
    public enum WSEM_FILING_INDICATORS
    {
        WEFI_NONE = 0,
        WEFI_QUEUED = 1,
        WEFI_FILED = 2,
        WEFI_ERROR = 3,
    }

    /// <summary>Command status names of other versions of the command host.</summary>
    public static class CmdStatus
    {
        public const int CmdSTEnabled = (int)Com.Jaldenex.Worksite.iManExt.CommandStatus.nrActiveCommand;
        public const int eIManCmdEnabled = (int)Com.Jaldenex.Worksite.iManExt.CommandStatus.nrActiveCommand;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    internal static class Win32
    {
        public const uint SHGFI_ICON = 0x000000100;
        public const uint SHGFI_SMALLICON = 0x000000001;

        [Flags]
        public enum SHGFI : uint
        {
            SHGFI_SMALLICON = 0x000000001,
            SHGFI_ICON = 0x000000100,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }

    /// <summary>AxHost's conversion of an image to the OLE picture the ribbon and command bars take.</summary>
    internal class AxHost2 : AxHost
    {
        private AxHost2() : base(null) { }

        public static stdole.IPictureDisp Convert(Image image)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }

    /// <summary>Visual styles for the dialogs created in the scope (WinForms has them on once EnableVisualStyles ran).</summary>
    internal sealed class EnableThemingInScope : IDisposable
    {
        public EnableThemingInScope(bool enable)
        {
            if (enable && !Application.RenderWithVisualStyles)
                Application.EnableVisualStyles();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Orders the folder mappings to watch: the most recently synchronised first.</summary>
    internal class FilingFolderSorter
    {
        private readonly List<IEMFolderMapping> m_list = new List<IEMFolderMapping>();

        public FilingFolderSorter(IEnumerable folderMappings)
        {
            foreach (IEMFolderMapping mapping in folderMappings)
                m_list.Add(mapping);
        }

        public List<IEMFolderMapping> GetSortedList()
        {
            List<IEMFolderMapping> sorted = new List<IEMFolderMapping>(m_list);
            sorted.Sort((a, b) => b.LastSync.CompareTo(a.LastSync));
            return sorted;
        }
    }
}

namespace DalvaVel
{
    /// <summary>A window on the path from Outlook's main window to the filing task pane: class name and title.</summary>
    internal class ClassNameWindowTitleMapping
    {
        public ClassNameWindowTitleMapping(string className, string windowTitle)
        {
            ClassName = className;
            WindowTitle = windowTitle;
        }

        public string ClassName { get; private set; }
        public string WindowTitle { get; private set; }
    }

    /// <summary>Orders a mail's attachments by display name.</summary>
    internal class comparerClass : IComparer
    {
        public int Compare(object x, object y)
        {
            return string.Compare(NameOf(x), NameOf(y), StringComparison.CurrentCultureIgnoreCase);
        }

        private static string NameOf(object attachment)
        {
            Microsoft.Office.Interop.Outlook.Attachment a = attachment as Microsoft.Office.Interop.Outlook.Attachment;
            return a != null ? a.DisplayName : Convert.ToString(attachment);
        }
    }

    /// <summary>Log levels as the pane's other versions name them (each a LogType of the add-in's log).</summary>
    public static class iManLogLevel
    {
        public const int iManLogFatal = (int)weldaVo.Worksite.Common.EmailAssist.LogType.Error;
        public const int iManLogAlways = (int)weldaVo.Worksite.Common.EmailAssist.LogType.Error1;
        public const int iManLogTrace = (int)weldaVo.Worksite.Common.EmailAssist.LogType.Verbose;
    }

    public static class imProfLogMgrObj
    {
        public static class imProfMessageStatusCodes
        {
            public const int IM_PROF_ERROR = (int)weldaVo.Worksite.Common.EmailAssist.LogType.Error;
            public const int IM_PROF_DEBUG = (int)weldaVo.Worksite.Common.EmailAssist.LogType.Verbose;
        }
    }
}

namespace DalvaVel
{
    /// <summary>Log levels of the pane's other version (each a LogType of the add-in's log).</summary>
    internal static class Log
    {
        internal enum DiagnosticLevel : short
        {
            LogTypeError = weldaVo.Worksite.Common.EmailAssist.LogType.Error1,
            LogTypeInfo = weldaVo.Worksite.Common.EmailAssist.LogType.Info,
        }
    }
}
