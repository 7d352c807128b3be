// Window enumeration the add-in uses to find Outlook's and its own native windows:
// EnumWindows lists top-level windows or finds one below a parent by class and caption; WindowInfo is what to find.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>A window to find (Class and Caption; empty matches any) and, once found, its Handle.</summary>
    public class WindowInfo
    {
        public IntPtr Handle;
        public string Class;
        public string Caption;

        public WindowInfo(IntPtr handle, string className, string caption)
        {
            Handle = handle;
            Class = className;
            Caption = caption;
        }
    }

    public class EnumWindowsItem
    {
        public IntPtr Handle { get; private set; }
        public string ClassName { get; private set; }
        public string Text { get; private set; }

        internal EnumWindowsItem(IntPtr handle, string className, string text)
        {
            Handle = handle;
            ClassName = className;
            Text = text;
        }
    }

    public class EnumWindows
    {
        /// <summary>Handles of the filing-pane windows the add-in made; a window removes itself when it closes.</summary>
        public static List<IntPtr> windowHanleList = new List<IntPtr>();

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        private static extern bool NativeEnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        public List<EnumWindowsItem> Items { get; private set; } = new List<EnumWindowsItem>();

        /// <summary>Fills Items with the top-level windows.</summary>
        public void GetWindows()
        {
            Items.Clear();
            NativeEnumWindows(delegate (IntPtr hWnd, IntPtr lParam)
            {
                Items.Add(new EnumWindowsItem(hWnd, ClassOf(hWnd), TextOf(hWnd)));
                return true;
            }, IntPtr.Zero);
        }

        /// <summary>
        /// Finds the first window below parent (a top-level window when parent is zero) whose class and caption match
        /// info's; sets info.Handle to it, or to zero when there is none.
        /// </summary>
        public void FindWindow(IntPtr parent, ref WindowInfo info)
        {
            WindowInfo target = info;
            IntPtr found = IntPtr.Zero;
            EnumWindowsProc proc = delegate (IntPtr hWnd, IntPtr lParam)
            {
                if ((string.IsNullOrEmpty(target.Class) || string.Equals(ClassOf(hWnd), target.Class, StringComparison.OrdinalIgnoreCase))
                    && (string.IsNullOrEmpty(target.Caption) || TextOf(hWnd) == target.Caption))
                {
                    found = hWnd;
                    return false;
                }
                return true;
            };
            if (parent == IntPtr.Zero)
                NativeEnumWindows(proc, IntPtr.Zero);
            else
                EnumChildWindows(parent, proc, IntPtr.Zero);
            info.Handle = found;
        }

        private static string ClassOf(IntPtr hWnd)
        {
            StringBuilder sb = new StringBuilder(256);
            UnManagedMethods.GetClassName(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }

        private static string TextOf(IntPtr hWnd)
        {
            StringBuilder sb = new StringBuilder(512);
            UnManagedMethods.GetWindowText(hWnd, sb, sb.Capacity);
            return sb.ToString();
        }
    }
}
