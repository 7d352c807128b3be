/*
 * Event arguments carrying the AppMode reported by WSAppMonitor.
 */
using System;

namespace Jaldenex.Worksite.Common
{
	public class AppModeChangedArgs : EventArgs
	{
		private AppMode mode;

		public AppMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}
	}
}
