using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using weldaVo.Utilities;
using Xunit;

namespace weldaVo.Work.ADFS.Tests
{
    public class AuthenticatorTests
    {
        // the callers' cookies, as the authenticators keep them
        private static readonly string CommonLoginCookie = MiscUtility.RestoreString("C2E29CA5A333CBEB50C4A6EC535FEEC3");
        private static readonly string WebExtensionCookie = MiscUtility.RestoreString("CAC805DAF7F41F09D2A4FC4AEDB088B8");

        /// <summary>
        /// Lets the "user" submit the login page once the form shows it.
        /// </summary>
        private static Restore SubmitLoginPageAs(StandInServer server, string user, string password)
        {
            var saved = ExplictLoginForm.CreateInstance;
            var restore = new Restore(() => ExplictLoginForm.CreateInstance = saved);
            ExplictLoginForm.CreateInstance = () =>
            {
                var form = new ExplictLoginForm();
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    if (form.Transparent) return;   // the page is not shown yet
                    timer.Stop();
                    restore.PagesSubmitted++;
                    var browser = form.Controls.OfType<DotNetBrowser2>().Single();
                    browser.Navigate(server.Url + "/login/network.html", "userid=" + user + "&password=" + password, "");
                };
                form.Shown += (s, e) => timer.Start();
                return form;
            };
            return restore;
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action _undo;
            public Restore(Action undo) { _undo = undo; }
            public int PagesSubmitted;
            public void Dispose() { _undo(); }
        }

        /// <summary>the credential a user asked to remember at an earlier login</summary>
        private class CredentialSaver : WExplicitLoginAgent
        {
            public bool Save(string host, string user, string password)
            {
                HostUri = host;
                return PersistCredential(user, password);
            }
        }

        private static string RunSta(Func<string> call)
        {
            string result = null;
            Exception error = null;
            var thread = new Thread(() => { try { result = call(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "login did not finish");
            if (error != null) throw error;
            return result;
        }

        private static CommonLoginAuthenticator NewCommonLogin(StandInServer server, CommonLoginTypes type)
        {
            return new CommonLoginAuthenticator
            {
                HostUri = server.Url,
                LoginType = type,
                ClientProcId = Process.GetCurrentProcess().Id,
                AppCookie = CommonLoginCookie
            };
        }

        [Fact]
        public void CommonLoginExecute_ThroughLoginForm_ReturnsAppTokenTheServerIssued()
        {
            using (var server = new StandInServer(StandInServer.User("akim", "pass1")))
            using (var user = SubmitLoginPageAs(server, "akim", "pass1"))
            {
                var auth = NewCommonLogin(server, CommonLoginTypes.Explicit);

                string token = RunSta(() => auth.Execute());

                Assert.Equal(1, user.PagesSubmitted);
                Assert.Equal("akim", server.Host.Store.CheckToken(token, "app"));
                Assert.InRange(auth.TokenExpiry, DateTime.Now.AddMinutes(55), DateTime.Now.AddMinutes(61));
            }
        }

        [Fact]
        public void WebExtensionExecute_ReturnsRedirectTheServerIssued()
        {
            using (var server = new StandInServer(StandInServer.User("jsmith", "secret")))
            {
                Assert.True(new RefreshToken(server.Url).FromCredential("jsmith", "secret"));
                var auth = new WebExtensionAuthenticator
                {
                    AppCookie = WebExtensionCookie,
                    ClientProcId = Process.GetCurrentProcess().Id,
                    RequestUrl = server.Url + "/auth/oauth2/authorize?response_type=code&client_id=ext&redirect_uri=" + Uri.EscapeDataString("http://127.0.0.1/ext/cb")
                };

                string redirect = auth.Execute();

                Assert.StartsWith("http://127.0.0.1/ext/cb?code=", redirect);
                string code = Uri.UnescapeDataString(redirect.Substring(redirect.IndexOf("code=") + 5));
                Assert.Equal("jsmith", server.Host.Store.CheckToken(code, "code"));
            }
        }

        [Fact]
        public void WebExtensionExecute_WithoutSignIn_ReturnsEmptyWithError()
        {
            using (var server = new StandInServer(StandInServer.User("jsmith", "secret")))
            {
                var auth = new WebExtensionAuthenticator
                {
                    AppCookie = WebExtensionCookie,
                    ClientProcId = Process.GetCurrentProcess().Id,
                    RequestUrl = server.Url + "/auth/oauth2/authorize?client_id=ext&redirect_uri=x"
                };

                Assert.Equal("", auth.Execute());
                Assert.NotEmpty(auth.LastError);
            }
        }

        [Fact]
        public void CommonLoginExecute_WrongCookie_RefusesWithoutCallingServer()
        {
            using (var server = new StandInServer(StandInServer.User("jsmith", "secret")))
            {
                var auth = NewCommonLogin(server, CommonLoginTypes.Explicit);
                auth.AppCookie = "someone else";

                Assert.Null(auth.Execute());
                Assert.Null(new RefreshToken(server.Url).Token);
            }
        }

        [Fact]
        public void CommonLoginExecute_RevokedRefreshToken_SignsInAgainAndReturnsNewAppToken()
        {
            using (var server = new StandInServer(StandInServer.User("jsmith", "secret")))
            {
                Assert.True(new CredentialSaver().Save(server.Url, "jsmith", "secret"));
                var revoked = new RefreshToken(server.Url);
                Assert.True(revoked.FromCredential("jsmith", "secret"));
                server.Host.Store.RevokeToken(revoked.Token);
                var auth = NewCommonLogin(server, CommonLoginTypes.Virtual);

                string token = RunSta(() => auth.Execute());

                Assert.Equal("jsmith", server.Host.Store.CheckToken(token, "app"));
                Assert.NotEqual(revoked.Token, new RefreshToken(server.Url).Token);
            }
        }

        [Fact]
        public void CommonLoginExecute_KeyThatCannotEncrypt_ReturnsNoTokenWithError()
        {
            using (var server = new StandInServer(StandInServer.User("jsmith", "secret")))
            {
                Assert.True(new CredentialSaver().Save(server.Url, "jsmith", "secret"));
                var auth = NewCommonLogin(server, CommonLoginTypes.Virtual);
                auth.PublicKey = "not a key";

                Assert.Equal("", RunSta(() => auth.Execute()));
                Assert.Equal(1, auth.LastErrorCode);
            }
        }
    }
}
