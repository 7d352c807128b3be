namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Index order matters because Authentication arrays are read by these values.
    /// </summary>
    [ComVisible(true)]
    public enum IWEnumLoginType
    {
        unknown,
        network,
        SAML,
        kerberos,
        worksite,
        oauth2
    }
}
