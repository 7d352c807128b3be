using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using WESClient;

namespace WESClient.Tests
{
    /// <summary>
    /// The tray program started through the host example's `run` mode (the COM stand-ins in place, its Main shows
    /// WESMainForm, so its Load handler runs), over a DMS stand-in folder of its own, per-user settings in a folder of their own (ApplicationData is
    /// XDG_CONFIG_HOME under Mono), its pipe's socket in a folder of its own (the pipe stand-in keeps it in
    /// XDG_RUNTIME_DIR), the client's install root pointing at the search configuration files beside the test assembly,
    /// the servers registered for the user, and their service port up.
    /// </summary>
    internal sealed class Tray : IDisposable
    {
        private const string InstallRootKey = @"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot";
        private const string OptionsKey = @"Software\Jaldenex\WorkSite\8.0\Common\Options";
        private const string RegisteredServersKey = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "h041-tests-" + Guid.NewGuid().ToString("N"));
        private Form form;
        private readonly TcpListener service = new TcpListener(IPAddress.Loopback, 0);

        /// <summary>
        /// The user's client preferences (as the installer leaves them; nothing in the program writes them) name the
        /// search it opens (WES: the express search) and the bare-Ctrl hotkey.
        /// </summary>
        public Tray(params string[] servers)
        {
            string config = Path.Combine(Root, "user", "Jaldenex", "QuickSearch", "Config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, "ClientPreferences.xml"), "<ClientPreferences><DefaultApplication>WES</DefaultApplication><DefaultShortCut><Default>1</Default></DefaultShortCut></ClientPreferences>");
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Root, "dms"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "user"));
            // The pipe's name is one per user: a tray closed in an earlier test (whose pipe server did not stop: its
            // closing writes "ServerStop" to a client already gone, which fails before IPCServer.Stop) or a run beside
            // this one would still listen on a socket at the same place and could take this test's client.
            Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", Root);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InstallRootKey))
            {
                key.SetValue("Path", Path.GetDirectoryName(new Uri(typeof(Tray).Assembly.CodeBase).LocalPath));
            }
            foreach (string server in servers)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegisteredServersKey + @"\" + server))
                    key.SetValue("AutoLogin", "Y");
            // The servers' service port is up (the program's connection manager checks it): a port of this machine.
            service.Start();
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OptionsKey))
                key.SetValue("Service Port", ((IPEndPoint)service.LocalEndpoint).Port.ToString());
        }

        /// <summary>
        /// The program's main window (null before it has started). Found by its type's name: the program's assembly is
        /// loaded from its path (Mono loads it beside the copy this test assembly references).
        /// </summary>
        public Form Form { get { return form; } }

        /// <summary>
        /// Starts the program as the user does (`HostExample run WESClient.exe`); once its window has loaded, the steps
        /// run on its message loop; then "Exit" in the tray menu ends it. A failure of the steps is thrown here. Steps that
        /// end the program themselves run no messages after that (the program's loop ends on the message its end leaves).
        /// </summary>
        public void Run(Action steps)
        {
            if (!Program.OwnProcess)
            {
                RunInOwnProcess();
                return;
            }
            Exception failure = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().FullName == typeof(WESMainForm).FullName);
                if (form == null || !form.IsHandleCreated)
                    return;
                timer.Stop();
                try { steps(); }
                catch (Exception ex) { failure = ex; }
                if (!form.IsDisposed)
                {
                    if (Search != null)
                        Search.Close();
                    Item("Exit").PerformClick();
                }
            };
            timer.Start();
            var output = new StringWriter();
            int exit;
            try
            {
                exit = HostExample.Program.Run(new[] { "run", typeof(WESMainForm).Assembly.Location }, output);
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            if (exit != 0)
                throw new InvalidOperationException("the program ended with " + exit + ": " + output);
        }

        /// <summary>
        /// The program runs once per process, as on Windows. Run again in the test host's process, it met what earlier
        /// runs left (pipe listener and read threads, the connection manager's status thread, which a static starts once
        /// per process), and about one whole-project run in five failed: no "ServerReady" for a client, a connection closed
        /// after a message, no search opened, or a hang. So the test that calls Run runs again, whole, in a process of its
        /// own (Program.Main), where Run starts the program.
        /// </summary>
        private static void RunInOwnProcess()
        {
            MethodBase test = new StackTrace().GetFrames().Select(f => f.GetMethod()).First(m => m.IsDefined(typeof(Xunit.FactAttribute), false));
            var start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                "\"" + typeof(Tray).Assembly.Location + "\" " + test.DeclaringType.FullName + " " + test.Name)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process child = Process.Start(start))
            {
                Task<string> output = child.StandardOutput.ReadToEndAsync(), errors = child.StandardError.ReadToEndAsync();
                // a bound for a run that hangs (a test takes seconds), so the whole run does not hang with it
                if (!child.WaitForExit(5 * 60 * 1000))
                    child.Kill();
                child.WaitForExit();
                if (child.ExitCode != 0)
                    throw new Xunit.Sdk.XunitException("in its own process (exit " + child.ExitCode + "): " + output.Result + errors.Result);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public NotifyIcon Icon { get { return Field<NotifyIcon>(Form, "searchNotifyIcon"); } }

        /// <summary>Runs the program's messages until the step says it is done (or a minute has passed).</summary>
        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>The task's result, the program's messages running meanwhile (its pipe server answers on them).</summary>
        public static T Wait<T>(System.Threading.Tasks.Task<T> task)
        {
            PumpUntil(() => task.IsCompleted);
            if (!task.IsCompleted)
                throw new TimeoutException("no answer within a minute");
            return task.Result;
        }

        /// <summary>The tray menu's item of that text.</summary>
        public MenuItem Item(string text)
        {
            foreach (MenuItem item in Icon.ContextMenu.MenuItems)
                if (item.Text == text)
                    return item;
            return null;
        }

        /// <summary>The search window the program keeps open (null when none).</summary>
        public Form Search
        {
            get
            {
                var keeper = Field<Jaldenex.Worksite.Search.SearchFormKeeper>(Form, "keeper");
                return keeper == null || keeper.IsFormClosed ? null : keeper.m_keptForm as Form;
            }
        }

        public void Dispose()
        {
            service.Stop();
            try { Registry.CurrentUser.DeleteSubKeyTree(InstallRootKey); } catch { }
            try { Registry.CurrentUser.DeleteSubKeyTree(OptionsKey); } catch { }
            try { Registry.CurrentUser.DeleteSubKeyTree(RegisteredServersKey); } catch { }
            try { Directory.Delete(Root, true); } catch { }
        }
    }
}
