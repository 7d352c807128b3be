using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using RestServer;

namespace weldaVo.Work.ADFS.Tests
{
    /// <summary>
    /// The REST server stand-in on a free 127.0.0.1 port with a fresh data folder.
    /// </summary>
    internal sealed class StandInServer : IDisposable
    {
        private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "adfs-tests-" + Guid.NewGuid().ToString("N"));

        public StandInServer(JObject seed)
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();

            Host = new RestServerHost(port, _dataDir);
            Host.Store.Seed(seed);
            Host.Start();
        }

        public RestServerHost Host { get; private set; }

        public string Url { get { return Host.BaseUrl; } }

        public static JObject User(string id, string password)
        {
            return new JObject { ["users"] = new JArray(new JObject { ["user_id"] = id, ["password"] = password, ["email"] = id + "@example.test" }) };
        }

        public void Dispose()
        {
            Host.Dispose();
            try { Directory.Delete(_dataDir, true); } catch (IOException) { }
        }
    }
}
