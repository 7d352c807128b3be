using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using ComActivation;
using Jaldenex.Worksite.Common;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace WorkSiteOfficeAddins.Tests
{
    /// <summary>
    /// The session jobs of part 050 reached as Word reaches them: a ribbon button through the add-in's dispatch
    /// (Connect.OnWorkSiteAction -> the command table's class, created by name from 050 -> its IWS* interface: WSSession
    /// connect/disconnect, WSApplicationSwitch, WSRegisterServers, WSAbout), with the DMS client installed and the DMS
    /// stand-in among its registered servers. Each test logs out again (the DMS state is one per process).
    /// </summary>
    public class SessionJobTests
    {
        [Fact]
        public void LoginWorkSite_LogsInTheRegisteredServer_AndASecondClickLogsOut()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);

            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            Assert.True(WSApplication.GetWSApplication().Connected);

            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            Assert.False(WSApplication.GetWSApplication().Connected);
        }

        [Fact]
        public void ApplicationMode_SwitchesToTheModeChosenInTheModeDialog()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);

            Assert.False(WSApplication.GetWSApplication().Connected);
            // The mode dialog's choice: connected.
            connect.OnWorkSiteAction(new RibbonControl("WorkSite.ApplicationMode", null, word.ActiveWindow));
            Assert.True(WSApplication.GetWSApplication().Connected);

            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
        }

        /// <summary>
        /// The add-in's snap connect asks WSSession to connect without UI (052 WSCommandManager.FileHandlers.cs SnapConnect):
        /// with no mode to take silently (none remembered yet), no mode dialog comes up and nothing connects.
        /// </summary>
        [Fact]
        public void ConnectServer_WithoutUI_ShowsNoModeDialogWhenNoModeCanBeTakenSilently()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            var session = new Com.weldaVo.WorkSiteOfficeAddinExt.WSSession { ApplicationObject = word, WSCache = new Com.weldaVo.WorkSiteAddinInterfaces.WSCache() };
            bool cancel = false;
            try
            {
                Assert.False(session.ConnectServer(true, ref cancel));
                Assert.False(WSApplication.GetWSApplication().Connected);
            }
            finally
            {
                if (WSApplication.GetWSApplication().Connected)
                    connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            }
        }

        [Fact]
        public void RegisterServers_WhileOnline_RegistersAndLogsInTheServersTheUserPicks()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
            // The user picks a second server in the client's "register servers" dialog.
            HostSettings.Values["RegisterServer.Servers"] = "dms2";
            try
            {
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.RegisterServers", null, word.ActiveWindow));
            }
            finally
            {
                HostSettings.Values.Remove("RegisterServer.Servers");
            }

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\dms2"))
                Assert.NotNull(key);
            Assert.Contains(WSApplication.GetWSApplication().DMS.Sessions.Cast<IManSession>(), s => s.ServerName == "dms2" && s.Connected);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));
        }
    
        [Fact]
        public void About_ShowsTheLoggedInSessions()
        {
            var word = AddinHost.InstalledWord();
            var connect = AddinHost.Connect(word);
            AddinHost.StartupComplete(connect);
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));

            // The user reads the About box and closes it.
            string[] servers = null;
            using (var user = new Timer { Interval = 100 })
            {
                user.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "AboutBox");
                    if (box == null)
                        return;
                    user.Stop();
                    var sessions = (ListView)box.GetType().GetField("lvwSession", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    servers = sessions.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    box.Close();
                };
                user.Start();
                connect.OnWorkSiteAction(new RibbonControl("Jaldenex.AboutWorkSiteIntegration", null, word.ActiveWindow));
            }
            connect.OnWorkSiteAction(new RibbonControl("Jaldenex.LoginWorkSite", null, word.ActiveWindow));

            Assert.Contains("127.0.0.1", servers);
        }
    }
}
