using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>Connects the add-in to a stand-in host application as Office does at startup (OnConnection).</summary>
    static class AddinHost
    {
        static Com.weldaVo.WorkSiteOfficeAddins.Connect s_connected;

        public static Com.weldaVo.WorkSiteOfficeAddins.Connect Connect(object application)
        {
            ComActivation.BuiltInCommands.Register();
            // One Office at a time on this machine: the earlier test's host shuts down (its add-in's timers stop) first.
            if (s_connected != null)
            {
                Array shutdown = Array.CreateInstance(typeof(object), new[] { 1 }, new[] { 1 });
                s_connected.OnBeginShutdown(ref shutdown);
                MethodInfo onDisconnection = s_connected.GetType().GetMethod("OnDisconnection");
                onDisconnection.Invoke(s_connected, new object[] { Enum.ToObject(onDisconnection.GetParameters()[0].ParameterType, 0), shutdown });
            }
            // Office is one application per process, and 050's MiscUtil keeps the first host it is handed for the process
            // (MiscUtil.SetupApplication): each test's Office starts as a new process does, with no host kept from an earlier
            // test (an Excel kept from an earlier test makes Word's insert file, compare and combine do nothing).
            foreach (string host in new[] { "wordApplication", "excelApplication", "powerPointApplication", "visioApplication" })
                typeof(Com.weldaVo.WorkSiteOfficeAddinExt.MiscUtil).GetField(host, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AnswerMessageBoxes();
            // Each test starts as a freshly started client does: no mode held yet (the DMS client is one per process).
            Jaldenex.Worksite.Common.WSApplication.GetWSApplication().ApplicationMode = Com.Jaldenex.Worksite.iManExt.enumAppMode.appnone;
            var connect = new Com.weldaVo.WorkSiteOfficeAddins.Connect();
            // custom is a one-element array numbered from 1; 1 = started by the user.
            Array custom = Array.CreateInstance(typeof(object), new[] { 1 }, new[] { 1 });
            custom.SetValue(1, 1);
            MethodInfo onConnection = connect.GetType().GetMethod("OnConnection");
            // ext_cm_Startup (1): the add-in's own embedded copy of the Extensibility enum.
            onConnection.Invoke(connect, new object[] { application, Enum.ToObject(onConnection.GetParameters()[1].ParameterType, 1), new Microsoft.Office.Core.COMAddInClass("addin", "addin", connect), custom });
            return s_connected = connect;
        }

        static Timer s_user;

        /// <summary>
        /// A user at the screen: a message box left open (Mono's or the add-in's WSMessageBox) is printed and closed once it
        /// has stood through a whole tick, so that no test waits for ever on one (tests that read message boxes answer them first).
        /// </summary>
        static void AnswerMessageBoxes()
        {
            s_user?.Dispose();
            s_user = new Timer { Interval = 2000 };
            var seen = new System.Collections.Generic.List<Form>();
            s_user.Tick += (sender, e) =>
            {
                var open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && (f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "WSMessageBox")).ToList();
                var left = open.Where(seen.Contains).ToList();
                seen.Clear();
                seen.AddRange(open.Except(left));
                foreach (Form box in left)
                {
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Console.Error.WriteLine("message box closed: " + box.Text + ": " + (text != null ? text.GetValue(box) : ""));
                    box.Close();
                }
            };
            s_user.Start();
        }

        /// <summary>
        /// Word with a document open, on a machine where the DMS client is installed (its install root; the add-in then
        /// reads its own command table) and the DMS stand-in's server is registered for automatic login.
        /// </summary>
        public static Word.ApplicationClass InstalledWord()
        {
            string dir = Path.Combine(Path.GetTempPath(), "worksiteofficeaddins-tests", "install");
            Directory.CreateDirectory(dir);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\InstallRoot"))
                key.SetValue("Path", dir + Path.DirectorySeparatorChar);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\127.0.0.1"))
                key.SetValue("AutoLogin", "Y");
            string file = Path.Combine(dir, "memo.docx");
            File.WriteAllText(file, "memo");
            var word = new Word.ApplicationClass();
            object fileName = file;
            word.Documents.Open(ref fileName);
            return word;
        }

        /// <summary>Office's OnStartupComplete, once the add-in is connected and the file open.</summary>
        public static void StartupComplete(Com.weldaVo.WorkSiteOfficeAddins.Connect connect)
        {
            Array custom = Array.CreateInstance(typeof(object), new[] { 1 }, new[] { 1 });
            custom.SetValue(1, 1);
            connect.OnStartupComplete(ref custom);
        }

        public static object CommandManager(Com.weldaVo.WorkSiteOfficeAddins.Connect connect)
        {
            return connect.GetType().GetField("_wsCmdMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(connect);
        }
    }
}
