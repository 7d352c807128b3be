using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Windows;
using WorkSiteExpressSearch;
using Xunit;

namespace WESClient.Tests
{
    /// <summary>Messages another program sends on the tray program's pipe: "objectId\server\application".</summary>
    public class PipeTests
    {
        /// <summary>A workspace of that name on the server, made through a session of the DMS stand-in of its own.</summary>
        private static string Workspace(string name)
        {
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add("127.0.0.1");
            session.TrustedLogin();
            IManWorkspace workspace = ((DatabaseImpl)session.PreferredDatabase).CreateWorkspace();
            workspace.Name = name;
            workspace.Update();
            return workspace.ObjectID;
        }

        /// <summary>The object the express search took as its scope.</summary>
        private static string Scope()
        {
            var scope = (IManObject)typeof(QuickSearchMainForm).Assembly.GetType("WSExpressSearch.Common")
                .GetProperty("ScopeObject", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            return scope == null ? null : scope.ObjectID;
        }

        // Job: a message for the express search (WES), sent as soon as the pipe appears (the program's first message),
        // logs in to the server and opens the express search scoped to the object.
        [Fact]
        public void MessageOpensTheExpressSearchScopedToTheObject()
        {
            using (var tray = new Tray("127.0.0.1"))
            {
                // in the test's own process (Tray.Run): the client waits for the pipe before the program has started
                string matter = Program.OwnProcess ? Workspace("Harbour lease") : null;
                PipeClient client = null;
                Task<string> answer = Program.OwnProcess ? Task.Run(() =>
                {
                    client = new PipeClient();
                    client.Receive().Wait();
                    return client.Send(matter + @"\127.0.0.1\WES").Result;
                }) : null;
                tray.Run(() =>
                {
                    Assert.Equal("", Tray.Wait(answer));

                    Assert.IsType<QuickSearchMainForm>(tray.Search);
                    Assert.Equal("127.0.0.1", Tray.Field<QueryBox>(tray.Search, "queryBox").Session.ServerName);
                    Assert.Equal(matter, Scope());
                    client.Dispose();
                });
            }
        }

        // Job: a message while the express search is open scopes that same window to the new object.
        [Fact]
        public void MessageScopesTheOpenSearch()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                    {
                        string first = Workspace("Harbour lease"), second = Workspace("Mill merger");
                        Tray.Wait(client.Receive());
                        Tray.Wait(client.Send(first + @"\127.0.0.1\WES"));
                        Form opened = tray.Search;

                        Assert.Equal("", Tray.Wait(client.Send(second + @"\127.0.0.1\WES")));

                        Assert.Same(opened, tray.Search);
                        Assert.Equal(second, Scope());
                    }
                });
        }

        // Rule: a server that is not registered for the user gets ServerNotAvailable, and no window opens.
        [Fact]
        public void UnregisteredServerAnswersServerNotAvailable()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                    {
                        string matter = Workspace("Harbour lease");
                        Tray.Wait(client.Receive());

                        Assert.Equal("ServerNotAvailable", Tray.Wait(client.Send(matter + @"\localhost\WES")));

                        Assert.Null(tray.Search);
                    }
                });
        }

        // Rule: a message without an object id is ignored: no answer, no window.
        [Fact]
        public void MessageWithoutObjectIsIgnored()
        {
            using (var tray = new Tray("127.0.0.1"))
                tray.Run(() =>
                {
                    using (var client = new PipeClient())
                    {
                        Tray.Wait(client.Receive());

                        Assert.Equal("", Tray.Wait(client.Send(@"\127.0.0.1\WES")));

                        Assert.Null(tray.Search);
                    }
                });
        }
    }
}
