// The host's part for hosted code: what the DMS desktop client (and later Office/Outlook) does
// when it loads a plug-in. Usage:
//   HostExample command <assembly> <class> [doc=number[,version] ...] [folder=id] [dest=folder id] [name=value ...]
// The ContextItems carry the DMS stand-in logged in as the user running this program; doc= and
// folder= select objects of its preferred database, dest= the folder filed into; name=value goes
// into the ContextItems; host.name=value is a setting of the host's built-in commands and dialogs
// (e.g. host.IManExt.AppMode=1); host.MessageBox=OK|Cancel|Yes|No|default answers the message boxes the hosted code shows.
// The Office hosts (word, excel, powerpoint, visio, outlook) load an add-in: see OfficeHost.cs.
// `run` starts a program with its own Main with the COM runtime in place: see RunHost.cs.
using System;
using System.IO;

namespace HostExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run(args, Console.Out);
        }

        public static int Run(string[] args, TextWriter output)
        {
            if (args.Length > 0 && args[0] == "command")
                return CommandHost.Run(args, 1, output);
            if (args.Length > 0 && args[0] == "sync")
                return SyncHost.Run(args, 1, output);
            if (args.Length > 0 && args[0] == "run")
                return RunHost.Run(args, 1, output);
            if (args.Length > 0 && OfficeHost.IsHost(args[0]))
                return OfficeHost.Run(args, 1, output);
            output.WriteLine("usage: HostExample command <assembly> <class> [doc=number[,version] ...] [folder=id] [dest=folder id] [name=value ...]");
            output.WriteLine(OfficeHost.Usage);
            output.WriteLine(RunHost.Usage);
            output.WriteLine("       HostExample sync");
            return 2;
        }
    }
}
