namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// RenewAuthToken returns whether a new token was obtained.
    /// </summary>
    public interface IWHttpSessionEx
    {
        // IDL helpstring("The custom endpoint derived from the URL")]
        string CustomerRestEndPoint { get; }

        // IDL helpstring("The user's preferred library")]
        string PreferredLibrary { get; }

        // IDL helpstring("Renew the auth token for this session")]
        bool RenewAuthToken();

        // IDL helpstring("The customer's ID for the current service")]
        string CustomerId { get; }
    }
}
