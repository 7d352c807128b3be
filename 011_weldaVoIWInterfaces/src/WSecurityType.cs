namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default security of a profile: public, private or view (read only for others).
    /// </summary>
    [ComVisible(true)]
    public enum WSecurityType
    {
        wstPublic,
        wstPrivate,
        wstView
    }
}
