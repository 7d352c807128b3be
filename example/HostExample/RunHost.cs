// Windows' part for a program with its own Main (EmailFiler.exe, WESClient.exe): the program starts with the COM
// runtime in place, as on Windows, where the DMS client, Outlook and the COM classes they register are installed.
// Usage: HostExample run [outlook [mails=n]] [command <assembly> <class> [name=value ...] -- ...] [host.name=value ...]
//                        <program.exe> [args ...]
// The stand-ins are installed as for `command`; `outlook` starts the stand-in Outlook first (running, as the user
// has it open) with n mails in its Inbox; each `command ... --` runs a command plug-in first as `command` does, in that
// Outlook (e.g. BulkLoader writing a watch-folder batch of the mails it selected: the program started after it finds
// the same mails in the running Outlook, as on Windows); host.name=value are the answers a user would give the host's
// dialogs and message boxes while the program runs. Then the program's entry point runs with its own folder (the
// assemblies it brings), its .config and its dll maps (Mono reads <program>.config when it loads the program).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ComActivation;

namespace HostExample
{
    public static class RunHost
    {
        public const string Usage = "       HostExample run [outlook [mails=n]] [command <assembly> <class> [name=value ...] -- ...] [host.name=value ...] <program.exe> [args ...]";
        private const string HostPrefix = "host.";

        public static int Run(string[] args, int start, TextWriter output)
        {
            int mails = -1;
            if (args.Length > start && args[start] == "outlook")
            {
                mails = 0;
                start++;
                if (args.Length > start && args[start].StartsWith("mails=", StringComparison.Ordinal))
                    mails = int.Parse(args[start++].Substring("mails=".Length));
            }
            // Each `command ... --` in turn.
            var commands = new System.Collections.Generic.List<string[]>();
            while (args.Length > start && args[start] == "command")
            {
                int end = Array.IndexOf(args, "--", start);
                if (end < 0)
                    break;
                commands.Add(args.Skip(start + 1).Take(end - start - 1).ToArray());
                start = end + 1;
            }
            int settings = start;
            while (settings < args.Length && args[settings].StartsWith(HostPrefix, StringComparison.OrdinalIgnoreCase))
                settings++;
            if (args.Length <= settings || args[start] == "command")
            {
                output.WriteLine("usage:" + Usage.Substring("usage:".Length));
                return 2;
            }
            string program = Path.GetFullPath(args[settings]);
            string folder = Path.GetDirectoryName(program);

            HostSettings.Output = output;
            BuiltInCommands.Register();
            Microsoft.Office.Interop.Outlook.ApplicationClass outlook = mails >= 0 ? CommandHost.StartOutlook(mails) : null;
            foreach (string[] command in commands)
            {
                if (CommandHost.Run(command, 0, output) != 0)
                    return 2;
            }
            HostSettings.Values.Clear();
            for (int i = start; i < settings; i++)
            {
                int eq = args[i].IndexOf('=');
                HostSettings.Values[args[i].Substring(HostPrefix.Length, eq - HostPrefix.Length)] = args[i].Substring(eq + 1);
            }
            // The client has logged in, so it runs online unless the example is told otherwise.
            if (HostSettings.Get(AppModeCmdStandIn.AppModeItem) == null)
                HostSettings.Values[AppModeCmdStandIn.AppModeItem] = ((int)Com.Jaldenex.Worksite.iManExt.enumAppMode.nrOnline).ToString();
            MessageBoxes.Answer(output);

            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", program + ".config");
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            MethodInfo main = Assembly.LoadFrom(program).EntryPoint;
            object[] mainArgs = main.GetParameters().Length == 0 ? null : new object[] { args.Skip(settings + 1).ToArray() };
            try
            {
                return main.Invoke(null, mainArgs) as int? ?? 0;
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine(Path.GetFileName(program) + " ended with " + e.InnerException);
                return 1;
            }
            finally
            {
                MessageBoxes.Stop();
                if (outlook != null)
                    CommandHost.ReportMailbox(outlook, output);
            }
        }
    }
}
