using System;
using System.Linq;
using System.Windows.Forms;
using Jaldenex.Worksite.Windows;
using WorkSiteExpressSearch;
using Xunit;

// The tests point the DMS stand-in and the per-user settings at their own folders through process-wide environment
// variables, and the program's pipe has one name per user, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WESClient.Tests
{
    public class TrayTests
    {
        private static string[] Texts(Menu menu)
        {
            return menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
        }

        // Job: the program started: its pipe answers a client, and the tray menu offers the default search (express
        // search, as no preferences say otherwise), the registered servers, preferences (not before a login) and exit.
        [Fact]
        public void StartListensOnThePipeAndBuildsTheTrayMenu()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                        Assert.Equal("", Tray.Wait(client.Receive()));
                    Assert.Equal(new[] { "Open Express Search", "-", "Change Server", "Preferences", "-", "Exit" }, Texts(tray.Icon.ContextMenu));
                    Assert.Equal(new[] { "127.0.0.1" }, Texts(tray.Item("Change Server")));
                    Assert.False(tray.Item("Preferences").Enabled);
                    Assert.Equal("Express Search", tray.Icon.Text);
                });
        }

        // Job: "open search" in the tray menu logs in to the auto-login server and opens the express search window on it.
        [Fact]
        public void OpenSearchLogsInAndOpensTheExpressSearch()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    tray.Item("Open Express Search").PerformClick();

                    Assert.IsType<QuickSearchMainForm>(tray.Search);
                    Assert.True(tray.Search.Visible);
                    Assert.Equal("127.0.0.1", Tray.Field<QueryBox>(tray.Search, "queryBox").Session.ServerName);
                    Assert.True(tray.Item("Preferences").Enabled);
                });
        }

        // Job: "change server" logs in to the server picked, opens the search on it and ticks it in the menu.
        [Fact]
        public void ChangeServerOpensTheSearchOnThePickedServer()
        {
            using (var tray = new Tray("127.0.0.1", "localhost"))
                tray.Run(() =>
                {
                    tray.Item("Open Express Search").PerformClick();
                    tray.Search.Close();
                    Tray.PumpUntil(() => tray.Search == null);

                    tray.Item("Change Server").MenuItems.Cast<MenuItem>().Single(m => m.Text == "localhost").PerformClick();

                    Assert.IsType<QuickSearchMainForm>(tray.Search);
                    Assert.Equal("localhost", Tray.Field<QueryBox>(tray.Search, "queryBox").Session.ServerName);
                    MenuItem[] servers = tray.Item("Change Server").MenuItems.Cast<MenuItem>().ToArray();
                    Assert.True(servers.Single(m => m.Text == "localhost").Checked);
                    Assert.False(servers.Single(m => m.Text == "127.0.0.1").Checked);
                });
        }

        // Job: "preferences" opens the preferences dialog on the logged-in server; while it is open the pipe answers busy.
        [Fact]
        public void PreferencesOpensTheDialogAndThePipeAnswersBusyMeanwhile()
        {
            using (var tray = new Tray("127.0.0.1"))
            {
                string server = null, answer = null;
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                    {
                        Tray.Wait(client.Receive());
                        tray.Item("Open Express Search").PerformClick();
                        tray.Search.Close();
                        Tray.PumpUntil(() => tray.Search == null);
                        var timer = new Timer { Interval = 200 };
                        timer.Tick += (s, e) =>
                        {
                            WSPreferencesForm dialog = Application.OpenForms.OfType<WSPreferencesForm>().FirstOrDefault();
                            if (dialog == null || !dialog.Visible)
                                return;
                            timer.Stop();
                            server = Tray.Field<Com.Jaldenex.WorkSite.weldaVo.IManSession>(dialog, "_session").ServerName;
                            answer = Tray.Wait(client.Send(@"!session:127.0.0.1:\127.0.0.1\WES"));
                            dialog.Close();
                        };
                        timer.Start();

                        tray.Item("Preferences").PerformClick();

                        timer.Dispose();
                        Assert.Equal("127.0.0.1", server);
                        Assert.Equal("ClientBusy", answer);
                    }
                });
            }
        }

        // Job: "exit" closes the program: its pipe tells the client the server stops, and no one can connect any more.
        [Fact]
        public void ExitStopsThePipeServer()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                    {
                        Tray.Wait(client.Receive());

                        tray.Item("Exit").PerformClick();

                        Assert.True(tray.Form.IsDisposed || !tray.Form.Visible);
                        // written while the window closed
                        Assert.Equal("ServerStop", client.Receive().Result);
                        Assert.False(System.IO.File.Exists(PipeClient.Path) || System.IO.Directory.Exists(PipeClient.Path));
                    }
                });
        }
    }
}
