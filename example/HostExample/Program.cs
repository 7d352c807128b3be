// The host's part for hosted code: what the DMS desktop client (and later Office/Outlook) does
// when it loads a plug-in. Usage:
//   HostExample command <assembly> <class> [name=value ...]
// name=value goes into the ContextItems; host.name=value is a setting of the host's built-in
// commands and dialogs (e.g. host.IManExt.AppMode=1).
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
            output.WriteLine("usage: HostExample command <assembly> <class> [name=value ...]");
            return 2;
        }
    }
}
