using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using RestServer;
using weldaVo.IWInterfaces;
using weldaVo.iwObjects;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects.Tests
{
    /// <summary>
    /// The REST server stand-in on 127.0.0.1 with a small library, and the server list that names it.
    /// </summary>
    public static class ServerFixture
    {
        private static RestServerHost _host;
        private static readonly object _sync = new object();

        public const string User = "jdoe";
        public const string Password = "secret";
        public const string Library = "LIB1";

        public static RestServerHost Host
        {
            get
            {
                lock (_sync)
                {
                    if (_host == null)
                    {
                        string data = Path.Combine(Path.GetTempPath(), "iwobjects-rest-" + Guid.NewGuid().ToString("N"));
                        _host = new RestServerHost(FreePort(), data);
                        _host.Store.Seed(JObject.Parse(Seed));
                        _host.Start();
                    }
                    return _host;
                }
            }
        }

        /// <summary>
        /// Server URL as the server list gives it.
        /// </summary>
        public static string ServerUrl
        {
            get { return Host.BaseUrl + "/api"; }
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Writes a server list naming the stand-in and points the server manager at it.
        /// </summary>
        public static IWWeldaVoServers LoadServerList()
        {
            string dir = Path.Combine(Path.GetTempPath(), "iwobjects-cfg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "iManWork.config");
            File.WriteAllText(file,
                "<configuration>" +
                "<recent><server>standin</server></recent>" +
                "<standin><url>" + ServerUrl + "</url><authentication>network</authentication><user_id>" + User + "</user_id></standin>" +
                "</configuration>");
            WServerMgr.Instance.UserConfigureFile = file;
            return WServerMgr.Instance.AllServers;
        }

        /// <summary>
        /// A server of the list, signed in with the given password.
        /// </summary>
        public static IWWeldaVoServer LoggedInServer()
        {
            var server = LoadServerList().Item(0);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_USER", User);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", Password);
            int code;
            string error;
            if (server.AutoLogin(out code, out error) != 0)
                throw new InvalidOperationException("login failed: " + code + " " + error);
            return server;
        }

        public static IWRestConnector Connector(IWWeldaVoServer server)
        {
            return WRestV2ClientConnector.CreateInstance(server.RestService);
        }

        private const string Seed = @"{
  'users': [ { 'user_id': 'jdoe', 'password': 'secret', 'email': 'jdoe@example.test', 'full_name': 'John Doe', 'preferred_database': 'LIB1' } ],
  'libraries': [ { 'alias': 'LIB1', 'region': 'home' } ],
  'folders': { 'LIB1': [
    { 'id': 'LIB1!10', 'name': 'Matters', 'folder_type': 'regular', 'name_value_pairs': { 'client': 'ACME', 'matter': '42' } },
    { 'id': 'LIB1!11', 'name': 'Letters', 'parent_id': 'LIB1!10', 'folder_type': 'regular' } ] },
  'documents': { 'LIB1': [
    { 'id': 'LIB1!100.1', 'document_number': 100, 'version': 1, 'name': 'Contract', 'extension': 'txt', 'type': 'ANSI',
      'content': 'contract text', 'parent_folders': [ 'LIB1!11' ], 'operations': { 'checkin': 'true', 'delete': 'false' } } ] },
  'customs': { 'LIB1': { 'custom1': [ { 'id': 'ACME', 'description': 'Acme Corp' } ],
                         'custom2': [ { 'id': '42', 'description': 'Merger', 'parent': 'ACME' },
                                      { 'id': '43', 'description': 'Lease', 'parent': 'ACME' } ] } }
}";
    }
}
