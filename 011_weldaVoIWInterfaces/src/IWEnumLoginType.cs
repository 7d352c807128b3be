/*
 * COM-visible login kinds numbered 0 to 5. The LoginType_ members are aliases that share the
 * values of unknown, network, SAML and worksite.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum IWEnumLoginType
    {
        unknown,
        network,
        SAML,
        kerberos,
        worksite,
        oauth2,
        // Names the server callers use.
        LoginType_UnKnown = unknown,
        LoginType_UserNamePassword = network,
        LoginType_SSO = SAML,
        LoginType_solleNix = worksite
    }
}
