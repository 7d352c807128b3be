using System;
using Xunit;

namespace weldaVo.iwObjects.Tests
{
    [Collection("server")]
    public class LoginErrorTests
    {
        [Fact]
        public void WrongPasswordGivesServerError()
        {
            var server = ServerFixture.LoadServerList().Item(0);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_USER", ServerFixture.User);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", "wrong");

            int code;
            string error;
            Assert.Equal(-1, server.AutoLogin(out code, out error));
            Assert.Equal(401, code);
            Assert.Contains("invalid user name or password", error);
            Assert.False(server.TokenExists);
        }

        [Fact]
        public void ThreeFailedLoginsHoldOffTheNextAttempt()
        {
            var server = ServerFixture.LoadServerList().Item(0);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_USER", ServerFixture.User);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", "wrong");
            int code;
            string error;
            for (int i = 0; i < 3; i++)
                Assert.Equal(-1, server.AutoLogin(out code, out error));

            // the right password now is not even tried: the last failure is reported again
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", ServerFixture.Password);
            Assert.Equal(-1, server.AutoLogin(out code, out error));
            Assert.Equal(401, code);
            Assert.False(server.TokenExists);
        }

        [Fact]
        public void SilentLoginFailuresDoNotCount()
        {
            var server = ServerFixture.LoadServerList().Item(0);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_USER", ServerFixture.User);
            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", "wrong");
            int code;
            string error;
            for (int i = 0; i < 3; i++)
                Assert.Equal(-1, server.AutoLogin(out code, out error, true));

            Environment.SetEnvironmentVariable("IMANRESTCLIENT_PASSWORD", ServerFixture.Password);
            Assert.Equal(0, server.AutoLogin(out code, out error));
        }
    }
}
