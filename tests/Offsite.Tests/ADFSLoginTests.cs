using System;
using System.Xml;
using ADFSLoginMessenger;
using Xunit;

namespace Offsite.Tests
{
    /// <summary>The AD FS login launcher the client calls before logging in to an AD FS server.</summary>
    public class ADFSLoginTests
    {
        private static string Saml(DateTime notOnOrAfter)
        {
            return "<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\"><saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\">"
                + "<saml:Conditions NotBefore=\"" + XmlConvert.ToString(notOnOrAfter.AddHours(-2), XmlDateTimeSerializationMode.Utc)
                + "\" NotOnOrAfter=\"" + XmlConvert.ToString(notOnOrAfter, XmlDateTimeSerializationMode.Utc) + "\"/></saml:Assertion></samlp:Response>";
        }

        [Fact]
        public void ATokenStillValidIsReturnedWithoutAskingTheUserAgain()
        {
            string saml = Saml(DateTime.UtcNow.AddHours(1));
            Assert.True(new SamlToken("weldaVo_ADFS_RefreshToken").Save(saml));

            var login = new ADFSLoginAuthenticator { ServerName = "127.0.0.1", ServicePort = 8443, TimeOut = 5 };
            Assert.Equal(saml, login.Execute());
        }

        [Fact]
        public void WithoutAServerNameThereIsNoLogin()
        {
            new SamlToken("weldaVo_ADFS_RefreshToken").Save(Saml(DateTime.UtcNow.AddHours(1)));
            Assert.Equal(string.Empty, new ADFSLoginAuthenticator().Execute());
        }
    }
}
