// The program's start. WESMainForm creates the DMS (NRTDMSClass), the
// registry reader (ReadRegCustomClass) and the host's login and register-server commands with `new` of their
// [ComImport] classes: the installed DMS client registers them (here the host example's `run` mode stands in for it).
using System;
using System.Windows.Forms;

namespace WESClient
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new WESMainForm());
		}
	}
}
