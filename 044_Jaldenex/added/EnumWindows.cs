// The window enumerator GetAppModeEx uses to find the DMS client's offline window
// (user32 EnumWindows / GetClassName / GetWindowText). Where user32 is absent (Mono on Linux) FindWindow throws,
// which GetAppModeEx catches.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WorkSiteFilingFolderCmd
{
	/// <summary>
	/// One enumerated window.
	/// </summary>
	public class EnumWindowsItem
	{
		private IntPtr m_hWnd;

		public EnumWindowsItem(IntPtr hWnd)
		{
			m_hWnd = hWnd;
		}
	}

	/// <summary>
	/// Enumerates the child windows of a parent (the top-level windows for IntPtr.Zero).
	/// </summary>
	public class EnumWindows
	{
		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "EnumWindows")]
		private static extern bool EnumTopLevelWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		/// <summary>
		/// Sets info.Handle to the first window whose class name equals info.Class or whose title
		/// equals info.Title (an empty Class or Title matches nothing); leaves it unchanged when none does.
		/// </summary>
		public void FindWindow(IntPtr hWndParent, ref WindowInfo info)
		{
			WindowInfo wanted = info;
			IntPtr found = IntPtr.Zero;
			EnumWindowsProc callback = delegate(IntPtr hWnd, IntPtr lParam)
			{
				StringBuilder text = new StringBuilder(256);
				GetClassName(hWnd, text, text.Capacity);
				string windowClass = text.ToString();
				text.Length = 0;
				GetWindowText(hWnd, text, text.Capacity);
				string windowTitle = text.ToString();
				if ((!string.IsNullOrEmpty(wanted.Class) && windowClass == wanted.Class) ||
					(!string.IsNullOrEmpty(wanted.Title) && windowTitle == wanted.Title))
				{
					found = hWnd;
					return false;
				}
				return true;
			};
			if (hWndParent == IntPtr.Zero)
				EnumTopLevelWindows(callback, IntPtr.Zero);
			else
				EnumChildWindows(hWndParent, callback, IntPtr.Zero);
			GC.KeepAlive(callback);
			if (found != IntPtr.Zero)
				info.Handle = found;
		}
	}
}
