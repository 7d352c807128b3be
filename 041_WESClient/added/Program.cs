// Added: the program's start (missing from the first commit). WESMainForm creates the DMS (NRTDMSClass), the
// registry reader (ReadRegCustomClass) and the host's login and register-server commands with `new` of their
// [ComImport] classes; here no DMS client registers them, so the start registers the stand-ins first.
using System;
using System.Windows.Forms;

namespace WESClient
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			ComActivation.BuiltInCommands.Register();
			Application.EnableVisualStyles();
			Application.Run(new WESMainForm());
		}
	}
}
