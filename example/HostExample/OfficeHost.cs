// The Office host's part for a COM add-in (Word, Excel, PowerPoint, Visio or Outlook), in the order Office started
// with a file does it: start the stand-in application (Outlook with its mailbox), create the add-in's Connect class,
// connect it (OnConnection, GetCustomUI, the ribbon's onLoad, CTPFactoryAvailable), open the file (the add-in hears
// of it through the application's events), OnStartupComplete; then click each ribbon id given through the callback
// the ribbon XML names for it (idle=seconds among them: the user leaves the application open that long), and shut down (OnBeginShutdown, OnDisconnection). Where the registry lacks them, it first writes
// what an installed DMS client has: its install root (this example's folder) and the DMS server as a registered server.
// Usage:
//   HostExample word|excel|powerpoint|visio <file> [addin=<assembly>] [connect=<class>] [host.name=value ...] [ribbon-id ...]
//   HostExample outlook [mails=n] [addin=<assembly>] [connect=<class>] [host.name=value ...] [ribbon-id ...]
// addin= is the add-in's assembly (a path, or a name beside the example); connect= its Connect class. Without them:
// the Office add-in (part 052, built beside the example with the commands of part 050 it loads by name) or the Outlook
// add-in (part 005, weldaVo.dll, built beside the example).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using ComActivation;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Core;
using OfficeStandIn;
using Word = Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Visio = Microsoft.Office.Interop.Visio;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace HostExample
{
    public static class OfficeHost
    {
        public const string Usage =
            "usage: HostExample word|excel|powerpoint|visio <file> [addin=<assembly>] [connect=<class>] [host.name=value ...] [ribbon-id ...]\n" +
            "       HostExample outlook [mails=n] [addin=<assembly>] [connect=<class>] [host.name=value ...] [ribbon-id ...]";

        // The add-ins of this repository, as built.
        private const string OfficeAddIn = "052_ComweldaVoWorkSiteOfficeAddins/bin/Debug/net48/Com.weldaVo.WorkSiteOfficeAddins.dll";
        private const string OfficeConnect = "Com.weldaVo.WorkSiteOfficeAddins.Connect";
        private const string OutlookAddIn = "005_weldaVo/bin/Debug/net48/weldaVo.dll";
        private const string OutlookConnect = "weldaVo.Worksite.Common.EmailAssist.Connect";

        // The interfaces Office calls on an add-in, by IID (the add-in may carry its own embedded copy of each).
        private static readonly Guid IDTExtensibility2 = new Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744");
        private static readonly Guid IRibbonExtensibility = new Guid("000C0396-0000-0000-C000-000000000046");
        private static readonly Guid ICustomTaskPaneConsumer = new Guid("000C033D-0000-0000-C000-000000000046");

        // Office's connect and disconnect modes when it loads the add-ins at startup and unloads them on exit.
        private const int ext_cm_Startup = 1;
        private const int ext_dm_HostShutdown = 0;
        // custom[1]: how the host was started (1 = by the user).
        private const int StartedByUser = 1;

        // Office waits for input between the user's actions: the add-in's timers run then.
        private const int IdleMilliseconds = 700;

        public static bool IsHost(string name)
        {
            return name == "word" || name == "excel" || name == "powerpoint" || name == "visio" || name == "outlook";
        }

        public static int Run(string[] args, int start, TextWriter output)
        {
            string host = args[start - 1];
            int next = start;
            string file = null;
            if (host != "outlook")
            {
                if (args.Length <= start)
                {
                    output.WriteLine(Usage);
                    return 2;
                }
                file = args[start];
                next++;
            }

            HostSettings.Values.Clear();
            string addinPath = null, connectClass = null;
            int mails = 0;
            var ribbonIds = new List<string>();
            for (int i = next; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                string name = eq > 0 ? args[i].Substring(0, eq) : null;
                string value = eq > 0 ? args[i].Substring(eq + 1) : null;
                if (name == null)
                    ribbonIds.Add(args[i]);
                else if (name.StartsWith("host.", StringComparison.OrdinalIgnoreCase))
                    HostSettings.Values[name.Substring("host.".Length)] = value;
                else if (name == "addin")
                    addinPath = value;
                else if (name == "connect")
                    connectClass = value;
                else if (name == "mails" && host == "outlook")
                    mails = int.Parse(value);
                else if (name == "idle" || host == "outlook" && CommandHost.IsOutlookAction(name))
                    ribbonIds.Add(args[i]);
                else
                {
                    output.WriteLine("unknown argument: " + args[i]);
                    output.WriteLine(Usage);
                    return 2;
                }
            }
            // The DMS client runs beside Office, online unless the example is told otherwise.
            if (HostSettings.Get(AppModeCmdStandIn.AppModeItem) == null)
                HostSettings.Values[AppModeCmdStandIn.AppModeItem] = ((int)enumAppMode.nrOnline).ToString();
            HostSettings.Output = output;
            BuiltInCommands.Register();
            MessageBoxes.Answer(output);
            InstalledClient();

            Action<string, Exception> sinkFailed = (evt, e) => output.WriteLine("event " + evt + ": the add-in's handler failed: " + e);
            SinkList.SinkFailed += sinkFailed;
            try
            {
                HostApplication app = Start(host, file, output);
                string addin = addinPath ?? Default(host == "outlook" ? OutlookAddIn : OfficeAddIn);
                object connect;
                try
                {
                    connect = CreateConnect(addin, connectClass ?? (host == "outlook" ? OutlookConnect : OfficeConnect));
                }
                catch (Exception e)
                {
                    // Office reports an add-in it cannot load and starts without it.
                    output.WriteLine("cannot load the add-in " + addin + ": " + (e.InnerException ?? e).Message);
                    return 1;
                }
                return Drive(app, connect, ribbonIds, output);
            }
            finally
            {
                SinkList.SinkFailed -= sinkFailed;
                MessageBoxes.Stop();
            }

            HostApplication Start(string which, string path, TextWriter log)
            {
                HostApplication started;
                switch (which)
                {
                    case "word":
                        var word = new Word.ApplicationClass();
                        started = new HostApplication(word, "Microsoft.Word.Document", () => word.ActiveWindow,
                            () => word.Documents.Cast<Word.Document>().Select(d => d.FullName + (d.Saved ? "" : " (changed)")));
                        started.Open = () =>
                        {
                            object fileName = path;
                            word.Documents.Open(ref fileName);
                        };
                        started.Close = () =>
                        {
                            // Word quitting asks to save a changed document (the stand-in does not save then).
                            object save = Word.WdSaveOptions.wdPromptToSaveChanges, missing = Type.Missing;
                            foreach (Word.Document d in word.Documents.Cast<Word.Document>().ToList())
                                d.Close(ref save, ref missing, ref missing);
                        };
                        break;
                    case "excel":
                        var excel = new Excel.ApplicationClass();
                        started = new HostApplication(excel, "Microsoft.Excel.Workbook", () => excel.ActiveWindow,
                            () => excel.Workbooks.Cast<Excel.Workbook>().Select(w => w.FullName + (w.Saved ? "" : " (changed)")));
                        started.Open = () => excel.Workbooks.Open(path);
                        started.Close = () => excel.Workbooks.Cast<Excel.Workbook>().ToList().ForEach(w => w.Close());
                        break;
                    case "powerpoint":
                        var powerPoint = new PowerPoint.ApplicationClass();
                        started = new HostApplication(powerPoint, "Microsoft.PowerPoint.Presentation", () => powerPoint.ActiveWindow,
                            () => powerPoint.Presentations.Cast<PowerPoint.Presentation>().Select(p => p.FullName + (p.Saved != MsoTriState.msoFalse ? "" : " (changed)")));
                        started.Open = () => powerPoint.Presentations.Open(path);
                        started.Close = () => powerPoint.Presentations.Cast<PowerPoint.Presentation>().ToList().ForEach(p => p.Close());
                        break;
                    case "visio":
                        var visio = new Visio.ApplicationClass();
                        started = new HostApplication(visio, "Microsoft.Visio.Drawing", () => visio.ActiveWindow,
                            () => visio.Documents.Cast<Visio.Document>().Select(d => d.FullName + (d.Saved ? "" : " (changed)")));
                        started.Open = () => visio.Documents.Open(path);
                        started.Close = () => visio.Documents.Cast<Visio.Document>().ToList().ForEach(d => d.Close());
                        break;
                    default:
                        Outlook.ApplicationClass outlook = CommandHost.StartOutlook(mails);
                        started = new HostApplication(outlook, "Microsoft.Outlook.Explorer", () => outlook.ActiveWindow(), null);
                        // Outlook quitting closes its explorers (the add-in's filers stop with the last).
                        started.Close = () => outlook.Explorers.Cast<Outlook.Explorer>().ToList().ForEach(e => e.Close());
                        started.Report = () =>
                        {
                            CommandHost.ReportMailbox(outlook, log);
                            CommandHost.ReportFolderLinks(outlook, log);
                        };
                        started.StartupMilliseconds = 3000;
                        started.Act = action => CommandHost.OutlookAction(outlook, action, log);
                        started.Selected = () => outlook.ActiveExplorer()?.CurrentFolder;
                        // An open mail (the active window an inspector) has the read-message ribbon.
                        started.WindowRibbonId = () => outlook.ActiveInspector() != null ? "Microsoft.Outlook.Mail.Read" : null;
                        CommandHost.AnswerDialogs(log);
                        DmsClientWindow.Open(log);
                        break;
                }
                // The application is running: the running object table has it under its ProgID (e.g. Word.Application).
                ComFactory.SetActiveObject(started.Application.GetType().Namespace.Split('.').Last() + ".Application", started.Application);
                return started;
            }
        }

        /// <summary>
        /// What an installed DMS client has in the registry, where it is not there yet: its install root (this example's
        /// folder, where the add-in's files are) and the DMS server (DMS_STANDIN_SERVER, default 127.0.0.1) among its
        /// registered servers, signed in to automatically.
        /// </summary>
        private static void InstalledClient()
        {
            using (RegistryKey root = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot"))
            {
                // As this machine names the folder, ending in a separator as an installed client writes it; the add-in appends to it.
                if (root.GetValue("Path") == null)
                    root.SetValue("Path", Path.GetDirectoryName(typeof(OfficeHost).Assembly.Location) + Path.DirectorySeparatorChar);
            }
            using (RegistryKey servers = Registry.CurrentUser.CreateSubKey(ServerLogin.RegisteredServersKey))
            {
                if (servers.OpenSubKey(DmsStore.DefaultServer) == null)
                {
                    using (RegistryKey server = servers.CreateSubKey(DmsStore.DefaultServer))
                        server.SetValue("AutoLogin", "Y");
                }
            }
            // The Outlook add-in's filing-pane command list (EMM\FilingToolbar, read by the client's command manager; its
            // form: CommandMgrStandIn): the explorer pane's File button and its toolbar's Actions menu.
            const string filingToolbar = @"Software\Jaldenex\WorkSite\8.0\EMM\FilingToolbar";
            if (Registry.CurrentUser.OpenSubKey(filingToolbar)?.GetValue("1") != null)
                return;
            foreach (string entry in new[] { "1=ExplorerActions|ExplorerActions", "2=EMMToolbarOnly|EMMToolbarOnly", @"ExplorerActions\1=5001|File",
                @"EMMToolbarOnly\1=Actions|Actions", @"EMMToolbarOnly\Actions\1=1004|Move Email", @"EMMToolbarOnly\Actions\2=1005|Copy Email",
                @"EMMToolbarOnly\Actions\3=1006|Move Folder", @"EMMToolbarOnly\Actions\4=1007|Copy Folder", @"EMMToolbarOnly\Actions\5=1003|Add Document",
                @"EMMToolbarOnly\Actions\6=1017|Properties", @"EMMToolbarOnly\Actions\7=1015|Where Filed" })
            {
                int eq = entry.IndexOf('='), slash = entry.LastIndexOf('\\', eq);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(slash < 0 ? filingToolbar : filingToolbar + @"\" + entry.Substring(0, slash)))
                    key.SetValue(entry.Substring(slash + 1, eq - slash - 1), entry.Substring(eq + 1));
            }
        }

        /// <summary>The stand-in application the add-in is loaded into.</summary>
        private sealed class HostApplication
        {
            public readonly object Application;
            public readonly string RibbonId;
            public readonly Func<object> ActiveWindow;
            public readonly Func<IEnumerable<string>> OpenFiles;
            public Action Open;
            public Action Close;
            public Action Report;
            // A user's or another program's action given among the ribbon ids; false when it is none.
            public Func<string, bool> Act;
            // What the user selected (Outlook: the explorer's folder), for a context menu's controls.
            public Func<object> Selected;
            // The ribbon of the active window where it is not the application's first one (Outlook: an open mail's).
            public Func<string> WindowRibbonId;
            public COMAddInClass AddIn;
            // How long the user waits after the start before the first action (Outlook's add-in loads its explorer on a timer).
            public int StartupMilliseconds = IdleMilliseconds;

            public HostApplication(object application, string ribbonId, Func<object> activeWindow, Func<IEnumerable<string>> openFiles)
            {
                Application = application;
                RibbonId = ribbonId;
                ActiveWindow = activeWindow;
                OpenFiles = openFiles;
            }
        }

        private static int Drive(HostApplication app, object connect, List<string> ribbonIds, TextWriter output)
        {
            var progId = (ProgIdAttribute)Attribute.GetCustomAttribute(connect.GetType(), typeof(ProgIdAttribute));
            app.AddIn = new COMAddInClass(progId != null ? progId.Value : connect.GetType().FullName, connect.GetType().FullName, connect);
            // The host lists the add-in among its COM add-ins (Word and Outlook keep that list).
            var word = app.Application as Word.ApplicationClass;
            if (word != null)
                ((COMAddInsClass)word.COMAddIns).Add(app.AddIn);
            var outlookApp = app.Application as Outlook.ApplicationClass;
            if (outlookApp != null)
                ((COMAddInsClass)outlookApp.COMAddIns).Add(app.AddIn);

            // custom is a one-element array numbered from 1, as Office passes it.
            Array custom = Array.CreateInstance(typeof(object), new[] { 1 }, new[] { 1 });
            custom.SetValue(StartedByUser, 1);

            MethodInfo onConnection = Method(connect, IDTExtensibility2, "OnConnection");
            if (onConnection == null)
            {
                output.WriteLine(connect.GetType().FullName + " is no Office add-in (IDTExtensibility2)");
                return 2;
            }
            // An add-in whose OnConnection fails is not loaded.
            if (!Step(output, "OnConnection", () => Call(connect, onConnection, app.Application, Enum.ToObject(onConnection.GetParameters()[1].ParameterType, ext_cm_Startup), app.AddIn, custom)))
                return 1;

            XDocument ribbon = null;
            MethodInfo getCustomUI = Method(connect, IRibbonExtensibility, "GetCustomUI");
            if (getCustomUI != null)
            {
                string xml = null;
                Step(output, "GetCustomUI(" + app.RibbonId + ")", () => xml = (string)Call(connect, getCustomUI, app.RibbonId));
                if (string.IsNullOrEmpty(xml))
                    output.WriteLine("GetCustomUI(" + app.RibbonId + "): no ribbon");
                else
                {
                    ribbon = XDocument.Parse(xml);
                    List<XElement> actions = ribbon.Descendants().Where(e => e.Attribute("onAction") != null).ToList();
                    output.WriteLine("GetCustomUI(" + app.RibbonId + "): " + actions.Count + " control(s) with an action");
                    if (ribbonIds.Count == 0)
                    {
                        foreach (XElement control in actions)
                            output.WriteLine("  " + ControlId(control) + " -> " + (string)control.Attribute("onAction"));
                    }
                    string onLoad = (string)ribbon.Root.Attribute("onLoad");
                    if (onLoad != null)
                        Step(output, "ribbon onLoad " + onLoad, () => Callback(connect, onLoad, new RibbonUI()));
                }
            }

            MethodInfo ctpFactoryAvailable = Method(connect, ICustomTaskPaneConsumer, "CTPFactoryAvailable");
            CTPFactory taskPanes = new CTPFactory(app.Application);
            if (ctpFactoryAvailable != null)
                Step(output, "CTPFactoryAvailable", () => Call(connect, ctpFactoryAvailable, Cast(taskPanes, ctpFactoryAvailable.GetParameters()[0].ParameterType)));

            if (app.Open != null)
            {
                app.Open();
                output.WriteLine("opened: " + string.Join(", ", app.OpenFiles()));
            }

            Step(output, "OnStartupComplete", () => Call(connect, Method(connect, IDTExtensibility2, "OnStartupComplete"), custom));
            Idle(app.StartupMilliseconds);

            foreach (string id in ribbonIds)
            {
                // idle=seconds: the user leaves the application open that long (its timers and threads work on).
                if (id.StartsWith("idle=", StringComparison.Ordinal))
                {
                    Idle(int.Parse(id.Substring("idle=".Length)) * 1000);
                    continue;
                }
                string windowRibbonId = app.WindowRibbonId?.Invoke();
                if (app.Act == null || !app.Act(id))
                    Click(connect, windowRibbonId == null ? ribbon : XDocument.Parse((string)Call(connect, getCustomUI, windowRibbonId)), id, app.ActiveWindow(), app.Selected?.Invoke(), output);
                Idle();
            }

            if (app.OpenFiles != null)
            {
                foreach (string open in app.OpenFiles())
                    output.WriteLine("open: " + open);
            }
            app.Report?.Invoke();

            // Office quitting closes every open file (the add-in hears of each; its close handler runs from its timer).
            if (app.Close != null)
            {
                string open = app.OpenFiles != null ? string.Join(", ", app.OpenFiles()) : null;
                app.Close();
                Idle();
                if (open != null)
                    output.WriteLine("closed: " + open);
            }

            Step(output, "OnBeginShutdown", () => Call(connect, Method(connect, IDTExtensibility2, "OnBeginShutdown"), custom));
            MethodInfo onDisconnection = Method(connect, IDTExtensibility2, "OnDisconnection");
            Step(output, "OnDisconnection", () => Call(connect, onDisconnection, Enum.ToObject(onDisconnection.GetParameters()[0].ParameterType, ext_dm_HostShutdown), custom));
            // Office then deletes the task panes the add-in made (their controls are disposed).
            foreach (CustomTaskPane pane in taskPanes.Panes.ToList())
                pane.Delete();
            return 0;
        }

        /// <summary>One call of the host into the add-in; Office reports a failing one and goes on.</summary>
        private static bool Step(TextWriter output, string name, Action call)
        {
            try
            {
                call();
                output.WriteLine(name + ": done");
                return true;
            }
            catch (Exception e)
            {
                output.WriteLine(name + ": the add-in failed: " + e);
                return false;
            }
        }

        /// <summary>
        /// The user clicks the ribbon control: the host calls the onAction callback the ribbon XML names for it, with the
        /// control (its id and tag; the active window as context) and, for a repurposed built-in command, CancelDefault.
        /// A control whose getEnabled callback says no (or enabled="false") cannot be clicked.
        /// </summary>
        private static void Click(object connect, XDocument ribbon, string id, object window, object selected, TextWriter output)
        {
            // menu/item: an item of the content a dynamic menu's getContent callback gives when it drops down.
            string[] path = id.Split('/');
            XElement element = ribbon?.Descendants().FirstOrDefault(e => ControlId(e) == path[0]);
            for (int i = 1; element != null && i < path.Length; i++)
            {
                var menu = new RibbonControl(ControlId(element), (string)element.Attribute("tag"), window);
                element = XDocument.Parse((string)Callback(connect, (string)element.Attribute("getContent"), menu)).Descendants().FirstOrDefault(e => ControlId(e) == path[i]);
            }
            if (element == null)
            {
                output.WriteLine("click " + id + ": not on the ribbon");
                return;
            }
            // A context menu's control acts on what was right-clicked (the selected folder).
            bool contextMenu = element.Ancestors().Any(a => a.Name.LocalName == "contextMenu");
            var control = new RibbonControl(id, (string)element.Attribute("tag"), contextMenu && selected != null ? selected : window);
            bool enabled = !string.Equals((string)element.Attribute("enabled"), "false", StringComparison.OrdinalIgnoreCase);
            string getEnabled = (string)element.Attribute("getEnabled");
            try
            {
                if (getEnabled != null)
                    enabled = (bool)Callback(connect, getEnabled, control);
                if (!enabled)
                {
                    output.WriteLine("click " + id + ": disabled");
                    return;
                }
                string onAction = (string)element.Attribute("onAction");
                if (onAction == null)
                {
                    output.WriteLine("click " + id + ": no action");
                    return;
                }
                object[] args = ActionArguments(connect, onAction, control);
                Callback(connect, onAction, args);
                // A window the command left open (modeless) runs on Office's message loop until it closes.
                for (Form open = OpenWindow(); open != null; open = OpenWindow())
                    System.Windows.Forms.Application.Run(open);
                output.WriteLine("click " + id + ": " + onAction + " done" + (args.Length == 2 && args[1] is bool && element.Name.LocalName == "command" ? ", CancelDefault = " + args[1] : ""));
            }
            catch (Exception e)
            {
                // Office reports a failing callback and goes on.
                output.WriteLine("click " + id + ": the add-in's callback failed: " + e);
            }
        }

        /// <summary>The arguments of an onAction callback: (control), (control, ref CancelDefault) or (control, pressed).</summary>
        private static object[] ActionArguments(object connect, string callback, RibbonControl control)
        {
            MethodInfo method = CallbackMethod(connect, callback);
            ParameterInfo[] parameters = method.GetParameters();
            object controlArg = Cast(control, parameters[0].ParameterType);
            if (parameters.Length == 1)
                return new[] { controlArg };
            // CancelDefault starts false; a toggle button or check box is pressed by the click.
            return new[] { controlArg, (object)!parameters[1].ParameterType.IsByRef };
        }

        private static object Callback(object connect, string callback, params object[] args)
        {
            MethodInfo method = CallbackMethod(connect, callback);
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < args.Length && i < parameters.Length; i++)
                args[i] = Cast(args[i], parameters[i].ParameterType);
            return Call(connect, method, args);
        }

        /// <summary>Office finds a callback by name on the add-in object (IDispatch, without regard to case).</summary>
        private static MethodInfo CallbackMethod(object connect, string callback)
        {
            MethodInfo method = connect.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => string.Equals(m.Name, callback, StringComparison.OrdinalIgnoreCase));
            if (method == null)
                throw new MissingMethodException(connect.GetType().FullName, callback);
            return method;
        }

        private static string ControlId(XElement element)
        {
            return (string)element.Attribute("id") ?? (string)element.Attribute("idMso") ?? (string)element.Attribute("idQ");
        }

        /// <summary>The method of the interface with that IID the add-in implements (its own copy or the stand-in's).</summary>
        private static MethodInfo Method(object connect, Guid iid, string name)
        {
            Type iface = connect.GetType().GetInterfaces().FirstOrDefault(i => i.GUID == iid);
            return iface?.GetMethod(name);
        }

        /// <summary>Calls an add-in method; ref arguments come back in args. An exception of the add-in is rethrown as it is.</summary>
        private static object Call(object target, MethodInfo method, params object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A stand-in handed to a parameter typed with the add-in's own copy of an interface: cast by IID, as COM does.</summary>
        private static object Cast(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value) || !type.IsInterface)
                return value;
            return typeof(GuidProxy).GetMethod("Wrap").MakeGenericMethod(type).Invoke(null, new[] { value });
        }

        /// <summary>The add-in's Connect class from its assembly (a path, with its references beside it, or a name).</summary>
        private static object CreateConnect(string addin, string className)
        {
            Assembly assembly;
            if (File.Exists(addin))
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(addin));
                AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                {
                    string beside = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                    return File.Exists(beside) ? Assembly.LoadFrom(beside) : null;
                };
                assembly = Assembly.LoadFrom(addin);
            }
            else
                assembly = Assembly.Load(addin);
            return Activator.CreateInstance(assembly.GetType(className, true));
        }

        /// <summary>The add-in beside the example (by assembly name), else as built in this repository (found from the example's
        /// folder upwards).</summary>
        private static string Default(string builtPath)
        {
            string name = Path.GetFileNameWithoutExtension(builtPath);
            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll")))
                return name;
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, builtPath);
                if (File.Exists(candidate))
                    return candidate;
            }
            return name;
        }

        /// <summary>Lets the messages that wait (the add-in's timers) run, as Office's message loop does while the user thinks.</summary>
        private static void Idle(int milliseconds = IdleMilliseconds)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private static Form OpenWindow()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form.Visible)
                    return form;
            }
            return null;
        }
    }
}
