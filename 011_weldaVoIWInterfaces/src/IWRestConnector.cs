using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestConnector
#else
    public interface IWRestConnector
#endif
    {
        /// <summary>
        /// Initial the connector properties for the 1st time
        ///   1.  discover the REST url based on the WorkSite base web UR (aka server URL)
        ///   2.  Retrieve the available databases if 1 is successful
        /// </summary>
        /// <param name="serverUrl">WorkSite base web URL (aka, server URL)</param>
        /// <returns></returns>
        int Initialize(string serverUrl);

        /// <summary>
        /// Special login method for WorkSite 16.2 FP1.2, which supports automatic login.
        /// </summary>
        int AutoLogin(bool bSilentLogin=false);

        /// <summary>
        /// Sends a logout message to the server to revoke the token.
        /// </summary>
        void Logout();

        /// <summary>
        /// Retrieves a new token from the server and refreshes the state.
        /// </summary>
        void RefreshToken();

        /// <summary>
        /// Determines whether the existing token is expired or not.
        /// </summary>
        /// <returns></returns>
        bool TokenExpired();

        /// <summary>
        /// Human website URL
        /// </summary>
        /// <remarks>aka, Server, aka Work</remarks>
        string ServerUrl { get; set; }

        /// <summary>
        /// Automated REST API base URL
        /// </summary>
        string RestUrl { get; set; }

        /// <summary>
        /// Customer Specific REST URL,  this is for weldaVo use only for redirecting to the customer EU
        /// specific cluster
        /// </summary>
        string CustomerRestEndPoint { get; set; }

        /// <summary>
        /// System.Net.Cookie or System.Net.Http.Headers.AuthenticationHeaderValue or null
        /// </summary>
        object Token { get; set; }

        /// <summary>
        /// Azure Application Extension ID Or Google Chrome extension ID
        /// </summary>
        string ExtensionID { get; set; }

        /// <summary>
        /// HTTP status code for the last HTTP operation
        /// </summary>
        int LastHttpStatusCode { get; }

        /// <summary>
        /// Currently logged-in user id; can be empty
        /// </summary>
        string UserID { get; }

        /// <summary>
        /// Customer ID
        /// </summary>
        string CustomerID { get; set; }

        IWUser LoginUser { get; set; }

        /// <summary>
        /// Currently logged-in user domain; can be empty
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Used only during SSO login to specify the precise SSO mechanism
        /// </summary>
        IWEnumLoginType LoginType { get; set; }

        // Below are calculated and retrieved properties

        string[] Databases { get; }
        string[] FarDatabases { get; }

        int LastErrorCode { get; }
        string LastError { get; }
        Exception LastException { get; }
        DateTime TokenExpires { get; set; }
        System.Version RestAPIVersion { get; }
        string AppUrl { get; }

        bool ReloginDisallowed { get; set; }
    }
}
