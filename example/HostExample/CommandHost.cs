// The DMS desktop client's part for a command plug-in: create the command, give it the
// ContextItems, call Initialize, Update and (when Update left it enabled) Execute, and show what it reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComActivation;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace HostExample
{
    public static partial class CommandHost
    {
        private const string HostPrefix = "host.";
        // Arguments naming the objects the user selected before choosing the command.
        private const string DocumentArgument = "doc";
        private const string FolderArgument = "folder";
        // The DMS folder the user filed into (e.g. dropped mails on).
        private const string DestinationArgument = "dest";

        public static int Run(string[] args, int start, TextWriter output)
        {
            if (args.Length < start + 2)
            {
                output.WriteLine("usage: HostExample command <assembly> <class> [doc=number[,version] ...] [folder=id] [dest=folder id] [name=value ...]");
                return 2;
            }
            string assemblyName = args[start];
            string className = args[start + 1];

            HostSettings.Values.Clear();
            outlook = null;
            ContextItems context = new ContextItemsClass();
            IManSession session = Login(context);
            var selectedDocuments = new List<object>();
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
                else if (name == DestinationArgument)
                {
                    object destination = Select(session, FolderArgument, value);
                    if (destination == null)
                    {
                        output.WriteLine("no such folder in " + session.PreferredDatabase.Name + ": " + value);
                        return 2;
                    }
                    context.Add("DestinationObject", destination);
                    context.Add("IManDestinationObject", destination);
                }
                else if (AddHostObject(name, value, context))
                {
                }
                else if (name == DocumentArgument || name == FolderArgument)
                {
                    object selected = Select(session, name, value);
                    if (selected == null)
                    {
                        output.WriteLine("no such " + name + " in " + session.PreferredDatabase.Name + ": " + value);
                        return 2;
                    }
                    if (name == DocumentArgument)
                        selectedDocuments.Add(selected);
                    else
                    {
                        context.Add("SelectedNRTFolder", selected);
                        context.Add("SelectedFolderObject", selected);
                    }
                }
                else
                    context.Add(name, ParseValue(value));
            }
            if (selectedDocuments.Count > 0)
                context.Add("SelectedNRTDocuments", selectedDocuments.ToArray());
            // The client has logged in, so it runs online unless the example is told otherwise.
            if (HostSettings.Get(AppModeCmdStandIn.AppModeItem) == null)
                HostSettings.Values[AppModeCmdStandIn.AppModeItem] = ((int)enumAppMode.nrOnline).ToString();
            HostSettings.Output = output;
            BuiltInCommands.Register();
            MessageBoxes.Answer(output);

            Dictionary<string, object> before = Snapshot(context);
            ICommand command = Create(assemblyName, className);
            command.Initialize(context);
            command.Update();
            output.WriteLine("Update: " + Describe(command.Status));
            // The client greys out a command that Update left disabled (or hides it): the user cannot choose it.
            if (Enabled(command.Status))
                Execute(command, output);
            else
                output.WriteLine("Execute: not run, the client greys the command out");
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
            IManFolder filedInto = context.Item("DestinationObject") as IManFolder;
            if (filedInto != null)
                output.WriteLine("DMS folder " + filedInto.Name + ": " + string.Join(", ", filedInto.Contents.Cast<IManDocument>().Select(d => d.Number + " " + d.Description)));
            ReportHostObjects(output);
            MessageBoxes.Stop();
            return 0;
        }

        private static void Execute(ICommand command, TextWriter output)
        {
            // The client's message loop reports an error a hosted window's event raises and the window stays open.
            System.Threading.ThreadExceptionEventHandler report = (sender, e) => output.WriteLine("window error: " + e.Exception.GetType().FullName + ": " + e.Exception.Message);
            Application.ThreadException += report;
            try
            {
                command.Execute();
            }
            catch (Exception e)
            {
                // The client hears of it as the failing result of Execute and carries on.
                output.WriteLine("Execute failed: " + e.GetType().FullName + ": " + e.Message);
            }
            // A window the command left open (modeless) runs on the client's message loop until it closes.
            for (Form open = OpenWindow(); open != null; open = OpenWindow())
                Application.Run(open);
            Application.ThreadException -= report;
            output.WriteLine("Execute: done, " + Describe(command.Status));
        }

        /// <summary>
        /// Host objects a later part of this example adds for an argument (e.g. a stand-in Outlook
        /// with mails for mails=n, in OutlookMails.cs); true when the argument was one of them.
        /// </summary>
        private static bool AddHostObject(string name, string value, ContextItems context)
        {
            bool handled = false;
            AddHostObject(name, value, context, ref handled);
            return handled;
        }

        static partial void AddHostObject(string name, string value, ContextItems context, ref bool handled);

        /// <summary>What those host objects hold after the command ran.</summary>
        static partial void ReportHostObjects(TextWriter output);

        /// <summary>
        /// What the client holds once the user has logged in: the DMS with a session to the server
        /// (DMS_STANDIN_SERVER, default 127.0.0.1) logged in as the user running this program.
        /// </summary>
        private static IManSession Login(ContextItems context)
        {
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(DmsStore.DefaultServer);
            session.TrustedLogin();
            context.Add("NRTDMS", dms);
            context.Add("IMANDMS", dms);
            context.Add("SelectedNRTSessions", new object[] { session });
            context.Add("SelectedIManSession", session);
            context.Add("NRTSession", session);
            return session;
        }

        /// <summary>doc=number[,version] or folder=id: an object of the session's preferred database.</summary>
        private static object Select(IManSession session, string kind, string value)
        {
            IManDatabase database = session.PreferredDatabase;
            string[] parts = value.Split(',');
            if (kind == FolderArgument)
                return database.GetFolder(int.Parse(parts[0]));
            return database.GetDocument(int.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 0);
        }

        /// <summary>The command class from an assembly beside the example (by name) or from a path.</summary>
        private static ICommand Create(string assemblyName, string className)
        {
            Assembly assembly;
            if (File.Exists(assemblyName))
            {
                // As the client finds a registered command's files beside it.
                string folder = Path.GetDirectoryName(Path.GetFullPath(assemblyName));
                AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                {
                    string beside = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                    return File.Exists(beside) ? Assembly.LoadFrom(beside) : null;
                };
                assembly = Assembly.LoadFrom(assemblyName);
            }
            else
                assembly = Assembly.Load(assemblyName);
            Type type = assembly.GetType(className, true);
            return (ICommand)Activator.CreateInstance(type);
        }

        private static Form OpenWindow()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible)
                    return form;
            }
            return null;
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

        private static bool Enabled(int status)
        {
            const int off = (int)(CommandStatus.nrGrayedCommand | CommandStatus.nrDisabledCommand | CommandStatus.nrInactiveCommand);
            return (status & off) == 0;
        }

        private static string Describe(int status)
        {
            return "status " + status + (Enabled(status) ? " (enabled)" : " (disabled)");
        }

        private static string Format(object value)
        {
            return value == null ? "(null)" : value.ToString();
        }
    }
}
