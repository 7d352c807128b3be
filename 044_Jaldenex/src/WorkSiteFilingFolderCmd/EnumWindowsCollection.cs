using System;

namespace WorkSiteFilingFolderCmd
{
	/// <summary>
	/// Holds the handle, class name and title of a window.
	/// </summary>
	public class WindowInfo
	{
		private string m_strClass;
		private string m_strTitle;
		private IntPtr m_hWnd;

		/// <summary>
		/// Values are stored as given; a zero handle or a null class or title is accepted.
		/// </summary>
		public WindowInfo(IntPtr hWnd, string strClass, string strTitle)
		{
			m_hWnd = hWnd;
			m_strClass = strClass;
			m_strTitle = strTitle;
		}

		public string Class
		{
			get { return m_strClass; }
			set { m_strClass = value; }
		}
		
		public string Title
		{
			get { return m_strTitle; }
			set { m_strTitle = value; }
		}

		public IntPtr Handle
		{
			get { return m_hWnd; }
			set { m_hWnd = value; }
		}
	}


	/// <summary>
	/// A read-only collection of enumerated windows.
	/// </summary>
	public class EnumWindowsCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Duplicate handles are not checked, so each call appends a new entry.
		/// </summary>
		public void Add(IntPtr hWnd)
		{
			EnumWindowsItem item = new EnumWindowsItem(hWnd);
			this.InnerList.Add(item);
		}

		public EnumWindowsItem this[int index]
		{
			get 
			{ 
				return ((EnumWindowsItem) this.InnerList[index]);
			}
		}
	}
}
