using System;
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace weldaVo.Work.ADFS.Tests
{
    public class LoginRuleTests
    {
        [Fact]
        public void CreateAutoAgent_WrapsRequestedAgentAndReportsItsType()
        {
            var agent = WLoginAgentFactory.CreateAutoAgent(CommonLoginTypes.Explicit);

            Assert.IsType<WAutoLoginAgent>(agent);
            Assert.Equal(CommonLoginTypes.Explicit, agent.LoginType);
        }

        [Fact]
        public void CreateAgent_OAuth2NeedsRegisteredClient()
        {
            Assert.Throws<NotImplementedException>(() => WLoginAgentFactory.CreateAgent(CommonLoginTypes.OAuth2));
            Assert.Throws<ArgumentNullException>(() => WLoginAgentFactory.CreateAgentWithIDs(CommonLoginTypes.OAuth2, null, "ext"));
        }

        [Fact]
        public void CreateAutoAgentWithIDs_AutoGivesUnwrappedAuto2()
        {
            var agent = WLoginAgentFactory.CreateAutoAgentWithIDs(CommonLoginTypes.Auto, "client", "ext");

            Assert.IsType<WAuto2LoginAgent>(agent);
            Assert.Equal(CommonLoginTypes.Auto2, agent.LoginType);
        }

        [Fact]
        public void CommonLoginExecute_UndefinedLoginType_FailsWithError()
        {
            var auth = new CommonLoginAuthenticator
            {
                HostUri = "http://127.0.0.1:1",
                ClientProcId = System.Diagnostics.Process.GetCurrentProcess().Id,
                AppCookie = weldaVo.Utilities.MiscUtility.RestoreString("C2E29CA5A333CBEB50C4A6EC535FEEC3")
            };

            Assert.Equal("", auth.Execute());
            Assert.Equal(1, auth.LastErrorCode);
        }

        private class FailingAgent : WLoginAgentBase
        {
            public FailingAgent(CommonLoginTypes t) { _loginType = t; }
            protected override bool GetRefreshToken(RefreshToken rtoken) { LastErrorCode = 401; return false; }
        }

        [Fact]
        public void AutoAgent_KerberosFails_TriesExplicitWhenServerHasNoSaml()
        {
            using (var server = new StandInServer(new Newtonsoft.Json.Linq.JObject { ["capabilities"] = new Newtonsoft.Json.Linq.JArray("kerberos") }))
            {
                var asked = new List<CommonLoginTypes>();
                var saved = WLoginAgentFactory.CreateAgent;
                WLoginAgentFactory.CreateAgent = t => { asked.Add(t); return new FailingAgent(t); };
                try
                {
                    var agent = new WAutoLoginAgent { HostUri = server.Url };

                    Assert.False(agent.GetRefreshToken());
                    Assert.Equal(new[] { CommonLoginTypes.Kerberos, CommonLoginTypes.Explicit }, asked.ToArray());
                    Assert.Equal(401, agent.LastErrorCode);
                }
                finally
                {
                    WLoginAgentFactory.CreateAgent = saved;
                }
            }
        }

        [Fact]
        public void ParseSamlResponse_ReturnsTheAssertionOnly()
        {
            string assertion = "<saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"a1\"><saml:Subject>jsmith</saml:Subject></saml:Assertion>";
            string response = "<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" ID=\"r1\">" + assertion + "</samlp:Response>";

            string token = SamlToken.ParseSamlResponse(Convert.ToBase64String(Encoding.UTF8.GetBytes(response)), "127.0.0.1");

            Assert.Equal(assertion, Encoding.UTF8.GetString(Convert.FromBase64String(token)));
            Assert.Null(SamlToken.ParseSamlResponse(Convert.ToBase64String(Encoding.UTF8.GetBytes("<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\"/>")), "127.0.0.1"));
        }
    }
}
