/*
 * Maps a CommonLoginTypes value to a new login agent through four static, reassignable delegates.
 * Two return the concrete agent for a type, and two wrap it in an auto agent: WAutoLoginAgent for
 * the plain variant and WAuto2LoginAgent for the one that takes IDs. Only the WithIDs delegates
 * pass the registered client and extension IDs to the agents that need them, and each delegate
 * throws NotImplementedException for any type it does not list.
 */
using IW = weldaVo.Work;
using IWL = weldaVo.Work.Logger;

using System;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// All factories are static fields, so the instance constructor leaves nothing to set up.
    /// </summary>
    internal class WLoginAgentFactory
    {
        public WLoginAgentFactory()
        {

        }

        /// <summary>
        /// Covers seven types; Auto2 and OAuth2 are not listed here and fall to the default throw.
        /// WAutoLoginAgent builds its Kerberos, SAML and Explicit fallbacks through this delegate.
        /// </summary>
        internal static Func<CommonLoginTypes, WLoginAgentBase> CreateAgent = (CommonLoginTypes loginType) =>
        {
            WLoginAgentBase agent = null;

            switch (loginType)
            {
                case CommonLoginTypes.Virtual:
                    agent = new WVirtualLoginAgent();
                    break;

                case CommonLoginTypes.Network:
                    agent = new WNetworkLoginAgent();
                    break;

                case CommonLoginTypes.Kerberos:
                    agent = new WKerberosLoginAgent();
                    break;

                case CommonLoginTypes.Saml:
                    agent = new WSamlLoginAgent();
                    break;

                case CommonLoginTypes.Trusted:
                    agent = new WTrustedLoginAgent();
                    break;

                case CommonLoginTypes.Auto:
                    agent = new WAutoLoginAgent();
                    break;

                case CommonLoginTypes.Explicit:
                    agent = new WExplicitLoginAgent();
                    break;

                // Anything not listed above, including Auto2 and OAuth2, ends here.
                default:
                    throw new NotImplementedException();
            }

            return agent;

        };

        /// <summary>
        /// Same mapping as CreateAgent for the seven shared types, which ignore both ID strings;
        /// the IDs reach only the Auto2 and OAuth2 agents added below.
        /// </summary>
        internal static Func<CommonLoginTypes, string, string, WLoginAgentBase> CreateAgentWithIDs = (CommonLoginTypes loginType, 
            string registeredClient, string registeredExtensionID) => {
            
            WLoginAgentBase agent = null;

            switch (loginType)
            {
                case CommonLoginTypes.Virtual:
                    agent = new WVirtualLoginAgent();
                    break;

                case CommonLoginTypes.Network:
                    agent = new WNetworkLoginAgent();
                    break;

                case CommonLoginTypes.Kerberos:
                    agent = new WKerberosLoginAgent();
                    break;

                case CommonLoginTypes.Saml:
                    agent = new WSamlLoginAgent();
                    break;

                case CommonLoginTypes.Trusted:
                    agent = new WTrustedLoginAgent();
                    break;

                case CommonLoginTypes.Auto:
                    agent = new WAutoLoginAgent();
                    break;

                case CommonLoginTypes.Explicit:
                    agent = new WExplicitLoginAgent();
                    break;

                // Auto2 and OAuth2 are available only through the WithIDs delegates, because their
                // constructors need the registered client and extension IDs.
                case CommonLoginTypes.Auto2:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID);
                    break;

                case CommonLoginTypes.OAuth2:
                    agent = new WOAuth2LoginAgent(registeredClient, registeredExtensionID);
                    break;

                default:
                    throw new NotImplementedException();
            }

            return agent;

        };


        /// <summary>
        /// Wraps each concrete type in a WAutoLoginAgent, which tries that agent first and, if it
        /// fails, falls back to Kerberos, then SAML or Explicit. Auto2 and OAuth2 throw here.
        /// </summary>
        internal static Func<CommonLoginTypes, WLoginAgentBase> CreateAutoAgent = (CommonLoginTypes loginType) =>
        {
            WLoginAgentBase agent = null;

            switch (loginType)
            {
                case CommonLoginTypes.Virtual:
                    agent = new WAutoLoginAgent(new WVirtualLoginAgent());
                    break;

                case CommonLoginTypes.Network:
                    agent = new WAutoLoginAgent(new WNetworkLoginAgent());
                    break;

                case CommonLoginTypes.Kerberos:
                    agent = new WAutoLoginAgent(new WKerberosLoginAgent());
                    break;

                case CommonLoginTypes.Saml:
                    agent = new WAutoLoginAgent(new WSamlLoginAgent());
                    break;

                case CommonLoginTypes.Trusted:
                    agent = new WAutoLoginAgent(new WTrustedLoginAgent());
                    break;

                case CommonLoginTypes.Explicit:
                    agent = new WAutoLoginAgent(new WExplicitLoginAgent());
                    break;

                // Auto gives an empty wrapper with no remembered agent, so it goes straight to the
                // fallback chain.
                case CommonLoginTypes.Auto:
                    agent = new WAutoLoginAgent();
                    break;

                default:
                    throw new NotImplementedException();
            }

            return agent;

        };


        /// <summary>
        /// Like CreateAutoAgent but wraps in WAuto2LoginAgent and passes both IDs to the wrapper,
        /// and to the inner agent too for OAuth2.
        /// </summary>
        internal static Func<CommonLoginTypes, string, string, WLoginAgentBase> CreateAutoAgentWithIDs = 
            (CommonLoginTypes loginType, string registeredClient, string registeredExtensionID) =>
        {
            WLoginAgentBase agent = null;

            switch (loginType)
            {
                case CommonLoginTypes.Virtual:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WVirtualLoginAgent());
                    break;

                case CommonLoginTypes.Network:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WNetworkLoginAgent());
                    break;

                case CommonLoginTypes.Kerberos:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WKerberosLoginAgent());
                    break;

                case CommonLoginTypes.Saml:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WSamlLoginAgent());
                    break;

                case CommonLoginTypes.Trusted:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WTrustedLoginAgent());
                    break;

                case CommonLoginTypes.Explicit:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, new WExplicitLoginAgent());
                    break;

                // The OAuth2 inner agent gets the same client and extension IDs as its wrapper.
                case CommonLoginTypes.OAuth2:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID, 
                        new WOAuth2LoginAgent(registeredClient, registeredExtensionID));
                    break;

                // Auto and Auto2 both give a WAuto2LoginAgent with no inner agent.
                case CommonLoginTypes.Auto:
                case CommonLoginTypes.Auto2:
                    agent = new WAuto2LoginAgent(registeredClient, registeredExtensionID);
                    break;

                default:
                    throw new NotImplementedException();
            }

            return agent;

        };
    }
}
