namespace weldaVo.IWInterfaces
{
    using System;

    /// <summary>
    /// AuthToken is valid only until AuthTokenExpiry.
    /// </summary>
    public interface IWHttpSession
    {
        // IDL helpstring("The auth token for the current session"),]
        string AuthToken { get; set; }

        // IDL helpstring("The Date/Time when the auth token will expire"),]
        DateTime AuthTokenExpiry { get; set; }

        // IDL helpstring("The current RestFul base path"),]
        string RestBaseUri { get; }

        // IDL helpstring("The completely qualified domain name using RestBaseUri"),]
        string Domain { get; }

        // IDL helpstring("The weldaVo user name for the current user"),]
        string UserId { get; }

        // IDL helpstring("The base URL for the server including the web interface appended portion.")]
        string Url { get; }
    }
}
