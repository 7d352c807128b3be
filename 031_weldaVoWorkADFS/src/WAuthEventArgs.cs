/*
 * Carries a browser authentication challenge to the AuthRequired handlers, which set Retry or
 * UserCancelled to choose the response.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using weldaVo.Utilities;

namespace weldaVo.Work.ADFS
{
	public class WAuthEventArgs : EventArgs
	{
		public DotNetBrowser.AuthRequiredParams Parameters { get; set; }
		
		public bool Retry { get; set; }
		public bool UserCancelled { get; set; }
	}	
}
