using System;
using weldaVo.IWInterfaces;
using Xunit;

namespace weldaVo.iwObjects.Tests
{
    [Collection("server")]
    public class ServerMgrTests
    {
        [Fact]
        public void LoadsServerListLogsInAndOut()
        {
            var servers = ServerFixture.LoadServerList();
            Assert.Equal(1, servers.Count);
            var server = servers.Item(0);
            Assert.Same(server, WServerMgr.Instance.PreferredServer);
            Assert.Equal("127.0.0.1", server.Display_name);

            Environment.SetEnvironmentVariable("IMANRESTCLIENT_USER", ServerFixture.User);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", ServerFixture.Password);
            int code;
            string error;
            Assert.Equal(0, server.AutoLogin(out code, out error));
            Assert.Equal(IWEnumConnectionMode.WCM_TokenLogon, server.IsConnected);
            Assert.True(server.Connected);
            Assert.Equal(ServerFixture.User, server.LoginUserID);
            Assert.Contains(ServerFixture.Library, server.Databases);
            Assert.True(server.DatabaseExists("lib1"));

            server.Logout();
            Assert.False(server.TokenExists);
        }
    }
}
