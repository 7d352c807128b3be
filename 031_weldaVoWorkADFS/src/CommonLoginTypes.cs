using System.Runtime.InteropServices;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Login types; the numbers shared with LOGINTYPE (0 to 8) keep its values.
    /// </summary>
    [ComVisible(true)]
    [Guid("5C3B7E2A-41D6-4F0B-9A7E-2D8C1B6F4E31")]
    public enum CommonLoginTypes
    {
        Undefined = 0,
        Virtual = 1,
        Network = 2,
        Kerberos = 3,
        Saml = 4,
        Trusted = 5,
        Auto = 7,
        OAuth2 = 8,
        Explicit = 9,
        Auto2 = 10
    }
}
