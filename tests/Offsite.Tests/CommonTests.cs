using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Microsoft.Win32;
using Xunit;

namespace Offsite.Tests
{
    /// <summary>Part 019 (Jaldenex.Worksite.Common): the connection manager, the context items and the NRL file name.</summary>
    public class CommonTests : IDisposable
    {
        private const string OptionsKey = @"Software\Jaldenex\WorkSite\8.0\Common\Options";

        public CommonTests()
        {
            ComActivation.BuiltInCommands.Register();
            Environment.SetEnvironmentVariable("DMS_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "Offsite.Tests-" + Guid.NewGuid().ToString("N")));
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(SyncOptionsCommandTests.ServersKey + SyncOptionsCommandTests.Server, false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OptionsKey))
                key.DeleteValue("Service Port", false);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(OptionsKey))
                key.DeleteValue("NrlFileFormat", false);
        }

        private static ConnectionState Next(BlockingCollection<ConnectionState> states, ConnectionState wanted)
        {
            ConnectionState state;
            // The manager checks again on its own every 30 seconds: a generous bound, no timing asserted.
            while (states.TryTake(out state, TimeSpan.FromSeconds(150)))
                if (state == wanted)
                    return state;
            throw new TimeoutException("no " + wanted + " reported");
        }

        [Fact]
        public void TheManagerReportsARegisteredServerGoingUpAndDown()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OptionsKey))
                key.SetValue("Service Port", port.ToString());
            SyncOptionsCommandTests.SetAutoLogin("Y");

            var states = new BlockingCollection<ConnectionState>();
            // As the client's main window starts it.
            var manager = new ConnectionManager(new ManDMSClass());
            manager.ConnectionStateChanged += (s, e) => states.Add(e.State);
            try
            {
                if (manager.State != ConnectionState.Connected)
                    Next(states, ConnectionState.Connected);
                listener.Stop();
                Assert.Equal(ConnectionState.Disconnected, Next(states, ConnectionState.Disconnected));
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                Assert.Equal(ConnectionState.Connected, Next(states, ConnectionState.Connected));
                Assert.Equal(ConnectionState.Connected, manager.State);
            }
            finally
            {
                listener.Stop();
                manager.Dispose();
            }
        }

        [Fact]
        public void TheContextItemsGiveTheHostsSessionAndTheNrlNameFollowsTheRegistryFormat()
        {
            // The host's context items, as the DMS client hands them to a command.
            IManDMS dms = new ManDMSClass();
            IManSession session = dms.Sessions.Add(SyncOptionsCommandTests.Server);
            session.TrustedLogin();
            ContextItems context = new ContextItemsClass();
            context.Add(WSContextItems.g_bstrNRTDMS, dms);
            context.Add(WSContextItems.g_bstrSelectedNRTSessions, new object[] { session });
            var items = new WSContextItems(context);
            Assert.Same(dms, items.GetIManDMS());
            Assert.Same(session, items.GetIManSession());
            Assert.Null(items.Item(WSContextItems.g_bstrSelectedIManSession));

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "text");
            IManDocument doc = items.GetIManSession().PreferredDatabase.CreateDocument();
            doc.SetAttributeByID(imProfileAttributeID.imProfileDescription, "Lease");
            doc.SetAttributeByID(imProfileAttributeID.imProfileAuthor, session.UserID);
            object errors = null;
            doc = doc.CheckIn(file, imCheckinDisposition.imCheckinNewDocument, default(imCheckinOptions), ref errors);
            File.Delete(file);

            // database_number(version) description, as the machine's client options name it
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(OptionsKey))
                key.SetValue("NrlFileFormat", string.Format("{0}_{1}({2}) {3}", (int)imProfileAttributeID.imProfileAttributeID_DATABASE,
                    (int)imProfileAttributeID.imProfileDocNum, (int)imProfileAttributeID.imProfileVersion, (int)imProfileAttributeID.imProfileDescription));
            Assert.Equal(string.Format("{0}_{1}({2})_Lease", doc.Database.Name, doc.Number, doc.Version), iManExtUtil.GetNrlFormat(doc));
        }
    }
}
