using System;
using System.Text;
using System.Xml;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Reads the SAML response an identity provider posted back.
    /// </summary>
    internal class SamlToken
    {
        /// <summary>
        /// Decodes the base64 SAMLResponse and returns its assertion, base64 encoded, as the token
        /// for the SAML login; null when the response holds no assertion.
        /// </summary>
        public static string ParseSamlResponse(string base64saml, string host)
        {
            try
            {
                string xml = Encoding.UTF8.GetString(Convert.FromBase64String(base64saml));

                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);

                XmlNodeList assertions = doc.GetElementsByTagName("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion");
                if (assertions.Count == 0)
                {
                    assertions = doc.GetElementsByTagName("Assertion", "urn:oasis:names:tc:SAML:1.0:assertion");
                }
                if (assertions.Count == 0)
                {
                    Logger.LogMessage(string.Format("no assertion in SAML response for {0}", host));
                    return null;
                }

                return Convert.ToBase64String(Encoding.UTF8.GetBytes(assertions[0].OuterXml));
            }
            catch (Exception e)
            {
                Logger.LogMessage(string.Format("invalid SAML response for {0}: {1}", host, e.Message));
                return null;
            }
        }
    }
}
