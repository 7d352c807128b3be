// Windows' part for a program with its own Main (EmailFiler.exe, WESClient.exe): the program starts with the COM
// runtime in place, as on Windows, where the DMS client, Outlook and the COM classes they register are installed.
// Usage: HostExample run [outlook [mails=n]] <program.exe> [args ...]
// The stand-ins are installed as for `command`; `outlook` starts the stand-in Outlook first (running, as the user
// has it open) with n mails in its Inbox; then the program's entry point runs with its own folder (the assemblies
// it brings), its .config and its dll maps (Mono reads <program>.config when it loads the program).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ComActivation;

namespace HostExample
{
    public static class RunHost
    {
        public const string Usage = "       HostExample run [outlook [mails=n]] <program.exe> [args ...]";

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
            if (args.Length <= start)
            {
                output.WriteLine("usage:" + Usage.Substring("usage:".Length));
                return 2;
            }
            string program = Path.GetFullPath(args[start]);
            string folder = Path.GetDirectoryName(program);

            HostSettings.Output = output;
            BuiltInCommands.Register();
            if (mails >= 0)
                CommandHost.StartOutlook(mails);

            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", program + ".config");
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            MethodInfo main = Assembly.LoadFrom(program).EntryPoint;
            object[] mainArgs = main.GetParameters().Length == 0 ? null : new object[] { args.Skip(start + 1).ToArray() };
            try
            {
                return main.Invoke(null, mainArgs) as int? ?? 0;
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine(Path.GetFileName(program) + " ended with " + e.InnerException);
                return 1;
            }
        }
    }
}
