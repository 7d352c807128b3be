using System;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{
	/// <summary>
	///		A class that wraps the native window handle and provides it as a
	///		IWin32Windows interface.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		/// <summary>
		/// The handle is stored as given and is not checked or owned, so the wrapper does not keep
		/// the window alive.
		/// </summary>
		public WindowWrapper(System.IntPtr handle)
		{
			_hwnd = handle;
		}

        public IntPtr  Handle
		{
			get
			{
				return _hwnd;
			}
		}

		private IntPtr _hwnd;
	}
}
