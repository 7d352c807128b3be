// The DMS desktop client's part for a command plug-in: create the command, give it the
// ContextItems, call Initialize, Update and Execute, and show what it reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ComActivation;
using Com.Jaldenex.Worksite.iManExt;

namespace HostExample
{
    public static class CommandHost
    {
        private const string HostPrefix = "host.";

        public static int Run(string[] args, int start, TextWriter output)
        {
            if (args.Length < start + 2)
            {
                output.WriteLine("usage: HostExample command <assembly> <class> [name=value ...]");
                return 2;
            }
            string assemblyName = args[start];
            string className = args[start + 1];

            ContextItems context = new ContextItemsClass();
            // TODO (DMS stand-in): add the logged-in DMS session ("IManDMS"/"NRTDMS") here once the
            // DMS stub offers a login.
            for (int i = start + 2; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq <= 0)
                {
                    output.WriteLine("not name=value: " + args[i]);
                    return 2;
                }
                string name = args[i].Substring(0, eq);
                string value = args[i].Substring(eq + 1);
                if (name.StartsWith(HostPrefix, StringComparison.OrdinalIgnoreCase))
                    HostSettings.Values[name.Substring(HostPrefix.Length)] = value;
                else
                    context.Add(name, ParseValue(value));
            }
            BuiltInCommands.Register();

            Dictionary<string, object> before = Snapshot(context);
            ICommand command = Create(assemblyName, className);
            command.Initialize(context);
            command.Update();
            output.WriteLine("Update: " + Describe(command.Status));
            command.Execute();
            output.WriteLine("Execute: done, " + Describe(command.Status));
            foreach (KeyValuePair<string, object> item in Snapshot(context))
            {
                object old;
                if (!before.TryGetValue(item.Key, out old) || !Equals(old, item.Value))
                    output.WriteLine("set " + item.Key + " = " + Format(item.Value));
            }
            foreach (string name in before.Keys)
            {
                if (context.Item(name) == null)
                    output.WriteLine("removed " + name);
            }
            return 0;
        }

        /// <summary>The command class from an assembly beside the example (by name) or from a path.</summary>
        private static ICommand Create(string assemblyName, string className)
        {
            Assembly assembly = File.Exists(assemblyName)
                ? Assembly.LoadFrom(assemblyName)
                : Assembly.Load(assemblyName);
            Type type = assembly.GetType(className, true);
            return (ICommand)Activator.CreateInstance(type);
        }

        private static object ParseValue(string value)
        {
            int number;
            if (int.TryParse(value, out number))
                return number;
            bool flag;
            if (bool.TryParse(value, out flag))
                return flag;
            return value;
        }

        private static Dictionary<string, object> Snapshot(ContextItems context)
        {
            var items = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (ContextItem item in context)
                items[item.Name] = item.Value;
            return items;
        }

        private static string Describe(int status)
        {
            const int off = (int)(CommandStatus.nrGrayedCommand | CommandStatus.nrDisabledCommand | CommandStatus.nrInactiveCommand);
            return "status " + status + ((status & off) == 0 ? " (enabled)" : " (disabled)");
        }

        private static string Format(object value)
        {
            return value == null ? "(null)" : value.ToString();
        }
    }
}
