namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("EE7B5613-DA4B-41E7-BAB1-D3B22F3B506B")]
    public interface IWWeldaVoServer : IWConnector
    {
        /// <summary>
        /// Delegate method that returns the different login types that are supported by this server
        /// The Authentication Array indices represents the enumerated value.  So if Authentication[0]
        /// has a value of -1, it means that network authentication is not require.  If its a non-negative
        /// value then simply use that value to get the timeout.
        /// </summary>
        IWEnumLoginType[] Authentication { get; set; }

        /// <summary>
        /// Gets or sets the login status code and errors of this server.
        /// </summary>
        object ConnectionStatus { get; }

        /// <summary>
        /// see IWConnector and IWWeldaVoServer ..
        /// </summary>
        string[] Databases { get; set; }

        /// <summary>
        /// see IWConnector and IWWeldaVoServer ..
        /// </summary>
        string[] FarDatabases { get; set; }

        /// <summary>
        /// Gets the Display Name for this server
        /// </summary>
        string Display_name { get; }

        /// <summary>
        /// see IWConnector and IWWeldaVoServer ..
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Gets and Sets the effective LoginType for this IWWeldaVoServer instance
        /// Note that when getting, there is no guarantee that the return value is
        /// among one of the Authentication enums i.e., it could have been overridden
        /// depending on a few circumstances
        /// </summary>
        IWEnumLoginType LoginType { get; set; }

        /// <summary>
        /// Returns connection state as iPCIsConnectionModeEnum.
        /// Possible values are 0 for unknown, 1 for Connected, 2 for Not Connected
        /// and 3 for Login aptempt Canceled
        /// </summary>
        IWEnumConnectionMode IsConnected { get; }

        /// <summary>
        /// Whether the server can be reached, separate from whether the user is logged in.
        /// </summary>
        bool IsReachable { get; }

        /// <summary>
        /// Retrieves the login user from this server
        /// </summary>
        IWUser LoginUser { get; set; }

        /// <summary>
        /// Retrieves the LoginUserID.
        /// </summary>
        string LoginUserID { get; }

        /// <summary>
        /// [on par with MC 7.2] Return REST service
        /// </summary>
        IiClientV2 RestService { get; }

        /// <summary>
        /// Whether a login token is currently held.
        /// </summary>
        bool TokenExists { get; }

        /******************************** interface Functions *******************************/

        /// <summary>
        /// Returns a clone copy of the current IWWeldaVoServer
        /// </summary>
        /// <retval>
        /// Returns a clone copy of the current IWWeldaVoServer
        /// </retval>
        IWWeldaVoServer Clone();

        /// <summary>
        /// Clear and invalidate the entire server. After Clear, it's equivalent to when the IWWeldaVoServer object is just
        /// newly created without any assignments.
        /// </summary>
        void Clear();

        /// <summary>
        /// Caption, configuration and type mapping data loaded from this server.
        /// </summary>
        IWCaptionInfos Captions { get; }

        IWOptionKeys SysConfigurations { get; }

        IWAppTypes TypesMapping { get; }

        /// <summary>
        /// Check if a given database name exists or not
        /// </summary>
        /// <param name="db"></param>
        bool DatabaseExists(string db);

        /// <summary>
        /// Check if a given database name is FAR type
        /// </summary>
        /// <param name="db">database name</param>
        bool IsFarDatabase(string db);

        /// <retval>
        /// Returns connection state as iPCIsConnectionModeEnum.
        /// Possible values are 0 for unknown, 1 for Connected, 2 for Not Connected
        /// and 3 for Login aptempt Canceled
        /// </retval>
        IWEnumConnectionMode RecheckConnection();

        /// <summary>
        /// Calls SAML to refresh token if current token is expired.
        /// </summary>
        void RefreshTokenIfExpired();

        /// <summary>
        /// Calls SAML to refresh token, even if current token isn't expired yet.
        /// If already logged in, don't use NET_LOGIN to generate new token (may cause other issues).
        /// </summary>
        void ForceRefreshToken();

        /// <summary>
        /// Call this if you changed the intended login type and need to update appropriately.
        /// Normally, this will clear the iManSvrToken, which will cause a server query to refresh
        /// this token OR it'll signout the current login user
        /// </summary>
        /// <param name="loginType">Authentication.</param>
        void UpdateAuthentication(IWEnumLoginType loginType);

        /// <summary>
        /// Call this to try and login this with a default given credentials
        /// </summary>
        /// <param name="lastErrorCode">Last Error Code enumerated.  Will be either
        /// WE_SUCCESS if login completed or if the user cancel out of the login prompt then
        /// WE_USER_CANCELLED will be returned.</param>
        /// <param name="lastError">Last Error Description.  Describes lastErrorCode</param>
        /// <param name="bSilentLogin">If set to true, will call silent login to REST API with empty credential. REST server will determined if the silent login. This is to support W10 or Office 365.</param>
        /// <returns>returns Last Error Code</returns>
        int AutoLogin(out int lastErrorCode, out string lastError, bool bSilentLogin = false);

        /// <summary>
        /// Invalidate the LoginUserID. The side effect of calling this API is that user will be asked
        /// to re-enter credentials at next server api call.
        /// </summary>
        void Logout();

        /// <summary>
        /// Delegate method that returns a specific system configuration option, by providing the
        /// option name.
        /// </summary>
        IWOptionKeys GetSysConfig();

        /// <summary>
        /// Get the Web Application Url from server
        /// </summary>
        string AppUrl { get; }

        /// <summary>
        /// Checks whether this server version supports given features.
        /// </summary>
        IWServerCompatibilityChecker CompatibilityChecker { get; }

        /// <summary>
        /// True when both servers have the same login user ID.
        /// </summary>
        bool HasSameUserID(IWWeldaVoServer server);

        string WebUrlPrefix { get; }

        IWRestAgency RestAgency { get; }

        /// <summary>
        /// Result of the last reachability check.
        /// </summary>
        int LastReachableStatus { get; }

        // from IWConnector..
        bool Connected { get;  }
        /// <summary>
        /// Mirrors IsConnected value 3 for callers that need a bool.
        /// </summary>
        bool LoginCanceled { get; }
        string CustomerID { get; }
    }
}
